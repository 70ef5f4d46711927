/*
 * Property carrying the name string of a folder.
 */
namespace Velnelin.Core
{
    public interface IFolderNameProperty : IProperty
    {
        string FolderName { get; set; }
    }
}
