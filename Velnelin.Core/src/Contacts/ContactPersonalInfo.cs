/*
 * Presents a contact's name, job, company, notes and picture as typed properties over named string
 * and image fields stored in the container. Getters read a field through the indexer, and setters
 * get it through Access, write the value and set Dirty. CreateProperty is the factory that builds
 * the matching field type for each known field name and registers it in Fields. Derived values
 * such as FullName and FileNameAs combine several fields, and ToString returns FileNameAs for
 * display.
 */
using DataItemCore = Velnelin.Core;
using System;
using System.Text;
using System.Drawing;
using Velnelin.Core.Contacts;

namespace Velnelin.Core.Contacts {
    /// <summary> Represents a contact's name. </summary>
    ///
    public sealed class ContactPersonalInfo : ContactFieldContainer, IPersonalInfo {
        /// <summary> Initializes a new instance of the <see cref="ContactPersonalInfo" /> class. </summary>
        ///
        public ContactPersonalInfo() : base("contact.personalinfo", "PersonalInfo") {
            
        }

        /// <summary> Gets the icon for this type of container. </summary>
        ///
        /// <value> The icon. </value>
        ///
        public Image Icon {
            // The icon is cached in a static field, so it is loaded from embedded resources only
            // once and shared by every instance.
            get {
                if (icon_ == null) {
                    icon_ = Utility.GetEmbeddedImage("ContactParts.Name.png");
                }

                return icon_;
            }
        }

        /// <summary>
        /// When no picture has been stored, the shared name icon is returned instead, so the getter
        /// never hands back a null image from an empty field.
        /// </summary>
        public Image Image {
            get {
                ContactImageField iimage = (this["contact.image"] as ContactImageField);
                Image image = iimage.Value;
                return image == null ? Icon : image;
            }
            set {
                ContactImageField iimage = Access("contact.image") as ContactImageField;
                // Setting the same image again, or setting the fallback icon returned by the
                // getter, changes nothing and leaves Dirty untouched. This keeps the icon from
                // being saved as if it were the contact's own picture.
                if (value != iimage.Value && value != Icon) {
                    iimage.Value = value;
                    Dirty = true;
                }
            }
        }

        /// <summary>
        /// Returns FileNameAs, so a contact with no explicit file-as text is displayed by its full
        /// name.
        /// </summary>
        public override string ToString() {
            return FileNameAs;
        }
    #region Properties
        public string FullName {
            get {
                return GetFullName(Title, FirstName, MiddleName, LastName, Suffix);
            }
        }

        /// <summary>
        /// Trims each part and appends, in parameter order, those that are non-empty, with a single
        /// space between them. Null and whitespace-only parts are skipped without leaving a double
        /// space. For example, (" Dr ", "Ann", null, "Lee", "") gives "Dr Ann Lee". If every part
        /// is null or blank, the result is an empty string.
        /// </summary>
        public static string GetFullName(string contactTitle, string contactFirstName, string contactMiddleName, string contactLastName, string contactSuffix) {
            StringBuilder strbld = new StringBuilder();
            string firstName = contactTitle == null ? null : contactTitle.Trim();
            string middleName = contactFirstName == null ? null : contactFirstName.Trim();
            string lastName = contactMiddleName == null ? null : contactMiddleName.Trim();

            string prefix = contactLastName == null ? null : contactLastName.Trim();
            string suffix = contactSuffix == null ? null : contactSuffix.Trim();

            if (firstName != null) {
                if (firstName.Length > 0) {
                    strbld.Append(firstName);
                }
            }

            if (middleName != null) {
                if (middleName.Length > 0) {
                    // A separator goes in only when something has already been written, so the
                    // first non-empty part never gets a leading space.
                    strbld.AppendFormat("{0}{1}", strbld.Length > 0 ? " " : "", middleName);
                }
            }

            if (lastName != null) {
                if (lastName.Length > 0) {
                    strbld.AppendFormat("{0}{1}", strbld.Length > 0 ? " " : "", lastName);
                }
            }

            if (prefix != null) {
                if (prefix.Length > 0) {
                    strbld.AppendFormat("{0}{1}", strbld.Length > 0 ? " " : "", prefix);
                }
            }

            if (suffix != null) {
                if (suffix.Length > 0) {
                    strbld.AppendFormat("{0}{1}", strbld.Length > 0 ? " " : "", suffix);
                }
            }


            return strbld.ToString();
        }

