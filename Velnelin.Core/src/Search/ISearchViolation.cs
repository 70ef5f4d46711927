namespace Velnelin.Core.Search
{
	/// <summary>
	/// If a search data is invalidate the it will generate this violation
	/// </summary>
	public interface ISearchViolation
	{
		/// <summary>Gets the failing condition</summary>
		ISearchCondition Condition { get; }

		/// <summary>If violations occurs it can be it can be displayed to user with this description</summary>
		string Violation { get; }

		/// <summary>If you can suggest any corrective action please do so.</summary>
		string SuggestedCorrectiveAction { get; }
	}
}
