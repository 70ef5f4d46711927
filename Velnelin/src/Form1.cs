/*
 * Declares a window with no visible controls whose designer method creates network, mail, MIME,
 * encoding, S/MIME and spelling components, registering all but the spelling dialog with one
 * container that Dispose releases.
 */
#region

using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Velnelin.Core;

#endregion

namespace Velnelin
{
	public class Form1 : Form
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private IContainer components;

		private nsoftware.IPWorks.Rss rss1;
		private nsoftware.IPWorksSSL.Https https1;
		private nsoftware.IPWorksSSL.Pops pops1;
		private nsoftware.IPWorksSSL.Smtps smtps1;
		private nsoftware.IPWorks.Mime mime1;
		private nsoftware.IPWorks.Pop pop1;
		private nsoftware.IPWorks.Smtp smtp1;
		private nsoftware.IPWorksSSL.Htmlmailers htmlmailers1;
		private nsoftware.IPWorks.Htmlmailer htmlmailer1;
		private nsoftware.IPWorks.Netcode netcode1;
		private nsoftware.IPWorksSMIME.Smime smime1;
		/// <summary>
		/// Unlike the fields above, this dialog is created without the components container, so
		/// Dispose does not release it.
		/// </summary>
		private Keyoti.RapidSpell.RapidSpellDialog rapidSpellDialog2;

