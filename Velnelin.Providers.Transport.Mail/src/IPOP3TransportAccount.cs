/*
 * Narrows a mail account to an SMTP outgoing server and a POP3 incoming server; the incoming
 * property hides the base member.
 */
namespace Velnelin.Providers.Transport.Mail
{
	using Velnelin.Core;

	public interface IPOP3TransportAccount : IMailTransportAccount
	{
		ISMTPMailServer OutgoingServer
		{
			get;
		}

		new IPOP3MailServer IncomingServer
		{
			get;
		}

	}
}
