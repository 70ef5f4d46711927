using System.Collections.Generic;

namespace Velnelin.Application.UI.Controls
{
    /// <summary>
    /// Events drawn together in one cell of the <see cref="TimeGrid"/>: one bar, or one icon each.
    /// </summary>
    public interface ITimeEventGroup : ITimeEvent
    {
        IList<ITimeEvent> Events { get; }
    }
}
