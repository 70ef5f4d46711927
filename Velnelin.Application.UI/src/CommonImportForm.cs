using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace Velnelin.Application.UI
{
	/// <summary>
	/// Form hosting the common import control.
	/// </summary>

	public class CommonImportForm : DevExpress.XtraEditors.XtraForm
	{
		private Velnelin.Application.UI.Controls.CommonImportControl	importCtl;
		private System.ComponentModel.IContainer components = null;


		//-----------------------------------------------------------------------------------

		/// <summary>
		/// Constructor.
		/// </summary>
		public CommonImportForm()
		{
			InitializeComponent();
			// The control holds only the tree and the progress: the dialog starts the import and closes.
			PanelControl buttons = new PanelControl();
			buttons.Dock = DockStyle.Bottom;
			buttons.Size = new Size(ClientSize.Width, 36);
			SimpleButton btnImport = new SimpleButton();
			btnImport.Text = "&Import";
			btnImport.SetBounds(ClientSize.Width - 168, 7, 75, 23);
			btnImport.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			btnImport.Click += delegate { importCtl.StartImport(); DialogResult = DialogResult.OK; };
			SimpleButton btnClose = new SimpleButton();
			btnClose.Text = "&Close";
			btnClose.SetBounds(ClientSize.Width - 87, 7, 75, 23);
			btnClose.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			btnClose.DialogResult = DialogResult.Cancel;
			btnClose.Click += delegate { importCtl.CancelImport(); };
			buttons.Controls.Add(btnImport);
			buttons.Controls.Add(btnClose);
			Controls.Add(buttons);
			CancelButton = btnClose;
		}

		/// <summary>
		/// Call to refresh the interface with the current state of application data.
		/// </summary>
		public void BuildUserInterface()
		{
			importCtl.BuildUserInterface();
		}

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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CommonImportForm));
			this.importCtl = new Velnelin.Application.UI.Controls.CommonImportControl();
			this.SuspendLayout();
			// 
			// importCtl
			// 
			this.importCtl.Dock = System.Windows.Forms.DockStyle.Fill;
			this.importCtl.Location = new System.Drawing.Point(0, 0);
			this.importCtl.MinimumSize = new System.Drawing.Size(350, 34);
			this.importCtl.Name = "importCtl";
			this.importCtl.Size = new System.Drawing.Size(423, 400);
			this.importCtl.TabIndex = 0;
			// 
			// CommonImportForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(423, 400);
			this.Controls.Add(this.importCtl);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MinimumSize = new System.Drawing.Size(350, 34);
			this.Name = "CommonImportForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Import Messages/Contacts";
			this.ResumeLayout(false);

		}
		#endregion
	}
}
