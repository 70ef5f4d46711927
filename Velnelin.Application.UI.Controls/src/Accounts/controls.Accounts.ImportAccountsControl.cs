/*
 * Lists import sources in a tree and lets the user tick the accounts each one offers. Initialize
 * rebuilds the tree from an account manager: each import action gets a parent node, and each
 * account returned by running that action becomes an unticked child. The two edit handlers let
 * only account nodes be ticked, showing a checkbox captioned with the account name.
 * SelectedAccounts walks every node and returns the ticked accounts, so it yields nothing useful
 * until Initialize has run.
 */
using System.Collections.Generic;
using DevExpress.XtraEditors.Repository;
using DevExpress.Utils;
using DevExpress.XtraTreeList.Nodes.Operations;
using Velnelin.Core;
using Velnelin.Application.ObjectModel;

namespace Velnelin.Application.UI.Controls.Accounts {
    public class ImportAccountsControl : DevExpress.XtraEditors.XtraUserControl {
        private DevExpress.XtraTreeList.TreeList trAccounts;
        private DevExpress.XtraTreeList.Columns.TreeListColumn folderColumn;
        private RepositoryItemCheckEdit repFolderCheck;
        private System.ComponentModel.IContainer components = null;

        public ImportAccountsControl() {
            InitializeComponent();
        }

        /// <summary>
        /// Reset at the start of every Initialize and set only when some import action returns at
        /// least one account.
        /// </summary>
        bool hasAccountsToImport_ = false;

        public bool HasAccountsToImport {
            get {
                return this.hasAccountsToImport_;
            }
        }

        public void Initialize(IAccountManager account_manager) {
            this.trAccounts.Nodes.Clear();
            this.hasAccountsToImport_ = false;
            
            // Each action's Execute runs here, while the tree is being built, so any work it does
            // happens during Initialize.
            foreach (IAccountImportAction import_action in account_manager.ImportAccounts()) {
                DevExpress.XtraTreeList.Nodes.TreeListNode import_node =
                    this.trAccounts.AppendNode(import_action, null);

                // The Tag's runtime type is how the handlers and the node walk tell import nodes
                // from account nodes.
                import_node.Tag = import_action;
                import_node.SetValue(0, import_action.Name);

                ITransportAccount[] accounts = import_action.Execute();
                if (accounts.Length > 0) {
                    this.hasAccountsToImport_ = true;
                }
                foreach (ITransportAccount account in accounts) {
                    DevExpress.XtraTreeList.Nodes.TreeListNode account_node =
                        this.trAccounts.AppendNode(account, import_node);

                    account_node.Tag = account;
                    // Column 0 holds the name on import nodes but a bool check state on account
                    // nodes, starting unticked.
                    account_node.SetValue(0, false);
                }
            }
            this.trAccounts.ExpandAll();
        }

        /// <summary>
        /// Toggles the stored value rather than reading the edited one: null or false becomes true,
        /// and true becomes false.
        /// </summary>
        private void trAccounts_CellValueChanging(object sender, DevExpress.XtraTreeList.CellValueChangedEventArgs e) {
            // only transport (not import) nodes toggle their check state
            if (e.Node.Tag is ITransportAccount) {
                object value = e.Node.GetValue(0);
                if (value == null || (bool)value == false) {
                    value = true;
                }
                else {
                    value = false;
                }
                // EndUpdate sits in finally so the tree is unlocked even if SetValue throws.
                this.trAccounts.BeginUpdate();
                try {
                    // select the node
                    e.Node.SetValue(0, value);
                }
                finally {
                    this.trAccounts.EndUpdate();
                }
            }
        }

        /// <summary>
        /// Builds a new array on every read, in the order the node iterator visits the nodes.
        /// </summary>
        public ITransportAccount[] SelectedAccounts {
            get {
                List<ITransportAccount> accounts = new List<ITransportAccount>();
                this.trAccounts.NodesIterator.DoOperation(new TreeListGetAccountsOperation(accounts));
                return accounts.ToArray();
            }
        }
        private class TreeListGetAccountsOperation : TreeListOperation {
            private List<ITransportAccount> accounts_;
            public TreeListGetAccountsOperation(List<ITransportAccount> accounts) {
                this.accounts_ = accounts;
            }
            /// <summary>
            /// Called once for each node; import nodes fail the Tag test, and account nodes are
            /// added only when column 0 holds true.
            /// </summary>
            public override void Execute(DevExpress.XtraTreeList.Nodes.TreeListNode node) {
                if (node.Tag is ITransportAccount) {
                    object value = node.GetValue(0);
                    if (value != null && (bool)value) {
                        this.accounts_.Add((ITransportAccount)node.Tag);
                    }
                }
            }
        }

