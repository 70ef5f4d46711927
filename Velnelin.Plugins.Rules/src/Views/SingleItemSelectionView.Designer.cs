using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Resources;

using Velnelin.Application.ObjectModel;

using DevExpress.XtraNavBar;

using Velnelin.Core;
using Velnelin.Core.Topics;

namespace Velnelin.Plugins.Rules.Views
{
	public class SingleItemSelectionView : Velnelin.Application.ObjectModel.UserControlViewBase, ISingleItemSelectionView
	{
		#region Designer crap.........................................

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		public SingleItemSelectionView()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing && (components != null) )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}
		#region Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.toolTipController = new DevExpress.Utils.ToolTipController(this.components);
			this.tagCriteria = new System.Windows.Forms.Label();
			this.cboCriteria = new System.Windows.Forms.ComboBox();
			this.SuspendLayout();
			// 
			// tagCriteria
			// 
			this.tagCriteria.AutoSize = true;
			this.tagCriteria.Location = new System.Drawing.Point(6, 11);
			this.tagCriteria.Name = "tagCriteria";
			this.tagCriteria.Size = new System.Drawing.Size(154, 13);
			this.tagCriteria.TabIndex = 1;
			this.tagCriteria.Text = "&Specify the $Criteria to look for:";
			// 
			// cboCriteria
			// 
			this.cboCriteria.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboCriteria.FormattingEnabled = true;
			this.cboCriteria.Location = new System.Drawing.Point(9, 27);
			this.cboCriteria.MaxDropDownItems = 5;
			this.cboCriteria.Name = "cboCriteria";
			this.cboCriteria.Size = new System.Drawing.Size(220, 21);
			this.cboCriteria.TabIndex = 3;
			// 
			// SingleItemSelectionView
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.cboCriteria);
			this.Controls.Add(this.tagCriteria);
			this.MinimumSize = new System.Drawing.Size(236, 63);
			this.Name = "SingleItemSelectionView";
			this.Size = new System.Drawing.Size(320, 240);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
		#endregion

		#region Data members........................................

		private DevExpress.Utils.ToolTipController toolTipController;

		private Label tagCriteria;
		private ComboBox cboCriteria;
		#endregion

		#region Interace ISingleItemSelectionView.....................

		public IStringCollection Items
		{
			set
			{
				Utility.EnsureNotNull( value, "items" );
				SetItems( value );
			}
		}

		public int SelectedIndex
		{
			get
			{
				return cboCriteria.SelectedIndex;
			}
		}
		#endregion

		#region Interfaces: IRulePartView............................

		public Velnelin.Application.ObjectModel.IRulePartValidationResults ValidatePart()
		{
			return null;
		}
		#endregion

		#region Service methods......................................

		private void SetItems( IStringCollection items )
		{
			SuspendLayout();

			cboCriteria.Items.Clear();
			foreach( string s in items )
			{
				cboCriteria.Items.Add( s );
			}

			ResumeLayout();
		}
		#endregion
	}
}
