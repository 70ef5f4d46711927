/*
 * Registration dialog that collects an e-mail address, country, birth year and gender and exposes
 * them as read-only properties. Register checks only the shape of the address before setting the
 * result. The other two buttons close the dialog through their DialogResult values.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace Velnelin.Application.UI
{
    /// <summary>
    /// Registration reminder: e-mail, country, birth year and gender. Register closes with OK,
    /// Later with Cancel and "Don't remind me" with Abort.
    /// </summary>
    public class RegForm : XtraForm
    {
        private TextBox txtEmail;
        private TextBox txtCountry;
        private NumericUpDown numBirthYear;
        private RadioButton rbMale;
        private RadioButton rbFemale;
        private SimpleButton btnRegister;
        private SimpleButton btnLater;
        private SimpleButton btnNever;

        public RegForm()
        {
            InitializeComponent();
        }

        public string Email
        {
            get { return txtEmail.Text.Trim(); }
        }

        public string Country
        {
            get { return txtCountry.Text.Trim(); }
        }

        public int BirthYear
        {
            get { return (int)numBirthYear.Value; }
        }

        public bool IsMale
        {
            get { return rbMale.Checked; }
        }

        private void OnRegisterClick(object sender, EventArgs e)
        {
            // An address needs at least something before and after the '@'.
            string email = Email;
            int at = email.IndexOf('@');
            // "a@b" passes, while "@b", "a@" and text without '@' (IndexOf gives -1) are refused.
            if (at <= 0 || at == email.Length - 1)
            {
                XtraMessageBox.Show(this, "Please type your e-mail address.", Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                // Focus returns to the address box and the form stays open.
                txtEmail.Focus();
                return;
            }
            // Register closes only here: a DialogResult on the button would close the form first.
            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Country starts as the current region's English name, and the birth year runs from 1900
        /// to the current year, starting 30 years back.
        /// </summary>
        private void InitializeComponent()
        {
            Label lblIntro = new Label();
            Label lblEmail = new Label();
            Label lblCountry = new Label();
            Label lblBirthYear = new Label();
            txtEmail = new TextBox();
            txtCountry = new TextBox();
            numBirthYear = new NumericUpDown();
            rbMale = new RadioButton();
            rbFemale = new RadioButton();
            btnRegister = new SimpleButton();
            btnLater = new SimpleButton();
            btnNever = new SimpleButton();

            lblIntro.Text = "Please register your copy of Velnelin. The registration is sent as an e-mail message through your e-mail account.";
            lblIntro.Location = new Point(12, 10);
            lblIntro.Size = new Size(360, 32);
            lblEmail.Text = "&E-mail:";
            lblEmail.Location = new Point(12, 54);
            lblEmail.AutoSize = true;
            txtEmail.Location = new Point(100, 50);
            txtEmail.Size = new Size(272, 20);
            lblCountry.Text = "&Country:";
            lblCountry.Location = new Point(12, 82);
            lblCountry.AutoSize = true;
            txtCountry.Location = new Point(100, 78);
            txtCountry.Size = new Size(272, 20);
            txtCountry.Text = RegionInfo.CurrentRegion.EnglishName;
            lblBirthYear.Text = "&Birth year:";
            lblBirthYear.Location = new Point(12, 110);
            lblBirthYear.AutoSize = true;
            numBirthYear.Location = new Point(100, 106);
            numBirthYear.Size = new Size(64, 20);
            numBirthYear.Minimum = 1900;
            numBirthYear.Maximum = DateTime.Now.Year;
            numBirthYear.Value = Math.Max(1900, DateTime.Now.Year - 30);
            rbMale.Text = "&Male";
            rbMale.Location = new Point(180, 106);
            rbMale.Size = new Size(64, 20);
            rbMale.Checked = true;
            rbFemale.Text = "&Female";
            rbFemale.Location = new Point(250, 106);
            rbFemale.Size = new Size(80, 20);
            btnRegister.Text = "&Register";
            btnRegister.Location = new Point(92, 144);
            btnRegister.Size = new Size(88, 23);
            btnRegister.Click += OnRegisterClick;
            btnLater.Text = "&Later";
            btnLater.DialogResult = DialogResult.Cancel;
            btnLater.Location = new Point(186, 144);
            btnLater.Size = new Size(88, 23);
            btnNever.Text = "&Don't remind me";
            btnNever.DialogResult = DialogResult.Abort;
            btnNever.Location = new Point(280, 144);
            btnNever.Size = new Size(92, 23);

            Controls.AddRange(new Control[] { lblIntro, lblEmail, txtEmail, lblCountry, txtCountry, lblBirthYear,
                numBirthYear, rbMale, rbFemale, btnRegister, btnLater, btnNever });
            AcceptButton = btnRegister;
            CancelButton = btnLater;
            ClientSize = new Size(384, 179);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Velnelin - Registration";
        }
    }
}
