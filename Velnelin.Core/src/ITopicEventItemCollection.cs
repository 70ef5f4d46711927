namespace Velnelin.Core
{
	/// <summary>
	/// A typed collection of <see cref="ITopicEventItem"/> objects.
	/// </summary>
	public interface ITopicEventItemCollection : ITypedCollection<ITopicEventItem>
	{
	}
}
