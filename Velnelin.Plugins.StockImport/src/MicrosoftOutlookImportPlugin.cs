using System;
using System.Collections.Generic;
using System.Diagnostics;
using Velnelin.Application.UI;
using Velnelin.Core;
using Velnelin.Core.Contacts;
using Velnelin.Core.Plugins;
using MAPILib;

namespace Velnelin.Plugins.StockImport
{
	public sealed class MicrosoftOutlookImportPlugin : EmailApplicationImportPluginBase
	{
		private Mapi mapi_;

		// hard reference for plugin lifespan
		private CFolder contactFolder_ = null;
		// this is set in the HandleCheckedNode below, and used in Import

		private bool createRules_ = false;
		private bool importContacts_ = true;
		private bool importMessages_ = true;

		private System.Collections.Generic.Dictionary<string, Contact> contactCache_ = new System.Collections.Generic.Dictionary<string, Contact>();

		private System.Collections.Generic.Dictionary<IContact, List<ICategory>> contactMappings_ = null;

		// used for messages
		private IContentProcessorContext context_ = null;


		public MicrosoftOutlookImportPlugin() :
			base(
				new Guid("f020f6b2-8ede-4b92-8bde-48bc72e70463"),
				"MicrosoftOutlookImportPlugin",
				"Microsft Outlook Import Plugin",
				"Microsoft Outlook",
				SupportedImportProgress.Fixed
			)
		{
		}

		public override void BuildHierarchy(IHierarchyNode rootNode)
		{
			// Rebuilding the tree drops the previous contact folder selection and creates a new
			// Mapi session.
			contactFolder_ = null;
			mapi_ = new Mapi();

			// iterate "libraries" aka personal folders, exchange mailboxes, etc.
			foreach (MapiLibrary library in mapi_.Libraries)
			{
				IHierarchyNode libraryNode = AppendNode(library, rootNode);
				libraryNode.Tag = library;
				libraryNode.Title = "[Application] " + library.Name;

				CProfileManager profileManager = new CProfileManager(library.Library);
				foreach (CProfile profile in profileManager.Profiles.Values)
				{
					IHierarchyNode profileNode = AppendNode(profile, libraryNode);
					profileNode.Tag = profile;
					profileNode.Title = "[Profile] " + profile.Name;

					foreach (CStore store in profile.Stores)
					{
						IHierarchyNode storeNode = AppendNode(store, profileNode);
						storeNode.Tag = store;
						storeNode.Title = store.Name;

						// Contacts are fetched while each store is listed, before any folder is
						// expanded.
						store.GetContacts(WindowHandle);
						// Folders are loaded lazily on expansion, so the store is marked
						// expandable in advance.
						storeNode.HasChildren = true;

						Yield();
					}
				}
			}
		}

		public override void HandleNodeExpansion(INodeExpandEventArgs e)
		{
			IHierarchyNode node = e.Node;
			CStore store = node.Tag as CStore;
			if (store != null)
			{
				// Folders load only on the first expansion; after that the store already has
				// folders and simply expands. A store whose folders loaded but which had none is
				// loaded again on each expansion.
				if (store.Folders.Count == 0)
				{
					if (store.LoadFolders(WindowHandle))
					{
						e.CanExpand = true;

						foreach (CFolder folder in store.Folders)
                        {
                            // Only these folder types get nodes. Each node starts unchecked, and
                            // the subfolders of a listed folder are added whatever their type.
                            switch (folder.Type)
                            {
                                case FolderType.Inbox:
                                case FolderType.Generic:
                                case FolderType.SentMail:
                                case FolderType.SearchFolder:
                                case FolderType.Contacts:
                                    {
                                        IHierarchyNode folderNode = AppendNode(folder, node);
                                        folderNode.Tag = folder;
                                        folderNode.Checked = false;
                                        ProcessFolder(folder, folderNode);
                                        break;
                                    }
                                default:
                                    break;
                            }                 
						}
					}
					else
					{
						e.CanExpand = false;
					}
				}
				else
				{
					e.CanExpand = true;
				}
			}
			else
			{
				e.CanExpand = true;
			}
		}

