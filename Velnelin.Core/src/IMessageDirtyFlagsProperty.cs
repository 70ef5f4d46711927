/*
 * Property carrying a message's MessageDirtyFlags value.
 */
namespace Velnelin.Core
{
    public interface IMessageDirtyFlagsProperty : IProperty
    {
        MessageDirtyFlags DirtyFlags { get; set; }
    }
}
