namespace Velnelin.Core
{
	/// <summary>
	/// Standard properties applicable to any IDocument instance.
	/// </summary>
	public sealed class DocumentProperties
	{
		// Prohibit the instantiation of this type.
		private DocumentProperties()
		{
		}//ctor

		/// <summary>
		/// Property keys shared by every document. Changing a string breaks lookups of values
		/// stored under the old key.
		/// </summary>
		public const string Name = "document.name";
		public const string DateCreated = "document.date.created";
		public const string MimeType = "document.mimetype";
	}//class DocumentProperties
}//namespace Velnelin.Core
