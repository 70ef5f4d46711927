using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using Velnelin.Core;
using DevExpress.XtraEditors;
using Velnelin.Application.UI.Controls;

namespace Velnelin.Application.UI
{
	public class AboutForm : DevExpress.XtraEditors.XtraForm
	{
		#region controls

		private System.Windows.Forms.Button btnOk;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.PictureBox picVelnelin;
		private System.Windows.Forms.Label tagUserName;
		private System.Windows.Forms.Panel panel2;
		private System.Windows.Forms.Label tagAppNameAndVersion;
		private System.Windows.Forms.Label tagFullVersion;
		private System.Windows.Forms.Label tagCopyright;
		private System.Windows.Forms.Label tagReserved;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.PictureBox gen9Logo;
        private Velnelin.Application.UI.Controls.ExWebControl eulaBrowser;
		private DevExpress.XtraEditors.PanelControl eulaPanel;
        private System.Windows.Forms.LinkLabel linkCredits;
        private System.Windows.Forms.LinkLabel linkPrint;
        private System.Windows.Forms.ToolTip toolTip1;
		private System.ComponentModel.IContainer components = null;

		#endregion

		#region initialization

		public AboutForm()
		{
			// auto generated code
			InitializeComponent();
		}

        // flag used for the EULA/Credits display
        bool creditsLoaded_ = false; 

        /// <summary>
		/// override onload()
		/// </summary>
		private void AboutForm_Load(object sender, System.EventArgs e)
		{
			Velnelin.Core.Configuration.IConfigurationManager cm = Velnelin.Core.Configuration.ConfigurationManager.Instance;
			IUser			user = cm.CurrentUser;
			Velnelin.Core.Configuration.RegistrationSettings rsettings = cm.RegistrationSettings;

			string email = rsettings.Registered ? rsettings.Email : "Anonymous user";
			tagUserName.Text = String.Format("Licensed to: {0}", email);

			BuildTagAttribute bt = Velnelin.Core.Utility.GetBuildInfo();

			this.Text = String.Format("About {0} {1}", bt.CompanyName, bt.ApplicationName);
			tagAppNameAndVersion.Text = String.Format("{0} {1} {2}", bt.CompanyName, bt.ApplicationName, bt.Version.ToString(2));

			tagFullVersion.Text = String.Format("Version {0}{1}", bt.BuildVersion.ToString(3), 
				bt.Description.Length == 0 ? String.Empty : " " + bt.Description);

			int year = DateTime.Now.Year;
			tagCopyright.Text = String.Format("© {0} {1}.", "2005" + (year > 2005 ? "-" + year : ""), bt.CompanyName);
		}

		// cache emitted the EULA string
		private static string eulaHtml_;

		/// <summary>
		/// override OnShown
		/// </summary>
		protected override void OnShown(EventArgs e)
		{
			linkPrint.Visible = true;
			creditsLoaded_ = false;

			// load the embedded eula
			if (eulaHtml_ == null)
			{
				eulaHtml_ = Utility.GetEmebeddedEula();
			}
			linkCredits.Text = "Credits";

			eulaBrowser.LoadHtmlIntoBrowser(eulaHtml_);

			base.OnShown (e);
		}

		/// <summary>
		/// link clicked to swap to credits html
		/// </summary>
		private void linkCredits_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			string html;
			if (!creditsLoaded_)
			{
				linkPrint.Visible = false;

				creditsLoaded_ = true;
				html = Utility.GetEmbeddedString("credits.html");
				linkCredits.Text = "EULA";
			} 
			else 
			{
				linkPrint.Visible = true;

				creditsLoaded_ = false;
				// load the embedded eula
				if (eulaHtml_ == null)
				{
					eulaHtml_ = Utility.GetEmebeddedEula();
				}
				html = eulaHtml_;
				linkCredits.Text = "Credits";
			}

			eulaBrowser.LoadHtmlIntoBrowser(html);
		}

