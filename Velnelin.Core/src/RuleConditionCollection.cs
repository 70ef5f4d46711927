namespace Velnelin.Core
{
	/// <summary>
	/// RuleCondition collection.
	/// </summary>
	public sealed class RuleConditionCollection
		: ReadOnlyCollectionImpl<IRuleCondition>, IRuleConditionCollection
	{
		/// <summary>
		/// Default constructor.
		/// </summary>
		public RuleConditionCollection()
		{
		}//ctor
	}//class RuleConditionCollection
}//namespace Velnelin.Core
