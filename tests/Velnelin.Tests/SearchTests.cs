/*
 * Runs the registered search providers against the persistence fixture's database and checks which
 * items they find. Each test stores messages, contacts or topics through the plugins that Open
 * wires up. It then builds a Search from a provider's template, puts condition data in search.Data
 * keyed by the template's own condition objects, and compares the DataIds that
 * template.Provider.Execute returns. Open has to run before any helper, because it fills context_
 * and the process-wide configuration's shell and user. Tests that check what persists call
 * db_.Reopen and then Open again, so the plugins and managers read the reopened database.
 */
using System.Collections.Generic;
using System;
using System.Linq;
using Velnelin.Application.UI.Controls;
using Velnelin.Core;
using Velnelin.Core.Configuration;
using Velnelin.Core.Contacts;
using Velnelin.Core.Search;
using Velnelin.Providers.DataProviders;
using Velnelin.Providers.Persistence.SQLCompact;
using Velnelin.Providers.Persistence.Storage.SQLCompact;
using Velnelin.Providers.Search;
using Xunit;

namespace Velnelin.Tests
{
    /// <summary>
    /// The search providers EntryPoint registers, with the data providers and the persistence they
    /// search through, over the database of the persistence fixture.
    /// </summary>
    [Collection("Persistence")]
    public sealed class SearchTests
    {
        /// <summary>
        /// Shared through the "Persistence" collection, so rows saved by other tests stay in the
        /// database. Each assertion relies on a search word, name or subject that only the rows
        /// saved in that test contain.
        /// </summary>
        private readonly PersistenceFixture db_;
        /// <summary>
        /// Replaced on every Open, so after a Reopen the helpers reach plugins built over the
        /// reopened database rather than the earlier ones.
        /// </summary>
        private IPluginContext context_;

        /// <summary>
        /// xUnit makes a new instance for every test, so Open runs once before each test body.
        /// </summary>
        public SearchTests(PersistenceFixture db)
        {
            db_ = db;
            Open();
        }

        /// <summary>
        /// The plugins as EntryPoint lists them (those that need no user interface), loaded as a
        /// start of the program loads them.
        /// </summary>
        private void Open()
        {
            BugTracker.Hook();
            // The static plugin list is assigned first, then the ConfigurationManager whose
            // PluginContext the tests use is constructed.
            ConfigurationManager.Plugins = ContentPipelineSetup.Plugins();
            context_ = new ConfigurationManager().PluginContext;
            // The new context borrows the fixture's shell and user, so saves and searches through
            // it act for the same user as the fixture's database.
            context_.Shell = db_.Context.Shell;
            context_.CurrentUser = db_.Context.CurrentUser;
            // The folder and search managers work over the process-wide configuration.
            IConfigurationManager global = ConfigurationManager.Instance;
            // Filled only when still null, so a shell or user already set on the global
            // configuration by an earlier Open or test is kept.
            if (global.PluginContext.Shell == null)
                global.PluginContext.Shell = db_.Context.Shell;
            if (global.CurrentUser == null)
                global.CurrentUser = db_.Context.CurrentUser;
        }

        /// <summary>
        /// Asks each search provider in turn and returns the first template that is not null. It
        /// returns null when no provider handles the type, and the callers then fail as soon as
        /// they touch template.Provider.
        /// </summary>
        private ISearchTemplate Template(Type type)
        {
            foreach (ISearchProvider provider in context_.AllPlugins<ISearchProvider>())
            {
                ISearchTemplate template = provider.GetTemplate(type);
                if (template != null)
                    return template;
            }
            return null;
        }

        /// <summary>
        /// Every message gets the same sender and recipient. Unless a sent time is given, it is
        /// sent at 05:06:07 on the day the date test compares against.
        /// </summary>
        private Message SaveMessage(string subject, string body, MessageFlags flags = MessageFlags.None, DateTime? sent = null)
        {
            Message message = new Message();
            // OR-ed into the new message's flags, so any flag the constructor sets stays;
            // MessageFlags.Read marks the message as read for the unread test.
            message.MessageFlags |= flags;
            message.Subject = subject;
            message.From = new MessageRecipient("carol@example.org", "Carol");
            message.To.Add(new MessageRecipient("dave@example.org", "Dave"));
            message.DateSent = sent ?? new DateTime(2024, 3, 4, 5, 6, 7);
            message.Contents.Add(MessageContent.CreatePlainText(body));
            // A message is stored by moving it into the inbox folder through the folder data
            // provider, with null as the first argument; the message searches find it there.
            IFolder inbox = FolderManager.Instance.GetFolder(FolderKind.Inbox);
            context_.GetPlugin<IFolderDataProvider>().Move(null, inbox, message);
            return message;
        }

