/*
 * Typed collection of body parts with lookup by content type string.
 */
namespace Velnelin.Core
{
    public interface IMessageContentCollection : ITypedCollection<IMessageContent>
    {
        IMessageContent GetContentByType(string contentType);
    }
}
