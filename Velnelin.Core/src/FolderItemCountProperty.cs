/*
 * Keeps one integer count as the first entry of the inherited Values collection; the setter adds
 * that entry when the collection is empty and replaces it otherwise.
 */
using System.Collections.Generic;

namespace Velnelin.Core
{
    public abstract class FolderItemCountProperty : Property, IFolderItemCountProperty
    {
        protected FolderItemCountProperty(string propertyName)
            : this(propertyName, 0)
        {
        }

        protected FolderItemCountProperty(string propertyName, int count)
            : base(propertyName)
        {
            Count = count;
        }

        /// <summary>
        /// Gets or sets the count of items held in the specified site "folder", or site Item Class type, currently.
        /// </summary>
        public int Count
        {
            // Both constructors assign Count, so the setter has already placed the entry this cast
            // reads.
            get { return (int)Values[0]; }
            set
            {
                if (Values.Empty)
                {
                    Values.Add(value);
                }
                else
                {
                    ((IList<object>)Values)[0] = value;
                }
            }
        }
    }
}
