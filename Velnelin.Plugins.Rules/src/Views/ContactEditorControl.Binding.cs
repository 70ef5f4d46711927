/*
 * Loads a stored contact into the editor's detail tabs and a summary tab, and writes edited
 * control values back onto the contact's parts. BuildUI fills every detail group through the
 * Populate helpers, then sets the summary fields from the filled detail boxes. The matching Fill
 * helpers copy the controls back onto the email, phone, address, messenger and web objects.
 * Summary and detail controls mirror each other through paired change handlers, and each changing
 * flag is set only for the length of one write so that a copy does not echo back to its source.
 * currentEmailPart_, currentPhonePart_ and currentAddressPart_ choose which slot the summary
 * edits, and the email preferred checkboxes move that choice while keeping only one of them
 * checked.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Velnelin.Core;
using Velnelin.Core.Contacts;
using Velnelin.Application.ObjectModel;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using log4net;

namespace Velnelin.Plugins.Rules.Views
{
    public partial class ContactEditorControl : UserControl, ISupportContactPartRequests
    {
        /// <summary>
        /// Fills every control from contact_ in a fixed order: picture, names and notes, then the
        /// email, phone, address, messenger and web groups, and the summary last. The summary must
        /// come last because PopulateSummaryEmail reads the detail text boxes rather than the
        /// contact, so those boxes must already hold their values.
        /// </summary>
        private void BuildUI()
        {
            // contact_ must be a Contact: the as-cast gives null for anything else, and the next
            // line dereferences the result.
            Contact contact = contact_ as Contact;
            IPersonalInfo personalInfo = contact.PersonalInfo;

            // Picture

            changingPersonalPicture_ = true;
            // changingPersonalPicture_ is the flag summaryPicture_EditValueChanged tests, so while
            // it is set, a change mirrored into the summary picture is not copied straight back
            // here.
            personalPicture.Image = personalInfo.Image;
            changingPersonalPicture_ = false;

            // Summary

            txtPersonalTitle.Text = personalInfo.Title;
            // Each name field with a summary twin is written while its changingPersonal flag is
            // set, because that is the flag the summary handler tests. Title, middle name, suffix
            // and notes are written without a flag.
            changingPersonalFirstName_ = true;
            txtPersonalFirstName.Text = personalInfo.FirstName;
            changingPersonalFirstName_ = false;
            txtPersonalMiddleName.Text = personalInfo.MiddleName;
            changingPersonalLastName_ = true;
            txtPersonalLastName.Text = personalInfo.LastName;
            changingPersonalLastName_ = false;
            txtPersonalSuffix.Text = personalInfo.Suffix;
            changingPersonalFileAs_ = true;
            txtPersonalFileAs.Text = personalInfo.FileNameAs;
            changingPersonalFileAs_ = false;
            memoNotes.Text = personalInfo.Notes;

            // Email

            IEmailAddressCollection emailAddrs = contact.EmailAddresses;
            // The summary email slot is the first of Personal, Business and Other that has a
            // non-empty address. If all three are empty or null, currentEmailPart_ keeps whatever
            // value it already held.
            if (emailAddrs.Personal != null && !string.IsNullOrEmpty(emailAddrs.Personal.EmailAddress))
            {
                currentEmailPart_ = ContactPartType.Home;
            }
            else if (emailAddrs.Business != null && !string.IsNullOrEmpty(emailAddrs.Business.EmailAddress))
            {
                currentEmailPart_ = ContactPartType.Business;
            }
            else if (emailAddrs.Other != null && !string.IsNullOrEmpty(emailAddrs.Other.EmailAddress))
            {
                currentEmailPart_ = ContactPartType.Other;
            }
            PopulateEmail(emailAddrs.Personal, txtPersonalEmailAddress, txtPersonalEmailDisplayName, cboPersonalEmailSendFormat, chkPersonalEmailPreferred);
            PopulateEmail(emailAddrs.Business, txtBizEmailAddress, txtBizEmailDisplayName, cboBizEmailSendFormat, chkBizEmailPreferred);
            PopulateEmail(emailAddrs.Other, txtOtherEmailAddress, txtOtherEmailDisplayName, cboOtherEmailSendFormat, chkOtherEmailPreferred);

            // Phone

            IPhoneCollection phones = contact.Phones;
            // Unlike email, nothing here sets currentPhonePart_, so
            // txtSummaryPhone_EditValueChanged keeps routing by the value that field already has.
            PopulatePhone(phones.Home, txtPersonalPhoneNumber, txtPersonalPhoneDisplayName, 
                chkPersonalPhoneCell, chkPersonalPhoneFax, chkPersonalPhoneCar, chkPersonalPhoneTelex, chkPersonalPhonePreferred);
            PopulatePhone(phones.Business, txtBizPhoneNumber, txtBizPhoneDisplayName, 
                chkBizPhoneCell, chkBizPhoneFax, chkBizPhoneCar, chkBizPhoneTelex, chkBizPhonePreferred);
            PopulatePhone(phones.Other, txtOtherPhoneNumber, txtOtherPhoneDisplayName, 
                chkOtherPhoneCell, chkOtherPhoneFax, chkOtherPhoneCar, chkOtherPhoneTelex, chkOtherPhonePreferred);

            // Addresses

            IAddressCollection addrs = contact.Addresses;
            // The Home address fills the Home controls, while the summary address handlers refer
            // to that same slot as ContactPartType.Home.
            PopulateAddress(addrs.Home, txtHomeAddrStreet, txtHomeAddrCity, txtHomeAddrState, txtHomeAddrZip, cboHomeAddrCountry, 
                chkHomeAddrMailing, chkHomeAddrShipping, chkHomeAddrBilling, chkHomeAddrPreferred);
            PopulateAddress(addrs.Business, txtBizAddrStreet, txtBizAddrCity, txtBizAddrState, txtBizAddrZip, cboBizAddrCountry, 
                chkBizAddrMailing, chkBizAddrShipping, chkBizAddrBilling, chkBizAddrPreferred);
            PopulateAddress(addrs.Other, txtOtherAddrStreet, txtOtherAddrCity, txtOtherAddrState, txtOtherAddrZip, cboOtherAddrCountry, 
                chkOtherAddrMailing, chkOtherAddrShipping, chkOtherAddrBilling, chkOtherAddrPreferred);

            // IM

            IImAddressCollection ims = contact.InstantMessengerAddresses;
            // Messenger fields are filled without any guard flag, unlike the mirrored fields
            // above.
            PopulateIM(ims.Skype, txtSkypeId, txtSkypeDisplayName, chkSkypePreferred);
            PopulateIM(ims.ICQ, txtIcqId, txtIcqDisplayName, chkIcqPreferred);
            PopulateIM(ims.Messenger, txtMsnId, txtMsnDisplayName, chkMsnPreferred);
            PopulateIM(ims.Yahoo, txtYahooId, txtYahooDisplayName, chkYahooPreferred);
            PopulateIM(ims.AOL, txtAolId, txtAolDisplayName, chkAolPreferred);
            PopulateIM(ims.GTalk, txtGtalkId, txtGtalkDisplayName, chkGtalkPreferred);

            // Links

            IWebAddressCollection links = contact.WebAddresses;
            PopulateLink(links.Personal, txtPersonalWebUrl, txtPersonalWebDisplayName, cboPersonalWebLinkKind, chkPersonalWebPreferred);
            PopulateLink(links.Business, txtBizWebUrl, txtBizWebDisplayName, cboBizWebLinkKind, chkBizWebPreferred);
            PopulateLink(links.Other, txtOtherWebUrl, txtOtherWebDisplayName, cboOtherWebLinkKind, chkOtherWebPreferred);

            // Summary

            PopulateSummaryEmail(null);
            PopulateSummaryPhone(null);
            PopulateSummaryLink(null);
            PopulateSummaryAddressCity(null);
            PopulateSummaryAddressCountry(null);
            PopulateSummaryAddressState(null);
            PopulateSummaryAddressStreet(null);
            PopulateSummaryAddressZip(null);
        }

        /// <summary>
        /// Copies one email part into its four controls. Only the address write is guarded, by
        /// changingEmail_, which txtSummaryEmail_EditValueChanged tests, so a summary refresh
        /// caused by this write is not pushed back into a detail box.
        /// </summary>
        private void PopulateEmail(IEmailAddress address, TextEdit txtEmailAddress, TextEdit txtEmailDisplayName, ComboBox cboEmailSendFormat, 
            CheckEdit chkEmailPreferred)
        {
            changingEmail_ = true;
            txtEmailAddress.Text = address.EmailAddress;
            changingEmail_ = false;
            txtEmailDisplayName.Text = NormalizeDisplayValue(address.DisplayName);
            // The send-format combo's item order must match EmailSendFormat's numeric values,
            // because the enum value is used directly as the index and FillEmail casts the index
            // straight back.
            cboEmailSendFormat.SelectedIndex = (int)address.SendFormat;
            chkEmailPreferred.Checked = address.IsPreferred;
        }

        /// <summary>
        /// Reverses PopulateEmail by writing the controls onto the address object. The display name
        /// is saved as shown, so quotes removed on load by NormalizeDisplayValue stay removed after
        /// saving.
        /// </summary>
        private void FillEmail(IEmailAddress address, TextEdit txtEmailAddress, TextEdit txtEmailDisplayName, ComboBox cboEmailSendFormat, 
            CheckEdit chkEmailPreferred)
        {
            address.EmailAddress = txtEmailAddress.Text;
            address.DisplayName = txtEmailDisplayName.Text;
            address.SendFormat = (EmailSendFormat)cboEmailSendFormat.SelectedIndex;
            address.IsPreferred = chkEmailPreferred.Checked;
        }

        /// <summary>
        /// Copies one phone into its controls and tests each flag bit on its own, so cell, fax, car
        /// and telex can be checked in any combination. changingPhone_ covers only the number
        /// write, because the number is the field txtSummaryPhone_EditValueChanged mirrors.
        /// </summary>
        private void PopulatePhone(IPhone phone, TextEdit txtPhoneNumber, TextEdit txtPhoneDisplayName, 
            CheckEdit chkPhoneCell, CheckEdit chkPhoneFax, CheckEdit chkPhoneCar, CheckEdit chkPhoneTelex, CheckEdit chkPhonePreferred)
        {
            changingPhone_ = true;
            txtPhoneNumber.Text = phone.Number;
            changingPhone_ = false;
            txtPhoneDisplayName.Text = phone.DisplayName;
            chkPhoneCell.Checked = (phone.PhoneFlags & PhoneFlags.Mobile) != 0;
            chkPhoneFax.Checked = (phone.PhoneFlags & PhoneFlags.Fax) != 0;
            chkPhoneCar.Checked = (phone.PhoneFlags & PhoneFlags.Car) != 0;
            chkPhoneTelex.Checked = (phone.PhoneFlags & PhoneFlags.Telex) != 0;
            chkPhonePreferred.Checked = phone.IsPreferred;
        }

        private void FillPhone(IPhone phone, TextEdit txtPhoneNumber, TextEdit txtPhoneDisplayName, 
            CheckEdit chkPhoneCell, CheckEdit chkPhoneFax, CheckEdit chkPhoneCar, CheckEdit chkPhoneTelex, CheckEdit chkPhonePreferred)
        {
            phone.Number = txtPhoneNumber.Text;
            phone.DisplayName = txtPhoneDisplayName.Text;
            // Starts from the phone's stored flags rather than from zero, so any bits besides the
            // four edited here survive. For example, stored Cell|Fax with Cell cleared and Car
            // checked becomes Fax|Car.
            PhoneFlags flags = phone.PhoneFlags;
            if (chkPhoneCell.Checked)
            {
                flags |= PhoneFlags.Mobile;
            }
            else
            {
                flags &= ~PhoneFlags.Mobile;
            }
            if (chkPhoneFax.Checked)
            {
                flags |= PhoneFlags.Fax;
            }
            else
            {
                flags &= ~PhoneFlags.Fax;
            }
            if (chkPhoneCar.Checked)
            {
                flags |= PhoneFlags.Car;
            }
            else
            {
                flags &= ~PhoneFlags.Car;
            }
            if (chkPhoneTelex.Checked)
            {
                flags |= PhoneFlags.Telex;
            }
            else
            {
                flags &= ~PhoneFlags.Telex;
            }
            phone.PhoneFlags = flags;
            phone.IsPreferred = chkPhonePreferred.Checked;
        }

        /// <summary>
        /// Copies one address into its controls. All five address flags are raised before the first
        /// field is written and lowered after the last, so no summary address handler copies a
        /// value back while the address loads. The preferred checkbox is set outside that guarded
        /// span.
        /// </summary>
        private void PopulateAddress(IAddress addr, TextEdit txtAddrStreet, TextEdit txtAddrCity, TextEdit txtAddrState, 
            TextEdit txtAddrZip, ComboBoxEdit cboAddrCountry, CheckEdit chkAddrMailing, CheckEdit chkAddrShipping, 
            CheckEdit chkAddrBilling, CheckEdit chkAddrPreferred)
        {
            changingAddrStreet_ = changingAddrCity_ = changingAddrState_ = changingAddrZip_ = changingAddrCountry_ = true;

            txtAddrStreet.Text = addr.Street;
            txtAddrCity.Text = addr.City;
            txtAddrState.Text = addr.State;
            txtAddrZip.Text = addr.Zip;
            // The country is first assigned to SelectedText. If reading SelectedText back does not
            // give the same string, the country is written to Text instead, so the stored value
            // still shows in the combo.
            cboAddrCountry.SelectedText = addr.Country;
            if (cboAddrCountry.SelectedText != addr.Country)
            {
                cboAddrCountry.Text = addr.Country;
            }

            AddressFlags flags = addr.AddressFlags;
            chkAddrMailing.Checked = (flags & AddressFlags.Mailing) != 0;
            chkAddrShipping.Checked = (flags & AddressFlags.Shipping) != 0;
            chkAddrBilling.Checked = (flags & AddressFlags.Billing) != 0;

            changingAddrStreet_ = changingAddrCity_ = changingAddrState_ = changingAddrZip_ = changingAddrCountry_ = false;
            chkAddrPreferred.Checked = addr.IsPreferred;
        }

        /// <summary>
        /// Writes the address controls back onto the address object, reading the country from the
        /// combo's Text.
        /// </summary>
        private void FillAddress(IAddress addr, TextEdit txtAddrStreet, TextEdit txtAddrCity, TextEdit txtAddrState, 
            TextEdit txtAddrZip, ComboBoxEdit cboAddrCountry, CheckEdit chkAddrMailing, CheckEdit chkAddrShipping, 
            CheckEdit chkAddrBilling, CheckEdit chkAddrPreferred)
        {
            addr.Street = txtAddrStreet.Text;
            addr.City = txtAddrCity.Text;
            addr.State = txtAddrState.Text;
            addr.Zip = txtAddrZip.Text;
            addr.Country = cboAddrCountry.Text;

            // As in FillPhone, starting from the stored flags keeps any bits other than mailing,
            // shipping and billing. For example, Mailing|Billing with Billing cleared and Shipping
            // checked becomes Mailing|Shipping.
            AddressFlags flags = addr.AddressFlags;
            if (chkAddrMailing.Checked)
            {
                flags |= AddressFlags.Mailing;
            }
            else
            {
                flags &= ~AddressFlags.Mailing;
            }
            if (chkAddrShipping.Checked)
            {
                flags |= AddressFlags.Shipping;
            }
            else
            {
                flags &= ~AddressFlags.Shipping;
            }
            if (chkAddrBilling.Checked)
            {
                flags |= AddressFlags.Billing;
            }
            else
            {
                flags &= ~AddressFlags.Billing;
            }
            addr.AddressFlags = flags;
            addr.IsPreferred = chkAddrPreferred.Checked;
        }

        /// <summary>
        /// Messenger entries map one to one onto an id box, a display-name box and a preferred
        /// checkbox; FillIM writes the same three back.
        /// </summary>
        private void PopulateIM(IImAddress im, TextEdit txtImId, TextEdit txtImDisplayName, CheckEdit chkImPreferred)
        {
            txtImId.Text = im.Id;
            txtImDisplayName.Text = im.DisplayName;
            chkImPreferred.Checked = im.IsPreferred;
        }

        private void FillIM(IImAddress im, TextEdit txtImId, TextEdit txtImDisplayName, CheckEdit chkImPreferred)
        {
            im.Id = txtImId.Text;
            im.DisplayName = txtImDisplayName.Text;
            im.IsPreferred = chkImPreferred.Checked;
        }

        /// <summary>
        /// Only the URL write is guarded, by changingLink_. The kind combo's items must follow
        /// WebAddressKind's numeric order, because the enum value is used as the index and FillLink
        /// casts the index back.
        /// </summary>
        private void PopulateLink(IWebAddress link, TextEdit txtLinkUrl, TextEdit txtLinkDisplayName, ComboBox cboLinkKind, 
            CheckEdit chkLinkPreferred)
        {
            changingLink_ = true;
            txtLinkUrl.Text = link.Url;
            changingLink_ = false;
            txtLinkDisplayName.Text = link.DisplayName;
            cboLinkKind.SelectedIndex = (int)link.Kind;
            chkLinkPreferred.Checked = link.IsPreferred;
        }

        private void FillLink(IWebAddress link, TextEdit txtLinkUrl, TextEdit txtLinkDisplayName, ComboBox cboLinkKind, 
            CheckEdit chkLinkPreferred)
        {
            link.Url = txtLinkUrl.Text;
            link.DisplayName = txtLinkDisplayName.Text;
            link.Kind = (WebAddressKind)cboLinkKind.SelectedIndex;
            link.IsPreferred = chkLinkPreferred.Checked;
        }

        /// <summary>
        /// Turns a display name into edit-box text: null gives an empty string, and every double
        /// quote is removed, so "\"Sales Desk\"" loads as Sales Desk.
        /// </summary>
        private static string NormalizeDisplayValue(string value)
        {
            if (value == null)
            {
                return string.Empty;
            }
            else
            {
                return value.Replace("\"", "");
            }
        }

        #region Event Handlers

        /// <summary>
        /// The summary and detail pictures mirror each other. Each side copies only when the other
        /// side's flag is clear and raises its own flag while writing, so one user change makes
        /// exactly one copy, and the resulting change event on the other side stops there.
        /// </summary>
        private void summaryPicture_EditValueChanged(object sender, EventArgs e)
        {
            if (!changingPersonalPicture_)
            {
                changingSummaryPicture_ = true;
                personalPicture.Image = summaryPicture.Image;
                changingSummaryPicture_ = false;
            }
        }

        /// <summary>
        /// Uses the same mirroring pattern for the file-as box: changingPersonalFileAs_ blocks this
        /// copy, and changingSummaryFileAs_ blocks the copy in the other direction.
        /// </summary>
        private void txtSummaryFileAs_EditValueChanged(object sender, EventArgs e)
        {
            if (!changingPersonalFileAs_)
            {
                changingSummaryFileAs_ = true;
                txtPersonalFileAs.Text = txtSummaryFileAs.Text;
                changingSummaryFileAs_ = false;
            }
        }

        /// <summary>
        /// Typing here copies the text to the detail first-name box. That box's handler sees
        /// changingSummaryFirstName_ and skips copying back, but it still calls UpdateFullName.
        /// </summary>
        private void txtSummaryFirstName_EditValueChanged(object sender, EventArgs e)
        {
            if (!changingPersonalFirstName_)
            {
                changingSummaryFirstName_ = true;
                txtPersonalFirstName.Text = txtSummaryFirstName.Text;
                changingSummaryFirstName_ = false;
            }
        }

        private void txtSummaryLastName_EditValueChanged(object sender, EventArgs e)
        {
            if (!changingPersonalLastName_)
            {
                changingSummaryLastName_ = true;
                txtPersonalLastName.Text = txtSummaryLastName.Text;
                changingSummaryLastName_ = false;
            }
        }

        /// <summary>
        /// Routes a summary email edit into the detail box that currentEmailPart_ names.
        /// changingSummaryEmail_ stops that box's handler from calling PopulateSummaryEmail and
        /// rewriting this box. If currentEmailPart_ matches none of the three cases, the edit stays
        /// in the summary only.
        /// </summary>
        private void txtSummaryEmail_EditValueChanged(object sender, EventArgs e)
        {
            if (!changingEmail_)
            {
                changingSummaryEmail_ = true;
                string emailAddress = txtSummaryEmail.Text;
                switch (currentEmailPart_)
                {
                    case ContactPartType.Home:
                        txtPersonalEmailAddress.Text = emailAddress;
                        break;
                    case ContactPartType.Business:
                        txtBizEmailAddress.Text = emailAddress;
                        break;
                    case ContactPartType.Other:
                        txtOtherEmailAddress.Text = emailAddress;
                        break;
                }
                changingSummaryEmail_ = false;
            }
        }

        /// <summary>
        /// Uses the same routing for phone numbers, keyed by currentPhonePart_. Personal targets
        /// the personal phone box, which PopulatePhone fills from the Home phone.
        /// </summary>
        private void txtSummaryPhone_EditValueChanged(object sender, EventArgs e)
        {
            if (!changingPhone_)
            {
                changingSummaryPhone_ = true;
                string number = txtSummaryPhone.Text;
                switch (currentPhonePart_)
                {
                    case ContactPartType.Home:
                        txtPersonalPhoneNumber.Text = number;
                        break;
                    case ContactPartType.Business:
                        txtBizPhoneNumber.Text = number;
                        break;
                    case ContactPartType.Other:
                        txtOtherPhoneNumber.Text = number;
                        break;
                }
                changingSummaryPhone_ = false;
            }
        }

        /// <summary>
        /// All five summary address handlers route by currentAddressPart_, and each checks its own
        /// changingAddr flag, so PopulateAddress silences all of them at once.
        /// </summary>
        private void txtSummaryAddrStreet_EditValueChanged(object sender, EventArgs e)
        {
            if (!changingAddrStreet_)
            {
                changingSummaryAddrStreet_ = true;
                string value = txtSummaryAddrStreet.Text;
                switch (currentAddressPart_)
                {
                    case ContactPartType.Home:
                        txtHomeAddrStreet.Text = value;
                        break;
                    case ContactPartType.Business:
                        txtBizAddrStreet.Text = value;
                        break;
                    case ContactPartType.Other:
                        txtOtherAddrStreet.Text = value;
                        break;
                }
                changingSummaryAddrStreet_ = false;
            }
        }

        private void txtSummaryAddrCity_EditValueChanged(object sender, EventArgs e)
        {
            if (!changingAddrCity_)
            {
                changingSummaryAddrCity_ = true;
                string value = txtSummaryAddrCity.Text;
                switch (currentAddressPart_)
                {
                    case ContactPartType.Home:
                        txtHomeAddrCity.Text = value;
                        break;
                    case ContactPartType.Business:
                        txtBizAddrCity.Text = value;
                        break;
                    case ContactPartType.Other:
                        txtOtherAddrCity.Text = value;
                        break;
                }
                changingSummaryAddrCity_ = false;
            }
        }

        private void txtSummaryAddrState_EditValueChanged(object sender, EventArgs e)
        {
            if (!changingAddrState_)
            {
                changingSummaryAddrState_ = true;
                string value = txtSummaryAddrState.Text;
                switch (currentAddressPart_)
                {
                    case ContactPartType.Home:
                        txtHomeAddrState.Text = value;
                        break;
                    case ContactPartType.Business:
                        txtBizAddrState.Text = value;
                        break;
                    case ContactPartType.Other:
                        txtOtherAddrState.Text = value;
                        break;
                }
                changingSummaryAddrState_ = false;
            }
        }

        private void txtSummaryAddrZip_EditValueChanged(object sender, EventArgs e)
        {
            if (!changingAddrZip_)
            {
                changingSummaryAddrZip_ = true;
                string value = txtSummaryAddrZip.Text;
                switch (currentAddressPart_)
                {
                    case ContactPartType.Home:
                        txtHomeAddrZip.Text = value;
                        break;
                    case ContactPartType.Business:
                        txtBizAddrZip.Text = value;
                        break;
                    case ContactPartType.Other:
                        txtOtherAddrZip.Text = value;
                        break;
                }
                changingSummaryAddrZip_ = false;
            }
        }

        /// <summary>
        /// The country handler listens to the combo's TextChanged rather than EditValueChanged. It
        /// applies the same SelectedText-then-Text fallback as PopulateAddress to the chosen detail
        /// combo.
        /// </summary>
        private void cboSummaryAddrCountry_TextChanged(object sender, EventArgs e)
        {
            if (!changingAddrCountry_)
            {
                changingSummaryAddrCountry_ = true;
                string value = cboSummaryAddrCountry.Text;
                switch (currentAddressPart_)
                {
                    case ContactPartType.Home:
                        cboHomeAddrCountry.SelectedText = value;
                        if (cboHomeAddrCountry.SelectedText != value)
                        {
                            cboHomeAddrCountry.Text = value;
                        }
                        break;
                    case ContactPartType.Business:
                        cboBizAddrCountry.SelectedText = value;
                        if (cboBizAddrCountry.SelectedText != value)
                        {
                            cboBizAddrCountry.Text = value;
                        }
                        break;
                    case ContactPartType.Other:
                        cboOtherAddrCountry.SelectedText = value;
                        if (cboOtherAddrCountry.SelectedText != value)
                        {
                            cboOtherAddrCountry.Text = value;
                        }
                        break;
                }
                changingSummaryAddrCountry_ = false;
            }
        }

        /// <summary>
        /// The detail-side half of the picture mirror pair: it copies to the summary unless
        /// changingSummaryPicture_ shows the change came from there.
        /// </summary>
        private void personalPicture_EditValueChanged(object sender, EventArgs e)
        {
            if (!changingSummaryPicture_)
            {
                changingPersonalPicture_ = true;
                summaryPicture.Image = personalPicture.Image;
                changingPersonalPicture_ = false;
            }
        }

        private void txtPersonalFileAs_EditValueChanged(object sender, EventArgs e)
        {
            if (!changingSummaryFileAs_)
            {
                changingPersonalFileAs_ = true;
                txtSummaryFileAs.Text = txtPersonalFileAs.Text;
                changingPersonalFileAs_ = false;
            }
        }

        /// <summary>
        /// Calls UpdateFullName on every change, whether the text was typed here or copied in from
        /// the summary. Only the copy to the summary is skipped when the change came from there.
        /// </summary>
        private void txtPersonalFirstName_EditValueChanged(object sender, EventArgs e)
        {
            if (!changingSummaryFirstName_)
            {
                changingPersonalFirstName_ = true;
                txtSummaryFirstName.Text = txtPersonalFirstName.Text;
                changingPersonalFirstName_ = false;
            }
            UpdateFullName();
        }

        private void txtPersonalLastName_EditValueChanged(object sender, EventArgs e)
        {
            if (!changingSummaryLastName_)
            {
                changingPersonalLastName_ = true;
                txtSummaryLastName.Text = txtPersonalLastName.Text;
                changingPersonalLastName_ = false;
            }
            UpdateFullName();
        }

        /// <summary>
        /// Sets the summary email from value when value is non-empty, and then leaves
        /// currentEmailPart_ unchanged. When value is null or empty, it takes the first non-empty
        /// detail box in Personal, Business, Other order and moves currentEmailPart_ to that slot.
        /// If every box is empty, the summary is cleared and currentEmailPart_ is kept.
        /// changingEmail_ is held for the whole write and released in finally, so an exception
        /// cannot leave later summary edits ignored.
        /// </summary>
        private void PopulateSummaryEmail(string value)
        {
            changingEmail_ = true;
            try
            {
                if (!string.IsNullOrEmpty(value))
                {
                    txtSummaryEmail.Text = value;
                }
                else if (!string.IsNullOrEmpty(txtPersonalEmailAddress.Text))
                {
                    txtSummaryEmail.Text = txtPersonalEmailAddress.Text;
                    currentEmailPart_ = ContactPartType.Home;
                }
                else if (!string.IsNullOrEmpty(txtBizEmailAddress.Text))
                {
                    txtSummaryEmail.Text = txtBizEmailAddress.Text;
                    currentEmailPart_ = ContactPartType.Business;
                }
                else if (!string.IsNullOrEmpty(txtOtherEmailAddress.Text))
                {
                    txtSummaryEmail.Text = txtOtherEmailAddress.Text;
                    currentEmailPart_ = ContactPartType.Other;
                }
                else
                {
                    txtSummaryEmail.Text = "";
                }
            }
            finally
            {
                changingEmail_ = false;
            }
        }

        private void txtPersonalEmailAddress_EditValueChanged(object sender, EventArgs e)
        {
            if (!(changingSummaryEmail_ || currentEmailPart_ != ContactPartType.Home))
            {
                PopulateSummaryEmail(txtPersonalEmailAddress.Text);
            }
        }

        private void txtBizEmailAddress_EditValueChanged(object sender, EventArgs e)
        {
            if (!(changingSummaryEmail_ || currentEmailPart_ != ContactPartType.Business))
            {
                PopulateSummaryEmail(txtBizEmailAddress.Text);
            }
        }

        private void txtOtherEmailAddress_EditValueChanged(object sender, EventArgs e)
        {
            if (!(changingSummaryEmail_ || currentEmailPart_ != ContactPartType.Other))
            {
                PopulateSummaryEmail(txtOtherEmailAddress.Text);
            }
        }

        /// <summary>
        /// Checking one preferred box unchecks the other two. That re-enters their handlers with
        /// Checked false, where they do nothing. Unchecking a box leaves currentEmailPart_ as it
        /// was.
        /// </summary>
        private void chkPersonalEmailPreferred_CheckedChanged(object sender, EventArgs e)
        {
            if (chkPersonalEmailPreferred.Checked)
            {
                chkBizEmailPreferred.Checked = chkOtherEmailPreferred.Checked = false;
                // currentEmailPart_ is set before SelfAssign because the detail address handlers
                // forward to the summary only for the current slot. changingEmail_, the flag the
                // summary email handler tests, is held across the call.
                currentEmailPart_ = ContactPartType.Home;
                changingEmail_ = true;
                SelfAssign(txtPersonalEmailAddress);
                changingEmail_ = false;
            }
        }

        /// <summary>
        /// The Business and Other handlers follow the same steps as the personal handler, each
        /// naming its own slot and clearing the other two checkboxes.
        /// </summary>
        private void chkBizEmailPreferred_CheckedChanged(object sender, EventArgs e)
        {
            if (chkBizEmailPreferred.Checked)
            {
                chkPersonalEmailPreferred.Checked = chkOtherEmailPreferred.Checked = false;
                currentEmailPart_ = ContactPartType.Business;
                changingEmail_ = true;
                SelfAssign(txtBizEmailAddress);
                changingEmail_ = false;
            }
        }

        private void chkOtherEmailPreferred_CheckedChanged(object sender, EventArgs e)
        {
            if (chkOtherEmailPreferred.Checked)
            {
                chkPersonalEmailPreferred.Checked = chkBizEmailPreferred.Checked = false;
                currentEmailPart_ = ContactPartType.Other;
                changingEmail_ = true;
                SelfAssign(txtOtherEmailAddress);
                changingEmail_ = false;
            }
        }
        #endregion
    }
}
