/*
 * Hosts one TopicControl, filled to its bounds, so a topic can be viewed and edited. Initialize
 * copies the controller's topic name, description, linked contact and image into that child and
 * takes on its size limits. The read-only properties then read straight back from the child, so
 * they return whatever the user has edited. Subscribing to EditRuleClick also shows the child's
 * edit-rule element.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Velnelin.Core;
using Velnelin.Core.Contacts;

namespace Velnelin.Plugins.Rules.Views
{
	#region TopicView 

    public class TopicView : Velnelin.Application.ObjectModel.UserControlViewBase, ITopicView
	{
	    /// <summary>
	    /// The only child control, created in InitializeComponent; every property and the event
	    /// forward to it.
	    /// </summary>
	    private TopicControl topicCtl_;

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		#region public methods
		public TopicView()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

        public void Initialize(Velnelin.Application.ObjectModel.ITopicEditingController controller)
		{
		    ITopic t = controller.Topic;
            topicCtl_.TopicName = t.Name;
            topicCtl_.TopicDescription = t.Description;
            if(t.LinkedContact != null)
            {
                topicCtl_.Contact = t.LinkedContact;
            }
            else
            {
                // A topic with no linked contact still hands the child a new, empty Contact, so
                // the child always receives a non-null contact.
                topicCtl_.Contact = new Contact();
            }
            topicCtl_.Image = t.Image;

            // move the resize of 
            // of the child control
            // to the parent
            base.Size = topicCtl_.Size;
            this.MinimumSize = topicCtl_.MinimumSize;
            this.MaximumSize = topicCtl_.MaximumSize;
            // If the current size exceeds the child's maximum in either direction, the maximum
            // becomes the current size. For example, a maximum of 300x200 with a size of 400x250
            // becomes 400x250.
            if( ( MaximumSize.Width < Size.Width ) ||
                ( MaximumSize.Height < Size.Height ) )
            {
                this.MaximumSize= Size;
            }
        }

	    public event System.EventHandler EditRuleClick
	    {
	        // Adding any handler makes the edit-rule element visible; removing a handler never
	        // hides it again.
	        add { topicCtl_.EditRuleClick += value; topicCtl_.EditRuleVisible = true; }
	        remove { topicCtl_.EditRuleClick -= value; }
	    }

	    public ISupportContactPartRequests ContactPartRequests
	    {
	        get { return topicCtl_.ContactPartRequests; }
	    }

	    public IContact Contact
        {
            get { return topicCtl_.Contact; }
        }

        public string TopicName
        {
            get { return topicCtl_.TopicName; }
        }

        public string TopicDescription
        {
            get { return topicCtl_.TopicDescription; }
        }

        public System.Drawing.Image Image
        {
            get { return topicCtl_.Image; }
        }

        #endregion // public methods

        #region protected methods

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing && components != null )
                components.Dispose();
            base.Dispose( disposing );
        }

        #endregion // protected methods

        #region Windows Form Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            topicCtl_ = new TopicControl();
            SuspendLayout();
            // 
            // topicCtl_
            // 
            topicCtl_.Caption = "Create new topic";
            topicCtl_.Dock = DockStyle.Fill;
            topicCtl_.Location = new System.Drawing.Point(0, 0);
            topicCtl_.Name = "topicCtl_";
            topicCtl_.TabIndex = 0;
            topicCtl_.TopicDescription = "";
            topicCtl_.TopicName = "";
            // 
            // TopicView
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            Controls.Add(topicCtl_);
            Name = "TopicView";
            Size = topicCtl_.Size;
            ResumeLayout(false);
        }
        #endregion // Windows Form Designer generated code
    }

    #endregion // TopicView 
}
