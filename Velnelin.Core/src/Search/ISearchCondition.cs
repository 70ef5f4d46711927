using System;

namespace Velnelin.Core.Search
{
	/// <summary>
	/// Condition character is a unique search condition feature that is used
	/// to match content properties
	/// </summary>
	public interface ISearchCondition
	{
		/// <summary>Unique identifier</summary>
		Guid Id { get; }

		/// <summary>Name of condition</summary>
		string Name { get; }

		/// <summary>A short summary for property</summary>
		string Description { get; }

		/// <summary>Field that this condition matches</summary>
		ISearchField Field { get; }

		/// <summary>Condition is required</summary>
		bool Required { get; }

		/// <summary>Condition should be visible in search designer</summary>
		bool Visible { get; set; }
	}
}
