/*
 * Stores folders, the folder tree, which items each folder holds, and contacts, using stored
 * procedures and text commands that all run on the caller's persistence transaction. The tree is
 * kept as ancestor rows: each saved folder gets one row per ancestor plus one for itself, each
 * tagged with its distance in levels. Saving a new folder inserts its row and its ancestor rows,
 * recurses into its subfolders through one shared ancestor list, then saves each non-folder item
 * through that item's data provider and records it as a folder item. Moving and deleting rewrite
 * the ancestor and folder-item rows, and moving a data item also keeps the in-memory folder and
 * owner collections in step, undoing them if a step throws. Contacts are saved by inserting a bare
 * row when new, then always updating every part, each part following the same
 * insert-if-new-then-update pattern.
 */
#define DEBUG

using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Diagnostics;
using Velnelin.Core;
using Velnelin.Core.Contacts;
using Velnelin.Core.Configuration;

namespace Velnelin.Providers.Persistence.SQLCompact
{
    public sealed partial class SqlCompactPersistenceProvider : PluginBase, ITransactionalPersistenceProvider, IUpgradeablePersistenceProvider
    {

        #region Folders

        /// <summary>
        /// Saves one folder and, when it is new, its whole subtree. The parents list holds the
        /// ancestors of the folder on entry; this method adds the folder before recursing and
        /// removes it afterwards, so each caller sees the list unchanged when the call returns. A
        /// folder that is not New only has its name updated, and its subfolders and items are not
        /// visited.
        /// </summary>
        private void SaveFolderImpl(IUser owner, IFolder folder, IPersistenceTransaction transaction, List<IFolder> parents, int level)
        {
            // Only a folder flagged New is inserted; any other folder takes the update path.
            bool isNew = (folder.Flags & DataItemFlags.New) != 0;
            if (!isNew)
            {
                using (IDbCommand cmd = BuildProcedure(transaction, "FoldersUpdate"))
                {
                    AddParam(cmd, "argFolderId", folder.DataId);
                    AddParam(cmd, "argUserId", owner.DataId);
                    AddParam(cmd, "argFolderName", folder.Name);
                    cmd.ExecuteNonQuery();
                }
            }
            else
            {
                // save folder
                using (IDbCommand cmd = BuildProcedure(transaction, "FoldersInsert"))
                {
                    AddParam(cmd, "argFolderId", folder.DataId);
                    AddParam(cmd, "argUserId", owner.DataId);
                    AddParam(cmd, "argFolderName", folder.Name);
                    AddParam(cmd, "argFolderKind", (int)folder.Kind);
                    AddParam(cmd, "argDateCreated", folder.DateCreated);
                    cmd.ExecuteNonQuery();
                }

                // save as part of hierarchy
                parents.Add(folder);
                // The list now ends with the folder itself, so one row is written per ancestor
                // plus a self row. For ancestors [A, B] and new folder C the list is [A, B, C],
                // and the levels come out as A=2, B=1, C=0.
                foreach (IFolder parent in parents)
                {
                    using (IDbCommand cmd = BuildProcedure(transaction, "FolderHierarchyInsert"))
                    {
                        AddNewIdParam(cmd, "argId");
                        AddParam(cmd, "argChildId", folder.DataId);
                        AddParam(cmd, "argParentId", parent.DataId);
                        // Distance is counted from the end of the list: Count 3, index 0 gives 3 -
                        // 0 - 1 = 2.
                        int levelFromParent = parents.Count - parents.IndexOf(parent) - 1;
                        AddParam(cmd, "argLevel", levelFromParent);
                        cmd.ExecuteNonQuery();
                    }
                }

                // sub folders
                var subFolders = new List<IFolder>();
                // Subfolders are collected into a separate list before recursing, so the recursive
                // saves run over a snapshot and not over folder.Items directly.
                CollectSubFolders(folder, subFolders);
                foreach (IFolder sub in subFolders)
                {
                    // The same parents list is passed down, so a subfolder's ancestor rows include
                    // this folder and every folder above it.
                    SaveFolderImpl(owner, sub, transaction, parents, level + 1);
                }
                // Taking the folder back off the list here is what lets sibling folders at the
                // caller's level get the right ancestors.
                parents.Remove(folder);

                // collect all items to be saved
                if (folder.Items.Count > 0)
                {
                    // One command serves every item. Its parameter objects are created once with
                    // placeholder values and reassigned before each execution.
                    using (IDbCommand cmd = BuildProcedure(transaction, "FolderItemInsert"))
                    {
                        IDataParameter folderItemIdParam = AddNewIdParam(cmd, "argFolderItemId");
                        AddParam(cmd, "argFolderId", folder.DataId);
                        IDataParameter itemIdParam = AddParam(cmd, "argItemId", string.Empty);
                        IDataParameter itemKindParam = AddParam(cmd, "argItemKind", 0);
                        foreach (IDataItem item in folder.Items)
                        {
                            // Folders were already handled as subfolders above, so only non-folder
                            // items get a folder-item row.
                            if (!(item is IFolder))
                            {
                                // The provider is picked from the item itself, while
                                // MoveDataItemImpl picks it by DataKind.
                                IDataProvider provider = this.Context.GetDataProviderFor<IDataProvider>(item);
                                var tempFlags = ((IDataItem)folder).Flags;
                                // The finally block puts the folder's original flags back even if
                                // the item save throws, so the folder still reads as New when the
                                // save fails part way.
                                try
                                {
                                    // temporarily clear the new flag of the folder while the item is saved
                                    ((IDataItem)folder).Flags &= (~DataItemFlags.New);
                                    provider.Save(item);
                                }
                                finally
                                {
                                    ((IDataItem)folder).Flags = tempFlags;
                                }

                                // The folder-item id is set to a fresh Guid before each execution,
                                // so rows written by the reused command do not share an id.
                                folderItemIdParam.Value = Utility.IdToString(Guid.NewGuid());
                                itemIdParam.Value = Utility.IdToString(item.DataId);
                                itemKindParam.Value = (int)item.DataKind;
                                cmd.ExecuteNonQuery();
                            }
                        }
                    }
                }

                // clear the flags
                folder.Flags &= (~(DataItemFlags.New | DataItemFlags.Dirty));
            }
        }

