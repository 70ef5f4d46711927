using Velnelin.Core;

namespace Velnelin.Providers.Transport.Mail
{
	/// <summary>
	/// Summary description for LycosTransportAccount.
	/// </summary>
	class LycosTransportAccount : PredefinedTransportAccountBase
	{
        public LycosTransportAccount()  
            : base(
                    "Lycos", // Given Transport Account Name
                    "lycos.com", // Email Suffix
                    "pop.mail.lycos.com", // POP 3 Address
		        	110, //POP Port number 
                    false, //Don't use SSL
                    "smtp.mail.lycos.com",  // SMTP Server address
		        	25, //SMTP Port number   
                    false // Don't use SSL
                    )
		{}

        protected override ITransportAccountDescription CreateDescription()
        {
            return new LycosAccountDescription();
        }

        #region ITransportAccount Members

        public override ITransportAccount Clone()
        {
            LycosTransportAccount cloned = new LycosTransportAccount();
            cloned.Deserialize(Serialize());
            return cloned;
        }
        #endregion
    }
}
