/*
 * Property exposing a message's header collection.
 */
namespace Velnelin.Core
{
    public interface IMessageHeadersProperty : IProperty
    {
        IMessageHeaderCollection Headers { get; }
    }
}