        /// <summary>
        /// Appends to subFolders only the direct children of parent that are folders, in Items
        /// order. Deeper levels are reached through the recursion in SaveFolderImpl.
        /// </summary>
        private void CollectSubFolders(IFolder parent, List<IFolder> subFolders)
        {
            foreach (IDataItem o in parent.Items)
            {
                IFolder f = o as IFolder;
                if (f != null)
                {
                    subFolders.Add(f);
                }
            }
        }

        /// <summary>
        /// Saves each folder of the collection in enumeration order, all on the same transaction.
        /// </summary>
        private void SaveFoldersImpl(IUser owner, IFolderCollection folders, IPersistenceTransaction transaction)
        {
            foreach (IFolder folder in Utility.Enumerate<IFolder>(folders))
            {
                SaveFolderImpl(owner, folder, transaction);
            }
        }

        /// <summary>
        /// Moves the source folder under the target in the ancestor rows. A new source is saved
        /// first in a nested transaction, and an existing source has its ancestor rows removed. Its
        /// new ancestor rows are then copied from the target's ancestor rows, each one level
        /// deeper.
        /// </summary>
        private void MoveFolderImpl(IUser owner, IFolder source, IFolder target, IPersistenceTransaction transaction)
        {
            bool isNew = (source.Flags & DataItemFlags.New) != 0;

            // A new folder has no ancestor rows yet, so nothing is deleted for it. It is saved
            // instead, so that its folder row exists before the ancestor rows are inserted.
            if (isNew)
            {
                // save the folder (not that we are saving a single folder, not an hierarchy)
                this.Save(owner, source, this.BeginNestedTransaction(transaction));
            }
            else
            {
                // delete all the parents
                using (IDbCommand cmd = BuildProcedure(transaction, "FolderHierarchyDeleteParents"))
                {
                    AddParam(cmd, "argFolderId", source.DataId);
                    cmd.ExecuteNonQuery();
                }
            }
            
            // read target's parent folders
            List<Tupple<Guid, int>> parentIds = new List<Tupple<Guid, int>>();
            // Every ancestor row returned for the target becomes an ancestor of the source one
            // level further away. If the target has a parent at level 1, the source gets that
            // parent at level 2.
            using (IDbCommand cmd = BuildProcedure(transaction, "FolderHierarchyGetParents"))
            {
                AddParam(cmd, "argFolderId", target.DataId);
                using (IDataReader dataReader = cmd.ExecuteReader())
                {
                    while (dataReader.Read())
                    {
                        Guid parentId = dataReader.GetGuid(0);
                        int level = dataReader.GetInt32(1);
                        parentIds.Add(new Tupple<Guid, int>(parentId, level + 1));
                    }
                }
            }

            // recreate the hierarchy port
            Guid id = source.DataId;
            // As in SaveFolderImpl, one command is reused, and its id, parent and level parameters
            // are reset for each row.
            using (IDbCommand cmd = BuildProcedure(transaction, "FolderHierarchyInsert"))
            {
                var hierIdParam = AddNewIdParam(cmd, "argId");
                var childIdParam = AddParam(cmd, "argChildId", id);
                var parentIdParam = AddParam(cmd, "argParentId", Guid.Empty);
                var levelParam = AddParam(cmd, "argLevel", 0);
                foreach (var parentIdAndLevel in parentIds)
                {
                    // Utility.NewId gives each inserted ancestor row its own id.
                    hierIdParam.Value = Utility.NewId();
                    parentIdParam.Value = parentIdAndLevel.First;
                    levelParam.Value = parentIdAndLevel.Second;
                    cmd.ExecuteNonQuery();
                }
            }
        }

