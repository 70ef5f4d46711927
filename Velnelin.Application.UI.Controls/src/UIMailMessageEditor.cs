/*
 * Composes a mail message in a form whose recipient boxes, subject and body are read back through
 * properties, with To, Cc and Bcc parsed from their text on every read. Send and Save both call
 * BuildMessage, which fills either the edited draft or a new message, and File, which moves the
 * result into Outbox or Drafts through the folder provider. Send also hands the message to the
 * shell and then flags the replied or forwarded original. The body keeps the HTML it was given and
 * rebuilds HTML from plain text only when the shown text has changed. The window title follows the
 * subject.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Velnelin.Application.ObjectModel;
using Velnelin.Core;

namespace Velnelin.Application.UI.Controls
{
    /// <summary>
    /// The message composer. Send files the message in the Outbox, ready to send with the chosen
    /// account, and hands it to the shell to send; Save keeps it in Drafts. The body is HTML; it is
    /// edited as text, and an edited text becomes the new HTML body.
    /// </summary>
    public class UIMailMessageEditor : XtraForm
    {
        /// <summary>
        /// Why the composer was opened. Reply, Forward and Draft come with a message: the one
        /// answered, the one forwarded, or the draft edited.
        /// </summary>
        public enum Context
        {
            NewMessage,
            PreFilled,
            DoNotSetDefaultFolder,
            Reply,
            Forward,
            Draft
        }

        private readonly IShell shell_;
        /// <summary>
        /// May be null; every use checks it together with context_.
        /// </summary>
        private readonly IMessage original_;
        private readonly Context context_;
        private string html_ = string.Empty;
        /// <summary>
        /// Set by Body's setter to exactly what the box showed after conversion, so the getter can
        /// tell whether the user changed the body.
        /// </summary>
        private string shownText_ = string.Empty;

        private Panel pnlHeader;
        private SimpleButton btnSend;
        private SimpleButton btnSave;
        private Label lblFrom;
        private ComboBox cboAccount;
        private Label lblTo;
        private TextBox txtTo;
        private Label lblCc;
        private TextBox txtCc;
        private Label lblBcc;
        private TextBox txtBcc;
        private Label lblSubject;
        private TextBox txtSubject;
        private RichTextBox txtBody;

        /// <summary>
        /// Wraps an account in the combo box so the list shows its name and address while
        /// SendAccount can still reach the account object.
        /// </summary>
        private class AccountItem
        {
            internal readonly IMailTransportAccount Account;

            internal AccountItem(IMailTransportAccount account)
            {
                Account = account;
            }

            public override string ToString()
            {
                return string.Format("{0} <{1}>", Account.Name, Account.EmailAddress);
            }
        }

        public UIMailMessageEditor(IShell shell, IMessage message, Context context)
        {
            shell_ = shell;
            original_ = message;
            context_ = context;
            InitializeComponent();
            // Needs cboAccount, so it runs after InitializeComponent; UpdateTitle is then called
            // once because the subject handler only fires on later changes.
            FillAccounts();
            txtSubject.TextChanged += new EventHandler(txtSubject_TextChanged);
            btnSend.Click += new EventHandler(btnSend_Click);
            btnSave.Click += new EventHandler(btnSave_Click);
            UpdateTitle();
        }

        public IMessageRecipientCollection To
        {
            // Each read parses the box anew and returns a fresh collection, so edits made to the
            // returned collection do not reach the form.
            get { return ParseRecipients(txtTo.Text); }
            // The formatted text uses "; " between entries, which ParseRecipients splits on, so
            // set followed by get gives the same addresses and names in new recipient objects.
            set { txtTo.Text = FormatRecipients(value); }
        }

        public IMessageRecipientCollection Cc
        {
            get { return ParseRecipients(txtCc.Text); }
            set { txtCc.Text = FormatRecipients(value); }
        }

        public IMessageRecipientCollection Bcc
        {
            get { return ParseRecipients(txtBcc.Text); }
            set { txtBcc.Text = FormatRecipients(value); }
        }

        public string Subject
        {
            get { return txtSubject.Text; }
            set { txtSubject.Text = value == null ? string.Empty : value; }
        }

        /// <summary>
        /// The HTML body. While the shown text is unedited the HTML set is returned as it was.
        /// </summary>
        public string Body
        {
            get
            {
                // Only the final text counts: an edit that is typed and then undone still returns
                // the original HTML. A changed body loses the original formatting and is rebuilt
                // from plain text by TextToHtml.
                if (txtBody.Text == shownText_)
                {
                    return html_;
                }
                return TextToHtml(txtBody.Text);
            }
            set
            {
                html_ = value == null ? string.Empty : value;
                txtBody.Text = Velnelin.Core.Html.Html2Text.ConvertHtml(html_);
                // Read back from the box rather than taken from the conversion result, so the
                // getter compares against exactly what the box holds.
                shownText_ = txtBody.Text;
                txtBody.SelectionStart = 0;
            }
        }

        /// <summary>
        /// The account the message is sent with.
        /// </summary>
        public ITransportAccount SendAccount
        {
            get
            {
                AccountItem item = cboAccount.SelectedItem as AccountItem;
                return item == null ? null : item.Account;
            }
            set
            {
                // If value is null or no item has its Id, the selection is left as it was, so the
                // first-item default set in FillAccounts survives.
                foreach (AccountItem item in cboAccount.Items)
                {
                    if (value != null && item.Account.Id == value.Id)
                    {
                        cboAccount.SelectedItem = item;
                        return;
                    }
                }
            }
        }

        void FillAccounts()
        {
            cboAccount.Items.Clear();
            // With no shell or account manager the list stays empty, SendAccount is null, and Send
            // stops with a warning.
            if (shell_ == null || shell_.AccountManager == null)
            {
                return;
            }
            foreach (ITransportAccount account in shell_.AccountManager.Accounts)
            {
                IMailTransportAccount mail = account as IMailTransportAccount;
                if (mail != null)
                {
                    cboAccount.Items.Add(new AccountItem(mail));
                }
            }
            if (cboAccount.Items.Count > 0)
            {
                cboAccount.SelectedIndex = 0;
            }
            // The default account, or the draft's own, is preselected.
            SendAccount = shell_.AccountManager.DefaultAccount;
            // A draft's own account overrides the default; if FindById gives nothing matching, the
            // default stays selected.
            if (context_ == Context.Draft && original_ != null)
            {
                SendAccount = shell_.AccountManager.FindById(original_.AccountId);
            }
        }

        void txtSubject_TextChanged(object sender, EventArgs e)
        {
            UpdateTitle();
        }

        void UpdateTitle()
        {
            string subject = txtSubject.Text.Trim();
            // For example, a subject of "  Hi " gives "Hi - Message", and a blank subject gives
            // "(no subject) - Message".
            Text = (subject.Length == 0 ? "(no subject)" : subject) + " - Message";
        }

        void btnSend_Click(object sender, EventArgs e)
        {
            // The list holds only mail accounts, so this is null only when nothing is selected.
            IMailTransportAccount account = SendAccount as IMailTransportAccount;
            if (account == null)
            {
                XtraMessageBox.Show(this, "There is no e-mail account to send the message with. Add one in Tools > Manage Accounts.", "Velnelin - Send", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            // Counts parsed entries, so text such as ";;" or spaces alone counts as zero.
            if (To.Count + Cc.Count + Bcc.Count == 0)
            {
                XtraMessageBox.Show(this, "Please enter at least one recipient.", "Velnelin - Send", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            try
            {
                // Any exception from here on is logged and shown, and the form stays open; the
                // original is marked and the form closed only after filing and sending both
                // succeed.
                IMessage message = BuildMessage(account, MessageFlags.ReadyToSend);
                File(message, FolderKind.Outbox);
                shell_.SendMessage(message);
                MarkOriginal();
                Close();
            }
            catch (Exception x)
            {
                BugTracker.Logger.Error("Could not queue the message for sending", x);
                XtraMessageBox.Show(this, "The message could not be queued for sending: " + x.Message, "Velnelin - Send", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        void btnSave_Click(object sender, EventArgs e)
        {
            try
            {
                // Save needs neither an account nor recipients; with no account, From and
                // AccountId keep what the message already had.
                IMessage message = BuildMessage(SendAccount as IMailTransportAccount, MessageFlags.Draft);
                File(message, FolderKind.Drafts);
                Close();
            }
            catch (Exception x)
            {
                BugTracker.Logger.Error("Could not save the draft", x);
                XtraMessageBox.Show(this, "The message could not be saved: " + x.Message, "Velnelin - Save", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// The message as composed: the edited draft itself, or a new message.
        /// </summary>
        IMessage BuildMessage(IMailTransportAccount account, MessageFlags state)
        {
            // Editing a draft changes the draft object itself, so saving or sending it moves that
            // same message rather than adding a copy.
            IMessage message = (context_ == Context.Draft && original_ != null) ? original_ : new Velnelin.Core.Message();
            if (account != null)
            {
                message.From = new MessageRecipient(account.EmailAddress, account.HumanReadableUserName == null ? string.Empty : account.HumanReadableUserName);
                message.AccountId = account.Id;
            }
            SetRecipients(message.To, To);
            SetRecipients(message.Cc, Cc);
            SetRecipients(message.Bcc, Bcc);
            message.Subject = Subject;
            string body = Body;
            // Contents are replaced, not appended, so a draft saved several times still holds one
            // HTML part and one plain-text part derived from it.
            message.Contents.Clear();
            message.Contents.Add(new MessageContent("text/html", body));
            message.Contents.Add(new MessageContent("text/plain", Velnelin.Core.Html.Html2Text.ConvertHtml(body)));
            message.DateSent = DateTime.Now;

            // Draft and ReadyToSend are cleared first so only the new state is set. For example, a
            // draft being sent goes from Draft to ReadyToSend with Read, and keeps any other flags
            // it had.
            MessageFlags flags = message.MessageFlags & ~(MessageFlags.Draft | MessageFlags.ReadyToSend);
            flags |= state | MessageFlags.Read;
            if (original_ != null && context_ == Context.Reply)
            {
                flags |= MessageFlags.Reply;
                message.InResponseTo = original_.MessageId;
            }
            else if (original_ != null && context_ == Context.Forward)
            {
                flags |= MessageFlags.Forward;
                // A forward carries the original's attachments, as copies of its own.
                foreach (IMessageAttachment attachment in original_.Attachments)
                {
                    // Attachment data is loaded through the data provider when needed, before its
                    // Data is copied into the new attachment.
                    if (!attachment.IsLoaded)
                    {
                        Velnelin.Core.Configuration.ConfigurationManager.Instance.PluginContext.GetPlugin<IMessageDataProvider>().Load(attachment);
                    }
                    message.Attachments.Add(new MessageAttachment(attachment.MimeType, attachment.FileName,
                        attachment.Size, attachment.Data, attachment.ContentDisposition, attachment.ContentId));
                }
            }
            message.MessageFlags = flags;
            return message;
        }

        /// <summary>
        /// The message answered or forwarded is marked so.
        /// </summary>
        void MarkOriginal()
        {
            // Only a reply or a forward that has an original is marked; a new message or a draft
            // returns here.
            if (original_ == null || (context_ != Context.Reply && context_ != Context.Forward))
            {
                return;
            }
            original_.MessageFlags |= context_ == Context.Reply ? MessageFlags.Replied : MessageFlags.Forwarded;
            // The changed part is flagged dirty before the provider saves the message.
            original_.DirtyFlags |= MessageDirtyFlags.MessageFlags;
            IMessageDataProvider provider = Velnelin.Core.Configuration.ConfigurationManager.Instance.PluginContext.GetPlugin<IMessageDataProvider>();
            if (provider != null)
            {
                provider.Save(original_);
            }
        }

        /// <summary>
        /// Puts the message in the folder of the given kind, moving it out of the folder it is in.
        /// </summary>
        static void File(IMessage message, FolderKind kind)
        {
            // A missing folder throws; both button handlers catch it and report it.
            IFolder target = FolderManager.Instance.GetFolder(kind);
            if (target == null)
            {
                throw new InvalidOperationException(string.Format("There is no {0} folder", kind));
            }
            // A message in no folder moves from a null source; otherwise its first owner folder is
            // the source.
            IFolder source = null;
            if (message.OwnerFolders != null && !message.OwnerFolders.Empty)
            {
                source = message.OwnerFolders[0];
            }
            FolderManager.Instance.Provider.Move(source, target, message);
        }

        static void SetRecipients(IMessageRecipientCollection target, IMessageRecipientCollection source)
        {
            // Clearing first makes the target match the parsed list, so recipients deleted from a
            // box also leave a draft.
            target.Clear();
            foreach (IMessageRecipient recipient in source)
            {
                target.Add(recipient);
            }
        }

        static string FormatRecipients(IMessageRecipientCollection recipients)
        {
            StringBuilder text = new StringBuilder();
            // Null gives an empty string. A recipient with no name is written as the bare address.
            if (recipients == null)
            {
                return string.Empty;
            }
            foreach (IMessageRecipient recipient in recipients)
            {
                if (text.Length != 0)
                {
                    text.Append("; ");
                }
                if (string.IsNullOrEmpty(recipient.Name))
                {
                    text.Append(recipient.EmailAddress);
                }
                else
                {
                    text.AppendFormat("{0} <{1}>", recipient.Name, recipient.EmailAddress);
                }
            }
            return text.ToString();
        }

        /// <summary>
        /// Reads "address", "Name &lt;address&gt;" or "Name [address]" entries separated by ';' or ','.
        /// </summary>
        static IMessageRecipientCollection ParseRecipients(string text)
        {
            MessageRecipientCollection recipients = new MessageRecipientCollection();
            // RemoveEmptyEntries drops the empty pieces left by doubled separators; pieces that
            // are only spaces are skipped by the length check below.
            foreach (string entry in text.Split(new char[] { ';', ',' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string item = entry.Trim();
                if (item.Length == 0)
                {
                    continue;
                }
                // The last opening and closing marks are used. In "Name <addr>" they give the
                // address "addr" and the name "Name", with surrounding quotes trimmed from the
                // name. An entry with no marks, or a closing mark before the opening one, is taken
                // whole as the address.
                int open = item.LastIndexOfAny(new char[] { '<', '[' });
                int close = item.LastIndexOfAny(new char[] { '>', ']' });
                if (open >= 0 && close > open)
                {
                    string address = item.Substring(open + 1, close - open - 1).Trim();
                    string name = item.Substring(0, open).Trim().Trim('"');
                    recipients.Add(new MessageRecipient(address, name));
                }
                else
                {
                    recipients.Add(new MessageRecipient(item));
                }
            }
            return recipients;
        }

        static string TextToHtml(string text)
        {
            // '&' is escaped first so the entities added for '<' and '>' are not escaped again,
            // and CRLF is folded to LF so each line break becomes one <br />. For example,
            // "a<b\r\nc" gives "a&lt;b<br />c".
            string encoded = text.Replace("&", "&amp;").Replace("<", "&lt;").Replace(">", "&gt;")
                .Replace("\r\n", "\n").Replace("\n", "<br />");
            return "<html><body>" + encoded + "</body></html>";
        }

        /// <summary>
        /// The five header rows are laid out in a loop: row i sits at y = 8 + 26·i, so Subject (i =
        /// 4) is at 112 within the 140-pixel header, and tab indexes run from 2 to 6. The body is
        /// added before the header so the top-docked header is laid out first and the body fills
        /// the rest.
        /// </summary>
        private void InitializeComponent()
        {
            this.pnlHeader = new Panel();
            this.btnSend = new SimpleButton();
            this.btnSave = new SimpleButton();
            this.lblFrom = new Label();
            this.cboAccount = new ComboBox();
            this.lblTo = new Label();
            this.txtTo = new TextBox();
            this.lblCc = new Label();
            this.txtCc = new TextBox();
            this.lblBcc = new Label();
            this.txtBcc = new TextBox();
            this.lblSubject = new Label();
            this.txtSubject = new TextBox();
            this.txtBody = new RichTextBox();
            this.pnlHeader.SuspendLayout();
            this.SuspendLayout();

            this.btnSend.Location = new Point(8, 8);
            this.btnSend.Size = new Size(75, 50);
            this.btnSend.Text = "&Send";
            this.btnSend.Name = "btnSend";
            this.btnSave.Location = new Point(8, 64);
            this.btnSave.Size = new Size(75, 23);
            this.btnSave.Text = "Sa&ve";
            this.btnSave.Name = "btnSave";

            int left = 150;
            int width = 480;
            Label[] labels = new Label[] { lblFrom, lblTo, lblCc, lblBcc, lblSubject };
            string[] captions = new string[] { "&From:", "&To:", "&Cc:", "&Bcc:", "Su&bject:" };
            Control[] fields = new Control[] { cboAccount, txtTo, txtCc, txtBcc, txtSubject };
            for (int i = 0; i < labels.Length; i++)
            {
                labels[i].Location = new Point(92, 11 + i * 26);
                labels[i].Size = new Size(55, 16);
                labels[i].Text = captions[i];
                fields[i].Location = new Point(left, 8 + i * 26);
                fields[i].Size = new Size(width, 20);
                fields[i].Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
                fields[i].TabIndex = i + 2;
                this.pnlHeader.Controls.Add(labels[i]);
                this.pnlHeader.Controls.Add(fields[i]);
            }
            this.cboAccount.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cboAccount.Name = "cboAccount";
            this.txtTo.Name = "txtTo";
            this.txtCc.Name = "txtCc";
            this.txtBcc.Name = "txtBcc";
            this.txtSubject.Name = "txtSubject";

            this.pnlHeader.Controls.Add(this.btnSend);
            this.pnlHeader.Controls.Add(this.btnSave);
            this.pnlHeader.Dock = DockStyle.Top;
            this.pnlHeader.Height = 140;
            this.pnlHeader.Name = "pnlHeader";

            this.txtBody.Dock = DockStyle.Fill;
            this.txtBody.AcceptsTab = true;
            this.txtBody.Font = new Font("Arial", 10F);
            this.txtBody.Name = "txtBody";
            this.txtBody.TabIndex = 10;

            this.ClientSize = new Size(640, 480);
            this.Controls.Add(this.txtBody);
            this.Controls.Add(this.pnlHeader);
            this.MinimumSize = new Size(400, 300);
            this.Name = "UIMailMessageEditor";
            this.StartPosition = FormStartPosition.CenterParent;
            this.pnlHeader.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
