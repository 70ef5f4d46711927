namespace Velnelin.Core {
	/// <summary>
	/// Defines types of content disposition.
	/// </summary>
	public enum ContentDisposition {
		/// <summary>
		/// The disposition is undefined.
		/// </summary>
		Undefined	= -1,

		/// <summary>
		/// No disposition.
		/// </summary>
		None		= 0,

		/// <summary>
		/// Inline disposition.
		/// </summary>
		Inline		= 1,

		/// <summary>
		/// Attachment disposition.
		/// </summary>
		Attachment	= 2
	}
}
