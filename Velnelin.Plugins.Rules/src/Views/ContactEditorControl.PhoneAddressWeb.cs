/*
 * Keeps three summary displays in step with whichever home, business or other part of a contact is
 * current: a phone number, a five-field address and a web link. A part field's change handler
 * passes its text to a Populate method only when that part is current, and the Populate method
 * writes the summary. When the value is empty, the Populate method falls back to the first
 * non-empty part in Home, Business, Other order. The "preferred" check boxes act as a radio group:
 * checking one makes its part current and uses SelfAssign to make the part's fields raise change
 * events, which refreshes the summary. Boolean changing flags mark writes in progress so that the
 * handlers that test them do not echo changes back. The file also rebuilds the full name from the
 * name parts and raises the request events.
 */
using System;
using System.Windows.Forms;
using Velnelin.Core;
using Velnelin.Core.Contacts;

using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;


namespace Velnelin.Plugins.Rules.Views
{
	public partial class ContactEditorControl : System.Windows.Forms.UserControl, ISupportContactPartRequests
	{
		#region Phone 
		/// <summary>
		/// Writes the summary phone and can move currentPhonePart_ as a side effect. A non-empty
		/// value is shown as given and leaves the current part unchanged.
		/// </summary>
		private void PopulateSummaryPhone(string value)
		{
			// Set for the whole write and cleared in the finally block, so it is reset even if a
			// Text setter throws.
			this.changingPhone_ = true;
			try
			{
				if (!string.IsNullOrEmpty(value))
				{
					this.txtSummaryPhone.Text = value;
				}
				else if (!string.IsNullOrEmpty(this.txtPersonalPhoneNumber.Text))
				{
					// Fallback for an empty value: the first non-empty field in Home, Business,
					// Other order wins and becomes the current part. For example, an empty
					// personal number and a business number of "5550100" give that summary and
					// Business.
					this.txtSummaryPhone.Text = this.txtPersonalPhoneNumber.Text;
					currentPhonePart_ = ContactPartType.Home;
				}
				else if (!string.IsNullOrEmpty(this.txtBizPhoneNumber.Text))
				{
					this.txtSummaryPhone.Text = this.txtBizPhoneNumber.Text;
					currentPhonePart_ = ContactPartType.Business;
				}
				else if (!string.IsNullOrEmpty(this.txtOtherPhoneNumber.Text))
				{
					this.txtSummaryPhone.Text = this.txtOtherPhoneNumber.Text;
					currentPhonePart_ = ContactPartType.Other;
				}
				else
				{
					// When every part is empty, the summary is cleared and currentPhonePart_ keeps
					// its previous value.
					this.txtSummaryPhone.Text = "";
				}
			}
			finally
			{
				this.changingPhone_ = false;
			}
		}

		/// <summary>
		/// Only the field of the current part drives the summary, so typing in a non-current part
		/// does not replace what is shown. All three phone handlers follow this test.
		/// </summary>
		private void txtPersonalPhoneNumber_EditValueChanged(object sender, System.EventArgs e)
		{
			// Skipped while changingSummaryPhone_ is set.
			if (!this.changingSummaryPhone_ && this.currentPhonePart_ == ContactPartType.Home)
			{
				PopulateSummaryPhone(this.txtPersonalPhoneNumber.Text);
			}
		}

		private void txtBizPhoneNumber_EditValueChanged(object sender, System.EventArgs e)
		{
			if (!this.changingSummaryPhone_ && this.currentPhonePart_ == ContactPartType.Business)
			{
				PopulateSummaryPhone(this.txtBizPhoneNumber.Text);
			}
		}

		private void txtOtherPhoneNumber_EditValueChanged(object sender, System.EventArgs e)
		{
			if (!this.changingSummaryPhone_ && this.currentPhonePart_ == ContactPartType.Other)
			{
				PopulateSummaryPhone(this.txtOtherPhoneNumber.Text);
			}
		}

