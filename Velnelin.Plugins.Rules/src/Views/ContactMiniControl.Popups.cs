/*
 * Runs the popup side of a compact contact editor built on DevExpress popup editors, one per
 * contact part: e-mails, phones, IM addresses, web addresses, postal addresses and the personal
 * name. QueryDisplayText handlers supply each editor's summary text, and QueryCloseUp handlers
 * retitle the matching speed button from the same getter, so the caption and the text agree.
 * Action buttons inside the popups read the contact item stored in their Tag, dismiss popups by
 * simulating Escape presses, and then raise a typed request event (e-mail, phone, web, or address
 * map) to subscribers. OK buttons close the focused popup by sending Ctrl+Enter instead. The
 * display handlers need contact_ and the helper fields to be set elsewhere; while contact_ is null
 * they return without setting any text.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Velnelin.Core.Contacts;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;

namespace Velnelin.Plugins.Rules.Views {
	public partial class ContactMiniControl: UserControl, ISupportContactPartRequests {
		#region Popup handling
		/// <summary>
		/// None of the close-up handlers cancel e. Each one only refreshes the button caption,
		/// using the same getter as the group's QueryDisplayText handler. The web group uses
		/// GetFirstWebAddress, while the other groups use a GetFirstOrPreferred variant.
		/// </summary>
		private void webs_QueryCloseUp(object sender, CancelEventArgs e) {
			SetSpeedButtonTitle(webs, GetFirstWebAddress());
		}

		private void phones_QueryCloseUp(object sender, CancelEventArgs e) {
			SetSpeedButtonTitle(phones, GetFirstOrPreferredPhone());
		}

		private void emails_QueryCloseUp(object sender, CancelEventArgs e) {
			SetSpeedButtonTitle(emails, GetFirstOrPreferredEmailAddress());
		}

		private void ims_QueryCloseUp(object sender, CancelEventArgs e) {
			SetSpeedButtonTitle(ims, GetFirstOrPreferredImAddress());
		}

		private void addresses_QueryCloseUp(object sender, CancelEventArgs e) {
			SetSpeedButtonTitle(addresses, GetFirstOrPreferredAddress());
		}
		
		private void personal_QueryCloseUp(object sender, CancelEventArgs e) {
			// FileNameAs must not be null here, because Length is read from it directly.
			string fname = nameHelper_.FileNameAs;
			// An empty name becomes null, so SetSpeedButtonTitle gets the same "no value" input
			// the other groups pass when their getter finds nothing.
			SetSpeedButtonTitle(personal, fname.Length > 0 ? fname : null);
		}

		/// <summary>
		/// Every request event has explicit add and remove accessors marked Synchronized, so
		/// subscribing and unsubscribing lock on this instance. The delegates live in private
		/// fields that the matching On... raiser reads, and raising is not done under that lock.
		/// </summary>
		public event ImRequestEventHandler ImRequest {
			[MethodImpl(MethodImplOptions.Synchronized)]
			add{ 
				imRequestHandler_ += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove{ 
				imRequestHandler_ -= value;
			}
		}
		
		public event EmailRequestEventHandler EmailRequest {
			[MethodImpl(MethodImplOptions.Synchronized)]
			add{ 
				emailRequestHandler_ += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove{ 
				emailRequestHandler_ -= value;
			}
		}

		public event PhoneRequestEventHandler PhoneRequest {
			[MethodImpl(MethodImplOptions.Synchronized)]
			add{ 
				phoneRequestHandler_ += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove{ 
				phoneRequestHandler_ -= value;
			}
		}

		public event WebRequestEventHandler WebRequest {
			[MethodImpl(MethodImplOptions.Synchronized)]
			add{ 
				webRequestHandler_ += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove{ 
				webRequestHandler_ -= value;
			}
		}

		public event AddressRequestEventHandler AddressRequest {
			[MethodImpl(MethodImplOptions.Synchronized)]
			add{ 
				addressRequestHandler_ += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove{ 
				addressRequestHandler_ -= value;
			}
		}

		/// <summary>
		/// Every OK button goes through CloseCurrentPopup, so changing how a popup is confirmed
		/// changes it for all of them at once.
		/// </summary>
		private void btnEmailsOk_Click(object sender, EventArgs e) {
			CloseCurrentPopup();
		}

		private void btnAddressesOk_Click(object sender, EventArgs e) {
			CloseCurrentPopup();
		}

		private void btnPhonesOk_Click(object sender, EventArgs e) {
			CloseCurrentPopup();
		}

		private void btnImOk_Click(object sender, EventArgs e) {
			CloseCurrentPopup();
		}

		private void btnPersonalOk_Click(object sender, EventArgs e) {
			CloseCurrentPopup();
		}

		private void btnAddressOk_Click(object sender, EventArgs e) {
			CloseCurrentPopup();
		}

		private void btnImsOk_Click(object sender, EventArgs e) {
			CloseCurrentPopup();
		}

		private void btnWebOk_Click(object sender, EventArgs e) {
			CloseCurrentPopup();
		}

		private void btnWebsOk_Click(object sender, EventArgs e) {
			CloseCurrentPopup();
		}

		private void btnEmailOk_Click(object sender, EventArgs e) {
			CloseCurrentPopup();
		}

		/// <summary>
		/// Close current popup by sending the Ctrl+Enter key combination to it.
		/// </summary>
		private void CloseCurrentPopup() {
			// In SendKeys syntax, ^ means Ctrl and ~ means Enter. The keystroke goes to whatever
			// control has focus, so this only closes the popup if the popup has focus. SendWait
			// returns only after the keystroke messages have been processed.
			SendKeys.SendWait("^~");
		}

		private void CloseAllPopups(int times) {
			// Sends one Escape per requested level. For example, times 2 sends two presses, and
			// times 0 or a negative value sends none.
			for(int i = 0; i<times; i++) {
				SendKeys.SendWait("{ESC}");
			}
		}

		#endregion

		#region Handling ObjectExplorer editor query for selecting editor items

		/// <summary>
		/// The three e-mail result handlers are identical. All of them read emailPopup's Tag rather
		/// than anything tied to the sender, so each one returns whichever address is currently
		/// stored there. e.Value becomes null if that Tag holds no IEmailAddress.
		/// </summary>
		private void emailHome_QueryResultValue(object sender, DevExpress.XtraEditors.Controls.QueryResultValueEventArgs e) {
			IEmailAddress addr = (emailPopup as Control).Tag as IEmailAddress;
			e.Value = addr;
		}

		private void emailBiz_QueryResultValue(object sender, DevExpress.XtraEditors.Controls.QueryResultValueEventArgs e) {
			IEmailAddress addr = (emailPopup as Control).Tag as IEmailAddress;
			e.Value = addr;
		}

		private void emailOth_QueryResultValue(object sender, DevExpress.XtraEditors.Controls.QueryResultValueEventArgs e) {
			IEmailAddress addr = (emailPopup as Control).Tag as IEmailAddress;
			e.Value = addr;
		}

		private void imSkype_QueryResultValue(object sender, DevExpress.XtraEditors.Controls.QueryResultValueEventArgs e) {
		}
		private void imICQ_QueryResultValue(object sender, DevExpress.XtraEditors.Controls.QueryResultValueEventArgs e) {
		}
		private void imMSN_QueryResultValue(object sender, DevExpress.XtraEditors.Controls.QueryResultValueEventArgs e) {
		}
		private void imYahoo_EditValueChanged(object sender, EventArgs e) {
		}
		private void imYahoo_QueryResultValue(object sender, DevExpress.XtraEditors.Controls.QueryResultValueEventArgs e) {
		}
		private void imAOL_QueryResultValue(object sender, DevExpress.XtraEditors.Controls.QueryResultValueEventArgs e) {
		}
		private void imGTalk_QueryResultValue(object sender, DevExpress.XtraEditors.Controls.QueryResultValueEventArgs e) {
		}
		private void webPersonal_QueryResultValue(object sender, DevExpress.XtraEditors.Controls.QueryResultValueEventArgs e) {
		}
		private void webBiz_QueryResultValue(object sender, DevExpress.XtraEditors.Controls.QueryResultValueEventArgs e) {
		}
		private void webOth_QueryResultValue(object sender, DevExpress.XtraEditors.Controls.QueryResultValueEventArgs e) {
		}
		private void adrHome_QueryResultValue(object sender, DevExpress.XtraEditors.Controls.QueryResultValueEventArgs e) {
		}
		private void adrBusiness_QueryResultValue(object sender, DevExpress.XtraEditors.Controls.QueryResultValueEventArgs e) {
		}
		private void adrOther_EditValueChanged(object sender, EventArgs e) {
		}
		private void adrOther_QueryResultValue(object sender, DevExpress.XtraEditors.Controls.QueryResultValueEventArgs e) {
		}

		private void emails_QueryResultValue(object sender, DevExpress.XtraEditors.Controls.QueryResultValueEventArgs e) {
		}
		private void ims_QueryResultValue(object sender, DevExpress.XtraEditors.Controls.QueryResultValueEventArgs e) {
		}
		private void webs_QueryResultValue(object sender, DevExpress.XtraEditors.Controls.QueryResultValueEventArgs e) {
		}
		private void personal_QueryResultValue(object sender, DevExpress.XtraEditors.Controls.QueryResultValueEventArgs e) {
		}
		private void phones_QueryResultValue(object sender, DevExpress.XtraEditors.Controls.QueryResultValueEventArgs e) {
		}
		private void addresses_QueryResultValue(object sender, DevExpress.XtraEditors.Controls.QueryResultValueEventArgs e) {
		}

		#region Request Handlers
		/// <summary>
		/// Each per-kind e-mail button closes one popup level and then raises a request for the
		/// address in its own Tag.
		/// </summary>
		private void btnEmailHomeAction_Click(object sender, EventArgs e) {
			CloseAllPopups(1);
			OnEmailRequestHelper(sender);
		}

		private void btnEmailBizAction_Click(object sender, EventArgs e) {
			CloseAllPopups(1);
			OnEmailRequestHelper(sender);
		}

		private void btnEmailOtherAction_Click(object sender, EventArgs e) {
			CloseAllPopups(1);
			OnEmailRequestHelper(sender);
		}	

		private void btnEmailAction_Click(object sender, EventArgs e) {
			// This button closes two popup levels instead of one before raising its request. Its
			// web counterpart does the same.
			CloseAllPopups(2);
			OnEmailRequestHelper(sender);
		}	

		private void btnPhonePersonalCall_Click(object sender, EventArgs e) {
			CloseAllPopups(1);
			OnPhoneRequestHelper(sender);
		}

		/// <summary>
		/// Behaves exactly like btnPhonePersonalCall_Click: it closes one level, then raises a
		/// phone request from the Tag.
		/// </summary>
		private void simpleButton1_Click(object sender, EventArgs e) {
			CloseAllPopups(1);
			OnPhoneRequestHelper(sender);
		}

		private void simpleButton2_Click(object sender, EventArgs e) {
			CloseAllPopups(1);
			OnPhoneRequestHelper(sender);
		}

		private void btnWebHomeAction_Click(object sender, EventArgs e) {
			CloseAllPopups(1);
			OnWebRequestHelper(sender);
		}

		private void btnWebBizAction_Click(object sender, EventArgs e) {
			CloseAllPopups(1);
			OnWebRequestHelper(sender);
		}

		private void btnWebOtherAction_Click(object sender, EventArgs e) {
			CloseAllPopups(1);
			OnWebRequestHelper(sender);
		}

		/// <summary>
		/// Sends two Escape presses, matching btnEmailAction_Click, before raising the web request.
		/// </summary>
		private void btnWebAction_Click(object sender, EventArgs e) {
			CloseAllPopups(2);
			OnWebRequestHelper(sender);
		}

		/// <summary>
		/// sender must be a SimpleButton, because otherwise btn is null and reading Tag throws. If
		/// the Tag is empty or holds a different type, the as-cast gives null and no event is
		/// raised.
		/// </summary>
		private void OnEmailRequestHelper(object sender) {
			SimpleButton btn = sender as SimpleButton;

			IEmailAddress email = (btn as Control).Tag as IEmailAddress;
			if(email != null) {
				OnEmailRequest(email);
			}
		}

		/// <summary>
		/// Same rule as the e-mail helper, but it expects an IPhone in the button's Tag.
		/// </summary>
		private void OnPhoneRequestHelper(object sender) {
			SimpleButton btn = sender as SimpleButton;

			IPhone iphone = (btn as Control).Tag as IPhone;
			if(iphone != null) {
				OnPhoneRequest(iphone);
			}
		}

		/// <summary>
		/// Same rule again, with an IWebAddress expected in the Tag.
		/// </summary>
		private void OnWebRequestHelper(object sender) {
			SimpleButton btn = sender as SimpleButton;

			IWebAddress wa = (btn as Control).Tag as IWebAddress;
			if(wa != null) {
				OnWebRequest(wa);
			}
		}

		/// <summary>
		/// A fresh EventArgs wrapping the item is built for each raise, with this control passed as
		/// the sender.
		/// </summary>
		private void OnEmailRequest(IEmailAddress email) {
			if(null != emailRequestHandler_) { // raise event only if someone is listening
				emailRequestHandler_(this, new EmailRequestEventArgs(email));
			}
		}

		private void OnPhoneRequest(IPhone phone) {
			if(null != phoneRequestHandler_) { // raise event only if someone is listening
				phoneRequestHandler_(this, new PhoneRequestEventArgs(phone));
			}
		}

		private void OnWebRequest(IWebAddress link) {
			if(null != webRequestHandler_) { // raise event only if someone is listening
				webRequestHandler_(this, new WebRequestEventArgs(link));
			}
		}

		#endregion Request Handlers

		#region SB Editor Display Mode

		/// <summary>
		/// Each aggregate editor shows the ToString() of the item its getter picks. If the getter
		/// returns null, DisplayText keeps whatever value the editor passed in.
		/// </summary>
		private void emails_QueryDisplayText(object sender, QueryDisplayTextEventArgs e) {
			if(contact_ == null)
				return;
			IEmailAddress pref = GetFirstOrPreferredEmailAddress();
			if(pref != null) {
				e.DisplayText = pref.ToString();
			}
		}

		private void phones_QueryDisplayText(object sender, QueryDisplayTextEventArgs e) {
			if(contact_ == null)
				return;
			IPhone pref = GetFirstOrPreferredPhone();
			if(pref != null) {
				e.DisplayText = pref.ToString();
			}
		}

		private void ims_QueryDisplayText(object sender, QueryDisplayTextEventArgs e) {
			if(contact_ == null)
				return;
			IImAddress pref = GetFirstOrPreferredImAddress();
			if(pref != null) {
				e.DisplayText = pref.ToString();
			}
		}

		private void webs_QueryDisplayText(object sender, QueryDisplayTextEventArgs e) {
			if(contact_ == null)
				return;
			IWebAddress pref = GetFirstWebAddress();
			if(pref != null) {
				e.DisplayText = pref.ToString();
			}
		}

		private void addresses_QueryDisplayText(object sender, QueryDisplayTextEventArgs e) {
			if(contact_ == null)
				return;
			IAddress pref = GetFirstOrPreferredAddress();
			if(pref != null) {
				e.DisplayText = pref.ToString();
			}
		}

		/// <summary>
		/// Unlike the aggregate handlers, the per-kind handlers call ToString() without a null
		/// check. So emlHelper_, adrHelper_ and imHelper_, and each property read from them, must
		/// be non-null whenever contact_ is set.
		/// </summary>
		private void emailHome_QueryDisplayText(object sender, QueryDisplayTextEventArgs e) {
			if(contact_ == null)
				return;
			IEmailAddress email = emlHelper_.Personal;
			e.DisplayText = email.ToString();
		}

		private void emailBiz_QueryDisplayText(object sender, QueryDisplayTextEventArgs e) {
			if(contact_ == null)
				return;
			IEmailAddress email = emlHelper_.Business;
			e.DisplayText = email.ToString();
		}

		private void emailOth_QueryDisplayText(object sender, QueryDisplayTextEventArgs e) {
			if(contact_ == null)
				return;
			IEmailAddress email = emlHelper_.Other;
			e.DisplayText = email.ToString();
		}

		private void adrHome_QueryDisplayText(object sender, QueryDisplayTextEventArgs e) {
			if(contact_ == null)
				return;
			IAddress adr = adrHelper_.Home;
			e.DisplayText = adr.ToString();
		}

		private void adrBusiness_QueryDisplayText(object sender, QueryDisplayTextEventArgs e) {
			if(contact_ == null)
				return;
			IAddress adr = adrHelper_.Business;
			e.DisplayText = adr.ToString();
		}

		private void adrOther_QueryDisplayText(object sender, QueryDisplayTextEventArgs e) {
			if(contact_ == null)
				return;
			IAddress adr = adrHelper_.Other;
			e.DisplayText = adr.ToString();
		}

		private void imSkype_QueryDisplayText(object sender, QueryDisplayTextEventArgs e) {
			if(contact_ == null)
				return;
			IImAddress im = imHelper_.Skype;
			e.DisplayText = im.ToString();
		}

		private void imICQ_QueryDisplayText(object sender, QueryDisplayTextEventArgs e) {
			if(contact_ == null)
				return;
			IImAddress im = imHelper_.ICQ;
			e.DisplayText = im.ToString();
		}

		private void imMSN_QueryDisplayText(object sender, QueryDisplayTextEventArgs e) {
			if(contact_ == null)
				return;
			IImAddress im = imHelper_.Messenger;
			e.DisplayText = im.ToString();
		}

		private void imYahoo_QueryDisplayText(object sender, QueryDisplayTextEventArgs e) {
			if(contact_ == null)
				return;
			IImAddress im = imHelper_.Yahoo;
			e.DisplayText = im.ToString();
		}

		private void imAOL_QueryDisplayText(object sender, QueryDisplayTextEventArgs e) {
			if(contact_ == null)
				return;
			IImAddress im = imHelper_.AOL;
			e.DisplayText = im.ToString();
		}

		private void imGTalk_QueryDisplayText(object sender, QueryDisplayTextEventArgs e) {
			if(contact_ == null)
				return;
			IImAddress im = imHelper_.GTalk;
			e.DisplayText = im.ToString();
		}

		/// <summary>
		/// The web entries are the helper fields themselves, typed as IWebAddress, rather than
		/// properties read from a helper. Each of these fields must be non-null whenever contact_
		/// is set.
		/// </summary>
		private void webPersonal_QueryDisplayText(object sender, QueryDisplayTextEventArgs e) {
			if(contact_ == null)
				return;
			IWebAddress web = webHomeHelper_;
			e.DisplayText = web.ToString();
		}

		private void webBiz_QueryDisplayText(object sender, QueryDisplayTextEventArgs e) {
			if(contact_ == null)
				return;
			IWebAddress web = webBizHelper_;
			e.DisplayText = web.ToString();
		}

		private void webOth_QueryDisplayText(object sender, QueryDisplayTextEventArgs e) {
			if(contact_ == null)
				return;
			IWebAddress web = webOthHelper_;
			e.DisplayText = web.ToString();
		}

		/// <summary>
		/// Shows the same FileNameAs value that personal_QueryCloseUp uses for the button caption.
		/// </summary>
		private void personal_QueryDisplayText(object sender, QueryDisplayTextEventArgs e) {
			if(contact_ == null)
				return;
			e.DisplayText = nameHelper_.FileNameAs;
		}

		#endregion

		#region map buttons

		/// <summary>
		/// The home, business and other map buttons dismiss one popup level.
		/// btnAddressMapAction_Click dismisses two.
		/// </summary>
		private void btnAddressHomeMap_Click(object sender, EventArgs e) {
			AddressMapActionClickImpl(sender, e, 1);
		}

		private void btnAddressBizMap_Click(object sender, EventArgs e) {
			AddressMapActionClickImpl(sender, e, 1);
		}

		private void btnAddressOthMap_Click(object sender, EventArgs e) {
			AddressMapActionClickImpl(sender, e, 1);
		}

		private void btnAddressMapAction_Click(object sender, EventArgs e) {
			AddressMapActionClickImpl(sender, e, 2);
		}

		private void AddressMapActionClickImpl(object sender, EventArgs e, int popupsToClose) {
			// The Escape presses are sent and processed by SendWait before the Tag is read and the
			// event is raised. Handlers therefore run after the popups are dismissed.
			CloseAllPopups(popupsToClose);
			SimpleButton btn = sender as SimpleButton;

			IAddress addr = (btn as Control).Tag as IAddress;
			// Unlike the e-mail, phone and web paths, this raises the request even when the Tag
			// holds no IAddress. Handlers can then receive a null address with GetMap.
			OnAddressMapRequest(addr, AddressRequestAction.GetMap);
		}

		/// <summary>
		/// The event carries both the address and an action. This file only ever passes GetMap.
		/// </summary>
		private void OnAddressMapRequest(IAddress addr, AddressRequestAction action) {
			if(null != addressRequestHandler_) { // raise event only if someone is listening
				addressRequestHandler_(this, new AddressRequestEventArgs(addr, action));
			}
		}
		#endregion map buttons

		#endregion

		#region Clean Up code
		/// <summary>
		/// Designer pattern: the components container is disposed only when managed resources are
		/// being released and it exists. base.Dispose runs in every case.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}
		#endregion
	}
}
