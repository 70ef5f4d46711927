using System;
using Velnelin.Core;

namespace Velnelin.Application.ObjectModel
{
	/// <summary>
	/// This interface is used to create a view that will be used
	/// within <see cref="StartsWithCondition"/> and <see cref="EndsWithCondition"/>.
	/// 
	/// Allows the user to select a single word from a list, or enter his own word.
	/// </summary>
	public interface ISingleItemSelectionView : IRulePartView, IView, IDisposable
	{
		/// <summary>
		/// Write only property to set the item list originally displayed to
		/// to the user.
		/// </summary>
		IStringCollection Items
		{
			// Set-only, so the view cannot hand back an edited list; a custom word comes back
			// through the rule part instead.
			set;
		}
		/// <summary>
		/// Get the index of the item selected by the user. This property
		/// will throw an exception when the user did not select an item
		/// from the list.
		/// </summary>
		int SelectedIndex
		{
			// Callers must be prepared for an exception when the user typed a word rather than
			// picking from the list.
			get;
		}
	}
}
