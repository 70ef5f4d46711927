/*
 * Shows a dialog that asks for a folder name and a parent folder, and enables OK only when both
 * are given. UISelectFolder.FillFolderTree builds the tree. Each name edit or tree selection runs
 * OnInputChanged, which caches the selected node's folder and re-checks OK. Callers read
 * ParentFolder and NewFolder after OK.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Velnelin.Core;

namespace Velnelin.Application.UI.Controls
{
    /// <summary>
    /// Asks for the name of a new folder and the folder to create it in.
    /// </summary>
    public class UINewFolder : XtraForm
    {
        private Label lblName;
        private TextEdit txtName;
        private Label lblParent;
        private TreeView tree_;
        private SimpleButton btnOK;
        private SimpleButton btnCancel;
        private IFolder parentFolder_;

        public UINewFolder()
        {
            InitializeComponent();
            UISelectFolder.FillFolderTree(tree_, null);
            txtName.TextChanged += new EventHandler(OnInputChanged);
            tree_.AfterSelect += new TreeViewEventHandler(OnInputChanged);
            // The handlers are attached after the fill, so this call sets the first state; with
            // the name still empty, OK starts disabled.
            OnInputChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// Preselects the folder the new one is created in.
        /// </summary>
        public void SelectFolder(IFolder folder)
        {
            UISelectFolder.FillFolderTree(tree_, folder);
            // Calling the handler directly keeps parentFolder_ and OK in step with the refilled
            // tree, even when no node ends up selected.
            OnInputChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// The folder of the node selected last; kept as it is selected, because Mono's tree
        /// forgets its selection once the dialog has closed.
        /// </summary>
        public IFolder ParentFolder
        {
            get { return parentFolder_; }
        }

        /// <summary>
        /// Name of the new folder.
        /// </summary>
        public string NewFolder
        {
            // The text is trimmed, so a name of only spaces has length 0 and keeps OK disabled.
            get { return txtName.Text.Trim(); }
        }

        void OnInputChanged(object sender, EventArgs e)
        {
            parentFolder_ = tree_.SelectedNode == null ? null : tree_.SelectedNode.Tag as IFolder;
            btnOK.Enabled = NewFolder.Length > 0 && ParentFolder != null;
        }

        private void InitializeComponent()
        {
            this.lblName = new Label();
            this.txtName = new TextEdit();
            this.lblParent = new Label();
            this.tree_ = new TreeView();
            this.btnOK = new SimpleButton();
            this.btnCancel = new SimpleButton();
            this.SuspendLayout();
            this.lblName.Location = new Point(12, 9);
            this.lblName.Size = new Size(260, 16);
            this.lblName.Text = "&Name:";
            this.lblName.Name = "lblName";
            this.txtName.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.txtName.Location = new Point(12, 28);
            this.txtName.Size = new Size(260, 20);
            this.txtName.Name = "txtName";
            this.lblParent.Location = new Point(12, 56);
            this.lblParent.Size = new Size(260, 16);
            this.lblParent.Text = "&Select where to place the folder:";
            this.lblParent.Name = "lblParent";
            this.tree_.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.tree_.HideSelection = false;
            this.tree_.Location = new Point(12, 75);
            this.tree_.Size = new Size(260, 213);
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
            this.Controls.Add(this.lblName);
            this.Controls.Add(this.txtName);
            this.Controls.Add(this.lblParent);
            this.Controls.Add(this.tree_);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.MinimizeBox = false;
            this.MaximizeBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Name = "UINewFolder";
            this.Text = "Velnelin - New Folder";
            this.ResumeLayout(false);
        }
    }
}
