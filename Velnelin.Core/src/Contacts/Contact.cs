/*
 * Keeps a contact as a set of named parts that are created lazily. It exposes typed getters for
 * each part and reports whether each part holds any non-blank entry. It also builds display text
 * from the name and the first e-mail, and merges another contact into this one. Each getter calls
 * Access with a fixed key, and CreateProperty maps that key to a new part and adds it to Fields,
 * so the key strings in the getters and in the switch must match exactly. Merging runs
 * CanMergeInplaceImpl to find conflicts slot by slot, then ForceMergeInplaceImpl copies the other
 * contact's slots over this one's.
 */
using System.Text;

namespace Velnelin.Core.Contacts
{
	/// <summary>
	/// Contact record whose parts are created on demand by CreateProperty. Equality and hashing use
	/// DataId only, so two instances with the same id are equal even if their fields differ.
	/// </summary>
	public sealed class Contact : ContactFieldContainer, IContact, IContent
	{
		/// <summary>
		/// No method in this class updates these flags, so a merge changes fields without marking
		/// anything here.
		/// </summary>
		private ContactDirtyFlags		dirtyFlags_;
		/// <summary>
		/// Tag and selected_ are state held for callers and play no part in equality, hashing,
		/// display text or merging.
		/// </summary>
		private object					tag_;
		private bool					selected_;
		
		public Contact() : base("contact", "Contact")
		{
		}

		public IContentType ContentType
		{
			get { return VelnelinContentTypes.Contact; }
		}

		public ContentFlags ContentFlags
		{
			get { return ContentFlags.Shareable; }
		}

		public object Content
		{
			get { return this; }
		}

		public ContactDirtyFlags DirtyFlags
		{
			get { return dirtyFlags_; }
			set { dirtyFlags_ = value; }
		}	
		
		public bool IsPrivate
		{
			get 
			{ 
				// Reads through the indexer instead of Access. If the property does not exist or
				// is of another type, the cast yields null and this returns false.
				SimpleBooleanContactField field = this["contact.private"] as SimpleBooleanContactField;
				return field != null && field.Value; 
			}
			// The setter goes through Access rather than the indexer, so assigning even false
			// leaves a contact.private part in Fields afterwards.
			set
			{
				SimpleBooleanContactField field = 
					Access("contact.private") as SimpleBooleanContactField;
				
				field.Value = value;
			}
		}
		
		/// <summary>
		/// Each part getter uses an as-cast and yields null if the part stored under the key is of
		/// another type; the collection getters below dereference that result directly.
		/// </summary>
		public ContactCategoriesProperty CategoriesProperty 
		{ 
			get { return Access("contact.categories") as ContactCategoriesProperty; } 
		}
		 
		public IContactCategoryCollection Categories 
		{ 
			get { return CategoriesProperty.Categories; } 
		}
		 
		public IPersonalInfo PersonalInfo 
		{ 
			get 
			{ 
				ContactPersonalInfo personalInfo = 
					Access("contact.personalinfo") as ContactPersonalInfo; 
				
				return personalInfo;
			} 
		}
		 
		public ContactPhonesProperty PhonesProperty 
		{ 
			get { return Access("contact.phones") as ContactPhonesProperty; }
		}
		 
		public IPhoneCollection Phones 
		{ 
			get { return PhonesProperty.Phones; }
		}
		 
		public ContactAddressesProperty AddressesProperty 
		{ 
			get { return Access("contact.addresses") as ContactAddressesProperty; }
		}
		 
		public IAddressCollection Addresses 
		{ 
			get { return AddressesProperty.Addresses; }
		}
		
		public ContactEmailAddressesProperty EmailAddressesProperty 
		{ 
			get { return Access("contact.addresses.email") as ContactEmailAddressesProperty; }
		}
		 
		public IEmailAddressCollection EmailAddresses 
		{ 
			get { return EmailAddressesProperty.Addresses; }
		}

		public ContactImAddressesProperty ImAddressesProperty 
		{ 
			get { return Access("contact.addresses.im") as ContactImAddressesProperty; }
		}
		 
