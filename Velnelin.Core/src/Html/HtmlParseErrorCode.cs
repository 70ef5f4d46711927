namespace Velnelin.Core.Html
{
	/// <summary>Html parse error code</summary>
	public enum HtmlParseErrorCode
	{
		/// <summary>
		/// Tag node closing error; listed first, so it is the default value zero.
		/// </summary>
		TagNotClosed,

		/// <summary>Tag node opening error</summary>
		TagNotOpened,

		/// <summary>html charset mismatch</summary>
		CharsetMismatch,

		/// <summary>does not require close tag node</summary>
		EndTagNotRequired,

		/// <summary>closing tag node appears invalidate</summary>
		EndTagInvalidHere
	}
}
