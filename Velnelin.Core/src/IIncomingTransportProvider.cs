/*
 * Plugin that receives for a transport account asynchronously; EndReceive takes the result
 * BeginReceive returned.
 */
using System.Threading;

namespace Velnelin.Core
{
    public interface IIncomingTransportProvider : IPlugin, ITransportReceiveStatus, ITransportStatusProvider
    { 
        IAbortableAsyncResult BeginReceive(ITransportAccount account, WaitCallback callback, object state);
        ITransportResult EndReceive(IAbortableAsyncResult result);
    }
}
