/*
 * A contact as a field container whose personal info, categories and phone, address, email, IM and
 * web collections are get-only properties, with a privacy switch and a caller tag.
 */
namespace Velnelin.Core.Contacts {
	public interface IContact : IContactFieldContainer, IContent {
		/// <summary>
		/// A combination of ContactDirtyFlags bits; for example, Phones | Emails is 8 | 32 = 40.
		/// </summary>
		ContactDirtyFlags DirtyFlags { get; set; }

		bool IsPrivate { get; set; }

		IContactCategoryCollection Categories { get; }

		IPersonalInfo PersonalInfo { get; }
		IPhoneCollection Phones { get; }
		IAddressCollection Addresses { get; }
		IEmailAddressCollection EmailAddresses { get; }
		IImAddressCollection InstantMessengerAddresses { get; }
		IWebAddressCollection WebAddresses { get; }
		
		object Tag { get; set; }
	}
}
