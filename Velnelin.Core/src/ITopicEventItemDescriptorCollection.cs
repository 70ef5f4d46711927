namespace Velnelin.Core
{
	/// <summary>
	/// A typed collection of <see cref="ITopicEventItemDescriptor"/> objects.
	/// </summary>
	public interface ITopicEventItemDescriptorCollection : ITypedCollection<ITopicEventItemDescriptor>
	{
	}
}
