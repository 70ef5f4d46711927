/*
 * Offers plain authentication as the single POP3 choice. Authentications lists one description,
 * and CreateAuthentication builds the object matching its id.
 */
using System;
using Velnelin.Core;

namespace Velnelin.Providers.Transport.Mail
{
    class PopAuthenticationProvider : IAuthenticationProvider
    {
        static public readonly IAuthenticationProvider Instance = new PopAuthenticationProvider();
        AuthenticationDescriptions auths_ = null;
        public PopAuthenticationProvider()
        {
            auths_ = new AuthenticationDescriptions();
            // The description ties the id to the interface its object implements and to a display
            // label.
            auths_.Add(new AuthenticationDescription(PlainAuthentication.Id, typeof(IPlainAuthentication), "Plain authentication"));            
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

        #region IExensibility
        public IServerAuthentication CreateAuthentication(Guid authId)
        {
            // Any other id returns null rather than throwing.
            if (authId == PlainAuthentication.Id) return new PlainAuthentication();
            return null;
        }
        #endregion
    }
}
