/*
 * Runs a wizard-style dialog for viewing, creating, importing, changing, removing and choosing the
 * default of the shell's transport accounts. The hidden-header tab control acts as a page
 * sequence. Each page's VisibleChanged handler sets the next-page index, the Next handler and
 * which of Next/Ok is shown. btnNext_Click runs the handler, pushes the current index onto
 * previousPages_ and moves on, and GotoPrevPage pops it back. Every account change goes through
 * shell_.AccountManager, then SaveAccounts, then a list refresh.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using DevExpress.XtraEditors;

using Velnelin.Application.UI.Controls.Accounts;
using Velnelin.Application.ObjectModel;
using Velnelin.Core;


namespace Velnelin.Application.UI.Controls
{
	/// <summary>
	/// Page state lives in previousPages_, nextPage_ and nextPageHandler_, which the Show*Page
	/// methods reset each time a page becomes visible.
	/// </summary>
	public class UIAccountManager : global::DevExpress.XtraEditors.XtraForm
	{
		private global::DevExpress.XtraTab.XtraTabControl tabAccounts;

		private global::DevExpress.XtraTab.XtraTabPage tpMain;

		private global::DevExpress.XtraTab.XtraTabPage tpAccountList;

		private global::DevExpress.XtraEditors.PanelControl panelControl1;

		private global::DevExpress.XtraEditors.SimpleButton btnOk;

		private global::DevExpress.XtraEditors.SimpleButton btnCancel;

		private global::DevExpress.XtraEditors.SimpleButton btnPrevious;

		private global::DevExpress.XtraEditors.SimpleButton btnNext;

		private global::DevExpress.XtraEditors.SimpleButton btnChange;

		private global::System.Windows.Forms.Label label1;

		private global::Velnelin.Application.UI.Controls.UIAccountListCtrl uiAccountList;

		private global::DevExpress.XtraEditors.SimpleButton btnAdd;

		private global::DevExpress.XtraEditors.SimpleButton btnRemove;

		private global::DevExpress.XtraTab.XtraTabPage tpAccountType;

		private global::System.Windows.Forms.Label label2;

		private global::DevExpress.XtraEditors.ListBoxControl lbAccountTypes;

		private global::DevExpress.XtraEditors.CheckEdit rbCreateAccount;

		private global::DevExpress.XtraEditors.CheckEdit rbViewAccounts;
		private global::DevExpress.XtraEditors.SimpleButton btnSetDefault;
		private global::DevExpress.XtraEditors.CheckEdit rbImportAccounts;
		private global::DevExpress.XtraTab.XtraTabPage tpImportAccounts;
		private Velnelin.Application.UI.Controls.Accounts.ImportAccountsControl importAccountsControl1;

		private global::System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Set by ViewAccountList and read once in the Shown handler to press Next automatically.
		/// </summary>
		private bool skipToAccountList_ = false;
		
		//
		// # Methods
		//

		#region Construction

		public UIAccountManager(Velnelin.Application.ObjectModel.IShell shell)
		{
			// InitializeComponent must run first because Initialize uses uiAccountList, and shell_
			// must be set before Initialize reads its AccountManager.
			this.InitializeComponent();

			shell_ = shell;
			this.Initialize();

			// The import choice on the main page is offered only when at least one import action
			// exists.
			IAccountImportAction[] actions = shell_.AccountManager.ImportAccounts();
			this.rbImportAccounts.Visible = (actions.Length > 0);
		}

		/// <summary>
		/// Must be called before the form is shown, since the flag is only checked when Shown
		/// fires.
		/// </summary>
		public void ViewAccountList()
		{
			skipToAccountList_ = true;
		}
		#endregion

		#region Overrides
		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}

			base.Dispose(disposing);
		}
		#endregion

		#region Component Designer generated code
		/// <summary>
		/// Builds four pages in tabAccounts with tab headers hidden, so pages change only through
		/// SelectedTabPage. btnOk and btnNext share one position and are shown one at a time.
		/// </summary>
		private void InitializeComponent()
		{
			global::System.ComponentModel.ComponentResourceManager resources = new global::System.ComponentModel.ComponentResourceManager(typeof(Velnelin.Application.UI.Controls.UIAccountManager));
			this.panelControl1 = new global::DevExpress.XtraEditors.PanelControl();
			this.btnCancel = new global::DevExpress.XtraEditors.SimpleButton();
			this.btnPrevious = new global::DevExpress.XtraEditors.SimpleButton();
			this.btnNext = new global::DevExpress.XtraEditors.SimpleButton();
			this.btnOk = new global::DevExpress.XtraEditors.SimpleButton();
			this.tabAccounts = new global::DevExpress.XtraTab.XtraTabControl();
			this.tpMain = new global::DevExpress.XtraTab.XtraTabPage();
			this.rbImportAccounts = new global::DevExpress.XtraEditors.CheckEdit();
			this.rbCreateAccount = new global::DevExpress.XtraEditors.CheckEdit();
			this.rbViewAccounts = new global::DevExpress.XtraEditors.CheckEdit();
			this.tpAccountList = new global::DevExpress.XtraTab.XtraTabPage();
			this.btnSetDefault = new global::DevExpress.XtraEditors.SimpleButton();
			this.uiAccountList = new Velnelin.Application.UI.Controls.UIAccountListCtrl();
			this.btnRemove = new global::DevExpress.XtraEditors.SimpleButton();
			this.btnAdd = new global::DevExpress.XtraEditors.SimpleButton();
			this.btnChange = new global::DevExpress.XtraEditors.SimpleButton();
			this.label1 = new global::System.Windows.Forms.Label();
			this.tpAccountType = new global::DevExpress.XtraTab.XtraTabPage();
			this.label2 = new global::System.Windows.Forms.Label();
			this.lbAccountTypes = new global::DevExpress.XtraEditors.ListBoxControl();
			this.tpImportAccounts = new global::DevExpress.XtraTab.XtraTabPage();
			this.importAccountsControl1 = new Velnelin.Application.UI.Controls.Accounts.ImportAccountsControl();
			((global::System.ComponentModel.ISupportInitialize)(this.panelControl1)).BeginInit();
			this.panelControl1.SuspendLayout();
			((global::System.ComponentModel.ISupportInitialize)(this.tabAccounts)).BeginInit();
			this.tabAccounts.SuspendLayout();
			this.tpMain.SuspendLayout();
			((global::System.ComponentModel.ISupportInitialize)(this.rbImportAccounts.Properties)).BeginInit();
			((global::System.ComponentModel.ISupportInitialize)(this.rbCreateAccount.Properties)).BeginInit();
			((global::System.ComponentModel.ISupportInitialize)(this.rbViewAccounts.Properties)).BeginInit();
			this.tpAccountList.SuspendLayout();
			this.tpAccountType.SuspendLayout();
			((global::System.ComponentModel.ISupportInitialize)(this.lbAccountTypes)).BeginInit();
			this.tpImportAccounts.SuspendLayout();
			this.SuspendLayout();
			// 
			// panelControl1
			// 
			this.panelControl1.BorderStyle = global::DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
			this.panelControl1.Controls.Add(this.btnCancel);
			this.panelControl1.Controls.Add(this.btnPrevious);
			this.panelControl1.Controls.Add(this.btnNext);
			this.panelControl1.Controls.Add(this.btnOk);
			this.panelControl1.Dock = global::System.Windows.Forms.DockStyle.Bottom;
			this.panelControl1.Location = new global::System.Drawing.Point(0, 323);
			this.panelControl1.Name = "panelControl1";
			this.panelControl1.Size = new global::System.Drawing.Size(405, 37);
			this.panelControl1.TabIndex = 2;
			this.panelControl1.Text = "panelControl1";
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = global::System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new global::System.Drawing.Point(4, 7);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new global::System.Drawing.Size(75, 23);
			this.btnCancel.TabIndex = 2;
			this.btnCancel.Text = "Cancel";
			// 
			// btnPrevious
			// 
			this.btnPrevious.Anchor = ((global::System.Windows.Forms.AnchorStyles)((global::System.Windows.Forms.AnchorStyles.Bottom | global::System.Windows.Forms.AnchorStyles.Right)));
			this.btnPrevious.Enabled = false;
			this.btnPrevious.Location = new global::System.Drawing.Point(246, 7);
			this.btnPrevious.Name = "btnPrevious";
			this.btnPrevious.Size = new global::System.Drawing.Size(75, 23);
			this.btnPrevious.TabIndex = 1;
			this.btnPrevious.Text = "&Back";
			this.btnPrevious.Click += new global::System.EventHandler(this.btnPrevious_Click);
			// 
			// btnNext
			// 
			this.btnNext.Anchor = ((global::System.Windows.Forms.AnchorStyles)((global::System.Windows.Forms.AnchorStyles.Bottom | global::System.Windows.Forms.AnchorStyles.Right)));
			this.btnNext.Location = new global::System.Drawing.Point(327, 7);
			this.btnNext.Name = "btnNext";
			this.btnNext.Size = new global::System.Drawing.Size(75, 23);
			this.btnNext.TabIndex = 0;
			this.btnNext.Text = "&Next";
			this.btnNext.Click += new global::System.EventHandler(this.btnNext_Click);
			// 
			// btnOk
			// 
			this.btnOk.Anchor = ((global::System.Windows.Forms.AnchorStyles)((global::System.Windows.Forms.AnchorStyles.Bottom | global::System.Windows.Forms.AnchorStyles.Right)));
			this.btnOk.Location = new global::System.Drawing.Point(327, 7);
			this.btnOk.Name = "btnOk";
			this.btnOk.Size = new global::System.Drawing.Size(75, 23);
			this.btnOk.TabIndex = 3;
			this.btnOk.Text = "Ok";
			this.btnOk.Click += new global::System.EventHandler(this.btnOk_Click);
			// 
			// tabAccounts
			// 
			this.tabAccounts.Anchor = ((global::System.Windows.Forms.AnchorStyles)((((global::System.Windows.Forms.AnchorStyles.Top | global::System.Windows.Forms.AnchorStyles.Bottom)
						| global::System.Windows.Forms.AnchorStyles.Left)
						| global::System.Windows.Forms.AnchorStyles.Right)));
			this.tabAccounts.Location = new global::System.Drawing.Point(0, 0);
			this.tabAccounts.Name = "tabAccounts";
			this.tabAccounts.SelectedTabPage = this.tpMain;
			this.tabAccounts.ShowTabHeader = global::DevExpress.Utils.DefaultBoolean.False;
			this.tabAccounts.Size = new global::System.Drawing.Size(405, 322);
			this.tabAccounts.TabIndex = 0;
			this.tabAccounts.TabPages.AddRange(new global::DevExpress.XtraTab.XtraTabPage[] {
            this.tpMain,
            this.tpAccountList,
            this.tpAccountType,
            this.tpImportAccounts});
			this.tabAccounts.Text = "xtraTabControl1";
			// 
			// tpMain
			// 
			this.tpMain.Controls.Add(this.rbImportAccounts);
			this.tpMain.Controls.Add(this.rbCreateAccount);
			this.tpMain.Controls.Add(this.rbViewAccounts);
			this.tpMain.Name = "tpMain";
			this.tpMain.Size = new global::System.Drawing.Size(396, 313);
			this.tpMain.Text = "xtraTabPage1";
			this.tpMain.VisibleChanged += new global::System.EventHandler(this.tpMain_VisibleChanged);
			// 
			// rbImportAccounts
			// 
			this.rbImportAccounts.Location = new global::System.Drawing.Point(112, 173);
			this.rbImportAccounts.Name = "rbImportAccounts";
			this.rbImportAccounts.Properties.Caption = "&Import accounts";
			this.rbImportAccounts.Properties.CheckStyle = ((global::DevExpress.XtraEditors.Controls.CheckStyles)(-1));
			this.rbImportAccounts.Properties.RadioGroupIndex = 0;
			this.rbImportAccounts.Size = new global::System.Drawing.Size(208, 18);
			this.rbImportAccounts.TabIndex = 2;
			this.rbImportAccounts.TabStop = false;
			// 
			// rbCreateAccount
			// 
			this.rbCreateAccount.Location = new global::System.Drawing.Point(112, 149);
			this.rbCreateAccount.Name = "rbCreateAccount";
			this.rbCreateAccount.Properties.Caption = "&Create a new account";
			this.rbCreateAccount.Properties.CheckStyle = ((global::DevExpress.XtraEditors.Controls.CheckStyles)(-1));
			this.rbCreateAccount.Properties.RadioGroupIndex = 0;
			this.rbCreateAccount.Size = new global::System.Drawing.Size(208, 18);
			this.rbCreateAccount.TabIndex = 1;
			this.rbCreateAccount.TabStop = false;
			// 
			// rbViewAccounts
			// 
			this.rbViewAccounts.EditValue = true;
			this.rbViewAccounts.Location = new global::System.Drawing.Point(112, 125);
			this.rbViewAccounts.Name = "rbViewAccounts";
			this.rbViewAccounts.Properties.Caption = "View/change an &existing account";
			this.rbViewAccounts.Properties.CheckStyle = ((global::DevExpress.XtraEditors.Controls.CheckStyles)(-1));
			this.rbViewAccounts.Properties.RadioGroupIndex = 0;
			this.rbViewAccounts.Size = new global::System.Drawing.Size(208, 18);
			this.rbViewAccounts.TabIndex = 0;
			// 
			// tpAccountList
			// 
			this.tpAccountList.Controls.Add(this.btnSetDefault);
			this.tpAccountList.Controls.Add(this.uiAccountList);
			this.tpAccountList.Controls.Add(this.btnRemove);
			this.tpAccountList.Controls.Add(this.btnAdd);
			this.tpAccountList.Controls.Add(this.btnChange);
			this.tpAccountList.Controls.Add(this.label1);
			this.tpAccountList.Name = "tpAccountList";
			this.tpAccountList.Size = new global::System.Drawing.Size(396, 313);
			this.tpAccountList.Text = "xtraTabPage2";
			this.tpAccountList.VisibleChanged += new global::System.EventHandler(this.tpAccountList_VisibleChanged);
			// 
			// btnSetDefault
			// 
			this.btnSetDefault.Anchor = ((global::System.Windows.Forms.AnchorStyles)((global::System.Windows.Forms.AnchorStyles.Bottom | global::System.Windows.Forms.AnchorStyles.Right)));
			this.btnSetDefault.Enabled = false;
			this.btnSetDefault.Location = new global::System.Drawing.Point(14, 211);
			this.btnSetDefault.Name = "btnSetDefault";
			this.btnSetDefault.Size = new global::System.Drawing.Size(100, 23);
			this.btnSetDefault.TabIndex = 5;
			this.btnSetDefault.Text = "&Set as Default";
			this.btnSetDefault.Click += new global::System.EventHandler(this.btnSetDefault_Click);
			// 
			// uiAccountList
			// 
			this.uiAccountList.Location = new global::System.Drawing.Point(11, 31);
			this.uiAccountList.Name = "uiAccountList";
			this.uiAccountList.Size = new global::System.Drawing.Size(381, 171);
			this.uiAccountList.TabIndex = 0;
			this.uiAccountList.SelectionChanged += new global::System.EventHandler<Velnelin.Application.UI.Controls.AccountEventArgs>(this.uiAccountList_SelectionChanged);
			this.uiAccountList.AccountActivated += new global::System.EventHandler<Velnelin.Application.UI.Controls.AccountEventArgs>(this.uiAccountList_AccountActivated);
			// 
			// btnRemove
			// 
			this.btnRemove.Anchor = ((global::System.Windows.Forms.AnchorStyles)((global::System.Windows.Forms.AnchorStyles.Bottom | global::System.Windows.Forms.AnchorStyles.Right)));
			this.btnRemove.Enabled = false;
			this.btnRemove.Location = new global::System.Drawing.Point(320, 211);
			this.btnRemove.Name = "btnRemove";
			this.btnRemove.Size = new global::System.Drawing.Size(75, 23);
			this.btnRemove.TabIndex = 4;
			this.btnRemove.Text = "&Remove";
			this.btnRemove.Click += new global::System.EventHandler(this.btnRemove_Click);
			// 
			// btnAdd
			// 
			this.btnAdd.Anchor = ((global::System.Windows.Forms.AnchorStyles)((global::System.Windows.Forms.AnchorStyles.Bottom | global::System.Windows.Forms.AnchorStyles.Right)));
			this.btnAdd.Location = new global::System.Drawing.Point(239, 211);
			this.btnAdd.Name = "btnAdd";
			this.btnAdd.Size = new global::System.Drawing.Size(75, 23);
			this.btnAdd.TabIndex = 3;
			this.btnAdd.Text = "&Add";
			this.btnAdd.Click += new global::System.EventHandler(this.btnAdd_Click);
			// 
			// btnChange
			// 
			this.btnChange.Anchor = ((global::System.Windows.Forms.AnchorStyles)((global::System.Windows.Forms.AnchorStyles.Bottom | global::System.Windows.Forms.AnchorStyles.Right)));
			this.btnChange.Enabled = false;
			this.btnChange.Location = new global::System.Drawing.Point(158, 211);
			this.btnChange.Name = "btnChange";
			this.btnChange.Size = new global::System.Drawing.Size(75, 23);
			this.btnChange.TabIndex = 2;
			this.btnChange.Text = "&Change";
			this.btnChange.Click += new global::System.EventHandler(this.btnChange_Click);
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new global::System.Drawing.Point(11, 8);
			this.label1.Name = "label1";
			this.label1.Size = new global::System.Drawing.Size(100, 13);
			this.label1.TabIndex = 1;
			this.label1.Text = "Available accounts:";
			// 
			// tpAccountType
			// 
			this.tpAccountType.Controls.Add(this.label2);
			this.tpAccountType.Controls.Add(this.lbAccountTypes);
			this.tpAccountType.Name = "tpAccountType";
			this.tpAccountType.Size = new global::System.Drawing.Size(396, 313);
			this.tpAccountType.Text = "xtraTabPage2";
			this.tpAccountType.VisibleChanged += new global::System.EventHandler(this.tpNewAccount_VisibleChanged);
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new global::System.Drawing.Point(8, 8);
			this.label2.Name = "label2";
			this.label2.Size = new global::System.Drawing.Size(121, 13);
			this.label2.TabIndex = 2;
			this.label2.Text = "Select an account type:";
			// 
			// lbAccountTypes
			// 
			this.lbAccountTypes.ItemHeight = 16;
			this.lbAccountTypes.Location = new global::System.Drawing.Point(11, 31);
			this.lbAccountTypes.Name = "lbAccountTypes";
			this.lbAccountTypes.Size = new global::System.Drawing.Size(381, 263);
			this.lbAccountTypes.TabIndex = 0;
			// 
			// tpImportAccounts
			// 
			this.tpImportAccounts.Controls.Add(this.importAccountsControl1);
			this.tpImportAccounts.Name = "tpImportAccounts";
			this.tpImportAccounts.Size = new global::System.Drawing.Size(396, 313);
			this.tpImportAccounts.Text = "xtraTabPage1";
			this.tpImportAccounts.VisibleChanged += new global::System.EventHandler(this.tpImportAccounts_VisibleChanged);
			// 
			// importAccountsControl1
			// 
			this.importAccountsControl1.Location = new global::System.Drawing.Point(3, 3);
			this.importAccountsControl1.Name = "importAccountsControl1";
			this.importAccountsControl1.Size = new global::System.Drawing.Size(387, 307);
			this.importAccountsControl1.TabIndex = 0;
			// 
			// UIAccountManager
			// 
			this.AutoScaleDimensions = new global::System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = global::System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new global::System.Drawing.Size(405, 360);
			this.Controls.Add(this.panelControl1);
			this.Controls.Add(this.tabAccounts);
			this.FormBorderStyle = global::System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((global::System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "UIAccountManager";
			this.StartPosition = global::System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Account Manager";
			this.Shown += new global::System.EventHandler(this.UIAccountManager_Shown);
			((global::System.ComponentModel.ISupportInitialize)(this.panelControl1)).EndInit();
			this.panelControl1.ResumeLayout(false);
			((global::System.ComponentModel.ISupportInitialize)(this.tabAccounts)).EndInit();
			this.tabAccounts.ResumeLayout(false);
			this.tpMain.ResumeLayout(false);
			((global::System.ComponentModel.ISupportInitialize)(this.rbImportAccounts.Properties)).EndInit();
			((global::System.ComponentModel.ISupportInitialize)(this.rbCreateAccount.Properties)).EndInit();
			((global::System.ComponentModel.ISupportInitialize)(this.rbViewAccounts.Properties)).EndInit();
			this.tpAccountList.ResumeLayout(false);
			this.tpAccountList.PerformLayout();
			this.tpAccountType.ResumeLayout(false);
			this.tpAccountType.PerformLayout();
			((global::System.ComponentModel.ISupportInitialize)(this.lbAccountTypes)).EndInit();
			this.tpImportAccounts.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion

		private void Initialize()
		{
			// Give the account list ctrl our account manager
			this.uiAccountList.Initialize(shell_.AccountManager);
		}

		#region Event Handling
		/// <summary>
		/// Change, Remove and Set as Default need a selected account, so they follow whether the
		/// event carries one.
		/// </summary>
		private void uiAccountList_SelectionChanged(object sender, AccountEventArgs e)
		{
			// Check if there is an account selected
			if( e.Account != null )
			{
				// Enable the change/remove buttons
				btnChange.Enabled = true;
				btnRemove.Enabled = true;
				btnSetDefault.Enabled = true;
			}
			else
			{
				// Disable the change/remove buttons
				btnChange.Enabled = false;
				btnRemove.Enabled = false;
				btnSetDefault.Enabled = false;
			}
		}

		private void btnChange_Click(object sender, EventArgs e)
		{
			this.ChangeAccount(uiAccountList.SelectedAccount);
		}

		/// <summary>
		/// Saving and refreshing happen only when Configure returns true; otherwise nothing is
		/// persisted here.
		/// </summary>
		private void ChangeAccount(ITransportAccount account)
		{
			IAccountConfigController controller = new AccountConfigController(shell_.AccountManager);
			if( true == controller.Configure(shell_.ConfigurationManager.PluginContext, 
				account, AccountConfigMode.Config) )
			{
				// Save our accounts
				shell_.AccountManager.SaveAccounts();

				// Update our list
				uiAccountList.RefreshAccounts();
			}
		}

		/// <summary>
		/// Pushing the list page's index lets CreateAccount's GotoPrevPage return here. Selecting
		/// the type page fires its VisibleChanged, which runs ShowAccountTypePage.
		/// </summary>
		private void btnAdd_Click(object sender, EventArgs e)
		{
			// Jump to the new account page
			previousPages_.Push(tabAccounts.SelectedTabPageIndex);
			tabAccounts.SelectedTabPage = tpAccountType;

			// Update our button states
			this.UpdateButtonStates();
		}

		/// <summary>
		/// The list is rebuilt each time the page appears, so it reflects the current
		/// AccountDescriptions.
		/// </summary>
		private void ShowAccountTypePage()
		{
			// Clear the list box
			lbAccountTypes.Items.Clear();

			// Fill it with the account descriptions
			foreach(ITransportAccountDescription description in shell_.AccountManager.AccountDescriptions)
			{
				int index = lbAccountTypes.Items.Add(new AccountDescriptionListItem(description));
			}

			// Select the first item if nothing is already selected
			if( lbAccountTypes.ItemCount > 0 && lbAccountTypes.SelectedIndex == -1 )
				lbAccountTypes.SelectedIndex = 0;

			// Setup our next page delegate
			this.nextPageHandler_ = new NextPageDelegate(this.CreateAccount);

			btnOk.Visible = false;
			btnNext.Visible = true;
			btnPrevious.Enabled = true;
		}

		/// <summary>
		/// The import control is reinitialized on every visit to this page.
		/// </summary>
		private void ShowImportAccountsPage()
		{
			importAccountsControl1.Initialize(this.shell_.AccountManager);

			// Setup our next page delegate
			this.nextPageHandler_ = new NextPageDelegate(this.ImportAccounts);

			btnOk.Visible = false;
			btnNext.Visible = true;
			btnPrevious.Enabled = true;
		}

		/// <summary>
		/// Adds every selected account, saves once and steps back. It always returns true, so Next
		/// is never blocked here.
		/// </summary>
		private bool ImportAccounts()
		{
			// Loop through the selected accounts and add them
			foreach(ITransportAccount account in importAccountsControl1.SelectedAccounts)
			{
				this.shell_.AccountManager.AddAccount(account);
			}

			// Save the accounts
			this.shell_.AccountManager.SaveAccounts();

			// Update our button states
			UpdateButtonStates();

			// Return to the account list page
			GotoPrevPage();

			// Everything went ok
			return true;
		}

		/// <summary>
		/// Returning false keeps the user on the type page, because btnNext_Click stops before
		/// changing pages.
		/// </summary>
		private bool CreateAccount()
		{
			if( lbAccountTypes.SelectedItem == null )
			{
				XtraMessageBox.Show(this, "Please select an account type", "Velnelin - Information", 
					MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return false;
			}

			AccountDescriptionListItem item = (AccountDescriptionListItem)lbAccountTypes.SelectedItem;
			ITransportAccount account = shell_.AccountManager.CreateAccount(item.AccountDescription.Identity);

			if( account == null )
			{
				XtraMessageBox.Show(this, "Unable to create a new account", "Velnelin - Information");
				return false;
			}

			// Configure the account
			IAccountConfigController controller = new AccountConfigController(shell_.AccountManager);
			if( controller.Configure(shell_.ConfigurationManager.PluginContext, account, 
				AccountConfigMode.Create) )
			{
				// Update the account list
				uiAccountList.RefreshAccounts();
				GotoPrevPage();
			}
			else
			{
				// A new account whose configuration was not confirmed is deleted again, so a
				// cancel leaves the account set as it was.
				shell_.AccountManager.DeleteAccount(account);
				UpdateButtonStates();
				return false;
			}

			shell_.AccountManager.SaveAccounts();
			UpdateButtonStates();
			return true;
		}

		/// <summary>
		/// An empty stack, as on the main page, makes Back a no-op.
		/// </summary>
		private void GotoPrevPage()
		{
			if( previousPages_.Count == 0 )
				return;

			tabAccounts.SelectedTabPageIndex = previousPages_.Pop();
		}

		private void ShowAccountListPage()
		{
			// Update our account list
			uiAccountList.RefreshAccounts();

			// Set our next page to invalid
			this.nextPage_ = -1;
			this.nextPageHandler_ = null;

			btnNext.Visible = false;
			btnOk.Visible = true;
			btnPrevious.Enabled = true;
		}

		/// <summary>
		/// The three options share RadioGroupIndex 0. If none is checked this returns false and
		/// Next stays put.
		/// </summary>
		private bool MainPageNextHandler()
		{
			// Set up our next page
			if( this.rbCreateAccount.Checked == true)
			{
				nextPage_ = this.tabAccounts.TabPages.IndexOf(tpAccountType);
				return true;
			}
			else if( this.rbViewAccounts.Checked == true )
			{
				nextPage_ = this.tabAccounts.TabPages.IndexOf(tpAccountList);
				return true;
			}
			else if( this.rbImportAccounts.Checked == true )
			{
				nextPage_ = this.tabAccounts.TabPages.IndexOf(tpImportAccounts);
				return true;
			}

			return false;
		}

		private void ShowMainPage()
		{
			// This default target is overwritten by MainPageNextHandler when Next is pressed.
			nextPage_ = this.tabAccounts.TabPages.IndexOf(tpAccountList);
			this.nextPageHandler_ = new NextPageDelegate(this.MainPageNextHandler);

			btnNext.Visible = true;
			btnOk.Visible = false;
			btnPrevious.Enabled = false;

			// With no accounts, viewing is disabled and creation is preselected.
			if (this.shell_.AccountManager.Count == 0)
			{
				this.rbCreateAccount.Checked = true;
				this.rbViewAccounts.Enabled = false;
			}
			else
			{
				this.rbViewAccounts.Enabled = true;
			}
		}

		private void btnPrevious_Click(object sender, EventArgs e)
		{
			this.GotoPrevPage();
		}

		private void tpMain_VisibleChanged(object sender, EventArgs e)
		{
			if(tpMain.Visible == true)
			{
				this.ShowMainPage();
			}
		}

		private void tpAccountList_VisibleChanged(object sender, EventArgs e)
		{
			if(tpAccountList.Visible == true)
			{
				this.ShowAccountListPage();
			}
		}

		private void tpNewAccount_VisibleChanged(object sender, EventArgs e)
		{
			if(tpAccountType.Visible == true)
			{
				this.ShowAccountTypePage();
			}
		}

		/// <summary>
		/// nextPage_ is read after the handler runs, and the handler may already have navigated.
		/// Example: main → create. MainPageNextHandler sets nextPage_ to the type page.
		/// CreateAccount then pops back to main, whose ShowMainPage resets nextPage_ to the list,
		/// so this method ends on the account list. From the list via Add, the pop re-shows the
		/// list, nextPage_ becomes -1, and no move follows.
		/// </summary>
		private void btnNext_Click(object sender, EventArgs e)
		{
			// Check if we have a next page handler and invoke it to make sure
			// we can goto the next page
			if( nextPageHandler_ != null )
			{
				if( nextPageHandler_() == false )
					return;
			}
			
			// Goto the specified page
			if( nextPage_ != -1 )
			{
				previousPages_.Push(tabAccounts.SelectedTabPageIndex);
				tabAccounts.SelectedTabPageIndex = nextPage_;
			}
		}

		private void btnOk_Click(object sender, EventArgs e)
		{
			// Setting DialogResult closes the form when it is shown modally.
			this.DialogResult = DialogResult.OK;
		}
		#endregion

		/// <summary>
		/// Nothing is deleted unless the user answers Yes.
		/// </summary>
		private void btnRemove_Click(object sender, EventArgs e)
		{
			// Get the selected account
			ITransportAccount account = this.uiAccountList.SelectedAccount;

			if(XtraMessageBox.Show(this, "Are you sure you want to delete this account?", "Velnelin - Confirmation", MessageBoxButtons.YesNo,
				MessageBoxIcon.Question) != DialogResult.Yes )
				return;

			// Delete it from the account manager
			shell_.AccountManager.DeleteAccount(account);

			// Save the accounts
			shell_.AccountManager.SaveAccounts();

			// Update the account list
			uiAccountList.RefreshAccounts();

			// Update our button states
			UpdateButtonStates();
		}

		/// <summary>
		/// The buttons are enabled whenever the list has any account, whether or not one is
		/// selected.
		/// </summary>
		private void UpdateButtonStates()
		{
			bool enable = !uiAccountList.Empty;
			btnSetDefault.Enabled = btnChange.Enabled = btnRemove.Enabled = (enable);
		}

		//
		// # Private Classes
		//

		#region Private Classes
		private class AccountDescriptionListItem
		{
			public AccountDescriptionListItem(ITransportAccountDescription ad)
			{
				this.ad_ = ad;
			}

			public ITransportAccountDescription AccountDescription
			{
				get
				{
					return this.ad_;
				}
			}

			public override string ToString()
			{
				return ad_.Description;
			}

			private ITransportAccountDescription ad_ = null;
		}
		#endregion

		#region Private Dataypes
		/// <summary>
		/// A handler returns false to keep the wizard on its current page.
		/// </summary>
		private delegate bool NextPageDelegate();
		#endregion

		//
		// # Private Members
		//

		#region Private Members
		private Stack<int> previousPages_ = new Stack<int>();
		/// <summary>
		/// -1 means Next has no page to move to.
		/// </summary>
		private int nextPage_ = -1;
		private NextPageDelegate nextPageHandler_ = null;
		private IShell shell_ = null;

		/// <summary>
		/// Activating an account opens the same configuration as the Change button.
		/// </summary>
		private void uiAccountList_AccountActivated(object sender, AccountEventArgs e)
		{
			this.ChangeAccount(e.Account);
		}

		private void btnSetDefault_Click(object sender, EventArgs e)
		{
			ITransportAccount account = this.uiAccountList.SelectedAccount;

			if( account != null )
			{
				this.shell_.AccountManager.DefaultAccount = account;
				this.shell_.AccountManager.SaveAccounts();
				this.uiAccountList.RefreshAccounts();
			}
		}

		private IAccountImportAction[] import_actions_ = null;
		#endregion

		private void tpImportAccounts_VisibleChanged(object sender, EventArgs e)
		{
			if( this.tpImportAccounts.Visible == true )
			{
				this.ShowImportAccountsPage();
			}
		}

		/// <summary>
		/// Simulates Next. With accounts present and the view option checked, it lands on the list.
		/// With zero accounts, ShowMainPage has forced the create option, so it lands on the type
		/// page.
		/// </summary>
		private void UIAccountManager_Shown(object sender, EventArgs e)
		{
			if (this.skipToAccountList_)
			{
				this.btnNext_Click(this.btnNext, EventArgs.Empty);
			}	
		}
	}
}
