/*
 * Defines a predefined mail account whose server settings come from fixed base constructor
 * arguments. Clone serializes this instance and deserializes the result into a fresh instance, so
 * it copies exactly the serialized state. Login names come from the base underscore conversion.
 */
using Velnelin.Core;

namespace Velnelin.Providers.Transport.Mail
{
	/// <summary>
	/// Predefined pop3 transport
	/// </summary>
	internal class MailTransportAccount : PredefinedTransportAccountBase
	{
	    public MailTransportAccount() : base("Mail.com", "mail.com", "pop1.mail.com", 110, false, "", 0, false)
		{
		}

		protected override ITransportAccountDescription CreateDescription()
		{
			return new MailAccountDescription();
		}

		public override ITransportAccount Clone()
		{
			MailTransportAccount ret = new MailTransportAccount();

			IPropertyCollection pc = Serialize();
			ret.Deserialize(pc);

			return ret;
		}

		#region ITransportAccount Members

		public override string ConvertNameToLogin(string name)
		{
			return ConvertNameToLoginUnderscore(name);
		}

		#endregion
	}
}
