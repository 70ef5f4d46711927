/*
 * Folder kind held as a typed property under "folder.kind", set to UserDefined when built without
 * a kind.
 */
namespace Velnelin.Core
{
    /// <summary>
    /// Folder kind property ("folder.kind"); starts as <see cref="FolderKind.UserDefined"/>.
    /// </summary>
    public sealed class FolderKindProperty : SimplePropertyImpl<FolderKind>, IFolderKindProperty
    {
        public FolderKindProperty()
            : this(FolderKind.UserDefined)
        {
        }

        public FolderKindProperty(FolderKind kind)
            : base("folder.kind", kind)
        {
        }

        /// <summary>
        /// Reads and writes the underlying Value, so Kind and Value always agree.
        /// </summary>
        public FolderKind Kind
        {
            get { return this.Value; }
            set { this.Value = value; }
        }
    }
}