		/// <summary>
		/// Checking sets this part as current and refreshes the summary from it. Unchecking does
		/// nothing, so clearing the other two boxes below does not recurse.
		/// </summary>
		private void chkPersonalPhonePreferred_CheckedChanged(object sender, System.EventArgs e)
		{
			if (this.chkPersonalPhonePreferred.Checked)
			{
				// Clearing these raises their CheckedChanged handlers, which return at once
				// because Checked is now false.
				this.chkBizPhonePreferred.Checked = this.chkOtherPhonePreferred.Checked = false;
				// Must come before SelfAssign so that the field's change handler passes its
				// current-part test and calls PopulateSummaryPhone.
				currentPhonePart_ = ContactPartType.Home;
				this.changingPhone_ = true;
				// PopulateSummaryPhone clears changingPhone_ in its finally block on each change
				// event, so the flag may already be false before the next line.
				SelfAssign(this.txtPersonalPhoneNumber);
				this.changingPhone_ = false;
			}
		}

		private void chkBizPhonePreferred_CheckedChanged(object sender, System.EventArgs e)
		{
			if (this.chkBizPhonePreferred.Checked)
			{
				this.chkPersonalPhonePreferred.Checked = this.chkOtherPhonePreferred.Checked = false;
				currentPhonePart_ = ContactPartType.Business;
				this.changingPhone_ = true;
				SelfAssign(this.txtBizPhoneNumber);
				this.changingPhone_ = false;
			}
		}

		private void chkOtherPhonePreferred_CheckedChanged(object sender, System.EventArgs e)
		{
			if (this.chkOtherPhonePreferred.Checked)
			{
				this.chkPersonalPhonePreferred.Checked = this.chkBizPhonePreferred.Checked = false;
				currentPhonePart_ = ContactPartType.Other;
				this.changingPhone_ = true;
				SelfAssign(this.txtOtherPhoneNumber);
				this.changingPhone_ = false;
			}
		}
		#endregion 

		#region Address 
		/// <summary>
		/// Same pattern as the phone summary, applied to the street field. Each of the five address
		/// fields falls back on its own, so with an empty home street the street can come from
		/// Business while the city comes from Home. Whichever field falls back last decides
		/// currentAddressPart_.
		/// </summary>
		private void PopulateSummaryAddressStreet(string value)
		{
			this.changingAddrStreet_ = true;
			try
			{
				if (!string.IsNullOrEmpty(value))
				{
					this.txtSummaryAddrStreet.Text = value;
				}
				else if (!string.IsNullOrEmpty(this.txtHomeAddrStreet.Text))
				{
					this.txtSummaryAddrStreet.Text = this.txtHomeAddrStreet.Text;
					currentAddressPart_ = ContactPartType.Home;
				}
				else if (!string.IsNullOrEmpty(this.txtBizAddrStreet.Text))
				{
					this.txtSummaryAddrStreet.Text = this.txtBizAddrStreet.Text;
					currentAddressPart_ = ContactPartType.Business;
				}
				else if (!string.IsNullOrEmpty(this.txtOtherAddrStreet.Text))
				{
					this.txtSummaryAddrStreet.Text = this.txtOtherAddrStreet.Text;
					currentAddressPart_ = ContactPartType.Other;
				}
				else
				{
					this.txtSummaryAddrStreet.Text = "";
				}
			}
			finally
			{
				this.changingAddrStreet_ = false;
			}
		}

		private void PopulateSummaryAddressCity(string value)
		{
			this.changingAddrCity_ = true;
			try
			{
				if (!string.IsNullOrEmpty(value))
				{
					this.txtSummaryAddrCity.Text = value;
				}
				else if (!string.IsNullOrEmpty(this.txtHomeAddrCity.Text))
				{
					this.txtSummaryAddrCity.Text = this.txtHomeAddrCity.Text;
					currentAddressPart_ = ContactPartType.Home;
				}
				else if (!string.IsNullOrEmpty(this.txtBizAddrCity.Text))
				{
					this.txtSummaryAddrCity.Text = this.txtBizAddrCity.Text;
					currentAddressPart_ = ContactPartType.Business;
				}
				else if (!string.IsNullOrEmpty(this.txtOtherAddrCity.Text))
				{
					this.txtSummaryAddrCity.Text = this.txtOtherAddrCity.Text;
					currentAddressPart_ = ContactPartType.Other;
				}
				else
				{
					this.txtSummaryAddrCity.Text = "";
				}
			}
			finally
			{
				this.changingAddrCity_ = false;
			}
		}

