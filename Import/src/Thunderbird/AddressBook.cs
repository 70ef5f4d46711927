/*
 * Loads a contact database from an address book account's storage path and converts each contact
 * record in it into a Velnelin.Core.Contacts.Contact. Each converted contact is handed to the
 * caller's visitor together with this book and the caller's cookie. Fixed fields such as names,
 * home and work phones and addresses are copied by key through GetString. Fax, pager, mobile, web
 * and email entries are added only when their value is non-empty.
 */
using System.Text;
using Velnelin.Core;
using Velnelin.Core.Contacts;

using log4net;

namespace Import.Thunderbird
{
	public class AddressBook 
	{
		/// <summary>
		/// Supplies the storage path that IterateContacts reads on every call.
		/// </summary>
		AddressBookAccount account_;
		internal AddressBook(AddressBookAccount account)
		{
			account_ = account;
		}

		/// <summary>
		/// Every call builds and loads a new Database from the account path, then calls the visitor
		/// once per contact record in the database's enumeration order.
		/// </summary>
		public void IterateContacts(IterateContactsDelegate visitor, object cookie)
		{
			Database db = new Database(account_, account_.Path);
			db.Load(null, null);
			int count = 0;
			int total = db.Count;
			foreach (object obj in db)
			{
				// The as cast gives null for records that are not contacts, so those records are
				// skipped.
				Contact tb_contact = obj as Contact;
				if (tb_contact != null)
				{
					// The full name is needed because the unqualified Contact in this namespace is
					// the database record type.
					Velnelin.Core.Contacts.Contact contact = new Velnelin.Core.Contacts.Contact();

					// personal
					contact.PersonalInfo.FileNameAs = tb_contact.GetString("DisplayName");
					contact.PersonalInfo.FirstName = tb_contact.GetString("FirstName");
					contact.PersonalInfo.MiddleName = tb_contact.GetString("FamilyName");
					contact.PersonalInfo.LastName = tb_contact.GetString("LastName");
					contact.PersonalInfo.Company = tb_contact.GetString("Company");
					contact.PersonalInfo.JobTitle = tb_contact.GetString("JobTitle");

					// phones
					contact.Phones.Home.Number = tb_contact.GetString("HomePhone");
					contact.Phones.Business.Number = tb_contact.GetString("WorkPhone");
					
					// fax
					string fax = tb_contact.GetString("FaxNumber");
					// Fax, pager and mobile numbers each become a new Other-typed phone marked by
					// its flag, and the variable fax is reused for all three; a null or empty
					// value adds no phone.
					if (!string.IsNullOrEmpty(fax))
					{
						IPhone phone = new ContactPhone(ContactPartType.Other);
						phone.Number = fax;
						phone.PhoneFlags = PhoneFlags.Fax;
						contact.Phones.Add(phone);
					}

					// pager
					fax = tb_contact.GetString("PagerNumber");
					if (!string.IsNullOrEmpty(fax))
					{
						IPhone phone = new ContactPhone(ContactPartType.Other);
						phone.Number = fax;
						phone.PhoneFlags = PhoneFlags.Pager;
						contact.Phones.Add(phone);
					}

					// cell
					fax = tb_contact.GetString("CellularNumber");
					if (!string.IsNullOrEmpty(fax))
					{
						IPhone phone = new ContactPhone(ContactPartType.Other);
						phone.Number = fax;
						phone.PhoneFlags = PhoneFlags.Mobile;
						contact.Phones.Add(phone);
					}
		
					// addresses
					contact.Addresses.Home.Street = tb_contact.GetString("HomeAddress");
					contact.Addresses.Home.City = tb_contact.GetString("HomeCity");
					contact.Addresses.Home.State = tb_contact.GetString("HomeState");
					contact.Addresses.Home.Zip = tb_contact.GetString("HomeZipCode");
					contact.Addresses.Home.Country = tb_contact.GetString("HomeCountry");
					contact.Addresses.Business.Street = tb_contact.GetString("WorkAddress");
					contact.Addresses.Business.City = tb_contact.GetString("WorkCity");
					contact.Addresses.Business.State = tb_contact.GetString("WorkState");
					contact.Addresses.Business.Zip = tb_contact.GetString("WorkZipCode");
					contact.Addresses.Business.Country = tb_contact.GetString("WorkCountry");

					// web
					string web_address = tb_contact.GetString("WebPage1");
					if (!string.IsNullOrEmpty(web_address))
					{
						IWebAddress webaddress = new ContactWebAddress(ContactPartType.Other);
						webaddress.Url = web_address;
						contact.WebAddresses.Add(webaddress);
					}
				
					web_address = tb_contact.GetString("WebPage2");
					if (!string.IsNullOrEmpty(web_address))
					{
						IWebAddress webaddress = new ContactWebAddress(ContactPartType.Other);
						webaddress.Url = web_address;
						contact.WebAddresses.Add(webaddress);
					}

					// email address
					string email_address = tb_contact.GetString("PrimaryEmail");
					if (!string.IsNullOrEmpty(email_address))
					{
						IEmailAddress emailaddress = new ContactEmailAddress(ContactPartType.Other);
						emailaddress.EmailAddress = email_address;
						contact.EmailAddresses.Add(emailaddress);
					}

					email_address = tb_contact.GetString("SecondEmail");
					if (!string.IsNullOrEmpty(email_address))
					{
						IEmailAddress emailaddress = new ContactEmailAddress(ContactPartType.Other);
						emailaddress.EmailAddress = email_address;
						contact.EmailAddresses.Add(emailaddress);
					}

					// The visitor receives the contact only after every field has been filled in.
					visitor(contact, this, cookie);

				}
			}
		}
	}
}
