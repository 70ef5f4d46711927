using System;
using System.Drawing;
using System.Windows.Forms;

using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;

using Velnelin.Application.UI.Controls;
using Velnelin.Core;
using Velnelin.Core.Rules;

namespace Velnelin.Plugins.Rules.Views.WizardPages {
	public class ConditionsPage : WizardPageBase {
		private System.ComponentModel.IContainer components = null;
		private CheckedListBoxControl lstConditions;
				
		private Velnelin.Core.Rules.IRulePartProvider provider_;
		private bool reseting_;
		
		#region Constructor & Destructor
		
		public ConditionsPage() {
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
			
			this.Header      = "&Select condition(s)";
			this.Description = "Which messages should the rule apply to?";
			return;
		} // Initialize
		
		/// <summary>
		/// Activates the page (if it is being shown).
		/// </summary>
		public override void Activate() {
			base.Activate();
			
			RuleWizardState state = this.Wizard.TypedState<RuleWizardState>();

			// A repeated activation with the same provider keeps the current items and their check
			// marks.
			if( provider_ == state.PartProvider )
				return;
			
			provider_ = state.PartProvider;
			
			lstConditions.SuspendLayout();
			lstConditions.BeginUpdate();
			try {
				lstConditions.Items.Clear();
				IRuleConditionCollection list = state.PartProvider.Conditions;
				foreach( IRuleCondition condition in list )
					lstConditions.Items.Add( condition.CreatePrototype(), false );
				if( lstConditions.Items.Count > 0 ) {
					lstConditions.SelectedIndex = 0;
				}
				lstConditions.Focus();
			} finally {
				lstConditions.EndUpdate();
				lstConditions.ResumeLayout();
			}
			
			return;
		} // Activate
		
		/// <summary>
		/// Resets the state of the page.
		/// </summary>
		public override void Reset() {
			base.Reset();
			
			// The flag keeps ItemCheck from toggling conditions in the verbalizer while the boxes are
			// cleared.
			reseting_ = true;
			foreach( CheckedListBoxItem item in lstConditions.Items )
				item.CheckState = CheckState.Unchecked;
			reseting_ = false;
			return;
		} // Reset
		
		#endregion		
		
		private void lstConditions_ItemCheck( object sender, DevExpress.XtraEditors.Controls.ItemCheckEventArgs e ) {
			// Without this guard a reset would call ToggleCondition once for every checked item.
			if( reseting_ )
				return;
			
			CheckedListBoxItem item        = (CheckedListBoxItem) lstConditions.GetItem( e.Index );
			IRuleCondition condition = (IRuleCondition) item.Value;
			
			// ToggleCondition flips membership, so the verbalizer stays in step only if every check
			// change arrives here exactly once.
			Wizard.TypedContext<Velnelin.Core.Rules.IRuleVerbalizer>().ToggleCondition( condition );
			return;
		} // lstConditions_ItemCheck

		public override bool AllowNext(out object culprit)
		{
			culprit = null;

			// The checked items are validated (they are the parts the verbalizer holds); the first
			// invalid one is returned as the culprit.
			foreach( CheckedListBoxItem item in lstConditions.Items ) {
				if( item.CheckState != CheckState.Checked )
					continue;
				IStatefulRulePart rp = item.Value as IStatefulRulePart;
				if( null != rp && false == rp.ValidateState() ) {
					culprit = rp;
					return false;
				}
			}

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
			this.lstConditions = new DevExpress.XtraEditors.CheckedListBoxControl();
			((System.ComponentModel.ISupportInitialize)(this.lstConditions)).BeginInit();
			this.SuspendLayout();
			// 
			// lstConditions
			// 
			this.lstConditions.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lstConditions.Location = new System.Drawing.Point(0, 0);
			this.lstConditions.Name = "lstConditions";
			this.lstConditions.Size = new System.Drawing.Size(378, 277);
			this.lstConditions.TabIndex = 1;
			this.lstConditions.CheckOnClick = true;
			this.lstConditions.ItemCheck += new DevExpress.XtraEditors.Controls.ItemCheckEventHandler(this.lstConditions_ItemCheck);
			// 
			// ConditionsPage
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.lstConditions);
			this.Name = "ConditionsPage";
			this.Size = new System.Drawing.Size(378, 277);
			((System.ComponentModel.ISupportInitialize)(this.lstConditions)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion
		#endregion
	}
}
