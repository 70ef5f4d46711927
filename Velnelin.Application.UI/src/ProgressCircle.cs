/*
 * Draws a ring of spokes and animates it with a timer while active. Each tick moves position_ to
 * the next spoke and repaints. OnPaint draws the spoke at that position opaque and the others more
 * transparent the further behind it they are. Every appearance property repaints when changed, and
 * the control is double-buffered and repaints on resize.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Velnelin.Application.UI.Controls
{
    /// <summary>
    /// Spinner of spokes around a circle; it turns while Active.
    /// </summary>
    public class ProgressCircle : Control
    {
        private bool active_;
        private Color color_ = Color.DarkGray;
        private int innerCircleRadius_ = 4;
        private int outerCircleRadius_ = 8;
        private int numberSpoke_ = 10;
        private int spokeThickness_ = 2;
        private int position_;
        private readonly Timer timer_ = new Timer();

        public ProgressCircle()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer |
                     ControlStyles.ResizeRedraw | ControlStyles.UserPaint |
                     ControlStyles.SupportsTransparentBackColor, true);
            // Default step of 80 ms, changeable through RotationSpeed.
            timer_.Interval = 80;
            timer_.Tick += delegate
            {
                // Wraps the position at the spoke count, so 9 goes to 0 with 10 spokes; the Max
                // guards against a zero count.
                position_ = (position_ + 1) % Math.Max(1, numberSpoke_);
                Invalidate();
            };
        }

        public bool Active
        {
            get { return active_; }
            set
            {
                active_ = value;
                // The timer runs only while active, so an inactive spinner stands still.
                timer_.Enabled = value;
                Invalidate();
            }
        }

        public Color Color
        {
            get { return color_; }
            set { color_ = value; Invalidate(); }
        }

        public int InnerCircleRadius
        {
            get { return innerCircleRadius_; }
            set { innerCircleRadius_ = value; Invalidate(); }
        }

        public int OuterCircleRadius
        {
            get { return outerCircleRadius_; }
            set { outerCircleRadius_ = value; Invalidate(); }
        }

        public int NumberSpoke
        {
            get { return numberSpoke_; }
            set { numberSpoke_ = Math.Max(1, value); Invalidate(); }
        }

        public int SpokeThickness
        {
            get { return spokeThickness_; }
            set { spokeThickness_ = value; Invalidate(); }
        }

        /// <summary>
        /// Interval in milliseconds between two steps of the turn.
        /// </summary>
        public int RotationSpeed
        {
            get { return timer_.Interval; }
            // Timer intervals must be positive, so values under 1 become 1 ms.
            set { timer_.Interval = Math.Max(1, value); }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
            PointF center = new PointF(Width / 2f, Height / 2f);
            for (int i = 0; i < numberSpoke_; i++)
            {
                // Spokes are spread evenly, with spoke 0 pointing right and the angle growing
                // clockwise in screen coordinates.
                double angle = 2 * Math.PI * i / numberSpoke_;
                // The spoke at the turning position is drawn full, the ones behind it fade out.
                int age = (position_ - i + numberSpoke_) % numberSpoke_;
                // With 10 spokes and position 3, spoke 3 has age 0 and alpha 255, spoke 2 has age
                // 1 and alpha 235, and spoke 4 has age 9 and alpha 75. When inactive, all spokes
                // are opaque.
                int alpha = active_ ? 255 - (200 * age / numberSpoke_) : 255;
                using (Pen pen = new Pen(Color.FromArgb(alpha, color_), spokeThickness_))
                {
                    pen.StartCap = LineCap.Round;
                    pen.EndCap = LineCap.Round;
                    // Each spoke runs from the inner to the outer radius along its angle, with
                    // round caps.
                    e.Graphics.DrawLine(pen,
                        center.X + (float)(innerCircleRadius_ * Math.Cos(angle)),
                        center.Y + (float)(innerCircleRadius_ * Math.Sin(angle)),
                        center.X + (float)(outerCircleRadius_ * Math.Cos(angle)),
                        center.Y + (float)(outerCircleRadius_ * Math.Sin(angle)));
                }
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
