namespace Velnelin.Core
{
	/// <summary>
	/// Named persistent content that holds other content objects in <see cref="IContentContainer.Contents"/>.
	/// </summary>
	public interface INamedPersistentContentGroup : INamedPersistentContent, IContentContainer
	{
	}
}