		public override ICustomNodeEditor GetCustomNodeEditor(IHierarchyNode node)
		{
			CFolder folder = node.Tag as CFolder;
			if (folder != null)
			{
				return CreateCustomNodeEditor(folder.Name);
			}
			return null;
		}

		public override void HandleCheckedNode(IHierarchyNode node)
		{
			CFolder folder = node.Tag as CFolder;
			if ((folder != null) && (folder.Type == FolderType.Contacts))
			{
				// Unchecking a contacts folder clears the reference even when another checked
				// contacts folder stays selected.
				contactFolder_ = (node.Checked) ? folder : null;
			}
		}

		public override bool CanToggleNode(IHierarchyNode node)
		{
			// this should be all folders
			return (node.Tag is CFolder);
		}


		// used in import below to get info about what was checked
		private sealed class GetFoldersOperation : IHierarchyOperation {
			private System.Collections.Generic.List<CFolder> folders_;

			public GetFoldersOperation(System.Collections.Generic.List<CFolder> folders)
			{ 
				folders_ = folders;
			}

			public void Execute(IHierarchyNode node)
			{
				if ((node.Tag as CFolder) != null) {
					if(node.Checked)
					{
						folders_.Add(node.Tag as CFolder);
					}
				}

			}
		}

		private sealed class GetMessageFoldersOperation : IHierarchyOperation {
			private System.Collections.Generic.List<CFolder> folders_;

			public GetMessageFoldersOperation(System.Collections.Generic.List<CFolder> folders)
			{ 
				folders_ = folders;
			}

			public void Execute(IHierarchyNode node)
			{
				CFolder folder = node.Tag as CFolder;
				// Contacts folders are left out whether or not the node is checked.
				if ((folder != null) && (folder.Type != FolderType.Contacts))
				{
					folders_.Add(folder);
				}
			}
		}

		public override void Import()
		{
			System.Collections.Generic.List<CFolder> folders = new System.Collections.Generic.List<CFolder>();

            DoHierarchyOperation(new GetFoldersOperation(folders));

			// compute size of entire thing, so that we can
			// turn on a progress bar
			uint messageCount = 0;
			uint contactCount = 0;

			OperationInProgress = true;
			try
			{
				foreach(CFolder folder in folders)
				{
					uint msgs = folder.MessageCount;
					if (folder.Type == FolderType.Contacts)
					{
						contactCount += msgs;
					}
					messageCount += msgs;
				}
			}
			finally
			{
				OperationInProgress = false;
			}

			// ProgressMaximum is an int, so a combined count above int.MaxValue wraps to a
			// negative value in this unchecked cast.
			ProgressMaximum = (int) messageCount; // native code does not support 64 bit ints :(
			ProgressMinimum = 0;

			// if the folder includes contacts...
			importContacts_ = contactCount != 0;
			// Contact folders are counted in both totals, so the difference is the number of
			// non-contact messages; it cannot underflow because contactCount never exceeds
			// messageCount.
			importMessages_ = (messageCount - contactCount) != 0;

			if (contactFolder_ != null)
			{
				// Topics and rules are made for the contacts the user files into channels.
				createRules_ = CategorizeContacts(folders);
			}

			// bad hardcoded references to folder indicies in old format import files
			IFolder stickyFolder = FolderManager.GetFolder(FolderKind.Root);
			Debug.Assert(stickyFolder != null);

			if (createRules_)
			{
				ShowProgressMessage("Importing contacts, please wait...");
				ProgressMaximum = (int) contactCount;
				ProgressMinimum = 0;
				ProgressVisible = true;

				// During this pass only contacts are imported; the flags are switched again before
				// the message pass.
				importContacts_ = true;
				importMessages_ = false;
				try
				{
					OperationInProgress = true;
					try
					{
						foreach(CFolder folder in folders)
						{
							ImportFolder(folder, stickyFolder);
						}
					}
					finally
					{
						OperationInProgress = false;
					}
				}
				finally
				{
					// importMessages_ was just set to false above, so this block never runs and
					// the progress display stays up for the second pass.
					if (importMessages_)
					{
						ProgressVisible = false;
						HideProgressMessage();
					}
					// Clearing this after the contact pass keeps the second pass from counting
					// contacts in the progress total again, or importing them again; the second
					// pass imports the messages.
					importContacts_ = false;
					importMessages_ = messageCount != contactCount;
				}
			}

			if (importContacts_ && importMessages_)
			{
				ShowProgressMessage("Importing, please wait...");
			}
			else if (importContacts_)
			{
				ShowProgressMessage("Importing contacts, please wait...");
			}
			else if (importMessages_)
			{
				ShowProgressMessage("Importing messages, please wait...");
			}

			// then reinitialize all progress stuff
			ProgressMaximum = (int) (messageCount - contactCount) + (importContacts_ ? (int) contactCount : 0);
			ProgressMinimum = 0;
			ProgressVisible = true;

			try
			{
				OperationInProgress = true;
				try
				{
					foreach(CFolder folder in folders)
					{
						ImportFolder(folder, stickyFolder);
					}
				}
				finally
				{
					OperationInProgress = false;
				}
			}
			finally
			{
				ShowProgressMessage("Done.");
			}
		}
		
