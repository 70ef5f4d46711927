using System;
using System.IO;

namespace Velnelin.Core
{
    #region DataLink Class
    /// <summary>
    /// A data link (having a name, uri and creation date plus custom properties)
    /// </summary>
    public sealed class DataLink : PropertyContainer, IDataLink
    {
        #region Constructors
        /// <summary>
        /// New instance of class DataLink
        /// </summary>
        public DataLink()
            : base(DataItemKind.Link)
        {
        }

        /// <summary>
        /// New instance of class DataLink
        /// </summary>
        /// <param name="name">The name</param>
        public DataLink(string name) : base(DataItemKind.Link)
        {
            this.Name = name;
        }

        /// <summary>
        /// New instance of class DataLink
        /// </summary>
        /// <param name="name">The name</param>
        /// <param name="uri">The uri</param>
        public DataLink(string name, Uri uri)
          : base(DataItemKind.Link)
        {
            this.Name = name;
            this.Uri = uri;
        }

        /// <summary>
        /// New instance of class DataLink
        /// </summary>
        /// <param name="name">The name</param>
        /// <param name="uri">The uri</param>
        public DataLink(string name, string uri)
            : this(name, MakeUri(uri))
        {
        }

        /// <summary>
        /// New instance of class DataLink
        /// </summary>
        /// <param name="name">The name</param>
        /// <param name="uri">The uri</param>
        /// <param name="dateCreated">The creation date</param>
        public DataLink(string name, Uri uri, DateTime dateCreated)
          : base(DataItemKind.Link)
        {
            this.Name = name;
            this.Uri = uri;
            this.DateCreated = dateCreated;
        }

        /// <summary>
        /// New instance of class DataLink
        /// </summary>
        /// <param name="name">The name</param>
        /// <param name="uri">The uri</param>
        /// <param name="dateCreated">The creation date</param>
        public DataLink(string name, string uri, DateTime dateCreated)
            : this(name, MakeUri(uri), dateCreated)
        {
        }

        #endregion

        #region IDataLink implementation
        /// <summary>
        /// The link name
        /// </summary>
        public string Name
        {
            // Each accessor goes through Access by key; CreateProperty makes the typed property
            // when it is first needed.
            get { return ((IDataLinkNameProperty)this.Access("datalink.name")).LinkName; }
            set { ((IDataLinkNameProperty)this.Access("datalink.name")).LinkName = value; }
        }

        /// <summary>
        /// Creation date
        /// </summary>
        public DateTime DateCreated
        {
            get { return ((IDataLinkDateCreatedProperty)this.Access("datalink.date.created")).DateCreated; }
            set { ((IDataLinkDateCreatedProperty)this.Access("datalink.date.created")).DateCreated = value; }
        }

        /// <summary>
        /// Uri
        /// </summary>
        public Uri Uri
        {
            get { return ((IDataLinkUriProperty)this.Access("datalink.uri")).Uri; }
            set { ((IDataLinkUriProperty)this.Access("datalink.uri")).Uri = value; }
        }
        #endregion

        #region PropertyContainer overrides
        /// <summary>
        /// Unknown property names return null.
        /// </summary>
        protected override IProperty CreateProperty(string propertyName)
        {
            switch (propertyName)
            {
                case "datalink.name": return new DataLinkNameProperty();
                case "datalink.date.created": return new DataLinkDateCreatedProperty();
                case "datalink.uri": return new DataLinkUriProperty();
            }
            return null;
        }
        #endregion

        #region Helpers
        /// <summary>
        /// Takes a string and returns a Uri instance
        /// </summary>
        /// <param name="uri">The uri encoded as a string</param>
        /// <returns>Instance of Uri</returns>
        static private Uri MakeUri(string uri)
        {
            Utility.EnsureNotNull(uri, "uri");
            char[] invalid_filename_chars = Path.GetInvalidFileNameChars();
            char[] invalid_path_chars = Path.GetInvalidPathChars();
            if (uri.IndexOfAny(invalid_filename_chars) == -1 &&
                uri.IndexOfAny(invalid_path_chars) == -1)
            {
                // for valid file paths build a file uri
                string file_uri = String.Format("{0}{1}{2}", Uri.UriSchemeFile, Uri.SchemeDelimiter, uri);
                return new Uri(file_uri);
            }

            // Reached when the string holds an invalid file name char or an invalid
            // path char; Uri throws on malformed input.
            return new Uri(uri);
        }
        #endregion
    }
    #endregion
}
