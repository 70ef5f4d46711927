/*
 * Plugin where factories are registered and that answers command and handler lookups by content
 * type.
 */
namespace Velnelin.Core
{
    public interface IContentHandlerRepository : IPlugin
    {
        void Register(IContentHandlerFactory factory); 
        
        ICommandInfo[] GetCommands(IContentType contentType);
        IContentHandler GetHandler(IContentType contentType, ICommandInfo commandInfo);
    }
}
