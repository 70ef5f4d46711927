/*
 * Plugin sending a message collection through an account asynchronously; EndSend takes the result
 * BeginSend returned.
 */
using System.Threading;

namespace Velnelin.Core
{
    public interface IOutgoingTransportProvider : ITransportSendStatus, ITransportStatusProvider, IPlugin
    {
        IAbortableAsyncResult BeginSend(ITransportAccount account, IMessageCollection messages, WaitCallback callback, object state);
        ITransportResult EndSend(IAbortableAsyncResult result);
    }
}
