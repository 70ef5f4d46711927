namespace Velnelin.Application.UI.Controls
{
    /// <summary>
    /// Whether a timeline event covers a span of time or marks a single moment.
    /// </summary>
    public enum TimeEventType
    {
        TimeSpan,
        PointInTime
    }
}