		/// <summary>
		/// Shows the contacts of the checked contact folders, and the message folders for the VIP
		/// suggestion, in the contact categorization form. On OK the channels the user filed them
		/// into become the import's contact category mappings; the contacts are kept in the cache,
		/// so the import hands on the objects the mappings name.
		/// </summary>
		/// <returns>True when the user filed the contacts and clicked OK.</returns>
		private bool CategorizeContacts(System.Collections.Generic.List<CFolder> folders)
		{
			System.Collections.Generic.List<IContact> contacts = new System.Collections.Generic.List<IContact>();
			foreach (CFolder folder in folders)
			{
				if (folder.Type == FolderType.Contacts)
				{
					folder.IterateContacts(delegate(IContact contact, CFolder sourceFolder, object cookie)
					{
						contactCache_[contact.ToString()] = (Contact) contact;
						contacts.Add(contact);
						return true;
					}, null);
				}
			}

			if (contacts.Count == 0)
			{
				return false;
			}

			System.Collections.Generic.List<CFolder> messageFolders = new System.Collections.Generic.List<CFolder>();
			DoHierarchyOperation(new GetMessageFoldersOperation(messageFolders));

			using (ContactCategorizationForm form = new ContactCategorizationForm())
			{
				form.Contacts = contacts;
				form.MessageFolders = messageFolders;
				if (form.ShowDialog() != System.Windows.Forms.DialogResult.OK)
				{
					return false;
				}
				contactMappings_ = form.Mappings;
			}
			return true;
		}

		private void ProcessFolder(CFolder f, IHierarchyNode folderNode)
		{
			foreach (CFolder folder in f.Folders)
			{
				IHierarchyNode childNode = AppendNode(folder, folderNode);
				childNode.Tag = folder;
				childNode.Checked = false;
				ProcessFolder(folder, childNode);
			}
		}
		
		private void ImportFolder(CFolder folder, IFolder parent)
		{
			// Contact folders are walked contact by contact and have no destination folder; the
			// iteration state is passed as null.
			if (folder.Type == FolderType.Contacts)
			{
				if (!importContacts_)
				{
					return;
				}
				folder.IterateContacts(
					new IterateContactsDelegate(this.ImportContactsIterator),
					null
					);
			}
			else if (importMessages_)
			{
				IFolder outParent = null;

				switch(folder.Type)
				{
					case FolderType.Inbox: outParent = FolderManager.GetFolder(FolderKind.Inbox); break;
					case FolderType.SentMail: outParent = FolderManager.GetFolder(FolderKind.SentItems); break;
				}

				// if we don't know what kind of folder this is, we create a folder
				// in the remaking structure. However, if this folder already
				// exists, we use that.
				if (outParent == null)
				{
					foreach(IDataItem dataItem in parent.Items)
					{
						if (dataItem is IFolder)
						{
							IFolder f = (IFolder) dataItem;

							if (string.Compare(f.Name, folder.Name, true) == 0)
							{
								outParent = f;
								break;
							}
						}
					}

					if (outParent == null)
					{
						outParent = new Folder(folder.Name, FolderKind.UserDefined);
						FolderManager.Provider.Move(outParent, parent);
					}
				}

				OperationInProgress = true;
				try
				{
					folder.IterateMessages(new IterateMessagesDelegate(this.ImportMessageIterator), outParent);
				}
				finally
				{
					OperationInProgress = false;
				}
			}
		}

