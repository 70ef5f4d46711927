using System;

namespace Velnelin.Core
{
    /// <summary>
    /// A date of a folder, held as one DateTime in the first slot of Values.
    /// </summary>
    public class FolderDateProperty : SimplePropertyImpl<DateTime>, IFolderDateProperty
    {
        public FolderDateProperty(string propertyName, DateTime date)
            : base(propertyName, date)
        {
        }

        public DateTime Date
        {
            get { return this.Value; }
            set { this.Value = value; }
        }
    }
}
