/*
 * Hosts a WinForms and DevExpress editor where a user builds a simple message rule from a sender
 * or subject condition and a generate-event action, then exposes the choices through read-only
 * properties. Initialize(ITopicEditingController) reads the controller's rule: it picks up
 * existing subject, sender/from and generate-event parts, hands their word lists to the view,
 * chooses a run folder and sets the checkboxes. The condition and action checkbox handlers call
 * UpdateState, which enables dependent controls and the OK button. The Has* properties then read
 * validity back from that button. The word-list dialogs are given the view's collections, and on
 * OK the summary boxes are rebuilt with JoinPhrases.
 */
namespace Velnelin.Plugins.Rules.Views
{
    using System;
    using System.Drawing;
    using System.Text;
    using System.Windows.Forms;

    using DevExpress.XtraEditors;

    using Velnelin.Plugins.Rules.Shared;
    using Velnelin.Application.UI.Controls;
    using Velnelin.Application.ObjectModel;
    using Velnelin.Application;
    using Velnelin.Core;
    using Velnelin.Core.Topics;


    /// <summary>
    /// Edit rules in a simple manner (like in Outlook).
    /// </summary>
    public class SimpleRuleEditingView : UserControlViewBase, IRuleEditView
    {
        private DevExpress.XtraEditors.CheckEdit chkSender;
        private DevExpress.XtraEditors.CheckEdit chkSubject;
        private DevExpress.XtraEditors.GroupControl gcConditions;
        private TextBox txtSubject;
        private DevExpress.XtraEditors.SimpleButton btnPhrases;
        private DevExpress.XtraEditors.SimpleButton btnSenders;
        private DevExpress.XtraEditors.GroupControl gcActions;
        private DevExpress.XtraEditors.SimpleButton btnSelectFolder;
        private DevExpress.XtraEditors.CheckEdit chkMoveToFolder;
        private DevExpress.XtraEditors.CheckEdit chkGenerateEvent;
        private TextBox txtFolderName;
        private ImageList topicImageList;
        private DevExpress.XtraEditors.SimpleButton btnCancel;
        private DevExpress.XtraEditors.SimpleButton btnOK;
        private DevExpress.XtraEditors.CheckEdit chkRunInInboxNow;
        /// <summary>
        /// This read-only summary of the sender list is filled by JoinPhrases. If its text is
        /// empty, the sender condition does not count, even while chkSender is checked.
        /// </summary>
        private TextBox tagSender;
        private ImageList specialImageList;
        private DevExpress.XtraEditors.CheckEdit chkGenerateReverseEvent;
        private TextBox txtRuleName;
        private System.Windows.Forms.Label tagRuleName;
        private MiniEventDefinitionControl evtDefinition;

        public SimpleRuleEditingView()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();
            // Stays disabled until Initialize(ITopicEditingController) supplies a rule to edit.
            Enabled = false;
            // These start empty so that JoinPhrases and the word-list dialogs have a collection to
            // work on even when the loaded rule has no such condition.
            phrases_ = new StringCollection();
            senders_ = new StringCollection();
            runFolders_ = new FolderCollection();
            ParentChanged += OnParentChanged;            
        } // SimpleRuleEditingView


        /// <summary>
        /// Only the event editor is prepared here. The view stays disabled and the rule fields stay
        /// untouched until the controller overload runs.
        /// </summary>
        public override void Initialize(IShell shell)
        {
            // Without a controller the event editor shows the default descriptor.
            eventDesc_ = TopicEventMessageDescriptor.Default;
            evtDefinition.Initialize(eventDesc_);
        }


