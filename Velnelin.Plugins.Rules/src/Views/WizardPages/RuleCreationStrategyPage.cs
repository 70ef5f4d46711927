/*
 * Shows the first page of the rule wizard: a radio group with a single choice, value 0, for
 * starting from a blank rule. Initialize hands the wizard to the base page and then sets the
 * header and description the page shows.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;

using Velnelin.Application.UI.Controls;
using Velnelin.Core;

namespace Velnelin.Plugins.Rules.Views.WizardPages {
	/// <summary>
	/// First page of the rule wizard: how the new rule is started. A blank rule is the one way
	/// there is.
	/// </summary>
	public class RuleCreationStrategyPage : WizardPageBase {
		private System.ComponentModel.IContainer components = null;
		private RadioGroup rgStrategy;

		public RuleCreationStrategyPage() {
			InitializeComponent();
		}

		public override void Initialize( IWizard wizard ) {
			base.Initialize( wizard );

			this.Header      = "&Start creating a rule";
			this.Description = "How do you want to create the rule?";
			return;
		} // Initialize

		protected override void Dispose( bool disposing ) {
			// The designer container is disposed only on an explicit Dispose, not when the
			// finalizer calls in.
			if( disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent() {
			this.rgStrategy = new DevExpress.XtraEditors.RadioGroup();
			((System.ComponentModel.ISupportInitialize)(this.rgStrategy.Properties)).BeginInit();
			this.SuspendLayout();
			// 
			// rgStrategy
			// 
			this.rgStrategy.Dock = System.Windows.Forms.DockStyle.Top;
			this.rgStrategy.EditValue = 0;
			this.rgStrategy.Name = "rgStrategy";
			this.rgStrategy.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
			new DevExpress.XtraEditors.Controls.RadioGroupItem(0, "Start from a blank rule")});
			this.rgStrategy.Size = new System.Drawing.Size(378, 40);
			this.rgStrategy.TabIndex = 0;
			// 
			// RuleCreationStrategyPage
			// 
			this.Controls.Add(this.rgStrategy);
			this.Name = "RuleCreationStrategyPage";
			this.Size = new System.Drawing.Size(378, 277);
			((System.ComponentModel.ISupportInitialize)(this.rgStrategy.Properties)).EndInit();
			this.ResumeLayout(false);
		}
	}
}
