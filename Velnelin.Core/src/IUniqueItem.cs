#region SVN $Header: // Velnelin/app/dev/Velnelin.Core/Velnelin.Core/Velnelin.Core/IUniqueItem.cs#4 $

namespace Velnelin.Core {
	using System;


	// IUniqueItem /////////////////////////////////////////////////
	/// <summary>
	///		Defines an item with an associated unique identifier.
	/// </summary>
	public interface IUniqueItem {
		// GUID ID for this component.
		Guid Id { get; }
	}
}
#endregion
