/*
 * Lets the user pick whether a new rule checks arriving or sent messages, through a two-item radio
 * group whose values 0 and 1 stand for inbound and outbound. When the user moves on, AllowNext
 * writes the choice into the shared wizard state and into the verbalizer held in the wizard's
 * context, then leaves the final answer to the base page.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;

using Velnelin.Application.UI.Controls;
using Velnelin.Core;
using Velnelin.Core.Rules;

namespace Velnelin.Plugins.Rules.Views.WizardPages {
	public class RuleDirectionPage : WizardPageBase {
		private System.ComponentModel.IContainer components = null;
		private RadioGroup rgDirection;

		public RuleDirectionPage() {
			InitializeComponent();
		}

		#region WizardPageBase Members

		public override void Initialize( IWizard wizard ) {
			base.Initialize( wizard );

			this.Header      = "&Select when the rule runs";
			this.Description = "Should the rule check messages that arrive or messages that are sent?";
			return;
		} // Initialize

		public ContentDirection SelectedDirection {
			get {
				// EditValue starts at 0, and only the value 1 counts as outbound, so any other
				// value reads as Inbound.
				return rgDirection.EditValue.Equals( 1 ) ? ContentDirection.Outbound : ContentDirection.Inbound;
			}
		}

		/// <summary>
		/// Leaving the page fixes the direction: the state offers the parts for it, and the
		/// verbalizer (which resets the later pages when the direction changes) shows it.
		/// </summary>
		public override bool AllowNext( out object culprit ) {
			ContentDirection direction = SelectedDirection;
			RuleWizardState state = this.Wizard.TypedState<RuleWizardState>();
			// The state is set only when the direction differs, because its setter replaces the
			// part provider each time it runs.
			if( state.Direction != direction )
				state.Direction = direction;
			Wizard.TypedContext<IRuleVerbalizer>().RuleDirection = direction;
			return base.AllowNext( out culprit );
		}

		#endregion

		protected override void Dispose( bool disposing ) {
			if( disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent() {
			this.rgDirection = new DevExpress.XtraEditors.RadioGroup();
			((System.ComponentModel.ISupportInitialize)(this.rgDirection.Properties)).BeginInit();
			this.SuspendLayout();
			// 
			// rgDirection
			// 
			this.rgDirection.Dock = System.Windows.Forms.DockStyle.Top;
			this.rgDirection.EditValue = 0;
			this.rgDirection.Name = "rgDirection";
			this.rgDirection.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
			new DevExpress.XtraEditors.Controls.RadioGroupItem(0, "Apply this rule after the message arrives"),
			new DevExpress.XtraEditors.Controls.RadioGroupItem(1, "Apply this rule after the message is sent")});
			this.rgDirection.Size = new System.Drawing.Size(378, 60);
			this.rgDirection.TabIndex = 0;
			// 
			// RuleDirectionPage
			// 
			this.Controls.Add(this.rgDirection);
			this.Name = "RuleDirectionPage";
			this.Size = new System.Drawing.Size(378, 277);
			((System.ComponentModel.ISupportInitialize)(this.rgDirection.Properties)).EndInit();
			this.ResumeLayout(false);
		}
	}
}
