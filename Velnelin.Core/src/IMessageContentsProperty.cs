/*
 * Property exposing a message's body part collection.
 */
namespace Velnelin.Core
{
    public interface IMessageContentsProperty : IProperty
    {
        IMessageContentCollection Contents { get; }
    }
}
