namespace Velnelin.Core {
	/// <summary>
	/// Represents the method that will handle the AsyncDocumentProcessingStarted event of a content bus instance.
	/// </summary>
	public delegate void ContentProcessingStartedEventHandler(object sender, ContentProcessingEventArgs eventArgs);
}
