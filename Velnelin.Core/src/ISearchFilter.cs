#region $Id: $

using Velnelin.Core.Search;

namespace Velnelin.Core {

	/// <summary>
	/// ISearchFilter interface represent instruction to data providers and
	/// contains search object in it.
	/// </summary>
	public interface ISearchFilter : IDataFilter {
		/// <summary>
		/// The search object that data providers read from the filter.
		/// </summary>
		ISearch Search { get; }
	}
}
#endregion
