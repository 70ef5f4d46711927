namespace Velnelin.Core
{
	/// <summary>
	/// An item that has both a unique identifier and a name with a description.
	/// </summary>
	public interface IUniqueNamedItem : IUniqueItem, INamedItem
	{
	}
}
