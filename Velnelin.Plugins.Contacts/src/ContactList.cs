/*
 * Shows contacts as the rows of a details ListView, one row per contact, with each row's Tag
 * holding the contact itself. MakeItem builds every row from NameOf, FirstEmail and FirstPhone,
 * and Fill, Add and Refresh all go through it, so the three columns follow the same rules
 * everywhere. Find locates a row by the contact object it holds; Refresh and Remove rely on it,
 * and SelectedContacts and CheckedContacts read the contacts back by casting the Tags.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using Velnelin.Core;
using Velnelin.Core.Contacts;

namespace Velnelin.Plugins.Contacts {

    /// <summary>
    /// The contact list shared by the contacts view and the contact selection view: one row per
    /// contact (name, e-mail, phone), the contact in the row's Tag, sorted by name.
    /// </summary>
    internal class ContactList : ListView {

        public ContactList() {
            View = View.Details;
            FullRowSelect = true;
            HideSelection = false;
            // Ascending sorting orders the rows by their first column, the name, including rows
            // added later through Add.
            Sorting = SortOrder.Ascending;
            Columns.Add("Name", 180);
            Columns.Add("E-mail", 200);
            Columns.Add("Phone", 120);
        }

        /// <summary>
        /// Fills the list with the given contacts and selects the first row.
        /// </summary>
        public void Fill(IEnumerable<IContact> contacts) {
            // Redrawing is held back while the rows are replaced; an empty contacts sequence
            // leaves the list empty with nothing selected.
            BeginUpdate();
            Items.Clear();
            foreach(IContact contact in contacts) {
                Items.Add(MakeItem(contact));
            }
            EndUpdate();
            if(Items.Count > 0) {
                // Selecting a row raises SelectedIndexChanged, so a view listening to it shows
                // this contact right after filling.
                Items[0].Selected = true;
            }
        }

        public ListViewItem Add(IContact contact) {
            ListViewItem item = Items.Add(MakeItem(contact));
            return item;
        }

        /// <summary>
        /// Shows the contact's current values again in its row.
        /// </summary>
        public void Refresh(IContact contact) {
            ListViewItem item = Find(contact);
            if(item != null) {
                // The texts are copied from a freshly built item instead of replacing the row, so
                // the same ListViewItem keeps its Tag, selection and check state.
                ListViewItem fresh = MakeItem(contact);
                // Only the three subitems MakeItem builds are copied; a fourth subitem added by
                // another view, such as the association column, is left as it is.
                for(int i = 0; i < fresh.SubItems.Count; ++i) {
                    item.SubItems[i].Text = fresh.SubItems[i].Text;
                }
            }
        }

        public void Remove(IContact contact) {
            ListViewItem item = Find(contact);
            if(item != null) {
                Items.Remove(item);
            }
        }

        public ListViewItem Find(IContact contact) {
            foreach(ListViewItem item in Items) {
                // Tag is an object, so this compares references: only the very instance the row
                // was built from matches, and the scan is linear in the row count.
                if(item.Tag == contact) {
                    return item;
                }
            }
            return null;
        }

        public IContact[] SelectedContacts {
            get {
                List<IContact> selected = new List<IContact>();
                foreach(ListViewItem item in SelectedItems) {
                    selected.Add((IContact)item.Tag);
                }
                return selected.ToArray();
            }
        }

        public IContact[] CheckedContacts {
            get {
                List<IContact> selected = new List<IContact>();
                foreach(ListViewItem item in CheckedItems) {
                    selected.Add((IContact)item.Tag);
                }
                return selected.ToArray();
            }
        }

        private static ListViewItem MakeItem(IContact contact) {
            ListViewItem item = new ListViewItem(NameOf(contact));
            item.SubItems.Add(FirstEmail(contact));
            item.SubItems.Add(FirstPhone(contact));
            item.Tag = contact;
            return item;
        }

        internal static string NameOf(IContact contact) {
            Contact c = contact as Contact;
            // Contact instances show their DisplayName and any other IContact falls back to
            // ToString; an empty result shows as "(no name)".
            string name = (c != null) ? c.DisplayName : contact.ToString();
            return (name.Length > 0) ? name : "(no name)";
        }

        /// <summary>
        /// The preferred e-mail address, else the first that is not blank.
        /// </summary>
        private static string FirstEmail(IContact contact) {
            Contact c = contact as Contact;
            if(c != null && !c.HasEmails) {
                return string.Empty;
            }
            string first = string.Empty;
            // A Contact reporting no addresses has already returned an empty string. Blank
            // addresses are skipped, a preferred one returns at once, else the first non-blank is
            // kept: for addresses "", A and B with B preferred the result is B, with none
            // preferred it is A.
            foreach(IEmailAddress address in contact.EmailAddresses) {
                if(address.EmailAddress.Length == 0) {
                    continue;
                }
                if(address.IsPreferred) {
                    return address.EmailAddress;
                }
                if(first.Length == 0) {
                    first = address.EmailAddress;
                }
            }
            return first;
        }

        private static string FirstPhone(IContact contact) {
            Contact c = contact as Contact;
            // Same rules as FirstEmail, applied to phone numbers.
            if(c != null && !c.HasPhones) {
                return string.Empty;
            }
            string first = string.Empty;
            foreach(IPhone phone in contact.Phones) {
                if(phone.Number.Length == 0) {
                    continue;
                }
                if(phone.IsPreferred) {
                    return phone.Number;
                }
                if(first.Length == 0) {
                    first = phone.Number;
                }
            }
            return first;
        }
    }
}
