/*
 * Names contact property keys as dotted string constants built on the "contact" root, and tells
 * whether a given name belongs to a fixed subset of them. IsWellKnown checks that subset one
 * constant at a time. Each check is a case-sensitive comparison under the invariant culture, and
 * the method returns at the first equal name. The class holds no instance state and can't be
 * created from outside, so it is used only through its constants and its static method. Constants
 * outside the checked subset, such as the phone, email, instant-message and web names, exist here,
 * but IsWellKnown returns false for them.
 */
using System;
using System.Globalization;

namespace Velnelin.Core.Contacts
{
   /// <summary>
   /// Well known contact property names
   /// </summary>
   public sealed class ContactProperties
   {
      /// <summary>
      /// Private, so the class can't be instantiated; every member is static or const.
      /// </summary>
      private ContactProperties()
      {
      }

      /// <summary>
      /// Returns true only for an exact, case-sensitive match against one of the names tested
      /// below. For example, "contact.name.first" matches FirstName, but "Contact.Name.First"
      /// returns false because ignoreCase is passed as false. The order of the tests changes only
      /// how many comparisons run before a match, never the result.
      /// </summary>
      public static bool IsWellKnown(string propertyName)
      {
         Utility.EnsureNotNull(propertyName, "propertyName");

         //
         // contact
         if (0 == string.Compare(ContactContainer, propertyName, false, invariant_))
         {
            // Top-level group: the "contact" root itself, "contact.private" and
            // "contact.categories".
            return true;
         }

         if (0 == string.Compare(IsPrivate, propertyName, false, invariant_))
         {
            return true;
         }

         if (0 == string.Compare(Categories, propertyName, false, invariant_))
         {
            return true;
         }

         //
         // contact.personalinfo
         if (0 == string.Compare(PersonalInfoContainer, propertyName, false, invariant_))
         {
            // PersonalInfoContainer is "contact.personalinfo", but the personal fields tested
            // after it are built on the "contact." root, not on this container; for example, Title
            // is "contact.title".
            return true;
         }

         if (0 == string.Compare(Image, propertyName, false, invariant_))
         {
            return true;
         }

         if (0 == string.Compare(Title, propertyName, false, invariant_))
         {
            return true;
         }

         if (0 == string.Compare(FirstName, propertyName, false, invariant_))
         {
            return true;
         }

         if (0 == string.Compare(MiddleName, propertyName, false, invariant_))
         {
            return true;
         }

         if (0 == string.Compare(LastName, propertyName, false, invariant_))
         {
            return true;
         }

         if (0 == string.Compare(Suffix, propertyName, false, invariant_))
         {
            return true;
         }

         if (0 == string.Compare(FullName, propertyName, false, invariant_))
         {
            return true;
         }

         if (0 == string.Compare(JobTitle, propertyName, false, invariant_))
         {
            return true;
         }

         if (0 == string.Compare(Company, propertyName, false, invariant_))
         {
            return true;
         }

         if (0 == string.Compare(FileNameAs, propertyName, false, invariant_))
         {
            return true;
         }

         if (0 == string.Compare(Notes, propertyName, false, invariant_))
         {
            return true;
         }


         //
         // contact.<type>
         if (0 == string.Compare(Type, propertyName, false, invariant_))
         {
            // Type, IsPrefered and HumanReadableType all sit under "contact.any." instead of under
            // a specific container; for example, Type is "contact.any.type".
            return true;
         }

         if (0 == string.Compare(IsPrefered, propertyName, false, invariant_))
         {
            return true;
         }

         if (0 == string.Compare(HumanReadableType, propertyName, false, invariant_))
         {
            return true;
         }


         //
         // contact.address
         if (0 == string.Compare(AddressContainer, propertyName, false, invariant_))
         {
            // Address names are built on AddressContainer, so AddressCity, for instance, is
            // "contact.address.city".
            return true;
         }

         if (0 == string.Compare(ContactProperties.AddressFlags, propertyName, false, invariant_))
         {
            return true;
         }

         if (0 == string.Compare(AddressStreet, propertyName, false, invariant_))
         {
            return true;
         }
         if (0 == string.Compare(AddressCity, propertyName, false, invariant_))
         {
            return true;
         }

         if (0 == string.Compare(AddressZip, propertyName, false, invariant_))
         {
            return true;
         }

         if (0 == string.Compare(AddressCountry, propertyName, false, invariant_))
         {
            return true;
         }

         if (0 == string.Compare(Attachments, propertyName, false, invariant_))
         {
            // Attachments is the plain "contact.attachments" name and is not part of the address
            // group.
            return true;
         }

         // Any other string is reported as not well known, including an empty one and every
         // constant not tested above.
         return false;
      }

      /// <summary>
      /// A single invariant culture is shared by every comparison, so the result doesn't depend on
      /// the current thread's culture.
      /// </summary>
      private static CultureInfo invariant_ = CultureInfo.InvariantCulture;

