/*
 * Adds events for received messages and for authentication requests on top of the inherited status
 * events.
 */
namespace Velnelin.Core {
	using System;

	// Public interface for receiving transports
	public interface ITransportReceiveStatus : ITransportStatusProvider {
		event EventHandler<MessageProcessedEventArgs> MessageReceived;
		event EventHandler<AuthenticationRequiredEventArgs> AuthenticationRequired;
	}
}
