/*
 * Shows HTML in a WebBrowser or, on Mono or when no browser can be created, as plain text in a
 * read-only RichTextBox, and raises the same two events in both modes. LoadHtmlIntoBrowser keeps
 * the last HTML in html_. ExWebBrowserObject parses that HTML again when there is no browser, so
 * reading and writing the body's innerHTML works in either mode. Navigation the control starts
 * itself is let through; any other navigation reaches listeners as BeforeNavigate2, which can
 * cancel it. Selection properties act only on the text box, while printing and zoom act only on
 * the browser.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Velnelin.Application.UI.Controls
{
    /// <summary>
    /// Zoom steps of an <see cref="ExWebControl"/>; None leaves the page at its own size.
    /// </summary>
    public enum TextSizeWB
    {
        /// <summary>
        /// Each step above Smallest adds 15 to a 70 percent zoom in ApplyTextSize; None turns zoom
        /// handling off.
        /// </summary>
        None = -1,
        Smallest = 0,
        Smaller = 1,
        Medium = 2,
        Larger = 3,
        Largest = 4
    }

    /// <summary>
    /// What a double click in an <see cref="ExWebControl"/> does.
    /// </summary>
    public enum DOCHOSTUIDBLCLK
    {
        DEFAULT = 0,
        NONE = -1
    }

    public delegate void BeforeNavigate2EventHandler(object sender, BeforeNavigate2EventArgs e);

    /// <summary>
    /// Raised before the control leaves its page; setting Cancel keeps it there.
    /// </summary>
    public class BeforeNavigate2EventArgs : EventArgs
    {
        /// <summary>
        /// Null when the browser navigates without a URL.
        /// </summary>
        public string url;
        public bool Cancel;

        public BeforeNavigate2EventArgs(string url)
        {
            this.url = url;
        }
    }

    /// <summary>
    /// The document side of the browser: the HTML document of the page shown, standing also for its
    /// body (the one element asked of it); where no browser renders, that of the HTML last loaded.
    /// Document is null while the browser has none.
    /// </summary>
    public class ExWebBrowserObject : IHTMLDocument2, IHTMLElement
    {
        private readonly WebBrowser browser_;
        private readonly ExWebControl control_;

        internal ExWebBrowserObject(WebBrowser browser, ExWebControl control)
        {
            browser_ = browser;
            control_ = control;
        }

        public object Document
        {
            get
            {
                // Null only with a browser that has no document yet; in text mode this object
                // always stands for the document.
                if (browser_ != null && browser_.Document == null)
                {
                    return null;
                }
                return this;
            }
        }

        IHTMLElement IHTMLDocument2.body
        {
            // With a browser, null when the loaded document has no body; in text mode always this
            // object.
            get { return browser_ != null && browser_.Document.Body == null ? null : this; }
        }

        string IHTMLElement.innerHTML
        {
            get
            {
                if (browser_ != null)
                {
                    return browser_.Document.Body.InnerHtml;
                }
                // Text mode parses html_ again on every read.
                return LoadedBody().InnerHtml;
            }
            set
            {
                if (browser_ != null)
                {
                    browser_.Document.Body.InnerHtml = value;
                    return;
                }
                HtmlAgilityPack.HtmlNode body = LoadedBody();
                body.InnerHtml = value;
                // The whole edited document, not just the body, is loaded again; this updates
                // html_, refreshes the text view and raises DocumentCompleted.
                control_.LoadHtmlIntoBrowser(body.OwnerDocument.DocumentNode.OuterHtml);
            }
        }

        /// <summary>
        /// The body of the HTML last loaded, or the whole of it where it has none.
        /// </summary>
        private HtmlAgilityPack.HtmlNode LoadedBody()
        {
            HtmlAgilityPack.HtmlDocument doc = new HtmlAgilityPack.HtmlDocument();
            doc.LoadHtml(control_.Html);
            // With no body element, as in a fragment like "<p>Hi</p>", the document node itself
            // takes its place.
            return doc.DocumentNode.SelectSingleNode("//body") ?? doc.DocumentNode;
        }
    }

    /// <summary>
    /// The page's document as the browser exposes it.
    /// </summary>
    public interface IHTMLDocument2
    {
        IHTMLElement body { get; }
    }

    public interface IHTMLElement
    {
        string innerHTML { get; set; }
    }

    public interface IHTMLAnchorElement
    {
        string href { get; set; }
    }

    /// <summary>
    /// HTML view used for message bodies and the licence text. It hosts a WebBrowser; where the
    /// platform has none that renders (Mono), it shows the text of the HTML in a read-only rich
    /// text box instead.
    /// </summary>
    public class ExWebControl : UserControl
    {
        private WebBrowser browser_;
        private RichTextBox text_;
        private ExWebBrowserObject browserObject_;
        /// <summary>
        /// Never null, because LoadHtmlIntoBrowser turns null into an empty string.
        /// </summary>
        private string html_ = string.Empty;
        /// <summary>
        /// True from setting DocumentText until DocumentCompleted; while it is set, navigation to
        /// about:blank counts as the control's own.
        /// </summary>
        private bool loading_ = false;

        private string fontName_;
        private int fontSize_;
        /// <summary>
        /// LocationUrl returns this only when there is no browser or the browser has no Url.
        /// </summary>
        private string locationUrl_ = "about:blank";
        private bool offLine_;
        private bool registerAsBrowser_;
        private bool registerAsDropTarget_;
        private bool registerForInternalDragDrop_;
        private bool sendSourceOnDocumentCompleteWBEx_;
        private TextSizeWB textSize_ = TextSizeWB.Medium;
        private int downloadFlags_;
        private DOCHOSTUIDBLCLK doubleClick_ = DOCHOSTUIDBLCLK.DEFAULT;
        private int hostUiFlags_;

        public event BeforeNavigate2EventHandler BeforeNavigate2;
        public event WebBrowserDocumentCompletedEventHandler DocumentCompleted;

        public ExWebControl()
        {
            // Mono's WebBrowser has no engine to render with, so there the text view is used.
            if (Type.GetType("Mono.Runtime") == null)
            {
                // If creating the browser fails, the control falls back to text mode instead of
                // staying empty.
                try
                {
                    browser_ = new WebBrowser();
                    browser_.Dock = DockStyle.Fill;
                    browser_.IsWebBrowserContextMenuEnabled = false;
                    browser_.AllowWebBrowserDrop = false;
                    browser_.Navigating += new WebBrowserNavigatingEventHandler(browser__Navigating);
                    browser_.DocumentCompleted += new WebBrowserDocumentCompletedEventHandler(browser__DocumentCompleted);
                    Controls.Add(browser_);
                }
                catch (Exception e)
                {
                    Velnelin.Core.BugTracker.Logger.Warn("No web browser available, HTML is shown as text", e);
                    browser_ = null;
                }
            }
            if (browser_ == null)
            {
                text_ = new RichTextBox();
                text_.Dock = DockStyle.Fill;
                text_.ReadOnly = true;
                text_.BackColor = SystemColors.Window;
                text_.BorderStyle = BorderStyle.None;
                text_.DetectUrls = true;
                text_.LinkClicked += new LinkClickedEventHandler(text__LinkClicked);
                Controls.Add(text_);
            }
            // browser_ is null in text mode, and that switches ExWebBrowserObject to parsing
            // html_.
            browserObject_ = new ExWebBrowserObject(browser_, this);
        }

        /// <summary>
        /// Shows the given HTML.
        /// </summary>
        public void LoadHtmlIntoBrowser(string html)
        {
            html_ = html == null ? string.Empty : html;
            if (browser_ != null)
            {
                // Set before DocumentText so the about:blank navigation it starts is not reported
                // to listeners.
                loading_ = true;
                browser_.DocumentText = html_;
            }
            else
            {
                text_.Text = Velnelin.Core.Html.Html2Text.ConvertHtml(html_);
                // Raised at once with about:blank as the URL, so listeners get the same signal as
                // in browser mode.
                OnDocumentCompleted(new WebBrowserDocumentCompletedEventArgs(new Uri("about:blank")));
            }
        }

        internal string Html
        {
            get { return html_; }
        }

        public ExWebBrowserObject WebbrowserObject
        {
            get { return browserObject_; }
        }

        public void Print()
        {
            if (browser_ != null)
            {
                browser_.Print();
            }
        }

        /// <summary>
        /// Print through the print dialog.
        /// </summary>
        public void Print2()
        {
            if (browser_ != null)
            {
                browser_.ShowPrintDialog();
            }
        }

        public void PrintPreview()
        {
            if (browser_ != null)
            {
                browser_.ShowPrintPreviewDialog();
            }
        }

        void browser__Navigating(object sender, WebBrowserNavigatingEventArgs e)
        {
            // Setting DocumentText navigates to about:blank first; that one is ours.
            string url = e.Url == null ? null : e.Url.ToString();
            // While loading, a null URL also counts as the control's own. At any other time every
            // navigation, link clicks included, goes to listeners.
            if (loading_ && (url == null || url == "about:blank"))
            {
                return;
            }
            BeforeNavigate2EventArgs args = new BeforeNavigate2EventArgs(url);
            OnBeforeNavigate2(args);
            // The last value any handler leaves in Cancel decides; with no handler the navigation
            // goes ahead.
            e.Cancel = args.Cancel;
        }

        void browser__DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
            // Any completed document ends loading, and zoom is applied again because the zoom
            // style was set on the previous document's body.
            loading_ = false;
            ApplyTextSize();
            OnDocumentCompleted(e);
        }

        void text__LinkClicked(object sender, LinkClickedEventArgs e)
        {
            // Link clicks in text mode are only reported; a Cancel set by listeners has no effect,
            // since nothing navigates.
            OnBeforeNavigate2(new BeforeNavigate2EventArgs(e.LinkText));
        }

        protected virtual void OnBeforeNavigate2(BeforeNavigate2EventArgs e)
        {
            if (BeforeNavigate2 != null)
            {
                BeforeNavigate2(this, e);
            }
        }

        protected virtual void OnDocumentCompleted(WebBrowserDocumentCompletedEventArgs e)
        {
            if (DocumentCompleted != null)
            {
                DocumentCompleted(this, e);
            }
        }

        void ApplyTextSize()
        {
            // Skipped in text mode, for None, and while there is no document with a body yet;
            // DocumentCompleted applies it later.
            if (browser_ == null || textSize_ == TextSizeWB.None || browser_.Document == null || browser_.Document.Body == null)
            {
                return;
            }
            // Zoom as percent: 70, 85, 100, 115, 130.
            int zoom = 70 + 15 * (int)textSize_;
            // Replaces the body's whole inline style, so any style the page set there is lost.
            browser_.Document.Body.Style = "zoom: " + zoom + "%";
        }

        [DefaultValue(null)]
        public string FontName
        {
            get { return fontName_; }
            set { fontName_ = value; }
        }

        [DefaultValue(0)]
        public int FontSize
        {
            get { return fontSize_; }
            set { fontSize_ = value; }
        }

        public bool HideSelection
        {
            // With a browser this reads as true and ignores sets.
            get { return text_ == null || text_.HideSelection; }
            set { if (text_ != null) text_.HideSelection = value; }
        }

        public string LocationUrl
        {
            // The browser's current Url wins, so a value set here shows only when there is none.
            get { return browser_ != null && browser_.Url != null ? browser_.Url.ToString() : locationUrl_; }
            set { locationUrl_ = value; }
        }

        public bool OffLine
        {
            get { return offLine_; }
            set { offLine_ = value; }
        }

        public bool RegisterAsBrowser
        {
            get { return registerAsBrowser_; }
            set { registerAsBrowser_ = value; }
        }

        public bool RegisterAsDropTarget
        {
            get { return registerAsDropTarget_; }
            set { registerAsDropTarget_ = value; }
        }

        public bool RegisterForInternalDragDrop
        {
            get { return registerForInternalDragDrop_; }
            set { registerForInternalDragDrop_ = value; }
        }

        public string SelectedText
        {
            // These properties work in text mode only; with a browser the selection reads as null,
            // 0 or Left, and sets are ignored.
            get { return text_ != null ? text_.SelectedText : null; }
            set { if (text_ != null && value != null) text_.SelectedText = value; }
        }

        public HorizontalAlignment SelectionAlignment
        {
            get { return text_ != null ? text_.SelectionAlignment : HorizontalAlignment.Left; }
            set { if (text_ != null) text_.SelectionAlignment = value; }
        }

        public Color SelectionForeColor
        {
            // With a browser this falls back to the control's ForeColor.
            get { return text_ != null ? text_.SelectionColor : ForeColor; }
            // A fully transparent colour (alpha 0), such as Color.Empty, is ignored.
            set { if (text_ != null && value.A != 0) text_.SelectionColor = value; }
        }

        public int SelectionLength
        {
            get { return text_ != null ? text_.SelectionLength : 0; }
            set { if (text_ != null) text_.SelectionLength = value; }
        }

        public int SelectionStart
        {
            get { return text_ != null ? text_.SelectionStart : 0; }
            set { if (text_ != null) text_.SelectionStart = value; }
        }

        public bool SendSourceOnDocumentCompleteWBEx
        {
            get { return sendSourceOnDocumentCompleteWBEx_; }
            set { sendSourceOnDocumentCompleteWBEx_ = value; }
        }

        /// <summary>
        /// When set, script errors of the page are not reported.
        /// </summary>
        public bool Silent
        {
            // Always false in text mode.
            get { return browser_ != null && browser_.ScriptErrorsSuppressed; }
            set { if (browser_ != null) browser_.ScriptErrorsSuppressed = value; }
        }

        public TextSizeWB TextSize
        {
            get { return textSize_; }
            set
            {
                // Stored before it is applied, so a value set while there is no document yet takes
                // effect at DocumentCompleted.
                textSize_ = value;
                ApplyTextSize();
            }
        }

        public int WBDOCDOWNLOADCTLFLAG
        {
            get { return downloadFlags_; }
            set { downloadFlags_ = value; }
        }

        public DOCHOSTUIDBLCLK WBDOCHOSTUIDBLCLK
        {
            get { return doubleClick_; }
            set { doubleClick_ = value; }
        }

        public int WBDOCHOSTUIFLAG
        {
            get { return hostUiFlags_; }
            set { hostUiFlags_ = value; }
        }
    }
}
