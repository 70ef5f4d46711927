namespace Velnelin.Core.Html
{
	/// <summary>
	/// Html node type
	/// </summary>
	public enum HtmlNodeType
	{
		/// <summary>
		/// Document is zero, so an unset node type reads as Document.
		/// </summary>
		Document,
		Element,
		Comment,
		Text
	}
}
