/*
 * Holds POP3 server settings that default to port 110 and hand the listing and creation of
 * authentication objects to the injected provider.
 */
using System;
using Velnelin.Core;

namespace Velnelin.Providers.Transport.Mail
{
	/// <summary>
	/// Summary description for POP3MailServer.
	/// </summary>
	class POP3MailServer : MailServerBase, IPOP3MailServer		
	{
        /// <summary>
        /// Every authentication member dereferences this provider, so the constructor must receive
        /// a non-null one.
        /// </summary>
        IAuthenticationProvider authProvider_ = null;
        public POP3MailServer(IAuthenticationProvider authProvider) : base()
		{
            Port = 110;
            authProvider_ = authProvider;  
		}

		#region MailServerBase Members

        /// <summary>
        /// Starts the server with the provider's plain authentication object.
        /// </summary>
        override protected IServerAuthentication CreateAuthenticationInfo() 
        {
            return authProvider_.CreateAuthentication(PlainAuthentication.Id);
        }

        #endregion
 
        #region ITransportServer Members

        public override IServerAuthentication CreateAuthentication(Guid authId)
        {
            return authProvider_.CreateAuthentication(authId);
        }

        public override IAuthenticationDescriptions Authentications
        {
            get
            {
                return authProvider_.Authentications;
            }
        }

        #endregion

        #region IPOP3MailServer Members

        /// <summary>
        /// Casts the base AuthenticationInfo. A null value passes through as null, which OnReceive
        /// checks, while an object of another authentication type makes the cast throw
        /// InvalidCastException.
        /// </summary>
        public IPlainAuthentication AuthenticationInfo
        {
            get
            {
                return (IPlainAuthentication)((ITransportServer)this).AuthenticationInfo;
            }
        }

        #endregion
    }
}
