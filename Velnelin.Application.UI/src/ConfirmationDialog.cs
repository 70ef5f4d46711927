/*
 * Asks a Yes/No question in a modal dialog and turns the answer into a new ConfirmationSetting.
 * Confirm is the entry point. It skips the dialog when the given setting says to reuse its
 * remembered value. Otherwise it builds and shows the dialog and records whether the box was
 * ticked together with a Yes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Velnelin.Core;

namespace Velnelin.Application.UI
{
    /// <summary>
    /// Yes/No question with a "do not ask again" box, which keeps a Yes answer: a remembered Yes
    /// is returned without asking again. Value is 1 for Yes and 0 for No.
    /// </summary>
    public class ConfirmationDialog : XtraForm
    {
        private Label lblMessage;
        private CheckBox chkRemember;
        private SimpleButton btnYes;
        private SimpleButton btnNo;

        public ConfirmationDialog()
        {
            lblMessage = new Label();
            chkRemember = new CheckBox();
            btnYes = new SimpleButton();
            btnNo = new SimpleButton();

            lblMessage.Location = new Point(12, 12);
            lblMessage.Size = new Size(360, 70);
            chkRemember.Location = new Point(12, 88);
            chkRemember.Size = new Size(360, 20);
            btnYes.Text = "&Yes";
            btnYes.DialogResult = DialogResult.Yes;
            btnYes.Location = new Point(216, 116);
            btnYes.Size = new Size(75, 23);
            btnNo.Text = "&No";
            btnNo.DialogResult = DialogResult.No;
            btnNo.Location = new Point(297, 116);
            btnNo.Size = new Size(75, 23);

            Controls.Add(lblMessage);
            Controls.Add(chkRemember);
            Controls.Add(btnYes);
            Controls.Add(btnNo);
            // Enter answers Yes and Escape answers No.
            AcceptButton = btnYes;
            CancelButton = btnNo;
            ClientSize = new Size(384, 151);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
        }

        /// <summary>
        /// Asks the question unless the setting holds a remembered answer, and returns the setting
        /// with the answer in Value (1 = Yes, 0 = No).
        /// </summary>
        public static ConfirmationSetting Confirm(IWin32Window owner, ConfirmationSetting setting,
            string caption, string message)
        {
            if (setting == null)
            {
                // A missing setting acts as one that always asks and has no remembered answer.
                setting = new ConfirmationSetting(ConfirmationOptions.AlwaysAsk, false);
            }
            if (setting.Options == ConfirmationOptions.UseRememberedValue)
            {
                // The setting is returned unchanged, so its stored Value is the answer and no
                // dialog appears.
                return setting;
            }

            using (ConfirmationDialog dlg = new ConfirmationDialog())
            {
                dlg.Text = caption;
                dlg.lblMessage.Text = message;
                // An empty or missing RememberText falls back to the default box label.
                dlg.chkRemember.Text = string.IsNullOrEmpty(setting.RememberText) ?
                    "&Do not ask me again" : setting.RememberText;

                // Any result other than Yes, such as closing the window, counts as No.
                bool yes = dlg.ShowDialog(owner) == DialogResult.Yes;

                ConfirmationSetting result = new ConfirmationSetting(
                    dlg.chkRemember.Checked && yes ? ConfirmationOptions.UseRememberedValue : ConfirmationOptions.AlwaysAsk,
                    yes);
                // The custom box label is carried over so later calls show the same text.
                result.RememberText = setting.RememberText;
                return result;
            }
        }
    }
}
