/*
 * Shows an event descriptor's excerpt and image settings in a fixed-height panel, and writes edits
 * back into that same descriptor object. Initialize stores the descriptor and copies its values
 * into the controls. The Descriptor property copies them back, so Initialize must run first. Each
 * Change button gets an image through SelectImage and replaces only its own picture.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using Velnelin.Core.Topics;
using Velnelin.Application.ObjectModel;
using DevExpress.XtraEditors;
using Velnelin.Core;

namespace Velnelin.Plugins.Rules.Views
{
	/// <summary>
	/// MinimumSize and MaximumSize both use height 140, which holds the height there. The maximum
	/// width of 0 leaves width unbounded, while the minimum keeps it at 302 or more, the width of
	/// the designer layout.
	/// </summary>
	public class MiniEventDefinitionControl : System.Windows.Forms.UserControl
	{
		private DevExpress.XtraEditors.GroupControl gcCustom;
		/// <summary>
		/// Its Value is a decimal, which the Descriptor getter turns into the integer line count
		/// with Convert.ToInt32.
		/// </summary>
		private DevExpress.XtraEditors.SpinEdit spinLines;
		/// <summary>
		/// Starts checked from the designer. Initialize then sets it from the Body flag, and its
		/// CheckedChanged handler keeps the spinner's Enabled state in step.
		/// </summary>
		private DevExpress.XtraEditors.CheckEdit chkExcerpt;
		private System.Windows.Forms.Label tagLines;
		/// <summary>
		/// Sits under the Unread label and backs the descriptor's Image property. The other four
		/// pictures back ReadImage, SentImage, RepliedImage and ForwardedImage under their own
		/// labels.
		/// </summary>
		private System.Windows.Forms.PictureBox picImage;
		private DevExpress.XtraEditors.SimpleButton btnSelectImage;
		private DevExpress.XtraEditors.GroupControl gcImages;
		private System.Windows.Forms.Label tagNew;
		private System.Windows.Forms.PictureBox picForwardedImage;
		private DevExpress.XtraEditors.SimpleButton btnSelectImageForwarded;
		private System.Windows.Forms.Label tagForwarded;
		private System.Windows.Forms.PictureBox picRepliedImage;
		private DevExpress.XtraEditors.SimpleButton btnSelectImageReplied;
		private System.Windows.Forms.Label tagReplied;
		private System.Windows.Forms.PictureBox picSentImage;
		private DevExpress.XtraEditors.SimpleButton btnSelectSentImage;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.PictureBox picReadImage;
		private DevExpress.XtraEditors.SimpleButton btnSelectReadImage;
		private System.Windows.Forms.Label label1;

		/// <summary>
		/// Dispose releases this container only when disposing is true and it is not null.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		public MiniEventDefinitionControl()
		{
			InitializeComponent();
		}

		/// <summary>
		/// With disposing false, only the base class cleanup runs and the components container is
		/// left alone.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Set by Initialize and used by the Descriptor getter, which edits and returns this same
		/// instance.
		/// </summary>
		private Velnelin.Core.Topics.TopicEventMessageDescriptor desc_;

		/// <summary>
		/// Can be called again with another descriptor. It replaces desc_ and resets every control
		/// from it, which discards pictures picked with the Change buttons since the last call.
		/// </summary>
		public void Initialize(Velnelin.Core.Topics.TopicEventMessageDescriptor descriptor)
		{
			desc_ = descriptor;
			// Runs before the images are copied out, so the pictures show the descriptor as
			// SetMissingImages leaves it.
			desc_.SetMissingImages();

			// ExcerptLines is copied even when the Body flag is clear, so checking the box later
			// starts from the stored count.
			spinLines.Value = desc_.ExcerptLines;
          // The checkbox and spinner both follow the Body flag. Without Body, the spinner still
          // shows ExcerptLines but is disabled.
          bool enabled = ((desc_.Fields & Velnelin.Core.Topics.TopicEventMessageDescriptor.EventFields.BodyExcerpt) != 0);;
			spinLines.Enabled = enabled;
			// Because Enabled is set directly above, the spinner ends up right whether or not this
			// assignment changes the box and raises CheckedChanged.
			chkExcerpt.Checked = enabled;

			// Each picture gets the descriptor image as both Image and InitialImage. The getter
			// reads back only Image, which the Change buttons replace, so InitialImage keeps the
			// value from this call.
			picImage.Image = picImage.InitialImage = desc_.Image;
			picReadImage.Image = picReadImage.InitialImage = desc_.ReadImage;
			picSentImage.Image = picSentImage.InitialImage = desc_.SentImage;
			picRepliedImage.Image = picRepliedImage.InitialImage = desc_.RepliedImage;
			picForwardedImage.Image = picForwardedImage.InitialImage = desc_.ForwardedImage;
		}

		/// <summary>
		/// Nothing is cached, and a second read repeats every write, so each read returns what the
		/// controls show at that moment.
		/// </summary>
		public Velnelin.Core.Topics.TopicEventMessageDescriptor Descriptor
		{
			get 
			{
				// Reading this property has side effects: every read rewrites the stored
				// descriptor from the controls.
				if (chkExcerpt.Checked)
				{
					// The OR sets the Body bit and leaves the other flags unchanged. If the bit
					// was already set, this has no effect.
					desc_.Fields |= TopicEventMessageDescriptor.EventFields.BodyExcerpt;
					// The spinner holds whole numbers from 5 to 10, so a spinner value of 7 is
					// stored as 7 lines.
					desc_.ExcerptLines = Convert.ToInt32(spinLines.Value);
				}
								else
				{
					// Clears only the Body bit and leaves every other flag as it was. ExcerptLines
					// keeps its last value while the excerpt is off.
					desc_.Fields &= ~TopicEventMessageDescriptor.EventFields.BodyExcerpt;
				}
				
				// Each picture still holds its image from Initialize unless a Change button
				// replaced it, so unchanged images are written back as they were.
				desc_.Image = picImage.Image;
				desc_.ReadImage = picReadImage.Image;
				desc_.SentImage = picSentImage.Image;
				desc_.RepliedImage = picRepliedImage.Image;
				desc_.ForwardedImage = picForwardedImage.Image;
				
				return desc_;
			}
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
         this.gcCustom = new DevExpress.XtraEditors.GroupControl();
         this.gcImages = new DevExpress.XtraEditors.GroupControl();
         this.picSentImage = new System.Windows.Forms.PictureBox();
         this.btnSelectSentImage = new DevExpress.XtraEditors.SimpleButton();
         this.label2 = new System.Windows.Forms.Label();
         this.picReadImage = new System.Windows.Forms.PictureBox();
         this.btnSelectReadImage = new DevExpress.XtraEditors.SimpleButton();
         this.label1 = new System.Windows.Forms.Label();
         this.picForwardedImage = new System.Windows.Forms.PictureBox();
         this.btnSelectImageForwarded = new DevExpress.XtraEditors.SimpleButton();
         this.tagForwarded = new System.Windows.Forms.Label();
         this.picRepliedImage = new System.Windows.Forms.PictureBox();
         this.btnSelectImageReplied = new DevExpress.XtraEditors.SimpleButton();
         this.tagReplied = new System.Windows.Forms.Label();
         this.picImage = new System.Windows.Forms.PictureBox();
         this.btnSelectImage = new DevExpress.XtraEditors.SimpleButton();
         this.tagNew = new System.Windows.Forms.Label();
         this.tagLines = new System.Windows.Forms.Label();
         this.chkExcerpt = new DevExpress.XtraEditors.CheckEdit();
         this.spinLines = new DevExpress.XtraEditors.SpinEdit();
         ((System.ComponentModel.ISupportInitialize)(this.gcCustom)).BeginInit();
         this.gcCustom.SuspendLayout();
         ((System.ComponentModel.ISupportInitialize)(this.gcImages)).BeginInit();
         this.gcImages.SuspendLayout();
         ((System.ComponentModel.ISupportInitialize)(this.picSentImage)).BeginInit();
         ((System.ComponentModel.ISupportInitialize)(this.picReadImage)).BeginInit();
         ((System.ComponentModel.ISupportInitialize)(this.picForwardedImage)).BeginInit();
         ((System.ComponentModel.ISupportInitialize)(this.picRepliedImage)).BeginInit();
         ((System.ComponentModel.ISupportInitialize)(this.picImage)).BeginInit();
         ((System.ComponentModel.ISupportInitialize)(this.chkExcerpt.Properties)).BeginInit();
         ((System.ComponentModel.ISupportInitialize)(this.spinLines.Properties)).BeginInit();
         this.SuspendLayout();
         // 
         // gcCustom
         // 
         this.gcCustom.Controls.Add(this.gcImages);
         this.gcCustom.Controls.Add(this.tagLines);
         this.gcCustom.Controls.Add(this.chkExcerpt);
         this.gcCustom.Controls.Add(this.spinLines);
         this.gcCustom.Dock = System.Windows.Forms.DockStyle.Fill;
         this.gcCustom.Location = new System.Drawing.Point(0, 0);
         this.gcCustom.Name = "gcCustom";
         this.gcCustom.Size = new System.Drawing.Size(302, 140);
         this.gcCustom.TabIndex = 10;
         this.gcCustom.Text = "Customize event generation";
         // 
         // gcImages
         // 
         this.gcImages.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
         this.gcImages.CaptionLocation = DevExpress.Utils.Locations.Default;
         this.gcImages.Controls.Add(this.picSentImage);
         this.gcImages.Controls.Add(this.btnSelectSentImage);
         this.gcImages.Controls.Add(this.label2);
         this.gcImages.Controls.Add(this.picReadImage);
         this.gcImages.Controls.Add(this.btnSelectReadImage);
         this.gcImages.Controls.Add(this.label1);
         this.gcImages.Controls.Add(this.picForwardedImage);
         this.gcImages.Controls.Add(this.btnSelectImageForwarded);
         this.gcImages.Controls.Add(this.tagForwarded);
         this.gcImages.Controls.Add(this.picRepliedImage);
         this.gcImages.Controls.Add(this.btnSelectImageReplied);
         this.gcImages.Controls.Add(this.tagReplied);
         this.gcImages.Controls.Add(this.picImage);
         this.gcImages.Controls.Add(this.btnSelectImage);
         this.gcImages.Controls.Add(this.tagNew);
         this.gcImages.Location = new System.Drawing.Point(6, 47);
         this.gcImages.Name = "gcImages";
         this.gcImages.Size = new System.Drawing.Size(293, 87);
         this.gcImages.TabIndex = 10;
         this.gcImages.Text = "Choose the event images for messages, which are:";
         // 
         // picSentImage
         // 
         this.picSentImage.Location = new System.Drawing.Point(138, 38);
         this.picSentImage.Name = "picSentImage";
         this.picSentImage.Size = new System.Drawing.Size(16, 16);
         this.picSentImage.TabIndex = 19;
         this.picSentImage.TabStop = false;
         // 
         // btnSelectSentImage
         // 
         this.btnSelectSentImage.Location = new System.Drawing.Point(121, 60);
         this.btnSelectSentImage.Name = "btnSelectSentImage";
         this.btnSelectSentImage.Size = new System.Drawing.Size(51, 23);
         this.btnSelectSentImage.TabIndex = 20;
         this.btnSelectSentImage.Text = "Change";
         this.btnSelectSentImage.Click += new System.EventHandler(this.btnSelectSentImage_Click);
         // 
         // label2
         // 
         this.label2.AutoSize = true;
         this.label2.Location = new System.Drawing.Point(118, 20);
         this.label2.Name = "label2";
         this.label2.Size = new System.Drawing.Size(29, 13);
         this.label2.TabIndex = 18;
         this.label2.Text = "Sent";
         // 
         // picReadImage
         // 
         this.picReadImage.Location = new System.Drawing.Point(81, 38);
         this.picReadImage.Name = "picReadImage";
         this.picReadImage.Size = new System.Drawing.Size(16, 16);
         this.picReadImage.TabIndex = 16;
         this.picReadImage.TabStop = false;
         // 
         // btnSelectReadImage
         // 
         this.btnSelectReadImage.Location = new System.Drawing.Point(64, 60);
         this.btnSelectReadImage.Name = "btnSelectReadImage";
         this.btnSelectReadImage.Size = new System.Drawing.Size(51, 23);
         this.btnSelectReadImage.TabIndex = 17;
         this.btnSelectReadImage.Text = "Change";
         this.btnSelectReadImage.Click += new System.EventHandler(this.btnSelectReadImage_Click);
         // 
         // label1
         // 
         this.label1.AutoSize = true;
         this.label1.Location = new System.Drawing.Point(61, 20);
         this.label1.Name = "label1";
         this.label1.Size = new System.Drawing.Size(33, 13);
         this.label1.TabIndex = 15;
         this.label1.Text = "Read";
         // 
         // picForwardedImage
         // 
         this.picForwardedImage.Location = new System.Drawing.Point(252, 38);
         this.picForwardedImage.Name = "picForwardedImage";
         this.picForwardedImage.Size = new System.Drawing.Size(16, 16);
         this.picForwardedImage.TabIndex = 11;
         this.picForwardedImage.TabStop = false;
         // 
         // btnSelectImageForwarded
         // 
         this.btnSelectImageForwarded.Location = new System.Drawing.Point(235, 60);
         this.btnSelectImageForwarded.Name = "btnSelectImageForwarded";
         this.btnSelectImageForwarded.Size = new System.Drawing.Size(51, 23);
         this.btnSelectImageForwarded.TabIndex = 14;
         this.btnSelectImageForwarded.Text = "Change";
         this.btnSelectImageForwarded.Click += new System.EventHandler(this.btnSelectImageForwarded_Click);
         // 
         // tagForwarded
         // 
         this.tagForwarded.AutoSize = true;
         this.tagForwarded.Location = new System.Drawing.Point(234, 20);
         this.tagForwarded.Name = "tagForwarded";
         this.tagForwarded.Size = new System.Drawing.Size(57, 13);
         this.tagForwarded.TabIndex = 10;
         this.tagForwarded.Text = "Forwarded";
         // 
         // picRepliedImage
         // 
         this.picRepliedImage.Location = new System.Drawing.Point(195, 38);
         this.picRepliedImage.Name = "picRepliedImage";
         this.picRepliedImage.Size = new System.Drawing.Size(16, 16);
         this.picRepliedImage.TabIndex = 6;
         this.picRepliedImage.TabStop = false;
         // 
         // btnSelectImageReplied
         // 
         this.btnSelectImageReplied.Location = new System.Drawing.Point(178, 60);
         this.btnSelectImageReplied.Name = "btnSelectImageReplied";
         this.btnSelectImageReplied.Size = new System.Drawing.Size(51, 23);
         this.btnSelectImageReplied.TabIndex = 9;
         this.btnSelectImageReplied.Text = "Change";
         this.btnSelectImageReplied.Click += new System.EventHandler(this.btnSelectImageReplied_Click);
         // 
         // tagReplied
         // 
         this.tagReplied.AutoSize = true;
         this.tagReplied.Location = new System.Drawing.Point(175, 20);
         this.tagReplied.Name = "tagReplied";
         this.tagReplied.Size = new System.Drawing.Size(43, 13);
         this.tagReplied.TabIndex = 5;
         this.tagReplied.Text = "Replied";
         // 
         // picImage
         // 
         this.picImage.Location = new System.Drawing.Point(24, 38);
         this.picImage.Name = "picImage";
         this.picImage.Size = new System.Drawing.Size(16, 16);
         this.picImage.TabIndex = 0;
         this.picImage.TabStop = false;
         // 
         // btnSelectImage
         // 
         this.btnSelectImage.Location = new System.Drawing.Point(7, 60);
         this.btnSelectImage.Name = "btnSelectImage";
         this.btnSelectImage.Size = new System.Drawing.Size(51, 23);
         this.btnSelectImage.TabIndex = 4;
         this.btnSelectImage.Text = "Change";
         this.btnSelectImage.Click += new System.EventHandler(this.btnSelectImage_Click);
         // 
         // tagNew
         // 
         this.tagNew.AutoSize = true;
         this.tagNew.Location = new System.Drawing.Point(4, 20);
         this.tagNew.Name = "tagNew";
         this.tagNew.Size = new System.Drawing.Size(42, 13);
         this.tagNew.TabIndex = 0;
         this.tagNew.Text = "Unread";
         // 
         // tagLines
         // 
         this.tagLines.AutoSize = true;
         this.tagLines.Location = new System.Drawing.Point(112, 24);
         this.tagLines.Name = "tagLines";
         this.tagLines.Size = new System.Drawing.Size(156, 13);
         this.tagLines.TabIndex = 6;
         this.tagLines.Text = "lines of text in the event call-out";
         // 
         // chkExcerpt
         // 
         this.chkExcerpt.EditValue = true;
         this.chkExcerpt.Location = new System.Drawing.Point(6, 21);
         this.chkExcerpt.Name = "chkExcerpt";
         this.chkExcerpt.Properties.Caption = "Display";
         this.chkExcerpt.Size = new System.Drawing.Size(55, 18);
         this.chkExcerpt.TabIndex = 4;
         this.chkExcerpt.CheckedChanged += new System.EventHandler(this.chkExcerpt_CheckedChanged);
         // 
         // spinLines
         // 
         this.spinLines.EditValue = new decimal(new int[] {
                                                             5,
                                                             0,
                                                             0,
                                                             0});
         this.spinLines.Location = new System.Drawing.Point(67, 21);
         this.spinLines.Name = "spinLines";
         this.spinLines.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
         this.spinLines.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
                                                                                                          new DevExpress.XtraEditors.Controls.EditorButton()});
         this.spinLines.Properties.IsFloatValue = false;
         this.spinLines.Properties.Mask.EditMask = "N00";
         this.spinLines.Properties.MaxValue = new decimal(new int[] {
                                                                       10,
                                                                       0,
                                                                       0,
                                                                       0});
         this.spinLines.Properties.MinValue = new decimal(new int[] {
                                                                       5,
                                                                       0,
                                                                       0,
                                                                       0});
         this.spinLines.Size = new System.Drawing.Size(39, 20);
         this.spinLines.TabIndex = 5;
         this.spinLines.ToolTipIconType = DevExpress.Utils.ToolTipIconType.Information;
         this.spinLines.ToolTipTitle = "Please, set a value (minimum is 5, maximum is 10 lines)";
         // 
         // MiniEventDefinitionControl
         // 
         this.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
         this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
         this.Controls.Add(this.gcCustom);
         this.MaximumSize = new System.Drawing.Size(0, 140);
         this.MinimumSize = new System.Drawing.Size(302, 140);
         this.Name = "MiniEventDefinitionControl";
         this.Size = new System.Drawing.Size(302, 140);
         ((System.ComponentModel.ISupportInitialize)(this.gcCustom)).EndInit();
         this.gcCustom.ResumeLayout(false);
         this.gcCustom.PerformLayout();
         ((System.ComponentModel.ISupportInitialize)(this.gcImages)).EndInit();
         this.gcImages.ResumeLayout(false);
         this.gcImages.PerformLayout();
         ((System.ComponentModel.ISupportInitialize)(this.picSentImage)).EndInit();
         ((System.ComponentModel.ISupportInitialize)(this.picReadImage)).EndInit();
         ((System.ComponentModel.ISupportInitialize)(this.picForwardedImage)).EndInit();
         ((System.ComponentModel.ISupportInitialize)(this.picRepliedImage)).EndInit();
         ((System.ComponentModel.ISupportInitialize)(this.picImage)).EndInit();
         ((System.ComponentModel.ISupportInitialize)(this.chkExcerpt.Properties)).EndInit();
         ((System.ComponentModel.ISupportInitialize)(this.spinLines.Properties)).EndInit();
         this.ResumeLayout(false);

      }
		#endregion

		private void chkExcerpt_CheckedChanged(object sender, System.EventArgs e)
		{
         // Mirrors how Initialize ties the spinner to the Body flag, so the line count can be
         // edited only while an excerpt is shown.
         spinLines.Enabled = chkExcerpt.Checked;
		}

		private void btnSelectImage_Click(object sender, System.EventArgs e)
		{
         // The title names the message state, unread here, that this picture stands for.
         Image image = SelectImage("Select an image for events, generated by unread e-mail messages");
         // A null result means no image was chosen, and the current picture is kept. The other
         // four handlers follow the same pattern for their own picture.
         if (image != null)
            picImage.Image = image;
		}

		private void btnSelectReadImage_Click(object sender, System.EventArgs e)
		{
         Image image = SelectImage("Select an image for events, generated by read e-mail messages");
         if (image != null)
            picReadImage.Image = image;
		}

		private void btnSelectSentImage_Click(object sender, System.EventArgs e)
		{
         Image image = SelectImage("Select an image for events, generated by sent e-mail messages");
         if (image != null)
            picSentImage.Image = image;
		}

		private void btnSelectImageReplied_Click(object sender, System.EventArgs e)
		{
         Image image = SelectImage("Select an image for events, generated by e-mail message replies");
         if (image != null)
            picRepliedImage.Image = image;
		}

		private void btnSelectImageForwarded_Click(object sender, System.EventArgs e)
		{
         Image image = SelectImage("Select an image for events, generated by forwarded e-mail messages");
         if (image != null)
            picForwardedImage.Image = image;
		}

      /// <summary>
      /// Shared by all five Change handlers. Each passes its own title and applies a non-null
      /// result only to its own picture, so one choice never alters another picture.
      /// </summary>
      private Image SelectImage(string title)
      {
         Image image = null;
         // A new controller, given this panel, is created for every choice.
         ImageSelectionController controller = new ImageSelectionController(this);

         // The title is the only setting that differs between the five callers, and the size
         // limits are the same for every picture.
         controller.Title = title;
         // Setting the minimum and maximum to the same value requests exactly 16×16.
         controller.MinSize = new Size(16, 16);
         controller.MaxSize = controller.MinSize;

         // DetachImage is called only when Execute returns true; otherwise the method returns
         // null.
         if (controller.Execute())
            image = controller.DetachImage();

         return image;
      }
   }
}
