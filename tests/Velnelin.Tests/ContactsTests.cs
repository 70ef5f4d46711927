/*
 * Saves, reloads, edits, deletes and merges contacts through the contact data provider held by the
 * ContactManager singleton, over the shared persistence fixture database. Each check compares
 * Describe's slot-by-slot text of a contact before saving with the text of a copy read fresh by
 * Reload, so equality of contact objects is never relied on. Configure in the constructor has to
 * run before the provider is used, since it installs the plugins and the fixture's shell and user
 * in the process-wide configuration. Contacts from all tests stay in one database, so lookups go
 * by DataId and not by count.
 */
using System;
using System.Drawing;
using System.Text;
using Velnelin.Core;
using Velnelin.Core.Configuration;
using Velnelin.Core.Contacts;
using Velnelin.Plugins.Contacts;
using Velnelin.Providers.DataProviders;
using Velnelin.Providers.Persistence.SQLCompact;
using Velnelin.Providers.Persistence.Storage.SQLCompact;
using Xunit;

namespace Velnelin.Tests
{
    /// <summary>
    /// Contacts saved, loaded and deleted through ContactManager and the contact data provider, as
    /// the contacts view does, over the database of the persistence fixture; and the contact
    /// editor view showing a loaded contact and writing it back.
    /// </summary>
    [Collection("Persistence")]
    public sealed class ContactsTests
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so this runs before every test; after the
        /// first call Configure returns the configuration it already made.
        /// </summary>
        public ContactsTests(PersistenceFixture db)
        {
            ContentPipelineSetup.Configure(db);
        }

        static IContactDataProvider Provider
        {
            get { return ContactManager.Instance.Provider; }
        }

        /// <summary>
        /// The contact as read fresh from the database (not from the contact manager's cache).
        /// </summary>
        static IContact Reload(Guid id)
        {
            // Loads every contact with an empty filter and scans for the id, so it makes a pass
            // over all contacts in the shared database; it returns null when none matches, which
            // the delete test relies on.
            foreach (IContact contact in Utility.Enumerate<IContact>(Provider.Load(new DataFilter())))
            {
                if (contact.DataId == id)
                    return contact;
            }
            return null;
        }

        /// <summary>
        /// Each slot gets its own value, and the Other slots carry an empty display name and a None
        /// flag, so empty strings and zero flags also have to survive the round trip. Exactly one
        /// entry per collection is preferred, and it is not always the first slot (the business
        /// phone, the home address), so a preference moved to another slot would show.
        /// </summary>
        static Contact FullContact()
        {
            Contact c = new Contact();
            IPersonalInfo pi = c.PersonalInfo;
            pi.Title = "Dr";
            pi.FirstName = "Ada";
            pi.MiddleName = "Augusta";
            pi.LastName = "King";
            pi.Suffix = "Jr";
            pi.FileNameAs = "King, Ada";
            pi.Notes = "Met at the Analytical Society.";
            // Describe compares the image only by width and height; 5 by 3 is not square, so
            // swapped dimensions would be caught, while the pixels are not checked.
            pi.Image = new Bitmap(5, 3);

            Email(c.EmailAddresses.Personal, "ada@example.org", "Ada (home)", EmailSendFormat.Html, true);
            Email(c.EmailAddresses.Business, "a.king@example.com", "Ada King", EmailSendFormat.PlainText, false);
            Email(c.EmailAddresses.Other, "ak@example.net", "", EmailSendFormat.Automatic, false);

            Phone(c.Phones.Home, "+44 20 1111", "home", PhoneFlags.Mobile | PhoneFlags.Fax, false);
            Phone(c.Phones.Business, "+44 20 2222", "office", PhoneFlags.Car | PhoneFlags.Telex, true);
            Phone(c.Phones.Other, "+44 20 3333", "", PhoneFlags.None, false);

            Address(c.Addresses.Home, "12 St James's Square", "London", "Westminster", "SW1Y 4JH", "United Kingdom", AddressFlags.Mailing | AddressFlags.Billing, true);
            Address(c.Addresses.Business, "1 Main St", "Springfield", "IL", "62701", "United States", AddressFlags.Shipping, false);
            Address(c.Addresses.Other, "", "Paris", "", "75001", "France", AddressFlags.None, false);

            IImAddressCollection ims = c.InstantMessengerAddresses;
            Im(ims.Skype, "ada.skype", "Ada on Skype", true);
            Im(ims.ICQ, "123456", "Ada ICQ", false);
            Im(ims.Messenger, "ada@msn.example", "", false);
            Im(ims.Yahoo, "ada_y", "Ada Y", false);
            Im(ims.AOL, "adaaol", "", false);
            Im(ims.GTalk, "ada@gtalk.example", "G", false);

            Web(c.WebAddresses.Personal, "http://127.0.0.1/ada", "Ada's page", WebAddressKind.WebPage, true);
            Web(c.WebAddresses.Business, "http://127.0.0.1/feed.xml", "News", WebAddressKind.RSS, false);
            Web(c.WebAddresses.Other, "http://127.0.0.1/other", "", WebAddressKind.WebPage, false);
            return c;
        }

