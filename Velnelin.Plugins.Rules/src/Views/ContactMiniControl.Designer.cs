using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.Drawing;
using DevExpress.XtraEditors.ViewInfo;
using DevExpress.XtraEditors.Popup;
using DevExpress.XtraEditors.Mask;
using DevExpress.XtraEditors.Controls;
using DevExpress.Utils;
using DevExpress.Utils.Drawing;
using Velnelin.Core.Contacts;
using Velnelin.Core;

namespace Velnelin.Plugins.Rules.Views
{
	public partial class ContactMiniControl : UserControl, ISupportContactPartRequests
	{
		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.phonesPopup = new DevExpress.XtraEditors.PopupContainerControl();
			this.btnPhonesOk = new DevExpress.XtraEditors.SimpleButton();
			this.toolTips = new DevExpress.Utils.ToolTipController(this.components);
			this.label18 = new System.Windows.Forms.Label();
			this.label6 = new System.Windows.Forms.Label();
			this.label5 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.addressesPopup = new DevExpress.XtraEditors.PopupContainerControl();
			this.btnAddressOthMap = new DevExpress.XtraEditors.SimpleButton();
			this.btnAddressBizMap = new DevExpress.XtraEditors.SimpleButton();
			this.btnAddressHomeMap = new DevExpress.XtraEditors.SimpleButton();
			this.btnAddressesOk = new DevExpress.XtraEditors.SimpleButton();
			this.adrOther = new DevExpress.XtraEditors.PopupContainerEdit();
			this.adrBusiness = new DevExpress.XtraEditors.PopupContainerEdit();
			this.adrHome = new DevExpress.XtraEditors.PopupContainerEdit();
			this.addressPopup = new DevExpress.XtraEditors.PopupContainerControl();
			this.btnAddressMapAction = new DevExpress.XtraEditors.SimpleButton();
			this.btnAddressOk = new DevExpress.XtraEditors.SimpleButton();
			this.chkAddrBilling = new DevExpress.XtraEditors.CheckEdit();
			this.chkAddrShipping = new DevExpress.XtraEditors.CheckEdit();
			this.chkAddrMailing = new DevExpress.XtraEditors.CheckEdit();
			this.chkAddrPreferred = new DevExpress.XtraEditors.CheckEdit();
			this.txtAddrCountry = new DevExpress.XtraEditors.TextEdit();
			this.label7 = new System.Windows.Forms.Label();
			this.txtAddrZip = new DevExpress.XtraEditors.TextEdit();
			this.label1 = new System.Windows.Forms.Label();
			this.txtAddrState = new DevExpress.XtraEditors.TextEdit();
			this.label11 = new System.Windows.Forms.Label();
			this.label12 = new System.Windows.Forms.Label();
			this.txtAddrCity = new DevExpress.XtraEditors.TextEdit();
			this.tagAddrStreet = new System.Windows.Forms.Label();
			this.txtAddrStreet = new DevExpress.XtraEditors.TextEdit();
			this.personalPopup = new DevExpress.XtraEditors.PopupContainerControl();
			this.btnPersonalOk = new DevExpress.XtraEditors.SimpleButton();
			this.txtNameFileAs = new DevExpress.XtraEditors.TextEdit();
			this.label17 = new System.Windows.Forms.Label();
			this.txtNameFull = new DevExpress.XtraEditors.TextEdit();
			this.label16 = new System.Windows.Forms.Label();
			this.txtNameSuffix = new DevExpress.XtraEditors.TextEdit();
			this.label8 = new System.Windows.Forms.Label();
			this.txtNameLast = new DevExpress.XtraEditors.TextEdit();
			this.label9 = new System.Windows.Forms.Label();
			this.txtNameMiddle = new DevExpress.XtraEditors.TextEdit();
			this.label10 = new System.Windows.Forms.Label();
			this.label14 = new System.Windows.Forms.Label();
			this.txtNameFirst = new DevExpress.XtraEditors.TextEdit();
			this.label15 = new System.Windows.Forms.Label();
			this.txtNameTitle = new DevExpress.XtraEditors.TextEdit();
			this.emailsPopup = new DevExpress.XtraEditors.PopupContainerControl();
			this.btnEmailsOk = new DevExpress.XtraEditors.SimpleButton();
			this.btnEmailOtherAction = new DevExpress.XtraEditors.SimpleButton();
			this.btnEmailBizAction = new DevExpress.XtraEditors.SimpleButton();
			this.btnEmailHomeAction = new DevExpress.XtraEditors.SimpleButton();
			this.emailOth = new DevExpress.XtraEditors.PopupContainerEdit();
			this.emailBiz = new DevExpress.XtraEditors.PopupContainerEdit();
			this.emailHome = new DevExpress.XtraEditors.PopupContainerEdit();
			this.emailPopup = new DevExpress.XtraEditors.PopupContainerControl();
			this.btnEmailOk = new DevExpress.XtraEditors.SimpleButton();
			this.btnEmailAction = new DevExpress.XtraEditors.SimpleButton();
			this.label19 = new System.Windows.Forms.Label();
			this.cboEmailSendFormat = new System.Windows.Forms.ComboBox();
			this.chkEmailPreferred = new DevExpress.XtraEditors.CheckEdit();
			this.txtEmailDisplayName = new DevExpress.XtraEditors.TextEdit();
			this.label21 = new System.Windows.Forms.Label();
			this.label23 = new System.Windows.Forms.Label();
			this.txtEmailAddress = new DevExpress.XtraEditors.TextEdit();
			this.imPopup = new DevExpress.XtraEditors.PopupContainerControl();
			this.btnImOk = new DevExpress.XtraEditors.SimpleButton();
			this.btnImChatAction = new DevExpress.XtraEditors.SimpleButton();
			this.btnImCallAction = new DevExpress.XtraEditors.SimpleButton();
			this.chkImPreferred = new DevExpress.XtraEditors.CheckEdit();
			this.txtImDisplayName = new DevExpress.XtraEditors.TextEdit();
			this.label22 = new System.Windows.Forms.Label();
			this.tagImId = new System.Windows.Forms.Label();
			this.txtImId = new DevExpress.XtraEditors.TextEdit();
			this.imsPopup = new DevExpress.XtraEditors.PopupContainerControl();
			this.btnImsOk = new DevExpress.XtraEditors.SimpleButton();
			this.btnImGtalkChat = new DevExpress.XtraEditors.SimpleButton();
			this.btnImGtalkCall = new DevExpress.XtraEditors.SimpleButton();
			this.btnImAolChat = new DevExpress.XtraEditors.SimpleButton();
			this.btnImAolCall = new DevExpress.XtraEditors.SimpleButton();
			this.btnImYahooChat = new DevExpress.XtraEditors.SimpleButton();
			this.btnImYahooCall = new DevExpress.XtraEditors.SimpleButton();
			this.btnImMsnChat = new DevExpress.XtraEditors.SimpleButton();
			this.btnImMsnCall = new DevExpress.XtraEditors.SimpleButton();
			this.btnImIcqChat = new DevExpress.XtraEditors.SimpleButton();
			this.btnImIcqCall = new DevExpress.XtraEditors.SimpleButton();
			this.btnImSkypeChat = new DevExpress.XtraEditors.SimpleButton();
			this.btnImSkypeCall = new DevExpress.XtraEditors.SimpleButton();
			this.imGTalk = new DevExpress.XtraEditors.PopupContainerEdit();
			this.imAOL = new DevExpress.XtraEditors.PopupContainerEdit();
			this.imYahoo = new DevExpress.XtraEditors.PopupContainerEdit();
			this.imMSN = new DevExpress.XtraEditors.PopupContainerEdit();
			this.imICQ = new DevExpress.XtraEditors.PopupContainerEdit();
			this.imSkype = new DevExpress.XtraEditors.PopupContainerEdit();
			this.webPopup = new DevExpress.XtraEditors.PopupContainerControl();
			this.btnWebOk = new DevExpress.XtraEditors.SimpleButton();
			this.btnWebAction = new DevExpress.XtraEditors.SimpleButton();
			this.label26 = new System.Windows.Forms.Label();
			this.cboWebKind = new System.Windows.Forms.ComboBox();
			this.txtWebDisplayName = new DevExpress.XtraEditors.TextEdit();
			this.label20 = new System.Windows.Forms.Label();
			this.label25 = new System.Windows.Forms.Label();
			this.txtWebUrl = new DevExpress.XtraEditors.TextEdit();
			this.websPopup = new DevExpress.XtraEditors.PopupContainerControl();
			this.btnWebsOk = new DevExpress.XtraEditors.SimpleButton();
			this.btnWebOtherAction = new DevExpress.XtraEditors.SimpleButton();
			this.btnWebBizAction = new DevExpress.XtraEditors.SimpleButton();
			this.btnWebHomeAction = new DevExpress.XtraEditors.SimpleButton();
			this.webOth = new DevExpress.XtraEditors.PopupContainerEdit();
			this.webBiz = new DevExpress.XtraEditors.PopupContainerEdit();
			this.webPersonal = new DevExpress.XtraEditors.PopupContainerEdit();
			this.phoneOtherPic = new System.Windows.Forms.PictureBox();
			this.phoneBizPic = new System.Windows.Forms.PictureBox();
			this.phoneHomePic = new System.Windows.Forms.PictureBox();
			this.btnPhoneOtherCall = new DevExpress.XtraEditors.SimpleButton();
			this.btnPhoneBusinessCall = new DevExpress.XtraEditors.SimpleButton();
			this.btnPhonePersonalCall = new DevExpress.XtraEditors.SimpleButton();
			this.chkPhoneOthPreferred = new DevExpress.XtraEditors.CheckEdit();
			this.chkPhoneBizPreferred = new DevExpress.XtraEditors.CheckEdit();
			this.chkPhoneHomePreferred = new DevExpress.XtraEditors.CheckEdit();
			this.phoneOthAss = new DevExpress.XtraEditors.CheckEdit();
			this.phoneOthTelex = new DevExpress.XtraEditors.CheckEdit();
			this.phoneOthFax = new DevExpress.XtraEditors.CheckEdit();
			this.phoneOthCar = new DevExpress.XtraEditors.CheckEdit();
			this.phoneOthCell = new DevExpress.XtraEditors.CheckEdit();
			this.phoneBizAss = new DevExpress.XtraEditors.CheckEdit();
			this.phoneBizTelex = new DevExpress.XtraEditors.CheckEdit();
			this.phoneBizFax = new DevExpress.XtraEditors.CheckEdit();
			this.phoneBizCar = new DevExpress.XtraEditors.CheckEdit();
			this.phoneBizCell = new DevExpress.XtraEditors.CheckEdit();
			this.phoneHomeAss = new DevExpress.XtraEditors.CheckEdit();
			this.phoneHomeTelex = new DevExpress.XtraEditors.CheckEdit();
			this.phoneHomeFax = new DevExpress.XtraEditors.CheckEdit();
			this.phoneHomeCar = new DevExpress.XtraEditors.CheckEdit();
			this.phoneHomeCell = new DevExpress.XtraEditors.CheckEdit();
			this.txtPhoneOther = new DevExpress.XtraEditors.TextEdit();
			this.txtPhoneBiz = new DevExpress.XtraEditors.TextEdit();
			this.txtPhoneHome = new DevExpress.XtraEditors.TextEdit();
			this.phones = new DevExpress.XtraEditors.PopupContainerEdit();
			this.addresses = new DevExpress.XtraEditors.PopupContainerEdit();
			this.personal = new DevExpress.XtraEditors.PopupContainerEdit();
			this.emails = new DevExpress.XtraEditors.PopupContainerEdit();
			this.ims = new DevExpress.XtraEditors.PopupContainerEdit();
			this.webs = new DevExpress.XtraEditors.PopupContainerEdit();
			((System.ComponentModel.ISupportInitialize)(this.phonesPopup)).BeginInit();
			this.phonesPopup.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.addressesPopup)).BeginInit();
			this.addressesPopup.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.adrOther.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.adrBusiness.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.adrHome.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.addressPopup)).BeginInit();
			this.addressPopup.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.chkAddrBilling.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.chkAddrShipping.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.chkAddrMailing.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.chkAddrPreferred.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtAddrCountry.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtAddrZip.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtAddrState.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtAddrCity.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtAddrStreet.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.personalPopup)).BeginInit();
			this.personalPopup.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.txtNameFileAs.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtNameFull.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtNameSuffix.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtNameLast.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtNameMiddle.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtNameFirst.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtNameTitle.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.emailsPopup)).BeginInit();
			this.emailsPopup.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.emailOth.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.emailBiz.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.emailHome.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.emailPopup)).BeginInit();
			this.emailPopup.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.chkEmailPreferred.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtEmailDisplayName.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtEmailAddress.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.imPopup)).BeginInit();
			this.imPopup.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.chkImPreferred.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtImDisplayName.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtImId.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.imsPopup)).BeginInit();
			this.imsPopup.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.imGTalk.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.imAOL.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.imYahoo.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.imMSN.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.imICQ.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.imSkype.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.webPopup)).BeginInit();
			this.webPopup.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.txtWebDisplayName.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtWebUrl.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.websPopup)).BeginInit();
			this.websPopup.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.webOth.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.webBiz.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.webPersonal.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.phoneOtherPic)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.phoneBizPic)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.phoneHomePic)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.chkPhoneOthPreferred.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.chkPhoneBizPreferred.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.chkPhoneHomePreferred.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.phoneOthAss.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.phoneOthTelex.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.phoneOthFax.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.phoneOthCar.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.phoneOthCell.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.phoneBizAss.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.phoneBizTelex.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.phoneBizFax.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.phoneBizCar.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.phoneBizCell.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.phoneHomeAss.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.phoneHomeTelex.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.phoneHomeFax.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.phoneHomeCar.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.phoneHomeCell.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtPhoneOther.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtPhoneBiz.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtPhoneHome.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.phones.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.addresses.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.personal.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.emails.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.ims.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.webs.Properties)).BeginInit();
			this.SuspendLayout();
			// 
			// phonesPopup
			// 
			this.phonesPopup.AutoSize = true;
			this.phonesPopup.Controls.Add(this.btnPhonesOk);
			this.phonesPopup.Controls.Add(this.btnPhoneOtherCall);
			this.phonesPopup.Controls.Add(this.btnPhoneBusinessCall);
			this.phonesPopup.Controls.Add(this.btnPhonePersonalCall);
			this.phonesPopup.Controls.Add(this.chkPhoneOthPreferred);
			this.phonesPopup.Controls.Add(this.chkPhoneBizPreferred);
			this.phonesPopup.Controls.Add(this.label18);
			this.phonesPopup.Controls.Add(this.chkPhoneHomePreferred);
			this.phonesPopup.Controls.Add(this.phoneOthAss);
			this.phonesPopup.Controls.Add(this.phoneOthTelex);
			this.phonesPopup.Controls.Add(this.phoneOthFax);
			this.phonesPopup.Controls.Add(this.phoneOthCar);
			this.phonesPopup.Controls.Add(this.phoneOthCell);
			this.phonesPopup.Controls.Add(this.phoneBizAss);
			this.phonesPopup.Controls.Add(this.phoneBizTelex);
			this.phonesPopup.Controls.Add(this.phoneBizFax);
			this.phonesPopup.Controls.Add(this.phoneBizCar);
			this.phonesPopup.Controls.Add(this.phoneBizCell);
			this.phonesPopup.Controls.Add(this.phoneHomeAss);
			this.phonesPopup.Controls.Add(this.phoneHomeTelex);
			this.phonesPopup.Controls.Add(this.phoneHomeFax);
			this.phonesPopup.Controls.Add(this.phoneHomeCar);
			this.phonesPopup.Controls.Add(this.label6);
			this.phonesPopup.Controls.Add(this.label5);
			this.phonesPopup.Controls.Add(this.label4);
			this.phonesPopup.Controls.Add(this.label3);
			this.phonesPopup.Controls.Add(this.label2);
			this.phonesPopup.Controls.Add(this.phoneHomeCell);
			this.phonesPopup.Controls.Add(this.txtPhoneOther);
			this.phonesPopup.Controls.Add(this.phoneOtherPic);
			this.phonesPopup.Controls.Add(this.txtPhoneBiz);
			this.phonesPopup.Controls.Add(this.phoneBizPic);
			this.phonesPopup.Controls.Add(this.txtPhoneHome);
			this.phonesPopup.Controls.Add(this.phoneHomePic);
			this.phonesPopup.Location = new System.Drawing.Point(6, 128);
			this.phonesPopup.MinimumSize = new System.Drawing.Size(480, 110);
			this.phonesPopup.Name = "phonesPopup";
			this.phonesPopup.Size = new System.Drawing.Size(480, 130);
			this.toolTips.SetSuperTip(this.phonesPopup, null);
			this.phonesPopup.TabIndex = 1;
			// 
			// btnPhonesOk
			// 
			this.btnPhonesOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnPhonesOk.Appearance.Font = new System.Drawing.Font("Tahoma", 8F);
			this.btnPhonesOk.Appearance.Options.UseFont = true;
			this.btnPhonesOk.ButtonStyle = DevExpress.XtraEditors.Controls.BorderStyles.Office2003;
			this.btnPhonesOk.Location = new System.Drawing.Point(453, 111);
			this.btnPhonesOk.Name = "btnPhonesOk";
			this.btnPhonesOk.Size = new System.Drawing.Size(24, 16);
			this.btnPhonesOk.TabIndex = 37;
			this.btnPhonesOk.Text = "Ok";
			this.btnPhonesOk.ToolTip = "Click here to start a voice chat with the contact";
			this.btnPhonesOk.ToolTipController = this.toolTips;
			this.btnPhonesOk.ToolTipIconType = DevExpress.Utils.ToolTipIconType.Information;
			this.btnPhonesOk.ToolTipTitle = "Information";
			this.btnPhonesOk.Click += new System.EventHandler(this.btnPhonesOk_Click);
			// 
			// toolTips
			// 
			this.toolTips.ReshowDelay = 50;
			this.toolTips.ShowBeak = true;
			this.toolTips.ToolTipLocation = DevExpress.Utils.ToolTipLocation.BottomRight;
			// 
			// label18
			// 
			this.label18.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.label18.AutoSize = true;
			this.label18.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.label18.Location = new System.Drawing.Point(243, 5);
			this.label18.Name = "label18";
			this.label18.Size = new System.Drawing.Size(53, 13);
			this.toolTips.SetSuperTip(this.label18, null);
			this.label18.TabIndex = 36;
			this.label18.Text = "Preferred";
			// 
			// label6
			// 
			this.label6.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.label6.AutoSize = true;
			this.label6.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.label6.Location = new System.Drawing.Point(427, 4);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(51, 13);
			this.toolTips.SetSuperTip(this.label6, null);
			this.label6.TabIndex = 20;
			this.label6.Text = "Assistant";
			// 
			// label5
			// 
			this.label5.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.label5.AutoSize = true;
			this.label5.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.label5.Location = new System.Drawing.Point(388, 4);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(33, 13);
			this.toolTips.SetSuperTip(this.label5, null);
			this.label5.TabIndex = 19;
			this.label5.Text = "Telex";
			// 
			// label4
			// 
			this.label4.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.label4.AutoSize = true;
			this.label4.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.label4.Location = new System.Drawing.Point(358, 4);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(25, 13);
			this.toolTips.SetSuperTip(this.label4, null);
			this.label4.TabIndex = 18;
			this.label4.Text = "Fax";
			// 
			// label3
			// 
			this.label3.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.label3.AutoSize = true;
			this.label3.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.label3.Location = new System.Drawing.Point(329, 4);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(24, 13);
			this.toolTips.SetSuperTip(this.label3, null);
			this.label3.TabIndex = 17;
			this.label3.Text = "Car";
			// 
			// label2
			// 
			this.label2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.label2.AutoSize = true;
			this.label2.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.label2.Location = new System.Drawing.Point(302, 4);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(24, 13);
			this.toolTips.SetSuperTip(this.label2, null);
			this.label2.TabIndex = 16;
			this.label2.Text = "Cell";
			// 
			// addressesPopup
			// 
			this.addressesPopup.AutoSize = true;
			this.addressesPopup.Controls.Add(this.btnAddressOthMap);
			this.addressesPopup.Controls.Add(this.btnAddressBizMap);
			this.addressesPopup.Controls.Add(this.btnAddressHomeMap);
			this.addressesPopup.Controls.Add(this.btnAddressesOk);
			this.addressesPopup.Controls.Add(this.adrOther);
			this.addressesPopup.Controls.Add(this.adrBusiness);
			this.addressesPopup.Controls.Add(this.adrHome);
			this.addressesPopup.Location = new System.Drawing.Point(850, 86);
			this.addressesPopup.MinimumSize = new System.Drawing.Size(210, 110);
			this.addressesPopup.Name = "addressesPopup";
			this.addressesPopup.Size = new System.Drawing.Size(260, 130);
			this.toolTips.SetSuperTip(this.addressesPopup, null);
			this.addressesPopup.TabIndex = 3;
			// 
			// btnAddressOthMap
			// 
			this.btnAddressOthMap.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnAddressOthMap.Appearance.Font = new System.Drawing.Font("Tahoma", 8F);
			this.btnAddressOthMap.Appearance.Options.UseFont = true;
			this.btnAddressOthMap.ButtonStyle = DevExpress.XtraEditors.Controls.BorderStyles.Office2003;
			this.btnAddressOthMap.Location = new System.Drawing.Point(229, 75);
			this.btnAddressOthMap.Name = "btnAddressOthMap";
			this.btnAddressOthMap.Size = new System.Drawing.Size(28, 30);
			this.btnAddressOthMap.TabIndex = 55;
			this.btnAddressOthMap.Text = "Map";
			this.btnAddressOthMap.ToolTip = "Click here to get a map of this address";
			this.btnAddressOthMap.ToolTipController = this.toolTips;
			this.btnAddressOthMap.ToolTipIconType = DevExpress.Utils.ToolTipIconType.Information;
			this.btnAddressOthMap.ToolTipTitle = "Information";
			this.btnAddressOthMap.Click += new System.EventHandler(this.btnAddressOthMap_Click);
			// 
			// btnAddressBizMap
			// 
			this.btnAddressBizMap.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnAddressBizMap.Appearance.Font = new System.Drawing.Font("Tahoma", 8F);
			this.btnAddressBizMap.Appearance.Options.UseFont = true;
			this.btnAddressBizMap.ButtonStyle = DevExpress.XtraEditors.Controls.BorderStyles.Office2003;
			this.btnAddressBizMap.Location = new System.Drawing.Point(229, 39);
			this.btnAddressBizMap.Name = "btnAddressBizMap";
			this.btnAddressBizMap.Size = new System.Drawing.Size(28, 30);
			this.btnAddressBizMap.TabIndex = 54;
			this.btnAddressBizMap.Text = "Map";
			this.btnAddressBizMap.ToolTip = "Click here to get a map of this address";
			this.btnAddressBizMap.ToolTipController = this.toolTips;
			this.btnAddressBizMap.ToolTipIconType = DevExpress.Utils.ToolTipIconType.Information;
			this.btnAddressBizMap.ToolTipTitle = "Information";
			this.btnAddressBizMap.Click += new System.EventHandler(this.btnAddressBizMap_Click);
			// 
			// btnAddressHomeMap
			// 
			this.btnAddressHomeMap.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnAddressHomeMap.Appearance.Font = new System.Drawing.Font("Tahoma", 8F);
			this.btnAddressHomeMap.Appearance.Options.UseFont = true;
			this.btnAddressHomeMap.ButtonStyle = DevExpress.XtraEditors.Controls.BorderStyles.Office2003;
			this.btnAddressHomeMap.Location = new System.Drawing.Point(229, 3);
			this.btnAddressHomeMap.Name = "btnAddressHomeMap";
			this.btnAddressHomeMap.Size = new System.Drawing.Size(28, 30);
			this.btnAddressHomeMap.TabIndex = 53;
			this.btnAddressHomeMap.Text = "Map";
			this.btnAddressHomeMap.ToolTip = "Click here to get a map of this address";
			this.btnAddressHomeMap.ToolTipController = this.toolTips;
			this.btnAddressHomeMap.ToolTipIconType = DevExpress.Utils.ToolTipIconType.Information;
			this.btnAddressHomeMap.ToolTipTitle = "Information";
			this.btnAddressHomeMap.Click += new System.EventHandler(this.btnAddressHomeMap_Click);
			// 
			// btnAddressesOk
			// 
			this.btnAddressesOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnAddressesOk.Appearance.Font = new System.Drawing.Font("Tahoma", 8F);
			this.btnAddressesOk.Appearance.Options.UseFont = true;
			this.btnAddressesOk.ButtonStyle = DevExpress.XtraEditors.Controls.BorderStyles.Office2003;
			this.btnAddressesOk.Location = new System.Drawing.Point(229, 111);
			this.btnAddressesOk.Name = "btnAddressesOk";
			this.btnAddressesOk.Size = new System.Drawing.Size(28, 16);
			this.btnAddressesOk.TabIndex = 52;
			this.btnAddressesOk.Text = "Ok";
			this.btnAddressesOk.ToolTip = "Click here to start a voice chat with the contact";
			this.btnAddressesOk.ToolTipController = this.toolTips;
			this.btnAddressesOk.ToolTipIconType = DevExpress.Utils.ToolTipIconType.Information;
			this.btnAddressesOk.ToolTipTitle = "Information";
			this.btnAddressesOk.Click += new System.EventHandler(this.btnAddressesOk_Click);
			// 
			// adrOther
			// 
			this.adrOther.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.adrOther.EditValue = "";
			this.adrOther.Location = new System.Drawing.Point(3, 75);
			this.adrOther.Name = "adrOther";
			this.adrOther.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Glyph, "", -1, true, true, true, ((DevExpress.Utils.HorzAlignment)(DevExpress.Utils.HorzAlignment.Near)), global::Velnelin.Plugins.Rules.Properties.Resources.wi0029_24)});
			this.adrOther.Properties.CloseOnLostFocus = false;
			this.adrOther.Properties.CloseOnOuterMouseClick = false;
			this.adrOther.Properties.CloseUpKey = new DevExpress.Utils.KeyShortcut(((System.Windows.Forms.Keys)(((((System.Windows.Forms.Keys.LButton | System.Windows.Forms.Keys.MButton)
								| System.Windows.Forms.Keys.Back)
								| System.Windows.Forms.Keys.Control)))));
			this.adrOther.Properties.NullText = "click here to edit";
			this.adrOther.Properties.ShowPopupCloseButton = false;
			this.adrOther.Size = new System.Drawing.Size(220, 30);
			this.adrOther.TabIndex = 2;
			this.adrOther.QueryResultValue += new DevExpress.XtraEditors.Controls.QueryResultValueEventHandler(this.adrOther_QueryResultValue);
			this.adrOther.QueryDisplayText += new DevExpress.XtraEditors.Controls.QueryDisplayTextEventHandler(this.adrOther_QueryDisplayText);
			this.adrOther.QueryPopUp += new System.ComponentModel.CancelEventHandler(this.adrOther_QueryPopUp);
			this.adrOther.EditValueChanged += new System.EventHandler(this.adrOther_EditValueChanged);
			// 
			// adrBusiness
			// 
			this.adrBusiness.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.adrBusiness.EditValue = "";
			this.adrBusiness.Location = new System.Drawing.Point(3, 39);
			this.adrBusiness.Name = "adrBusiness";
			this.adrBusiness.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Glyph, "", -1, true, true, true, ((DevExpress.Utils.HorzAlignment)(DevExpress.Utils.HorzAlignment.Near)), global::Velnelin.Plugins.Rules.Properties.Resources.ac0009_24)});
			this.adrBusiness.Properties.CloseOnLostFocus = false;
			this.adrBusiness.Properties.CloseOnOuterMouseClick = false;
			this.adrBusiness.Properties.CloseUpKey = new DevExpress.Utils.KeyShortcut(((System.Windows.Forms.Keys)(((((System.Windows.Forms.Keys.LButton | System.Windows.Forms.Keys.MButton)
								| System.Windows.Forms.Keys.Back)
								| System.Windows.Forms.Keys.Control)))));
			this.adrBusiness.Properties.NullText = "click here to edit";
			this.adrBusiness.Properties.ShowPopupCloseButton = false;
			this.adrBusiness.Size = new System.Drawing.Size(220, 30);
			this.adrBusiness.TabIndex = 1;
			this.adrBusiness.QueryResultValue += new DevExpress.XtraEditors.Controls.QueryResultValueEventHandler(this.adrBusiness_QueryResultValue);
			this.adrBusiness.QueryDisplayText += new DevExpress.XtraEditors.Controls.QueryDisplayTextEventHandler(this.adrBusiness_QueryDisplayText);
			this.adrBusiness.QueryPopUp += new System.ComponentModel.CancelEventHandler(this.adrBusiness_QueryPopUp);
			// 
			// adrHome
			// 
			this.adrHome.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.adrHome.EditValue = "";
			this.adrHome.Location = new System.Drawing.Point(2, 3);
			this.adrHome.Name = "adrHome";
			this.adrHome.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Glyph, "", -1, true, true, true, ((DevExpress.Utils.HorzAlignment)(DevExpress.Utils.HorzAlignment.Near)), global::Velnelin.Plugins.Rules.Properties.Resources.wi0149_24)});
			this.adrHome.Properties.CloseOnLostFocus = false;
			this.adrHome.Properties.CloseOnOuterMouseClick = false;
			this.adrHome.Properties.CloseUpKey = new DevExpress.Utils.KeyShortcut(((System.Windows.Forms.Keys)(((((System.Windows.Forms.Keys.LButton | System.Windows.Forms.Keys.MButton)
								| System.Windows.Forms.Keys.Back)
								| System.Windows.Forms.Keys.Control)))));
			this.adrHome.Properties.NullText = "click here to edit";
			this.adrHome.Properties.ShowPopupCloseButton = false;
			this.adrHome.Size = new System.Drawing.Size(221, 30);
			this.adrHome.TabIndex = 0;
			this.adrHome.QueryResultValue += new DevExpress.XtraEditors.Controls.QueryResultValueEventHandler(this.adrHome_QueryResultValue);
			this.adrHome.QueryDisplayText += new DevExpress.XtraEditors.Controls.QueryDisplayTextEventHandler(this.adrHome_QueryDisplayText);
			this.adrHome.QueryPopUp += new System.ComponentModel.CancelEventHandler(this.adrHome_QueryPopUp);
			// 
			// addressPopup
			// 
			this.addressPopup.AutoSize = true;
			this.addressPopup.Controls.Add(this.btnAddressMapAction);
			this.addressPopup.Controls.Add(this.btnAddressOk);
			this.addressPopup.Controls.Add(this.chkAddrBilling);
			this.addressPopup.Controls.Add(this.chkAddrShipping);
			this.addressPopup.Controls.Add(this.chkAddrMailing);
			this.addressPopup.Controls.Add(this.chkAddrPreferred);
			this.addressPopup.Controls.Add(this.txtAddrCountry);
			this.addressPopup.Controls.Add(this.label7);
			this.addressPopup.Controls.Add(this.txtAddrZip);
			this.addressPopup.Controls.Add(this.label1);
			this.addressPopup.Controls.Add(this.txtAddrState);
			this.addressPopup.Controls.Add(this.label11);
			this.addressPopup.Controls.Add(this.label12);
			this.addressPopup.Controls.Add(this.txtAddrCity);
			this.addressPopup.Controls.Add(this.tagAddrStreet);
			this.addressPopup.Controls.Add(this.txtAddrStreet);
			this.addressPopup.Location = new System.Drawing.Point(308, 381);
			this.addressPopup.MinimumSize = new System.Drawing.Size(288, 182);
			this.addressPopup.Name = "addressPopup";
			this.addressPopup.Size = new System.Drawing.Size(288, 186);
			this.toolTips.SetSuperTip(this.addressPopup, null);
			this.addressPopup.TabIndex = 4;
			// 
			// btnAddressMapAction
			// 
			this.btnAddressMapAction.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnAddressMapAction.Appearance.Font = new System.Drawing.Font("Tahoma", 8F);
			this.btnAddressMapAction.Appearance.Options.UseFont = true;
			this.btnAddressMapAction.ButtonStyle = DevExpress.XtraEditors.Controls.BorderStyles.Office2003;
			this.btnAddressMapAction.Location = new System.Drawing.Point(196, 160);
			this.btnAddressMapAction.Name = "btnAddressMapAction";
			this.btnAddressMapAction.Size = new System.Drawing.Size(57, 19);
			this.btnAddressMapAction.TabIndex = 39;
			this.btnAddressMapAction.Text = "Get map";
			this.btnAddressMapAction.ToolTip = "Click here to get a map of this address";
			this.btnAddressMapAction.ToolTipController = this.toolTips;
			this.btnAddressMapAction.ToolTipIconType = DevExpress.Utils.ToolTipIconType.Information;
			this.btnAddressMapAction.ToolTipTitle = "Information";
			this.btnAddressMapAction.Click += new System.EventHandler(this.btnAddressMapAction_Click);
			// 
			// btnAddressOk
			// 
			this.btnAddressOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnAddressOk.Appearance.Font = new System.Drawing.Font("Tahoma", 8F);
			this.btnAddressOk.Appearance.Options.UseFont = true;
			this.btnAddressOk.ButtonStyle = DevExpress.XtraEditors.Controls.BorderStyles.Office2003;
			this.btnAddressOk.Location = new System.Drawing.Point(259, 160);
			this.btnAddressOk.Name = "btnAddressOk";
			this.btnAddressOk.Size = new System.Drawing.Size(24, 19);
			this.btnAddressOk.TabIndex = 38;
			this.btnAddressOk.Text = "Ok";
			this.btnAddressOk.ToolTip = "Click here to start a voice chat with the contact";
			this.btnAddressOk.ToolTipController = this.toolTips;
			this.btnAddressOk.ToolTipIconType = DevExpress.Utils.ToolTipIconType.Information;
			this.btnAddressOk.ToolTipTitle = "Information";
			this.btnAddressOk.Click += new System.EventHandler(this.btnAddressOk_Click);
			// 
			// chkAddrBilling
			// 
			this.chkAddrBilling.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.chkAddrBilling.Location = new System.Drawing.Point(179, 135);
			this.chkAddrBilling.Name = "chkAddrBilling";
			this.chkAddrBilling.Properties.Caption = "&Billing";
			this.chkAddrBilling.Size = new System.Drawing.Size(61, 18);
			this.chkAddrBilling.TabIndex = 7;
			// 
			// chkAddrShipping
			// 
			this.chkAddrShipping.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.chkAddrShipping.Location = new System.Drawing.Point(112, 135);
			this.chkAddrShipping.Name = "chkAddrShipping";
			this.chkAddrShipping.Properties.Caption = "S&hipping";
			this.chkAddrShipping.Size = new System.Drawing.Size(61, 18);
			this.chkAddrShipping.TabIndex = 6;
			// 
			// chkAddrMailing
			// 
			this.chkAddrMailing.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.chkAddrMailing.Location = new System.Drawing.Point(55, 135);
			this.chkAddrMailing.Name = "chkAddrMailing";
			this.chkAddrMailing.Properties.Caption = "&Mailing";
			this.chkAddrMailing.Size = new System.Drawing.Size(61, 18);
			this.chkAddrMailing.TabIndex = 5;
			// 
			// chkAddrPreferred
			// 
			this.chkAddrPreferred.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.chkAddrPreferred.Location = new System.Drawing.Point(55, 160);
			this.chkAddrPreferred.Name = "chkAddrPreferred";
			this.chkAddrPreferred.Properties.Caption = "&Preferred address";
			this.chkAddrPreferred.Size = new System.Drawing.Size(135, 18);
			this.chkAddrPreferred.TabIndex = 8;
			this.chkAddrPreferred.CheckedChanged += new System.EventHandler(this.chkAddrPreferred_CheckedChanged);
			// 
			// txtAddrCountry
			// 
			this.txtAddrCountry.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.txtAddrCountry.Location = new System.Drawing.Point(55, 109);
			this.txtAddrCountry.Name = "txtAddrCountry";
			this.txtAddrCountry.Size = new System.Drawing.Size(228, 20);
			this.txtAddrCountry.TabIndex = 4;
			this.txtAddrCountry.EditValueChanged += new System.EventHandler(this.txtAddrCountry_EditValueChanged);
			// 
			// label7
			// 
			this.label7.AutoSize = true;
			this.label7.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.label7.Location = new System.Drawing.Point(3, 112);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(50, 13);
			this.toolTips.SetSuperTip(this.label7, null);
			this.label7.TabIndex = 11;
			this.label7.Text = "&Country:";
			// 
			// txtAddrZip
			// 
			this.txtAddrZip.Location = new System.Drawing.Point(55, 83);
			this.txtAddrZip.Name = "txtAddrZip";
			this.txtAddrZip.Size = new System.Drawing.Size(69, 20);
			this.txtAddrZip.TabIndex = 3;
			this.txtAddrZip.EditValueChanged += new System.EventHandler(this.txtAddrZip_EditValueChanged);
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.label1.Location = new System.Drawing.Point(28, 86);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(25, 13);
			this.toolTips.SetSuperTip(this.label1, null);
			this.label1.TabIndex = 9;
			this.label1.Text = "&Zip:";
			// 
			// txtAddrState
			// 
			this.txtAddrState.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.txtAddrState.Location = new System.Drawing.Point(55, 57);
			this.txtAddrState.Name = "txtAddrState";
			this.txtAddrState.Size = new System.Drawing.Size(228, 20);
			this.txtAddrState.TabIndex = 2;
			this.txtAddrState.EditValueChanged += new System.EventHandler(this.txtAddrState_EditValueChanged);
			// 
			// label11
			// 
			this.label11.AutoSize = true;
			this.label11.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.label11.Location = new System.Drawing.Point(16, 60);
			this.label11.Name = "label11";
			this.label11.Size = new System.Drawing.Size(37, 13);
			this.toolTips.SetSuperTip(this.label11, null);
			this.label11.TabIndex = 7;
			this.label11.Text = "S&tate:";
			// 
			// label12
			// 
			this.label12.AutoSize = true;
			this.label12.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.label12.Location = new System.Drawing.Point(23, 34);
			this.label12.Name = "label12";
			this.label12.Size = new System.Drawing.Size(30, 13);
			this.toolTips.SetSuperTip(this.label12, null);
			this.label12.TabIndex = 5;
			this.label12.Text = "&City:";
			// 
			// txtAddrCity
			// 
			this.txtAddrCity.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.txtAddrCity.Location = new System.Drawing.Point(55, 31);
			this.txtAddrCity.Name = "txtAddrCity";
			this.txtAddrCity.Size = new System.Drawing.Size(228, 20);
			this.txtAddrCity.TabIndex = 1;
			this.txtAddrCity.EditValueChanged += new System.EventHandler(this.txtAddrCity_EditValueChanged);
			// 
			// tagAddrStreet
			// 
			this.tagAddrStreet.AutoSize = true;
			this.tagAddrStreet.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.tagAddrStreet.Location = new System.Drawing.Point(12, 8);
			this.tagAddrStreet.Name = "tagAddrStreet";
			this.tagAddrStreet.Size = new System.Drawing.Size(41, 13);
			this.toolTips.SetSuperTip(this.tagAddrStreet, null);
			this.tagAddrStreet.TabIndex = 2;
			this.tagAddrStreet.Text = "&Street:";
			// 
			// txtAddrStreet
			// 
			this.txtAddrStreet.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.txtAddrStreet.Location = new System.Drawing.Point(55, 5);
			this.txtAddrStreet.Name = "txtAddrStreet";
			this.txtAddrStreet.Size = new System.Drawing.Size(228, 20);
			this.txtAddrStreet.TabIndex = 0;
			this.txtAddrStreet.EditValueChanged += new System.EventHandler(this.txtAddrStreet_EditValueChanged);
			// 
			// personalPopup
			// 
			this.personalPopup.AutoSize = true;
			this.personalPopup.Controls.Add(this.btnPersonalOk);
			this.personalPopup.Controls.Add(this.txtNameFileAs);
			this.personalPopup.Controls.Add(this.label17);
			this.personalPopup.Controls.Add(this.txtNameFull);
			this.personalPopup.Controls.Add(this.label16);
			this.personalPopup.Controls.Add(this.txtNameSuffix);
			this.personalPopup.Controls.Add(this.label8);
			this.personalPopup.Controls.Add(this.txtNameLast);
			this.personalPopup.Controls.Add(this.label9);
			this.personalPopup.Controls.Add(this.txtNameMiddle);
			this.personalPopup.Controls.Add(this.label10);
			this.personalPopup.Controls.Add(this.label14);
			this.personalPopup.Controls.Add(this.txtNameFirst);
			this.personalPopup.Controls.Add(this.label15);
			this.personalPopup.Controls.Add(this.txtNameTitle);
			this.personalPopup.Location = new System.Drawing.Point(6, 270);
			this.personalPopup.MinimumSize = new System.Drawing.Size(280, 188);
			this.personalPopup.Name = "personalPopup";
			this.personalPopup.Size = new System.Drawing.Size(280, 204);
			this.toolTips.SetSuperTip(this.personalPopup, null);
			this.personalPopup.TabIndex = 5;
			// 
			// btnPersonalOk
			// 
			this.btnPersonalOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnPersonalOk.Appearance.Font = new System.Drawing.Font("Tahoma", 8F);
			this.btnPersonalOk.Appearance.Options.UseFont = true;
			this.btnPersonalOk.ButtonStyle = DevExpress.XtraEditors.Controls.BorderStyles.Office2003;
			this.btnPersonalOk.Location = new System.Drawing.Point(250, 184);
			this.btnPersonalOk.Name = "btnPersonalOk";
			this.btnPersonalOk.Size = new System.Drawing.Size(24, 16);
			this.btnPersonalOk.TabIndex = 39;
			this.btnPersonalOk.Text = "Ok";
			this.btnPersonalOk.ToolTip = "Click here to start a voice chat with the contact";
			this.btnPersonalOk.ToolTipController = this.toolTips;
			this.btnPersonalOk.ToolTipIconType = DevExpress.Utils.ToolTipIconType.Information;
			this.btnPersonalOk.ToolTipTitle = "Information";
			this.btnPersonalOk.Click += new System.EventHandler(this.btnPersonalOk_Click);
			// 
			// txtNameFileAs
			// 
			this.txtNameFileAs.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.txtNameFileAs.Location = new System.Drawing.Point(65, 161);
			this.txtNameFileAs.Name = "txtNameFileAs";
			this.txtNameFileAs.Size = new System.Drawing.Size(209, 20);
			this.txtNameFileAs.TabIndex = 6;
			this.txtNameFileAs.EditValueChanged += new System.EventHandler(this.txtNameFileAs_EditValueChanged);
			// 
			// label17
			// 
			this.label17.AutoSize = true;
			this.label17.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.label17.Location = new System.Drawing.Point(18, 164);
			this.label17.Name = "label17";
			this.label17.Size = new System.Drawing.Size(41, 13);
			this.toolTips.SetSuperTip(this.label17, null);
			this.label17.TabIndex = 15;
			this.label17.Text = "File &as:";
			// 
			// txtNameFull
			// 
			this.txtNameFull.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.txtNameFull.Location = new System.Drawing.Point(65, 135);
			this.txtNameFull.Name = "txtNameFull";
			this.txtNameFull.Properties.ReadOnly = true;
			this.txtNameFull.Size = new System.Drawing.Size(209, 20);
			this.txtNameFull.TabIndex = 5;
			this.txtNameFull.EditValueChanged += new System.EventHandler(this.txtNameFull_EditValueChanged);
			// 
			// label16
			// 
			this.label16.AutoSize = true;
			this.label16.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.label16.Location = new System.Drawing.Point(3, 138);
			this.label16.Name = "label16";
			this.label16.Size = new System.Drawing.Size(56, 13);
			this.toolTips.SetSuperTip(this.label16, null);
			this.label16.TabIndex = 13;
			this.label16.Text = "Full &name:";
			// 
			// txtNameSuffix
			// 
			this.txtNameSuffix.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.txtNameSuffix.Location = new System.Drawing.Point(65, 109);
			this.txtNameSuffix.Name = "txtNameSuffix";
			this.txtNameSuffix.Size = new System.Drawing.Size(209, 20);
			this.txtNameSuffix.TabIndex = 4;
			this.txtNameSuffix.EditValueChanged += new System.EventHandler(this.txtNameSuffix_EditValueChanged);
			// 
			// label8
			// 
			this.label8.AutoSize = true;
			this.label8.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.label8.Location = new System.Drawing.Point(20, 112);
			this.label8.Name = "label8";
			this.label8.Size = new System.Drawing.Size(39, 13);
			this.toolTips.SetSuperTip(this.label8, null);
			this.label8.TabIndex = 11;
			this.label8.Text = "&Suffix:";
			// 
			// txtNameLast
			// 
			this.txtNameLast.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.txtNameLast.Location = new System.Drawing.Point(65, 83);
			this.txtNameLast.Name = "txtNameLast";
			this.txtNameLast.Size = new System.Drawing.Size(209, 20);
			this.txtNameLast.TabIndex = 3;
			this.txtNameLast.EditValueChanged += new System.EventHandler(this.txtNameLast_EditValueChanged);
			// 
			// label9
			// 
			this.label9.AutoSize = true;
			this.label9.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.label9.Location = new System.Drawing.Point(28, 86);
			this.label9.Name = "label9";
			this.label9.Size = new System.Drawing.Size(31, 13);
			this.toolTips.SetSuperTip(this.label9, null);
			this.label9.TabIndex = 9;
			this.label9.Text = "&Last:";
			// 
			// txtNameMiddle
			// 
			this.txtNameMiddle.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.txtNameMiddle.Location = new System.Drawing.Point(65, 57);
			this.txtNameMiddle.Name = "txtNameMiddle";
			this.txtNameMiddle.Size = new System.Drawing.Size(209, 20);
			this.txtNameMiddle.TabIndex = 2;
			this.txtNameMiddle.EditValueChanged += new System.EventHandler(this.txtNameMiddle_EditValueChanged);
			// 
			// label10
			// 
			this.label10.AutoSize = true;
			this.label10.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.label10.Location = new System.Drawing.Point(18, 60);
			this.label10.Name = "label10";
			this.label10.Size = new System.Drawing.Size(41, 13);
			this.toolTips.SetSuperTip(this.label10, null);
			this.label10.TabIndex = 7;
			this.label10.Text = "&Middle:";
			// 
			// label14
			// 
			this.label14.AutoSize = true;
			this.label14.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.label14.Location = new System.Drawing.Point(27, 34);
			this.label14.Name = "label14";
			this.label14.Size = new System.Drawing.Size(32, 13);
			this.toolTips.SetSuperTip(this.label14, null);
			this.label14.TabIndex = 5;
			this.label14.Text = "&First:";
			// 
			// txtNameFirst
			// 
			this.txtNameFirst.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.txtNameFirst.Location = new System.Drawing.Point(65, 31);
			this.txtNameFirst.Name = "txtNameFirst";
			this.txtNameFirst.Size = new System.Drawing.Size(209, 20);
			this.txtNameFirst.TabIndex = 1;
			this.txtNameFirst.EditValueChanged += new System.EventHandler(this.txtNameFirst_EditValueChanged);
			// 
			// label15
			// 
			this.label15.AutoSize = true;
			this.label15.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.label15.Location = new System.Drawing.Point(28, 8);
			this.label15.Name = "label15";
			this.label15.Size = new System.Drawing.Size(31, 13);
			this.toolTips.SetSuperTip(this.label15, null);
			this.label15.TabIndex = 2;
			this.label15.Text = "&Title:";
			// 
			// txtNameTitle
			// 
			this.txtNameTitle.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.txtNameTitle.Location = new System.Drawing.Point(65, 5);
			this.txtNameTitle.Name = "txtNameTitle";
			this.txtNameTitle.Size = new System.Drawing.Size(209, 20);
			this.txtNameTitle.TabIndex = 0;
			this.txtNameTitle.ToolTip = "Enter title, e.g. Dr., Mr., Rev., etc.";
			this.txtNameTitle.ToolTipController = this.toolTips;
			this.txtNameTitle.ToolTipIconType = DevExpress.Utils.ToolTipIconType.Information;
			this.txtNameTitle.ToolTipTitle = "Information";
			this.txtNameTitle.EditValueChanged += new System.EventHandler(this.txtNameTitle_EditValueChanged);
			// 
			// emailsPopup
			// 
			this.emailsPopup.AutoSize = true;
			this.emailsPopup.Controls.Add(this.btnEmailsOk);
			this.emailsPopup.Controls.Add(this.btnEmailOtherAction);
			this.emailsPopup.Controls.Add(this.btnEmailBizAction);
			this.emailsPopup.Controls.Add(this.btnEmailHomeAction);
			this.emailsPopup.Controls.Add(this.emailOth);
			this.emailsPopup.Controls.Add(this.emailBiz);
			this.emailsPopup.Controls.Add(this.emailHome);
			this.emailsPopup.Location = new System.Drawing.Point(510, 19);
			this.emailsPopup.MinimumSize = new System.Drawing.Size(210, 78);
			this.emailsPopup.Name = "emailsPopup";
			this.emailsPopup.Size = new System.Drawing.Size(263, 103);
			this.toolTips.SetSuperTip(this.emailsPopup, null);
			this.emailsPopup.TabIndex = 8;
			// 
			// btnEmailsOk
			// 
			this.btnEmailsOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnEmailsOk.Appearance.Font = new System.Drawing.Font("Tahoma", 8F);
			this.btnEmailsOk.Appearance.Options.UseFont = true;
			this.btnEmailsOk.ButtonStyle = DevExpress.XtraEditors.Controls.BorderStyles.Office2003;
			this.btnEmailsOk.Location = new System.Drawing.Point(235, 84);
			this.btnEmailsOk.Name = "btnEmailsOk";
			this.btnEmailsOk.Size = new System.Drawing.Size(24, 16);
			this.btnEmailsOk.TabIndex = 51;
			this.btnEmailsOk.Text = "Ok";
			this.btnEmailsOk.ToolTip = "Click here to start a voice chat with the contact";
			this.btnEmailsOk.ToolTipController = this.toolTips;
			this.btnEmailsOk.ToolTipIconType = DevExpress.Utils.ToolTipIconType.Information;
			this.btnEmailsOk.ToolTipTitle = "Information";
			this.btnEmailsOk.Click += new System.EventHandler(this.btnEmailsOk_Click);
			// 
			// btnEmailOtherAction
			// 
			this.btnEmailOtherAction.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnEmailOtherAction.ButtonStyle = DevExpress.XtraEditors.Controls.BorderStyles.Office2003;
			this.btnEmailOtherAction.Location = new System.Drawing.Point(212, 55);
			this.btnEmailOtherAction.Name = "btnEmailOtherAction";
			this.btnEmailOtherAction.Size = new System.Drawing.Size(47, 20);
			this.btnEmailOtherAction.TabIndex = 42;
			this.btnEmailOtherAction.Text = "E-mail";
			this.btnEmailOtherAction.ToolTip = "Click here to send an e-mail message to this e-mail address";
			this.btnEmailOtherAction.ToolTipController = this.toolTips;
			this.btnEmailOtherAction.ToolTipIconType = DevExpress.Utils.ToolTipIconType.Information;
			this.btnEmailOtherAction.ToolTipTitle = "Information";
			this.btnEmailOtherAction.Click += new System.EventHandler(this.btnEmailOtherAction_Click);
			// 
			// btnEmailBizAction
			// 
			this.btnEmailBizAction.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnEmailBizAction.ButtonStyle = DevExpress.XtraEditors.Controls.BorderStyles.Office2003;
			this.btnEmailBizAction.Location = new System.Drawing.Point(212, 29);
			this.btnEmailBizAction.Name = "btnEmailBizAction";
			this.btnEmailBizAction.Size = new System.Drawing.Size(47, 20);
			this.btnEmailBizAction.TabIndex = 41;
			this.btnEmailBizAction.Text = "E-mail";
			this.btnEmailBizAction.ToolTip = "Click here to send an e-mail message to this e-mail address";
			this.btnEmailBizAction.ToolTipController = this.toolTips;
			this.btnEmailBizAction.ToolTipIconType = DevExpress.Utils.ToolTipIconType.Information;
			this.btnEmailBizAction.ToolTipTitle = "Information";
			this.btnEmailBizAction.Click += new System.EventHandler(this.btnEmailBizAction_Click);
			// 
			// btnEmailHomeAction
			// 
			this.btnEmailHomeAction.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnEmailHomeAction.ButtonStyle = DevExpress.XtraEditors.Controls.BorderStyles.Office2003;
			this.btnEmailHomeAction.Location = new System.Drawing.Point(213, 3);
			this.btnEmailHomeAction.Name = "btnEmailHomeAction";
			this.btnEmailHomeAction.Size = new System.Drawing.Size(47, 20);
			this.btnEmailHomeAction.TabIndex = 40;
			this.btnEmailHomeAction.Text = "E-mail";
			this.btnEmailHomeAction.ToolTip = "Click here to send an e-mail message to this e-mail address";
			this.btnEmailHomeAction.ToolTipController = this.toolTips;
			this.btnEmailHomeAction.ToolTipIconType = DevExpress.Utils.ToolTipIconType.Information;
			this.btnEmailHomeAction.ToolTipTitle = "Information";
			this.btnEmailHomeAction.Click += new System.EventHandler(this.btnEmailHomeAction_Click);
			// 
			// emailOth
			// 
			this.emailOth.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.emailOth.EditValue = "";
			this.emailOth.Location = new System.Drawing.Point(2, 55);
			this.emailOth.Name = "emailOth";
			this.emailOth.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(((DevExpress.XtraEditors.Controls.ButtonPredefines.Plus | DevExpress.XtraEditors.Controls.ButtonPredefines.Close)
								| DevExpress.XtraEditors.Controls.ButtonPredefines.Combo))), "Other", -1, true, true, true, ((DevExpress.Utils.HorzAlignment)(DevExpress.Utils.HorzAlignment.Near)), global::Velnelin.Plugins.Rules.Properties.Resources.wi0029_24)});
			this.emailOth.Properties.CloseOnLostFocus = false;
			this.emailOth.Properties.CloseOnOuterMouseClick = false;
			this.emailOth.Properties.CloseUpKey = new DevExpress.Utils.KeyShortcut(((System.Windows.Forms.Keys)(((((System.Windows.Forms.Keys.LButton | System.Windows.Forms.Keys.MButton)
								| System.Windows.Forms.Keys.Back)
								| System.Windows.Forms.Keys.Control)))));
			this.emailOth.Properties.NullText = "click here to edit";
			this.emailOth.Properties.ShowPopupCloseButton = false;
			this.emailOth.Size = new System.Drawing.Size(204, 20);
			this.emailOth.TabIndex = 2;
			this.emailOth.QueryResultValue += new DevExpress.XtraEditors.Controls.QueryResultValueEventHandler(this.emailOth_QueryResultValue);
			this.emailOth.QueryDisplayText += new DevExpress.XtraEditors.Controls.QueryDisplayTextEventHandler(this.emailOth_QueryDisplayText);
			this.emailOth.QueryPopUp += new System.ComponentModel.CancelEventHandler(this.emailOth_QueryPopUp);
			// 
			// emailBiz
			// 
			this.emailBiz.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.emailBiz.EditValue = "";
			this.emailBiz.Location = new System.Drawing.Point(2, 29);
			this.emailBiz.Name = "emailBiz";
			this.emailBiz.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(((DevExpress.XtraEditors.Controls.ButtonPredefines.Plus | DevExpress.XtraEditors.Controls.ButtonPredefines.Close)
								| DevExpress.XtraEditors.Controls.ButtonPredefines.Combo))), "Business", -1, true, true, true, ((DevExpress.Utils.HorzAlignment)(DevExpress.Utils.HorzAlignment.Near)), global::Velnelin.Plugins.Rules.Properties.Resources.ac0009_24)});
			this.emailBiz.Properties.CloseOnLostFocus = false;
			this.emailBiz.Properties.CloseOnOuterMouseClick = false;
			this.emailBiz.Properties.CloseUpKey = new DevExpress.Utils.KeyShortcut(((System.Windows.Forms.Keys)(((((System.Windows.Forms.Keys.LButton | System.Windows.Forms.Keys.MButton)
								| System.Windows.Forms.Keys.Back)
								| System.Windows.Forms.Keys.Control)))));
			this.emailBiz.Properties.NullText = "click here to edit";
			this.emailBiz.Properties.ShowPopupCloseButton = false;
			this.emailBiz.Size = new System.Drawing.Size(204, 20);
			this.emailBiz.TabIndex = 1;
			this.emailBiz.QueryResultValue += new DevExpress.XtraEditors.Controls.QueryResultValueEventHandler(this.emailBiz_QueryResultValue);
			this.emailBiz.QueryDisplayText += new DevExpress.XtraEditors.Controls.QueryDisplayTextEventHandler(this.emailBiz_QueryDisplayText);
			this.emailBiz.QueryPopUp += new System.ComponentModel.CancelEventHandler(this.emailBiz_QueryPopUp);
			// 
			// emailHome
			// 
			this.emailHome.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.emailHome.EditValue = "";
			this.emailHome.Location = new System.Drawing.Point(2, 3);
			this.emailHome.Name = "emailHome";
			this.emailHome.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(((DevExpress.XtraEditors.Controls.ButtonPredefines.Plus | DevExpress.XtraEditors.Controls.ButtonPredefines.Close)
								| DevExpress.XtraEditors.Controls.ButtonPredefines.Combo))), "Home", -1, true, true, true, ((DevExpress.Utils.HorzAlignment)(DevExpress.Utils.HorzAlignment.Near)), global::Velnelin.Plugins.Rules.Properties.Resources.wi0149_24)});
			this.emailHome.Properties.CloseOnLostFocus = false;
			this.emailHome.Properties.CloseOnOuterMouseClick = false;
			this.emailHome.Properties.CloseUpKey = new DevExpress.Utils.KeyShortcut(((System.Windows.Forms.Keys)(((((System.Windows.Forms.Keys.LButton | System.Windows.Forms.Keys.MButton)
								| System.Windows.Forms.Keys.Back)
								| System.Windows.Forms.Keys.Control)))));
			this.emailHome.Properties.NullText = "click here to edit";
			this.emailHome.Properties.ShowPopupCloseButton = false;
			this.emailHome.Size = new System.Drawing.Size(205, 20);
			this.emailHome.TabIndex = 0;
			this.emailHome.QueryResultValue += new DevExpress.XtraEditors.Controls.QueryResultValueEventHandler(this.emailHome_QueryResultValue);
			this.emailHome.QueryDisplayText += new DevExpress.XtraEditors.Controls.QueryDisplayTextEventHandler(this.emailHome_QueryDisplayText);
			this.emailHome.QueryPopUp += new System.ComponentModel.CancelEventHandler(this.emailHome_QueryPopUp);
			// 
			// emailPopup
			// 
			this.emailPopup.AutoSize = true;
			this.emailPopup.Controls.Add(this.btnEmailOk);
			this.emailPopup.Controls.Add(this.btnEmailAction);
			this.emailPopup.Controls.Add(this.label19);
			this.emailPopup.Controls.Add(this.cboEmailSendFormat);
			this.emailPopup.Controls.Add(this.chkEmailPreferred);
			this.emailPopup.Controls.Add(this.txtEmailDisplayName);
			this.emailPopup.Controls.Add(this.label21);
			this.emailPopup.Controls.Add(this.label23);
			this.emailPopup.Controls.Add(this.txtEmailAddress);
			this.emailPopup.Location = new System.Drawing.Point(691, 630);
			this.emailPopup.MinimumSize = new System.Drawing.Size(223, 154);
			this.emailPopup.Name = "emailPopup";
			this.emailPopup.Size = new System.Drawing.Size(243, 155);
			this.toolTips.SetSuperTip(this.emailPopup, null);
			this.emailPopup.TabIndex = 9;
			// 
			// btnEmailOk
			// 
			this.btnEmailOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnEmailOk.Appearance.Font = new System.Drawing.Font("Tahoma", 8F);
			this.btnEmailOk.Appearance.Options.UseFont = true;
			this.btnEmailOk.ButtonStyle = DevExpress.XtraEditors.Controls.BorderStyles.Office2003;
			this.btnEmailOk.Location = new System.Drawing.Point(214, 136);
			this.btnEmailOk.Name = "btnEmailOk";
			this.btnEmailOk.Size = new System.Drawing.Size(24, 16);
			this.btnEmailOk.TabIndex = 40;
			this.btnEmailOk.Text = "Ok";
			this.btnEmailOk.ToolTip = "Click here to start a voice chat with the contact";
			this.btnEmailOk.ToolTipController = this.toolTips;
			this.btnEmailOk.ToolTipIconType = DevExpress.Utils.ToolTipIconType.Information;
			this.btnEmailOk.ToolTipTitle = "Information";
			this.btnEmailOk.Click += new System.EventHandler(this.btnEmailOk_Click);
			// 
			// btnEmailAction
			// 
			this.btnEmailAction.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnEmailAction.ButtonStyle = DevExpress.XtraEditors.Controls.BorderStyles.Office2003;
			this.btnEmailAction.Location = new System.Drawing.Point(152, 106);
			this.btnEmailAction.Name = "btnEmailAction";
			this.btnEmailAction.Size = new System.Drawing.Size(86, 20);
			this.btnEmailAction.TabIndex = 4;
			this.btnEmailAction.Text = "E-mail contact";
			this.btnEmailAction.ToolTip = "Click here to send an e-mail message to this e-mail address";
			this.btnEmailAction.ToolTipController = this.toolTips;
			this.btnEmailAction.ToolTipIconType = DevExpress.Utils.ToolTipIconType.Information;
			this.btnEmailAction.ToolTipTitle = "Information";
			this.btnEmailAction.Click += new System.EventHandler(this.btnEmailAction_Click);
			// 
			// label19
			// 
			this.label19.AutoSize = true;
			this.label19.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.label19.Location = new System.Drawing.Point(3, 90);
			this.label19.Name = "label19";
			this.label19.Size = new System.Drawing.Size(118, 13);
			this.toolTips.SetSuperTip(this.label19, null);
			this.label19.TabIndex = 38;
			this.label19.Text = "Preferred &send format:";
			// 
			// cboEmailSendFormat
			// 
			this.cboEmailSendFormat.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboEmailSendFormat.FormattingEnabled = true;
			this.cboEmailSendFormat.Items.AddRange(new object[] {
            "Automatic",
            "Plain text",
            "Rich text",
            "HTML"});
			this.cboEmailSendFormat.Location = new System.Drawing.Point(6, 106);
			this.cboEmailSendFormat.Name = "cboEmailSendFormat";
			this.cboEmailSendFormat.Size = new System.Drawing.Size(140, 21);
			this.toolTips.SetSuperTip(this.cboEmailSendFormat, null);
			this.cboEmailSendFormat.TabIndex = 2;
			// 
			// chkEmailPreferred
			// 
			this.chkEmailPreferred.Location = new System.Drawing.Point(6, 133);
			this.chkEmailPreferred.Name = "chkEmailPreferred";
			this.chkEmailPreferred.Properties.Caption = "&Preferred e-mail";
			this.chkEmailPreferred.Size = new System.Drawing.Size(111, 18);
			this.chkEmailPreferred.TabIndex = 3;
			this.chkEmailPreferred.CheckedChanged += new System.EventHandler(this.chkEmailPreferred_CheckedChanged);
			// 
			// txtEmailDisplayName
			// 
			this.txtEmailDisplayName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.txtEmailDisplayName.Location = new System.Drawing.Point(6, 63);
			this.txtEmailDisplayName.Name = "txtEmailDisplayName";
			this.txtEmailDisplayName.Size = new System.Drawing.Size(232, 20);
			this.txtEmailDisplayName.TabIndex = 1;
			this.txtEmailDisplayName.EditValueChanged += new System.EventHandler(this.txtEmailDisplayName_EditValueChanged);
			// 
			// label21
			// 
			this.label21.AutoSize = true;
			this.label21.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.label21.Location = new System.Drawing.Point(3, 47);
			this.label21.Name = "label21";
			this.label21.Size = new System.Drawing.Size(74, 13);
			this.toolTips.SetSuperTip(this.label21, null);
			this.label21.TabIndex = 7;
			this.label21.Text = "&Display name:";
			// 
			// label23
			// 
			this.label23.AutoSize = true;
			this.label23.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.label23.Location = new System.Drawing.Point(3, 8);
			this.label23.Name = "label23";
			this.label23.Size = new System.Drawing.Size(80, 13);
			this.toolTips.SetSuperTip(this.label23, null);
			this.label23.TabIndex = 2;
			this.label23.Text = "&E-mail address:";
			// 
			// txtEmailAddress
			// 
			this.txtEmailAddress.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.txtEmailAddress.Location = new System.Drawing.Point(6, 24);
			this.txtEmailAddress.Name = "txtEmailAddress";
			this.txtEmailAddress.Size = new System.Drawing.Size(232, 20);
			this.txtEmailAddress.TabIndex = 0;
			this.txtEmailAddress.EditValueChanged += new System.EventHandler(this.txtEmailAddress_EditValueChanged);
			// 
			// imPopup
			// 
			this.imPopup.AutoSize = true;
			this.imPopup.Controls.Add(this.btnImOk);
			this.imPopup.Controls.Add(this.btnImChatAction);
			this.imPopup.Controls.Add(this.btnImCallAction);
			this.imPopup.Controls.Add(this.chkImPreferred);
			this.imPopup.Controls.Add(this.txtImDisplayName);
			this.imPopup.Controls.Add(this.label22);
			this.imPopup.Controls.Add(this.tagImId);
			this.imPopup.Controls.Add(this.txtImId);
			this.imPopup.Location = new System.Drawing.Point(510, 149);
			this.imPopup.MinimumSize = new System.Drawing.Size(228, 110);
			this.imPopup.Name = "imPopup";
			this.imPopup.Size = new System.Drawing.Size(284, 115);
			this.toolTips.SetSuperTip(this.imPopup, null);
			this.imPopup.TabIndex = 10;
			// 
			// btnImOk
			// 
			this.btnImOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnImOk.Appearance.Font = new System.Drawing.Font("Tahoma", 8F);
			this.btnImOk.Appearance.Options.UseFont = true;
			this.btnImOk.ButtonStyle = DevExpress.XtraEditors.Controls.BorderStyles.Office2003;
			this.btnImOk.Location = new System.Drawing.Point(255, 93);
			this.btnImOk.Name = "btnImOk";
			this.btnImOk.Size = new System.Drawing.Size(24, 16);
			this.btnImOk.TabIndex = 38;
			this.btnImOk.Text = "Ok";
			this.btnImOk.ToolTip = "Click here to start a voice chat with the contact";
			this.btnImOk.ToolTipController = this.toolTips;
			this.btnImOk.ToolTipIconType = DevExpress.Utils.ToolTipIconType.Information;
			this.btnImOk.ToolTipTitle = "Information";
			this.btnImOk.Click += new System.EventHandler(this.btnImOk_Click);
			// 
			// btnImChatAction
			// 
			this.btnImChatAction.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnImChatAction.ButtonStyle = DevExpress.XtraEditors.Controls.BorderStyles.Office2003;
			this.btnImChatAction.Location = new System.Drawing.Point(134, 89);
			this.btnImChatAction.Name = "btnImChatAction";
			this.btnImChatAction.Size = new System.Drawing.Size(31, 20);
			this.btnImChatAction.TabIndex = 4;
			this.btnImChatAction.Text = "Chat";
			this.btnImChatAction.ToolTip = "Click here to start a chat with the contact";
			this.btnImChatAction.ToolTipController = this.toolTips;
			this.btnImChatAction.ToolTipIconType = DevExpress.Utils.ToolTipIconType.Information;
			this.btnImChatAction.ToolTipTitle = "Information";
			this.btnImChatAction.Click += new System.EventHandler(this.btnImChatAction_Click_1);
			// 
			// btnImCallAction
			// 
			this.btnImCallAction.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnImCallAction.ButtonStyle = DevExpress.XtraEditors.Controls.BorderStyles.Office2003;
			this.btnImCallAction.Location = new System.Drawing.Point(97, 89);
			this.btnImCallAction.Name = "btnImCallAction";
			this.btnImCallAction.Size = new System.Drawing.Size(31, 20);
			this.btnImCallAction.TabIndex = 3;
			this.btnImCallAction.Text = "Call";
			this.btnImCallAction.ToolTip = "Click here to start a voice chat with the contact";
			this.btnImCallAction.ToolTipController = this.toolTips;
			this.btnImCallAction.ToolTipIconType = DevExpress.Utils.ToolTipIconType.Information;
			this.btnImCallAction.ToolTipTitle = "Information";
			this.btnImCallAction.Click += new System.EventHandler(this.btnImCallAction_Click_1);
			// 
			// chkImPreferred
			// 
			this.chkImPreferred.Location = new System.Drawing.Point(6, 89);
			this.chkImPreferred.Name = "chkImPreferred";
			this.chkImPreferred.Properties.Caption = "&Preferred IM";
			this.chkImPreferred.Size = new System.Drawing.Size(85, 18);
			this.chkImPreferred.TabIndex = 2;
			this.chkImPreferred.CheckedChanged += new System.EventHandler(this.chkImPreferred_CheckedChanged);
			// 
			// txtImDisplayName
			// 
			this.txtImDisplayName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.txtImDisplayName.Location = new System.Drawing.Point(6, 63);
			this.txtImDisplayName.Name = "txtImDisplayName";
			this.txtImDisplayName.Size = new System.Drawing.Size(273, 20);
			this.txtImDisplayName.TabIndex = 1;
			this.txtImDisplayName.EditValueChanged += new System.EventHandler(this.txtImDisplayName_EditValueChanged);
			// 
			// label22
			// 
			this.label22.AutoSize = true;
			this.label22.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.label22.Location = new System.Drawing.Point(3, 47);
			this.label22.Name = "label22";
			this.label22.Size = new System.Drawing.Size(74, 13);
			this.toolTips.SetSuperTip(this.label22, null);
			this.label22.TabIndex = 7;
			this.label22.Text = "&Display name:";
			// 
			// tagImId
			// 
			this.tagImId.AutoSize = true;
			this.tagImId.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.tagImId.Location = new System.Drawing.Point(3, 8);
			this.tagImId.Name = "tagImId";
			this.tagImId.Size = new System.Drawing.Size(114, 13);
			this.toolTips.SetSuperTip(this.tagImId, null);
			this.tagImId.TabIndex = 2;
			this.tagImId.Text = "Instant &messenger Id:";
			// 
			// txtImId
			// 
			this.txtImId.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.txtImId.Location = new System.Drawing.Point(6, 24);
			this.txtImId.Name = "txtImId";
			this.txtImId.Size = new System.Drawing.Size(273, 20);
			this.txtImId.TabIndex = 0;
			this.txtImId.EditValueChanged += new System.EventHandler(this.txtImId_EditValueChanged);
			// 
			// imsPopup
			// 
			this.imsPopup.AutoSize = true;
			this.imsPopup.Controls.Add(this.btnImsOk);
			this.imsPopup.Controls.Add(this.btnImGtalkChat);
			this.imsPopup.Controls.Add(this.btnImGtalkCall);
			this.imsPopup.Controls.Add(this.btnImAolChat);
			this.imsPopup.Controls.Add(this.btnImAolCall);
			this.imsPopup.Controls.Add(this.btnImYahooChat);
			this.imsPopup.Controls.Add(this.btnImYahooCall);
			this.imsPopup.Controls.Add(this.btnImMsnChat);
			this.imsPopup.Controls.Add(this.btnImMsnCall);
			this.imsPopup.Controls.Add(this.btnImIcqChat);
			this.imsPopup.Controls.Add(this.btnImIcqCall);
			this.imsPopup.Controls.Add(this.btnImSkypeChat);
			this.imsPopup.Controls.Add(this.btnImSkypeCall);
			this.imsPopup.Controls.Add(this.imGTalk);
			this.imsPopup.Controls.Add(this.imAOL);
			this.imsPopup.Controls.Add(this.imYahoo);
			this.imsPopup.Controls.Add(this.imMSN);
			this.imsPopup.Controls.Add(this.imICQ);
			this.imsPopup.Controls.Add(this.imSkype);
			this.imsPopup.Location = new System.Drawing.Point(627, 301);
			this.imsPopup.MinimumSize = new System.Drawing.Size(210, 230);
			this.imsPopup.Name = "imsPopup";
			this.imsPopup.Size = new System.Drawing.Size(286, 249);
			this.toolTips.SetSuperTip(this.imsPopup, null);
			this.imsPopup.TabIndex = 11;
			// 
			// btnImsOk
			// 
			this.btnImsOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnImsOk.Appearance.Font = new System.Drawing.Font("Tahoma", 8F);
			this.btnImsOk.Appearance.Options.UseFont = true;
			this.btnImsOk.ButtonStyle = DevExpress.XtraEditors.Controls.BorderStyles.Office2003;
			this.btnImsOk.Location = new System.Drawing.Point(257, 230);
			this.btnImsOk.Name = "btnImsOk";
			this.btnImsOk.Size = new System.Drawing.Size(24, 16);
			this.btnImsOk.TabIndex = 50;
			this.btnImsOk.Text = "Ok";
			this.btnImsOk.ToolTip = "Click here to start a voice chat with the contact";
			this.btnImsOk.ToolTipController = this.toolTips;
			this.btnImsOk.ToolTipIconType = DevExpress.Utils.ToolTipIconType.Information;
			this.btnImsOk.ToolTipTitle = "Information";
			this.btnImsOk.Click += new System.EventHandler(this.btnImsOk_Click);
			// 
			// btnImGtalkChat
			// 
			this.btnImGtalkChat.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnImGtalkChat.ButtonStyle = DevExpress.XtraEditors.Controls.BorderStyles.Office2003;
			this.btnImGtalkChat.Location = new System.Drawing.Point(250, 197);
			this.btnImGtalkChat.Name = "btnImGtalkChat";
			this.btnImGtalkChat.Size = new System.Drawing.Size(31, 20);
			this.btnImGtalkChat.TabIndex = 49;
			this.btnImGtalkChat.Text = "Chat";
			this.btnImGtalkChat.ToolTip = "Click here to start a chat with the contact";
			this.btnImGtalkChat.ToolTipController = this.toolTips;
			this.btnImGtalkChat.ToolTipIconType = DevExpress.Utils.ToolTipIconType.Information;
			this.btnImGtalkChat.ToolTipTitle = "Information";
			this.btnImGtalkChat.Click += new System.EventHandler(this.btnImChatAction_Click);
			// 
			// btnImGtalkCall
			// 
			this.btnImGtalkCall.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnImGtalkCall.ButtonStyle = DevExpress.XtraEditors.Controls.BorderStyles.Office2003;
			this.btnImGtalkCall.Location = new System.Drawing.Point(213, 197);
			this.btnImGtalkCall.Name = "btnImGtalkCall";
			this.btnImGtalkCall.Size = new System.Drawing.Size(31, 20);
			this.btnImGtalkCall.TabIndex = 48;
			this.btnImGtalkCall.Text = "Call";
			this.btnImGtalkCall.ToolTip = "Click here to start a voice chat with the contact";
			this.btnImGtalkCall.ToolTipController = this.toolTips;
			this.btnImGtalkCall.ToolTipIconType = DevExpress.Utils.ToolTipIconType.Information;
			this.btnImGtalkCall.ToolTipTitle = "Information";
			this.btnImGtalkCall.Click += new System.EventHandler(this.btnImCallAction_Click);
			// 
			// btnImAolChat
			// 
			this.btnImAolChat.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnImAolChat.ButtonStyle = DevExpress.XtraEditors.Controls.BorderStyles.Office2003;
			this.btnImAolChat.Location = new System.Drawing.Point(250, 159);
			this.btnImAolChat.Name = "btnImAolChat";
			this.btnImAolChat.Size = new System.Drawing.Size(31, 20);
			this.btnImAolChat.TabIndex = 47;
			this.btnImAolChat.Text = "Chat";
			this.btnImAolChat.ToolTip = "Click here to start a chat with the contact";
			this.btnImAolChat.ToolTipController = this.toolTips;
			this.btnImAolChat.ToolTipIconType = DevExpress.Utils.ToolTipIconType.Information;
			this.btnImAolChat.ToolTipTitle = "Information";
			this.btnImAolChat.Click += new System.EventHandler(this.btnImChatAction_Click);
			// 
			// btnImAolCall
			// 
			this.btnImAolCall.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnImAolCall.ButtonStyle = DevExpress.XtraEditors.Controls.BorderStyles.Office2003;
			this.btnImAolCall.Location = new System.Drawing.Point(213, 159);
			this.btnImAolCall.Name = "btnImAolCall";
			this.btnImAolCall.Size = new System.Drawing.Size(31, 20);
			this.btnImAolCall.TabIndex = 46;
			this.btnImAolCall.Text = "Call";
			this.btnImAolCall.ToolTip = "Click here to start a voice chat with the contact";
			this.btnImAolCall.ToolTipController = this.toolTips;
			this.btnImAolCall.ToolTipIconType = DevExpress.Utils.ToolTipIconType.Information;
			this.btnImAolCall.ToolTipTitle = "Information";
			this.btnImAolCall.Click += new System.EventHandler(this.btnImCallAction_Click);
			// 
			// btnImYahooChat
			// 
			this.btnImYahooChat.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnImYahooChat.ButtonStyle = DevExpress.XtraEditors.Controls.BorderStyles.Office2003;
			this.btnImYahooChat.Location = new System.Drawing.Point(250, 121);
			this.btnImYahooChat.Name = "btnImYahooChat";
			this.btnImYahooChat.Size = new System.Drawing.Size(31, 20);
			this.btnImYahooChat.TabIndex = 45;
			this.btnImYahooChat.Text = "Chat";
			this.btnImYahooChat.ToolTip = "Click here to start a chat with the contact";
			this.btnImYahooChat.ToolTipController = this.toolTips;
			this.btnImYahooChat.ToolTipIconType = DevExpress.Utils.ToolTipIconType.Information;
			this.btnImYahooChat.ToolTipTitle = "Information";
			this.btnImYahooChat.Click += new System.EventHandler(this.btnImChatAction_Click);
			// 
			// btnImYahooCall
			// 
			this.btnImYahooCall.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnImYahooCall.ButtonStyle = DevExpress.XtraEditors.Controls.BorderStyles.Office2003;
			this.btnImYahooCall.Location = new System.Drawing.Point(213, 121);
			this.btnImYahooCall.Name = "btnImYahooCall";
			this.btnImYahooCall.Size = new System.Drawing.Size(31, 20);
			this.btnImYahooCall.TabIndex = 44;
			this.btnImYahooCall.Text = "Call";
			this.btnImYahooCall.ToolTip = "Click here to start a voice chat with the contact";
			this.btnImYahooCall.ToolTipController = this.toolTips;
			this.btnImYahooCall.ToolTipIconType = DevExpress.Utils.ToolTipIconType.Information;
			this.btnImYahooCall.ToolTipTitle = "Information";
			this.btnImYahooCall.Click += new System.EventHandler(this.btnImCallAction_Click);
			// 
			// btnImMsnChat
			// 
			this.btnImMsnChat.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnImMsnChat.ButtonStyle = DevExpress.XtraEditors.Controls.BorderStyles.Office2003;
			this.btnImMsnChat.Location = new System.Drawing.Point(250, 83);
			this.btnImMsnChat.Name = "btnImMsnChat";
			this.btnImMsnChat.Size = new System.Drawing.Size(31, 20);
			this.btnImMsnChat.TabIndex = 43;
			this.btnImMsnChat.Text = "Chat";
			this.btnImMsnChat.ToolTip = "Click here to start a chat with the contact";
			this.btnImMsnChat.ToolTipController = this.toolTips;
			this.btnImMsnChat.ToolTipIconType = DevExpress.Utils.ToolTipIconType.Information;
			this.btnImMsnChat.ToolTipTitle = "Information";
			this.btnImMsnChat.Click += new System.EventHandler(this.btnImChatAction_Click);
			// 
			// btnImMsnCall
			// 
			this.btnImMsnCall.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnImMsnCall.ButtonStyle = DevExpress.XtraEditors.Controls.BorderStyles.Office2003;
			this.btnImMsnCall.Location = new System.Drawing.Point(213, 83);
			this.btnImMsnCall.Name = "btnImMsnCall";
			this.btnImMsnCall.Size = new System.Drawing.Size(31, 20);
			this.btnImMsnCall.TabIndex = 42;
			this.btnImMsnCall.Text = "Call";
			this.btnImMsnCall.ToolTip = "Click here to start a voice chat with the contact";
			this.btnImMsnCall.ToolTipController = this.toolTips;
			this.btnImMsnCall.ToolTipIconType = DevExpress.Utils.ToolTipIconType.Information;
			this.btnImMsnCall.ToolTipTitle = "Information";
			this.btnImMsnCall.Click += new System.EventHandler(this.btnImCallAction_Click);
			// 
			// btnImIcqChat
			// 
			this.btnImIcqChat.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnImIcqChat.ButtonStyle = DevExpress.XtraEditors.Controls.BorderStyles.Office2003;
			this.btnImIcqChat.Location = new System.Drawing.Point(250, 45);
			this.btnImIcqChat.Name = "btnImIcqChat";
			this.btnImIcqChat.Size = new System.Drawing.Size(31, 20);
			this.btnImIcqChat.TabIndex = 41;
			this.btnImIcqChat.Text = "Chat";
			this.btnImIcqChat.ToolTip = "Click here to start a chat with the contact";
			this.btnImIcqChat.ToolTipController = this.toolTips;
			this.btnImIcqChat.ToolTipIconType = DevExpress.Utils.ToolTipIconType.Information;
			this.btnImIcqChat.ToolTipTitle = "Information";
			this.btnImIcqChat.Click += new System.EventHandler(this.btnImChatAction_Click);
			// 
			// btnImIcqCall
			// 
			this.btnImIcqCall.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnImIcqCall.ButtonStyle = DevExpress.XtraEditors.Controls.BorderStyles.Office2003;
			this.btnImIcqCall.Location = new System.Drawing.Point(213, 45);
			this.btnImIcqCall.Name = "btnImIcqCall";
			this.btnImIcqCall.Size = new System.Drawing.Size(31, 20);
			this.btnImIcqCall.TabIndex = 40;
			this.btnImIcqCall.Text = "Call";
			this.btnImIcqCall.ToolTip = "Click here to start a voice chat with the contact";
			this.btnImIcqCall.ToolTipController = this.toolTips;
			this.btnImIcqCall.ToolTipIconType = DevExpress.Utils.ToolTipIconType.Information;
			this.btnImIcqCall.ToolTipTitle = "Information";
			this.btnImIcqCall.Click += new System.EventHandler(this.btnImCallAction_Click);
			// 
			// btnImSkypeChat
			// 
			this.btnImSkypeChat.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnImSkypeChat.ButtonStyle = DevExpress.XtraEditors.Controls.BorderStyles.Office2003;
			this.btnImSkypeChat.Location = new System.Drawing.Point(250, 7);
			this.btnImSkypeChat.Name = "btnImSkypeChat";
			this.btnImSkypeChat.Size = new System.Drawing.Size(31, 20);
			this.btnImSkypeChat.TabIndex = 39;
			this.btnImSkypeChat.Text = "Chat";
			this.btnImSkypeChat.ToolTip = "Click here to start a chat with the contact";
			this.btnImSkypeChat.ToolTipController = this.toolTips;
			this.btnImSkypeChat.ToolTipIconType = DevExpress.Utils.ToolTipIconType.Information;
			this.btnImSkypeChat.ToolTipTitle = "Information";
			this.btnImSkypeChat.Click += new System.EventHandler(this.btnImChatAction_Click);
			// 
			// btnImSkypeCall
			// 
			this.btnImSkypeCall.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnImSkypeCall.ButtonStyle = DevExpress.XtraEditors.Controls.BorderStyles.Office2003;
			this.btnImSkypeCall.Location = new System.Drawing.Point(213, 7);
			this.btnImSkypeCall.Name = "btnImSkypeCall";
			this.btnImSkypeCall.Size = new System.Drawing.Size(31, 20);
			this.btnImSkypeCall.TabIndex = 38;
			this.btnImSkypeCall.Text = "Call";
			this.btnImSkypeCall.ToolTip = "Click here to start a voice chat with the contact";
			this.btnImSkypeCall.ToolTipController = this.toolTips;
			this.btnImSkypeCall.ToolTipIconType = DevExpress.Utils.ToolTipIconType.Information;
			this.btnImSkypeCall.ToolTipTitle = "Information";
			this.btnImSkypeCall.Click += new System.EventHandler(this.btnImCallAction_Click);
			// 
			// imGTalk
			// 
			this.imGTalk.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.imGTalk.EditValue = "";
			this.imGTalk.Location = new System.Drawing.Point(3, 193);
			this.imGTalk.Name = "imGTalk";
			this.imGTalk.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Glyph, "", -1, true, true, true, ((DevExpress.Utils.HorzAlignment)(DevExpress.Utils.HorzAlignment.Near)), global::Velnelin.Plugins.Rules.Properties.Resources.gtalk)});
			this.imGTalk.Properties.CloseOnLostFocus = false;
			this.imGTalk.Properties.CloseOnOuterMouseClick = false;
			this.imGTalk.Properties.CloseUpKey = new DevExpress.Utils.KeyShortcut(((System.Windows.Forms.Keys)(((((System.Windows.Forms.Keys.LButton | System.Windows.Forms.Keys.MButton)
								| System.Windows.Forms.Keys.Back)
								| System.Windows.Forms.Keys.Control)))));
			this.imGTalk.Properties.NullText = "click here to edit";
			this.imGTalk.Properties.ShowPopupCloseButton = false;
			this.imGTalk.Size = new System.Drawing.Size(204, 30);
			this.imGTalk.TabIndex = 5;
			this.imGTalk.QueryResultValue += new DevExpress.XtraEditors.Controls.QueryResultValueEventHandler(this.imGTalk_QueryResultValue);
			this.imGTalk.QueryDisplayText += new DevExpress.XtraEditors.Controls.QueryDisplayTextEventHandler(this.imGTalk_QueryDisplayText);
			this.imGTalk.QueryPopUp += new System.ComponentModel.CancelEventHandler(this.imGTalk_QueryPopUp);
			// 
			// imAOL
			// 
			this.imAOL.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.imAOL.EditValue = "";
			this.imAOL.Location = new System.Drawing.Point(2, 155);
			this.imAOL.Name = "imAOL";
			this.imAOL.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Glyph, "", -1, true, true, true, ((DevExpress.Utils.HorzAlignment)(DevExpress.Utils.HorzAlignment.Near)), global::Velnelin.Plugins.Rules.Properties.Resources.aol)});
			this.imAOL.Properties.CloseOnLostFocus = false;
			this.imAOL.Properties.CloseOnOuterMouseClick = false;
			this.imAOL.Properties.CloseUpKey = new DevExpress.Utils.KeyShortcut(((System.Windows.Forms.Keys)(((((System.Windows.Forms.Keys.LButton | System.Windows.Forms.Keys.MButton)
								| System.Windows.Forms.Keys.Back)
								| System.Windows.Forms.Keys.Control)))));
			this.imAOL.Properties.NullText = "click here to edit";
			this.imAOL.Properties.ShowPopupCloseButton = false;
			this.imAOL.Size = new System.Drawing.Size(204, 30);
			this.imAOL.TabIndex = 4;
			this.imAOL.QueryResultValue += new DevExpress.XtraEditors.Controls.QueryResultValueEventHandler(this.imAOL_QueryResultValue);
			this.imAOL.QueryDisplayText += new DevExpress.XtraEditors.Controls.QueryDisplayTextEventHandler(this.imAOL_QueryDisplayText);
			this.imAOL.QueryPopUp += new System.ComponentModel.CancelEventHandler(this.imAOL_QueryPopUp);
			// 
			// imYahoo
			// 
			this.imYahoo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.imYahoo.EditValue = "";
			this.imYahoo.Location = new System.Drawing.Point(2, 117);
			this.imYahoo.Name = "imYahoo";
			this.imYahoo.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Glyph, "", -1, true, true, true, ((DevExpress.Utils.HorzAlignment)(DevExpress.Utils.HorzAlignment.Near)), global::Velnelin.Plugins.Rules.Properties.Resources.yahoo)});
			this.imYahoo.Properties.CloseOnLostFocus = false;
			this.imYahoo.Properties.CloseOnOuterMouseClick = false;
			this.imYahoo.Properties.CloseUpKey = new DevExpress.Utils.KeyShortcut(((System.Windows.Forms.Keys)(((((System.Windows.Forms.Keys.LButton | System.Windows.Forms.Keys.MButton)
								| System.Windows.Forms.Keys.Back)
								| System.Windows.Forms.Keys.Control)))));
			this.imYahoo.Properties.NullText = "click here to edit";
			this.imYahoo.Properties.ShowPopupCloseButton = false;
			this.imYahoo.Size = new System.Drawing.Size(204, 30);
			this.imYahoo.TabIndex = 3;
			this.imYahoo.QueryResultValue += new DevExpress.XtraEditors.Controls.QueryResultValueEventHandler(this.imYahoo_QueryResultValue);
			this.imYahoo.EditValueChanged += new System.EventHandler(this.imYahoo_EditValueChanged);
			this.imYahoo.QueryDisplayText += new DevExpress.XtraEditors.Controls.QueryDisplayTextEventHandler(this.imYahoo_QueryDisplayText);
			this.imYahoo.QueryPopUp += new System.ComponentModel.CancelEventHandler(this.imYahoo_QueryPopUp);
			// 
			// imMSN
			// 
			this.imMSN.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.imMSN.EditValue = "";
			this.imMSN.Location = new System.Drawing.Point(2, 79);
			this.imMSN.Name = "imMSN";
			this.imMSN.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Glyph, "", -1, true, true, true, ((DevExpress.Utils.HorzAlignment)(DevExpress.Utils.HorzAlignment.Near)), global::Velnelin.Plugins.Rules.Properties.Resources.msn1)});
			this.imMSN.Properties.CloseOnLostFocus = false;
			this.imMSN.Properties.CloseOnOuterMouseClick = false;
			this.imMSN.Properties.CloseUpKey = new DevExpress.Utils.KeyShortcut(((System.Windows.Forms.Keys)(((((System.Windows.Forms.Keys.LButton | System.Windows.Forms.Keys.MButton)
								| System.Windows.Forms.Keys.Back)
								| System.Windows.Forms.Keys.Control)))));
			this.imMSN.Properties.NullText = "click here to edit";
			this.imMSN.Properties.ShowPopupCloseButton = false;
			this.imMSN.Size = new System.Drawing.Size(204, 30);
			this.imMSN.TabIndex = 2;
			this.imMSN.QueryResultValue += new DevExpress.XtraEditors.Controls.QueryResultValueEventHandler(this.imMSN_QueryResultValue);
			this.imMSN.QueryDisplayText += new DevExpress.XtraEditors.Controls.QueryDisplayTextEventHandler(this.imMSN_QueryDisplayText);
			this.imMSN.QueryPopUp += new System.ComponentModel.CancelEventHandler(this.imMSN_QueryPopUp);
			// 
			// imICQ
			// 
			this.imICQ.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.imICQ.EditValue = "";
			this.imICQ.Location = new System.Drawing.Point(2, 41);
			this.imICQ.Name = "imICQ";
			this.imICQ.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Glyph, "", -1, true, true, true, ((DevExpress.Utils.HorzAlignment)(DevExpress.Utils.HorzAlignment.Near)), global::Velnelin.Plugins.Rules.Properties.Resources.icq)});
			this.imICQ.Properties.CloseOnLostFocus = false;
			this.imICQ.Properties.CloseOnOuterMouseClick = false;
			this.imICQ.Properties.CloseUpKey = new DevExpress.Utils.KeyShortcut(((System.Windows.Forms.Keys)(((((System.Windows.Forms.Keys.LButton | System.Windows.Forms.Keys.MButton)
								| System.Windows.Forms.Keys.Back)
								| System.Windows.Forms.Keys.Control)))));
			this.imICQ.Properties.NullText = "click here to edit";
			this.imICQ.Properties.ShowPopupCloseButton = false;
			this.imICQ.Size = new System.Drawing.Size(204, 30);
			this.imICQ.TabIndex = 1;
			this.imICQ.QueryResultValue += new DevExpress.XtraEditors.Controls.QueryResultValueEventHandler(this.imICQ_QueryResultValue);
			this.imICQ.QueryDisplayText += new DevExpress.XtraEditors.Controls.QueryDisplayTextEventHandler(this.imICQ_QueryDisplayText);
			this.imICQ.QueryPopUp += new System.ComponentModel.CancelEventHandler(this.imICQ_QueryPopUp);
			// 
			// imSkype
			// 
			this.imSkype.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.imSkype.EditValue = "";
			this.imSkype.Location = new System.Drawing.Point(2, 3);
			this.imSkype.Name = "imSkype";
			this.imSkype.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Glyph, "", -1, true, true, true, ((DevExpress.Utils.HorzAlignment)(DevExpress.Utils.HorzAlignment.Near)), global::Velnelin.Plugins.Rules.Properties.Resources.skype)});
			this.imSkype.Properties.CloseOnLostFocus = false;
			this.imSkype.Properties.CloseOnOuterMouseClick = false;
			this.imSkype.Properties.CloseUpKey = new DevExpress.Utils.KeyShortcut(((System.Windows.Forms.Keys)(((((System.Windows.Forms.Keys.LButton | System.Windows.Forms.Keys.MButton)
								| System.Windows.Forms.Keys.Back)
								| System.Windows.Forms.Keys.Control)))));
			this.imSkype.Properties.NullText = "click here to edit";
			this.imSkype.Properties.ShowPopupCloseButton = false;
			this.imSkype.Size = new System.Drawing.Size(205, 30);
			this.imSkype.TabIndex = 0;
			this.imSkype.QueryResultValue += new DevExpress.XtraEditors.Controls.QueryResultValueEventHandler(this.imSkype_QueryResultValue);
			this.imSkype.QueryDisplayText += new DevExpress.XtraEditors.Controls.QueryDisplayTextEventHandler(this.imSkype_QueryDisplayText);
			this.imSkype.QueryPopUp += new System.ComponentModel.CancelEventHandler(this.imSkype_QueryPopUp);
			// 
			// webPopup
			// 
			this.webPopup.AutoSize = true;
			this.webPopup.Controls.Add(this.btnWebOk);
			this.webPopup.Controls.Add(this.btnWebAction);
			this.webPopup.Controls.Add(this.label26);
			this.webPopup.Controls.Add(this.cboWebKind);
			this.webPopup.Controls.Add(this.txtWebDisplayName);
			this.webPopup.Controls.Add(this.label20);
			this.webPopup.Controls.Add(this.label25);
			this.webPopup.Controls.Add(this.txtWebUrl);
			this.webPopup.Location = new System.Drawing.Point(6, 555);
			this.webPopup.MinimumSize = new System.Drawing.Size(277, 129);
			this.webPopup.Name = "webPopup";
			this.webPopup.Size = new System.Drawing.Size(280, 147);
			this.toolTips.SetSuperTip(this.webPopup, null);
			this.webPopup.TabIndex = 13;
			// 
			// btnWebOk
			// 
			this.btnWebOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnWebOk.Appearance.Font = new System.Drawing.Font("Tahoma", 8F);
			this.btnWebOk.Appearance.Options.UseFont = true;
			this.btnWebOk.ButtonStyle = DevExpress.XtraEditors.Controls.BorderStyles.Office2003;
			this.btnWebOk.Location = new System.Drawing.Point(251, 128);
			this.btnWebOk.Name = "btnWebOk";
			this.btnWebOk.Size = new System.Drawing.Size(24, 16);
			this.btnWebOk.TabIndex = 41;
			this.btnWebOk.Text = "Ok";
			this.btnWebOk.ToolTip = "Click here to start a voice chat with the contact";
			this.btnWebOk.ToolTipController = this.toolTips;
			this.btnWebOk.ToolTipIconType = DevExpress.Utils.ToolTipIconType.Information;
			this.btnWebOk.ToolTipTitle = "Information";
			this.btnWebOk.Click += new System.EventHandler(this.btnWebOk_Click);
			// 
			// btnWebAction
			// 
			this.btnWebAction.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnWebAction.ButtonStyle = DevExpress.XtraEditors.Controls.BorderStyles.Office2003;
			this.btnWebAction.Location = new System.Drawing.Point(217, 102);
			this.btnWebAction.Name = "btnWebAction";
			this.btnWebAction.Size = new System.Drawing.Size(58, 20);
			this.btnWebAction.TabIndex = 3;
			this.btnWebAction.Text = "View";
			this.btnWebAction.ToolTip = "Click here to open the web page in the browser";
			this.btnWebAction.ToolTipController = this.toolTips;
			this.btnWebAction.ToolTipIconType = DevExpress.Utils.ToolTipIconType.Information;
			this.btnWebAction.ToolTipTitle = "Information";
			this.btnWebAction.Click += new System.EventHandler(this.btnWebAction_Click);
			// 
			// label26
			// 
			this.label26.AutoSize = true;
			this.label26.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.label26.Location = new System.Drawing.Point(3, 86);
			this.label26.Name = "label26";
			this.label26.Size = new System.Drawing.Size(82, 13);
			this.toolTips.SetSuperTip(this.label26, null);
			this.label26.TabIndex = 40;
			this.label26.Text = "Web page &kind:";
			// 
			// cboWebKind
			// 
			this.cboWebKind.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.cboWebKind.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboWebKind.FormattingEnabled = true;
			this.cboWebKind.Items.AddRange(new object[] {
            "Simple web page",
            "Blog/Syndication page (RSS)"});
			this.cboWebKind.Location = new System.Drawing.Point(6, 101);
			this.cboWebKind.Name = "cboWebKind";
			this.cboWebKind.Size = new System.Drawing.Size(205, 21);
			this.toolTips.SetSuperTip(this.cboWebKind, null);
			this.cboWebKind.TabIndex = 2;
			this.cboWebKind.SelectedIndexChanged += new System.EventHandler(this.cboWebKind_SelectedIndexChanged);
			// 
			// txtWebDisplayName
			// 
			this.txtWebDisplayName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.txtWebDisplayName.Location = new System.Drawing.Point(6, 63);
			this.txtWebDisplayName.Name = "txtWebDisplayName";
			this.txtWebDisplayName.Size = new System.Drawing.Size(269, 20);
			this.txtWebDisplayName.TabIndex = 1;
			this.txtWebDisplayName.EditValueChanged += new System.EventHandler(this.txtWebDisplayName_EditValueChanged);
			// 
			// label20
			// 
			this.label20.AutoSize = true;
			this.label20.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.label20.Location = new System.Drawing.Point(3, 47);
			this.label20.Name = "label20";
			this.label20.Size = new System.Drawing.Size(74, 13);
			this.toolTips.SetSuperTip(this.label20, null);
			this.label20.TabIndex = 7;
			this.label20.Text = "&Display name:";
			// 
			// label25
			// 
			this.label25.AutoSize = true;
			this.label25.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.label25.Location = new System.Drawing.Point(3, 8);
			this.label25.Name = "label25";
			this.label25.Size = new System.Drawing.Size(131, 13);
			this.toolTips.SetSuperTip(this.label25, null);
			this.label25.TabIndex = 2;
			this.label25.Text = "&Web page address (URL):";
			// 
			// txtWebUrl
			// 
			this.txtWebUrl.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.txtWebUrl.Location = new System.Drawing.Point(6, 24);
			this.txtWebUrl.Name = "txtWebUrl";
			this.txtWebUrl.Size = new System.Drawing.Size(269, 20);
			this.txtWebUrl.TabIndex = 0;
			this.txtWebUrl.EditValueChanged += new System.EventHandler(this.txtWebUrl_EditValueChanged);
			// 
			// websPopup
			// 
			this.websPopup.AutoSize = true;
			this.websPopup.Controls.Add(this.btnWebsOk);
			this.websPopup.Controls.Add(this.btnWebOtherAction);
			this.websPopup.Controls.Add(this.btnWebBizAction);
			this.websPopup.Controls.Add(this.btnWebHomeAction);
			this.websPopup.Controls.Add(this.webOth);
			this.websPopup.Controls.Add(this.webBiz);
			this.websPopup.Controls.Add(this.webPersonal);
			this.websPopup.Location = new System.Drawing.Point(335, 601);
			this.websPopup.Name = "websPopup";
			this.websPopup.Size = new System.Drawing.Size(304, 100);
			this.toolTips.SetSuperTip(this.websPopup, null);
			this.websPopup.TabIndex = 14;
			// 
			// btnWebsOk
			// 
			this.btnWebsOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnWebsOk.Appearance.Font = new System.Drawing.Font("Tahoma", 8F);
			this.btnWebsOk.Appearance.Options.UseFont = true;
			this.btnWebsOk.ButtonStyle = DevExpress.XtraEditors.Controls.BorderStyles.Office2003;
			this.btnWebsOk.Location = new System.Drawing.Point(277, 81);
			this.btnWebsOk.Name = "btnWebsOk";
			this.btnWebsOk.Size = new System.Drawing.Size(24, 16);
			this.btnWebsOk.TabIndex = 39;
			this.btnWebsOk.Text = "Ok";
			this.btnWebsOk.ToolTip = "Click here to start a voice chat with the contact";
			this.btnWebsOk.ToolTipController = this.toolTips;
			this.btnWebsOk.ToolTipIconType = DevExpress.Utils.ToolTipIconType.Information;
			this.btnWebsOk.ToolTipTitle = "Information";
			this.btnWebsOk.Click += new System.EventHandler(this.btnWebsOk_Click);
			// 
			// btnWebOtherAction
			// 
			this.btnWebOtherAction.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnWebOtherAction.ButtonStyle = DevExpress.XtraEditors.Controls.BorderStyles.Office2003;
			this.btnWebOtherAction.Location = new System.Drawing.Point(243, 55);
			this.btnWebOtherAction.Name = "btnWebOtherAction";
			this.btnWebOtherAction.Size = new System.Drawing.Size(58, 20);
			this.btnWebOtherAction.TabIndex = 5;
			this.btnWebOtherAction.Text = "View";
			this.btnWebOtherAction.ToolTip = "Click here to open the web page in the browser";
			this.btnWebOtherAction.ToolTipController = this.toolTips;
			this.btnWebOtherAction.ToolTipIconType = DevExpress.Utils.ToolTipIconType.Information;
			this.btnWebOtherAction.ToolTipTitle = "Information";
			this.btnWebOtherAction.Click += new System.EventHandler(this.btnWebOtherAction_Click);
			// 
			// btnWebBizAction
			// 
			this.btnWebBizAction.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnWebBizAction.ButtonStyle = DevExpress.XtraEditors.Controls.BorderStyles.Office2003;
			this.btnWebBizAction.Location = new System.Drawing.Point(243, 29);
			this.btnWebBizAction.Name = "btnWebBizAction";
			this.btnWebBizAction.Size = new System.Drawing.Size(58, 20);
			this.btnWebBizAction.TabIndex = 3;
			this.btnWebBizAction.Text = "View";
			this.btnWebBizAction.ToolTip = "Click here to open the web page in the browser";
			this.btnWebBizAction.ToolTipController = this.toolTips;
			this.btnWebBizAction.ToolTipIconType = DevExpress.Utils.ToolTipIconType.Information;
			this.btnWebBizAction.ToolTipTitle = "Information";
			this.btnWebBizAction.Click += new System.EventHandler(this.btnWebBizAction_Click);
			// 
			// btnWebHomeAction
			// 
			this.btnWebHomeAction.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnWebHomeAction.ButtonStyle = DevExpress.XtraEditors.Controls.BorderStyles.Office2003;
			this.btnWebHomeAction.Location = new System.Drawing.Point(243, 3);
			this.btnWebHomeAction.Name = "btnWebHomeAction";
			this.btnWebHomeAction.Size = new System.Drawing.Size(58, 20);
			this.btnWebHomeAction.TabIndex = 1;
			this.btnWebHomeAction.Text = "View";
			this.btnWebHomeAction.ToolTip = "Click here to open the web page in the browser";
			this.btnWebHomeAction.ToolTipController = this.toolTips;
			this.btnWebHomeAction.ToolTipIconType = DevExpress.Utils.ToolTipIconType.Information;
			this.btnWebHomeAction.ToolTipTitle = "Information";
			this.btnWebHomeAction.Click += new System.EventHandler(this.btnWebHomeAction_Click);
			// 
			// webOth
			// 
			this.webOth.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.webOth.EditValue = "Picassa albums";
			this.webOth.Location = new System.Drawing.Point(2, 55);
			this.webOth.Name = "webOth";
			this.webOth.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(((DevExpress.XtraEditors.Controls.ButtonPredefines.Plus | DevExpress.XtraEditors.Controls.ButtonPredefines.Close)
								| DevExpress.XtraEditors.Controls.ButtonPredefines.Combo))), "Other", -1, true, true, true, ((DevExpress.Utils.HorzAlignment)(DevExpress.Utils.HorzAlignment.Far)), global::Velnelin.Plugins.Rules.Properties.Resources.wi0064_24)});
			this.webOth.Properties.CloseOnLostFocus = false;
			this.webOth.Properties.CloseOnOuterMouseClick = false;
			this.webOth.Properties.CloseUpKey = new DevExpress.Utils.KeyShortcut(((System.Windows.Forms.Keys)(((((System.Windows.Forms.Keys.LButton | System.Windows.Forms.Keys.MButton)
								| System.Windows.Forms.Keys.Back)
								| System.Windows.Forms.Keys.Control)))));
			this.webOth.Properties.ShowPopupCloseButton = false;
			this.webOth.Size = new System.Drawing.Size(235, 20);
			this.webOth.TabIndex = 4;
			this.webOth.QueryResultValue += new DevExpress.XtraEditors.Controls.QueryResultValueEventHandler(this.webOth_QueryResultValue);
			this.webOth.QueryDisplayText += new DevExpress.XtraEditors.Controls.QueryDisplayTextEventHandler(this.webOth_QueryDisplayText);
			this.webOth.QueryPopUp += new System.ComponentModel.CancelEventHandler(this.webOth_QueryPopUp);
			// 
			// webBiz
			// 
			this.webBiz.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.webBiz.EditValue = "Company web site";
			this.webBiz.Location = new System.Drawing.Point(2, 29);
			this.webBiz.Name = "webBiz";
			this.webBiz.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(((DevExpress.XtraEditors.Controls.ButtonPredefines.Plus | DevExpress.XtraEditors.Controls.ButtonPredefines.Close)
								| DevExpress.XtraEditors.Controls.ButtonPredefines.Combo))), "Business", -1, true, true, true, ((DevExpress.Utils.HorzAlignment)(DevExpress.Utils.HorzAlignment.Far)), global::Velnelin.Plugins.Rules.Properties.Resources.ac0009_24)});
			this.webBiz.Properties.CloseOnLostFocus = false;
			this.webBiz.Properties.CloseOnOuterMouseClick = false;
			this.webBiz.Properties.CloseUpKey = new DevExpress.Utils.KeyShortcut(((System.Windows.Forms.Keys)(((((System.Windows.Forms.Keys.LButton | System.Windows.Forms.Keys.MButton)
								| System.Windows.Forms.Keys.Back)
								| System.Windows.Forms.Keys.Control)))));
			this.webBiz.Properties.ShowPopupCloseButton = false;
			this.webBiz.Size = new System.Drawing.Size(235, 20);
			this.webBiz.TabIndex = 2;
			this.webBiz.QueryResultValue += new DevExpress.XtraEditors.Controls.QueryResultValueEventHandler(this.webBiz_QueryResultValue);
			this.webBiz.QueryDisplayText += new DevExpress.XtraEditors.Controls.QueryDisplayTextEventHandler(this.webBiz_QueryDisplayText);
			this.webBiz.QueryPopUp += new System.ComponentModel.CancelEventHandler(this.webBiz_QueryPopUp);
			// 
			// webPersonal
			// 
			this.webPersonal.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.webPersonal.EditValue = "Home page";
			this.webPersonal.Location = new System.Drawing.Point(2, 3);
			this.webPersonal.Name = "webPersonal";
			this.webPersonal.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(((DevExpress.XtraEditors.Controls.ButtonPredefines.Plus | DevExpress.XtraEditors.Controls.ButtonPredefines.Close)
								| DevExpress.XtraEditors.Controls.ButtonPredefines.Combo))), "Personal", -1, true, true, true, ((DevExpress.Utils.HorzAlignment)(DevExpress.Utils.HorzAlignment.Far)), global::Velnelin.Plugins.Rules.Properties.Resources.nd0068_24)});
			this.webPersonal.Properties.CloseOnLostFocus = false;
			this.webPersonal.Properties.CloseOnOuterMouseClick = false;
			this.webPersonal.Properties.CloseUpKey = new DevExpress.Utils.KeyShortcut(((System.Windows.Forms.Keys)(((((System.Windows.Forms.Keys.LButton | System.Windows.Forms.Keys.MButton)
								| System.Windows.Forms.Keys.Back)
								| System.Windows.Forms.Keys.Control)))));
			this.webPersonal.Properties.ShowPopupCloseButton = false;
			this.webPersonal.Size = new System.Drawing.Size(235, 20);
			this.webPersonal.TabIndex = 0;
			this.webPersonal.QueryResultValue += new DevExpress.XtraEditors.Controls.QueryResultValueEventHandler(this.webPersonal_QueryResultValue);
			this.webPersonal.QueryDisplayText += new DevExpress.XtraEditors.Controls.QueryDisplayTextEventHandler(this.webPersonal_QueryDisplayText);
			this.webPersonal.QueryPopUp += new System.ComponentModel.CancelEventHandler(this.webPersonal_QueryPopUp);
			// 
			// phoneOtherPic
			// 
			this.phoneOtherPic.Image = global::Velnelin.Plugins.Rules.Properties.Resources.wi0176_24;
			this.phoneOtherPic.Location = new System.Drawing.Point(3, 75);
			this.phoneOtherPic.Name = "phoneOtherPic";
			this.phoneOtherPic.Size = new System.Drawing.Size(24, 24);
			this.toolTips.SetSuperTip(this.phoneOtherPic, null);
			this.phoneOtherPic.TabIndex = 6;
			this.phoneOtherPic.TabStop = false;
			// 
			// phoneBizPic
			// 
			this.phoneBizPic.Image = global::Velnelin.Plugins.Rules.Properties.Resources.wi0018_24;
			this.phoneBizPic.Location = new System.Drawing.Point(3, 45);
			this.phoneBizPic.Name = "phoneBizPic";
			this.phoneBizPic.Size = new System.Drawing.Size(24, 24);
			this.toolTips.SetSuperTip(this.phoneBizPic, null);
			this.phoneBizPic.TabIndex = 3;
			this.phoneBizPic.TabStop = false;
			// 
			// phoneHomePic
			// 
			this.phoneHomePic.Image = global::Velnelin.Plugins.Rules.Properties.Resources.wi0164_24;
			this.phoneHomePic.Location = new System.Drawing.Point(3, 15);
			this.phoneHomePic.Name = "phoneHomePic";
			this.phoneHomePic.Size = new System.Drawing.Size(24, 24);
			this.toolTips.SetSuperTip(this.phoneHomePic, null);
			this.phoneHomePic.TabIndex = 0;
			this.phoneHomePic.TabStop = false;
			// 
			// btnPhoneOtherCall
			// 
			this.btnPhoneOtherCall.ButtonStyle = DevExpress.XtraEditors.Controls.BorderStyles.Office2003;
			this.btnPhoneOtherCall.Location = new System.Drawing.Point(33, 80);
			this.btnPhoneOtherCall.Name = "btnPhoneOtherCall";
			this.btnPhoneOtherCall.Size = new System.Drawing.Size(58, 20);
			this.btnPhoneOtherCall.TabIndex = 4;
			this.btnPhoneOtherCall.Text = "&Other:";
			this.btnPhoneOtherCall.ToolTip = "Click here to call the contact";
			this.btnPhoneOtherCall.ToolTipController = this.toolTips;
			this.btnPhoneOtherCall.ToolTipIconType = DevExpress.Utils.ToolTipIconType.Information;
			this.btnPhoneOtherCall.ToolTipTitle = "Information";
			this.btnPhoneOtherCall.Click += new System.EventHandler(this.simpleButton2_Click);
			// 
			// btnPhoneBusinessCall
			// 
			this.btnPhoneBusinessCall.ButtonStyle = DevExpress.XtraEditors.Controls.BorderStyles.Office2003;
			this.btnPhoneBusinessCall.Location = new System.Drawing.Point(33, 50);
			this.btnPhoneBusinessCall.Name = "btnPhoneBusinessCall";
			this.btnPhoneBusinessCall.Size = new System.Drawing.Size(58, 20);
			this.btnPhoneBusinessCall.TabIndex = 2;
			this.btnPhoneBusinessCall.Text = "&Business:";
			this.btnPhoneBusinessCall.ToolTip = "Click here to call the contact";
			this.btnPhoneBusinessCall.ToolTipController = this.toolTips;
			this.btnPhoneBusinessCall.ToolTipIconType = DevExpress.Utils.ToolTipIconType.Information;
			this.btnPhoneBusinessCall.ToolTipTitle = "Information";
			this.btnPhoneBusinessCall.Click += new System.EventHandler(this.simpleButton1_Click);
			// 
			// btnPhonePersonalCall
			// 
			this.btnPhonePersonalCall.ButtonStyle = DevExpress.XtraEditors.Controls.BorderStyles.Office2003;
			this.btnPhonePersonalCall.Location = new System.Drawing.Point(33, 20);
			this.btnPhonePersonalCall.Name = "btnPhonePersonalCall";
			this.btnPhonePersonalCall.Size = new System.Drawing.Size(58, 20);
			this.btnPhonePersonalCall.TabIndex = 0;
			this.btnPhonePersonalCall.Text = "&Personal:";
			this.btnPhonePersonalCall.ToolTip = "Click here to call the contact";
			this.btnPhonePersonalCall.ToolTipController = this.toolTips;
			this.btnPhonePersonalCall.ToolTipIconType = DevExpress.Utils.ToolTipIconType.Information;
			this.btnPhonePersonalCall.ToolTipTitle = "Information";
			this.btnPhonePersonalCall.Click += new System.EventHandler(this.btnPhonePersonalCall_Click);
			// 
			// chkPhoneOthPreferred
			// 
			this.chkPhoneOthPreferred.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.chkPhoneOthPreferred.Location = new System.Drawing.Point(246, 81);
			this.chkPhoneOthPreferred.Name = "chkPhoneOthPreferred";
			this.chkPhoneOthPreferred.Properties.Caption = "";
			this.chkPhoneOthPreferred.Size = new System.Drawing.Size(21, 18);
			this.chkPhoneOthPreferred.TabIndex = 18;
			this.chkPhoneOthPreferred.CheckedChanged += new System.EventHandler(this.chkPhoneOthPreferred_CheckedChanged);
			// 
			// chkPhoneBizPreferred
			// 
			this.chkPhoneBizPreferred.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.chkPhoneBizPreferred.Location = new System.Drawing.Point(246, 51);
			this.chkPhoneBizPreferred.Name = "chkPhoneBizPreferred";
			this.chkPhoneBizPreferred.Properties.Caption = "";
			this.chkPhoneBizPreferred.Size = new System.Drawing.Size(21, 18);
			this.chkPhoneBizPreferred.TabIndex = 12;
			this.chkPhoneBizPreferred.CheckedChanged += new System.EventHandler(this.chkPhoneBizPreferred_CheckedChanged);
			// 
			// chkPhoneHomePreferred
			// 
			this.chkPhoneHomePreferred.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.chkPhoneHomePreferred.Location = new System.Drawing.Point(246, 21);
			this.chkPhoneHomePreferred.Name = "chkPhoneHomePreferred";
			this.chkPhoneHomePreferred.Properties.Caption = "";
			this.chkPhoneHomePreferred.Size = new System.Drawing.Size(21, 18);
			this.chkPhoneHomePreferred.TabIndex = 6;
			this.chkPhoneHomePreferred.CheckedChanged += new System.EventHandler(this.chkPhoneHomePreferred_CheckedChanged);
			// 
			// phoneOthAss
			// 
			this.phoneOthAss.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.phoneOthAss.Location = new System.Drawing.Point(429, 81);
			this.phoneOthAss.Name = "phoneOthAss";
			this.phoneOthAss.Properties.Caption = "";
			this.phoneOthAss.Size = new System.Drawing.Size(21, 18);
			this.phoneOthAss.TabIndex = 23;
			// 
			// phoneOthTelex
			// 
			this.phoneOthTelex.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.phoneOthTelex.Location = new System.Drawing.Point(390, 81);
			this.phoneOthTelex.Name = "phoneOthTelex";
			this.phoneOthTelex.Properties.Caption = "";
			this.phoneOthTelex.Size = new System.Drawing.Size(21, 18);
			this.phoneOthTelex.TabIndex = 22;
			// 
			// phoneOthFax
			// 
			this.phoneOthFax.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.phoneOthFax.Location = new System.Drawing.Point(360, 81);
			this.phoneOthFax.Name = "phoneOthFax";
			this.phoneOthFax.Properties.Caption = "";
			this.phoneOthFax.Size = new System.Drawing.Size(21, 18);
			this.phoneOthFax.TabIndex = 21;
			// 
			// phoneOthCar
			// 
			this.phoneOthCar.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.phoneOthCar.Location = new System.Drawing.Point(331, 81);
			this.phoneOthCar.Name = "phoneOthCar";
			this.phoneOthCar.Properties.Caption = "";
			this.phoneOthCar.Size = new System.Drawing.Size(21, 18);
			this.phoneOthCar.TabIndex = 20;
			// 
			// phoneOthCell
			// 
			this.phoneOthCell.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.phoneOthCell.Location = new System.Drawing.Point(304, 81);
			this.phoneOthCell.Name = "phoneOthCell";
			this.phoneOthCell.Properties.Caption = "";
			this.phoneOthCell.Size = new System.Drawing.Size(21, 18);
			this.phoneOthCell.TabIndex = 19;
			// 
			// phoneBizAss
			// 
			this.phoneBizAss.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.phoneBizAss.Location = new System.Drawing.Point(430, 51);
			this.phoneBizAss.Name = "phoneBizAss";
			this.phoneBizAss.Properties.Caption = "";
			this.phoneBizAss.Size = new System.Drawing.Size(21, 18);
			this.phoneBizAss.TabIndex = 17;
			// 
			// phoneBizTelex
			// 
			this.phoneBizTelex.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.phoneBizTelex.Location = new System.Drawing.Point(391, 51);
			this.phoneBizTelex.Name = "phoneBizTelex";
			this.phoneBizTelex.Properties.Caption = "";
			this.phoneBizTelex.Size = new System.Drawing.Size(21, 18);
			this.phoneBizTelex.TabIndex = 16;
			// 
			// phoneBizFax
			// 
			this.phoneBizFax.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.phoneBizFax.Location = new System.Drawing.Point(361, 51);
			this.phoneBizFax.Name = "phoneBizFax";
			this.phoneBizFax.Properties.Caption = "";
			this.phoneBizFax.Size = new System.Drawing.Size(21, 18);
			this.phoneBizFax.TabIndex = 15;
			// 
			// phoneBizCar
			// 
			this.phoneBizCar.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.phoneBizCar.Location = new System.Drawing.Point(332, 51);
			this.phoneBizCar.Name = "phoneBizCar";
			this.phoneBizCar.Properties.Caption = "";
			this.phoneBizCar.Size = new System.Drawing.Size(21, 18);
			this.phoneBizCar.TabIndex = 14;
			// 
			// phoneBizCell
			// 
			this.phoneBizCell.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.phoneBizCell.Location = new System.Drawing.Point(305, 51);
			this.phoneBizCell.Name = "phoneBizCell";
			this.phoneBizCell.Properties.Caption = "";
			this.phoneBizCell.Size = new System.Drawing.Size(21, 18);
			this.phoneBizCell.TabIndex = 13;
			// 
			// phoneHomeAss
			// 
			this.phoneHomeAss.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.phoneHomeAss.Location = new System.Drawing.Point(430, 21);
			this.phoneHomeAss.Name = "phoneHomeAss";
			this.phoneHomeAss.Properties.Caption = "";
			this.phoneHomeAss.Size = new System.Drawing.Size(21, 18);
			this.phoneHomeAss.TabIndex = 11;
			// 
			// phoneHomeTelex
			// 
			this.phoneHomeTelex.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.phoneHomeTelex.Location = new System.Drawing.Point(391, 21);
			this.phoneHomeTelex.Name = "phoneHomeTelex";
			this.phoneHomeTelex.Properties.Caption = "";
			this.phoneHomeTelex.Size = new System.Drawing.Size(21, 18);
			this.phoneHomeTelex.TabIndex = 10;
			// 
			// phoneHomeFax
			// 
			this.phoneHomeFax.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.phoneHomeFax.Location = new System.Drawing.Point(361, 21);
			this.phoneHomeFax.Name = "phoneHomeFax";
			this.phoneHomeFax.Properties.Caption = "";
			this.phoneHomeFax.Size = new System.Drawing.Size(21, 18);
			this.phoneHomeFax.TabIndex = 9;
			// 
			// phoneHomeCar
			// 
			this.phoneHomeCar.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.phoneHomeCar.Location = new System.Drawing.Point(332, 21);
			this.phoneHomeCar.Name = "phoneHomeCar";
			this.phoneHomeCar.Properties.Caption = "";
			this.phoneHomeCar.Size = new System.Drawing.Size(21, 18);
			this.phoneHomeCar.TabIndex = 8;
			// 
			// phoneHomeCell
			// 
			this.phoneHomeCell.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.phoneHomeCell.Location = new System.Drawing.Point(304, 21);
			this.phoneHomeCell.Name = "phoneHomeCell";
			this.phoneHomeCell.Properties.Caption = "";
			this.phoneHomeCell.Size = new System.Drawing.Size(21, 18);
			this.phoneHomeCell.TabIndex = 7;
			// 
			// txtPhoneOther
			// 
			this.txtPhoneOther.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.txtPhoneOther.Location = new System.Drawing.Point(97, 80);
			this.txtPhoneOther.Name = "txtPhoneOther";
			this.txtPhoneOther.Size = new System.Drawing.Size(143, 20);
			this.txtPhoneOther.TabIndex = 5;
			this.txtPhoneOther.EditValueChanged += new System.EventHandler(this.txtPhoneOther_EditValueChanged);
			// 
			// txtPhoneBiz
			// 
			this.txtPhoneBiz.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.txtPhoneBiz.Location = new System.Drawing.Point(97, 50);
			this.txtPhoneBiz.Name = "txtPhoneBiz";
			this.txtPhoneBiz.Size = new System.Drawing.Size(143, 20);
			this.txtPhoneBiz.TabIndex = 3;
			this.txtPhoneBiz.EditValueChanged += new System.EventHandler(this.txtPhoneBiz_EditValueChanged);
			// 
			// txtPhoneHome
			// 
			this.txtPhoneHome.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.txtPhoneHome.Location = new System.Drawing.Point(97, 20);
			this.txtPhoneHome.Name = "txtPhoneHome";
			this.txtPhoneHome.Size = new System.Drawing.Size(143, 20);
			this.txtPhoneHome.TabIndex = 1;
			this.txtPhoneHome.EditValueChanged += new System.EventHandler(this.txtPhoneHome_EditValueChanged);
			// 
			// phones
			// 
			this.phones.EditValue = "";
			this.phones.Location = new System.Drawing.Point(3, 39);
			this.phones.Name = "phones";
			this.phones.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Glyph, "Phones", -1, true, true, true, ((DevExpress.Utils.HorzAlignment)(DevExpress.Utils.HorzAlignment.Near)), global::Velnelin.Plugins.Rules.Properties.Resources.wi0176_24)});
			this.phones.Properties.CloseOnLostFocus = false;
			this.phones.Properties.CloseOnOuterMouseClick = false;
			this.phones.Properties.CloseUpKey = new DevExpress.Utils.KeyShortcut(((System.Windows.Forms.Keys)(((((System.Windows.Forms.Keys.LButton | System.Windows.Forms.Keys.MButton)
								| System.Windows.Forms.Keys.Back)
								| System.Windows.Forms.Keys.Control)))));
			this.phones.Properties.MaxLength = 20;
			this.phones.Properties.NullText = "click here to add or edit";
			this.phones.Properties.PopupControl = this.phonesPopup;
			this.phones.Properties.ShowPopupCloseButton = false;
			this.phones.Size = new System.Drawing.Size(245, 30);
			this.phones.TabIndex = 1;
			this.phones.QueryResultValue += new DevExpress.XtraEditors.Controls.QueryResultValueEventHandler(this.phones_QueryResultValue);
			this.phones.QueryCloseUp += new System.ComponentModel.CancelEventHandler(this.phones_QueryCloseUp);
			this.phones.QueryDisplayText += new DevExpress.XtraEditors.Controls.QueryDisplayTextEventHandler(this.phones_QueryDisplayText);
			this.phones.QueryPopUp += new System.ComponentModel.CancelEventHandler(this.phones_QueryPopUp);
			// 
			// addresses
			// 
			this.addresses.EditValue = "";
			this.addresses.Location = new System.Drawing.Point(3, 75);
			this.addresses.Name = "addresses";
			this.addresses.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Glyph, "Addresses", -1, true, true, true, ((DevExpress.Utils.HorzAlignment)(DevExpress.Utils.HorzAlignment.Near)), global::Velnelin.Plugins.Rules.Properties.Resources.wi0149_24)});
			this.addresses.Properties.CloseOnLostFocus = false;
			this.addresses.Properties.CloseOnOuterMouseClick = false;
			this.addresses.Properties.CloseUpKey = new DevExpress.Utils.KeyShortcut(((System.Windows.Forms.Keys)(((((System.Windows.Forms.Keys.LButton | System.Windows.Forms.Keys.MButton)
								| System.Windows.Forms.Keys.Back)
								| System.Windows.Forms.Keys.Control)))));
			this.addresses.Properties.MaxLength = 20;
			this.addresses.Properties.NullText = "click here to add or edit";
			this.addresses.Properties.PopupControl = this.addressesPopup;
			this.addresses.Properties.ShowPopupCloseButton = false;
			this.addresses.Size = new System.Drawing.Size(245, 30);
			this.addresses.TabIndex = 2;
			this.addresses.QueryResultValue += new DevExpress.XtraEditors.Controls.QueryResultValueEventHandler(this.addresses_QueryResultValue);
			this.addresses.QueryCloseUp += new System.ComponentModel.CancelEventHandler(this.addresses_QueryCloseUp);
			this.addresses.QueryDisplayText += new DevExpress.XtraEditors.Controls.QueryDisplayTextEventHandler(this.addresses_QueryDisplayText);
			this.addresses.QueryPopUp += new System.ComponentModel.CancelEventHandler(this.addresses_QueryPopUp);
			// 
			// personal
			// 
			this.personal.EditValue = "";
			this.personal.Location = new System.Drawing.Point(3, 3);
			this.personal.Name = "personal";
			this.personal.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Glyph, "Name", -1, true, true, true, ((DevExpress.Utils.HorzAlignment)(DevExpress.Utils.HorzAlignment.Near)), global::Velnelin.Plugins.Rules.Properties.Resources.ac0051_24)});
			this.personal.Properties.CloseOnLostFocus = false;
			this.personal.Properties.CloseOnOuterMouseClick = false;
			this.personal.Properties.CloseUpKey = new DevExpress.Utils.KeyShortcut(((System.Windows.Forms.Keys)(((((System.Windows.Forms.Keys.LButton | System.Windows.Forms.Keys.MButton)
								| System.Windows.Forms.Keys.Back)
								| System.Windows.Forms.Keys.Control)))));
			this.personal.Properties.MaxLength = 20;
			this.personal.Properties.NullText = "click here to add or edit";
			this.personal.Properties.PopupControl = this.personalPopup;
			this.personal.Properties.ShowPopupCloseButton = false;
			this.personal.Size = new System.Drawing.Size(245, 30);
			this.personal.TabIndex = 0;
			this.personal.ToolTip = "Click here to edit the contact\'s personal information";
			this.personal.ToolTipController = this.toolTips;
			this.personal.ToolTipIconType = DevExpress.Utils.ToolTipIconType.Information;
			this.personal.ToolTipTitle = "Information";
			this.personal.QueryResultValue += new DevExpress.XtraEditors.Controls.QueryResultValueEventHandler(this.personal_QueryResultValue);
			this.personal.QueryCloseUp += new System.ComponentModel.CancelEventHandler(this.personal_QueryCloseUp);
			this.personal.QueryDisplayText += new DevExpress.XtraEditors.Controls.QueryDisplayTextEventHandler(this.personal_QueryDisplayText);
			// 
			// emails
			// 
			this.emails.EditValue = "";
			this.emails.Location = new System.Drawing.Point(254, 3);
			this.emails.Name = "emails";
			this.emails.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Glyph, "E-mails", -1, true, true, true, ((DevExpress.Utils.HorzAlignment)(DevExpress.Utils.HorzAlignment.Near)), global::Velnelin.Plugins.Rules.Properties.Resources.ei0013_24)});
			this.emails.Properties.CloseOnLostFocus = false;
			this.emails.Properties.CloseOnOuterMouseClick = false;
			this.emails.Properties.CloseUpKey = new DevExpress.Utils.KeyShortcut(((System.Windows.Forms.Keys)(((((System.Windows.Forms.Keys.LButton | System.Windows.Forms.Keys.MButton)
								| System.Windows.Forms.Keys.Back)
								| System.Windows.Forms.Keys.Control)))));
			this.emails.Properties.MaxLength = 20;
			this.emails.Properties.NullText = "click here to add or edit";
			this.emails.Properties.PopupControl = this.emailsPopup;
			this.emails.Properties.ShowPopupCloseButton = false;
			this.emails.Size = new System.Drawing.Size(203, 30);
			this.emails.TabIndex = 3;
			this.emails.QueryResultValue += new DevExpress.XtraEditors.Controls.QueryResultValueEventHandler(this.emails_QueryResultValue);
			this.emails.QueryCloseUp += new System.ComponentModel.CancelEventHandler(this.emails_QueryCloseUp);
			this.emails.QueryDisplayText += new DevExpress.XtraEditors.Controls.QueryDisplayTextEventHandler(this.emails_QueryDisplayText);
			this.emails.QueryPopUp += new System.ComponentModel.CancelEventHandler(this.emails_QueryPopUp);
			// 
			// ims
			// 
			this.ims.EditValue = "";
			this.ims.Location = new System.Drawing.Point(254, 39);
			this.ims.Name = "ims";
			this.ims.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Glyph, "IMs", -1, true, true, true, ((DevExpress.Utils.HorzAlignment)(DevExpress.Utils.HorzAlignment.Near)), global::Velnelin.Plugins.Rules.Properties.Resources.icq)});
			this.ims.Properties.CloseOnLostFocus = false;
			this.ims.Properties.CloseOnOuterMouseClick = false;
			this.ims.Properties.CloseUpKey = new DevExpress.Utils.KeyShortcut(((System.Windows.Forms.Keys)(((((System.Windows.Forms.Keys.LButton | System.Windows.Forms.Keys.MButton)
								| System.Windows.Forms.Keys.Back)
								| System.Windows.Forms.Keys.Control)))));
			this.ims.Properties.MaxLength = 20;
			this.ims.Properties.NullText = "click here to add or edit";
			this.ims.Properties.PopupControl = this.imsPopup;
			this.ims.Properties.ShowPopupCloseButton = false;
			this.ims.Size = new System.Drawing.Size(203, 30);
			this.ims.TabIndex = 4;
			this.ims.QueryResultValue += new DevExpress.XtraEditors.Controls.QueryResultValueEventHandler(this.ims_QueryResultValue);
			this.ims.QueryCloseUp += new System.ComponentModel.CancelEventHandler(this.ims_QueryCloseUp);
			this.ims.QueryDisplayText += new DevExpress.XtraEditors.Controls.QueryDisplayTextEventHandler(this.ims_QueryDisplayText);
			this.ims.QueryPopUp += new System.ComponentModel.CancelEventHandler(this.ims_QueryPopUp);
			// 
			// webs
			// 
			this.webs.EditValue = "";
			this.webs.Location = new System.Drawing.Point(254, 75);
			this.webs.Name = "webs";
			this.webs.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Glyph, "Links", -1, true, true, true, ((DevExpress.Utils.HorzAlignment)(DevExpress.Utils.HorzAlignment.Near)), global::Velnelin.Plugins.Rules.Properties.Resources.wi0064_24)});
			this.webs.Properties.CloseOnLostFocus = false;
			this.webs.Properties.CloseOnOuterMouseClick = false;
			this.webs.Properties.CloseUpKey = new DevExpress.Utils.KeyShortcut(((System.Windows.Forms.Keys)(((((System.Windows.Forms.Keys.LButton | System.Windows.Forms.Keys.MButton)
								| System.Windows.Forms.Keys.Back)
								| System.Windows.Forms.Keys.Control)))));
			this.webs.Properties.MaxLength = 20;
			this.webs.Properties.NullText = "click here to add or edit";
			this.webs.Properties.PopupControl = this.websPopup;
			this.webs.Properties.ShowPopupCloseButton = false;
			this.webs.Size = new System.Drawing.Size(203, 30);
			this.webs.TabIndex = 5;
			this.webs.QueryResultValue += new DevExpress.XtraEditors.Controls.QueryResultValueEventHandler(this.webs_QueryResultValue);
			this.webs.QueryCloseUp += new System.ComponentModel.CancelEventHandler(this.webs_QueryCloseUp);
			this.webs.QueryDisplayText += new DevExpress.XtraEditors.Controls.QueryDisplayTextEventHandler(this.webs_QueryDisplayText);
			this.webs.QueryPopUp += new System.ComponentModel.CancelEventHandler(this.webs_QueryPopUp);
			// 
			// ContactMiniControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.webs);
			this.Controls.Add(this.websPopup);
			this.Controls.Add(this.webPopup);
			this.Controls.Add(this.ims);
			this.Controls.Add(this.imsPopup);
			this.Controls.Add(this.imPopup);
			this.Controls.Add(this.emailPopup);
			this.Controls.Add(this.emailsPopup);
			this.Controls.Add(this.emails);
			this.Controls.Add(this.personal);
			this.Controls.Add(this.personalPopup);
			this.Controls.Add(this.addressPopup);
			this.Controls.Add(this.addressesPopup);
			this.Controls.Add(this.addresses);
			this.Controls.Add(this.phones);
			this.Controls.Add(this.phonesPopup);
			this.MinimumSize = new System.Drawing.Size(459, 107);
			this.Name = "ContactMiniControl";
			this.Size = new System.Drawing.Size(1200, 821);
			this.toolTips.SetSuperTip(this, null);
			((System.ComponentModel.ISupportInitialize)(this.phonesPopup)).EndInit();
			this.phonesPopup.ResumeLayout(false);
			this.phonesPopup.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.addressesPopup)).EndInit();
			this.addressesPopup.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.adrOther.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.adrBusiness.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.adrHome.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.addressPopup)).EndInit();
			this.addressPopup.ResumeLayout(false);
			this.addressPopup.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.chkAddrBilling.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.chkAddrShipping.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.chkAddrMailing.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.chkAddrPreferred.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtAddrCountry.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtAddrZip.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtAddrState.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtAddrCity.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtAddrStreet.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.personalPopup)).EndInit();
			this.personalPopup.ResumeLayout(false);
			this.personalPopup.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.txtNameFileAs.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtNameFull.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtNameSuffix.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtNameLast.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtNameMiddle.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtNameFirst.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtNameTitle.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.emailsPopup)).EndInit();
			this.emailsPopup.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.emailOth.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.emailBiz.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.emailHome.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.emailPopup)).EndInit();
			this.emailPopup.ResumeLayout(false);
			this.emailPopup.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.chkEmailPreferred.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtEmailDisplayName.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtEmailAddress.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.imPopup)).EndInit();
			this.imPopup.ResumeLayout(false);
			this.imPopup.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.chkImPreferred.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtImDisplayName.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtImId.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.imsPopup)).EndInit();
			this.imsPopup.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.imGTalk.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.imAOL.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.imYahoo.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.imMSN.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.imICQ.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.imSkype.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.webPopup)).EndInit();
			this.webPopup.ResumeLayout(false);
			this.webPopup.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.txtWebDisplayName.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtWebUrl.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.websPopup)).EndInit();
			this.websPopup.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.webOth.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.webBiz.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.webPersonal.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.phoneOtherPic)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.phoneBizPic)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.phoneHomePic)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.chkPhoneOthPreferred.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.chkPhoneBizPreferred.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.chkPhoneHomePreferred.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.phoneOthAss.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.phoneOthTelex.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.phoneOthFax.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.phoneOthCar.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.phoneOthCell.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.phoneBizAss.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.phoneBizTelex.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.phoneBizFax.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.phoneBizCar.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.phoneBizCell.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.phoneHomeAss.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.phoneHomeTelex.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.phoneHomeFax.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.phoneHomeCar.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.phoneHomeCell.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtPhoneOther.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtPhoneBiz.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtPhoneHome.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.phones.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.addresses.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.personal.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.emails.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.ims.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.webs.Properties)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

	}
}
