/*
 * Holds one body part as a content type plus its text. The type is fixed at construction, while
 * the data can be replaced but never set to null. The factory methods build plain-text and HTML
 * parts, and the one-argument constructor starts with empty data.
 */
namespace Velnelin.Core
{
	public class MessageContent : IMessageContent
	{
		public MessageContent(string contentType) : this(contentType, string.Empty)
		{
		}


		public MessageContent(string contentType, string data)
		{
			Utility.EnsureNotNull(contentType, "contentType");
			
			contentType_ = contentType;
			Data = data;
		}


		// IMessageContent implementation
		public string ContentType { get { return contentType_;  } }
		public string Data
		{
			get { return data_; }
			set
			{
				Utility.EnsureNotNull(value, "data");
				data_ = value;
			}
		}


		// Public statics
		public static MessageContent CreatePlainText(string data)
		{
			return new MessageContent("text/plain", data);
		}

		public static MessageContent CreateHtml(string data)
		{
			return new MessageContent("text/html", data);
		}


		// Data
		private string contentType_;
		private string data_;
	}
}
