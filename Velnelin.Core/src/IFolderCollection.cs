using System;
using System.Collections.Generic;

namespace Velnelin.Core
{
    public interface IFolderCollection : ITypedCollection<IFolder>, IDataItemCollection
    {
        // Redeclared so that calls through this interface are not ambiguous between the
        // IFolder and IDataItem views.
        new int Count { get; }
        new bool Empty { get; }
        new IFolder this[int index] { get; set; }
        new void Clear();
        new IEnumerator<IFolder> GetEnumerator();

        /// <summary>
        /// Searches the folders for a given <see cref="FolderKind"/> and 
        /// </summary>
        /// <param name="kind">The folder kind we want to search for</param>
        /// <returns>The folder matching the given criteria or null if none was found.</returns>
        IFolder FindFolder(FolderKind kind);

        /// <summary>
        /// Searches for a given guid into all the folders contained in this collection.
        /// </summary>
        /// <param name="folderId"></param>
        /// <returns></returns>
        IFolder FindFolder(Guid folderId);

        /// <summary>
        /// Returns the parent folder for a given child folder from the collecion.
        /// </summary>
        /// <param name="child">The child to look the parent for.</param>
        /// <returns>The parent.</returns>
        IFolder GetParentFolder(IFolder child);

        /// <summary>
        /// Returns every folder, nested ones included, as one list with no hierarchy.
        /// </summary>
        IFolderCollection Flatten();
    }
}