        /// <summary>
        /// The search the quick search box makes: the typed text in the template's first condition.
        /// </summary>
        private static Velnelin.Core.Search.Search QuickSearch(ISearchTemplate template, string text)
        {
            // The display name built here is what the saved-search test expects as the search
            // folder's name, both before and after reopening.
            Velnelin.Core.Search.Search search = new Velnelin.Core.Search.Search(template, "Messages containing " + text);
            // Takes the template's first condition, whatever field it is; the first test relies on
            // it matching a word that appears only in a message body.
            ISearchCondition condition = template.Conditions[0];
            StringSearchConditionData data = new StringSearchConditionData(condition, new SearchOptions(MatchType.Contains, MatchOptions.None));
            data.String = text;
            // Condition data is keyed by the condition object itself; a condition with no entry in
            // Data plays no part in the search.
            search.Data[condition] = data;
            return search;
        }

        /// <summary>
        /// FoundItems is typed as object, so it is enumerated as a plain IEnumerable and every item
        /// is cast to IDataItem. The ids keep the provider's order, and an item of another type
        /// throws InvalidCastException.
        /// </summary>
        private static Guid[] Ids(object found)
        {
            System.Collections.Generic.List<Guid> ids = new System.Collections.Generic.List<Guid>();
            foreach (IDataItem item in (System.Collections.IEnumerable)found)
                ids.Add(item.DataId);
            return ids.ToArray();
        }

        [Fact]
        public void WordFromOneOfThreeMessagesFindsThatMessageAlone()
        {
            SaveMessage("Garden plans", "The tulips go by the fence.");
            Message wanted = SaveMessage("Trip", "We leave for Quillingham on Monday.");
            SaveMessage("Invoice", "Please pay by Friday.");

            // Template(typeof(IMessage)) picks whichever provider first offers a message template;
            // the test also asserts that its result is an IMessageCollection.
            ISearchTemplate template = Template(typeof(IMessage));
            ISearchResult result = template.Provider.Execute(QuickSearch(template, "Quillingham"));

            Assert.IsAssignableFrom<IMessageCollection>(result.FoundItems);
            Assert.Equal(new Guid[] { wanted.DataId }, Ids(result.FoundItems));
        }

        /// <summary>
        /// The contact is saved under a capitalised last name but searched for in lower case, so
        /// the test expects the name condition to match regardless of case.
        /// </summary>
        [Fact]
        public void ContactIsFoundByName()
        {
            ITransactionalPersistenceProvider persistence = context_.GetPlugin<ITransactionalPersistenceProvider>();
            Contact ada = new Contact();
            ada.PersonalInfo.FirstName = "Ada";
            ada.PersonalInfo.LastName = "Quellbrook";
            // Contacts are saved straight through the transactional persistence provider for the
            // current user rather than by a folder move.
            persistence.Save(context_.CurrentUser, ada);
            Contact charles = new Contact();
            charles.PersonalInfo.FirstName = "Charles";
            charles.PersonalInfo.LastName = "Babbage";
            persistence.Save(context_.CurrentUser, charles);

            ISearchTemplate template = Template(typeof(IContact));
            Velnelin.Core.Search.Search search = new Velnelin.Core.Search.Search(template, "Quellbrook");
            // The name condition is looked up by its search field rather than by position in
            // Conditions.
            ISearchCondition name = template.Conditions.GetBySearchField(ContactSearchFields.Name);
            StringSearchConditionData data = new StringSearchConditionData(name, new SearchOptions(MatchType.Contains));
            data.String = "quellbrook";
            search.Data[name] = data;
            ISearchResult result = template.Provider.Execute(search);

            Assert.Equal(new Guid[] { ada.DataId }, Ids(result.FoundItems));
        }

