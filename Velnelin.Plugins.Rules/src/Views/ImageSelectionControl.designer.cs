namespace Velnelin.Plugins.Rules.Views
{
	partial class ImageSelectionControl
	{
		/// <summary> 
		/// 必需的设计器变量。
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary> 
		/// 清理所有正在使用的资源。
		/// </summary>
		/// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region 组件设计器生成的代码
		/// <summary> 
		/// 设计器支持所需的方法 - 不要修改
		/// 使用代码编辑器修改此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
			btnSelectImage = new DevExpress.XtraEditors.SimpleButton();
			btnCustom = new System.Windows.Forms.RadioButton();
			btnDefault = new System.Windows.Forms.RadioButton();
			picImage = new System.Windows.Forms.PictureBox();
			gc = new DevExpress.XtraEditors.GroupControl();
			((System.ComponentModel.ISupportInitialize)picImage).BeginInit();
			((System.ComponentModel.ISupportInitialize)gc).BeginInit();
			gc.SuspendLayout();
			SuspendLayout();
			// 
			// btnSelectImage
			// 
			btnSelectImage.Enabled = false;
			btnSelectImage.Location = new System.Drawing.Point(10, 89);
			btnSelectImage.Name = "btnSelectImage";
			btnSelectImage.Size = new System.Drawing.Size(56, 23);
			btnSelectImage.TabIndex = 8;
			btnSelectImage.Text = "Select...";
			// 
			// btnCustom
			// 
			btnCustom.AutoSize = true;
			btnCustom.Location = new System.Drawing.Point(7, 71);
			btnCustom.Name = "btnCustom";
			btnCustom.Size = new System.Drawing.Size(63, 17);
			btnCustom.TabIndex = 7;
			btnCustom.Text = "Custom:";
			btnCustom.UseVisualStyleBackColor = true;
			// 
			// btnDefault
			// 
			btnDefault.AutoSize = true;
			btnDefault.Checked = true;
			btnDefault.Location = new System.Drawing.Point(7, 18);
			btnDefault.Name = "btnDefault";
			btnDefault.Size = new System.Drawing.Size(62, 17);
			btnDefault.TabIndex = 6;
			btnDefault.TabStop = true;
			btnDefault.Text = "Default:";
			btnDefault.UseVisualStyleBackColor = true;
			// 
			// picImage
			// 
			picImage.BackColor = System.Drawing.SystemColors.ControlDark;
			picImage.Location = new System.Drawing.Point(22, 37);
			picImage.Name = "picImage";
			picImage.Size = new System.Drawing.Size(32, 32);
			picImage.TabIndex = 5;
			picImage.TabStop = false;
			// 
			// gc
			// 
			gc.Controls.Add(picImage);
			gc.Controls.Add(btnSelectImage);
			gc.Controls.Add(btnDefault);
			gc.Controls.Add(btnCustom);
			gc.Dock = System.Windows.Forms.DockStyle.Fill;
			gc.Location = new System.Drawing.Point(0, 0);
			gc.Name = "gc";
			gc.Size = new System.Drawing.Size(76, 113);
			gc.TabIndex = 9;
			gc.Text = "Forwarded";
			// 
			// ImageSelectionControl
			// 
			AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			Controls.Add(gc);
			Name = "ImageSelectionControl";
			Size = new System.Drawing.Size(76, 113);
			((System.ComponentModel.ISupportInitialize)picImage).EndInit();
			((System.ComponentModel.ISupportInitialize)gc).EndInit();
			gc.ResumeLayout(false);
			gc.PerformLayout();
			ResumeLayout(false);

		}

		#endregion

		private DevExpress.XtraEditors.SimpleButton btnSelectImage;
		private System.Windows.Forms.RadioButton btnCustom;
		private System.Windows.Forms.RadioButton btnDefault;
		private System.Windows.Forms.PictureBox picImage;
		private DevExpress.XtraEditors.GroupControl gc;
	}
}
