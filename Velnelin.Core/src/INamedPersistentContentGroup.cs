namespace Velnelin.Core
{
    /// <summary>
    /// Named persistent content that holds other content objects.
    /// </summary>
    public interface INamedPersistentContentGroup : INamedPersistentContent, IContentContainer
    {
    }
}
