namespace Velnelin.Core
{
	/// <summary>
	/// A typed collection of <see cref="IRuleCondition"/> objects.
	/// </summary>
	public interface IRuleConditionCollection : ITypedCollection<IRuleCondition>
	{
	}
}
