/*
 * A rule wizard page that lists the actions offered by the wizard state's part provider as
 * checkable items. Activate rebuilds the list only when the provider object has changed, so checks
 * survive moving back and forth between pages. Each check the user makes toggles that action in
 * the wizard's IRuleVerbalizer context. Reset unchecks everything while reseting_ is raised, so
 * those changes do not reach the verbalizer. AllowNext stops the wizard on the first checked
 * action whose state fails validation.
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
	public class ActionsPage : WizardPageBase {
		private System.ComponentModel.IContainer components = null;
		private CheckedListBoxControl lstActions;
				
		private Velnelin.Core.Rules.IRulePartProvider provider_;
		/// <summary>
		/// True only while Reset unchecks items, so lstActions_ItemCheck ignores the checks that
		/// Reset itself causes.
		/// </summary>
		private bool reseting_;
		
		#region Constructor & Destructor
		
		public ActionsPage() {
			InitializeComponent();
		}
		#endregion
		
		#region WizardPageBase Members

		/// <summary>
		/// Initializes the page.
		/// </summary>
		/// <param name="wizard">Wizard this page belongs to.</param>
		public override void Initialize( IWizard wizard ) {
			base.Initialize( wizard );
			
			this.Header      = "&Select action(s)";
			this.Description = "What do you want to do with the message?";
			return;
		} // Initialize
		
		/// <summary>
		/// Activates the page (if it is being shown).
		/// </summary>
		public override void Activate() {
			base.Activate();
			
			RuleWizardState state = this.Wizard.TypedState<RuleWizardState>();

			// With the same provider as last time, the items and their checks are kept.
			if( provider_ == state.PartProvider )
				return;
			
			provider_ = state.PartProvider;
			
			lstActions.SuspendLayout();
			lstActions.BeginUpdate();
			try {
				lstActions.Items.Clear();
				IRuleActionCollection list = state.PartProvider.Actions;
				foreach( IRuleAction action in list )
					lstActions.Items.Add( action.CreatePrototype(), false );
				if( lstActions.Items.Count > 0 ) {
					lstActions.SelectedIndex = 0;
				}
				lstActions.Focus();
			} finally {
				// The finally block ends the update and the layout suspension even if reading the
				// provider's actions throws.
				lstActions.EndUpdate();
				lstActions.ResumeLayout();
			}
			
			return;
		} // Activate
		
		/// <summary>
		/// Resets the state of the page.
		/// </summary>
		public override void Reset() {
			base.Reset();
			
			reseting_ = true;
			foreach( CheckedListBoxItem item in lstActions.Items )
				item.CheckState = CheckState.Unchecked;
			reseting_ = false;
			return;
		} // Reset
		
		#endregion		
		
		private void lstActions_ItemCheck( object sender, DevExpress.XtraEditors.Controls.ItemCheckEventArgs e ) {
			if( reseting_ )
				return;
			
			CheckedListBoxItem item        = (CheckedListBoxItem) lstActions.GetItem( e.Index );
			IRuleAction    action = (IRuleAction) item.Value;
			
			// The toggle uses the item's prototype, which is the same object AllowNext later
			// validates.
			Wizard.TypedContext<Velnelin.Core.Rules.IRuleVerbalizer>().ToggleAction( action );
			return;
		} // lstActions_ItemCheck

		public override bool AllowNext(out object culprit)
		{
			culprit = null;

			// The checked items are validated (they are the parts the verbalizer holds); the first
			// invalid one is returned as the culprit.
			foreach( CheckedListBoxItem item in lstActions.Items ) {
				if( item.CheckState != CheckState.Checked )
					continue;
				// Values that are not IStatefulRulePart have no state to check and are skipped.
				IStatefulRulePart rp = item.Value as IStatefulRulePart;
				if( null != rp && false == rp.ValidateState() ) {
					culprit = rp;
					return false;
				}
			}

			// Reached only when every checked action validates; the base then decides, and its
			// answer replaces culprit.
			return base.AllowNext( out culprit );
		}

		#region Dispose & Windows Designer generated code
		
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing ) {
			if( disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}
		
		#region Component Designer generated code
		
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			this.lstActions = new DevExpress.XtraEditors.CheckedListBoxControl();
			((System.ComponentModel.ISupportInitialize)(this.lstActions)).BeginInit();
			this.SuspendLayout();
			// 
			// lstActions
			// 
			this.lstActions.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lstActions.Location = new System.Drawing.Point(0, 0);
			this.lstActions.Name = "lstActions";
			this.lstActions.Size = new System.Drawing.Size(378, 277);
			this.lstActions.TabIndex = 1;
			this.lstActions.CheckOnClick = true;
			this.lstActions.ItemCheck += new DevExpress.XtraEditors.Controls.ItemCheckEventHandler(this.lstActions_ItemCheck);
			// 
			// ActionsPage
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.lstActions);
			this.Name = "ActionsPage";
			this.Size = new System.Drawing.Size(378, 277);
			((System.ComponentModel.ISupportInitialize)(this.lstActions)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion
		#endregion
	}
}
