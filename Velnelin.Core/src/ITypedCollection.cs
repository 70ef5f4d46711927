/*
 * Extends IList<T> with an Empty test, AddRange for bulk adding, a CollectionChanged event and a
 * BeginUpdate and EndUpdate pair.
 */
#region SVN $Header: // Velnelin/app/dev/Velnelin.Core/Velnelin.Core/Velnelin.Core/ITypedCollection.cs#5 $

namespace Velnelin.Core {
	using System.Collections;
	using System.Collections.Generic;


	// ITypedCollection<T> /////////////////////////////////////////
	/// <summary>
	///		A strongly typed collection interface.
	/// </summary>
	public interface ITypedCollection<T> : IList<T> {
		bool Empty { get; }
		event CollectionChangedEventHandler CollectionChanged;
		
		/// <summary>
		/// Accepts any IEnumerable&lt;T&gt;, so a caller can pass another list, an array or a
		/// query.
		/// </summary>
		void AddRange(IEnumerable<T> collection);

		void BeginUpdate();
		void EndUpdate();
	} // ITypedCollection
}
#endregion
