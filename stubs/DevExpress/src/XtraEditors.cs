// Stand-in for DevExpress.XtraEditors built on the matching System.Windows.Forms controls.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    public enum LabelAutoSizeMode { Default, None, Horizontal, Vertical }
    public enum SplitPanelVisibility { Both, Panel1, Panel2 }

    /// <summary>Tool tip text, title and controller of one control.</summary>
    internal class ToolTipInfo
    {
        readonly Control owner_;
        string text_, title_;
        ToolTipController controller_;

        public ToolTipInfo(Control owner) { owner_ = owner; }

        public string Text { get { return text_; } set { text_ = value; Apply(); } }
        public string Title { get { return title_; } set { title_ = value; Apply(); } }
        public ToolTipController Controller { get { return controller_; } set { controller_ = value; Apply(); } }
        /// <summary>
        /// IconType is stored but never passed to ToolTipController.Apply, so no icon appears in
        /// the tip. DevExpress shows the chosen icon in the tool tip.
        /// </summary>
        public ToolTipIconType IconType { get; set; }

        void Apply()
        {
            if (!string.IsNullOrEmpty(text_) || !string.IsNullOrEmpty(title_))
                ToolTipController.Apply(owner_, controller_, title_, text_);
        }
    }

    public class XtraForm : Form
    {
        readonly AppearanceObject appearance_ = new AppearanceObject();

        public XtraForm()
        {
            appearance_.Changed = delegate { appearance_.ApplyTo(this); };
        }

        public AppearanceObject Appearance { get { return appearance_; } }
    }

    public class XtraUserControl : UserControl
    {
    }

    public class XtraScrollableControl : ScrollableControl
    {
        public XtraScrollableControl()
        {
            AutoScroll = true;
        }
    }

    /// <summary>
    /// Every overload opens the standard Windows message box. DevExpress draws its own skinned
    /// dialog instead.
    /// </summary>
    public static class XtraMessageBox
    {
        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons)
        {
            return MessageBox.Show(text, caption, buttons);
        }

        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            return MessageBox.Show(text, caption, buttons, icon);
        }

        public static DialogResult Show(IWin32Window owner, string text, string caption)
        {
            return MessageBox.Show(owner, text, caption);
        }

        public static DialogResult Show(IWin32Window owner, string text, string caption, MessageBoxButtons buttons)
        {
            return MessageBox.Show(owner, text, caption, buttons);
        }

        public static DialogResult Show(IWin32Window owner, string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            return MessageBox.Show(owner, text, caption, buttons, icon);
        }

        public static DialogResult Show(IWin32Window owner, string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defaultButton)
        {
            return MessageBox.Show(owner, text, caption, buttons, icon, defaultButton);
        }
    }

    public class BaseButton : Button
    {
    }

    public class SimpleButton : BaseButton
    {
        readonly AppearanceObject appearance_ = new AppearanceObject();
        readonly ToolTipInfo toolTip_;
        BorderStyles buttonStyle_;

        public SimpleButton()
        {
            toolTip_ = new ToolTipInfo(this);
            appearance_.Changed = ApplyAppearance;
        }

        public AppearanceObject Appearance { get { return appearance_; } }

        public bool AllowFocus
        {
            get { return GetStyle(ControlStyles.Selectable); }
            set { SetStyle(ControlStyles.Selectable, value); TabStop = value && TabStop; }
        }

        public BorderStyles ButtonStyle
        {
            get { return buttonStyle_; }
            set
            {
                buttonStyle_ = value;
                FlatStyle = value == BorderStyles.NoBorder || value == BorderStyles.Flat || value == BorderStyles.HotFlat
                    || value == BorderStyles.UltraFlat || value == BorderStyles.Office2003 ? FlatStyle.Flat : FlatStyle.Standard;
                if (value == BorderStyles.NoBorder)
                    FlatAppearance.BorderSize = 0;
            }
        }

        public string ToolTip { get { return toolTip_.Text; } set { toolTip_.Text = value; } }
        public string ToolTipTitle { get { return toolTip_.Title; } set { toolTip_.Title = value; } }
        public ToolTipIconType ToolTipIconType { get { return toolTip_.IconType; } set { toolTip_.IconType = value; } }
        public ToolTipController ToolTipController { get { return toolTip_.Controller; } set { toolTip_.Controller = value; } }

        void ApplyAppearance()
        {
            appearance_.ApplyTo(this);
            if (appearance_.Options.UseTextOptions)
                TextAlign = appearance_.TextOptions.ToContentAlignment(TextAlign);
        }
    }

    public class LabelControl : Label
    {
        readonly AppearanceObject appearance_ = new AppearanceObject();
        /// <summary>
        /// This stub starts in None mode with AutoSize off. A DevExpress LabelControl starts in
        /// Default mode, which sizes the label to its text.
        /// </summary>
        LabelAutoSizeMode autoSizeMode_ = LabelAutoSizeMode.None;
        bool sizing_;

        public LabelControl()
        {
            appearance_.Changed = delegate { appearance_.ApplyTo(this); FitHeight(); };
        }

        public AppearanceObject Appearance { get { return appearance_; } }

        public LabelAutoSizeMode AutoSizeMode
        {
            get { return autoSizeMode_; }
            set
            {
                autoSizeMode_ = value;
                AutoSize = value == LabelAutoSizeMode.Horizontal || value == LabelAutoSizeMode.Default;
                FitHeight();
            }
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            FitHeight();
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            FitHeight();
        }

        /// <summary>Vertical mode keeps the width and grows the height to the wrapped text.</summary>
        void FitHeight()
        {
            if (autoSizeMode_ != LabelAutoSizeMode.Vertical || sizing_ || Width <= 0)
                return;
            sizing_ = true;
            try
            {
                Size sz = TextRenderer.MeasureText(Text, Font, new Size(Width, int.MaxValue), TextFormatFlags.WordBreak);
                Height = sz.Height + Padding.Vertical;
            }
            finally
            {
                sizing_ = false;
            }
        }
    }

    #region Text editors

    /// <summary>A text box that carries an EditValue besides its text.</summary>
    public class TextEdit : TextBox, ISupportInitialize
    {
        readonly RepositoryItemTextEdit properties_;
        readonly ToolTipInfo toolTip_;
        object editValue_;
        bool settingText_;

        public TextEdit()
        {
            toolTip_ = new ToolTipInfo(this);
            properties_ = CreateProperties();
            properties_.Changed += OnPropertiesChanged;
        }

        internal virtual RepositoryItemTextEdit CreateProperties()
        {
            return new RepositoryItemTextEdit();
        }

        public RepositoryItemTextEdit Properties { get { return properties_; } }

        public object EditValue
        {
            get { return editValue_; }
            set
            {
                if (Equals(editValue_, value))
                    return;
                editValue_ = value;
                SetDisplayText(properties_.GetDisplayText(value));
                OnEditValueChanged(EventArgs.Empty);
            }
        }

        public event EventHandler EditValueChanged;

        public bool EditorContainsFocus { get { return ContainsFocus; } }

        public string ToolTip { get { return toolTip_.Text; } set { toolTip_.Text = value; } }
        public string ToolTipTitle { get { return toolTip_.Title; } set { toolTip_.Title = value; } }
        public ToolTipIconType ToolTipIconType { get { return toolTip_.IconType; } set { toolTip_.IconType = value; } }
        public ToolTipController ToolTipController { get { return toolTip_.Controller; } set { toolTip_.Controller = value; } }

        public void BeginInit() { }
        public void EndInit() { OnPropertiesChanged(); }

        /// <summary>Shows a text without turning it into the edit value.</summary>
        internal void SetDisplayText(string text)
        {
            settingText_ = true;
            try
            {
                Text = text;
            }
            finally
            {
                settingText_ = false;
            }
        }

        internal void SetEditValueSilently(object value)
        {
            editValue_ = value;
        }

        protected virtual void OnEditValueChanged(EventArgs e)
        {
            if (EditValueChanged != null)
                EditValueChanged(this, e);
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            if (!settingText_)
            {
                object old = editValue_;
                editValue_ = Text;
                if (!Equals(old, editValue_))
                    OnEditValueChanged(EventArgs.Empty);
            }
        }

        internal virtual void OnPropertiesChanged()
        {
            if (PasswordChar != properties_.PasswordChar)
                PasswordChar = properties_.PasswordChar;
            ReadOnly = properties_.ReadOnly;
            // A zero MaxLength becomes the TextBox default of 32767 characters here. DevExpress
            // treats zero as no limit.
            MaxLength = properties_.MaxLength > 0 ? properties_.MaxLength : 32767;
            properties_.Appearance.ApplyTo(this);
        }
    }

    public class MemoExEdit : TextEdit
    {
        public MemoExEdit()
        {
            Multiline = true;
            ScrollBars = ScrollBars.Vertical;
        }
    }

    /// <summary>A text edit with buttons docked at its side.</summary>
    public class ButtonEdit : TextEdit
    {
        readonly List<Button> buttonControls_ = new List<Button>();

        internal override RepositoryItemTextEdit CreateProperties()
        {
            return new RepositoryItemButtonEdit();
        }

        public new RepositoryItemButtonEdit Properties { get { return (RepositoryItemButtonEdit)base.Properties; } }

        internal override void OnPropertiesChanged()
        {
            base.OnPropertiesChanged();
            // Both non-standard styles only make the text read-only here, so HideTextEditor still
            // shows the text. DevExpress hides the text box in that style and shows only the
            // buttons.
            if (Properties.TextEditStyle != TextEditStyles.Standard)
                ReadOnly = true;
            RebuildButtons();
        }

        void RebuildButtons()
        {
            foreach (Button b in buttonControls_)
            {
                Controls.Remove(b);
                b.Dispose();
            }
            buttonControls_.Clear();
            foreach (EditorButton eb in Properties.Buttons)
            {
                if (!eb.Visible)
                    continue;
                EditorButton current = eb;
                Button b = new Button();
                b.FlatStyle = FlatStyle.Flat;
                b.FlatAppearance.BorderSize = 0;
                b.TabStop = false;
                b.Cursor = Cursors.Default;
                b.Enabled = eb.Enabled;
                b.Dock = eb.IsLeft ? DockStyle.Left : DockStyle.Right;
                b.Image = eb.Image;
                b.Text = eb.Image == null ? eb.GlyphText : string.Empty;
                b.Width = eb.Width > 0 ? eb.Width : Math.Max(18, eb.Image != null ? eb.Image.Width + 4 : 18);
                b.Click += delegate { OnEditorButtonClick(current); };
                buttonControls_.Add(b);
                Controls.Add(b);
            }
        }

        internal virtual void OnEditorButtonClick(EditorButton button)
        {
        }
    }

    /// <summary>A button edit whose buttons open a PopupContainerControl below it.</summary>
    public class PopupContainerEdit : ButtonEdit
    {
        Form popupForm_;

        internal override RepositoryItemTextEdit CreateProperties()
        {
            return new RepositoryItemPopupContainerEdit();
        }

        public new RepositoryItemPopupContainerEdit Properties { get { return (RepositoryItemPopupContainerEdit)base.Properties; } }

        bool showingNullText_;
        Color textColor_;

        public event CancelEventHandler QueryPopUp;
        public event CancelEventHandler QueryCloseUp;

        /// <summary>An empty editor shows Properties.NullText in grey until it gets the focus.</summary>
        void ShowNullText()
        {
            if (showingNullText_ || Focused || Text.Length > 0 || Properties.NullText.Length == 0)
                return;
            showingNullText_ = true;
            textColor_ = ForeColor;
            SetDisplayText(Properties.NullText);
            ForeColor = SystemColors.GrayText;
        }

        void HideNullText()
        {
            if (!showingNullText_)
                return;
            showingNullText_ = false;
            SetDisplayText(string.Empty);
            ForeColor = textColor_;
        }

        protected override void OnTextChanged(EventArgs e)
        {
            if (showingNullText_ && Text != Properties.NullText)
            {
                showingNullText_ = false;
                ForeColor = textColor_;
            }
            base.OnTextChanged(e);
            if (!showingNullText_ && Text.Length == 0 && !Focused)
                ShowNullText();
        }

        protected override void OnEnter(EventArgs e)
        {
            HideNullText();
            base.OnEnter(e);
        }

        protected override void OnLeave(EventArgs e)
        {
            base.OnLeave(e);
            ShowNullText();
        }

        internal override void OnPropertiesChanged()
        {
            base.OnPropertiesChanged();
            if (showingNullText_)
                SetDisplayText(Properties.NullText);
            else
                ShowNullText();
        }
        public event QueryResultValueEventHandler QueryResultValue;
        public event QueryDisplayTextEventHandler QueryDisplayText;

        /// <summary>
        /// Drawing the editor again asks the QueryDisplayText handlers for its text, as the
        /// editor does whenever it paints; an empty text leaves the null text showing.
        /// </summary>
        public override void Refresh()
        {
            if (popupForm_ == null && QueryDisplayText != null)
            {
                QueryDisplayTextEventArgs dt = new QueryDisplayTextEventArgs(EditValue, Properties.GetDisplayText(EditValue));
                QueryDisplayText(this, dt);
                string text = dt.DisplayText ?? string.Empty;
                if (text.Length > 0 || !showingNullText_)
                    SetDisplayText(text);
            }
            base.Refresh();
        }

        internal override void OnEditorButtonClick(EditorButton button)
        {
            ShowPopup();
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (e.KeyCode == Keys.Down && e.Alt || e.KeyCode == Keys.F4)
            {
                ShowPopup();
                e.Handled = true;
            }
        }

        internal void ShowPopup()
        {
            // Here ShowDropDown.Never also blocks the buttons and the Alt+Down and F4 keys, and no
            // setting opens the popup from a click in the text box. In DevExpress this setting
            // only governs clicks in the text box.
            if (popupForm_ != null || Properties.ShowDropDown == ShowDropDown.Never)
                return;
            CancelEventArgs query = new CancelEventArgs();
            if (QueryPopUp != null)
                QueryPopUp(this, query);
            PopupContainerControl popup = Properties.PopupControl;
            if (query.Cancel || popup == null)
                return;
            PopupForm form = new PopupForm(this, popup);
            popupForm_ = form;
            form.FormClosed += delegate
            {
                popupForm_ = null;
                AcceptPopupValue();
                if (IsHandleCreated)
                    BeginInvoke(new MethodInvoker(form.Dispose));
                else
                    form.Dispose();
            };
            Form owner = FindForm();
            Point at = PointToScreen(new Point(0, Height));
            Rectangle screen = Screen.FromControl(this).WorkingArea;
            at.X = Math.Max(screen.Left, Math.Min(at.X, screen.Right - form.Width));
            if (at.Y + form.Height > screen.Bottom)
                at.Y = Math.Max(screen.Top, PointToScreen(Point.Empty).Y - form.Height);
            form.Location = at;
            if (owner != null)
                form.Show(owner);
            else
                form.Show();
            form.Activate();
            popup.SelectNextControl(popup, true, true, true, true);
        }

        internal void ClosePopup()
        {
            if (popupForm_ != null)
                popupForm_.Close();
        }

        internal void RaiseQueryCloseUp(CancelEventArgs e)
        {
            if (QueryCloseUp != null)
                QueryCloseUp(this, e);
        }

        /// <summary>Takes the value and text the handlers give when the popup closes.</summary>
        void AcceptPopupValue()
        {
            QueryResultValueEventArgs rv = new QueryResultValueEventArgs(EditValue);
            if (QueryResultValue != null)
                QueryResultValue(this, rv);
            object value = rv.Value;
            bool changed = !Equals(value, EditValue);
            SetEditValueSilently(value);
            QueryDisplayTextEventArgs dt = new QueryDisplayTextEventArgs(value, Properties.GetDisplayText(value));
            if (QueryDisplayText != null)
                QueryDisplayText(this, dt);
            SetDisplayText(dt.DisplayText);
            if (changed)
                OnEditValueChanged(EventArgs.Empty);
        }

        /// <summary>
        /// A borderless window owned by the editor's form that shows the popup control below the
        /// editor. Escape or the close-up key closes it, so does losing the focus when
        /// CloseOnLostFocus is set; QueryCloseUp can keep it open.
        /// </summary>
        class PopupForm : Form
        {
            readonly PopupContainerEdit edit_;
            readonly PopupContainerControl popup_;
            readonly Control oldParent_;

            public PopupForm(PopupContainerEdit edit, PopupContainerControl popup)
            {
                edit_ = edit;
                popup_ = popup;
                oldParent_ = popup.Parent;
                FormBorderStyle = FormBorderStyle.None;
                ShowInTaskbar = false;
                StartPosition = FormStartPosition.Manual;
                ControlBox = false;
                KeyPreview = true;
                Padding = new Padding(1);
                BackColor = SystemColors.ControlDark;
                Size size = popup.Size;
                if (popup.AutoSize)
                {
                    Size preferred = popup.GetPreferredSize(Size.Empty);
                    size = new Size(Math.Max(size.Width, Math.Max(preferred.Width, popup.MinimumSize.Width)),
                        Math.Max(size.Height, Math.Max(preferred.Height, popup.MinimumSize.Height)));
                }
                ClientSize = new Size(size.Width + 2, size.Height + 2);
                popup.Location = new Point(1, 1);
                Controls.Add(popup);
                popup.Visible = true;
            }

            protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
            {
                KeyShortcut closeKey = edit_.Properties.CloseUpKey;
                if (keyData == Keys.Escape || (closeKey != null && closeKey.Key != Keys.None && keyData == closeKey.Key))
                {
                    Close();
                    return true;
                }
                return base.ProcessCmdKey(ref msg, keyData);
            }

            protected override void OnDeactivate(EventArgs e)
            {
                base.OnDeactivate(e);
                if (edit_.Properties.CloseOnLostFocus && OwnedForms.Length == 0 && IsHandleCreated)
                    BeginInvoke(new MethodInvoker(delegate { if (!IsDisposed && Visible) Close(); }));
            }

            protected override void OnFormClosing(FormClosingEventArgs e)
            {
                base.OnFormClosing(e);
                if (e.CloseReason == CloseReason.UserClosing || e.CloseReason == CloseReason.None)
                {
                    CancelEventArgs ce = new CancelEventArgs();
                    edit_.RaiseQueryCloseUp(ce);
                    e.Cancel = ce.Cancel;
                }
                if (!e.Cancel)
                {
                    foreach (Form child in OwnedForms)
                        child.Close();
                }
            }

            protected override void OnFormClosed(FormClosedEventArgs e)
            {
                popup_.Visible = false;
                Controls.Remove(popup_);
                if (oldParent_ != null && !oldParent_.IsDisposed)
                    oldParent_.Controls.Add(popup_);
                base.OnFormClosed(e);
            }
        }
    }

    /// <summary>A button edit holding a colour; its button opens the colour dialog.</summary>
    public class ColorEdit : ButtonEdit
    {
        public ColorEdit()
        {
            ReadOnly = true;
        }

        internal override RepositoryItemTextEdit CreateProperties()
        {
            return new RepositoryItemColorEdit();
        }

        public new RepositoryItemColorEdit Properties { get { return (RepositoryItemColorEdit)base.Properties; } }

        public Color Color
        {
            get { return EditValue is Color ? (Color)EditValue : Color.Empty; }
            set { EditValue = value; }
        }

        internal override void OnPropertiesChanged()
        {
            base.OnPropertiesChanged();
            ReadOnly = true;
        }

        protected override void OnEditValueChanged(EventArgs e)
        {
            Color c = Color;
            if (!c.IsEmpty)
            {
                BackColor = c;
                ForeColor = c.GetBrightness() < 0.5f ? Color.White : Color.Black;
            }
            base.OnEditValueChanged(e);
            Properties.RaiseColorChanged(this);
        }

        protected override void OnDoubleClick(EventArgs e)
        {
            base.OnDoubleClick(e);
            PickColor();
        }

        internal override void OnEditorButtonClick(EditorButton button)
        {
            PickColor();
        }

        void PickColor()
        {
            using (ColorDialog dlg = new ColorDialog())
            {
                dlg.Color = Color;
                if (dlg.ShowDialog(FindForm()) == DialogResult.OK)
                    Color = dlg.Color;
            }
        }
    }

    public class ComboBoxEdit : ComboBox
    {
        readonly RepositoryItemComboBox properties_ = new RepositoryItemComboBox();

        public ComboBoxEdit()
        {
            properties_.Items.Attach(Items);
        }

        public RepositoryItemComboBox Properties { get { return properties_; } }
    }

    public class SpinEdit : NumericUpDown
    {
        readonly RepositoryItemSpinEdit properties_ = new RepositoryItemSpinEdit();
        readonly ToolTipInfo toolTip_;

        public SpinEdit()
        {
            toolTip_ = new ToolTipInfo(this);
            properties_.Changed += ApplyProperties;
        }

        public RepositoryItemSpinEdit Properties { get { return properties_; } }

        public object EditValue
        {
            get { return Value; }
            set { Value = Math.Max(Minimum, Math.Min(Maximum, value == null ? 0m : Convert.ToDecimal(value))); }
        }

        public string ToolTipTitle { get { return toolTip_.Title; } set { toolTip_.Title = value; } }
        public ToolTipIconType ToolTipIconType { get { return toolTip_.IconType; } set { toolTip_.IconType = value; } }

        void ApplyProperties()
        {
            decimal min = properties_.MinValue, max = properties_.MaxValue;
            if (min == 0m && max == 0m)
            {
                min = decimal.MinValue;
                max = decimal.MaxValue;
            }
            if (max >= min)
            {
                Minimum = Math.Min(Minimum, min);
                Maximum = max;
                Minimum = min;
            }
            DecimalPlaces = properties_.IsFloatValue ? 2 : 0;
        }
    }

    public class PictureEdit : PictureBox
    {
        public PictureEdit()
        {
            SizeMode = PictureBoxSizeMode.Zoom;
        }

        public new Image Image
        {
            get { return base.Image; }
            set
            {
                base.Image = value;
                if (EditValueChanged != null)
                    EditValueChanged(this, EventArgs.Empty);
            }
        }

        public event EventHandler EditValueChanged;
    }

    public class ProgressBarControl : ProgressBar
    {
        readonly RepositoryItemProgressBar properties_ = new RepositoryItemProgressBar();

        public ProgressBarControl()
        {
            properties_.Bar = this;
        }

        public RepositoryItemProgressBar Properties { get { return properties_; } }

        public int Position
        {
            get { return Value; }
            set { Value = Math.Max(Minimum, Math.Min(Maximum, value)); }
        }
    }

    /// <summary>A check box that can act as a radio button among editors of the same RadioGroupIndex.</summary>
    public class CheckEdit : CheckBox
    {
        readonly RepositoryItemCheckEdit properties_ = new RepositoryItemCheckEdit();
        string appliedCaption_ = string.Empty;

        public CheckEdit()
        {
            AutoCheck = false;
            properties_.Changed += delegate
            {
                if (properties_.Caption != appliedCaption_)
                {
                    appliedCaption_ = properties_.Caption;
                    Text = appliedCaption_;
                }
            };
        }

        public RepositoryItemCheckEdit Properties { get { return properties_; } }

        public new bool Checked
        {
            get { return base.Checked; }
            set { SetChecked(value); }
        }

        /// <summary>
        /// EditValue is always a bool in this stub. DevExpress maps the checked and unchecked
        /// states to Properties.ValueChecked and ValueUnchecked, which are true and false only by
        /// default.
        /// </summary>
        public object EditValue
        {
            get { return base.Checked; }
            set { SetChecked(value != null && !(value is DBNull) && Convert.ToBoolean(value)); }
        }

        public event ChangingEventHandler EditValueChanging;

        bool IsRadio { get { return properties_.CheckStyle == CheckStyles.Radio || properties_.RadioGroupIndex >= 0; } }

        protected override void OnClick(EventArgs e)
        {
            if (IsRadio)
                SetChecked(true);
            else
                SetChecked(!base.Checked);
            base.OnClick(e);
        }

        void SetChecked(bool value)
        {
            if (value == base.Checked)
                return;
            ChangingEventArgs e = new ChangingEventArgs(base.Checked, value);
            if (EditValueChanging != null)
                EditValueChanging(this, e);
            if (e.Cancel)
                return;
            base.Checked = value;
            if (value && IsRadio && Parent != null)
            {
                foreach (Control c in Parent.Controls)
                {
                    CheckEdit other = c as CheckEdit;
                    if (other != null && other != this && other.IsRadio && other.properties_.RadioGroupIndex == properties_.RadioGroupIndex)
                        other.SetChecked(false);
                }
            }
        }
    }

    /// <summary>Radio buttons built from Properties.Items; EditValue is the value of the checked one.</summary>
    public class RadioGroup : Panel
    {
        readonly RepositoryItemRadioGroup properties_ = new RepositoryItemRadioGroup();
        readonly List<RadioButton> buttons_ = new List<RadioButton>();
        object editValue_;

        public RadioGroup()
        {
            properties_.Changed += Rebuild;
        }

        public RepositoryItemRadioGroup Properties { get { return properties_; } }

        public object EditValue
        {
            get { return editValue_; }
            set
            {
                editValue_ = value;
                for (int i = 0; i < buttons_.Count; i++)
                    buttons_[i].Checked = Equals(properties_.Items[i].Value, value);
            }
        }

        void Rebuild()
        {
            properties_.Appearance.ApplyTo(this);
            BorderStyle = properties_.BorderStyle == BorderStyles.NoBorder ? BorderStyle.None : BorderStyle.FixedSingle;
            foreach (RadioButton b in buttons_)
            {
                Controls.Remove(b);
                b.Dispose();
            }
            buttons_.Clear();
            foreach (RadioGroupItem item in properties_.Items)
            {
                RadioGroupItem current = item;
                RadioButton b = new RadioButton();
                b.Text = item.Description;
                b.Checked = Equals(item.Value, editValue_);
                b.CheckedChanged += delegate(object sender, EventArgs e)
                {
                    if (((RadioButton)sender).Checked)
                        editValue_ = current.Value;
                };
                buttons_.Add(b);
                Controls.Add(b);
            }
            PerformLayout();
        }

        protected override void OnLayout(LayoutEventArgs levent)
        {
            base.OnLayout(levent);
            int n = buttons_.Count;
            if (n == 0)
                return;
            int cols = properties_.Columns > 0 ? properties_.Columns : n;
            int rows = (n + cols - 1) / cols;
            Rectangle r = DisplayRectangle;
            int w = Math.Max(1, r.Width / cols), h = Math.Max(1, r.Height / rows);
            for (int i = 0; i < n; i++)
                buttons_[i].Bounds = new Rectangle(r.X + (i % cols) * w + 2, r.Y + (i / cols) * h, w - 4, h);
        }
    }

    #endregion

    #region Panels

    public class PanelControl : Panel, ISupportInitialize
    {
        readonly AppearanceObject appearance_ = new AppearanceObject();
        BorderStyles borderStyle_ = BorderStyles.Default;

        public PanelControl()
        {
            appearance_.Changed = delegate { appearance_.ApplyTo(this); };
            SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint, true);
        }

        public AppearanceObject Appearance { get { return appearance_; } }

        public new BorderStyles BorderStyle
        {
            get { return borderStyle_; }
            set { borderStyle_ = value; Invalidate(); }
        }

        public void BeginInit() { }
        public void EndInit() { }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (borderStyle_ != BorderStyles.NoBorder)
                ControlPaint.DrawBorder(e.Graphics, ClientRectangle, SystemColors.ControlDark, ButtonBorderStyle.Solid);
        }
    }

    public class SplitGroupPanel : PanelControl
    {
    }

    /// <summary>Kept hidden in its parent; a PopupContainerEdit shows it in its drop-down.</summary>
    public class PopupContainerControl : PanelControl
    {
        public PopupContainerControl()
        {
            Visible = false;
        }
    }

    public class GroupCaptionCustomDrawEventArgs : EventArgs
    {
        public GroupCaptionCustomDrawEventArgs(Graphics graphics, Rectangle captionBounds)
        {
            Graphics = graphics;
            CaptionBounds = captionBounds;
        }

        public Graphics Graphics { get; private set; }
        public Rectangle CaptionBounds { get; private set; }
        public bool Handled { get; set; }
    }

    public delegate void GroupCaptionCustomDrawEventHandler(object sender, GroupCaptionCustomDrawEventArgs e);

    /// <summary>A panel with a caption bar showing its Text.</summary>
    public class GroupControl : PanelControl
    {
        public GroupControl()
        {
            UpdatePadding();
        }

        /// <summary>
        /// CaptionLocation is stored but ignored, and OnPaint always draws the caption along the
        /// top. DevExpress places the caption on the chosen side.
        /// </summary>
        public Locations CaptionLocation { get; set; }

        public event GroupCaptionCustomDrawEventHandler CustomDrawCaption;

        int CaptionHeight { get { return Font.Height + 6; } }

        void UpdatePadding()
        {
            Padding = new Padding(2, CaptionHeight + 2, 2, 2);
        }

        protected override void OnFontChanged(EventArgs e)
        {
            base.OnFontChanged(e);
            UpdatePadding();
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Rectangle caption = new Rectangle(0, 0, Width, CaptionHeight);
            GroupCaptionCustomDrawEventArgs args = new GroupCaptionCustomDrawEventArgs(e.Graphics, caption);
            if (CustomDrawCaption != null)
                CustomDrawCaption(this, args);
            if (args.Handled)
                return;
            using (Brush b = new SolidBrush(SystemColors.ControlLight))
                e.Graphics.FillRectangle(b, caption);
            e.Graphics.DrawLine(SystemPens.ControlDark, 0, caption.Bottom - 1, Width, caption.Bottom - 1);
            TextRenderer.DrawText(e.Graphics, Text, Font, new Rectangle(4, 0, Width - 8, caption.Height), ForeColor,
                TextFormatFlags.VerticalCenter | TextFormatFlags.Left | TextFormatFlags.EndEllipsis);
        }
    }

    /// <summary>Two SplitGroupPanels in a SplitContainer; Horizontal puts them side by side.</summary>
    public class SplitContainerControl : Panel, ISupportInitialize
    {
        readonly SplitContainer split_ = new SplitContainer();
        readonly SplitGroupPanel panel1_ = new SplitGroupPanel();
        readonly SplitGroupPanel panel2_ = new SplitGroupPanel();
        int splitterPosition_ = -1;
        bool applying_;
        SplitPanelVisibility panelVisibility_;

        public SplitContainerControl()
        {
            split_.Dock = DockStyle.Fill;
            split_.Orientation = Orientation.Vertical;
            split_.Panel1MinSize = 0;
            split_.Panel2MinSize = 0;
            panel1_.Dock = DockStyle.Fill;
            panel2_.Dock = DockStyle.Fill;
            split_.Panel1.Controls.Add(panel1_);
            split_.Panel2.Controls.Add(panel2_);
            // Only a move by the user changes the wanted position; a position clamped while the
            // control is still small is not one.
            split_.SplitterMoved += delegate { if (!applying_) splitterPosition_ = split_.SplitterDistance; };
            // The inner split is sized by layout after this control's own size change.
            split_.SizeChanged += delegate { ApplySplitter(); };
            Controls.Add(split_);
        }

        public SplitGroupPanel Panel1 { get { return panel1_; } }
        public SplitGroupPanel Panel2 { get { return panel2_; } }

        public bool Horizontal
        {
            get { return split_.Orientation == Orientation.Vertical; }
            set { split_.Orientation = value ? Orientation.Vertical : Orientation.Horizontal; ApplySplitter(); }
        }

        public int SplitterPosition
        {
            get { return splitterPosition_ >= 0 ? splitterPosition_ : split_.SplitterDistance; }
            set { splitterPosition_ = value; ApplySplitter(); }
        }

        public SplitPanelVisibility PanelVisibility
        {
            get { return panelVisibility_; }
            set
            {
                panelVisibility_ = value;
                split_.Panel1Collapsed = value == SplitPanelVisibility.Panel2;
                split_.Panel2Collapsed = value == SplitPanelVisibility.Panel1;
            }
        }

        public void BeginInit() { }
        public void EndInit() { ApplySplitter(); }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            ApplySplitter();
        }

        void ApplySplitter()
        {
            if (splitterPosition_ < 0)
                return;
            int total = split_.Orientation == Orientation.Vertical ? split_.Width : split_.Height;
            int max = total - split_.SplitterWidth;
            if (max <= 0)
                return;
            int pos = Math.Max(0, Math.Min(splitterPosition_, max));
            try
            {
                applying_ = true;
                if (split_.SplitterDistance != pos)
                    split_.SplitterDistance = pos;
            }
            catch (InvalidOperationException)
            {
            }
            catch (ArgumentException)
            {
            }
            finally
            {
                applying_ = false;
            }
        }
    }

    public class HScrollBar : System.Windows.Forms.HScrollBar
    {
    }

    public class VScrollBar : System.Windows.Forms.VScrollBar
    {
    }

    #endregion

    #region List boxes

    /// <summary>A list box whose SelectedValue is the selected item.</summary>
    public class ListBoxControl : ListBox, ISupportInitialize
    {
        // The list keeps the height it is given, as a short one-line attachment strip needs.
        public ListBoxControl() { IntegralHeight = false; }

        public new object SelectedValue { get { return ValueOf(SelectedItem); } }

        public int ItemCount { get { return base.Items.Count; } }

        /// <summary>
        /// HotTrackItems is only stored here, and nothing tracks the mouse. DevExpress highlights
        /// the item under the pointer when it is true.
        /// </summary>
        public bool HotTrackItems { get; set; }

        public void BeginInit() { }
        public void EndInit() { }

        internal virtual object ValueOf(object item)
        {
            return item;
        }
    }

    public class ListBoxDrawItemEventArgs : EventArgs
    {
        public ListBoxDrawItemEventArgs(Graphics graphics, AppearanceObject appearance, Rectangle bounds, object item, int index, DrawItemState state)
        {
            Graphics = graphics; Appearance = appearance; Bounds = bounds; Item = item; Index = index; State = state;
        }

        public Graphics Graphics { get; private set; }
        public AppearanceObject Appearance { get; private set; }
        public Rectangle Bounds { get; private set; }
        public object Item { get; private set; }
        public int Index { get; private set; }
        public DrawItemState State { get; private set; }
        public bool Handled { get; set; }
    }

    public delegate void ListBoxDrawItemEventHandler(object sender, ListBoxDrawItemEventArgs e);

    /// <summary>An owner-drawn list box of ImageListBoxItems showing an image before each text.</summary>
    public class ImageListBoxControl : ListBoxControl
    {
        readonly ImageListBoxItemCollection items_;
        readonly AppearanceObject appearance_ = new AppearanceObject();
        ImageList imageList_;

        public ImageListBoxControl()
        {
            items_ = new ImageListBoxItemCollection(base.Items);
            DrawMode = DrawMode.OwnerDrawFixed;
            ItemHeight = Math.Max(ItemHeight, Font.Height + 4);
            appearance_.Changed = delegate { appearance_.ApplyTo(this); Invalidate(); };
        }

        public new ImageListBoxItemCollection Items { get { return items_; } }

        public AppearanceObject Appearance { get { return appearance_; } }

        public ImageList ImageList
        {
            get { return imageList_; }
            set
            {
                imageList_ = value;
                if (value != null)
                    ItemHeight = Math.Max(Font.Height, value.ImageSize.Height) + 4;
                Invalidate();
            }
        }

        public new object SelectedItem
        {
            get { return base.SelectedItem; }
            set { SelectedIndex = value == null ? -1 : items_.IndexOf(value); }
        }

        public new event ListBoxDrawItemEventHandler DrawItem;

        public object GetItemValue(int index)
        {
            return index >= 0 && index < base.Items.Count ? ValueOf(base.Items[index]) : null;
        }

        internal override object ValueOf(object item)
        {
            ListBoxItem li = item as ListBoxItem;
            return li != null ? li.Value : item;
        }

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            if (e.Index < 0 || e.Index >= base.Items.Count)
            {
                e.DrawBackground();
                return;
            }
            object raw = base.Items[e.Index];
            AppearanceObject app = new AppearanceObject();
            app.Font = Font;
            app.ForeColor = ForeColor;
            app.BackColor = BackColor;
            ListBoxDrawItemEventArgs args = new ListBoxDrawItemEventArgs(e.Graphics, app, e.Bounds, ValueOf(raw), e.Index, e.State);
            if (DrawItem != null)
                DrawItem(this, args);
            if (args.Handled)
                return;

            bool selected = (e.State & DrawItemState.Selected) != 0;
            using (Brush back = new SolidBrush(selected ? SystemColors.Highlight : app.BackColor))
                e.Graphics.FillRectangle(back, e.Bounds);
            int x = e.Bounds.X + 2;
            ImageListBoxItem item = raw as ImageListBoxItem;
            if (imageList_ != null)
            {
                if (item != null && item.ImageIndex >= 0 && item.ImageIndex < imageList_.Images.Count)
                    imageList_.Draw(e.Graphics, x, e.Bounds.Y + (e.Bounds.Height - imageList_.ImageSize.Height) / 2, item.ImageIndex);
                x += imageList_.ImageSize.Width + 4;
            }
            TextFormatFlags flags = TextFormatFlags.Left | TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix;
            VertAlignment va = appearance_.TextOptions.VAlignment;
            flags |= va == VertAlignment.Top ? TextFormatFlags.Top : va == VertAlignment.Bottom ? TextFormatFlags.Bottom : TextFormatFlags.VerticalCenter;
            Rectangle textRect = new Rectangle(x, e.Bounds.Y, Math.Max(0, e.Bounds.Right - x), e.Bounds.Height);
            TextRenderer.DrawText(e.Graphics, GetItemText(raw), app.Font ?? Font, textRect, selected ? SystemColors.HighlightText : app.ForeColor, flags);
            if ((e.State & DrawItemState.Focus) != 0)
                e.DrawFocusRectangle();
        }
    }

    /// <summary>A checked list box of CheckedListBoxItems.</summary>
    public class CheckedListBoxControl : CheckedListBox, ISupportInitialize
    {
        readonly CheckedListBoxItemCollection items_;

        public CheckedListBoxControl()
        {
            items_ = new CheckedListBoxItemCollection(this);
        }

        public new CheckedListBoxItemCollection Items { get { return items_; } }

        public new event DevExpress.XtraEditors.Controls.ItemCheckEventHandler ItemCheck;

        public object GetItem(int index)
        {
            return index >= 0 && index < base.Items.Count ? base.Items[index] : null;
        }

        public void BeginInit() { }
        public void EndInit() { }

        /// <summary>
        /// Windows Forms calls OnItemCheck before the item's state changes, so handlers here see
        /// the old state when they read the control. DevExpress raises ItemCheck after the change
        /// and uses ItemChecking beforehand.
        /// </summary>
        protected override void OnItemCheck(System.Windows.Forms.ItemCheckEventArgs ice)
        {
            base.OnItemCheck(ice);
            if (ItemCheck != null)
                ItemCheck(this, new DevExpress.XtraEditors.Controls.ItemCheckEventArgs(ice.Index, ice.NewValue));
        }
    }

    #endregion
}
