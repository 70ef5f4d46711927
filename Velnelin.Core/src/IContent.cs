namespace Velnelin.Core {
	/// <summary>
	/// Represents the IContent interface. Used to encapsulate and embellish physical content that can 
	/// interact with the IContentProcessorContext objects.
	/// </summary>
	public interface IContent {
		/// <summary>
		/// Gets a value that describes an instance.
		/// </summary>
		IContentType ContentType { get; }

		/// <summary>
		/// Gets the content instance flags.
		/// </summary>
		ContentFlags ContentFlags { get; }

		/// <summary>
		/// Gets a physical content stored by an instance.
		/// </summary>
		object Content { get; }
	}
}
