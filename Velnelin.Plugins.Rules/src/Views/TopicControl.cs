/*
 * Edits a topic as a name, a description and a contact. Mode picks which text boxes are editable
 * and sets the caption. OK is enabled only while the trimmed name is non-empty, and Enter without
 * modifiers in either box clicks it. Assigning Contact, and clicking OK, both fill a contact's
 * empty file-as name, web link and personal e-mail, using the topic name first and then the
 * description. TopicName and TopicDescription therefore need to be set before Contact.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using DevExpress.XtraEditors;

using Velnelin.Core.Contacts;

namespace Velnelin.Plugins.Rules.Views {
	/// <summary>
	/// TopicControl
	/// </summary>
	public class TopicControl : UserControl {
		private System.Windows.Forms.Label tagName;
		private System.Windows.Forms.TextBox txtName;
		private System.Windows.Forms.TextBox txtDesc;
		private System.Windows.Forms.Label tagDesc;
		private System.Windows.Forms.OpenFileDialog dlgSelectImage;
		private DevExpress.XtraEditors.SimpleButton btnCancel;
		private DevExpress.XtraEditors.SimpleButton btnOK;
		private DevExpress.XtraEditors.SimpleButton btnEditRule;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.Label tagContactDetails;
		private ContactEditorControl contactEditor;
		
		public event EventHandler EditRuleClick;
		
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		
		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.tagName = new System.Windows.Forms.Label();
			this.txtName = new System.Windows.Forms.TextBox();
			this.txtDesc = new System.Windows.Forms.TextBox();
			this.tagDesc = new System.Windows.Forms.Label();
			this.dlgSelectImage = new System.Windows.Forms.OpenFileDialog();
			this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
			this.btnOK = new DevExpress.XtraEditors.SimpleButton();
			this.btnEditRule = new DevExpress.XtraEditors.SimpleButton();
			this.tagContactDetails = new System.Windows.Forms.Label();
			this.contactEditor = new Velnelin.Plugins.Rules.Views.ContactEditorControl();
			this.SuspendLayout();
			// 
			// tagName
			// 
			this.tagName.AutoSize = true;
			this.tagName.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.tagName.Location = new System.Drawing.Point(3, 7);
			this.tagName.Name = "tagName";
			this.tagName.Size = new System.Drawing.Size(43, 13);
			this.tagName.TabIndex = 0;
			this.tagName.Text = "&Name:";
			// 
			// txtName
			// 
			this.txtName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.txtName.Location = new System.Drawing.Point(73, 4);
			this.txtName.Name = "txtName";
			this.txtName.Size = new System.Drawing.Size(413, 20);
			this.txtName.TabIndex = 1;
			this.txtName.KeyUp += new System.Windows.Forms.KeyEventHandler(this.txtName_KeyUp);
			this.txtName.TextChanged += new System.EventHandler(this.txtName_TextChanged);
			// 
			// txtDesc
			// 
			this.txtDesc.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.txtDesc.Location = new System.Drawing.Point(73, 28);
			this.txtDesc.Name = "txtDesc";
			this.txtDesc.Size = new System.Drawing.Size(413, 20);
			this.txtDesc.TabIndex = 3;
			this.txtDesc.KeyUp += new System.Windows.Forms.KeyEventHandler(this.txtDesc_KeyUp);
			this.txtDesc.TextChanged += new System.EventHandler(this.txtDesc_TextChanged);
			// 
			// tagDesc
			// 
			this.tagDesc.AutoSize = true;
			this.tagDesc.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.tagDesc.Location = new System.Drawing.Point(4, 29);
			this.tagDesc.Name = "tagDesc";
			this.tagDesc.Size = new System.Drawing.Size(63, 13);
			this.tagDesc.TabIndex = 2;
			this.tagDesc.Text = "&Description:";
			// 
			// dlgSelectImage
			// 
			this.dlgSelectImage.Filter = "Image Files (*.gif; *.jpeg; *.bmp; *.wmf; *.png)|*.gif;*.jpg;*.jpeg;*.bmp;*.wmf; *" +
				".png";
			this.dlgSelectImage.FilterIndex = 0;
			this.dlgSelectImage.Title = "Select an image for the topic";
			// 
			// btnCancel
			// 
			this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(411, 485);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(75, 23);
			this.btnCancel.TabIndex = 13;
			this.btnCancel.Text = "Cancel";
			// 
			// btnOK
			// 
			this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.Enabled = false;
			this.btnOK.Location = new System.Drawing.Point(330, 485);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(75, 23);
			this.btnOK.TabIndex = 14;
			this.btnOK.Text = "OK";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// btnEditRule
			// 
			this.btnEditRule.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.btnEditRule.Location = new System.Drawing.Point(6, 485);
			this.btnEditRule.Name = "btnEditRule";
			this.btnEditRule.Size = new System.Drawing.Size(90, 23);
			this.btnEditRule.TabIndex = 15;
			this.btnEditRule.Text = "Edit &Rule...";
			this.btnEditRule.Visible = false;
			this.btnEditRule.Click += new System.EventHandler(this.btnEditRule_Click);
			// 
			// tagContactDetails
			// 
			this.tagContactDetails.AutoSize = true;
			this.tagContactDetails.Location = new System.Drawing.Point(4, 51);
			this.tagContactDetails.Name = "tagContactDetails";
			this.tagContactDetails.Size = new System.Drawing.Size(77, 13);
			this.tagContactDetails.TabIndex = 18;
			this.tagContactDetails.Text = "Topic &Contact:";
			// 
			// contactEditor
			// 
			this.contactEditor.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.contactEditor.Contact = null;
			this.contactEditor.Location = new System.Drawing.Point(6, 67);
			this.contactEditor.MinimumSize = new System.Drawing.Size(482, 412);
			this.contactEditor.Name = "contactEditor";
			this.contactEditor.Size = new System.Drawing.Size(482, 412);
			this.contactEditor.TabIndex = 21;
			// 
			// TopicControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.contactEditor);
			this.Controls.Add(this.tagContactDetails);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.btnEditRule);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.txtDesc);
			this.Controls.Add(this.tagDesc);
			this.Controls.Add(this.txtName);
			this.Controls.Add(this.tagName);
			this.MinimumSize = new System.Drawing.Size(491, 515);
			this.Name = "TopicControl";
			this.Size = new System.Drawing.Size(491, 515);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
		
		 public enum ViewMode {
		 	New,
		 	Edit,
			View
		 }
		 
		 private ViewMode mode_ = ViewMode.New;
		 private string caption_;
		 private string topicName_;
		 private string topicDesc_;
		 
		 public ISupportContactPartRequests ContactPartRequests { get { return contactEditor; } }
		 
		 public TopicControl()
		 {
			 InitializeComponent();
			 
			 // Going through the setters sets the caption, enables both boxes and empties them;
			 // the text change runs UpdateUiState, which keeps OK disabled for the empty name.
			 Mode = ViewMode.New;
			 TopicName = TopicDescription = String.Empty;
		 }
		 
		 public ViewMode Mode
		 {
			get { return mode_; }
			set
			{
				mode_ = value;
				
				switch( mode_ )
				{
					case ViewMode.New:
						txtName.Enabled = true;
						txtDesc.Enabled = true;
						Caption         = "Create new topic";
						break;
					
					case ViewMode.Edit:
						txtName.Enabled = false;
						txtDesc.Enabled = true;
						Caption         = "Edit topic";
						break;
						 
					case ViewMode.View:
						txtName.Enabled = false;
						txtDesc.Enabled = false;
						Caption         = "View topic";
						break;
						
					// Reached only for a value outside the three members, such as a cast integer;
					// mode_ has already been overwritten by then.
					default: throw new InvalidOperationException();
				}
			}
		 } // Mode

		 
		 public IContact Contact
		 {
			 get { return contactEditor.Contact; }
			 set
			 {
			 	// A null contact goes to the editor untouched; any other value must be the
			 	// concrete Contact class or the cast throws.
			 	if( null != value ) {
			 		Contact c = (Contact) value;
			 		// The name wins, and the description is tried only when the name is empty.
			 		if( !c.HasPersonalInfo || c.PersonalInfo.FileNameAs.Length == 0 ) {
			 			if( !AddFileAs( c, TopicName ) )
			 				AddFileAs( c, TopicDescription );
			 		}
			 		if( !c.HasLinks ) {
			 			// When the name fills the link display name, the description can become
			 			// the URL; when the name is empty the description can still become the
			 			// URL.
			 			if( AddLinkName( c, TopicName ) ) {
			 				AddLink( c, TopicDescription );
			 			} else {
			 				AddLink( c, TopicDescription );
			 			}
			 		}
			 		if( !c.HasEmails ) {
			 			if( !AddPersonalEmailAddress( c, TopicName ) )
			 				AddPersonalEmailAddress( c, TopicDescription );
			 		}
			 	}
			 	contactEditor.Contact = value;
			 }
		 }
		 
		 /// <summary>
		 /// Returns false for null or empty text so the caller can try the next source; any other
		 /// text, even spaces, is written as is.
		 /// </summary>
		 bool AddFileAs( Contact c, string candidate ) {
			 if( null == candidate ||  0 == candidate.Length )
				 return false;
			 
			 c.PersonalInfo.FileNameAs = candidate;
			 return true;
		 }
		 
		 bool AddLinkName( Contact c, string candidate ) {
			 if( null == candidate ||  0 == candidate.Length )
				 return false;
			 
			 c.WebAddresses.Personal.DisplayName = candidate;
			 return true;
		 }
		 
		 /// <summary>
		 /// Accepts only text that begins with "http", so an empty or plain-word description never
		 /// becomes the URL; "https" also passes this prefix test.
		 /// </summary>
		 bool AddLink( Contact c, string candidate ) {
			 if( null == candidate || !candidate.StartsWith( "http" ) )
				 return false;
			 
			 c.WebAddresses.Personal.Url = candidate;
			 return true;
		 }
		 
		 /// <summary>
		 /// The raw text must contain both an '@' and a '.'; it is then trimmed and parsed by
		 /// ToMessageHeader, and the first recipient's address is stored. Any exception while
		 /// parsing or storing is swallowed and reported as false.
		 /// </summary>
		 bool AddPersonalEmailAddress( Contact c, string candidate ) {
			 if( null == candidate || 0 == candidate.Length || -1 == candidate.IndexOf( '@' ) || -1 == candidate.IndexOf( '.' ) ) {
			 	 return false;
			 }
			 
			 candidate = candidate.Trim();
			 Velnelin.Core.ToMessageHeader t = new Velnelin.Core.ToMessageHeader();
			 try {
			 	 t.HeaderValue = candidate;
				 IEmailAddress emailAddress = c.EmailAddresses.Personal;
				 emailAddress.EmailAddress  = t.Recipients[0].EmailAddress;
			 	 return true;
			 } catch {
			 }
			 return false;
		 }

		 bool AddPersonalEmailDisplayName( Contact c, string candidate ) {
			 if( null == candidate || 0 == candidate.Length ) {
			 	 return false;
			 }
			 
			 IEmailAddress emailAddress = c.EmailAddresses.Personal;
			 emailAddress.DisplayName   = candidate;
			 
			 return true;
		 }

		
		 public string Caption
		 {
			get { return caption_; }
			set
			{
				Velnelin.Core.Utility.EnsureNotNull( value, "caption" );
				caption_ = value;
			}
		 } // Caption

		 /// <summary>
		 /// Null becomes the empty string, and the value goes to both the field and the text box,
		 /// whose TextChanged updates the OK button.
		 /// </summary>
		 public string TopicName
		 {
			 get { return topicName_; }
			 set
			 {
			 	if( null == value )
			 		value = String.Empty;
				 topicName_ = value;
				 txtName.Text = value;
			 }
		 } // TopicName

		 public string TopicDescription
		 {
			 get { return topicDesc_; }
			 set
			 {
			 	if( null == value )
			 		value = String.Empty;
				 topicDesc_ = value;
				 txtDesc.Text = value;
			 }
		 } // TopicDescription

		/// <summary>
		/// A personal image that is the very same object as the icon is reported as null. Both
		/// accessors dereference the editor's contact, so a contact must be assigned first.
		/// </summary>
		public Image Image {
			get
			{
				Image image = contactEditor.Contact.PersonalInfo.Image;
				if( object.ReferenceEquals( image, contactEditor.Contact.PersonalInfo.Icon ) ) {
					image = null;
				}
				return image;
			}
			set
			{
				contactEditor.Contact.PersonalInfo.Image = value;
				contactEditor.UpdateImage();
			}
		} // Image

		/// <summary>
		/// Null becomes empty; anything else is trimmed.
		/// </summary>
		private string Get( string s ) { return null == s ? String.Empty : s.Trim(); }
		private void txtName_TextChanged(object sender, System.EventArgs e) {
 			UpdateUiState();
		}

		private void txtDesc_TextChanged(object sender, System.EventArgs e) {
		}

		private void txtName_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e) {
			CheckAndSubmit( e );
		}

		private void txtDesc_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e) {
			CheckAndSubmit( e );
		}
		
		private void CheckAndSubmit( KeyEventArgs e ) {
			// Only a bare Enter submits, and only while OK is enabled; Shift+Enter, for example,
			// does nothing.
			if( Keys.None == e.Modifiers && Keys.Return == e.KeyCode && btnOK.Enabled )
				btnOK.PerformClick();
		}

		private void UpdateUiState() {
			string n = Get(txtName.Text);
			// A name of only spaces trims to length 0, so OK stays disabled.
			btnOK.Enabled = n.Length > 0;
		}

		private void btnOK_Click(object sender, System.EventArgs e) {
			// The trimmed text is written straight to the fields, bypassing the setters, so the
			// text boxes keep what the user typed.
			topicName_ = Get(txtName.Text);
			topicDesc_ = Get(txtDesc.Text);
			
			// Editor changes are applied first, so the fill below sees the user's edits and
			// touches only parts that are still empty.
			contactEditor.ApplyChanges();
			
		 	Contact c = (Contact) contactEditor.Contact;
	 		if( !c.HasPersonalInfo || c.PersonalInfo.FileNameAs.Length == 0 ) {
	 			if( !AddFileAs( c, TopicName ) )
	 				AddFileAs( c, TopicDescription );
	 		}
	 		if( !c.HasLinks ) {
	 			if( AddLinkName( c, TopicName ) ) {
	 				AddLink( c, TopicDescription );
	 			} else {
	 				AddLink( c, TopicDescription );
	 			}
	 		}
	 		if( !c.HasEmails ) {
	 			if( !AddPersonalEmailAddress( c, TopicName ) )
	 				AddPersonalEmailAddress( c, TopicDescription );
	 		}
	 		// Reassigning runs the Contact setter, which repeats the same fill checks before
	 		// giving the contact back to the editor.
	 		contactEditor.Contact = c;
		}
		
		/// <summary>
		/// The Edit Rule button is shown only where a rule can be edited.
		/// </summary>
		internal bool EditRuleVisible
		{
			set { btnEditRule.Visible = value; }
		}

		private void btnEditRule_Click(object sender, System.EventArgs e)
		{
			if( null != EditRuleClick ) {
				EditRuleClick( this, EventArgs.Empty );
			}
		}
	}
}