        #endregion

        /// <summary>
        /// Moves a non-folder item from source to target, in memory and in the folder-item rows.
        /// Either folder may be null, which skips that side. The item is saved first when it is New
        /// or Dirty.
        /// </summary>
        private void MoveDataItemImpl(IUser owner, IFolder source, IFolder target, IDataItem dataItem, IPersistenceTransaction transaction)
        {
            // validate
            if (dataItem is IFolder)
            {
                // Folders are moved with MoveFolderImpl, so passing a folder here throws
                // InvalidOperationException.
                throw new InvalidOperationException();
            }

            // message or ordinary data item?
            Message message = dataItem as Message;

            // save the source folder's collection of owners folders if available
            IMessageOwnerCollection ownerFolders = message != null ? message.OwnerFolders : null;

            // if source is dirty, save
            if ((dataItem.Flags & (DataItemFlags.New | DataItemFlags.Dirty)) != 0)
            {
                // A Message is saved through this provider's own message path. Any other item goes
                // to the data provider registered for its DataKind.
                if (message != null)
                {
                    this.SaveMessageImpl(owner, message, transaction);
                }
                else
                {
                    IDataProvider provider = this.Context.GetDataProviderFor<IDataProvider>(dataItem.DataKind);
                    provider.Save(dataItem);
                }
            }
            
            // remove source folder item

            try
            {
                // remove item from the source folder
                if (source != null)
                {
                    // The in-memory removal happens before the database delete. If the delete
                    // throws, the outer catch puts the item back into source.Items.
                    source.Items.Remove(dataItem);
                    // For messages, the OwnerFolders set is kept in step with folder membership,
                    // so the source is dropped from it as well.
                    if (ownerFolders != null && ownerFolders.Contains(source))
                    {
                        ownerFolders.Remove(source);
                    }

                    // if folder was saved, delete the folder item from the database
                    if ((source.Flags & DataItemFlags.New) == 0)
                    {
                        // A source still flagged New has never been written, so it has no
                        // folder-item row to delete.
                        using (IDbCommand cmd = BuildProcedure(transaction, "FolderItemDelete"))
                        {
                            AddParam(cmd, "argFolderId", source.DataId);
                            AddParam(cmd, "argItemId", dataItem.DataId);
                            cmd.ExecuteNonQuery();
                        }
                    }
                }
                
                // save target folder if not saved
                if (target != null)
                {
                    // The target must exist in the database before a folder-item row can point at
                    // it, so a new target is saved first in a nested transaction.
                    if ((target.Flags & DataItemFlags.New) != 0)
                    {
                        this.Save(owner, target, this.BeginNestedTransaction(transaction));
                    }
                }

                // add item to the target
                try
                {
                    // The item is added to target.Items and OwnerFolders before the row insert. If
                    // the insert throws, the inner catch takes both back out before rethrowing.
                    if (target != null)
                    {
                        target.Items.Add(dataItem);
                        if (ownerFolders != null && !ownerFolders.Contains(target))
                        {
                            ownerFolders.Add(target);
                        }

                        // add to folder items collection
                        using (IDbCommand cmd = BuildProcedure(transaction, "FolderItemInsert"))
                        {
                            // The item kind is stored with the row. DeleteFolderImpl reads it back
                            // to choose how each item is deleted.
                            AddNewIdParam(cmd, "argFolderItemId");
                            AddParam(cmd, "argFolderId", target.DataId);
                            AddParam(cmd, "argItemId", dataItem.DataId);
                            AddParam(cmd, "argItemKind", (int)dataItem.DataKind);
                            cmd.ExecuteNonQuery();
                        }
                    }
                }
                catch (Exception)
                {
                    // Undoes only the in-memory additions to the target. The rethrow then reaches
                    // the outer catch, which restores the source side.
                    if (target != null)
                    {
                        target.Items.Remove(dataItem);
                        if (ownerFolders != null && ownerFolders.Contains(target))
                        {
                            ownerFolders.Remove(target);
                        }
                    }
                    throw;
                }
            }
            catch
            {
                // add back the item to the source
                if (source != null)
                {
                    // The catch blocks restore only the in-memory collections. No database row is
                    // touched here.
                    source.Items.Add(dataItem);
                    if (ownerFolders != null && !ownerFolders.Contains(source))
                    {
                        ownerFolders.Add(source);
                    }
                }
                throw;
            }
        }

