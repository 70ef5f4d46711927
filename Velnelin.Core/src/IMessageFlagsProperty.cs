/*
 * Property carrying a message's MessageFlags value.
 */
namespace Velnelin.Core
{
    public interface IMessageFlagsProperty : IProperty
    {
        MessageFlags MessageFlags { get; set; }
    }
}
