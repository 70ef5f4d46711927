using System;
using System.Collections.Generic;
using System.Windows.Forms;

using Velnelin.Application.UI;
using Velnelin.Core;
using Velnelin.Core.Plugins;
using Velnelin.Core.Contacts;

namespace Velnelin.Plugins.StockImport {

	/// <summary>
	/// Imports Mozilla Thunderbird data.
	/// </summary>
	public sealed class MozillaThunderbirdImportPlugin : EmailApplicationImportPluginBase {

		/// <summary>
		/// Initialize a new instance of the plugin.
		/// </summary>
		public MozillaThunderbirdImportPlugin() : base(
			new Guid("6d25df2a-1eab-46ba-8de3-93f6eb33b435"), "MozillaThunderbirdImportPlugin", 
			"Mozilla Thunderbird Import Plugin", "Mozilla Thunderbird", 
			SupportedImportProgress.Marqueue) {
		}

		/// <summary>
		/// Build a tree representation of the data housed by
		/// this instance of the plugin.
		/// </summary>
		/// <remarks>
		/// rootNode is already attached and owned by someone else,
		/// so don't bother doing a TreeView.Add operation on it.
		/// </remarks>
		/// <param name="rootNode">The root of the tree.</param>
		public override void BuildHierarchy(IHierarchyNode rootNode) {

			// Clear any earlier selection; every node is rebuilt unchecked, so the selection has
			// to start empty.
			contactFolder_ = null;

			Import.Thunderbird.Thunderbird thunderbird = new Import.Thunderbird.Thunderbird();

			foreach(Import.Thunderbird.Profile profile in thunderbird.Profiles.Values) {

				IHierarchyNode profileNode = AppendNode(profile, rootNode);
				profileNode.Tag = profile;
				profileNode.Title = "[Profile] " + profile.Name;

				Import.Thunderbird.AddressBook contactFolder = profile.Contacts;

				if (contactFolder != null) {
					IHierarchyNode contactFolderNode = AppendNode(contactFolder, profileNode);
					contactFolderNode.Tag = contactFolder;
					contactFolderNode.Title = "Contacts";
					// Nodes start unchecked, so nothing is imported until the user ticks it.
					contactFolderNode.Checked = false;
				}

				foreach(Import.Thunderbird.Store store in profile.Stores.Values) {

					IHierarchyNode storeNode = AppendNode(store, profileNode);
					storeNode.Tag = store;
					storeNode.Title = store.Name;
					storeNode.HasChildren = true;

					// Let the UI process events between stores, since reading a profile can take
					// time.
					Yield();
								
					foreach(Import.Thunderbird.Folder f in store.Folders.Values) {
						IHierarchyNode folderNode = AppendNode(f, storeNode);
						folderNode.Tag = f;
						folderNode.Checked = false;
						ProcessFolder(f, folderNode);
					}
				}
			}
		}

		/// <summary>
		/// Gets an ICustomNodeEditor for the given node.
		/// </summary>
		/// <param name="node">A node.</param>
		/// <returns>A custom node editor or null.</returns>
		public override ICustomNodeEditor GetCustomNodeEditor(IHierarchyNode node) {

			Import.Thunderbird.Folder f = node.Tag as Import.Thunderbird.Folder;

			if (f != null) {
				return CreateCustomNodeEditor(f.Name);
			}
			else {
				Import.Thunderbird.AddressBook ab = node.Tag as Import.Thunderbird.AddressBook;

				if (ab != null) {
					return CreateCustomNodeEditor("Contacts");
				}
				else {
					return null;
				}
			}
		}

		/// <summary>
		/// A node has been checked.
		/// </summary>
		/// <param name="node">A node.</param>
		public override void HandleCheckedNode(IHierarchyNode node) {

			Import.Thunderbird.AddressBook ab = node.Tag as Import.Thunderbird.AddressBook;

			if (ab != null) {
				// Unchecking the node clears the selection, and Import then skips contacts.
				contactFolder_ = node.Checked ? ab : null;
			}
		}