		public IImAddressCollection InstantMessengerAddresses 
		{ 
			get { return ImAddressesProperty.Addresses; }
		}
		
		public ContactWebAddressesProperty WebAddressesProperty 
		{ 
			get { return Access("contact.addresses.web") as ContactWebAddressesProperty; }
		}
		 
		public IWebAddressCollection WebAddresses 
		{ 
			get { return WebAddressesProperty.Addresses; }
		}

		public bool HasCategories
		{
			// Checks PropertyExists first so that reading the flag does not create the categories
			// property.
			get { return PropertyExists("contact.categories") && !Categories.Empty; }
		}
		 
		/// <summary>
		/// Unlike the other Has* flags, only existence is checked, so a personal-info part whose
		/// fields are all empty still counts and makes ToString and DisplayName read it.
		/// </summary>
		public bool HasPersonalInfo
		{
			get { return PropertyExists("contact.personalinfo"); }
		}
		 
		public bool HasPhones
		{
			get 
			{ 
				if ( PropertyExists("contact.phones") )
				{
					IPhoneCollection phones;
					if ( !(phones = Phones).Empty )
					{
						foreach ( IPhone phone in phones )
						{
							// An entry with neither a number nor a display name counts as absent,
							// so a list of only blank entries gives false.
							if ( phone.Number.Length > 0 || phone.DisplayName.Length > 0 )
							{
								return true;
							}
						}
					}
				}

				return false;
			}
		}
		 
		public bool HasAddresses
		{
			get 
			{ 
				if ( PropertyExists("contact.addresses") )
				{
					IAddressCollection addresses;
					if ( !(addresses = Addresses).Empty )
					{
						// An address counts only if one of its five text fields is non-empty;
						// preference and flags alone do not make it count.
						foreach ( IAddress address in addresses )
						{
							if ( address.Country.Length > 0 || address.City.Length > 0 || address.State.Length > 0 || 
								 address.Street.Length > 0 || address.Zip.Length > 0 )
							{
								return true;
							}
						}
					}
				}

				return false;
			}
		}
		 
		public bool HasEmails
		{
			get 
			{ 
				if ( PropertyExists("contact.addresses.email") )
				{
					IEmailAddressCollection addresses;
					if ( !(addresses = EmailAddresses).Empty )
					{
						foreach ( IEmailAddress email in addresses )
						{
							if ( email.EmailAddress.Length > 0 || email.DisplayName.Length > 0 )
							{
								return true;
							}
						}
					}
				}

				return false;
			}
		}
		 
		public bool HasIMs
		{
			get 
			{ 
				if ( PropertyExists("contact.addresses.im") )
				{
					IImAddressCollection addresses;
					if ( !(addresses = InstantMessengerAddresses).Empty )
					{
						foreach ( IImAddress im in addresses )
						{
							if ( im.Id.Length > 0 || im.DisplayName.Length > 0 )
							{
								return true;
							}
						}
					}
				}

				return false;
			}
		}
		 
		public bool HasLinks
		{
			get 
			{ 
				if ( PropertyExists("contact.addresses.web") )
				{
					IWebAddressCollection addresses;
					if ( !(addresses = WebAddresses).Empty )
					{
						foreach ( IWebAddress web in addresses )
						{
							// Kind or IsSubscribed alone do not make a link count; only Url or
							// DisplayName text does.
							if ( web.Url.Length > 0 || web.DisplayName.Length > 0 )
							{
								return true;
							}
						}
					}
				}

				return false;
			}
		}

		public object Tag
		{
			get { return tag_; }
			set { tag_ = value; }
		}
		 
		public bool Selected
		{
			get { return selected_; }
			set { selected_ = value; }
		}

		/// <summary>
		/// Any IContact is accepted, not only Contact, so an item from another implementation with
		/// the same DataId is equal; GetHashCode uses the same DataId, so equal items hash alike in
		/// sets and dictionaries.
		/// </summary>
		public override bool Equals(object obj)
		{
			IContact contact;
			 
			if ( (contact = obj as IContact) == null )
			{
				return false;
			}
			else
			{
				return this.DataId == contact.DataId;
			}
		}
		 