        /// <summary>
        /// Gives each account node its own check editor captioned with the account name; import
        /// nodes keep the default editor, which shows their text.
        /// </summary>
        private void trAccounts_CustomNodeCellEdit(object sender, DevExpress.XtraTreeList.GetCustomNodeCellEditEventArgs e) {
            ITransportAccount account =
                e.Node.Tag as ITransportAccount;

            // only override on the transport accounts
            if (account != null) {
                RepositoryItemCheckEdit check = new RepositoryItemCheckEdit();
                check.GlyphAlignment = HorzAlignment.Near;
                check.Caption = account.Name;
                e.RepositoryItem = check;
            }
        }

        protected override void Dispose(bool disposing) {
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            this.trAccounts = new DevExpress.XtraTreeList.TreeList();
            this.folderColumn = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repFolderCheck = new RepositoryItemCheckEdit();
            ((System.ComponentModel.ISupportInitialize)(this.trAccounts)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repFolderCheck)).BeginInit();
            this.SuspendLayout();
            // 
            // trAccounts
            // 
            this.trAccounts.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
                this.folderColumn});
            this.trAccounts.Dock = System.Windows.Forms.DockStyle.Fill;
            this.trAccounts.Location = new System.Drawing.Point(0, 0);
            this.trAccounts.Name = "trAccounts";
            this.trAccounts.OptionsBehavior.CloseEditorOnLostFocus = false;
            this.trAccounts.OptionsBehavior.PopulateServiceColumns = true;
            this.trAccounts.OptionsMenu.EnableColumnMenu = false;
            this.trAccounts.OptionsMenu.EnableFooterMenu = false;
            this.trAccounts.OptionsView.ShowColumns = false;
            this.trAccounts.OptionsView.ShowFocusedFrame = false;
            this.trAccounts.OptionsView.ShowIndicator = false;
            this.trAccounts.OptionsView.ShowVertLines = false;
            this.trAccounts.RepositoryItems.AddRange(new RepositoryItem[] {
                this.repFolderCheck});
            this.trAccounts.Size = new System.Drawing.Size(454, 442);
            this.trAccounts.TabIndex = 4;
            this.trAccounts.CustomNodeCellEdit += new DevExpress.XtraTreeList.GetCustomNodeCellEditEventHandler(this.trAccounts_CustomNodeCellEdit);
            this.trAccounts.CellValueChanging += new DevExpress.XtraTreeList.CellValueChangedEventHandler(this.trAccounts_CellValueChanging);
            // 
            // folderColumn
            // 
            this.folderColumn.Caption = "folderColumn";
            this.folderColumn.FieldName = "folderName";
            this.folderColumn.MinWidth = 254;
            this.folderColumn.Name = "folderColumn";
            this.folderColumn.OptionsColumn.AllowMove = false;
            this.folderColumn.OptionsColumn.AllowMoveToCustomizationForm = false;
            this.folderColumn.OptionsColumn.AllowSort = false;
            this.folderColumn.OptionsColumn.ShowInCustomizationForm = false;
            this.folderColumn.VisibleIndex = 0;
            this.folderColumn.Width = 481;
            // 
            // repFolderCheck
            // 
            this.repFolderCheck.AllowGrayed = true;
            this.repFolderCheck.AutoHeight = false;
            this.repFolderCheck.Caption = "";
            this.repFolderCheck.GlyphAlignment = HorzAlignment.Near;
            this.repFolderCheck.Name = "repFolderCheck";
            // 
            // ImportAccountsControl
            // 
            this.Controls.Add(this.trAccounts);
            this.Name = "ImportAccountsControl";
            this.Size = new System.Drawing.Size(454, 442);
            ((System.ComponentModel.ISupportInitialize)(this.trAccounts)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repFolderCheck)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
