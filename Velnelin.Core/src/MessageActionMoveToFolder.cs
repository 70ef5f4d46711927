/*
 * Rule action that moves a message into a chosen target folder. The folder is the action's state:
 * it can be set by the constructor or through State, is stored and restored as a folder-id string,
 * and is shown in place of the placeholder text between the two '|' marks in the description.
 * Executing the action with no folder does nothing. Otherwise it moves the message from the first
 * folder that owns it, or from no folder, through the folder provider.
 */
using System;
using System.Text;

namespace Velnelin.Core
{
	public class MessageActionMoveToFolder : MessageActionBase, IStatefulRulePart
	{
		public MessageActionMoveToFolder() :
			base(new Guid("41928be5-8690-4410-9e9a-e8e9e2bb9e96"),
					"MessageActionMoveToFolder",
					"move it to | the specified folder |")
		{
		}


		public MessageActionMoveToFolder(IFolder targetFolder) : this()
		{
			Utility.EnsureNotNull(targetFolder, "targetFolder");
			folder_ = targetFolder;
		}


		// IPrototype implementation	
		protected override IRuleAction CreateConcretePrototype()
		{
			return new MessageActionMoveToFolder();
		}


		protected override void OnExecute(IContent content, IRuleDrivenContentProcessorContext context)
		{
			// With no target folder set, the action silently does nothing.
			if(folder_ == null)
			{
				return;
			}

			Utility.EnsureConvertible<IMessage>(content, "content");
			
			IMessage message = content as IMessage;
			// The provider is fetched from the folder manager on the first execution and then kept
			// for later runs.
			if(folderProvider_ == null)
			{
				folderProvider_ = FolderManager.Instance.Provider;
			}
			IFolderDataProvider provider = folderProvider_;
			IMessageOwnerCollection owners = message.OwnerFolders;
			IFolder sourceFolder = null;
			// Only the first owning folder is used as the source; a message with no owners is
			// moved with a null source.
			if(owners.Count > 0)
			{
				sourceFolder = owners[0];
			}
			provider.Move(sourceFolder, folder_, message);
		}


		// IStatefulRulePart implementation
		public object State
		{
			get { return folder_; }
			set
			{
				// Values that are not folders, including null, are ignored, so the existing target
				// is kept.
				IFolder folder = value as IFolder;
				if(folder != null)
				{
					folder_ = folder;
				}
			}
		}


		/// <summary>
		/// Retrieves a 'descriptive' string that describes the state.
		/// </summary>
		public string GetStatefulDescription(string currentDescription)
		{
			string result = currentDescription;
			if(folder_ == null)
			{
				return result;
			}
			// The text from the first '|' through the second is replaced. With a folder named
			// Inbox, "move it to | the specified folder |" becomes "move it to folder Inbox".
			// Without a folder, or without two '|' marks, the text is returned unchanged.
			int startIndex = result.IndexOf('|');
			if(startIndex == -1)
			{
				return result;
			}
			int endIndex = result.IndexOf('|', startIndex + 1);
			if(endIndex == -1)
			{
				return result;
			}

			StringBuilder builder = new StringBuilder();
			builder.Append(result, 0, startIndex);
			builder.AppendFormat("folder {0}", folder_.Name);
			builder.Append(result.Substring(endIndex + 1));

			return builder.ToString();
		}


		public virtual bool ValidateState()
		{
			return folder_ != null;
		}


		// IRulePart implementation
		public override void Deserialize(IProperty state)
		{
			// Reads the first value of the first child property, which is the "folder-id" entry
			// that Serialize writes. An empty id leaves the target as it was.
			string idString = (string) (state.Values[0] as IProperty).Values[0];
			if(idString != null && idString.Length > 0)
			{
				folder_ = FolderManager.Instance.GetFolder(Utility.StringToId(idString));
			}
		}


		public override void Serialize(IProperty state)
		{
			state.Values.Add(new Property("folder-id", folder_ != null ? Utility.IdToString(folder_.DataId) : string.Empty));
		}


		// Data
		private IFolder folder_;
		private IFolderDataProvider folderProvider_;
	}
}
