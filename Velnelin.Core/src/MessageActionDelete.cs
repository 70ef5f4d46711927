/*
 * Rule action with a fixed id and the text "delete it": the message is moved to the Deleted Items
 * folder, from the first folder that owns it. It holds no state, so saving and loading write and
 * read nothing.
 */
using System;

namespace Velnelin.Core
{
	public sealed class MessageActionDelete : MessageActionBase
	{
		public MessageActionDelete()
			: base(new Guid("00b0ccaf-cf38-4eb2-99f4-70761aae4f06"),
				"MessageActionDelete", "delete it")
		{}

		protected override IRuleAction CreateConcretePrototype()
		{
			return new MessageActionDelete();
		}

		protected override void OnExecute(IContent content,
			IRuleDrivenContentProcessorContext context)
		{
			Utility.EnsureConvertible<IMessage>(content, "content");
			IMessage message = content as IMessage;

			IFolder deletedItems = FolderManager.Instance.GetFolder(FolderKind.DeletedItems);
			if (deletedItems == null)
				throw new InvalidOperationException();

			IMessageOwnerCollection owners = message.OwnerFolders;
			IFolder sourceFolder = null;
			if (owners.Count > 0)
			{
				sourceFolder = owners[0];
			}
			// A message already in Deleted Items stays where it is.
			if (sourceFolder != null && sourceFolder.DataId == deletedItems.DataId)
				return;
			FolderManager.Instance.Provider.Move(sourceFolder, deletedItems, message);
		}

		#region ISupportVelnelinPersist Members

		public override void Deserialize(IProperty state)
		{ }

		public override void Serialize(IProperty state)
		{ }

		#endregion
	}
}
