namespace Velnelin.Core
{
    /// <summary>
    /// Folder name property ("folder.name"); starts as an empty string.
    /// </summary>
    public sealed class FolderNameProperty : SimpleStringProperty, IFolderNameProperty
    {
        public FolderNameProperty()
            : this(string.Empty)
        {
        }

        public FolderNameProperty(string name)
            : base("folder.name", name)
        {
        }

        public string FolderName
        {
            get { return this.Value; }
            set { this.Value = value; }
        }
    }
}
