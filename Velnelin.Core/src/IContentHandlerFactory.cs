/*
 * Uniquely identified factory listing supported content type strings, and giving commands and a
 * handler per command.
 */
namespace Velnelin.Core
{
    public interface IContentHandlerFactory : IUniqueItem
    {
        string[] SupportedContentTypes { get; }
        
        ICommandInfo[] GetCommands(IContentType contentType);
        IContentHandler GetHandler(IContentType contentType, ICommandInfo commandInfo);
    }
}
