/*
 * Holds one display area that switches between a message control and an HTML browser control, both
 * docked to fill the same space, with an optional strip of three window buttons on top. Each Show
 * method sets showMode_, and ShowMessage and ShowHtml hide one control and show the other.
 * ShowNote and the failure path of ShowWeb both go through ShowHtml and then overwrite the mode it
 * set. The buttons only record the new State and raise an event; any resizing is up to the
 * handlers. The Save and Print commands are bound to the message control whichever control is
 * showing.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

using DevExpress.XtraEditors;
using Velnelin.Core;
using Velnelin.Application.ObjectModel;
using Velnelin.Application.UI.Controls;

namespace Velnelin.Plugins.Mail {

    /// <summary>
    /// Shows one message (headers, text or HTML body, attachments) through UIMessageView, or a web
    /// page, an HTML text or a note through ExWebControl. The window buttons on top raise the
    /// Minimize/Restore/Maximize events for the host to act on.
    /// </summary>
    public class MailMessageView : UserControlViewBase, IMailMessageView {
        private UIMessageView messageView_;
        private ExWebControl webView_;
        private PanelControl pnlButtons_;
        private SimpleButton btnMinimize_;
        private SimpleButton btnRestore_;
        private SimpleButton btnMaximize_;

        private bool inGoAway_;
        private bool inTimeGrid_;
        /// <summary>
        /// Standard until a window button or ShowWebMaximized changes it.
        /// </summary>
        private ViewState state_ = ViewState.Standard;
        /// <summary>
        /// Starts as Message, matching the message control being the visible one after
        /// construction.
        /// </summary>
        private ViewShowMode showMode_ = ViewShowMode.Message;
        /// <summary>
        /// Holds the last URL given to ShowWeb; ShowMessage clears it, while ShowHtml and ShowNote
        /// leave it as it was.
        /// </summary>
        private string url_ = string.Empty;

        public event EventHandler MinimizeClicked;
        public event EventHandler RestoreClicked;
        public event EventHandler MaximizeClicked;

        public MailMessageView() {
            InitializeComponent();
        }

        /// <summary>
        /// Docked controls are laid out from the last added back to the first. The button strip,
        /// added last, therefore takes the top 24 pixels before the two Fill controls share the
        /// rest, and visibility decides which of those two shows. Within the strip, Maximize is
        /// docked first at the far right, so the buttons read Minimize, Restore, Maximize from left
        /// to right.
        /// </summary>
        private void InitializeComponent() {
            this.messageView_ = new UIMessageView();
            this.webView_ = new ExWebControl();
            this.pnlButtons_ = new PanelControl();
            this.btnMinimize_ = new SimpleButton();
            this.btnRestore_ = new SimpleButton();
            this.btnMaximize_ = new SimpleButton();
            this.SuspendLayout();

            this.btnMaximize_.Text = "Maximize";
            this.btnMaximize_.Dock = DockStyle.Right;
            this.btnMaximize_.Width = 70;
            this.btnMaximize_.Click += delegate(object sender, EventArgs e) { State = ViewState.Maximized; Raise(MaximizeClicked); };
            this.btnRestore_.Text = "Restore";
            this.btnRestore_.Dock = DockStyle.Right;
            this.btnRestore_.Width = 70;
            this.btnRestore_.Click += delegate(object sender, EventArgs e) { State = ViewState.Standard; Raise(RestoreClicked); };
            this.btnMinimize_.Text = "Minimize";
            this.btnMinimize_.Dock = DockStyle.Right;
            this.btnMinimize_.Width = 70;
            this.btnMinimize_.Click += delegate(object sender, EventArgs e) { State = ViewState.Minimized; Raise(MinimizeClicked); };

            this.pnlButtons_.Dock = DockStyle.Top;
            this.pnlButtons_.Height = 24;
            this.pnlButtons_.Visible = false;
            this.pnlButtons_.Controls.Add(this.btnMinimize_);
            this.pnlButtons_.Controls.Add(this.btnRestore_);
            this.pnlButtons_.Controls.Add(this.btnMaximize_);

            this.messageView_.Dock = DockStyle.Fill;
            this.webView_.Dock = DockStyle.Fill;
            this.webView_.Visible = false;

            this.Controls.Add(this.webView_);
            this.Controls.Add(this.messageView_);
            this.Controls.Add(this.pnlButtons_);
            this.Size = new Size(500, 400);
            this.ResumeLayout(false);
        }

        public override void Initialize(IShell shell) {
            base.Initialize(shell);
            // The message control gets the same shell the base was initialized with.
            messageView_.Shell = shell;
        }

        /// <summary>
        /// Save and Print of the File menu and bar act on the message shown here: the shell's
        /// command processor takes the items of those names for these commands.
        /// </summary>
        protected override void OnPrepareView() {
            // Both commands target messageView_ even while the browser control is showing HTML or
            // a note.
            AddCommands(new ICommand[] {
                FileCommand("&Save", delegate(object sender, UIMessageView view, ICommandContext context) { view.SaveMessage(); return null; }),
                FileCommand("&Print", delegate(object sender, UIMessageView view, ICommandContext context) { view.PrintMessage(false); return null; }) });
        }

        /// <summary>
        /// The command is placed on both the menu and the toolbar named File, and the callback's
        /// view parameter is typed UIMessageView to match the messageView_ bound here.
        /// </summary>
        private ICommand FileCommand(string name, CommandEventHandler<UIMessageView> callback) {
            Command command = new Command(name);
            command.Location = CommandLocation.Menu | CommandLocation.ToolBar;
            command.ToolbarName = "File";
            return new ExecutableCommand<UIMessageView>(command, callback, messageView_);
        }

        public bool InGoAway {
            get { return inGoAway_; }
            set { inGoAway_ = value; }
        }

        public ViewState State {
            get { return state_; }
            set { state_ = value; }
        }

        public ViewShowMode ShowMode {
            get { return showMode_; }
        }

        public bool InTimeGrid {
            get { return inTimeGrid_; }
            set { inTimeGrid_ = value; }
        }

        public string Url {
            get { return url_; }
        }

        public void ShowMessage(IMessage message, bool showWindowControls) {
            // Only this method shows or hides the window buttons, so they keep their last setting
            // through the other Show methods.
            pnlButtons_.Visible = showWindowControls;
            showMode_ = ViewShowMode.Message;
            url_ = string.Empty;
            webView_.Visible = false;
            messageView_.Visible = true;
            messageView_.ShowMessage(message);
        }

        /// <summary>
        /// A web page opens in the system browser, as the embedded browser cannot render one here.
        /// </summary>
        public void ShowWeb(string url, bool setHome) {
            // Mode and URL are set before the launch, so they hold whether or not Process.Start
            // succeeds; on success the visible control is left as it was.
            showMode_ = ViewShowMode.Web;
            url_ = url;
            try {
                // Process.Start with a URL hands it to the system's default handler, and throws
                // when none can take it.
                Process.Start(url);
            } catch(Exception e) {
                BugTracker.Logger.Error("Could not open " + url, e);
                // As a fallback, a page holding a single link to the URL is shown, captioned with
                // the URL itself.
                ShowHtml(string.Format("<html><body><a href=\"{0}\">{0}</a></body></html>", url), url);
                // ShowHtml has just set the mode to Html; it goes back to Web so ShowMode reports
                // what was asked for.
                showMode_ = ViewShowMode.Web;
            }
        }

        public void ShowWebMaximized(string url) {
            // The state is set before ShowWeb runs, and no MaximizeClicked event is raised, unlike
            // with the Maximize button.
            State = ViewState.Maximized;
            ShowWeb(url, false);
        }

        public void ShowHtml(string html, string optionalCaption) {
            showMode_ = ViewShowMode.Html;
            messageView_.Visible = false;
            webView_.Visible = true;
            // The caption goes through MessageViewHelper.HtmlEncode while html is placed unchanged
            // after it; a null or empty caption leaves html untouched.
            if(!string.IsNullOrEmpty(optionalCaption)) {
                html = string.Format("<html><body><strong>{0}</strong><br />{1}</body></html>",
                    MessageViewHelper.HtmlEncode(optionalCaption), html);
            }
            webView_.LoadHtmlIntoBrowser(html);
        }

        public void ShowNote(string subject, string body) {
            // A null body becomes empty before conversion, and the subject becomes the caption.
            // The mode is set afterwards, because ShowHtml leaves it at Html.
            ShowHtml(messageView_.TextToHtml(body == null ? string.Empty : body), subject);
            showMode_ = ViewShowMode.Note;
        }

        public void QueueCacheRequest(string url, string urlDocumentId) {
            throw new NotImplementedException("Caching web pages is not implemented");
        }

        public void QueueOfflineRequest(string url, string urlDocumentId) {
            throw new NotImplementedException("Offline web pages are not implemented");
        }

        /// <summary>
        /// The event's delegate arrives as a parameter, so the null check and the call both see the
        /// same list of handlers.
        /// </summary>
        private void Raise(EventHandler handler) {
            if(handler != null) {
                handler(this, EventArgs.Empty);
            }
        }
    }
}
