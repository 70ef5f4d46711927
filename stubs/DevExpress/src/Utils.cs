// Stand-in for DevExpress.Utils built on System.Windows.Forms: appearance bags, tool tips, shortcuts and enums.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.Utils
{
    public enum DefaultBoolean { True, False, Default }
    public enum FormatType { None, Numeric, DateTime, Custom }
    public enum HorzAlignment { Default, Near, Center, Far }
    public enum VertAlignment { Default, Top, Center, Bottom }
    public enum Locations { Default, Left, Top, Right, Bottom }
    public enum ToolTipIconType { None, Application, Asterisk, Error, Exclamation, Hand, Information, Question, Warning, WindowsLogo }
    public enum ToolTipLocation { Default, BottomLeft, BottomCenter, BottomRight, TopLeft, TopCenter, TopRight, LeftTop, LeftCenter, LeftBottom, RightTop, RightCenter, RightBottom }

    public class KeyShortcut
    {
        public KeyShortcut(Keys key) { Key = key; }
        public Keys Key { get; private set; }
    }

    public class LayoutUpgadeEventArgs : EventArgs
    {
        public LayoutUpgadeEventArgs(string previousVersion) { PreviousVersion = previousVersion; }
        public string PreviousVersion { get; private set; }
    }

    public delegate void LayoutUpgadeEventHandler(object sender, LayoutUpgadeEventArgs e);

    /// <summary>Only ever passed as null by the designers.</summary>
    public class SuperToolTip
    {
    }

    public class FormatInfo
    {
        public FormatType FormatType { get; set; }
    }

    public class AppearanceOptions
    {
        public bool UseBackColor { get; set; }
        public bool UseForeColor { get; set; }
        public bool UseBorderColor { get; set; }
        public bool UseFont { get; set; }
        public bool UseTextOptions { get; set; }
    }

    public class TextOptions
    {
        HorzAlignment hAlignment_;
        VertAlignment vAlignment_;
        internal Action Changed;

        public HorzAlignment HAlignment { get { return hAlignment_; } set { hAlignment_ = value; if (Changed != null) Changed(); } }
        public VertAlignment VAlignment { get { return vAlignment_; } set { vAlignment_ = value; if (Changed != null) Changed(); } }

        internal ContentAlignment ToContentAlignment(ContentAlignment fallback)
        {
            int col = hAlignment_ == HorzAlignment.Near ? 0 : hAlignment_ == HorzAlignment.Center ? 1 : hAlignment_ == HorzAlignment.Far ? 2 : -1;
            int row = vAlignment_ == VertAlignment.Top ? 0 : vAlignment_ == VertAlignment.Center ? 1 : vAlignment_ == VertAlignment.Bottom ? 2 : -1;
            if (col < 0 && row < 0)
                return fallback;
            int fb = (int)fallback;
            int fbCol = (fb & 0x111) != 0 ? 0 : (fb & 0x222) != 0 ? 1 : 2;
            int fbRow = fb <= 4 ? 0 : fb <= 64 ? 1 : 2;
            if (col < 0) col = fbCol;
            if (row < 0) row = fbRow;
            return (ContentAlignment)(1 << (row * 4 + col));
        }
    }

    /// <summary>Colours and font of a control or of one of its parts; owners apply changes through Changed.</summary>
    public class AppearanceObject
    {
        Color backColor_ = Color.Empty, foreColor_ = Color.Empty, borderColor_ = Color.Empty;
        Font font_;
        readonly AppearanceOptions options_ = new AppearanceOptions();
        readonly TextOptions textOptions_ = new TextOptions();
        internal Action Changed;

        public AppearanceObject()
        {
            textOptions_.Changed = delegate { Options.UseTextOptions = true; OnChanged(); };
        }

        public Color BackColor { get { return backColor_; } set { backColor_ = value; options_.UseBackColor = true; OnChanged(); } }
        public Color ForeColor { get { return foreColor_; } set { foreColor_ = value; options_.UseForeColor = true; OnChanged(); } }
        public Color BorderColor { get { return borderColor_; } set { borderColor_ = value; options_.UseBorderColor = true; OnChanged(); } }
        public Font Font { get { return font_; } set { font_ = value; options_.UseFont = true; OnChanged(); } }
        public AppearanceOptions Options { get { return options_; } }
        public TextOptions TextOptions { get { return textOptions_; } }

        void OnChanged()
        {
            if (Changed != null)
                Changed();
        }

        /// <summary>Puts the colours and font that were set onto a control.</summary>
        internal void ApplyTo(Control control)
        {
            // ApplyTo sets only the back colour, fore colour and font. A BorderColor or
            // TextOptions set on the appearance reaches no control through it, unlike DevExpress,
            // whose controls paint their border and text with them.
            if (!backColor_.IsEmpty)
            {
                try
                {
                    control.BackColor = backColor_;
                }
                catch (ArgumentException)
                {
                    // A control that cannot be transparent keeps its colour.
                }
            }
            if (!foreColor_.IsEmpty) control.ForeColor = foreColor_;
            if (font_ != null) control.Font = font_;
        }
    }

    /// <summary>Tool tips for controls, held by one System.Windows.Forms.ToolTip.</summary>
    public class ToolTipController : Component
    {
        static ToolTipController default_;
        readonly ToolTip toolTip_ = new ToolTip();

        public ToolTipController() { }
        public ToolTipController(IContainer container) : this() { if (container != null) container.Add(this); }

        internal static ToolTipController DefaultController
        {
            get { if (default_ == null) default_ = new ToolTipController(); return default_; }
        }

        public int ReshowDelay { get { return toolTip_.ReshowDelay; } set { toolTip_.ReshowDelay = value; } }
        public bool ShowBeak { get { return toolTip_.IsBalloon; } set { toolTip_.IsBalloon = value; } }
        /// <summary>
        /// ToolTipLocation is only stored, so tips appear wherever the Windows Forms ToolTip puts
        /// them. DevExpress places tips around the cursor by this value.
        /// </summary>
        public ToolTipLocation ToolTipLocation { get; set; }

        public void SetSuperTip(Control control, SuperToolTip superTip)
        {
            // Rich tool tips are not drawn; a null tip (all the designers pass) changes nothing.
        }

        public void SetToolTip(Control control, string text)
        {
            if (control != null)
                toolTip_.SetToolTip(control, text);
        }

        internal static void Apply(Control control, ToolTipController controller, string title, string text)
        {
            if (controller == null)
                controller = DefaultController;
            string full = string.IsNullOrEmpty(title) ? text : (string.IsNullOrEmpty(text) ? title : title + Environment.NewLine + text);
            controller.SetToolTip(control, full);
            foreach (Control child in control.Controls)
                controller.SetToolTip(child, full);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                toolTip_.Dispose();
            base.Dispose(disposing);
        }
    }
}

// Namespaces the tree imports without using a type from them.
namespace DevExpress.Utils.Drawing { internal static class NamespaceHolder { } }
namespace DevExpress.Utils.Menu { internal static class NamespaceHolder { } }
namespace DevExpress.XtraEditors.Drawing { internal static class NamespaceHolder { } }
namespace DevExpress.XtraEditors.Filtering { internal static class NamespaceHolder { } }
namespace DevExpress.XtraEditors.Popup { internal static class NamespaceHolder { } }
namespace DevExpress.XtraEditors.ViewInfo { internal static class NamespaceHolder { } }
