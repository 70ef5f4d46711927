/*
 * A rule action that moves a message into a folder named by a path of folder names under the root,
 * creating any missing folders along the way. OnExecute gets the folder data provider on first
 * use, finds or builds the path with the recursive EnsureFolder, and then asks the provider to
 * move the message from its first owner folder into the target. If any folder had to be created,
 * the shell refreshes the parent of the highest new folder once, after the whole path exists. The
 * path is stored as an array and round-trips through Serialize and Deserialize as one joined
 * string.
 */
using System;
using Velnelin.Core.Configuration;

namespace Velnelin.Core
{
  /// <summary>
  /// Message action that does not actually move the message to the destination folder but records a request
  /// to move it in the 
  /// <see cref="IMessageActionDelayListener.DelayedAction"/> method call.
  /// </summary>
  /// <remarks>
  /// The final disposition of the message is determined by the code calling
  /// the <see cref="RuleBasedMessageContentProcessor"/>. It is possible that
  /// the step will be processed during an asynchronous mail fetch, in which case
  /// the message's flow will be as follows.  Message move request will be logged,
  /// the message will then be fetched into TheBat's draft command, from where it
  /// will move into the user Inbox.  Then it will be redistributed, whereupon
  /// it will *really* fall into the folder specified during the move request step.
  /// Before the let down, the User will probably notice email flashing in the 
  /// user Inbox.
  /// </remarks>
  public class MessageActionDelayedMoveToFolder : MessageActionBase {
    /// <summary>
    /// This constructor leaves the path unset, so it must be supplied by the other constructor or
    /// by Deserialize before OnExecute runs, because EnsureFolder reads its first element.
    /// </summary>
    public MessageActionDelayedMoveToFolder()
      : base(new Guid("c312e774-74e6-4554-8488-843d19b143e1"),
      "MessageActionDelayedMoveToFolder", "move it to | the specified folder |") {
    }

    /// <summary>
    /// Constructor that initializes destination folder.
    /// </summary>
    /// <param name="targetFolderPathParts">
    /// The full path to destination folder.  The path needs to consist of
    /// folder names, separated by guillemets (&lt;&lt; / &gt;&gt;) rather than backslashes.
    /// </param>
    /// <example>
    /// Example:
    /// 
    /// <![CDATA[
    /// MessageActionDelayedMoveToFolder(
    ///   "My Folders«Personal«Miscellaneous".Split(new char[] {'«'})
    /// );
    /// ]]>
    /// </example>
    public MessageActionDelayedMoveToFolder(string[] targetFolderPathParts)
    : this() {
      Utility.EnsureNotNull(targetFolderPathParts, "targetFolderPathParts");

      // The caller's array is stored by reference, so later changes to it change the target path.
      folderPathParts_ = targetFolderPathParts;
    }

    protected override IRuleAction CreateConcretePrototype() {
      return new MessageActionDelayedMoveToFolder();
    }

    protected override void OnExecute(IContent content, IRuleDrivenContentProcessorContext context) {
      Utility.EnsureConvertible<IMessage>(content, "content");

      // The provider is fetched on the first execution and kept for later runs.
      if (folderProvider_ == null)
        folderProvider_ = FolderManager.Instance.Provider;

      // The folder must exist before the move, and EnsureFolder itself uses the provider, which is
      // why the provider is set first.
      IFolder folder = EnsureFolder();

      IMessage message = (IMessage)content;

      // The message's first owner folder is the source; a message with no owner folders is passed
      // with a null source.
      folderProvider_.Move(
        message.OwnerFolders.Count > 0 ? message.OwnerFolders[0] : null,
        folder,
        message);
    }

    public override void Deserialize(IProperty state) {
      // Empty entries are dropped, so "A~|~!B~|~!~|~!C" gives A, B and C.
      folderPathParts_ = ((string)(state.Values[0] as IProperty).Values[0]).Split(
        new string[] { Delimiter }, StringSplitOptions.RemoveEmptyEntries);
    }

    public override void Serialize(IProperty state) {
      // The parts are joined with the same delimiter that Deserialize splits on.
      state.Values.Add(
        new Property("folder-path-parts", String.Join(Delimiter, folderPathParts_))
      );
    }

    #region Utilty methods

    IFolder EnsureFolder() {
      IFolderManager manager = FolderManager.Instance;

      // The walk starts at the root folder, so the path parts are relative to it, such as "My
      // Folders", "Personal".
      IFolder folder = manager.GetFolder(FolderKind.Root);

      // This stays null until the first folder is created. Passing it by ref lets every level of
      // the recursion share one value.
      IFolder topLevelCreatedFolderParent = null;

      IFolder folderCreated
          = EnsureFolder(folder, folderPathParts_, 0, ref topLevelCreatedFolderParent);

      // The refresh happens only when something was created. One refresh of that parent is enough
      // for the whole newly created branch.
      if (topLevelCreatedFolderParent != null)
        ConfigurationManager.Instance.PluginContext.Shell.RefreshFolder(topLevelCreatedFolderParent);

      return folderCreated;
    }

    IFolder EnsureFolder(IFolder parent, string[] folderPathParts, 
      int folderPathStartIndex, ref IFolder topLevelCreatedFolderParent
    ) {
      IFolder current = parent;

      string folderName = folderPathParts[folderPathStartIndex];

      IFolder folder = null;
      
      // The recursive call sits inside this using block, so each ancestor's scoped enumeration
      // stays alive while the deeper levels are searched or created.
      using(FolderMutex.ScopedEnumeration sync = new FolderMutex.ScopedEnumeration(current.Mutex)) {
        // The first child folder whose Name equals the part, compared ordinally and
        // case-sensitively, is taken; items that are not folders are skipped.
        foreach (IDataItem item in Utility.Enumerate<IDataItem>(current.Items)) {
          IFolder f = (item as IFolder);
          if (f == null)
            continue;
          if (f.Name == folderName) {
            folder = f;
            break;
          }
        }  

        if (folder == null) {
          folder = new Folder(folderName, FolderKind.UserDefined);

          // The new UserDefined folder is placed under parent through the provider's two-argument
          // Move.
          folderProvider_.Move(folder, parent);
          // Only the first creation is recorded. For the path A, B, C where only A exists, B is
          // created under A and A is recorded; C is then created under B, and A stays recorded.
          if (topLevelCreatedFolderParent == null)
            topLevelCreatedFolderParent = current;
        }

        // The method recurses until the last part; that level returns the folder it found or
        // created, which every caller passes back up.
        if (folderPathStartIndex < folderPathParts.Length - 1)
          return EnsureFolder(folder, folderPathParts, 
            folderPathStartIndex + 1, ref topLevelCreatedFolderParent
          );
      }

      return folder;
    }

    /// <summary>
    /// Names are split on this string when read back, so a folder name containing it would return
    /// as two names.
    /// </summary>
    const string Delimiter = "~|~!";

    string[] folderPathParts_;
    IFolderDataProvider folderProvider_;

    #endregion
  }
}
