/*
 * Shows the folders of FolderManager.Instance as a tree and lets the user pick one, confirming
 * with OK or a double-click. FillFolderTree, which UINewFolder also uses, rebuilds a tree view:
 * root folders sit at the top, each folder's child folders are nested below it, and the node of a
 * given folder is selected. The AfterSelect handler caches the chosen folder in selectedFolder_
 * and enables OK only while a node carrying a folder is selected.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Velnelin.Core;

namespace Velnelin.Application.UI.Controls
{
    /// <summary>
    /// Lets the user pick a folder from the folder tree.
    /// </summary>
    public class UISelectFolder : XtraForm
    {
        private TreeView tree_;
        private SimpleButton btnOK;
        private SimpleButton btnCancel;
        private Label lblPrompt;
        private IFolder selectedFolder_;

        public UISelectFolder(IFolder selectedFolder)
        {
            InitializeComponent();
            FillFolderTree(tree_, selectedFolder);
            tree_.AfterSelect += new TreeViewEventHandler(tree__AfterSelect);
            tree_.DoubleClick += new EventHandler(tree__DoubleClick);
            // The handlers are attached after the fill, so this call picks up the preselected
            // node; the handler ignores its event args, so null is passed.
            tree__AfterSelect(tree_, null);
        }

        /// <summary>
        /// The folder of the node selected last; it is kept as it is selected, because Mono's tree
        /// forgets its selection once the dialog has closed.
        /// </summary>
        public IFolder SelectedFolder
        {
            get { return selectedFolder_; }
        }

        void tree__AfterSelect(object sender, TreeViewEventArgs e)
        {
            selectedFolder_ = tree_.SelectedNode == null ? null : tree_.SelectedNode.Tag as IFolder;
            btnOK.Enabled = SelectedFolder != null;
        }

        void tree__DoubleClick(object sender, EventArgs e)
        {
            // Setting DialogResult closes the modal dialog, so a double-click with no folder
            // selected leaves it open.
            if (SelectedFolder != null)
            {
                DialogResult = DialogResult.OK;
            }
        }

        /// <summary>
        /// Fills the tree with the folders of the folder manager, nested as they are held, and
        /// selects the given folder.
        /// </summary>
        internal static void FillFolderTree(TreeView tree, IFolder selectedFolder)
        {
            tree.BeginUpdate();
            tree.Nodes.Clear();
            IFolderCollection folders = FolderManager.Instance.Folders;
            // Works as a set of every folder that appears as an item of some folder; because
            // entries are assigned by key, repeats are harmless.
            Dictionary<IFolder, bool> children = new Dictionary<IFolder, bool>();
            foreach (IFolder folder in folders)
            {
                foreach (IDataItem item in folder.Items)
                {
                    IFolder child = item as IFolder;
                    if (child != null)
                    {
                        children[child] = true;
                    }
                }
            }
            TreeNode selected = null;
            // Only folders never found as a child become roots. For example, if A holds B and B
            // holds C, children is {B, C}, so only A is added here and B and C nest below it
            // through recursion.
            foreach (IFolder folder in folders)
            {
                if (!children.ContainsKey(folder))
                {
                    AddFolderNode(tree.Nodes, folder, selectedFolder, ref selected);
                }
            }
            tree.EndUpdate();
            // The selection is applied after EndUpdate, and EnsureVisible scrolls the node into
            // view.
            if (selected != null)
            {
                tree.SelectedNode = selected;
                selected.EnsureVisible();
            }
        }

        static void AddFolderNode(TreeNodeCollection nodes, IFolder folder, IFolder selectedFolder, ref TreeNode selected)
        {
            TreeNode node = nodes.Add(folder.Name);
            node.Tag = folder;
            // Matching by DataId also catches a different object for the same folder; since
            // selected is overwritten each time, the last matching node in traversal order wins.
            if (selectedFolder != null && (folder == selectedFolder || folder.DataId == selectedFolder.DataId))
            {
                selected = node;
            }
            foreach (IDataItem item in folder.Items)
            {
                IFolder child = item as IFolder;
                if (child != null)
                {
                    AddFolderNode(node.Nodes, child, selectedFolder, ref selected);
                }
            }
            // Each node is expanded after its children are added, so the whole tree shows open.
            node.Expand();
        }

        private void InitializeComponent()
        {
            this.lblPrompt = new Label();
            this.tree_ = new TreeView();
            this.btnOK = new SimpleButton();
            this.btnCancel = new SimpleButton();
            this.SuspendLayout();
            this.lblPrompt.Location = new Point(12, 9);
            this.lblPrompt.Size = new Size(260, 16);
            this.lblPrompt.Text = "&Select a folder:";
            this.lblPrompt.Name = "lblPrompt";
            this.tree_.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.tree_.HideSelection = false;
            this.tree_.Location = new Point(12, 28);
            this.tree_.Size = new Size(260, 260);
            this.tree_.Name = "tree_";
            this.btnOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnOK.Location = new Point(116, 297);
            this.btnOK.Size = new Size(75, 23);
            this.btnOK.Text = "OK";
            this.btnOK.Name = "btnOK";
            this.btnOK.DialogResult = DialogResult.OK;
            this.btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnCancel.Location = new Point(197, 297);
            this.btnCancel.Size = new Size(75, 23);
            this.btnCancel.Text = "Cancel";
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(284, 332);
            this.Controls.Add(this.lblPrompt);
            this.Controls.Add(this.tree_);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.MinimizeBox = false;
            this.MaximizeBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Name = "UISelectFolder";
            this.Text = "Velnelin - Select Folder";
            this.ResumeLayout(false);
        }
    }
}
