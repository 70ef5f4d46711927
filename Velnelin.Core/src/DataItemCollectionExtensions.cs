using System.Collections.Generic;

namespace Velnelin.Core
{
    /// <summary>
    /// Enumerate() for data item collections, whose two item types defeat type inference of a
    /// generic IEnumerable&lt;T&gt; extension.
    /// </summary>
    public static class DataItemCollectionExtensions
    {
        public static IEnumerable<IFolder> Enumerate(this IFolderCollection source)
        {
            return source;
        }
    }
}
