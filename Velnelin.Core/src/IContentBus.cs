namespace Velnelin.Core {
	/// <summary>
	/// Contains a collection of handlers that can process content as it leaves and enters the application.
	/// </summary>
	public interface IContentBus : IPlugin {
		/// <summary>
		/// Returns a content processor context suitable for handling content.
		/// </summary>
		/// <param name="direction">Direction.</param>
		IContentProcessorContext CreateContext( ContentDirection direction );

		/// <summary>
		/// Starts a new batch transaction.
		/// </summary>
		void BeginBatch();

		/// <summary>
		/// Finishes a started batch transaction.
		/// </summary>
		void EndBatch();

		/// <summary>
		/// Process inbound content.
		/// </summary>
		/// <param name="content">Content.</param>
		/// <param name="context">Context.</param>
		void ProcessInboundContent( IContent content, IContentProcessorContext context );

		/// <summary>
		/// Process outbound content.
		/// </summary>
		/// <param name="content">Content.</param>
		/// <param name="context">Context.</param>
		void ProcessOutboundContent( IContent content, IContentProcessorContext context );
	}

	/// <summary>
	/// Represents an object that is a content itself and can contain other content objects.
	/// </summary>
	public interface IContentContainer {
		/// <summary>
		/// Gets a collection of content objects.
		/// </summary>
		IContentCollection Contents { get; }
	}
}
