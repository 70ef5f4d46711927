namespace Velnelin.Core
{
	/// <summary>
	/// A typed collection of <see cref="ITopicEventDescriptor"/> objects.
	/// </summary>
	public interface ITopicEventDescriptorCollection : ITypedCollection<ITopicEventDescriptor>
	{
	}
}
