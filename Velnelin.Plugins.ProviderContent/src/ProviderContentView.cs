/*
 * Shows a channel's topics, or a search result, as rows of a time grid, with each topic event and
 * document event drawn as a point on its date, and turns mouse, menu and drag actions into events
 * for the shell. Two maps make up the shared state: rows_ goes from topic id to grid row, and
 * events_ goes from content id to drawn event. AddRow, SyncRow, Place and RemoveTopic update both
 * maps together with the grid, so they always describe the same rows. Data arrives first through
 * InitializeTopics and then piecemeal through AccessTopic, AccessEvent and AccessDocumentEvent,
 * and each of these ends with FitDates to adjust the band's date range. The context menu acts on
 * menuTopic_, which is captured at the moment the menu opens.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

using Velnelin.Core;
using Velnelin.Core.Contacts;
using Velnelin.Application.ObjectModel;
using Velnelin.Application.UI.Controls;

namespace Velnelin.Plugins.ProviderContent {

    /// <summary>
    /// The content of a channel tab: one timeline row per topic, with the topic's events and
    /// document events placed on their dates. The row header opens the topic; the main form feeds
    /// new topics and events in through <see cref="IProviderContentView"/>.
    /// </summary>
    public class ProviderContentView : UserControlViewBase, IProviderContentView {

        #region Fields

        /// <summary>
        /// The band draws the date scale and holds the current date and interval; the grid is
        /// linked to it through TimeBand, and the scroll bar through Scrollbar.
        /// </summary>
        private readonly TimeBand band_;
        private readonly TimeGrid grid_;
        private readonly Panel gridPanel_;
        private readonly DevExpress.XtraEditors.HScrollBar scroll_;
        private readonly ContextMenuStrip menu_;
        private readonly ToolTip toolTip_;

        private ToolStripMenuItem miNewTopic_;
        private ToolStripMenuItem miProperties_;
        private ToolStripMenuItem miMail_;
        private ToolStripMenuItem miMap_;
        private ToolStripMenuItem miPin_;
        private ToolStripMenuItem miContacts_;
        private ToolStripMenuItem miEndDate_;
        private ToolStripMenuItem miDays_;
        private ToolStripMenuItem miMonths_;
        private ToolStripMenuItem miYears_;

        private IContentDataProvider provider_;
        private ICategory category_;
        private ITopicCollection searchResult_;
        private bool isSearchView_;
        /// <summary>
        /// False until FitDates first runs after a load; it is reset when another category or a
        /// search is shown, so the next fit resets the range and jumps to the latest event.
        /// </summary>
        private bool datesFitted_;
        /// <summary>
        /// Chooses which end of a topic event's period the event is drawn on; the menu toggles it.
        /// </summary>
        private PointEventDateType dateType_ = PointEventDateType.StartDate;
        /// <summary>
        /// The topic under the pointer when the menu opened, or null on empty space; the menu item
        /// handlers read it when clicked.
        /// </summary>
        private ITopic menuTopic_;
        /// <summary>
        /// Remembers the tooltip text so SetToolTip is called only when the text changes, not on
        /// every mouse move.
        /// </summary>
        private string toolTipText_ = "";

        // rows by topic id, and the timeline events by the id of the topic event or document event
        private readonly Dictionary<Guid, ITimeTopic> rows_ = new Dictionary<Guid, ITimeTopic>();
        private readonly Dictionary<Guid, ITimeEvent> events_ = new Dictionary<Guid, ITimeEvent>();

        /// <summary>
        /// One mark image shared by every instance, created on first use by EventMark.
        /// </summary>
        private static Image eventMark_;

        #endregion

        #region Construction

        public ProviderContentView() {
            band_ = new TimeBand();
            band_.Dock = DockStyle.Top;
            band_.Height = 46;
            band_.Text = "";
            band_.TopForeColor = Color.DimGray;

            grid_ = new TimeGrid();
            grid_.Dock = DockStyle.Top;
            grid_.DefaultGroupHeight = 60;
            grid_.DefaultRowHeight = 20;
            grid_.SizeToParent = true;
            grid_.TimeBand = band_;
            grid_.RowHeaderWidth = 100;
            grid_.BackColor = Color.White;

            gridPanel_ = new Panel();
            gridPanel_.Dock = DockStyle.Fill;
            gridPanel_.BackColor = Color.White;
            gridPanel_.Controls.Add(grid_);

            scroll_ = new DevExpress.XtraEditors.HScrollBar();
            scroll_.Dock = DockStyle.Bottom;
            band_.Scrollbar = scroll_;

            toolTip_ = new ToolTip();
            // BuildMenu has to run before SetInterval below, because SetInterval sets the Checked
            // state of the interval menu items.
            menu_ = BuildMenu();

            // The Fill panel is added first so that WinForms docks it last, into the space the top
            // band and bottom scroll bar leave.
            Controls.Add(gridPanel_);
            Controls.Add(band_);
            Controls.Add(scroll_);

            SetInterval(IntervalType.Day);
            // The view opens with the band moved back three intervals from today, so today is not
            // pinned to the left edge.
            band_.CurrentDate = band_.NextDate(DateTime.Today, -3);

            scroll_.Scroll += new ScrollEventHandler(OnScroll);
            grid_.MouseClick += new MouseEventHandler(OnGridMouseClick);
            grid_.MouseDoubleClick += new MouseEventHandler(OnGridMouseDoubleClick);
            grid_.MouseUp += new MouseEventHandler(OnGridMouseUp);
            grid_.MouseMove += new MouseEventHandler(OnGridMouseMove);
            grid_.DragOver += new DragEventHandler(OnGridDragOver);
            grid_.DragDrop += new DragEventHandler(OnGridDragDrop);
            // The grid creates a header control for each row; hooking ControlAdded lets every
            // header get its mouse and drag handlers.
            grid_.ControlAdded += new ControlEventHandler(OnGridControlAdded);
        }

        private ContextMenuStrip BuildMenu() {
            ContextMenuStrip menu = new ContextMenuStrip();
            // Each item's handler runs at click time, so it acts on whatever menuTopic_ holds
            // then, not on the topic at build time.
            miNewTopic_ = new ToolStripMenuItem("New topic...", null, delegate { OnTopicCreationRequested(); });
            miProperties_ = new ToolStripMenuItem("Edit topic...", null, delegate { OnFunctionClick(menuTopic_, FunctionClicked.Properties); });
            miMail_ = new ToolStripMenuItem("New message", null, delegate { OnFunctionClick(menuTopic_, FunctionClicked.Mail); });
            miMap_ = new ToolStripMenuItem("Show on map", null, delegate { OnFunctionClick(menuTopic_, FunctionClicked.Map); });
            miPin_ = new ToolStripMenuItem("Pinned", null, delegate { OnFunctionClick(menuTopic_, FunctionClicked.Pin); });
            miContacts_ = new ToolStripMenuItem("Topics from contacts...", null, delegate { RequestContactAssociation(); });
            miEndDate_ = new ToolStripMenuItem("Place events by end date", null, delegate {
                // The item flips between start and end dates; ChangeEventCategorizationDateType
                // updates the check mark.
                ChangeEventCategorizationDateType(dateType_ == PointEventDateType.StartDate ? PointEventDateType.EndDate : PointEventDateType.StartDate);
            });
            miDays_ = new ToolStripMenuItem("Days", null, delegate { SetInterval(IntervalType.Day); });
            miMonths_ = new ToolStripMenuItem("Months", null, delegate { SetInterval(IntervalType.Month); });
            miYears_ = new ToolStripMenuItem("Years", null, delegate { SetInterval(IntervalType.Year); });
            menu.Items.AddRange(new ToolStripItem[] {
                miNewTopic_, miProperties_, miMail_, miMap_, miPin_, new ToolStripSeparator(),
                miContacts_, new ToolStripSeparator(),
                miEndDate_, miDays_, miMonths_, miYears_ });
            return menu;
        }

        #endregion

        #region IProviderContentView: topics

        public void InitializeTopics(IContentDataProvider prov, ICategory category) {
            // This does all the loading; the only extra step in this overload is the attention
            // signal afterwards.
            InitializeTopicsDontSignalAttention(prov, category);
            OnSignalAttention();
        }

        public void InitializeTopicsDontSignalAttention(IContentDataProvider provider, ICategory category) {
            Utility.EnsureNotNull(category, "category");
            // Only a switch to a different category resets the fit. Reloading the same category
            // keeps the band where it was, because FitDates then only widens the range.
            if (category_ == null || category_.DataId != category.DataId) {
                datesFitted_ = false;
            }
            provider_ = provider;
            category_ = category;
            isSearchView_ = false;
            searchResult_ = null;
            // Events are loaded before the rows are built, so the SyncRow inside each AddRow
            // already sees them.
            LoadTopicData();
            ShowTopics(category.Topics);
        }

        public void InitializeTopics(ITopicCollection searchResult) {
            isSearchView_ = true;
            searchResult_ = searchResult;
            // Every new search result refits the dates and jumps to its latest event.
            datesFitted_ = false;
            // a search that found nothing shows no topics
            ShowTopics(searchResult != null ? (IEnumerable<ITopic>)searchResult : new ITopic[0]);
        }

        public ITopicCollection SearchResult {
            get { return searchResult_; }
        }

        public bool IsSearchView {
            get { return isSearchView_; }
        }

        public ICategory Category {
            get { return category_; }
        }

        public void AccessTopic(ITopic topic) {
            if (topic == null) {
                return;
            }
            ITimeTopic row;
            bool shown = rows_.TryGetValue(topic.DataId, out row);
            // A search view never checks channel membership: topics it did not find stay hidden,
            // and topics it shows are refreshed in place.
            if (!isSearchView_ && !BelongsHere(topic)) {
                // a topic moved to another channel leaves this one
                if (shown) {
                    RemoveTopic(topic);
                }
                return;
            }
            if (!shown) {
                // a search view shows only what the search found
                if (!isSearchView_) {
                    AddRow(topic);
                    // A new row's events can lie outside the current range, so the dates are
                    // refitted.
                    FitDates();
                }
                return;
            }
            if (!isSearchView_) {
                // Only a channel view swaps in the new topic object; a search view keeps the
                // object from its result.
                row.Tag = topic;
            }
            row.Image = topic.Image;
            TopicControl header = row.UserInterface as TopicControl;
            if (header != null) {
                header.Label = topic.Name;
                header.Image = topic.Image;
                header.InCompass = (topic.TopicFlags & TopicFlags.InCompass) != 0;
            }
            // Refreshes the row's events as well as its header.
            SyncRow(row, topic);
            grid_.Refresh();
        }

        public void RemoveTopic(ITopic topic) {
            ITimeTopic row;
            if (topic == null || !rows_.TryGetValue(topic.DataId, out row)) {
                return;
            }
            // The row's events leave events_ first, so no id is left pointing at a removed row.
            foreach (ITimeEvent te in row.Events) {
                events_.Remove(ContentId(te.Tag));
            }
            // The selection is cleared before the row goes, so the grid does not keep a removed
            // row selected.
            if (grid_.SelectedTopic == row) {
                grid_.SelectedTopic = null;
            }
            rows_.Remove(topic.DataId);
            grid_.Topics.Remove(row);
        }

        public void AccessEvent(ITopicEvent topicEvent) {
            if (topicEvent == null) {
                return;
            }
            ITopic topic = topicEvent.TransientParent;
            ITimeTopic row = RowOf(topic);
            if (row == null) {
                // the event of a topic not shown yet brings its topic along
                if (topic != null) {
                    // AccessTopic adds the whole row, and SyncRow places all its events including
                    // this one. This happens only in a channel view, for a topic that belongs to
                    // the channel.
                    AccessTopic(topic);
                }
                else {
                    // With no parent topic known, only the image of an event already on screen can
                    // change; an event not shown is ignored.
                    UpdateShownEvent(topicEvent.DataId, topicEvent.Image);
                }
                return;
            }
            PlaceEvent(row, topicEvent);
            FitDates();
        }

        public void AccessDocumentEvent(ITopicDocumentEvent topicDocumentEvent) {
            if (topicDocumentEvent == null) {
                return;
            }
            ITopic topic = topicDocumentEvent.Topic;
            ITimeTopic row = RowOf(topic);
            if (row == null) {
                // A document event with no topic is dropped.
                if (topic != null) {
                    AccessTopic(topic);
                }
                return;
            }
            PlaceDocumentEvent(row, topicDocumentEvent);
            FitDates();
        }

        public void UpdateEventState(UpdateEventStateToken token) {
            if (token == null || token.TopicEvent == null) {
                return;
            }
            // A state change only swaps the event's image; its date and text stay as they are.
            UpdateShownEvent(token.TopicEvent.DataId, token.TopicEvent.Image);
        }

        public void EnsureDataPreloaded() {
            if (isSearchView_ || category_ == null) {
                return;
            }
            // Loads the events first, then lets AccessTopic add rows that are missing and resync
            // those already shown. Each call may refit the dates and repaint the grid.
            LoadTopicData();
            foreach (ITopic topic in category_.Topics) {
                AccessTopic(topic);
            }
        }

        #endregion

        #region IProviderContentView: event placement

        public PointEventDateType EventCategorizationDateType {
            get { return dateType_; }
        }

        public event EventCategorizationDateTypeChangingEventHandler EventCategorizationDateTypeChanging;

        /// <summary>
        /// Places the events again on their start or end date, then tells the shell, which may
        /// reload the channel.
        /// </summary>
        private void ChangeEventCategorizationDateType(PointEventDateType newType) {
            // Choosing the current type does nothing, and the change event is not raised.
            if (newType == dateType_) {
                return;
            }
            dateType_ = newType;
            miEndDate_.Checked = newType == PointEventDateType.EndDate;
            // The update bracket sits in try/finally so the grid resumes painting even if a resync
            // throws.
            grid_.BeginUpdate();
            try {
                foreach (ITimeTopic row in grid_.Topics) {
                    ITopic topic = row.Tag as ITopic;
                    if (topic != null) {
                        // Place compares each event's stored date with the newly chosen date, so
                        // every event whose start and end differ is removed and drawn again on its
                        // other date.
                        SyncRow(row, topic);
                    }
                }
            }
            finally {
                grid_.EndUpdate();
            }
            if (EventCategorizationDateTypeChanging != null) {
                // Subscribers hear about the change only after every row has been re-placed.
                EventCategorizationDateTypeChanging(this, newType);
            }
        }

        #endregion

        #region Batch updates

        public void BeginDataUpdate() {
            // Each Begin call must be matched by its End call, or the grid stays in update mode.
            grid_.BeginUpdate();
        }

        public void EndDataUpdate() {
            grid_.EndUpdate();
        }

        public void BeginDataUpdate(ITopic topic) {
            // The topic-specific work happens in the matching EndDataUpdate(topic), which resyncs
            // the topic before painting resumes.
            grid_.BeginUpdate();
        }

        /// <summary>
        /// The topic's events may have changed meanwhile (rules run on it): its row is brought in
        /// step before the grid repaints.
        /// </summary>
        public void EndDataUpdate(ITopic topic) {
            try {
                AccessTopic(topic);
            }
            finally {
                grid_.EndUpdate();
            }
        }

        public void BatchBegin() {
            grid_.BeginUpdate();
        }

        public void BatchEnd() {
            grid_.EndUpdate();
        }

        public void BatchYield() {
            // Ends and restarts the update, so the grid can catch up partway through a long batch
            // while the caller stays inside it.
            grid_.EndUpdate();
            grid_.BeginUpdate();
        }

        #endregion

        #region Rows and events

        private bool BelongsHere(ITopic topic) {
            // Membership is decided by comparing category ids, not objects; a topic with no
            // category never belongs.
            return category_ != null && topic.Category != null && topic.Category.DataId == category_.DataId;
        }

        private ITimeTopic RowOf(ITopic topic) {
            ITimeTopic row;
            if (topic != null && rows_.TryGetValue(topic.DataId, out row)) {
                return row;
            }
            return null;
        }

        /// <summary>
        /// Loads the events and document events of the channel's topics that are not loaded yet.
        /// </summary>
        private void LoadTopicData() {
            if (provider_ == null || category_ == null) {
                return;
            }
            DataFilter filter = new DataFilter();
            foreach (ITopic topic in category_.Topics) {
                // A topic that fails to refresh is logged and skipped, so the remaining topics
                // still load.
                try {
                    provider_.RefreshTopic(topic, filter);
                }
                catch (Exception e) {
                    BugTracker.Logger.ErrorFormat("Exception caught: {0}", e.ToString());
                }
            }
        }

        private void ShowTopics(IEnumerable<ITopic> topics) {
            grid_.BeginUpdate();
            try {
                // Both the selection and the two maps are cleared together with the grid rows, so
                // nothing refers to a removed row.
                grid_.SelectedTopic = null;
                grid_.Topics.Clear();
                rows_.Clear();
                events_.Clear();
                foreach (ITopic topic in topics) {
                    // Null entries and repeated ids are skipped; the first occurrence of a topic
                    // gets the row.
                    if (topic != null && !rows_.ContainsKey(topic.DataId)) {
                        AddRow(topic);
                    }
                }
            }
            finally {
                grid_.EndUpdate();
            }
            // FitDates runs after EndUpdate, so the band adjusts once for the whole list.
            FitDates();
        }

        private void AddRow(ITopic topic) {
            TimeTopic row = grid_.CreateTopic();
            row.Tag = topic;
            row.Image = topic.Image;
            // The row is registered under the topic's id before its events are placed.
            rows_[topic.DataId] = row;
            grid_.Topics.Add(row);
            SyncRow(row, topic);
        }

        /// <summary>
        /// Brings the row's events in step with the topic: gone ones leave, new ones come, moved
        /// ones move.
        /// </summary>
        private void SyncRow(ITimeTopic row, ITopic topic) {
            IRichTopic rich = topic as IRichTopic;
            // Used as a set of the ids the topic holds now; the bool values carry no meaning.
            Dictionary<Guid, bool> current = new Dictionary<Guid, bool>();
            if (rich != null) {
                foreach (ITopicEvent topicEvent in rich.Events) {
                    current[topicEvent.DataId] = true;
                }
                foreach (ITopicDocumentEvent documentEvent in rich.DocumentEvents) {
                    current[documentEvent.DataId] = true;
                }
            }
            // Stale events are collected first, because removing them from row.Events while
            // enumerating it would break the loop.
            List<ITimeEvent> gone = new List<ITimeEvent>();
            foreach (ITimeEvent te in row.Events) {
                // A tag that is not an IDataItem gives Guid.Empty, which no current id matches, so
                // such an event is removed.
                if (!current.ContainsKey(ContentId(te.Tag))) {
                    gone.Add(te);
                }
            }
            foreach (ITimeEvent te in gone) {
                events_.Remove(ContentId(te.Tag));
                row.Events.Remove(te);
            }
            // A topic that is not an IRichTopic has an empty id set, so every event on its row was
            // removed above and none is placed.
            if (rich == null) {
                return;
            }
            // Place updates events whose row and date are unchanged, re-creates moved ones and
            // adds new ones.
            foreach (ITopicEvent topicEvent in rich.Events) {
                PlaceEvent(row, topicEvent);
            }
            foreach (ITopicDocumentEvent documentEvent in rich.DocumentEvents) {
                PlaceDocumentEvent(row, documentEvent);
            }
        }

        /// <summary>
        /// The date a topic event is shown on: the start or the end of its period.
        /// </summary>
        private DateTime EventDate(ITopicEvent topicEvent) {
            IPeriod period = topicEvent.Period;
            if (period == null) {
                // An event with no period gets MinValue, and PlaceEvent skips it.
                return DateTime.MinValue;
            }
            // For a period from 1 March to 15 March, the event sits on 1 March by default and on
            // 15 March when end dates are chosen.
            return dateType_ == PointEventDateType.EndDate ? period.End : period.Start;
        }

        private void PlaceEvent(ITimeTopic row, ITopicEvent topicEvent) {
            DateTime date = EventDate(topicEvent);
            if (date == DateTime.MinValue) {
                return;
            }
            Place(row, topicEvent.DataId, topicEvent, date, topicEvent.Name, topicEvent.Image);
        }

        private void PlaceDocumentEvent(ITimeTopic row, ITopicDocumentEvent documentEvent) {
            string name = documentEvent.Name;
            // A document with no name shows its file name: a path ending in "plan.pdf" shows as
            // "plan.pdf".
            if (String.IsNullOrEmpty(name) && !String.IsNullOrEmpty(documentEvent.FilePath)) {
                name = System.IO.Path.GetFileName(documentEvent.FilePath);
            }
            // Document events pass no image, so they always get the default mark, and their date
            // is used without the MinValue check that topic events get.
            Place(row, documentEvent.DataId, documentEvent, documentEvent.EventDate, name, null);
        }

        private void Place(ITimeTopic row, Guid id, object content, DateTime date, string description, Image image) {
            ITimeEvent te;
            if (events_.TryGetValue(id, out te)) {
                // On the same row and date, only the tag, text and image change in place; the
                // drawn event is kept.
                if (te.Topic == row && te.StartDate == date) {
                    te.Tag = content;
                    te.Description = description;
                    te.Image = image != null ? image : EventMark;
                    return;
                }
                // moved to another date or topic: it is placed anew
                te.Topic.Events.Remove(te);
                events_.Remove(id);
            }
            // Events are points in time, so the start and end are the same date.
            te = row.CreateEvent(TimeEventType.PointInTime, date, date);
            te.Tag = content;
            te.Description = description;
            te.Image = image != null ? image : EventMark;
            events_[id] = te;
        }

        private void UpdateShownEvent(Guid id, Image image) {
            ITimeEvent te;
            if (events_.TryGetValue(id, out te)) {
                te.Image = image != null ? image : EventMark;
                grid_.Refresh();
            }
        }

        private static Guid ContentId(object content) {
            IDataItem item = content as IDataItem;
            // Content that is not an IDataItem maps to Guid.Empty.
            return item != null ? item.DataId : Guid.Empty;
        }

        /// <summary>
        /// Mark of an event whose descriptor has no image.
        /// </summary>
        private static Image EventMark {
            get {
                if (eventMark_ == null) {
                    // A 16x16 filled circle, drawn once and then reused.
                    Bitmap bmp = new Bitmap(16, 16);
                    using (Graphics g = Graphics.FromImage(bmp)) {
                        g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                        g.FillEllipse(Brushes.SteelBlue, 3, 3, 10, 10);
                        g.DrawEllipse(Pens.Navy, 3, 3, 10, 10);
                    }
                    eventMark_ = bmp;
                }
                return eventMark_;
            }
        }

        /// <summary>
        /// The dates the scroll bar covers: a month before the first event (or today) to a year
        /// after the last one. The first fit after loading also shows the latest events.
        /// </summary>
        private void FitDates() {
            // Both ends start at today, so the range always contains today even with no events.
            DateTime first = DateTime.Today;
            DateTime last = DateTime.Today;
            foreach (ITimeEvent te in events_.Values) {
                if (te.StartDate < first) first = te.StartDate;
                if (te.EndDate > last) last = te.EndDate;
            }
            // With events from 10 Feb to 5 Jun and today on 1 May, first is 10 Feb and last is 5
            // Jun, so min is 10 Jan and max is 5 Jun of the next year.
            DateTime min = first.AddMonths(-1);
            DateTime max = last.AddYears(1);
            // After the first fit the range only grows, so removing events never narrows it.
            // Before the first fit, both ends are set outright.
            if (band_.MinDate > min || !datesFitted_) band_.MinDate = min;
            if (band_.MaxDate < max || !datesFitted_) band_.MaxDate = max;
            if (!datesFitted_) {
                datesFitted_ = true;
                DateTime latest = DateTime.MinValue;
                foreach (ITimeEvent te in events_.Values) {
                    if (te.StartDate > latest) latest = te.StartDate;
                }
                // The focus is the latest event only when it lies before today; future events, or
                // no events at all, focus on today.
                DateTime focus = latest > DateTime.MinValue && latest < DateTime.Today ? latest : DateTime.Today;
                band_.CurrentDate = band_.NextDate(TimeHelper.UniformDate(focus, band_.IntervalType, false), -3);
            }
        }

        private void SetInterval(IntervalType interval) {
            switch (interval) {
                case IntervalType.Month:
                    band_.DateFormat = "MMM";
                    band_.TopDateFormat = "yyyy";
                    break;
                case IntervalType.Year:
                    band_.DateFormat = "yyyy";
                    band_.TopDateFormat = "yyyy";
                    break;
                default:
                    band_.DateFormat = "ddd d";
                    band_.TopDateFormat = "MMMM yyyy";
                    break;
            }
            // The current date is read before the interval changes and then passed through
            // TimeHelper.UniformDate for the new interval.
            DateTime current = band_.CurrentDate;
            band_.IntervalType = interval;
            band_.CurrentDate = TimeHelper.UniformDate(current, interval, false);
            // Exactly one interval item ends up checked.
            miDays_.Checked = interval == IntervalType.Day;
            miMonths_.Checked = interval == IntervalType.Month;
            miYears_.Checked = interval == IntervalType.Year;
            grid_.Refresh();
        }

        #endregion

        #region Mouse, menu and drag and drop

        private ITopic TopicAt(Point clientPoint, out object hit) {
            ITimeTopic row = null;
            // GetObjectAtPoint fills in the row through the ref argument and returns what lies
            // under the point. The topic is null off any row, or when the row's tag is not a
            // topic.
            hit = grid_.GetObjectAtPoint(clientPoint, ref row);
            return row != null ? row.Tag as ITopic : null;
        }

        private ITopic TopicOfHeader(object sender) {
            Control control = sender as Control;
            // The sender may be a child control of the header, so the loop climbs the parents to
            // the header. The header is then matched to its row by reference with a linear scan.
            while (control != null && !(control is TopicControl)) {
                control = control.Parent;
            }
            if (control == null) {
                return null;
            }
            foreach (ITimeTopic row in grid_.Topics) {
                if (row.UserInterface == control) {
                    return row.Tag as ITopic;
                }
            }
            return null;
        }

        private void SelectTopic(ITopic topic) {
            ITimeTopic row = RowOf(topic);
            grid_.SelectedTopic = row;
        }

        private void OnGridMouseClick(object sender, MouseEventArgs e) {
            object hit;
            ITopic topic = TopicAt(e.Location, out hit);
            // A click on empty space clears the selection, because RowOf(null) returns null.
            SelectTopic(topic);
            // clicked events are selected, the others not
            ITimeEventGroup group = hit as ITimeEventGroup;
            foreach (ITimeEvent te in events_.Values) {
                // Every drawn event is reset, and only the events in the clicked group become
                // selected.
                te.Selected = group != null && group.Events.Contains(te);
            }
            grid_.Refresh();
            if (e.Button == MouseButtons.Right) {
                ShowMenu(topic, grid_, e.Location);
            }
            else if (topic != null) {
                OnContentClick(topic);
            }
        }

        private void OnGridMouseDoubleClick(object sender, MouseEventArgs e) {
            object hit;
            ITopic topic = TopicAt(e.Location, out hit);
            ITimeEventGroup group = hit as ITimeEventGroup;
            // A document opens only when the clicked group holds exactly one event and that event
            // is a document event.
            ITopicDocumentEvent document = group != null && group.Events.Count == 1 ? group.Events[0].Tag as ITopicDocumentEvent : null;
            if (topic == null) {
                // A double click off any row asks for a new topic; OnTopicCreationRequested
                // ignores the request in a search view.
                OnTopicCreationRequested();
            }
            else if (document != null) {
                OpenDocument(document.FilePath);
            }
            else if (hit is ITimeEvent || e.X < grid_.RowHeaderWidth) {
                OnContentDoubleClick(topic);
            }
            else {
                // On empty row space the date under the pointer is passed on. If there is no date,
                // or the date is today in the day view, the current time is used instead, so the
                // request carries a time of day.
                DateTime date = band_.DateAtX(e.X);
                if (date == DateTime.MinValue) {
                    date = DateTime.Now;
                }
                else if (band_.IntervalType == IntervalType.Day && date.Date == DateTime.Today) {
                    date = DateTime.Now;
                }
                if (EmptyContentSpaceDoubleClick != null) {
                    EmptyContentSpaceDoubleClick(this, new EmptyContentSpaceDoubleClickEventArgs(topic, this, date));
                }
            }
        }

        private void OnGridMouseUp(object sender, MouseEventArgs e) {
            object hit;
            ITopic topic = TopicAt(e.Location, out hit);
            if (ContentMouseUp != null) {
                ContentMouseUp(this, new ContentMouseUpEventArgs(e, topic));
            }
        }

        private void OnGridMouseMove(object sender, MouseEventArgs e) {
            object hit;
            // The return value is not needed here; only the object under the pointer matters.
            TopicAt(e.Location, out hit);
            string text = "";
            ITimeEventGroup group = hit as ITimeEventGroup;
            if (group != null) {
                StringBuilder sb = new StringBuilder();
                foreach (ITimeEvent te in group.Events) {
                    if (sb.Length > 0) sb.Append("\r\n");
                    // One line per event in the group, giving its date in "g" format and then its
                    // description.
                    sb.AppendFormat("{0:g}  {1}", te.StartDate, te.Description);
                }
                text = sb.ToString();
            }
            if (text != toolTipText_) {
                toolTipText_ = text;
                toolTip_.SetToolTip(grid_, text);
            }
        }

        private void OnGridDragOver(object sender, DragEventArgs e) {
            object hit;
            // DragEventArgs gives screen coordinates, so they are converted to grid coordinates
            // before the hit test.
            ITopic topic = TopicAt(grid_.PointToClient(new Point(e.X, e.Y)), out hit);
            if (ContentDragOver != null) {
                ContentDragOver(this, new ContentDragEventArgs(e, topic));
            }
        }

        private void OnGridDragDrop(object sender, DragEventArgs e) {
            object hit;
            ITopic topic = TopicAt(grid_.PointToClient(new Point(e.X, e.Y)), out hit);
            if (ContentDragDrop != null) {
                ContentDragDrop(this, new ContentDragEventArgs(e, topic));
            }
        }

        /// <summary>
        /// The grid makes a header control for each row; clicks, double clicks, the menu and drops
        /// on it concern the row's topic.
        /// </summary>
        private void OnGridControlAdded(object sender, ControlEventArgs e) {
            TopicControl header = e.Control as TopicControl;
            if (header == null) {
                return;
            }
            HookHeaderPart(header);
            // The header and its direct children are hooked; deeper descendants get no handlers.
            foreach (Control part in header.Controls) {
                HookHeaderPart(part);
            }
            // dropped children hand their drop on to the header
            header.DragDrop += new DragEventHandler(OnHeaderDragDrop);
        }

        private void HookHeaderPart(Control part) {
            part.MouseClick += new MouseEventHandler(OnHeaderMouseClick);
            part.MouseDoubleClick += new MouseEventHandler(OnHeaderMouseDoubleClick);
            part.MouseUp += new MouseEventHandler(OnHeaderMouseUp);
            part.DragOver += new DragEventHandler(OnHeaderDragOver);
        }

        private void OnHeaderMouseClick(object sender, MouseEventArgs e) {
            ITopic topic = TopicOfHeader(sender);
            SelectTopic(topic);
            if (e.Button == MouseButtons.Right) {
                ShowMenu(topic, (Control)sender, e.Location);
            }
            else if (topic != null) {
                OnContentClick(topic);
            }
        }

        private void OnHeaderMouseDoubleClick(object sender, MouseEventArgs e) {
            ITopic topic = TopicOfHeader(sender);
            if (topic != null) {
                OnContentDoubleClick(topic);
            }
        }

        private void OnHeaderMouseUp(object sender, MouseEventArgs e) {
            if (ContentMouseUp != null) {
                ContentMouseUp(this, new ContentMouseUpEventArgs(e, TopicOfHeader(sender)));
            }
        }

        private void OnHeaderDragOver(object sender, DragEventArgs e) {
            if (ContentDragOver != null) {
                ContentDragOver(this, new ContentDragEventArgs(e, TopicOfHeader(sender)));
            }
        }

        private void OnHeaderDragDrop(object sender, DragEventArgs e) {
            if (ContentDragDrop != null) {
                ContentDragDrop(this, new ContentDragEventArgs(e, TopicOfHeader(sender)));
            }
        }

        /// <summary>
        /// A linked document opens in the program the shell opens such files with.
        /// </summary>
        private void OpenDocument(string path) {
            try {
                Process.Start(path);
            }
            catch (Exception e) {
                BugTracker.Logger.ErrorFormat("Exception caught: {0}", e.ToString());
                MessageBox.Show(this, "Unable to open the document " + path, "Velnelin - Information", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        private void ShowMenu(ITopic topic, Control control, Point location) {
            // Opened on empty space, menuTopic_ is null, and OnFunctionClick then ignores the
            // topic items.
            menuTopic_ = topic;
            bool onTopic = topic != null;
            miNewTopic_.Visible = !isSearchView_;
            miContacts_.Visible = !isSearchView_;
            miProperties_.Enabled = onTopic;
            miMail_.Enabled = onTopic && topic.LinkedContact != null;
            miMap_.Enabled = onTopic && topic.LinkedContact != null;
            // Pinning is offered only for RichTopic instances; the check mark follows the
            // ListPinned flag.
            miPin_.Enabled = onTopic && topic is RichTopic;
            miPin_.Checked = onTopic && (topic.TopicFlags & TopicFlags.ListPinned) != 0;
            menu_.Show(control, location);
        }

        private void OnScroll(object sender, ScrollEventArgs e) {
            // The bar still holds the old value here (Mono gives no OldValue); the band sets the
            // bar's range and value anew for its new date, which the bar then keeps.
            int delta = e.NewValue - scroll_.Value;
            if (delta != 0) {
                // For example, with the bar at 10 and a new value of 12, the band moves two steps
                // forward, and e.NewValue is then set to the value the band gave the bar.
                band_.CurrentDate = band_.NextDate(band_.CurrentDate, delta);
                e.NewValue = scroll_.Value;
            }
        }

        /// <summary>
        /// Asks for contacts to make topics of, through the contact selection view.
        /// </summary>
        private void RequestContactAssociation() {
            // Without a shell there is no contact dialog to open, so nothing happens.
            if (shell_ == null) {
                return;
            }
            IContact[] contacts = null;
            try {
                IViewRepository repository = shell_.ConfigurationManager.PluginContext.GetPlugin<IViewRepository>();
                IContactSelectionView view = repository.CreateView<IContactSelectionView>();
                view.Initialize(shell_);
                view.MultiSelectMode = true;
                using (Form dlg = Utility.CreateDialog(view.UserInterface, "Select contacts", WindowFlags.Resizeable)) {
                    dlg.ShowDialog(shell_.MainWindow);
                    // Contacts are taken only when the view reports OK; the using block disposes
                    // the dialog either way.
                    if (view.DialogResult == DialogResult.OK) {
                        contacts = view.ContactsForAssociation;
                    }
                }
            }
            catch (Exception e) {
                BugTracker.Logger.ErrorFormat("Exception caught: {0}", e.ToString());
                MessageBox.Show(this, "The contact list is not available.", "Velnelin", MessageBoxButtons.OK, MessageBoxIcon.Information);
                // After a failure no association event is raised.
                return;
            }
            // The event is raised only when at least one contact was chosen.
            if (contacts != null && contacts.Length > 0 && ContactAssociationRequested != null) {
                ContactAssociationRequested(this, new ContactAssociationEventArgs(contacts));
            }
        }

        #endregion

        #region Event raisers

        private void OnContentClick(ITopic topic) {
            if (ContentClick != null) {
                ContentClick(this, new ContentClickEventArgs(topic, this));
            }
        }

        private void OnContentDoubleClick(ITopic topic) {
            if (ContentDoubleClick != null) {
                ContentDoubleClick(this, new ContentDoubleClickEventArgs(topic, this));
            }
        }

        private void OnFunctionClick(ITopic topic, FunctionClicked function) {
            // Function clicks without a topic, such as those from a menu opened on empty space,
            // are dropped.
            if (topic != null && ContentFunctionClick != null) {
                ContentFunctionClick(this, new ContentFunctionClickEventArgs(topic, this, function));
            }
        }

        private void OnTopicCreationRequested() {
            // A search view never asks for new topics.
            if (!isSearchView_ && TopicCreationRequested != null) {
                TopicCreationRequested(this, EventArgs.Empty);
            }
        }

        public event EventHandler<ContentDragEventArgs> ContentDragOver;
        public event EventHandler<ContentDragEventArgs> ContentDragDrop;
        public event EventHandler<ContentMouseUpEventArgs> ContentMouseUp;
        public event EventHandler<ContentDoubleClickEventArgs> ContentDoubleClick;
        public event EventHandler<ContentFunctionClickEventArgs> ContentFunctionClick;
        public event EventHandler<ContentClickEventArgs> ContentClick;
        public event EventHandler<EmptyContentSpaceDoubleClickEventArgs> EmptyContentSpaceDoubleClick;
        public event EventHandler<ContactAssociationEventArgs> ContactAssociationRequested;
        public event EventHandler TopicCreationRequested;

        #endregion

        protected override void OnFocusView() {
            grid_.Focus();
        }

        protected override void Dispose(bool disposing) {
            if (disposing) {
                // The menu and tooltip are not in Controls, so they are disposed here; the base
                // class disposes the child controls.
                menu_.Dispose();
                toolTip_.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
