/*
 * A contact collection property named "contact.phones" whose phone list is a wrapper built over
 * the property's values on first access and reused afterwards.
 */
namespace Velnelin.Core.Contacts
{
	#region ContactPhonesProperty

	public sealed class ContactPhonesProperty : ContactCollectionPropertyBase, IContactPhonesProperty
	{
		private ContactPhoneCollectionWrapper	phones_;
	
		public ContactPhonesProperty()
			: base("contact.phones", "Phones")
		{
		}

		#region IContactPhonesProperty Members

		/// <inheritdoc/>
		public IPhoneCollection Phones
		{
			get
			{
				if (phones_ == null)
					phones_ = new ContactPhoneCollectionWrapper((PropertyValues)(object)Values);
				return phones_;
			}
		}

		#endregion
	}
	#endregion
}