		/// <summary>
		/// Determines whether a node can be toggled.
		/// </summary>
		/// <param name="node">The node.</param>
		/// <returns>True if the node can be checked, false otherwise.</returns>
		public override bool CanToggleNode(IHierarchyNode node) {

			// Only folders and address books can be ticked; profile and store nodes are for
			// grouping only.
			if (node.Tag is Import.Thunderbird.Folder || node.Tag is Import.Thunderbird.AddressBook) {
				return true;
			}

			return false;
		}


		/// <summary>
		/// Class for iterating over the folders selected for import.
		/// </summary>
		private sealed class GetFoldersOperation	: IHierarchyOperation {

			private List<Import.Thunderbird.Folder> folders_;
			
			/// <summary>
			/// Initialize a new instance of the GetFoldersOperation class.
			/// </summary>
			/// <param name="folders">A list in which to place selected folders.</param>
			public GetFoldersOperation(List<Import.Thunderbird.Folder> folders) {
				folders_ = folders;
			}

			/// <summary>
			/// Adds only checked folder nodes; other node types are ignored.
			/// </summary>
			public void Execute(IHierarchyNode node) {
		
				Import.Thunderbird.Folder f = node.Tag as Import.Thunderbird.Folder;
				if (f != null) {
					if (node.Checked) {
						folders_.Add(f);
					}
				}
			}
		}
		
		/// <summary>
		/// Class for iterating over the contacts selected for import.
		/// </summary>
		private class GetContactsOperation : IHierarchyOperation {
		
			private List<Import.Thunderbird.AddressBook> contacts_;
			
			/// <summary>
			/// Initialize a new instance of the GetContactsOperation class.
			/// </summary>
			/// <param name="contacts">A list in which to place selected contacts.</param>
			public GetContactsOperation(List<Import.Thunderbird.AddressBook> contacts) {
				contacts_ = contacts;
			}
		
			public void Execute(IHierarchyNode node) {
		
				Import.Thunderbird.AddressBook c = node.Tag as Import.Thunderbird.AddressBook;
				if (c != null) {
					if (node.Checked) {
						contacts_.Add(c);
					}
				}
			}
		}
		/// <summary>
		/// Class for iterating over the message folders selected for import.
		/// </summary>
		private class GetMessageFoldersOperation : IHierarchyOperation {

			private List<Import.Thunderbird.Folder> folders_;
			
			/// <summary>
			/// Initialize a new instance of the GetMessageFoldersOperation class.
			/// </summary>
			/// <param name="folders">A list in which to place selected folders.</param>
			public GetMessageFoldersOperation(List<Import.Thunderbird.Folder> folders) {
				folders_ = folders;
			}

			public void Execute(IHierarchyNode node) {

				Import.Thunderbird.Folder f = node.Tag as Import.Thunderbird.Folder;
			}
		}

