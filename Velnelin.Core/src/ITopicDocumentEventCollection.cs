namespace Velnelin.Core
{
	/// <summary>
	/// A typed collection of <see cref="ITopicDocumentEvent"/> objects.
	/// </summary>
	public interface ITopicDocumentEventCollection : ITypedCollection<ITopicDocumentEvent>
	{
	}
}
