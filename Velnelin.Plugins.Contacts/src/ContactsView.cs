using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using DevExpress.XtraEditors;

using Velnelin.Core;
using Velnelin.Core.Configuration;
using Velnelin.Core.Contacts;
using Velnelin.Application.ObjectModel;
using Velnelin.Plugins.Rules.Views;

namespace Velnelin.Plugins.Contacts {

    /// <summary>
    /// All contacts of the contact manager in a list, the selected one shown beside it in the
    /// compact contact control. New, Edit and Delete open the contact editor in a dialog and save
    /// or delete through the contact data provider (ContactManager.Provider). Contact part
    /// requests of the compact control and of the editor go to the shell's request handler.
    /// </summary>
    public class ContactsView : UserControlViewBase, IContactsView, ISupportDataItemSelection {

        private ToolStrip tools_;
        private ToolStripButton btnNew_;
        private ToolStripButton btnEdit_;
        private ToolStripButton btnDelete_;
        private SplitContainer split_;
        private ContactList list_;
        private ContactMiniControl details_;

        private IConfigurationManager configuration_;
        private IContactPartRequestHandler requestHandler_;

        public ContactsView() {
            InitializeComponent();
            details_.InRuntime();
        }

        public override void Initialize(IShell shell) {
            base.Initialize(shell);
            if(shell != null && requestHandler_ == null) {
                requestHandler_ = shell.CreateContactPartRequestHandler(details_, this);
            }
        }

        /// <summary>
        /// Lists the contacts the contact manager holds (it loads them on first use).
        /// </summary>
        public void Initialize(IConfigurationManager configurationManager) {
            configuration_ = configurationManager;
            list_.Fill(Utility.Enumerate<IContact>(ContactManager.Instance.Contacts));
            UpdateButtons();
        }

        public IDataItem[] SelectedDataItems {
            get { return list_.SelectedContacts; }
        }

        /// <summary>
        /// Opens the editor on a new contact and saves it when the dialog is closed with OK.
        /// </summary>
        public void NewContact() {
            Contact contact = new Contact();
            if(!EditInDialog(contact, "New contact")) {
                return;
            }
            ContactManager.Instance.Provider.Save(contact);
            list_.SelectedItems.Clear();
            list_.Add(contact).Selected = true;
        }

        /// <summary>
        /// Opens the editor on the selected contact and saves it when the dialog is closed with OK.
        /// </summary>
        public void EditSelectedContact() {
            IContact[] selected = list_.SelectedContacts;
            if(selected.Length == 0) {
                return;
            }
            IContact contact = selected[0];
            if(!EditInDialog(contact, "Edit contact")) {
                return;
            }
            ContactManager.Instance.Provider.Save(contact);
            list_.Refresh(contact);
            details_.Contact = contact;
        }

