/*
 * Keeps one contact record, fills the tabbed editor from it and writes the edited values back into
 * it. It also exposes request events for e-mail, phone, instant messaging, web and map actions.
 * Assigning the Contact property stores the record, substituting a new Contact for null, and runs
 * BuildUI on every assignment. ApplyChanges later copies the detail-tab controls into that same
 * record: name, picture and notes directly, and each e-mail, phone, address, IM and link part
 * through a Fill helper that receives the part and its controls. UpdateImage refreshes only the
 * picture from the record, raising changingPersonalPicture_ for the span of that write. The event
 * accessors store handlers in private delegate fields, which are shared by the whole class.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Velnelin.Core;
using Velnelin.Core.Contacts;
using DevExpress.XtraEditors.Controls;
using log4net;

namespace Velnelin.Plugins.Rules.Views
{
	public partial class ContactEditorControl : System.Windows.Forms.UserControl, ISupportContactPartRequests
	{
		/// <summary>
		/// Backing delegates for the explicit events declared further down. Each one holds the
		/// multicast combination of every subscribed handler and is null while nothing is
		/// subscribed. Invoking a null delegate throws, so any code that raises a request has to
		/// test the field first.
		/// </summary>
		private ImRequestEventHandler imRequest_;
		private EmailRequestEventHandler emailRequest_;
		private PhoneRequestEventHandler phoneRequest_;
		private WebRequestEventHandler webRequest_;
		private AddressRequestEventHandler addressRequest_;

		/// <summary>
		/// The record being edited. It is null until the Contact property is first read or
		/// assigned, and both accessors leave it non-null. UpdateImage and ApplyChanges read this
		/// field directly rather than through the property, so they never trigger the getter's lazy
		/// creation.
		/// </summary>
		private IContact contact_;
		private Contact scratchContact_;
		// The Quick tab edits the home slots until the contact shown has data in another slot.
		private ContactPartType currentEmailPart_ = ContactPartType.Home;
		private ContactPartType currentPhonePart_ = ContactPartType.Home;
		private ContactPartType currentAddressPart_ = ContactPartType.Home;
		private ContactPartType currentLinkPart_ = ContactPartType.Home;

		/// <summary>
		/// Guard flags come in pairs per field. The Personal or unprefixed flag goes with the
		/// detail-tab control, and the Summary flag goes with the matching summary control.
		/// UpdateImage shows the pattern: it sets changingPersonalPicture_ to true just before
		/// writing the picture control and back to false right after.
		/// </summary>
		private bool changingPersonalPicture_;
		private bool changingSummaryPicture_;

		private bool changingPersonalFileAs_;
		private bool changingSummaryFileAs_;
		private bool changingPersonalFirstName_;
		private bool changingSummaryFirstName_;
		private bool changingPersonalLastName_;
		private bool changingSummaryLastName_;

		private bool changingEmail_;
		private bool changingSummaryEmail_;
		
		private bool changingPhone_;
		private bool changingSummaryPhone_;

		private bool changingLink_;
		private bool changingSummaryLink_;

		/// <summary>
		/// Each address field has its own pair of flags, so a write to the street, city, state, zip
		/// or country control can be marked without affecting the other fields.
		/// </summary>
		private bool changingAddrStreet_;
		private bool changingSummaryAddrStreet_;
		private bool changingAddrCity_;
		private bool changingSummaryAddrCity_;
		private bool changingAddrState_;
		private bool changingSummaryAddrState_;
		private bool changingAddrZip_;
		private bool changingSummaryAddrZip_;
		private bool changingAddrCountry_;
		private bool changingSummaryAddrCountry_;


        /// <summary>
        /// These controls are created by InitializeComponent. ApplyChanges reads the Personal, Biz
        /// and Other groups on the e-mail, phone, address and web tabs, the Skype, ICQ, MSN, Yahoo,
        /// AOL and GTalk groups on the IM tab, the personal name boxes, the personal picture and
        /// memoNotes. It passes none of the Summary controls.
        /// </summary>
        private DevExpress.XtraTab.XtraTabControl tabViews;
        private DevExpress.XtraTab.XtraTabPage tpQuick;
        private DevExpress.XtraTab.XtraTabPage tpPersonal;
        private DevExpress.XtraEditors.SimpleButton btnPersonalOk;
        private DevExpress.XtraEditors.TextEdit txtNameFileAs;
        private System.Windows.Forms.Label label17;
        private DevExpress.XtraEditors.TextEdit txtNameFull;
        private System.Windows.Forms.Label label16;
        private DevExpress.XtraEditors.TextEdit txtNameSuffix;
        private System.Windows.Forms.Label label8;
        private DevExpress.XtraEditors.TextEdit txtNameLast;
        private System.Windows.Forms.Label label9;
        private DevExpress.XtraEditors.TextEdit txtNameMiddle;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Label label14;
        private DevExpress.XtraEditors.TextEdit txtNameFirst;
        private System.Windows.Forms.Label label15;
        private DevExpress.XtraEditors.TextEdit txtNameTitle;
        private DevExpress.XtraEditors.PanelControl panelControl1;
        private DevExpress.XtraEditors.TextEdit txtSummaryFileAs;
        private System.Windows.Forms.Label label1;
        private DevExpress.XtraEditors.TextEdit txtSummaryLastName;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label6;
        private DevExpress.XtraEditors.TextEdit txtSummaryFirstName;
        private DevExpress.XtraEditors.GroupControl grpSummaryContact;
        private DevExpress.XtraEditors.TextEdit txtSummaryEmail;
        private System.Windows.Forms.Label label2;
        private DevExpress.XtraEditors.TextEdit txtSummaryPhone;
        private System.Windows.Forms.Label label3;
        private DevExpress.XtraEditors.PictureEdit summaryPicture;
        private DevExpress.XtraTab.XtraTabPage tpEmails;
        private DevExpress.XtraTab.XtraTabPage tpPhones;
        private DevExpress.XtraTab.XtraTabPage tpAddresses;
        private DevExpress.XtraTab.XtraTabPage tpIMs;
        private DevExpress.XtraTab.XtraTabPage tpUrls;
        private DevExpress.XtraEditors.GroupControl grpSummaryAddress;
        private System.Windows.Forms.Label label7;
        private DevExpress.XtraEditors.TextEdit txtSummaryAddrZip;
        private System.Windows.Forms.Label label5;
        private DevExpress.XtraEditors.TextEdit txtSummaryAddrState;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.Label label12;
        private DevExpress.XtraEditors.TextEdit txtSummaryAddrCity;
        private System.Windows.Forms.Label tagAddrStreet;
        private DevExpress.XtraEditors.TextEdit txtSummaryAddrStreet;
        private DevExpress.XtraEditors.PanelControl panelControl2;
        private DevExpress.XtraEditors.GroupControl groupControl3;
        private DevExpress.XtraEditors.PictureEdit personalPicture;
        private System.Windows.Forms.Label label19;
        private DevExpress.XtraEditors.TextEdit txtPersonalFileAs;
        private DevExpress.XtraEditors.TextEdit txtPersonalFirstName;
        private System.Windows.Forms.Label label20;
        private System.Windows.Forms.Label label21;
        private DevExpress.XtraEditors.TextEdit txtPersonalLastName;
        private System.Windows.Forms.Label label22;
        private DevExpress.XtraEditors.TextEdit txtPersonalTitle;
        private DevExpress.XtraEditors.TextEdit txtPersonalMiddleName;
        private System.Windows.Forms.Label label23;
        private DevExpress.XtraEditors.TextEdit txtPersonalFullName;
        private System.Windows.Forms.Label label24;
        private DevExpress.XtraEditors.PanelControl panelControl3;
        private DevExpress.XtraEditors.PanelControl panelControl4;
        private DevExpress.XtraEditors.PanelControl panelControl5;
        private DevExpress.XtraEditors.PanelControl panelControl6;
        private DevExpress.XtraEditors.PanelControl panelControl7;
        private DevExpress.XtraEditors.GroupControl groupControl4;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.ComboBox cboPersonalEmailSendFormat;
        private DevExpress.XtraEditors.CheckEdit chkPersonalEmailPreferred;
        private DevExpress.XtraEditors.TextEdit txtPersonalEmailDisplayName;
        private System.Windows.Forms.Label label18;
        private System.Windows.Forms.Label label25;
        private DevExpress.XtraEditors.TextEdit txtPersonalEmailAddress;
        private DevExpress.XtraEditors.GroupControl groupControl6;
        private System.Windows.Forms.Label label29;
        private System.Windows.Forms.ComboBox cboOtherEmailSendFormat;
        private DevExpress.XtraEditors.CheckEdit chkOtherEmailPreferred;
        private DevExpress.XtraEditors.TextEdit txtOtherEmailDisplayName;
        private System.Windows.Forms.Label label30;
        private System.Windows.Forms.Label label31;
        private DevExpress.XtraEditors.TextEdit txtOtherEmailAddress;
        private DevExpress.XtraEditors.GroupControl groupControl5;
        private System.Windows.Forms.Label label26;
        private System.Windows.Forms.ComboBox cboBizEmailSendFormat;
        private DevExpress.XtraEditors.CheckEdit chkBizEmailPreferred;
        private DevExpress.XtraEditors.TextEdit txtBizEmailDisplayName;
        private System.Windows.Forms.Label label27;
        private System.Windows.Forms.Label label28;
        private DevExpress.XtraEditors.TextEdit txtBizEmailAddress;
        private DevExpress.XtraEditors.GroupControl groupControl7;
        private DevExpress.XtraEditors.CheckEdit chkPersonalPhonePreferred;
        private System.Windows.Forms.Label label34;
        private DevExpress.XtraEditors.TextEdit txtPersonalPhoneNumber;
        private DevExpress.XtraEditors.CheckEdit chkPersonalPhoneCell;
        private DevExpress.XtraEditors.CheckEdit chkPersonalPhoneCar;
        private DevExpress.XtraEditors.CheckEdit chkPersonalPhoneTelex;
        private DevExpress.XtraEditors.CheckEdit chkPersonalPhoneFax;
        private DevExpress.XtraEditors.GroupControl groupControl9;
        private DevExpress.XtraEditors.CheckEdit chkOtherPhoneTelex;
        private DevExpress.XtraEditors.CheckEdit chkOtherPhoneFax;
        private DevExpress.XtraEditors.CheckEdit chkOtherPhoneCar;
        private DevExpress.XtraEditors.CheckEdit chkOtherPhoneCell;
        private DevExpress.XtraEditors.CheckEdit chkOtherPhonePreferred;
        private System.Windows.Forms.Label label33;
        private DevExpress.XtraEditors.TextEdit txtOtherPhoneNumber;
        private DevExpress.XtraEditors.GroupControl groupControl8;
        private DevExpress.XtraEditors.CheckEdit chkBizPhoneTelex;
        private DevExpress.XtraEditors.CheckEdit chkBizPhoneFax;
        private DevExpress.XtraEditors.CheckEdit chkBizPhoneCar;
        private DevExpress.XtraEditors.CheckEdit chkBizPhoneCell;
        private DevExpress.XtraEditors.CheckEdit chkBizPhonePreferred;
        private System.Windows.Forms.Label label32;
        private DevExpress.XtraEditors.TextEdit txtBizPhoneNumber;
        private DevExpress.XtraEditors.GroupControl groupControl10;
        private System.Windows.Forms.Label label35;
        private DevExpress.XtraEditors.TextEdit txtHomeAddrZip;
        private System.Windows.Forms.Label label36;
        private DevExpress.XtraEditors.TextEdit txtHomeAddrState;
        private System.Windows.Forms.Label label37;
        private System.Windows.Forms.Label label38;
        private DevExpress.XtraEditors.TextEdit txtHomeAddrCity;
        private System.Windows.Forms.Label label39;
        private DevExpress.XtraEditors.TextEdit txtHomeAddrStreet;
        private DevExpress.XtraEditors.CheckEdit chkHomeAddrShipping;
        private DevExpress.XtraEditors.CheckEdit chkHomeAddrBilling;
        private DevExpress.XtraEditors.CheckEdit chkHomeAddrMailing;
        private DevExpress.XtraEditors.CheckEdit chkHomeAddrPreferred;
        private DevExpress.XtraEditors.XtraScrollableControl addrScroller;
        private DevExpress.XtraEditors.GroupControl groupControl12;
        private DevExpress.XtraEditors.CheckEdit chkOtherAddrPreferred;
        private DevExpress.XtraEditors.CheckEdit chkOtherAddrShipping;
        private DevExpress.XtraEditors.CheckEdit chkOtherAddrBilling;
        private DevExpress.XtraEditors.CheckEdit chkOtherAddrMailing;
        private System.Windows.Forms.Label label45;
        private DevExpress.XtraEditors.TextEdit txtOtherAddrZip;
        private System.Windows.Forms.Label label46;
        private DevExpress.XtraEditors.TextEdit txtOtherAddrState;
        private System.Windows.Forms.Label label47;
        private System.Windows.Forms.Label label48;
        private DevExpress.XtraEditors.TextEdit txtOtherAddrCity;
        private System.Windows.Forms.Label label49;
        private DevExpress.XtraEditors.TextEdit txtOtherAddrStreet;
        private DevExpress.XtraEditors.GroupControl groupControl11;
        private DevExpress.XtraEditors.CheckEdit chkBizAddrPreferred;
        private DevExpress.XtraEditors.CheckEdit chkBizAddrShipping;
        private DevExpress.XtraEditors.CheckEdit chkBizAddrBilling;
        private DevExpress.XtraEditors.CheckEdit chkBizAddrMailing;
        private System.Windows.Forms.Label label40;
        private DevExpress.XtraEditors.TextEdit txtBizAddrZip;
        private System.Windows.Forms.Label label41;
        private DevExpress.XtraEditors.TextEdit txtBizAddrState;
        private System.Windows.Forms.Label label42;
        private System.Windows.Forms.Label label43;
        private DevExpress.XtraEditors.TextEdit txtBizAddrCity;
        private System.Windows.Forms.Label label44;
        private DevExpress.XtraEditors.TextEdit txtBizAddrStreet;
        private DevExpress.XtraEditors.GroupControl groupControl13;
        private DevExpress.XtraEditors.CheckEdit chkSkypePreferred;
        private DevExpress.XtraEditors.TextEdit txtSkypeDisplayName;
        private System.Windows.Forms.Label label51;
        private System.Windows.Forms.Label label52;
        private DevExpress.XtraEditors.TextEdit txtSkypeId;
        private DevExpress.XtraEditors.PictureEdit pictureEdit3;
        private DevExpress.XtraEditors.XtraScrollableControl imScroller;
        private DevExpress.XtraEditors.GroupControl groupControl14;
        private DevExpress.XtraEditors.PictureEdit pictureEdit4;
        private DevExpress.XtraEditors.CheckEdit chkIcqPreferred;
        private DevExpress.XtraEditors.TextEdit txtIcqDisplayName;
        private System.Windows.Forms.Label label50;
        private System.Windows.Forms.Label label53;
        private DevExpress.XtraEditors.TextEdit txtIcqId;
        private DevExpress.XtraEditors.GroupControl groupControl15;
        private DevExpress.XtraEditors.PictureEdit pictureEdit5;
        private DevExpress.XtraEditors.CheckEdit chkMsnPreferred;
        private DevExpress.XtraEditors.TextEdit txtMsnDisplayName;
        private System.Windows.Forms.Label label54;
        private System.Windows.Forms.Label label55;
        private DevExpress.XtraEditors.TextEdit txtMsnId;
        private DevExpress.XtraEditors.GroupControl groupControl16;
        private DevExpress.XtraEditors.PictureEdit pictureEdit6;
        private DevExpress.XtraEditors.CheckEdit chkYahooPreferred;
        private DevExpress.XtraEditors.TextEdit txtYahooDisplayName;
        private System.Windows.Forms.Label label56;
        private System.Windows.Forms.Label label57;
        private DevExpress.XtraEditors.TextEdit txtYahooId;
        private DevExpress.XtraEditors.GroupControl groupControl17;
        private DevExpress.XtraEditors.PictureEdit pictureEdit7;
        private DevExpress.XtraEditors.CheckEdit chkAolPreferred;
        private DevExpress.XtraEditors.TextEdit txtAolDisplayName;
        private System.Windows.Forms.Label label58;
        private System.Windows.Forms.Label label59;
        private DevExpress.XtraEditors.TextEdit txtAolId;
        private DevExpress.XtraEditors.GroupControl groupControl19;
        private DevExpress.XtraEditors.CheckEdit chkPersonalWebPreferred;
        private System.Windows.Forms.Label label62;
        private System.Windows.Forms.ComboBox cboPersonalWebLinkKind;
        private DevExpress.XtraEditors.TextEdit txtPersonalWebDisplayName;
        private System.Windows.Forms.Label label63;
        private System.Windows.Forms.Label label64;
        private DevExpress.XtraEditors.TextEdit txtPersonalWebUrl;
        private DevExpress.XtraEditors.GroupControl groupControl21;
        private System.Windows.Forms.Label label68;
        private System.Windows.Forms.ComboBox cboOtherWebLinkKind;
        private DevExpress.XtraEditors.TextEdit txtOtherWebDisplayName;
        private System.Windows.Forms.Label label69;
        private System.Windows.Forms.Label label70;
        private DevExpress.XtraEditors.TextEdit txtOtherWebUrl;
        private DevExpress.XtraEditors.CheckEdit chkOtherWebPreferred;
        private DevExpress.XtraEditors.GroupControl groupControl20;
        private System.Windows.Forms.Label label65;
        private System.Windows.Forms.ComboBox cboBizWebLinkKind;
        private DevExpress.XtraEditors.TextEdit txtBizWebDisplayName;
        private System.Windows.Forms.Label label66;
        private System.Windows.Forms.Label label67;
        private DevExpress.XtraEditors.TextEdit txtBizWebUrl;
        private DevExpress.XtraEditors.CheckEdit chkBizWebPreferred;
        private DevExpress.XtraEditors.ComboBoxEdit cboSummaryAddrCountry;
        private DevExpress.XtraEditors.ComboBoxEdit cboOtherAddrCountry;
        private DevExpress.XtraEditors.ComboBoxEdit cboBizAddrCountry;
        private DevExpress.XtraEditors.ComboBoxEdit cboHomeAddrCountry;
        private DevExpress.XtraEditors.GroupControl groupControl18;
        private DevExpress.XtraEditors.PictureEdit pictureEdit8;
        private DevExpress.XtraEditors.CheckEdit chkGtalkPreferred;
        private DevExpress.XtraEditors.TextEdit txtGtalkDisplayName;
        private System.Windows.Forms.Label label60;
        private System.Windows.Forms.Label label61;
        private DevExpress.XtraEditors.TextEdit txtGtalkId;
        private DevExpress.XtraEditors.TextEdit textEdit18;
        private System.Windows.Forms.ComboBox cboWebKind;
        private System.Windows.Forms.Label label71;
        private DevExpress.XtraEditors.TextEdit txtPersonalSuffix;
        private DevExpress.XtraEditors.TextEdit txtOtherPhoneDisplayName;
        private System.Windows.Forms.Label label72;
        private DevExpress.XtraEditors.TextEdit txtBizPhoneDisplayName;
        private System.Windows.Forms.Label label73;
        private DevExpress.XtraEditors.TextEdit txtPersonalPhoneDisplayName;
        private System.Windows.Forms.Label label74;
        private DevExpress.XtraEditors.TextEdit txtSummaryWebUrl;
        private System.Windows.Forms.Label label75;
        private DevExpress.XtraEditors.SimpleButton btnPersonalPhone;
        private System.Windows.Forms.ImageList imageList;
        private DevExpress.XtraEditors.SimpleButton btnOtherPhone;
        private DevExpress.XtraEditors.SimpleButton btnBizPhone;
        private DevExpress.XtraEditors.SimpleButton btnHomeGetMap;
        private DevExpress.XtraEditors.SimpleButton btnBizGetMap;
        private DevExpress.XtraEditors.SimpleButton btnOtherGetMap;
        private DevExpress.XtraEditors.SimpleButton btnPersonalEmail;
        private DevExpress.XtraEditors.SimpleButton btnOtherEmail;
        private DevExpress.XtraEditors.SimpleButton btnBizEmail;
        private DevExpress.XtraEditors.SimpleButton btnSummaryWebLink;
        private DevExpress.XtraEditors.SimpleButton btnSummaryPhone;
        private DevExpress.XtraEditors.SimpleButton btnSummaryEmail;
        private DevExpress.XtraEditors.SimpleButton btnSummaryAddressMap;
        private DevExpress.XtraEditors.SimpleButton btnImSkypeCall;
        private DevExpress.XtraEditors.SimpleButton btnImSkypeChat;
        private DevExpress.XtraEditors.SimpleButton btnImGoogleTalkCall;
        private DevExpress.XtraEditors.SimpleButton btnImGoogleTalkChat;
        private DevExpress.XtraEditors.SimpleButton btnImAolCall;
        private DevExpress.XtraEditors.SimpleButton btnImAolChat;
        private DevExpress.XtraEditors.SimpleButton btnImYahooCall;
        private DevExpress.XtraEditors.SimpleButton btnImYahooChat;
        private DevExpress.XtraEditors.SimpleButton btnImMsnCall;
        private DevExpress.XtraEditors.SimpleButton btnImMsnChat;
        private DevExpress.XtraEditors.SimpleButton btnImIcqCall;
        private DevExpress.XtraEditors.SimpleButton btnImIcqChat;
        private DevExpress.XtraEditors.SimpleButton btnOtherWebLink;
        private DevExpress.XtraEditors.SimpleButton btnBizWebLink;
        private DevExpress.XtraEditors.SimpleButton btnPersonalWebLink;
        private DevExpress.Utils.ToolTipController tip_;
        private DevExpress.XtraEditors.MemoExEdit memoNotes;
        private System.Windows.Forms.Label label76;
        private System.ComponentModel.IContainer components;

		/// <summary>
		/// Only builds the controls. No record is loaded here, and BuildUI runs only when the
		/// Contact property is assigned.
		/// </summary>
		public ContactEditorControl()
		{
            InitializeComponent();
        }


        /// <summary>
        /// Gives callers the edited record, and never returns null. The getter creates an empty
        /// Contact on demand without running BuildUI, so that record is not shown until it is
        /// assigned back or the UI is rebuilt another way. The setter always rebuilds.
        /// </summary>
        public IContact Contact
		{
			get
			{
				// Lazy creation: the first read before any assignment makes an empty Contact.
				// Later reads return that same instance.
				if (contact_ == null)
				{
					contact_ = new Contact();
				}

				return contact_;
			}

			set
			{
				// Null is replaced with a fresh Contact, so assigning null clears the editor
				// instead of leaving contact_ empty.
				if (value == null)
				{
					value = new Contact();
				}

				contact_ = value;
				// Runs on every assignment, including when the same record is assigned again.
				// Reassigning is therefore a way to rebuild the display from the record's current
				// values.
				BuildUI();
			}
		}


		/// <summary>
		/// Copies only the record's personal image into the personal picture control and leaves
		/// every other control untouched. This is useful when the image changed on the record
		/// outside this editor.
		/// </summary>
		public void UpdateImage()
		{
			// Does nothing before any record exists. Unlike the Contact getter, it does not create
			// one.
			if (contact_ != null)
			{
				IPersonalInfo i = contact_.PersonalInfo;
				// The flag is true only while the assignment below runs. Anything that checks it
				// during that write can tell the picture came from the record and not from the
				// user.
				changingPersonalPicture_ = true;
				personalPicture.Image = i.Image;
				changingPersonalPicture_ = false;
			}
		}


		/// <summary>
		/// Explicit accessors route subscriptions into the private delegate fields. Adding the same
		/// handler twice makes it run twice per request, and each removal takes out one occurrence
		/// of it.
		/// </summary>
		public event ImRequestEventHandler ImRequest
		{
			add { imRequest_ += value; }
			remove { imRequest_ -= value; }
		}

		public event EmailRequestEventHandler EmailRequest
		{
			add { emailRequest_ += value; }
			remove { emailRequest_ -= value; }
		}

		public event PhoneRequestEventHandler PhoneRequest
		{
			add { phoneRequest_ += value; }
			remove { phoneRequest_ -= value; }
		}

		public event WebRequestEventHandler WebRequest
		{
			add { webRequest_ += value; }
			remove { webRequest_ -= value; }
		}

		public event AddressRequestEventHandler AddressRequest
		{
			add { addressRequest_ += value; }
			remove { addressRequest_ -= value; }
		}


		#region Apply changes code...
		/// <summary>
		/// Writes the editor's current values into the record held in contact_. It does not reload
		/// the controls and does not persist the record anywhere. contact_ must hold a Contact
		/// instance: the as cast gives null when the field is null or holds another IContact
		/// implementation, and the overload dereferences its argument at once.
		/// </summary>
		public void ApplyChanges()
		{
			Contact c = contact_ as Contact;

			ApplyChanges(c);
		}

		/// <summary>
		/// Copies every detail control into c in a fixed sequence: personal info first, then
		/// e-mail, phone, address, IM and web parts. Each part collection is fetched once, and its
		/// Personal, Business, Home or Other part is handed to a Fill helper together with that
		/// part's controls.
		/// </summary>
		private void ApplyChanges(Contact c)
		{
            IPersonalInfo pi = c.PersonalInfo;

            // The picture is taken as the control currently holds it, so clearing the picture
            // control clears the record's image.
            pi.Image = personalPicture.Image;
            // Name parts are copied verbatim, with no trimming. Trimming below is used only to
            // test the file-as box for emptiness.
            pi.Title = txtPersonalTitle.Text;
            pi.FirstName = txtPersonalFirstName.Text;
            pi.MiddleName = txtPersonalMiddleName.Text;
            pi.LastName = txtPersonalLastName.Text;
            pi.Suffix = txtPersonalSuffix.Text;

            // The file-as value falls back to the full-name box when it is empty or only
            // whitespace. For example, "   " becomes "Jane Q. Doe" if that is the full-name text.
            // The fallback is written into the text box itself, so the screen shows it too, and it
            // must run before FileNameAs is assigned on the next step. The full name is copied
            // untrimmed.
            if (txtPersonalFileAs.Text.Trim().Length == 0)
                txtPersonalFileAs.Text = txtPersonalFullName.Text;

            pi.FileNameAs = txtPersonalFileAs.Text;

            // Notes are capped at 1000 characters. A 1500-character note keeps characters 0
            // through 999 and loses the last 500. Unlike the file-as fallback, the truncated text
            // is not written back to memoNotes, so the control can still show more than the record
            // stores.
            string notes = memoNotes.Text;

            if (notes.Length > 1000)
                notes = notes.Substring(0, 1000);

            pi.Notes = notes;

            // The three e-mail parts share one argument order: address, display name, send-format
            // combo box, preferred check box. The Personal, Business and Other parts each get
            // their own group of controls.
            IEmailAddressCollection ec = c.EmailAddresses;

            FillEmail(ec.Personal, txtPersonalEmailAddress, txtPersonalEmailDisplayName, 
                cboPersonalEmailSendFormat, chkPersonalEmailPreferred);

            FillEmail(ec.Business, txtBizEmailAddress, txtBizEmailDisplayName, 
                cboBizEmailSendFormat, chkBizEmailPreferred);

            FillEmail(ec.Other, txtOtherEmailAddress, txtOtherEmailDisplayName,
                cboOtherEmailSendFormat, chkOtherEmailPreferred);

            // The phone record's Home part is filled from the controls named Personal. Business
            // and Other map to the Biz and Other controls. The check boxes go in the order cell,
            // fax, car, telex and then preferred, which differs from their declaration order.
            IPhoneCollection por = c.Phones;

            FillPhone(por.Home, txtPersonalPhoneNumber, txtPersonalPhoneDisplayName, chkPersonalPhoneCell, 
                chkPersonalPhoneFax, chkPersonalPhoneCar, chkPersonalPhoneTelex, chkPersonalPhonePreferred);
            
            FillPhone(por.Business, txtBizPhoneNumber, txtBizPhoneDisplayName, chkBizPhoneCell, 
                chkBizPhoneFax, chkBizPhoneCar, chkBizPhoneTelex, chkBizPhonePreferred);
            
            FillPhone(por.Other, txtOtherPhoneNumber, txtOtherPhoneDisplayName, chkOtherPhoneCell, 
                chkOtherPhoneFax, chkOtherPhoneCar, chkOtherPhoneTelex, chkOtherPhonePreferred);

            // Address arguments run street, city, state, zip, country combo box, then mailing,
            // shipping, billing and preferred check boxes. Shipping is passed before billing, so
            // the helper's parameter order has to match exactly this sequence.
            IAddressCollection aor = c.Addresses;

            FillAddress(aor.Home, txtHomeAddrStreet, txtHomeAddrCity, txtHomeAddrState, 
                txtHomeAddrZip, cboHomeAddrCountry, chkHomeAddrMailing, chkHomeAddrShipping, 
                chkHomeAddrBilling, chkHomeAddrPreferred);
            
            FillAddress(aor.Business, txtBizAddrStreet, txtBizAddrCity, txtBizAddrState, 
                txtBizAddrZip, cboBizAddrCountry, chkBizAddrMailing, chkBizAddrShipping, 
                chkBizAddrBilling, chkBizAddrPreferred);
            
            FillAddress(aor.Other, txtOtherAddrStreet, txtOtherAddrCity, txtOtherAddrState, 
                txtOtherAddrZip, cboOtherAddrCountry, chkOtherAddrMailing, chkOtherAddrShipping, 
                chkOtherAddrBilling, chkOtherAddrPreferred);

            // Each messenger service has exactly one part on the record, filled from its ID box,
            // display-name box and preferred check box. The Messenger part comes from the Msn
            // controls.
            IImAddressCollection iac = c.InstantMessengerAddresses;

            FillIM(iac.Skype, txtSkypeId, txtSkypeDisplayName, chkSkypePreferred);
            FillIM(iac.ICQ, txtIcqId, txtIcqDisplayName, chkIcqPreferred);
            FillIM(iac.Messenger, txtMsnId, txtMsnDisplayName, chkMsnPreferred);
            FillIM(iac.Yahoo, txtYahooId, txtYahooDisplayName, chkYahooPreferred);
            FillIM(iac.AOL, txtAolId, txtAolDisplayName, chkAolPreferred);
            FillIM(iac.GTalk, txtGtalkId, txtGtalkDisplayName, chkGtalkPreferred);

            // Web links take the URL, display name, link-kind combo box and preferred check box.
            // Personal, Business and Other each map to their own group of controls. This is the
            // last step, so when it completes the record holds every value from the detail tabs.
            IWebAddressCollection wac = c.WebAddresses;

            FillLink(wac.Personal, txtPersonalWebUrl, txtPersonalWebDisplayName, cboPersonalWebLinkKind, 
                chkPersonalWebPreferred);
            
            FillLink(wac.Business, txtBizWebUrl, txtBizWebDisplayName, cboBizWebLinkKind, 
                chkBizWebPreferred);
            
            FillLink(wac.Other, txtOtherWebUrl, txtOtherWebDisplayName, cboOtherWebLinkKind, 
                chkOtherWebPreferred);
		}
        #endregion

    }
}
