namespace Velnelin.Core
{
    /// <summary>
    /// A data item that is also content travelling on the content bus.
    /// </summary>
    public interface IPersistentContent : IDataItem, IContent
    {
    }
}