		private void PopulateSummaryAddressState(string value)
		{
			this.changingAddrState_ = true;
			try
			{
				if (!string.IsNullOrEmpty(value))
				{
					this.txtSummaryAddrState.Text = value;
				}
				else if (!string.IsNullOrEmpty(this.txtHomeAddrState.Text))
				{
					this.txtSummaryAddrState.Text = this.txtHomeAddrState.Text;
					currentAddressPart_ = ContactPartType.Home;
				}
				else if (!string.IsNullOrEmpty(this.txtBizAddrState.Text))
				{
					this.txtSummaryAddrState.Text = this.txtBizAddrState.Text;
					currentAddressPart_ = ContactPartType.Business;
				}
				else if (!string.IsNullOrEmpty(this.txtOtherAddrState.Text))
				{
					this.txtSummaryAddrState.Text = this.txtOtherAddrState.Text;
					currentAddressPart_ = ContactPartType.Other;
				}
				else
				{
					this.txtSummaryAddrState.Text = "";
				}
			}
			finally
			{
				this.changingAddrState_ = false;
			}
		}

		private void PopulateSummaryAddressZip(string value)
		{
			this.changingAddrZip_ = true;
			try
			{
				if (!string.IsNullOrEmpty(value))
				{
					this.txtSummaryAddrZip.Text = value;
				}
				else if (!string.IsNullOrEmpty(this.txtHomeAddrZip.Text))
				{
					this.txtSummaryAddrZip.Text = this.txtHomeAddrZip.Text;
					currentAddressPart_ = ContactPartType.Home;
				}
				else if (!string.IsNullOrEmpty(this.txtBizAddrZip.Text))
				{
					this.txtSummaryAddrZip.Text = this.txtBizAddrZip.Text;
					currentAddressPart_ = ContactPartType.Business;
				}
				else if (!string.IsNullOrEmpty(this.txtOtherAddrZip.Text))
				{
					this.txtSummaryAddrZip.Text = this.txtOtherAddrZip.Text;
					currentAddressPart_ = ContactPartType.Other;
				}
				else
				{
					this.txtSummaryAddrZip.Text = "";
				}
			}
			finally
			{
				this.changingAddrZip_ = false;
			}
		}

		/// <summary>
		/// Country uses combo editors. A value is written through SelectedText first, and the whole
		/// Text is assigned only when SelectedText does not read back as the same string.
		/// </summary>
		private void PopulateSummaryAddressCountry(string value)
		{
			this.changingAddrCountry_ = true;
			try
			{
				if (!string.IsNullOrEmpty(value))
				{
					this.cboSummaryAddrCountry.SelectedText = value;
					// Reading back tells whether the SelectedText assignment took effect. If it
					// did not, Text is set directly so that the summary still shows the value.
					if( this.cboSummaryAddrCountry.SelectedText != value )
                    {
						this.cboSummaryAddrCountry.Text = value;
					}
				}
				else if (!string.IsNullOrEmpty(this.cboHomeAddrCountry.Text))
				{
					this.cboSummaryAddrCountry.SelectedText = this.cboHomeAddrCountry.Text;
					if (this.cboSummaryAddrCountry.SelectedText != this.cboHomeAddrCountry.Text)
                    {
						this.cboSummaryAddrCountry.Text = this.cboHomeAddrCountry.Text;
					}
					currentAddressPart_ = ContactPartType.Home;
				}
				else if (!string.IsNullOrEmpty(this.cboBizAddrCountry.Text))
				{
					this.cboSummaryAddrCountry.SelectedText = this.cboBizAddrCountry.Text;
					if (this.cboSummaryAddrCountry.SelectedText != this.cboBizAddrCountry.Text)
					{
						this.cboSummaryAddrCountry.Text = this.cboBizAddrCountry.Text;
					}
					currentAddressPart_ = ContactPartType.Business;
				}
				else if (!string.IsNullOrEmpty(this.cboOtherAddrCountry.Text))
				{
					this.cboSummaryAddrCountry.SelectedText = this.cboOtherAddrCountry.Text;
					if (this.cboSummaryAddrCountry.SelectedText != this.cboOtherAddrCountry.Text)
					{
						this.cboSummaryAddrCountry.Text = this.cboOtherAddrCountry.Text;
					}
					currentAddressPart_ = ContactPartType.Other;
				}
				else
				{
					// With no country in any part, only Text is cleared, and currentAddressPart_
					// stays as it was.
					this.cboSummaryAddrCountry.Text = "";
				}
			}
			finally
			{
				this.changingAddrCountry_ = false;
			}
		}

