namespace Velnelin.Core {
	/// <summary>
	/// Represents the method that will handle the Changed event of a collection instance.
	/// </summary>
	public delegate void CollectionChangedEventHandler(object sender, CollectionChangedEventArgs e);
}
