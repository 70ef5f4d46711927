using System;
using System.Drawing;
using System.Windows.Forms;

using Velnelin.Core.Contacts;
using Velnelin.Application.ObjectModel;
using Velnelin.Plugins.Rules.Views;

namespace Velnelin.Plugins.Contacts {

    /// <summary>
    /// The contact editor (ContactEditorControl) with OK and Cancel buttons, so that
    /// Utility.CreateDialog makes a dialog of it. Reading Contact writes the editor's values into
    /// the contact and returns it; a dialog closed with Cancel leaves the contact as it was as long
    /// as Contact is not read.
    /// </summary>
    public class ContactEditorView : UserControlViewBase, IContactEditorView {

        private ContactEditorControl editor_;
        private FlowLayoutPanel buttons_;
        private Button btnOk_;
        private Button btnCancel_;

        public ContactEditorView() {
            InitializeComponent();
        }

        public IContact Contact {
            get {
                editor_.ApplyChanges();
                return editor_.Contact;
            }
            set { editor_.Contact = value; }
        }

        public ISupportContactPartRequests ContactPartRequests {
            get { return editor_; }
        }

        private void InitializeComponent() {
            editor_ = new ContactEditorControl();
            buttons_ = new FlowLayoutPanel();
            btnOk_ = new Button();
            btnCancel_ = new Button();
            buttons_.SuspendLayout();
            SuspendLayout();

            editor_.Dock = DockStyle.Fill;
            editor_.Name = "editor_";
            editor_.TabIndex = 0;

            btnOk_.DialogResult = DialogResult.OK;
            btnOk_.Name = "btnOk_";
            btnOk_.Size = new Size(75, 23);
            btnOk_.TabIndex = 0;
            btnOk_.Text = "OK";

            btnCancel_.DialogResult = DialogResult.Cancel;
            btnCancel_.Name = "btnCancel_";
            btnCancel_.Size = new Size(75, 23);
            btnCancel_.TabIndex = 1;
            btnCancel_.Text = "Cancel";

            // Right to left: Cancel at the right edge, OK before it.
            buttons_.FlowDirection = FlowDirection.RightToLeft;
            buttons_.Padding = new Padding(4);
            buttons_.Controls.Add(btnCancel_);
            buttons_.Controls.Add(btnOk_);
            buttons_.Dock = DockStyle.Bottom;
            buttons_.Height = 40;
            buttons_.Name = "buttons_";
            buttons_.TabIndex = 1;

            Controls.Add(editor_);
            Controls.Add(buttons_);
            Name = "ContactEditorView";
            Size = new Size(Math.Max(editor_.Width, 600), Math.Max(editor_.Height, 480) + buttons_.Height);
            MinimumSize = new Size(editor_.Width, editor_.Height + buttons_.Height);
            buttons_.ResumeLayout(false);
            ResumeLayout(false);
        }
    }
}
