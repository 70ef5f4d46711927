/*
 * Processor context that also carries an ICommandInfo for the handler.
 */
namespace Velnelin.Core
{
    public interface IContentHandlerContext : IContentProcessorContext, ICopyable
    {
        ICommandInfo CommandInfo { get; }
    }
}
