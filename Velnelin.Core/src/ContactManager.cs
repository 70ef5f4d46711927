/*
 * Holds a process-wide contact store that loads every contact from the plugin-provided data
 * provider on first use and keeps a dictionary by id beside the loaded collection. Loading is lazy
 * and guarded by double-checked locking on the instance. Both the collection and the dictionary
 * are filled before either field is published. Adds and deletes update the collection and the
 * dictionary together under the same lock, so lookups by id and searches see the same set of
 * contacts.
 */
using System;
using System.Collections.Generic;
using Velnelin.Core.Configuration;
using Velnelin.Core.Contacts;

namespace Velnelin.Core
{
    public class ContactManager : IContactManager
    {
        IContactDataProvider provider_;
        IContactCollection contacts_;
        Dictionary<Guid, IContact> byId_;
        /// <summary>
        /// Takes the data provider from the plugin context at construction; contacts are not loaded
        /// until first needed.
        /// </summary>
        public ContactManager()
        {
            IPluginContext context = ConfigurationManager.Instance.PluginContext;
            provider_ = context.GetPlugin<IContactDataProvider>();
        }

        public static IContactManager Instance
        {
            get
            {
                return ThreadSafeSingletonImpl<ContactManager>.Instance;
            }
        }

        public IContactDataProvider Provider
        {
            get
            {
                return provider_;
            }
        }

        /// <summary>
        /// First read loads all contacts with an empty filter and throws InvalidOperationException
        /// if the provider returns null. The dictionary is built before contacts_ is set, so a
        /// thread that sees contacts_ as non-null without taking the lock also finds byId_ ready.
        /// Duplicate ids among the loaded contacts make Dictionary.Add throw.
        /// </summary>
        public IContactCollection Contacts
        {
            get
            {
                if (contacts_ == null)
                {
                    lock (this)
                    {
                        if (contacts_ == null)
                        {
                            IContactCollection contacts = provider_.Load(new DataFilter());
                            if (contacts == null)
                            {
                                throw new InvalidOperationException("Unable to load the contacts");
                            }
                            System.Threading.Thread.MemoryBarrier();

                            byId_ = new Dictionary<Guid, IContact>();
                            foreach (IContact contact in Utility.Enumerate(contacts))
                            {
                                byId_.Add(contact.DataId, contact);
                            }

                            contacts_ = contacts;
                        }
                    }
                }
                return contacts_;
            }
        }

        /// <summary>
        /// Builds the dictionary from Contacts only if byId_ is still null; normally the Contacts
        /// getter has already filled it.
        /// </summary>
        private Dictionary<Guid, IContact> ById
        {
            get
            {
                if (byId_ == null)
                {
                    lock (this)
                    {
                        if (byId_ == null)
                        {
                            IContactCollection all = Contacts;
                            Dictionary<Guid, IContact> temp = new Dictionary<Guid, IContact>();
                            foreach (IContact contact in Utility.Enumerate(all))
                            {
                                temp.Add(contact.DataId, contact);
                            }

                            System.Threading.Thread.MemoryBarrier();
                            byId_ = temp;
                        }
                    }
                }
                return byId_;
            }
        }

        public IContact GetContact(Guid contactId)
        {
            IContact value = null;
            lock (this)
            {
                ById.TryGetValue(contactId, out value);
            }
            return value;
        }

        /// <summary>
        /// A contact whose id is already known is ignored. Reading ById first makes sure contacts_
        /// is loaded before it is used.
        /// </summary>
        public void AddContact(IContact contact)
        {
            Utility.EnsureNotNull(contact, "contact");
            Dictionary<Guid, IContact> all = ById;
            lock (this)
            {
                IContact value = null;
                if (!all.TryGetValue(contact.DataId, out value))
                {
                    contacts_.Add(contact);
                    all.Add(contact.DataId, contact);
                }
            }
        }

        /// <summary>
        /// Removes the contact by id from the dictionary and by instance from the collection; a
        /// contact with an unknown id is ignored.
        /// </summary>
        public void DeleteContact(IContact contact)
        {
            Utility.EnsureNotNull(contact, "contact");
            lock (this)
            {
                Dictionary<Guid, IContact> all = ById;
                IContact value = null;
                if (all.TryGetValue(contact.DataId, out value))
                {
                    all.Remove(contact.DataId);
                    contacts_.Remove(contact);
                }
            }
        }

        /// <summary>
        /// Case-sensitive substring search over the filing name and the full name, then over each
        /// e-mail address and its display name. A contact is returned once even if several of its
        /// parts match. An empty contactPart matches every contact that has personal info or e-mail
        /// addresses. Each item is cast to Contact, so other IContact types throw.
        /// </summary>
        public IContact[] Search(string contactPart)
        {
            Utility.EnsureNotNull(contactPart, "contactPart");
            List<IContact> found = new List<IContact>();
            IContactCollection all = Contacts;
            lock (this)
            {
                foreach (Contact c in Utility.Enumerate(all))
                {
                    bool match = false;
                    if (c.HasPersonalInfo)
                    {
                        IPersonalInfo personalInfo = c.PersonalInfo;
                        string value = personalInfo.FileNameAs;
                        if (value.Contains(contactPart))
                        {
                            match = true;
                        }
                        else
                        {
                            value = personalInfo.FullName;
                            if (value.Contains(contactPart))
                            {
                                match = true;
                            }
                        }
                    }
                    if ((!match) && c.HasEmails)
                    {
                        IEmailAddressCollection addresses = c.EmailAddresses;
                        foreach (IEmailAddress ie in addresses)
                        {
                            if (ie.EmailAddress.Contains(contactPart) || ie.DisplayName.Contains(contactPart))
                            {
                                match = true;
                                break;
                            }
                        }
                    }
                    if (match)
                    {
                        found.Add(c);
                    }
                }
            }
            return found.ToArray();
        }

    }
}