        [Fact]
        public void SavedSearchAppearsUnderSearchFiltersAndRunsAgainAfterReopen()
        {
            Message wanted = SaveMessage("Choir", "Rehearsal of the Marrowbone anthem.");
            SaveMessage("Choir too", "Rehearsal moved.");
            ISearchTemplate template = Template(typeof(IMessage));
            Velnelin.Core.Search.Search search = QuickSearch(template, "Marrowbone");
            search.Save = true;

            // What the main window does on a search: keep it, then run it.
            new SearchManager().Access(search);
            IFolder shown = null;
            // The loop keeps the last folder whose DataId equals the search Id; shown stays null
            // when none does.
            foreach (IDataItem item in FolderManager.Instance.GetFolder(FolderKind.SearchFolders).Items)
            {
                IFolder folder = item as IFolder;
                if (folder != null && folder.DataId == search.Id)
                    shown = folder;
            }
            Assert.NotNull(shown);
            Assert.Equal(FolderKind.VirtualSearchFolder, shown.Kind);
            Assert.Equal("Messages containing Marrowbone", shown.Name);
            // The folder carries its search in Tag, and running that search must name this same
            // folder object in result.SearchFolder.
            ISearch picked = (ISearch)shown.Tag;
            ISearchResult result = picked.Template.Provider.Execute(picked);
            Assert.Same(shown, result.SearchFolder);
            Assert.Equal(new Guid[] { wanted.DataId }, Ids(result.FoundItems));

            // Reopen and then Open rebuild the plugins over the reopened database, so the search
            // below comes from storage, not from memory.
            db_.Reopen();
            Open();

            ISearch loaded = null;
            // LoadSearches returns every stored search; the one sharing the saved Id must keep its
            // display name and still find only the wanted message.
            foreach (ISearch saved in Utility.Enumerate<ISearch>(context_.GetPlugin<IContentDataProvider>().LoadSearches()))
            {
                if (saved.Id == search.Id)
                    loaded = saved;
            }
            Assert.NotNull(loaded);
            Assert.Equal("Messages containing Marrowbone", loaded.DisplayName);
            result = loaded.Template.Provider.Execute(loaded);
            Assert.Equal(new Guid[] { wanted.DataId }, Ids(result.FoundItems));
        }

        [Fact]
        public void RenamedSavedSearchIsStoredUnderItsNewNameAndNotAsAFolder()
        {
            // The made-up word gives the folder's name and lets Single find exactly one folder
            // with the search's Id.
            Velnelin.Core.Search.Search search = QuickSearch(Template(typeof(IMessage)), "Quokka");
            search.Save = true;
            SearchManager.Instance.Access(search);
            using (UIFolderTree tree = new UIFolderTree())
            {
                tree.Initialize();
                // Single throws unless exactly one folder under the search folders has the
                // search's Id, so a missing or duplicated folder fails here.
                IFolder shown = FolderManager.Instance.GetFolder(FolderKind.SearchFolders).Items.OfType<IFolder>().Single(f => f.DataId == search.Id);
                System.Reflection.BindingFlags flags = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance;
                // The tree's private nodes_ map from folder to tree node is read through
                // reflection to get the node the label edit applies to.
                System.Windows.Forms.TreeNode node = ((Dictionary<IFolder, System.Windows.Forms.TreeNode>)typeof(UIFolderTree).GetField("nodes_", flags).GetValue(tree))[shown];
                // the user types the new name over the folder's
                tree.CreateControl();
                // CreateControl gives the tree its window handle before RenameFolder starts the
                // edit, and the private OnAfterLabelEdit handler is then invoked directly with the
                // new text.
                tree.RenameFolder(shown);
                typeof(UIFolderTree).GetMethod("OnAfterLabelEdit", flags).Invoke(tree, new object[] { null, new System.Windows.Forms.NodeLabelEditEventArgs(node, "Quokka sightings") });
            }
            // After reopening, the stored search must carry the new display name, and no stored
            // folder may have the search's Id.
            db_.Reopen();
            Open();

            Assert.Equal("Quokka sightings", Utility.Enumerate<ISearch>(context_.GetPlugin<IContentDataProvider>().LoadSearches()).Single(s => s.Id == search.Id).DisplayName);
            Assert.DoesNotContain(Utility.Enumerate<IFolder>(db_.LoadFolders()), f => f.DataId == search.Id);
        }

        /// <summary>
        /// The names of the events the Compass tab shows: its search run over the pinned topics.
        /// </summary>
        private static List<string> CompassEvents()
        {
            ISearch compass = SearchManager.Instance.CompassSearch;
            List<string> names = new List<string>();
            foreach (IRichTopic topic in Utility.Enumerate<ITopic>((ITopicCollection)compass.Template.Provider.Execute(compass).FoundItems))
                foreach (ITopicEvent e in topic.Events)
                    names.Add(e.Name);
            return names;
        }

