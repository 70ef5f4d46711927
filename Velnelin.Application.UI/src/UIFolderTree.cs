/*
 * Shows the folders of FolderManager as tree nodes whose text is the folder name plus its unread
 * count. nodes_ maps each shown folder to its node so that refreshes, FolderChanged updates and
 * selection restores can find it. Rebuilds, whole or per folder, run with suspendEvents_ raised
 * and the tree in BeginUpdate, so restoring the selection does not raise SelectionChanged; callers
 * can raise the same counter. Messages dragged in a DraggedObject are moved through the folder
 * provider and the source and target nodes are then refreshed. A single message dropped on a
 * SearchFolders folder is handed to a MessageDroppedToSearchFilters subscriber instead.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Velnelin.Core;
using Velnelin.Core.Search;
using Velnelin.Application.ObjectModel;

namespace Velnelin.Application.UI.Controls
{
    /// <summary>
    /// Raised when a message is dropped on the Search Filters folder.
    /// </summary>
    public delegate void MessageDroppedToSearchFiltersEventHandler(object sender, IFolder folder, IMessage message);

    /// <summary>
    /// The folder pane: a tree of the folders of FolderManager, with the unread count beside each
    /// name. Messages dragged from the mail view and dropped on a folder are moved there.
    /// </summary>
    public class UIFolderTree : UserControl
    {
        public delegate void SelectionChangedDelegate(IFolder folder);

        /// <summary>
        /// Raised from AfterSelect only while suspendEvents_ is zero; the argument is null for a
        /// node with no folder tag.
        /// </summary>
        public event SelectionChangedDelegate SelectionChanged;
        public event MessageDroppedToSearchFiltersEventHandler MessageDroppedToSearchFilters;

        private readonly TreeView tree_ = new TreeView();
        /// <summary>
        /// One entry per folder shown. CreateNode fills it, RemoveNodes prunes it and
        /// RefreshFolders clears it.
        /// </summary>
        private readonly Dictionary<IFolder, TreeNode> nodes_ = new Dictionary<IFolder, TreeNode>();
        /// <summary>
        /// A counter rather than a flag, so nested suspensions from rebuilds and callers add up;
        /// events resume only when each suspend has been matched.
        /// </summary>
        private int suspendEvents_;
        private bool selectionMode_;

        public UIFolderTree()
        {
            tree_.Dock = DockStyle.Fill;
            tree_.HideSelection = false;
            tree_.LabelEdit = false;
            tree_.AllowDrop = true;
            tree_.AfterSelect += OnAfterSelect;
            tree_.AfterLabelEdit += OnAfterLabelEdit;
            tree_.AfterExpand += OnAfterExpandOrCollapse;
            tree_.AfterCollapse += OnAfterExpandOrCollapse;
            tree_.DragOver += OnTreeDragOver;
            tree_.DragDrop += OnTreeDragDrop;
            tree_.KeyUp += delegate(object sender, KeyEventArgs e) { OnKeyUp(e); };
            tree_.MouseDown += OnTreeMouseDown;
            Controls.Add(tree_);
        }

        /// <summary>
        /// True when the tree only serves to pick a folder.
        /// </summary>
        public bool SelectionMode
        {
            get { return selectionMode_; }
            set { selectionMode_ = value; }
        }

        public IFolder SelectedFolder
        {
            get { return tree_.SelectedNode != null ? tree_.SelectedNode.Tag as IFolder : null; }
            set
            {
                // A null folder, or one with no node, leaves node null and so clears the
                // selection.
                TreeNode node = null;
                if (value != null)
                {
                    nodes_.TryGetValue(value, out node);
                }
                tree_.SelectedNode = node;
            }
        }

        /// <summary>
        /// Builds the tree from the folders of the folder manager.
        /// </summary>
        public void Initialize()
        {
            RefreshFolders();
        }

        /// <summary>
        /// Rebuilds the whole tree, keeping the selection.
        /// </summary>
        public void RefreshFolders()
        {
            // Taken before Clear, which drops SelectedNode. It is restored by folder lookup in the
            // new nodes; a folder no longer listed leaves nothing selected.
            IFolder selected = SelectedFolder;
            // Raised before clearing so that the AfterSelect from clearing or restoring is not
            // forwarded. The finally block keeps the counter and BeginUpdate balanced if building
            // throws.
            suspendEvents_++;
            tree_.BeginUpdate();
            try
            {
                tree_.Nodes.Clear();
                nodes_.Clear();
                foreach (IFolder folder in Utility.Enumerate<IFolder>(FolderManager.Instance.Folders))
                {
                    tree_.Nodes.Add(CreateNode(folder));
                }
                SelectedFolder = selected;
            }
            finally
            {
                tree_.EndUpdate();
                suspendEvents_--;
            }
        }

        /// <summary>
        /// Reloads the folder counts, then rebuilds the tree.
        /// </summary>
        public void RefreshAllFolders()
        {
            // Metadata is refreshed first so that GetNodeText reads the new unread counts during
            // the rebuild.
            FolderManager.Instance.RefreshFoldersMetaData();
            RefreshFolders();
        }

        /// <summary>
        /// Updates the node of a folder and its sub-folders; an unknown folder rebuilds the tree.
        /// </summary>
        public void RefreshFolder(IFolder folder)
        {
            TreeNode node;
            // A null folder, or one not shown, falls back to a full rebuild.
            if (folder == null || !nodes_.TryGetValue(folder, out node))
            {
                RefreshFolders();
                return;
            }
            IFolder selected = SelectedFolder;
            suspendEvents_++;
            tree_.BeginUpdate();
            try
            {
                // The node itself stays and only its text is renewed. The entries of its
                // descendants leave nodes_ before their nodes are cleared, and AddChildNodes
                // recreates them through CreateNode.
                RemoveNodes(node);
                node.Nodes.Clear();
                nodes_[folder] = node;
                node.Text = GetNodeText(folder);
                AddChildNodes(node, folder);
                SelectedFolder = selected;
            }
            finally
            {
                tree_.EndUpdate();
                suspendEvents_--;
            }
        }

        /// <summary>
        /// Starts editing the name of the folder in place.
        /// </summary>
        public void RenameFolder(IFolder folder)
        {
            TreeNode node;
            if (folder == null || !nodes_.TryGetValue(folder, out node))
            {
                return;
            }
            // The bare name is used so that the edit box does not start with the "(3)" count.
            // LabelEdit is turned on only for this edit; OnAfterLabelEdit turns it off.
            node.Text = folder.Name;
            tree_.LabelEdit = true;
            node.BeginEdit();
        }

        /// <summary>
        /// The folder under a point given in screen coordinates, or null.
        /// </summary>
        public IFolder HitTest(Point screenPoint)
        {
            // GetNodeAt takes client coordinates.
            TreeNode node = tree_.GetNodeAt(tree_.PointToClient(screenPoint));
            return node != null ? node.Tag as IFolder : null;
        }

        public void ExpandSelectedNode()
        {
            if (tree_.SelectedNode != null)
            {
                tree_.SelectedNode.Expand();
            }
        }

        /// <summary>
        /// Stops SelectionChanged until the matching ResumeFoldersEvents.
        /// </summary>
        public void SuspendFoldersEvents()
        {
            suspendEvents_++;
        }

        public void ResumeFoldersEvents()
        {
            // Stops a surplus resume from taking the counter below zero, where a later suspend
            // would no longer hold events back.
            if (suspendEvents_ > 0)
            {
                suspendEvents_--;
            }
        }

        /// <summary>
        /// Copies the expanded state of the nodes to the folders, to be saved with their metadata.
        /// </summary>
        public void UpdateFolderOptions()
        {
            foreach (KeyValuePair<IFolder, TreeNode> pair in nodes_)
            {
                pair.Key.Expanded = pair.Value.IsExpanded;
            }
        }

        protected override void OnContextMenuStripChanged(EventArgs e)
        {
            base.OnContextMenuStripChanged(e);
            // The tree covers the whole control, so it carries the control's context menu.
            tree_.ContextMenuStrip = ContextMenuStrip;
        }

        private TreeNode CreateNode(IFolder folder)
        {
            TreeNode node = new TreeNode(GetNodeText(folder));
            node.Tag = folder;
            nodes_[folder] = node;
            // The count beside the name follows the folder's (mail read, moved or arrived).
            folder.FolderChanged -= OnFolderChanged;
            folder.FolderChanged += OnFolderChanged;
            AddChildNodes(node, folder);
            return node;
        }

        private void OnFolderChanged(object sender, FolderChangedEventArgs e)
        {
            TreeNode node;
            // A changed folder that has no node now is ignored.
            if (nodes_.TryGetValue(e.Folder, out node))
            {
                node.Text = GetNodeText(e.Folder);
            }
        }

        private void AddChildNodes(TreeNode node, IFolder folder)
        {
            foreach (IDataItem item in folder.Items)
            {
                IFolder child = item as IFolder;
                if (child != null)
                {
                    node.Nodes.Add(CreateNode(child));
                }
            }
            // Root and PersonalFolders folders always open; the others follow their stored
            // Expanded flag.
            if (folder.Expanded || folder.Kind == FolderKind.Root || folder.Kind == FolderKind.PersonalFolders)
            {
                node.Expand();
            }
        }

        private void RemoveNodes(TreeNode node)
        {
            // Recursive. It removes only nodes_ entries and leaves the nodes for the caller to
            // clear.
            foreach (TreeNode child in node.Nodes)
            {
                IFolder folder = child.Tag as IFolder;
                if (folder != null)
                {
                    nodes_.Remove(folder);
                }
                RemoveNodes(child);
            }
        }

        private static string GetNodeText(IFolder folder)
        {
            // For example, "Inbox" with 3 unread gives "Inbox (3)" and with 0 unread gives
            // "Inbox".
            int unread = folder.UnreadItems;
            return unread > 0 ? string.Format("{0} ({1})", folder.Name, unread) : folder.Name;
        }

        private void OnAfterSelect(object sender, TreeViewEventArgs e)
        {
            // Selections during suspension are dropped, not queued.
            if (suspendEvents_ > 0 || SelectionChanged == null)
            {
                return;
            }
            SelectionChanged(e.Node != null ? e.Node.Tag as IFolder : null);
        }

        private void OnAfterExpandOrCollapse(object sender, TreeViewEventArgs e)
        {
            IFolder folder = e.Node.Tag as IFolder;
            if (folder != null)
            {
                // Keeps the flag in step with the user, so the next rebuild reopens the same
                // nodes.
                folder.Expanded = e.Node.IsExpanded;
            }
        }

        private void OnAfterLabelEdit(object sender, NodeLabelEditEventArgs e)
        {
            // Turned off before any check, so clicks do not start another edit later.
            tree_.LabelEdit = false;
            IFolder folder = e.Node.Tag as IFolder;
            if (folder == null)
            {
                return;
            }
            e.CancelEdit = true;
            // Null, empty, whitespace-only or unchanged labels keep the name; a new name is stored
            // trimmed.
            if (!string.IsNullOrEmpty(e.Label) && e.Label.Trim().Length > 0 && e.Label != folder.Name)
            {
                folder.Name = e.Label.Trim();
                ISearch search = folder.Tag as ISearch;
                if (search != null)
                {
                    // a saved search's folder is shown for the search, which keeps the name
                    search.DisplayName = folder.Name;
                    SearchManager.Instance.Access(search);
                }
                else
                {
                    FolderManager.Instance.Provider.Save(folder);
                }
            }
            e.Node.Text = GetNodeText(folder);
        }

        private void OnTreeMouseDown(object sender, MouseEventArgs e)
        {
            // A right click selects the node under the mouse, as the context menu acts on it.
            if (e.Button == MouseButtons.Right)
            {
                TreeNode node = tree_.GetNodeAt(e.Location);
                if (node != null)
                {
                    tree_.SelectedNode = node;
                }
            }
        }

        private static IDraggedMessage GetDraggedMessage(DragEventArgs e)
        {
            // Drags carrying anything else give null, which DragOver and DragDrop both reject.
            if (!e.Data.GetDataPresent(typeof(DraggedObject)))
            {
                return null;
            }
            DraggedObject data = e.Data.GetData(typeof(DraggedObject)) as DraggedObject;
            return data != null ? data.Value as IDraggedMessage : null;
        }

        private IFolder GetDropFolder(DragEventArgs e)
        {
            // DragEventArgs.X and Y are screen coordinates.
            TreeNode node = tree_.GetNodeAt(tree_.PointToClient(new Point(e.X, e.Y)));
            return node != null ? node.Tag as IFolder : null;
        }

        private static bool CanDropOn(IFolder folder)
        {
            switch (folder.Kind)
            {
                case FolderKind.Root:
                case FolderKind.PersonalFolders:
                case FolderKind.VirtualSearchFolder:
                    return false;
            }
            return true;
        }

        private void OnTreeDragOver(object sender, DragEventArgs e)
        {
            // Starting from None makes each early return reject the drop.
            e.Effect = DragDropEffects.None;
            IDraggedMessage dragged = GetDraggedMessage(e);
            IFolder target = GetDropFolder(e);
            // Dropping on the source folder is rejected; a null ParentFolder passes this test.
            if (dragged == null || target == null || target == dragged.ParentFolder || !CanDropOn(target))
            {
                return;
            }
            if (target.Kind == FolderKind.SearchFolders)
            {
                // A SearchFolders folder links exactly one message; two or more show no effect.
                e.Effect = dragged.Messages.Length == 1 ? DragDropEffects.Link : DragDropEffects.None;
                return;
            }
            e.Effect = DragDropEffects.Move;
        }

        private void OnTreeDragDrop(object sender, DragEventArgs e)
        {
            IDraggedMessage dragged = GetDraggedMessage(e);
            IFolder target = GetDropFolder(e);
            // Repeats the DragOver checks, so a drop acts only where DragOver allowed it.
            if (dragged == null || target == null || target == dragged.ParentFolder || !CanDropOn(target))
            {
                return;
            }
            if (target.Kind == FolderKind.SearchFolders)
            {
                // With no subscriber the drop does nothing.
                if (dragged.Messages.Length == 1 && MessageDroppedToSearchFilters != null)
                {
                    MessageDroppedToSearchFilters(this, target, dragged.Messages[0]);
                }
                return;
            }

            IFolderDataProvider provider = FolderManager.Instance.Provider;
            foreach (IMessage message in dragged.Messages)
            {
                provider.Move(dragged.ParentFolder, target, message);
            }
            // Refreshing updates the counts on both nodes. A null source is skipped because
            // RefreshFolder(null) rebuilds the whole tree.
            if (dragged.ParentFolder != null)
            {
                RefreshFolder(dragged.ParentFolder);
            }
            RefreshFolder(target);
        }
    }
}
