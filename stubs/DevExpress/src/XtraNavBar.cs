// Stand-in for DevExpress.XtraNavBar built on System.Windows.Forms: a control drawing groups and clickable item links.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;

namespace DevExpress.XtraNavBar
{
    public enum NavBarGroupStyle { Default, LargeIconsList, SmallIconsList, LargeIconsText, SmallIconsText, ControlContainer }

    public class NavBarLinkEventArgs : EventArgs
    {
        public NavBarLinkEventArgs(NavBarItemLink link) { Link = link; }
        public NavBarItemLink Link { get; private set; }
    }

    public delegate void NavBarLinkEventHandler(object sender, NavBarLinkEventArgs e);

    public class NavBarAppearances
    {
        readonly AppearanceObject itemPressed_ = new AppearanceObject();
        public AppearanceObject ItemPressed { get { return itemPressed_; } }
    }

    public class NavBarItem : Component
    {
        string caption_ = string.Empty;
        bool visible_ = true, enabled_ = true;
        internal NavBarControl Owner;

        public string Caption { get { return caption_; } set { caption_ = value ?? string.Empty; Changed(); } }
        public string Name { get; set; }
        int largeImageIndex_ = -1;
        public int LargeImageIndex { get { return largeImageIndex_; } set { largeImageIndex_ = value; Changed(); } }
        public bool Visible { get { return visible_; } set { visible_ = value; Changed(); } }
        public bool Enabled { get { return enabled_; } set { enabled_ = value; Changed(); } }
        public object Tag { get; set; }

        public event NavBarLinkEventHandler LinkClicked;

        internal void RaiseLinkClicked(NavBarItemLink link)
        {
            if (LinkClicked != null)
                LinkClicked(this, new NavBarLinkEventArgs(link));
        }

        void Changed()
        {
            if (Owner != null)
                Owner.OnContentChanged();
        }
    }

    public class NavBarItemLink
    {
        public NavBarItemLink(NavBarItem item) { Item = item; }
        public NavBarItem Item { get; private set; }
        public NavBarGroup Group { get; internal set; }
        public string Caption { get { return Item.Caption; } }
    }

    public class NavLinkCollection : IEnumerable
    {
        readonly NavBarGroup group_;
        readonly List<NavBarItemLink> list_ = new List<NavBarItemLink>();

        internal NavLinkCollection(NavBarGroup group) { group_ = group; }

        public int Count { get { return list_.Count; } }
        public NavBarItemLink this[int index] { get { return list_[index]; } }
        public int IndexOf(NavBarItemLink link) { return list_.IndexOf(link); }

        public NavBarItemLink Add(NavBarItem item)
        {
            NavBarItemLink link = new NavBarItemLink(item);
            Insert(list_.Count, link);
            return link;
        }

        public void AddRange(NavBarItemLink[] links)
        {
            foreach (NavBarItemLink link in links)
                Insert(list_.Count, link);
        }

        internal void Insert(int index, NavBarItemLink link)
        {
            link.Group = group_;
            list_.Insert(Math.Max(0, Math.Min(index, list_.Count)), link);
            group_.Changed();
        }

        public void Remove(NavBarItemLink link)
        {
            if (list_.Remove(link))
            {
                link.Group = null;
                group_.Changed();
            }
        }

        public void Clear()
        {
            foreach (NavBarItemLink link in list_)
                link.Group = null;
            list_.Clear();
            group_.Changed();
        }

        public IEnumerator GetEnumerator() { return list_.ToArray().GetEnumerator(); }

        internal IList<NavBarItemLink> List { get { return list_; } }
    }

    public class NavBarGroup : Component
    {
        readonly NavLinkCollection itemLinks_;
        readonly AppearanceObject appearance_ = new AppearanceObject();
        string caption_ = string.Empty;
        bool expanded_;
        internal NavBarControl Owner;

        public NavBarGroup()
        {
            itemLinks_ = new NavLinkCollection(this);
            appearance_.Changed = Changed;
        }

        public string Caption { get { return caption_; } set { caption_ = value ?? string.Empty; Changed(); } }
        public string Name { get; set; }
        public bool Expanded { get { return expanded_; } set { expanded_ = value; Changed(); } }
        /// <summary>
        /// Only LargeIconsText changes the drawing in this stub, through the row height and icon
        /// size. DevExpress lays out each style differently, including small-icon lists and
        /// ControlContainer groups that host controls.
        /// </summary>
        public NavBarGroupStyle GroupStyle { get; set; }
        /// <summary>
        /// This stub stores the value and never reads it, while DevExpress uses it in the
        /// navigation pane view.
        /// </summary>
        public bool NavigationPaneVisible { get; set; }
        public AppearanceObject Appearance { get { return appearance_; } }
        public NavLinkCollection ItemLinks { get { return itemLinks_; } }

