/*
 * The MAPI half of a folder: it is made by its store from a row of a hierarchy table and opens
 * the folder through the store whenever it is read. MessageCount reads the item count once.
 * IterateContacts turns each contact item into a Velnelin contact, IterateMessages each message
 * into a Velnelin message with its body, recipients and attached files; both stop when the
 * delegate returns false.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Velnelin.Core;
using Velnelin.Core.Contacts;

namespace MAPILib
{
    public unsafe partial class CFolder
    {
        // named properties of contacts (Email1-3 address and display name)
        private static readonly int[] EmailNamedIds = new int[] { 0x8083, 0x8080, 0x8093, 0x8090, 0x80A3, 0x80A0 };

        /// <summary>
        /// Create a folder.
        /// </summary>
        /// <param name="store">The store holding the folder.</param>
        /// <param name="name">The name of the folder.</param>
        /// <param name="type">The type of the folder.</param>
        /// <param name="cbEntryID">The size of the folder's entry ID.</param>
        /// <param name="lpEntryID">The folder's entry ID; it is copied.</param>
        internal CFolder(CStore store, string name, FolderType type, uint cbEntryID, byte* lpEntryID)
        {
            // Every later read opens this folder through store_.OpenEntry and frees MAPI buffers
            // with store_.FreeBuffer, so the folder depends on its store for its whole life.
            store_ = store;
            name_ = name;
            type_ = type;
            folders_ = new List<CFolder>();
            // The entry ID is copied into a BinaryEntryID so the folder can still be opened after
            // the caller's row data is gone. A zero size or null pointer leaves it empty. Open
            // passes its Size and Bytes back to the store.
            folderId_ = new BinaryEntryID(cbEntryID, lpEntryID);
        }

        /// <summary>
        /// The number of items in the folder, read once; 0 when the folder cannot be read.
        /// </summary>
        public uint MessageCount
        {
            get
            {
                // cachedTheCount_ is set after a successful read and after a caught COMException
                // alike, so a failed read is not retried and every later call returns 0.
                if (!cachedTheCount_)
                {
                    try
                    {
                        IntPtr folder = Open();
                        try
                        {
                            // The request has a single column, so props points at the
                            // PR_CONTENT_COUNT value. The buffer is freed through the store before
                            // the folder is released. If GetProps or GetInt throws, FreeBuffer is
                            // skipped, but the finally block still releases the folder.
                            _SPropValue* props = MapiNative.GetProps(folder, new uint[] { MapiNative.PR_CONTENT_COUNT });
                            cachedMessageCount_ = (uint)MapiNative.GetInt(props, MapiNative.PR_CONTENT_COUNT, 0);
                            store_.FreeBuffer((IntPtr)props);
                        }
                        finally
                        {
                            MapiNative.Release(folder);
                        }
                    }
                    catch (COMException x)
                    {
                        // Only COMException is caught. Any other exception passes out before
                        // cachedTheCount_ is set, so the next read tries again.
                        BugTracker.Logger.ErrorFormat("Caught exception: {0}", x.ToString());
                        cachedMessageCount_ = 0;
                    }
                    cachedTheCount_ = true;
                }
                return cachedMessageCount_;
            }
        }

        /// <summary>
        /// Hands every contact of the folder to the delegate.
        /// </summary>
        public void IterateContacts(IterateContactsDelegate iterator, object cookie)
        {
            // The folder is released in the outer finally, after the contents table in the inner
            // one, the reverse of the order in which they were opened.
            IntPtr folder = Open();
            try
            {
                // Column order is a contract with CreateContact, which reads each value by its
                // position in this list. For example, props + 1 is PR_DISPLAY_NAME and props + 23
                // is PR_EMAIL_ADDRESS. Inserting or moving a column means shifting every offset
                // there.
                List<uint> columns = new List<uint>(new uint[] {
                    MapiNative.PR_MESSAGE_CLASS, MapiNative.PR_DISPLAY_NAME, MapiNative.PR_DISPLAY_NAME_PREFIX,
                    MapiNative.PR_GIVEN_NAME, MapiNative.PR_MIDDLE_NAME, MapiNative.PR_SURNAME, MapiNative.PR_GENERATION,
                    MapiNative.PR_TITLE, MapiNative.PR_COMPANY_NAME, MapiNative.PR_HOME_TELEPHONE_NUMBER, MapiNative.PR_BUSINESS_TELEPHONE_NUMBER,
                    MapiNative.PR_HOME_ADDRESS_STREET, MapiNative.PR_HOME_ADDRESS_CITY, MapiNative.PR_HOME_ADDRESS_STATE_OR_PROVINCE,
                    MapiNative.PR_HOME_ADDRESS_POSTAL_CODE, MapiNative.PR_HOME_ADDRESS_COUNTRY,
                    MapiNative.PR_STREET_ADDRESS, MapiNative.PR_LOCALITY, MapiNative.PR_STATE_OR_PROVINCE,
                    MapiNative.PR_POSTAL_CODE, MapiNative.PR_COUNTRY,
                    MapiNative.PR_PERSONAL_HOME_PAGE, MapiNative.PR_BUSINESS_HOME_PAGE, MapiNative.PR_EMAIL_ADDRESS });
                // With the 24 fixed columns above, firstEmail is 24, and the named email columns
                // start at that position in each row.
                int firstEmail = columns.Count;
                uint[] emailTags;
                try
                {
                    // The six ids in EmailNamedIds within PSETID_Address are turned into property
                    // tags for this folder. If that lookup throws a COMException, no email columns
                    // are added, CreateContact's pair loop never runs, and only the
                    // PR_EMAIL_ADDRESS fallback is left.
                    emailTags = MapiNative.GetNamedStringTags(folder, MapiNative.PSETID_Address, EmailNamedIds, store_.FreeBuffer);
                }
                catch (COMException)
                {
                    emailTags = new uint[0];
                }
                // Each tag keeps its own slot, so emailTags[i] always matches column firstEmail +
                // i. The substitute column for a PT_ERROR tag keeps every later pair at its
                // expected offset. CreateContact still passes the original tag from emailTags for
                // that slot.
                foreach (uint tag in emailTags)
                {
                    // a name the folder does not know still takes a column, which stays empty
                    columns.Add(((tag & 0xFFFF) == MapiNative.PT_ERROR) ? MapiNative.PR_DISPLAY_NAME : tag);
                }

                IntPtr table;
                // If the contents table cannot be obtained and Check throws, the outer finally
                // still releases the folder.
                MapiNative.Check(MapiNative.Method<MapiNative.GetTableFn>(folder, MapiNative.IMAPIContainer_GetContentsTable)(folder, 0, out table));
                try
                {
                    // The callback builds the whole Contact from props before it returns, so
                    // nothing keeps the row's pointer after the row has been handled.
                    MapiNative.QueryAllRows(table, columns.ToArray(), store_.FreeBuffer, delegate(_SPropValue* props, uint count)
                    {
                        // distribution lists and other items are skipped
                        if (!MapiNative.GetString(props, MapiNative.PR_MESSAGE_CLASS).StartsWith("IPM.Contact", StringComparison.OrdinalIgnoreCase))
                        {
                            // Returning true skips the row but keeps the query going. A class such
                            // as IPM.DistList fails the case-insensitive IPM.Contact prefix test.
                            return true;
                        }
                        Contact contact = CreateContact(props, firstEmail, emailTags);
                        // The caller's result goes straight back to QueryAllRows, so a false from
                        // the iterator ends the row loop for the whole folder.
                        return iterator(contact, this, cookie);
                    });
                }
                finally
                {
                    MapiNative.Release(table);
                }
            }
            finally
            {
                MapiNative.Release(folder);
            }
        }

        /// <summary>
        /// Every field is read at a fixed offset from props, with the tag expected at that
        /// position, so the offsets here must follow the column list built in IterateContacts.
        /// </summary>
        private Contact CreateContact(_SPropValue* props, int firstEmail, uint[] emailTags)
        {
            Contact contact = new Contact();
            IPersonalInfo pi = contact.PersonalInfo;
            // FileNameAs takes the contact's PR_DISPLAY_NAME.
            pi.FileNameAs = MapiNative.GetString(props + 1, MapiNative.PR_DISPLAY_NAME);
            pi.Title = MapiNative.GetString(props + 2, MapiNative.PR_DISPLAY_NAME_PREFIX);
            pi.FirstName = MapiNative.GetString(props + 3, MapiNative.PR_GIVEN_NAME);
            pi.MiddleName = MapiNative.GetString(props + 4, MapiNative.PR_MIDDLE_NAME);
            pi.LastName = MapiNative.GetString(props + 5, MapiNative.PR_SURNAME);
            pi.Suffix = MapiNative.GetString(props + 6, MapiNative.PR_GENERATION);
            pi.JobTitle = MapiNative.GetString(props + 7, MapiNative.PR_TITLE);
            pi.Company = MapiNative.GetString(props + 8, MapiNative.PR_COMPANY_NAME);

            // Phone numbers are assigned only when the column is non-empty, so a missing value
            // leaves the contact's phone entry as the Contact constructor made it.
            string phone = MapiNative.GetString(props + 9, MapiNative.PR_HOME_TELEPHONE_NUMBER);
            if (phone.Length != 0)
            {
                contact.Phones.Home.Number = phone;
            }
            phone = MapiNative.GetString(props + 10, MapiNative.PR_BUSINESS_TELEPHONE_NUMBER);
            if (phone.Length != 0)
            {
                contact.Phones.Business.Number = phone;
            }

            // FillAddress takes each tag together with its column offset: the home address uses
            // columns 11 to 15, and the business address uses 16 to 20.
            FillAddress(contact.Addresses.Home, props, MapiNative.PR_HOME_ADDRESS_STREET, 11, MapiNative.PR_HOME_ADDRESS_CITY, 12,
                MapiNative.PR_HOME_ADDRESS_STATE_OR_PROVINCE, 13, MapiNative.PR_HOME_ADDRESS_POSTAL_CODE, 14, MapiNative.PR_HOME_ADDRESS_COUNTRY, 15);
            FillAddress(contact.Addresses.Business, props, MapiNative.PR_STREET_ADDRESS, 16, MapiNative.PR_LOCALITY, 17,
                MapiNative.PR_STATE_OR_PROVINCE, 18, MapiNative.PR_POSTAL_CODE, 19, MapiNative.PR_COUNTRY, 20);

            // Columns 21 and 22 hold the personal and business home pages. Each non-empty one adds
            // a web address of the matching part type.
            string url = MapiNative.GetString(props + 21, MapiNative.PR_PERSONAL_HOME_PAGE);
            if (url.Length != 0)
            {
                IWebAddress web = new ContactWebAddress(ContactPartType.Home);
                web.Url = url;
                contact.WebAddresses.Add(web);
            }
            url = MapiNative.GetString(props + 22, MapiNative.PR_BUSINESS_HOME_PAGE);
            if (url.Length != 0)
            {
                IWebAddress web = new ContactWebAddress(ContactPartType.Business);
                web.Url = url;
                contact.WebAddresses.Add(web);
            }

            // Email1-3 come in (address, display name) pairs after the fixed columns
            for (int i = 0; i + 1 < emailTags.Length; i += 2)
            {
                // With all six tags, i takes the values 0, 2 and 4, so the addresses come from
                // columns 24, 26 and 28 and the display names from 25, 27 and 29. A pair is
                // skipped whole when its address is empty, even if it has a display name. An odd
                // tag count would leave its last tag unread.
                string address = MapiNative.GetString(props + firstEmail + i, emailTags[i]);
                if (address.Length != 0)
                {
                    IEmailAddress email = new ContactEmailAddress(ContactPartType.Other);
                    email.EmailAddress = address;
                    email.DisplayName = MapiNative.GetString(props + firstEmail + i + 1, emailTags[i + 1]);
                    contact.EmailAddresses.Add(email);
                }
            }
            // PR_EMAIL_ADDRESS in column 23 is used only when no Email1 to Email3 address was
            // found, so a contact never gets both it and a named address.
            if (contact.EmailAddresses.Count == 0)
            {
                string address = MapiNative.GetString(props + 23, MapiNative.PR_EMAIL_ADDRESS);
                if (address.Length != 0)
                {
                    IEmailAddress email = new ContactEmailAddress(ContactPartType.Other);
                    email.EmailAddress = address;
                    contact.EmailAddresses.Add(email);
                }
            }
            return contact;
        }

        /// <summary>
        /// Hands every message of the folder to the delegate.
        /// </summary>
        public void IterateMessages(IterateMessagesDelegate iterator, object cookie)
        {
            IntPtr folder = Open();
            try
            {
                IntPtr table;
                MapiNative.Check(MapiNative.Method<MapiNative.GetTableFn>(folder, MapiNative.IMAPIContainer_GetContentsTable)(folder, 0, out table));
                try
                {
                    // Column positions used below: 0 entry ID, 1 subject, 2 sender name, 3 sender
                    // email address, 4 sender SMTP address, 5 submit time, 6 delivery time, 7
                    // internet message ID, 8 flags, 9 has-attachment flag.
                    uint[] columns = new uint[] {
                        MapiNative.PR_ENTRYID, MapiNative.PR_SUBJECT, MapiNative.PR_SENDER_NAME, MapiNative.PR_SENDER_EMAIL_ADDRESS,
                        MapiNative.PR_SENDER_SMTP_ADDRESS, MapiNative.PR_CLIENT_SUBMIT_TIME, MapiNative.PR_MESSAGE_DELIVERY_TIME,
                        MapiNative.PR_INTERNET_MESSAGE_ID, MapiNative.PR_MESSAGE_FLAGS, MapiNative.PR_HASATTACH };
                    MapiNative.QueryAllRows(table, columns, store_.FreeBuffer, delegate(_SPropValue* props, uint count)
                    {
                        // A row without an entry ID cannot be opened for its body, recipients or
                        // attachments, so it is skipped and the query continues.
                        if (!MapiNative.Has(props, MapiNative.PR_ENTRYID))
                        {
                            return true;
                        }
                        Message message = new Message();
                        message.Subject = MapiNative.GetString(props + 1, MapiNative.PR_SUBJECT);
                        string senderName = MapiNative.GetString(props + 2, MapiNative.PR_SENDER_NAME);
                        // The SMTP address is preferred. PR_SENDER_EMAIL_ADDRESS is read only when
                        // the SMTP column is empty.
                        string sender = MapiNative.GetString(props + 4, MapiNative.PR_SENDER_SMTP_ADDRESS);
                        if (sender.Length == 0)
                        {
                            sender = MapiNative.GetString(props + 3, MapiNative.PR_SENDER_EMAIL_ADDRESS);
                        }
                        // From is set when either the address or the name is present. Otherwise it
                        // keeps the value new Message() gave it.
                        if ((sender.Length != 0) || (senderName.Length != 0))
                        {
                            message.From = new MessageRecipient(sender, senderName);
                        }
                        if (MapiNative.Has(props + 5, MapiNative.PR_CLIENT_SUBMIT_TIME))
                        {
                            // The FILETIME value is read only after Has confirms the column holds
                            // this tag. DateTime.FromFileTime returns it in local time.
                            message.DateSent = DateTime.FromFileTime(props[5].Value.ft);
                        }
                        if (MapiNative.Has(props + 6, MapiNative.PR_MESSAGE_DELIVERY_TIME))
                        {
                            message.DateReceived = DateTime.FromFileTime(props[6].Value.ft);
                        }
                        // Trimming runs outside in: " <abc@host> " first loses its spaces and then
                        // every leading '<' and trailing '>', giving "abc@host". A value that is
                        // empty after trimming leaves MessageId unset.
                        string messageId = MapiNative.GetString(props + 7, MapiNative.PR_INTERNET_MESSAGE_ID).Trim().TrimStart('<').TrimEnd('>');
                        if (messageId.Length != 0)
                        {
                            message.MessageId = messageId;
                        }
                        // Only the read bit of PR_MESSAGE_FLAGS is carried into MessageFlags.
                        if ((MapiNative.GetInt(props + 8, MapiNative.PR_MESSAGE_FLAGS, 0) & MapiNative.MSGFLAG_READ) != 0)
                        {
                            message.MessageFlags |= MessageFlags.Read;
                        }

                        // The entry ID bytes are passed straight from the row without a copy,
                        // which works because the item is opened and released before the callback
                        // returns.
                        IntPtr item = store_.OpenEntry(props[0].Value.bin.cb, (IntPtr)props[0].Value.bin.lpb);
                        try
                        {
                            // Body, recipients and attachments are all read while item is open.
                            // Item is released before the iterator is called, so the delegate
                            // receives a Message that needs no open MAPI object.
                            ReadBody(item, message);
                            ReadRecipients(item, message);
                            // The attachment table is opened only for rows whose PR_HASATTACH is
                            // non-zero.
                            if (MapiNative.GetInt(props + 9, MapiNative.PR_HASATTACH, 0) != 0)
                            {
                                ReadAttachments(item, message);
                            }
                        }
                        finally
                        {
                            MapiNative.Release(item);
                        }
                        return iterator(message, this, cookie);
                    });
                }
                finally
                {
                    MapiNative.Release(table);
                }
            }
            finally
            {
                MapiNative.Release(folder);
            }
        }

        /// <summary>
        /// The HTML body in the message's code page where there is one, else the plain text body
        /// brought up to date with the RTF body.
        /// </summary>
        private void ReadBody(IntPtr item, Message message)
        {
            // The HTML stream is tried first. A null or empty result falls through to the plain
            // text path.
            byte[] html = MapiNative.ReadStreamProperty(item, MapiNative.PR_HTML);
            if ((html != null) && (html.Length != 0))
            {
                System.Text.Encoding encoding = System.Text.Encoding.Default;
                _SPropValue* props = MapiNative.GetProps(item, new uint[] { MapiNative.PR_INTERNET_CPID });
                try
                {
                    // A code page of 0 keeps Encoding.Default. A known value such as 65001 selects
                    // UTF-8, and one that GetEncoding rejects also keeps the default.
                    int codePage = MapiNative.GetInt(props, MapiNative.PR_INTERNET_CPID, 0);
                    if (codePage != 0)
                    {
                        try
                        {
                            encoding = System.Text.Encoding.GetEncoding(codePage);
                        }
                        catch (Exception)
                        {
                            // an unknown code page keeps the system default
                        }
                    }
                }
                finally
                {
                    // The property buffer is freed whether or not reading the code page threw.
                    store_.FreeBuffer((IntPtr)props);
                }
                // Returning here means a message with an HTML body never gets a plain text part as
                // well.
                message.Contents.Add(MessageContent.CreateHtml(encoding.GetString(html)));
                return;
            }

            // SyncBody does nothing when the dll lacks RTFSync, and PR_BODY is then read as
            // stored.
            store_.Profile.ProfileManager.SyncBody(item);
            // Unlike the HTML path, only null is rejected here, so an empty stream still adds an
            // empty plain text part.
            byte[] text = MapiNative.ReadStreamProperty(item, MapiNative.PR_BODY);
            if (text != null)
            {
                // Trailing NUL characters are removed, so "Hi\0\0" becomes "Hi".
                message.Contents.Add(MessageContent.CreatePlainText(System.Text.Encoding.Default.GetString(text).TrimEnd('\0')));
            }
        }

        /// <summary>
        /// Fills To, Cc and Bcc from the recipient table, each recipient once.
        /// </summary>
        private void ReadRecipients(IntPtr item, Message message)
        {
            IntPtr table;
            // A negative HRESULT means the table could not be had. The message then keeps no
            // recipients, and there is no table to release.
            if (MapiNative.Method<MapiNative.GetTableFn>(item, MapiNative.IMessage_GetRecipientTable)(item, 0, out table) < 0)
            {
                return;
            }
            // There is one dictionary per recipient type. Only their keys are copied into the
            // message afterwards, so the int values play no part here.
            Dictionary<MessageRecipient, int> to = new Dictionary<MessageRecipient, int>();
            Dictionary<MessageRecipient, int> cc = new Dictionary<MessageRecipient, int>();
            Dictionary<MessageRecipient, int> bcc = new Dictionary<MessageRecipient, int>();
            try
            {
                uint[] columns = new uint[] { MapiNative.PR_DISPLAY_NAME, MapiNative.PR_EMAIL_ADDRESS, MapiNative.PR_SMTP_ADDRESS, MapiNative.PR_RECIPIENT_TYPE };
                MapiNative.QueryAllRows(table, columns, store_.FreeBuffer, delegate(_SPropValue* props, uint count)
                {
                    // The SMTP address is preferred over PR_EMAIL_ADDRESS, which is used only when
                    // the SMTP column is empty.
                    string address = MapiNative.GetString(props + 2, MapiNative.PR_SMTP_ADDRESS);
                    if (address.Length == 0)
                    {
                        address = MapiNative.GetString(props + 1, MapiNative.PR_EMAIL_ADDRESS);
                    }
                    MessageRecipient recipient = new MessageRecipient(address, MapiNative.GetString(props, MapiNative.PR_DISPLAY_NAME));
                    // Any recipient type other than MAPI_CC or MAPI_BCC, including the MAPI_TO
                    // passed as the default, is added to To.
                    switch ((uint)MapiNative.GetInt(props + 3, MapiNative.PR_RECIPIENT_TYPE, (int)MapiNative.MAPI_TO))
                    {
                        case MapiNative.MAPI_CC: AddRecipient(cc, recipient); break;
                        case MapiNative.MAPI_BCC: AddRecipient(bcc, recipient); break;
                        default: AddRecipient(to, recipient); break;
                    }
                    return true;
                });
            }
            finally
            {
                // The table is released before the keys are copied. The recipients hold managed
                // strings built from GetString, so they no longer refer to row data.
                MapiNative.Release(table);
            }
            foreach (MessageRecipient recipient in to.Keys)
            {
                message.To.Add(recipient);
            }
            foreach (MessageRecipient recipient in cc.Keys)
            {
                message.Cc.Add(recipient);
            }
            foreach (MessageRecipient recipient in bcc.Keys)
            {
                message.Bcc.Add(recipient);
            }
        }

        /// <summary>
        /// Adds the files attached by value; embedded messages and links are left out.
        /// </summary>
        private void ReadAttachments(IntPtr item, Message message)
        {
            // If the attachment table cannot be opened, the message keeps no attachments and
            // nothing is released.
            IntPtr table;
            if (MapiNative.Method<MapiNative.GetTableFn>(item, MapiNative.IMessage_GetAttachmentTable)(item, 0, out table) < 0)
            {
                return;
            }
            try
            {
                // Column positions: 0 attachment number, 1 attach method, 2 long file name, 3
                // short file name, 4 MIME tag.
                uint[] columns = new uint[] { MapiNative.PR_ATTACH_NUM, MapiNative.PR_ATTACH_METHOD, MapiNative.PR_ATTACH_LONG_FILENAME, MapiNative.PR_ATTACH_FILENAME, MapiNative.PR_ATTACH_MIME_TAG };
                MapiNative.QueryAllRows(table, columns, store_.FreeBuffer, delegate(_SPropValue* props, uint count)
                {
                    // PR_ATTACH_NUM is required because its value, props->Value.l, is the key
                    // OpenAttach uses below. Rows with any attach method other than
                    // ATTACH_BY_VALUE are skipped.
                    if (!MapiNative.Has(props, MapiNative.PR_ATTACH_NUM) || ((uint)MapiNative.GetInt(props + 1, MapiNative.PR_ATTACH_METHOD, 0) != MapiNative.ATTACH_BY_VALUE))
                    {
                        return true;
                    }
                    string fileName = MapiNative.GetString(props + 2, MapiNative.PR_ATTACH_LONG_FILENAME);
                    if (fileName.Length == 0)
                    {
                        fileName = MapiNative.GetString(props + 3, MapiNative.PR_ATTACH_FILENAME);
                    }
                    string mimeType = MapiNative.GetString(props + 4, MapiNative.PR_ATTACH_MIME_TAG);
                    if (mimeType.Length == 0)
                    {
                        // A missing MIME tag falls back to the generic binary type.
                        mimeType = "application/octet-stream";
                    }
                    IntPtr attach;
                    // If OpenAttach fails, this attachment is left out silently and the next row
                    // is still visited.
                    if (MapiNative.Method<MapiNative.OpenAttachFn>(item, MapiNative.IMessage_OpenAttach)(item, (uint)props->Value.l, IntPtr.Zero, 0, out attach) >= 0)
                    {
                        try
                        {
                            byte[] data = MapiNative.ReadStreamProperty(attach, MapiNative.PR_ATTACH_DATA_BIN);
                            // An attachment whose data stream yields null is left out, but the row
                            // loop continues.
                            if (data != null)
                            {
                                message.Attachments.Add(new MessageAttachment(mimeType, fileName, data));
                            }
                        }
                        finally
                        {
                            MapiNative.Release(attach);
                        }
                    }
                    // The callback always returns true, so every attachment row of the message is
                    // visited.
                    return true;
                });
            }
            finally
            {
                MapiNative.Release(table);
            }
        }

        /// <summary>
        /// Opens the folder through its store.
        /// </summary>
        private IntPtr Open()
        {
            // Every caller releases the returned pointer in a finally block, and each read opens
            // the folder again from its stored entry ID.
            return store_.OpenEntry(folderId_.Size, folderId_.Bytes);
        }
    }
}
