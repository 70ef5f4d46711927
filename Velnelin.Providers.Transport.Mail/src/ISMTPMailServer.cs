namespace Velnelin.Providers.Transport.Mail
{
	using Velnelin.Core;

	/// <summary>
	/// An outgoing mail server spoken to over SMTP.
	/// </summary>
	public interface ISMTPMailServer : IOutgoingMailServer
	{
	}
}