		public override int GetHashCode()
		{
			return this.DataId.GetHashCode();
		}

		public override string ToString()
		{
			StringBuilder result = new StringBuilder();

			if ( HasPersonalInfo )
			{
				IPersonalInfo info = PersonalInfo;
				
				string asName = info.FileNameAs;
				
				if ( asName.Length == 0 )
				{
					asName = info.FullName;
				}

				if ( asName.Length > 0 )
				{
					result.Append( asName );
				}
			}

			int nameLength = result.Length;
			// noname is true when a name was written; it decides whether the address goes inside
			// the name's parentheses or inside the e-mail display name's own.
			bool noname = nameLength > 0;

			if ( noname )
			{
				result.Append(" (");
			}

			if ( HasEmails )
			{
				foreach ( IEmailAddress address in EmailAddresses )
				{
					if ( address.EmailAddress.Length > 0 )
					{
						if ( !noname )
						{
							if ( address.DisplayName.Length > 0 )
							{
								result.Append(address.DisplayName);
								result.Append(" (");
							}
						}
						
						result.Append(address.EmailAddress);
			
						if ( !noname )
						{
							if ( address.DisplayName.Length > 0 )
							{
								result.Append(")");
							}
						}
										
						// Only the first entry with a non-empty address is used; entries holding
						// only a display name are skipped here, unlike in DisplayName.
						break;
					}
				}
			}

			// If nothing followed the " (" just added, the length is exactly nameLength + 2 and
			// the parentheses are removed: "Ann Lee" (7 characters) grows to 9 and is cut back to
			// 7.
			if ( noname && result.Length == nameLength + 2 )
			{
				result.Length = nameLength;
			}
			else if ( noname )
			{
				result.Append(")");
			}

			return result.ToString();
		}
		 
		/// <summary>
		/// Unlike ToString, this returns a single piece of text and never combines the name with an
		/// e-mail address.
		/// </summary>
		public string DisplayName
		{
			get 
			{ 
				StringBuilder result = new StringBuilder();

				if ( HasPersonalInfo )
				{
					IPersonalInfo info = PersonalInfo;
				
					string asName = info.FileNameAs;
				
					if ( asName.Length == 0 )
					{
						asName = info.FullName;
					}

					if ( asName.Length > 0 )
					{
						result.Append( asName );
					}
				}

				// Fallback order: the file-as name, then the full name, then the first e-mail
				// entry's display name, then its address.
				if ( result.Length == 0 )
				{
					if ( HasEmails )
					{
						foreach ( IEmailAddress address in EmailAddresses )
						{
							// The first entry with either field set wins, even when its display
							// name is empty and a later entry has one.
							if ( address.DisplayName.Length > 0 || address.EmailAddress.Length > 0 )
							{
								if ( address.DisplayName.Length > 0 )
								{
									result.Append(address.DisplayName);
								}

								// result can still be empty here only when this entry had no
								// display name, so the address is used as the last fallback.
								if ( result.Length == 0 && address.EmailAddress.Length > 0 )
								{
									result.Append(address.EmailAddress);
								}
									
								break;
							}
						}
					}
				}

				return result.ToString();
			}
		}

		/// <summary>
		/// Keys are matched exactly and case-sensitively; an unknown key yields null and nothing is
		/// added to Fields.
		/// </summary>
		protected override IProperty CreateProperty(string propertyName)
		{
			IContactField result = null;
			switch(propertyName)
			{
				case "contact.private":
				{
					result = new SimpleBooleanContactField("Private", "contact.private");
					break;
				}
				case "contact.categories":
				{
					result = new ContactCategoriesProperty();
					break;
				}
				case "contact.personalinfo":
				{
					result = new ContactPersonalInfo();
					break;
				}
				case "contact.phones":
				{
					result = new ContactPhonesProperty();
					break;
				}
				case "contact.addresses":
				{
					result = new ContactAddressesProperty();
					break;
				}
				case "contact.addresses.email":
				{
					result = new ContactEmailAddressesProperty();
					break;
				}
				case "contact.addresses.im":
				{
					result = new ContactImAddressesProperty();
					break;
				}
				case "contact.addresses.web":
				{
					result = new ContactWebAddressesProperty();
					break;
				}
			}

			if ( result != null )
			{
				// Each property, once created, is also registered in Fields so that enumeration
				// sees it.
				Fields.Add(result);
			}

			return result;
		}