		/// <summary>
		/// Does the actual import.
		/// </summary>
		public override void Import() {
			
			OperationInProgress = true;
			try {
				List<Import.Thunderbird.Folder> folders = new List<Import.Thunderbird.Folder>();

				// Collects every checked folder node, at any depth, into folders in tree order.
				DoHierarchyOperation(new GetFoldersOperation(folders));

				ProgressEnabled = true;
					
				// Check if we are going to import the contacts folder.
				importContacts_ = contactFolder_ != null;
				importMessages_ = true;
						
				if (contactFolder_ != null) {
					// Topics and rules are made for the contacts the user files into channels.
					createRules_ = CategorizeContacts();
				}

				// Get the folder user folders are kept under (the root; the database has no topics folder).
				IFolder topicFolder = FolderManager.GetFolder(FolderKind.Root);
				System.Diagnostics.Debug.Assert(topicFolder != null);
				
				// Contacts filed into channels are imported first, so that their rules are in place
				// when the messages come. Inside it, importContacts_ is forced true and
				// importMessages_ false, then importContacts_ is cleared in the finally block, which
				// keeps the second pass from importing contacts again.
				if(createRules_) {
					ShowProgressMessage("Importing contacts, please wait...");			
					ProgressVisible = true;
			
					importContacts_ = true;
					importMessages_ = false;

					try {
						OperationInProgress = true;
						try {
							if(contactFolder_ != null) {
								ImportContacts(contactFolder_);
							}
						}
						finally {
							OperationInProgress = false;
						}
					}
					finally {
						if(importMessages_) {
							ProgressVisible = false;
							HideProgressMessage();
						}
						importContacts_ = false;
					}
				}

				// The message reflects the flags as left by the block above: contacts are imported
				// only when the address book node was checked, and messages are always flagged for
				// import.
				if (importContacts_ && importMessages_) {
					ShowProgressMessage("Importing, please wait...");
				}
				else if (importContacts_) {
					ShowProgressMessage("Importing contacts, please wait...");			
				}
				else if (importMessages_) {
					ShowProgressMessage("Importing messages, please wait...");			
				}
				
				ProgressVisible = true;
				
				try {
					OperationInProgress = true;

					try {
						if (importContacts_) {
							ImportContacts(contactFolder_);
						}
						// Each folder is imported under the topics folder, whatever depth it had
						// in the tree, so nested source folders end up side by side.
						foreach(Import.Thunderbird.Folder folder in folders) {
							ImportFolder(folder, topicFolder);
						}
					}
					finally {
						OperationInProgress = false;
					}
				}
				finally {
					// Runs even when importing throws, so the progress bar is turned off and
					// "Done." is shown whatever the outcome.
					ProgressEnabled = false;
					ShowProgressMessage("Done.");
				}
			}
			finally {
				OperationInProgress = false;
			}
		}

		/// <summary>
		/// Iterate a Thunderbird store.
		/// </summary>
		/// <param name="f">A folder.</param>
		/// <param name="folderNode">The node of the folder.</param>
		private void ProcessFolder(Import.Thunderbird.Folder f, IHierarchyNode folderNode) {

			foreach(Import.Thunderbird.Folder child in f.Folders.Values) {
				IHierarchyNode childNode = AppendNode(child, folderNode);
				childNode.Tag = child;
				childNode.Checked = false;
				// Child folders start expanded, but the top-level folders under a store do not.
				childNode.Expanded = true;
				ProcessFolder(child, childNode);
			}						
		}

		/// <summary>
		/// Shows the contacts of the address book in the contact categorization form. On OK the
		/// channels the user filed them into become the import's contact category mappings; the
		/// contacts are kept in the cache, so the import hands on the objects the mappings name.
		/// </summary>
		/// <returns>True when the user filed the contacts and clicked OK.</returns>
		private bool CategorizeContacts() {

			List<IContact> contacts = new List<IContact>();
			contactFolder_.IterateContacts(delegate(IContact contact, Import.Thunderbird.AddressBook source, object cookie) {
				contactCache_[contact.ToString()] = (Contact) contact;
				contacts.Add(contact);
				return true;
			}, null);

			if (contacts.Count == 0) {
				return false;
			}

			using (ContactCategorizationForm form = new ContactCategorizationForm()) {
				form.Contacts = contacts;
				form.MessageFolders = new List<MAPILib.CFolder>();
				if (form.ShowDialog() != DialogResult.OK) {
					return false;
				}
				contactMappings_ = form.Mappings;
			}
			return true;
		}

		/// <summary>
		/// Import contacts from the given contract folder.
		/// </summary>
		/// <param name="ab">The address book.</param>
		private void ImportContacts(Import.Thunderbird.AddressBook ab) {

			ab.IterateContacts(new Import.Thunderbird.IterateContactsDelegate(ImportContactsIterator), null);
		}

