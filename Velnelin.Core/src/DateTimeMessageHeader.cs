using System;
using System.Globalization;

namespace Velnelin.Core
{
	/// <summary>
	/// Represents a <see cref="DateTime"/> message header. DateTime message headers occur
	/// frequently in applications, and historically were different from normal headers, which were strings.
	/// This derived class facilitates convenience of getting such message headers as <see cref="DateTime"/>
	/// instances.
	/// </summary>
	/// <remarks>The header value string uses the RFC1123 ("r") format.
	/// </remarks>
	public abstract class DateTimeMessageHeader : MessageHeader, IDateTimeMessageHeader
	{
		/// <summary>
		/// Constructor, sets header value to current date and time.
		/// </summary>
		/// <param name="headerName">Header name</param>
		/// <param name="propertyName">Property name</param>
		protected DateTimeMessageHeader( string headerName, string propertyName )
			: this( headerName, propertyName, DateTime.Now )
		{
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="headerName">Header name</param>
		/// <param name="propertyName">Property name</param>
		/// <param name="value">Date representing this date time header</param>
		protected DateTimeMessageHeader( string headerName, string propertyName, DateTime value )
			: base( headerName, propertyName )
		{
			// The base constructor leaves Values empty, so this first assignment adds slot 0 that
			// the Date getter reads.
			this.Date = value;
		}

		/// <summary>
		/// Gets or sets the date represented by this date time header.
		/// </summary>
		public DateTime Date
		{
			// Throws if Values is empty or slot 0 does not hold a DateTime.
			get { return (DateTime)this.Values[0]; }
            set
			{
				if( this.Values.Count == 0 )
					this.Values.Add( value );
				else
					( (System.Collections.Generic.IList<object>)this.Values )[0] = value;
			}
		}

		/// <summary>
		/// Converts the given object to <see cref="DateTime"/> and returns the converted value.
		/// </summary>
		/// <param name="headerValue">Header value</param>
		/// <returns>Header value</returns>
		protected override object ObjectToHeaderValue( object headerValue )
		{
			// Only the RFC1123 "r" form parses, e.g. "Tue, 01 Jan 2013 10:00:00 GMT"; any other
			// text throws FormatException.
			return DateTime.ParseExact( headerValue.ToString(), "r", CultureInfo.InvariantCulture );
		}

		/// <summary>
		/// Converts the given object to a string and returns the converted value.
		/// </summary>
		/// <param name="headerValue">Header value</param>
		/// <returns>String header value</returns>
		protected override string HeaderValueToString( object headerValue )
		{
			// Formats the stored DateTime in the same "r" pattern, which labels the time GMT, so a
			// local value is converted to UTC first; a string read back keeps its GMT clock time.
			DateTime date = (DateTime)headerValue;
			return ( date.Kind == DateTimeKind.Local ? date.ToUniversalTime() : date ).ToString( "r", CultureInfo.InvariantCulture );
		}
	}
}