        /// <summary>
        /// Sets every field of one slot in a single call, so FullContact reads one line per slot.
        /// </summary>
        static void Email(IEmailAddress e, string address, string display, EmailSendFormat format, bool preferred)
        {
            e.EmailAddress = address; e.DisplayName = display; e.SendFormat = format; e.IsPreferred = preferred;
        }

        static void Phone(IPhone p, string number, string display, PhoneFlags flags, bool preferred)
        {
            p.Number = number; p.DisplayName = display; p.PhoneFlags = flags; p.IsPreferred = preferred;
        }

        static void Address(IAddress a, string street, string city, string state, string zip, string country, AddressFlags flags, bool preferred)
        {
            a.Street = street; a.City = city; a.State = state; a.Zip = zip; a.Country = country; a.AddressFlags = flags; a.IsPreferred = preferred;
        }

        static void Im(IImAddress im, string id, string display, bool preferred)
        {
            im.Id = id; im.DisplayName = display; im.IsPreferred = preferred;
        }

        static void Web(IWebAddress w, string url, string display, WebAddressKind kind, bool preferred)
        {
            w.Url = url; w.DisplayName = display; w.Kind = kind; w.IsPreferred = preferred;
        }

        /// <summary>
        /// Every value the contact editor shows, one line each, slot by slot.
        /// </summary>
        static string Describe(IContact c)
        {
            // String.Join treats a null element as empty, so a field written as empty and read
            // back as null, or the other way round, still compares equal.
            StringBuilder s = new StringBuilder();
            IPersonalInfo pi = c.PersonalInfo;
            s.AppendLine(string.Join("|", new string[] { pi.Title, pi.FirstName, pi.MiddleName, pi.LastName, pi.Suffix, pi.FileNameAs, pi.Notes }));
            // Throws NullReferenceException if a contact has no image, so a lost image makes the
            // test fail here instead of showing up in the comparison.
            s.AppendLine(pi.Image.Width + "x" + pi.Image.Height);
            foreach (IEmailAddress e in new IEmailAddress[] { c.EmailAddresses.Personal, c.EmailAddresses.Business, c.EmailAddresses.Other })
                s.AppendLine(string.Join("|", new string[] { e.EmailAddress, e.DisplayName, e.SendFormat.ToString(), e.IsPreferred.ToString() }));
            foreach (IPhone p in new IPhone[] { c.Phones.Home, c.Phones.Business, c.Phones.Other })
                s.AppendLine(string.Join("|", new string[] { p.Number, p.DisplayName, p.PhoneFlags.ToString(), p.IsPreferred.ToString() }));
            foreach (IAddress a in new IAddress[] { c.Addresses.Home, c.Addresses.Business, c.Addresses.Other })
                s.AppendLine(string.Join("|", new string[] { a.Street, a.City, a.State, a.Zip, a.Country, a.AddressFlags.ToString(), a.IsPreferred.ToString() }));
            IImAddressCollection ims = c.InstantMessengerAddresses;
            // The IM lines include Kind, which FullContact never sets, so each slot has to come
            // back under the same kind.
            foreach (IImAddress im in new IImAddress[] { ims.Skype, ims.ICQ, ims.Messenger, ims.Yahoo, ims.AOL, ims.GTalk })
                s.AppendLine(string.Join("|", new string[] { im.Kind.ToString(), im.Id, im.DisplayName, im.IsPreferred.ToString() }));
            foreach (IWebAddress w in new IWebAddress[] { c.WebAddresses.Personal, c.WebAddresses.Business, c.WebAddresses.Other })
                s.AppendLine(string.Join("|", new string[] { w.Url, w.DisplayName, w.Kind.ToString(), w.IsPreferred.ToString() }));
            return s.ToString();
        }