		/// <summary>
		/// Imports the given folder.
		/// </summary>
		/// <param name="folder">A source folder.</param>
		/// <param name="parent">The destination folder's parent.</param>
		private void ImportFolder(Import.Thunderbird.Folder folder, IFolder parent) {

			IFolder destFolder = null;

			// Find the destination folder base class.
			switch (folder.Type) {
				case global::Import.Thunderbird.FolderType.Inbox:
					destFolder = FolderManager.GetFolder(FolderKind.Inbox);
					break;
				case global::Import.Thunderbird.FolderType.Sent:
					destFolder = FolderManager.GetFolder(FolderKind.SentItems);
					break;
			}

			if (destFolder == null) {
				// This is not a base class folder, so look for a 
				// user folder with the same name. If one exists,
				// use it.
				foreach(IDataItem item in parent.Items) {
					IFolder f = item as IFolder;
					if (f != null) {
						// The match ignores case, so "drafts" reuses an existing "Drafts" folder.
						// Only direct children of parent are searched.
						if (string.Compare(f.Name, folder.Name, true) == 0) {
							destFolder = f;
							break;
						}
					}
				}

				if (destFolder == null) {
					// No user folder was found with the same name, so create
					// a new one.
					destFolder = new Velnelin.Core.Folder(folder.Name, Velnelin.Core.FolderKind.UserDefined);
					// A new folder is attached under parent before any messages go into it.
					this.FolderManager.Provider.Move(destFolder, parent);
				}
			}

			OperationInProgress = true;
			try {
				// destFolder is never null here, because every path above either finds a folder or
				// creates one.
				ShowProgressMessage("Importing folder " + destFolder.Name);
				folder.IterateMessages(new Import.Thunderbird.IterateMessagesDelegate(ImportMessageIterator), destFolder);
			}
			finally {
				OperationInProgress = false;
			}
		}
		
		/// <summary>
		/// Contact iterator.
		/// </summary>
		/// <param name="contact">A contact being iterated.</param>
		/// <param name="source">Current AddressBook.</param>
		/// <param name="cookie">User-defined.</param>
		/// <returns>True to continue iterating, false to stop.</returns>
		private bool ImportContactsIterator(IContact contact, Import.Thunderbird.AddressBook source, object cookie) {

			if (ImportCanceled) {
				return false;
			}

			string udi = contact.ToString();

			Contact importedContact = null;

			// Check the cache, and if we don't find
			// anything, we'll create a brand new contact.
			if (!contactCache_.TryGetValue(udi, out importedContact)) {
				importedContact = (Contact) contact;
			}

			ContactPersonalInfo contactInfo = (ContactPersonalInfo) importedContact.PersonalInfo;

			// Fallback order for the filing name: the existing value, then the full name, then the
			// first display name whose address is also non-empty, then the first non-empty
			// address. If all are empty it stays empty.
			if (contactInfo.FileNameAs.Length == 0)
				contactInfo.FileNameAs = contactInfo.FullName;

			if (contactInfo.FileNameAs.Length == 0) {
				foreach(ContactEmailAddress email in importedContact.EmailAddresses) {
					if (email.DisplayName.Length > 0 && email.EmailAddress.Length > 0) {
						contactInfo.FileNameAs = email.DisplayName;
						break;
					}
				}
			}
			if (contactInfo.FileNameAs.Length == 0) {
				foreach(ContactEmailAddress email in importedContact.EmailAddresses) {
					if (email.EmailAddress.Length > 0) {
						contactInfo.FileNameAs = email.EmailAddress;
						break;
					}
				}
			}
			
			// A failure on one contact is logged and skipped, so the rest of the address book is
			// still imported.
			try {
				IContentProcessorContext context = CreateInboundContext();
				// Each contact gets a fresh context, unlike messages, which share context_.
				context.State["CreateTopicForContact"] = createRules_;
				context.State["ContactCategoryMappings"] = contactMappings_;
				ProcessInboundContent(importedContact, context);
			}
			catch(Exception ex) {
				BugTracker.Logger.ErrorFormat("Caught exception: {0}", ex.ToString());
			}

			Yield();

			return true;
		}
		