        /// <summary>
        /// The order matters. eventDesc_ must be set before the run-folder block reads
        /// SourceFolderId, and UpdateState runs last because each Checked assignment above fires a
        /// handler that sees only part of the state.
        /// </summary>
        public void Initialize(ITopicEditingController controller)
        {
            IRule rule = controller.CurrentlyEditedRule;
            tid_ = controller.CurrentlyEditedTopicEventItemDescriptor;
            Enabled = true;
            eventDesc_ = controller.MessageDescriptor;
            evtDefinition.Initialize(eventDesc_);

            orgGenEventsAction_ = null;
            // Only the first generate-event action is taken as the original.
            foreach (IRuleAction a in rule.Actions) {
                if (a is MessageActionGenerateEmailTopicEvents) {
                    orgGenEventsAction_ = (MessageActionGenerateEmailTopicEvents)a;
                    break;
                }
            }

            // If several subject or sender/from conditions exist, the last one in the list is
            // kept.
            foreach (IRuleCondition con in rule.Conditions) {
                if (con is MessageSubjectCondition ) {
                    orgSubjectCond_ = (MessageSubjectCondition)con;
                } else if (con is MessageFromCondition) {
                    // From and Sender conditions share one field. UseSenderInsteadOfFrom later
                    // tells the caller which kind was loaded.
                    orgSenderCond_ = con;
                } else if (con is MessageSenderCondition) {
                    orgSenderCond_ = con;
                } 
            }

            // The related-messages option always starts unchecked on load, whatever the loaded
            // rule holds.
            chkGenerateReverseEvent.Checked = false;
            // The generate-event checkbox starts checked only when the edited rule already had
            // that action; it can be ticked to add one.
            chkGenerateEvent.Checked = (orgGenEventsAction_ != null);
            chkGenerateEvent.Enabled = true;
            tagSender.Enabled = chkSender.Enabled = true;
            // This assignment can fire chkSender_CheckedChanged before tagSender.Text is filled.
            // The OK state it computes is then corrected by the UpdateState call at the end.
            chkSender.Checked = (orgSenderCond_ != null);
            if (orgSenderCond_ != null) {
                // The editor now works on the existing condition's word list. The senders dialog
                // is handed this same collection.
                senders_ = ((MessageHeaderMatchConditionBase)orgSenderCond_).WordList;
                tagSender.Text = JoinPhrases(senders_);
            }

            txtSubject.Enabled = chkSubject.Enabled = true;
            chkSubject.Checked = (orgSubjectCond_ != null);
            if (orgSubjectCond_ != null) {
                // This replaces the empty collection made in the constructor, so SubjectPhrases
                // hands back the loaded condition's own list.
                phrases_ = ((MessageHeaderMatchConditionBase)orgSubjectCond_).WordList;
                txtSubject.Text = JoinPhrases(phrases_);
            }

            chkRunInInboxNow.Enabled = true;
            // Run-now starts checked. UpdateState then enables it only while the rule is valid.
            chkRunInInboxNow.Checked = true;

            // The run folder is the descriptor's source folder, when it has one and it still
            // resolves to a folder.
            if (eventDesc_.SourceFolderId != Folder.NoFolderId) {
                // GetFolder can give null for an id that no longer resolves. That case falls
                // through to the Inbox branch below.
                IFolder folder = FolderManager.Instance.GetFolder(eventDesc_.SourceFolderId);
                if (folder != null) {
                    chkRunInInboxNow.Text = string.Format("&Run rule now in folder {0}", folder.Name);
                    runFolders_.Add(folder);
                }
            }

            // Falls back to Inbox when there is no source folder or the lookup returned null.
            // Either way, runFolders_ ends up holding one folder.
            if (runFolders_.Empty) {
                chkRunInInboxNow.Text = "&Run rule now in folder Inbox";
                runFolders_.Add(FolderManager.Instance.GetFolder(FolderKind.Inbox));
            }

            txtRuleName.Enabled = true;
            // The rule's current description becomes the editable name, and RuleDescription reads
            // it back unchanged.
            txtRuleName.Text = rule.Description;

            UpdateState();
        }


        void OnParentChanged(object sender, EventArgs e)
        {
            // Unsubscribes first so the form hookup happens only once, at the first time the view
            // is given a parent. The hosting form is reached through FindForm, so this waits until
            // the view has been placed on one.
            ParentChanged -= OnParentChanged;
            Form f = FindForm();
            f.Activated += OnParentFormActivated;
        }


