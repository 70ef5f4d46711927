using System;
using System.Text;

namespace Velnelin.Core.Contacts
{
	/// <summary>
	/// This is a complex conact field which contains information about a persons email address and the associated format which they
	/// prefer for receiving email.
	/// </summary>
	public sealed class ContactEmailAddress: ContactPartImpl, IEmailAddress
	{
		#region Constructors.
		/// <summary>
		/// Construct a contact email address of the specified type.
		/// </summary>
		/// <param name="type">The type to construct.</param>
		public ContactEmailAddress( Velnelin.Core.Contacts.ContactPartType type ): base( type, "contact.email-address", "Email" )
		{
		}
		#endregion

		#region Methods.
		/// <summary>
		/// Return a string representation of this object.
		/// </summary>
		/// <returns>A string representation of this object.</returns>
		public override string ToString()
		{
			string	s = null;
			StringBuilder b = new StringBuilder();

			// Whitespace-only values are treated as absent, so a blank display name adds nothing
			// and the address is printed without parentheses.
			if ( (s = DisplayName) != null )
				if ( (s = s.Trim()).Length > 0 )
					b.Append( s );

			if ( (s = EmailAddress) != null )
				if ( (s = s.Trim()).Length > 0 )
					b.AppendFormat( "{0}{1}{2}", (b.Length > 0 ? "  (" : ""), s, (b.Length > 0 ? ")" : "") );

			// The type label is prefixed only when something was appended, so a part with neither
			// name nor address prints as an empty string.
			if ( b.Length > 0 )
				b.Insert( 0, string.Format( "{0}: ", HumanReadableType ) );

			return b.ToString();
		}
		#endregion

		#region Properties.
		/// <summary>
		/// Access the email send format of this email address.<br />
		/// <i>Property url: contact.email-address.send-format</i>
		/// </summary>
		public Velnelin.Core.Contacts.EmailSendFormat SendFormat
		{
			get
			{
				// Access creates the field on first use through CreateProperty, so the cast relies
				// on that method building a SimpleIntContactField for this name.
				return (Velnelin.Core.Contacts.EmailSendFormat)((SimpleIntContactField)this.Access( "contact.email-address.send-format" )).Value;
			}
			set
			{
				((SimpleIntContactField)this.Access( "contact.email-address.send-format" )).Value = (int)value;
				// Setting the value marks the whole part dirty, even when the new value equals the
				// old one.
				this.Dirty = true;
			}
		}

		/// <summary>
		/// Access the email address of this email address complex contact field.<br />
		/// <i>Property url: contact.email-address.address</i>
		/// </summary>
		public string EmailAddress
		{
			get
			{
				return ((SimpleStringContactField)this.Access( "contact.email-address.address" )).Value;
			}
			set
			{
				((SimpleStringContactField)this.Access( "contact.email-address.address" )).Value = value;
				this.Dirty = true;
			}
		}
		#endregion

		/// <summary>
		/// Create a contact conversion method. This function is called by this objects Access() method when the specified property name
		/// cannot be matched.
		/// </summary>
		/// <param name="propertyName">The name of the contact field that could not be matched by this objects Access() method.</param>
		/// <returns>Immediately returns the value of base.CreateProperty(propertyName) if that does not return null, or a contact field if
		/// the name can be matched, or null if an inernalized return value could not be created.</returns>
		protected override Velnelin.Core.IProperty CreateProperty( string propertyName )
		{
			// Base properties take precedence; only names the base cannot supply fall through to
			// the e-mail fields below.
			IProperty x = base.CreateProperty( propertyName );
			if ( x != null ) return x;

			IContactField field = null;
			ContactPartType partType = this.Type;

			switch ( propertyName )
			{
				case "contact.email-address.send-format":
					// Stored field names are derived from the part type, so each contact part type
					// keeps its own stored columns.
					field = new SimpleIntContactField( ContactPartImpl.FldName( "EmailSendFormat", partType ), propertyName );
					break;
				case "contact.email-address.address":
					field = new SimpleStringContactField( ContactPartImpl.FldName( "EmailAddress", partType ), propertyName );
					break;
			}

			// Unknown names return null without adding anything to Fields.
			if ( field != null )
				this.Fields.Add( field );

			return field;
		}
	}
}