        /// <summary>
        /// Deletes the selected contacts once the user confirms.
        /// </summary>
        public void DeleteSelectedContacts() {
            IContact[] selected = list_.SelectedContacts;
            if(selected.Length == 0) {
                return;
            }
            string text = (selected.Length == 1)
                ? string.Format("Delete the contact '{0}'?", ContactList.NameOf(selected[0]))
                : string.Format("Delete the {0} selected contacts?", selected.Length);
            if(XtraMessageBox.Show(this, text, "Velnelin - Confirmation", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes) {
                return;
            }
            IContactDataProvider provider = ContactManager.Instance.Provider;
            foreach(IContact contact in selected) {
                provider.Delete(contact);
                list_.Remove(contact);
            }
            if(list_.Items.Count > 0) {
                list_.Items[0].Selected = true;
            }else {
                // Nothing left to show: an empty contact clears the details.
                details_.Contact = new Contact();
            }
            UpdateButtons();
        }

        /// <summary>
        /// Shows the editor on the contact in a dialog; on OK the editor's values are written into
        /// the contact. Returns whether the dialog was closed with OK.
        /// </summary>
        private bool EditInDialog(IContact contact, string title) {
            using(ContactEditorView view = new ContactEditorView()) {
                view.Initialize(shell_);
                view.Contact = contact;
                using(Form form = Utility.CreateDialog(view.UserInterface, title, WindowFlags.Resizeable | WindowFlags.MinimizeButton)) {
                    IContactPartRequestHandler handler = (shell_ != null)
                        ? shell_.CreateContactPartRequestHandler(view.ContactPartRequests, form)
                        : null;
                    try {
                        if(form.ShowDialog(this) != DialogResult.OK) {
                            return false;
                        }
                        // Reading Contact writes the editor's values into the contact.
                        IContact edited = view.Contact;
                        return edited != null;
                    }
                    finally {
                        if(handler != null) {
                            handler.Dispose();
                        }
                        // The form disposes the view with its controls; take it out first so
                        // that the using above disposes it once.
                        form.Controls.Remove(view);
                    }
                }
            }
        }

        private void UpdateButtons() {
            bool any = list_.SelectedItems.Count > 0;
            btnEdit_.Enabled = list_.SelectedItems.Count == 1;
            btnDelete_.Enabled = any;
        }

        private void list_SelectedIndexChanged(object sender, EventArgs e) {
            IContact[] selected = list_.SelectedContacts;
            if(selected.Length > 0) {
                details_.Contact = selected[0];
            }
            UpdateButtons();
        }

        private void list_DoubleClick(object sender, EventArgs e) {
            EditSelectedContact();
        }

        private void list_KeyDown(object sender, KeyEventArgs e) {
            if(e.KeyCode == Keys.Delete) {
                DeleteSelectedContacts();
            }else if(e.KeyCode == Keys.Enter) {
                EditSelectedContact();
            }
        }

        private void btnNew_Click(object sender, EventArgs e) {
            NewContact();
        }

        private void btnEdit_Click(object sender, EventArgs e) {
            EditSelectedContact();
        }

        private void btnDelete_Click(object sender, EventArgs e) {
            DeleteSelectedContacts();
        }

        protected override void Dispose(bool disposing) {
            if(disposing && requestHandler_ != null) {
                requestHandler_.Dispose();
                requestHandler_ = null;
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            tools_ = new ToolStrip();
            btnNew_ = new ToolStripButton();
            btnEdit_ = new ToolStripButton();
            btnDelete_ = new ToolStripButton();
            split_ = new SplitContainer();
            list_ = new ContactList();
            details_ = new ContactMiniControl();
            tools_.SuspendLayout();
            split_.Panel1.SuspendLayout();
            split_.Panel2.SuspendLayout();
            split_.SuspendLayout();
            SuspendLayout();

            btnNew_.Name = "btnNew_";
            btnNew_.Text = "New Contact";
            btnNew_.ToolTipText = "Create a new contact";
            btnNew_.Click += new EventHandler(btnNew_Click);
            btnEdit_.Name = "btnEdit_";
            btnEdit_.Text = "Edit Contact";
            btnEdit_.ToolTipText = "Edit the selected contact";
            btnEdit_.Click += new EventHandler(btnEdit_Click);
            btnDelete_.Name = "btnDelete_";
            btnDelete_.Text = "Delete";
            btnDelete_.ToolTipText = "Delete the selected contact(s)";
            btnDelete_.Click += new EventHandler(btnDelete_Click);
            tools_.GripStyle = ToolStripGripStyle.Hidden;
            tools_.Items.AddRange(new ToolStripItem[] { btnNew_, btnEdit_, btnDelete_ });
            tools_.Name = "tools_";
            tools_.TabIndex = 1;

            list_.Dock = DockStyle.Fill;
            list_.Name = "list_";
            list_.TabIndex = 0;
            list_.SelectedIndexChanged += new EventHandler(list_SelectedIndexChanged);
            list_.DoubleClick += new EventHandler(list_DoubleClick);
            list_.KeyDown += new KeyEventHandler(list_KeyDown);

            details_.Dock = DockStyle.Fill;
            details_.Name = "details_";
            details_.TabIndex = 0;

            split_.Dock = DockStyle.Fill;
            split_.Name = "split_";
            split_.Panel1.Controls.Add(list_);
            split_.Panel2.Controls.Add(details_);
            split_.Size = new Size(1000, 560);
            split_.SplitterDistance = 500;
            split_.TabIndex = 0;

            Controls.Add(split_);
            Controls.Add(tools_);
            Name = "ContactsView";
            Size = new Size(1000, 585);
            tools_.ResumeLayout(false);
            tools_.PerformLayout();
            split_.Panel1.ResumeLayout(false);
            split_.Panel2.ResumeLayout(false);
            split_.ResumeLayout(false);
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
