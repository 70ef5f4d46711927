using System.Drawing;
using System.Text;

namespace Velnelin.Core.Contacts {
	/// <summary>
	/// Represents a persistent contact address part that holds the physical address of a contact person.
	/// </summary>
	public sealed class ContactAddress : ContactPartImpl, IAddress {
		/// <summary>
		/// Constructs an instance using the type as a contact part discriminator.
		/// </summary>
		/// <param name="type">Part discriminator.</param>
		public ContactAddress(ContactPartType type) :
			base(type, "contact.address", "Address") {			
		}

		/// <summary>
		/// Returns a string representation of the address. Useful for displaying the address in the UI.
		/// </summary>
		/// <returns>Address string.</returns>
		public override string ToString() {
			// Parts are trimmed and joined with ", "; null or blank parts are skipped, so no
			// leading or doubled separators appear.
			string s = null;
			// Example: Street "1 Main St ", City null, Zip "12345" gives "1 Main St, 12345".
			StringBuilder sb = new StringBuilder();

			// The separator is added only once something has already been written.
			if ((s = Street)	!= null && (s = s.Trim() ).Length > 0)
				sb.Append(s);

			if ((s = City)		!= null && (s = s.Trim() ).Length > 0)
				sb.AppendFormat( "{0}{1}", sb.Length > 0 ? ", " : "", s );

			if ((s = State)		!= null && (s = s.Trim() ).Length > 0)
				sb.AppendFormat( "{0}{1}", sb.Length > 0 ? ", " : "", s );

			if ((s = Zip)		!= null && (s = s.Trim() ).Length > 0)
				sb.AppendFormat( "{0}{1}", sb.Length > 0 ? ", " : "", s );

			if ( ( s = Country ) != null && ( s = s.Trim() ).Length > 0 )
				sb.AppendFormat( "{0}{1}", sb.Length > 0 ? ", " : "", s );

			// Returns an empty string when every part is null or blank.
			return sb.ToString();
		}

		/// <summary>
		/// Returns a string representation of the address suitable for mapping.
		/// </summary>
		/// <returns>Address string.</returns>
		public string ToMappableString() {
			string s = null;
			StringBuilder sb = new StringBuilder();

			if ( ( s = Street ) != null && ( s = s.Trim() ).Length > 0 )
				sb.Append( s );

			if ( ( s = City ) != null && ( s = s.Trim() ).Length > 0 )
				sb.AppendFormat( "{0}{1}", sb.Length > 0 ? ", " : "", s );

			if ( ( s = State ) != null && ( s = s.Trim() ).Length > 0 )
				sb.AppendFormat( "{0}{1}", sb.Length > 0 ? ", " : "", s );

			if ( ( s = Zip ) != null && ( s = s.Trim() ).Length > 0 )
				sb.AppendFormat( "{0}{1}", sb.Length > 0 ? ", " : "", s );

			if ( ( s = Country ) != null && ( s = s.Trim() ).Length > 0 )
				sb.AppendFormat( "{0}{1}", sb.Length > 0 ? ", " : "", s );

			return sb.ToString();
		}

		/// <summary>
		/// Gets or sets the flag bits associated with the address.
		/// </summary>
		public AddressFlags AddressFlags {
			// The cast assumes CreateProperty made an int field for this key; any other field type
			// throws on the cast result.
			get { return (AddressFlags) (Access( "contact.address.flags" ) as SimpleIntContactField).Value; }
			// Every setter marks the part dirty, even when the value is unchanged.
			set { (Access( "contact.address.flags" ) as SimpleIntContactField).Value = (int) value; Dirty = true; }
		}

		/// <summary>
		/// Gets or sets the street of the address.
		/// </summary>
		public string Street {
			// String properties rely on the matching string field created in CreateProperty.
			get { return (Access( "contact.address.street" ) as SimpleStringContactField).Value; }
			set { (Access( "contact.address.street" ) as SimpleStringContactField).Value = value; Dirty = true; }
		}

		/// <summary>
		/// Gets or sets the city of the address.
		/// </summary>
		public string City {
			get { return (Access( "contact.address.city" ) as SimpleStringContactField).Value; }
			set { (Access( "contact.address.city" ) as SimpleStringContactField).Value = value; Dirty = true; }
		}
		
		/// <summary>
		/// Gets or sets the state of the address.
		/// </summary>
		public string State {
			get { return (Access( "contact.address.state" ) as SimpleStringContactField).Value; }
			set { (Access( "contact.address.state" ) as SimpleStringContactField).Value = value; Dirty = true; }
		}
		
		/// <summary>
		/// Gets or sets the ZIP code of the address.
		/// </summary>
		public string Zip {
			get { return (Access( "contact.address.zip" ) as SimpleStringContactField).Value; }
			set { (Access( "contact.address.zip" ) as SimpleStringContactField).Value = value; Dirty = true; }
		}

		/// <summary>
		/// Gets or sets the country of the address.
		/// </summary>
		public string Country {
			get { return (Access( "contact.address.country" ) as SimpleStringContactField).Value; }
			set { (Access( "contact.address.country" ) as SimpleStringContactField).Value = value; Dirty = true; }
		}

		/// <summary>
		/// Gets the image associated with an instance.
		/// </summary>
		public Image Icon {
			get {
				string qs;

				// Only Home, Business and Other have an icon; any other part type throws
				// UnreachableCodeException.
				switch( Type ) {
				case ContactPartType.Home:
					qs = "Home";
					break;

				case ContactPartType.Business:
					qs = "Business";
					break;

				case ContactPartType.Other:
					qs = "Other";
					break;

				default:
					throw new UnreachableCodeException();
				}

				// The resource name follows "ContactParts.Address.<type>", for example
				// "ContactParts.Address.Home".
				return Utility.GetEmbeddedImage( string.Format( "ContactParts.Address.{0}", qs ) );
			}
		}

		/// <summary>
		/// Lazily creates the field behind a property key, letting the base class claim its own
		/// keys first.
		/// </summary>
		protected override IProperty CreateProperty(string propertyName) {
			IProperty property;

			if ( ( property = base.CreateProperty(propertyName) ) != null )
				return property;

			IContactField field = null;
			ContactPartType type = Type;

			switch(propertyName) {
			case "contact.address.flags":
				// The field name includes the part type, so addresses of different types keep
				// separate fields.
				field = new SimpleIntContactField( FldName("AddressFlags", type), propertyName );
				break;

			case "contact.address.street":
				field = new SimpleStringContactField( FldName("AddressStreet", type), propertyName );
				break;

			case "contact.address.city":
				field = new SimpleStringContactField( FldName("AddressCity", type), propertyName );
				break;

			case "contact.address.state":
				field = new SimpleStringContactField( FldName("AddressState", type), propertyName );
				break;

			case "contact.address.zip":
				field = new SimpleStringContactField( FldName("AddressZip", type), propertyName );
				break;

			case "contact.address.country":
				field = new SimpleStringContactField(FldName("AddressCountry", type), propertyName);
				break;
			}

			// Unknown keys yield null and add nothing to Fields.
			if (field != null)
				Fields.Add( field );

			return field;
		}
	}
}