		/// <summary>
		/// Message iterator.
		/// </summary>
		/// <param name="message">A message being iterated or null if we're starting a new folder.</param>
		/// <param name="sourceFolder">The source folder for the message.</param>
		/// <param name="cookie">User-defined. We use it to pass the destination folder.</param>
		/// <returns>True to continue iterating, false to stop.</returns>
		private bool ImportMessageIterator(IMessage message, Import.Thunderbird.Folder sourceFolder, object cookie) {

			// Returning false stops iteration as soon as the user cancels.
			if (ImportCanceled) {
				return false;
			}

			// A null message marks the start of a new folder; yield so the UI stays responsive and
			// keep iterating.
			if (message == null) {
				Yield();
				return true;
			}
			
			// Post-increment tests the old count, so the label and Yield run on the 1st, 11th,
			// 21st message and so on; the label shows the new count, 1, 11, 21.
			if((importedCount_++ % 10) == 0) {
				ProgressMessage = importedCount_.ToString();
				Yield();
			}

			if (message.Subject == null) {
				message.Subject = string.Empty;
			}

			// Thunderbird 1.5 has some messages with invalid From fields,
			// which results in no sender name and no sender email address.
			// Velnelin doesn't support such messages, so we skip them.
			if (message.From == null || (message.From.EmailAddress.Length == 0 && message.From.Name.Length == 0)) {
				System.Diagnostics.Debug.WriteLine("Why do we do that?");
				Yield();
				return true;
			}
			
			// The cookie is the destination folder that ImportFolder passes to IterateMessages.
			IFolder destinationFolder = cookie as IFolder;
			
			System.Diagnostics.Debug.Assert(destinationFolder != null);

			// Only messages going into the Sent kind folder get the Sent flag; a user folder named
			// "Sent" does not.
			if(destinationFolder.Kind == FolderKind.SentItems) {
				// mark as sent
				message.MessageFlags |= MessageFlags.Sent;
			}

			// Imported messages are no longer new.
			message.MessageFlags |= MessageFlags.Read;

			// One context is created lazily and reused for every message in every folder, so
			// appointment state gathered from earlier messages stays visible to later ones.
			// Resetting it per message would lose that duplicate detection.
			if(context_ == null) {
				context_ = CreateInboundContext();
			}

			// Give the contenet processor hints on where to put imported items. 
			// Email will be placed in this folder, and appointments from the given
			// email will be placed in its Calendar sub-folder.
			context_.State["PreferredPersistenceFolder"] = destinationFolder;

			// Import the message. Because the context_ persists through all
			// imports, its State will contain information about appointments
			// that have been imported. This is used to detect invites from
			// the same user. For example, if we import three emails from
			// the same sender, the first will have an appointment that will persist
			// through all processes, but on the second and third inbound
			// emails it will detect and overwrite any duplicate existing
			// appointment. Neat.
			ProcessInboundContent(message, context_);
			
			// Both branches return true, so an aborted processing step does not stop the folder
			// iteration.
			if(context_.Progress.ProcessingAborted) {
				return true;
			}

			return true;
		}

		private IContentProcessorContext context_;

		private bool createRules_ = false;			// should we create rules?
		private bool importContacts_ = true;		// should we import contacts?
		private bool importMessages_ = true;		// should we import messages?

		private Import.Thunderbird.AddressBook contactFolder_;
		private Dictionary<string, Contact> contactCache_ = new Dictionary<string,Contact>();
		private Dictionary<IContact, List<ICategory>> contactMappings_ = null;
		private int importedCount_ = 0;
	} // MozillaThunderbirdImportPlugin
}
