/*
 * Turns the contact editor's button clicks into part requests. Each handler reads the Scratch
 * property to get a contact, picks one phone, email, address, web link or instant-messenger entry
 * from it, and passes that entry to the matching On...Request method. The summary buttons choose
 * the entry from the part selected in currentPhonePart_, currentLinkPart_ or currentAddressPart_.
 * The web-link combo boxes swap their button's icon, and Dispose releases the designer components.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Velnelin.Core.Contacts;

namespace Velnelin.Plugins.Rules.Views {
    public partial class ContactEditorControl : UserControl, ISupportContactPartRequests {
        /// <summary>
        /// Only one scratch contact is ever created, on the first read, and every later read reuses
        /// it. The editor's own contact is never the one handed out.
        /// </summary>
        private Contact Scratch {
            get {
                if (scratchContact_ == null) {
                    scratchContact_ = new Contact();
                }
                // ApplyChanges runs on every read, not only after creation, so each click works on
                // a contact refreshed at that moment. Without this call, later reads would return
                // whatever the contact held from an earlier click.
                ApplyChanges(scratchContact_);
                return scratchContact_;
            }
        }

        /// <summary>
        /// The selected phone part decides which number is requested, so with Business selected the
        /// request carries phones.Business. Any part value other than Home, Business or Other
        /// matches no case, and the click raises no request.
        /// </summary>
        private void btnSummaryPhone_Click(object sender, EventArgs e) {
			IPhoneCollection phones = Scratch.Phones;
			switch (currentPhonePart_) {
				case ContactPartType.Home: OnPhoneRequest(phones.Home); break;
				case ContactPartType.Business: OnPhoneRequest(phones.Business); break;
				case ContactPartType.Other: OnPhoneRequest(phones.Other); break;
			}
		}

		/// <summary>
		/// Because Scratch is read once into webLinks, the ApplyChanges pass runs a single time
		/// even though up to one branch then uses the collection.
		/// </summary>
		private void btnSummaryWebLink_Click(object sender, EventArgs e) {
			IWebAddressCollection webLinks = Scratch.WebAddresses;
			switch (currentLinkPart_) {
				// The Home part maps to the Personal web address, since the web collection is read
				// here through Personal rather than Home.
				case ContactPartType.Home: OnWebLinkRequest(webLinks.Personal); break;
				case ContactPartType.Business: OnWebLinkRequest(webLinks.Business); break;
				case ContactPartType.Other: OnWebLinkRequest(webLinks.Other); break;
			}
		}

		private void btnSummaryAddressMap_Click(object sender, EventArgs e) {
			IAddressCollection addrs = Scratch.Addresses;
			switch (currentAddressPart_) {
				case ContactPartType.Home: OnAddressMapRequest(addrs.Home); break;
				case ContactPartType.Business: OnAddressMapRequest(addrs.Business); break;
				case ContactPartType.Other: OnAddressMapRequest(addrs.Other); break;
			}
		}

		/// <summary>
		/// The three email buttons each request a fixed slot (Personal, Business or Other), with no
		/// dependence on any currently selected part.
		/// </summary>
		private void btnPersonalEmail_Click(object sender, EventArgs e) {
			OnEmailRequest(Scratch.EmailAddresses.Personal);
		}

		private void btnBizEmail_Click(object sender, EventArgs e) {
			OnEmailRequest(Scratch.EmailAddresses.Business);
		}

		private void btnOtherEmail_Click(object sender, EventArgs e) {
			OnEmailRequest(Scratch.EmailAddresses.Other);
		}

		private void btnPersonalPhone_Click(object sender, EventArgs e) {
			OnPhoneRequest(Scratch.Phones.Home);
		}

		private void btnBizPhone_Click(object sender, EventArgs e) {
			OnPhoneRequest(Scratch.Phones.Business);
		}

		private void btnOtherPhone_Click(object sender, EventArgs e) {
			OnPhoneRequest(Scratch.Phones.Other);
		}

		private void btnHomeGetMap_Click(object sender, EventArgs e) {
			OnAddressMapRequest(Scratch.Addresses.Home);
		}

		private void btnBizGetMap_Click(object sender, EventArgs e) {
			OnAddressMapRequest(Scratch.Addresses.Business);
		}

		private void btnOtherGetMap_Click(object sender, EventArgs e) {
			OnAddressMapRequest(Scratch.Addresses.Other);
		}

		/// <summary>
		/// Each messenger has a call button and a chat button that pass the same address and differ
		/// only in the ImRequestAction value.
		/// </summary>
		private void btnImSkypeCall_Click(object sender, EventArgs e) {
			OnImRequest(Scratch.InstantMessengerAddresses.Skype, ImRequestAction.VoiceCall);
		}

		private void btnImSkypeChat_Click(object sender, EventArgs e) {
			OnImRequest(Scratch.InstantMessengerAddresses.Skype, ImRequestAction.Chat);
		}

		private void btnImIcqCall_Click(object sender, EventArgs e) {
			OnImRequest(Scratch.InstantMessengerAddresses.ICQ, ImRequestAction.VoiceCall);
		}

		private void btnImIcqChat_Click(object sender, EventArgs e) {
			OnImRequest(Scratch.InstantMessengerAddresses.ICQ, ImRequestAction.Chat);
		}

		private void btnImMsnCall_Click(object sender, EventArgs e) {
			OnImRequest(Scratch.InstantMessengerAddresses.Messenger, ImRequestAction.VoiceCall);
		}

		private void btnImMsnChat_Click(object sender, EventArgs e) {
			OnImRequest(Scratch.InstantMessengerAddresses.Messenger, ImRequestAction.Chat);
		}

		private void btnImYahooCall_Click(object sender, EventArgs e) {
			OnImRequest(Scratch.InstantMessengerAddresses.Yahoo, ImRequestAction.VoiceCall);
		}

		private void btnImYahooChat_Click(object sender, EventArgs e) {
			OnImRequest(Scratch.InstantMessengerAddresses.Yahoo, ImRequestAction.Chat);
		}

		private void btnImAolCall_Click(object sender, EventArgs e) {
			OnImRequest(Scratch.InstantMessengerAddresses.AOL, ImRequestAction.VoiceCall);
		}

		private void btnImAolChat_Click(object sender, EventArgs e) {
			OnImRequest(Scratch.InstantMessengerAddresses.AOL, ImRequestAction.Chat);
		}

		private void btnImGoogleTalkCall_Click(object sender, EventArgs e) {
			OnImRequest(Scratch.InstantMessengerAddresses.GTalk, ImRequestAction.VoiceCall);
		}

		private void btnImGoogleTalkChat_Click(object sender, EventArgs e) {
			OnImRequest(Scratch.InstantMessengerAddresses.GTalk, ImRequestAction.Chat);
		}

		private void btnPersonalWebLink_Click(object sender, EventArgs e) {
			OnWebLinkRequest(Scratch.WebAddresses.Personal);
		}

		private void btnBizWebLink_Click(object sender, EventArgs e) {
			OnWebLinkRequest(Scratch.WebAddresses.Business);
		}

		private void btnOtherWebLink_Click(object sender, EventArgs e) {
			OnWebLinkRequest(Scratch.WebAddresses.Other);
		}

		/// <summary>
		/// The combo's item order must match imageList's order, because the selected index is used
		/// directly as the image index: choosing the third kind (index 2) shows imageList.Images[2]
		/// on the button.
		/// </summary>
		private void cboPersonalWebLinkKind_SelectedIndexChanged(object sender, EventArgs e) {
			btnPersonalWebLink.Image = imageList.Images[cboPersonalWebLinkKind.SelectedIndex];
		}

		private void cboBizWebLinkKind_SelectedIndexChanged(object sender, EventArgs e) {
			btnBizWebLink.Image = imageList.Images[cboBizWebLinkKind.SelectedIndex];
		}

		private void cboOtherWebLinkKind_SelectedIndexChanged(object sender, EventArgs e) {
			btnOtherWebLink.Image = imageList.Images[cboOtherWebLinkKind.SelectedIndex];
		}

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            // Components are released only when disposing is true. The base class is disposed in
            // both cases, so the control's own cleanup still runs when disposing is false.
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
