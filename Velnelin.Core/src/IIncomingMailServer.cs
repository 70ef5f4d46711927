/*
 * Declares a mail-server interface that adds no members to IMailServer.
 */
namespace Velnelin.Core
{
    public interface IIncomingMailServer : IMailServer
    {
    }
}
