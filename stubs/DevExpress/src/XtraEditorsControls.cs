// Stand-in for DevExpress.XtraEditors.Controls and .Mask built on System.Windows.Forms: editor items, buttons, event args and enums.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;

namespace DevExpress.XtraEditors.Controls
{
    public enum BorderStyles { Default, NoBorder, Simple, Flat, HotFlat, UltraFlat, Style3D, Office2003 }

    [Flags]
    public enum ButtonPredefines
    {
        Ellipsis = 1, Delete = 2, OK = 4, Plus = 8, Minus = 16, Redo = 32, Undo = 64, Down = 128, Up = 256,
        Left = 512, Right = 1024, SpinUp = 2048, SpinDown = 4096, SpinLeft = 8192, SpinRight = 16384,
        Combo = 32768, Close = 65536, Glyph = 131072, DropDown = 262144
    }

    public enum CheckStyles { Standard, Radio }
    public enum ShowDropDown { SingleClick, DoubleClick, Never }
    public enum TextEditStyles { Standard, DisableTextEditor, HideTextEditor }

    public class ChangingEventArgs : CancelEventArgs
    {
        public ChangingEventArgs(object oldValue, object newValue) { OldValue = oldValue; NewValue = newValue; }
        public object OldValue { get; private set; }
        public object NewValue { get; set; }
    }
    public delegate void ChangingEventHandler(object sender, ChangingEventArgs e);

    public class ConvertEditValueEventArgs : EventArgs
    {
        public ConvertEditValueEventArgs(object value) { Value = value; }
        public object Value { get; set; }
        public bool Handled { get; set; }
    }
    public delegate void ConvertEditValueEventHandler(object sender, ConvertEditValueEventArgs e);

    public class ItemCheckEventArgs : EventArgs
    {
        public ItemCheckEventArgs(int index, CheckState state) { Index = index; State = state; }
        public int Index { get; private set; }
        public CheckState State { get; private set; }
    }
    public delegate void ItemCheckEventHandler(object sender, ItemCheckEventArgs e);

    public class QueryDisplayTextEventArgs : EventArgs
    {
        public QueryDisplayTextEventArgs(object editValue, string displayText) { EditValue = editValue; DisplayText = displayText; }
        public object EditValue { get; private set; }
        public string DisplayText { get; set; }
    }
    public delegate void QueryDisplayTextEventHandler(object sender, QueryDisplayTextEventArgs e);

    public class QueryResultValueEventArgs : EventArgs
    {
        public QueryResultValueEventArgs(object value) { Value = value; }
        public object Value { get; set; }
    }
    public delegate void QueryResultValueEventHandler(object sender, QueryResultValueEventArgs e);

    /// <summary>A button drawn at the side of a button editor.</summary>
    public class EditorButton
    {
        Image image_;
        internal Action Changed;

        public EditorButton() : this(ButtonPredefines.Ellipsis) { }
        public EditorButton(ButtonPredefines kind) : this(kind, string.Empty, -1, true, true, false, HorzAlignment.Center, null) { }
        public EditorButton(ButtonPredefines kind, string caption, int width, bool enabled, bool visible, bool isLeft, HorzAlignment imageAlignment, Image image)
        {
            Kind = kind; Caption = caption; Width = width; Enabled = enabled; Visible = visible; IsLeft = isLeft;
            ImageAlignment = imageAlignment; image_ = image;
        }

        public ButtonPredefines Kind { get; set; }
        public string Caption { get; set; }
        public int Width { get; set; }
        public bool Enabled { get; set; }
        public bool Visible { get; set; }
        public bool IsLeft { get; set; }
        public HorzAlignment ImageAlignment { get; set; }
        public Image Image { get { return image_; } set { image_ = value; if (Changed != null) Changed(); } }

        /// <summary>The text shown on the button when it has no image.</summary>
        internal string GlyphText
        {
            get
            {
                if (!string.IsNullOrEmpty(Caption)) return Caption;
                if ((Kind & ButtonPredefines.Combo) != 0 || (Kind & ButtonPredefines.DropDown) != 0 || (Kind & ButtonPredefines.Down) != 0) return "\u25BE";
                if ((Kind & ButtonPredefines.Plus) != 0) return "+";
                if ((Kind & ButtonPredefines.Close) != 0) return "x";
                if ((Kind & ButtonPredefines.Ellipsis) != 0) return "...";
                return string.Empty;
            }
        }
    }

    public class EditorButtonCollection : IEnumerable
    {
        readonly List<EditorButton> list_ = new List<EditorButton>();
        internal Action Changed;

        public int Count { get { return list_.Count; } }
        public EditorButton this[int index] { get { return list_[index]; } }

        public void Add(EditorButton button)
        {
            button.Changed = OnChanged;
            list_.Add(button);
            OnChanged();
        }

        public void AddRange(EditorButton[] buttons)
        {
            foreach (EditorButton b in buttons)
            {
                b.Changed = OnChanged;
                list_.Add(b);
            }
            OnChanged();
        }

        public void Clear() { list_.Clear(); OnChanged(); }
        public IEnumerator GetEnumerator() { return list_.GetEnumerator(); }

        void OnChanged() { if (Changed != null) Changed(); }
    }

    public class ListBoxItem
    {
        public ListBoxItem(object value) { Value = value; }
        public object Value { get; set; }
        public override string ToString() { return Value == null ? string.Empty : Value.ToString(); }
    }