        void OnParentFormActivated(object sender, EventArgs e)
        {
            Form f = FindForm();
            // This is a one-shot handler. It detaches itself so the later activations of the same
            // form do not reset the controls.
            f.Activated -= OnParentFormActivated;
            UpdateState();
            // This re-runs the generate-event handler so the enabled state of the event controls
            // matches the checkbox once the form is actually shown.
            chkGenerateEvent_CheckedChanged(chkGenerateEvent, EventArgs.Empty);
        }


        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // components owns the two image lists created in InitializeComponent, so disposing it
            // releases them with the view.
            if (disposing)	{
                if (components != null) {
                    components.Dispose();
            }	}
            base.Dispose(disposing);   
        } // Dispose

     
        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SimpleRuleEditingView));
            this.chkSender = new DevExpress.XtraEditors.CheckEdit();
            this.chkSubject = new DevExpress.XtraEditors.CheckEdit();
            this.gcConditions = new DevExpress.XtraEditors.GroupControl();
            this.tagSender = new System.Windows.Forms.TextBox();
            this.btnPhrases = new DevExpress.XtraEditors.SimpleButton();
            this.btnSenders = new DevExpress.XtraEditors.SimpleButton();
            this.txtSubject = new System.Windows.Forms.TextBox();
            this.gcActions = new DevExpress.XtraEditors.GroupControl();
            this.evtDefinition = new Velnelin.Plugins.Rules.Views.MiniEventDefinitionControl();
            this.txtRuleName = new System.Windows.Forms.TextBox();
            this.tagRuleName = new System.Windows.Forms.Label();
            this.chkGenerateReverseEvent = new DevExpress.XtraEditors.CheckEdit();
            this.chkRunInInboxNow = new DevExpress.XtraEditors.CheckEdit();
            this.chkGenerateEvent = new DevExpress.XtraEditors.CheckEdit();
            this.txtFolderName = new System.Windows.Forms.TextBox();
            this.btnSelectFolder = new DevExpress.XtraEditors.SimpleButton();
            this.chkMoveToFolder = new DevExpress.XtraEditors.CheckEdit();
            this.topicImageList = new System.Windows.Forms.ImageList(this.components);
            this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
            this.btnOK = new DevExpress.XtraEditors.SimpleButton();
            this.specialImageList = new System.Windows.Forms.ImageList(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.chkSender.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkSubject.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gcConditions)).BeginInit();
            this.gcConditions.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gcActions)).BeginInit();
            this.gcActions.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.chkGenerateReverseEvent.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkRunInInboxNow.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkGenerateEvent.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkMoveToFolder.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // chkSender
            // 
            this.chkSender.EditValue = true;
            this.chkSender.Location = new System.Drawing.Point(5, 23);
            this.chkSender.Name = "chkSender";
            this.chkSender.Properties.Caption = "&From:";
            this.chkSender.Size = new System.Drawing.Size(75, 19);
            this.chkSender.TabIndex = 0;
            this.chkSender.CheckedChanged += new System.EventHandler(this.chkSender_CheckedChanged);
            // 
            // chkSubject
            // 
            this.chkSubject.EditValue = true;
            this.chkSubject.Location = new System.Drawing.Point(5, 57);
            this.chkSubject.Name = "chkSubject";
            this.chkSubject.Properties.Caption = "&Subject contains:";
            this.chkSubject.Size = new System.Drawing.Size(108, 19);
            this.chkSubject.TabIndex = 1;
            this.chkSubject.CheckedChanged += new System.EventHandler(this.chkSubject_CheckedChanged);
            // 
            // gcConditions
            // 
            this.gcConditions.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gcConditions.Controls.Add(this.tagSender);
            this.gcConditions.Controls.Add(this.btnPhrases);
            this.gcConditions.Controls.Add(this.btnSenders);
            this.gcConditions.Controls.Add(this.txtSubject);
            this.gcConditions.Controls.Add(this.chkSender);
            this.gcConditions.Controls.Add(this.chkSubject);
            this.gcConditions.Location = new System.Drawing.Point(3, 3);
            this.gcConditions.Name = "gcConditions";
            this.gcConditions.Size = new System.Drawing.Size(376, 82);
            this.gcConditions.TabIndex = 3;
            this.gcConditions.Text = "When I get e-mail with all of the selected conditions (select at least one):";
            // 
            // tagSender
            // 
            this.tagSender.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tagSender.Location = new System.Drawing.Point(130, 26);
            this.tagSender.Name = "tagSender";
            this.tagSender.ReadOnly = true;
            this.tagSender.Size = new System.Drawing.Size(152, 20);
            this.tagSender.TabIndex = 12;
            // 
            // btnPhrases
            // 
            this.btnPhrases.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnPhrases.Enabled = false;
            this.btnPhrases.Location = new System.Drawing.Point(288, 52);
            this.btnPhrases.Name = "btnPhrases";
            this.btnPhrases.Size = new System.Drawing.Size(83, 23);
            this.btnPhrases.TabIndex = 6;
            this.btnPhrases.Text = "&Phrases...";
            this.btnPhrases.Click += new System.EventHandler(this.btnPhrases_Click);
            // 
            // btnSenders
            // 
            this.btnSenders.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSenders.Enabled = false;
            this.btnSenders.Location = new System.Drawing.Point(288, 23);
            this.btnSenders.Name = "btnSenders";
            this.btnSenders.Size = new System.Drawing.Size(83, 23);
            this.btnSenders.TabIndex = 5;
            this.btnSenders.Text = "S&enders...";
            this.btnSenders.Click += new System.EventHandler(this.btnSenders_Click);
            // 
            // txtSubject
            // 
            this.txtSubject.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtSubject.Enabled = false;
            this.txtSubject.Location = new System.Drawing.Point(131, 55);
            this.txtSubject.Name = "txtSubject";
            this.txtSubject.ReadOnly = true;
            this.txtSubject.Size = new System.Drawing.Size(151, 20);
            this.txtSubject.TabIndex = 4;
            // 
            // gcActions
            // 
            this.gcActions.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gcActions.Controls.Add(this.evtDefinition);
            this.gcActions.Controls.Add(this.txtRuleName);
            this.gcActions.Controls.Add(this.tagRuleName);
            this.gcActions.Controls.Add(this.chkGenerateReverseEvent);
            this.gcActions.Controls.Add(this.chkRunInInboxNow);
            this.gcActions.Controls.Add(this.chkGenerateEvent);
            this.gcActions.Controls.Add(this.txtFolderName);
            this.gcActions.Controls.Add(this.btnSelectFolder);
            this.gcActions.Controls.Add(this.chkMoveToFolder);
            this.gcActions.Location = new System.Drawing.Point(3, 91);
            this.gcActions.Name = "gcActions";
            this.gcActions.Size = new System.Drawing.Size(376, 294);
            this.gcActions.TabIndex = 4;
            this.gcActions.Text = "Do the following (select at least one):";
            // 
            // evtDefinition
            // 
            this.evtDefinition.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.evtDefinition.Location = new System.Drawing.Point(5, 71);
            this.evtDefinition.MaximumSize = new System.Drawing.Size(0, 140);
            this.evtDefinition.MinimumSize = new System.Drawing.Size(364, 140);
            this.evtDefinition.Name = "evtDefinition";
            this.evtDefinition.Size = new System.Drawing.Size(364, 140);
            this.evtDefinition.TabIndex = 16;
            // 
            // txtRuleName
            // 
            this.txtRuleName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtRuleName.Enabled = false;
            this.txtRuleName.Location = new System.Drawing.Point(114, 265);
            this.txtRuleName.Name = "txtRuleName";
            this.txtRuleName.Size = new System.Drawing.Size(255, 20);
            this.txtRuleName.TabIndex = 15;
            // 
            // tagRuleName
            // 
            this.tagRuleName.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.tagRuleName.AutoSize = true;
            this.tagRuleName.Location = new System.Drawing.Point(2, 268);
            this.tagRuleName.Name = "tagRuleName";
            this.tagRuleName.Size = new System.Drawing.Size(109, 13);
            this.tagRuleName.TabIndex = 14;
            this.tagRuleName.Text = "Give this rule a n&ame:";
            // 
            // chkGenerateReverseEvent
            // 
            this.chkGenerateReverseEvent.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.chkGenerateReverseEvent.Enabled = false;
            this.chkGenerateReverseEvent.Location = new System.Drawing.Point(5, 217);
            this.chkGenerateReverseEvent.Name = "chkGenerateReverseEvent";
            this.chkGenerateReverseEvent.Properties.Caption = "&Automatically create rules for related messages (e.g. replies, forwards)";
            this.chkGenerateReverseEvent.Size = new System.Drawing.Size(371, 19);
            this.chkGenerateReverseEvent.TabIndex = 13;
            this.chkGenerateReverseEvent.CheckedChanged += new System.EventHandler(this.chkGenerateReverseEvent_CheckedChanged);
            // 
            // chkRunInInboxNow
            // 
            this.chkRunInInboxNow.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.chkRunInInboxNow.Enabled = false;
            this.chkRunInInboxNow.Location = new System.Drawing.Point(5, 241);
            this.chkRunInInboxNow.Name = "chkRunInInboxNow";
            this.chkRunInInboxNow.Properties.Caption = "&Run the rule now in Inbox";
            this.chkRunInInboxNow.Size = new System.Drawing.Size(364, 19);
            this.chkRunInInboxNow.TabIndex = 11;
            this.chkRunInInboxNow.CheckedChanged += new System.EventHandler(this.chkRunInInboxNow_CheckedChanged);
            // 
            // chkGenerateEvent
            // 
            this.chkGenerateEvent.EditValue = true;
            this.chkGenerateEvent.Location = new System.Drawing.Point(5, 47);
            this.chkGenerateEvent.Name = "chkGenerateEvent";
            this.chkGenerateEvent.Properties.Caption = "&Generate event:";
            this.chkGenerateEvent.Size = new System.Drawing.Size(149, 19);
            this.chkGenerateEvent.TabIndex = 8;
            this.chkGenerateEvent.CheckedChanged += new System.EventHandler(this.chkGenerateEvent_CheckedChanged);
            // 
            // txtFolderName
            // 
            this.txtFolderName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtFolderName.Location = new System.Drawing.Point(146, 21);
            this.txtFolderName.Name = "txtFolderName";
            this.txtFolderName.ReadOnly = true;
            this.txtFolderName.Size = new System.Drawing.Size(136, 20);
            this.txtFolderName.TabIndex = 7;
            // 
            // btnSelectFolder
            // 
            this.btnSelectFolder.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSelectFolder.Enabled = false;
            this.btnSelectFolder.Location = new System.Drawing.Point(288, 21);
            this.btnSelectFolder.Name = "btnSelectFolder";
            this.btnSelectFolder.Size = new System.Drawing.Size(83, 23);
            this.btnSelectFolder.TabIndex = 5;
            this.btnSelectFolder.Text = "Se&lect...";
            // 
            // chkMoveToFolder
            // 
            this.chkMoveToFolder.Location = new System.Drawing.Point(5, 21);
            this.chkMoveToFolder.Name = "chkMoveToFolder";
            this.chkMoveToFolder.Properties.Caption = "&Move e-mail to folder:";
            this.chkMoveToFolder.Size = new System.Drawing.Size(135, 19);
            this.chkMoveToFolder.TabIndex = 0;
            this.chkMoveToFolder.CheckedChanged += new System.EventHandler(this.chkMoveToFolder_CheckedChanged);
            // 
            // topicImageList
            // 
            this.topicImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("topicImageList.ImageStream")));
            this.topicImageList.TransparentColor = System.Drawing.Color.Transparent;
            this.topicImageList.Images.SetKeyName(0, "wi0093-24.png");
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(314, 389);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(65, 23);
            this.btnCancel.TabIndex = 6;
            this.btnCancel.Text = "Cancel";
            // 
            // btnOK
            // 
            this.btnOK.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Enabled = false;
            this.btnOK.Location = new System.Drawing.Point(243, 389);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(65, 23);
            this.btnOK.TabIndex = 7;
            this.btnOK.Text = "OK";
            // 
            // specialImageList
            // 
            this.specialImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("specialImageList.ImageStream")));
            this.specialImageList.TransparentColor = System.Drawing.Color.Transparent;
            this.specialImageList.Images.SetKeyName(0, "empty.png");
            // 
            // SimpleRuleEditingView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.gcActions);
            this.Controls.Add(this.gcConditions);
            this.MaximumSize = new System.Drawing.Size(0, 415);
            this.MinimumSize = new System.Drawing.Size(383, 415);
            this.Name = "SimpleRuleEditingView";
            this.Size = new System.Drawing.Size(383, 415);
            ((System.ComponentModel.ISupportInitialize)(this.chkSender.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkSubject.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gcConditions)).EndInit();
            this.gcConditions.ResumeLayout(false);
            this.gcConditions.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gcActions)).EndInit();
            this.gcActions.ResumeLayout(false);
            this.gcActions.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.chkGenerateReverseEvent.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkRunInInboxNow.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkGenerateEvent.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkMoveToFolder.Properties)).EndInit();
            this.ResumeLayout(false);

        } // InitializeComponent
		#endregion
		
        internal IRuleViewFactory Factory {
            set { factory_ = value; }
        }


        /// <summary>
        /// Validity is whatever UpdateState last set on the OK button. Every checkbox handler must
        /// call UpdateState to keep it current.
        /// </summary>
        private bool isValid {
            get { return btnOK.Enabled; }
        }


		/// <summary>
		/// This is whatever the mini event control holds. It starts from the descriptor Initialize
		/// passed in and may differ from it after user edits.
		/// </summary>
		public TopicEventMessageDescriptor MessageEventDescriptor { 
			get { return evtDefinition.Descriptor; } 
		} // MessageEventDescriptor

        public bool HasSendersCondition {
            // This is false whenever the rule is invalid, even if the box is checked and senders
            // are listed.
            get { return isValid && chkSender.Checked && tagSender.Text.Length > 0; }
        }

        /// <summary>
        /// Had* reports the loaded rule and Has* reports the current controls. Comparing the two
        /// tells a caller whether the condition was added, removed or kept.
        /// </summary>
        public bool HadSendersCondition {
            get { return orgSenderCond_ != null;  }
        }


        /// <summary>
        /// This may be either a MessageFromCondition or a MessageSenderCondition, or null if the
        /// rule had neither.
        /// </summary>
        public IRuleCondition OriginalSendersCondition {
            get { return orgSenderCond_;  }
        }


        private IRuleCondition orgSenderCond_ = null;

        /// <summary>
        /// Like HasSendersCondition, this is false whenever OK is disabled. Example: subject
        /// checked with text "invoice" but no action selected gives false.
        /// </summary>
        public bool HasSubjectCondition {
            get { return isValid && chkSubject.Checked && txtSubject.Text.Length > 0; }
        }

        public bool HadSubjectCondition {
            get { return orgSubjectCond_ != null; }
        }
        
		public IRuleCondition OriginalSubjectCondition {
            get { return orgSubjectCond_; }
        }

        private MessageSubjectCondition orgSubjectCond_ = null;


        public IStringCollection Senders
		{
			// Returns null rather than an empty collection when there is no sender condition.
			get { return HasSendersCondition ? senders_ : null; }
		} // Senders


		
		
		
		public IStringCollection SubjectPhrases
		{
			// Returns null rather than an empty collection when there is no subject condition.
			get { return HasSubjectCondition ? phrases_ : null; }
		} // SubjectPhrases

        /// <summary>
        /// Unlike the validity test in UpdateState, this reads only txtFolderName and ignores
        /// chkMoveToFolder.
        /// </summary>
        public bool HasMoveToFolderAction {
            get { return isValid && txtFolderName.Text.Length > 0; }
        }


        public bool HadMoveToFolderAction {
            get { return false;  }
        }


		public IRuleAction OriginalMoveToFolderAction {
            get { return null; }
		} // OriginalMoveToFolderAction


        /// <summary>
        /// This is true only while OK is enabled. Unchecking a condition until none remains makes
        /// it false even with the event box ticked.
        /// </summary>
        public bool HasGenerateEventAction {
            get { return isValid && chkGenerateEvent.Checked; }
        }


        public bool HadGenerateEventAction {
            get { return (orgGenEventsAction_ != null); }
        }


		public IRuleAction OriginalGenerateEventAction {
            get { return orgGenEventsAction_; }
		} // OriginalGenerateEventAction


        public IFolder TargetFolder {
            get { 
                if (HasMoveToFolderAction) {
                    return null;
                } else {
                    return null;
                }
            }
        }

		public ITopic TargetTopic
		{
			// Requires Initialize(ITopicEditingController) to have run first, since tid_ is set
			// only there.
			get { return tid_.EventDescriptor.Topic; }
		} // TargetTopic
			
        public IFolderCollection RunFolders {
            get {
                // When run-now is unchecked, a shared empty collection is returned. Callers must
                // not add to it, because every instance returns the same object.
                if (!chkRunInInboxNow.Checked) {
                    return NoRunFolders;
                } else {
                    return runFolders_;
                }
            }
        }

        /// <summary>
        /// The text is returned as typed, with no trimming, so it can be empty.
        /// </summary>
        public string RuleDescription {
            get { return txtRuleName.Text; }
        }


        /// <summary>
        /// This is also called directly from OnParentFormActivated, with EventArgs.Empty, to resync
        /// the event controls when the form first activates.
        /// </summary>
        private void chkGenerateEvent_CheckedChanged(object sender, EventArgs e)
        {
            UpdateState();
        }


        private void chkGenerateReverseEvent_CheckedChanged(object sender, EventArgs e) {
            UpdateState();
        }


        private void chkMoveToFolder_CheckedChanged(object sender, EventArgs e)
        {
            if (chkMoveToFolder.Checked) {
                NotImplemented("Move to folder user interface");
                // Clearing the box raises CheckedChanged again. That nested call sees it unchecked
                // and only refreshes the state.
                chkMoveToFolder.Checked = false;
            }
            UpdateState();
        }


        private void chkSubject_CheckedChanged(object sender, EventArgs e)
        {
            UpdateState();
        }


        private void chkSender_CheckedChanged(object sender, EventArgs e)
        {
            UpdateState();
        }


        /// <summary>
        /// This does not call UpdateState, because run-now plays no part in the rule's validity.
        /// RunFolders reads the checkbox itself rather than runNow_.
        /// </summary>
        private void chkRunInInboxNow_CheckedChanged(object sender, EventArgs e) {
            runNow_ = chkRunInInboxNow.Checked;
        }


        /// <summary>
        /// The notice is shown with this view as its owner, through Utility.NotImplemented.
        /// </summary>
        private void NotImplemented(string feature) {
            Utility.NotImplemented(this, feature);
        }


        private void UpdateState()
        {
            evtDefinition.Enabled = chkGenerateEvent.Checked;
            btnSelectFolder.Enabled = chkMoveToFolder.Checked;

            txtSubject.Enabled = btnPhrases.Enabled = chkSubject.Checked;
            btnSenders.Enabled = chkSender.Checked;

            // At least one condition must be checked and have text.
            bool conditionsState = (chkSender.Checked && tagSender.Text.Length > 0)
                || (chkSubject.Checked && txtSubject.Text.Length > 0);

            // At least one action must apply. Generating an event counts even with no further
            // input.
            bool actionsState = (chkMoveToFolder.Checked && txtFolderName.Text.Length > 0)
                || chkGenerateEvent.Checked;

            // Disabling this box while its tick stays in place is what CreateRelatedRules relies
            // on to ignore a stale tick.
            chkGenerateReverseEvent.Enabled = chkGenerateEvent.Checked;
            // OK is enabled only when both a condition and an action are present.
            btnOK.Enabled = conditionsState && actionsState;
            // Run-now is offered only for a rule that could be saved.
            chkRunInInboxNow.Enabled = btnOK.Enabled;
        } // UpdateState



        private void btnSenders_Click(object sender, EventArgs e)
        {
            WordListView wlv = new WordListView();
            // Senders later returns senders_, not wlv.WordList. The summary and the returned
            // collection match only if the dialog edits the collection it is handed.
            wlv.WordList = senders_;
            Control uiCtrl = wlv.UserInterface;
            Form dlg = Utility.CreateDialog(uiCtrl, "Sender is one of the following e-mail addresses");
            DialogResult r = dlg.ShowDialog(this);
            if (r == DialogResult.OK) {
                // The summary text shown for senders is rebuilt only on OK. Cancelling leaves it
                // as it was.
                tagSender.Text = JoinPhrases(wlv.WordList); 
            }
            // A form shown with ShowDialog is not disposed when it closes, so it is disposed here
            // on both OK and cancel.
            dlg.Dispose();
        }


        /// <summary>
        /// This mirrors btnSenders_Click for the subject phrase list and txtSubject.
        /// </summary>
        private void btnPhrases_Click(object sender, EventArgs e)
        {
            WordListView wlv = new WordListView();
            wlv.WordList = phrases_;
            Control uiCtrl = wlv.UserInterface;
            Form dlg = Utility.CreateDialog(uiCtrl, "Subject contains any of these words or phrases");
            DialogResult r = dlg.ShowDialog(this);
            if (r == DialogResult.OK) {
                // The summary text shown for subject phrases is rebuilt only on OK. Cancelling
                // leaves it as it was.
                txtSubject.Text = JoinPhrases(wlv.WordList); 
            }
            dlg.Dispose();
        }



        /// <summary>
        /// The result is only for display in the read-only summary boxes. Callers get the
        /// collections themselves through Senders and SubjectPhrases.
        /// </summary>
        private static string JoinPhrases(IStringCollection phrases) {
            // The early return is needed: with no items the builder is empty, and shortening it by
            // 2 would make the length negative.
            if (phrases.Empty) {
                return String.Empty;
            }

            StringBuilder sb = new StringBuilder();
            foreach (string ph in phrases) {
                // Phrases holding a space or comma are quoted so the joined text stays
                // unambiguous.
                if (ph.Contains(" ") || ph.Contains(",")) {
                    sb.AppendFormat("\"{0}\", ", ph);
                } else {
                    sb.AppendFormat("{0}, ", ph);
                }
            }
            // Drops the trailing ", " left by the last item. For example, ["a", "b c"] becomes: a,
            // "b c".
            sb.Length -= 2;
            return sb.ToString();
        } // JoinPhrases


        private void btnRuleWizard_Click(object sender, EventArgs e)
        {
            NotImplemented("Rule wizard");
        }


        /// <summary>
        /// Both lists start empty and are replaced by a loaded condition's word list when the rule
        /// has one.
        /// </summary>
        private IStringCollection phrases_;
        private IStringCollection senders_;

        private bool runNow_;
        /// <summary>
        /// After Initialize(ITopicEditingController) this holds the source folder or Inbox, and
        /// RunFolders returns it only while run-now is checked.
        /// </summary>
        private FolderCollection runFolders_;

        IRuleViewFactory factory_;
        private TopicEventMessageDescriptor eventDesc_;
        /// <summary>
        /// This is set only by Initialize(ITopicEditingController). Until then TargetTopic throws
        /// NullReferenceException.
        /// </summary>
        private ITopicEventItemDescriptor tid_;

        /// <summary>
        /// This holds the first generate-event action of the loaded rule, or null when it has none.
        /// HadGenerateEventAction tests it.
        /// </summary>
        private MessageActionGenerateEmailTopicEvents orgGenEventsAction_ = null;
        private System.ComponentModel.IContainer components = null;


        public bool CreateRelatedRules 
        {
            get { 
                // Checking Enabled as well means a reply/forward tick left over from before the
                // event box was cleared does not count.
                return chkGenerateReverseEvent.Enabled && chkGenerateReverseEvent.Checked;
            }
        }


        public bool UseSenderInsteadOfFrom
        {
            get { 
                // This is true only when the original rule matched on Sender rather than From, so
                // the caller can keep the same header.
                return orgSenderCond_ != null && orgSenderCond_ is MessageSenderCondition;
            }
        }


        static readonly FolderCollection NoRunFolders = new FolderCollection();

    } // SimpleRuleEditingView
}
