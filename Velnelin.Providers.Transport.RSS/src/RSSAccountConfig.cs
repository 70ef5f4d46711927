/*
 * Modal dialog that edits an RSS account's name, feed URL and its inclusion in Receive All.
 * Configure checks its arguments, clones the account, fills the fields and shows the dialog. Ok
 * runs FinishConfiguration, which requires both text fields, writes them into the clone and asks
 * the controller to validate it. The dialog closes with OK only when validation returns null, and
 * Configure then returns the edited clone. Cancel returns null and leaves the caller's account
 * untouched.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Velnelin.Core;


namespace Velnelin.Providers.Transport.RSS
{
	///<summary>
	/// Provides configuration user interface services for RSS accounts.
	///</summary>
	public class RSSAccountConfig : DevExpress.XtraEditors.XtraForm
	{
		private DevExpress.XtraEditors.SimpleButton btnOk;
		private DevExpress.XtraEditors.SimpleButton btnCancel;
		private DevExpress.XtraTab.XtraTabControl tabInfo;
		private DevExpress.XtraTab.XtraTabPage tpGeneral;
		private System.Windows.Forms.Label label14;
		private System.Windows.Forms.Label label1;
		private DevExpress.XtraEditors.TextEdit txtAccountName;
		private System.Windows.Forms.Label label2;
		private DevExpress.XtraEditors.TextEdit txtServer;
		private DevExpress.XtraEditors.CheckEdit chkSendReceive;

		///<summary>
		/// Required designer variable.
		///</summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// The clone being edited, never the caller's own object.
		/// </summary>
		private IRSSTransportAccount account_;
		/// <summary>
		/// Set by Configure and used by FinishConfiguration, so Configure must run before Ok can be
		/// pressed.
		/// </summary>
		private IAccountConfigController controller_;

		public RSSAccountConfig()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		///<summary>
		/// Clean up any resources being used.
		///</summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		///<summary>
		/// Required method for Designer support.
		///</summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RSSAccountConfig));
			this.btnOk = new DevExpress.XtraEditors.SimpleButton();
			this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
			this.tabInfo = new DevExpress.XtraTab.XtraTabControl();
			this.tpGeneral = new DevExpress.XtraTab.XtraTabPage();
			this.chkSendReceive = new DevExpress.XtraEditors.CheckEdit();
			this.label14 = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.txtAccountName = new DevExpress.XtraEditors.TextEdit();
			this.label2 = new System.Windows.Forms.Label();
			this.txtServer = new DevExpress.XtraEditors.TextEdit();
			DevExpress.XtraEditors.PanelControl panelControl1 = new DevExpress.XtraEditors.PanelControl();
			((System.ComponentModel.ISupportInitialize)(panelControl1)).BeginInit();
			panelControl1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.tabInfo)).BeginInit();
			this.tabInfo.SuspendLayout();
			this.tpGeneral.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.chkSendReceive.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtAccountName.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtServer.Properties)).BeginInit();
			this.SuspendLayout();
			// 
			// panelControl1
			// 
			panelControl1.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
			panelControl1.Controls.Add(this.btnOk);
			panelControl1.Controls.Add(this.btnCancel);
			panelControl1.Dock = System.Windows.Forms.DockStyle.Bottom;
			panelControl1.Location = new System.Drawing.Point(0, 235);
			panelControl1.Name = "panelControl1";
			panelControl1.Size = new System.Drawing.Size(450, 37);
			panelControl1.TabIndex = 2;
			panelControl1.Text = "panelControl1";
			// 
			// btnOk
			// 
			this.btnOk.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
			this.btnOk.Location = new System.Drawing.Point(370, 6);
			this.btnOk.Name = "btnOk";
			this.btnOk.Size = new System.Drawing.Size(75, 23);
			this.btnOk.TabIndex = 3;
			this.btnOk.Text = "Ok";
			this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(4, 7);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(75, 23);
			this.btnCancel.TabIndex = 2;
			this.btnCancel.Text = "Cancel";
			// 
			// tabInfo
			// 
			this.tabInfo.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tabInfo.Location = new System.Drawing.Point(0, 0);
			this.tabInfo.Name = "tabInfo";
			this.tabInfo.SelectedTabPage = this.tpGeneral;
			this.tabInfo.Size = new System.Drawing.Size(450, 235);
			this.tabInfo.TabIndex = 3;
			this.tabInfo.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
																					this.tpGeneral});
			// 
			// tpGeneral
			// 
			this.tpGeneral.Controls.AddRange(new System.Windows.Forms.Control[] {
																				   this.chkSendReceive,
																				   this.label14,
																				   this.label1,
																				   this.txtAccountName,
																				   this.label2,
																				   this.txtServer});
			this.tpGeneral.Name = "tpGeneral";
			this.tpGeneral.Size = new System.Drawing.Size(441, 205);
			this.tpGeneral.Text = "General";
			// 
			// chkSendReceive
			// 
			this.chkSendReceive.Location = new System.Drawing.Point(7, 176);
			this.chkSendReceive.Name = "chkSendReceive";
			this.chkSendReceive.Properties.Caption = "Include this account when performing \'Receive All\'.";
			this.chkSendReceive.Size = new System.Drawing.Size(323, 18);
			this.chkSendReceive.TabIndex = 10;
			// 
			// label14
			// 
			this.label14.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.label14.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
			this.label14.Location = new System.Drawing.Point(6, 9);
			this.label14.Name = "label14";
			this.label14.Size = new System.Drawing.Size(422, 20);
			this.label14.TabIndex = 8;
			this.label14.Text = "General account settings";
			// 
			// label1
			// 
			this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.label1.Location = new System.Drawing.Point(6, 50);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(422, 20);
			this.label1.TabIndex = 1;
			this.label1.Text = "Type the name by which you would like to refer to this account";
			// 
			// txtAccountName
			// 
			this.txtAccountName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.txtAccountName.EditValue = "";
			this.txtAccountName.Location = new System.Drawing.Point(7, 71);
			this.txtAccountName.Name = "txtAccountName";
			this.txtAccountName.Size = new System.Drawing.Size(422, 20);
			this.txtAccountName.TabIndex = 0;
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(6, 112);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(87, 13);
			this.label2.TabIndex = 1;
			this.label2.Text = "RSS Server URL:";
			// 
			// txtServer
			// 
			this.txtServer.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.txtServer.EditValue = "";
			this.txtServer.Location = new System.Drawing.Point(7, 128);
			this.txtServer.Name = "txtServer";
			this.txtServer.Size = new System.Drawing.Size(422, 20);
			this.txtServer.TabIndex = 0;
			this.txtServer.ToolTipIconType = DevExpress.Utils.ToolTipIconType.Asterisk;
			// 
			// RSSAccountConfig
			// 
			this.AcceptButton = this.btnOk;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(450, 272);
			this.Controls.Add(this.tabInfo);
			this.Controls.Add(panelControl1);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "RSSAccountConfig";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "RSS Account Configuration";
			((System.ComponentModel.ISupportInitialize)(panelControl1)).EndInit();
			panelControl1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.tabInfo)).EndInit();
			this.tabInfo.ResumeLayout(false);
			this.tpGeneral.ResumeLayout(false);
			this.tpGeneral.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.chkSendReceive.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtAccountName.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtServer.Properties)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		#region Configuration

		///<summary>
		/// Configures the account through the dialog.  This method
		/// is synchronous and does not return until the dialog is closed.
		///</summary>
		///<param name="account">A transport account.</param>
		///<param name="controller">The controller object that manages validation
		/// and updates for changes in the account.</param>
		///<param name="mode">Whether the account is new or to be updated.</param>
		///<returns>The complete and valid configured account, or <b>null</b> if the
		/// dialog was cancelled.</returns>
		public Velnelin.Core.ITransportAccount Configure(Velnelin.Core.ITransportAccount account, IAccountConfigController controller, AccountConfigMode mode)
		{
			if (! (account is IRSSTransportAccount))
			{
				// Checked before the cast below, so a wrong account type fails with an
				// ArgumentException rather than an InvalidCastException.
				throw new System.ArgumentException("Not a IRSSTransportAccount", "account");
			}

			if (controller == null)
			{
				throw new System.ArgumentNullException("controller");
			}

			controller_ = controller;
			// Editing a clone keeps a cancelled dialog from changing the caller's account.
			account_ = (IRSSTransportAccount) account.Clone();

			// For any other mode the fields keep their designer defaults: empty text and an
			// unchecked box.
			if (mode == AccountConfigMode.New || mode == AccountConfigMode.Edit)
			{
				txtAccountName.Text = account_.Name;

				txtServer.Text = account_.Server;

				chkSendReceive.Checked = account_.Active;
			}
			
			if (ShowDialog() == DialogResult.Cancel)
			{ 
				return null;
			}

			return account_;
		}

		#endregion

		#region Event handlers

		/// <summary>
		/// btnOk has no DialogResult of its own, so the form stays open until FinishConfiguration
		/// sets one.
		/// </summary>
		private void btnOk_Click(object sender, System.EventArgs e)
		{
			FinishConfiguration();
		}

		#endregion

		#region Non-Event Data Entry Helpers 

		private void FinishConfiguration()
		{
			IAccountConfigResult result;

			// Only an empty string is rejected; text made only of spaces passes this check.
			if (txtAccountName.Text.Length == 0)
			{
				XtraMessageBox.Show(this, "Please enter an account name.", "Velnelin - Information", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				tabInfo.SelectedTabPage = tpGeneral;
				txtAccountName.Focus();
				return;
			}

			if (txtServer.Text.Length == 0	)
			{
				XtraMessageBox.Show(this, "Please enter a RSS server URL.", "Velnelin - Information", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				tabInfo.SelectedTabPage = tpGeneral;
				txtServer.Focus();
				return;
			}

			// The clone is updated before validation. If validation fails, it keeps these values
			// until the next Ok overwrites them.
			account_.Name = txtAccountName.Text;
			account_.Server = txtServer.Text;
			account_.Active = chkSendReceive.Checked;
			result = controller_.ValidateAccount(account_);

			// A null result means the account is valid. Otherwise its Description is shown and the
			// dialog stays open for correction.
			if (result == null)
			{   
				DialogResult = DialogResult.OK;
			}
			else
				XtraMessageBox.Show(this, result.Description, "Velnelin");
		}
		#endregion
	}
}
