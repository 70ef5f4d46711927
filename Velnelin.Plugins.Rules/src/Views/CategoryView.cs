/*
 * Dialog body for a channel's name, description and image. Setting Mode or SystemCategory and
 * every edit of the name run UpdateReadOnly, which locks all editing fields together and enables
 * OK only when editing is allowed and the trimmed name is non-empty.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using DevExpress.XtraEditors;

using Velnelin.Application.ObjectModel;
using Velnelin.Core;

namespace Velnelin.Plugins.Rules.Views
{
    /// <summary>
    /// The channel dialog body: name, description and image of a channel, with OK and Cancel.
    /// In View mode, and for system channels, nothing can be changed.
    /// </summary>
    internal class CategoryView : UserControlViewBase, ICategoryCreationView
    {
        private ICategoryCreationController controller_;
        private CategoryViewMode mode_;
        private bool systemCategory_;

        private LabelControl lblName;
        private TextEdit txtName;
        private LabelControl lblDescription;
        private TextBox txtDescription;
        private PictureEdit picImage;
        private SimpleButton btnOK;
        private SimpleButton btnCancel;

        public CategoryView()
        {
            InitializeComponent();
        }

        public void Initialize(ICategoryCreationController controller)
        {
            controller_ = controller;
        }

        public CategoryViewMode Mode
        {
            get { return mode_; }
            // The setter touches the controls, which the constructor has already built, so it
            // works at any point after construction.
            set { mode_ = value; UpdateReadOnly(); }
        }

        public bool SystemCategory
        {
            get { return systemCategory_; }
            set { systemCategory_ = value; UpdateReadOnly(); }
        }

        public string CategoryName
        {
            // Trimmed on read, so a name made only of spaces counts as empty both here and in
            // UpdateReadOnly.
            get { return txtName.Text.Trim(); }
            set { txtName.Text = value ?? string.Empty; }
        }

        public string CategoryDescription
        {
            get { return txtDescription.Text; }
            set { txtDescription.Text = value ?? string.Empty; }
        }

        /// <summary>
        /// The picked image; a channel files mail, so without one it gets the Mail channel's.
        /// </summary>
        public Image Image
        {
            // The fallback is fetched on each read and never stored in picImage, so the control
            // itself stays empty.
            get { return picImage.Image != null ? picImage.Image : Utility.GetEmbeddedImage("Category_Mail.png"); }
            set { picImage.Image = value; }
        }

        private void UpdateReadOnly()
        {
            // Example: Mode Edit, not a system channel, name "  " gives readOnly false but leaves
            // OK disabled, since the trimmed name has length 0.
            bool readOnly = mode_ == CategoryViewMode.View || systemCategory_;
            txtName.Properties.ReadOnly = readOnly;
            txtDescription.ReadOnly = readOnly;
            picImage.Enabled = !readOnly;
            btnOK.Enabled = !readOnly && CategoryName.Length > 0;
        }

        private void txtName_EditValueChanged(object sender, EventArgs e)
        {
            // A channel needs a name.
            UpdateReadOnly();
        }

        /// <summary>
        /// OK starts disabled to match the empty name, and the two buttons carry DialogResult
        /// values for the hosting dialog.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblName = new LabelControl();
            this.txtName = new TextEdit();
            this.lblDescription = new LabelControl();
            this.txtDescription = new TextBox();
            this.picImage = new PictureEdit();
            this.btnOK = new SimpleButton();
            this.btnCancel = new SimpleButton();
            ((System.ComponentModel.ISupportInitialize)(this.txtName.Properties)).BeginInit();
            this.SuspendLayout();

            this.lblName.AutoSize = true;
            this.lblName.Location = new Point(8, 10);
            this.lblName.Text = "&Name:";
            this.txtName.Location = new Point(90, 8);
            this.txtName.Size = new Size(230, 20);
            this.txtName.TabIndex = 0;
            this.txtName.EditValueChanged += new EventHandler(this.txtName_EditValueChanged);

            this.lblDescription.AutoSize = true;
            this.lblDescription.Location = new Point(8, 38);
            this.lblDescription.Text = "&Description:";
            this.txtDescription.Multiline = true;
            this.txtDescription.Location = new Point(90, 36);
            this.txtDescription.Size = new Size(230, 80);
            this.txtDescription.TabIndex = 1;

            this.picImage.Location = new Point(330, 8);
            this.picImage.Size = new Size(48, 48);
            this.picImage.TabIndex = 2;

            this.btnOK.Text = "OK";
            this.btnOK.DialogResult = DialogResult.OK;
            this.btnOK.Location = new Point(222, 130);
            this.btnOK.Size = new Size(75, 23);
            this.btnOK.TabIndex = 3;
            this.btnOK.Enabled = false;

            this.btnCancel.Text = "Cancel";
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(303, 130);
            this.btnCancel.Size = new Size(75, 23);
            this.btnCancel.TabIndex = 4;

            this.Controls.Add(this.lblName);
            this.Controls.Add(this.txtName);
            this.Controls.Add(this.lblDescription);
            this.Controls.Add(this.txtDescription);
            this.Controls.Add(this.picImage);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.Size = new Size(388, 162);
            ((System.ComponentModel.ISupportInitialize)(this.txtName.Properties)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
