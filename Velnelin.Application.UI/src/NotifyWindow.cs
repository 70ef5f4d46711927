/*
 * Borderless, topmost notice window that paints its own title and text. Notify places it in the
 * bottom right corner of the primary screen's working area and starts a one-shot timer. The timer
 * tick or a click hides it, and a click also raises TitleClicked or TextClicked depending on which
 * band was hit. The form is only hidden here, so the same instance can be notified again.
 * ClockState is Closing only while Hide runs and None once the window is hidden.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Velnelin.UI.Controls
{
    /// <summary>
    /// Small pop-up shown above the tray for a few seconds with a title and a text; clicking the
    /// title or the text raises TitleClicked or TextClicked.
    /// </summary>
    public class NotifyWindow : Form
    {
        public enum ClockStates
        {
            None,
            Showing,
            Closing
        }

        /// <summary>
        /// Height of the top band: the title is drawn in it, and a click above this Y counts as a
        /// title click.
        /// </summary>
        private const int TitleHeight = 20;
        /// <summary>
        /// How long a notice stays up before the timer hides it.
        /// </summary>
        private const int ShowMilliseconds = 6000;

        private string title_;
        private StringFormat stringFormat_ = new StringFormat();
        private Font titleFont_ = new Font("Tahoma", 8, FontStyle.Bold);
        private int actualWidth_ = 320;
        private int actualHeight_ = 140;
        private ClockStates clockState_ = ClockStates.None;
        private readonly Timer timer_ = new Timer();

        public event EventHandler TitleClicked;
        public event EventHandler TextClicked;

        public NotifyWindow(string title, string text)
        {
            title_ = title;
            Text = text;
            FormBorderStyle = FormBorderStyle.None;
            StartPosition = FormStartPosition.Manual;
            ShowInTaskbar = false;
            TopMost = true;
            BackColor = SystemColors.Info;
            ForeColor = SystemColors.InfoText;
            Cursor = Cursors.Hand;
            timer_.Tick += OnTimerTick;
        }

        public string Title
        {
            get { return title_; }
            set { title_ = value; Invalidate(); }
        }

        public StringFormat StringFormat
        {
            get { return stringFormat_; }
            set { stringFormat_ = value; }
        }

        public Font TitleFont
        {
            get { return titleFont_; }
            set { titleFont_ = value; }
        }

        public int ActualWidth
        {
            get { return actualWidth_; }
            set { actualWidth_ = value; }
        }

        public int ActualHeight
        {
            get { return actualHeight_; }
            set { actualHeight_ = value; }
        }

        public ClockStates ClockState
        {
            get { return clockState_; }
        }

        protected override bool ShowWithoutActivation
        {
            // Lets the window appear without taking focus from the active window.
            get { return true; }
        }

        /// <summary>
        /// Shows the window at the bottom right of the working area, or restarts its time if it is
        /// already shown.
        /// </summary>
        public void Notify()
        {
            Rectangle area = Screen.PrimaryScreen.WorkingArea;
            // Leaves a 4 pixel margin from the corner: with a 1920 by 1040 working area and the
            // default 320 by 140 size, the window goes to 1596, 896.
            SetBounds(area.Right - actualWidth_ - 4, area.Bottom - actualHeight_ - 4, actualWidth_, actualHeight_);
            clockState_ = ClockStates.Showing;
            // Stopping first restarts the full six seconds, so a second Notify while the window is
            // shown extends the display.
            timer_.Stop();
            timer_.Interval = ShowMilliseconds;
            timer_.Start();
            if (!Visible)
            {
                Show();
            }
            Invalidate();
        }

        private void OnTimerTick(object sender, EventArgs e)
        {
            // Stopped so that the tick fires only once per Notify.
            timer_.Stop();
            clockState_ = ClockStates.Closing;
            Hide();
            clockState_ = ClockStates.None;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Rectangle r = ClientRectangle;
            // Width and Height minus one keep the frame inside the client area.
            e.Graphics.DrawRectangle(SystemPens.WindowFrame, 0, 0, r.Width - 1, r.Height - 1);
            using (Brush brush = new SolidBrush(ForeColor))
            {
                e.Graphics.DrawString(title_ ?? string.Empty, titleFont_, brush,
                    new RectangleF(6, 4, r.Width - 12, TitleHeight - 4), stringFormat_);
                e.Graphics.DrawString(Text ?? string.Empty, Font, brush,
                    new RectangleF(6, TitleHeight + 4, r.Width - 12, r.Height - TitleHeight - 8), stringFormat_);
            }
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            // The handler is chosen from the click's Y before hiding: 0 to 19 is the title band.
            EventHandler handler = e.Y < TitleHeight ? TitleClicked : TextClicked;
            timer_.Stop();
            clockState_ = ClockStates.Closing;
            Hide();
            clockState_ = ClockStates.None;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                timer_.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
