/*
 * Extends the POP3 account with fixed provider host settings passed to the constructor, which
 * PopulatePredefinedAccount copies into the servers. Serialization adds a providerTypeId taken
 * from the description, and deserialization asserts that it matches. It also derives a login from
 * a personal name by joining its space-separated words with a dot, an underscore or nothing, in
 * lower case; subclasses choose the joiner. The Netscape and Tiscali accounts supply their own
 * settings.
 */
using System;
using System.Diagnostics;
using Velnelin.Core;

namespace Velnelin.Providers.Transport.Mail
{
	/// <summary>
	/// Base class.
	/// </summary>
	internal class PredefinedTransportAccountBase : 
		POP3TransportAccount,
		IPredefinedTransportAccount
	{
		// generated from base data
		private string providerName_;
		private string emailSuffix_;

		// pop data
		private string popHostName_;
		private int popHostPort_;
		private bool popRequiresSSL_;

		// smtp data
		private string smtpHostName_;
		private int smtpHostPort_;
		private bool smtpRequiresSSL_;

		/// <summary>
		/// Values are stored as given. An SMTP host of "" with port 0 means no preset outgoing
		/// server.
		/// </summary>
		public PredefinedTransportAccountBase(string providerName, string emailSuffix,
			string popHostName, int popHostPort, bool popRequiresSSL,
			string smtpHostName, int smtpHostPort, bool smtpRequiresSSL)
		{
			providerName_ = providerName;
			emailSuffix_ = emailSuffix;

			popHostName_ = popHostName;
			popHostPort_ = popHostPort;
			popRequiresSSL_ = popRequiresSSL;

			smtpHostName_ = smtpHostName;
			smtpHostPort_ = smtpHostPort;
			smtpRequiresSSL_ = smtpRequiresSSL;
		}

		public string ProviderName
		{
			get { return providerName_; }
		}

		public string EmailSuffix
		{
			get { return emailSuffix_; }
		}

		public string PopHostName
		{
			get { return popHostName_; }
		}

		public int PopHostPort
		{
			get { return popHostPort_; }
		}

		public bool PopRequiresSSL
		{
			get { return popRequiresSSL_; }
		}

		public string SmtpHostName
		{
			get { return smtpHostName_; }
		}

		public int SmtpHostPort
		{
			get { return smtpHostPort_; }
		}

		public bool SmtpRequiresSSL
		{
			get { return smtpRequiresSSL_; }
		}

		/// <summary>
		/// These checks run only in builds where Debug.Assert is compiled in. Elsewhere nothing is
		/// read or verified here.
		/// </summary>
		protected override void OnBeforeDeserialize(IPropertyCollection collection)
		{
			// test for predefinedness...

			IPredefinedTransportAccountDescription predescription =
				Description.Identity as IPredefinedTransportAccountDescription;

			IProperty prop = null;
			
			// ensure that it is our type of predefined account:
			Debug.Assert(collection.TryGetValue("providerTypeId", out prop));
			// The saved provider id must equal this account's description, so data saved for one
			// provider is not loaded into another.
			Debug.Assert(((Guid)prop.Values[0]) == predescription.ProviderTypeId);
		}

		/// <summary>
		/// This writes the key that OnBeforeDeserialize later checks for.
		/// </summary>
		protected override void OnBeforeSerialize(IPropertyCollection collection)
		{
			IPredefinedTransportAccountDescription predescription =
				Description.Identity as IPredefinedTransportAccountDescription;

			collection.Add(new Property("providerTypeId", predescription.ProviderTypeId));
		}

		#region IPredefinedTransportAccount Members

		/// <summary>
		/// Every account shown here reports true; subclasses choose only the joining style.
		/// </summary>
		public virtual bool CanConvertNameToLogin
		{
			get { return true; }
		}

		public virtual string ConvertNameToLogin(string name)
		{
			return ConvertNameToLoginDot(name);
		}

		#endregion

		protected string ConvertNameToLoginDot(string name)
		{
			return 	ConvertNameToLoginImpl(name, ".");
		}

		protected string ConvertNameToLoginUnderscore(string name)
		{
			return 	ConvertNameToLoginImpl(name, "_");
		}

		protected string ConvertNameToLoginSqueeze(string name)
		{
			return 	ConvertNameToLoginImpl(name, "");
		}

		/// <summary>
		/// Repeated spaces produce no empty words. For example, "John  Smith" becomes "john.smith"
		/// with a dot, or "johnsmith" when squeezed. When a single word remains, the whole original
		/// string is lowercased, so surrounding spaces are kept. An empty name gives "".
		/// </summary>
		private string ConvertNameToLoginImpl(string name, string combiningSequence)
		{
			string[] parts = name.Split(new char[] {' '}, StringSplitOptions.RemoveEmptyEntries);
			if(parts.Length == 1)
			{
				return name.ToLowerInvariant();
			}
			
			return string.Join(combiningSequence, parts).ToLowerInvariant();
		}
	}

	/// <summary>
	/// Names are squeezed, so "Jane Doe" gives "janedoe".
	/// </summary>
	internal class NetscapeTransportAccount : PredefinedTransportAccountBase
	{
		public NetscapeTransportAccount() :
			base("Netscape", "netscape.com",
			"pop.3.isp.netscape.com", 110, false,
			"smtp.isp.netscape.com", 25, true)
		{
		}

		protected override ITransportAccountDescription CreateDescription()
		{
			return new NetscapeAccountDescription();
		}

		/// <summary>
		/// The concrete type is built before the round trip so that the copy keeps the Netscape
		/// description and provider id.
		/// </summary>
		public override ITransportAccount Clone()
		{
			NetscapeTransportAccount result = new NetscapeTransportAccount();
			IPropertyCollection props = Serialize();
			result.Deserialize(props);
			return result;
		}

		public override string ConvertNameToLogin(string name)
		{
			return ConvertNameToLoginSqueeze(name);
		}
	}

	internal class TiscaliTransportAccount : PredefinedTransportAccountBase
	{
		/// <summary>
		/// The empty SMTP host and zero port make PopulatePredefinedAccount skip outgoing server
		/// setup.
		/// </summary>
		public TiscaliTransportAccount() :
			base("Tiscali", "tiscali.com",
			"pop.tiscali.com", 110, false,
			"", 0, false)
		{
		}

		protected override ITransportAccountDescription CreateDescription()
		{
			return new TiscaliAccountDescription();
		}

		/// <summary>
		/// This overrides the base copy to keep the Tiscali type, as Netscape does.
		/// </summary>
		public override ITransportAccount Clone()
		{
			TiscaliTransportAccount result = new TiscaliTransportAccount();
			IPropertyCollection props = Serialize();
			result.Deserialize(props);
			return result;
		}
	}


}
