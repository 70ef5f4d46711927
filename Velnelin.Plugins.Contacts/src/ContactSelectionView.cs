/*
 * Lists the contacts of ContactManager.Instance once, on whichever of OnPrepareView or OnLoad runs
 * first, and returns the ones the user picks. MultiSelectMode decides what counts as picked:
 * ticked rows when on, highlighted rows when off. Association data lives on the contacts
 * themselves, in their Tag, created on demand by AssociationOf; the kind chooser writes a kind
 * into the association of each highlighted row, and highlighting a row shows its kind back in the
 * chooser.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using Velnelin.Core;
using Velnelin.Core.Contacts;
using Velnelin.Application.ObjectModel;

namespace Velnelin.Plugins.Contacts {

    /// <summary>
    /// Picks contacts from the contact manager's list: ticked ones in multi-select mode, else the
    /// selected one. With the selection columns on, each contact also gets the way it is to be
    /// associated with a channel (ContactAssociation, kept in the contact's Tag, which the main
    /// window reads when it associates the contacts).
    /// </summary>
    public class ContactSelectionView : UserControlViewBase, IContactSelectionView {

        private Label title_;
        private ContactList list_;
        private Panel kindPanel_;
        private Label kindLabel_;
        private ComboBox kind_;
        private FlowLayoutPanel buttons_;
        private Button btnOk_;
        private Button btnCancel_;

        private DialogResult dialogResult_ = DialogResult.None;
        /// <summary>
        /// Read by ShowAssociation, so rows get the association text only while the option is on.
        /// </summary>
        private bool selectionColumns_;
        /// <summary>
        /// Guards Fill so the list is built once even though both OnPrepareView and OnLoad call it.
        /// </summary>
        private bool filled_;

        public ContactSelectionView() {
            InitializeComponent();
            // The chooser holds the display string of each enum value in declaration order;
            // kind_SelectionChangeCommitted parses the chosen string back with ParseKind, so the
            // two conversions have to match.
            foreach(ContactAssociationKind kind in Enum.GetValues(typeof(ContactAssociationKind))) {
                kind_.Items.Add(ContactAssociation.ToString(kind));
            }
            kind_.SelectedIndex = 0;
            SelectionColumns = false;
        }

        public bool MultiSelectMode {
            get { return list_.CheckBoxes; }
            set {
                list_.CheckBoxes = value;
                list_.MultiSelect = value;
            }
        }

        public bool ButtonPanelVisible {
            get { return buttons_.Visible; }
            set { buttons_.Visible = value; }
        }

        /// <summary>
        /// The button the user closed the view with; None while it is open.
        /// </summary>
        public DialogResult DialogResult {
            get { return dialogResult_; }
        }

        /// <summary>
        /// Shows the association column and the association kind chooser.
        /// </summary>
        public bool SelectionColumns {
            set {
                selectionColumns_ = value;
                kindPanel_.Visible = value;
                // Checking the column count makes the setter repeatable: ContactList builds three
                // columns, so turning the option on twice still adds one Association column, and
                // turning it off removes only that fourth one.
                if(value && list_.Columns.Count == 3) {
                    list_.Columns.Add("Association", 200);
                }else if(!value && list_.Columns.Count == 4) {
                    // The fourth subitem stays on existing rows; while the option is off
                    // ShowAssociation returns at once, and turning it on again rewrites that
                    // subitem.
                    list_.Columns.RemoveAt(3);
                }
                foreach(ListViewItem item in list_.Items) {
                    ShowAssociation(item);
                }
            }
        }

        public string Title {
            set {
                title_.Text = value;
                title_.Visible = !string.IsNullOrEmpty(value);
            }
        }

        public IDataItem[] SelectedDataItems {
            get { return Chosen; }
        }

        /// <summary>
        /// The chosen contacts, each with an IContactAssociation in its Tag that is marked
        /// associated and holds the kind chosen for it.
        /// </summary>
        public IContact[] ContactsForAssociation {
            get {
                IContact[] chosen = Chosen;
                foreach(IContact contact in chosen) {
                    // Reading the property has a side effect: a chosen contact without an
                    // association gets a new one, and every chosen one is marked associated.
                    AssociationOf(contact).Associated = true;
                }
                return chosen;
            }
        }

        private IContact[] Chosen {
            get { return MultiSelectMode ? list_.CheckedContacts : list_.SelectedContacts; }
        }

        protected override void OnPrepareView() {
            base.OnPrepareView();
            Fill();
        }

        protected override void OnLoad(EventArgs e) {
            base.OnLoad(e);
            Fill();
        }

        private void Fill() {
            if(filled_) {
                return;
            }
            filled_ = true;
            list_.Fill(Utility.Enumerate<IContact>(ContactManager.Instance.Contacts));
            foreach(ListViewItem item in list_.Items) {
                ShowAssociation(item);
            }
        }

        /// <summary>
        /// The contact's association; a contact without one gets a new one (not associated).
        /// </summary>
        private static IContactAssociation AssociationOf(IContact contact) {
            // Any Tag that is not an IContactAssociation is replaced with the new association.
            IContactAssociation association = contact.Tag as IContactAssociation;
            if(association == null) {
                association = new ContactAssociation();
                contact.Tag = association;
            }
            return association;
        }

        private void ShowAssociation(ListViewItem item) {
            if(!selectionColumns_) {
                return;
            }
            string text = ContactAssociation.ToString(AssociationOf((IContact)item.Tag).Kind);
            // Rows from ContactList have three subitems, so the first call adds the association
            // text and later calls overwrite it.
            if(item.SubItems.Count < 4) {
                item.SubItems.Add(text);
            }else {
                item.SubItems[3].Text = text;
            }
        }

        private void kind_SelectionChangeCommitted(object sender, EventArgs e) {
            ContactAssociationKind kind = ContactAssociation.ParseKind((string)kind_.SelectedItem);
            // The kind goes to the highlighted rows, not the ticked ones, even in multi-select
            // mode.
            foreach(ListViewItem item in list_.SelectedItems) {
                AssociationOf((IContact)item.Tag).Kind = kind;
                ShowAssociation(item);
            }
        }

        private void list_SelectedIndexChanged(object sender, EventArgs e) {
            IContact[] selected = list_.SelectedContacts;
            if(selected.Length > 0) {
                // Setting SelectedItem from code does not raise SelectionChangeCommitted, which
                // fires only on a user's choice, so showing the kind here does not write it back
                // to the selection.
                kind_.SelectedItem = ContactAssociation.ToString(AssociationOf(selected[0]).Kind);
            }
        }

        private void btnOk_Click(object sender, EventArgs e) {
            // The buttons also carry DialogResult values, so a modal form hosting the view closes
            // on them; the click only records which one was used.
            dialogResult_ = DialogResult.OK;
        }

        private void btnCancel_Click(object sender, EventArgs e) {
            dialogResult_ = DialogResult.Cancel;
        }

        private void InitializeComponent() {
            title_ = new Label();
            list_ = new ContactList();
            kindPanel_ = new Panel();
            kindLabel_ = new Label();
            kind_ = new ComboBox();
            buttons_ = new FlowLayoutPanel();
            btnOk_ = new Button();
            btnCancel_ = new Button();
            kindPanel_.SuspendLayout();
            buttons_.SuspendLayout();
            SuspendLayout();

            title_.Dock = DockStyle.Top;
            title_.Height = 24;
            title_.Name = "title_";
            title_.Padding = new Padding(4);
            title_.Visible = false;

            list_.Dock = DockStyle.Fill;
            list_.Name = "list_";
            list_.TabIndex = 0;
            list_.SelectedIndexChanged += new EventHandler(list_SelectedIndexChanged);

            kindLabel_.AutoSize = true;
            kindLabel_.Location = new Point(4, 8);
            kindLabel_.Name = "kindLabel_";
            kindLabel_.Text = "Associate the selected contacts by:";
            kind_.DropDownStyle = ComboBoxStyle.DropDownList;
            kind_.Location = new Point(210, 4);
            kind_.Name = "kind_";
            kind_.Size = new Size(220, 21);
            kind_.TabIndex = 0;
            kind_.SelectionChangeCommitted += new EventHandler(kind_SelectionChangeCommitted);
            kindPanel_.Controls.Add(kindLabel_);
            kindPanel_.Controls.Add(kind_);
            kindPanel_.Dock = DockStyle.Bottom;
            kindPanel_.Height = 30;
            kindPanel_.Name = "kindPanel_";
            kindPanel_.TabIndex = 1;

            btnOk_.DialogResult = DialogResult.OK;
            btnOk_.Name = "btnOk_";
            btnOk_.Size = new Size(75, 23);
            btnOk_.TabIndex = 0;
            btnOk_.Text = "OK";
            btnOk_.Click += new EventHandler(btnOk_Click);
            btnCancel_.DialogResult = DialogResult.Cancel;
            btnCancel_.Name = "btnCancel_";
            btnCancel_.Size = new Size(75, 23);
            btnCancel_.TabIndex = 1;
            btnCancel_.Text = "Cancel";
            btnCancel_.Click += new EventHandler(btnCancel_Click);
            // Right to left: Cancel at the right edge, OK before it.
            buttons_.FlowDirection = FlowDirection.RightToLeft;
            buttons_.Padding = new Padding(4);
            buttons_.Controls.Add(btnCancel_);
            buttons_.Controls.Add(btnOk_);
            buttons_.Dock = DockStyle.Bottom;
            buttons_.Height = 40;
            buttons_.Name = "buttons_";
            buttons_.TabIndex = 2;

            Controls.Add(list_);
            Controls.Add(title_);
            Controls.Add(kindPanel_);
            Controls.Add(buttons_);
            Name = "ContactSelectionView";
            Size = new Size(640, 400);
            MinimumSize = new Size(460, 240);
            kindPanel_.ResumeLayout(false);
            kindPanel_.PerformLayout();
            buttons_.ResumeLayout(false);
            ResumeLayout(false);
        }
    }
}
