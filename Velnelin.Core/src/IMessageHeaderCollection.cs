namespace Velnelin.Core
{
    /// <summary>
    /// The headers of one message.
    /// </summary>
    public interface IMessageHeaderCollection : ITypedCollection<IMessageHeader>
    {
    }
}
