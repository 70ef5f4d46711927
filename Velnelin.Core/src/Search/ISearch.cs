using System;
using System.Collections.Generic;

namespace Velnelin.Core.Search
{
	/// <summary>
	/// Each search have a set of flags associated with it that describe search options
	/// </summary>
	[Flags]
	public enum SearchDirtyFlags
	{
		/// <summary>No flags</summary>
		None = 0,

		/// <summary>Search is core solution function</summary>
		Core = 1 << 0,

		/// <summary>Search is dirty and must be updated</summary>
		Data = 1 << 1
	}

	/// <summary>
	/// Search execution flags
	/// </summary>
	[Flags]
	public enum SearchFlags
	{
		/// <summary>No flags</summary>
		None = 0,

		/// <summary>Search items that matches to all criterias</summary>
		MatchAll = 1 << 0,

		/// <summary>The search also looks in the Junk folder</summary>
		IncludeGoAway = 1 << 1
	}

	/// <summary>
	/// A saved search definition.
	/// </summary>
	public interface ISearch : IDataItem
	{
		/// <summary>Unique search identifier</summary>
		Guid Id { get; }

		/// <summary>Is a system search and shouldn't be removed or modified</summary>
		bool IsSystem { get; }

		/// <summary>Dirty flags</summary>
		SearchDirtyFlags DirtyFlags { get; set; }

		/// <summary>Search flags</summary>
		SearchFlags SearchFlags { get; set; }

		/// <summary>Search name visible to user</summary>
		string DisplayName { get; set; }

		/// <summary>Data about search fields</summary>
		ISearchTemplate Template { get; }

		/// <summary>Search criterias</summary>
		ISearchData Data { get; }

		/// <summary>Should be saved if changes</summary>
		bool Save { get; set; }

		/// <summary>User defined data struct</summary>
		object Tag { get; set; }

		/// <summary>Key-value attributes</summary>
		IDictionary<string, object> Attributes { get; }
	}
}
