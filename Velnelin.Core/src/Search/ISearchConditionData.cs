namespace Velnelin.Core.Search
{
	/// <summary>
	/// Search critireas must implement this interface so that they
	/// can be found in the search.
	/// </summary>
	public interface ISearchConditionData : IDataItem
	{
		/// <summary>Search condition identifier</summary>
		ISearchCondition Condition { get; }

		/// <summary>Options for matching requirements</summary>
		ISearchOptions Options { get; }

		/// <summary>Match operator first operand, null if emtpy</summary>
		object Value1 { get; set; }

		/// <summary>Match operator second operand, null if empty</summary>
		object Value2 { get; set; }
	}
}
