/*
 * Declares an incoming POP3 server whose authentication is typed as plain credentials.
 */
namespace Velnelin.Providers.Transport.Mail
{
	using Velnelin.Core;

	public interface IPOP3MailServer : IIncomingMailServer
	{
		IPlainAuthentication AuthenticationInfo { get; }
	}
}