		private bool ImportContactsIterator(IContact outlook_contact, CFolder sourceFolder, object cookie)
		{
			if (ImportCanceled)
			{
				return false;
			}

			// the new "contact" object I'm making in place of "outlook_contact"
			Contact new_contact = null;
			// id for queries
			string id = outlook_contact.ToString();

			// see if we've already made a contact from this folder object
			if (!contactCache_.TryGetValue(id, out new_contact))
			{
				// if not, we use the existing one
				new_contact = (Contact) outlook_contact;
			}

			ContactPersonalInfo pi = (ContactPersonalInfo) new_contact.PersonalInfo;

			// filing as "full name"
			if (pi.FileNameAs.Length == 0)
			{
				pi.FileNameAs = pi.FullName;
			}

			// filing as "first email address display name"
			if (pi.FileNameAs.Length == 0)
			{
				foreach(ContactEmailAddress cea in new_contact.EmailAddresses)
				{
					if (cea.DisplayName.Length > 0 && cea.EmailAddress.Length > 0)
					{
						pi.FileNameAs = cea.DisplayName;
						break;
					}
				}
			}

			// filing as first email address value
			if (pi.FileNameAs.Length == 0)
			{
				foreach(ContactEmailAddress cea in new_contact.EmailAddresses)
				{
					if (cea.EmailAddress.Length > 0)
					{
						pi.FileNameAs = cea.EmailAddress;
						break;
					}
				}
			}

			try
			{
				// A fresh context per contact carries the topic and category-mapping flags for
				// this contact alone; a failure is logged and the import moves on.
				IContentProcessorContext ctx = CreateInboundContext();

				ctx.State["CreateTopicForContact"] = createRules_;
				ctx.State["ContactCategoryMappings"] = contactMappings_;

				ProcessInboundContent(new_contact, ctx);
			}
			catch(Exception x)
			{
				BugTracker.Logger.ErrorFormat("Caught exception: {0}", x.ToString());
			}

			// Progress still advances when processing throws, so the bar stays in step with the
			// counts taken in Import.
			ProgressPosition += 1;
			Yield();

			return true;
		}

		private bool ImportMessageIterator(IMessage message, CFolder sourceFolder, object cookie)
		{
			if (ImportCanceled)
			{
				return false;
			}

			// meter
			int max = ProgressMaximum;
			// Yield only about once per hundredth of the total, so 250 items give a chunk of 2;
			// below 100 items the chunk would be zero and the modulo would divide by zero, hence
			// the floor of 1.
			int chunk = max / 100;
			if (chunk == 0) { chunk = 1; }

			ProgressPosition += 1;
			if ((ProgressPosition % chunk) == 0)
			{
				Yield();
			}

			// now fix up the message here
			if (message.Subject == null)
			{
				message.Subject = string.Empty;
			}

			// Messages with no sender, or with both an empty address and an empty name, are
			// skipped; returning true keeps the iteration going rather than stopping it.
			if (message.From == null || (message.From.EmailAddress.Length == 0 && message.From.Name.Length == 0))
			{
				Debug.WriteLine("Why do we do that?");
				Yield();
				return true;
			}

			IFolder parent = cookie as IFolder;
			Debug.Assert(parent != null);

			if (parent.Kind == FolderKind.SentItems)
			{
				message.MessageFlags |= MessageFlags.Sent;
			}

			// don't fire off processing events yet,
			// we'll do that in aggregate at the end.
			message.MessageFlags |= MessageFlags.SuppressSaving;

			// Using a context here is to prevent Rule actions from
			// firing the first time the folders are synchronized on
			// foreign machines.

			// to notify that this is an import.
			if(context_ == null)
			{
				context_ = CreateInboundContext();
			}
			
			// to let us move post-processed messages properly
			context_.State["PreferredPersistenceFolder"] = parent;


			ProcessInboundContent(message, context_);

			return true;
		}
	}
}
