using System;

namespace Velnelin.Application.UI.Controls
{
    /// <summary>
    /// A part of a timeline event (see <see cref="TimeItem"/>).
    /// </summary>
    public interface ITimeItem
    {
        ITimeEvent ItemGroup { get; }
        DateTime StartDate { get; set; }
        DateTime EndDate { get; set; }
        System.Drawing.Color Color { get; set; }
        string Description { get; set; }
        object Tag { get; set; }
    }
}
