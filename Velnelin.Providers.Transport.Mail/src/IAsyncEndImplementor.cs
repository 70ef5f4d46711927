/*
 * Declares the end step of a mail send, which AsyncSendImpl implements.
 */
using Velnelin.Core;

namespace Velnelin.Providers.Transport.Mail
{
	internal interface IAsyncEndImplementor
	{
		ITransportResult EndOperation(IAbortableAsyncResult result);
	}
}
