/*
 * Property named "datalink.date.created" that records when a document was linked into a folder as
 * one DateTime in the first slot of Values. Construction defaults to the current local time and
 * always goes through the DateCreated setter. The setter adds the value while the list is empty
 * and otherwise overwrites element 0, so the property holds a single date however often it is set.
 */
using System;
using System.Collections.Generic;

namespace Velnelin.Core
{
    /// <summary>
    /// A value that represents the date a document was added to a folder.
    /// </summary>
    /// <remarks>
    /// This property is used by various subsystems to track when a document was added to a particular folder.
    /// </remarks>
    public sealed class DataLinkDateCreatedProperty : Property, IDataLinkDateCreatedProperty
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DataLinkDateCreatedProperty"/> class.
        /// Sets the <see cref="DateCreated"/> to <see cref="DateTime.Now">the present time.</see>
        /// </summary>
        public DataLinkDateCreatedProperty() : this(DateTime.Now)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DataLinkDateCreatedProperty"/> class.
        /// </summary>
        /// <param name="dateCreated">The value to assign to <see cref="DateCreated"/>.</param>
        public DataLinkDateCreatedProperty(DateTime dateCreated) : base("datalink.date.created")
        {
            // Using the setter, not Values directly, ensures the empty list receives element 0
            // before any read.
            this.DateCreated = dateCreated;
        }

        #region IDataLinkDateCreatedProperty Members

        /// <summary>
        /// Gets or sets the date the document was added to a folder.
        /// </summary>
        public DateTime DateCreated
        {
            // Reads element 0 and casts it; a non-DateTime value stored there by other code throws
            // InvalidCastException.
            get { return (DateTime) Values[0]; }
            set
            {
                // Empty list on the first set: append. Afterwards the indexer replaces the value,
                // keeping the count unchanged.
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
