/*
 * Defines the string names used for the fields of a contact data item, grouped as top-level flags,
 * personal info, phones, postal addresses, e-mail, instant messaging and web addresses, and offers
 * IsWellKnown to test whether a name belongs to a fixed subset of them. The class only holds these
 * names: other code reads its constants directly and no instance can be made. IsWellKnown compares
 * the argument with each listed constant in turn, using the shared invariant culture without
 * ignoring case, and returns true at the first equal one.
 */
using System;
using System.Globalization;

namespace Velnelin.Core.Contacts
{
  /// <summary>
  /// Enumerates contact dataitem field names
  /// </summary>
  /// <remarks>
  /// <para>This class encompasses all field names of 
  /// <see cref="Velnelin.Core.Contacts.IContact"/>'s which are described by XSD schema for
  /// Velnelin's contact xml.</para>
  /// </remarks>
  public sealed class ContactFields {
    #region Constants

    /// <summary>
    /// Name of the root contact data item field.
    /// </summary>
    public const string ContactField = "Contact";
    /// <summary>
    /// A flag that specifies whether the contact is private or not.
    /// </summary>
    public const string IsPrivate = "Private";
    /// <summary>
    /// Flag that specifies whether the entity (phone, address, email, im or web) is preferred (the 
    /// primary) entity.
    /// </summary>
    public const string IsPrefered = "Prefered";
    /// <summary>
    /// Denotes the kind of the entity (phone / address / image / email / url)
    /// </summary>
    public const string Type = "Type";
    /// <summary>
    /// Denotes human readable kind of the entity (phone / address / image / email / url)
    /// </summary>
    public const string HumanReadableType = "HumanReadableType";

    /// <summary>
    /// The name of a contact that is to be displayed in UI
    /// </summary>
    public const string DisplayName = "DisplayName";
    /// <summary>
    /// The categories.
    /// </summary>
    public const string Categories = "Categories";

    /// <summary>
    /// The personal info node.
    /// </summary>
    public const string PersonalInfoField = "PersonalInfo";
    /// <summary>
    /// The image of the contact.
    /// </summary>
    public const string Image = "Image";
    /// <summary>
    /// The title.
    /// </summary>
    public const string Title = "Title";
    /// <summary>
    /// The first name.
    /// </summary>
    public const string FirstName = "FirstName";
    /// <summary>
    /// The middle name.
    /// </summary>
    public const string MiddleName = "MiddleName";
    /// <summary>
    /// The last name.
    /// </summary>
    public const string LastName = "LastName";
    /// <summary>
    /// The suffix.
    /// </summary>
    public const string Suffix = "Suffix";
    /// <summary>
    /// The comprehensive full name (built from the parts).
    /// </summary>
    public const string FullName = "FullName";
    /// <summary>
    /// The job title.
    /// </summary>
    public const string JobTitle = "JobTitle";
    /// <summary>
    /// The company.
    /// </summary>
    public const string Company = "Company";
    /// <summary>
    /// The file name as.
    /// </summary>
    public const string FileNameAs = "FileNameAs";
    /// <summary>
    /// The notes.
    /// </summary>
    public const string Notes = "Notes";

    /// <summary>
    /// The phone numbers collection field.
    /// </summary>
    public const string Phones = "Phones";
    /// <summary>
    /// Flags of the phone number collection.
    /// </summary>
    public const string PhoneFlags = "PhoneFlags";
    /// <summary>
    /// Name of the field containing serialized PhoneNumber object.
    /// </summary>
    public const string PhoneField = "Phone";
    /// <summary>
    /// The phone number attribute inside phone number data.
    /// </summary>
    public const string PhoneNumber = "PhoneNumber";

    //Postal addresses
    /// <summary>
    /// The collection of addresses.
    /// </summary>
    public const string Addresses = "Addresses";
    /// <summary>
    /// Name of the field containing serialized PostalAddress object.
    /// </summary>
    public const string AddressField = "Address";
    /// <summary>
    /// Name of the field which contains the flags pertaining to the PostalAddress
    /// object.
    /// </summary>
    public const string AddressFlags = "AddressFlags";
    /// <summary>
    /// The address street.
    /// </summary>
    public const string AddressStreet = "AddressStreet";
    /// <summary>
    /// The address city.
    /// </summary>
    public const string AddressCity = "AddressCity";
    /// <summary>
    /// The address state.
    /// </summary>
    public const string AddressState = "AddressState";
    /// <summary>
    /// The address zip.
    /// </summary>
    public const string AddressZip = "AddressZip";
    /// <summary>
    /// The address country.
    /// </summary>
    public const string AddressCountry = "AddressCountry";