		/// <summary>
		/// Merges other into this contact only if no non-empty field of this contact conflicts.
		/// Returns whether the merge took place.
		/// </summary>
		public bool TryMergeInplace(Contact other)
		{
			// The check reads both contacts before any copy is made, so a false result leaves this
			// contact unchanged.
			bool canMerge = CanMergeInplaceImpl(other);
			if ( canMerge )
			{
				ForceMergeInplaceImpl(other);
			}

			return canMerge;
		}
		 
		/// <summary>
		/// Skips CanMergeInplaceImpl, so values here that conflict with other's are replaced
		/// without any check.
		/// </summary>
		public void ForceMergeInplace(Contact other)
		{
			ForceMergeInplaceImpl(other);
		}

		private bool CanMergeInplaceImpl(Contact o)
		{
			// Comparison is asymmetric: an empty field on this contact accepts any value, but a
			// non-empty field must equal the other contact's value exactly, compared
			// case-sensitively.
			if ( o.HasPersonalInfo && HasPersonalInfo )
			{
				IPersonalInfo opi = o.PersonalInfo;
				IPersonalInfo pi = PersonalInfo;
				if ( pi.Title.Length > 0 && opi.Title != pi.Title )
				{ return false; }
				if ( pi.FirstName.Length > 0 && opi.FirstName != pi.FirstName )
				{ return false; }
				if ( pi.MiddleName.Length > 0 && opi.MiddleName != pi.MiddleName )
				{ return false; }
				if ( pi.LastName.Length > 0 && opi.LastName != pi.LastName )
				{ return false; }
				if ( pi.Suffix.Length > 0 && opi.Suffix != pi.Suffix )
				{ return false; }
				if ( pi.JobTitle.Length > 0 && opi.JobTitle != pi.JobTitle )
				{ return false; }
				if ( pi.Company.Length > 0 && opi.Company != pi.Company )
				{ return false; }
				if ( pi.FileNameAs.Length > 0 && opi.FileNameAs != pi.FileNameAs )
				{ return false; }
			}

			if ( o.HasPhones && HasPhones )
			{
				IPhoneCollection op = o.Phones;
				IPhoneCollection p = Phones;
				// Only the Home, Business and Other slots are compared and merged; any other
				// entries are ignored.
				if ( !CanMerge( p.Home, op.Home ) || !CanMerge( p.Business, op.Business ) || !CanMerge( p.Other, op.Other ) )
				{ return false; }
			}

			if ( o.HasAddresses && HasAddresses )
			{
				IAddressCollection oa = o.Addresses;
				IAddressCollection a = Addresses;
				if ( !CanMerge( a.Home, oa.Home ) || !CanMerge( a.Business, oa.Business ) || !CanMerge( a.Other, oa.Other ) )
				{ return false; }
			}

			if ( o.HasEmails && HasEmails )
			{
				IEmailAddressCollection oe = o.EmailAddresses;
				IEmailAddressCollection e = EmailAddresses;
				if ( !CanMerge( e.Personal, oe.Personal ) || !CanMerge( e.Business, oe.Business ) || !CanMerge( e.Other, oe.Other ) )
				{ return false; }
			}

			// Only the six named messenger slots are compared, and IM entries carry no flags, so
			// only preference and the text fields matter.
			if ( o.HasIMs && HasIMs )
			{
				IImAddressCollection oi = o.InstantMessengerAddresses;
				IImAddressCollection i = InstantMessengerAddresses;
				if ( !CanMerge( i.Skype, oi.Skype ) || !CanMerge( i.ICQ, oi.ICQ ) ||
					 !CanMerge( i.Messenger, oi.Messenger ) || !CanMerge( i.Yahoo, oi.Yahoo ) ||
					 !CanMerge( i.AOL, oi.AOL ) || !CanMerge( i.GTalk, oi.GTalk ) )
				{ return false; }
			}

			if ( o.HasLinks && HasLinks )
			{
				IWebAddressCollection ow = o.WebAddresses;
				IWebAddressCollection w = WebAddresses;
				if ( !CanMerge( w.Personal, ow.Personal ) || !CanMerge( w.Business, ow.Business ) ||
					!CanMerge( w.Other, ow.Other ) )
				{ return false; }
			}

			return true;
		}

