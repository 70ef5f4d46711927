/*
 * A separate top-level window that shows one mail message in a view taken from the view repository
 * plugin. The view is created, initialized and docked only on the first ShowMessage call, and
 * later calls reuse it, replacing only the title and the message shown. Dispose releases the view
 * together with the form.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Velnelin.Core;
using Velnelin.Application.ObjectModel;

namespace Velnelin.Application.UI.Controls
{
    /// <summary>
    /// A window of its own showing one message through the message view of the view repository.
    /// </summary>
    public class UIMessageWindow : XtraForm
    {
        private readonly IShell shell_;
        private IMailMessageView view_;

        public UIMessageWindow(IShell shell)
        {
            shell_ = shell;
            ClientSize = new Size(640, 480);
            StartPosition = FormStartPosition.CenterScreen;
            ShowInTaskbar = true;
            Text = "Velnelin";
        }

        /// <summary>
        /// Shows the window with the message.
        /// </summary>
        public void ShowMessage(IMessage message)
        {
            // Setup order: Initialize with the shell first, then dock and add the control, and
            // finally PrepareView.
            if (view_ == null)
            {
                IViewRepository views = shell_.ConfigurationManager.PluginContext.GetPlugin<IViewRepository>();
                view_ = views.CreateView<IMailMessageView>();
                view_.Initialize(shell_);
                Control ui = view_.UserInterface;
                ui.Dock = DockStyle.Fill;
                Controls.Add(ui);
                view_.PrepareView();
            }
            Text = string.Format("{0} - Velnelin", message.Subject);
            view_.ShowMessage(message, false);
            // The message is loaded before Show. ShowView runs once the form is visible, and
            // Activate brings an already open window to the front.
            Show();
            view_.ShowView();
            Activate();
        }

        protected override void Dispose(bool disposing)
        {
            // The view exists only after a first ShowMessage. Nulling it keeps a second Dispose
            // from reaching it again.
            if (disposing && view_ != null)
            {
                view_.Dispose();
                view_ = null;
            }
            base.Dispose(disposing);
        }
    }
}
