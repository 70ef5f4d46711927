/*
 * Typed collection of the hints handed to content processors through their context.
 */
namespace Velnelin.Core
{
    public interface IContentProcessorHintCollection : ITypedCollection<IContentProcessorHint>
    {
    }
}
