using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace Velnelin.Application.UI.Controls
{
    /// <summary>
    /// Progress of a long run on the UI thread: a message log, an overall bar and a stage bar,
    /// and a Cancel button. Yielded pumps the message queue now and then so the dialog repaints
    /// and the Cancel click is seen.
    /// </summary>
    public class ProgressControl : XtraUserControl
    {
        private const int YieldMilliseconds = 250;

        private PictureBox picIcon;
        private Label lblTitle;
        private ListBox lstMessages;
        private ProgressBar pbOverall;
        private ProgressBar pbStage;
        private SimpleButton btnCancel;

        private bool canceled_;
        private int nestingLevel_;
        private int lastYield_ = Environment.TickCount;

        public ProgressControl()
        {
            picIcon = new PictureBox();
            lblTitle = new Label();
            lstMessages = new ListBox();
            pbOverall = new ProgressBar();
            pbStage = new ProgressBar();
            btnCancel = new SimpleButton();

            picIcon.Location = new Point(8, 8);
            picIcon.Size = new Size(32, 32);
            picIcon.SizeMode = PictureBoxSizeMode.Zoom;
            lblTitle.Location = new Point(48, 8);
            lblTitle.Size = new Size(344, 32);
            lblTitle.Font = new Font(Font, FontStyle.Bold);
            lstMessages.Location = new Point(8, 48);
            lstMessages.Size = new Size(384, 134);
            lstMessages.IntegralHeight = false;
            pbStage.Location = new Point(8, 190);
            pbStage.Size = new Size(384, 14);
            pbOverall.Location = new Point(8, 210);
            pbOverall.Size = new Size(384, 14);
            btnCancel.Text = "&Cancel";
            btnCancel.Location = new Point(317, 232);
            btnCancel.Size = new Size(75, 23);
            btnCancel.Click += delegate
            {
                canceled_ = true;
                btnCancel.Enabled = false;
            };

            Controls.Add(picIcon);
            Controls.Add(lblTitle);
            Controls.Add(lstMessages);
            Controls.Add(pbStage);
            Controls.Add(pbOverall);
            Controls.Add(btnCancel);
            Size = new Size(400, 263);
        }

        public string Title
        {
            get { return lblTitle.Text; }
            set { lblTitle.Text = value; }
        }

        public Image Icon
        {
            get { return picIcon.Image; }
            set { picIcon.Image = value; }
        }

        /// <summary>
        /// True once the user pressed Cancel.
        /// </summary>
        public bool Canceled
        {
            get { return canceled_; }
        }

        /// <summary>
        /// Indentation of the messages added next.
        /// </summary>
        public int NestingLevel
        {
            get { return nestingLevel_; }
            set { nestingLevel_ = Math.Max(0, value); }
        }

        public int MaximumValue
        {
            get { return pbOverall.Maximum; }
            set { pbOverall.Maximum = Math.Max(0, value); }
        }

        public int Progress
        {
            get { return pbOverall.Value; }
            set { pbOverall.Value = Math.Max(pbOverall.Minimum, Math.Min(pbOverall.Maximum, value)); }
        }

        public int StageMaximumValue
        {
            get { return pbStage.Maximum; }
            set { pbStage.Maximum = Math.Max(0, value); }
        }

        public int StageProgress
        {
            get { return pbStage.Value; }
            set { pbStage.Value = Math.Max(pbStage.Minimum, Math.Min(pbStage.Maximum, value)); }
        }

        /// <summary>
        /// Pumps the message queue when the last pump is long enough ago, and says whether it did.
        /// </summary>
        public bool Yielded
        {
            get
            {
                int now = Environment.TickCount;
                if (unchecked(now - lastYield_) < YieldMilliseconds)
                {
                    return false;
                }
                lastYield_ = now;
                System.Windows.Forms.Application.DoEvents();
                return true;
            }
        }

        public void AddMessage(string format, params object[] args)
        {
            string text = args != null && args.Length > 0 ? string.Format(format, args) : format;
            lstMessages.Items.Add(new string(' ', nestingLevel_ * 4) + text);
            lstMessages.TopIndex = lstMessages.Items.Count - 1;
            lstMessages.Update();
        }

        /// <summary>
        /// Replaces the last message, keeping the current indentation.
        /// </summary>
        public void ReplaceMessage(string text)
        {
            if (lstMessages.Items.Count == 0)
            {
                AddMessage(text);
                return;
            }
            lstMessages.Items[lstMessages.Items.Count - 1] = new string(' ', nestingLevel_ * 4) + text;
            lstMessages.Update();
        }

        /// <summary>
        /// Starts a stage: logs its name and resets the stage bar.
        /// </summary>
        public void BeginStage(string name)
        {
            AddMessage(name);
            pbStage.Value = 0;
        }

        public void EndStage()
        {
            pbStage.Value = pbStage.Maximum;
            pbStage.Update();
        }
    }
}
