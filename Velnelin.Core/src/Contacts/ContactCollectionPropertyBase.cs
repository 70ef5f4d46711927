/*
 * Base for contact properties that hold a collection, pairing the property name with a stored
 * field name and a set of field flags. The human-readable name is the field name unless a subclass
 * overrides it.
 */
namespace Velnelin.Core.Contacts
{
    public abstract class ContactCollectionPropertyBase : Property, IContactField
    {
        private string fieldName_;
        private ContactFieldFlags fieldFlags_;
        protected ContactCollectionPropertyBase(string propertyName, string fieldName) : base(propertyName)
        {
            // The field name must not be null.
            Utility.EnsureNotNull(fieldName, "fieldName");
            fieldName_ = fieldName;
        }

        public virtual ContactFieldFlags FieldFlags
        {
            get
            {
                return fieldFlags_;
            }
            set
            {
                fieldFlags_ = value;
            }
        }

        public virtual string FieldName
        {
            get
            {
                return fieldName_;
            }
        }

        public virtual string HumanReadableName
        {
            get
            {
                return fieldName_;
            }
        }
    }
}
