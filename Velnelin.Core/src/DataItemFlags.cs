using System;

namespace Velnelin.Core {
	/// <summary>
	/// DataItem flags.
	/// </summary>
	[Flags]
	public enum DataItemFlags {
		/// <summary>
		/// None.
		/// </summary>
		None	= 0x00,

		/// <summary>
		/// Represents a new item.
		/// </summary>
		New		= 0x01,

		/// <summary>
		/// Represents a dirty item.
		/// </summary>
		Dirty	= 0x02,

		/// <summary>
		/// A partial item that needs to be fully initialized.
		/// </summary>
		Partial	= 0x04,

		/// <summary>
		/// Loaded in full by a query that read every column.
		/// </summary>
		Complete	= 0x08,

		/// <summary>
		/// Child items are not loaded yet; they are read when first needed.
		/// </summary>
		LazyLoad	= 0x10,

		/// <summary>
		/// The store skips loading the children of this item.
		/// </summary>
		SkipLoading	= 0x20,

		/// <summary>
		/// The item may not be moved or changed.
		/// </summary>
		Readonly	= 0x40,

		/// <summary>
		/// The item is held elsewhere (on a server), not in the local store.
		/// </summary>
		Remote	= 0x80,

		/// <summary>
		/// The item exists only locally.
		/// </summary>
		Local	= 0x100,

		/// <summary>
		/// The item is built by the application and not stored as such.
		/// </summary>
		Virtual	= 0x200,

		/// <summary>
		/// The item's data has been read from the store.
		/// </summary>
		DataHasBeenQueried	= 0x400,

		/// <summary>
		/// The item was rebuilt from stored data.
		/// </summary>
		IsReconstituted	= 0x800
	}
}