        [Fact]
        public void CompassShowsThePinnedEventsOfItsPeriodAndKeepsAChangedPeriod()
        {
            Category outings = new Category("Outings", "");
            RichTopic club = new RichTopic("Rowing club", "");
            // as the channel view's Pinned menu item sets it
            club.TopicFlags |= TopicFlags.ListPinned;
            TopicEventDescriptor outing = new TopicEventDescriptor("Rowing/Outing", "Outing");
            club.EventDescriptors.Add(outing);
            // Two events, 2 and 20 days ahead, lie on either side of a 7-day window but both
            // inside a 3-week one.
            foreach (int days in new int[] { 2, 20 })
            {
                TopicEvent e = new TopicEvent(TopicEventFlags.None, "Regatta in " + days + " days", "", "");
                e.Descriptor = outing;
                e.Period = new Period(DateTime.Today.AddDays(days), DateTime.Today.AddDays(days));
                club.Events.Add(e);
            }
            outings.Topics.Add(club);
            IContentBus bus = ConfigurationManager.Instance.PluginContext.GetPlugin<IContentBus>();
            // The content bus stores the category with its pinned topic and events, as inbound
            // content would be stored.
            bus.ProcessInboundContent(outings, bus.CreateContext(ContentDirection.Inbound));
            // the period a new database starts with
            CompassPeriod(SearchManager.Instance.CompassSearch).UnitKind = DateRangeUnitKind.Days;
            CompassPeriod(SearchManager.Instance.CompassSearch).Units = 7;
            Assert.Equal(new string[] { "Regatta in 2 days" }, CompassEvents());

            using (CompassOptions options = new CompassOptions())
            {
                // Exactly one DateRange control must be on the options control; Single throws
                // otherwise.
                CompassOptions.DateRange range = options.Controls.OfType<CompassOptions.DateRange>().Single();
                Assert.True(range.Enabled);
                // 3 weeks covers 21 days, so after SaveSettings both the 2-day and the 20-day
                // event are expected.
                range.UnitKind = DateRangeUnitKind.Weeks;
                range.Units = 3;
                Assert.True(options.TimeDomainChanged);
                options.SaveSettings();
            }
            Assert.Equal(new string[] { "Regatta in 2 days", "Regatta in 20 days" }, CompassEvents());

            db_.Reopen();
            Open();

            // A SearchManager made after Reopen and Open returns the Compass search, whose
            // time-domain data must hold the weeks and units that SaveSettings stored.
            ISearch back = new SearchManager().CompassSearch;
            RelativeDateRangeSearchConditionData period = Assert.IsType<RelativeDateRangeSearchConditionData>(
                back.Data[back.Template.Conditions.GetBySearchField(TopicEventSearchFields.TimeDomain)]);
            Assert.Equal(DateRangeUnitKind.Weeks, period.UnitKind);
            Assert.Equal(3, period.Units);
        }

        [Fact]
        public void TopicEventSearchOverChosenTopicsFindsTheirEventsAlone()
        {
            Category clubs = new Category("Clubs", "");
            // Each club gets its own descriptor and one meeting tomorrow, so the 7-day window
            // alone would find both clubs' events.
            foreach (string name in new string[] { "Chess club", "Darts club" })
            {
                RichTopic club = new RichTopic(name, "");
                TopicEventDescriptor meeting = new TopicEventDescriptor(name + "/Meeting", "Meeting");
                club.EventDescriptors.Add(meeting);
                TopicEvent e = new TopicEvent(TopicEventFlags.None, name + " meets", "", "");
                e.Descriptor = meeting;
                e.Period = new Period(DateTime.Today.AddDays(1), DateTime.Today.AddDays(1));
                club.Events.Add(e);
                clubs.Topics.Add(club);
            }
            IContentBus bus = ConfigurationManager.Instance.PluginContext.GetPlugin<IContentBus>();
            bus.ProcessInboundContent(clubs, bus.CreateContext(ContentDirection.Inbound));

            // the Compass's template, over the topics the content bus has just stored
            ISearchTemplate template = SearchManager.Instance.CompassSearch.Template;
            Velnelin.Core.Search.Search search = new Velnelin.Core.Search.Search(template, "Chess club events");
            ISearchCondition period = template.Conditions.GetBySearchField(TopicEventSearchFields.TimeDomain);
            RelativeDateRangeSearchConditionData days = new RelativeDateRangeSearchConditionData(period, new SearchOptions(MatchType.Exact));
            days.UnitKind = DateRangeUnitKind.Days;
            days.Units = 7;
            search.Data[period] = days;
            ISearchCondition topics = template.Conditions.GetBySearchField(TopicEventSearchFields.Topics);
            // The id list names only the first club, so only that club's event may come back even
            // though both fall inside the period.
            IdListSearchConditionData chosen = new IdListSearchConditionData(topics, new SearchOptions(MatchType.Exact, MatchOptions.None));
            // The topic's DataId goes into the list in the string form Utility.IdToString gives
            // it.
            chosen.List.Add(Utility.IdToString(clubs.Topics[0].DataId));
            search.Data[topics] = chosen;

            List<string> names = new List<string>();
            foreach (IRichTopic topic in Utility.Enumerate<ITopic>((ITopicCollection)template.Provider.Execute(search).FoundItems))
                foreach (ITopicEvent e in topic.Events)
                    names.Add(e.Name);
            Assert.Equal(new string[] { "Chess club meets" }, names);
        }

