namespace Velnelin.Core
{
	/// <summary>
	/// Concrete implementation of IMessageAttachment
	/// </summary>
	public sealed class MessageAttachment : DataItem, IMessageAttachment {
		public MessageAttachment() : base( DataItemKind.Internal ) {
		}

		/// <summary>
		/// Creates a message binary attachment.
		/// </summary>
		/// <param name="mimeType">Mime type</param>
		/// <param name="fileName">File name</param>
		/// <param name="data">Data</param>
		public MessageAttachment( string mimeType, string fileName, byte[] data ) : this( mimeType, fileName, data.Length, data, ContentDisposition.Undefined, null ) {
		}

		/// <summary>
		/// Creates a message binary attachment.
		/// </summary>
		/// <param name="mimeType">Mime type</param>
		/// <param name="fileName">File name</param>
		/// <param name="size">Size of the data</param>
		public MessageAttachment( string mimeType, string fileName, int size) : this( mimeType, fileName, size, null, ContentDisposition.Undefined, null ) {
		}

		/// <summary>
		/// Creates a message binary attachment.
		/// </summary>
		/// <param name="mimeType">Mime type</param>
		/// <param name="fileName">File name</param>
		/// <param name="size">Size of the data</param>
        /// <param name="data">Data</param>
		/// <param name="contentDisposition">Content Disposition</param>
		/// <param name="contentId">Content ID header</param>
		public MessageAttachment( string mimeType, string fileName, int size, byte[] data, ContentDisposition contentDisposition, string contentId ) : base( DataItemKind.Internal ) {
			this.MimeType 	= mimeType;
			this.FileName 	= fileName;		
            // size_ is set before Data, because a non-null Data replaces it with the real array
            // length.
            this.size_      = size;
			this.Data 		= data;
			this.ContentDisposition = contentDisposition;
			this.ContentId = contentId;
		}

		/// <summary>
		/// Mime type for the binary content.
		/// </summary>
		public string MimeType {
			get { return mimeType_; }
			// Null is rejected; the constructors pass their arguments through this check.
			set { mimeType_ = Utility.NotNull<string>( value, "value" ); }
		}

		/// <summary>
		/// File name for the binary content.
		/// </summary>
		public string FileName {
			get { return fileName_; }
			set { fileName_ = Utility.NotNull<string>( value, "value" ); }
		}

		/// <summary>
		/// CLR byte[] representing raw binary data.
		/// </summary>
		public byte[] Data {
			get { return data_; }
			set {
				// Setting null keeps the previous size, so Size can still report the expected
				// length of unloaded content.
				data_ = value;
                if( null != data_ ) {
                    size_ = data_.Length;
				}
			}
		}

        /// <summary>
        /// Size of the attachment
        /// </summary>
        public int Size {
            get { return size_; }
        }

		/// <summary>
		/// Content disposition
		/// </summary>
		public ContentDisposition ContentDisposition {
			get { return disposition_; }
			set { disposition_ = value; }
		}

		/// <summary>
		/// Content ID header
		/// </summary>
		public string ContentId {
			get { return contentId_; }
			set { contentId_ = value; }
		}

        /// <summary>
        /// Is the data fully loaded or just metadata.
        /// </summary>
        public bool IsLoaded {
            get { return !( null == data_ ); }
        }

		private string mimeType_;
		private string fileName_;
		private byte[] data_;
		private int size_;
		private ContentDisposition disposition_ = ContentDisposition.Undefined;
		private string contentId_;
	}
}
