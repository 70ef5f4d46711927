namespace Velnelin.Providers.Transport.Mail
{
    partial class POP3AccountConfig
    {
        private DevExpress.XtraTab.XtraTabControl tabInfo;
        private DevExpress.XtraEditors.SimpleButton btnCancel;
        private DevExpress.XtraTab.XtraTabPage tpIncoming;
        private DevExpress.XtraTab.XtraTabPage tpOutgoing;
        private System.Windows.Forms.Label label6;
        private DevExpress.XtraEditors.TextEdit txtPOP3User;
        private System.Windows.Forms.Label label7;
        private DevExpress.XtraEditors.TextEdit txtPOP3Pass;
        private System.Windows.Forms.Label label9;
        private DevExpress.XtraEditors.TextEdit txtPOP3Server;
        private DevExpress.XtraEditors.CheckEdit chkSavePassword;
        private DevExpress.XtraEditors.CheckEdit checkEdit1;
        private System.Windows.Forms.Label label11;
        private DevExpress.XtraEditors.TextEdit txtSMTPServer;
        private DevExpress.XtraEditors.GroupControl grpSMTPAuth;
        private DevExpress.XtraEditors.CheckEdit chkSMTPAuthentication;
        private DevExpress.XtraEditors.CheckEdit chkSMTPUsePOP;
        private DevExpress.XtraEditors.CheckEdit chkSMTPAccount;
        private DevExpress.XtraEditors.CheckEdit chkSMTPFirstPOP;
        private DevExpress.XtraEditors.SimpleButton btnOk;
        private DevExpress.XtraEditors.GroupControl grpSMTPPlain;
        private DevExpress.XtraEditors.CheckEdit chkSMTPSavePassword;
        private System.Windows.Forms.Label label8;
        private DevExpress.XtraEditors.TextEdit txtSMTPUser;
        private System.Windows.Forms.Label label10;
        private DevExpress.XtraEditors.TextEdit txtSMTPPass;
        private DevExpress.XtraNavBar.NavBarControl nbConfig;
        private DevExpress.XtraNavBar.NavBarGroup navBarGroup1;
        private DevExpress.XtraNavBar.NavBarItem btnGeneral;
        private DevExpress.XtraNavBar.NavBarItem btnIncoming;
        private DevExpress.XtraNavBar.NavBarItem btnOutgoing;
        private DevExpress.XtraNavBar.NavBarItem btnAdvanced;
        private DevExpress.XtraTab.XtraTabPage tpAdvanced;
        private System.Windows.Forms.Label label12;
        private DevExpress.XtraEditors.TextEdit txtPopPort;
        private DevExpress.XtraEditors.CheckEdit chkSmtpSSL;
        private System.Windows.Forms.Label label13;
        private DevExpress.XtraEditors.TextEdit txtSmtpPort;
        private DevExpress.XtraEditors.CheckEdit chkPopSSL;
        private DevExpress.XtraEditors.SimpleButton btnResetSmtpPort;
        private DevExpress.XtraEditors.SimpleButton btnResetPopPort;
        private System.Windows.Forms.ImageList imageList1;
        private DevExpress.XtraEditors.SimpleButton btnNext;
        private DevExpress.XtraEditors.SimpleButton btnBack;
        private DevExpress.XtraTab.XtraTabPage tpGeneral;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label1;
        private DevExpress.XtraEditors.TextEdit txtOrganization;
        private DevExpress.XtraEditors.TextEdit txtAccountName;
        private System.Windows.Forms.Label label4;
        private DevExpress.XtraEditors.TextEdit txtReplyEmail;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label2;
        private DevExpress.XtraEditors.TextEdit txtEmail;
        private DevExpress.XtraEditors.TextEdit txtName;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.Label label16;
        private System.Windows.Forms.Label label17;
        private DevExpress.XtraEditors.CheckEdit chkDeleteMessage;
        private DevExpress.XtraEditors.CheckEdit chkSendReceive;
        private DevExpress.XtraTab.XtraTabPage tpFastTrack;
        private System.Windows.Forms.Label tagFastTrackAccountSettings;
        private System.Windows.Forms.Label label19;
        private DevExpress.XtraEditors.TextEdit txtFastTrackAccountName;
        private System.Windows.Forms.Label label20;
        private System.Windows.Forms.Label label21;
        private DevExpress.XtraEditors.TextEdit txtFastTrackEmail;
        private DevExpress.XtraEditors.TextEdit txtFastTrackHumanReadableName;
        private DevExpress.XtraEditors.CheckEdit chkFastTrackSavePassword;
        private System.Windows.Forms.Label label22;
        private DevExpress.XtraEditors.TextEdit txtFastTrackUserName;
        private System.Windows.Forms.Label label23;
        private DevExpress.XtraEditors.TextEdit txtFastTrackPassword;
        private DevExpress.XtraEditors.CheckEdit chkFastTrackIncludeAccount;
        private DevExpress.XtraNavBar.NavBarItem btnFastTrack;
        private System.ComponentModel.IContainer components;

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            DevExpress.XtraEditors.PanelControl panelControl1;
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(POP3AccountConfig));
            this.btnNext = new DevExpress.XtraEditors.SimpleButton();
            this.btnBack = new DevExpress.XtraEditors.SimpleButton();
            this.btnOk = new DevExpress.XtraEditors.SimpleButton();
            this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
            this.chkSavePassword = new DevExpress.XtraEditors.CheckEdit();
            this.label6 = new System.Windows.Forms.Label();
            this.txtPOP3User = new DevExpress.XtraEditors.TextEdit();
            this.label7 = new System.Windows.Forms.Label();
            this.txtPOP3Pass = new DevExpress.XtraEditors.TextEdit();
            this.label9 = new System.Windows.Forms.Label();
            this.txtPOP3Server = new DevExpress.XtraEditors.TextEdit();
            this.chkSMTPAuthentication = new DevExpress.XtraEditors.CheckEdit();
            this.grpSMTPAuth = new DevExpress.XtraEditors.GroupControl();
            this.grpSMTPPlain = new DevExpress.XtraEditors.GroupControl();
            this.chkSMTPSavePassword = new DevExpress.XtraEditors.CheckEdit();
            this.label8 = new System.Windows.Forms.Label();
            this.txtSMTPUser = new DevExpress.XtraEditors.TextEdit();
            this.label10 = new System.Windows.Forms.Label();
            this.txtSMTPPass = new DevExpress.XtraEditors.TextEdit();
            this.chkSMTPFirstPOP = new DevExpress.XtraEditors.CheckEdit();
            this.chkSMTPAccount = new DevExpress.XtraEditors.CheckEdit();
            this.chkSMTPUsePOP = new DevExpress.XtraEditors.CheckEdit();
            this.checkEdit1 = new DevExpress.XtraEditors.CheckEdit();
            this.label11 = new System.Windows.Forms.Label();
            this.txtSMTPServer = new DevExpress.XtraEditors.TextEdit();
            this.tabInfo = new DevExpress.XtraTab.XtraTabControl();
            this.tpGeneral = new DevExpress.XtraTab.XtraTabPage();
            this.chkSendReceive = new DevExpress.XtraEditors.CheckEdit();
            this.label14 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.txtOrganization = new DevExpress.XtraEditors.TextEdit();
            this.txtAccountName = new DevExpress.XtraEditors.TextEdit();
            this.label4 = new System.Windows.Forms.Label();
            this.txtReplyEmail = new DevExpress.XtraEditors.TextEdit();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.txtEmail = new DevExpress.XtraEditors.TextEdit();
            this.txtName = new DevExpress.XtraEditors.TextEdit();
            this.tpFastTrack = new DevExpress.XtraTab.XtraTabPage();
            this.chkFastTrackSavePassword = new DevExpress.XtraEditors.CheckEdit();
            this.label22 = new System.Windows.Forms.Label();
            this.txtFastTrackUserName = new DevExpress.XtraEditors.TextEdit();
            this.label23 = new System.Windows.Forms.Label();
            this.txtFastTrackPassword = new DevExpress.XtraEditors.TextEdit();
            this.chkFastTrackIncludeAccount = new DevExpress.XtraEditors.CheckEdit();
            this.tagFastTrackAccountSettings = new System.Windows.Forms.Label();
            this.label19 = new System.Windows.Forms.Label();
            this.txtFastTrackAccountName = new DevExpress.XtraEditors.TextEdit();
            this.label20 = new System.Windows.Forms.Label();
            this.label21 = new System.Windows.Forms.Label();
            this.txtFastTrackEmail = new DevExpress.XtraEditors.TextEdit();
            this.txtFastTrackHumanReadableName = new DevExpress.XtraEditors.TextEdit();
            this.tpIncoming = new DevExpress.XtraTab.XtraTabPage();
            this.label15 = new System.Windows.Forms.Label();
            this.tpOutgoing = new DevExpress.XtraTab.XtraTabPage();
            this.label16 = new System.Windows.Forms.Label();
            this.tpAdvanced = new DevExpress.XtraTab.XtraTabPage();
            this.chkDeleteMessage = new DevExpress.XtraEditors.CheckEdit();
            this.label17 = new System.Windows.Forms.Label();
            this.btnResetSmtpPort = new DevExpress.XtraEditors.SimpleButton();
            this.btnResetPopPort = new DevExpress.XtraEditors.SimpleButton();
            this.chkSmtpSSL = new DevExpress.XtraEditors.CheckEdit();
            this.label13 = new System.Windows.Forms.Label();
            this.txtSmtpPort = new DevExpress.XtraEditors.TextEdit();
            this.chkPopSSL = new DevExpress.XtraEditors.CheckEdit();
            this.label12 = new System.Windows.Forms.Label();
            this.txtPopPort = new DevExpress.XtraEditors.TextEdit();
            this.nbConfig = new DevExpress.XtraNavBar.NavBarControl();
            this.navBarGroup1 = new DevExpress.XtraNavBar.NavBarGroup();
            this.btnFastTrack = new DevExpress.XtraNavBar.NavBarItem();
            this.btnGeneral = new DevExpress.XtraNavBar.NavBarItem();
            this.btnIncoming = new DevExpress.XtraNavBar.NavBarItem();
            this.btnOutgoing = new DevExpress.XtraNavBar.NavBarItem();
            this.btnAdvanced = new DevExpress.XtraNavBar.NavBarItem();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            panelControl1 = new DevExpress.XtraEditors.PanelControl();
            ((System.ComponentModel.ISupportInitialize)(panelControl1)).BeginInit();
            panelControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.chkSavePassword.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtPOP3User.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtPOP3Pass.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtPOP3Server.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkSMTPAuthentication.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.grpSMTPAuth)).BeginInit();
            this.grpSMTPAuth.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grpSMTPPlain)).BeginInit();
            this.grpSMTPPlain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.chkSMTPSavePassword.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtSMTPUser.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtSMTPPass.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkSMTPFirstPOP.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkSMTPAccount.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkSMTPUsePOP.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEdit1.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtSMTPServer.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tabInfo)).BeginInit();
            this.tabInfo.SuspendLayout();
            this.tpGeneral.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.chkSendReceive.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtOrganization.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtAccountName.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtReplyEmail.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtEmail.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtName.Properties)).BeginInit();
            this.tpFastTrack.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.chkFastTrackSavePassword.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtFastTrackUserName.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtFastTrackPassword.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkFastTrackIncludeAccount.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtFastTrackAccountName.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtFastTrackEmail.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtFastTrackHumanReadableName.Properties)).BeginInit();
            this.tpIncoming.SuspendLayout();
            this.tpOutgoing.SuspendLayout();
            this.tpAdvanced.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.chkDeleteMessage.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkSmtpSSL.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtSmtpPort.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkPopSSL.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtPopPort.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nbConfig)).BeginInit();
            this.SuspendLayout();
            // 
            // panelControl1
            // 
            panelControl1.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            panelControl1.Controls.Add(this.btnNext);
            panelControl1.Controls.Add(this.btnBack);
            panelControl1.Controls.Add(this.btnOk);
            panelControl1.Controls.Add(this.btnCancel);
            panelControl1.Dock = System.Windows.Forms.DockStyle.Bottom;
            panelControl1.Location = new System.Drawing.Point(0, 332);
            panelControl1.Name = "panelControl1";
            panelControl1.Size = new System.Drawing.Size(541, 37);
            panelControl1.TabIndex = 1;
            panelControl1.Text = "panelControl1";
            // 
            // btnNext
            // 
            this.btnNext.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnNext.Location = new System.Drawing.Point(461, 7);
            this.btnNext.Name = "btnNext";
            this.btnNext.Size = new System.Drawing.Size(75, 23);
            this.btnNext.TabIndex = 5;
            this.btnNext.Text = "&Next";
            this.btnNext.Click += new System.EventHandler(this.btnNext_Click);
            // 
            // btnBack
            // 
            this.btnBack.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnBack.Enabled = false;
            this.btnBack.Location = new System.Drawing.Point(380, 7);
            this.btnBack.Name = "btnBack";
            this.btnBack.Size = new System.Drawing.Size(75, 23);
            this.btnBack.TabIndex = 4;
            this.btnBack.Text = "&Back";
            this.btnBack.Click += new System.EventHandler(this.btnBack_Click);
            // 
            // btnOk
            // 
            this.btnOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOk.Location = new System.Drawing.Point(461, 6);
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
            // chkSavePassword
            // 
            this.chkSavePassword.EditValue = true;
            this.chkSavePassword.Location = new System.Drawing.Point(80, 171);
            this.chkSavePassword.Name = "chkSavePassword";
            this.chkSavePassword.Properties.Caption = "Remember the password";
            this.chkSavePassword.Size = new System.Drawing.Size(229, 19);
            this.chkSavePassword.TabIndex = 3;
            this.chkSavePassword.CheckedChanged += new System.EventHandler(this.chkSavePassword_CheckedChanged);
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(5, 123);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(63, 13);
            this.label6.TabIndex = 7;
            this.label6.Text = "User Name:";
            // 
            // txtPOP3User
            // 
            this.txtPOP3User.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.txtPOP3User.EditValue = "";
            this.txtPOP3User.Location = new System.Drawing.Point(80, 119);
            this.txtPOP3User.Name = "txtPOP3User";
            this.txtPOP3User.Size = new System.Drawing.Size(300, 20);
            this.txtPOP3User.TabIndex = 1;
            this.txtPOP3User.EditValueChanged += new System.EventHandler(this.txtPOP3User_EditValueChanged);
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(5, 149);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(57, 13);
            this.label7.TabIndex = 5;
            this.label7.Text = "Password:";
            // 
            // txtPOP3Pass
            // 
            this.txtPOP3Pass.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.txtPOP3Pass.EditValue = "";
            this.txtPOP3Pass.Enabled = false;
            this.txtPOP3Pass.Location = new System.Drawing.Point(80, 145);
            this.txtPOP3Pass.Name = "txtPOP3Pass";
            this.txtPOP3Pass.Properties.PasswordChar = '*';
            this.txtPOP3Pass.Size = new System.Drawing.Size(300, 20);
            this.txtPOP3Pass.TabIndex = 2;
            this.txtPOP3Pass.EditValueChanged += new System.EventHandler(this.txtPOP3Pass_EditValueChanged);
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(5, 51);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(72, 13);
            this.label9.TabIndex = 1;
            this.label9.Text = "POP3 Server:";
            // 
            // txtPOP3Server
            // 
            this.txtPOP3Server.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.txtPOP3Server.EditValue = "";
            this.txtPOP3Server.Location = new System.Drawing.Point(80, 47);
            this.txtPOP3Server.Name = "txtPOP3Server";
            this.txtPOP3Server.Size = new System.Drawing.Size(300, 20);
            this.txtPOP3Server.TabIndex = 0;
            this.txtPOP3Server.EditValueChanged += new System.EventHandler(this.txtPOP3Server_EditValueChanged);
            // 
            // chkSMTPAuthentication
            // 
            this.chkSMTPAuthentication.Location = new System.Drawing.Point(14, 78);
            this.chkSMTPAuthentication.Name = "chkSMTPAuthentication";
            this.chkSMTPAuthentication.Properties.Caption = "My outgoing server requires authentication";
            this.chkSMTPAuthentication.Size = new System.Drawing.Size(308, 19);
            this.chkSMTPAuthentication.TabIndex = 1;
            this.chkSMTPAuthentication.CheckedChanged += new System.EventHandler(this.chkSMTPAuthentication_CheckedChanged);
            // 
            // grpSMTPAuth
            // 
            this.grpSMTPAuth.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.grpSMTPAuth.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.grpSMTPAuth.Controls.Add(this.grpSMTPPlain);
            this.grpSMTPAuth.Controls.Add(this.chkSMTPFirstPOP);
            this.grpSMTPAuth.Controls.Add(this.chkSMTPAccount);
            this.grpSMTPAuth.Controls.Add(this.chkSMTPUsePOP);
            this.grpSMTPAuth.Enabled = false;
            this.grpSMTPAuth.Location = new System.Drawing.Point(12, 105);
            this.grpSMTPAuth.Name = "grpSMTPAuth";
            this.grpSMTPAuth.Size = new System.Drawing.Size(367, 190);
            this.grpSMTPAuth.TabIndex = 10;
            this.grpSMTPAuth.Text = "groupControl5";
            // 
            // grpSMTPPlain
            // 
            this.grpSMTPPlain.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.grpSMTPPlain.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.grpSMTPPlain.Controls.Add(this.chkSMTPSavePassword);
            this.grpSMTPPlain.Controls.Add(this.label8);
            this.grpSMTPPlain.Controls.Add(this.txtSMTPUser);
            this.grpSMTPPlain.Controls.Add(this.label10);
            this.grpSMTPPlain.Controls.Add(this.txtSMTPPass);
            this.grpSMTPPlain.Enabled = false;
            this.grpSMTPPlain.Location = new System.Drawing.Point(4, 61);
            this.grpSMTPPlain.Name = "grpSMTPPlain";
            this.grpSMTPPlain.Size = new System.Drawing.Size(360, 84);
            this.grpSMTPPlain.TabIndex = 17;
            // 
            // chkSMTPSavePassword
            // 
            this.chkSMTPSavePassword.Location = new System.Drawing.Point(99, 61);
            this.chkSMTPSavePassword.Name = "chkSMTPSavePassword";
            this.chkSMTPSavePassword.Properties.Caption = "Remember the password";
            this.chkSMTPSavePassword.Size = new System.Drawing.Size(200, 19);
            this.chkSMTPSavePassword.TabIndex = 2;
            this.chkSMTPSavePassword.CheckedChanged += new System.EventHandler(this.chkSMTPSavePassword_CheckedChanged);
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(34, 10);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(63, 13);
            this.label8.TabIndex = 16;
            this.label8.Text = "User Name:";
            // 
            // txtSMTPUser
            // 
            this.txtSMTPUser.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.txtSMTPUser.EditValue = "";
            this.txtSMTPUser.Location = new System.Drawing.Point(99, 6);
            this.txtSMTPUser.Name = "txtSMTPUser";
            this.txtSMTPUser.Size = new System.Drawing.Size(258, 20);
            this.txtSMTPUser.TabIndex = 0;
            this.txtSMTPUser.EditValueChanged += new System.EventHandler(this.txtSMTPUser_EditValueChanged);
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(34, 39);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(57, 13);
            this.label10.TabIndex = 14;
            this.label10.Text = "Password:";
            // 
            // txtSMTPPass
            // 
            this.txtSMTPPass.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.txtSMTPPass.EditValue = "";
            this.txtSMTPPass.Enabled = false;
            this.txtSMTPPass.Location = new System.Drawing.Point(99, 35);
            this.txtSMTPPass.Name = "txtSMTPPass";
            this.txtSMTPPass.Properties.PasswordChar = '*';
            this.txtSMTPPass.Size = new System.Drawing.Size(258, 20);
            this.txtSMTPPass.TabIndex = 1;
            this.txtSMTPPass.EditValueChanged += new System.EventHandler(this.txtSMTPPass_EditValueChanged);
            // 
            // chkSMTPFirstPOP
            // 
            this.chkSMTPFirstPOP.Location = new System.Drawing.Point(4, 151);
            this.chkSMTPFirstPOP.Name = "chkSMTPFirstPOP";
            this.chkSMTPFirstPOP.Properties.Caption = "Log on to incoming mail server before sending mail";
            this.chkSMTPFirstPOP.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
            this.chkSMTPFirstPOP.Properties.RadioGroupIndex = 0;
            this.chkSMTPFirstPOP.Size = new System.Drawing.Size(302, 19);
            this.chkSMTPFirstPOP.TabIndex = 2;
            this.chkSMTPFirstPOP.TabStop = false;
            this.chkSMTPFirstPOP.CheckedChanged += new System.EventHandler(this.chkSMTPFirstPOP_CheckedChanged);
            this.chkSMTPFirstPOP.EditValueChanging += new DevExpress.XtraEditors.Controls.ChangingEventHandler(this.chkSMTPFirstPOP_EditValueChanging);
            // 
            // chkSMTPAccount
            // 
            this.chkSMTPAccount.Location = new System.Drawing.Point(4, 36);
            this.chkSMTPAccount.Name = "chkSMTPAccount";
            this.chkSMTPAccount.Properties.Caption = "Log on using";
            this.chkSMTPAccount.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
            this.chkSMTPAccount.Properties.RadioGroupIndex = 0;
            this.chkSMTPAccount.Size = new System.Drawing.Size(302, 19);
            this.chkSMTPAccount.TabIndex = 1;
            this.chkSMTPAccount.TabStop = false;
            this.chkSMTPAccount.CheckedChanged += new System.EventHandler(this.chkSMTPAccount_CheckedChanged);
            this.chkSMTPAccount.EditValueChanging += new DevExpress.XtraEditors.Controls.ChangingEventHandler(this.chkSMTPAccount_EditValueChanging);
            // 
            // chkSMTPUsePOP
            // 
            this.chkSMTPUsePOP.Location = new System.Drawing.Point(4, 12);
            this.chkSMTPUsePOP.Name = "chkSMTPUsePOP";
            this.chkSMTPUsePOP.Properties.Caption = "Use same settings as my incoming server ";
            this.chkSMTPUsePOP.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
            this.chkSMTPUsePOP.Properties.RadioGroupIndex = 0;
            this.chkSMTPUsePOP.Size = new System.Drawing.Size(302, 19);
            this.chkSMTPUsePOP.TabIndex = 0;
            this.chkSMTPUsePOP.TabStop = false;
            this.chkSMTPUsePOP.CheckedChanged += new System.EventHandler(this.chkSMTPUsePOP_CheckedChanged);
            this.chkSMTPUsePOP.EditValueChanging += new DevExpress.XtraEditors.Controls.ChangingEventHandler(this.chkSMTPUsePOP_EditValueChanging);
            // 
            // checkEdit1
            // 
            this.checkEdit1.Location = new System.Drawing.Point(93, 156);
            this.checkEdit1.Name = "checkEdit1";
            this.checkEdit1.Properties.Caption = "Remember the password";
            this.checkEdit1.Size = new System.Drawing.Size(229, 19);
            this.checkEdit1.TabIndex = 8;
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(5, 51);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(72, 13);
            this.label11.TabIndex = 1;
            this.label11.Text = "SMTP Server:";
            // 
            // txtSMTPServer
            // 
            this.txtSMTPServer.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.txtSMTPServer.EditValue = "";
            this.txtSMTPServer.Location = new System.Drawing.Point(80, 47);
            this.txtSMTPServer.Name = "txtSMTPServer";
            this.txtSMTPServer.Size = new System.Drawing.Size(300, 20);
            this.txtSMTPServer.TabIndex = 0;
            this.txtSMTPServer.EditValueChanged += new System.EventHandler(this.txtSMTPServer_EditValueChanged);
            // 
            // tabInfo
            // 
            this.tabInfo.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabInfo.Location = new System.Drawing.Point(145, 0);
            this.tabInfo.Name = "tabInfo";
            this.tabInfo.SelectedTabPage = this.tpGeneral;
            this.tabInfo.Size = new System.Drawing.Size(396, 332);
            this.tabInfo.TabIndex = 0;
            this.tabInfo.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
            this.tpFastTrack,
            this.tpGeneral,
            this.tpIncoming,
            this.tpOutgoing,
            this.tpAdvanced});
            this.tabInfo.SelectedPageChanged += new DevExpress.XtraTab.TabPageChangedEventHandler(this.tabInfo_SelectedPageChanged);
            // 
            // tpGeneral
            // 
            this.tpGeneral.Controls.Add(this.chkSendReceive);
            this.tpGeneral.Controls.Add(this.label14);
            this.tpGeneral.Controls.Add(this.label5);
            this.tpGeneral.Controls.Add(this.label1);
            this.tpGeneral.Controls.Add(this.txtOrganization);
            this.tpGeneral.Controls.Add(this.txtAccountName);
            this.tpGeneral.Controls.Add(this.label4);
            this.tpGeneral.Controls.Add(this.txtReplyEmail);
            this.tpGeneral.Controls.Add(this.label3);
            this.tpGeneral.Controls.Add(this.label2);
            this.tpGeneral.Controls.Add(this.txtEmail);
            this.tpGeneral.Controls.Add(this.txtName);
            this.tpGeneral.Name = "tpGeneral";
            this.tpGeneral.Size = new System.Drawing.Size(387, 301);
            this.tpGeneral.Text = "General";
            // 
            // chkSendReceive
            // 
            this.chkSendReceive.Location = new System.Drawing.Point(7, 261);
            this.chkSendReceive.Name = "chkSendReceive";
            this.chkSendReceive.Properties.Caption = "Include this account when performing 'Receive All'.";
            this.chkSendReceive.Size = new System.Drawing.Size(323, 19);
            this.chkSendReceive.TabIndex = 9;
            this.chkSendReceive.CheckedChanged += new System.EventHandler(this.chkSendReceive_CheckedChanged);
            // 
            // label14
            // 
            this.label14.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.label14.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.label14.Location = new System.Drawing.Point(6, 9);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(373, 20);
            this.label14.TabIndex = 8;
            this.label14.Text = "General account settings";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(6, 185);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(72, 13);
            this.label5.TabIndex = 7;
            this.label5.Text = "Organization:";
            // 
            // label1
            // 
            this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.label1.Location = new System.Drawing.Point(6, 29);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(373, 20);
            this.label1.TabIndex = 1;
            this.label1.Text = "Type the name by which you would like to refer to this account";
            // 
            // txtOrganization
            // 
            this.txtOrganization.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.txtOrganization.EditValue = "";
            this.txtOrganization.Location = new System.Drawing.Point(103, 181);
            this.txtOrganization.Name = "txtOrganization";
            this.txtOrganization.Size = new System.Drawing.Size(275, 20);
            this.txtOrganization.TabIndex = 2;
            // 
            // txtAccountName
            // 
            this.txtAccountName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.txtAccountName.EditValue = "";
            this.txtAccountName.Location = new System.Drawing.Point(7, 50);
            this.txtAccountName.Name = "txtAccountName";
            this.txtAccountName.Size = new System.Drawing.Size(371, 20);
            this.txtAccountName.TabIndex = 0;
            this.txtAccountName.EditValueChanged += new System.EventHandler(this.txtAccountName_EditValueChanged);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(6, 211);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(69, 13);
            this.label4.TabIndex = 5;
            this.label4.Text = "Reply E-Mail:";
            // 
            // txtReplyEmail
            // 
            this.txtReplyEmail.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.txtReplyEmail.EditValue = "";
            this.txtReplyEmail.Location = new System.Drawing.Point(103, 207);
            this.txtReplyEmail.Name = "txtReplyEmail";
            this.txtReplyEmail.Size = new System.Drawing.Size(275, 20);
            this.txtReplyEmail.TabIndex = 3;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(6, 130);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(81, 13);
            this.label3.TabIndex = 3;
            this.label3.Text = "E-Mail Address:";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(6, 104);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(63, 13);
            this.label2.TabIndex = 1;
            this.label2.Text = "Your Name:";
            // 
            // txtEmail
            // 
            this.txtEmail.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.txtEmail.EditValue = "";
            this.txtEmail.Location = new System.Drawing.Point(103, 126);
            this.txtEmail.Name = "txtEmail";
            this.txtEmail.Size = new System.Drawing.Size(275, 20);
            this.txtEmail.TabIndex = 1;
            this.txtEmail.Leave += new System.EventHandler(this.txtEmail_Leave);
            this.txtEmail.EditValueChanged += new System.EventHandler(this.txtEmail_EditValueChanged);
            this.txtEmail.Enter += new System.EventHandler(this.txtEmail_Enter);
            // 
            // txtName
            // 
            this.txtName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.txtName.EditValue = "";
            this.txtName.Location = new System.Drawing.Point(103, 100);
            this.txtName.Name = "txtName";
            this.txtName.Size = new System.Drawing.Size(275, 20);
            this.txtName.TabIndex = 0;
            this.txtName.Leave += new System.EventHandler(this.txtName_Leave);
            this.txtName.EditValueChanged += new System.EventHandler(this.txtName_EditValueChanged);
            // 
            // tpFastTrack
            // 
            this.tpFastTrack.Controls.Add(this.chkFastTrackSavePassword);
            this.tpFastTrack.Controls.Add(this.label22);
            this.tpFastTrack.Controls.Add(this.txtFastTrackUserName);
            this.tpFastTrack.Controls.Add(this.label23);
            this.tpFastTrack.Controls.Add(this.txtFastTrackPassword);
            this.tpFastTrack.Controls.Add(this.chkFastTrackIncludeAccount);
            this.tpFastTrack.Controls.Add(this.tagFastTrackAccountSettings);
            this.tpFastTrack.Controls.Add(this.label19);
            this.tpFastTrack.Controls.Add(this.txtFastTrackAccountName);
            this.tpFastTrack.Controls.Add(this.label20);
            this.tpFastTrack.Controls.Add(this.label21);
            this.tpFastTrack.Controls.Add(this.txtFastTrackEmail);
            this.tpFastTrack.Controls.Add(this.txtFastTrackHumanReadableName);
            this.tpFastTrack.Name = "tpFastTrack";
            this.tpFastTrack.PageVisible = false;
            this.tpFastTrack.Size = new System.Drawing.Size(387, 301);
            this.tpFastTrack.Text = "QuickSet";
            // 
            // chkFastTrackSavePassword
            // 
            this.chkFastTrackSavePassword.Location = new System.Drawing.Point(101, 203);
            this.chkFastTrackSavePassword.Name = "chkFastTrackSavePassword";
            this.chkFastTrackSavePassword.Properties.Caption = "Remember the password";
            this.chkFastTrackSavePassword.Size = new System.Drawing.Size(228, 19);
            this.chkFastTrackSavePassword.TabIndex = 14;
            this.chkFastTrackSavePassword.CheckedChanged += new System.EventHandler(this.txtFastTrackSavePassword_CheckedChanged);
            // 
            // label22
            // 
            this.label22.AutoSize = true;
            this.label22.Location = new System.Drawing.Point(6, 155);
            this.label22.Name = "label22";
            this.label22.Size = new System.Drawing.Size(63, 13);
            this.label22.TabIndex = 21;
            this.label22.Text = "User Name:";
            // 
            // txtFastTrackUserName
            // 
            this.txtFastTrackUserName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.txtFastTrackUserName.EditValue = "";
            this.txtFastTrackUserName.Location = new System.Drawing.Point(103, 152);
            this.txtFastTrackUserName.Name = "txtFastTrackUserName";
            this.txtFastTrackUserName.Size = new System.Drawing.Size(276, 20);
            this.txtFastTrackUserName.TabIndex = 12;
            this.txtFastTrackUserName.EditValueChanged += new System.EventHandler(this.txtFastTrackUserName_EditValueChanged);
            // 
            // label23
            // 
            this.label23.AutoSize = true;
            this.label23.Location = new System.Drawing.Point(6, 180);
            this.label23.Name = "label23";
            this.label23.Size = new System.Drawing.Size(57, 13);
            this.label23.TabIndex = 20;
            this.label23.Text = "Password:";
            // 
            // txtFastTrackPassword
            // 
            this.txtFastTrackPassword.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.txtFastTrackPassword.EditValue = "";
            this.txtFastTrackPassword.Enabled = false;
            this.txtFastTrackPassword.Location = new System.Drawing.Point(103, 177);
            this.txtFastTrackPassword.Name = "txtFastTrackPassword";
            this.txtFastTrackPassword.Properties.PasswordChar = '*';
            this.txtFastTrackPassword.Size = new System.Drawing.Size(275, 20);
            this.txtFastTrackPassword.TabIndex = 13;
            this.txtFastTrackPassword.EditValueChanged += new System.EventHandler(this.txtFastTrackPassword_EditValueChanged);
            // 
            // chkFastTrackIncludeAccount
            // 
            this.chkFastTrackIncludeAccount.Location = new System.Drawing.Point(7, 261);
            this.chkFastTrackIncludeAccount.Name = "chkFastTrackIncludeAccount";
            this.chkFastTrackIncludeAccount.Properties.Caption = "Include this account when performing 'Receive All'.";
            this.chkFastTrackIncludeAccount.Size = new System.Drawing.Size(323, 19);
            this.chkFastTrackIncludeAccount.TabIndex = 15;
            this.chkFastTrackIncludeAccount.CheckedChanged += new System.EventHandler(this.chkFastTrackIncludeAccount_CheckedChanged);
            // 
            // tagFastTrackAccountSettings
            // 
            this.tagFastTrackAccountSettings.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.tagFastTrackAccountSettings.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.tagFastTrackAccountSettings.Location = new System.Drawing.Point(6, 9);
            this.tagFastTrackAccountSettings.Name = "tagFastTrackAccountSettings";
            this.tagFastTrackAccountSettings.Size = new System.Drawing.Size(373, 20);
            this.tagFastTrackAccountSettings.TabIndex = 15;
            this.tagFastTrackAccountSettings.Text = "<Provider> account settings";
            // 
            // label19
            // 
            this.label19.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.label19.Location = new System.Drawing.Point(6, 29);
            this.label19.Name = "label19";
            this.label19.Size = new System.Drawing.Size(373, 20);
            this.label19.TabIndex = 13;
            this.label19.Text = "Type the name by which you would like to refer to this account";
            // 
            // txtFastTrackAccountName
            // 
            this.txtFastTrackAccountName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.txtFastTrackAccountName.EditValue = "";
            this.txtFastTrackAccountName.Location = new System.Drawing.Point(7, 50);
            this.txtFastTrackAccountName.Name = "txtFastTrackAccountName";
            this.txtFastTrackAccountName.Size = new System.Drawing.Size(371, 20);
            this.txtFastTrackAccountName.TabIndex = 9;
            this.txtFastTrackAccountName.EditValueChanged += new System.EventHandler(this.txtFastTrackAccountName_EditValueChanged);
            // 
            // label20
            // 
            this.label20.AutoSize = true;
            this.label20.Location = new System.Drawing.Point(6, 129);
            this.label20.Name = "label20";
            this.label20.Size = new System.Drawing.Size(81, 13);
            this.label20.TabIndex = 14;
            this.label20.Text = "E-Mail Address:";
            // 
            // label21
            // 
            this.label21.AutoSize = true;
            this.label21.Location = new System.Drawing.Point(6, 103);
            this.label21.Name = "label21";
            this.label21.Size = new System.Drawing.Size(63, 13);
            this.label21.TabIndex = 11;
            this.label21.Text = "Your Name:";
            this.label21.Click += new System.EventHandler(this.label21_Click);
            // 
            // txtFastTrackEmail
            // 
            this.txtFastTrackEmail.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.txtFastTrackEmail.EditValue = "";
            this.txtFastTrackEmail.Location = new System.Drawing.Point(103, 126);
            this.txtFastTrackEmail.Name = "txtFastTrackEmail";
            this.txtFastTrackEmail.Size = new System.Drawing.Size(276, 20);
            this.txtFastTrackEmail.TabIndex = 11;
            this.txtFastTrackEmail.EditValueChanged += new System.EventHandler(this.txtFastTrackEmail_EditValueChanged);
            this.txtFastTrackEmail.Enter += new System.EventHandler(this.txtFastTrackEmail_Enter);
            // 
            // txtFastTrackHumanReadableName
            // 
            this.txtFastTrackHumanReadableName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.txtFastTrackHumanReadableName.EditValue = "";
            this.txtFastTrackHumanReadableName.Location = new System.Drawing.Point(103, 100);
            this.txtFastTrackHumanReadableName.Name = "txtFastTrackHumanReadableName";
            this.txtFastTrackHumanReadableName.Size = new System.Drawing.Size(276, 20);
            this.txtFastTrackHumanReadableName.TabIndex = 10;
            this.txtFastTrackHumanReadableName.Leave += new System.EventHandler(this.txtFastTrackHumanReadableName_Leave);
            this.txtFastTrackHumanReadableName.EditValueChanged += new System.EventHandler(this.txtFastTrackHumanReadableName_EditValueChanged);
            // 
            // tpIncoming
            // 
            this.tpIncoming.Controls.Add(this.label15);
            this.tpIncoming.Controls.Add(this.chkSavePassword);
            this.tpIncoming.Controls.Add(this.label6);
            this.tpIncoming.Controls.Add(this.label9);
            this.tpIncoming.Controls.Add(this.txtPOP3User);
            this.tpIncoming.Controls.Add(this.txtPOP3Server);
            this.tpIncoming.Controls.Add(this.label7);
            this.tpIncoming.Controls.Add(this.txtPOP3Pass);
            this.tpIncoming.Name = "tpIncoming";
            this.tpIncoming.Size = new System.Drawing.Size(387, 301);
            this.tpIncoming.Text = "Incoming Server";
            // 
            // label15
            // 
            this.label15.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.label15.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.label15.Location = new System.Drawing.Point(6, 9);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(373, 20);
            this.label15.TabIndex = 9;
            this.label15.Text = "Incoming server settings";
            // 
            // tpOutgoing
            // 
            this.tpOutgoing.Controls.Add(this.label16);
            this.tpOutgoing.Controls.Add(this.chkSMTPAuthentication);
            this.tpOutgoing.Controls.Add(this.grpSMTPAuth);
            this.tpOutgoing.Controls.Add(this.label11);
            this.tpOutgoing.Controls.Add(this.checkEdit1);
            this.tpOutgoing.Controls.Add(this.txtSMTPServer);
            this.tpOutgoing.Name = "tpOutgoing";
            this.tpOutgoing.Size = new System.Drawing.Size(387, 301);
            this.tpOutgoing.Text = "Outgoing Server";
            // 
            // label16
            // 
            this.label16.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.label16.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.label16.Location = new System.Drawing.Point(6, 9);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(373, 20);
            this.label16.TabIndex = 11;
            this.label16.Text = "Outgoing server settings";
            // 
            // tpAdvanced
            // 
            this.tpAdvanced.Controls.Add(this.chkDeleteMessage);
            this.tpAdvanced.Controls.Add(this.label17);
            this.tpAdvanced.Controls.Add(this.btnResetSmtpPort);
            this.tpAdvanced.Controls.Add(this.btnResetPopPort);
            this.tpAdvanced.Controls.Add(this.chkSmtpSSL);
            this.tpAdvanced.Controls.Add(this.label13);
            this.tpAdvanced.Controls.Add(this.txtSmtpPort);
            this.tpAdvanced.Controls.Add(this.chkPopSSL);
            this.tpAdvanced.Controls.Add(this.label12);
            this.tpAdvanced.Controls.Add(this.txtPopPort);
            this.tpAdvanced.Name = "tpAdvanced";
            this.tpAdvanced.Size = new System.Drawing.Size(387, 301);
            this.tpAdvanced.Text = "Advanced";
            // 
            // chkDeleteMessage
            // 
            this.chkDeleteMessage.Location = new System.Drawing.Point(4, 98);
            this.chkDeleteMessage.Name = "chkDeleteMessage";
            this.chkDeleteMessage.Properties.Caption = "Delete received messages from server";
            this.chkDeleteMessage.Size = new System.Drawing.Size(326, 19);
            this.chkDeleteMessage.TabIndex = 13;
            this.chkDeleteMessage.CheckedChanged += new System.EventHandler(this.chkDeleteMessage_CheckedChanged);
            // 
            // label17
            // 
            this.label17.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.label17.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.label17.Location = new System.Drawing.Point(6, 9);
            this.label17.Name = "label17";
            this.label17.Size = new System.Drawing.Size(373, 20);
            this.label17.TabIndex = 12;
            this.label17.Text = "Advanced  server settings";
            // 
            // btnResetSmtpPort
            // 
            this.btnResetSmtpPort.Location = new System.Drawing.Point(202, 197);
            this.btnResetSmtpPort.Name = "btnResetSmtpPort";
            this.btnResetSmtpPort.Size = new System.Drawing.Size(75, 23);
            this.btnResetSmtpPort.TabIndex = 9;
            this.btnResetSmtpPort.Text = "Reset";
            this.btnResetSmtpPort.Click += new System.EventHandler(this.btnResetSmtpPort_Click);
            // 
            // btnResetPopPort
            // 
            this.btnResetPopPort.Location = new System.Drawing.Point(202, 44);
            this.btnResetPopPort.Name = "btnResetPopPort";
            this.btnResetPopPort.Size = new System.Drawing.Size(75, 23);
            this.btnResetPopPort.TabIndex = 8;
            this.btnResetPopPort.Text = "Reset";
            this.btnResetPopPort.Click += new System.EventHandler(this.btnResetPopPort_Click);
            // 
            // chkSmtpSSL
            // 
            this.chkSmtpSSL.Location = new System.Drawing.Point(6, 226);
            this.chkSmtpSSL.Name = "chkSmtpSSL";
            this.chkSmtpSSL.Properties.Caption = "The SMTP server requires SSL connection";
            this.chkSmtpSSL.Size = new System.Drawing.Size(226, 19);
            this.chkSmtpSSL.TabIndex = 7;
            this.chkSmtpSSL.CheckedChanged += new System.EventHandler(this.chkSmtpSSL_CheckedChanged);
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.Location = new System.Drawing.Point(5, 204);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(95, 13);
            this.label13.TabIndex = 6;
            this.label13.Text = "SMTP Server Port:";
            // 
            // txtSmtpPort
            // 
            this.txtSmtpPort.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.txtSmtpPort.EditValue = "";
            this.txtSmtpPort.Location = new System.Drawing.Point(102, 200);
            this.txtSmtpPort.Name = "txtSmtpPort";
            this.txtSmtpPort.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txtSmtpPort.Size = new System.Drawing.Size(96, 20);
            this.txtSmtpPort.TabIndex = 5;
            this.txtSmtpPort.EditValueChanged += new System.EventHandler(this.txtSmtpPort_EditValueChanged);
            // 
            // chkPopSSL
            // 
            this.chkPopSSL.Location = new System.Drawing.Point(4, 73);
            this.chkPopSSL.Name = "chkPopSSL";
            this.chkPopSSL.Properties.Caption = "The POP3 server requires SSL connection";
            this.chkPopSSL.Size = new System.Drawing.Size(226, 19);
            this.chkPopSSL.TabIndex = 4;
            this.chkPopSSL.CheckedChanged += new System.EventHandler(this.chkPopSSL_CheckedChanged);
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Location = new System.Drawing.Point(3, 51);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(95, 13);
            this.label12.TabIndex = 3;
            this.label12.Text = "POP3 Server Port:";
            // 
            // txtPopPort
            // 
            this.txtPopPort.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.txtPopPort.EditValue = "";
            this.txtPopPort.Location = new System.Drawing.Point(100, 47);
            this.txtPopPort.Name = "txtPopPort";
            this.txtPopPort.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txtPopPort.Size = new System.Drawing.Size(96, 20);
            this.txtPopPort.TabIndex = 2;
            this.txtPopPort.EditValueChanged += new System.EventHandler(this.txtPopPort_EditValueChanged);
            // 
            // nbConfig
            // 
            this.nbConfig.ActiveGroup = this.navBarGroup1;
            this.nbConfig.Dock = System.Windows.Forms.DockStyle.Left;
            this.nbConfig.Groups.AddRange(new DevExpress.XtraNavBar.NavBarGroup[] {
            this.navBarGroup1});
            this.nbConfig.Items.AddRange(new DevExpress.XtraNavBar.NavBarItem[] {
            this.btnFastTrack,
            this.btnGeneral,
            this.btnIncoming,
            this.btnOutgoing,
            this.btnAdvanced});
            this.nbConfig.LargeImages = this.imageList1;
            this.nbConfig.Location = new System.Drawing.Point(0, 0);
            this.nbConfig.Name = "nbConfig";
            this.nbConfig.NavigationPaneGroupClientHeight = 10;
            this.nbConfig.NavigationPaneMaxVisibleGroups = 0;
            this.nbConfig.Size = new System.Drawing.Size(145, 332);
            this.nbConfig.TabIndex = 3;
            this.nbConfig.Text = "navBarControl1";
            this.nbConfig.View = new DevExpress.XtraNavBar.ViewInfo.NavigationPaneViewInfoRegistrator();
            // 
            // navBarGroup1
            // 
            this.navBarGroup1.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.navBarGroup1.Appearance.Options.UseFont = true;
            this.navBarGroup1.Caption = "Configuration";
            this.navBarGroup1.Expanded = true;
            this.navBarGroup1.GroupStyle = DevExpress.XtraNavBar.NavBarGroupStyle.LargeIconsText;
            this.navBarGroup1.ItemLinks.AddRange(new DevExpress.XtraNavBar.NavBarItemLink[] {
            new DevExpress.XtraNavBar.NavBarItemLink(this.btnFastTrack),
            new DevExpress.XtraNavBar.NavBarItemLink(this.btnGeneral),
            new DevExpress.XtraNavBar.NavBarItemLink(this.btnIncoming),
            new DevExpress.XtraNavBar.NavBarItemLink(this.btnOutgoing),
            new DevExpress.XtraNavBar.NavBarItemLink(this.btnAdvanced)});
            this.navBarGroup1.Name = "navBarGroup1";
            this.navBarGroup1.NavigationPaneVisible = false;
            // 
            // btnFastTrack
            // 
            this.btnFastTrack.Caption = "QuickSet";
            this.btnFastTrack.LargeImageIndex = 4;
            this.btnFastTrack.Name = "btnFastTrack";
            this.btnFastTrack.LinkClicked += new DevExpress.XtraNavBar.NavBarLinkEventHandler(this.btnFastTrack_LinkClicked);
            // 
            // btnGeneral
            // 
            this.btnGeneral.Caption = "General";
            this.btnGeneral.LargeImageIndex = 0;
            this.btnGeneral.Name = "btnGeneral";
            this.btnGeneral.LinkClicked += new DevExpress.XtraNavBar.NavBarLinkEventHandler(this.btnGeneral_LinkClicked);
            // 
            // btnIncoming
            // 
            this.btnIncoming.Caption = "Incoming Server";
            this.btnIncoming.LargeImageIndex = 1;
            this.btnIncoming.Name = "btnIncoming";
            this.btnIncoming.LinkClicked += new DevExpress.XtraNavBar.NavBarLinkEventHandler(this.btnIncoming_LinkClicked);
            // 
            // btnOutgoing
            // 
            this.btnOutgoing.Caption = "Outgoing Server";
            this.btnOutgoing.LargeImageIndex = 2;
            this.btnOutgoing.Name = "btnOutgoing";
            this.btnOutgoing.LinkClicked += new DevExpress.XtraNavBar.NavBarLinkEventHandler(this.btnOutgoing_LinkClicked);
            // 
            // btnAdvanced
            // 
            this.btnAdvanced.Caption = "Advanced";
            this.btnAdvanced.LargeImageIndex = 3;
            this.btnAdvanced.Name = "btnAdvanced";
            this.btnAdvanced.LinkClicked += new DevExpress.XtraNavBar.NavBarLinkEventHandler(this.btnAdvanced_LinkClicked);
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "accounting_mail_24.png");
            this.imageList1.Images.SetKeyName(1, "pop3_server_24.png");
            this.imageList1.Images.SetKeyName(2, "smtp_server_24.png");
            this.imageList1.Images.SetKeyName(3, "tool_24.png");
            this.imageList1.Images.SetKeyName(4, "clock_write_24_hot.png");
            // 
            // POP3AccountConfig
            // 
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(541, 369);
            this.Controls.Add(this.tabInfo);
            this.Controls.Add(this.nbConfig);
            this.Controls.Add(panelControl1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "POP3AccountConfig";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "POP3 Mail Account Configuration";
            ((System.ComponentModel.ISupportInitialize)(panelControl1)).EndInit();
            panelControl1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.chkSavePassword.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtPOP3User.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtPOP3Pass.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtPOP3Server.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkSMTPAuthentication.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.grpSMTPAuth)).EndInit();
            this.grpSMTPAuth.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.grpSMTPPlain)).EndInit();
            this.grpSMTPPlain.ResumeLayout(false);
            this.grpSMTPPlain.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.chkSMTPSavePassword.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtSMTPUser.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtSMTPPass.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkSMTPFirstPOP.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkSMTPAccount.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkSMTPUsePOP.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEdit1.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtSMTPServer.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tabInfo)).EndInit();
            this.tabInfo.ResumeLayout(false);
            this.tpGeneral.ResumeLayout(false);
            this.tpGeneral.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.chkSendReceive.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtOrganization.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtAccountName.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtReplyEmail.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtEmail.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtName.Properties)).EndInit();
            this.tpFastTrack.ResumeLayout(false);
            this.tpFastTrack.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.chkFastTrackSavePassword.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtFastTrackUserName.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtFastTrackPassword.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkFastTrackIncludeAccount.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtFastTrackAccountName.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtFastTrackEmail.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtFastTrackHumanReadableName.Properties)).EndInit();
            this.tpIncoming.ResumeLayout(false);
            this.tpIncoming.PerformLayout();
            this.tpOutgoing.ResumeLayout(false);
            this.tpOutgoing.PerformLayout();
            this.tpAdvanced.ResumeLayout(false);
            this.tpAdvanced.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.chkDeleteMessage.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkSmtpSSL.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtSmtpPort.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkPopSSL.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtPopPort.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nbConfig)).EndInit();
            this.ResumeLayout(false);

        }
    }
}
