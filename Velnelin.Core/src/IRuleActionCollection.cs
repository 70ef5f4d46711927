namespace Velnelin.Core
{
	/// <summary>
	/// A typed collection of <see cref="IRuleAction"/> objects.
	/// </summary>
	public interface IRuleActionCollection : ITypedCollection<IRuleAction>
	{
	}
}
