/*
 * Splash window showing the product name, the version and a status line. Its message loop runs on
 * the thread that created it. ShowMessage and the explicit ILoadTimeShell Hide and Show therefore
 * check InvokeRequired and re-enter through Invoke when called from another thread. Closing the
 * form sets StoppedHandle, if one was assigned, so a waiting thread learns that the window is
 * gone.
 */
using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

using Velnelin.Core;


namespace Velnelin.Application.UI.Main
{
    /// <summary>
    /// The window shown while the program loads. It runs its own message loop on the thread that
    /// creates it (EntryPoint.StartSplash); the loading thread talks to it through ILoadTimeShell,
    /// whose calls are marshalled to that thread, and closes it with SelfClose.
    /// </summary>
    public class SplashScreen : Form, ILoadTimeShell
    {
        private Label lblTitle;
        private Label lblVersion;
        private Label lblMessage;
        private AutoResetEvent stoppedHandle_ = null;

        public SplashScreen()
        {
            InitializeComponent();

            // If the build information cannot be read, the error is only logged and the labels
            // keep the text set in InitializeComponent.
            try
            {
                BuildTagAttribute bt = Utility.GetBuildInfo();
                lblTitle.Text = bt.ApplicationName;
                lblVersion.Text = string.Format("Version {0}", bt.Version.ToString(2));
            }
            catch (Exception e)
            {
                BugTracker.Logger.ErrorFormat("Exception caught: {0}", e.ToString());
            }
        }

        /// <summary>
        /// Set when the window has closed.
        /// </summary>
        public AutoResetEvent StoppedHandle
        {
            get { return stoppedHandle_; }
            set { stoppedHandle_ = value; }
        }

        /// <summary>
        /// Closes the window; called through Invoke from the loading thread.
        /// </summary>
        public void SelfClose(object sender, EventArgs e)
        {
            Close();
        }

        public void ShowMessage(string text)
        {
            if (InvokeRequired)
            {
                // Invoke waits for the UI thread, so the call returns only after the label has
                // changed.
                Invoke(new Action<string>(ShowMessage), text);
                return;
            }
            lblMessage.Text = text;
            // Refresh repaints the label at once instead of waiting for the next paint message.
            lblMessage.Refresh();
        }

        void ILoadTimeShell.Hide()
        {
            if (InvokeRequired)
            {
                // Hide here resolves to the public Form.Hide, not this explicit interface method,
                // so the marshalled call does not loop back here.
                Invoke(new MethodInvoker(Hide));
                return;
            }
            Hide();
        }

        void ILoadTimeShell.Show()
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(Show));
                return;
            }
            Show();
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            // The handle is set after base processing, so a waiting thread resumes only once the
            // FormClosed handlers have run.
            base.OnFormClosed(e);
            if (stoppedHandle_ != null)
            {
                stoppedHandle_.Set();
            }
        }

        private void InitializeComponent()
        {
            this.lblTitle = new Label();
            this.lblVersion = new Label();
            this.lblMessage = new Label();
            this.SuspendLayout();
            // 
            // lblTitle
            // 
            this.lblTitle.Font = new Font("Tahoma", 20F, FontStyle.Bold);
            this.lblTitle.Location = new Point(20, 30);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new Size(360, 40);
            this.lblTitle.Text = "Velnelin";
            // 
            // lblVersion
            // 
            this.lblVersion.Font = new Font("Tahoma", 8F);
            this.lblVersion.Location = new Point(22, 72);
            this.lblVersion.Name = "lblVersion";
            this.lblVersion.Size = new Size(360, 16);
            // 
            // lblMessage
            // 
            this.lblMessage.Font = new Font("Tahoma", 8F);
            this.lblMessage.Location = new Point(22, 150);
            this.lblMessage.Name = "lblMessage";
            this.lblMessage.Size = new Size(360, 16);
            this.lblMessage.Text = "Starting...";
            // 
            // SplashScreen
            // 
            this.BackColor = Color.White;
            this.ClientSize = new Size(400, 180);
            this.Controls.Add(this.lblTitle);
            this.Controls.Add(this.lblVersion);
            this.Controls.Add(this.lblMessage);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.ControlBox = false;
            this.Name = "SplashScreen";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Velnelin";
            this.TopMost = true;
            this.ResumeLayout(false);
        }
    }
}