        [Fact]
        public void ContactWithEveryPartIsSavedAndLoadedBackEqual()
        {
            Contact contact = FullContact();
            // Taken before Save, so the reloaded copy has to match the values as they were
            // entered.
            string expected = Describe(contact);
            // the contacts view has loaded the contact manager before a new contact is made
            Assert.Null(ContactManager.Instance.GetContact(contact.DataId));
            Provider.Save(contact);

            // After Save the manager holds this very instance, while Reload below builds a
            // separate one from the database.
            Assert.Same(contact, ContactManager.Instance.GetContact(contact.DataId));
            IContact loaded = Reload(contact.DataId);
            Assert.NotNull(loaded);
            Assert.Equal(expected, Describe(loaded));
        }

        [Fact]
        public void EditedContactIsSavedOverTheOldOne()
        {
            Contact contact = FullContact();
            Provider.Save(contact);

            // The edits are made on a copy loaded from the database, so the next Save meets an id
            // that is already stored and has to update it.
            IContact loaded = Reload(contact.DataId);
            loaded.PersonalInfo.LastName = "Lovelace";
            loaded.Phones.Home.Number = "+44 20 9999";
            loaded.WebAddresses.Other.Kind = WebAddressKind.RSS;
            string expected = Describe(loaded);
            Provider.Save(loaded);

            IContact again = Reload(contact.DataId);
            Assert.Equal(expected, Describe(again));
            // Three phones and six IM addresses, as FullContact filled them; the second save has
            // to leave no more than these.
            Assert.Equal(3, again.Phones.Count);
            Assert.Equal(6, again.InstantMessengerAddresses.Count);
        }

        [Fact]
        public void DeletedContactIsGoneFromTheDatabaseAndTheContactManager()
        {
            Contact contact = FullContact();
            Provider.Save(contact);
            Guid id = contact.DataId;
            // Checked first, so the null after Delete shows a removal and not a save that never
            // happened.
            Assert.NotNull(Reload(id));

            Provider.Delete(contact);

            Assert.Null(Reload(id));
            // Delete also has to drop the contact from the manager's cache, not only from the
            // database.
            Assert.Null(ContactManager.Instance.GetContact(id));
        }

        [Fact]
        public void ContactMergedIntoTheLinkedOneFillsItAndIsLeftAsItWas()
        {
            // as the channel view merges a received contact into the one a topic links to
            Contact linked = new Contact();
            // The linked contact has only the file-as name, the same as the incoming one's; the
            // merge happens in memory with no database.
            linked.PersonalInfo.FileNameAs = "King, Ada";
            Contact incoming = FullContact();

            Assert.True(linked.TryMergeInplace(incoming));

            Assert.Equal("+44 20 1111", linked.Phones.Home.Number);
            Assert.Equal("ada@example.org", linked.EmailAddresses.Personal.EmailAddress);
            Assert.Equal("London", linked.Addresses.Home.City);
            // The incoming contact keeps its own values: the merge copies into the linked contact
            // and does not move them out.
            Assert.Equal("+44 20 1111", incoming.Phones.Home.Number);
        }

        [Fact]
        public void EditorViewWritesBackEveryFieldItShows()
        {
            Contact contact = FullContact();
            Provider.Save(contact);
            IContact loaded = Reload(contact.DataId);
            string expected = Describe(loaded);

            using (ContactEditorView view = new ContactEditorView())
            {
                // Setting Contact shows it in the editor, and reading it back writes the fields
                // into the same object (Assert.Same), so a field lost or altered by the view
                // reaches the database and breaks the comparison below.
                view.Contact = loaded;
                IContact edited = view.Contact;
                Assert.Same(loaded, edited);
                Provider.Save(edited);
            }

            Assert.Equal(expected, Describe(Reload(contact.DataId)));
        }
    }
}
