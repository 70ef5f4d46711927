/*
 * A read-only collection of rules with no behaviour of its own.
 */
namespace Velnelin.Core
{
	public sealed class RuleCollection : ReadOnlyCollectionImpl<IRule>, IRuleCollection
	{
		public RuleCollection()
		{
		}
	}
}
