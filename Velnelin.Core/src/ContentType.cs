/*
 * Wraps a content type string as a named item. The string is checked for null once in the
 * constructor and then exposed read-only through Type; it never changes afterwards. The shorter
 * constructors chain to the three-argument one, passing null for name and description. ToString
 * joins Type with the inherited Name for debugging output.
 */
using System;

namespace Velnelin.Core
{
    /// <summary>
    /// Provides information about a particular type of content.
    /// </summary>
    public sealed class ContentType : NamedItemBase, IContentType
    {
        /// <summary>
        /// Set only in the constructor and never null, so Type can be read without a null check.
        /// </summary>
        private string contentType_;

        /// <summary>
        /// Initializes a <see cref="ContentType"/> object.
        /// </summary>
        /// <param name="contentType">The type of content the object represents.</param>
        /// <exception cref="System.ArgumentNullException"><paramref name="contentType"/> is
        /// null.</exception>
        public ContentType(string contentType)
            : this(contentType, null, null)
        {
        }

        /// <summary>
        /// Initializes a <see cref="ContentType"/> object.
        /// </summary>
        /// <param name="contentType">The type of content the object represents.</param>
        /// <param name="name">The name of the content type.</param>
        /// <exception cref="System.ArgumentNullException"><paramref name="contentType"/> is
        /// null.</exception>
        public ContentType(string contentType, string name)
            : this(contentType, name, null)
        {
        }

        /// <summary>
        /// Initializes a <see cref="ContentType"/> object.
        /// </summary>
        /// <param name="contentType">The type of content the object represents.</param>
        /// <param name="name">The name of the content type.</param>
        /// <param name="description">The description of the content type.</param>
        /// <exception cref="System.ArgumentNullException"><paramref name="contentType"/> is
        /// null.</exception>
        public ContentType(string contentType, string name, string description)
            : base(name, description)
        {
            // Rejects null before the field is assigned, so no instance exists with a null type.
            Utility.EnsureNotNull(contentType, "contentType");

            this.contentType_ = contentType;
        }

        #region IContentType Members

        /// <summary>
        /// Gets the type of content the object represents.
        /// </summary>
        public string Type
        {
            get
            {
                return this.contentType_;
            }
        }

        #endregion

        /// <summary>
        /// Generates a string representation of the object.
        /// </summary>
        /// <remarks>
        /// The string that is generated for this object is not useful for
        /// searching or sorting.  It primarily a debugging aid.
        /// </remarks>
        /// <returns>The string generated for the type.</returns>
        public override string ToString()
        {
	        // Example: Type "text/html" and Name "Web page" give "text/html - Web page"; a null
	        // Name gives "text/html - ", because String.Format writes null arguments as empty
	        // text.
	        return String.Format("{0} - {1}", Type, Name);
        }
    }
}
