// Stand-in for DevExpress.XtraBars.Docking built on System.Windows.Forms panels: a dock panel in a side container that can be shown, hidden or collapsed.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraBars.Docking
{
    public enum DockingStyle { Float, Top, Bottom, Left, Right, Fill }
    public enum DockVisibility { Visible, Hidden, AutoHide }

    public class VisibilityChangedEventArgs : EventArgs
    {
        public VisibilityChangedEventArgs(DockVisibility visibility) { Visibility = visibility; }
        public DockVisibility Visibility { get; private set; }
    }

    public delegate void VisibilityChangedEventHandler(object sender, VisibilityChangedEventArgs e);

    public class DockPanelOptions
    {
        /// <summary>
        /// ShowCloseButton is only stored here, and no close button is ever drawn. In DevExpress,
        /// setting it to true puts a close button in the panel caption.
        /// </summary>
        public bool ShowCloseButton { get; set; }
    }

    public class AutoHideContainerCollection : IEnumerable
    {
        readonly List<AutoHideContainer> list_ = new List<AutoHideContainer>();

        public int Count { get { return list_.Count; } }
        public AutoHideContainer this[int index] { get { return list_[index]; } }
        public void AddRange(AutoHideContainer[] containers) { list_.AddRange(containers); }
        public IEnumerator GetEnumerator() { return list_.GetEnumerator(); }
    }

    public class DockManager : Component, ISupportInitialize
    {
        readonly AutoHideContainerCollection autoHideContainers_ = new AutoHideContainerCollection();
        readonly StringCollection topZIndexControls_ = new StringCollection();

        public DockManager() { }
        public DockManager(IContainer container) : this() { if (container != null) container.Add(this); }

        public AutoHideContainerCollection AutoHideContainers { get { return autoHideContainers_; } }
        /// <summary>
        /// Names added to TopZIndexControls are kept but have no effect in this stub. DevExpress
        /// keeps the named controls above the dock panels in z-order.
        /// </summary>
        public StringCollection TopZIndexControls { get { return topZIndexControls_; } }
        public BarAndDockingController Controller { get; set; }
        public ContainerControl Form { get; set; }

        public void BeginInit() { }
        public void EndInit() { }
    }

    /// <summary>
    /// A side strip holding dock panels. A panel in AutoHide state shows here as a narrow tab with
    /// its caption; clicking the tab opens or closes the panel.
    /// </summary>
    public class AutoHideContainer : Panel
    {
        internal const int TabWidth = 22;
        bool expanded_;

        public AutoHideContainer()
        {
            SetStyle(ControlStyles.ResizeRedraw, true);
            Padding = new Padding(TabWidth, 0, 0, 0);
        }

        DockPanel Panel
        {
            get
            {
                foreach (Control c in Controls)
                    if (c is DockPanel)
                        return (DockPanel)c;
                return null;
            }
        }

        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);
            UpdateState();
        }

        internal void UpdateState()
        {
            DockPanel panel = Panel;
            if (panel == null)
                return;
            ((Control)panel).Dock = DockStyle.Fill;
            switch (panel.Visibility)
            {
                case DockVisibility.Hidden:
                    Visible = false;
                    break;
                case DockVisibility.Visible:
                    Visible = true;
                    Padding = Padding.Empty;
                    panel.Visible = true;
                    Width = panel.PreferredWidth;
                    break;
                default:
                    Visible = true;
                    Padding = new Padding(TabWidth, 0, 0, 0);
                    panel.Visible = expanded_;
                    Width = expanded_ ? TabWidth + panel.PreferredWidth : TabWidth;
                    break;
            }
            Invalidate();
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            DockPanel panel = Panel;
            if (panel != null && panel.Visibility == DockVisibility.AutoHide && e.X < TabWidth)
            {
                expanded_ = !expanded_;
                UpdateState();
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            DockPanel panel = Panel;
            if (panel == null || panel.Visibility != DockVisibility.AutoHide)
                return;
            Rectangle tab = new Rectangle(0, 0, TabWidth - 1, Height - 1);
            e.Graphics.DrawRectangle(SystemPens.ControlDark, tab);
            using (StringFormat sf = new StringFormat(StringFormatFlags.DirectionVertical))
            using (Brush b = new SolidBrush(ForeColor))
                e.Graphics.DrawString(panel.Text, Font, b, new RectangleF(3, 6, TabWidth - 4, Height - 12), sf);
        }
    }

    /// <summary>The client area of a dock panel; fills the panel below its caption.</summary>
    public class ControlContainer : Panel
    {
    }

    /// <summary>A captioned panel docked at the side of the form.</summary>
    public class DockPanel : Panel
    {
        readonly DockPanelOptions options_ = new DockPanelOptions();
        DockVisibility visibility_ = DockVisibility.Visible;
        DockingStyle dock_ = DockingStyle.Left;
        int preferredWidth_;

        public DockPanel()
        {
            SetStyle(ControlStyles.ResizeRedraw, true);
            Padding = new Padding(0, CaptionHeight, 0, 0);
        }

        int CaptionHeight { get { return Font.Height + 6; } }

        public new DockingStyle Dock
        {
            get { return dock_; }
            set
            {
                dock_ = value;
                base.Dock = value == DockingStyle.Float ? DockStyle.None : DockStyle.Fill;
            }
        }

        /// <summary>
        /// Hint is only stored in this stub. DevExpress shows it as a hint when the pointer is over
        /// the panel's caption or tab.
        /// </summary>
        public string Hint { get; set; }
        public Guid ID { get; set; }
        public DockPanelOptions Options { get { return options_; } }
        public DockingStyle SavedDock { get; set; }
        public int SavedIndex { get; set; }

        public DockVisibility Visibility
        {
            get { return visibility_; }
            set
            {
                if (visibility_ == value)
                    return;
                visibility_ = value;
                // In this stub, a panel whose parent is not an AutoHideContainer is merely left
                // visible when set to AutoHide. In DevExpress, the dock manager itself moves such
                // a panel into an auto-hide strip at the form's edge.
                AutoHideContainer container = Parent as AutoHideContainer;
                if (container != null)
                    container.UpdateState();
                else
                    Visible = value != DockVisibility.Hidden;
                if (VisibilityChanged != null)
                    VisibilityChanged(this, new VisibilityChangedEventArgs(value));
            }
        }

        public event VisibilityChangedEventHandler VisibilityChanged;

        internal int PreferredWidth { get { return preferredWidth_ > 0 ? preferredWidth_ : 160; } }

        /// <summary>The size a designer gives is kept as the width of the open panel.</summary>
        public new Size Size
        {
            get { return base.Size; }
            set
            {
                if (value.Width > 0)
                    preferredWidth_ = value.Width;
                base.Size = value;
                AutoHideContainer container = Parent as AutoHideContainer;
                if (container != null)
                    container.UpdateState();
            }
        }

        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);
            if (e.Control is ControlContainer)
                e.Control.Dock = DockStyle.Fill;
        }

        protected override void OnFontChanged(EventArgs e)
        {
            base.OnFontChanged(e);
            Padding = new Padding(0, CaptionHeight, 0, 0);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Rectangle caption = new Rectangle(0, 0, Width, CaptionHeight);
            using (Brush b = new SolidBrush(SystemColors.ControlLight))
                e.Graphics.FillRectangle(b, caption);
            e.Graphics.DrawLine(SystemPens.ControlDark, 0, caption.Bottom - 1, Width, caption.Bottom - 1);
            TextRenderer.DrawText(e.Graphics, Text, Font, new Rectangle(4, 0, Width - 8, caption.Height), ForeColor,
                TextFormatFlags.VerticalCenter | TextFormatFlags.Left | TextFormatFlags.EndEllipsis);
        }
    }
}
