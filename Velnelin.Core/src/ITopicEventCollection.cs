namespace Velnelin.Core
{
	/// <summary>
	/// A typed collection of <see cref="ITopicEvent"/> objects.
	/// </summary>
	public interface ITopicEventCollection : ITypedCollection<ITopicEvent>
	{
	}
}