        /// <summary>Makes a new item and puts its link at a position in this group.</summary>
        public NavBarItemLink InsertItem(int index)
        {
            NavBarItem item = new NavBarItem();
            if (Owner != null)
                Owner.Items.Add(item);
            NavBarItemLink link = new NavBarItemLink(item);
            itemLinks_.Insert(index, link);
            return link;
        }

        internal void Changed()
        {
            if (Owner != null)
                Owner.OnContentChanged();
        }
    }

    public class NavGroupCollection : IEnumerable
    {
        readonly NavBarControl owner_;
        readonly List<NavBarGroup> list_ = new List<NavBarGroup>();

        internal NavGroupCollection(NavBarControl owner) { owner_ = owner; }

        public int Count { get { return list_.Count; } }
        public NavBarGroup this[int index] { get { return list_[index]; } }

        public void Add(NavBarGroup group)
        {
            group.Owner = owner_;
            list_.Add(group);
            foreach (NavBarItemLink link in group.ItemLinks.List)
                owner_.Items.Add(link.Item);
            owner_.OnContentChanged();
        }

        public void AddRange(NavBarGroup[] groups)
        {
            foreach (NavBarGroup g in groups)
                Add(g);
        }

        public IEnumerator GetEnumerator() { return list_.GetEnumerator(); }

        internal IList<NavBarGroup> List { get { return list_; } }
    }

    public class NavItemCollection : IEnumerable
    {
        readonly NavBarControl owner_;
        readonly List<NavBarItem> list_ = new List<NavBarItem>();

        internal NavItemCollection(NavBarControl owner) { owner_ = owner; }

        public int Count { get { return list_.Count; } }
        public NavBarItem this[int index] { get { return list_[index]; } }

        public void Add(NavBarItem item)
        {
            if (list_.Contains(item))
                return;
            item.Owner = owner_;
            list_.Add(item);
            owner_.OnContentChanged();
        }

        public void AddRange(NavBarItem[] items)
        {
            foreach (NavBarItem item in items)
                Add(item);
        }

        /// <summary>Removes the item and every link to it.</summary>
        public void Remove(NavBarItem item)
        {
            if (!list_.Remove(item))
                return;
            item.Owner = null;
            foreach (NavBarGroup g in owner_.Groups.List)
                foreach (NavBarItemLink link in g.ItemLinks)
                    if (link.Item == item)
                        g.ItemLinks.Remove(link);
            owner_.OnContentChanged();
        }

        public IEnumerator GetEnumerator() { return list_.GetEnumerator(); }
    }

    /// <summary>Groups with a caption row each and, when expanded, one clickable row per visible link.</summary>
    public class NavBarControl : ScrollableControl, ISupportInitialize
    {
        readonly NavGroupCollection groups_;
        readonly NavItemCollection items_;
        readonly NavBarAppearances appearance_ = new NavBarAppearances();
        readonly List<KeyValuePair<Rectangle, object>> rows_ = new List<KeyValuePair<Rectangle, object>>();
        NavBarGroup activeGroup_;
        NavBarItemLink pressed_;
        object hot_;
        ImageList largeImages_;

        public NavBarControl()
        {
            groups_ = new NavGroupCollection(this);
            items_ = new NavItemCollection(this);
            AutoScroll = true;
            BackColor = SystemColors.Window;
            SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint, true);
        }

        public NavGroupCollection Groups { get { return groups_; } }
        public NavItemCollection Items { get { return items_; } }
        public NavBarAppearances Appearance { get { return appearance_; } }
        /// <summary>
        /// This stub stores both navigation pane settings and never reads them, while DevExpress
        /// uses them to size and limit groups in the navigation pane view.
        /// </summary>
        public int NavigationPaneGroupClientHeight { get; set; }
        public int NavigationPaneMaxVisibleGroups { get; set; }
        /// <summary>
        /// Setting this changes nothing in the stub. In DevExpress, assigning a view registrator
        /// such as an explorer bar or navigation pane one changes how the control lays out and
        /// paints its groups.
        /// </summary>
        public object View { get; set; }

        public NavBarGroup ActiveGroup
        {
            get { return activeGroup_; }
            set { activeGroup_ = value; if (value != null) value.Expanded = true; OnContentChanged(); }
        }

        public ImageList LargeImages
        {
            get { return largeImages_; }
            set { largeImages_ = value; OnContentChanged(); }
        }

        public event NavBarLinkEventHandler LinkClicked;

        /// <summary>
        /// BeginInit does nothing in this stub, so changes made before EndInit still recalculate
        /// rows and repaint at once, while DevExpress holds back layout until EndInit.
        /// </summary>
        public void BeginInit() { }
        public void EndInit() { OnContentChanged(); }

        internal void OnContentChanged()
        {
            CalcRows();
            Invalidate();
        }