		private void txtHomeAddrStreet_EditValueChanged(object sender, System.EventArgs e)
		{
			if (!this.changingSummaryAddrStreet_ && this.currentAddressPart_ == ContactPartType.Home)
			{
				PopulateSummaryAddressStreet(this.txtHomeAddrStreet.Text);
			}
		}

		private void txtHomeAddrCity_EditValueChanged(object sender, System.EventArgs e)
		{
			if (!this.changingSummaryAddrCity_ && this.currentAddressPart_ == ContactPartType.Home)
			{
				PopulateSummaryAddressCity(this.txtHomeAddrCity.Text);
			}
		}

		private void txtHomeAddrState_EditValueChanged(object sender, System.EventArgs e)
		{
			if (!this.changingSummaryAddrState_ && this.currentAddressPart_ == ContactPartType.Home)
			{
				PopulateSummaryAddressState(this.txtHomeAddrState.Text);
			}
		}

		private void txtHomeAddrZip_EditValueChanged(object sender, System.EventArgs e)
		{
			if (!this.changingSummaryAddrZip_ && this.currentAddressPart_ == ContactPartType.Home)
			{
				PopulateSummaryAddressZip(this.txtHomeAddrZip.Text);
			}
		}

		/// <summary>
		/// The country combo raises TextChanged rather than EditValueChanged, but it passes the
		/// same current-part test as the text fields.
		/// </summary>
		private void cboHomeAddrCountry_TextChanged(object sender, System.EventArgs e)
		{
			if (!this.changingSummaryAddrCountry_ && this.currentAddressPart_ == ContactPartType.Home)
			{
				PopulateSummaryAddressCountry(this.cboHomeAddrCountry.Text);
			}
		}

		/// <summary>
		/// Makes Home the current address part, sets the group caption and pushes all five home
		/// fields into the summary. The business and other handlers below mirror this with their
		/// own fields.
		/// </summary>
		private void chkHomeAddrPreferred_CheckedChanged(object sender, System.EventArgs e)
		{
			if (this.chkHomeAddrPreferred.Checked)
			{
				this.grpSummaryAddress.Text = "Home Address";
				this.chkBizAddrPreferred.Checked = this.chkOtherAddrPreferred.Checked = false;
				currentAddressPart_ = ContactPartType.Home;
				// All five flags are raised together, and each Populate method clears its own flag
				// in its finally block as its field is refreshed.
				this.changingAddrStreet_ = this.changingAddrCity_ = this.changingAddrState_ = this.changingAddrZip_ = this.changingAddrCountry_ = true;
				SelfAssign(this.txtHomeAddrStreet);
				// Resets the part after each field. When SelfAssign passes through an empty value
				// (a one-character or empty field), the Populate method falls back and can set
				// currentAddressPart_ to another part, and the next field's handler would then
				// fail its Home test.
				currentAddressPart_ = ContactPartType.Home;
				SelfAssign(this.txtHomeAddrCity);
				currentAddressPart_ = ContactPartType.Home;
				SelfAssign(this.txtHomeAddrState);
				currentAddressPart_ = ContactPartType.Home;
				SelfAssign(this.txtHomeAddrZip);
				currentAddressPart_ = ContactPartType.Home;
				SelfAssign(this.cboHomeAddrCountry);
				currentAddressPart_ = ContactPartType.Home;
				// Clears any flags whose Populate method did not run, such as a field whose
				// handler was skipped.
				this.changingAddrStreet_ = this.changingAddrCity_ = this.changingAddrState_ = this.changingAddrZip_ = this.changingAddrCountry_ = false;
			}
		}

