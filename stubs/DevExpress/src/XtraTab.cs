// Stand-in for DevExpress.XtraTab built on System.Windows.Forms: a tab control drawing its own headers, with hideable headers and pages.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraTab.ViewInfo;

namespace DevExpress.XtraTab
{
    public enum TabButtonShowMode { Default, Always, WhenNeeded, Never }

    [Flags]
    public enum TabButtons { None = 0, Prev = 1, Next = 2, Close = 4, Default = 8 }

    public enum TabHeaderLocation { Top, Bottom, Left, Right }
    public enum TabOrientation { Default, Horizontal, Vertical }

    public class TabPageChangedEventArgs : EventArgs
    {
        public TabPageChangedEventArgs(XtraTabPage prevPage, XtraTabPage page) { PrevPage = prevPage; Page = page; }
        public XtraTabPage PrevPage { get; private set; }
        public XtraTabPage Page { get; private set; }
    }

    public delegate void TabPageChangedEventHandler(object sender, TabPageChangedEventArgs e);

    public class PageAppearance
    {
        readonly AppearanceObject header_ = new AppearanceObject();
        readonly AppearanceObject headerActive_ = new AppearanceObject();
        readonly AppearanceObject headerHotTracked_ = new AppearanceObject();

        internal PageAppearance(Action changed)
        {
            header_.Changed = changed;
            headerActive_.Changed = changed;
            headerHotTracked_.Changed = changed;
        }

        public AppearanceObject Header { get { return header_; } }
        public AppearanceObject HeaderActive { get { return headerActive_; } }
        public AppearanceObject HeaderHotTracked { get { return headerHotTracked_; } }
    }

    /// <summary>A page of an XtraTabControl; only the selected page is shown.</summary>
    public class XtraTabPage : Panel
    {
        readonly PageAppearance appearance_;
        Image image_;
        bool pageVisible_ = true;
        string tooltip_ = string.Empty;
        internal XtraTabControl Owner;

        public XtraTabPage()
        {
            appearance_ = new PageAppearance(OnHeaderChanged);
            Visible = false;
        }

        public PageAppearance Appearance { get { return appearance_; } }
        public Image Image { get { return image_; } set { image_ = value; OnHeaderChanged(); } }
        public string Tooltip { get { return tooltip_; } set { tooltip_ = value ?? string.Empty; } }

        public bool PageVisible
        {
            get { return pageVisible_; }
            set
            {
                if (pageVisible_ == value)
                    return;
                pageVisible_ = value;
                if (Owner != null)
                    Owner.OnPageVisibleChanged(this);
            }
        }

        [Browsable(true), EditorBrowsable(EditorBrowsableState.Always)]
        public override string Text { get { return base.Text; } set { base.Text = value; } }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            OnHeaderChanged();
        }

