using System;

namespace Velnelin.Core
{
	/// <summary>
	/// Datalink target address property ("datalink.uri"); null until set.
	/// </summary>
	public sealed class DataLinkUriProperty : SimplePropertyImpl<Uri>, IDataLinkUriProperty
	{
		public DataLinkUriProperty()
			: this(null)
		{
		}

		public DataLinkUriProperty(Uri uri)
			: base("datalink.uri", uri)
		{
		}

		/// <see cref="IDataLinkUriProperty"/>
		public Uri Uri
		{
			get { return Value; }
			set { Value = value; }
		}
	}
}