		/// <summary>
		/// test print
		/// </summary>
		private void linkPrint_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			eulaBrowser.Print2();
		}

		/// <summary>
		/// capture activate event to toggle on/off
		/// </summary>
		private void AboutForm_Activated(object sender, System.EventArgs e)
		{
		}

		/// <summary>
		/// capture deactivate event to toggle on/off
		/// </summary>
		private void AboutForm_Deactivate(object sender, System.EventArgs e)
		{
		}

		/// <summary>
		/// clean up any shown easter egg
		/// </summary>
		protected override void OnClosing(CancelEventArgs e)
		{
			HideEgg ();
			base.OnClosing (e);
		}

		#endregion

		/// <summary>
		/// monitor for easter eggs
		/// </summary>
		private void AboutForm_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			e.SuppressKeyPress = false;
		
			if (eggShown_)
			{
				// turn off egg logo
				HideEgg ();
			} 
			else 
			{
				if (!creditsLoaded_)
				{
					return; // don't monitor yet
				}

				if (egg_[eggIndex_] == e.KeyCode)
				{
					if ((++eggIndex_) == egg_.Length)
					{
						eggIndex_ = 0;
						ShowEgg ();
					}
				} 
				else 
				{
					eggIndex_ = 0;
				}
			}
		}

		Keys[] egg_ = new Keys[] {Keys.D, Keys.N, Keys.K, Keys.R, Keys.O, Keys.Z };
		int eggIndex_ = 0;
		bool eggShown_ = false;

		private void ShowEgg ()
		{
			if (eggShown_)
			{
				return; // already on
			}

			gen9Logo.Image = global::Velnelin.Application.UI.Properties.Resources.Evil_Geniuses_Small;

			const string tooltipEncoded = "";

			string tooltip = System.Text.Encoding.UTF8.GetString (Convert.FromBase64String (tooltipEncoded));
			toolTip1.SetToolTip (gen9Logo, tooltip);

			eggShown_ =  true;
		}

		private void HideEgg ()
		{
			if (!eggShown_)
			{
				return; // already off
			}

            gen9Logo.Image = global::Velnelin.Application.UI.Properties.Resources.jalrilix_logo_248x100;
           
			toolTip1.RemoveAll ();

			eggShown_ = false;
		}

		#region code generated goo

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AboutForm));
            this.btnOk = new System.Windows.Forms.Button();
            this.panel1 = new System.Windows.Forms.Panel();
            this.tagUserName = new System.Windows.Forms.Label();
            this.picVelnelin = new System.Windows.Forms.PictureBox();
            this.panel2 = new System.Windows.Forms.Panel();
            this.tagAppNameAndVersion = new System.Windows.Forms.Label();
            this.tagFullVersion = new System.Windows.Forms.Label();
            this.tagCopyright = new System.Windows.Forms.Label();
            this.tagReserved = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.eulaBrowser = new Velnelin.Application.UI.Controls.ExWebControl();
            this.eulaPanel = new DevExpress.XtraEditors.PanelControl();
            this.gen9Logo = new System.Windows.Forms.PictureBox();
            this.linkCredits = new System.Windows.Forms.LinkLabel();
            this.linkPrint = new System.Windows.Forms.LinkLabel();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picVelnelin)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.eulaPanel)).BeginInit();
            this.eulaPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gen9Logo)).BeginInit();
            this.SuspendLayout();
            // 
            // btnOk
            // 
            this.btnOk.Anchor = ((AnchorStyles.Bottom | AnchorStyles.Right));
            this.btnOk.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnOk.Location = new System.Drawing.Point(456, 369);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(75, 23);
            this.btnOk.TabIndex = 0;
            this.btnOk.Text = "OK";
            this.btnOk.UseVisualStyleBackColor = true;
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.SystemColors.InactiveCaption;
            this.panel1.Controls.Add(this.tagUserName);
            this.panel1.Controls.Add(this.picVelnelin);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(543, 68);
            this.panel1.TabIndex = 1;
            // 
            // tagUserName
            // 
            this.tagUserName.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right)));
            this.tagUserName.AutoEllipsis = true;
            this.tagUserName.Font = new System.Drawing.Font("Verdana", 8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tagUserName.ForeColor = System.Drawing.SystemColors.InactiveCaptionText;
            this.tagUserName.Location = new System.Drawing.Point(195, 10);
            this.tagUserName.Name = "tagUserName";
            this.tagUserName.Size = new System.Drawing.Size(336, 48);
            this.tagUserName.TabIndex = 4;
            this.tagUserName.Text = "Jane Sample";
            this.tagUserName.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // picVelnelin
            // 
            this.picVelnelin.Image = global::Velnelin.Application.UI.Properties.Resources.velnelin_logo_179x48;
            this.picVelnelin.Location = new System.Drawing.Point(10, 10);
            this.picVelnelin.Name = "picVelnelin";
            this.picVelnelin.Size = new System.Drawing.Size(179, 48);
            this.picVelnelin.TabIndex = 0;
            this.picVelnelin.TabStop = false;
            // 
            // panel2
            // 
            this.panel2.BackColor = System.Drawing.Color.White;
            this.panel2.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel2.Location = new System.Drawing.Point(0, 68);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(543, 2);
            this.panel2.TabIndex = 2;
            // 
            // tagAppNameAndVersion
            // 
            this.tagAppNameAndVersion.Font = new System.Drawing.Font("Verdana", 8F);
            this.tagAppNameAndVersion.Location = new System.Drawing.Point(383, 76);
            this.tagAppNameAndVersion.Name = "tagAppNameAndVersion";
            this.tagAppNameAndVersion.Size = new System.Drawing.Size(142, 13);
            this.tagAppNameAndVersion.TabIndex = 3;
            this.tagAppNameAndVersion.Text = "Gen 9 Velnelin 0.1";
            // 
            // tagFullVersion
            // 
            this.tagFullVersion.Font = new System.Drawing.Font("Verdana", 8F);
            this.tagFullVersion.Location = new System.Drawing.Point(383, 95);
            this.tagFullVersion.Name = "tagFullVersion";
            this.tagFullVersion.Size = new System.Drawing.Size(142, 13);
            this.tagFullVersion.TabIndex = 4;
            this.tagFullVersion.Text = "Version 0.1.20051021";
            // 
            // tagCopyright
            // 
            this.tagCopyright.Font = new System.Drawing.Font("Verdana", 8F);
            this.tagCopyright.Location = new System.Drawing.Point(383, 114);
            this.tagCopyright.Name = "tagCopyright";
            this.tagCopyright.Size = new System.Drawing.Size(142, 13);
            this.tagCopyright.TabIndex = 5;
            this.tagCopyright.Text = "© 2005 Gen 9.";
            // 
            // tagReserved
            // 
            this.tagReserved.Font = new System.Drawing.Font("Verdana", 8F);
            this.tagReserved.Location = new System.Drawing.Point(383, 133);
            this.tagReserved.Name = "tagReserved";
            this.tagReserved.Size = new System.Drawing.Size(142, 13);
            this.tagReserved.TabIndex = 6;
            this.tagReserved.Text = "All rights reserved.";
            // 
            // label6
            // 
            this.label6.Font = new System.Drawing.Font("Tahoma", 8F);
            this.label6.Location = new System.Drawing.Point(10, 337);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(418, 55);
            this.label6.TabIndex = 7;
            this.label6.Text = resources.GetString("label6.Text");
            // 
            // eulaBrowser
            // 
            this.eulaBrowser.Dock = System.Windows.Forms.DockStyle.Fill;
            this.eulaBrowser.FontName = null;
            this.eulaBrowser.FontSize = 0;
            this.eulaBrowser.HideSelection = true;
            this.eulaBrowser.Location = new System.Drawing.Point(2, 2);
            this.eulaBrowser.LocationUrl = "about:blank";
            this.eulaBrowser.MinimumSize = new System.Drawing.Size(20, 20);
            this.eulaBrowser.Name = "eulaBrowser";
            this.eulaBrowser.OffLine = false;
            this.eulaBrowser.RegisterAsBrowser = false;
            this.eulaBrowser.RegisterAsDropTarget = false;
            this.eulaBrowser.RegisterForInternalDragDrop = true;
            this.eulaBrowser.SelectedText = null;
            this.eulaBrowser.SelectionAlignment = System.Windows.Forms.HorizontalAlignment.Left;
            this.eulaBrowser.SelectionForeColor = System.Drawing.Color.FromArgb(0, 0, 0, 0);
            this.eulaBrowser.SelectionLength = 0;
            this.eulaBrowser.SelectionStart = 0;
            this.eulaBrowser.SendSourceOnDocumentCompleteWBEx = false;
            this.eulaBrowser.Silent = false;
            this.eulaBrowser.Size = new System.Drawing.Size(517, 143);
            this.eulaBrowser.TabIndex = 9;
            this.eulaBrowser.TextSize = Velnelin.Application.UI.Controls.TextSizeWB.None;
            this.eulaBrowser.WBDOCDOWNLOADCTLFLAG = 112;
            this.eulaBrowser.WBDOCHOSTUIDBLCLK = Velnelin.Application.UI.Controls.DOCHOSTUIDBLCLK.NONE;
            this.eulaBrowser.WBDOCHOSTUIFLAG = 262276;
            // 
            // eulaPanel
            // 
            this.eulaPanel.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom) 
            | AnchorStyles.Left) 
            | AnchorStyles.Right)));
            this.eulaPanel.Controls.Add(this.eulaBrowser);
            this.eulaPanel.Location = new System.Drawing.Point(10, 182);
            this.eulaPanel.Name = "eulaPanel";
            this.eulaPanel.Size = new System.Drawing.Size(521, 147);
            this.eulaPanel.TabIndex = 10;
            // 
            // gen9Logo
            // 
            this.gen9Logo.Image = global::Velnelin.Application.UI.Properties.Resources.jalrilix_logo_248x100;
            this.gen9Logo.Location = new System.Drawing.Point(10, 76);
            this.gen9Logo.Name = "gen9Logo";
            this.gen9Logo.Size = new System.Drawing.Size(248, 100);
            this.gen9Logo.TabIndex = 8;
            this.gen9Logo.TabStop = false;
            // 
            // linkCredits
            // 
            this.linkCredits.AutoSize = true;
            this.linkCredits.LinkColor = System.Drawing.Color.Blue;
            this.linkCredits.Location = new System.Drawing.Point(490, 337);
            this.linkCredits.Name = "linkCredits";
            this.linkCredits.Size = new System.Drawing.Size(41, 13);
            this.linkCredits.TabIndex = 11;
            this.linkCredits.TabStop = true;
            this.linkCredits.Text = "Credits";
            this.linkCredits.TextAlign = System.Drawing.ContentAlignment.TopRight;
            this.linkCredits.VisitedLinkColor = System.Drawing.Color.Blue;
            this.linkCredits.LinkClicked += new LinkLabelLinkClickedEventHandler(this.linkCredits_LinkClicked);
            // 
            // linkPrint
            // 
            this.linkPrint.AutoSize = true;
            this.linkPrint.LinkColor = System.Drawing.Color.Blue;
            this.linkPrint.Location = new System.Drawing.Point(455, 337);
            this.linkPrint.Name = "linkPrint";
            this.linkPrint.Size = new System.Drawing.Size(29, 13);
            this.linkPrint.TabIndex = 12;
            this.linkPrint.TabStop = true;
            this.linkPrint.Text = "Print";
            this.linkPrint.TextAlign = System.Drawing.ContentAlignment.TopRight;
            this.linkPrint.VisitedLinkColor = System.Drawing.Color.Blue;
            this.linkPrint.LinkClicked += new LinkLabelLinkClickedEventHandler(this.linkPrint_LinkClicked);
            // 
            // toolTip1
            // 
            this.toolTip1.AutomaticDelay = 100;
            this.toolTip1.AutoPopDelay = 10000;
            this.toolTip1.InitialDelay = 100;
            this.toolTip1.IsBalloon = true;
            this.toolTip1.ReshowDelay = 20;
            this.toolTip1.ShowAlways = true;
            this.toolTip1.ToolTipIcon = System.Windows.Forms.ToolTipIcon.Info;
            this.toolTip1.ToolTipTitle = "Velnelin Team";
            // 
            // AboutForm
            // 
            this.Appearance.BackColor = System.Drawing.Color.White;
            this.Appearance.Options.UseBackColor = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(543, 401);
            this.Controls.Add(this.linkPrint);
            this.Controls.Add(this.linkCredits);
            this.Controls.Add(this.eulaPanel);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.tagReserved);
            this.Controls.Add(this.tagCopyright);
            this.Controls.Add(this.tagFullVersion);
            this.Controls.Add(this.tagAppNameAndVersion);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.gen9Logo);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AboutForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "About Gen-9 Velnelin";
            this.TopMost = true;
            this.Deactivate += new System.EventHandler(this.AboutForm_Deactivate);
            this.Activated += new System.EventHandler(this.AboutForm_Activated);
            this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.AboutForm_KeyUp);
            this.Load += new System.EventHandler(this.AboutForm_Load);
            this.panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.picVelnelin)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.eulaPanel)).EndInit();
            this.eulaPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gen9Logo)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion
		#endregion
	}
}
