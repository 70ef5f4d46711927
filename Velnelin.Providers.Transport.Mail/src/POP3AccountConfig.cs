/*
 * Edits a POP3 mail account in a modal dialog. Configure clones the account it is given, loads the
 * clone into the editors, picks a wizard layout (Back/Next) or a nav-bar layout (Ok) from the
 * mode, and blocks in ShowDialog. FinishConfiguration validates the editors, writes them back into
 * the clone and asks the controller to validate it before closing with OK. For predefined provider
 * accounts, a QuickSet page holds a subset of the General and Incoming fields, and its handlers
 * copy each value into the matching regular editor while fastTrackValueChanged_ is true. A user
 * edit in any regular editor while that flag is false calls RemoveFastTrack, which drops the
 * QuickSet page for the rest of the dialog's life.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace Velnelin.Providers.Transport.Mail
{
    public partial class POP3AccountConfig : XtraForm
    {
        /// <summary>
        /// The working copy of the caller's account. Every handler edits this clone. Configure
        /// returns it only when the dialog is not cancelled, so a cancelled dialog leaves the
        /// caller's object as it was.
        /// </summary>
        private IPOP3TransportAccount account_;
        /// <summary>
        /// Set and null-checked in Configure. FinishConfiguration uses it for the final
        /// ValidateAccount call.
        /// </summary>
        private Velnelin.Core.IAccountConfigController controller_;
        /// <summary>
        /// Holds the SMTP authentication object last loaded or chosen. Configure resets it to null,
        /// and SetupSmtpAuthUI and SetSmtpAuthentication assign it.
        /// </summary>
        private Velnelin.Core.IServerAuthentication smtpAuthentication_;
        /// <summary>
        /// Becomes true once the QuickSet page is gone. It keeps RemoveFastTrack from running twice
        /// and switches FinishConfiguration from QuickSet validation to validation of the General
        /// and Advanced pages.
        /// </summary>
        private bool fastTrackRemoved_;


        /// <summary>
        /// Only builds the controls; account_ and controller_ stay null until Configure runs.
        /// Configure is therefore the entry point that loads data and shows the dialog.
        /// </summary>
        public POP3AccountConfig()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Suppression flag. While it is true, the regular editors' change handlers skip
        /// RemoveFastTrack. Configure sets it around its programmatic loading, and each QuickSet
        /// handler sets it around its copy, so only direct user edits on the regular pages remove
        /// QuickSet.
        /// </summary>
        private bool fastTrackValueChanged_ = false;

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // components owns the ImageList created with it in InitializeComponent, so
                // disposing the container releases it.
                if (this.components != null)
                {
                    this.components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Shared by the Ok button and by Next on a final page. On any validation failure it shows
        /// a message, selects the page holding the field, focuses that field and returns without
        /// setting DialogResult, so the dialog stays open. The dialog closes only when the
        /// controller reports no problem.
        /// </summary>
        private void FinishConfiguration()
        {
            // The QuickSet path applies while the account is predefined and the page still exists.
            // It checks only the QuickSet e-mail and account name. Back is disabled there because
            // QuickSet is the first tab page.
            if ((account_ is Velnelin.Core.IPredefinedTransportAccount) && (!fastTrackRemoved_))
            {

                // The e-mail is trimmed, so whitespace alone counts as empty. The account name
                // below is tested as typed, without trimming.
                string emailTemp = txtFastTrackEmail.Text.Trim();

                if (emailTemp.Length == 0)
                {
                    XtraMessageBox.Show(this, "Please enter an e-mail address.", "Velnelin - Information", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    tabInfo.SelectedTabPage = tpFastTrack;
                    btnBack.Enabled = false;
                    txtFastTrackEmail.Focus();
                    return;
                }

                if (txtFastTrackAccountName.Text.Length == 0)
                {
                    XtraMessageBox.Show(this, "Please enter an account name.", "Velnelin - Information", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    tabInfo.SelectedTabPage = tpFastTrack;
                    btnBack.Enabled = false;
                    txtFastTrackAccountName.Focus();
                    return;
                }

                // Defaults the reply address to the general e-mail. The QuickSet e-mail handler
                // has already copied its text into txtEmail.
                if (txtReplyEmail.Text.Length == 0)
                {
                    txtReplyEmail.Text = txtEmail.Text;
                }

            }
            else
            {
                // Here QuickSet is absent, so General is page index 0 and Back is disabled.
                // Advanced is not the first page, so Back is enabled when the port checks fail.
                string emailTemp = txtEmail.Text.Trim();

                if (emailTemp.Length == 0)
                {
                    XtraMessageBox.Show(this, "Please enter an e-mail address.", "Velnelin - Information", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    tabInfo.SelectedTabPage = tpGeneral;
                    btnBack.Enabled = false;
                    txtEmail.Focus();
                    return;
                }

                if (txtAccountName.Text.Length == 0)
                {
                    XtraMessageBox.Show(this, "Please enter an account name.", "Velnelin - Information", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    tabInfo.SelectedTabPage = tpGeneral;
                    btnBack.Enabled = false;
                    txtAccountName.Focus();
                    return;
                }

                // The ports are only tested for emptiness here. Non-numeric text is caught at the
                // conversion further down.
                if (txtPopPort.Text.Length == 0)
                {
                    XtraMessageBox.Show(this, "Please enter a POP3 server port.", "Velnelin - Information", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    tabInfo.SelectedTabPage = tpAdvanced;
                    btnBack.Enabled = true;
                    txtPopPort.Focus();
                    return;
                }

                if (txtSmtpPort.Text.Length == 0)
                {
                    XtraMessageBox.Show(this, "Please enter a SMTP server port", "Velnelin - Information", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    tabInfo.SelectedTabPage = tpAdvanced;
                    btnBack.Enabled = true;
                    txtSmtpPort.Focus();
                    return;
                }
            }


            // Both paths read from the regular editors, because the QuickSet handlers keep those
            // editors in step with the QuickSet fields.
            account_.Name = txtAccountName.Text;
            account_.EmailAddress = txtEmail.Text;

            account_.ReplyAddress = txtReplyEmail.Text;
            account_.Organization = txtOrganization.Text;
            account_.IncomingServer.Address = txtPOP3Server.Text;
            account_.IncomingServer.AuthenticationInfo.User = txtPOP3User.Text;
            account_.IncomingServer.AuthenticationInfo.SavePassword = chkSavePassword.Checked;
            // The password is written only when it is to be remembered. Otherwise an empty string
            // replaces any password the clone held.
            if (chkSavePassword.Checked)
            {
                account_.IncomingServer.AuthenticationInfo.Pass = txtPOP3Pass.Text;
            }
            else
            {
                account_.IncomingServer.AuthenticationInfo.Pass = "";
            }
            account_.OutgoingServer.Address = txtSMTPServer.Text;
            account_.HumanReadableUserName = txtName.Text;
            // Convert.ToInt32 throws on text that is not numeric. The checks above only reject an
            // empty field, so such text is reported here and keeps the dialog open.
            try
            {
                account_.IncomingServer.Port = Convert.ToInt32(txtPopPort.EditValue);
                account_.OutgoingServer.Port = Convert.ToInt32(txtSmtpPort.EditValue);
            }
            catch (FormatException)
            {
                XtraMessageBox.Show(this, "Please enter a numeric server port.", "Velnelin - Information", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }
            account_.IncomingServer.UseSSL = chkPopSSL.Checked;
            account_.OutgoingServer.UseSSL = chkSmtpSSL.Checked;
            account_.DeleteMessages = chkDeleteMessage.Checked;
            // Active follows the "Receive All" check box.
            account_.Active = chkSendReceive.Checked;

            // Only plain authentication carries a user and password. For the other schemes, or
            // when authentication was cleared to null, the SMTP fields are ignored. As for POP3,
            // the password is stored only when it is to be remembered.
            if (account_.OutgoingServer.AuthenticationInfo is Velnelin.Core.IPlainAuthentication)
            {
                Velnelin.Core.IPlainAuthentication outgoingServerAuthentication = (Velnelin.Core.IPlainAuthentication)account_.OutgoingServer.AuthenticationInfo;
                outgoingServerAuthentication.User = txtSMTPUser.Text;
                outgoingServerAuthentication.SavePassword = chkSMTPSavePassword.Checked;
                outgoingServerAuthentication.Pass = chkSMTPSavePassword.Checked ? txtSMTPPass.Text : "";
            }

            // A null result means the account is valid. A non-null result's Description is shown
            // and the dialog stays open. The clone already holds the new values, and the next
            // attempt writes them again.
            Velnelin.Core.IAccountConfigResult result = controller_.ValidateAccount(account_);
            if (result == null)
            {
                DialogResult = DialogResult.OK;
            }
            else XtraMessageBox.Show(this, result.Description, "Velnelin");
        }

        /// <summary>
        /// Throws ArgumentException when the account is not an IPOP3TransportAccount, which
        /// includes a null account. Throws ArgumentNullException for a null controller. Returns the
        /// edited clone unless the dialog ends with Cancel, and null in that case.
        /// </summary>
        public Velnelin.Core.ITransportAccount Configure(Velnelin.Core.ITransportAccount account,
            Velnelin.Core.IAccountConfigController controller,
            Velnelin.Core.AccountConfigMode mode)
        {
            if (!(account is IPOP3TransportAccount))
            {
                throw new System.ArgumentException("Not a IPOP3TransportAccount", "account");
            }
            if (controller == null)
            {
                throw new System.ArgumentNullException("controller");
            }
            controller_ = controller;
            // Cloning keeps the caller's object unchanged on cancel. From here on every handler
            // reads and writes account_.
            account_ = (IPOP3TransportAccount)account.Clone();

            smtpAuthentication_ = null;

            // Raised while the editors are filled, so the change events fired by setting Text and
            // Checked do not remove QuickSet.
            fastTrackValueChanged_ = true;
            txtAccountName.Text = account_.Name;
            txtEmail.Text = account_.EmailAddress;
            txtReplyEmail.Text = account_.ReplyAddress;
            txtOrganization.Text = account_.Organization;
            txtPOP3Server.Text = account_.IncomingServer.Address;
            txtPOP3User.Text = account_.IncomingServer.AuthenticationInfo.User;
            txtPOP3Pass.Text = account_.IncomingServer.AuthenticationInfo.Pass;
            chkSavePassword.Checked = account_.IncomingServer.AuthenticationInfo.SavePassword;
            txtSMTPServer.Text = account_.OutgoingServer.Address;
            this.txtName.Text = account_.HumanReadableUserName;
            // Setting the SSL boxes fires handlers that overwrite the ports with defaults. The
            // ports are assigned after them, so the account's stored ports win.
            chkPopSSL.Checked = account_.IncomingServer.UseSSL;
            chkSmtpSSL.Checked = account_.OutgoingServer.UseSSL;
            // The ports go in as integers through EditValue, and FinishConfiguration converts them
            // back with Convert.ToInt32.
            txtPopPort.EditValue = account_.IncomingServer.Port;
            txtSmtpPort.EditValue = account_.OutgoingServer.Port;
            chkDeleteMessage.Checked = account_.DeleteMessages;

            // New accounts are included in "Receive All" by default; existing ones keep their
            // Active value.
            if (mode == Velnelin.Core.AccountConfigMode.NewAccount)
            {
                chkSendReceive.Checked = true;
            }
            else
            {
                chkSendReceive.Checked = account_.Active;
            }

            // Runs while the suppression flag is still set. It reflects the outgoing server's
            // current authentication in the check boxes.
            SetupSmtpAuthUI();

            // Tab headers are hidden, so pages change only through the nav-bar items or Back/Next.
            tabInfo.ShowTabHeader = DevExpress.Utils.DefaultBoolean.False;

            // A new account gets the wizard: the nav bar is hidden, Back/Next replace Ok, and the
            // form shrinks to the tab control's width. Editing an account shows the nav bar and
            // Ok.
            if (mode == Velnelin.Core.AccountConfigMode.NewAccount)
            {
                Width = tabInfo.Width;
                nbConfig.Visible = false;
                btnBack.Visible = true;
                btnNext.Visible = true;
                btnOk.Visible = false;
            }
            else
            {
                nbConfig.Visible = true;
                btnBack.Visible = false;
                btnNext.Visible = false;
                btnOk.Visible = true;
            }
            // Cleared before the QuickSet editors are filled. Each QuickSet handler raises the
            // flag itself around its copy, so the values flow into the regular editors without
            // removing QuickSet.
            fastTrackValueChanged_ = false;
            if (account_ is Velnelin.Core.IPredefinedTransportAccount)
            {
                Velnelin.Core.IPredefinedTransportAccount predefAccount = account_ as Velnelin.Core.IPredefinedTransportAccount;

                tagFastTrackAccountSettings.Text = string.Format("{0} Account Settings", predefAccount.ProviderName);
                if (mode == Velnelin.Core.AccountConfigMode.NewAccount)
                {
                    // For example, provider "X" with suffix "x.org" gives the name "X Account" and
                    // the e-mail "@x.org". That e-mail is too short to derive a user name, so only
                    // txtEmail receives it. Next reads Finish because the QuickSet page submits
                    // directly.
                    txtFastTrackAccountName.Text = string.Format("{0} Account", predefAccount.ProviderName);
                    txtFastTrackEmail.Text = string.Format("@{0}", predefAccount.EmailSuffix);
                    chkFastTrackSavePassword.Checked = false;
                    chkFastTrackIncludeAccount.Checked = true;
                    btnNext.Text = "&Finish";
                }
                else
                {
                    // When editing, the regular values are copied into QuickSet. Each copy flows
                    // back through the QuickSet handlers into the same regular editor with the
                    // same value.
                    txtFastTrackAccountName.Text = txtAccountName.Text;
                    txtFastTrackHumanReadableName.Text = txtName.Text;
                    txtFastTrackEmail.Text = txtEmail.Text;
                    chkFastTrackSavePassword.Checked = chkSavePassword.Checked;
                    chkFastTrackIncludeAccount.Checked = chkSendReceive.Checked;
                    txtFastTrackPassword.Text = txtPOP3Pass.Text;
                }
                btnFastTrack.Visible = true;
                tpFastTrack.PageVisible = true;
                tabInfo.SelectedTabPage = tpFastTrack;
                txtFastTrackHumanReadableName.Focus();
            }
            else
            {
                // Non-predefined accounts never see QuickSet. Removing the page makes General page
                // index 0 for the wizard.
                RemoveFastTrack();
            }


            // ShowDialog blocks. Only FinishConfiguration sets OK. The Cancel button, which is
            // also the form's CancelButton, and closing the window both give Cancel.
            if (ShowDialog() != DialogResult.Cancel)
            {
                return account_;
            }
            return null;

        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            FinishConfiguration();
        }

        /// <summary>
        /// Unchecking sets the outgoing authentication to null, so FinishConfiguration then skips
        /// the SMTP credentials. Checking again restores nothing until a radio option is chosen
        /// again.
        /// </summary>
        private void chkSMTPAuthentication_CheckedChanged(object sender, EventArgs e)
        {
            if (chkSMTPAuthentication.Checked)
            {
                grpSMTPAuth.Enabled = true;
            }
            else
            {
                grpSMTPAuth.Enabled = false;
                account_.OutgoingServer.AuthenticationInfo = null;
            }
            if (!fastTrackValueChanged_)
                RemoveFastTrack();

        }

        /// <summary>
        /// The user and password group is usable only while "Log on using" is selected.
        /// </summary>
        private void chkSMTPAccount_CheckedChanged(object sender, EventArgs e)
        {
            if (chkSMTPAccount.Checked)
            {
                grpSMTPPlain.Enabled = true;
            }
            else
            {
                grpSMTPPlain.Enabled = false;
            }
            if (!fastTrackValueChanged_)
                RemoveFastTrack();

        }

        /// <summary>
        /// Searches the server's supported authentications for the first description whose type
        /// equals the given interface. It creates a new authentication from that description's Id,
        /// installs it on the outgoing server and returns true. If none matches, it returns false
        /// and leaves the current authentication in place. Because the object is new, user and
        /// password from the previous object are not carried over.
        /// </summary>
        private bool SetSmtpAuthentication(Type type)
        {
            foreach (Velnelin.Core.IAuthenticationDescription desc in account_.OutgoingServer.Authentications)
            {
                if (desc.AuthenticationType == type)
                {
                    smtpAuthentication_ = account_.OutgoingServer.CreateAuthentication(desc.Id);
                    account_.OutgoingServer.AuthenticationInfo = smtpAuthentication_;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Maps the current outgoing authentication to the check boxes by matching its Id against
        /// the supported descriptions. Null unchecks authentication. If the Id matches nothing, or
        /// matches a type other than the three handled, no option is checked.
        /// </summary>
        private void SetupSmtpAuthUI()
        {
            Velnelin.Core.IServerAuthentication auth = account_.OutgoingServer.AuthenticationInfo;
            smtpAuthentication_ = auth;

            if (auth == null)
            {
                chkSMTPAuthentication.Checked = false;
            }
            else
            {
                foreach (Velnelin.Core.IAuthenticationDescription desc in account_.OutgoingServer.Authentications)
                {
                    if (desc.Id == auth.Id)
                    {
                        if (desc.AuthenticationType == typeof(Velnelin.Core.IPlainAuthentication))
                        {
                            chkSMTPAccount.Checked = true;
                            chkSMTPAuthentication.Checked = true;
                            Velnelin.Core.IPlainAuthentication plain = (Velnelin.Core.IPlainAuthentication)auth;
                            txtSMTPUser.Text = plain.User;
                            txtSMTPPass.Text = plain.Pass;
                            chkSMTPSavePassword.Checked = plain.SavePassword;
                            return;
                        }
                        else if (desc.AuthenticationType == typeof(Velnelin.Core.IPBSAuthentication))
                        {
                            chkSMTPFirstPOP.Checked = true;
                            chkSMTPAuthentication.Checked = true;
                            return;
                        }
                        else if (desc.AuthenticationType == typeof(Velnelin.Core.IReuseOtherAuthentication))
                        {
                            chkSMTPUsePOP.Checked = true;
                            chkSMTPAuthentication.Checked = true;
                            return;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// EditValueChanging runs before the radio changes state. Cancelling it keeps the previous
        /// selection when the provider lacks this scheme. Only a change to true swaps the
        /// authentication, so deselection caused by a sibling leaves it alone.
        /// </summary>
        private void chkSMTPUsePOP_EditValueChanging(object sender, DevExpress.XtraEditors.Controls.ChangingEventArgs e)
        {
            if ((bool)e.NewValue)
            {
                if (!SetSmtpAuthentication(typeof(Velnelin.Core.IReuseOtherAuthentication)))
                {
                    e.Cancel = true;
                    XtraMessageBox.Show(this, "The provider doesnt support that type of authentication", "Velnelin - Information");
                }
            }
        }

        /// <summary>
        /// Same rule for plain authentication; on success the user and password group is enabled by
        /// chkSMTPAccount_CheckedChanged.
        /// </summary>
        private void chkSMTPAccount_EditValueChanging(object sender, DevExpress.XtraEditors.Controls.ChangingEventArgs e)
        {
            if ((bool)e.NewValue)
            {
                if (!SetSmtpAuthentication(typeof(Velnelin.Core.IPlainAuthentication)))
                {
                    XtraMessageBox.Show(this, "The provider doesnt support that type of authentication", "Velnelin - Information");
                    e.Cancel = true;
                }
            }
        }

        /// <summary>
        /// Same rule for the scheme chosen by logging on to the incoming server before sending.
        /// </summary>
        private void chkSMTPFirstPOP_EditValueChanging(object sender, DevExpress.XtraEditors.Controls.ChangingEventArgs e)
        {
            if ((bool)e.NewValue)
            {
                if (!SetSmtpAuthentication(typeof(Velnelin.Core.IPBSAuthentication)))
                {
                    XtraMessageBox.Show(this, "The provider doesnt support that type of authentication", "Velnelin - Information");
                    e.Cancel = true;
                }
            }
        }

        private void btnGeneral_LinkClicked(object sender, DevExpress.XtraNavBar.NavBarLinkEventArgs e)
        {
            tabInfo.SelectedTabPage = tpGeneral;
        }

        private void btnIncoming_LinkClicked(object sender, DevExpress.XtraNavBar.NavBarLinkEventArgs e)
        {
            tabInfo.SelectedTabPage = tpIncoming;
        }

        /// <summary>
        /// Restores the standard POP3 port: 995 when SSL is checked, 110 otherwise.
        /// </summary>
        private void btnResetPopPort_Click(object sender, EventArgs e)
        {
            if (chkPopSSL.Checked)
            {
                txtPopPort.EditValue = 995;
            }
            else
            {
                txtPopPort.EditValue = 110;
            }
            if (!fastTrackValueChanged_)
                RemoveFastTrack();
        }

        /// <summary>
        /// Restores the standard SMTP port: 465 when SSL is checked, 25 otherwise.
        /// </summary>
        private void btnResetSmtpPort_Click(object sender, EventArgs e)
        {
            if (chkSmtpSSL.Checked)
            {
                txtSmtpPort.EditValue = 465;
            }
            else
            {
                txtSmtpPort.EditValue = 25;
            }
            if (!fastTrackValueChanged_)
                RemoveFastTrack();
        }

        private void btnOutgoing_LinkClicked(object sender, DevExpress.XtraNavBar.NavBarLinkEventArgs e)
        {
            tabInfo.SelectedTabPage = tpOutgoing;
        }

        private void btnAdvanced_LinkClicked(object sender, DevExpress.XtraNavBar.NavBarLinkEventArgs e)
        {
            tabInfo.SelectedTabPage = tpAdvanced;
        }

        /// <summary>
        /// Toggling SSL replaces any custom port with the matching default, just as the Reset
        /// button does.
        /// </summary>
        private void chkPopSSL_CheckedChanged(object sender, EventArgs e)
        {
            if (chkPopSSL.Checked)
            {
                txtPopPort.EditValue = 995;
            }
            else
            {
                txtPopPort.EditValue = 110;
            }
            if (!fastTrackValueChanged_)
                RemoveFastTrack();

        }

        /// <summary>
        /// Enabling the password box also selects its text and focuses it, so the user can type
        /// over the old value.
        /// </summary>
        private void chkSavePassword_CheckedChanged(object sender, EventArgs e)
        {
            txtPOP3Pass.Enabled = chkSavePassword.Checked;
            if (txtPOP3Pass.Enabled)
            {
                txtPOP3Pass.SelectAll();
                txtPOP3Pass.Focus();
            }

            if (!fastTrackValueChanged_)
                RemoveFastTrack();

        }

        /// <summary>
        /// Steps back one page index and disables Back on the first page. The indices are those
        /// left after RemoveFastTrack, if it has run.
        /// </summary>
        private void btnBack_Click(object sender, EventArgs e)
        {
            tabInfo.SelectedTabPageIndex = tabInfo.SelectedTabPageIndex - 1;
            if (tabInfo.SelectedTabPageIndex == 0)
            {
                btnBack.Enabled = false;
            }
        }

        /// <summary>
        /// QuickSet and Advanced are the final wizard pages, so Next submits from either of them.
        /// Any other page advances one index.
        /// </summary>
        private void btnNext_Click(object sender, EventArgs e)
        {
            if (tabInfo.SelectedTabPage == tpFastTrack)
            {
                FinishConfiguration();
            }
            else if (tabInfo.SelectedTabPage == this.tpAdvanced)
            {
                FinishConfiguration();
            }
            else
            {
                tabInfo.SelectedTabPageIndex = tabInfo.SelectedTabPageIndex + 1;
                btnBack.Enabled = true;
            }
        }

        private void txtEmail_Leave(object sender, EventArgs e)
        {
            Velnelin.Core.IPredefinedTransportAccount predefAccount = account_ as Velnelin.Core.IPredefinedTransportAccount;
            if (predefAccount != null)
            {
                string emailDomain = string.Format("@{0}", predefAccount.EmailSuffix);

                if ((txtPOP3User.Text.Length == 0) && txtEmail.Text.EndsWith(emailDomain) && (txtEmail.Text.Length > emailDomain.Length))
                {
                    if (predefAccount.ProviderName == "Gmail")
                    {
                        txtPOP3User.Text = txtEmail.Text;
                    }
                    else
                    {
                        txtPOP3User.Text = txtEmail.Text.Replace(emailDomain, "");
                    }
                }

                // The reply address follows the e-mail when it is empty or still holds only the
                // prefilled "@suffix".
                if ((txtEmail.Text.Length > emailDomain.Length) && ((txtReplyEmail.Text.Length == 0) || (txtReplyEmail.Text == emailDomain)))
                {
                    txtReplyEmail.Text = txtEmail.Text;
                }
            }
            else
            {
                if (txtReplyEmail.Text.Length == 0)
                {
                    txtReplyEmail.Text = txtEmail.Text;
                }

            }
        }

        /// <summary>
        /// Re-syncs each password box's enabled state with its remember check box whenever its page
        /// is shown.
        /// </summary>
        private void tabInfo_SelectedPageChanged(object sender, DevExpress.XtraTab.TabPageChangedEventArgs e)
        {
            if (e.Page == tpIncoming)
            {
                txtPOP3Pass.Enabled = chkSavePassword.Checked;
            }
            else if (e.Page == tpOutgoing)
            {
                txtSMTPPass.Enabled = chkSMTPSavePassword.Checked;
            }
        }

        /// <summary>
        /// Sets the enabled state of both password boxes. When both are enabled, focus ends on the
        /// POP3 box because it is focused last.
        /// </summary>
        private void chkSMTPSavePassword_CheckedChanged(object sender, EventArgs e)
        {
            txtSMTPPass.Enabled = chkSMTPSavePassword.Checked;
            if (txtSMTPPass.Enabled)
            {
                txtSMTPPass.SelectAll();
                txtSMTPPass.Focus();
            }
            txtPOP3Pass.Enabled = chkSavePassword.Checked;
            if (txtPOP3Pass.Enabled)
            {
                txtPOP3Pass.SelectAll();
                txtPOP3Pass.Focus();
            }
            if (!fastTrackValueChanged_)
                RemoveFastTrack();
        }

        /// <summary>
        /// Same default-port rule as the SMTP Reset button.
        /// </summary>
        private void chkSmtpSSL_CheckedChanged(object sender, EventArgs e)
        {
            if (chkSmtpSSL.Checked)
            {
                txtSmtpPort.EditValue = 465;
            }
            else
            {
                txtSmtpPort.EditValue = 25;
            }
            if (!fastTrackValueChanged_)
                RemoveFastTrack();
        }

        private void txtEmail_Enter(object sender, EventArgs e)
        {
            if (txtEmail.Text.StartsWith("@"))
            {
                txtEmail.SelectionLength = 0;
                txtEmail.SelectionStart = 0;
            }
        }

        private void txtName_Leave(object sender, EventArgs e)
        {
            Velnelin.Core.IPredefinedTransportAccount predefAccount = account_ as Velnelin.Core.IPredefinedTransportAccount;
            if ((predefAccount != null) && (predefAccount.CanConvertNameToLogin))
            {
                string emailDomain = string.Format("@{0}", predefAccount.EmailSuffix);
                string emailName = txtName.Text.Trim();

                if ((emailName.Length > 0) && (txtEmail.Text == emailDomain))
                {
                    string login = predefAccount.ConvertNameToLogin(emailName);
                    if (!(login.EndsWith(emailDomain)))
                    {
                        login = string.Format("{0}{1}", login, emailDomain);
                    }
                    txtEmail.Text = login;
                }
            }

        }

        /// <summary>
        /// This handler and the other regular-editor handlers below share one rule: a change made
        /// while the flag is false removes QuickSet.
        /// </summary>
        private void txtName_EditValueChanged(object sender, EventArgs e)
        {
            if (!fastTrackValueChanged_)
                RemoveFastTrack();
        }

        private void txtEmail_EditValueChanged(object sender, EventArgs e)
        {
            if (!fastTrackValueChanged_)
                RemoveFastTrack();
        }

        private void label21_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// The QuickSet handlers all copy in the same way. They raise the flag, copy into the
        /// regular editor and clear the flag, so the regular editor's own handler keeps QuickSet.
        /// </summary>
        private void txtFastTrackAccountName_EditValueChanged(object sender, EventArgs e)
        {
            fastTrackValueChanged_ = true;
            this.txtAccountName.Text = this.txtFastTrackAccountName.Text;
            fastTrackValueChanged_ = false;
        }

        private void txtFastTrackHumanReadableName_EditValueChanged(object sender, EventArgs e)
        {
            fastTrackValueChanged_ = true;
            this.txtName.Text = this.txtFastTrackHumanReadableName.Text;
            fastTrackValueChanged_ = false;
        }

        private void txtFastTrackEmail_EditValueChanged(object sender, EventArgs e)
        {
            Velnelin.Core.IPredefinedTransportAccount predefAccount = account_ as Velnelin.Core.IPredefinedTransportAccount;
            string emailDomain = string.Format("@{0}", predefAccount.EmailSuffix);

            string previousLogin = (predefAccount.ProviderName == "Gmail") ? this.txtEmail.Text : this.txtEmail.Text.Replace(emailDomain, "");
            if (((this.txtFastTrackUserName.Text.Length == 0) || (this.txtFastTrackUserName.Text == previousLogin)) && txtFastTrackEmail.Text.EndsWith(emailDomain) && (txtFastTrackEmail.Text.Length > emailDomain.Length))
            {
                fastTrackValueChanged_ = true;
                if (predefAccount.ProviderName == "Gmail")
                {
                    // Setting the QuickSet user name fires its own handler, which copies the value
                    // into txtPOP3User.
                    this.txtFastTrackUserName.Text = this.txtFastTrackEmail.Text;
                }
                else
                {
                    this.txtFastTrackUserName.Text = this.txtFastTrackEmail.Text.Replace(emailDomain, "");
                }
                fastTrackValueChanged_ = false;
            }

            fastTrackValueChanged_ = true;
            this.txtEmail.Text = this.txtFastTrackEmail.Text;
            fastTrackValueChanged_ = false;
        }

        private void txtFastTrackUserName_EditValueChanged(object sender, EventArgs e)
        {
            fastTrackValueChanged_ = true;
            this.txtPOP3User.Text = this.txtFastTrackUserName.Text;
            fastTrackValueChanged_ = false;
        }

        private void txtFastTrackPassword_EditValueChanged(object sender, EventArgs e)
        {
            fastTrackValueChanged_ = true;
            this.txtPOP3Pass.Text = this.txtFastTrackPassword.Text;
            fastTrackValueChanged_ = false;
        }

        /// <summary>
        /// Drives the regular remember box and the enabled state of all three password boxes. The
        /// chkSavePassword handler runs under the raised flag, so QuickSet stays.
        /// </summary>
        private void txtFastTrackSavePassword_CheckedChanged(object sender, EventArgs e)
        {
            fastTrackValueChanged_ = true;
            bool passwordEnable = chkFastTrackSavePassword.Checked;
            chkSavePassword.Checked = this.txtFastTrackPassword.Enabled = passwordEnable;
            txtPOP3Pass.Enabled = passwordEnable;
            txtSMTPPass.Enabled = passwordEnable;
            fastTrackValueChanged_ = false;
            this.txtFastTrackPassword.SelectAll();
            this.txtFastTrackPassword.Focus();

        }

        private void chkFastTrackIncludeAccount_CheckedChanged(object sender, EventArgs e)
        {
            fastTrackValueChanged_ = true;
            chkSendReceive.Checked = chkFastTrackIncludeAccount.Checked;
            fastTrackValueChanged_ = false;
        }

        private void txtFastTrackEmail_Enter(object sender, EventArgs e)
        {
            if (txtFastTrackEmail.Text.StartsWith("@"))
            {
                txtFastTrackEmail.SelectionLength = 0;
                txtFastTrackEmail.SelectionStart = 0;
            }
        }

        private void txtFastTrackHumanReadableName_Leave(object sender, EventArgs e)
        {
            Velnelin.Core.IPredefinedTransportAccount predefAccount = account_ as Velnelin.Core.IPredefinedTransportAccount;
            string emailDomain = string.Format("@{0}", predefAccount.EmailSuffix);
            string emailName = txtFastTrackHumanReadableName.Text.Trim();

            if ((emailName.Length > 0) && (txtFastTrackEmail.Text == emailDomain))
            {
                string login = predefAccount.ConvertNameToLogin(emailName);
                if (!(login.EndsWith(emailDomain)))
                {
                    login = string.Format("{0}{1}", login, emailDomain);
                }
                fastTrackValueChanged_ = true;
                txtFastTrackEmail.Text = login;
                fastTrackValueChanged_ = false;
            }
        }

        private void txtAccountName_EditValueChanged(object sender, EventArgs e)
        {
            if (!fastTrackValueChanged_)
                RemoveFastTrack();
        }

        private void chkSendReceive_CheckedChanged(object sender, EventArgs e)
        {
            if (!fastTrackValueChanged_)
                RemoveFastTrack();
        }

        private void txtPOP3User_EditValueChanged(object sender, EventArgs e)
        {
            if (!fastTrackValueChanged_)
                RemoveFastTrack();
        }

        private void txtPOP3Pass_EditValueChanged(object sender, EventArgs e)
        {
            if (!fastTrackValueChanged_)
                RemoveFastTrack();
        }

        /// <summary>
        /// Focus is set again after the form is shown, because the call in Configure runs before
        /// ShowDialog makes the form visible.
        /// </summary>
        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            if ((account_ is Velnelin.Core.IPredefinedTransportAccount) && (tabInfo.SelectedTabPage == tpFastTrack))
            {
                txtFastTrackHumanReadableName.Focus();
            }
        }

        private void btnFastTrack_LinkClicked(object sender, DevExpress.XtraNavBar.NavBarLinkEventArgs e)
        {
            tabInfo.SelectedTabPage = tpFastTrack;
        }

        /// <summary>
        /// Runs at most once because of fastTrackRemoved_. It removes the nav item and the page and
        /// restores the Next caption. After removal, the wizard starts at General and validation
        /// uses the full pages.
        /// </summary>
        private void RemoveFastTrack()
        {
            if (!fastTrackRemoved_)
            {
                this.nbConfig.Items.Remove(this.btnFastTrack);
                tabInfo.TabPages.Remove(tpFastTrack);
                btnNext.Text = "&Next";
                fastTrackRemoved_ = true;
            }
        }

        private void txtPOP3Server_EditValueChanged(object sender, EventArgs e)
        {
            if (!fastTrackValueChanged_)
                RemoveFastTrack();
        }

        private void txtSMTPServer_EditValueChanged(object sender, EventArgs e)
        {
            if (!fastTrackValueChanged_)
                RemoveFastTrack();
        }

        private void chkSMTPUsePOP_CheckedChanged(object sender, EventArgs e)
        {
            if (!fastTrackValueChanged_)
                RemoveFastTrack();
        }

        private void txtSMTPUser_EditValueChanged(object sender, EventArgs e)
        {
            if (!fastTrackValueChanged_)
                RemoveFastTrack();
        }

        private void txtSMTPPass_EditValueChanged(object sender, EventArgs e)
        {
            if (!fastTrackValueChanged_)
                RemoveFastTrack();
        }

        private void chkSMTPFirstPOP_CheckedChanged(object sender, EventArgs e)
        {
            if (!fastTrackValueChanged_)
                RemoveFastTrack();
        }

        /// <summary>
        /// A port change removes QuickSet, including one made by the SSL and Reset handlers while
        /// the flag is clear.
        /// </summary>
        private void txtPopPort_EditValueChanged(object sender, EventArgs e)
        {
            if (!fastTrackValueChanged_)
                RemoveFastTrack();

        }

        private void chkDeleteMessage_CheckedChanged(object sender, EventArgs e)
        {
            if (!fastTrackValueChanged_)
                RemoveFastTrack();
        }

        private void txtSmtpPort_EditValueChanged(object sender, EventArgs e)
        {
            if (!fastTrackValueChanged_)
                RemoveFastTrack();
        }


    }
}
