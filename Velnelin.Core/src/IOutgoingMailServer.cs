/*
 * Declares a second mail-server interface that adds no members to IMailServer.
 */
namespace Velnelin.Core
{
    public interface IOutgoingMailServer : IMailServer
    {
    }
}
