/*
 * Rule action with a fixed id and the text "delete it permanently": the message is deleted through
 * the message data provider, without passing through Deleted Items. It holds no state, so saving
 * and loading write and read nothing.
 */
using System;
using Velnelin.Core.Configuration;

namespace Velnelin.Core
{
	public sealed class MessageActionPurge : MessageActionBase
	{
		public MessageActionPurge()
			: base(new Guid("b7ec5faa-b75f-4054-ae5d-06b866d43e35"),
				"MessageActionPurge", "delete it permanently")
		{}

		protected override IRuleAction CreateConcretePrototype()
		{
			return new MessageActionPurge();
		}

		protected override void OnExecute(IContent content,
			IRuleDrivenContentProcessorContext context)
		{
			Utility.EnsureConvertible<IMessage>(content, "content");
			IMessage message = content as IMessage;

			if (messageProvider_ == null)
			{
				messageProvider_ = ConfigurationManager.Instance.PluginContext.GetPlugin<IMessageDataProvider>();
			}
			((ITypedDataProvider<IMessage, IMessageCollection>)messageProvider_).Delete(message);
		}

		#region ISupportVelnelinPersist Members

		public override void Deserialize(IProperty state)
		{ }

		public override void Serialize(IProperty state)
		{ }

		#endregion

		private IMessageDataProvider messageProvider_;
	}
}
