/*
 * Property exposing a folder's data item collection, read-only reference.
 */
namespace Velnelin.Core
{
    public interface IFolderItemsProperty : IProperty
    {
        IDataItemCollection Items { get; }
    }
}
