/*
 * Tests for the channel content view. Each test creates the view through ViewFactory, loads a
 * category's topics into it, then digs the TimeGrid out of its control tree and checks rows and
 * events. Rows and events are matched to topics and contents by their Tag reference, so an
 * equal-looking copy never matches. Later tests call AccessEvent, AccessTopic, RemoveTopic and
 * Begin/EndDataUpdate after the first load and check that the grid follows the topics. The last
 * test shows the view in a form and moves the timeline with the scroll bar arrows.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Velnelin.Application.ObjectModel;
using Velnelin.Application.UI.Controls;
using Velnelin.Core;
using Velnelin.Plugins.ProviderContent;
using Xunit;

namespace Velnelin.Tests
{
    /// <summary>
    /// The channel content view, through the interface the main form uses: where topics and their
    /// events land on the timeline.
    /// </summary>
    public class ProviderContentViewTests
    {
        static IProviderContentView CreateView()
        {
            // The factory builds the concrete view for the interface type; the cast throws if it
            // returns anything else.
            return (IProviderContentView)new ViewFactory().CreateView(typeof(IProviderContentView));
        }

        static TimeGrid GridOf(IProviderContentView view)
        {
            return Find(view.UserInterface);
        }

        /// <summary>
        /// Depth-first search of the control tree that returns the first TimeGrid found, or null
        /// when there is none.
        /// </summary>
        static TimeGrid Find(Control control)
        {
            if (control is TimeGrid) return (TimeGrid)control;
            foreach (Control child in control.Controls)
            {
                TimeGrid grid = Find(child);
                if (grid != null) return grid;
            }
            return null;
        }

        static ITimeTopic RowOf(TimeGrid grid, ITopic topic)
        {
            foreach (ITimeTopic row in grid.Topics)
            {
                // ReferenceEquals, so a row matches only the very topic object it was built from;
                // Shown matches events the same way.
                if (ReferenceEquals(row.Tag, topic)) return row;
            }
            return null;
        }

        static ITimeEvent Shown(ITimeTopic row, object content)
        {
            foreach (ITimeEvent te in row.Events)
            {
                if (ReferenceEquals(te.Tag, content)) return te;
            }
            return null;
        }

        /// <summary>
        /// Start and end both go into the event's Period; the flags and the two empty strings are
        /// the same for every event made here.
        /// </summary>
        static TopicEvent Event(string name, DateTime start, DateTime end)
        {
            TopicEvent topicEvent = new TopicEvent(TopicEventFlags.None, name, "", "");
            topicEvent.Period = new Period(start, end);
            return topicEvent;
        }

        [Fact]
        public void TopicsGetRowsAndEventsSitOnTheirDates()
        {
            Category category = new Category("Projects");
            RichTopic alpha = new RichTopic("Alpha");
            RichTopic beta = new RichTopic("Beta");
            category.Topics.Add(alpha);
            category.Topics.Add(beta);
            TopicEvent meeting = Event("Meeting", new DateTime(2026, 3, 10, 9, 0, 0), new DateTime(2026, 3, 12, 17, 0, 0));
            alpha.Events.Add(meeting);
            TopicDocumentEvent plan = new TopicDocumentEvent(DocumentKind.Document, "/tmp/plan.txt", new DateTime(2026, 2, 1), "plan.txt");
            beta.DocumentEvents.Add(plan);

            using (IProviderContentView view = CreateView())
            {
                // Loading the category gives one row per topic, so two rows here.
                view.InitializeTopicsDontSignalAttention(null, category);
                TimeGrid grid = GridOf(view);

                Assert.Equal(2, grid.Topics.Count);
                ITimeEvent shownMeeting = Shown(RowOf(grid, alpha), meeting);
                Assert.NotNull(shownMeeting);
                // With start date categorization, the three-day meeting is shown as a single point
                // at its start time rather than as a span to its end.
                Assert.Equal(PointEventDateType.StartDate, view.EventCategorizationDateType);
                Assert.Equal(new DateTime(2026, 3, 10, 9, 0, 0), shownMeeting.StartDate);
                Assert.Equal(TimeEventType.PointInTime, shownMeeting.Type);
                // A document event appears at its own date on Beta's row; the meeting belongs to
                // Alpha's row only.
                ITimeEvent shownPlan = Shown(RowOf(grid, beta), plan);
                Assert.NotNull(shownPlan);
                Assert.Equal(new DateTime(2026, 2, 1), shownPlan.StartDate);
                Assert.Null(Shown(RowOf(grid, beta), meeting));
            }
        }

        [Fact]
        public void ArrivingEventGoesToItsTopicsRow()
        {
            Category category = new Category("Travel");
            RichTopic paris = new RichTopic("Paris");
            RichTopic rome = new RichTopic("Rome");
            category.Topics.Add(paris);
            category.Topics.Add(rome);

            using (IProviderContentView view = CreateView())
            {
                view.InitializeTopicsDontSignalAttention(null, category);
                TimeGrid grid = GridOf(view);

                TopicEvent flight = Event("Flight", new DateTime(2026, 5, 4, 7, 30, 0), new DateTime(2026, 5, 4, 9, 0, 0));
                rome.Events.Add(flight);
                // The event is added to Rome's list before AccessEvent, and the view is expected
                // to place it on Rome's row and leave Paris's row empty.
                view.AccessEvent(flight);

                Assert.Empty(RowOf(grid, paris).Events);
                ITimeEvent shown = Shown(RowOf(grid, rome), flight);
                Assert.NotNull(shown);
                Assert.Equal(new DateTime(2026, 5, 4, 7, 30, 0), shown.StartDate);

                // the same event handed on again is not shown twice
                view.AccessEvent(flight);
                Assert.Single(RowOf(grid, rome).Events);
            }
        }

        [Fact]
        public void NewTopicOfTheChannelGetsARowAndOthersDoNot()
        {
            Category category = new Category("Friends");
            Category other = new Category("Work");
            category.Topics.Add(new RichTopic("Anna"));

            using (IProviderContentView view = CreateView())
            {
                view.InitializeTopicsDontSignalAttention(null, category);
                TimeGrid grid = GridOf(view);

                RichTopic boss = new RichTopic("Boss");
                other.Topics.Add(boss);
                // Boss belongs to another category, so AccessTopic must leave the grid at its one
                // row.
                view.AccessTopic(boss);
                Assert.Single(grid.Topics);

                RichTopic bob = new RichTopic("Bob");
                bob.Events.Add(Event("Birthday", new DateTime(2026, 7, 1), new DateTime(2026, 7, 1)));
                category.Topics.Add(bob);
                // Bob is in the loaded category, so he gets a row, and his Birthday event comes
                // with it.
                view.AccessTopic(bob);
                Assert.Equal(2, grid.Topics.Count);
                Assert.Single(RowOf(grid, bob).Events);

                // Removing the topic takes away its row and leaves Anna's row in place.
                view.RemoveTopic(bob);
                Assert.Single(grid.Topics);
                Assert.Null(RowOf(grid, bob));
            }
        }

        [Fact]
        public void EndingATopicUpdateBringsItsRowInStep()
        {
            Category category = new Category("Bills");
            RichTopic power = new RichTopic("Power");
            TopicEvent january = Event("January bill", new DateTime(2026, 1, 15), new DateTime(2026, 1, 15));
            power.Events.Add(january);
            category.Topics.Add(power);

            using (IProviderContentView view = CreateView())
            {
                view.InitializeTopicsDontSignalAttention(null, category);
                TimeGrid grid = GridOf(view);

                // rules run on the topic meanwhile: one event comes, one goes
                view.BeginDataUpdate(power);
                TopicEvent february = Event("February bill", new DateTime(2026, 2, 15), new DateTime(2026, 2, 15));
                power.Events.Add(february);
                power.Events.Remove(january);
                // After EndDataUpdate the row must hold exactly the topic's current events:
                // February shown and January gone.
                view.EndDataUpdate(power);

                ITimeTopic row = RowOf(grid, power);
                Assert.Single(row.Events);
                Assert.NotNull(Shown(row, february));
                Assert.Null(Shown(row, january));
            }
        }

        [Fact]
        public void SearchViewShowsOnlyTheFoundTopics()
        {
            Category category = new Category("Projects");
            RichTopic found = new RichTopic("Found");
            category.Topics.Add(found);
            found.Events.Add(Event("Deadline", new DateTime(2026, 9, 30), new DateTime(2026, 9, 30)));
            TopicCollection result = new TopicCollection(new ContentCollection());
            result.Add(found);

            using (IProviderContentView view = CreateView())
            {
                // InitializeTopics with a topic collection instead of a category puts the view in
                // search mode, with a row for each found topic.
                view.InitializeTopics(result);
                TimeGrid grid = GridOf(view);
                Assert.True(view.IsSearchView);
                Assert.Single(grid.Topics);

                RichTopic other = new RichTopic("Other");
                category.Topics.Add(other);
                // Other is in the same category as Found but not in the search result, so no row
                // is added for it.
                view.AccessTopic(other);
                Assert.Single(grid.Topics);
            }
        }

        [Fact]
        public void ScrollBarArrowsMoveTheTimelineOneColumn()
        {
            Category category = new Category("Projects");
            category.Topics.Add(new RichTopic("Alpha"));
            using (IProviderContentView view = CreateView())
            using (Form form = new Form())
            {
                // The view is docked into a form that is shown before the topics are loaded, so
                // its controls have handles and a laid-out size when the scroll bar is used.
                view.UserInterface.Dock = DockStyle.Fill;
                form.Controls.Add(view.UserInterface);
                form.Show();
                view.InitializeTopicsDontSignalAttention(null, category);
                TimeBand band = GridOf(view).TimeBand;
                ScrollBar bar = null;
                // The scroll bar is looked for among the view's direct children only; the last one
                // found is used.
                foreach (Control child in view.UserInterface.Controls)
                {
                    if (child is ScrollBar) bar = (ScrollBar)child;
                }
                DateTime start = band.CurrentDate;

                // the left and right arrows, as Mono's scroll bar runs them
                typeof(ScrollBar).GetMethod("SmallDecrement", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(bar, null);
                // One arrow step must move CurrentDate to what NextDate gives for -1, and the
                // opposite arrow must bring it back to the starting date.
                Assert.Equal(band.NextDate(start, -1), band.CurrentDate);
                typeof(ScrollBar).GetMethod("SmallIncrement", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(bar, null);
                Assert.Equal(start, band.CurrentDate);
            }
        }
    }
}
