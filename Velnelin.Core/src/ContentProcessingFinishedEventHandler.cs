namespace Velnelin.Core {
	/// <summary>
	/// Represents the method that will handle the AsyncDocumentProcessingFinished event of a content bus instance.
	/// </summary>
	public delegate void ContentProcessingFinishedEventHandler(object sender, ContentProcessingEventArgs eventArgs);
}
