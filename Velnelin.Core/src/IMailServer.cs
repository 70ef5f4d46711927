/*
 * Declares an interface that extends ITransportServer and adds no members.
 */
namespace Velnelin.Core
{
    public interface IMailServer : ITransportServer
    {
    }
}
