/*
 * Models an event on a time line: its start and end dates, its owning topic, display settings such
 * as colour, image, description and selection, and a collection of time items that CreateItem
 * fills. TimeEventGroup is a time-span event that also holds a list of child events.
 * TopicDragDropEventArgs carries one topic in an event.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Velnelin.Core;

namespace Velnelin.Application.UI.Controls
{
    public class TimeEvent : ITimeEvent
    {
        private object tag_ = null;
        private Image image_ = null;
        private TimeEventType type_;
        private bool selected_ = false;
        /// <summary>
        /// These defaults are overwritten by the only constructor.
        /// </summary>
        private DateTime startDate_ = DateTime.Now;
        private DateTime endDate_ = DateTime.Now;
        private string description_ = "";
        private System.Drawing.Color color_ = System.Drawing.Color.MediumSpringGreen;
        private ITimeTopic topic_ = null;
        private bool completed_ = false;
        ITypedCollection<ITimeItem> items_ = null;

        /// <summary>
        /// Throws ArgumentException when the start is later than the end. Equal dates are accepted
        /// and give a zero-length event. The StartDate and EndDate setters assign without repeating
        /// this check. Items starts empty.
        /// </summary>
        internal TimeEvent(ITimeTopic topic, TimeEventType type, DateTime startDate, DateTime endDate)
        {
            if (startDate > endDate)
            {
                throw new ArgumentException("A group cannot end before it starts");
            }
            this.topic_ = topic;
            this.startDate_ = startDate;
            this.endDate_ = endDate;
            this.type_ = type;
            this.items_ = new TypedCollection<ITimeItem>();
        }

        private void items__CollectionChanged(object sender, CollectionChangedEventArgs e)
        {
        }

        #region ITimeEvent Members

        public object Tag
        {
            get
            {
                return this.tag_;
            }
            set
            {
                this.tag_ = value;
            }
        }

        public DateTime StartDate
        {
            get
            {
                return startDate_;
            }
            set
            {
                startDate_ = value;
            }
        }

        public DateTime EndDate
        {
            get
            {
                return endDate_;
            }
            set
            {
                endDate_ = value;
            }

        }
        public string Description
        {
            get
            {
                return description_;
            }
            set
            {
                description_ = value;
            }
        }

        public System.Drawing.Color Color
        {
            get
            {
                return color_;
            }
            set
            {
                color_ = value;
            }
        }

        public ITimeTopic Topic
        {
            get
            {
                return topic_;
            }
        }
        public bool Completed
        {
            get
            {
                return this.completed_;
            }
            // The field is written only when the value actually changes, and no notification is
            // raised either way.
            set
            {
                if (this.completed_ != value)
                {
                    this.completed_ = value;
                }
            }
        }
        public ITypedCollection<ITimeItem> Items
        {
            get
            {
                return this.items_;
            }
        }

        /// <summary>
        /// Creates a TimeItem owned by this event, adds it to Items and returns it. The dates are
        /// passed through without any check here. Being virtual, it can be overridden by
        /// subclasses.
        /// </summary>
        public virtual ITimeItem CreateItem(DateTime startDate, DateTime endDate)
        {
            ITimeItem item = new TimeItem(this, startDate, endDate);
            this.Items.Add(item);
            return item;
        }

        public Image Image
        {
            get
            {
                return image_;
            }
            set
            {
                image_ = value;
            }
        }
        public TimeEventType Type
        {
            get
            {
                return this.type_;
            }
        }
        public bool Selected
        {
            get
            {
                return this.selected_;
            }
            set
            {
                this.selected_ = value;
            }
        }
        #endregion
    }

    /// <summary>
    /// A group is always of type TimeSpan. Events returns the live list, so callers add and remove
    /// children on it directly. The group's own dates are not recomputed from its events.
    /// </summary>
    internal class TimeEventGroup : TimeEvent, ITimeEventGroup
    {
        readonly List<ITimeEvent> events_ = new List<ITimeEvent>();

        public TimeEventGroup(ITimeTopic topic, DateTime startDate, DateTime endDate)
            :
            base(topic, TimeEventType.TimeSpan, startDate, endDate)
        {
        }

        #region ITimeEventGroup Members

        public  IList<ITimeEvent> Events
        {
            get
            {
                return events_;
            }
        }


        #endregion
    }


    /// <summary>
    /// Carries the topic involved in a topic drag-and-drop. The topic is fixed when the args are
    /// constructed.
    /// </summary>
    public class TopicDragDropEventArgs : EventArgs
    {
        readonly ITimeTopic topic_;
        public TopicDragDropEventArgs(ITimeTopic topic)
        {
            topic_ = topic;
        }

        public ITimeTopic Topic
        {
            get
            {
                return topic_;
            }
        }
    }
}