        /// <summary>
        /// Each setter marks the container Dirty even when the new value equals the old one, unlike
        /// the Image setter.
        /// </summary>
        public string Title {
            get {
                return (this["contact.title"] as SimpleStringContactField).Value;
            }
            set {
                SimpleStringContactField field = Access("contact.title") as SimpleStringContactField;
                field.Value = value;
                Dirty = true;
            }
        }

        public string FirstName {
            get {
                return (this["contact.name.first"] as SimpleStringContactField).Value;
            }
            set {
                SimpleStringContactField field = Access("contact.name.first") as SimpleStringContactField;
                field.Value = value;
                Dirty = true;
            }
        }

        public string MiddleName {
            get {
                return (this["contact.name.middle"] as SimpleStringContactField).Value;
            }
            set {
                SimpleStringContactField field = Access("contact.name.middle") as SimpleStringContactField;
                field.Value = value;
                Dirty = true;
            }
        }

        public string LastName {
            get {
                return (this["contact.name.last"] as SimpleStringContactField).Value;
            }
            set {
                SimpleStringContactField field = Access("contact.name.last") as SimpleStringContactField;
                field.Value = value;
                Dirty = true;
            }
        }

        public string Suffix {
            get {
                return (this["contact.suffix"] as SimpleStringContactField).Value;
            }
            set {
                SimpleStringContactField field = Access("contact.suffix") as SimpleStringContactField;
                field.Value = value;
                Dirty = true;
            }
        }
#endregion

        public string JobTitle {
            get {
                return (this["contact.jobtitle"] as SimpleStringContactField).Value;
            }
            set {
                SimpleStringContactField field = Access("contact.jobtitle") as SimpleStringContactField;
                field.Value = value;
                Dirty = true;
            }
        }

        public string Company {
            get {
                return (this["contact.company"] as SimpleStringContactField).Value;
            }
            set {
                SimpleStringContactField field = Access("contact.company") as SimpleStringContactField;
                field.Value = value;
                Dirty = true;
            }
        }

        /// <summary>
        /// A stored value that is null or empty falls back to FullName, so the getter returns an
        /// empty string only when every name part is blank too.
        /// </summary>
        public string FileNameAs {
            get {
                string val = (this["contact.filenameas"] as SimpleStringContactField).Value;
                if (val == null || val.Length == 0) {
                    val = FullName;
                }

                return val;
            }
            set {
                SimpleStringContactField field = Access("contact.filenameas") as SimpleStringContactField;
                field.Value = value;
                Dirty = true;
            }
        }


        /// <summary>
        /// A null stored value is reported as String.Empty, so callers get a non-null string from
        /// the getter.
        /// </summary>
        public string Notes {
            get {
                string notes = ((this["contact.notes"]) as SimpleStringContactField).Value;
                return notes == null ? String.Empty : notes;
            }
            set {
                SimpleStringContactField notesField = Access("contact.notes") as SimpleStringContactField;
                notesField.Value = value;
                Dirty = true;
            }
        }

        /// <summary>
        /// Maps each known field name to a new field of the right type and adds it to Fields before
        /// returning it. An unknown name matches no case, so nothing is added and null is returned.
        /// </summary>
        protected override DataItemCore.IProperty CreateProperty(string propertyName) {
            IContactField prop = null;
            switch (propertyName) {
            case "contact.image":
                prop = new ContactImageField();
                break;
            case "contact.title":
                prop = new SimpleStringContactField("Title", "contact.title");
                break;
            case "contact.name.first":
                prop = new SimpleStringContactField("FirstName", "contact.name.first");
                break;
            case "contact.name.middle":
                prop = new SimpleStringContactField("MiddleName", "contact.name.middle");
                break;
            case "contact.name.last":
                prop = new SimpleStringContactField("LastName", "contact.name.last");
                break;
            case "contact.suffix":
                prop = new SimpleStringContactField("Suffix", "contact.suffix");
                break;
            case "contact.jobtitle":
                prop = new SimpleStringContactField("JobTitle", "contact.jobtitle");
                break;
            case "contact.company":
                prop = new SimpleStringContactField("Company", "contact.company");
                break;
            case "contact.filenameas":
                prop = new SimpleStringContactField("FileNameAs", "contact.filenameas");
                break;
            case "contact.notes":
                prop = new SimpleStringContactField("Notes", "contact.notes");
                break;
            }

            if (prop != null) {
                Fields.Add(prop);
            }

            return prop;
        }
        /// <summary>
        /// Static, so it is shared across all instances; it starts null until Icon first loads the
        /// image.
        /// </summary>
        private static Image icon_;
    }
}
