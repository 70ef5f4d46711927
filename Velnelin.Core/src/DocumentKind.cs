namespace Velnelin.Core {
	/// <summary>
	/// Defines well-known kinds of documents.
	/// </summary>
	public enum DocumentKind {
		/// <summary>
		/// A document.
		/// </summary>
		Document,
		
		/// <summary>
		/// A URL.
		/// </summary>
		Url,
		
		/// <summary>
		/// A cached URL.
		/// </summary>
		CachedUrl
	}
}
