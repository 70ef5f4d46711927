/*
 * Hosts a sequence of wizard pages in one control and moves between them with four buttons. Pages
 * added through Pages pass through PageCollection.InsertItem to OnPageAdded, which initializes
 * each one with this wizard and stacks it hidden in pnlPage. OnLoad shows the first page. ShowPage
 * activates a page, swaps visibility, updates the header and sets which buttons are enabled. Next
 * and Finish first ask the current page through MayLeave, which raises TransitionCanceled on a
 * refusal. Each step taken raises Action; Finish and Cancel only report, and closing is left to
 * the subscriber.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace Velnelin.Application.UI.Controls
{
    /// <summary>
    /// A wizard laid out as a control, so a view can host it in place of its own content (or a
    /// form can hold it): title and page header on top, the current page in the middle, and
    /// Back, Next, Finish and Cancel below. Next and Finish go on only when the page allows it.
    /// </summary>
    public class WizardForm : UserControl, IWizard
    {
        /// <summary>
        /// The pages; a page added is initialized with the wizard and hosted by it.
        /// </summary>
        private sealed class PageCollection : Collection<IWizardPage>
        {
            private readonly WizardForm owner_;

            internal PageCollection(WizardForm owner)
            {
                owner_ = owner;
            }

            /// <summary>
            /// Collection&lt;T&gt;.Add and Insert both land here, so each page added that way is
            /// initialized and hosted.
            /// </summary>
            protected override void InsertItem(int index, IWizardPage item)
            {
                base.InsertItem(index, item);
                owner_.OnPageAdded(item);
            }
        }

        private readonly PageCollection pages_;
        private object state_;
        private object context_;
        /// <summary>
        /// -1 means no page has been shown yet; OnLoad relies on this to show page 0 once.
        /// </summary>
        private int current_ = -1;

        private Panel pnlHeader;
        private Label lblTitle;
        private Label lblHeader;
        private Label lblDescription;
        private Panel pnlPage;
        private Panel pnlButtons;
        private SimpleButton btnBack;
        private SimpleButton btnNext;
        private SimpleButton btnFinish;
        private SimpleButton btnCancel;

        public event EventHandler<WizardActionEventArgs> Action;
        public event EventHandler<WizardTransitionCanceledEventArgs> TransitionCanceled;

        public WizardForm()
        {
            pages_ = new PageCollection(this);
            InitializeComponent();
            btnBack.Click += new EventHandler(btnBack_Click);
            btnNext.Click += new EventHandler(btnNext_Click);
            btnFinish.Click += new EventHandler(btnFinish_Click);
            btnCancel.Click += new EventHandler(btnCancel_Click);
        }

        public string Title
        {
            get { return lblTitle.Text; }
            set { lblTitle.Text = value; }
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

        /// <summary>
        /// The cast throws if State holds another type, and a null State with a value type T throws
        /// as well.
        /// </summary>
        public T TypedState<T>()
        {
            return (T)state_;
        }

        public T TypedContext<T>()
        {
            return (T)context_;
        }

        /// <summary>
        /// The page shown, or null before the wizard is shown.
        /// </summary>
        public IWizardPage CurrentPage
        {
            // The range check returns null while current_ is -1 and also if current_ is past the
            // end of the list.
            get { return current_ >= 0 && current_ < pages_.Count ? pages_[current_] : null; }
        }

        void OnPageAdded(IWizardPage page)
        {
            page.Initialize(this);
            // A page that is not a Control is still initialized but gets no place in pnlPage.
            Control control = page as Control;
            if (control != null)
            {
                control.Dock = DockStyle.Fill;
                control.Visible = false;
                pnlPage.Controls.Add(control);
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // Pages added after the load are not shown automatically.
            if (current_ < 0 && pages_.Count > 0)
            {
                ShowPage(0);
            }
        }

        void ShowPage(int index)
        {
            // The previous page is read before current_ changes, so it can be hidden below.
            IWizardPage previous = CurrentPage;
            current_ = index;
            IWizardPage page = pages_[index];
            // The page fills itself before it is seen.
            page.Activate();
            Control old = previous as Control;
            // When the same page is shown again, it is not hidden and then shown.
            if (old != null && previous != page)
            {
                old.Visible = false;
            }
            Control control = page as Control;
            if (control != null)
            {
                control.Visible = true;
                // All pages fill the same panel, so bringing this one to the front puts it on top
                // of the others.
                control.BringToFront();
            }
            lblHeader.Text = page.Header;
            lblDescription.Text = page.Description;
            // With 3 pages, index 0 gives Back off, Next on, Finish off, and index 2 gives Back
            // on, Next off, Finish on; a single page gets only Finish.
            btnBack.Enabled = index > 0;
            btnNext.Enabled = index < pages_.Count - 1;
            btnFinish.Enabled = index == pages_.Count - 1;
        }

        /// <summary>
        /// Asks the page shown whether it may be left forward; a refusal is reported.
        /// </summary>
        bool MayLeave()
        {
            IWizardPage page = CurrentPage;
            if (page == null)
            {
                return true;
            }
            object culprit;
            // The culprit is whatever the page sets, and it is passed unchanged to
            // TransitionCanceled handlers.
            if (page.AllowNext(out culprit))
            {
                return true;
            }
            // With no subscribers, a refusal is silent and the button press simply does nothing.
            if (TransitionCanceled != null)
            {
                TransitionCanceled(this, new WizardTransitionCanceledEventArgs(page, culprit));
            }
            return false;
        }

        void OnAction(WizardAction action)
        {
            if (Action != null)
            {
                Action(this, new WizardActionEventArgs(action));
            }
        }

        void btnBack_Click(object sender, EventArgs e)
        {
            // Going back never asks the page, and Action is raised after the new page is shown, so
            // handlers see the new CurrentPage.
            if (current_ > 0)
            {
                ShowPage(current_ - 1);
                OnAction(WizardAction.Back);
            }
        }

        void btnNext_Click(object sender, EventArgs e)
        {
            // The bound check comes first, so the page is not asked on the last page.
            if (current_ < pages_.Count - 1 && MayLeave())
            {
                ShowPage(current_ + 1);
                OnAction(WizardAction.Next);
            }
        }

        void btnFinish_Click(object sender, EventArgs e)
        {
            // Finish does not check the index, since ShowPage enables its button only on the last
            // page.
            if (MayLeave())
            {
                OnAction(WizardAction.Finish);
            }
        }

        void btnCancel_Click(object sender, EventArgs e)
        {
            OnAction(WizardAction.Cancel);
        }

        /// <summary>
        /// Docking is laid out from the control added last, so pnlHeader and pnlButtons claim their
        /// edges before pnlPage fills the rest; inside pnlHeader, lblTitle is added last and so
        /// sits on top.
        /// </summary>
        private void InitializeComponent()
        {
            this.pnlHeader = new Panel();
            this.lblTitle = new Label();
            this.lblHeader = new Label();
            this.lblDescription = new Label();
            this.pnlPage = new Panel();
            this.pnlButtons = new Panel();
            this.btnBack = new SimpleButton();
            this.btnNext = new SimpleButton();
            this.btnFinish = new SimpleButton();
            this.btnCancel = new SimpleButton();
            this.pnlHeader.SuspendLayout();
            this.pnlButtons.SuspendLayout();
            this.SuspendLayout();

            this.lblTitle.Dock = DockStyle.Top;
            this.lblTitle.Height = 24;
            this.lblTitle.Font = new Font("Tahoma", 12F);
            this.lblTitle.Name = "lblTitle";
            this.lblHeader.Dock = DockStyle.Top;
            this.lblHeader.Height = 18;
            this.lblHeader.Font = new Font("Tahoma", 8.25F, FontStyle.Bold);
            this.lblHeader.UseMnemonic = true;
            this.lblHeader.Name = "lblHeader";
            this.lblDescription.Dock = DockStyle.Top;
            this.lblDescription.Height = 18;
            this.lblDescription.Name = "lblDescription";
            this.pnlHeader.Controls.Add(this.lblDescription);
            this.pnlHeader.Controls.Add(this.lblHeader);
            this.pnlHeader.Controls.Add(this.lblTitle);
            this.pnlHeader.Dock = DockStyle.Top;
            this.pnlHeader.Height = 64;
            this.pnlHeader.Padding = new Padding(6, 4, 6, 0);
            this.pnlHeader.Name = "pnlHeader";

            this.pnlPage.Dock = DockStyle.Fill;
            this.pnlPage.Padding = new Padding(6);
            this.pnlPage.Name = "pnlPage";

            SimpleButton[] buttons = new SimpleButton[] { btnBack, btnNext, btnFinish, btnCancel };
            string[] captions = new string[] { "< &Back", "&Next >", "&Finish", "Cancel" };
            for (int i = 0; i < buttons.Length; i++)
            {
                buttons[i].Anchor = AnchorStyles.Top | AnchorStyles.Right;
                buttons[i].Size = new Size(75, 23);
                buttons[i].Text = captions[i];
                buttons[i].TabIndex = i;
                this.pnlButtons.Controls.Add(buttons[i]);
            }
            this.btnBack.Name = "btnBack";
            this.btnNext.Name = "btnNext";
            this.btnFinish.Name = "btnFinish";
            this.btnCancel.Name = "btnCancel";
            this.pnlButtons.Dock = DockStyle.Bottom;
            this.pnlButtons.Height = 37;
            this.pnlButtons.Name = "pnlButtons";
            this.pnlButtons.Resize += new EventHandler(pnlButtons_Resize);

            this.Controls.Add(this.pnlPage);
            this.Controls.Add(this.pnlButtons);
            this.Controls.Add(this.pnlHeader);
            this.Name = "WizardForm";
            this.Size = new Size(420, 320);
            this.pnlHeader.ResumeLayout(false);
            this.pnlButtons.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        void pnlButtons_Resize(object sender, EventArgs e)
        {
            // Buttons sit right-aligned in the order Back, Next, Finish, Cancel.
            int x = pnlButtons.ClientSize.Width - 8;
            // Laid out right to left from an 8-pixel margin with 6-pixel gaps: at width 420,
            // Cancel lands at x 337, Finish at 256, Next at 175 and Back at 94.
            SimpleButton[] buttons = new SimpleButton[] { btnCancel, btnFinish, btnNext, btnBack };
            foreach (SimpleButton button in buttons)
            {
                x -= button.Width;
                button.Location = new Point(x, 7);
                x -= 6;
            }
        }
    }
}
