/*
 * A small fixed tool window with a label and a progress bar whose position moves back and forth to
 * show that work is going on. The title constructor starts a background thread that waits until
 * its stop signal is set, posting one bar update to the UI thread every 500 ms. Done or Dispose
 * sets the signal and joins the thread.
 */
using System.Drawing;
using System.Windows.Forms;
using System.Threading;

using DevExpress.XtraEditors;

namespace Velnelin.Application.UI
{
    public class EndlessProgressForm : XtraForm
    {
        private System.Windows.Forms.Label title_;
        private DevExpress.XtraEditors.ProgressBarControl progress_;

        protected override void Dispose(bool disposing)
        {
        	// The timer thread is stopped before the form is torn down, so it stops posting
        	// updates to the bar.
        	if (disposing && timerThread_ != null && timerThread_.IsAlive)
        	{
        		Done();
        	}
        	if (disposing && components != null)
        	{
        		components.Dispose();
        	}
        	base.Dispose(disposing);
        }
        
        private void InitializeComponent() 
        {
        	System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EndlessProgressForm));
        	this.title_ = new System.Windows.Forms.Label();
        	this.progress_ = new DevExpress.XtraEditors.ProgressBarControl();
        	((System.ComponentModel.ISupportInitialize)(this.progress_.Properties)).BeginInit();
        	this.SuspendLayout();
        	// 
        	// title_
        	// 
        	this.title_.AutoSize = true;
        	this.title_.Location = new System.Drawing.Point(12, 9);
        	this.title_.Name = "title_";
        	this.title_.Size = new System.Drawing.Size(77, 13);
        	this.title_.TabIndex = 0;
        	this.title_.Text = "Please, wait...";
        	// 
        	// progress_
        	// 
        	this.progress_.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
        	this.progress_.Location = new System.Drawing.Point(15, 25);
        	this.progress_.Name = "progress_";
        	this.progress_.Properties.AllowFocused = false;
        	this.progress_.Properties.Step = 1;
        	this.progress_.Size = new System.Drawing.Size(251, 18);
        	this.progress_.TabIndex = 1;
        	this.progress_.TabStop = false;
        	// 
        	// EndlessProgressForm
        	// 
        	this.ClientSize = new System.Drawing.Size(278, 57);
        	this.ControlBox = false;
        	this.Controls.Add(this.progress_);
        	this.Controls.Add(this.title_);
        	this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
        	this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
        	this.Name = "EndlessProgressForm";
        	this.ShowInTaskbar = false;
        	this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
        	this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
        	this.Text = "EndlessProgressForm";
        	((System.ComponentModel.ISupportInitialize)(this.progress_.Properties)).EndInit();
        	this.ResumeLayout(false);
        	this.PerformLayout();
        }

        
        private System.ComponentModel.IContainer components = null;

        public EndlessProgressForm()
        {
            InitializeComponent();
        }

        public EndlessProgressForm(string title)
            : this()
        {
            Core.Utility.EnsureNotNull(title, "title");
            // The title becomes the window caption; the label keeps its designer text.
            Text = title;

            this.moveForward_ = true;

            this.ready_ = new AutoResetEvent(false);
            this.stop_ = new ManualResetEvent(false);
            timerThread_ = new Thread(new ThreadStart(OnThreadStart));
            timerThread_.Start();
            // The constructor blocks until the thread has started. The event is then closed
            // because nothing uses it afterwards.
            ready_.WaitOne();
            ready_.Close();
            System.Windows.Forms.Application.DoEvents();
        }

        /// <summary>
        /// Join comes before Close so the thread never waits on a closed handle. Done is reached
        /// only through the title constructor's thread.
        /// </summary>
        public void Done()
        {
            stop_.Set();
            timerThread_.Join();
            stop_.Close();
        }

        private void OnThreadStart()
        {
            ready_.Set();
            int timeout = 500;
            // Each 500 ms timeout without a stop signal produces one tick.
            while (!stop_.WaitOne(timeout, false))
            {
                // The bar belongs to the UI thread, so each tick is marshalled there with BeginInvoke.
                progress_.BeginInvoke(new DeferredCall(UpdateUi));
            }
        }

        /// <summary>
        /// Moves the bar one step per tick until it reaches Maximum, then back down to Minimum, and
        /// repeats.
        /// </summary>
        private void UpdateUi()
        {
            if (moveForward_)
            {
                if (++progress_.Position == progress_.Properties.Maximum)
                {
                    moveForward_ = false;
                }
            }
            else
            {
                if (--progress_.Position == progress_.Properties.Minimum)
                {
                    moveForward_ = true;
                }
            }
            System.Windows.Forms.Application.DoEvents();
        }
        private Thread timerThread_;
        private AutoResetEvent ready_;
        private ManualResetEvent stop_;
        private bool moveForward_;
    }
}
