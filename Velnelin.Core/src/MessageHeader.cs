using System;
using System.Security.Permissions;

namespace Velnelin.Core
{
	/// <summary>
	/// Represents a message header, which is described by <see cref="IMessageHeader"/>.
	/// This class is the base claas of message headers, which is a kind of property.
	/// </summary>
	public class MessageHeader : Property, IMessageHeader
	{
		private string name_;

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="name">Header name</param>
		/// <param name="propertyName">Header property name</param>
		public MessageHeader( string name, string propertyName )
			: base( propertyName )
		{
			// The header name can differ from the property name; the Received date uses property
			// "Received" with header "X-DateSent".
			this.name_ = Utility.NotNull( name, "name" );
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="name">Header name</param>
		/// <param name="propertyName">Header property name</param>
		/// <param name="value">Header property value</param>
		public MessageHeader( string name, string propertyName, object value )
			: base( propertyName )
		{
			this.name_ = Utility.NotNull( name, "name" );

			this.HeaderValueHelper = value;
		}

		/// <summary>
		/// Gets a name for this specific header.
		/// </summary>
		public string HeaderName
		{
			get { return this.name_; }
		}

		/// <summary>
		/// Gets or sets the value associated with the message header. Header values
		/// are stored in a typed collection of <see cref="Property.Values"/>.
		/// </summary>
		public string HeaderValue
		{
			get { return (string)this.HeaderValueHelper; }
			set { this.HeaderValueHelper = value; }
		}

		/// <summary>
		/// Gets or sets a header value, converting between the stored value and its string representation.
		/// </summary>
		private object HeaderValueHelper
		{
			get
			{
				// An empty value list and a stored null both read as null.
				if( this.Values.Count == 0 )
					return null;

				object rawValue = this.Values[0];
				if( rawValue == null )
					return null;

				return this.HeaderValueToString( rawValue );
			}
			set
			{
				// A null value is stored as null without conversion; otherwise the derived class
				// turns it into its stored type first.
				object parsed = ( value != null ? this.ObjectToHeaderValue( value ) : null );
				// Only slot 0 is used; the first assignment adds it and later ones overwrite it in
				// place.
				if( this.Values.Empty )
					this.Values.Add( parsed );
				else
					( (System.Collections.Generic.IList<object>)this.Values )[0] = parsed;
			}
		}

		/// <summary>
		/// Allows derived classes to parse a generic object, and return the desired type for the header. For example, if
		/// a derived class represents a date, and it its constructor has an aqpropriate DateTime, or string indicating the
		/// date, it may use the default constructor, passing itself to this method, which will parse the appropriate value
		/// and return it in the form of a type suitable for the current header,  which will then be assigned to the <see cref="Property.Values"/>
		/// collection.
		/// </summary>
		/// <param name="headerValue">Header value</param>
		/// <returns>Returns an object suitable for placing in the property collection to represent this header. The value returned
		/// must not be null.</returns>
		protected virtual object ObjectToHeaderValue( object headerValue )
		{
			return headerValue;
		}

		/// <summary>
		/// Allows derived classes to parse a value inside the property collection to a string representation. This method is
		/// called internally from <see cref="HeaderValue"/> to retrieve a header value. If derived classes change the types of values stored inside the
		/// property collection, it should provide an implementation of this method so that users may retrieve the properties, without
		/// knowing the internal representation inside the property collection.
		/// </summary>
		/// <param name="headerValue">Header value</param>
		/// <returns>Returned a string representation of the given value.</returns>
		protected virtual string HeaderValueToString( object headerValue )
		{
			return headerValue.ToString();
		}

		/// <summary>
		/// Processes a given key value pair and parses it into the appropriate message header. For example, if key were 'subject', a
		/// <see cref="IMessage.Subject"/> would be cracked open.
		/// </summary>
		/// <param name="key">Key name</param>
		/// <param name="value">Key value</param>
		/// <param name="message">Message</param>
        public static void ProcessHeader( string key, string value, IMessage message )
		{
			// An empty key is ignored, while a null key or value throws.
			if( key.Length == 0 )
				return;

			// Keys are compared upper-cased and invariant, so "subject" and "SUBJECT" match alike.
			key = key.ToUpperInvariant();

			if( key == "Delivered-To".ToUpperInvariant() ||
				key == "To".ToUpperInvariant() )
			{
				( message.Properties[MessageProperties.To] as IMessageHeader ).HeaderValue = Rfc2047Decoder.Parse( value );
				return;
			}
			// Both Received and Date write DateSent, so whichever header comes last wins. Only the
			// part after the final ';' is parsed, e.g. "by host; Tue, 1 Jan 2013 10:00:00 +0000"
			// uses the date text.
			if( key == "Received".ToUpperInvariant() ||
				key == "Date".ToUpperInvariant() /*rfc822*/ )
			{
				string[] dates = value.Split( new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries );
				if( dates.Length > 0 )
				{
					try
					{
						message.DateSent = Rfc822DateTime.FromString( dates[dates.Length - 1] );
					}
					catch( System.Exception )
					{
						// Any parse failure falls back to the current time instead of failing the
						// whole header pass.
						message.DateSent = DateTime.Now;
					}
				}
				else
				{
					message.DateSent = DateTime.Now;
				}
				return;
			}
			if( key == "Sender".ToUpperInvariant() )
			{
				( message.Properties[MessageProperties.Sender] as IMessageHeader ).HeaderValue = Rfc2047Decoder.Parse( value );
				return;
			}
			if( key == "From".ToUpperInvariant() )
			{
				( message.Properties[MessageProperties.From] as IMessageHeader ).HeaderValue = Rfc2047Decoder.Parse( value );
				return;
			}
			if( key == "CC".ToUpperInvariant() )
			{
				( message.Properties[MessageProperties.Cc] as IMessageHeader ).HeaderValue = Rfc2047Decoder.Parse( value );
				return;
			}
			if( key == "Subject".ToUpperInvariant() )
			{
				message.Subject = Rfc2047Decoder.Parse( value );
				return;
			}
			if( key == "X-UIDL".ToUpperInvariant() )
			{
				message.UIDL = value;
				return;
			}
            // No return follows, so these last checks fall through; an unmatched key is silently
            // dropped.
            if (key == "Message-ID".ToUpperInvariant())
            {
                message.MessageId = value;
            }
            if (key == "In-Reply-To".ToUpperInvariant())
            {
                message.InResponseTo = value;
            }
		}
	}
}
