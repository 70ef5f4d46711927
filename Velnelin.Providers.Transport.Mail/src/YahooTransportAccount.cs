using Velnelin.Core;

namespace Velnelin.Providers.Transport.Mail
{
	/// <summary>
	/// Summary description for YahooTransportAccount.
	/// </summary>
	class YahooTransportAccount : PredefinedTransportAccountBase
	{
        public YahooTransportAccount()  
            : base(
                    "Yahoo!", // Given Transport Account Name
                    "yahoo.com", // Email Suffix
                    "pop.mail.yahoo.com", // POP 3 Address
		        	110, //POP Port number 
                    false, //Don't use SSL
                    "smtp.mail.yahoo.com",  // SMTP Server address
		        	25, //SMTP Port number   
                    false // Don't use SSL
                 )
		{}

        protected override ITransportAccountDescription CreateDescription()
        {
            return new YahooAccountDescription();
        }

        #region ITransportAccount Members

        public override ITransportAccount Clone()
        {
            YahooTransportAccount cloned = new YahooTransportAccount();
            cloned.Deserialize(Serialize());
            return cloned;
        }

        #endregion

        public override string ConvertNameToLogin(string name)
        {
            return ConvertNameToLoginUnderscore(name);
        }
    }
}
