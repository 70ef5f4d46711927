namespace Velnelin.Core {
	using System;

	/// <summary>
	/// Summary description for ITransportStatusProvider.
	/// </summary>
	public interface ITransportStatusProvider {
		event EventHandler<AvailableMessagesEventArgs> AvailableMessagesChanged;
		/// <summary>
		/// Raised with a TransportStatus of Started, Completed, Error or Status.
		/// </summary>
		event EventHandler<TransportStatusEventArgs> TransportStatusChanged;
	}
}
