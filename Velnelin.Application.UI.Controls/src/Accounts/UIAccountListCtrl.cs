/*
 * Shows an account manager's accounts in a single-selection details list and reports selection and
 * activation through events that carry the account. Each row's Tag holds its account, and
 * SelectedAccount reads it back from there. Initialize must run first, because RefreshAccounts
 * lists nothing while no manager is set.
 */
using System;
using System.Windows.Forms;
using Velnelin.Core;
using Velnelin.Application.ObjectModel;

namespace Velnelin.Application.UI.Controls {
    /// <summary>
    /// The account an account list event is about.
    /// </summary>
    public class AccountEventArgs : EventArgs {
        private ITransportAccount account_;

        public AccountEventArgs(ITransportAccount account) {
            account_ = account;
        }

        public ITransportAccount Account {
            get { return account_; }
        }
    }

    /// <summary>
    /// Lists the accounts of an account manager: name, kind and whether it is the default one.
    /// Selecting a row raises SelectionChanged, double-clicking it AccountActivated.
    /// </summary>
    public class UIAccountListCtrl : UserControl {
        private ListView lvAccounts;
        private IAccountManager accountManager_;

        public event EventHandler<AccountEventArgs> SelectionChanged;
        public event EventHandler<AccountEventArgs> AccountActivated;

        public UIAccountListCtrl() {
            lvAccounts = new ListView();
            lvAccounts.Dock = DockStyle.Fill;
            lvAccounts.View = View.Details;
            lvAccounts.FullRowSelect = true;
            lvAccounts.HideSelection = false;
            // With MultiSelect off at most one row is selected, so SelectedAccount only needs to
            // read SelectedItems[0].
            lvAccounts.MultiSelect = false;
            lvAccounts.Columns.Add("Account", 150);
            lvAccounts.Columns.Add("Type", 150);
            lvAccounts.Columns.Add("Default", 60);
            lvAccounts.SelectedIndexChanged += new EventHandler(lvAccounts_SelectedIndexChanged);
            lvAccounts.ItemActivate += new EventHandler(lvAccounts_ItemActivate);
            Controls.Add(lvAccounts);
        }

        public void Initialize(IAccountManager accountManager) {
            accountManager_ = accountManager;
            RefreshAccounts();
        }

        /// <summary>
        /// Refills the list from the account manager and keeps the selected account selected.
        /// </summary>
        public void RefreshAccounts() {
            // Read before Clear, because clearing drops the selection; rows are then matched to it
            // by reference to select it again.
            ITransportAccount selected = SelectedAccount;
            lvAccounts.BeginUpdate();
            lvAccounts.Items.Clear();
            if (accountManager_ != null) {
                foreach (ITransportAccount account in accountManager_.Accounts) {
                    ListViewItem item = new ListViewItem(account.Name);
                    item.SubItems.Add(account.Description.Description);
                    // This is a reference comparison, so only the very instance the manager
                    // returns as DefaultAccount is marked "Yes".
                    item.SubItems.Add(account == accountManager_.DefaultAccount ? "Yes" : "");
                    item.Tag = account;
                    lvAccounts.Items.Add(item);
                    if (account == selected)
                        item.Selected = true;
                }
            }
            lvAccounts.EndUpdate();
            // Raised once after every refill, even when the selection did not change, so listeners
            // get the current account or null.
            OnSelectionChanged();
        }

        public ITransportAccount SelectedAccount {
            get {
                if (lvAccounts.SelectedItems.Count == 0)
                    return null;
                return (ITransportAccount)lvAccounts.SelectedItems[0].Tag;
            }
        }

        public bool Empty {
            get { return lvAccounts.Items.Count == 0; }
        }

        private void lvAccounts_SelectedIndexChanged(object sender, EventArgs e) {
            OnSelectionChanged();
        }

        private void lvAccounts_ItemActivate(object sender, EventArgs e) {
            ITransportAccount account = SelectedAccount;
            // Activation with no selected row raises nothing.
            if (account != null && AccountActivated != null)
                AccountActivated(this, new AccountEventArgs(account));
        }

        private void OnSelectionChanged() {
            // The arguments carry null when no row is selected.
            if (SelectionChanged != null)
                SelectionChanged(this, new AccountEventArgs(SelectedAccount));
        }
    }
}