		private static bool CanMerge(IPhone p1, IPhone p2)
		{
			// Preference and flags must match exactly even when the text fields are empty.
			if ( p1.IsPreferred != p2.IsPreferred || p1.PhoneFlags != p2.PhoneFlags )
			{
				return false;
			}

			if ( p1.Number.Length > 0 && p1.Number != p2.Number )
			{ return false; }
			if ( p1.DisplayName.Length > 0 && p1.DisplayName != p2.DisplayName )
			{ return false; }

			return true;
		}

		/// <summary>
		/// Preference and AddressFlags must be equal even when every text field is empty; after
		/// that, each non-empty text field of p1 must equal p2's.
		/// </summary>
		private static bool CanMerge( IAddress p1, IAddress p2 )
		{
			if ( p1.IsPreferred != p2.IsPreferred )
			{
				return false;
			}

			if ( p1.AddressFlags != p2.AddressFlags )
			{
				return false;
			}

			if ( p1.Street.Length > 0 && p1.Street != p2.Street )
			{
				return false;
			}

			if ( p1.City.Length > 0 && p1.City != p2.City )
			{
				return false;
			}

			if ( p1.State.Length > 0 && p1.State != p2.State )
			{
				return false;
			}

			if ( p1.Zip.Length > 0 && p1.Zip != p2.Zip )
			{
				return false;
			}

			if ( p1.Country.Length > 0 && p1.Country != p2.Country )
			{
				return false;
			}

			return true;
		}
		 
		/// <summary>
		/// SendFormat must match as well as preference, whatever the text fields hold.
		/// </summary>
		private static bool CanMerge( IEmailAddress p1, IEmailAddress p2 )
		{
			if ( p1.IsPreferred != p2.IsPreferred || p1.SendFormat != p2.SendFormat )
			{
				return false;
			}

			if ( p1.EmailAddress.Length > 0 && p1.EmailAddress != p2.EmailAddress )
			{ return false; }
			if ( p1.DisplayName.Length > 0 && p1.DisplayName != p2.DisplayName )
			{ return false; }

			return true;
		}
		 
		private static bool CanMerge( IImAddress p1, IImAddress p2 )
		{
			if ( p1.IsPreferred != p2.IsPreferred )
			{
				return false;
			}

			if ( p1.Id.Length > 0 && p1.Id != p2.Id )
			{ return false; }
			if ( p1.DisplayName.Length > 0 && p1.DisplayName != p2.DisplayName )
			{ return false; }

			return true;
		}
		 
		/// <summary>
		/// Kind and IsSubscribed are compared like flags, so any difference blocks the merge even
		/// for a slot with no URL.
		/// </summary>
		private static bool CanMerge( IWebAddress p1, IWebAddress p2 )
		{
			if ( p1.IsPreferred != p2.IsPreferred || p1.Kind != p2.Kind || p1.IsSubscribed != p2.IsSubscribed )
			{
				return false;
			}

			if ( p1.Url.Length > 0 && p1.Url != p2.Url )
			{ return false; }
			if ( p1.DisplayName.Length > 0 && p1.DisplayName != p2.DisplayName )
			{ return false; }

			return true;
		}

