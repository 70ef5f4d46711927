using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Velnelin.Core;

namespace Velnelin.Application.UI.Controls
{
    /// <summary>
    /// A topic row of a <see cref="TimeGrid"/>. Its events are resolved into display rows: events
    /// that fall in one column of the time band share a group (drawn as icons), a span longer than
    /// a column gets a group of its own (drawn as a bar), and groups go on the first row where they
    /// overlap nothing.
    /// </summary>
    public class TimeTopic : ITimeTopic
    {
        private readonly TimeGrid grid_;
        private readonly ITypedCollection<ITimeEvent> events_ = new TypedCollection<ITimeEvent>();
        private List<List<ITimeEventGroup>> resolvedItems_ = new List<List<ITimeEventGroup>>();
        private object tag_;
        private Image image_;
        private Color color_;
        private int rowHeight_ = 20;
        private int minHeight_ = 100;
        private Control userInterface_;

        public TimeTopic(TimeGrid grid)
        {
            grid_ = grid;
            events_.CollectionChanged += new CollectionChangedEventHandler(events__CollectionChanged);
        }

        void events__CollectionChanged(object sender, CollectionChangedEventArgs e)
        {
            ResolveCollisions();
            if (grid_ != null)
            {
                grid_.ComputeScrollHeight();
                grid_.Refresh();
            }
        }

        public object Tag
        {
            get { return tag_; }
            set { tag_ = value; }
        }

        public Image Image
        {
            get { return image_; }
            set { image_ = value; }
        }

        public Color Color
        {
            get { return color_; }
            set { color_ = value; }
        }

        public int RowHeight
        {
            get { return rowHeight_; }
            set { rowHeight_ = Math.Max(1, value); }
        }

        public int MinHeight
        {
            get { return minHeight_; }
            set { minHeight_ = value; }
        }

        public Control UserInterface
        {
            get { return userInterface_; }
            set { userInterface_ = value; }
        }

        public ITypedCollection<ITimeEvent> Events
        {
            get { return events_; }
        }

        /// <summary>
        /// Creates an event of this topic and adds it to <see cref="Events"/>.
        /// </summary>
        public ITimeEvent CreateEvent(TimeEventType type, DateTime startDate, DateTime endDate)
        {
            TimeEvent evt = new TimeEvent(this, type, startDate, endDate);
            events_.Add(evt);
            return evt;
        }

        /// <summary>
        /// Display rows of event groups, as last computed by <see cref="ResolveCollisions"/>.
        /// </summary>
        public List<List<ITimeEventGroup>> ResolvedItems
        {
            get { return resolvedItems_; }
        }

        public void ResolveCollisions()
        {
            TimeBand band = grid_ != null ? grid_.TimeBand : null;
            List<ITimeEventGroup> groups = new List<ITimeEventGroup>();
            Dictionary<DateTime, TimeEventGroup> cells = new Dictionary<DateTime, TimeEventGroup>();

            List<ITimeEvent> sorted = new List<ITimeEvent>(events_);
            sorted.Sort(delegate(ITimeEvent a, ITimeEvent b) { return a.StartDate.CompareTo(b.StartDate); });

            foreach (ITimeEvent evt in sorted)
            {
                DateTime cellStart = band != null ? TimeHelper.UniformDate(evt.StartDate, band.IntervalType, false) : evt.StartDate.Date;
                DateTime cellEnd = band != null ? band.NextDate(cellStart, 1) : cellStart.AddDays(1);
                if (evt.EndDate < cellEnd)
                {
                    // Fits in one column: shares the cell's group.
                    TimeEventGroup cell;
                    if (!cells.TryGetValue(cellStart, out cell))
                    {
                        cell = new TimeEventGroup(this, cellStart, cellStart);
                        cells.Add(cellStart, cell);
                        groups.Add(cell);
                    }
                    cell.Events.Add(evt);
                }
                else
                {
                    TimeEventGroup span = new TimeEventGroup(this, evt.StartDate, evt.EndDate);
                    span.Events.Add(evt);
                    groups.Add(span);
                }
            }

            List<List<ITimeEventGroup>> rows = new List<List<ITimeEventGroup>>();
            foreach (ITimeEventGroup group in groups)
            {
                DateTime end = ColumnEnd(band, group.EndDate);
                List<ITimeEventGroup> free = null;
                foreach (List<ITimeEventGroup> row in rows)
                {
                    bool overlaps = false;
                    foreach (ITimeEventGroup placed in row)
                    {
                        DateTime placedEnd = ColumnEnd(band, placed.EndDate);
                        if (group.StartDate < placedEnd && placed.StartDate < end)
                        {
                            overlaps = true;
                            break;
                        }
                    }
                    if (!overlaps)
                    {
                        free = row;
                        break;
                    }
                }
                if (free == null)
                {
                    free = new List<ITimeEventGroup>();
                    rows.Add(free);
                }
                free.Add(group);
            }
            resolvedItems_ = rows;
        }

        /// <summary>
        /// End of the band column holding the date (a day where there is no band).
        /// </summary>
        static DateTime ColumnEnd(TimeBand band, DateTime date)
        {
            if (band == null)
            {
                return date.Date.AddDays(1);
            }
            return band.NextDate(TimeHelper.UniformDate(date, band.IntervalType, false), 1);
        }
    }
}
