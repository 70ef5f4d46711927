/*
 * Offers three SMTP authentication choices: plain, reuse of the POP authentication, and POP before
 * SMTP. They are listed as descriptions, and the object that matches a given id can be created.
 */
using System;
using Velnelin.Core;

namespace Velnelin.Providers.Transport.Mail
{
    class SmtpAuthenticationProvider : IAuthenticationProvider
    {
        static public readonly IAuthenticationProvider Instance = new SmtpAuthenticationProvider();
        AuthenticationDescriptions auths_ = null;
        public SmtpAuthenticationProvider()
        {
            // Each description ties an id to the interface its object implements and to the label
            // shown for it.
            auths_ = new AuthenticationDescriptions();
            auths_.Add(new AuthenticationDescription(PlainAuthentication.Id, typeof(IPlainAuthentication), "Plain authentication"));
            auths_.Add(new AuthenticationDescription(ReuseOtherAuthentication.Id, typeof(IReuseOtherAuthentication), "Reuse the POP authentication"));
            auths_.Add(new AuthenticationDescription(PopBeforeSmtpAuthentication.Id, typeof(IPBSAuthentication), "POP before SMTP authentication"));
        }

        #region ITransportServer Members

        public IAuthenticationDescriptions Authentications
        {
            get
            {
                return auths_;
            }
        }

        #endregion

        #region IAuthenticationProvider Members

        /// <summary>
        /// Each listed id maps to one concrete class; an id that is not listed returns null rather
        /// than throwing.
        /// </summary>
        public IServerAuthentication CreateAuthentication(Guid authId)
        {
            if (authId == PlainAuthentication.Id) return new PlainAuthentication();
            if (authId == ReuseOtherAuthentication.Id) return new ReuseOtherAuthentication();
            if (authId == PopBeforeSmtpAuthentication.Id) return new PopBeforeSmtpAuthentication();
            
            return null;
        }

        #endregion
    }
}
