using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Velnelin.Application.UI.Controls
{
    /// <summary>
    /// Hosts wizard pages one at a time under a caption (page header and description) with Back,
    /// Next, Finish and Cancel buttons. It is a control, so a host can embed it in its own layout.
    /// Next and Finish ask the current page AllowNext first; a refusal raises TransitionCanceled
    /// instead of moving on.
    /// </summary>
    public class WizardForm : UserControl, IWizard
    {
        private List<IWizardPage> pages_ = new List<IWizardPage>();
        private List<IWizardPage> initialized_ = new List<IWizardPage>();
        private int current_ = -1;
        private object state_;
        private object context_;

        private Panel pnlCaption;
        private Label lblHeader;
        private Label lblDescription;
        private Panel pnlPage;
        private Panel pnlButtons;
        private Button btnBack;
        private Button btnNext;
        private Button btnFinish;
        private Button btnCancel;

        public event EventHandler<WizardActionEventArgs> Action;
        public event EventHandler<WizardTransitionCanceledEventArgs> TransitionCanceled;

        public WizardForm()
        {
            InitializeComponent();
        }

        public string Title
        {
            get { return Text; }
            set { Text = value; }
        }

        public IList<IWizardPage> Pages
        {
            get { return pages_; }
        }

        public object State
        {
            get { return state_; }
            set { state_ = value; }
        }

        public object Context
        {
            get { return context_; }
            set { context_ = value; }
        }

        public T TypedState<T>()
        {
            return (T)state_;
        }

        public T TypedContext<T>()
        {
            return (T)context_;
        }

        public Control UserInterface
        {
            get { return this; }
        }

        public IWizardPage CurrentPage
        {
            get { return current_ >= 0 && current_ < pages_.Count ? pages_[current_] : null; }
        }

        public void Start()
        {
            current_ = -1;
            if (pages_.Count > 0)
                ShowPage(0);
        }

        private void ShowPage(int index)
        {
            IWizardPage page = pages_[index];
            if (!initialized_.Contains(page))
            {
                page.Initialize(this);
                initialized_.Add(page);
            }
            current_ = index;

            pnlPage.SuspendLayout();
            pnlPage.Controls.Clear();
            Control ui = page as Control;
            if (ui != null)
            {
                ui.Dock = DockStyle.Fill;
                pnlPage.Controls.Add(ui);
            }
            pnlPage.ResumeLayout();

            lblHeader.Text = (page.Header ?? string.Empty).Replace("&", string.Empty);
            lblDescription.Text = page.Description ?? string.Empty;
            page.Activate();
            UpdateButtons();
        }

        private void UpdateButtons()
        {
            btnBack.Enabled = current_ > 0;
            btnNext.Enabled = current_ < pages_.Count - 1;
            btnFinish.Enabled = current_ == pages_.Count - 1;
        }

        private bool LeaveCurrent()
        {
            IWizardPage page = CurrentPage;
            object culprit;
            if (page != null && !page.AllowNext(out culprit))
            {
                if (TransitionCanceled != null)
                    TransitionCanceled(this, new WizardTransitionCanceledEventArgs(page, culprit));
                return false;
            }
            return true;
        }

        private void OnAction(WizardAction action)
        {
            if (Action != null)
                Action(this, new WizardActionEventArgs(action));
        }

        public void Back()
        {
            if (current_ <= 0)
                return;
            ShowPage(current_ - 1);
            OnAction(WizardAction.Back);
        }

        public void Next()
        {
            if (current_ >= pages_.Count - 1 || !LeaveCurrent())
                return;
            ShowPage(current_ + 1);
            OnAction(WizardAction.Next);
        }

        public void Finish()
        {
            if (!LeaveCurrent())
                return;
            OnAction(WizardAction.Finish);
        }

        public void Cancel()
        {
            OnAction(WizardAction.Cancel);
        }

        private void InitializeComponent()
        {
            this.pnlCaption = new Panel();
            this.lblHeader = new Label();
            this.lblDescription = new Label();
            this.pnlPage = new Panel();
            this.pnlButtons = new Panel();
            this.btnBack = new Button();
            this.btnNext = new Button();
            this.btnFinish = new Button();
            this.btnCancel = new Button();
            this.SuspendLayout();

            this.lblHeader.Dock = DockStyle.Top;
            this.lblHeader.Height = 20;
            this.lblHeader.Font = new Font(this.Font, FontStyle.Bold);
            this.lblDescription.Dock = DockStyle.Fill;
            this.pnlCaption.Dock = DockStyle.Top;
            this.pnlCaption.Height = 46;
            this.pnlCaption.Padding = new Padding(8, 4, 8, 4);
            this.pnlCaption.BackColor = SystemColors.Window;
            this.pnlCaption.Controls.Add(this.lblDescription);
            this.pnlCaption.Controls.Add(this.lblHeader);

            this.pnlPage.Dock = DockStyle.Fill;
            this.pnlPage.Padding = new Padding(8);

            this.btnBack.Text = "< &Back";
            this.btnNext.Text = "&Next >";
            this.btnFinish.Text = "&Finish";
            this.btnCancel.Text = "Cancel";
            Button[] buttons = new Button[] { this.btnCancel, this.btnFinish, this.btnNext, this.btnBack };
            this.pnlButtons.Dock = DockStyle.Bottom;
            this.pnlButtons.Height = 36;
            this.pnlButtons.Width = 460;
            for (int i = 0; i < buttons.Length; ++i)
            {
                buttons[i].Size = new Size(80, 24);
                buttons[i].Anchor = AnchorStyles.Right | AnchorStyles.Top;
                buttons[i].Location = new Point(this.pnlButtons.Width - (i + 1) * 86, 6);
                this.pnlButtons.Controls.Add(buttons[i]);
            }
            this.btnBack.Click += delegate { Back(); };
            this.btnNext.Click += delegate { Next(); };
            this.btnFinish.Click += delegate { Finish(); };
            this.btnCancel.Click += delegate { Cancel(); };

            this.Controls.Add(this.pnlPage);
            this.Controls.Add(this.pnlButtons);
            this.Controls.Add(this.pnlCaption);
            this.Name = "WizardForm";
            this.Size = new Size(460, 360);
            this.ResumeLayout(false);
        }
    }
}