		private void txtBizAddrStreet_EditValueChanged(object sender, System.EventArgs e)
		{
			if (!this.changingSummaryAddrStreet_ && this.currentAddressPart_ == ContactPartType.Business)
			{
				PopulateSummaryAddressStreet(this.txtBizAddrStreet.Text);
			}
		}

		private void txtBizAddrCity_EditValueChanged(object sender, System.EventArgs e)
		{
			if (!this.changingSummaryAddrCity_ && this.currentAddressPart_ == ContactPartType.Business)
			{
				PopulateSummaryAddressCity(this.txtBizAddrCity.Text);
			}
		}

		private void txtBizAddrState_EditValueChanged(object sender, System.EventArgs e)
		{
			if (!this.changingSummaryAddrState_ && this.currentAddressPart_ == ContactPartType.Business)
			{
				PopulateSummaryAddressState(this.txtBizAddrState.Text);
			}
		}

		private void txtBizAddrZip_EditValueChanged(object sender, System.EventArgs e)
		{
			if (!this.changingSummaryAddrZip_ && this.currentAddressPart_ == ContactPartType.Business)
			{
				PopulateSummaryAddressZip(this.txtBizAddrZip.Text);
			}
		}

		private void cboBizAddrCountry_TextChanged(object sender, System.EventArgs e)
		{
			if (!this.changingSummaryAddrCountry_ && this.currentAddressPart_ == ContactPartType.Business)
			{
				PopulateSummaryAddressCountry(this.cboBizAddrCountry.Text);
			}
		}

		private void chkBizAddrPreferred_CheckedChanged(object sender, System.EventArgs e)
		{
			if (this.chkBizAddrPreferred.Checked)
			{
				// Same steps as the home handler, with the caption "Business Address" and the
				// business fields.
				this.grpSummaryAddress.Text = "Business Address";
				this.chkHomeAddrPreferred.Checked = this.chkOtherAddrPreferred.Checked = false;
				currentAddressPart_ = ContactPartType.Business;
				this.changingAddrStreet_ = this.changingAddrCity_ = this.changingAddrState_ = this.changingAddrZip_ = this.changingAddrCountry_ = true;
				SelfAssign(this.txtBizAddrStreet);
				currentAddressPart_ = ContactPartType.Business;
				SelfAssign(this.txtBizAddrCity);
				currentAddressPart_ = ContactPartType.Business;
				SelfAssign(this.txtBizAddrState);
				currentAddressPart_ = ContactPartType.Business;
				SelfAssign(this.txtBizAddrZip);
				currentAddressPart_ = ContactPartType.Business;
				SelfAssign(this.cboBizAddrCountry);
				currentAddressPart_ = ContactPartType.Business;
				this.changingAddrStreet_ = this.changingAddrCity_ = this.changingAddrState_ = this.changingAddrZip_ = this.changingAddrCountry_ = false;
			}
		}

		private void txtOtherAddrStreet_EditValueChanged(object sender, System.EventArgs e)
		{
			if (!this.changingSummaryAddrStreet_ && this.currentAddressPart_ == ContactPartType.Other)
			{
				PopulateSummaryAddressStreet(this.txtOtherAddrStreet.Text);
			}
		}

		private void txtOtherAddrCity_EditValueChanged(object sender, System.EventArgs e)
		{
			if (!this.changingSummaryAddrCity_ && this.currentAddressPart_ == ContactPartType.Other)
			{
				PopulateSummaryAddressCity(this.txtOtherAddrCity.Text);
			}
		}

		private void txtOtherAddrState_EditValueChanged(object sender, System.EventArgs e)
		{
			if (!this.changingSummaryAddrState_ && this.currentAddressPart_ == ContactPartType.Other)
			{
				PopulateSummaryAddressState(this.txtOtherAddrState.Text);
			}
		}

