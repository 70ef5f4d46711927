namespace Velnelin.Core {
	using System;

	// Public interface for sending transports
	public interface ITransportSendStatus : ITransportStatusProvider {
		/// <summary>
		/// Send-side counterpart of MessageReceived.
		/// </summary>
		event EventHandler<MessageProcessedEventArgs> MessageSent;
	}
}
