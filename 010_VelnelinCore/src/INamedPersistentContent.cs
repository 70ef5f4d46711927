namespace Velnelin.Core
{
	/// <summary>
	/// Persistent content (a stored data item that is also content) with a name and a description.
	/// </summary>
	public interface INamedPersistentContent : IPersistentContent, INamedItem
	{
	}
}
