using System;
using System.Drawing;
using Velnelin.Core;

namespace Velnelin.Application.UI.Controls
{
    /// <summary>
    /// An event on a topic row of the <see cref="TimeGrid"/> (see <see cref="TimeEvent"/>).
    /// </summary>
    public interface ITimeEvent
    {
        object Tag { get; set; }
        DateTime StartDate { get; set; }
        DateTime EndDate { get; set; }
        string Description { get; set; }
        Color Color { get; set; }
        ITimeTopic Topic { get; }
        bool Completed { get; set; }
        ITypedCollection<ITimeItem> Items { get; }
        ITimeItem CreateItem(DateTime startDate, DateTime endDate);
        Image Image { get; set; }
        TimeEventType Type { get; }
        bool Selected { get; set; }
    }
}