        /// <summary>
        /// The cast throws InvalidCastException when the Compass search's time-domain data is not a
        /// relative date range.
        /// </summary>
        private static RelativeDateRangeSearchConditionData CompassPeriod(ISearch compass)
        {
            return (RelativeDateRangeSearchConditionData)compass.Data[compass.Template.Conditions.GetBySearchField(TopicEventSearchFields.TimeDomain)];
        }

        [Fact]
        public void CompassPeriodChangedInALaterSessionIsKept()
        {
            // Reading CompassSearch once before the first Reopen means the next session starts
            // with a Compass search already in the database.
            Assert.NotNull(new SearchManager().CompassSearch);
            db_.Reopen();
            Open();

            // as CompassOptions.SaveSettings changes the search loaded from the database
            SearchManager later = new SearchManager();
            ISearch loaded = later.CompassSearch;
            CompassPeriod(loaded).UnitKind = DateRangeUnitKind.Months;
            CompassPeriod(loaded).Units = 2;
            // The Data dirty flag is set before Access; the test expects Access to write the
            // changed period of 2 months, which a third session then reads back.
            loaded.DirtyFlags |= SearchDirtyFlags.Data;
            later.Access(loaded);
            db_.Reopen();
            Open();

            RelativeDateRangeSearchConditionData back = CompassPeriod(new SearchManager().CompassSearch);
            Assert.Equal(DateRangeUnitKind.Months, back.UnitKind);
            Assert.Equal(2, back.Units);
        }

        [Fact]
        public void AfterADateSkipsThatWholeDayOnOrBeforeTakesItAndEndingWithMatchesTheTailAlone()
        {
            // The first subject ends twice with the tested ending and is sent on the compared day;
            // the second is sent the following day; the third subject is only three characters
            // long.
            Message sameDay = SaveMessage("Heron notes.qzx.qzx", "Late on the day.");
            Message nextDay = SaveMessage("Heron log", "The day after.", MessageFlags.None, new DateTime(2024, 3, 5, 9, 0, 0));
            SaveMessage("qzx", "Shorter than the ending.");

            ISearchTemplate template = Template(typeof(IMessage));
            Velnelin.Core.Search.Search after = new Velnelin.Core.Search.Search(template, "Heron after the 4th");
            // MatchAll makes every condition apply at once, so the subject condition keeps the
            // third message out of both date searches.
            after.SearchFlags = SearchFlags.MatchAll;
            StringSearchConditionData subject = new StringSearchConditionData(template.Conditions.GetBySearchField(MessageSearchFields.Subject), new SearchOptions(MatchType.Contains));
            subject.String = "Heron";
            after.Data[subject.Condition] = subject;
            DateSearchConditionData sent = new DateSearchConditionData(template.Conditions.GetBySearchField(MessageSearchFields.DateSent), new SearchOptions(MatchType.Greater));
            sent.Date1 = new DateTime(2024, 3, 4);
            after.Data[sent.Condition] = sent;
            // Greater than the compared day leaves out the message sent at 05:06:07 on that day.
            // The comparison is therefore by whole day, and only the next day's message is found.
            Assert.Equal(new Guid[] { nextDay.DataId }, Ids(template.Provider.Execute(after).FoundItems));
            DateSearchConditionData until = new DateSearchConditionData(sent.Condition, new SearchOptions(MatchType.LessOrEqual));
            until.Date1 = new DateTime(2024, 3, 4);
            // Replacing the entry under the same condition swaps the comparison. LessOrEqual then
            // takes the whole compared day, including its 05:06:07 message, and leaves out the
            // next day's message.
            after.Data[sent.Condition] = until;
            Assert.Equal(new Guid[] { sameDay.DataId }, Ids(template.Provider.Execute(after).FoundItems));

            Velnelin.Core.Search.Search ending = new Velnelin.Core.Search.Search(template, "Ending in .qzx");
            StringSearchConditionData tail = new StringSearchConditionData(template.Conditions.GetBySearchField(MessageSearchFields.Subject), new SearchOptions(MatchType.EndsWith));
            // The ending is in upper case and the subjects in lower case; only the first subject
            // ends with it, since the third is shorter than the four-character ending.
            tail.String = ".QZX";
            ending.Data[tail.Condition] = tail;
            Assert.Equal(new Guid[] { sameDay.DataId }, Ids(template.Provider.Execute(ending).FoundItems));
        }

