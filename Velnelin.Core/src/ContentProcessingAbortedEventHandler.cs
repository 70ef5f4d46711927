namespace Velnelin.Core {
	/// <summary>
	/// Represents the method that will handle the AsyncDocumentProcessingAborted event of a content bus instance.
	/// </summary>
	public delegate void ContentProcessingAbortedEventHandler(object sender, ContentProcessingEventArgs eventArgs);
}
