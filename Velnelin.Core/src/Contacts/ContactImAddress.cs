/*
 * Stores an instant-messenger address within a contact, keeping its kind and id as contact fields
 * looked up by property name. The fields are created on first access through CreateProperty and
 * registered in the part's field list. The class also formats the address for display and picks an
 * embedded icon image for the messenger kind.
 */
using System.Text;
using System.Drawing;

namespace Velnelin.Core.Contacts
{
    public sealed class ContactImAddress : ContactPartImpl, IImAddress
    {
        private Image icon_;
        public ContactImAddress(ContactPartType type) : base(type, "contact.im", "IM")
        {
        }

        /// <summary>
        /// Builds the text from the trimmed display name and id, prefixed with HumanReadableType.
        /// With name "Ann" and id "ann1" the text is "&lt;type&gt;: Ann  (ann1)". With only the id
        /// it is "&lt;type&gt;: ann1", without parentheses. When both are blank the result is an
        /// empty string with no prefix.
        /// </summary>
        public override string ToString()
        {
            string value = null;
            StringBuilder builder = new StringBuilder();
            if ((value = DisplayName) != null && (value = value.Trim()).Length > 0)
            {
                builder.Append(value);
            }
            if ((value = Id) != null && (value = value.Trim()).Length > 0)
            {
                builder.AppendFormat("{0}{1}{2}", builder.Length > 0 ? "  (" : string.Empty,
                    value,
                    builder.Length > 0 ? ")" : string.Empty);
            }
            if (builder.Length > 0)
            {
                builder.Insert(0, string.Format("{0}: ", HumanReadableType));
            }
            return builder.ToString();
        }

        public ImAddressKind Kind
        {
            get
            {
                return (ImAddressKind)((SimpleIntContactField)Access("contact.im.kind")).Value;
            }
            // The setters write the field value and mark the part dirty so that it will be saved.
            set
            {
                ((SimpleIntContactField)Access("contact.im.kind")).Value = (int)value;
                Dirty = true;
            }
        }

        public string Id
        {
            get
            {
                return ((SimpleStringContactField)Access("contact.im.id")).Value;
            }
            set
            {
                ((SimpleStringContactField)Access("contact.im.id")).Value = value;
                Dirty = true;
            }
        }

        /// <summary>
        /// Loaded from embedded resources on first read and cached, so the image matches the Kind
        /// at that first read. A kind not listed throws UnreachableCodeException.
        /// </summary>
        public Image Icon
        {
            get
            {
                if (icon_ == null)
                {
                    string fileName = null;
                    switch (Kind)
                    {
                        case ImAddressKind.Skype:
                            fileName = "skype.png";
                            break;
                        case ImAddressKind.ICQ:
                            fileName = "icq.gif";
                            break;
                        case ImAddressKind.Messenger:
                            fileName = "msn.jpg";
                            break;
                        case ImAddressKind.Yahoo:
                            fileName = "yahoo.png";
                            break;
                        case ImAddressKind.AOL:
                            fileName = "aol.png";
                            break;
                        case ImAddressKind.GoogleTalk:
                            fileName = "gtalk.png";
                            break;
                        default:
                            throw new UnreachableCodeException();
                    }
                    Image image = Utility.GetEmbeddedImage(string.Format("IMs.{0}", fileName));
                    icon_ = image;
                }
                return icon_;
            }
        }

        /// <summary>
        /// Fields defined by the base class take precedence. Otherwise the two IM fields are
        /// created, added to Fields and returned, and any other name gives null.
        /// </summary>
        protected override IProperty CreateProperty(string propertyName)
        {
            IProperty extendedField = base.CreateProperty(propertyName);
            if (extendedField != null)
                return extendedField;
            IContactField field = null;
            ContactPartType type = Type;
            switch (propertyName)
            {
                case "contact.im.kind":
                    field = new SimpleIntContactField(FldName("ImKind", type), propertyName);
                    break;
                case "contact.im.id":
                    field = new SimpleStringContactField(FldName("ImId", type), propertyName);
                    break;
            }
            if (field != null)
            {
                Fields.Add(field);
            }
            return field;
        }
    }
}