		private void txtOtherAddrZip_EditValueChanged(object sender, System.EventArgs e)
		{
			if (!this.changingSummaryAddrZip_ && this.currentAddressPart_ == ContactPartType.Other)
			{
				PopulateSummaryAddressZip(this.txtOtherAddrZip.Text);
			}
		}

		private void cboOtherAddrCountry_TextChanged(object sender, System.EventArgs e)
		{
			if (!this.changingSummaryAddrCountry_ && this.currentAddressPart_ == ContactPartType.Other)
			{
				PopulateSummaryAddressCountry(this.cboOtherAddrCountry.Text);
			}
		}

		private void chkOtherAddrPreferred_CheckedChanged(object sender, System.EventArgs e)
		{
			if (this.chkOtherAddrPreferred.Checked)
			{
				// Same steps as the home handler, with the caption "Other Address" and the other
				// fields.
				this.grpSummaryAddress.Text = "Other Address";
				this.chkHomeAddrPreferred.Checked = this.chkBizAddrPreferred.Checked = false;
				currentAddressPart_ = ContactPartType.Other;
				this.changingAddrStreet_ = this.changingAddrCity_ = this.changingAddrState_ = this.changingAddrZip_ = this.changingAddrCountry_ = true;
				SelfAssign(this.txtOtherAddrStreet);
				currentAddressPart_ = ContactPartType.Other;
				SelfAssign(this.txtOtherAddrCity);
				currentAddressPart_ = ContactPartType.Other;
				SelfAssign(this.txtOtherAddrState);
				currentAddressPart_ = ContactPartType.Other;
				SelfAssign(this.txtOtherAddrZip);
				currentAddressPart_ = ContactPartType.Other;
				SelfAssign(this.cboOtherAddrCountry);
				currentAddressPart_ = ContactPartType.Other;
				this.changingAddrStreet_ = this.changingAddrCity_ = this.changingAddrState_ = this.changingAddrZip_ = this.changingAddrCountry_ = false;
			}
		}
		#endregion

		#region Link 

		/// <summary>
		/// Runs in the opposite direction from PopulateSummaryLink: an edit in the summary URL is
		/// copied into the field of the current link part.
		/// </summary>
		private void txtSummaryWebUrl_EditValueChanged(object sender, System.EventArgs e)
		{
			// Changes that PopulateSummaryLink makes to the summary set changingLink_, so they are
			// not copied back into the part fields.
			if( !changingLink_ )
            {
				// While set, the part field's change handler skips PopulateSummaryLink, which
				// stops the copy from bouncing back into the summary.
				this.changingSummaryLink_ = true;
				string url = this.txtSummaryWebUrl.Text;
				// If currentLinkPart_ is none of these three values, the summary edit goes
				// nowhere.
				switch( this.currentLinkPart_ )
                {
					case ContactPartType.Home:
						this.txtPersonalWebUrl.Text = url;
						break;
					case ContactPartType.Business: 
						this.txtBizWebUrl.Text = url;
						break;
					case ContactPartType.Other:
						this.txtOtherWebUrl.Text = url;
						break;
				}
				this.changingSummaryLink_ = false;
			}
		}

		/// <summary>
		/// Same fallback rules as the phone summary, using the web URL fields and currentLinkPart_.
		/// </summary>
		private void PopulateSummaryLink(string value)
		{
			this.changingLink_ = true;
			try
			{
				if (!string.IsNullOrEmpty(value))
				{
					this.txtSummaryWebUrl.Text = value;
				}
				else if (!string.IsNullOrEmpty(this.txtPersonalWebUrl.Text))
				{
					this.txtSummaryWebUrl.Text = this.txtPersonalWebUrl.Text;
					currentLinkPart_ = ContactPartType.Home;
				}
				else if (!string.IsNullOrEmpty(this.txtBizWebUrl.Text))
				{
					this.txtSummaryWebUrl.Text = this.txtBizWebUrl.Text;
					currentLinkPart_ = ContactPartType.Business;
				}
				else if (!string.IsNullOrEmpty(this.txtOtherWebUrl.Text))
				{
					this.txtSummaryWebUrl.Text = this.txtOtherWebUrl.Text;
					currentLinkPart_ = ContactPartType.Other;
				}
				else
				{
					this.txtSummaryWebUrl.Text = "";
				}
			}
			finally
			{
				this.changingLink_ = false;
			}

		}

