/*
 * Property-serializable mail account with email, reply and organization strings, incoming and
 * outgoing server settings, and a DeleteMessages switch.
 */
namespace Velnelin.Core
{
    public interface IMailTransportAccount : ITransportAccount, IPropertySerializable
    {
        string EmailAddress { get; set; }
        string ReplyAddress { get; set; }
        string Organization { get; set; }

        IOutgoingMailServer OutgoingServer { get; }
        IIncomingMailServer IncomingServer { get; }

        bool DeleteMessages { get; set; }
    }
}
