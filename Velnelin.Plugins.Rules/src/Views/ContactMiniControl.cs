/*
 * Copies one contact's details into private helper collections and fills dropdown panels from
 * those copies. The constructor only builds the designer layout, while InRuntime creates the
 * helpers and an empty Contact and then calls BuildUI. Setting Contact to a non-null value stores
 * it and calls BuildUI again. For each kind of entry, BuildUI sets the panel icon and calls a Fill
 * method, which copies every slot into the helper and puts the helper entry in the Tag of that
 * slot's action button. It then calls a GetFirst method to choose the title entry. The Get methods
 * read only the helper copies, so each Fill call must come before its Get call, and InRuntime must
 * run before anything reaches BuildUI.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using DevExpress.XtraEditors;

using Velnelin.Core;
using Velnelin.Core.Contacts;

namespace Velnelin.Plugins.Rules.Views 
{
	public partial class ContactMiniControl
	    : UserControl, ISupportContactPartRequests
	{
		#region Data Members

		private ImRequestEventHandler           imRequestHandler_;
		private EmailRequestEventHandler        emailRequestHandler_;
		private PhoneRequestEventHandler        phoneRequestHandler_;
		private WebRequestEventHandler          webRequestHandler_;
		private AddressRequestEventHandler      addressRequestHandler_;

		/// <summary>
		/// Contact being displayed. InRuntime and a non-null Contact assignment replace it, so it
		/// is never null once either has run; BuildUI and the no-argument Fill methods read it.
		/// </summary>
		private IContact                        contact_;

		/// <summary>
		/// Working copy of the personal fields; the parameterless FillPersonalInfo writes into it.
		/// </summary>
		private ContactPersonalInfo             nameHelper_;

		/// <summary>
		/// Working copy of the contact's addresses, backed by its own new PropertyValues.
		/// FillAddresses writes into it, GetFirstOrPreferredAddress reads from it, and the map
		/// buttons' Tags point into it.
		/// </summary>
		private ContactAddressCollectionWrapper adrHelper_;
		/// <summary>
		/// Typed handles to the wrapper's Home, Business and Other entries, taken with "as", so
		/// each stays null if the wrapper returns another IAddress type. They are set only in
		/// InRuntime.
		/// </summary>
		private ContactAddress                  adrHomeHelper_;
		private ContactAddress                  adrBizHelper_;
		private ContactAddress                  adrOthHelper_;
		/// <summary>
		/// Working copy of the web addresses, filled by FillWebAddresses and read by
		/// GetFirstWebAddress.
		/// </summary>
		private ContactWebAddressCollectionWrapper
		                                        webAdrHelper_;
		private ContactWebAddress               webHomeHelper_;
		private ContactWebAddress               webBizHelper_;
		private ContactWebAddress               webOthHelper_;
		/// <summary>
		/// Working copy of the e-mail addresses, filled by FillEmails and read by
		/// GetFirstOrPreferredEmailAddress.
		/// </summary>
		private ContactEmailAddressCollectionWrapper
		                                        emlHelper_;
		private ContactEmailAddress             emlHomeHelper_;
		private ContactEmailAddress             emlBizHelper_;
		private ContactEmailAddress             emlOthHelper_;
		/// <summary>
		/// Working copy of the instant-messaging addresses. Each of the six services has one slot,
		/// and both the call and chat buttons of a service point to it.
		/// </summary>
		private ContactImAddressCollectionWrapper
		                                        imHelper_;
		/// <summary>
		/// Typed per-service handles taken with "as" from the wrapper, null if a slot is not a
		/// ContactImAddress.
		/// </summary>
		private ContactImAddress                imSkype_;
		private ContactImAddress                imIcq_;
		private ContactImAddress                imMsn_;
		private ContactImAddress                imYah_;
		private ContactImAddress                imAol_;
		private ContactImAddress                imGtalk_;
		/// <summary>
		/// Working copy of the phones, filled by FillPhones and read by GetFirstOrPreferredPhone;
		/// the three call buttons' Tags point into it.
		/// </summary>
		private ContactPhoneCollectionWrapper   phoneHelper_;
		private ContactPhone                    phoneHomeHelper_;
		private ContactPhone                    phoneBizHelper_;
		private ContactPhone                    phoneOthHelper_;

		/// <summary>
		/// Designer-created controls, instantiated and laid out by InitializeComponent.
		/// </summary>
		private DevExpress.XtraEditors.PopupContainerControl phonesPopup;
		private DevExpress.XtraEditors.PopupContainerEdit phones;
		private System.Windows.Forms.PictureBox phoneHomePic;
		private DevExpress.XtraEditors.TextEdit txtPhoneHome;
		private DevExpress.XtraEditors.TextEdit txtPhoneBiz;
		private System.Windows.Forms.PictureBox phoneBizPic;
		private DevExpress.XtraEditors.TextEdit txtPhoneOther;
		private System.Windows.Forms.PictureBox phoneOtherPic;
		private DevExpress.XtraEditors.CheckEdit phoneHomeCell;
		private DevExpress.XtraEditors.CheckEdit phoneHomeAss;
		private DevExpress.XtraEditors.CheckEdit phoneHomeTelex;
		private DevExpress.XtraEditors.CheckEdit phoneHomeFax;
		private DevExpress.XtraEditors.CheckEdit phoneHomeCar;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label2;
		private DevExpress.XtraEditors.CheckEdit phoneOthAss;
		private DevExpress.XtraEditors.CheckEdit phoneOthTelex;
		private DevExpress.XtraEditors.CheckEdit phoneOthFax;
		private DevExpress.XtraEditors.CheckEdit phoneOthCar;
		private DevExpress.XtraEditors.CheckEdit phoneOthCell;
		private DevExpress.XtraEditors.CheckEdit phoneBizAss;
		private DevExpress.XtraEditors.CheckEdit phoneBizTelex;
		private DevExpress.XtraEditors.CheckEdit phoneBizFax;
		private DevExpress.XtraEditors.CheckEdit phoneBizCar;
		private DevExpress.XtraEditors.CheckEdit phoneBizCell;
		private DevExpress.XtraEditors.PopupContainerEdit addresses;
		private DevExpress.XtraEditors.PopupContainerControl addressesPopup;
		private DevExpress.XtraEditors.PopupContainerEdit adrOther;
		private DevExpress.XtraEditors.PopupContainerEdit adrBusiness;
		private DevExpress.XtraEditors.PopupContainerEdit adrHome;
		private DevExpress.XtraEditors.PopupContainerControl addressPopup;
		private DevExpress.XtraEditors.TextEdit txtAddrState;
		private System.Windows.Forms.Label label11;
		private System.Windows.Forms.Label label12;
		private DevExpress.XtraEditors.TextEdit txtAddrCity;
		private System.Windows.Forms.Label tagAddrStreet;
		private DevExpress.XtraEditors.TextEdit txtAddrStreet;
		private DevExpress.XtraEditors.TextEdit txtAddrCountry;
		private System.Windows.Forms.Label label7;
		private DevExpress.XtraEditors.TextEdit txtAddrZip;
		private System.Windows.Forms.Label label1;
		private DevExpress.XtraEditors.PopupContainerControl personalPopup;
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
		private DevExpress.XtraEditors.TextEdit txtNameFull;
		private System.Windows.Forms.Label label16;
		private DevExpress.XtraEditors.TextEdit txtNameFileAs;
		private System.Windows.Forms.Label label17;
		private DevExpress.XtraEditors.PopupContainerEdit personal;
		private DevExpress.XtraEditors.CheckEdit chkPhoneOthPreferred;
		private DevExpress.XtraEditors.CheckEdit chkPhoneBizPreferred;
		private System.Windows.Forms.Label label18;
		private DevExpress.XtraEditors.CheckEdit chkPhoneHomePreferred;
		private DevExpress.XtraEditors.CheckEdit chkAddrPreferred;
		private DevExpress.XtraEditors.PopupContainerEdit emails;
		private DevExpress.XtraEditors.PopupContainerControl emailsPopup;
		private DevExpress.XtraEditors.PopupContainerEdit emailOth;
		private DevExpress.XtraEditors.PopupContainerEdit emailBiz;
		private DevExpress.XtraEditors.PopupContainerEdit emailHome;
		private DevExpress.XtraEditors.PopupContainerControl emailPopup;
		private DevExpress.XtraEditors.CheckEdit chkEmailPreferred;
		private DevExpress.XtraEditors.TextEdit txtEmailDisplayName;
		private System.Windows.Forms.Label label21;
		private System.Windows.Forms.Label label23;
		private DevExpress.XtraEditors.TextEdit txtEmailAddress;
		private System.Windows.Forms.Label label19;
		private System.Windows.Forms.ComboBox cboEmailSendFormat;
		private DevExpress.XtraEditors.PopupContainerControl imPopup;
		private DevExpress.XtraEditors.CheckEdit chkImPreferred;
		private DevExpress.XtraEditors.TextEdit txtImDisplayName;
		private System.Windows.Forms.Label label22;
		private System.Windows.Forms.Label tagImId;
		private DevExpress.XtraEditors.TextEdit txtImId;
		private DevExpress.XtraEditors.PopupContainerControl imsPopup;
		private DevExpress.XtraEditors.PopupContainerEdit imMSN;
		private DevExpress.XtraEditors.PopupContainerEdit imICQ;
		private DevExpress.XtraEditors.PopupContainerEdit imSkype;
		private DevExpress.XtraEditors.PopupContainerEdit imAOL;
		private DevExpress.XtraEditors.PopupContainerEdit imYahoo;
		private DevExpress.XtraEditors.PopupContainerEdit ims;
		private DevExpress.XtraEditors.PopupContainerEdit imGTalk;
		private DevExpress.XtraEditors.PopupContainerControl webPopup;
		private DevExpress.XtraEditors.TextEdit txtWebDisplayName;
		private System.Windows.Forms.Label label20;
		private System.Windows.Forms.Label label25;
		private DevExpress.XtraEditors.TextEdit txtWebUrl;
		private System.Windows.Forms.Label label26;
		private System.Windows.Forms.ComboBox cboWebKind;
		private DevExpress.XtraEditors.PopupContainerControl websPopup;
		private DevExpress.XtraEditors.PopupContainerEdit webOth;
		private DevExpress.XtraEditors.PopupContainerEdit webBiz;
		private DevExpress.XtraEditors.PopupContainerEdit webPersonal;
		private DevExpress.XtraEditors.PopupContainerEdit webs;
		private DevExpress.Utils.ToolTipController toolTips;
		private DevExpress.XtraEditors.CheckEdit chkAddrBilling;
		private DevExpress.XtraEditors.CheckEdit chkAddrShipping;
		private DevExpress.XtraEditors.CheckEdit chkAddrMailing;
		private DevExpress.XtraEditors.SimpleButton btnEmailAction;
		private DevExpress.XtraEditors.SimpleButton btnWebAction;
		private DevExpress.XtraEditors.SimpleButton btnPhonePersonalCall;
		private DevExpress.XtraEditors.SimpleButton btnPhoneOtherCall;
		private DevExpress.XtraEditors.SimpleButton btnPhoneBusinessCall;
		private DevExpress.XtraEditors.SimpleButton btnImIcqChat;
		private DevExpress.XtraEditors.SimpleButton btnImIcqCall;
		private DevExpress.XtraEditors.SimpleButton btnImSkypeChat;
		private DevExpress.XtraEditors.SimpleButton btnImSkypeCall;
		private DevExpress.XtraEditors.SimpleButton btnImChatAction;
		private DevExpress.XtraEditors.SimpleButton btnImCallAction;
		private DevExpress.XtraEditors.SimpleButton btnImGtalkChat;
		private DevExpress.XtraEditors.SimpleButton btnImGtalkCall;
		private DevExpress.XtraEditors.SimpleButton btnImAolChat;
		private DevExpress.XtraEditors.SimpleButton btnImAolCall;
		private DevExpress.XtraEditors.SimpleButton btnImYahooChat;
		private DevExpress.XtraEditors.SimpleButton btnImYahooCall;
		private DevExpress.XtraEditors.SimpleButton btnImMsnChat;
		private DevExpress.XtraEditors.SimpleButton btnImMsnCall;
		private DevExpress.XtraEditors.SimpleButton btnEmailOtherAction;
		private DevExpress.XtraEditors.SimpleButton btnEmailBizAction;
		private DevExpress.XtraEditors.SimpleButton btnEmailHomeAction;
		private DevExpress.XtraEditors.SimpleButton btnWebOtherAction;
		private DevExpress.XtraEditors.SimpleButton btnWebBizAction;
		private DevExpress.XtraEditors.SimpleButton btnWebHomeAction;
		private DevExpress.XtraEditors.SimpleButton btnPhonesOk;
		private DevExpress.XtraEditors.SimpleButton btnAddressOk;
		private DevExpress.XtraEditors.SimpleButton btnImOk;
		private DevExpress.XtraEditors.SimpleButton btnAddressesOk;
		private DevExpress.XtraEditors.SimpleButton btnPersonalOk;
		private DevExpress.XtraEditors.SimpleButton btnEmailsOk;
		private DevExpress.XtraEditors.SimpleButton btnEmailOk;
		private DevExpress.XtraEditors.SimpleButton btnImsOk;
		private DevExpress.XtraEditors.SimpleButton btnWebOk;
		private DevExpress.XtraEditors.SimpleButton btnWebsOk;
		private DevExpress.XtraEditors.SimpleButton btnAddressMapAction;
		private DevExpress.XtraEditors.SimpleButton btnAddressOthMap;
		private DevExpress.XtraEditors.SimpleButton btnAddressBizMap;
		private DevExpress.XtraEditors.SimpleButton btnAddressHomeMap;

        /// <summary>
        /// Container that the designer uses for non-visual components such as toolTips.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

		#endregion

		#region Construction and initialization
		/// <summary>
		/// Sets up only the designer layout. The helpers stay null here, so InRuntime must run
		/// before the Contact setter, because BuildUI dereferences every helper.
		/// </summary>
		public ContactMiniControl()
		{
            //
            // Required for Designer support
            //
            InitializeComponent();
        }
        
        /// <summary>
        /// Creates all working-copy helpers and a blank contact, then renders it. Call this once
        /// before assigning Contact; assigning first would reach BuildUI with null helpers.
        /// </summary>
        public void InRuntime()
        {
            //
            // Create helper objects
            contact_ = new Contact();
            
            // Each wrapper gets its own new PropertyValues, so the control's copies do not share a
            // store with each other or with any contact.
            nameHelper_ = new ContactPersonalInfo();
            
            adrHelper_ = new ContactAddressCollectionWrapper( new PropertyValues() );
            adrHomeHelper_ = adrHelper_.Home as ContactAddress;
            adrBizHelper_  = adrHelper_.Business as ContactAddress;
            adrOthHelper_  = adrHelper_.Other as ContactAddress;
            
            webAdrHelper_ = new ContactWebAddressCollectionWrapper( new PropertyValues() );
            webHomeHelper_ = webAdrHelper_.Personal as ContactWebAddress;
            webBizHelper_  = webAdrHelper_.Business as ContactWebAddress;
            webOthHelper_  = webAdrHelper_.Other as ContactWebAddress;

            emlHelper_ = new ContactEmailAddressCollectionWrapper( new PropertyValues() );
            emlHomeHelper_ = emlHelper_.Personal as ContactEmailAddress;
            emlBizHelper_  = emlHelper_.Business as ContactEmailAddress;
            emlOthHelper_  = emlHelper_.Other as ContactEmailAddress;
             
            imHelper_ = new ContactImAddressCollectionWrapper( new PropertyValues() );
            imSkype_  = imHelper_.Skype as ContactImAddress;
            imIcq_    = imHelper_.ICQ as ContactImAddress;
            imMsn_    = imHelper_.Messenger as ContactImAddress;
            imYah_    = imHelper_.Yahoo as ContactImAddress;
            imAol_    = imHelper_.AOL as ContactImAddress;
            imGtalk_  = imHelper_.GTalk as ContactImAddress;

            phoneHelper_ = new ContactPhoneCollectionWrapper( new PropertyValues() );
            phoneHomeHelper_ = phoneHelper_.Home as ContactPhone;
            phoneBizHelper_  = phoneHelper_.Business as ContactPhone;
            phoneOthHelper_  = phoneHelper_.Other as ContactPhone;

            //
            // Build UI
            BuildUI();
		}

		#endregion

		#region Element accessor's

		/// <summary>
		/// Reading returns what BuildContact produces on each read, not the contact_ field itself.
		/// </summary>
		public IContact Contact
		{
			get	{ return BuildContact(); }
			set 
            {
                // A null value is ignored: the previous contact and everything shown for it stay
                // as they were.
                if( value == null )	{}
                else
                {
                    // The contact is stored before BuildUI because BuildUI and the Fill methods
                    // read it through contact_.
                    contact_ = value;
                    //
                    // Build UI
                    BuildUI();
                }
            }
		}
		#endregion

		#region Routines

		// Routine to initialize UI.
		private void BuildUI()
        {
			// contact_ is non-null here because InRuntime creates one and the setter rejects null.
			IPersonalInfo name = contact_.PersonalInfo;
			//
			// Personal info
			personal.Properties.Buttons[0].Image = name.Icon;
            // Computed once, used for the panel title and, if empty, replaced by null so the title
            // call gets null rather than an empty string.
            string displayString = name.ToString();
            //
			txtNameTitle.Text	= name.Title;
			txtNameFirst.Text	= name.FirstName;
			txtNameMiddle.Text	= name.MiddleName;
			txtNameLast.Text	= name.LastName;
			txtNameSuffix.Text	= name.Suffix;
			txtNameFull.Text	= name.FullName;
			// The File-as box shows the FileNameAs property that FillPersonalInfo copies.
			txtNameFileAs.Text	= name.FileNameAs;
            //
			FillPersonalInfo();
			// The empty-to-null check means a contact with no display text passes null, the same
			// value the Get methods return for an empty collection.
			SetSpeedButtonTitle( personal, displayString.Length > 0 ? displayString : null );
            //
			// Phones
			phones.Properties.Buttons[0].Image = contact_.Phones.Icon;
			// Fill must run first: GetFirstOrPreferredPhone scans phoneHelper_, which would
			// otherwise still hold the previous contact's numbers or InRuntime's blanks.
			FillPhones();
			// The same fill-then-pick order repeats for every kind below, so each title is chosen
			// from data that was just copied.
			SetSpeedButtonTitle( phones, GetFirstOrPreferredPhone() );
            //
			// Addresses
			addresses.Properties.Buttons[0].Image = contact_.Addresses.Icon;
			// Copies all three addresses and ties each to its map button before the title address
			// is picked from adrHelper_.
			FillAddresses();
			SetSpeedButtonTitle( addresses, GetFirstOrPreferredAddress() );
            //
			// Emails
			emails.Properties.Buttons[0].Image = contact_.EmailAddresses.Icon;
			// Copies the e-mail slots and tags their action buttons before
			// GetFirstOrPreferredEmailAddress scans emlHelper_.
			FillEmails();
			SetSpeedButtonTitle( emails, GetFirstOrPreferredEmailAddress() );
            //
			// IMs
			ims.Properties.Buttons[0].Image = contact_.InstantMessengerAddresses.Icon;
			// Copies the six IM slots and tags both buttons of each service before the title entry
			// is chosen.
			FillIms();
			SetSpeedButtonTitle( ims, GetFirstOrPreferredImAddress() );
            //
			// WebAddress
			webs.Properties.Buttons[0].Image = contact_.WebAddresses.Icon;
			FillWebAddresses();
			// Web addresses use the same preferred, then filled, then first rule as the other
			// kinds, with a filled Url as the test.
			SetSpeedButtonTitle( webs, GetFirstWebAddress() );
        }

		#region Personal stuff
		/// <summary>
		/// Copies the current contact's personal fields into nameHelper_.
		/// </summary>
		private void FillPersonalInfo()
		{
			FillPersonalInfo( nameHelper_, contact_.PersonalInfo );
		}

		/// <summary>
		/// Copies the six name fields one by one from source onto target; FullName is not among
		/// them.
		/// </summary>
		private void FillPersonalInfo( IPersonalInfo target, IPersonalInfo source )
		{
			target.Title      = source.Title;
			target.FirstName  = source.FirstName;
			target.MiddleName = source.MiddleName;
			target.LastName   = source.LastName;
			target.Suffix     = source.Suffix;
			target.FileNameAs = source.FileNameAs;
		}
		#endregion

		#region Address stuff
		private void FillAddresses()
		{
			// Refreshes adrHelper_ from the current contact's addresses.
			FillAddresses( adrHelper_, contact_.Addresses );
		}

		/// <summary>
		/// Pairs each address slot with its map button, so the Home, Business and Other buttons
		/// always refer to the matching copied entry.
		/// </summary>
		private void FillAddresses( IAddressCollection target, IAddressCollection source )
		{
			FillAddress( target.Home, source.Home, btnAddressHomeMap );
			FillAddress( target.Business, source.Business, btnAddressBizMap );
			FillAddress( target.Other, source.Other, btnAddressOthMap );
		}

		/// <summary>
		/// Copies every field of one address, then stores target, not source, in the button's Tag,
		/// so the button refers to the control's copy rather than the contact's own entry.
		/// </summary>
		private void FillAddress( IAddress target, IAddress source, DevExpress.XtraEditors.SimpleButton button )
		{
			target.IsPreferred  = source.IsPreferred;
			target.DisplayName  = source.DisplayName;
			target.AddressFlags = source.AddressFlags;
			target.Street       = source.Street;
			target.City         = source.City;
			target.State        = source.State;
			target.Zip          = source.Zip;
			target.Country      = source.Country;
            //
			button.Tag          = target;
		}
		#endregion

		#region Web Address stuff
		private void FillWebAddresses()
		{
			// Refreshes webAdrHelper_ from the current contact's web addresses.
			FillWebAddresses( webAdrHelper_, contact_.WebAddresses );
		}

		/// <summary>
		/// The Personal slot is tied to the Home action button; Business and Other map to their
		/// like-named buttons.
		/// </summary>
		private void FillWebAddresses( IWebAddressCollection target, IWebAddressCollection source )
		{
			FillWebAddress( target.Personal, source.Personal, btnWebHomeAction );
			FillWebAddress( target.Business, source.Business, btnWebBizAction );
			FillWebAddress( target.Other, source.Other, btnWebOtherAction );
		}

		/// <summary>
		/// Copies one web address and tags the button with the helper entry, so a later refill
		/// overwrites what that button refers to.
		/// </summary>
		private void FillWebAddress( IWebAddress target, IWebAddress source, DevExpress.XtraEditors.SimpleButton button )
		{
			target.IsPreferred = source.IsPreferred;
			target.DisplayName = source.DisplayName;
			target.Kind        = source.Kind;
			target.Url         = source.Url;
            //
			button.Tag         = target;
		}
		#endregion

		#region Email Address stuff
		private void FillEmails()
		{
			// Refreshes emlHelper_ from the current contact's e-mail addresses.
			FillEmails( emlHelper_, contact_.EmailAddresses );
		}

		/// <summary>
		/// The Personal slot pairs with btnEmailHomeAction; Business and Other pair with their own
		/// buttons.
		/// </summary>
		private void FillEmails( IEmailAddressCollection target, IEmailAddressCollection source )
		{
			FillEmail( target.Personal, source.Personal, btnEmailHomeAction );
			FillEmail( target.Business, source.Business, btnEmailBizAction );
			FillEmail( target.Other, source.Other, btnEmailOtherAction );
		}

		/// <summary>
		/// Copies address, display name, send format and preferred flag, then tags the button with
		/// the copied entry.
		/// </summary>
		private void FillEmail( IEmailAddress target, IEmailAddress source, DevExpress.XtraEditors.SimpleButton button )
		{
			target.IsPreferred  = source.IsPreferred;
			target.EmailAddress = source.EmailAddress;
			target.DisplayName  = source.DisplayName;
			target.SendFormat   = source.SendFormat;
            //
			button.Tag          = target;
		}
		#endregion

		#region Instant Messaging Address Stuff
		private void FillIms()
		{
			// Refreshes imHelper_ from the current contact's instant-messaging addresses.
			FillIms( imHelper_, contact_.InstantMessengerAddresses );
		}

		/// <summary>
		/// Each service slot is paired with that service's call and chat buttons; Messenger uses
		/// the Msn buttons.
		/// </summary>
		private void FillIms( IImAddressCollection target, IImAddressCollection source )
		{
			FillIm( target.Skype, source.Skype, btnImSkypeCall,btnImSkypeChat );
			FillIm( target.ICQ, source.ICQ, btnImIcqCall, btnImIcqChat );
			FillIm( target.Yahoo, source.Yahoo, btnImYahooCall, btnImYahooChat );
			FillIm( target.Messenger, source.Messenger, btnImMsnCall, btnImMsnChat );
			FillIm( target.AOL, source.AOL, btnImAolCall, btnImAolChat );
			FillIm( target.GTalk, source.GTalk, btnImGtalkCall, btnImGtalkChat );
		}

		/// <summary>
		/// Both buttons get the same target object in their Tag, so call and chat act on one shared
		/// copy of the entry.
		/// </summary>
		private void FillIm( IImAddress target, IImAddress source, DevExpress.XtraEditors.SimpleButton callButton, DevExpress.XtraEditors.SimpleButton chatButton )
		{
			target.IsPreferred = source.IsPreferred;
			target.Kind        = source.Kind;
			target.Id          = source.Id;
			target.DisplayName = source.DisplayName;
            //
			callButton.Tag     = target;
			chatButton.Tag     = target;
		}
		#endregion

		#region Phone Stuff
		private void FillPhones()
		{
			// Refreshes phoneHelper_ from the current contact's phones.
			FillPhones( phoneHelper_,contact_.Phones );
		}

		/// <summary>
		/// Home pairs with btnPhonePersonalCall, Business with btnPhoneBusinessCall and Other with
		/// btnPhoneOtherCall.
		/// </summary>
		private void FillPhones( IPhoneCollection target, IPhoneCollection source )
		{
			FillPhone( target.Home, source.Home, btnPhonePersonalCall );
			FillPhone( target.Business, source.Business, btnPhoneBusinessCall );
			FillPhone( target.Other, source.Other, btnPhoneOtherCall );
		}

		/// <summary>
		/// Copies number, display name and preferred flag, then tags the call button with the
		/// copied phone.
		/// </summary>
		private void FillPhone( IPhone target, IPhone source, DevExpress.XtraEditors.SimpleButton button )
		{
			target.IsPreferred = source.IsPreferred;
			target.Number      = source.Number;
			target.DisplayName = source.DisplayName;
            //
			button.Tag         = target;
		}
		#endregion
        
		/// <summary>
		/// Receives a panel's button and the entry chosen as its title, which is null when a
		/// collection has no entries or the personal display text is empty.
		/// </summary>
		private void SetSpeedButtonTitle( PopupContainerEdit button, Object obj )
		{
			button.Refresh();
		}
		#endregion
        
		#region Get methods
		// Phone comparer...
		private IPhone GetFirstOrPreferredPhone()
		{
			// Scans the copied phones, not contact_, so FillPhones must have run. It returns the
			// first preferred phone, else the first one with a number, else entry 0, else null for
			// an empty collection.
			IPhoneCollection target = phoneHelper_;
            //						
			IPhone          first = null;
			//                        
			foreach( IPhone phone in target )
			{
				// Only the first non-empty number is remembered. Number must be non-null, since
				// its Length is read.
				if( first == null  && phone.Number.Length > 0 )
				{ first = phone; }
				// A preferred phone wins at once, even if its number is empty. Example: Home "",
				// Business "555", Other "" preferred returns Other; without the preferred flag it
				// returns Business.
				if( phone.IsPreferred )
				{ return phone; }
			}
            //
			if( first != null )
			{ return first; }
            //
			return target.Count > 0 ? target[0] : null;
		}
		
		// Address comparer...
		private IAddress GetFirstOrPreferredAddress()
		{
			// Scans adrHelper_ with the same preferred, filled, first order as the phone method,
			// but with its own test for a filled entry.
			IAddressCollection target = adrHelper_;
            //						
			IAddress        first = null;
			//                        
			foreach( IAddress adr in target )
			{
				// An address counts as filled if any of Country, City, State, Street or Zip has
				// text, and DisplayName is ignored. All five must be non-null, because && and ||
				// stop only after a match. Example: only City "Paris" set makes it filled.
				if( first == null  && ( adr.Country.Length > 0 || 
					adr.City.Length > 0 || adr.State.Length > 0 || 
					adr.Street.Length > 0 || adr.Zip.Length > 0 ) )
				{ first = adr; }
				// The preferred test runs after the filled test on every entry, so a preferred but
				// empty address still returns immediately.
				if( adr.IsPreferred )
				{ return adr; }
			}
            //
			if( first != null )
			{ return first; }
            //
			return target.Count > 0 ? target[0] : null;
		}

		// Email comparer...
		private IEmailAddress GetFirstOrPreferredEmailAddress()
		{
			// Scans emlHelper_ and returns the preferred entry, else the first with an address,
			// else entry 0, else null.
			IEmailAddressCollection target = emlHelper_;
            //						
			IEmailAddress           first = null;
			//                        
			foreach( IEmailAddress email in target )
			{
				// EmailAddress is the only field tested; DisplayName alone does not make an entry
				// filled.
				if( first == null  && email.EmailAddress.Length > 0 )
				{ first = email; }
				// Example: Personal "a@b" not preferred and Business "" preferred returns
				// Business.
				if( email.IsPreferred )
				{ return email; }
			}
            //
			if( first != null )
			{ return first; }
            //
			return target.Count > 0 ? target[0] : null;
		}

		// Im Address comparer...
		private IImAddress GetFirstOrPreferredImAddress()
		{
			// Scans imHelper_ over all six service slots in the collection's enumeration order and
			// applies the same preferred, filled, first rule.
			IImAddressCollection target = imHelper_;
            //						
			IImAddress           first = null;
			//                        
			foreach( IImAddress im in target )
			{
				// Id is the only field tested, and it must be non-null.
				if( first == null  && im.Id.Length > 0 )
				{ first = im; }
				// The first preferred IM entry found in enumeration order wins, even if its Id is
				// empty.
				if( im.IsPreferred )
				{ return im; }
			}
            //
			if( first != null )
			{ return first; }
            //
			return target.Count > 0 ? target[0] : null;
		}

		// WebAddress comparer...
		private IWebAddress GetFirstWebAddress()
		{
			// Despite its name, this applies the same rule as the others: preferred first, then
			// the first filled Url, then entry 0, then null.
			IWebAddressCollection target = webAdrHelper_;
            //						
			IWebAddress           first = null;
			//                        
			foreach( IWebAddress web in target )
			{
				// A web address counts as filled only by its Url; Kind and DisplayName are
				// ignored.
				if( first == null  && web.Url.Length > 0 )
				{ first = web; }
				// Example: Personal Url "x" and Other preferred with no Url returns Other; with no
				// preferred entry it returns Personal.
				if( web.IsPreferred )
				{ return web; }
			}
            //
			if( first != null )
			{ return first; }
            //
			return target.Count > 0 ? target[0] : null;
		}
		#endregion
	}
}
