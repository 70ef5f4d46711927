// Stand-in for DevExpress.XtraEditors.Repository built on System.Windows.Forms: editor settings shared by editors, bar items, grids and trees.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Mask;

namespace DevExpress.XtraEditors.Repository
{
    /// <summary>Settings of an editor. The editor that shows them listens to Changed.</summary>
    public class RepositoryItem : Component, ISupportInitialize
    {
        readonly AppearanceObject appearance_ = new AppearanceObject();
        internal event Action Changed;

        public RepositoryItem()
        {
            appearance_.Changed = OnChanged;
            AutoHeight = true;
        }

        public string Name { get; set; }
        public bool AutoHeight { get; set; }
        public AppearanceObject Appearance { get { return appearance_; } }

        public event KeyEventHandler KeyUp;

        public virtual void BeginInit() { }
        public virtual void EndInit() { OnChanged(); }

        internal void OnChanged()
        {
            if (Changed != null)
                Changed();
        }

        internal void RaiseKeyUp(object sender, KeyEventArgs e)
        {
            if (KeyUp != null)
                KeyUp(sender, e);
        }
    }

    public class RepositoryItemTextEdit : RepositoryItem
    {
        readonly FormatInfo editFormat_ = new FormatInfo();
        char passwordChar_;
        bool readOnly_;
        int maxLength_;
        string nullText_ = string.Empty;

        public FormatInfo EditFormat { get { return editFormat_; } }
        /// <summary>
        /// PasswordChar, ReadOnly and MaxLength only raise Changed here. The text box that
        /// BarEditItem builds for these settings takes none of them up, so typed text is neither
        /// masked, locked nor cut off. A DevExpress text editor applies all three.
        /// </summary>
        public char PasswordChar { get { return passwordChar_; } set { passwordChar_ = value; OnChanged(); } }
        public bool ReadOnly { get { return readOnly_; } set { readOnly_ = value; OnChanged(); } }
        public int MaxLength { get { return maxLength_; } set { maxLength_ = value; OnChanged(); } }
        public string NullText { get { return nullText_; } set { nullText_ = value ?? string.Empty; OnChanged(); } }

        /// <summary>The text an editor with these settings shows for a value.</summary>
        public virtual string GetDisplayText(object editValue)
        {
            if (editValue == null || editValue is DBNull)
                return string.Empty;
            return editValue.ToString();
        }
    }

    public class RepositoryItemButtonEdit : RepositoryItemTextEdit
    {
        readonly EditorButtonCollection buttons_ = new EditorButtonCollection();
        TextEditStyles textEditStyle_;

        public RepositoryItemButtonEdit()
        {
            buttons_.Changed = OnChanged;
        }

        public EditorButtonCollection Buttons { get { return buttons_; } }
        public TextEditStyles TextEditStyle { get { return textEditStyle_; } set { textEditStyle_ = value; OnChanged(); } }
    }

    public class RepositoryItemPopupContainerEdit : RepositoryItemButtonEdit
    {
        public RepositoryItemPopupContainerEdit()
        {
            CloseOnLostFocus = true;
            CloseOnOuterMouseClick = true;
            ShowPopupCloseButton = true;
        }

        /// <summary>
        /// PopupControl is only stored. A BarEditItem with these settings gets a plain text box
        /// with no button, so the popup control is never shown. A DevExpress popup container editor
        /// opens it from its drop-down button.
        /// </summary>
        public PopupContainerControl PopupControl { get; set; }
        public bool CloseOnLostFocus { get; set; }
        public bool CloseOnOuterMouseClick { get; set; }
        public KeyShortcut CloseUpKey { get; set; }
        public bool ShowPopupCloseButton { get; set; }
        public ShowDropDown ShowDropDown { get; set; }
        public bool ValidateOnEnterKey { get; set; }

        public event ConvertEditValueEventHandler ParseEditValue;

        /// <summary>Turns typed text into the edit value through ParseEditValue.</summary>
        internal object ParseText(object sender, string text)
        {
            ConvertEditValueEventArgs e = new ConvertEditValueEventArgs(text);
            if (ParseEditValue != null)
                ParseEditValue(sender, e);
            return e.Value;
        }
    }

    public class RepositoryItemComboBox : RepositoryItemButtonEdit
    {
        readonly ComboBoxItemCollection items_ = new ComboBoxItemCollection();

        public RepositoryItemComboBox()
        {
            items_.Changed = OnChanged;
        }

