/*
 * Stores contacts for the current user through the base class's persistence provider and keeps the
 * process-wide ContactManager in step with the store. Contacts that carried the New flag when
 * passed to Save are added to the manager after the provider save, and deleted contacts are
 * removed from it. The constructor fixes the handled kind to contacts, and Initialize registers
 * the contact property descriptors after the base class has set up its own.
 */
using System;
using System.Collections.Generic;

using Velnelin.Core;
using Velnelin.Core.Contacts;

namespace Velnelin.Providers.DataProviders
{
	public sealed class ContactDataProvider : DataProviderBase<IContact, IContactCollection>, IContactDataProvider
	{
		public ContactDataProvider() 
			:	base(new Guid("{afd1a8b2-012c-435f-bb0d-8bc677f38b38}"), 
				"ContactDataProvider", "Contacts data provider")
		{
			this.SupportedKind = DataItemKind.Contact;
		}

		public override void Save(IContact item)
		{
			Utility.EnsureNotNull(item, "item");

			// The New flag is read before saving, so the manager is notified according to the
			// state the item had when it was passed in.
			bool created = ((item.Flags & DataItemFlags.New) != 0);

			this.Provider.Save(this.Context.CurrentUser, item);

			if (created)
			{
				ContactManager.Instance.AddContact(item);
			}
		}

		public override void Save(IContactCollection items)
		{
			Utility.EnsureNotNull(items, "items");

			// Flags are recorded in a first pass before the provider save, and the second pass
			// pairs them with items by position, which works only because both loops walk the same
			// collection in the same order.
			bool[] created = new bool[((ICollection<IContact>)items).Count];

			int index = 0;

			foreach (IContact item in Utility.Enumerate((IEnumerable<IContact>)items))
			{
				created[index++] = ((item.Flags & DataItemFlags.New) != 0);
			}

			this.Provider.Save(this.Context.CurrentUser, items);

			IContactManager manager = ContactManager.Instance;

			index = 0;

			foreach (IContact item in Utility.Enumerate((IEnumerable<IContact>)items))
			{
				if (created[index++])
				{
					manager.AddContact(item);
				}
			}
		}

		public override IContactCollection Load(IDataFilter filter)
		{
			return this.Load(filter, null);
		}

		/// <summary>
		/// Passing null for collectionToUpdate, as the one-argument overload does, is accepted
		/// here; only the filter is checked.
		/// </summary>
		public override IContactCollection Load(IDataFilter filter, IContactCollection collectionToUpdate)
		{
			Utility.EnsureNotNull(filter, "filter");

			return this.Provider.Load(this.Context.CurrentUser, filter, collectionToUpdate);
		}

		public override void Delete(IContact item)
		{
			Utility.EnsureNotNull(item, "item");

			// The id is captured before the provider call and put back afterwards, so the manager
			// removes the contact under the id it was stored with. A fresh id is then assigned, so
			// the in-memory item no longer matches the deleted record.
			Guid id = item.DataId;
			this.Provider.Delete(this.Context.CurrentUser, item);

			item.DataId = id;
			ContactManager.Instance.DeleteContact(item);
			
			item.DataId = Utility.NewId();
		}

		public override void Refresh(IContact item, IDataFilter filter)
		{
			Utility.EnsureNotNull(item, "item");
			Utility.EnsureNotNull(filter, "filter");

			this.Provider.Refresh(item, filter);
		}

		protected override void Initialize()
		{
			base.Initialize();

			IPropertyDescriptorCollection descriptors = this.Descriptors;

			descriptors.Add(this.NewDescriptor("contact.private", typeof(bool), false));
			descriptors.Add(this.NewDescriptor("contact.categories", typeof(IContactCategoriesProperty), false));
			descriptors.Add(this.NewDescriptor("contact.personalinfo", typeof(IPersonalInfo), false));
			descriptors.Add(this.NewDescriptor("contact.phone", typeof(IContactPhonesProperty), false));
			descriptors.Add(this.NewDescriptor("contact.address", typeof(IContactAddressesProperty), false));
			descriptors.Add(this.NewDescriptor("contact.email-address", typeof(IContactEmailAddressesProperty), false));
			descriptors.Add(this.NewDescriptor("contact.im", typeof(IContactImAddressesProperty), false));
			descriptors.Add(this.NewDescriptor("contact.web", typeof(IContactWebAddressesProperty), false));
		}
	}
}
