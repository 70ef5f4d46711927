namespace Velnelin.Core
{
	/// <summary>
	/// A typed collection of <see cref="IRule"/> objects.
	/// </summary>
	public interface IRuleCollection : ITypedCollection<IRule>
	{
	}
}
