/*
 * Contract for a dragged item exposing one folder; DraggedFolder implements it.
 */
using Velnelin.Core;

namespace Velnelin.Application.ObjectModel
{
    public interface IDraggedFolder
    {
        IFolder Folder { get; }
    }
}
