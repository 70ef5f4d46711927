namespace Velnelin.Core.Html
{
	/// <summary>
	/// Description of html tag
	/// </summary>
	public enum HtmlElementFlag
	{
		/// <summary>
		/// Values are powers of two so flags can be combined, though the enum has no Flags
		/// attribute.
		/// </summary>
		CData = 1,
		Empty = 2,
		Closed = 4,
		CanOverlap = 8
	}
}