		/// <summary>
		/// Copies every field of the other contact over this one, including empty values, so an
		/// empty field in other blanks the same field here. The personal-info and other getters go
		/// through Access, which creates the target parts when this contact lacks them.
		/// </summary>
		private void ForceMergeInplaceImpl(Contact o)
		{
			// Each part is copied only when other's Has* flag reports content for it; this
			// contact's own content is not consulted. Categories and the private flag are never
			// copied.
			if ( o.HasPersonalInfo )
			{
				IPersonalInfo opi = o.PersonalInfo;
				IPersonalInfo pi = PersonalInfo;
				pi.Title		= opi.Title;
				pi.FirstName	= opi.FirstName;
				pi.MiddleName	= opi.MiddleName;
				pi.LastName		= opi.LastName;
				pi.Suffix		= opi.Suffix;
				pi.JobTitle		= opi.JobTitle;
				pi.Company		= opi.Company;
				pi.FileNameAs	= opi.FileNameAs;
			}

			// As in the conflict check, only these three phone slots are copied.
			if ( o.HasPhones )
			{
				IPhoneCollection op = o.Phones;
				IPhoneCollection p = Phones;
				Merge( p.Home, op.Home );
				Merge( p.Business, op.Business );
				Merge( p.Other, op.Other );
			}

			if ( o.HasAddresses )
			{
				IAddressCollection oa = o.Addresses;
				IAddressCollection a = Addresses;
				Merge( a.Home, oa.Home );
				Merge( a.Business, oa.Business );
				Merge( a.Other, oa.Other );
			}

			if ( o.HasEmails )
			{
				IEmailAddressCollection oe = o.EmailAddresses;
				IEmailAddressCollection e = EmailAddresses;
				Merge( e.Personal, oe.Personal );
				Merge( e.Business, oe.Business );
				Merge( e.Other, oe.Other );
			}

			if ( o.HasIMs )
			{
				IImAddressCollection oi = o.InstantMessengerAddresses;
				IImAddressCollection i = InstantMessengerAddresses;
				Merge( i.Skype, oi.Skype );
				Merge( i.ICQ, oi.ICQ );
				Merge( i.Messenger, oi.Messenger );
				Merge( i.Yahoo, oi.Yahoo );
				Merge( i.AOL, oi.AOL );
				Merge( i.GTalk, oi.GTalk );
			}

			if ( o.HasLinks )
			{
				IWebAddressCollection ow = o.WebAddresses;
				IWebAddressCollection w = WebAddresses;
				Merge( w.Personal, ow.Personal );
				Merge( w.Business, ow.Business );
				Merge( w.Other, ow.Other );
			}
		}
		 
		/// <summary>
		/// p1 is the target-side slot and p2 the source-side slot; p2's values are copied into p1.
		/// The callers pass this contact's slot as p1, so the copy runs from the other contact's
		/// slot into this contact's slot.
		/// </summary>
		private static void Merge( IPhone p1, IPhone p2 )
		{
			p1.IsPreferred = p2.IsPreferred;
			p1.PhoneFlags = p2.PhoneFlags;
			p1.Number = p2.Number;
			p1.DisplayName = p2.DisplayName;
		}
		 
		/// <summary>
		/// Preference and flags are copied along with all five text fields, so afterwards this slot
		/// holds every value that CanMerge compares.
		/// </summary>
		private static void Merge( IAddress p1, IAddress p2 )
		{
			p1.IsPreferred = p2.IsPreferred;
			p1.AddressFlags = p2.AddressFlags;
			p1.Street = p2.Street;
			p1.City = p2.City;
			p1.State = p2.State;
			p1.Zip = p2.Zip;
			p1.Country = p2.Country;
		}

		private static void Merge( IEmailAddress p1, IEmailAddress p2 )
		{
			p1.IsPreferred = p2.IsPreferred;
			p1.SendFormat = p2.SendFormat;
			p1.EmailAddress = p2.EmailAddress;
			p1.DisplayName = p2.DisplayName;
		}

		/// <summary>
		/// IM slots carry no flags, so only preference, Id and DisplayName are copied.
		/// </summary>
		private static void Merge( IImAddress p1, IImAddress p2 )
		{
			p1.IsPreferred = p2.IsPreferred;
			p1.Id = p2.Id;
			p1.DisplayName = p2.DisplayName;
		}
		 
		private static void Merge( IWebAddress p1, IWebAddress p2 )
		{
			p1.IsPreferred = p2.IsPreferred;
			p1.Kind = p2.Kind;
			p1.IsSubscribed = p2.IsSubscribed;
			p1.Url = p2.Url;
			p1.DisplayName = p2.DisplayName;
		}
	}
}
