namespace Velnelin.Core {
	/// <summary>
	/// Summary description for IRulePartWithWordList.
	/// </summary>
	public interface IRulePartWithWordList : IStatefulRulePart {
		/// <summary>
		/// The word list is part of the stateful rule part's contract.
		/// </summary>
		IStringCollection WordList{get;}
	}
}