        int LinkHeight(NavBarGroup g)
        {
            int img = g.GroupStyle == NavBarGroupStyle.LargeIconsText && largeImages_ != null ? largeImages_.ImageSize.Height : 0;
            return Math.Max(Font.Height + 8, img + 6);
        }

        void CalcRows()
        {
            rows_.Clear();
            int y = 0, w = Math.Max(0, ClientSize.Width);
            int captionH = Font.Height + 8;
            foreach (NavBarGroup g in groups_.List)
            {
                rows_.Add(new KeyValuePair<Rectangle, object>(new Rectangle(0, y, w, captionH), g));
                y += captionH;
                if (!g.Expanded)
                    continue;
                int lh = LinkHeight(g);
                foreach (NavBarItemLink link in g.ItemLinks.List)
                {
                    if (!link.Item.Visible)
                        continue;
                    rows_.Add(new KeyValuePair<Rectangle, object>(new Rectangle(0, y, w, lh), link));
                    y += lh;
                }
                y += 4;
            }
            AutoScrollMinSize = new Size(0, y);
        }

        object HitTest(Point client)
        {
            Point p = new Point(client.X - AutoScrollPosition.X, client.Y - AutoScrollPosition.Y);
            foreach (KeyValuePair<Rectangle, object> row in rows_)
                if (row.Key.Contains(p))
                    return row.Value;
            return null;
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            CalcRows();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Graphics g = e.Graphics;
            g.TranslateTransform(AutoScrollPosition.X, AutoScrollPosition.Y);
            foreach (KeyValuePair<Rectangle, object> row in rows_)
            {
                Rectangle r = row.Key;
                NavBarGroup group = row.Value as NavBarGroup;
                if (group != null)
                {
                    using (Brush b = new SolidBrush(SystemColors.ControlLight))
                        g.FillRectangle(b, r);
                    g.DrawLine(SystemPens.ControlDark, r.Left, r.Bottom - 1, r.Right, r.Bottom - 1);
                    Font gf = group.Appearance.Font ?? new Font(Font, FontStyle.Bold);
                    TextRenderer.DrawText(g, (group.Expanded ? "\u25BE " : "\u25B8 ") + group.Caption, gf, new Rectangle(r.X + 4, r.Y, r.Width - 8, r.Height), ForeColor,
                        TextFormatFlags.VerticalCenter | TextFormatFlags.Left | TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix);
                    if (group.Appearance.Font == null)
                        gf.Dispose();
                    continue;
                }
                NavBarItemLink link = (NavBarItemLink)row.Value;
                int x = r.X + 8;
                if (largeImages_ != null && link.Item.LargeImageIndex >= 0 && link.Item.LargeImageIndex < largeImages_.Images.Count)
                {
                    int size = link.Group.GroupStyle == NavBarGroupStyle.LargeIconsText ? largeImages_.ImageSize.Height : Math.Min(16, largeImages_.ImageSize.Height);
                    g.DrawImage(largeImages_.Images[link.Item.LargeImageIndex], x, r.Y + (r.Height - size) / 2, size, size);
                    x += size + 4;
                }
                bool pressed = link == pressed_;
                Font f = pressed && appearance_.ItemPressed.Font != null ? appearance_.ItemPressed.Font : Font;
                Color c = !link.Item.Enabled ? SystemColors.GrayText : (hot_ == link ? SystemColors.HotTrack : ForeColor);
                TextRenderer.DrawText(g, link.Item.Caption, f, new Rectangle(x, r.Y, Math.Max(0, r.Right - x - 4), r.Height), c,
                    TextFormatFlags.VerticalCenter | TextFormatFlags.Left | TextFormatFlags.EndEllipsis | TextFormatFlags.ExpandTabs | TextFormatFlags.NoPrefix);
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            object hit = HitTest(e.Location);
            NavBarItemLink link = hit as NavBarItemLink;
            Cursor = link != null && link.Item.Enabled ? Cursors.Hand : Cursors.Default;
            if (hit != hot_)
            {
                hot_ = hit;
                Invalidate();
            }
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            if (e.Button != MouseButtons.Left)
                return;
            object hit = HitTest(e.Location);
            NavBarGroup group = hit as NavBarGroup;
            if (group != null)
            {
                group.Expanded = !group.Expanded;
                return;
            }
            NavBarItemLink link = hit as NavBarItemLink;
            if (link == null || !link.Item.Enabled)
                return;
            pressed_ = link;
            Invalidate();
            link.Item.RaiseLinkClicked(link);
            if (LinkClicked != null)
                LinkClicked(this, new NavBarLinkEventArgs(link));
        }
    }
}

namespace DevExpress.XtraNavBar.ViewInfo
{
    public class ExplorerBarViewInfoRegistrator { }
    public class NavigationPaneViewInfoRegistrator { }
    public class SkinNavigationPaneViewInfoRegistrator { }
}
