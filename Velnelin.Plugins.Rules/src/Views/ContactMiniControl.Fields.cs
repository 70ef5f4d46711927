/*
 * Builds a Contact from the control's per-part edit helpers and drives the popup editors used to
 * edit phones, addresses, emails, IM and web addresses, and the name. BuildContact fills a new
 * Contact from the helpers, then NormalizeContacts walks the properties of contact_ and copies
 * each DataId and Local-flag state onto the new one by name. Each category has a summary popup
 * that refreshes its entry texts on QueryPopUp. Each entry's own popup reuses one shared editor
 * panel, whose Tag is pointed at that entry's helper. The edit handlers read that Tag, so an
 * Associate*Popup call must bind the panel before any of its fields are edited.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Velnelin.Core;
using Velnelin.Core.Contacts;

namespace Velnelin.Plugins.Rules.Views {
	public partial class ContactMiniControl : UserControl, ISupportContactPartRequests {
		/// <summary>
		/// Build a new Contact.
		/// </summary>
		private IContact BuildContact () {
			// The Fill calls load the helper data first and NormalizeContacts runs last, so the
			// DataId values it copies from contact_ overwrite anything the fills set.
			Contact contacts = new Contact();

			FillPersonalInfo(contacts.PersonalInfo, nameHelper_);
			FillAddresses(contacts.Addresses, adrHelper_);
			FillWebAddresses(contacts.WebAddresses, webAdrHelper_);
			FillEmails(contacts.EmailAddresses, emlHelper_);
			FillIms(contacts.InstantMessengerAddresses, imHelper_);
			FillPhones(contacts.Phones, phoneHelper_);

			NormalizeContacts(contacts, contact_ as Contact);
			return contacts;
		}

		/// <summary>
		/// The walk is driven by the source: each property of src is looked up in dst by its Name,
		/// so properties that exist only in dst keep their own id and flags.
		/// </summary>
		private void NormalizeContacts(Contact dst, Contact src) {
			FixIdAndFlags(dst, src);

			foreach (IProperty a in src.Properties.Values) {
				IProperty c = dst.Properties[a.Name];
				Normalize(c, a);
			}
		}

		/// <summary>
		/// Leaf properties only get their id and flag fixed, while containers recurse through the
		/// overload below until every nested property of src has been visited.
		/// </summary>
		private void Normalize(IProperty dst, IProperty src) {
			FixIdAndFlags(dst, src);

			if (src is IPropertyContainer)
				Normalize(dst as IPropertyContainer, src as IPropertyContainer);
		}

		/// <summary>
		/// The container itself is fixed first, then each child is matched by Name in
		/// dst.Properties and normalized in turn, which gives a depth-first walk.
		/// </summary>
		private void Normalize(IPropertyContainer dst, IPropertyContainer src) {
			FixIdAndFlags(dst, src);

			foreach (IProperty a in src.Properties.Values) {
				IProperty c = dst.Properties[a.Name];
				Normalize(c, a);
			}
		}

		/// <summary>
		/// The Local flag can only be cleared here, never set. If src.Flags is None and dst.Flags
		/// is Local, dst ends as None. If src has Local and dst does not, dst stays without it.
		/// </summary>
		private void FixIdAndFlags(IDataItem dst, IDataItem src) {
			dst.DataId = src.DataId;

			// Reset the flag if not set in the source
			if ((src.Flags & DataItemFlags.Local) == DataItemFlags.None)
				dst.Flags &= ~DataItemFlags.Local;
		}

		#region Phone Handlers
		/// <summary>
		/// Fills the three phone rows from their helpers before the phones popup opens. Each check
		/// box tests one bit of PhoneFlags, so a number flagged Mobile|Fax checks both its Cell and
		/// Fax boxes and leaves Car, Telex and Assistant clear.
		/// </summary>
		private void phones_QueryPopUp(object sender, CancelEventArgs e) {
			IPhone home = phoneHomeHelper_;
			IPhone biz = phoneBizHelper_;
			IPhone oth = phoneOthHelper_;

			txtPhoneHome.Text = home.Number;
			chkPhoneHomePreferred.Checked = home.IsPreferred;
			phoneHomeCell.Checked = (home.PhoneFlags & PhoneFlags.Mobile) != 0;
			phoneHomeCar.Checked = (home.PhoneFlags & PhoneFlags.Car) != 0;
			phoneHomeFax.Checked = (home.PhoneFlags & PhoneFlags.Fax) != 0;
			phoneHomeTelex.Checked = (home.PhoneFlags & PhoneFlags.Telex) != 0;
			phoneHomeAss.Checked = (home.PhoneFlags & PhoneFlags.Assistant) != 0;

			txtPhoneBiz.Text = biz.Number;
			chkPhoneBizPreferred.Checked = biz.IsPreferred;
			phoneBizCell.Checked = (biz.PhoneFlags & PhoneFlags.Mobile) != 0;
			phoneBizCar.Checked = (biz.PhoneFlags & PhoneFlags.Car) != 0;
			phoneBizFax.Checked = (biz.PhoneFlags & PhoneFlags.Fax) != 0;
			phoneBizTelex.Checked = (biz.PhoneFlags & PhoneFlags.Telex) != 0;
			phoneBizAss.Checked = (biz.PhoneFlags & PhoneFlags.Assistant) != 0;

			txtPhoneOther.Text = oth.Number;
			chkPhoneOthPreferred.Checked = oth.IsPreferred;
			phoneOthCell.Checked = (oth.PhoneFlags & PhoneFlags.Mobile) != 0;
			phoneOthCar.Checked = (oth.PhoneFlags & PhoneFlags.Car) != 0;
			phoneOthFax.Checked = (oth.PhoneFlags & PhoneFlags.Fax) != 0;
			phoneOthTelex.Checked = (oth.PhoneFlags & PhoneFlags.Telex) != 0;
			phoneOthAss.Checked = (oth.PhoneFlags & PhoneFlags.Assistant) != 0;
		}

		/// <summary>
		/// Refreshes the three entry buttons from the helpers' ToString so they show current values
		/// when the outer address popup opens.
		/// </summary>
		private void addresses_QueryPopUp(object sender, CancelEventArgs e) {
			adrHome.Text = adrHomeHelper_.ToString();
			adrBusiness.Text = adrBizHelper_.ToString();
			adrOther.Text = adrOthHelper_.ToString();
		}

		/// <summary>
		/// The three address entries share one addressPopup panel, and each handler binds that
		/// panel to its own helper just before it opens.
		/// </summary>
		private void adrHome_QueryPopUp(object sender, CancelEventArgs e) {
			AssociateAddressPopup(adrHomeHelper_, sender);
		}

		private void adrBusiness_QueryPopUp(object sender, CancelEventArgs e) {
			AssociateAddressPopup(adrBizHelper_, sender);
		}

		private void adrOther_QueryPopUp(object sender, CancelEventArgs e) {
			AssociateAddressPopup(adrOthHelper_, sender);
		}

		/// <summary>
		/// Tag is set first, so if filling the text boxes raises their EditValueChanged handlers,
		/// those handlers write into this address and not into the one bound before. The cast at
		/// the end expects the sender to be a PopupContainerEdit. The map button gets the same
		/// address through its Tag.
		/// </summary>
		private void AssociateAddressPopup(IAddress addr, object speedButton) {
			addressPopup.Tag = addr;
			chkAddrMailing.Checked = (addr.AddressFlags & AddressFlags.Mailing) != 0;
			chkAddrBilling.Checked = (addr.AddressFlags & AddressFlags.Billing) != 0;
			chkAddrShipping.Checked = (addr.AddressFlags & AddressFlags.Shipping) != 0;
			chkAddrPreferred.Checked = addr.IsPreferred;
			txtAddrStreet.Text = addr.Street;
			txtAddrCity.Text = addr.City;
			txtAddrState.Text = addr.State;
			txtAddrZip.Text = addr.Zip;
			txtAddrCountry.Text = addr.Country;
			btnAddressMapAction.Tag = addr;

			(speedButton as PopupContainerEdit).Properties.PopupControl = addressPopup;
		}
		#endregion

		#region Email Handlers
		/// <summary>
		/// Refreshes the three email entry texts from their helpers before the email popup opens.
		/// </summary>
		private void emails_QueryPopUp(object sender, CancelEventArgs e) {
			emailHome.Text = emlHomeHelper_.ToString();
			emailBiz.Text = emlBizHelper_.ToString();
			emailOth.Text = emlOthHelper_.ToString();
		}

		private void emailHome_QueryPopUp(object sender, CancelEventArgs e) {
			AssociateEmailAddressPopup(emlHomeHelper_, sender);
		}

		private void emailBiz_QueryPopUp(object sender, CancelEventArgs e) {
			AssociateEmailAddressPopup(emlBizHelper_, sender);
		}

		private void emailOth_QueryPopUp(object sender, CancelEventArgs e) {
			AssociateEmailAddressPopup(emlOthHelper_, sender);
		}

		/// <summary>
		/// The combo's item order has to follow the numeric values of SendFormat, because the enum
		/// is used directly as the index. A value of 1 selects the second item.
		/// </summary>
		private void AssociateEmailAddressPopup(IEmailAddress eml, object speedButton) {
			emailPopup.Tag = eml;

			chkEmailPreferred.Checked = eml.IsPreferred;
			cboEmailSendFormat.SelectedIndex = (int) eml.SendFormat;
			txtEmailAddress.Text = eml.EmailAddress;
			txtEmailDisplayName.Text = eml.DisplayName;

			(speedButton as PopupContainerEdit).Properties.PopupControl = emailPopup;
			btnEmailAction.Tag = eml;
		}
		#endregion

		#region Im Address Handlers
		/// <summary>
		/// One helper per IM service, six in all, each shown through its ToString.
		/// </summary>
		private void ims_QueryPopUp(object sender, CancelEventArgs e) {
			imSkype.Text = imSkype_.ToString();
			imICQ.Text = imIcq_.ToString();
			imMSN.Text = imMsn_.ToString();
			imYahoo.Text = imYah_.ToString();
			imAOL.Text = imAol_.ToString();
			imGTalk.Text = imGtalk_.ToString();
		}
		private void imSkype_QueryPopUp(object sender, CancelEventArgs e) {
			AssociateImPopup(imSkype_, sender);
		}

		private void imICQ_QueryPopUp(object sender, CancelEventArgs e) {
			AssociateImPopup(imIcq_, sender);
		}

		private void imMSN_QueryPopUp(object sender, CancelEventArgs e) {
			AssociateImPopup(imMsn_, sender);
		}

		private void imYahoo_QueryPopUp(object sender, CancelEventArgs e) {
			AssociateImPopup(imYah_, sender);
		}

		private void imAOL_QueryPopUp(object sender, CancelEventArgs e) {
			AssociateImPopup(imAol_, sender);
		}

		private void imGTalk_QueryPopUp(object sender, CancelEventArgs e) {
			AssociateImPopup(imGtalk_, sender);
		}

		/// <summary>
		/// Both action buttons carry the bound address in their Tag, which is where
		/// ImCallActionClickImpl and ImChatActionClickImpl read it from on a click.
		/// </summary>
		private void AssociateImPopup(IImAddress im, object speedButton) {
			imPopup.Tag = im;

			chkImPreferred.Checked = im.IsPreferred;
			txtImId.Text = im.Id;
			txtImDisplayName.Text = im.DisplayName;

			(speedButton as PopupContainerEdit).Properties.PopupControl = imPopup;
			
			btnImCallAction.Tag = im;
			btnImChatAction.Tag = im;
		}
		#endregion

		#region Web Handlers
		/// <summary>
		/// Besides the texts, the three row action buttons are relabelled so they match each
		/// address's current Kind.
		/// </summary>
		private void webs_QueryPopUp(object sender, CancelEventArgs e) {
			webPersonal.Text = webHomeHelper_.ToString();
			webBiz.Text = webBizHelper_.ToString();
			webOth.Text = webOthHelper_.ToString();

			UpdateWebActionButtons();
		}

		private void webPersonal_QueryPopUp(object sender, CancelEventArgs e) {
			AssociateWebPopup(webHomeHelper_, sender);
		}

		private void webBiz_QueryPopUp(object sender, CancelEventArgs e) {
			AssociateWebPopup(webBizHelper_, sender);
		}

		private void webOth_QueryPopUp(object sender, CancelEventArgs e) {
			AssociateWebPopup(webOthHelper_, sender);
		}

		/// <summary>
		/// Index 0 stands for WebPage and any other kind is shown as index 1. Since
		/// cboWebKind_SelectedIndexChanged maps index 1 back to RSS, a kind other than WebPage is
		/// stored as RSS once that handler runs.
		/// </summary>
		private void AssociateWebPopup(IWebAddress addr, object speedButton) {
			webPopup.Tag = addr;

			if (addr.Kind == WebAddressKind.WebPage)
				cboWebKind.SelectedIndex = 0;
			else
				cboWebKind.SelectedIndex = 1;

			UpdateWebActionButton(btnWebAction, addr);

			txtWebUrl.Text = addr.Url;
			txtWebDisplayName.Text = addr.DisplayName;

			(speedButton as PopupContainerEdit).Properties.PopupControl = webPopup;

			btnWebAction.Tag = addr;
		}

		private void UpdateWebActionButtons() {
			UpdateWebActionButton(btnWebHomeAction, webHomeHelper_);
			UpdateWebActionButton(btnWebBizAction, webBizHelper_);
			UpdateWebActionButton(btnWebOtherAction, webOthHelper_);
		}

		/// <summary>
		/// A WebPage address gets the View label and tooltip. Every other kind gets Subscribe. The
		/// button's Tag is set to the address so its click can find it.
		/// </summary>
		private void UpdateWebActionButton(SimpleButton btn, IWebAddress webAddress) {
			btn.Tag = webAddress;

			if (webAddress.Kind == WebAddressKind.WebPage) {
				btn.Text = "View";
				toolTips.SetToolTip(btn, "Click here to view the web page");
			}
			else {
				btn.Text = "Subscribe";
				toolTips.SetToolTip(btn, "Click here to subscribe to the RSS feed");
			}
		}

		private void SetWebSpeedButton(IWebAddress addr, PopupContainerEdit button) {
			button.Text = addr.ToString();
		}

		/// <summary>
		/// Writes the URL into the address bound by AssociateWebPopup, then refreshes whichever
		/// entry button matches its part type.
		/// </summary>
		private void txtWebUrl_EditValueChanged(object sender, EventArgs e) {
			IWebAddress addr = webPopup.Tag as IWebAddress;
			addr.Url = txtWebUrl.Text;
			SetWebSpeedButton(addr);
		}

		private void txtWebDisplayName_EditValueChanged(object sender, EventArgs e) {
			IWebAddress addr = webPopup.Tag as IWebAddress;
			addr.DisplayName = txtWebDisplayName.Text;
			SetWebSpeedButton(addr);
		}

		/// <summary>
		/// Routes by ContactPartType. A type other than Home, Business or Other updates no button.
		/// </summary>
		private void SetWebSpeedButton(IWebAddress a) {
			switch (a.Type) {
				case ContactPartType.Home:
					SetWebSpeedButton(a, webPersonal);
					break;
				case ContactPartType.Business:
					SetWebSpeedButton(a, webBiz);
					break;
				case ContactPartType.Other:
					SetWebSpeedButton(a, webOth);
					break;
			}
		}

		/// <summary>
		/// The popup's own button is relabelled first, then the three row buttons, so the outer
		/// popup also reflects the new kind.
		/// </summary>
		private void cboWebKind_SelectedIndexChanged(object sender, EventArgs e) {
			IWebAddress addr = webPopup.Tag as IWebAddress;
			
			if (cboWebKind.SelectedIndex == 0)
				addr.Kind = WebAddressKind.WebPage;
			else
				addr.Kind = WebAddressKind.RSS;

			UpdateWebActionButton(btnWebAction, addr);
			UpdateWebActionButtons();
		}
		#endregion

		#region Email Handlers
		/// <summary>
		/// emailPopup.Text holds the formatted address and is then copied to the entry for the part
		/// type. The summary emails text changes only while the address is preferred: a preferred
		/// business address sets both emailBiz and emails to the same text.
		/// </summary>
		private void SetEmailSpeedButton(IEmailAddress addr, object sender) {
			emailPopup.Text = addr.ToString();

			switch (addr.Type) {
				case ContactPartType.Home:
					emailHome.Text = emailPopup.Text;
					break;
				case ContactPartType.Business:
					emailBiz.Text = emailPopup.Text;
					break;
				case ContactPartType.Other:
					emailOth.Text = emailPopup.Text;
					break;
			}

			if (addr.IsPreferred)
				emails.Text = emailPopup.Text;
		}

		private void txtEmailAddress_EditValueChanged(object sender, EventArgs e) {
			IEmailAddress addr = emailPopup.Tag as IEmailAddress;
			addr.EmailAddress = txtEmailAddress.Text;
			SetEmailSpeedButton(addr, sender);
		}

		private void txtEmailDisplayName_EditValueChanged(object sender, EventArgs e) {
			IEmailAddress addr = emailPopup.Tag as IEmailAddress;
			addr.DisplayName = txtEmailDisplayName.Text;
			SetEmailSpeedButton(addr, sender);
		}

		/// <summary>
		/// Unchecking does not clear the summary, because SetEmailSpeedButton only writes
		/// emails.Text for a preferred address. The summary keeps its last text.
		/// </summary>
		private void chkEmailPreferred_CheckedChanged(object sender, EventArgs e) {
			IEmailAddress addr = emailPopup.Tag as IEmailAddress;
			addr.IsPreferred = chkEmailPreferred.Checked;
			SetEmailSpeedButton(addr, sender);
		}
		#endregion

		#region Phone Handlers

		/// <summary>
		/// The number is always stored. The summary phones text follows only while this row is
		/// preferred and the change comes from this text box itself.
		/// </summary>
		private void txtPhoneHome_EditValueChanged(object sender, EventArgs e) {
			phoneHomeHelper_.Number = txtPhoneHome.Text;
			if (chkPhoneHomePreferred.Checked && sender == txtPhoneHome)
				phones.Text = txtPhoneHome.Text;
		}

		private void txtPhoneBiz_EditValueChanged(object sender, EventArgs e) {
			phoneBizHelper_.Number = txtPhoneBiz.Text;
			if (chkPhoneBizPreferred.Checked && sender == txtPhoneBiz) 
				phones.Text = txtPhoneBiz.Text;
		}

		private void txtPhoneOther_EditValueChanged(object sender, EventArgs e) {
			phoneOthHelper_.Number = txtPhoneOther.Text;
			if (chkPhoneOthPreferred.Checked && sender == txtPhoneOther) 
				phones.Text = txtPhoneOther.Text;
		}

		/// <summary>
		/// Makes the three Preferred boxes act like radio buttons. When the sender becomes checked,
		/// the other boxes are unchecked, and their own CheckedChanged calls arrive with Checked
		/// false and do nothing. Unchecking a box directly writes nothing to the helpers.
		/// </summary>
		private void TogglePreferredPhone(object sender, params CheckEdit[] rest) {
			CheckEdit edit = sender as CheckEdit;

			if (edit.Checked) {
				foreach (CheckEdit other in rest)
					other.Checked = false;

				// By this point only the sender is still checked. If Biz is checked while Home was
				// preferred, the helpers become false, true, false, and phones then shows
				// txtPhoneBiz.
				phoneHomeHelper_.IsPreferred = chkPhoneHomePreferred.Checked;
				phoneBizHelper_.IsPreferred = chkPhoneBizPreferred.Checked;
				phoneOthHelper_.IsPreferred = chkPhoneOthPreferred.Checked;

				if (sender == chkPhoneHomePreferred) {
					phones.Text = txtPhoneHome.Text;
					phoneHomeHelper_.IsPreferred = chkPhoneHomePreferred.Checked;
				}
				else if (sender == chkPhoneBizPreferred) {
					phones.Text = txtPhoneBiz.Text;
					phoneBizHelper_.IsPreferred = chkPhoneBizPreferred.Checked;
				}
				else if (sender == chkPhoneOthPreferred) {
					phones.Text = txtPhoneOther.Text;
					phoneOthHelper_.IsPreferred = chkPhoneOthPreferred.Checked;
				}
			}
		}

		/// <summary>
		/// Each handler passes the other two boxes as the ones to uncheck.
		/// </summary>
		private void chkPhoneHomePreferred_CheckedChanged(object sender, EventArgs e) {
			TogglePreferredPhone(sender, chkPhoneBizPreferred, chkPhoneOthPreferred);
		}

		private void chkPhoneBizPreferred_CheckedChanged(object sender, EventArgs e) {
			TogglePreferredPhone(sender, chkPhoneOthPreferred, chkPhoneHomePreferred);
		}

		private void chkPhoneOthPreferred_CheckedChanged(object sender, EventArgs e) {
			TogglePreferredPhone(sender, chkPhoneHomePreferred, chkPhoneBizPreferred);
		}

		#endregion

		#region Name Text Changed Events

		/// <summary>
		/// Each name-part handler stores one part in nameHelper_, and NameChanged shows the full
		/// name and file-as text the helper produces.
		/// </summary>
		private void txtNameTitle_EditValueChanged(object sender, EventArgs e) {
			nameHelper_.Title = txtNameTitle.Text;
			NameChanged();
		}

		private void txtNameFirst_EditValueChanged(object sender, EventArgs e) {
			nameHelper_.FirstName = txtNameFirst.Text;
			NameChanged();
		}

		private void txtNameMiddle_EditValueChanged(object sender, EventArgs e) {
			nameHelper_.MiddleName = txtNameMiddle.Text;
			NameChanged();
		}

		private void txtNameLast_EditValueChanged(object sender, EventArgs e) {
			nameHelper_.LastName = txtNameLast.Text;
			NameChanged();
		}

		private void txtNameSuffix_EditValueChanged(object sender, EventArgs e) {
			nameHelper_.Suffix = txtNameSuffix.Text;
			NameChanged();
		}

		private void txtNameFull_EditValueChanged(object sender, EventArgs e) {
		}

		/// <summary>
		/// The summary personal text shows FileNameAs rather than FullName.
		/// </summary>
		private void NameChanged() {
			txtNameFull.Text = nameHelper_.FullName;
			personal.Text = nameHelper_.FileNameAs;
		}

		/// <summary>
		/// A typed file-as value is stored directly and shown in personal, and txtNameFull is left
		/// as it was.
		/// </summary>
		private void txtNameFileAs_EditValueChanged(object sender, EventArgs e) {
			nameHelper_.FileNameAs = txtNameFileAs.Text;
			personal.Text = nameHelper_.FileNameAs;
		}

		#endregion

		#region Address Handlers
		/// <summary>
		/// Each address field handler edits the address bound in addressPopup.Tag and then redraws
		/// its entry and, if preferred, the summary.
		/// </summary>
		private void txtAddrStreet_EditValueChanged(object sender, EventArgs e) {
			IAddress addr = addressPopup.Tag as IAddress;
			addr.Street = txtAddrStreet.Text;
			SetAddressSpeedButton(addr);
		}

		private void txtAddrCity_EditValueChanged(object sender, EventArgs e) {
			IAddress addr = addressPopup.Tag as IAddress;
			addr.City = txtAddrCity.Text;
			SetAddressSpeedButton(addr);
		}

		private void txtAddrState_EditValueChanged(object sender, EventArgs e) {
			IAddress addr = addressPopup.Tag as IAddress;
			addr.State = txtAddrState.Text;
			SetAddressSpeedButton(addr);
		}

		private void txtAddrZip_EditValueChanged(object sender, EventArgs e) {
			IAddress addr = addressPopup.Tag as IAddress;
			addr.Zip = txtAddrZip.Text;
			SetAddressSpeedButton(addr);
		}

		private void txtAddrCountry_EditValueChanged(object sender, EventArgs e) {
			IAddress addr = addressPopup.Tag as IAddress;
			addr.Country = txtAddrCountry.Text;
			SetAddressSpeedButton(addr);
		}

		private void chkAddrPreferred_CheckedChanged(object sender, EventArgs e) {
			IAddress addr = addressPopup.Tag as IAddress;
			addr.IsPreferred = chkAddrPreferred.Checked;
			SetAddressSpeedButton(addr);
		}

		/// <summary>
		/// The same string goes to the popup, the entry for the part type and, for a preferred
		/// address, the addresses summary.
		/// </summary>
		private void SetAddressSpeedButton(IAddress a) {
			string s = a.ToString();
			addressPopup.Text = s;

			switch (a.Type) {
				case ContactPartType.Home:
					adrHome.Text = s;
					break;
				case ContactPartType.Business:
					adrBusiness.Text = s;
					break;
				case ContactPartType.Other:
					adrOther.Text = s;
					break;
			}

			if (a.IsPreferred)
				addresses.Text = s;
		}
		#endregion

		#region Instant Messaging Handlers

		/// <summary>
		/// Unlike the other parts, IM entries are routed by service Kind, not by ContactPartType. A
		/// kind outside the six listed updates only imPopup.Text.
		/// </summary>
		private void SetImText(IImAddress a) {
			imPopup.Text = a.ToString();

			switch (a.Kind) {
				case ImAddressKind.Skype:
					imSkype.Text = imPopup.Text;
					break;
				case ImAddressKind.ICQ:
					imICQ.Text = imPopup.Text;
					break;
				case ImAddressKind.Messenger:
					imMSN.Text = imPopup.Text;
					break;
				case ImAddressKind.Yahoo:
					imYahoo.Text = imPopup.Text;
					break;
				case ImAddressKind.AOL:
					imAOL.Text = imPopup.Text;
					break;
				case ImAddressKind.GoogleTalk:
					imGTalk.Text = imPopup.Text;
					break;
			}
		}

		private void txtImId_EditValueChanged(object sender, EventArgs e) {
			IImAddress a = imPopup.Tag as IImAddress;
			a.Id = txtImId.Text;
			SetImText(a);
		}

		private void txtImDisplayName_EditValueChanged(object sender, EventArgs e) {
			IImAddress a = imPopup.Tag as IImAddress;
			a.DisplayName = txtImDisplayName.Text;
			SetImText(a);
		}

		/// <summary>
		/// The text is refreshed only when the address becomes preferred, and unchecking leaves
		/// every text as it was.
		/// </summary>
		private void chkImPreferred_CheckedChanged(object sender, EventArgs e) {
			IImAddress a = imPopup.Tag as IImAddress;
			a.IsPreferred = chkImPreferred.Checked;
			if (a.IsPreferred) {
				SetImText(a);
			}
		}

		/// <summary>
		/// Raises the request through imRequestHandler_ with this control as the sender. With no
		/// handler attached, the click has no effect beyond closing popups.
		/// </summary>
		private void OnImRequest(IImAddress im, ImRequestAction action) {
			if (imRequestHandler_ != null) {
				imRequestHandler_(this, new ImRequestEventArgs(im, action));
			}
		}

		/// <summary>
		/// The two pairs of call and chat handlers differ only in how many popups they ask
		/// CloseAllPopups to close.
		/// </summary>
		private void btnImCallAction_Click(object sender, EventArgs e) {
			ImCallActionClickImpl(sender, e, 1);
		}

		private void btnImChatAction_Click(object sender, EventArgs e) {
			ImChatActionClickImpl(sender, e, 1);
		}

		private void btnImCallAction_Click_1(object sender, EventArgs e) {
			ImCallActionClickImpl(sender, e, 2);
		}

		private void btnImChatAction_Click_1(object sender, EventArgs e) {
			ImChatActionClickImpl(sender, e, 2);
		}

		/// <summary>
		/// The button Tag must hold the IM address set by AssociateImPopup before the click. A call
		/// click maps to VideoCall.
		/// </summary>
		private void ImCallActionClickImpl(object sender, EventArgs e, int popupsToClose) {
			// The popups are closed before the request is raised, so the handler runs after the
			// editor has gone.
			CloseAllPopups(popupsToClose);
			SimpleButton button = sender as SimpleButton;
			IImAddress im = button.Tag as IImAddress;
			ImRequestAction action = ImRequestAction.VideoCall;
			OnImRequest(im, action);
		}

		/// <summary>
		/// A chat click maps to Chat.
		/// </summary>
		private void ImChatActionClickImpl(object sender, EventArgs e, int popupsToClose) {
			// The order matches the call path: close the popups, read the address from the
			// button's Tag, then raise a Chat request.
			CloseAllPopups(popupsToClose);
			SimpleButton button = sender as SimpleButton;
			IImAddress im = button.Tag as IImAddress;
			ImRequestAction action = ImRequestAction.Chat;
			OnImRequest(im, action);
		}
		#endregion
	}
}
