/*
 * Typed view over a contact's IM addresses, with one property for each well-known service. Each
 * property returns the first address of its kind, or creates, labels and adds a new one, so
 * reading a property can grow the collection.
 */
using System;

namespace Velnelin.Core.Contacts
{
    // --------------------------------------------------------------
    public sealed class ContactImAddressCollectionWrapper :
        BaseToDerivedCollectionWrapper<object, IImAddress>,
        IImAddressCollection
    {
        // Constructors
        public ContactImAddressCollectionWrapper(PropertyValues values)
            :
            base(values)
        {
        }

        // Class (readonly) properties
        public System.Drawing.Image Icon
        {
            get
            {
                // The embedded image is loaded again on every read; nothing is cached here.
                return Utility.GetEmbeddedImage("ContactParts.IMs.gif");
            }
        }

        public IImAddress Skype
        {
            get
            {
                return access(ImAddressKind.Skype);
            }
        }

        public IImAddress ICQ
        {
            get
            {
                return access(ImAddressKind.ICQ);
            }
        }

        public IImAddress Messenger
        {
            get
            {
                return access(ImAddressKind.Messenger);
            }
        }

        public IImAddress Yahoo
        {
            get
            {
                return access(ImAddressKind.Yahoo);
            }
        }

        public IImAddress AOL
        {
            get
            {
                return access(ImAddressKind.AOL);
            }
        }

        public IImAddress GTalk
        {
            get
            {
                return access(ImAddressKind.GoogleTalk);
            }
        }

        // Auxiliary methods
        private IImAddress access(ImAddressKind kind)
        {
            // Returns the first match in enumeration order; later addresses of the same kind are
            // never reached through these properties.
            foreach (IImAddress ima in Utility.Enumerate<IImAddress>(this))
            {
                if (ima.Kind == kind)
                {
                    return ima;
                }
            }
            // A missing kind is created with part type Other, labeled from KindToString and added
            // to the collection, so later reads find it instead of creating another.
            IImAddress im = new ContactImAddress(ContactPartType.Other);
            im.HumanReadableType = KindToString(kind);
            im.Kind = kind;
            Add(im);
            return im;
        }

        private static String KindToString(ImAddressKind kind)
        {
            switch (kind)
            {
                case ImAddressKind.Skype:
                    return "Skype";
                case ImAddressKind.ICQ:
                    return "ICQ";
                case ImAddressKind.Messenger:
                    // Messenger is labeled "MSN".
                    return "MSN";
                case ImAddressKind.Yahoo:
                    return "Yahoo";
                case ImAddressKind.AOL:
                    return "AOL";
                case ImAddressKind.GoogleTalk:
                    return "GTalk";
                default:
                    // Only the six kinds that have properties are mapped; any other value throws
                    // UnreachableCodeException.
                    throw new UnreachableCodeException();
            }
        }
    }
}
