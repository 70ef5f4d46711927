namespace Velnelin.Core {
  /// <summary>
  /// Represents the count of read items in a folder.
  /// </summary>
  public sealed class FolderItemsReadProperty : FolderItemCountProperty {
    /// <summary>
    /// Initializes a new instance of the FolderItemsReadProperty class.
    /// </summary>
    public FolderItemsReadProperty() : base("folder.items.read") { }

    /// <summary>
    /// Initializes a new instance of the FolderItemsReadProperty class.
    /// </summary>
    /// <param name="count">The count.</param>
    public FolderItemsReadProperty(int count)
      : base("folder.items.read", count) {
    }
  }
}
