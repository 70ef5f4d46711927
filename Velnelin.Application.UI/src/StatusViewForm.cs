/*
 * Shows one row per running operation in a separate window and hands each row to its caller as an
 * IStatusViewItem, which the caller then updates. The form and its rows can be called from any
 * thread. Each member that touches controls, except FocusView, passes the work to the UI thread
 * through a blocking Invoke, so the change is in place when the call returns. Removing the row
 * that empties the list raises ViewEmpty. When the user closes the window it is only hidden, and
 * ShowView places it against the lower right corner of the main window.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Velnelin.Application.ObjectModel;

namespace Velnelin.Application.UI
{
    /// <summary>
    /// Status window: one row per running operation (description, progress bar, Cancel).
    /// Closing the window only hides it.
    /// </summary>
    public class StatusViewForm : XtraForm, IStatusView
    {
        /// <summary>
        /// Rows stack top-down without wrapping, and the panel scrolls once they outgrow the
        /// window.
        /// </summary>
        private readonly FlowLayoutPanel panel_ = new FlowLayoutPanel();
        /// <summary>
        /// Holds only the rows this form created; RemoveStatusItem uses it to ignore foreign or
        /// already-removed items.
        /// </summary>
        private readonly List<StatusViewItem> items_ = new List<StatusViewItem>();
        private IShell shell_;

        public event EventHandler ViewEmpty;
        public event EventHandler<CommandRequestEventArgs> CommandRequested;
        public event EventHandler<EventArgs> SignalAttention;

        public StatusViewForm()
        {
            Text = "Velnelin - Status";
            ClientSize = new Size(420, 200);
            ShowInTaskbar = false;
            MinimizeBox = false;
            MaximizeBox = false;
            StartPosition = FormStartPosition.Manual;
            panel_.Dock = DockStyle.Fill;
            panel_.FlowDirection = FlowDirection.TopDown;
            panel_.WrapContents = false;
            panel_.AutoScroll = true;
            Controls.Add(panel_);
        }

        #region IStatusView

        public IStatusViewItem AddStatusItem()
        {
            if (InvokeRequired)
            {
                // Invoke blocks, so the row is already in the panel when the caller gets the item.
                return (IStatusViewItem)Invoke(new Func<IStatusViewItem>(AddStatusItem));
            }
            StatusViewItem item = new StatusViewItem(this);
            items_.Add(item);
            panel_.Controls.Add(item.Row);
            return item;
        }

        public void RemoveStatusItem(IStatusViewItem item)
        {
            if (InvokeRequired)
            {
                Invoke(new Action<IStatusViewItem>(RemoveStatusItem), item);
                return;
            }
            StatusViewItem svi = item as StatusViewItem;
            // An item from another implementation, or one removed before, returns here without
            // touching the panel or raising ViewEmpty.
            if (svi == null || !items_.Remove(svi))
            {
                return;
            }
            panel_.Controls.Remove(svi.Row);
            svi.Row.Dispose();
            // ViewEmpty fires only on the removal that leaves the list empty, so it fires once per
            // emptying.
            if (items_.Count == 0 && ViewEmpty != null)
            {
                ViewEmpty(this, EventArgs.Empty);
            }
        }

        #endregion

        #region IView

        public void Initialize(IShell shell)
        {
            shell_ = shell;
        }

        public Control UserInterface
        {
            get { return this; }
        }

        public void PrepareView()
        {
        }

        public void ShowView()
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(ShowView));
                return;
            }
            // Placement happens only when the window becomes visible, so a shown window the user
            // has moved stays where it is.
            if (!Visible)
            {
                // Without Initialize or a Form main window, StartPosition.Manual keeps the current
                // Location.
                Form owner = shell_ != null ? shell_.MainWindow as Form : null;
                if (owner != null)
                {
                    Rectangle b = owner.Bounds;
                    // Width and Height include the frame, not just the 420x200 client area. For
                    // example, with owner bounds ending at 1200,800 and a 436x239 window, the form
                    // goes to 748,529. A small owner clamps the result at 0.
                    Location = new Point(Math.Max(0, b.Right - Width - 16), Math.Max(0, b.Bottom - Height - 32));
                    Owner = owner;
                }
                Show();
            }
        }

        public void HideView()
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(HideView));
                return;
            }
            Hide();
        }

        public void FocusView()
        {
            Activate();
        }

        public void ReactToFocus(bool flag)
        {
        }

        #endregion

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            if (e.CloseReason == CloseReason.UserClosing)
            {
                // Only a user close is turned into a hide; closes from shutdown or
                // Application.Exit go ahead.
                e.Cancel = true;
                Hide();
            }
            base.OnFormClosing(e);
        }

        /// <summary>
        /// One row of the status window.
        /// </summary>
        private sealed class StatusViewItem : IStatusViewItem
        {
            internal readonly Panel Row = new Panel();
            private readonly Label label_ = new Label();
            private readonly ProgressBar bar_ = new ProgressBar();
            private readonly SimpleButton cancel_ = new SimpleButton();
            /// <summary>
            /// Used only to test for and reach the UI thread.
            /// </summary>
            private readonly Control owner_;
            private string description_ = string.Empty;

            public event EventHandler Cancelled;

            internal StatusViewItem(Control owner)
            {
                owner_ = owner;
                Row.Size = new Size(390, 46);
                label_.Location = new Point(0, 2);
                label_.Size = new Size(390, 16);
                label_.AutoEllipsis = true;
                bar_.Location = new Point(0, 20);
                bar_.Size = new Size(305, 18);
                cancel_.Text = "Cancel";
                cancel_.Location = new Point(312, 18);
                cancel_.Size = new Size(75, 22);
                cancel_.Click += delegate
                {
                    // Disabled before raising, so one item raises Cancelled at most once from
                    // clicks.
                    cancel_.Enabled = false;
                    if (Cancelled != null)
                    {
                        Cancelled(this, EventArgs.Empty);
                    }
                };
                Row.Controls.Add(label_);
                Row.Controls.Add(bar_);
                Row.Controls.Add(cancel_);
            }

            private void OnUi(MethodInvoker call)
            {
                if (owner_.InvokeRequired)
                {
                    // Control.Invoke blocks the calling thread until the UI thread has run the
                    // change.
                    owner_.Invoke(call);
                }
                else
                {
                    call();
                }
            }

            public string Description
            {
                get { return description_; }
                set
                {
                    // Null is stored as an empty string, so later labels never show "null"-based
                    // text.
                    description_ = value ?? string.Empty;
                    OnUi(delegate { label_.Text = description_; });
                }
            }

            public int Min
            {
                get { return bar_.Minimum; }
                set { OnUi(delegate { bar_.Minimum = value; }); }
            }

            public int Max
            {
                get { return bar_.Maximum; }
                set { OnUi(delegate { bar_.Maximum = value; }); }
            }

            public int CurrentProgress
            {
                get { return bar_.Value; }
                // ProgressBar.Value throws outside Minimum..Maximum, so the value is clamped
                // first. With a range of 0..100, 150 becomes 100 and -5 becomes 0.
                set { OnUi(delegate { bar_.Value = Math.Max(bar_.Minimum, Math.Min(bar_.Maximum, value)); }); }
            }

            public void SetMarquee(string text)
            {
                OnUi(delegate
                {
                    bar_.Style = ProgressBarStyle.Marquee;
                    // The description itself is unchanged. For example, "Sending" with "3 of 5"
                    // shows "Sending: 3 of 5", and SetNormal goes back to "Sending".
                    label_.Text = string.IsNullOrEmpty(text) ? description_ : description_ + ": " + text;
                });
            }

            public void SetNormal()
            {
                OnUi(delegate
                {
                    bar_.Style = ProgressBarStyle.Blocks;
                    label_.Text = description_;
                });
            }

            public void SetError(string reason)
            {
                OnUi(delegate
                {
                    bar_.Style = ProgressBarStyle.Blocks;
                    // The red colour stays through later SetNormal or Description calls, which
                    // change only the text.
                    label_.ForeColor = Color.Red;
                    label_.Text = description_ + ": " + reason;
                    cancel_.Enabled = false;
                });
            }
        }
    }
}