        /// <summary>
        /// Deletes the folder.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="folder">The folder.</param>
        /// <param name="transaction">The transaction.</param>
        private void DeleteFolderImpl(IUser owner, IFolder folder, IPersistenceTransaction transaction)
        {
            // Delegates to the id-based overload, so only the folder's DataId is used.
            DeleteFolderImpl(owner, folder.DataId, transaction);
        }

        /// <summary>
        /// Deletes the folder impl.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="folderDataId">The folder data id.</param>
        /// <param name="transaction">The transaction.</param>
        private void DeleteFolderImpl(IUser owner, Guid folderDataId, IPersistenceTransaction transaction)
        {
            // Deletes a folder by id, together with every item listed in it and its ancestor rows.
            // The steps run in this order: read the item list, delete the folder-item rows, delete
            // each item, delete the ancestor rows below and above the folder, then delete the
            // folder row.
            var items = new List<Tupple<Guid, DataItemKind>>();

            // read folder items
            using (IDbCommand cmd = this.BuildProcedure(transaction, "FolderGetItems"))
            {
                this.AddParam(cmd, "argFolderId", folderDataId);
                using (IDataReader rdr = cmd.ExecuteReader())
                {
                    while (rdr.Read())
                    {
                        Guid id = rdr.GetGuid(0);
                        DataItemKind kind = (DataItemKind)rdr.GetInt32(1);
                        // The kind is kept with each id, because DeleteById needs it to choose how
                        // the item is deleted.
                        items.Add(new Tupple<Guid, DataItemKind>(id, kind));
                    }
                }
            }

            // delete folder items
            using (IDbCommand cmd = this.BuildProcedure(transaction, "FolderDeleteItems"))
            {
                this.AddParam(cmd, "argFolderId", folderDataId);
                cmd.ExecuteNonQuery();
            }

            // delete items
            foreach (Tupple<Guid, DataItemKind> item in items)
            {
                Guid itemId = item.First;
                DataItemKind itemKind = item.Second;

                // delete item
                this.DeleteById(owner, itemKind, itemId, this.BeginNestedTransaction(transaction));
            }

            // delete hierarchy information
            using (IDbCommand cmd = this.BuildProcedure(transaction, "FolderHierarchyDeleteChildren"))
            {
                this.AddParam(cmd, "argFolderId", folderDataId);
                cmd.ExecuteNonQuery();
            }
            using (IDbCommand cmd = this.BuildProcedure(transaction, "FolderHierarchyDeleteParentsAndSelf"))
            {
                this.AddParam(cmd, "argFolderId", folderDataId);
                cmd.ExecuteNonQuery();
            }

            // delete folder
            using (IDbCommand cmd = this.BuildProcedure(transaction, "FolderDelete"))
            {
                this.AddParam(cmd, "argFolderId", folderDataId);
                cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Deletes the junk messages selected by the configured date rule. It first gathers the ids
        /// of the junk folder and all its subfolders for the owner, then selects the matching
        /// messages with one text query. Those messages are removed table by table, using a
        /// comma-separated id list.
        /// </summary>
        private void PurgeJunkFolderMessagesImpl(IUser owner, IPersistenceTransaction transaction)
        {
            // query for all folder Id's in the junk folder and its subfolders
            List<Guid> folderIds = new List<Guid>();
            using (IDbCommand cmd = this.BuildProcedure(transaction, "GetFolderAndSubFolderIds"))
            {
                this.AddParam(cmd, "argUserId", (owner.DataId));
                this.AddParam(cmd, "argParentId", (Folder.JunkFolderId));
                using (IDataReader dr = cmd.ExecuteReader())
                {
                    while (dr.Read())
                    {
                        Guid id = dr.GetGuid(0);
                        folderIds.Add(id);
                    }
                }
            }

            // validate that at least one folder was found
            Debug.Assert(folderIds.Count > 0);

            // get purge settings
            JunkMailSettings settings = ConfigurationManager.Instance.JunkSettings;
            
            // parse the junk folder and all the subfolders for messages to delete
            string sIdlist = BuildList(folderIds, true).ToString();
            // The folder id list and the date condition are pasted into the query text. BuildList
            // supplies the IN list, and GetDateSearchSQL builds a condition on
            // Messages.DateFirstSaved from the junk settings.
            string sql = string.Format(@"
			SELECT
				Messages.MessageId
			FROM
				Messages
			INNER JOIN
				FolderItems
			ON
				Messages.MessageId = FolderItems.ItemId
			WHERE 
				FolderItems.FolderId IN ({0})
			AND
				{1}", sIdlist, GetDateSearchSQL("Messages.DateFirstSaved", settings));

            // execute the query and retrieve all the message ids we need to work with
            List<Guid> messageIds = new List<Guid>();
            using (IDbCommand cmd = this.BuildCommand(transaction, CommandType.Text, sql))
            {
                using (IDataReader dr = cmd.ExecuteReader())
                {
                    while (dr.Read())
                    {
                        Guid msgid = dr.GetGuid(0);
                        messageIds.Add(msgid);
                    }
                }
            }


            // exit early if there are no messages to work with
            if (messageIds.Count == 0)
            {
                return;
            }

            

            // Note: The data providers are not being relied on for this work
            // to reduce the amount of round trips to the database.

            // perform multi table deletes for the selected messages

            // build the message id list
            string msgIdList = BuildList(messageIds, true).ToString();

            // The message's dependent tables are cleared first, and the Messages table is cleared
            // last.
            this.DeleteMessageTableImpl("MessageAttachments", msgIdList, transaction);
            this.DeleteMessageTableImpl("MessageContents", msgIdList, transaction);
            this.DeleteMessageTableImpl("MessageHeaders", msgIdList, transaction);
            this.DeleteMessageTableImpl("MessageRecipients", msgIdList, transaction);
            this.DeleteMessageTableImpl("Messages", msgIdList, transaction);
        }

        /// <summary>
        /// Deletes from one table every row whose MessageId is in the list. For "MessageHeaders"
        /// the text becomes "DELETE MessageHeaders WHERE MessageHeaders.MessageId IN (list);". The
        /// table names passed here come only from the fixed calls in PurgeJunkFolderMessagesImpl.
        /// </summary>
        private void DeleteMessageTableImpl(string tableName, string messageIdList, IPersistenceTransaction transaction)
        {
            string sql = string.Format("DELETE {0} WHERE {0}.MessageId IN ({1});", tableName, messageIdList);
            using (IDbCommand cmd = this.BuildCommand(transaction, CommandType.Text, sql))
            {
                cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Saves each link of the collection in enumeration order on the same transaction.
        /// </summary>
        private void SaveDataLinksImpl(IUser owner, IDataLinkCollection links, IPersistenceTransaction transaction)
        {
            foreach (IDataLink link in Utility.Enumerate<IDataLink>(links))
            {
                SaveDataLinkImpl(owner, link, transaction);
            }
        }

        #region contacts

        /// <summary>
        /// Inserting only creates the bare contact row with its id and owner. UpdateContact always
        /// runs afterwards, so new and existing contacts write their details through the same path.
        /// The saved notification is raised after both steps.
        /// </summary>
        private void SaveContactImpl(IUser owner, IContact contact, IPersistenceTransaction transaction)
        {
            var c = (contact as Contact);

            // save the contact part
            if (c.IsNew)
            {
                // insert new contact record
                this.AddContact(owner, c, transaction);
            }
            this.UpdateContact(c, transaction);
            this.OnDataItemSaved(contact);
        }

        /// <summary>
        /// Writes only the contact id and owner id. Every other field is written later by
        /// UpdateContact.
        /// </summary>
        private void AddContact(IUser owner, Contact contact, IPersistenceTransaction txn)
        {
            using (var cmd = this.BuildProcedure(txn, "ContactInsert"))
            {
                this.AddParam(cmd, "argId", contact.DataId);
                this.AddParam(cmd, "argUserId", owner.DataId);
                cmd.ExecuteNonQuery();
            }
        }

        private void UpdateContact(Contact contact, IPersistenceTransaction txn)
        {
            if (contact.HasCategories)
            {
                var categoriesProperty = contact.CategoriesProperty;
            }

            {
                // update personal info
                var personalInfo = contact.PersonalInfo as ContactPersonalInfo;
                // The personal info is written first, then each collection of contact parts.
                this.SaveContactPersonalInfo(contact, personalInfo, txn);

                // update phones
                var phonesProperty = contact.PhonesProperty;
                this.SaveContactPhones(contact, phonesProperty.Phones, txn);

                // update addrerss
                var addressesProperty = contact.AddressesProperty;
                this.SaveContactAddresses(contact, addressesProperty.Addresses, txn);

                // update email addresses
                var emailAddressesProperty = contact.EmailAddressesProperty;
                this.SaveContactEmails(contact, emailAddressesProperty.Addresses, txn);

                // update Im
                var imAddressesProperty = contact.ImAddressesProperty;
                this.SaveContactIms(contact, imAddressesProperty.Addresses, txn);

                // update web addresses
                var webAddressesProperty = contact.WebAddressesProperty;
                this.SaveContactLinks(contact, webAddressesProperty.Addresses, txn);
            }
        }

        /// <summary>
        /// A new personal-info record is inserted with just its ids and then updated, the same
        /// two-step pattern the contact itself uses.
        /// </summary>
        private void SaveContactPersonalInfo(Contact contact, ContactPersonalInfo pi, IPersistenceTransaction txn)
        {
            if (pi.IsNew)
            {
                this.AddContactPersonalInfo(contact, pi, txn);
            }
            this.UpdateContactPersonalInfo(pi, txn);
        }

        /// <summary>
        /// Each phone is cast to ContactPhone, so the collection is expected to hold only that
        /// concrete type. A new phone is inserted first, and every phone is then updated.
        /// </summary>
        private void SaveContactPhones(Contact contact, IPhoneCollection phones, IPersistenceTransaction txn)
        {
            foreach (IPhone item in phones)
            {
                ContactPhone phone = ((ContactPhone)(item));
                if (phone.IsNew)
                {
                    this.AddContactPhone(contact, phone, txn);
                }
                this.UpdateContactPhone(phone, txn);
            }
        }

        /// <summary>
        /// Same insert-if-new-then-update pattern for each address, cast to ContactAddress.
        /// </summary>
        private void SaveContactAddresses(Contact contact, IAddressCollection addresses, IPersistenceTransaction txn)
        {
            foreach (IAddress item in addresses)
            {
                ContactAddress address = ((ContactAddress)(item));
                if (address.IsNew)
                {
                    this.AddContactAddress(contact, address, txn);
                }
                this.UpdateContactAddress(address, txn);
            }
        }

        /// <summary>
        /// Same pattern for each email address, cast to ContactEmailAddress.
        /// </summary>
        private void SaveContactEmails(Contact contact, IEmailAddressCollection addresses, IPersistenceTransaction txn)
        {
            foreach (IEmailAddress item in addresses)
            {
                ContactEmailAddress email = ((ContactEmailAddress)(item));
                if (email.IsNew)
                {
                    this.AddContactEmail(contact, email, txn);
                }
                this.UpdateContactEmail(email, txn);
            }
        }

        /// <summary>
        /// Same pattern for each IM address, cast to ContactImAddress.
        /// </summary>
        private void SaveContactIms(Contact contact, IImAddressCollection addresses, IPersistenceTransaction txn)
        {
            foreach (IImAddress item in addresses)
            {
                ContactImAddress im = ((ContactImAddress)(item));
                if (im.IsNew)
                {
                    this.AddContactIm(contact, im, txn);
                }
                this.UpdateContactIm(im, txn);
            }
        }

        /// <summary>
        /// Same pattern for each web address, cast to ContactWebAddress.
        /// </summary>
        private void SaveContactLinks(Contact contact, IWebAddressCollection addresses, IPersistenceTransaction txn)
        {
            foreach (IWebAddress item in addresses)
            {
                ContactWebAddress link = ((ContactWebAddress)(item));
                if (link.IsNew)
                {
                    this.AddContactLink(contact, link, txn);
                }
                this.UpdateContactLink(link, txn);
            }
        }

        #endregion


        /// <summary>
        /// Adds the parameters every contact part needs on insert: the part's own id and the id of
        /// the contact it belongs to.
        /// </summary>
        private void AddParamsForContactPartInsertion(IDbCommand cmd, IDataItem item, Contact contact)
        {
            this.AddParam(cmd, "argId", item.DataId);
            this.AddParam(cmd, "argContactId", contact.DataId);
        }

        /// <summary>
        /// Extends the basic insert parameters with the part type, as an int, and the preferred
        /// flag, stored as 1 or 0.
        /// </summary>
        private void AddParamsForContactPartInsertionEx(IDbCommand cmd, IContactPart part, Contact contact)
        {
            this.AddParamsForContactPartInsertion(cmd, part as IDataItem, contact);
            this.AddParam(cmd, "argPartType", (int)part.Type);
            this.AddParam(cmd, "argIsPreferred", part.IsPreferred ? 1 : 0);
        }

        /// <summary>
        /// An update identifies the part only by its own id. The contact link was already written
        /// when the part was inserted.
        /// </summary>
        private void AddParamsForContactPartUpdate(IDbCommand cmd, IDataItem item)
        {
            this.AddParam(cmd, "argId", item.DataId);
        }

        /// <summary>
        /// The update carries the preferred flag as 1 or 0, but not the part type, so the type is
        /// written only at insert.
        /// </summary>
        private void AddParamsForContactPartUpdateEx(IDbCommand cmd, IContactPart part)
        {
            this.AddParamsForContactPartUpdate(cmd, part as IDataItem);
            this.AddParam(cmd, "argIsPreferred", part.IsPreferred ? 1 : 0);
        }

        #region contact parts

        /// <summary>
        /// Personal info uses the basic insert parameters only, with no part type or preferred
        /// flag.
        /// </summary>
        private void AddContactPersonalInfo(Contact contact, IPersonalInfo pi, IPersistenceTransaction txn)
        {
            using (var cmd = this.BuildProcedure(txn, "ContactPersonalInfoInsert"))
            {
                this.AddParamsForContactPartInsertion(cmd, pi, contact);
                cmd.ExecuteNonQuery();
            }
        }

        #endregion
    }

}
