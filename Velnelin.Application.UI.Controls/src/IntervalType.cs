namespace Velnelin.Application.UI.Controls
{
    /// <summary>
    /// Length of one column of a <see cref="TimeBand"/>; Quarter is a quarter of a day.
    /// </summary>
    public enum IntervalType
    {
        Minute,
        Hour,
        Quarter,
        Day,
        Month,
        Year
    }
}