        public ComboBoxItemCollection Items { get { return items_; } }
    }

    public class RepositoryItemColorEdit : RepositoryItemButtonEdit
    {
        public event EventHandler ColorChanged;

        internal void RaiseColorChanged(object sender)
        {
            if (ColorChanged != null)
                ColorChanged(sender, EventArgs.Empty);
        }

        public override string GetDisplayText(object editValue)
        {
            if (editValue is Color)
            {
                Color c = (Color)editValue;
                return c.IsNamedColor ? c.Name : string.Format("{0}, {1}, {2}", c.R, c.G, c.B);
            }
            return base.GetDisplayText(editValue);
        }
    }

    public class RepositoryItemDateEdit : RepositoryItemButtonEdit
    {
        readonly RepositoryItemButtonEdit vistaTimeProperties_ = new RepositoryItemButtonEdit();

        public bool ShowWeekNumbers { get; set; }
        public RepositoryItemButtonEdit VistaTimeProperties { get { return vistaTimeProperties_; } }
    }

    public class RepositoryItemSpinEdit : RepositoryItemButtonEdit
    {
        readonly MaskProperties mask_ = new MaskProperties();
        /// <summary>
        /// MaxValue starts at 100 here, while DevExpress starts MinValue and MaxValue both at 0,
        /// which there means the value has no limit. BarEditItem checks no value against either
        /// bound.
        /// </summary>
        decimal minValue_, maxValue_ = 100m;
        bool isFloatValue_ = true;

        public decimal MinValue { get { return minValue_; } set { minValue_ = value; OnChanged(); } }
        public decimal MaxValue { get { return maxValue_; } set { maxValue_ = value; OnChanged(); } }
        public bool IsFloatValue { get { return isFloatValue_; } set { isFloatValue_ = value; OnChanged(); } }
        public DefaultBoolean AllowNullInput { get; set; }
        public MaskProperties Mask { get { return mask_; } }
    }

    public class RepositoryItemCheckEdit : RepositoryItem
    {
        string caption_ = string.Empty;
        CheckStyles checkStyle_;
        int radioGroupIndex_ = -1;

        public string Caption { get { return caption_; } set { caption_ = value ?? string.Empty; OnChanged(); } }
        public bool AllowGrayed { get; set; }
        public HorzAlignment GlyphAlignment { get; set; }
        public CheckStyles CheckStyle { get { return checkStyle_; } set { checkStyle_ = value; OnChanged(); } }
        public int RadioGroupIndex { get { return radioGroupIndex_; } set { radioGroupIndex_ = value; OnChanged(); } }
    }

    public class RepositoryItemRadioGroup : RepositoryItem
    {
        readonly RadioGroupItemCollection items_ = new RadioGroupItemCollection();
        int columns_;

        public RepositoryItemRadioGroup()
        {
            items_.Changed = OnChanged;
        }

        public RadioGroupItemCollection Items { get { return items_; } }
        public int Columns { get { return columns_; } set { columns_ = value; OnChanged(); } }
        public BorderStyles BorderStyle { get; set; }
    }

    public class RepositoryItemProgressBar : RepositoryItem
    {
        internal ProgressBar Bar;
        int maximum_ = 100, minimum_, step_ = 10;

        public int Maximum { get { return Bar != null ? Bar.Maximum : maximum_; } set { maximum_ = value; if (Bar != null) { if (Bar.Value > value) Bar.Value = Math.Max(Bar.Minimum, value); Bar.Maximum = value; } } }
        public int Minimum { get { return Bar != null ? Bar.Minimum : minimum_; } set { minimum_ = value; if (Bar != null) { if (Bar.Value < value) Bar.Value = Math.Min(Bar.Maximum, value); Bar.Minimum = value; } } }
        public int Step { get { return Bar != null ? Bar.Step : step_; } set { step_ = value; if (Bar != null) Bar.Step = value; } }
        public bool ShowTitle { get; set; }
        public bool AllowFocused { get; set; }
    }

    public class RepositoryItemCollection : IEnumerable
    {
        readonly List<RepositoryItem> list_ = new List<RepositoryItem>();

        public int Count { get { return list_.Count; } }
        public RepositoryItem this[int index] { get { return list_[index]; } }
        public void Add(RepositoryItem item) { list_.Add(item); }
        public void AddRange(RepositoryItem[] items) { list_.AddRange(items); }
        public IEnumerator GetEnumerator() { return list_.GetEnumerator(); }
    }
}
