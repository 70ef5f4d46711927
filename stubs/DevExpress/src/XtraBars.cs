// Stand-in for DevExpress.XtraBars built on System.Windows.Forms: bars become ToolStrips, items ToolStrip items, popup menus ContextMenuStrips.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.XtraBars.Controls;
using DevExpress.XtraBars.Docking;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraBars
{
    public enum BarButtonStyle { Default, Check, DropDown }
    public enum BarDockStyle { None, Left, Top, Right, Bottom, Standalone }
    public enum BarItemLinkAlignment { Default, Left, Right }
    public enum BarItemPaintStyle { Standard, Caption, CaptionInMenu, CaptionGlyph }
    public enum BarItemVisibility { Always, Never, OnlyInCustomizing, OnlyInRuntime }

    [Flags]
    public enum BarLinkUserDefines { None = 0, Caption = 1, Glyph = 2, PaintStyle = 4, Width = 8, KeyTip = 16 }

    public class ItemClickEventArgs : EventArgs
    {
        public ItemClickEventArgs(BarItem item, BarItemLink link) { Item = item; Link = link; }
        public BarItem Item { get; private set; }
        public BarItemLink Link { get; private set; }
    }
    public delegate void ItemClickEventHandler(object sender, ItemClickEventArgs e);

    public class ItemCancelEventArgs : CancelEventArgs
    {
        public ItemCancelEventArgs(BarItem item) { Item = item; }
        public BarItem Item { get; private set; }
    }
    public delegate void ItemCancelEventHandler(object sender, ItemCancelEventArgs e);

    public class BarShortcut
    {
        public BarShortcut(Keys key) { Key = key; }
        public Keys Key { get; private set; }
    }

    /// <summary>How a designer describes one link of a bar, submenu or popup menu.</summary>
    public class LinkPersistInfo
    {
        public LinkPersistInfo(BarItem item) : this(item, false) { }
        public LinkPersistInfo(BarItem item, bool beginGroup) { Item = item; BeginGroup = beginGroup; }
        public LinkPersistInfo(BarLinkUserDefines userDefine, BarItem item, BarItemPaintStyle paintStyle) : this(item) { UserDefine = userDefine; UserPaintStyle = paintStyle; }
        public LinkPersistInfo(BarLinkUserDefines userDefine, BarItem item, string caption) : this(item) { UserDefine = userDefine; UserCaption = caption; }
        public LinkPersistInfo(BarLinkUserDefines userDefine, BarItem item, string caption, bool beginGroup, bool visible, bool mostRecentlyUsed, int width, Image glyph, BarItemPaintStyle paintStyle)
            : this(item, beginGroup)
        {
            UserDefine = userDefine; UserCaption = caption; Visible = visible; UserWidth = width; UserGlyph = glyph; UserPaintStyle = paintStyle;
        }

        public BarItem Item { get; set; }
        public bool BeginGroup { get; set; }
        public BarLinkUserDefines UserDefine { get; set; }
        public string UserCaption { get; set; }
        public int UserWidth { get; set; }
        public Image UserGlyph { get; set; }
        public BarItemPaintStyle UserPaintStyle { get; set; }
        bool visible_ = true;
        public bool Visible { get { return visible_; } set { visible_ = value; } }
    }

    /// <summary>Adds the designer's links to their owner.</summary>
    public class LinksInfo
    {
        readonly BarItemLinkCollection links_;

        internal LinksInfo(BarItemLinkCollection links) { links_ = links; }

        public void AddRange(LinkPersistInfo[] infos)
        {
            foreach (LinkPersistInfo info in infos)
            {
                if (info == null || info.Item == null)
                    continue;
                // Only BeginGroup and the caption, width and paint style overrides reach the link.
                // A user glyph and Visible false are dropped, so a link the designer marked
                // invisible still shows, unlike DevExpress, which hides it.
                BarItemLink link = links_.AddSilently(info.Item);
                link.beginGroup_ = info.BeginGroup;
                if ((info.UserDefine & BarLinkUserDefines.Caption) != 0)
                    link.userCaption_ = info.UserCaption;
                if ((info.UserDefine & BarLinkUserDefines.Width) != 0)
                    link.userWidth_ = info.UserWidth;
                if ((info.UserDefine & BarLinkUserDefines.PaintStyle) != 0)
                    link.userPaintStyle_ = info.UserPaintStyle;
            }
            links_.OnChanged();
        }
    }

    /// <summary>One appearance of an item on a bar, submenu or popup menu.</summary>
    public class BarItemLink
    {
        readonly BarItem item_;
        internal BarItemLinkCollection Collection;
        internal ToolStripItem Visual;
        internal bool beginGroup_;
        internal string userCaption_;
        internal int userWidth_;
        internal BarItemPaintStyle? userPaintStyle_;

        internal BarItemLink(BarItem item) { item_ = item; }

        public BarItem Item { get { return item_; } }

        public bool BeginGroup
        {
            get { return beginGroup_; }
            set
            {
                if (beginGroup_ == value)
                    return;
                beginGroup_ = value;
                if (Collection != null)
                    Collection.OnChanged();
            }
        }

        public string Caption { get { return userCaption_ ?? item_.Caption; } }

        internal int Width { get { return userWidth_; } }
        internal BarItemPaintStyle PaintStyle { get { return userPaintStyle_ ?? item_.PaintStyle; } }
    }

    public class BarCustomContainerItemLink : BarItemLink
    {
        internal BarCustomContainerItemLink(BarCustomContainerItem item) : base(item) { }
        public new BarCustomContainerItem Item { get { return (BarCustomContainerItem)base.Item; } }
    }

    public class BarSubItemLink : BarCustomContainerItemLink
    {
        internal BarSubItemLink(BarSubItem item) : base(item) { }
    }

    /// <summary>
    /// Links of a bar, submenu or popup menu (the owner rebuilds its strip on change), or the
    /// links of one item (Item.Links), whose Clear removes the item from everywhere it shows.
    /// </summary>
    public class BarItemLinkCollection : IEnumerable
    {
        readonly List<BarItemLink> list_ = new List<BarItemLink>();
        readonly Func<BarManager> manager_;
        readonly Action changed_;
        readonly bool ofItem_;

        internal BarItemLinkCollection(Func<BarManager> manager, Action changed)
        {
            manager_ = manager;
            changed_ = changed;
        }

        internal BarItemLinkCollection()
        {
            ofItem_ = true;
        }

        public int Count { get { return list_.Count; } }
        public BarItemLink this[int index] { get { return list_[index]; } }

        public BarItemLink Add(BarItem item)
        {
            BarItemLink link = AddSilently(item);
            OnChanged();
            return link;
        }

        internal BarItemLink AddSilently(BarItem item)
        {
            if (ofItem_)
                throw new InvalidOperationException("Links of an item are added through a bar, submenu or popup menu.");
            BarItemLink link = item.CreateLink();
            link.Collection = this;
            list_.Add(link);
            item.Links.list_.Add(link);
            BarManager manager = manager_ != null ? manager_() : null;
            if (manager != null && item.Manager == null)
                item.Manager = manager;
            return link;
        }

        public void Remove(BarItemLink link)
        {
            if (ofItem_)
            {
                if (link.Collection != null)
                    link.Collection.Remove(link);
                return;
            }
            if (!list_.Remove(link))
                return;
            link.Item.Links.list_.Remove(link);
            link.Collection = null;
            OnChanged();
        }

        public void Clear()
        {
            foreach (BarItemLink link in list_.ToArray())
            {
                if (ofItem_)
                {
                    if (link.Collection != null)
                        link.Collection.Remove(link);
                    list_.Remove(link);
                }
                else
                {
                    link.Item.Links.list_.Remove(link);
                    link.Collection = null;
                }
            }
            list_.Clear();
            OnChanged();
        }

        public IEnumerator GetEnumerator() { return list_.ToArray().GetEnumerator(); }

        internal IList<BarItemLink> Links { get { return list_; } }

        internal void OnChanged()
        {
            if (changed_ != null)
                changed_();
        }

        /// <summary>Puts one ToolStrip item per visible link into a strip or drop-down.</summary>
        internal void FillStrip(ToolStripItemCollection target, bool inMenu)
        {
            FillStrip(target, inMenu, false);
        }

        internal void FillStrip(ToolStripItemCollection target, bool inMenu, bool menuBar)
        {
            ToolStripItem[] old = new ToolStripItem[target.Count];
            target.CopyTo(old, 0);
            ToolStrip owner = old.Length > 0 ? old[0].Owner : null;
            target.Clear();
            DisposeLater(old, owner);
            foreach (BarItemLink link in list_)
            {
                bool itemInMenu = inMenu && !(menuBar && link.Item is BarEditItem);
                ToolStripItem visual = link.Item.CreateVisual(link, itemInMenu);
                link.Visual = visual;
                visual.Tag = link;
                if (link.BeginGroup && target.Count > 0)
                {
                    ToolStripSeparator sep = new ToolStripSeparator();
                    sep.Available = link.Item.IsVisible;
                    target.Add(sep);
                }
                if (!itemInMenu && link.Item.Alignment == BarItemLinkAlignment.Right)
                    visual.Alignment = ToolStripItemAlignment.Right;
                target.Add(visual);
                link.Item.ApplyVisual(visual, link, itemInMenu);
            }
        }

        /// <summary>
        /// Strip items replaced by a rebuild are disposed once the current event (possibly a click
        /// on one of them) has finished; left alone, their finalizers would dispose them later on
        /// another thread.
        /// </summary>
        static void DisposeLater(ToolStripItem[] items, ToolStrip owner)
        {
            if (items.Length == 0)
                return;
            MethodInvoker dispose = delegate
            {
                foreach (ToolStripItem item in items)
                    if (!item.IsDisposed)
                        item.Dispose();
            };
            if (owner != null && owner.IsHandleCreated && !owner.IsDisposed)
                owner.BeginInvoke(dispose);
            else
                dispose();
        }
    }

    /// <summary>Base of all bar items: caption, images, state, click and the links that show it.</summary>
    public class BarItem : Component
    {
        string caption_ = string.Empty, hint_ = string.Empty;
        bool enabled_ = true;
        Image glyph_, largeGlyph_;
        int imageIndex_ = -1, largeImageIndex_ = -1;
        BarItemPaintStyle paintStyle_;
        BarItemVisibility visibility_;
        BarShortcut shortcut_;
        BarManager manager_;
        readonly BarItemLinkCollection links_ = new BarItemLinkCollection();

        public string Caption { get { return caption_; } set { caption_ = value ?? string.Empty; UpdateVisuals(); } }
        public string Hint { get { return hint_; } set { hint_ = value ?? string.Empty; UpdateVisuals(); } }
        public string Description { get; set; }
        public string AccessibleName { get; set; }
        public bool Enabled { get { return enabled_; } set { enabled_ = value; UpdateVisuals(); } }
        public Image Glyph { get { return glyph_; } set { glyph_ = value; UpdateVisuals(); } }
        public Image LargeGlyph { get { return largeGlyph_; } set { largeGlyph_ = value; UpdateVisuals(); } }
        public int ImageIndex { get { return imageIndex_; } set { imageIndex_ = value; UpdateVisuals(); } }
        public int LargeImageIndex { get { return largeImageIndex_; } set { largeImageIndex_ = value; UpdateVisuals(); } }
        public int Id { get; set; }
        public string Name { get; set; }
        public object Tag { get; set; }
        public BarItemPaintStyle PaintStyle { get { return paintStyle_; } set { paintStyle_ = value; UpdateVisuals(); } }
        public BarItemLinkAlignment Alignment { get; set; }
        public BarShortcut ItemShortcut { get { return shortcut_; } set { shortcut_ = value; UpdateVisuals(); } }

        public BarItemVisibility Visibility
        {
            get { return visibility_; }
            set { visibility_ = value; UpdateVisuals(); }
        }

        public BarManager Manager
        {
            get { return manager_; }
            set
            {
                if (manager_ == value)
                    return;
                if (manager_ != null)
                    manager_.Items.RemoveSilently(this);
                manager_ = value;
                if (value != null && !value.Items.Contains(this))
                    value.Items.Add(this);
            }
        }

        internal void SetManager(BarManager manager)
        {
            manager_ = manager;
        }

        public BarItemLinkCollection Links { get { return links_; } }

        public event ItemClickEventHandler ItemClick;

        internal bool IsVisible { get { return visibility_ != BarItemVisibility.Never && visibility_ != BarItemVisibility.OnlyInCustomizing; } }

        internal virtual BarItemLink CreateLink()
        {
            return new BarItemLink(this);
        }

        internal virtual void OnClick(BarItemLink link)
        {
            if (ItemClick != null)
                ItemClick(this, new ItemClickEventArgs(this, link));
        }

        internal void PerformClick(BarItemLink link)
        {
            if (enabled_ && IsVisible)
                OnClick(link);
        }

        internal Image SmallImage
        {
            get { return glyph_ ?? ImageFrom(manager_ != null ? manager_.Images : null, imageIndex_); }
        }

        internal Image LargeImage
        {
            get { return largeGlyph_ ?? ImageFrom(manager_ != null ? manager_.LargeImages : null, largeImageIndex_) ?? SmallImage; }
        }

        static Image ImageFrom(object images, int index)
        {
            ImageList list = images as ImageList;
            if (list == null || index < 0 || index >= list.Images.Count)
                return null;
            return list.Images[index];
        }

        /// <summary>Makes the ToolStrip item that shows a link.</summary>
        internal virtual ToolStripItem CreateVisual(BarItemLink link, bool inMenu)
        {
            ToolStripItem visual = inMenu ? (ToolStripItem)new ToolStripMenuItem() : new ToolStripButton();
            visual.Click += delegate { PerformClick(link); };
            return visual;
        }

        internal virtual Image VisualImage(bool inMenu)
        {
            return SmallImage;
        }

        /// <summary>Puts the item's current state on one of its ToolStrip items.</summary>
        internal virtual void ApplyVisual(ToolStripItem visual, BarItemLink link, bool inMenu)
        {
            Image image = VisualImage(inMenu);
            visual.Text = (link.Caption ?? string.Empty);
            visual.Image = image;
            visual.ImageScaling = ToolStripItemImageScaling.None;
            visual.Enabled = enabled_;
            visual.Available = IsVisible;
            visual.ToolTipText = hint_.Length > 0 ? hint_ : null;
            visual.AccessibleName = AccessibleName;
            if (!inMenu)
            {
                BarItemPaintStyle style = link.PaintStyle;
                if (image == null || visual.Text.Length == 0 && style != BarItemPaintStyle.Standard)
                    visual.DisplayStyle = image == null ? ToolStripItemDisplayStyle.Text : ToolStripItemDisplayStyle.Image;
                else if (style == BarItemPaintStyle.Caption)
                    visual.DisplayStyle = ToolStripItemDisplayStyle.Text;
                else if (style == BarItemPaintStyle.CaptionGlyph)
                    visual.DisplayStyle = ToolStripItemDisplayStyle.ImageAndText;
                else
                    visual.DisplayStyle = ToolStripItemDisplayStyle.Image;
            }
            ToolStripMenuItem mi = visual as ToolStripMenuItem;
            if (mi != null && shortcut_ != null && shortcut_.Key != Keys.None)
            {
                try
                {
                    mi.ShortcutKeyDisplayString = new KeysConverter().ConvertToString(shortcut_.Key);
                }
                catch (Exception)
                {
                }
            }
        }

        internal void UpdateVisuals()
        {
            foreach (BarItemLink link in links_.Links)
            {
                if (link.Visual != null && !link.Visual.IsDisposed)
                {
                    CustomBarControl bar = link.Visual.Owner as CustomBarControl;
                    ApplyVisual(link.Visual, link, bar == null || (bar.IsMenuBar && !(this is BarEditItem)));
                }
            }
        }
    }

    public class BarButtonItem : BarItem
    {
        /// <summary>
        /// Only the DropDown style changes the strip item. A Check style gives an ordinary button
        /// that does not stay down when clicked, and GroupIndex groups nothing, unlike DevExpress,
        /// where a Check-style button toggles its pressed state.
        /// </summary>
        public BarButtonStyle ButtonStyle { get; set; }
        public PopupMenu DropDownControl { get; set; }
        public int GroupIndex { get; set; }

        internal override ToolStripItem CreateVisual(BarItemLink link, bool inMenu)
        {
            if (!inMenu && ButtonStyle == BarButtonStyle.DropDown && DropDownControl != null)
            {
                ToolStripSplitButton split = new ToolStripSplitButton();
                split.DropDown = DropDownControl.CreateStrip();
                // Mono opens no drop-down without items; the links (which may have been set since
                // the strip was made) are put in first.
                split.DropDownOpening += delegate { DropDownControl.ItemLinks.FillStrip(split.DropDownItems, true); };
                split.ButtonClick += delegate { PerformClick(link); };
                return split;
            }
            return base.CreateVisual(link, inMenu);
        }
    }

    public class BarLargeButtonItem : BarButtonItem
    {
        bool showCaptionOnBar_ = true;

        public bool ShowCaptionOnBar { get { return showCaptionOnBar_; } set { showCaptionOnBar_ = value; UpdateVisuals(); } }
        /// <summary>
        /// LargeImageIndexDisabled is only stored. A disabled large button shows its normal image
        /// as the ToolStrip greys it, rather than the separate disabled image DevExpress picks by
        /// this index.
        /// </summary>
        public int LargeImageIndexDisabled { get; set; }

        internal override Image VisualImage(bool inMenu)
        {
            return inMenu ? SmallImage : LargeImage;
        }

        internal override void ApplyVisual(ToolStripItem visual, BarItemLink link, bool inMenu)
        {
            base.ApplyVisual(visual, link, inMenu);
            if (inMenu)
                return;
            visual.TextImageRelation = TextImageRelation.ImageAboveText;
            if (visual.Image != null)
                visual.DisplayStyle = showCaptionOnBar_ && visual.Text.Length > 0 ? ToolStripItemDisplayStyle.ImageAndText : ToolStripItemDisplayStyle.Image;
        }
    }

    /// <summary>A button that stays down; with a GroupIndex it unchecks the others of its group.</summary>
    public class BarCheckItem : BarItem
    {
        bool checked_;

        public bool AllowAllUp { get; set; }
        public int GroupIndex { get; set; }

        public bool Checked
        {
            get { return checked_; }
            set
            {
                if (checked_ == value)
                    return;
                checked_ = value;
                if (value && GroupIndex != 0 && Manager != null)
                {
                    foreach (BarItem item in Manager.Items)
                    {
                        BarCheckItem other = item as BarCheckItem;
                        if (other != null && other != this && other.GroupIndex == GroupIndex)
                            other.Checked = false;
                    }
                }
                UpdateVisuals();
                if (CheckedChanged != null)
                    CheckedChanged(this, new ItemClickEventArgs(this, null));
            }
        }

        public event ItemClickEventHandler CheckedChanged;

        internal override void OnClick(BarItemLink link)
        {
            if (GroupIndex == 0)
                Checked = !checked_;
            else if (!checked_)
                Checked = true;
            else if (AllowAllUp)
                Checked = false;
            base.OnClick(link);
        }

        internal override void ApplyVisual(ToolStripItem visual, BarItemLink link, bool inMenu)
        {
            base.ApplyVisual(visual, link, inMenu);
            ToolStripButton b = visual as ToolStripButton;
            if (b != null)
                b.Checked = checked_;
            ToolStripMenuItem mi = visual as ToolStripMenuItem;
            if (mi != null)
                mi.Checked = checked_;
        }
    }

    public class BarStaticItem : BarItem
    {
        /// <summary>
        /// Border and TextAlignment are only stored, and the ToolStripLabel made below draws no
        /// border and aligns its text its own way. DevExpress draws the chosen border and aligns
        /// the caption by these settings.
        /// </summary>
        public BorderStyles Border { get; set; }
        public StringAlignment TextAlignment { get; set; }

        internal override ToolStripItem CreateVisual(BarItemLink link, bool inMenu)
        {
            return new ToolStripLabel();
        }
    }

    /// <summary>An item holding its own links (a submenu).</summary>
    public class BarCustomContainerItem : BarItem
    {
        readonly BarItemLinkCollection itemLinks_;

        public BarCustomContainerItem()
        {
            itemLinks_ = new BarItemLinkCollection(delegate { return Manager; }, RefreshDropDowns);
        }

        public BarItemLinkCollection ItemLinks { get { return itemLinks_; } }

        internal override BarItemLink CreateLink()
        {
            return new BarCustomContainerItemLink(this);
        }

        internal override ToolStripItem CreateVisual(BarItemLink link, bool inMenu)
        {
            ToolStripDropDownItem visual = inMenu ? (ToolStripDropDownItem)new ToolStripMenuItem() : new ToolStripDropDownButton();
            itemLinks_.FillStrip(visual.DropDownItems, true);
            visual.DropDownOpening += delegate { OnClick(link); };
            return visual;
        }

        void RefreshDropDowns()
        {
            foreach (BarItemLink link in Links.Links)
            {
                ToolStripDropDownItem dd = link.Visual as ToolStripDropDownItem;
                if (dd != null && !dd.IsDisposed)
                    itemLinks_.FillStrip(dd.DropDownItems, true);
            }
        }
    }

    public class BarLinkContainerItem : BarCustomContainerItem
    {
        readonly LinksInfo linksPersistInfo_;

        public BarLinkContainerItem()
        {
            linksPersistInfo_ = new LinksInfo(ItemLinks);
        }

        public LinksInfo LinksPersistInfo { get { return linksPersistInfo_; } }

        public BarItemLink AddItem(BarItem item)
        {
            return ItemLinks.Add(item);
        }
    }

    public class BarSubItem : BarLinkContainerItem
    {
        public BarSubItem() { }

        public BarSubItem(BarManager manager, string caption)
        {
            Caption = caption;
            Manager = manager;
        }

        internal override BarItemLink CreateLink()
        {
            return new BarSubItemLink(this);
        }
    }

    /// <summary>An editor on a bar, hosted in a ToolStripControlHost; EditValue follows the editor.</summary>
    public class BarEditItem : BarItem
    {
        RepositoryItem edit_;
        object editValue_;
        int width_ = 100;
        int updating_;
        bool syncing_;
        readonly List<Control> editors_ = new List<Control>();

        public RepositoryItem Edit
        {
            get { return edit_; }
            set
            {
                if (edit_ != null)
                    edit_.Changed -= RefreshEditors;
                edit_ = value;
                if (edit_ != null)
                    edit_.Changed += RefreshEditors;
            }
        }

        public int Width { get { return width_; } set { width_ = value; UpdateVisuals(); } }

        public object EditValue
        {
            get { return editValue_; }
            set
            {
                if (Equals(editValue_, value))
                    return;
                editValue_ = value;
                RefreshEditors();
                if (EditValueChanged != null)
                    EditValueChanged(this, EventArgs.Empty);
            }
        }

        public event EventHandler EditValueChanged;
        public event ItemCancelEventHandler ShowingEditor;
        public event ItemClickEventHandler HiddenEditor;

        public void BeginUpdate() { updating_++; }

        public void EndUpdate()
        {
            if (updating_ > 0)
                updating_--;
            RefreshEditors();
        }

        internal override ToolStripItem CreateVisual(BarItemLink link, bool inMenu)
        {
            if (inMenu)
                return base.CreateVisual(link, inMenu);
            Control editor = CreateEditor();
            editors_.Add(editor);
            editor.Disposed += delegate { editors_.Remove(editor); };
            editor.Enter += delegate
            {
                // The Cancel flag that handlers may set is never read, so the editor is entered
                // regardless. In DevExpress, setting Cancel in ShowingEditor keeps the editor from
                // opening.
                ItemCancelEventArgs e = new ItemCancelEventArgs(this);
                if (ShowingEditor != null)
                    ShowingEditor(this, e);
            };
            editor.Leave += delegate
            {
                PushEditor(editor);
                if (HiddenEditor != null)
                    HiddenEditor(this, new ItemClickEventArgs(this, link));
            };
            ToolStripControlHost host = new ToolStripControlHost(editor);
            host.AutoSize = false;
            host.Click += delegate { PerformClick(link); };
            syncing_ = true;
            try
            {
                ShowValue(editor);
            }
            finally
            {
                syncing_ = false;
            }
            return host;
        }

        internal override void ApplyVisual(ToolStripItem visual, BarItemLink link, bool inMenu)
        {
            if (inMenu)
            {
                base.ApplyVisual(visual, link, inMenu);
                return;
            }
            visual.Enabled = Enabled;
            visual.Available = IsVisible;
            visual.ToolTipText = Hint.Length > 0 ? Hint : null;
            int width = link.Width > 0 ? link.Width : width_;
            ToolStripControlHost host = visual as ToolStripControlHost;
            if (host != null)
            {
                // The minimum size keeps the width where the strip sizes hosts by their preferred size.
                host.Control.MinimumSize = new Size(width, 0);
                host.Control.MaximumSize = new Size(width, 0);
                host.Control.Width = width;
            }
            visual.Width = width;
        }

        Control CreateEditor()
        {
            // Only combo box and colour settings get an editor of their own. Every other
            // repository item, including spin, date, popup container and check settings, gets a
            // plain TextBox, where DevExpress hosts the matching editor on the bar.
            RepositoryItemComboBox combo = edit_ as RepositoryItemComboBox;
            if (combo != null)
            {
                ComboBox cb = new ComboBox();
                cb.DropDownStyle = combo.TextEditStyle == TextEditStyles.Standard ? ComboBoxStyle.DropDown : ComboBoxStyle.DropDownList;
                cb.SelectedIndexChanged += delegate { if (!syncing_ && cb.SelectedIndex >= 0) EditValue = cb.SelectedItem; };
                cb.KeyUp += delegate(object s, KeyEventArgs e) { edit_.RaiseKeyUp(this, e); };
                return cb;
            }
            if (edit_ is RepositoryItemColorEdit)
            {
                ColorEdit ce = new ColorEdit();
                ce.Properties.Buttons.Add(new EditorButton(ButtonPredefines.Combo));
                ce.EditValueChanged += delegate { if (!syncing_) EditValue = ce.EditValue; };
                return ce;
            }
            TextBox tb = new TextBox();
            tb.KeyDown += delegate(object s, KeyEventArgs e)
            {
                if (e.KeyCode == Keys.Enter)
                {
                    PushEditor(tb);
                    e.Handled = e.SuppressKeyPress = true;
                }
            };
            tb.KeyUp += delegate(object s, KeyEventArgs e) { if (edit_ != null) edit_.RaiseKeyUp(this, e); };
            tb.Enter += delegate
            {
                if (tb.Tag is string)
                {
                    syncing_ = true;
                    tb.Text = string.Empty;
                    tb.ForeColor = SystemColors.WindowText;
                    tb.Tag = null;
                    syncing_ = false;
                }
            };
            tb.Leave += delegate { ShowNullText(tb); };
            return tb;
        }

        /// <summary>Takes a typed text into EditValue (Enter or leaving the box); the colour edit hands on its own EditValue.</summary>
        void PushEditor(Control editor)
        {
            TextBox tb = editor as TextBox;
            if (tb == null || tb is TextEdit || syncing_ || tb.Tag is string)
                return;
            RepositoryItemPopupContainerEdit popup = edit_ as RepositoryItemPopupContainerEdit;
            object value = tb.Text.Length == 0 ? null : (popup != null ? popup.ParseText(this, tb.Text) : tb.Text);
            EditValue = value;
        }

        void ShowNullText(TextBox tb)
        {
            RepositoryItemTextEdit te = edit_ as RepositoryItemTextEdit;
            if (te == null || te.NullText.Length == 0 || tb.Text.Length > 0 || tb.Focused)
                return;
            syncing_ = true;
            tb.Tag = te.NullText;
            tb.Text = te.NullText;
            tb.ForeColor = SystemColors.GrayText;
            syncing_ = false;
        }

        void ShowValue(Control editor)
        {
            ComboBox cb = editor as ComboBox;
            RepositoryItemComboBox combo = edit_ as RepositoryItemComboBox;
            if (cb != null && combo != null)
            {
                cb.BeginUpdate();
                cb.Items.Clear();
                foreach (object o in combo.Items)
                    cb.Items.Add(o);
                cb.EndUpdate();
                cb.SelectedIndex = editValue_ == null ? -1 : cb.Items.IndexOf(editValue_);
                if (cb.SelectedIndex < 0 && cb.DropDownStyle == ComboBoxStyle.DropDown)
                    cb.Text = editValue_ == null ? string.Empty : editValue_.ToString();
                return;
            }
            ColorEdit ce = editor as ColorEdit;
            if (ce != null)
            {
                ce.EditValue = editValue_;
                return;
            }
            TextBox tb = editor as TextBox;
            if (tb != null)
            {
                RepositoryItemTextEdit te = edit_ as RepositoryItemTextEdit;
                string text = te != null ? te.GetDisplayText(editValue_) : (editValue_ == null ? string.Empty : editValue_.ToString());
                if (tb.Focused || tb.Text != text || tb.Tag is string)
                {
                    tb.Tag = null;
                    tb.ForeColor = SystemColors.WindowText;
                    tb.Text = text;
                }
                ShowNullText(tb);
            }
        }

        void RefreshEditors()
        {
            if (updating_ > 0 || syncing_)
                return;
            syncing_ = true;
            try
            {
                foreach (Control editor in editors_.ToArray())
                    ShowValue(editor);
            }
            finally
            {
                syncing_ = false;
            }
        }
    }

    public class Bars : IEnumerable
    {
        readonly BarManager manager_;
        readonly List<Bar> list_ = new List<Bar>();

        internal Bars(BarManager manager) { manager_ = manager; }

        public int Count { get { return list_.Count; } }
        public Bar this[int index] { get { return list_[index]; } }

        public void Add(Bar bar)
        {
            if (list_.Contains(bar))
                return;
            list_.Add(bar);
            bar.Manager = manager_;
            manager_.Build();
        }

        public void AddRange(Bar[] bars)
        {
            foreach (Bar bar in bars)
                Add(bar);
        }

        public IEnumerator GetEnumerator() { return list_.ToArray().GetEnumerator(); }

        internal IList<Bar> List { get { return list_; } }
    }

    public class BarItems : IEnumerable
    {
        readonly BarManager manager_;
        readonly List<BarItem> list_ = new List<BarItem>();

        internal BarItems(BarManager manager) { manager_ = manager; }

        public int Count { get { return list_.Count; } }
        public BarItem this[int index] { get { return list_[index]; } }
        public bool Contains(BarItem item) { return list_.Contains(item); }

        public void Add(BarItem item)
        {
            if (list_.Contains(item))
                return;
            list_.Add(item);
            item.SetManager(manager_);
        }

        public void AddRange(BarItem[] items)
        {
            foreach (BarItem item in items)
                Add(item);
        }

        public void Remove(BarItem item)
        {
            if (RemoveSilently(item))
                item.SetManager(null);
        }

        internal bool RemoveSilently(BarItem item)
        {
            return list_.Remove(item);
        }

        public IEnumerator GetEnumerator() { return list_.ToArray().GetEnumerator(); }
    }

    public class BarDockControls : IEnumerable
    {
        readonly BarManager manager_;
        readonly List<BarDockControl> list_ = new List<BarDockControl>();
        static readonly DockStyle[] order_ = { DockStyle.Top, DockStyle.Bottom, DockStyle.Left, DockStyle.Right };

        internal BarDockControls(BarManager manager) { manager_ = manager; }

        public int Count { get { return list_.Count; } }
        public BarDockControl this[int index] { get { return list_[index]; } }

        /// <summary>Dock controls come in the order Top, Bottom, Left, Right and dock accordingly.</summary>
        public void Add(BarDockControl control)
        {
            if (list_.Count < order_.Length)
                control.Dock = order_[list_.Count];
            control.Manager = manager_;
            list_.Add(control);
            manager_.Build();
        }

        public IEnumerator GetEnumerator() { return list_.GetEnumerator(); }

        internal BarDockControl Find(DockStyle dock)
        {
            foreach (BarDockControl c in list_)
                if (c.Dock == dock)
                    return c;
            return null;
        }
    }

    /// <summary>
    /// Of these options only UseWholeRow is read, by BarDockControl's layout, and MultiLine,
    /// DrawDragBorder, DisableClose and the rest change nothing. Every bar but the main menu shows
    /// a grip whatever DrawDragBorder says, unlike DevExpress, which applies these options.
    /// </summary>
    public class BarOptions
    {
        public bool AllowQuickCustomization { get; set; }
        public bool AllowRename { get; set; }
        public bool DisableClose { get; set; }
        public bool DisableCustomization { get; set; }
        public bool DrawDragBorder { get; set; }
        public bool MultiLine { get; set; }
        public bool UseWholeRow { get; set; }
    }

    /// <summary>A toolbar or the main menu, shown as a CustomBarControl in the manager's dock control.</summary>
    public class Bar
    {
        readonly BarItemLinkCollection itemLinks_;
        readonly LinksInfo linksPersistInfo_;
        readonly BarOptions optionsBar_ = new BarOptions();
        BarManager manager_;
        CustomBarControl control_;
        bool visible_ = true;
        string text_ = string.Empty;

        public Bar()
        {
            itemLinks_ = new BarItemLinkCollection(delegate { return manager_; }, Rebuild);
            linksPersistInfo_ = new LinksInfo(itemLinks_);
            DockStyle = BarDockStyle.Top;
        }

        public Bar(BarManager manager) : this()
        {
            if (manager != null)
                manager.Bars.Add(this);
        }

        public BarManager Manager
        {
            get { return manager_; }
            internal set { manager_ = value; }
        }

        public string BarName { get; set; }
        public int DockCol { get; set; }
        public int DockRow { get; set; }
        public BarDockStyle DockStyle { get; set; }
        public Point FloatLocation { get; set; }
        public int Offset { get; set; }
        public BarOptions OptionsBar { get { return optionsBar_; } }
        public BarItemLinkCollection ItemLinks { get { return itemLinks_; } }
        public LinksInfo LinksPersistInfo { get { return linksPersistInfo_; } }

        public string Text
        {
            get { return text_; }
            set { text_ = value ?? string.Empty; if (control_ != null) control_.Text = text_; }
        }

        public bool Visible
        {
            get { return visible_; }
            set
            {
                visible_ = value;
                if (control_ != null)
                {
                    control_.Visible = value;
                    if (control_.Parent != null)
                        control_.Parent.PerformLayout();
                }
            }
        }

        public BarItemLink AddItem(BarItem item)
        {
            return itemLinks_.Add(item);
        }

        internal bool IsMainMenu { get { return manager_ != null && manager_.MainMenu == this; } }

        internal CustomBarControl Control { get { return control_; } }

        internal CustomBarControl EnsureControl()
        {
            if (control_ == null || control_.IsDisposed)
            {
                control_ = new CustomBarControl(this);
                control_.Text = text_;
                control_.Visible = visible_;
                Rebuild();
            }
            return control_;
        }

        internal void Rebuild()
        {
            if (control_ == null || control_.IsDisposed)
                return;
            control_.IsMenuBar = IsMainMenu;
            control_.GripStyle = IsMainMenu ? ToolStripGripStyle.Hidden : ToolStripGripStyle.Visible;
            control_.SuspendLayout();
            itemLinks_.FillStrip(control_.Items, IsMainMenu, IsMainMenu);
            control_.ResumeLayout();
            if (control_.Parent != null)
                control_.Parent.PerformLayout();
        }
    }

    /// <summary>A strip along one side of the form holding the bars docked there.</summary>
    public class BarDockControl : Control
    {
        bool arranging_;

        public BarDockControl()
        {
            AllowDrop = true;
            Height = 0;
            Width = 0;
        }

        internal BarManager Manager { get; set; }

        protected override void OnDragEnter(DragEventArgs drgevent) { base.OnDragEnter(drgevent); FormDrag.Forward(this, "OnDragEnter", drgevent); }
        protected override void OnDragOver(DragEventArgs drgevent) { base.OnDragOver(drgevent); FormDrag.Forward(this, "OnDragOver", drgevent); }
        protected override void OnDragDrop(DragEventArgs drgevent) { base.OnDragDrop(drgevent); FormDrag.Forward(this, "OnDragDrop", drgevent); }
        protected override void OnDragLeave(EventArgs e) { base.OnDragLeave(e); FormDrag.Forward(this, "OnDragLeave", e); }

        /// <summary>Lays the bars out in rows (DockRow) ordered by DockCol and fits the height to them.</summary>
        protected override void OnLayout(LayoutEventArgs levent)
        {
            base.OnLayout(levent);
            if (arranging_ || Manager == null)
                return;
            arranging_ = true;
            try
            {
                List<Bar> bars = new List<Bar>();
                foreach (Bar bar in Manager.Bars.List)
                    if (bar.Control != null && bar.Control.Parent == this && bar.Visible)
                        bars.Add(bar);
                bars.Sort(delegate(Bar a, Bar b)
                {
                    int ma = a.IsMainMenu ? 0 : 1, mb = b.IsMainMenu ? 0 : 1;
                    if (ma != mb) return ma.CompareTo(mb);
                    if (a.DockRow != b.DockRow) return a.DockRow.CompareTo(b.DockRow);
                    return a.DockCol.CompareTo(b.DockCol);
                });
                bool vertical = Dock == DockStyle.Left || Dock == DockStyle.Right;
                int pos = 0, across = 0, rowExtent = 0;
                int? row = null;
                bool rowIsMenu = false;
                foreach (Bar bar in bars)
                {
                    CustomBarControl c = bar.Control;
                    Size pref = c.GetPreferredSize(Size.Empty);
                    if (row == null || bar.DockRow != row.Value || bar.IsMainMenu || rowIsMenu)
                    {
                        pos += rowExtent;
                        across = 0;
                        rowExtent = 0;
                        row = bar.DockRow;
                    }
                    rowIsMenu = bar.IsMainMenu;
                    if (vertical)
                    {
                        c.Bounds = new Rectangle(pos, across, pref.Width, pref.Height);
                        across += pref.Height;
                        rowExtent = Math.Max(rowExtent, pref.Width);
                    }
                    else
                    {
                        int w = bar.IsMainMenu || bar.OptionsBar.UseWholeRow ? Math.Max(Width, pref.Width) : pref.Width;
                        if (across > 0 && across + w > Width)
                        {
                            // No room left in this row: the bar wraps onto a row of its own.
                            pos += rowExtent;
                            across = 0;
                            rowExtent = 0;
                        }
                        // Bars are packed side by side from the left edge and Bar.Offset is not
                        // applied. DevExpress places a bar at its Offset within the row.
                        c.Bounds = new Rectangle(across, pos, w, pref.Height);
                        across += w;
                        rowExtent = Math.Max(rowExtent, pref.Height);
                    }
                }
                pos += rowExtent;
                if (vertical)
                {
                    if (Width != pos) Width = pos;
                }
                else if (Height != pos)
                {
                    Height = pos;
                }
            }
            finally
            {
                arranging_ = false;
            }
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            PerformLayout();
        }
    }

    /// <summary>Hands drag events of bar controls on to the form, as bars are part of the form's surface.</summary>
    internal static class FormDrag
    {
        internal static void Forward(Control source, string method, EventArgs e)
        {
            Form form = source.FindForm();
            if (form == null || !form.AllowDrop)
                return;
            MethodInfo mi = typeof(Control).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic, null,
                new Type[] { e is DragEventArgs ? typeof(DragEventArgs) : typeof(EventArgs) }, null);
            if (mi != null)
                mi.Invoke(form, new object[] { e });
        }
    }

    public class BarManagerProperties
    {
        public bool AllowLinkLighting { get; set; }
        public bool ScaleIcons { get; set; }
    }

    /// <summary>
    /// The controller's PropertiesBar settings (link lighting, icon scaling) are only carried and
    /// nothing here reads them. In DevExpress, a controller assigned to a BarManager changes how
    /// its bars look.
    /// </summary>
    public class BarAndDockingController : Component, ISupportInitialize
    {
        readonly BarManagerProperties propertiesBar_ = new BarManagerProperties();

        public BarAndDockingController() { }
        public BarAndDockingController(IContainer container) : this() { if (container != null) container.Add(this); }

        public BarManagerProperties PropertiesBar { get { return propertiesBar_; } }

        public void BeginInit() { }
        public void EndInit() { }
    }

    /// <summary>A context menu built from links; each use gets its own ContextMenuStrip filled when it opens.</summary>
    public class PopupMenu : Component, ISupportInitialize
    {
        readonly BarItemLinkCollection itemLinks_;
        readonly LinksInfo linksPersistInfo_;

        public PopupMenu()
        {
            itemLinks_ = new BarItemLinkCollection(delegate { return Manager; }, null);
            linksPersistInfo_ = new LinksInfo(itemLinks_);
        }

        public PopupMenu(IContainer container) : this() { if (container != null) container.Add(this); }

        public BarManager Manager { get; set; }
        public string Name { get; set; }
        public BarItemLinkCollection ItemLinks { get { return itemLinks_; } }
        public LinksInfo LinksPersistInfo { get { return linksPersistInfo_; } }

        public event EventHandler BeforePopup;

        public BarItemLink AddItem(BarItem item)
        {
            return itemLinks_.Add(item);
        }

        public void BeginInit() { }
        public void EndInit() { }

        internal ContextMenuStrip CreateStrip()
        {
            ContextMenuStrip strip = new ContextMenuStrip();
            itemLinks_.FillStrip(strip.Items, true);
            strip.Opening += delegate(object sender, CancelEventArgs e)
            {
                if (BeforePopup != null)
                    BeforePopup(this, EventArgs.Empty);
                itemLinks_.FillStrip(strip.Items, true);
                if (strip.Items.Count == 0)
                    e.Cancel = true;
            };
            return strip;
        }
    }

    /// <summary>
    /// Owns bars, items and dock controls of a form. The bars are built into the Top dock control
    /// when initialisation ends; item shortcuts are handled through the form's key events.
    /// </summary>
    public class BarManager : Component, ISupportInitialize
    {
        readonly Bars bars_;
        readonly BarItems items_;
        readonly BarDockControls dockControls_;
        readonly RepositoryItemCollection repositoryItems_ = new RepositoryItemCollection();
        readonly Dictionary<Control, ContextMenuStrip> contextMenus_ = new Dictionary<Control, ContextMenuStrip>();
        Control form_;
        Bar mainMenu_;
        int initializing_;

        public BarManager()
        {
            bars_ = new Bars(this);
            items_ = new BarItems(this);
            dockControls_ = new BarDockControls(this);
        }

        public BarManager(IContainer container) : this() { if (container != null) container.Add(this); }

        public Bars Bars { get { return bars_; } }
        public BarItems Items { get { return items_; } }
        public BarDockControls DockControls { get { return dockControls_; } }
        public RepositoryItemCollection RepositoryItems { get { return repositoryItems_; } }

        /// <summary>
        /// AllowCustomization and AllowQuickCustomization are only stored, and no customization
        /// window or quick-customize menu exists here. When they are on, DevExpress lets the user
        /// rearrange bars and links.
        /// </summary>
        public bool AllowCustomization { get; set; }
        public bool AllowQuickCustomization { get; set; }
        /// <summary>
        /// AutoSaveInRegistry and RegistryPath are only stored, so the bar layout is neither saved
        /// nor restored. DevExpress saves the layout to the registry under RegistryPath and
        /// restores it on the next run.
        /// </summary>
        public bool AutoSaveInRegistry { get; set; }
        public string RegistryPath { get; set; }
        public string LayoutVersion { get; set; }
        public int MaxItemId { get; set; }
        public bool ShowFullMenus { get; set; }
        public bool ShowFullMenusAfterDelay { get; set; }
        public BarAndDockingController Controller { get; set; }
        public DockManager DockManager { get; set; }
        public ImageList Images { get; set; }
        public ImageList LargeImages { get; set; }

        /// <summary>
        /// LayoutUpgrade fires only when RaiseLayoutUpgrade is called, and since no layout is ever
        /// restored here, LayoutVersion is compared with nothing. DevExpress raises the event when
        /// a restored layout carries a different LayoutVersion.
        /// </summary>
        public event DevExpress.Utils.LayoutUpgadeEventHandler LayoutUpgrade;

        public Bar MainMenu
        {
            get { return mainMenu_; }
            set
            {
                mainMenu_ = value;
                if (value != null)
                    bars_.Add(value);
                foreach (Bar bar in bars_.List)
                    bar.Rebuild();
            }
        }

        public Control Form
        {
            get { return form_; }
            set
            {
                if (form_ != null)
                    form_.KeyDown -= Form_KeyDown;
                form_ = value;
                if (form_ != null)
                    form_.KeyDown += Form_KeyDown;
                Build();
            }
        }

        public void SetPopupContextMenu(Control control, PopupMenu menu)
        {
            if (control == null)
                return;
            ContextMenuStrip old;
            if (contextMenus_.TryGetValue(control, out old))
            {
                if (control.ContextMenuStrip == old)
                    control.ContextMenuStrip = null;
                contextMenus_.Remove(control);
                old.Dispose();
            }
            if (menu != null)
            {
                ContextMenuStrip strip = menu.CreateStrip();
                contextMenus_[control] = strip;
                control.ContextMenuStrip = strip;
            }
        }

        public void BeginInit() { initializing_++; }

        public void EndInit()
        {
            if (initializing_ > 0)
                initializing_--;
            Build();
        }

        /// <summary>Puts every bar's control into the dock control of its side.</summary>
        internal void Build()
        {
            if (initializing_ > 0 || form_ == null)
                return;
            BarDockControl top = dockControls_.Find(DockStyle.Top);
            if (top == null)
                return;
            foreach (Bar bar in bars_.List)
            {
                BarDockControl dock = dockControls_.Find(DockFor(bar.DockStyle)) ?? top;
                CustomBarControl c = bar.EnsureControl();
                bar.Rebuild();
                if (c.Parent != dock)
                    dock.Controls.Add(c);
            }
            foreach (BarDockControl dc in dockControls_)
                dc.PerformLayout();
        }

        /// <summary>
        /// Floating (None) and Standalone bars are placed with the top bars, and FloatLocation is
        /// not used. DevExpress floats a None bar at FloatLocation and puts a Standalone bar in its
        /// own standalone dock control.
        /// </summary>
        static DockStyle DockFor(BarDockStyle style)
        {
            switch (style)
            {
                case BarDockStyle.Bottom: return DockStyle.Bottom;
                case BarDockStyle.Left: return DockStyle.Left;
                case BarDockStyle.Right: return DockStyle.Right;
                default: return DockStyle.Top;
            }
        }

        void Form_KeyDown(object sender, KeyEventArgs e)
        {
            // Shortcuts are looked for only in the form's KeyDown, which a key typed in a focused
            // child control reaches only when the form's KeyPreview is on. DevExpress's BarManager
            // catches item shortcuts for the whole form without it.
            if (e.Handled || e.KeyData == Keys.None)
                return;
            foreach (BarItem item in items_)
            {
                if (item.ItemShortcut != null && item.ItemShortcut.Key == e.KeyData && item.Enabled)
                {
                    BarItemLink link = item.Links.Count > 0 ? item.Links[0] : null;
                    BarEditItem edit = item as BarEditItem;
                    if (edit != null)
                    {
                        if (link != null && link.Visual is ToolStripControlHost)
                            ((ToolStripControlHost)link.Visual).Control.Focus();
                    }
                    else
                    {
                        item.PerformClick(link);
                    }
                    e.Handled = true;
                    e.SuppressKeyPress = true;
                    return;
                }
            }
        }

        internal void RaiseLayoutUpgrade(string previousVersion)
        {
            if (LayoutUpgrade != null)
                LayoutUpgrade(this, new DevExpress.Utils.LayoutUpgadeEventArgs(previousVersion));
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                foreach (ContextMenuStrip strip in contextMenus_.Values)
                    strip.Dispose();
                contextMenus_.Clear();
            }
            base.Dispose(disposing);
        }
    }
}

