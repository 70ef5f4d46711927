using System;

namespace Velnelin.Core
{
    /// <summary>
    /// The date a folder was created ("folder.date.created").
    /// </summary>
    public sealed class FolderDateCreatedProperty : FolderDateProperty
    {
        public FolderDateCreatedProperty(DateTime dateCreated)
            : base("folder.date.created", dateCreated)
        {
        }
    }
}
