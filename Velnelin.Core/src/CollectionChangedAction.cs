namespace Velnelin.Core {
	/// <summary>
	/// Specifies a collection changed action.
	/// </summary>
	public enum CollectionChangedAction {
		/// <summary>
		/// An item has been added to the collection.
		/// </summary>
		Add,

		/// <summary>
		/// An item has been removed from the collection.
		/// </summary>
		Remove,

		/// <summary>
		/// The collection is going to be refreshed.
		/// </summary>
		BeforeRefresh,
		
		/// <summary>
		/// The collection has been refreshed.
		/// </summary>
		Refresh

	}
}
