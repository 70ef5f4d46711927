/*
 * Holds SMTP server settings that default to port 25 and hand the listing and creation of
 * authentication objects to the injected provider.
 */
using System;
using Velnelin.Core;

namespace Velnelin.Providers.Transport.Mail
{
	/// <summary>
	/// Summary description for SMTPMailServer.
	/// </summary>
	class SMTPMailServer : MailServerBase, ISMTPMailServer
	{
        IAuthenticationProvider authProvider_ = null;
        /// <summary>
        /// The provider must be non-null, because both authentication members dereference it.
        /// </summary>
        public SMTPMailServer(IAuthenticationProvider authProvider) : base()
		{
            Port = 25;
            authProvider_ = authProvider;
		}

		#region MailServerBase Members
        override protected IServerAuthentication CreateAuthenticationInfo()
        {
            // Unlike the POP3 server, no initial authentication object is created here.
            return null;
        }
        
        #endregion

        #region ISMTPMailServer Members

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
    }
}
