namespace Velnelin.Application.UI
{
    partial class UIJunkOptions
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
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
            this.components = new System.ComponentModel.Container();
            DevExpress.XtraEditors.PanelControl panelControl1;
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UIJunkOptions));
            this.btnOk = new DevExpress.XtraEditors.SimpleButton();
            this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.nbConfig = new DevExpress.XtraNavBar.NavBarControl();
            this.navBarGroup2 = new DevExpress.XtraNavBar.NavBarGroup();
            this.btnJunk = new DevExpress.XtraNavBar.NavBarItem();
            this.btnSafe = new DevExpress.XtraNavBar.NavBarItem();
            this.btnBlocked = new DevExpress.XtraNavBar.NavBarItem();
            this.btnFilter = new DevExpress.XtraNavBar.NavBarItem();
            this.tabInfo = new DevExpress.XtraTab.XtraTabControl();
            this.tpJunkGeneral = new DevExpress.XtraTab.XtraTabPage();
            this.chkMarkSpam = new DevExpress.XtraEditors.CheckEdit();
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.chkMoveSpam = new DevExpress.XtraEditors.CheckEdit();
            this.chkIgnoreSpam = new DevExpress.XtraEditors.CheckEdit();
            this.label13 = new System.Windows.Forms.Label();
            this.dateRange2 = new Velnelin.Application.UI.Controls.CompassOptions.DateRange();
            this.tpSafe = new DevExpress.XtraTab.XtraTabPage();
            this.chkTrustContacts = new DevExpress.XtraEditors.CheckEdit();
            this.btnRemoveSafe = new DevExpress.XtraEditors.SimpleButton();
            this.btnEditSafe = new DevExpress.XtraEditors.SimpleButton();
            this.btnAddSafe = new DevExpress.XtraEditors.SimpleButton();
            this.lbxSafe = new DevExpress.XtraEditors.ListBoxControl();
            this.label4 = new System.Windows.Forms.Label();
            this.tpBlocked = new DevExpress.XtraTab.XtraTabPage();
            this.btnRemoveBlocked = new DevExpress.XtraEditors.SimpleButton();
            this.btnEditBlocked = new DevExpress.XtraEditors.SimpleButton();
            this.btnAddBlocked = new DevExpress.XtraEditors.SimpleButton();
            this.lbxBlocked = new DevExpress.XtraEditors.ListBoxControl();
            this.label5 = new System.Windows.Forms.Label();
            this.tpFilter = new DevExpress.XtraTab.XtraTabPage();
            this.btnClearSpamBase = new DevExpress.XtraEditors.SimpleButton();
            this.label9 = new System.Windows.Forms.Label();
            this.spamSensitivity = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.spamCutOff = new DevExpress.XtraEditors.HScrollBar();
            panelControl1 = new DevExpress.XtraEditors.PanelControl();
            ((System.ComponentModel.ISupportInitialize)(panelControl1)).BeginInit();
            panelControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nbConfig)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tabInfo)).BeginInit();
            this.tabInfo.SuspendLayout();
            this.tpJunkGeneral.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.chkMarkSpam.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkMoveSpam.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkIgnoreSpam.Properties)).BeginInit();
            this.tpSafe.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.chkTrustContacts.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lbxSafe)).BeginInit();
            this.tpBlocked.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.lbxBlocked)).BeginInit();
            this.tpFilter.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelControl1
            // 
            panelControl1.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            panelControl1.Controls.Add(this.btnOk);
            panelControl1.Controls.Add(this.btnCancel);
            panelControl1.Dock = System.Windows.Forms.DockStyle.Bottom;
            panelControl1.Location = new System.Drawing.Point(0, 336);
            panelControl1.Name = "panelControl1";
            panelControl1.Size = new System.Drawing.Size(574, 37);
            panelControl1.TabIndex = 5;
            panelControl1.Text = "panelControl1";
            // 
            // btnOk
            // 
            this.btnOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOk.Location = new System.Drawing.Point(413, 6);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(75, 23);
            this.btnOk.TabIndex = 3;
            this.btnOk.Text = "Ok";
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(494, 6);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "Cancel";
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "mail_32.png");
            this.imageList1.Images.SetKeyName(1, "windows_32.png");
            this.imageList1.Images.SetKeyName(2, "");
            this.imageList1.Images.SetKeyName(3, "safe_mail_32.png");
            this.imageList1.Images.SetKeyName(4, "security_32.png");
            this.imageList1.Images.SetKeyName(5, "virus_alert_zoom_32.png");
            this.imageList1.Images.SetKeyName(6, "trash_32.png");
            // 
            // nbConfig
            // 
            this.nbConfig.ActiveGroup = this.navBarGroup2;
            this.nbConfig.Dock = System.Windows.Forms.DockStyle.Left;
            this.nbConfig.Groups.AddRange(new DevExpress.XtraNavBar.NavBarGroup[] {
            this.navBarGroup2});
            this.nbConfig.Items.AddRange(new DevExpress.XtraNavBar.NavBarItem[] {
            this.btnSafe,
            this.btnBlocked,
            this.btnFilter,
            this.btnJunk});
            this.nbConfig.LargeImages = this.imageList1;
            this.nbConfig.Location = new System.Drawing.Point(0, 0);
            this.nbConfig.Name = "nbConfig";
            this.nbConfig.NavigationPaneGroupClientHeight = 10;
            this.nbConfig.NavigationPaneMaxVisibleGroups = 0;
            this.nbConfig.Size = new System.Drawing.Size(105, 336);
            this.nbConfig.TabIndex = 6;
            this.nbConfig.Text = "navBarControl1";
            this.nbConfig.View = new DevExpress.XtraNavBar.ViewInfo.SkinNavigationPaneViewInfoRegistrator();
            // 
            // navBarGroup2
            // 
            this.navBarGroup2.Caption = "Junk Mail";
            this.navBarGroup2.Expanded = true;
            this.navBarGroup2.GroupStyle = DevExpress.XtraNavBar.NavBarGroupStyle.SmallIconsText;
            this.navBarGroup2.ItemLinks.AddRange(new DevExpress.XtraNavBar.NavBarItemLink[] {
            new DevExpress.XtraNavBar.NavBarItemLink(this.btnJunk),
            new DevExpress.XtraNavBar.NavBarItemLink(this.btnSafe),
            new DevExpress.XtraNavBar.NavBarItemLink(this.btnBlocked),
            new DevExpress.XtraNavBar.NavBarItemLink(this.btnFilter)});
            this.navBarGroup2.Name = "navBarGroup2";
            // 
            // btnJunk
            // 
            this.btnJunk.Caption = "General";
            this.btnJunk.LargeImageIndex = 6;
            this.btnJunk.Name = "btnJunk";
            this.btnJunk.LinkClicked += new DevExpress.XtraNavBar.NavBarLinkEventHandler(this.btnJunk_LinkClicked);
            // 
            // btnSafe
            // 
            this.btnSafe.Caption = "Safe List";
            this.btnSafe.LargeImageIndex = 3;
            this.btnSafe.Name = "btnSafe";
            this.btnSafe.LinkClicked += new DevExpress.XtraNavBar.NavBarLinkEventHandler(this.btnSafe_LinkClicked);
            // 
            // btnBlocked
            // 
            this.btnBlocked.Caption = "Blocked List";
            this.btnBlocked.LargeImageIndex = 4;
            this.btnBlocked.Name = "btnBlocked";
            this.btnBlocked.LinkClicked += new DevExpress.XtraNavBar.NavBarLinkEventHandler(this.btnBlocked_LinkClicked);
            // 
            // btnFilter
            // 
            this.btnFilter.Caption = "Spam Filter";
            this.btnFilter.LargeImageIndex = 5;
            this.btnFilter.Name = "btnFilter";
            this.btnFilter.LinkClicked += new DevExpress.XtraNavBar.NavBarLinkEventHandler(this.btnFilter_LinkClicked);
            // 
            // tabInfo
            // 
            this.tabInfo.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabInfo.Location = new System.Drawing.Point(105, 0);
            this.tabInfo.Name = "tabInfo";
            this.tabInfo.SelectedTabPage = this.tpJunkGeneral;
            this.tabInfo.Size = new System.Drawing.Size(469, 336);
            this.tabInfo.TabIndex = 0;
            this.tabInfo.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
            this.tpSafe,
            this.tpBlocked,
            this.tpFilter,
            this.tpJunkGeneral});
            // 
            // tpJunkGeneral
            // 
            this.tpJunkGeneral.Controls.Add(this.chkMarkSpam);
            this.tpJunkGeneral.Controls.Add(this.labelControl1);
            this.tpJunkGeneral.Controls.Add(this.chkMoveSpam);
            this.tpJunkGeneral.Controls.Add(this.chkIgnoreSpam);
            this.tpJunkGeneral.Controls.Add(this.label13);
            this.tpJunkGeneral.Controls.Add(this.dateRange2);
            this.tpJunkGeneral.Name = "tpJunkGeneral";
            this.tpJunkGeneral.Size = new System.Drawing.Size(460, 306);
            this.tpJunkGeneral.Text = "General";
            // 
            // chkMarkSpam
            // 
            this.chkMarkSpam.Location = new System.Drawing.Point(3, 69);
            this.chkMarkSpam.Name = "chkMarkSpam";
            this.chkMarkSpam.Properties.Caption = "Mark it as junk but leave it in the same folder";
            this.chkMarkSpam.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
            this.chkMarkSpam.Properties.RadioGroupIndex = 1;
            this.chkMarkSpam.Size = new System.Drawing.Size(244, 18);
            this.chkMarkSpam.TabIndex = 15;
            this.chkMarkSpam.TabStop = false;
            // 
            // labelControl1
            // 
            this.labelControl1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.labelControl1.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            this.labelControl1.Location = new System.Drawing.Point(3, 28);
            this.labelControl1.Name = "labelControl1";
            this.labelControl1.Size = new System.Drawing.Size(424, 13);
            this.labelControl1.TabIndex = 14;
            this.labelControl1.Text = "Upon receiving a junk message";
            // 
            // chkMoveSpam
            // 
            this.chkMoveSpam.EditValue = true;
            this.chkMoveSpam.Location = new System.Drawing.Point(3, 91);
            this.chkMoveSpam.Name = "chkMoveSpam";
            this.chkMoveSpam.Properties.Caption = "Mark it as junk and move it to the Junk folder";
            this.chkMoveSpam.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
            this.chkMoveSpam.Properties.RadioGroupIndex = 1;
            this.chkMoveSpam.Size = new System.Drawing.Size(236, 18);
            this.chkMoveSpam.TabIndex = 11;
            // 
            // chkIgnoreSpam
            // 
            this.chkIgnoreSpam.Location = new System.Drawing.Point(3, 47);
            this.chkIgnoreSpam.Name = "chkIgnoreSpam";
            this.chkIgnoreSpam.Properties.Caption = "Ignore";
            this.chkIgnoreSpam.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
            this.chkIgnoreSpam.Properties.RadioGroupIndex = 1;
            this.chkIgnoreSpam.Size = new System.Drawing.Size(75, 18);
            this.chkIgnoreSpam.TabIndex = 10;
            this.chkIgnoreSpam.TabStop = false;
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.Location = new System.Drawing.Point(3, 133);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(290, 13);
            this.label13.TabIndex = 9;
            this.label13.Text = "Automatically purge messages in the Junk folder older than";
            // 
            // dateRange2
            // 
            this.dateRange2.Location = new System.Drawing.Point(297, 130);
            this.dateRange2.Margin = new System.Windows.Forms.Padding(0);
            this.dateRange2.Name = "dateRange2";
            this.dateRange2.Size = new System.Drawing.Size(128, 20);
            this.dateRange2.TabIndex = 8;
            this.dateRange2.UnitKind = Velnelin.Core.DateRangeUnitKind.Weeks;
            this.dateRange2.Units = 1;
            // 
            // tpSafe
            // 
            this.tpSafe.Controls.Add(this.chkTrustContacts);
            this.tpSafe.Controls.Add(this.btnRemoveSafe);
            this.tpSafe.Controls.Add(this.btnEditSafe);
            this.tpSafe.Controls.Add(this.btnAddSafe);
            this.tpSafe.Controls.Add(this.lbxSafe);
            this.tpSafe.Controls.Add(this.label4);
            this.tpSafe.Name = "tpSafe";
            this.tpSafe.Size = new System.Drawing.Size(460, 306);
            this.tpSafe.Text = "Safe";
            // 
            // chkTrustContacts
            // 
            this.chkTrustContacts.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.chkTrustContacts.Location = new System.Drawing.Point(3, 272);
            this.chkTrustContacts.Name = "chkTrustContacts";
            this.chkTrustContacts.Properties.Caption = "Always trust messages from the addresses in my &Contacts List";
            this.chkTrustContacts.Size = new System.Drawing.Size(428, 18);
            this.chkTrustContacts.TabIndex = 27;
            // 
            // btnRemoveSafe
            // 
            this.btnRemoveSafe.Enabled = false;
            this.btnRemoveSafe.Location = new System.Drawing.Point(168, 243);
            this.btnRemoveSafe.Name = "btnRemoveSafe";
            this.btnRemoveSafe.Size = new System.Drawing.Size(75, 23);
            this.btnRemoveSafe.TabIndex = 26;
            this.btnRemoveSafe.Text = "&Remove";
            this.btnRemoveSafe.Click += new System.EventHandler(this.btnRemoveSafe_Click);
            // 
            // btnEditSafe
            // 
            this.btnEditSafe.Enabled = false;
            this.btnEditSafe.Location = new System.Drawing.Point(87, 243);
            this.btnEditSafe.Name = "btnEditSafe";
            this.btnEditSafe.Size = new System.Drawing.Size(75, 23);
            this.btnEditSafe.TabIndex = 25;
            this.btnEditSafe.Text = "&Edit";
            this.btnEditSafe.Click += new System.EventHandler(this.btnEditSafe_Click);
            // 
            // btnAddSafe
            // 
            this.btnAddSafe.Location = new System.Drawing.Point(6, 243);
            this.btnAddSafe.Name = "btnAddSafe";
            this.btnAddSafe.Size = new System.Drawing.Size(75, 23);
            this.btnAddSafe.TabIndex = 24;
            this.btnAddSafe.Text = "&Add";
            this.btnAddSafe.Click += new System.EventHandler(this.btnAddSafe_Click);
            // 
            // lbxSafe
            // 
            this.lbxSafe.Location = new System.Drawing.Point(6, 50);
            this.lbxSafe.Name = "lbxSafe";
            this.lbxSafe.Size = new System.Drawing.Size(425, 187);
            this.lbxSafe.TabIndex = 23;
            this.lbxSafe.SelectedIndexChanged += new System.EventHandler(this.lbxSafe_SelectedIndexChanged);
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(3, 28);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(428, 19);
            this.label4.TabIndex = 22;
            this.label4.Text = "Messages from addresses on your Safe List will never be treated as junk mail.";
            // 
            // tpBlocked
            // 
            this.tpBlocked.Controls.Add(this.btnRemoveBlocked);
            this.tpBlocked.Controls.Add(this.btnEditBlocked);
            this.tpBlocked.Controls.Add(this.btnAddBlocked);
            this.tpBlocked.Controls.Add(this.lbxBlocked);
            this.tpBlocked.Controls.Add(this.label5);
            this.tpBlocked.Name = "tpBlocked";
            this.tpBlocked.Size = new System.Drawing.Size(460, 306);
            this.tpBlocked.Text = "Blocked";
            // 
            // btnRemoveBlocked
            // 
            this.btnRemoveBlocked.Enabled = false;
            this.btnRemoveBlocked.Location = new System.Drawing.Point(168, 265);
            this.btnRemoveBlocked.Name = "btnRemoveBlocked";
            this.btnRemoveBlocked.Size = new System.Drawing.Size(75, 23);
            this.btnRemoveBlocked.TabIndex = 31;
            this.btnRemoveBlocked.Text = "&Remove";
            this.btnRemoveBlocked.Click += new System.EventHandler(this.btnRemoveBlocked_Click);
            // 
            // btnEditBlocked
            // 
            this.btnEditBlocked.Enabled = false;
            this.btnEditBlocked.Location = new System.Drawing.Point(87, 265);
            this.btnEditBlocked.Name = "btnEditBlocked";
            this.btnEditBlocked.Size = new System.Drawing.Size(75, 23);
            this.btnEditBlocked.TabIndex = 30;
            this.btnEditBlocked.Text = "&Edit";
            this.btnEditBlocked.Click += new System.EventHandler(this.btnEditBlocked_Click);
            // 
            // btnAddBlocked
            // 
            this.btnAddBlocked.Location = new System.Drawing.Point(6, 265);
            this.btnAddBlocked.Name = "btnAddBlocked";
            this.btnAddBlocked.Size = new System.Drawing.Size(75, 23);
            this.btnAddBlocked.TabIndex = 29;
            this.btnAddBlocked.Text = "&Add";
            this.btnAddBlocked.Click += new System.EventHandler(this.btnAddBlocked_Click);
            // 
            // lbxBlocked
            // 
            this.lbxBlocked.Location = new System.Drawing.Point(6, 50);
            this.lbxBlocked.Name = "lbxBlocked";
            this.lbxBlocked.Size = new System.Drawing.Size(425, 209);
            this.lbxBlocked.TabIndex = 28;
            this.lbxBlocked.SelectedIndexChanged += new System.EventHandler(this.lbxBlocked_SelectedIndexChanged);
            // 
            // label5
            // 
            this.label5.Location = new System.Drawing.Point(3, 28);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(428, 19);
            this.label5.TabIndex = 27;
            this.label5.Text = "Messages from addresses on your Blocked List will always be treated as junk mail." +
                "";
            // 
            // tpFilter
            // 
            this.tpFilter.Controls.Add(this.btnClearSpamBase);
            this.tpFilter.Controls.Add(this.label9);
            this.tpFilter.Controls.Add(this.spamSensitivity);
            this.tpFilter.Controls.Add(this.label10);
            this.tpFilter.Controls.Add(this.spamCutOff);
            this.tpFilter.Name = "tpFilter";
            this.tpFilter.Size = new System.Drawing.Size(460, 306);
            this.tpFilter.Text = "Filter";
            // 
            // btnClearSpamBase
            // 
            this.btnClearSpamBase.Location = new System.Drawing.Point(3, 105);
            this.btnClearSpamBase.Name = "btnClearSpamBase";
            this.btnClearSpamBase.Size = new System.Drawing.Size(127, 23);
            this.btnClearSpamBase.TabIndex = 22;
            this.btnClearSpamBase.Text = "Clear knowledgebase";
            this.btnClearSpamBase.Click += new System.EventHandler(this.btnClearSpamBase_Click);
            // 
            // label9
            // 
            this.label9.Location = new System.Drawing.Point(3, 56);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(451, 46);
            this.label9.TabIndex = 21;
            this.label9.Text = resources.GetString("label9.Text");
            // 
            // spamSensitivity
            // 
            this.spamSensitivity.AutoSize = true;
            this.spamSensitivity.Location = new System.Drawing.Point(238, 28);
            this.spamSensitivity.Name = "spamSensitivity";
            this.spamSensitivity.Size = new System.Drawing.Size(28, 13);
            this.spamSensitivity.TabIndex = 20;
            this.spamSensitivity.Text = "High";
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(3, 28);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(109, 13);
            this.label10.TabIndex = 19;
            this.label10.Text = "Junk filter sensitivity:";
            // 
            // spamCutOff
            // 
            this.spamCutOff.Location = new System.Drawing.Point(115, 28);
            this.spamCutOff.Name = "spamCutOff";
            this.spamCutOff.Size = new System.Drawing.Size(117, 16);
            this.spamCutOff.TabIndex = 18;
            this.spamCutOff.Value = 50;
            this.spamCutOff.ValueChanged += new System.EventHandler(this.spamCutOff_ValueChanged);
            // 
            // UIJunkOptions
            // 
            this.AcceptButton = this.btnOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(574, 373);
            this.Controls.Add(this.tabInfo);
            this.Controls.Add(this.nbConfig);
            this.Controls.Add(panelControl1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "UIJunkOptions";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Options";
            ((System.ComponentModel.ISupportInitialize)(panelControl1)).EndInit();
            panelControl1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.nbConfig)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tabInfo)).EndInit();
            this.tabInfo.ResumeLayout(false);
            this.tpJunkGeneral.ResumeLayout(false);
            this.tpJunkGeneral.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.chkMarkSpam.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkMoveSpam.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkIgnoreSpam.Properties)).EndInit();
            this.tpSafe.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.chkTrustContacts.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lbxSafe)).EndInit();
            this.tpBlocked.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.lbxBlocked)).EndInit();
            this.tpFilter.ResumeLayout(false);
            this.tpFilter.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private DevExpress.XtraEditors.SimpleButton btnOk;
        private DevExpress.XtraEditors.SimpleButton btnCancel;
        private DevExpress.XtraTab.XtraTabPage tpSafe;
        private DevExpress.XtraTab.XtraTabPage tpBlocked;
        private DevExpress.XtraTab.XtraTabControl tabInfo;
        private DevExpress.XtraTab.XtraTabPage tpFilter;
        private DevExpress.XtraEditors.SimpleButton btnRemoveSafe;
        private DevExpress.XtraEditors.SimpleButton btnEditSafe;
        private DevExpress.XtraEditors.SimpleButton btnAddSafe;
        private DevExpress.XtraEditors.ListBoxControl lbxSafe;
        private System.Windows.Forms.Label label4;
        private DevExpress.XtraEditors.SimpleButton btnRemoveBlocked;
        private DevExpress.XtraEditors.SimpleButton btnEditBlocked;
        private DevExpress.XtraEditors.SimpleButton btnAddBlocked;
        private DevExpress.XtraEditors.ListBoxControl lbxBlocked;
        private System.Windows.Forms.Label label5;
        private DevExpress.XtraNavBar.NavBarControl nbConfig;
        private DevExpress.XtraNavBar.NavBarGroup navBarGroup2;
        private DevExpress.XtraNavBar.NavBarItem btnSafe;
        private DevExpress.XtraNavBar.NavBarItem btnBlocked;
        private DevExpress.XtraNavBar.NavBarItem btnFilter;
        private System.Windows.Forms.ImageList imageList1;
        private DevExpress.XtraEditors.SimpleButton btnClearSpamBase;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Label spamSensitivity;
        private System.Windows.Forms.Label label10;
        private DevExpress.XtraEditors.HScrollBar spamCutOff;
        private DevExpress.XtraNavBar.NavBarItem btnJunk;
        private DevExpress.XtraTab.XtraTabPage tpJunkGeneral;
        private DevExpress.XtraEditors.LabelControl labelControl1;
        private DevExpress.XtraEditors.CheckEdit chkMoveSpam;
        private DevExpress.XtraEditors.CheckEdit chkIgnoreSpam;
        private System.Windows.Forms.Label label13;
        private Controls.CompassOptions.DateRange dateRange2;
        private DevExpress.XtraEditors.CheckEdit chkTrustContacts;
        private DevExpress.XtraEditors.CheckEdit chkMarkSpam;
    }
}
