/*
 * Loads a user's contacts, folder tree, per-folder read and unread message counts, and one stored
 * property collection from the SQL Server Compact store, with SQL either built as text in
 * StringBuilders or run as named stored procedures. Contact loading first collects the owner's
 * contact ids into a dictionary, then runs one query per detail table limited to those ids and
 * attaches each row to its contact through that dictionary. Folder loading fills two dictionaries
 * passed in by the caller, folder by id and child id to parent id, which BuildFolderCollectionImpl
 * then links into a tree of root folders. The BuildList overloads render values as the body of an
 * SQL IN list, and every IN clause here is built with them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Xml.Serialization;
using System.Text;
using System.IO.Compression;
using Velnelin.Core;
using Velnelin.Core.Messages;
using Velnelin.Core.Contacts;
using System.Data.SqlServerCe;

namespace Velnelin.Providers.Persistence.SQLCompact
{
    public sealed partial class SqlCompactPersistenceProvider : PluginBase, ITransactionalPersistenceProvider, IUpgradeablePersistenceProvider
    {
        /// <summary>
        /// Builds each contact in six passes. One query lists the owner's contact ids, and five
        /// more queries (personal info, links, emails, IM addresses, phones, postal addresses) each
        /// read all rows for those ids at once. Every detail row is joined to its Contact in memory
        /// through contactIndex, so the order in which rows arrive does not matter. The contacts
        /// are added to the result only after every pass has run, so a caller never sees a
        /// half-filled contact.
        /// </summary>
        private IContactCollection LoadContactCollectionImpl(IUser owner, IDataFilter filter, IContactCollection collectionToUpdate, IPersistenceTransaction transaction)
        {
            ContactCollection contacts = new ContactCollection();
            // Maps ContactId to the Contact being built. Every later pass finds its target here,
            // and its keys become the IN list for each detail query.
            Dictionary<Guid, Contact> contactIndex = new Dictionary<Guid, Contact>();

            // The owner id is written into the SQL text as a quoted literal through
            // Utility.IdToString rather than bound as a parameter.
            string sqlstmt = string.Format("SELECT ContactId FROM Contacts WHERE UserId = '{0}'", Utility.IdToString(owner.DataId));
            using (IDbCommand sqlCmd = BuildDynamicSql(transaction, sqlstmt))
            {
                using (IDataReader reader = sqlCmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        Guid contactId = reader.GetGuid(0);
                        Contact contact = new Contact();

                        // Gives the new Contact its stored id before any detail rows are attached
                        // to it.
                        InitializeDataItem(contact, contactId);
                        // Dictionary.Add throws ArgumentException if the query returns the same
                        // ContactId twice, so contact ids are expected to be unique for the owner.
                        contactIndex.Add(contactId, contact);
                    }
                }
            }

            // With no contacts, BuildList would produce an empty string and every detail query
            // would end in "IN ()", which is not valid SQL, so the method returns the empty
            // collection here.
            if (contactIndex.Count == 0)
            {
                return contacts;
            }

            //------------------------------------------------------------------
            // Load contact personal info
            //------------------------------------------------------------------
            string contactIdList = BuildList<Guid, Contact>(contactIndex.Keys, true).ToString();
            // One builder is reused for all five detail queries. Each pass resets it with Length =
            // 0 and appends the same contactIdList, so the ids are formatted only once.
            StringBuilder sqlString = new StringBuilder();

            sqlString.Length = 0;
            sqlString.Append("SELECT\n");
            sqlString.Append("\tPersonalInfoId,\n");
            sqlString.Append("\tContactId,\n");
            sqlString.Append("\tFileAs,\n");
            sqlString.Append("\tTitle,\n");
            sqlString.Append("\tFirstName,\n");
            sqlString.Append("\tMiddleName,\n");
            sqlString.Append("\tLastName,\n");
            sqlString.Append("\tSuffix,\n");
            sqlString.Append("\tImageSize,\n");
            sqlString.Append("\tImageData,\n");
            sqlString.Append("\tNotes\n");
            sqlString.Append("FROM\n");
            sqlString.Append("\tContactPersonalInfo\n");
            sqlString.Append("WHERE\n");
            // contactIdList holds one quoted, doubled-quote-escaped Guid per line, for example
            // "\t\t'a…',\n\t\t'b…'\n" for two contacts.
            sqlString.AppendFormat("\tContactId IN ({0})\n", contactIdList);

            using (IDbCommand sqlCmd = BuildDynamicSql(transaction, sqlString.ToString()))
            {
                using (IDataReader reader = sqlCmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        Guid itemId = reader.GetGuid(0);
                        Guid contactId = reader.GetGuid(1);
                        string fileAs = reader.GetString(2);
                        string title = reader.GetString(3);
                        string firstNname = reader.GetString(4);
                        string middleName = reader.GetString(5);
                        string lastName = reader.GetString(6);
                        string suffix = reader.GetString(7);
                        // Columns 8 and 9 are ImageSize and ImageData, and GetImage is given both
                        // ordinals to build the contact picture.
                        Image image = GetImage(reader, 8, 9);
                        // GetString throws on a database NULL, so every text column read in these
                        // passes must hold a value, even if that value is empty.
                        string notes = reader.GetString(10);
                        Contact contact = null;

                        // A detail row whose ContactId was not in the first query stops a debug
                        // build at the assert; in a release build the row is silently skipped.
                        if (!contactIndex.TryGetValue(contactId, out contact))
                        {
                            Debug.Assert(false, "Internal error contact not found");
                            continue;
                        }

                        // The personal info is filled in place on the contact's existing
                        // PersonalInfo object rather than replaced, so at most one row per contact
                        // is expected. A second row would overwrite the first.
                        IPersonalInfo personalInfo = contact.PersonalInfo;

                        personalInfo.FileNameAs = fileAs;

                        personalInfo.Title = title;
                        personalInfo.FirstName = firstNname;
                        personalInfo.MiddleName = middleName;
                        personalInfo.LastName = lastName;
                        personalInfo.Suffix = suffix;
                        personalInfo.Image = image;
                        personalInfo.Notes = notes;

                        // The personal-info row's own PersonalInfoId becomes the item's id,
                        // separate from the contact id.
                        InitializeDataItem(personalInfo, itemId);
                    }
                }
            }

            //------------------------------------------------------------------
            // Load contact links
            //------------------------------------------------------------------
            sqlString.Length = 0;
            // Links, emails, IM addresses, phones and addresses all use the same column layout for
            // the first four ordinals (row id, ContactId, PartType, IsPreferred). Only the columns
            // after that differ.
            sqlString.Append("SELECT\n");
            sqlString.Append("\tLinkId,\n");
            sqlString.Append("\tContactId,\n");
            sqlString.Append("\tPartType,\n");
            sqlString.Append("\tIsPreferred,\n");
            sqlString.Append("\tLinkKind,\n");
            sqlString.Append("\tLinkUrl,\n");
            sqlString.Append("\tDisplayName\n");
            sqlString.Append("FROM\n");
            sqlString.Append("\tContactLinks\n");
            sqlString.Append("WHERE\n");
            sqlString.AppendFormat("\tContactId IN ({0})\n", contactIdList);

            using (IDbCommand sqlCmd = BuildDynamicSql(transaction, sqlString.ToString()))
            {
                using (IDataReader reader = sqlCmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        Guid itemId = reader.GetGuid(0);
                        Guid contactId = reader.GetGuid(1);
                        // Convert.ToInt32 on GetValue accepts whatever integer width or bit type
                        // the column stores. An enum cast from an int does not check the value, so
                        // an unknown number still becomes a ContactPartType.
                        ContactPartType partType = (ContactPartType)Convert.ToInt32(reader.GetValue(2));
                        // Any nonzero stored value counts as preferred. A bit column read as true
                        // converts to 1, and 0 or false gives false.
                        bool isPreferred = (Convert.ToInt32(reader.GetValue(3)) != 0);
                        WebAddressKind kind = (WebAddressKind)Convert.ToInt32(reader.GetValue(4));
                        string url = reader.GetString(5);
                        string displayName = reader.GetString(6);
                        Contact contact = null;

                        if (!contactIndex.TryGetValue(contactId, out contact))
                        {
                            Debug.Assert(false, "Internal error contact not found");
                            continue;
                        }

                        IWebAddressCollection webAddressCollection = contact.WebAddresses;
                        // Unlike personal info, each link row creates a new part, so a contact can
                        // collect any number of links, one per row.
                        ContactWebAddress webAddress = new ContactWebAddress(partType);

                        webAddress.IsPreferred = isPreferred;
                        webAddress.Kind = kind;
                        webAddress.Url = url;
                        webAddress.DisplayName = displayName;

                        InitializeDataItem(webAddress, itemId);
                        // The id is set before the part is added to the contact's collection, so
                        // the collection receives a part that already carries its stored id.
                        webAddressCollection.Add(webAddress);
                    }
                }
            }

            //------------------------------------------------------------------
            // Load contact emails
            //------------------------------------------------------------------
            sqlString.Length = 0;
            // Emails follow the link pattern, with SendFormat in column 4 and the address in
            // column 5.
            sqlString.Append("SELECT\n");
            sqlString.Append("\tEmailId,\n");
            sqlString.Append("\tContactId,\n");
            sqlString.Append("\tPartType,\n");
            sqlString.Append("\tIsPreferred,\n");
            sqlString.Append("\tSendFormat,\n");
            sqlString.Append("\tEmail,\n");
            sqlString.Append("\tDisplayName\n");
            sqlString.Append("FROM\n");
            sqlString.Append("\tContactEmails\n");
            sqlString.Append("WHERE\n");
            sqlString.AppendFormat("\tContactId IN ({0})\n", contactIdList);

            using (IDbCommand sqlCmd = BuildDynamicSql(transaction, sqlString.ToString()))
            {
                using (IDataReader reader = sqlCmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        Guid itemId = reader.GetGuid(0);
                        Guid contactId = reader.GetGuid(1);
                        ContactPartType partType = (ContactPartType)Convert.ToInt32(reader.GetValue(2));
                        bool isPreferred = (Convert.ToInt32(reader.GetValue(3)) != 0);
                        // Like the other enum casts here, the raw integer is cast without a range
                        // check.
                        EmailSendFormat sendFormat = (EmailSendFormat)Convert.ToInt32(reader.GetValue(4));
                        string emailAddress = reader.GetString(5);
                        string displayName = reader.GetString(6);
                        Contact contact = null;

                        if (!contactIndex.TryGetValue(contactId, out contact))
                        {
                            Debug.Assert(false, "Internal error contact not found");
                            continue;
                        }

                        IEmailAddressCollection emailAddressCollection = contact.EmailAddresses;
                        ContactEmailAddress emailAddressEntry = new ContactEmailAddress(partType);

                        emailAddressEntry.IsPreferred = isPreferred;
                        emailAddressEntry.SendFormat = sendFormat;
                        emailAddressEntry.EmailAddress = emailAddress;
                        emailAddressEntry.DisplayName = displayName;

                        InitializeDataItem(emailAddressEntry, itemId);
                        emailAddressCollection.Add(emailAddressEntry);
                    }
                }
            }

            //------------------------------------------------------------------
            // Load contact instant messaging addresses
            //------------------------------------------------------------------
            sqlString.Length = 0;
            // IM addresses use ImKind for the kind and ImConnectId for the account id shown to the
            // user.
            sqlString.Append("SELECT\n");
            sqlString.Append("\tImId,\n");
            sqlString.Append("\tContactId,\n");
            sqlString.Append("\tPartType,\n");
            sqlString.Append("\tIsPreferred,\n");
            sqlString.Append("\tImKind,\n");
            sqlString.Append("\tImConnectId,\n");
            sqlString.Append("\tDisplayName\n");
            sqlString.Append("FROM\n");
            sqlString.Append("\tContactIMs\n");
            sqlString.Append("WHERE\n");
            sqlString.AppendFormat("\tContactId IN ({0})\n", contactIdList);

            using (IDbCommand sqlCmd = BuildDynamicSql(transaction, sqlString.ToString()))
            {
                using (IDataReader reader = sqlCmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        Guid itemId = reader.GetGuid(0);
                        Guid contactId = reader.GetGuid(1);
                        ContactPartType partType = (ContactPartType)Convert.ToInt32(reader.GetValue(2));
                        bool isPreferred = (Convert.ToInt32(reader.GetValue(3)) != 0);
                        // The stored ImKind integer is cast straight to ImAddressKind.
                        ImAddressKind kind = (ImAddressKind)Convert.ToInt32(reader.GetValue(4));
                        string connectId = reader.GetString(5);
                        string displayName = reader.GetString(6);
                        Contact contact = null;

                        if (!contactIndex.TryGetValue(contactId, out contact))
                        {
                            Debug.Assert(false, "Internal error contact not found");
                            continue;
                        }

                        IImAddressCollection imCollection = contact.InstantMessengerAddresses;
                        ContactImAddress im = new ContactImAddress(partType);

                        im.IsPreferred = isPreferred;
                        im.Kind = kind;
                        im.Id = connectId;
                        im.DisplayName = displayName;

                        InitializeDataItem(im, itemId);
                        imCollection.Add(im);
                    }
                }
            }

            //------------------------------------------------------------------
            // Load contact phone numbers
            //------------------------------------------------------------------
            sqlString.Length = 0;
            // Phone rows carry a PhoneFlags bit field in column 4.
            sqlString.Append("SELECT\n");
            sqlString.Append("\tPhoneId,\n");
            sqlString.Append("\tContactId,\n");
            sqlString.Append("\tPartType,\n");
            sqlString.Append("\tIsPreferred,\n");
            sqlString.Append("\tPhoneFlags,\n");
            sqlString.Append("\tPhoneNumber,\n");
            sqlString.Append("\tDisplayName\n");
            sqlString.Append("FROM\n");
            sqlString.Append("\tContactPhones\n");
            sqlString.Append("WHERE\n");
            sqlString.AppendFormat("\tContactId IN ({0})\n", contactIdList);

            using (IDbCommand sqlCmd = BuildDynamicSql(transaction, sqlString.ToString()))
            {
                using (IDataReader reader = sqlCmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        Guid itemId = reader.GetGuid(0);
                        Guid contactId = reader.GetGuid(1);
                        ContactPartType partType = (ContactPartType)Convert.ToInt32(reader.GetValue(2));
                        bool isPreferred = (Convert.ToInt32(reader.GetValue(3)) != 0);
                        // PhoneFlags comes from one integer, so a combined value such as 3 keeps
                        // both of its bits after the cast.
                        PhoneFlags phoneFlags = (PhoneFlags)Convert.ToInt32(reader.GetValue(4));
                        string phoneNumber = reader.GetString(5);
                        string displayName = reader.GetString(6);
                        Contact contact = null;

                        if (!contactIndex.TryGetValue(contactId, out contact))
                        {
                            Debug.Assert(false, "Internal error contact not found");
                            continue;
                        }

                        IPhoneCollection phoneCollection = contact.Phones;
                        ContactPhone phone = new ContactPhone(partType);

                        phone.IsPreferred = isPreferred;
                        phone.PhoneFlags = phoneFlags;
                        phone.Number = phoneNumber;
                        phone.DisplayName = displayName;

                        InitializeDataItem(phone, itemId);
                        phoneCollection.Add(phone);
                    }
                }
            }

            //------------------------------------------------------------------
            // Load contact addresses
            //------------------------------------------------------------------
            sqlString.Length = 0;
            // Postal addresses return five text columns, 5 through 9, after the shared four.
            sqlString.Append("SELECT\n");
            sqlString.Append("\tAddressId,\n");
            sqlString.Append("\tContactId,\n");
            sqlString.Append("\tPartType,\n");
            sqlString.Append("\tIsPreferred,\n");
            sqlString.Append("\tAddressFlags,\n");
            sqlString.Append("\tStreet,\n");
            sqlString.Append("\tCity,\n");
            sqlString.Append("\tState,\n");
            sqlString.Append("\tZip,\n");
            sqlString.Append("\tCountry\n");
            sqlString.Append("FROM\n");
            sqlString.Append("\tContactAddresses\n");
            sqlString.Append("WHERE\n");
            sqlString.AppendFormat("\tContactId IN ({0})\n", contactIdList);

            using (IDbCommand sqlCmd = BuildDynamicSql(transaction, sqlString.ToString()))
            {
                using (IDataReader reader = sqlCmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        Guid itemId = reader.GetGuid(0);
                        Guid contactId = reader.GetGuid(1);
                        ContactPartType partType = (ContactPartType)Convert.ToInt32(reader.GetValue(2));
                        bool isPreferred = (Convert.ToInt32(reader.GetValue(3)) != 0);
                        // AddressFlags is restored from its stored integer in the same way as
                        // PhoneFlags.
                        AddressFlags addressFlags = (AddressFlags)Convert.ToInt32(reader.GetValue(4));
                        string street = reader.GetString(5);
                        string city = reader.GetString(6);
                        string state = reader.GetString(7);
                        string zip = reader.GetString(8);
                        string country = reader.GetString(9);
                        Contact contact = null;

                        if (!contactIndex.TryGetValue(contactId, out contact))
                        {
                            Debug.Assert(false, "Internal error contact not found");
                            continue;
                        }

                        IAddressCollection addressCollection = contact.Addresses;
                        ContactAddress address = new ContactAddress(partType);

                        address.IsPreferred = isPreferred;
                        address.AddressFlags = addressFlags;
                        address.Street = street;
                        address.City = city;
                        address.State = state;
                        address.Zip = zip;
                        address.Country = country;

                        InitializeDataItem(address, itemId);
                        addressCollection.Add(address);
                    }
                }
            }

            //------------------------------------------------------------------
            // Create the end product
            //------------------------------------------------------------------
            foreach (Contact contact in contactIndex.Values)
            {
                // Runs once per contact, after all six passes have attached every part and before
                // the contact is added to the result. Enumerating a Dictionary does not promise
                // the order of the first query, so the result order is unspecified.
                ClearItemFlags(contact);
                contacts.Add(contact);
            }

            return contacts;
        }

        /// <summary>
        /// Links loaded folders into a tree. A folder with an entry in childParent is added to its
        /// parent's Items, and a folder without one becomes a root. For example, with folders A and
        /// B and childParent {B→A}, the result holds only A, and A.Items holds B. Every parent id
        /// that childParent gives for a loaded folder must itself be a key in folders, or the
        /// folders indexer throws KeyNotFoundException.
        /// </summary>
        private IFolderCollection BuildFolderCollectionImpl(Dictionary<Guid, IFolder> folders, Dictionary<Guid, Guid> childParent)
        {
            List<IFolder> root = null;

            // Both maps are empty when LoadFolderCollectionImpl found no matching folders and
            // cleared them, and an empty collection is returned without walking anything.
            if (folders.Count == 0 && childParent.Count == 0)
            {
                return new FolderCollection();
            }

            root = new List<IFolder>();

            foreach (IFolder folder in folders.Values)
            {
                Guid childId = folder.DataId;
                Guid parentId = Guid.Empty;
                
                // Folders whose ids do not appear as keys in childParent fall through to the root
                // list.
                if (childParent.TryGetValue(childId, out parentId))
                {
                    // A parent that was loaded but is not itself a root still receives its
                    // children, because every folder is created before this loop starts. Nesting
                    // therefore works at any depth in one pass.
                    IFolder parent = folders[parentId];

                    parent.Items.Add(folder);
                }
                else
                {
                    root.Add(folder);
                }
            }

            // Only roots go into the returned collection. Deeper folders are reachable only
            // through their parents' Items.
            FolderCollection col = new FolderCollection();

            col.AddRange(root);

            return col;
        }

        /// <summary>
        /// Renders the items as the inside of an SQL IN list. Each value sits on its own line after
        /// two tabs, with a comma after every line but the last. For example, {5, 7} with
        /// quoteStrings false gives "\t\t5,\n\t\t7\n", and an empty list gives an empty string.
        /// </summary>
        private static StringBuilder BuildList<T>(IList<T> list, bool quoteStrings)
        {
            StringBuilder sql = new StringBuilder();
            
            for (int i = 0; i < list.Count; i++)
            {
                if (quoteStrings)
                {
                    // Quoted mode wraps each value in single quotes and doubles any quote inside
                    // it, so the name O'Neil becomes 'O''Neil'. Guids are formatted by
                    // Convert.ToString in their default hyphenated form.
                    sql.AppendFormat("\t\t'{0}'", Convert.ToString(list[i]).Replace("'", "''"));
                }
                else
                {
                    // Unquoted mode writes the value as it formats by default, which is meant for
                    // numbers such as folder kinds.
                    sql.AppendFormat("\t\t{0}", list[i]);
                }

                // Leaves out the comma after the last value, so the list can be closed directly
                // with ")".
                if (i < list.Count - 1)
                {
                    sql.Append(',');
                }

                sql.Append('\n');
            }

            return sql;
        }

        /// <summary>
        /// Array form of the same rendering, used when the values are already in a T[], as in the
        /// key-collection overload below.
        /// </summary>
        private static StringBuilder BuildList<T>(T[] list, bool quoteStrings)
        {
            StringBuilder sql = new StringBuilder();

            for (int i = 0; i < list.Length; i++)
            {
                if (quoteStrings)
                {
                    sql.AppendFormat("\t\t'{0}'", Convert.ToString(list[i]).Replace("'", "''"));
                }
                else
                {
                    sql.AppendFormat("\t\t{0}", list[i]);
                }

                if (i < list.Length - 1)
                {
                    sql.Append(',');
                }

                sql.Append('\n');
            }

            return sql;
        }

        /// <summary>
        /// Dictionary.KeyCollection does not implement IList&lt;T&gt;, so its keys are copied into
        /// an array and passed to the array overload. The output order follows the dictionary's key
        /// enumeration.
        /// </summary>
        private static StringBuilder BuildList<T, U>(Dictionary<T, U>.KeyCollection keys, bool quoteStrings)
        {
            T[] keyList = new T[keys.Count];

            // The array is sized to keys.Count just above, so CopyTo fills it exactly from index
            // 0.
            keys.CopyTo(keyList, 0);

            return BuildList<T>(keyList, quoteStrings);
        }

        /// <summary>
        /// Sets ReadItems and UnreadItems on each given folder from one grouped query over the
        /// Messages and FolderItems tables. Folders are found again by id through index, so row
        /// order does not matter.
        /// </summary>
        private void RefreshMetadataImpl(IFolderCollection folders, IPersistenceTransaction transaction)
        {
            Dictionary<Guid, IFolder> index = new Dictionary<Guid, IFolder>();
            List<Guid> idList = new List<Guid>();

            // index.Add throws ArgumentException if two entries in the collection share a DataId.
            foreach (IFolder folder in Utility.Enumerate<IFolder>(folders))
            {
                Guid id = folder.DataId;

                index.Add(id, folder);
                idList.Add(id);
            }

            // An empty collection would produce "IN ()" in the HAVING clause, so the method
            // returns without querying and without changing anything.
            if (idList.Count == 0)
            {
                return;
            }

            string idString = BuildList<Guid>(idList, true).ToString();
            // Bit 0 of Messages.Flags decides which sum a message is counted in. Flags of 1, 3 and
            // 0 give ReadMessages 2 and UnreadMessages 1. A folder with no messages yields no row,
            // so its counts keep whatever values they had before.
            string sqlTemplate = @"
            SELECT
                FolderItems.FolderId,
                SUM(CASE (Messages.Flags & 1) WHEN 1 THEN 1 ELSE 0 END) AS ReadMessages,
                SUM(CASE (Messages.Flags & 1) WHEN 0 THEN 1 ELSE 0 END) AS UnreadMessages
            FROM
                Messages
            INNER JOIN
                FolderItems
            ON
                Messages.MessageId = FolderItems.ItemId
            GROUP BY
                FolderItems.FolderId
            HAVING
                (((FolderItems.FolderId) IN ({0})));";

            // The AppendFormat call fills the {0} placeholder in the HAVING clause with the
            // rendered id list.
            string sqlStatement = new StringBuilder().AppendFormat(sqlTemplate, idString).ToString();

            using (IDbCommand sqlCmd = BuildDynamicSql(transaction, sqlStatement))
            {
                using (IDataReader reader = sqlCmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        Guid folderId = reader.GetGuid(0);
                        IFolder folder = null;

                        // A FolderId outside the requested set stops a debug build at the assert
                        // and is skipped in a release build.
                        if (!index.TryGetValue(folderId, out folder))
                        {
                            Debug.Assert(false);
                            continue;
                        }

                        // Convert.ToInt32 on GetValue handles whatever numeric type the SUM
                        // columns come back as.
                        int readItems = Convert.ToInt32(reader.GetValue(1));
                        int unreadItems = Convert.ToInt32(reader.GetValue(2));

                        folder.ReadItems = readItems;
                        folder.UnreadItems = unreadItems;
                    }
                } // using (IDataReader reader = sqlCmd.ExecuteReader())
            } // using (IDbCommand sqlCmd = BuildDynamicSql(transaction, sqlStatement))
        }

        /// <summary>
        /// Fills folders and childParent for the owner. With no usable criteria (legacy mode), the
        /// FoldersSelect procedure supplies the folder rows. Otherwise three dynamic queries narrow
        /// the set: folders matching the criteria, then their ancestors at the highest hierarchy
        /// Level, then the owner's folders under those ancestors. Both modes finish by reading the
        /// FolderHierarchySelect relation rows into childParent.
        /// </summary>
        private void LoadFolderCollectionImpl(IUser owner, IDataFilter filter, IFolderCollection collectionToUpdate, IPersistenceTransaction transaction, 
            Dictionary<Guid, IFolder> folders, Dictionary<Guid, Guid> childParent)
        {
            IDbCommand sqlCmd = null;
            IDbCommand sqlCmdRelation = null;
            bool legacyMode = false;
            IQueryDataFilter query = filter as IQueryDataFilter;
            List<string> names = null;
            List<Guid> flagIds = null;
            List<int> kinds = null;

            // CollectFolderCriteria sorts the query expression into three lists (folder names,
            // folder ids and kind numbers), which become the filters of the WHERE clause.
            if (query != null && query.Expression != null)
            {
                names = new List<string>();
                flagIds = new List<Guid>();
                kinds = new List<int>();

                CollectFolderCriteria(query.Expression, names, flagIds, kinds);

                // An expression that yields none of the three criteria is treated like having no
                // filter at all, so the unfiltered procedure is used.
                if (flagIds.Count == 0 && kinds.Count == 0 && names.Count == 0)
                {
                    legacyMode = true;
                }
            }
            else
            {
                legacyMode = true;
            }

            // The relation command is built before either branch and run last. An early return
            // below must dispose it by hand, because it is not yet inside a using block.
            sqlCmdRelation = BuildProcedure(transaction, @"FolderHierarchySelect");

            AddParam(sqlCmdRelation, @"argUserId", owner.DataId);

            // The row loop below reads by ordinal, so FoldersSelect must return FolderId, Name,
            // DateCreated and Kind in that order, the same as the dynamic folder query.
            if (legacyMode)
            {
                sqlCmd = BuildProcedure(transaction, @"FoldersSelect");

                AddParam(sqlCmd, @"argUserId", owner.DataId);
            }
            else
            {
                // Names and ids are rendered quoted and kinds unquoted, matching the text, Guid
                // and integer columns they are compared with.
                StringBuilder names_sql = BuildList<string>(names, true);
                StringBuilder ids_sql = BuildList<Guid>(flagIds, true);
                StringBuilder kinds_sql = BuildList<int>(kinds, false);
                StringBuilder whereClause = new StringBuilder();

                // The branch is reached only when at least one list is non-empty, so the WHERE
                // clause written below always has at least one condition.
                if (flagIds.Count > 0)
                {
                    whereClause.Append("\tFolders.[FolderId] IN\n");
                    whereClause.Append("\t(\n");
                    whereClause.Append(ids_sql);
                    whereClause.Append("\t)\n");
                }

                if (kinds.Count > 0)
                {
                    // Adds AND only when a previous condition exists, so any mix of the three
                    // filters joins correctly. For example, kinds and names alone give "Kind IN
                    // (…) AND Name IN (…)".
                    if (whereClause.Length > 0)
                    {
                        whereClause.Append("AND\n");
                    }

                    whereClause.Append("\tFolders.[Kind] IN\n");
                    whereClause.Append("\t(\n");
                    whereClause.Append(kinds_sql);
                    whereClause.Append("\t)\n");
                }

                if (names.Count > 0)
                {
                    if (whereClause.Length > 0)
                    {
                        whereClause.Append("AND\n");
                    }

                    whereClause.Append("\tFolders.[Name] IN\n");
                    whereClause.Append("\t(\n");
                    whereClause.Append(names_sql);
                    whereClause.Append("\t)\n");
                }

                StringBuilder sqlString = new StringBuilder();

                sqlString.Append("SELECT DISTINCT\n");
                sqlString.Append("\tFolders.FolderId\n");
                sqlString.Append("FROM\n");
                sqlString.Append("\tFolders\n");
                sqlString.Append("WHERE\n");
                sqlString.Append(whereClause.ToString());

                List<Guid> idsWhereClauseContains = new List<Guid>();

                using (IDbCommand sqlCmdMatches = BuildDynamicSql(transaction, sqlString.ToString()))
                {
                    using (IDataReader reader = sqlCmdMatches.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            Guid folderId = reader.GetGuid(0);

                            idsWhereClauseContains.Add(folderId);
                        }
                    }
                }

                // When nothing matches, both output maps are cleared so the caller gets empty
                // results, and BuildFolderCollectionImpl then returns an empty collection.
                if (idsWhereClauseContains.Count == 0)
                {
                    sqlCmdRelation.Dispose();
                    folders.Clear();
                    childParent.Clear();
                    return; // no folders found that match our specified criteria...
                }

                // Finds the hierarchy rows whose child is a matched folder. Sorting by Level
                // descending puts the rows with the highest Level first.
                sqlString.Length = 0;
                sqlString.Append("SELECT DISTINCT\n");
                sqlString.Append("\tFolderHierarchy.ParentId,\n");
                sqlString.Append("\tFolderHierarchy.Level\n");
                sqlString.Append("FROM\n");
                sqlString.Append("\tFolderHierarchy\n");
                sqlString.Append("WHERE\n");
                sqlString.Append("\tFolderHierarchy.ChildId IN\n");
                sqlString.Append("\t(\n");
                sqlString.Append(BuildList<Guid>(idsWhereClauseContains, true).ToString());
                sqlString.Append("\t)\n");
                sqlString.Append("ORDER BY\n");
                sqlString.Append("\tFolderHierarchy.Level DESC\n");

                List<Guid> idsFolderHierarchyRelation = new List<Guid>();
                // Starts at -1, so the first row always sets the level, because Level values read
                // here are compared with >= against it.
                int level = -1;
                
                using (IDbCommand sqlCmdLevel = BuildDynamicSql(transaction, sqlString.ToString()))
                {
                    using (IDataReader reader = sqlCmdLevel.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            Guid folderId = reader.GetGuid(0);
                            int innerLevel = reader.GetInt32(1);

                            // Keeps every parent id that shares the first row's Level and stops at
                            // the first lower one. For example, levels 2, 2, 1, 0 keep the first
                            // two parents and break at 1. With the descending sort, no row after
                            // the first can be higher.
                            if (innerLevel >= level)
                            {
                                level = innerLevel;
                                idsFolderHierarchyRelation.Add(folderId);
                            }
                            else if (innerLevel < level)
                            {
                                break;
                            }
                        }
                    }
                }

                // Guards the case of matched folders that have no FolderHierarchy rows, which
                // leaves nothing to select children from.
                if (idsFolderHierarchyRelation.Count == 0)
                {
                    sqlCmdRelation.Dispose();
                    folders.Clear();
                    childParent.Clear();
                    return; // no folders found that match our specified criteria...
                }

                string sqlFolderIdInList = BuildList<Guid>(idsFolderHierarchyRelation, true).ToString();

                // Selects the owner's folders whose hierarchy parent is one of the chosen
                // ancestors. This is the only filtered query here that limits rows by UserId.
                sqlString.Length = 0;
                sqlString.Append("SELECT\n");
                sqlString.Append("\tFolders.FolderId,\n");
                sqlString.Append("\tFolders.Name,\n");
                sqlString.Append("\tFolders.DateCreated,\n");
                sqlString.Append("\tFolders.Kind\n");
                sqlString.Append("FROM\n");
                sqlString.Append("\tFolders\n");
                sqlString.Append("INNER JOIN\n");
                sqlString.Append("\tFolderHierarchy\n");
                sqlString.Append("ON\n");
                sqlString.Append("\tFolders.FolderId = FolderHierarchy.ChildId\n");
                sqlString.Append("WHERE\n");
                sqlString.AppendFormat("\tFolders.UserId = '{0}'\n", Utility.IdToString(owner.DataId));
                sqlString.Append("AND\n");
                sqlString.Append("\tFolderHierarchy.ParentId IN\n");
                sqlString.Append("\t(\n");
                sqlString.Append(sqlFolderIdInList);
                sqlString.Append("\t)\n");

                // The command is assigned outside any using block in both branches, and the using
                // statement that follows disposes it in either case.
                sqlCmd = BuildDynamicSql(transaction, sqlString.ToString());
            }

            // Both modes reach this point with sqlCmd set, so one reader loop builds folders for
            // either command.
            using (sqlCmd)
            {
                using (IDataReader reader = sqlCmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        Folder folder = null;
                        Guid id = reader.GetGuid(0);
                        string name = reader.GetString(1);
                        DateTime dateCreated = reader.GetDateTime(2);
                        // Kind is read with GetInt32, so the column must be a 32-bit integer here,
                        // unlike the Convert-based reads used elsewhere.
                        FolderKind kind = (FolderKind)reader.GetInt32(3);

                        folder = new Folder(name, kind);
                        folder.DateCreated = dateCreated;

                        InitializeDataItem(folder, id);
                        // folders.Add throws ArgumentException if the query returns the same
                        // FolderId twice, and also if the caller's dictionary already holds that
                        // id.
                        folders.Add(id, folder);
                    }
                } // using (IDataReader reader = sqlCmd.ExecuteReader())
            } // using (sqlCmd)

            // The relation rows are read for all the owner's folders, whichever mode supplied the
            // folder rows.
            using (sqlCmdRelation)
            {
                using (IDataReader reader = sqlCmdRelation.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        Guid childId = reader.GetGuid(0);
                        Guid parentId = reader.GetGuid(1);

                        // Each child id may appear only once, since Dictionary.Add throws on a
                        // repeated key. A folder with no relation row becomes a root in
                        // BuildFolderCollectionImpl.
                        childParent.Add(childId, parentId);
                    }
                }
            } // using (sqlCmdRelation)
        }

        /// <summary>
        /// Loads one serialized property collection for an owner and key through the
        /// UserDefinedPropertyCollectionLoad procedure. It returns a new empty collection when no
        /// row exists; otherwise it deserializes the byte block held in the single row.
        /// </summary>
        private IPropertyCollection LoadPropertyCollectionImpl_Fast(IUser owner, string key, IPersistenceTransaction transaction)
        {
            Velnelin.Core.PropertyCollection oPropertyCollection = new Velnelin.Core.PropertyCollection();

            using (IDbCommand sqlCmd = BuildProcedure(transaction, @"UserDefinedPropertyCollectionLoad"))
            {
                IDataReader oReader = null;

                AddParam(sqlCmd, @"argUserId", owner.DataId);
                AddParam(sqlCmd, @"argKey", key);

                using (oReader = sqlCmd.ExecuteReader())
                {
                    // No stored row for this owner and key yields an empty collection rather than
                    // null. The return inside the using blocks still disposes the reader and the
                    // command.
                    if (!oReader.Read())
                    {
                        return oPropertyCollection;
                    }
                    else
                    {
                        Guid itemId = oReader.GetGuid(0);

                        // Column 1 holds the block's length, which sizes the buffer so that a
                        // single GetBytes call can read the whole block from column 2.
                        int numBytes = oReader.GetInt32(1);       // size of datablock
                        byte[] propBytes = new byte[numBytes];    // allocate our buffer for the datablock

                        // Reads from offset 0 of column 2 into the start of the buffer. If fewer
                        // bytes come back, the unread tail of the buffer stays zero.
                        long bytesRead = oReader.GetBytes(2, 0, propBytes, 0, numBytes);  // Reading datablock into buffer

                        Debug.Assert(bytesRead == numBytes);

                        // Deserialize receives the raw block, and the as-cast returns null when
                        // the object it produces is not an IPropertyCollection.
                        IPropertyCollection propertyCollection = Deserialize(propBytes) as IPropertyCollection;

                        // Exactly one row is expected for an owner and key. Debug.Assert calls are
                        // compiled only in debug builds, so this second Read also runs only there.
                        Debug.Assert(oReader.Read() == false);

                        return propertyCollection;
                    }
                }
            }
        }
    }
}
