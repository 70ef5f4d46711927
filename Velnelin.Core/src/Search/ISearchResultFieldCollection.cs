namespace Velnelin.Core.Search
{
	/// <summary>
	/// A typed collection of <see cref="ISearchResultField"/> objects.
	/// </summary>
	public interface ISearchResultFieldCollection : ITypedCollection<ISearchResultField>
	{
	}
}