namespace DevExpress.XtraBars.Controls
{
    /// <summary>The ToolStrip that shows one bar; its items carry their links in Tag.</summary>
    public class CustomBarControl : ToolStrip
    {
        readonly Bar bar_;

        internal CustomBarControl(Bar bar)
        {
            bar_ = bar;
            AllowDrop = true;
            Dock = DockStyle.None;
            AutoSize = true;
            ShowItemToolTips = true;
            CanOverflow = true;
            Stretch = false;
        }

        internal bool IsMenuBar { get; set; }

        /// <summary>The link under a point given in screen coordinates.</summary>
        public BarItemLink GetLinkByPoint(Point screenPoint)
        {
            Point pt = PointToClient(screenPoint);
            foreach (ToolStripItem item in Items)
            {
                if (item.Available && item.Bounds.Contains(pt))
                    return item.Tag as BarItemLink;
            }
            return null;
        }

        protected override void OnDragEnter(DragEventArgs drgevent) { base.OnDragEnter(drgevent); FormDrag.Forward(this, "OnDragEnter", drgevent); }
        protected override void OnDragOver(DragEventArgs drgevent) { base.OnDragOver(drgevent); FormDrag.Forward(this, "OnDragOver", drgevent); }
        protected override void OnDragDrop(DragEventArgs drgevent) { base.OnDragDrop(drgevent); FormDrag.Forward(this, "OnDragDrop", drgevent); }
        protected override void OnDragLeave(EventArgs e) { base.OnDragLeave(e); FormDrag.Forward(this, "OnDragLeave", e); }
    }
}