        [Fact]
        public void UnreadConditionFindsTheUnreadMessage()
        {
            // MessageFlags.Read is OR-ed in for the first message only, so the IsUnread condition
            // set to true must find the second message alone.
            SaveMessage("Rookery minutes", "Read already.", MessageFlags.Read);
            Message unread = SaveMessage("Rookery agenda", "Not read yet.");

            ISearchTemplate template = Template(typeof(IMessage));
            Velnelin.Core.Search.Search search = new Velnelin.Core.Search.Search(template, "Unread about the rookery");
            search.SearchFlags = SearchFlags.MatchAll;
            StringSearchConditionData subject = new StringSearchConditionData(template.Conditions.GetBySearchField(MessageSearchFields.Subject), new SearchOptions(MatchType.Contains));
            subject.String = "Rookery";
            search.Data[subject.Condition] = subject;
            BooleanSearchConditionData isUnread = new BooleanSearchConditionData(template.Conditions.GetBySearchField(MessageSearchFields.IsUnread), new SearchOptions(MatchType.Exact));
            isUnread.Boolean = true;
            search.Data[isUnread.Condition] = isUnread;

            Assert.Equal(new Guid[] { unread.DataId }, Ids(template.Provider.Execute(search).FoundItems));
        }

        [Fact]
        public void AttachmentConditionsFindTheMessageWithTheLargeAttachment()
        {
            Message large = new Message();
            large.Subject = "Scans";
            large.Contents.Add(MessageContent.CreatePlainText("The scans."));
            // 300 × 1024 = 307200 bytes is above the limit of 200 × 1024 = 204800, while the other
            // attachment, 2 × 1024 = 2048 bytes, is below it.
            large.Attachments.Add(new MessageAttachment("image/png", "scan.png", new byte[300 * 1024]));
            IFolder inbox = FolderManager.Instance.GetFolder(FolderKind.Inbox);
            context_.GetPlugin<IFolderDataProvider>().Move(null, inbox, large);
            Message small = new Message();
            small.Subject = "Thumbnail";
            small.Contents.Add(MessageContent.CreatePlainText("A thumbnail."));
            small.Attachments.Add(new MessageAttachment("image/png", "thumb.png", new byte[2 * 1024]));
            context_.GetPlugin<IFolderDataProvider>().Move(null, inbox, small);

            // As the Large Mail search asks: has attachments, and they are larger than 200 KB.
            ISearchTemplate template = Template(typeof(IMessage));
            Velnelin.Core.Search.Search search = new Velnelin.Core.Search.Search(template, "Large mail");
            search.SearchFlags = SearchFlags.MatchAll;
            BooleanSearchConditionData hasAttachments = new BooleanSearchConditionData(template.Conditions.GetBySearchField(MessageSearchFields.HasAttachments), new SearchOptions(MatchType.Exact));
            hasAttachments.Boolean = true;
            search.Data[hasAttachments.Condition] = hasAttachments;
            NumericSearchConditionData size = new NumericSearchConditionData(template.Conditions.GetBySearchField(MessageSearchFields.AttachmentSize), new SearchOptions(MatchType.Greater));
            size.Number1 = 200 * 1024;
            search.Data[size.Condition] = size;

            Assert.Equal(new Guid[] { large.DataId }, Ids(template.Provider.Execute(search).FoundItems));
            // With the has-attachments condition removed, the size condition alone must still pick
            // only the large message.
            search.Data.Remove(hasAttachments.Condition);
            Assert.Equal(new Guid[] { large.DataId }, Ids(template.Provider.Execute(search).FoundItems));
        }
    }
}
