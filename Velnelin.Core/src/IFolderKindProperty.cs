/*
 * Property carrying the FolderKind value of a folder.
 */
namespace Velnelin.Core
{
    public interface IFolderKindProperty : IProperty
    {
        FolderKind Kind { get; set; }
    }
}