		/// <summary>
		/// Together with the summary handler above, this gives a two-way link. The
		/// changingSummaryLink_ test keeps a copy made from the summary from re-running
		/// PopulateSummaryLink.
		/// </summary>
		private void txtPersonalWebUrl_EditValueChanged(object sender, System.EventArgs e)
		{
			if (!this.changingSummaryLink_ && this.currentLinkPart_ == ContactPartType.Home)
			{
				PopulateSummaryLink(this.txtPersonalWebUrl.Text);
			}
		}

		private void txtBizWebUrl_EditValueChanged(object sender, System.EventArgs e)
		{
			if (!this.changingSummaryLink_ && this.currentLinkPart_ == ContactPartType.Business)
			{
				PopulateSummaryLink(this.txtBizWebUrl.Text);
			}
		}

		private void txtOtherWebUrl_EditValueChanged(object sender, System.EventArgs e)
		{
			if (!this.changingSummaryLink_ && this.currentLinkPart_ == ContactPartType.Other)
			{
				PopulateSummaryLink(this.txtOtherWebUrl.Text);
			}
		}

		/// <summary>
		/// Same radio-group steps as the phone check boxes: clear the other two, set the part, then
		/// force a refresh from this part's URL field.
		/// </summary>
		private void chkPersonalWebPreferred_CheckedChanged(object sender, System.EventArgs e)
		{
			if (this.chkPersonalWebPreferred.Checked)
			{
				this.chkBizWebPreferred.Checked = this.chkOtherWebPreferred.Checked = false;
				currentLinkPart_ = ContactPartType.Home;
				this.changingLink_ = true;
				SelfAssign(this.txtPersonalWebUrl);
				this.changingLink_ = false;
			}
		}

		private void chkBizWebPreferred_CheckedChanged(object sender, System.EventArgs e)
		{
			if (this.chkBizWebPreferred.Checked)
			{
				this.chkPersonalWebPreferred.Checked = this.chkOtherWebPreferred.Checked = false;
				currentLinkPart_ = ContactPartType.Business;
				this.changingLink_ = true;
				SelfAssign(this.txtBizWebUrl);
				this.changingLink_ = false;
			}
		}

		private void chkOtherWebPreferred_CheckedChanged(object sender, System.EventArgs e)
		{
			if (this.chkOtherWebPreferred.Checked)
			{
				this.chkPersonalWebPreferred.Checked = this.chkBizWebPreferred.Checked = false;
				currentLinkPart_ = ContactPartType.Other;
				this.changingLink_ = true;
				SelfAssign(this.txtOtherWebUrl);
				this.changingLink_ = false;
			}
		}
		#endregion

		/// <summary>
		/// Forces change events on a text editor without changing its final text, by setting a
		/// different string and then restoring the original. For example, "abc" becomes "bc" and
		/// then "abc" again, so handlers see the restored value last.
		/// </summary>
		private static void SelfAssign(DevExpress.XtraEditors.TextEdit txt)
		{
			string tmp = txt.Text;
			if (tmp.Length > 0)
			{
				// Drops the first character so that the intermediate text differs from the
				// original. For a one-character text the intermediate is empty, which sends the
				// Populate methods into their fallback.
				txt.Text = tmp.Substring(1);
			}
			else
			{
				// An empty text cannot be shortened, so a space is appended instead: "" becomes "
				// " and then "" again.
				txt.Text += " ";
			}
			// The restore raises a second change, and that change is what the summary ends up
			// showing, unless the intermediate change moved the current part away.
			txt.Text = tmp;
		}

