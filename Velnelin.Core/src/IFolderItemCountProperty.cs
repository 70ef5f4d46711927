/*
 * Property carrying an integer item count for a folder.
 */
namespace Velnelin.Core
{
    public interface IFolderItemCountProperty : IProperty
    {
        int Count { get; set; }
    }
}
