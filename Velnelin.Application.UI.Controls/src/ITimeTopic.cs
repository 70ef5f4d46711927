using System;
using System.Drawing;
using System.Windows.Forms;
using Velnelin.Core;

namespace Velnelin.Application.UI.Controls
{
    /// <summary>
    /// A row of the <see cref="TimeGrid"/> holding the events of one topic (see <see cref="TimeTopic"/>).
    /// </summary>
    public interface ITimeTopic
    {
        object Tag { get; set; }
        Image Image { get; set; }
        Color Color { get; set; }
        int RowHeight { get; set; }
        int MinHeight { get; set; }
        Control UserInterface { get; set; }
        ITypedCollection<ITimeEvent> Events { get; }
        ITimeEvent CreateEvent(TimeEventType type, DateTime startDate, DateTime endDate);
    }
}
