namespace Velnelin.Core.Search
{
	/// <summary>
	/// A typed collection of <see cref="ISearchViolation"/> objects.
	/// </summary>
	public interface ISearchViolationCollection : ITypedCollection<ISearchViolation>
	{
	}
}
