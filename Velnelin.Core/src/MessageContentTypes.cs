namespace Velnelin.Core
{
	/// <summary>
	/// Represents well known content types that can be used with <see cref="IMessageContent.ContentType"/>.
	/// These values are considered plain and HTML, which are the most common content types. These are not
	/// <see cref="ContentType"/>'s, which are instances described by <see cref="IContentType"/>. To
	/// add any other content types, simply set the value as a string using <see cref="IMessageContent.ContentType"/>,
	/// taking into consideration that your content type string will be set as a primitive.
	/// </summary>
	public sealed class MessageContentTypes
	{
		/// <summary>
		/// Content type: text/plain
		/// </summary>
		public const string PlainText = "text/plain";
		/// <summary>
		/// Content type: text/html
		/// </summary>
		public const string Html = "text/html";

		/// <summary>
		/// Private so the class only carries constants.
		/// </summary>
		private MessageContentTypes()
		{
		}
	}
}
