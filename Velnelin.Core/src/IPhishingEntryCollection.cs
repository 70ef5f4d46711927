namespace Velnelin.Core
{
	/// <summary>
	/// A typed collection of <see cref="IPhishingEntry"/> objects.
	/// </summary>
	public interface IPhishingEntryCollection : ITypedCollection<IPhishingEntry>
	{
	}
}