    /// <summary>
    /// The email addresses field.
    /// </summary>
    public const string EmailAddresses = "EmailAddresses";
    /// <summary>
    /// Name of the field containing serialized Email object.
    /// </summary>
    public const string EmailField = "Email";
    /// <summary>
    /// The email actual address.
    /// </summary>
    public const string EmailActualAddress = "EmailAddress";
    /// <summary>
    /// The email send format.
    /// </summary>
    public const string EmailSendFormat = "EmailSendFormat";

    /// <summary>
    /// The im addresses field.
    /// </summary>
    public const string ImAddresses = "ImAddresses";
    /// <summary>
    /// Name of the field containing serialized InstantMessagingAddress object.
    /// </summary>
    public const string ImField = "IM";
    /// <summary>
    /// The im service (MSN, AOL, etc) that the messaging address belongs to.
    /// </summary>
    public const string ImKind = "ImKind";
    /// <summary>
    /// The id of the messaging address.
    /// </summary>
    public const string ImId = "ImId";

    //Websites
    /// <summary>
    /// The web addresses field.
    /// </summary>
    public const string WebAddresses = "WebAddresses";
    /// <summary>
    /// Name of the field containing serialized WebAddress object.
    /// </summary>
    public const string WebField = "Web";
    /// <summary>
    /// The kind of web address.
    /// </summary>
    public const string WebKind = "WebKind";
    /// <summary>
    /// The URL of the web address.
    /// </summary>
    public const string WebUrl = "WebUrl";
    /// <summary>
    /// Specifies whether the user is subscribed for updates from the web address.
    /// </summary>
    public const string WebSubscribed = "WebSubscribed";

    #endregion

    /// <summary>
    /// This private constructor is the only one, so outside code can't create instances. Together
    /// with sealed, that keeps the class a holder of constants and the one static check.
    /// </summary>
    private ContactFields() {
    }

    /// <exclude />
    public static bool IsWellKnown(string fieldName) {
      // The null check runs before any comparison. String.Compare itself accepts null and orders
      // it before every string, so without this check a null name would quietly return false
      // instead of being rejected.
      Utility.EnsureNotNull(fieldName, "fieldName");

      //Hardcoded top level items
      if (String.Compare(ContactField, fieldName, false, invariant_) == 0)
        return true;
      // Comparisons are culture-aware with the invariant culture and case-sensitive, because the
      // third argument is false. "Private" matches, but "private" falls through every check and
      // returns false.
      if (String.Compare(IsPrivate, fieldName, false, invariant_) == 0)
        return true;
      if (String.Compare(Categories, fieldName, false, invariant_) == 0)
        return true;

      //PersonalInfo node
      if (String.Compare(PersonalInfoField, fieldName, false, invariant_) == 0)
        return true;
      // These are the names inside the PersonalInfo node. The node name itself is matched just
      // above, so both the container and its children count as well-known.
      if (String.Compare(Title, fieldName, false, invariant_) == 0)
        return true;
      if (String.Compare(Image, fieldName, false, invariant_) == 0)
        return true;
      // Each check stands alone, so adding a name means adding one more compare-and-return pair.
      // For example, FirstName matches only the exact string "FirstName".
      if (String.Compare(FirstName, fieldName, false, invariant_) == 0)
        return true;
      if (String.Compare(MiddleName, fieldName, false, invariant_) == 0)
        return true;
      if (String.Compare(LastName, fieldName, false, invariant_) == 0)
        return true;
      if (String.Compare(Suffix, fieldName, false, invariant_) == 0)
        return true;
      if (String.Compare(FullName, fieldName, false, invariant_) == 0)
        return true;
      if (String.Compare(JobTitle, fieldName, false, invariant_) == 0)
        return true;
      if (String.Compare(Company, fieldName, false, invariant_) == 0)
        return true;
      if (String.Compare(FileNameAs, fieldName, false, invariant_) == 0)
        return true;
      // Notes is the last personal info name. The order of the checks does not change the result,
      // because each branch returns true only on its own match.
      if (String.Compare(Notes, fieldName, false, invariant_) == 0)
        return true;

      // Of the collection groups, only the postal address entry name is recognised. Names such as
      // Phone, EmailAddresses or AddressCity, and also DisplayName and Type, reach the final
      // return and give false.
      if (String.Compare(AddressField, fieldName, false, invariant_) == 0)
        return true;

      // Any name not matched above ends here as not well-known, including a name that differs from
      // a constant only in case.
      return false;
    }

    /// <summary>
    /// This culture is shared by every comparison in IsWellKnown. As a static field initializer it
    /// is set before the type's static members are first used, so its position after the method
    /// does not matter.
    /// </summary>
    static CultureInfo invariant_ = CultureInfo.InvariantCulture;
  }

}