        void OnHeaderChanged()
        {
            if (Owner != null)
                Owner.OnPagesChanged();
        }
    }

    public class XtraTabPageCollection : IEnumerable
    {
        readonly XtraTabControl owner_;
        readonly List<XtraTabPage> list_ = new List<XtraTabPage>();

        internal XtraTabPageCollection(XtraTabControl owner) { owner_ = owner; }

        public int Count { get { return list_.Count; } }
        public XtraTabPage this[int index] { get { return list_[index]; } }
        public int IndexOf(XtraTabPage page) { return list_.IndexOf(page); }
        public bool Contains(XtraTabPage page) { return list_.Contains(page); }

        public XtraTabPage Add(XtraTabPage page)
        {
            Insert(list_.Count, page);
            return page;
        }

        internal XtraTabPage Add(string text)
        {
            XtraTabPage page = new XtraTabPage();
            page.Text = text;
            return Add(page);
        }

        public void AddRange(XtraTabPage[] pages)
        {
            foreach (XtraTabPage page in pages)
                Add(page);
        }

        internal void Insert(int index, XtraTabPage page)
        {
            if (list_.Contains(page))
                return;
            list_.Insert(index, page);
            owner_.OnPageAdded(page);
        }

        public void Remove(XtraTabPage page)
        {
            if (list_.Remove(page))
                owner_.OnPageRemoved(page);
        }

        internal void RemoveAt(int index)
        {
            Remove(list_[index]);
        }

        public void Clear()
        {
            foreach (XtraTabPage page in list_.ToArray())
                Remove(page);
        }

        public IEnumerator GetEnumerator() { return list_.ToArray().GetEnumerator(); }
    }

    /// <summary>Draws a row of page headers (top or bottom, or none) and shows the selected page below.</summary>
    public class XtraTabControl : Control, ISupportInitialize
    {
        readonly XtraTabPageCollection pages_;
        readonly PageAppearance appearancePage_;
        readonly ToolTip toolTip_ = new ToolTip();
        XtraTabPage selected_;
        XtraTabPage hot_;
        TabHeaderLocation headerLocation_ = TabHeaderLocation.Top;
        DefaultBoolean showTabHeader_ = DefaultBoolean.Default;
        int initializing_, updating_;
        readonly Dictionary<XtraTabPage, Rectangle> headers_ = new Dictionary<XtraTabPage, Rectangle>();

        public XtraTabControl()
        {
            pages_ = new XtraTabPageCollection(this);
            appearancePage_ = new PageAppearance(Invalidate);
            SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint, true);
        }

        public XtraTabPageCollection TabPages { get { return pages_; } }
        public PageAppearance AppearancePage { get { return appearancePage_; } }
        /// <summary>
        /// This stub stores HeaderAutoFill, HeaderButtons, HeaderButtonsShowMode and
        /// HeaderOrientation and never reads them. In DevExpress they stretch headers to fill the
        /// row, show scroll and close buttons and turn header text.
        /// </summary>
        public DefaultBoolean HeaderAutoFill { get; set; }
        public TabButtons HeaderButtons { get; set; }
        public TabButtonShowMode HeaderButtonsShowMode { get; set; }
        public TabOrientation HeaderOrientation { get; set; }
        public DefaultBoolean ShowToolTips { get; set; }

        /// <summary>
        /// In this stub only Bottom moves the header row, so Left and Right are laid out as Top,
        /// while DevExpress draws the headers down the left or right side.
        /// </summary>
        public TabHeaderLocation HeaderLocation
        {
            get { return headerLocation_; }
            set { headerLocation_ = value; OnPagesChanged(); }
        }

        public DefaultBoolean ShowTabHeader
        {
            get { return showTabHeader_; }
            set { showTabHeader_ = value; OnPagesChanged(); }
        }

        public XtraTabPage SelectedTabPage
        {
            get { return selected_; }
            set { Select(value, true); }
        }

        public int SelectedTabPageIndex
        {
            get { return selected_ == null ? -1 : pages_.IndexOf(selected_); }
            set { if (value >= 0 && value < pages_.Count) SelectedTabPage = pages_[value]; }
        }

        public event TabPageChangedEventHandler SelectedPageChanged;

        public void BeginUpdate() { updating_++; SuspendLayout(); }

        public void EndUpdate()
        {
            if (updating_ > 0)
                updating_--;
            ResumeLayout(false);
            OnPagesChanged();
        }

        public void BeginInit() { initializing_++; }

        public void EndInit()
        {
            if (initializing_ > 0)
                initializing_--;
            OnPagesChanged();
        }

        /// <summary>The page whose header is under a point given in client coordinates.</summary>
        public XtraTabHitInfo CalcHitInfo(Point point)
        {
            foreach (KeyValuePair<XtraTabPage, Rectangle> h in headers_)
                if (h.Value.Contains(point))
                    return new XtraTabHitInfo(h.Key);
            return new XtraTabHitInfo(null);
        }

        bool HeadersShown { get { return showTabHeader_ != DefaultBoolean.False; } }

        int HeaderHeight
        {
            get
            {
                if (!HeadersShown)
                    return 0;
                int h = Font.Height;
                foreach (XtraTabPage p in pages_)
                    if (p.Image != null)
                        h = Math.Max(h, p.Image.Height);
                return h + 8;
            }
        }

        Rectangle PageBounds
        {
            get
            {
                int hh = HeaderHeight;
                Rectangle r = ClientRectangle;
                if (headerLocation_ == TabHeaderLocation.Bottom)
                    return new Rectangle(r.X + 1, r.Y + 1, Math.Max(0, r.Width - 2), Math.Max(0, r.Height - hh - 2));
                return new Rectangle(r.X + 1, r.Y + hh + 1, Math.Max(0, r.Width - 2), Math.Max(0, r.Height - hh - 2));
            }
        }

        public override Rectangle DisplayRectangle { get { return PageBounds; } }

        internal void OnPageAdded(XtraTabPage page)
        {
            page.Owner = this;
            page.Visible = false;
            Controls.Add(page);
            if (selected_ == null && page.PageVisible)
                Select(page, initializing_ == 0);
            OnPagesChanged();
        }

        internal void OnPageRemoved(XtraTabPage page)
        {
            page.Owner = null;
            Controls.Remove(page);
            if (selected_ == page)
            {
                selected_ = null;
                Select(FirstVisiblePage(), initializing_ == 0, page);
            }
            OnPagesChanged();
        }

        internal void OnPageVisibleChanged(XtraTabPage page)
        {
            if (!page.PageVisible && selected_ == page)
                Select(FirstVisiblePage(), initializing_ == 0);
            else if (page.PageVisible && selected_ == null)
                Select(page, initializing_ == 0);
            OnPagesChanged();
        }

        XtraTabPage FirstVisiblePage()
        {
            foreach (XtraTabPage p in pages_)
                if (p.PageVisible)
                    return p;
            return null;
        }

        void Select(XtraTabPage page, bool raise)
        {
            Select(page, raise, selected_);
        }

        void Select(XtraTabPage page, bool raise, XtraTabPage prev)
        {
            if (page == selected_ && page != null)
                return;
            if (page != null && (!pages_.Contains(page) || !page.PageVisible))
                return;
            selected_ = page;
            // The old page is hidden before the new one shows, so the new page's VisibleChanged comes last.
            foreach (XtraTabPage p in pages_)
                if (p != page && p.Visible)
                    p.Visible = false;
            if (page != null)
            {
                page.Bounds = PageBounds;
                page.Visible = true;
                page.BringToFront();
            }
            Invalidate();
            if (raise && SelectedPageChanged != null)
                SelectedPageChanged(this, new TabPageChangedEventArgs(prev, page));
        }

        internal void OnPagesChanged()
        {
            if (updating_ > 0)
                return;
            PerformLayout();
            Invalidate();
        }

        protected override void OnLayout(LayoutEventArgs levent)
        {
            base.OnLayout(levent);
            Rectangle pr = PageBounds;
            foreach (XtraTabPage p in pages_)
                if (p == selected_)
                    p.Bounds = pr;
            CalcHeaders();
        }

        void CalcHeaders()
        {
            headers_.Clear();
            if (!HeadersShown)
                return;
            int hh = HeaderHeight;
            int y = headerLocation_ == TabHeaderLocation.Bottom ? Height - hh : 0;
            List<XtraTabPage> visible = new List<XtraTabPage>();
            List<int> widths = new List<int>();
            int total = 0;
            foreach (XtraTabPage p in pages_)
            {
                if (!p.PageVisible)
                    continue;
                int w = TextRenderer.MeasureText(p.Text, Font).Width + 16 + (p.Image != null ? p.Image.Width + 4 : 0);
                visible.Add(p);
                widths.Add(w);
                total += w;
            }
            // Here headers wider than the control are shrunk to fit, each to no less than 24
            // pixels, while DevExpress keeps their widths and offers header scroll buttons.
            double scale = total > Width - 4 && total > 0 ? (double)(Width - 4) / total : 1.0;
            int x = 2;
            for (int i = 0; i < visible.Count; i++)
            {
                int w = Math.Max(24, (int)(widths[i] * scale));
                headers_[visible[i]] = new Rectangle(x, y, w, hh);
                x += w;
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Graphics g = e.Graphics;
            Rectangle pr = PageBounds;
            g.DrawRectangle(SystemPens.ControlDark, pr.X - 1, pr.Y - 1, pr.Width + 1, pr.Height + 1);
            foreach (KeyValuePair<XtraTabPage, Rectangle> h in headers_)
            {
                XtraTabPage p = h.Key;
                Rectangle r = h.Value;
                bool active = p == selected_;
                AppearanceObject app = active ? appearancePage_.HeaderActive : appearancePage_.Header;
                Color back = PickColor(p.Appearance.Header.BackColor, app.BackColor, active ? SystemColors.Window : SystemColors.Control);
                using (Brush b = new SolidBrush(back))
                    g.FillRectangle(b, r);
                Color border = p == hot_ ? PickColor(appearancePage_.HeaderHotTracked.BorderColor, Color.Empty, SystemColors.ControlDark) : SystemColors.ControlDark;
                using (Pen pen = new Pen(border))
                    g.DrawRectangle(pen, r.X, r.Y, r.Width - 1, r.Height - 1);
                int x = r.X + 6;
                if (p.Image != null)
                {
                    g.DrawImage(p.Image, x, r.Y + (r.Height - p.Image.Height) / 2, p.Image.Width, p.Image.Height);
                    x += p.Image.Width + 4;
                }
                TextFormatFlags flags = TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis | TextFormatFlags.SingleLine;
                HorzAlignment ha = p.Appearance.Header.TextOptions.HAlignment;
                flags |= ha == HorzAlignment.Center ? TextFormatFlags.HorizontalCenter : ha == HorzAlignment.Far ? TextFormatFlags.Right : TextFormatFlags.Left;
                Font font = active ? new Font(Font, FontStyle.Bold) : Font;
                TextRenderer.DrawText(g, p.Text, font, new Rectangle(x, r.Y, Math.Max(0, r.Right - x - 4), r.Height), ForeColor, flags);
                if (active)
                    font.Dispose();
            }
        }

        static Color PickColor(Color first, Color second, Color fallback)
        {
            if (!first.IsEmpty && first.A != 0) return first;
            if (!second.IsEmpty && second.A != 0) return second;
            return fallback;
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            XtraTabPage page = CalcHitInfo(e.Location).Page;
            if (page != null && e.Button == MouseButtons.Left)
                SelectedTabPage = page;
            base.OnMouseDown(e);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            XtraTabPage page = CalcHitInfo(e.Location).Page;
            if (page != hot_)
            {
                hot_ = page;
                Invalidate();
                string tip = page != null && ShowToolTips != DefaultBoolean.False ? page.Tooltip : null;
                toolTip_.SetToolTip(this, string.IsNullOrEmpty(tip) ? null : tip);
            }
            base.OnMouseMove(e);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            if (hot_ != null)
            {
                hot_ = null;
                Invalidate();
            }
            base.OnMouseLeave(e);
        }

        protected override void OnFontChanged(EventArgs e)
        {
            base.OnFontChanged(e);
            OnPagesChanged();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                toolTip_.Dispose();
            base.Dispose(disposing);
        }
    }
}

namespace DevExpress.XtraTab.ViewInfo
{
    public class XtraTabHitInfo
    {
        public XtraTabHitInfo(XtraTabPage page) { Page = page; }
        public XtraTabPage Page { get; private set; }
    }
}
