/*
 * Property named "document.date.created" that keeps a single DateTime in the first slot of the
 * inherited Values list. Both constructors route through the DateCreated setter, and the
 * parameterless one passes the current local time. The setter appends the value when the list is
 * empty and overwrites element 0 after that, so repeated sets replace the date instead of growing
 * the list.
 */
using System;
using System.Collections.Generic;

namespace Velnelin.Core
{
    /// <summary>
    /// A value that represents the date a document was created.
    /// </summary>
    public sealed class DocumentDateCreatedProperty : Property, IDocumentDateCreatedProperty
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DocumentDateCreatedProperty"/> class.
        /// Sets the <see cref="DateCreated"/> to <see cref="DateTime.Now">the present time.</see>
        /// </summary>
        public DocumentDateCreatedProperty() : this(DateTime.Now)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DocumentDateCreatedProperty"/> class.
        /// </summary>
        /// <param name="dateCreated">The value to assign to <see cref="DateCreated"/>.</param>
        public DocumentDateCreatedProperty(DateTime dateCreated) : base("document.date.created")
        {
            // Goes through the setter so the empty list gets its first element; the getter depends
            // on that element being present.
            this.DateCreated = dateCreated;
        }

        #region IDocumentDateCreatedProperty Members

        /// <summary>
        /// Gets or sets the date the document was created.
        /// </summary>
        public DateTime DateCreated
        {
            // The cast assumes element 0 is a DateTime; any other object stored there through
            // Values makes this getter throw.
            get { return (DateTime) Values[0]; }
            set
            {
                // The first assignment appends; later ones use the IList<object> indexer to
                // replace element 0 in place.
                if (Values.Empty)
                {
                    Values.Add(value);
                }
                else
                {
                    ((IList<object>) Values)[0] = value;
                }
            }
        }

        #endregion
    }
}
