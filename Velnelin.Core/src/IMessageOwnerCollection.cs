namespace Velnelin.Core
{
    /// <summary>
    /// The folders a message is filed in.
    /// </summary>
    public interface IMessageOwnerCollection : ITypedCollection<IFolder>
    {
    }
}
