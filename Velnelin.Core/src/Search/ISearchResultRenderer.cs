namespace Velnelin.Core.Search
{
	/// <summary>
	/// Render results using specific control
	/// </summary>
	public interface ISearchResultRenderer : IPlugin
	{
		/// <summary>List of supported types</summary>
		System.Type[] SupportedTypes { get; }

		/// <summary>
		/// Renders results
		/// </summary>
		/// <param name="result">Results</param>
		System.Windows.Forms.Control Render(ISearchResult result);
	}
}
