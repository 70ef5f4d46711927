/*
 * Base for contact properties that group other contact fields, named by a property name and a
 * field name. The field collection and the value store are each created on first access and reused
 * after that, so a container that is never queried allocates neither.
 */
namespace Velnelin.Core.Contacts
{
	public abstract class ContactFieldContainer : PropertyContainer, IContactFieldContainer
	{
		private string					name_;
		private string					fieldName_;
		private string					hrName_;
		private ContactFieldFlags		fieldFlags_;
		private PropertyValues values_;
		private ContactFieldCollection fields_;

		protected ContactFieldContainer(
				string					propertyName, 
				string					fieldName) : base(DataItemKind.Contact)
		{
			Utility.EnsureNotNull( propertyName, "propertyName" );
			Utility.EnsureNotNull( fieldName, "fieldName" );

			name_				= propertyName;
			fieldName_			= fieldName;
			// The human-readable name starts out equal to the field name until HumanReadableName
			// is set.
			hrName_				= fieldName_;
		}
		 
		/// <summary>
		/// The fields contained by this container.
		/// </summary>
		public IContactFieldCollection Fields 
		{ 
			get
			{
				if ( fields_ == null )
				{
					fields_		= new ContactFieldCollection();
				}

				return fields_;
			}
		}

		public ContactFieldFlags FieldFlags 
		{ 
			get { return fieldFlags_; }
			set { fieldFlags_ = value; }
		}

		public string FieldName 
		{ 
			get { return fieldName_; }
		}
		 
		public string HumanReadableName 
		{ 
			get { return hrName_; }
			set { hrName_ = value; }
		}

		string IProperty.Name 
		{ 
			get { return name_; }
		}

		int IProperty.Index 
		{ 
			// This is always -1, because the container reports no index of its own.
			get { return -1; }
		}


		public IPropertyValues Values
		{
			get 
			{ 
				if ( values_ == null )
				{
					values_ = new PropertyValues();
				}
				return values_; 
			}
		}
	}
}