    public class ImageListBoxItem : ListBoxItem
    {
        public ImageListBoxItem(object value) : this(value, -1) { }
        public ImageListBoxItem(object value, int imageIndex) : base(value) { ImageIndex = imageIndex; }
        public int ImageIndex { get; set; }
    }

    /// <summary>An item of a CheckedListBoxControl; its check state lives in the list box once it is added.</summary>
    public class CheckedListBoxItem : ListBoxItem
    {
        CheckState state_;
        internal CheckedListBox Owner;

        public CheckedListBoxItem(object value) : this(value, CheckState.Unchecked) { }
        public CheckedListBoxItem(object value, CheckState state) : base(value) { state_ = state; }

        public CheckState CheckState
        {
            get
            {
                int index = Owner == null ? -1 : Owner.Items.IndexOf(this);
                return index < 0 ? state_ : Owner.GetItemCheckState(index);
            }
            set
            {
                state_ = value;
                int index = Owner == null ? -1 : Owner.Items.IndexOf(this);
                if (index >= 0)
                    Owner.SetItemCheckState(index, value);
            }
        }
    }

    public class RadioGroupItem
    {
        public RadioGroupItem() { }
        public RadioGroupItem(object value, string description) { Value = value; Description = description; }
        public object Value { get; set; }
        public string Description { get; set; }
    }

    public class RadioGroupItemCollection : IEnumerable
    {
        readonly List<RadioGroupItem> list_ = new List<RadioGroupItem>();
        internal Action Changed;

        public int Count { get { return list_.Count; } }
        public RadioGroupItem this[int index] { get { return list_[index]; } }
        public void AddRange(RadioGroupItem[] items) { list_.AddRange(items); if (Changed != null) Changed(); }
        public IEnumerator GetEnumerator() { return list_.GetEnumerator(); }
    }

    /// <summary>Combo box items; kept in a plain list or in the items of the combo box that shows them.</summary>
    public class ComboBoxItemCollection : IEnumerable
    {
        IList list_ = new ArrayList();
        internal Action Changed;

        internal void Attach(IList target)
        {
            foreach (object o in list_)
                target.Add(o);
            list_ = target;
        }

        public int Count { get { return list_.Count; } }
        public object this[int index] { get { return list_[index]; } }
        public int Add(object item) { int i = list_.Add(item); OnChanged(); return i; }
        public void Clear() { list_.Clear(); OnChanged(); }
        public bool Contains(object item) { return list_.Contains(item); }
        public IEnumerator GetEnumerator() { return list_.GetEnumerator(); }

        void OnChanged() { if (Changed != null) Changed(); }
    }

    /// <summary>Items of an ImageListBoxControl, stored as ImageListBoxItem objects in the list box.</summary>
    public class ImageListBoxItemCollection : IEnumerable
    {
        readonly ListBox.ObjectCollection items_;

        internal ImageListBoxItemCollection(ListBox.ObjectCollection items) { items_ = items; }

        public int Count { get { return items_.Count; } }
        public ImageListBoxItem this[int index] { get { return (ImageListBoxItem)items_[index]; } }
        public int Add(object value) { return Add(value, -1); }
        public int Add(object value, int imageIndex) { return items_.Add(value as ImageListBoxItem ?? new ImageListBoxItem(value, imageIndex)); }
        public int Add(ImageListBoxItem item) { return items_.Add(item); }
        public void AddRange(ImageListBoxItem[] items) { items_.AddRange(items); }
        public void Clear() { items_.Clear(); }
        public void Remove(object item) { int i = IndexOf(item); if (i >= 0) items_.RemoveAt(i); }
        public void RemoveAt(int index) { items_.RemoveAt(index); }

        public int IndexOf(object item)
        {
            for (int i = 0; i < items_.Count; i++)
            {
                ImageListBoxItem it = (ImageListBoxItem)items_[i];
                if (it == item || Equals(it.Value, item))
                    return i;
            }
            return -1;
        }

        public IEnumerator GetEnumerator() { return items_.GetEnumerator(); }
    }

    /// <summary>Items of a CheckedListBoxControl, stored as CheckedListBoxItem objects in the list box.</summary>
    public class CheckedListBoxItemCollection : IEnumerable
    {
        readonly CheckedListBox owner_;

        internal CheckedListBoxItemCollection(CheckedListBox owner) { owner_ = owner; }

        public int Count { get { return owner_.Items.Count; } }
        public CheckedListBoxItem this[int index] { get { return (CheckedListBoxItem)owner_.Items[index]; } }
        public int Add(object value) { return Add(value, false); }

        public int Add(object value, bool isChecked)
        {
            CheckedListBoxItem item = value as CheckedListBoxItem ?? new CheckedListBoxItem(value, isChecked ? CheckState.Checked : CheckState.Unchecked);
            item.Owner = owner_;
            return owner_.Items.Add(item, isChecked);
        }

        public void Clear()
        {
            foreach (CheckedListBoxItem item in owner_.Items)
                item.Owner = null;
            owner_.Items.Clear();
        }

        public IEnumerator GetEnumerator() { return owner_.Items.GetEnumerator(); }
    }
}

namespace DevExpress.XtraEditors.Mask
{
    public class MaskProperties
    {
        /// <summary>
        /// This class keeps only the mask string, while the DevExpress MaskProperties also carries
        /// MaskType and related settings that decide how EditMask is read and applied.
        /// </summary>
        public string EditMask { get; set; }
    }
}
