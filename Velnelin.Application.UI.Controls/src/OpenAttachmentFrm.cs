/*
 * A fixed-size modal prompt: the caller sets AttachmentName, which rewrites the question, then
 * shows the form and reads its DialogResult. Enter picks Open and Esc picks Cancel.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace Velnelin.Application.UI.Controls
{
    /// <summary>
    /// Asks what to do with an attachment: Open returns OK, Save returns Yes, Cancel returns Cancel.
    /// </summary>
    public class OpenAttachmentFrm : XtraForm
    {
        private Label lblQuestion;
        private SimpleButton btnOpen;
        private SimpleButton btnSave;
        private SimpleButton btnCancel;
        private string attachmentName_ = string.Empty;

        public OpenAttachmentFrm()
        {
            InitializeComponent();
        }

        public string AttachmentName
        {
            get { return attachmentName_; }
            set
            {
                // Null becomes empty, so the getter never returns null and the question then shows
                // empty quotes.
                attachmentName_ = value == null ? string.Empty : value;
                lblQuestion.Text = string.Format("What do you want to do with the attachment \"{0}\"?", attachmentName_);
            }
        }

        private void InitializeComponent()
        {
            this.lblQuestion = new Label();
            this.btnOpen = new SimpleButton();
            this.btnSave = new SimpleButton();
            this.btnCancel = new SimpleButton();
            this.SuspendLayout();
            this.lblQuestion.Location = new Point(12, 12);
            this.lblQuestion.Size = new Size(330, 40);
            this.lblQuestion.Name = "lblQuestion";
            this.btnOpen.Location = new Point(105, 60);
            this.btnOpen.Size = new Size(75, 23);
            this.btnOpen.Text = "&Open";
            this.btnOpen.Name = "btnOpen";
            this.btnOpen.DialogResult = DialogResult.OK;
            this.btnSave.Location = new Point(186, 60);
            this.btnSave.Size = new Size(75, 23);
            this.btnSave.Text = "&Save";
            this.btnSave.Name = "btnSave";
            this.btnSave.DialogResult = DialogResult.Yes;
            this.btnCancel.Location = new Point(267, 60);
            this.btnCancel.Size = new Size(75, 23);
            this.btnCancel.Text = "&Cancel";
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.AcceptButton = this.btnOpen;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(354, 95);
            this.Controls.Add(this.lblQuestion);
            this.Controls.Add(this.btnOpen);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Name = "OpenAttachmentFrm";
            this.Text = "Velnelin - Open Attachment";
            this.ResumeLayout(false);
        }
    }
}
