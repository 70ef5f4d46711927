/*
 * Wizard page that collects the rule's name and enabled flag and writes both into the shared
 * RuleWizardState when the wizard asks to move on.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using DevExpress.XtraEditors;

using Velnelin.Application.UI.Controls;
using Velnelin.Core;

namespace Velnelin.Plugins.Rules.Views.WizardPages {
	/// <summary>
	/// Last page of the rule wizard: the rule's name and whether it starts enabled.
	/// </summary>
	public class FinishPage : WizardPageBase {
		private System.ComponentModel.IContainer components = null;
		private LabelControl lblName;
		private TextEdit txtName;
		private CheckEdit chkEnabled;

		private const string DefaultName = "New rule";

		public FinishPage() {
			InitializeComponent();
		}

		public override void Initialize( IWizard wizard ) {
			base.Initialize( wizard );

			this.Header      = "&Finish rule setup";
			this.Description = "Name the rule and choose whether it is turned on.";
			return;
		} // Initialize

		/// <summary>
		/// Clearing the name lets the next Activate fill in the default, and the enabled box is
		/// checked again.
		/// </summary>
		public override void Reset() {
			base.Reset();
			txtName.Text = string.Empty;
			chkEnabled.Checked = true;
		}

		public override void Activate() {
			base.Activate();
			// A blank or whitespace-only name is replaced, while a name the user typed survives
			// later activations.
			if( txtName.Text.Trim().Length == 0 )
				txtName.Text = DefaultName;
		}

		/// <summary>
		/// Leaving the page hands name and enabled flag to the state; a blank name gets the
		/// default one.
		/// </summary>
		public override bool AllowNext( out object culprit ) {
			string name = txtName.Text.Trim();
			if( name.Length == 0 )
				name = DefaultName;
			// The state is written before the base check, so it is updated even when the base
			// refuses and returns a culprit.
			RuleWizardState state = this.Wizard.TypedState<RuleWizardState>();
			state.RuleName = name;
			state.Enabled = chkEnabled.Checked;
			return base.AllowNext( out culprit );
		}

		protected override void Dispose( bool disposing ) {
			if( disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent() {
			this.lblName = new DevExpress.XtraEditors.LabelControl();
			this.txtName = new DevExpress.XtraEditors.TextEdit();
			this.chkEnabled = new DevExpress.XtraEditors.CheckEdit();
			((System.ComponentModel.ISupportInitialize)(this.txtName.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.chkEnabled.Properties)).BeginInit();
			this.SuspendLayout();
			// 
			// lblName
			// 
			this.lblName.AutoSize = true;
			this.lblName.Location = new System.Drawing.Point(3, 8);
			this.lblName.Name = "lblName";
			this.lblName.Text = "Specify a name for this rule:";
			// 
			// txtName
			// 
			this.txtName.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.txtName.Location = new System.Drawing.Point(3, 28);
			this.txtName.Name = "txtName";
			this.txtName.Size = new System.Drawing.Size(372, 20);
			this.txtName.TabIndex = 0;
			// 
			// chkEnabled
			// 
			this.chkEnabled.Location = new System.Drawing.Point(3, 60);
			this.chkEnabled.Name = "chkEnabled";
			this.chkEnabled.Properties.Caption = "Turn on this rule";
			this.chkEnabled.Checked = true;
			this.chkEnabled.Size = new System.Drawing.Size(372, 19);
			this.chkEnabled.TabIndex = 1;
			// 
			// FinishPage
			// 
			this.Controls.Add(this.chkEnabled);
			this.Controls.Add(this.txtName);
			this.Controls.Add(this.lblName);
			this.Name = "FinishPage";
			this.Size = new System.Drawing.Size(378, 277);
			((System.ComponentModel.ISupportInitialize)(this.txtName.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.chkEnabled.Properties)).EndInit();
			this.ResumeLayout(false);
		}
	}
}
