/*
 * Defines a predefined account that passes fixed POP3 and SMTP hosts, ports and SSL flags to
 * PredefinedTransportAccountBase. It supplies its own description and forms logins as the base
 * login plus @ and the email suffix.
 */
using Velnelin.Core;

namespace Velnelin.Providers.Transport.Mail
{
    class GmailTransportAccount : PredefinedTransportAccountBase
    {
        public GmailTransportAccount()
            : base(
                    "Gmail", // Given Transport Account Name
                    "gmail.com", // Email Suffix
                    "pop.gmail.com", // POP 3 Address
                    995, //POP Port number 
                    true, //Use SSL
                    "smtp.gmail.com",  // SMTP Server address
                    465, //SMTP Port number   
                    true // Use SSL
                    )
        { }

        protected override ITransportAccountDescription CreateDescription()
        {
            return new GmailAccountDescription();
        }

        public override string ConvertNameToLogin(string name)
        {
            return string.Format("{0}@{1}", base.ConvertNameToLogin(name), this.EmailSuffix);
        }

        #region ITransportAccount Members

        /// <summary>
        /// Clones by building a fresh instance with the constructor defaults, then overlaying it
        /// with this account's serialized state.
        /// </summary>
        public override ITransportAccount Clone()
        {
            GmailTransportAccount cloned = new GmailTransportAccount();
            cloned.Deserialize(this.Serialize());
            return cloned;
        }

        #endregion
    }
}