		/// <summary>
		/// Combo version of SelfAssign. When the text matches a list item, it moves SelectedIndex
		/// away and back. Otherwise it uses the same text trick as the text-editor version.
		/// </summary>
		private static void SelfAssign(DevExpress.XtraEditors.ComboBoxEdit cbo)
		{
			if (cbo.Properties.Items.Contains(cbo.Text))
			{
				int idx = cbo.SelectedIndex;
				// Any selected index steps down by one, so index 3 goes to 2 and index 0 goes to
				// -1. With no selection (-1), the else branch selects index 0 instead.
				if (idx > -1 || idx == (cbo.Properties.Items.Count - 1))
				{
					cbo.SelectedIndex = cbo.SelectedIndex - 1;
				}
				else
				{
					cbo.SelectedIndex = cbo.SelectedIndex + 1;
				}
				// Restoring the saved index raises the final change with the original item
				// selected.
				cbo.SelectedIndex = idx;
			}
			else
			{
				// Free text that is not in the list cannot be reached by index, so the text is
				// shortened or padded and then restored.
				string tmp = cbo.Text;
				if (tmp.Length > 0)
				{
					cbo.Text = tmp.Substring(1);
				}
				else
				{
					cbo.Text += " ";
				}
				cbo.Text = tmp;
			}
		}

		// track the personal name fields for Full Name update
		private void txtPersonalTitle_EditValueChanged(object sender, EventArgs e)
		{
			UpdateFullName();
		}
		private void txtPersonalMiddleName_EditValueChanged(object sender, EventArgs e)
		{
			UpdateFullName();
		}
		private void txtPersonalSuffix_EditValueChanged(object sender, EventArgs e)
		{
			UpdateFullName();
		}

		/// <summary>
		/// Rebuilds the full-name field from the five personal name fields through
		/// ContactPersonalInfo.GetFullName. The field is recomputed on every call from the current
		/// texts, with no cached state.
		/// </summary>
		private void UpdateFullName()
		{
			this.txtPersonalFullName.Text = ContactPersonalInfo.GetFullName(
				this.txtPersonalTitle.Text,
				this.txtPersonalFirstName.Text,
				this.txtPersonalMiddleName.Text, 
				this.txtPersonalLastName.Text,
				this.txtPersonalSuffix.Text);
		}

		/// <summary>
		/// Each On*Request method raises its event only when a handler is attached; otherwise the
		/// request is dropped silently. Each wraps its argument in the matching event-args type.
		/// </summary>
		protected virtual void OnEmailRequest(IEmailAddress email)
		{
			if (this.emailRequest_ != null)
			{
				this.emailRequest_(this, new EmailRequestEventArgs(email));
			}
 		}
		protected virtual void OnPhoneRequest(IPhone phone)
		{
			if (this.phoneRequest_ != null)
			{
				this.phoneRequest_(this, new PhoneRequestEventArgs(phone));
			}
		}
		protected virtual void OnAddressMapRequest(IAddress address)
		{
			if (this.addressRequest_ != null)
			{
				// Map requests always carry the GetMap action.
				this.addressRequest_(this, new AddressRequestEventArgs(address, AddressRequestAction.GetMap));
			}
		}

		/// <summary>
		/// Passes the caller's action through unchanged, unlike the map request, which fixes its
		/// action.
		/// </summary>
		protected virtual void OnImRequest(IImAddress im, ImRequestAction action)
		{
			if (this.imRequest_ != null)
			{
				this.imRequest_(this, new ImRequestEventArgs(im, action));
			}
		}
		protected virtual void OnWebLinkRequest(IWebAddress link)
		{
			if (this.webRequest_ != null)
			{
				this.webRequest_(this, new WebRequestEventArgs(link));
			}
		}

		/// <summary>
		/// Raises an email request for the address of the current email part, taken from
		/// Scratch.EmailAddresses.
		/// </summary>
		private void btnSummaryEmail_Click(object sender, EventArgs e)
		{
			IEmailAddressCollection em = Scratch.EmailAddresses;
			// If currentEmailPart_ is none of the three parts, no request is raised.
			switch (this.currentEmailPart_)
			{
				case ContactPartType.Home: 
					OnEmailRequest(em.Personal);
					break;
				case ContactPartType.Business: 
					OnEmailRequest(em.Business);
					break;
				case ContactPartType.Other: 
					OnEmailRequest(em.Other);
					break;
			}
		}
	}
}
