using Velnelin.Core;

namespace Velnelin.Application.ObjectModel
{
	/// <summary>
	/// Allows interested parties to acquire a selection set of <see cref="IDataItem"/>
	/// instances without needing to know which views exactly are implementing this pattern.
	/// </summary>
	public interface ISupportDataItemSelection
	{
		/// <summary>
		/// Returns the current selection as an array; callers should handle an empty selection.
		/// </summary>
		IDataItem[] SelectedDataItems
		{
			get;
		}
	}
}
