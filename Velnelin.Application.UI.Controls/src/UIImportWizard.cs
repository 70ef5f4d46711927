/*
 * Runs a modal first-run wizard that moves through tab pages with hidden headers in a fixed order:
 * intro, account import, data import, finish. Each Next click checks which page is shown to pick
 * the next step. Both buttons are disabled while work runs, and Yield is called on the shell so
 * that title and page changes appear before slow calls. Selected accounts are added to the shell's
 * account manager and saved, then the contact and e-mail import runs while Next acts as a cancel
 * button. After the form closes, callers read ImportedAccounts, ImportedMessages and
 * ReviewImportedAccounts to learn what was done.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using Velnelin.Core;
using Velnelin.Application.ObjectModel;

namespace Velnelin.Application.UI.Controls
{
	public class UIImportWizard : DevExpress.XtraEditors.XtraForm
	{
		private DevExpress.XtraTab.XtraTabControl tabs_;
		private DevExpress.XtraTab.XtraTabPage tpIntro;
		private DevExpress.XtraTab.XtraTabPage tpImportData;
		private DevExpress.XtraEditors.SimpleButton btnClose;
		private DevExpress.XtraEditors.SimpleButton btnNext;
		private DevExpress.XtraEditors.PanelControl panel_;
		private DevExpress.XtraTab.XtraTabPage tpImportAccounts;
		private Velnelin.Application.UI.Controls.Accounts.ImportAccountsControl accountImportCtl_;
		private CommonImportControl dataImportCtl_;
		private DevExpress.XtraEditors.LabelControl labelControl1;
		private DevExpress.XtraEditors.LabelControl labelControl3;
		private DevExpress.XtraEditors.LabelControl tagTitle;
		private DevExpress.XtraTab.XtraTabPage tpFinish;
		private DevExpress.XtraEditors.LabelControl labelControl5;
		private DevExpress.XtraEditors.CheckEdit chkReviewAccounts;
		private System.ComponentModel.IContainer components = null;

		private IShell shell_ = null;
		/// <summary>
		/// Set only after at least one selected account has been added and saved.
		/// </summary>
		private bool accountsImported_ = false;

		public UIImportWizard(IShell shell)
		{
			InitializeComponent();

			// With no control box, the Close button (or Escape, via CancelButton) is the only way
			// out, and it returns OK even when the user leaves early.
			ControlBox = false;
			btnClose.DialogResult = DialogResult.OK;
			CancelButton = btnClose;
			btnNext.Click += new EventHandler(OnNextClick);
			btnClose.Click += new EventHandler(OnCloseClick);

			tagTitle.Text = "Welcome to Velnelin!";

			shell_ = shell;

			tabs_.SelectedTabPage = tpIntro;

			IAccountImportAction[] actions = shell_.AccountManager.ImportAccounts();
		}

		protected override void Dispose( bool disposing )
		{
			if(disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UIImportWizard));
			this.panel_ = new DevExpress.XtraEditors.PanelControl();
			this.btnClose = new DevExpress.XtraEditors.SimpleButton();
			this.btnNext = new DevExpress.XtraEditors.SimpleButton();
			this.tabs_ = new DevExpress.XtraTab.XtraTabControl();
			this.tpIntro = new DevExpress.XtraTab.XtraTabPage();
			this.labelControl3 = new DevExpress.XtraEditors.LabelControl();
			this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
			this.tpImportData = new DevExpress.XtraTab.XtraTabPage();
			this.dataImportCtl_ = new Velnelin.Application.UI.Controls.CommonImportControl();
			this.tpImportAccounts = new DevExpress.XtraTab.XtraTabPage();
			this.accountImportCtl_ = new Velnelin.Application.UI.Controls.Accounts.ImportAccountsControl();
			this.tpFinish = new DevExpress.XtraTab.XtraTabPage();
			this.chkReviewAccounts = new DevExpress.XtraEditors.CheckEdit();
			this.labelControl5 = new DevExpress.XtraEditors.LabelControl();
			this.tagTitle = new DevExpress.XtraEditors.LabelControl();
			((System.ComponentModel.ISupportInitialize)(this.panel_)).BeginInit();
			this.panel_.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.tabs_)).BeginInit();
			this.tabs_.SuspendLayout();
			this.tpIntro.SuspendLayout();
			this.tpImportData.SuspendLayout();
			this.tpImportAccounts.SuspendLayout();
			this.tpFinish.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.chkReviewAccounts.Properties)).BeginInit();
			this.SuspendLayout();
			// 
			// panel_
			// 
			this.panel_.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
			this.panel_.Controls.Add(this.btnClose);
			this.panel_.Controls.Add(this.btnNext);
			this.panel_.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panel_.Location = new System.Drawing.Point(0, 323);
			this.panel_.Name = "panel_";
			this.panel_.Size = new System.Drawing.Size(405, 37);
			this.panel_.TabIndex = 2;
			this.panel_.Text = "panelControl1";
			// 
			// btnClose
			// 
			this.btnClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnClose.Location = new System.Drawing.Point(12, 7);
			this.btnClose.Name = "btnClose";
			this.btnClose.Size = new System.Drawing.Size(75, 23);
			this.btnClose.TabIndex = 1;
			this.btnClose.Text = "&Close";
			// 
			// btnNext
			// 
			this.btnNext.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnNext.Location = new System.Drawing.Point(318, 7);
			this.btnNext.Name = "btnNext";
			this.btnNext.Size = new System.Drawing.Size(75, 23);
			this.btnNext.TabIndex = 0;
			this.btnNext.Text = "&Next >";
			// 
			// tabs_
			// 
			this.tabs_.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.tabs_.Location = new System.Drawing.Point(0, 41);
			this.tabs_.Name = "tabs_";
			this.tabs_.SelectedTabPage = this.tpIntro;
			this.tabs_.ShowTabHeader = DevExpress.Utils.DefaultBoolean.False;
			this.tabs_.Size = new System.Drawing.Size(405, 281);
			this.tabs_.TabIndex = 0;
			this.tabs_.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
																				  this.tpIntro,
																				  this.tpImportData,
																				  this.tpImportAccounts,
																				  this.tpFinish});
			this.tabs_.Text = "xtraTabControl1";
			// 
			// tpIntro
			// 
			this.tpIntro.Controls.Add(this.labelControl3);
			this.tpIntro.Controls.Add(this.labelControl1);
			this.tpIntro.Name = "tpIntro";
			this.tpIntro.Size = new System.Drawing.Size(396, 272);
			this.tpIntro.Text = "xtraTabPage1";
			// 
			// labelControl3
			// 
			this.labelControl3.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
			this.labelControl3.Location = new System.Drawing.Point(9, 53);
			this.labelControl3.Name = "labelControl3";
			this.labelControl3.Size = new System.Drawing.Size(381, 39);
			this.labelControl3.TabIndex = 2;
			this.labelControl3.Text = "If you don\'t want to import anything at the moment and choose to exit this Wizard" +
				", you can import your exiting accounts and e-mails later from the Tools menu.";
			// 
			// labelControl1
			// 
			this.labelControl1.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
			this.labelControl1.Location = new System.Drawing.Point(9, 3);
			this.labelControl1.Name = "labelControl1";
			this.labelControl1.Size = new System.Drawing.Size(381, 39);
			this.labelControl1.TabIndex = 0;
			this.labelControl1.Text = "This Wizard will guide you through the initial setup procedure. It will help you" +
				" import your email and contact data, as well as your email settings, from Micros" +
				"oft Outlook and Mozilla Thunderbird.";
			// 
			// tpImportData
			// 
			this.tpImportData.Controls.Add(this.dataImportCtl_);
			this.tpImportData.Name = "tpImportData";
			this.tpImportData.Size = new System.Drawing.Size(396, 272);
			this.tpImportData.Text = "xtraTabPage2";
			// 
			// dataImportCtl_
			// 
			this.dataImportCtl_.Dock = System.Windows.Forms.DockStyle.Fill;
			this.dataImportCtl_.Location = new System.Drawing.Point(0, 0);
			this.dataImportCtl_.MinimumSize = new System.Drawing.Size(350, 34);
			this.dataImportCtl_.Name = "dataImportCtl_";
			this.dataImportCtl_.Size = new System.Drawing.Size(396, 272);
			this.dataImportCtl_.TabIndex = 0;
			// 
			// tpImportAccounts
			// 
			this.tpImportAccounts.Controls.Add(this.accountImportCtl_);
			this.tpImportAccounts.Name = "tpImportAccounts";
			this.tpImportAccounts.Size = new System.Drawing.Size(396, 272);
			this.tpImportAccounts.Text = "xtraTabPage1";
			// 
			// accountImportCtl_
			// 
			this.accountImportCtl_.Dock = System.Windows.Forms.DockStyle.Fill;
			this.accountImportCtl_.Location = new System.Drawing.Point(0, 0);
			this.accountImportCtl_.Name = "accountImportCtl_";
			this.accountImportCtl_.Size = new System.Drawing.Size(396, 272);
			this.accountImportCtl_.TabIndex = 0;
			// 
			// tpFinish
			// 
			this.tpFinish.Controls.Add(this.chkReviewAccounts);
			this.tpFinish.Controls.Add(this.labelControl5);
			this.tpFinish.Name = "tpFinish";
			this.tpFinish.Size = new System.Drawing.Size(396, 272);
			this.tpFinish.Text = "xtraTabPage1";
			// 
			// chkReviewAccounts
			// 
			this.chkReviewAccounts.EditValue = true;
			this.chkReviewAccounts.Location = new System.Drawing.Point(9, 242);
			this.chkReviewAccounts.Name = "chkReviewAccounts";
			this.chkReviewAccounts.Properties.Caption = "&Review accounts to set up the passwords/setup additional accounts";
			this.chkReviewAccounts.Size = new System.Drawing.Size(380, 19);
			this.chkReviewAccounts.TabIndex = 3;
			this.chkReviewAccounts.CheckedChanged += new System.EventHandler(this.chkReviewAccounts_CheckedChanged);
			// 
			// labelControl5
			// 
			this.labelControl5.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
			this.labelControl5.Location = new System.Drawing.Point(9, 3);
			this.labelControl5.Name = "labelControl5";
			this.labelControl5.Size = new System.Drawing.Size(381, 26);
			this.labelControl5.TabIndex = 2;
			this.labelControl5.Text = "Velnelin is now setup to be used. We hope you enjoy Velnelin and we look forward to heari" +
				"ng your comments about your experiences.";
			// 
			// tagTitle
			// 
			this.tagTitle.Appearance.Font = new System.Drawing.Font("Tahoma", 14F);
			this.tagTitle.Appearance.Options.UseFont = true;
			this.tagTitle.Location = new System.Drawing.Point(12, 9);
			this.tagTitle.Name = "tagTitle";
			this.tagTitle.Size = new System.Drawing.Size(154, 23);
			this.tagTitle.TabIndex = 1;
			this.tagTitle.Text = "Welcome to Velnelin!";
			// 
			// UIImportWizard
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(405, 360);
			this.Controls.Add(this.panel_);
			this.Controls.Add(this.tagTitle);
			this.Controls.Add(this.tabs_);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "UIImportWizard";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Velnelin - Setup Wizard";
			((System.ComponentModel.ISupportInitialize)(this.panel_)).EndInit();
			this.panel_.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.tabs_)).EndInit();
			this.tabs_.ResumeLayout(false);
			this.tpIntro.ResumeLayout(false);
			this.tpImportData.ResumeLayout(false);
			this.tpImportAccounts.ResumeLayout(false);
			this.tpFinish.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.chkReviewAccounts.Properties)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		/// <summary>
		/// Acts as a state machine keyed on the selected page, so the page must be switched before
		/// any recursive call.
		/// </summary>
		private void OnNextClick(object sender, EventArgs e)
		{
			btnClose.Enabled = false;
			btnNext.Enabled = false;

			((IShellShim)shell_).Yield();

			DevExpress.XtraTab.XtraTabPage page = tabs_.SelectedTabPage;
			if(page == tpIntro)
			{
				tagTitle.Text = "Loading account settings...";
				((IShellShim) shell_).Yield();

				accountImportCtl_.Initialize(shell_.AccountManager);

				btnClose.Enabled = true;
				btnNext.Enabled = true;

				if(accountImportCtl_.HasAccountsToImport)
				{
					tagTitle.Text = "Import your account settings";

					tabs_.SelectedTabPage = tpImportAccounts;
					((IShellShim) shell_).Yield();
				}
				else
				{
					// With nothing to import, the account page is still selected so that the
					// recursive call takes the account branch and goes straight on to the data
					// page.
					tabs_.SelectedTabPage = tpImportAccounts;
					((IShellShim) shell_).Yield();

					// Apparently there are no accounts to import, go directly
					// to the next screen
					OnNextClick( sender, e );
				}
			}
			else if(page == tpImportAccounts)
			{
				tagTitle.Text = "Importing account settings...";
				((IShellShim) shell_).Yield();

				ImportAccounts();

				tagTitle.Text = "Loading e-mail folders...";
				((IShellShim) shell_).Yield();

				dataImportCtl_.BuildUserInterface();

				btnClose.Enabled = true;
				tagTitle.Text = "Import your contacts and e-mails";
				tabs_.SelectedTabPage = tpImportData;
				btnNext.Enabled = true;
				((IShellShim) shell_).Yield();
			}
			else if(page == tpImportData)
			{
				// Close is disabled and unhooked so the wizard cannot be dismissed mid-import.
				// Removing a new EventHandler works because delegates for the same method and
				// target compare equal.
				btnClose.Enabled = false;
				btnClose.Click -= new EventHandler(OnCloseClick);

				btnNext.Click -= new EventHandler(OnNextClick);
				btnNext.Click += new EventHandler(OnCancelImportClick);
				btnNext.Text = "C&ancel";
				btnNext.Enabled = true;
				((IShellShim) shell_).Yield();

				tagTitle.Text = "Importing contacts and e-mails...";
				((IShellShim) shell_).Yield();
				// The lines after this call treat the import as finished and set up the Finish
				// step.
				dataImportCtl_.StartImport();

				btnClose.Visible = false;
				btnNext.Click -= new EventHandler(OnCancelImportClick);
				// Next now closes the form with OK, and AcceptButton lets Enter do the same.
				btnNext.Click += new EventHandler(OnCloseClick);
				btnNext.Text = "&Finish";
				btnNext.Enabled = true;
				btnNext.DialogResult = DialogResult.OK;
				this.AcceptButton = btnNext;
				chkReviewAccounts.Checked = true;

				tagTitle.Text = "Congratulations!";
				tabs_.SelectedTabPage = tpFinish;
				((IShellShim) shell_).Yield();
			}
		}

		/// <summary>
		/// Hooked to Next only for the time StartImport is running.
		/// </summary>
		private void OnCancelImportClick(object sender, EventArgs e)
		{
			dataImportCtl_.CancelImport();
		}

		private void OnCloseClick(object sender, EventArgs e)
		{
			DialogResult = DialogResult.OK;
			Close();
		}

		private void ImportAccounts()
		{
			// An empty selection returns early, with no save and the flag left false.
			ITransportAccount[] accounts = accountImportCtl_.SelectedAccounts;
			if(accounts.Length == 0)
				return;

			foreach(ITransportAccount acc in accounts)
				shell_.AccountManager.AddAccount(acc);

			shell_.AccountManager.SaveAccounts();

			accountsImported_ = true;
		}

		public bool ImportedMessages
		{
			get { return dataImportCtl_.ExecutedImport; }
		}

		public bool ImportedAccounts
		{
			get { return accountsImported_; }
		}

		public bool ReviewImportedAccounts
		{
			// True by default and set to true again when the finish page is shown.
			get { return chkReviewAccounts.Checked; }
		}

		private void chkReviewAccounts_CheckedChanged(object sender, EventArgs e)
		{
		
		}
	}
}
