using System;

namespace Velnelin.Core.Search
{
	/// <summary>
	/// Render results item using specific control
	/// </summary>
	public interface ISearchResultItemRenderer : IPlugin
	{
		/// <summary>List of supported types</summary>
		Type[] SupportedTypes { get; }

		/// <summary>
		/// Renders results
		/// </summary>
		/// <param name="item">Item to render</param>
		System.Windows.Forms.Control Render(IDataItem item);
	}
}