      /////////////////////////////////////////////////////////////////////////////
      //
      //                            PERSONAL INFORMATION
      //
      public const string ContactContainer             = "contact";
      /// <summary>
      /// Every name is a const built by concatenation at compile time, so code in other assemblies
      /// keeps the value it was compiled against until it is rebuilt.
      /// </summary>
      public const string IsPrivate                    = ContactContainer + ".private";
      //
      // Container
      public const string IsPrefered                   = ContactContainer + ".any.is-prefered";
      public const string Type                         = ContactContainer + ".any.type";
      public const string HumanReadableType            = ContactContainer + ".any.human-readable.type";
      public const string DisplayName                  = ContactContainer + ".any.display-name";
      public const string Categories                   = ContactContainer + ".categories";

      //
      // Personal Information
      // Made this a seperate container from the contact to make it logically group the personal information when iterating
      public const string PersonalInfoContainer         = ContactContainer + ".personalinfo";
      public const string Image                        = ContactContainer + ".image";
      public const string Title                        = ContactContainer + ".title";
      /// <summary>
      /// The name parts nest one level deeper than the other personal fields: "contact.name.first",
      /// "contact.name.middle" and "contact.name.last".
      /// </summary>
      public const string FirstName                    = ContactContainer + ".name.first";
      public const string MiddleName                   = ContactContainer + ".name.middle";
      public const string LastName                     = ContactContainer + ".name.last";
      public const string Suffix                       = ContactContainer + ".suffix";
      public const string FullName                     = ContactContainer + ".fullname";

      /////////////////////////////////////////////////////////////////////////////
      //
      //                              PROFESSIONAL INFORMATION
      //
      public const string JobTitle                     = ContactContainer + ".jobtitle";
      public const string Company                      = ContactContainer + ".company"; 

      /////////////////////////////////////////////////////////////////////////////
      //
      //                              NOTES
      //
      public const string FileNameAs                   = ContactContainer + ".filenameas";
      public const string Notes                        = ContactContainer + ".notes";

      /////////////////////////////////////////////////////////////////////////////
      //
      //                              ATTACHMENTS
      //
      public const string Attachments                  = ContactContainer + ".attachments";

      /////////////////////////////////////////////////////////////////////////////
      //
      //                              PHONE
      //
      public const string Phones                       = ContactContainer + ".phones";

      // 
      // phone
      //
      public const string PhoneContainer               = ContactContainer + ".phone"; 
      /// <summary>
      /// Phone field names hang off PhoneContainer ("contact.phone"), so PhoneNumber is
      /// "contact.phone.number". Phones is the separate plural name "contact.phones".
      /// </summary>
      public const string PhoneFlags                   = PhoneContainer + ".flags";
      public const string PhoneNumber                  = PhoneContainer + ".number";
      
      /////////////////////////////////////////////////////////////////////////////
      //
      //                                ADDRESSES
      //
      public const string Addresses                    = ContactContainer + ".addresses"; 
      //
      // address
      public const string AddressContainer             = ContactContainer + ".address"; 
      public const string AddressFlags                 = AddressContainer + ".flags";
      public const string AddressStreet                = AddressContainer + ".street"; 
      public const string AddressCity                  = AddressContainer + ".city"; 
      public const string AddressState                 = AddressContainer + ".state"; 
      public const string AddressZip                   = AddressContainer + ".zip"; 
      public const string AddressCountry               = AddressContainer + ".country"; 


      /////////////////////////////////////////////////////////////////////////////
      //
      //                                EMAIL ADDRESSES
      //
      public const string EmailAddresses               = ContactContainer + ".addresses.email"; 
      //
      // email-address
      public const string EmailContainer               = ContactContainer + ".email-address"; 
      /// <summary>
      /// EmailContainer is "contact.email-address", so EmailActualAddress becomes
      /// "contact.email-address.address". EmailAddresses above starts with the same
      /// "contact.addresses" text as Addresses.
      /// </summary>
      public const string EmailSendFormat              = EmailContainer + ".send-format"; 
      public const string EmailActualAddress           = EmailContainer + ".address"; 


      /////////////////////////////////////////////////////////////////////////////
      //
      //                                INSTANT MESSAGE 
      //
      public const string ImAddresses                  = ContactContainer + ".addresses.im"; 
      /// <summary>
      /// Instant-message names follow the same split: a plural list name under "contact.addresses."
      /// and a singular container. For example, ImId is "contact.im.id".
      /// </summary>
      public const string ImContainer                  = ContactContainer + ".im"; 
      public const string ImKind                       = ImContainer + ".kind"; 
      public const string ImId                         = ImContainer + ".id"; 

      /////////////////////////////////////////////////////////////////////////////
      //
      //                                WEB IDENTIFIERS 
      //
      public const string WebAddresses                 = ContactContainer + ".addresses.web";
      /// <summary>
      /// Web names repeat that pattern; WebSubscribed, for instance, is "contact.web.subscribed".
      /// </summary>
      public const string WebContainer                 = ContactContainer + ".web"; 
      public const string WebKind                      = WebContainer + ".kind"; 
      public const string WebUrl                       = WebContainer + ".url"; 
      public const string WebSubscribed                = WebContainer + ".subscribed";
   }
}
