/*
 * Contract for a dragged item exposing only its location string.
 */
namespace Velnelin.Application.ObjectModel
{
    public interface IDraggedDocument
    {
        string Location { get; }
    }
}