		public Form1()
		{
			// Until this runs, every component field is null.
			InitializeComponent();
		}


		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// The components container is null only if InitializeComponent never ran.
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}


		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.rss1 = new nsoftware.IPWorks.Rss(this.components);
			this.https1 = new nsoftware.IPWorksSSL.Https(this.components);
			this.pops1 = new nsoftware.IPWorksSSL.Pops(this.components);
			this.smtps1 = new nsoftware.IPWorksSSL.Smtps(this.components);
			this.mime1 = new nsoftware.IPWorks.Mime(this.components);
			this.pop1 = new nsoftware.IPWorks.Pop(this.components);
			this.smtp1 = new nsoftware.IPWorks.Smtp(this.components);
			this.htmlmailers1 = new nsoftware.IPWorksSSL.Htmlmailers(this.components);
			this.htmlmailer1 = new nsoftware.IPWorks.Htmlmailer(this.components);
			this.netcode1 = new nsoftware.IPWorks.Netcode(this.components);
			this.smime1 = new nsoftware.IPWorksSMIME.Smime(this.components);
			this.rapidSpellDialog2 = new Keyoti.RapidSpell.RapidSpellDialog();
			this.SuspendLayout();
			// 
			// rss1
			// 
			this.rss1.About = "";
			this.rss1.AuthScheme = nsoftware.IPWorks.RssAuthSchemes.authBasic;
			this.rss1.FirewallPort = ((short)(1080));
			this.rss1.FirewallType = nsoftware.IPWorks.RssFirewallTypes.fwNone;
			this.rss1.FollowRedirects = nsoftware.IPWorks.RssFollowRedirects.frNever;
			this.rss1.InvokeThrough = null;
			this.rss1.RSSVersion = nsoftware.IPWorks.RssRSSVersions.rssVersion200;
			// 
			// https1
			// 
			this.https1.About = "";
			this.https1.AuthScheme = nsoftware.IPWorksSSL.HttpsAuthSchemes.authBasic;
			this.https1.FirewallPort = ((short)(1080));
			this.https1.FirewallType = nsoftware.IPWorksSSL.HttpsFirewallTypes.fwNone;
			this.https1.FollowRedirects = nsoftware.IPWorksSSL.HttpsFollowRedirects.frNever;
			this.https1.InvokeThrough = null;
			this.https1.ProxySSL = nsoftware.IPWorksSSL.HttpsProxySSLs.psAutomatic;
			this.https1.SSLCertStore = "MY";
			this.https1.SSLCertStoreB = new byte[] {
		((byte)(77)),
		((byte)(89))};
			this.https1.SSLCertStoreType = nsoftware.IPWorksSSL.HttpsSSLCertStoreTypes.cstUser;
			// 
			// pops1
			// 
			this.pops1.About = "";
			this.pops1.AuthMechanism = nsoftware.IPWorksSSL.PopsAuthMechanisms.amUserPassword;
			this.pops1.FirewallPort = ((short)(1080));
			this.pops1.FirewallType = nsoftware.IPWorksSSL.PopsFirewallTypes.fwNone;
			this.pops1.InvokeThrough = null;
			this.pops1.MessageNumber = ((int)(1));
			this.pops1.SSLCertStore = "MY";
			this.pops1.SSLCertStoreB = new byte[] {
		((byte)(77)),
		((byte)(89))};
			this.pops1.SSLCertStoreType = nsoftware.IPWorksSSL.PopsSSLCertStoreTypes.cstUser;
			this.pops1.SSLStartMode = nsoftware.IPWorksSSL.PopsSSLStartModes.sslAutomatic;
			// 
			// smtps1
			// 
			this.smtps1.About = "";
			this.smtps1.AuthMechanism = nsoftware.IPWorksSSL.SmtpsAuthMechanisms.amUserPassword;
			this.smtps1.FirewallPort = ((short)(1080));
			this.smtps1.FirewallType = nsoftware.IPWorksSSL.SmtpsFirewallTypes.fwNone;
			this.smtps1.Importance = nsoftware.IPWorksSSL.SmtpsImportances.epiUnspecified;
			this.smtps1.InvokeThrough = null;
			this.smtps1.Priority = nsoftware.IPWorksSSL.SmtpsPriorities.epUnspecified;
			this.smtps1.Sensitivity = nsoftware.IPWorksSSL.SmtpsSensitivities.esUnspecified;
			this.smtps1.SSLCertStore = "MY";
			this.smtps1.SSLCertStoreB = new byte[] {
		((byte)(77)),
		((byte)(89))};
			this.smtps1.SSLCertStoreType = nsoftware.IPWorksSSL.SmtpsSSLCertStoreTypes.cstUser;
			this.smtps1.SSLStartMode = nsoftware.IPWorksSSL.SmtpsSSLStartModes.sslAutomatic;
			// 
			// mime1
			// 
			this.mime1.About = "";
			this.mime1.InvokeThrough = null;
			this.mime1.Message = "";
			this.mime1.MessageB = new byte[0];
			// 
			// pop1
			// 
			this.pop1.About = "";
			this.pop1.AuthMechanism = nsoftware.IPWorks.PopAuthMechanisms.amUserPassword;
			this.pop1.FirewallPort = ((short)(1080));
			this.pop1.FirewallType = nsoftware.IPWorks.PopFirewallTypes.fwNone;
			this.pop1.InvokeThrough = null;
			this.pop1.MessageNumber = ((int)(1));
			// 
			// smtp1
			// 
			this.smtp1.About = "";
			this.smtp1.AuthMechanism = nsoftware.IPWorks.SmtpAuthMechanisms.amUserPassword;
			this.smtp1.FirewallPort = ((short)(1080));
			this.smtp1.FirewallType = nsoftware.IPWorks.SmtpFirewallTypes.fwNone;
			this.smtp1.Importance = nsoftware.IPWorks.SmtpImportances.epiUnspecified;
			this.smtp1.InvokeThrough = null;
			this.smtp1.Priority = nsoftware.IPWorks.SmtpPriorities.epUnspecified;
			this.smtp1.Sensitivity = nsoftware.IPWorks.SmtpSensitivities.esUnspecified;
			// 
			// htmlmailers1
			// 
			this.htmlmailers1.About = "";
			this.htmlmailers1.AuthMechanism = nsoftware.IPWorksSSL.HtmlmailersAuthMechanisms.amUserPassword;
			this.htmlmailers1.FirewallPort = ((short)(1080));
			this.htmlmailers1.FirewallType = nsoftware.IPWorksSSL.HtmlmailersFirewallTypes.fwNone;
			this.htmlmailers1.Importance = nsoftware.IPWorksSSL.HtmlmailersImportances.epiUnspecified;
			this.htmlmailers1.InvokeThrough = null;
			this.htmlmailers1.Priority = nsoftware.IPWorksSSL.HtmlmailersPriorities.epUnspecified;
			this.htmlmailers1.Sensitivity = nsoftware.IPWorksSSL.HtmlmailersSensitivities.esUnspecified;
			this.htmlmailers1.SSLCertStore = "MY";
			this.htmlmailers1.SSLCertStoreB = new byte[] {
		((byte)(77)),
		((byte)(89))};
			this.htmlmailers1.SSLCertStoreType = nsoftware.IPWorksSSL.HtmlmailersSSLCertStoreTypes.cstUser;
			this.htmlmailers1.SSLStartMode = nsoftware.IPWorksSSL.HtmlmailersSSLStartModes.sslAutomatic;
			// 
			// htmlmailer1
			// 
			this.htmlmailer1.About = "";
			this.htmlmailer1.AuthMechanism = nsoftware.IPWorks.HtmlmailerAuthMechanisms.amUserPassword;
			this.htmlmailer1.FirewallPort = ((short)(1080));
			this.htmlmailer1.FirewallType = nsoftware.IPWorks.HtmlmailerFirewallTypes.fwNone;
			this.htmlmailer1.Importance = nsoftware.IPWorks.HtmlmailerImportances.epiUnspecified;
			this.htmlmailer1.InvokeThrough = null;
			this.htmlmailer1.Priority = nsoftware.IPWorks.HtmlmailerPriorities.epUnspecified;
			this.htmlmailer1.Sensitivity = nsoftware.IPWorks.HtmlmailerSensitivities.esUnspecified;
			// 
			// netcode1
			// 
			this.netcode1.About = "";
			this.netcode1.DecodedData = "";
			this.netcode1.DecodedDataB = new byte[0];
			this.netcode1.EncodedData = "";
			this.netcode1.EncodedDataB = new byte[0];
			this.netcode1.Format = nsoftware.IPWorks.NetcodeFormats.fmtUUEncode;
			this.netcode1.InvokeThrough = null;
			// 
			// smime1
			// 
			this.smime1.About = "";
			this.smime1.CertStore = "MY";
			this.smime1.CertStoreB = new byte[] {
		((byte)(77)),
		((byte)(89))};
			this.smime1.CertStoreType = nsoftware.IPWorksSMIME.SmimeCertStoreTypes.cstUser;
			this.smime1.EncryptingAlgorithm = "1.2.840.113549.3.7";
			this.smime1.InvokeThrough = null;
			this.smime1.Message = "";
			this.smime1.MessageB = new byte[0];
			this.smime1.SigningAlgorithm = "1.3.14.3.2.26";
			// 
			// rapidSpellDialog2
			// 
			this.rapidSpellDialog2.AllowAnyCase = false;
			this.rapidSpellDialog2.AllowMixedCase = false;
			this.rapidSpellDialog2.AlwaysShowDialog = false;
			this.rapidSpellDialog2.BackColor = System.Drawing.Color.Empty;
			this.rapidSpellDialog2.CheckCompoundWords = false;
			this.rapidSpellDialog2.ConsiderationRange = 500;
			this.rapidSpellDialog2.ControlBox = true;
			this.rapidSpellDialog2.DictFilePath = null;
			this.rapidSpellDialog2.FindCapitalizedSuggestions = false;
			this.rapidSpellDialog2.ForeColor = System.Drawing.Color.Empty;
			this.rapidSpellDialog2.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Sizable;
			this.rapidSpellDialog2.GUILanguage = Keyoti.RapidSpell.LanguageType.English;
			this.rapidSpellDialog2.Icon = null;
			this.rapidSpellDialog2.IgnoreCapitalizedWords = false;
			this.rapidSpellDialog2.IgnoreURLsAndEmailAddresses = true;
			this.rapidSpellDialog2.IgnoreWordsWithDigits = true;
			this.rapidSpellDialog2.IgnoreXML = false;
			this.rapidSpellDialog2.IncludeUserDictionaryInSuggestions = false;
			this.rapidSpellDialog2.LanguageParser = Keyoti.RapidSpell.LanguageType.English;
			this.rapidSpellDialog2.Location = new System.Drawing.Point(300, 200);
			this.rapidSpellDialog2.LookIntoHyphenatedText = true;
			this.rapidSpellDialog2.MdiParent = null;
			this.rapidSpellDialog2.MinimizeBox = true;
			this.rapidSpellDialog2.Modal = false;
			this.rapidSpellDialog2.ModalAutoDispose = true;
			this.rapidSpellDialog2.ModalOwner = null;
			this.rapidSpellDialog2.QueryTextBoxMultiline = true;
			this.rapidSpellDialog2.SeparateHyphenWords = false;
			this.rapidSpellDialog2.ShowFinishedBoxAtEnd = true;
			this.rapidSpellDialog2.ShowInTaskbar = false;
			this.rapidSpellDialog2.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Auto;
			this.rapidSpellDialog2.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.rapidSpellDialog2.SuggestionsMethod = Keyoti.RapidSpell.SuggestionsMethodType.HashingSuggestions;
			this.rapidSpellDialog2.SuggestSplitWords = true;
			this.rapidSpellDialog2.TextBoxBaseToCheck = null;
			this.rapidSpellDialog2.Texts.AddButtonText = "A&dd";
			this.rapidSpellDialog2.Texts.CancelButtonText = "Canc&el";
			this.rapidSpellDialog2.Texts.ChangeAllButtonText = "Chan&ge All";
			this.rapidSpellDialog2.Texts.ChangeButtonText = "&Change";
			this.rapidSpellDialog2.Texts.CheckCompletePopUpText = "The spelling check is complete.";
			this.rapidSpellDialog2.Texts.CheckCompletePopUpTitle = "Spelling";
			this.rapidSpellDialog2.Texts.CheckingSpellingText = "Checking Document...";
			this.rapidSpellDialog2.Texts.DialogTitleText = "Spelling";
			this.rapidSpellDialog2.Texts.FindingSuggestionsLabelText = "Finding Suggestions...";
			this.rapidSpellDialog2.Texts.FindSuggestionsLabelText = "Find Suggestions?";
			this.rapidSpellDialog2.Texts.FinishedCheckingSelectionPopUpText = "Finished checking selection, would you like to check the rest of the text?";
			this.rapidSpellDialog2.Texts.FinishedCheckingSelectionPopUpTitle = "Finished Checking Selection";
			this.rapidSpellDialog2.Texts.IgnoreAllButtonText = "Ignore &All";
			this.rapidSpellDialog2.Texts.IgnoreButtonText = "&Ignore";
			this.rapidSpellDialog2.Texts.InDictionaryLabelText = "In Dictionary:";
			this.rapidSpellDialog2.Texts.NoSuggestionsText = "No Suggestions.";
			this.rapidSpellDialog2.Texts.NotInDictionaryLabelText = "Not In Dictionary:";
			this.rapidSpellDialog2.Texts.RemoveDuplicateWordText = "Remove duplicate word";
			this.rapidSpellDialog2.Texts.ResumeButtonText = "&Resume";
			this.rapidSpellDialog2.Texts.SuggestionsLabelText = "Suggestions:";
			this.rapidSpellDialog2.ThirdPartyTextComponentToCheck = null;
			this.rapidSpellDialog2.TopLevel = true;
			this.rapidSpellDialog2.TopMost = false;
			this.rapidSpellDialog2.UserDictionaryFile = null;
			this.rapidSpellDialog2.V2Parser = true;
			this.rapidSpellDialog2.WarnDuplicates = true;
			// 
			// Form1
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(292, 266);
			this.Name = "Form1";
			this.Text = "Form1";
			this.ResumeLayout(false);
			
		}

		#endregion
	}
}
