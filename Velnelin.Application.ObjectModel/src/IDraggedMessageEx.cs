namespace Velnelin.Application.ObjectModel
{
    /// <summary>
    /// Dragged messages that have no single parent folder.
    /// </summary>
    public interface IDraggedMessageEx : IDraggedMessage
    {
    }
}
