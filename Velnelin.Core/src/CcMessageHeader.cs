namespace Velnelin.Core
{
	/// <summary>
	/// Specifies Cc: header value.
	/// </summary>
	/// <remarks>
	/// Immutable type.
	/// </remarks>
	public sealed class CcMessageHeader : MessageRecipientsMessageHeader
	{
		/// <summary>
		/// Header name and display name are both "Cc"; this overload passes no value.
		/// </summary>
		public CcMessageHeader()
			: base("Cc", "Cc")
		{
		}//ctor

		public CcMessageHeader(string value)
			: base("Cc", "Cc", value)
		{
		}//ctor
	}//class CcMessageHeader
}//namespace Velnelin.Core
