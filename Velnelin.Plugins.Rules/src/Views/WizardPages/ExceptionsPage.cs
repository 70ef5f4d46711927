/*
 * The exceptions page of the rule wizard. It works like the actions page but is fed from the part
 * provider's Exceptions. Activate refills the list with unchecked condition prototypes only when
 * the provider has changed, and selects the first item. Each check the user makes toggles that
 * condition as an exception in the wizard's IRuleVerbalizer context. Reset clears every check
 * while reseting_ is raised, so the handler leaves the verbalizer alone. AllowNext blocks the next
 * step on the first checked stateful condition that fails validation.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;

using Velnelin.Application.UI.Controls;
using Velnelin.Core;

namespace Velnelin.Plugins.Rules.Views.WizardPages {
	public class ExceptionsPage : WizardPageBase {
		private System.ComponentModel.IContainer components = null;
		private CheckedListBoxControl lstExceptions;
				
		private Velnelin.Core.Rules.IRulePartProvider provider_;
		private bool reseting_;
		
		public ExceptionsPage() {
			InitializeComponent();
		}

		#region WizardPageBase Members

		public override void Initialize( IWizard wizard ) {
			base.Initialize( wizard );
			
			this.Header      = "&Select exception(s) (if necessary)";
			this.Description = "Are there any exceptions?";
			return;
		} // Initialize
		
		public override void Activate() {
			base.Activate();
			
			RuleWizardState state = this.Wizard.TypedState<RuleWizardState>();

			// An unchanged provider keeps the current items and their checks.
			if( provider_ == state.PartProvider )
				return;
			
			provider_ = state.PartProvider;
			
			lstExceptions.SuspendLayout();
			lstExceptions.BeginUpdate();
			try {
				lstExceptions.Items.Clear();
				IRuleConditionCollection list = state.PartProvider.Exceptions;
				foreach( IRuleCondition exception in list )
					lstExceptions.Items.Add( exception.CreatePrototype(), false );
				
				if( lstExceptions.Items.Count > 0 ) {
					lstExceptions.SelectedIndex = 0;
				}
				lstExceptions.Focus();
			} finally {
				// The finally block ends the update and the layout suspension even if reading the
				// provider's exceptions throws.
				lstExceptions.EndUpdate();
				lstExceptions.ResumeLayout();
			}
			
			return;
		} // Activate
		
		public override void Reset() {
			base.Reset();
			
			reseting_ = true;
			foreach( CheckedListBoxItem item in lstExceptions.Items )
				item.CheckState = CheckState.Unchecked;
			reseting_ = false;
			return;
		} // Reset
		
		public override bool AllowNext( out object culprit ) {
			culprit = null;

			// Every checked item is validated, and the first one that fails
			// validation is reported as the culprit.
			foreach( CheckedListBoxItem item in lstExceptions.Items ) {
				IStatefulRulePart rp = item.Value as IStatefulRulePart;
				// Unchecked items, and values that are not IStatefulRulePart, are never validated.
				if( CheckState.Checked == item.CheckState && null != rp && false == rp.ValidateState() ) {
					culprit = rp;
					return false;
				}
			}

			// Reached only when all checked conditions validate; the base result and its culprit
			// are returned.
			return base.AllowNext( out culprit );
		} // AllowNext

		#endregion
		
		private void lstExceptions_ItemCheck( object sender, DevExpress.XtraEditors.Controls.ItemCheckEventArgs e ) {
			if( reseting_ )
				return;
			
			CheckedListBoxItem item = (CheckedListBoxItem) lstExceptions.GetItem( e.Index );
			IRuleCondition    cval = (IRuleCondition) item.Value;
			
			// ToggleException, not ToggleAction, so the verbalizer records this condition as an
			// exception.
			Wizard.TypedContext<Velnelin.Core.Rules.IRuleVerbalizer>().ToggleException( cval );
			return;
		} // lstExceptions_ItemCheck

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
			this.lstExceptions = new DevExpress.XtraEditors.CheckedListBoxControl();
			((System.ComponentModel.ISupportInitialize)(this.lstExceptions)).BeginInit();
			this.SuspendLayout();
			// 
			// lstExceptions
			// 
			this.lstExceptions.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lstExceptions.Location = new System.Drawing.Point(0, 0);
			this.lstExceptions.Name = "lstExceptions";
			this.lstExceptions.Size = new System.Drawing.Size(378, 277);
			this.lstExceptions.TabIndex = 1;
			this.lstExceptions.CheckOnClick = true;
			this.lstExceptions.ItemCheck += new DevExpress.XtraEditors.Controls.ItemCheckEventHandler(this.lstExceptions_ItemCheck);
			// 
			// ExceptionsPage
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.lstExceptions);
			this.Name = "ExceptionsPage";
			this.Size = new System.Drawing.Size(378, 277);
			((System.ComponentModel.ISupportInitialize)(this.lstExceptions)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion
		#endregion
	}
}
