/*
 * Contract for dragged messages with their parent folder and view.
 */
using Velnelin.Core;
namespace Velnelin.Application.ObjectModel
{
    public interface IDraggedMessage
    {
        IMessage[] Messages { get;}
        IFolder ParentFolder { get;}
        IMailView View { get; }
    }
}
