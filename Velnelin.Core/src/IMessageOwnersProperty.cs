/*
 * Property exposing a message's owner collection.
 */
namespace Velnelin.Core
{
    public interface IMessageOwnersProperty : IProperty
    {
        IMessageOwnerCollection Owners { get; }
    }
}
