/*
 * Runs rules, categories, topics and mail through the content bus the way received mail reaches
 * it, then reopens the database and checks what was stored. Rules and topic trees are received
 * first so the bus saves and knows them, and only then are messages received. Receive gives each
 * item a fresh inbound context and fails the test on any collected exception. Forget runs in
 * finally blocks so rules never stay behind for later tests in the shared "Persistence"
 * collection. LoadTopic reads a topic back the way start-up does, and the second class runs
 * body-parse scripts on TextParser alone, with no database.
 */
using System;
using System.Collections.Generic;
using Velnelin.Core;
using Velnelin.Core.Configuration;
using Velnelin.Core.TextParsing;
using Velnelin.Core.Topics;
using Xunit;

namespace Velnelin.Tests
{
    /// <summary>
    /// The rules engine as received mail meets it: rules that enter the content bus are saved and
    /// known, and each received message runs them over the real database.
    /// </summary>
    [Collection("Persistence")]
    public sealed class RulesEngineTests
    {
        /// <summary>
        /// Shared fixture for the whole collection; Reopen, LoadFolders and Context are used to
        /// read results back from storage rather than from the objects the test built.
        /// </summary>
        readonly PersistenceFixture db_;
        readonly IPluginContext context_;
        readonly IContentBus bus_;

        public RulesEngineTests(PersistenceFixture db)
        {
            db_ = db;
            // The bus comes from a pipeline configured over the same fixture, so what the rules do
            // lands in the database the asserts later reopen.
            context_ = ContentPipelineSetup.Configure(db).PluginContext;
            bus_ = context_.GetPlugin<IContentBus>();
        }

        /// <summary>
        /// Adds the single condition first and then the actions in the order given; tests read
        /// actions back by index, so that order is part of what they check.
        /// </summary>
        static Rule InboundRule(string name, IRuleCondition condition, params IRuleAction[] actions)
        {
            Rule rule = new Rule(name, "");
            rule.Direction = ContentDirection.Inbound;
            rule.SupportedContentType = VelnelinContentTypes.Message;
            rule.Add(condition);
            foreach (IRuleAction action in actions)
                rule.Add(action);
            return rule;
        }

        /// <summary>
        /// From and Sender carry the same address, so both sender-based and from-based conditions
        /// match it, and the mail gets fixed sent and received dates and one plain-text part
        /// holding the body.
        /// </summary>
        static Message Received(string from, string subject, string body)
        {
            Message message = new Message();
            message.Subject = subject;
            message.From = new MessageRecipient(from, "");
            message.Sender = new MessageRecipient(from, "");
            message.DateSent = new DateTime(2024, 3, 4, 5, 6, 7);
            message.DateReceived = new DateTime(2024, 3, 4, 5, 7, 0);
            message.Contents.Add(MessageContent.CreatePlainText(body));
            return message;
        }

        /// <summary>
        /// A new context per item keeps exceptions from one item out of the next, and the empty
        /// check turns any exception the bus collected into a test failure at the item that caused
        /// it.
        /// </summary>
        void Receive(IContent content)
        {
            IContentProcessorContext processing = bus_.CreateContext(ContentDirection.Inbound);
            bus_.ProcessInboundContent(content, processing);
            Assert.Empty(processing.Exceptions);
        }

        /// <summary>
        /// Removes each rule from the metadata repository by the string form of its DataId, so the
        /// rule stops acting on mail in later tests.
        /// </summary>
        void Forget(params IRule[] rules)
        {
            foreach (IRule rule in rules)
                context_.GetPlugin<ContentMetaDataRepository>().Rules.RemoveById(Utility.IdToString(rule.DataId));
        }

        [Fact]
        public void ReceivedMailIsMovedCopiedColouredDeletedAndPurgedByRules()
        {
            // Both target folders are handed to the provider before the rules naming them are
            // received, so the folder DataIds exist to be stored with the rule actions and
            // compared after reload.
            IFolder inbox = FolderManager.Instance.GetFolder(FolderKind.Inbox);
            Folder receipts = new Folder("Receipts", FolderKind.UserDefined);
            Folder archive = new Folder("Archive", FolderKind.UserDefined);
            FolderManager.Instance.Provider.Move(receipts, inbox);
            FolderManager.Instance.Provider.Move(archive, inbox);
            // The copy action gets its target through State rather than a constructor argument;
            // after reload the same State is read back through IStatefulRulePart.
            MessageActionCopyToFolder copy = new MessageActionCopyToFolder();
            copy.State = archive;
            // Action order is move, copy, colour; the reload check expects the move target at
            // Actions[0] and the copy target at Actions[1].
            Rule file = InboundRule("File receipts", new MessageSenderCondition("orders@shop.test"),
                new MessageActionMoveToFolder(receipts), copy, new MessageActionChangeColor(0x0000ff));
            Rule delete = InboundRule("Drop newsletters", new MessageBodyMatchCondition("unsubscribe"), new MessageActionDelete());
            Rule purge = InboundRule("Purge spam", new MessageSubjectCondition("WINNER"), new MessageActionPurge());
            try
            {
                // The rules go in before any mail, so each message below meets all three.
                Receive(file);
                Receive(delete);
                Receive(purge);

                // Each message matches exactly one rule: the receipt by its sender, the newsletter
                // because its body contains "unsubscribe", the winner because its subject contains
                // "WINNER".
                Message receipt = Received("orders@shop.test", "Receipt 7", "Paid: 12.50");
                Message newsletter = Received("news@letters.test", "Monthly news", "Read on.\nTo unsubscribe reply STOP.");
                Message winner = Received("lucky@prize.test", "You are a WINNER", "Claim now.");
                Receive(receipt);
                Receive(newsletter);
                Receive(winner);
            }
            finally
            {
                Forget(file, delete, purge);
            }

            // Reopening makes every assert below read stored data instead of in-memory objects.
            db_.Reopen();

            IFolderCollection folders = db_.LoadFolders();
            // The moved receipt carries the colour; the copy in Archive keeps subject and body, so
            // both are full messages.
            IMessage filed = Assert.Single(Messages(folders.FindFolder(receipts.DataId)));
            Assert.Equal("Receipt 7", filed.Subject);
            Assert.Equal(0x0000ff, filed.Color);
            IMessage copied = Assert.Single(Messages(folders.FindFolder(archive.DataId)));
            Assert.Equal("Receipt 7", copied.Subject);
            Assert.Equal("Paid: 12.50", copied.Contents[0].Data);
            List<string> inInbox = Subjects(folders.FindFolder(FolderKind.Inbox));
            Assert.DoesNotContain("Receipt 7", inInbox);
            Assert.DoesNotContain("Monthly news", inInbox);
            Assert.DoesNotContain("You are a WINNER", inInbox);
            // Delete and purge differ here: the deleted newsletter ends in DeletedItems, while the
            // purged winner is in neither that folder nor the inbox.
            Assert.Contains("Monthly news", Subjects(folders.FindFolder(FolderKind.DeletedItems)));
            Assert.DoesNotContain("You are a WINNER", Subjects(folders.FindFolder(FolderKind.DeletedItems)));
            // the rules come back with their parts' settings
            IRule fileBack = null;
            // Rules are loaded with an empty filter and the saved one is picked by DataId, so
            // other stored rules do not matter.
            foreach (IRule rule in db_.Context.GetPlugin<IContentDataProvider>().LoadRules(new DataFilter()))
                if (rule.DataId == file.DataId)
                    fileBack = rule;
            Assert.NotNull(fileBack);
            // Parts come back as their interfaces; the word list keeps the sender address, and the
            // folder states keep the DataIds of Receipts and Archive.
            Assert.Contains("orders@shop.test", ((IRulePartWithWordList)fileBack.Conditions[0]).WordList);
            Assert.Equal(receipts.DataId, ((IFolder)((IStatefulRulePart)fileBack.Actions[0]).State).DataId);
            Assert.Equal(archive.DataId, ((IFolder)((IStatefulRulePart)fileBack.Actions[1]).State).DataId);
        }

        List<IMessage> Messages(IFolder folder)
        {
            // Loads one folder's messages through the message data provider and copies them into a
            // list so Assert.Single and ConvertAll can use them.
            return new List<IMessage>(Utility.Enumerate(db_.Context.GetPlugin<IMessageDataProvider>().LoadFolderMessages(folder, true)));
        }

        List<string> Subjects(IFolder folder)
        {
            // Subjects only, so asserts can check which messages a folder holds without comparing
            // whole messages.
            return Messages(folder).ConvertAll(delegate(IMessage m) { return m.Subject; });
        }

        /// <summary>
        /// 'ref' and 'flight' are required; the booking reference is read once into ref_, and each
        /// loop round copies it into ref, which is why every event gets the same group key. Seat is
        /// optional inside the loop and courier is optional after it, and the seven event_info
        /// values fill in name, description, group key, dates and the date format.
        /// </summary>
        const string FlightScript = @"
'ref' required
'flight' required

    'flight'                                    # event count variable
    'Flight $(flight): $(from) - $(to)'         # name
    '$(from) to $(to), seat $(seat)'            # description
    '$(ref)'                                    # group key
    '$(dep)'                                    # start date
    '$(arr)'                                    # end date
    'MMM d HH:mm'                               # date parse format
        event_info
'Flight $(flight)' '$(from) - $(to)' item_info
    '$(flight)' 'Flight' field
    '$(from)' 'From' field
    '$(to)' 'To' field
    '$(seat)' 'Seat' field
    '$(courier)' 'Courier' field

'Booking reference:' skip ws read_word 'ref_' assign
{
    'ref_' top 'ref' assign
    |
        'Flight:' skip ws read_word 'flight' assign
        'From:' skip ws read_to_eol trim 'from' assign
        'To:' skip ws read_to_eol trim 'to' assign
        'Departs:' skip ws read_to_eol trim 'dep' assign
        'Arrives:' skip ws read_to_eol trim 'arr' assign
        [ 'Seat:' skip ws read_to_eol trim 'seat' assign ]
    |
}
[ 'Tickets go by' skip ws read_word 'courier' assign ]
";

        /// <summary>
        /// Three flights in CRLF text: the first From line has extra spaces for trim to remove, the
        /// last flight has no Seat line, and "Courier-mail" follows the loop.
        /// </summary>
        const string FlightMail =
            "Thank you for booking.\r\n" +
            "Booking reference: QX7Z2\r\n\r\n" +
            "Flight: OS501\r\nFrom:   Vienna (VIE)  \r\nTo: London (LHR)\r\nDeparts: Mar 4 07:10\r\nArrives: Mar 4 08:55\r\nSeat: 12A\r\n\r\n" +
            "Flight: BA117\r\nFrom: London (LHR)\r\nTo: New York (JFK)\r\nDeparts: Mar 5 11:30\r\nArrives: Mar 5 14:20\r\nSeat: 40C\r\n\r\n" +
            "Flight: AA44\r\nFrom: New York (JFK)\r\nTo: Vienna (VIE)\r\nDeparts: Mar 9 18:00\r\nArrives: Mar 10 08:15\r\n\r\n" +
            "Tickets go by Courier-mail tomorrow.\r\n";

        [Fact]
        public void BodyParseRuleTurnsMessageIntoTopicEventsSavedUnderTheirTopic()
        {
            // Builds the category, topic, event descriptor and item descriptor tree with the rule
            // on the item descriptor; only the category is received, so the rule reaches the bus
            // inside it, and Forget still removes it afterwards.
            Category travel = new Category("Trips", "Travel bookings");
            RichTopic airline = new RichTopic("Sky Air", "Flights booked with Sky Air");
            TopicEventDescriptor flight = new TopicEventDescriptor("SkyAir/Flight", "Flight");
            TopicEventItemDescriptor reservation = new TopicEventItemDescriptor("SkyAir/Flight/Reservation", "Flight reservation");
            foreach (string field in new string[] { "Flight", "From", "To", "Seat", "Courier" })
                reservation.FieldDescriptors.Add(new TopicEventItemFieldDescriptor(field));
            // The body-parse condition stores its results under "parseResults", and the generate
            // action reads them by that same name and makes items of the reservation descriptor.
            Rule rule = InboundRule("SkyAir/Flight/Reservation", new MessageFromCondition("bookings@skyair.test"),
                new MessageActionGenerateTopicEvents("parseResults", reservation.DataId));
            rule.Add(new MessageBodyParseCondition("parseResults", FlightScript));
            reservation.Rules.Add(rule);
            flight.ItemDescriptors.Add(reservation);
            airline.EventDescriptors.Add(flight);
            travel.Topics.Add(airline);

            // Collects every event the demultiplexer announces; the handler is removed in finally
            // so later tests do not add to this list.
            List<ITopicEvent> announced = new List<ITopicEvent>();
            TopicEventReceivedEventHandler handler = delegate(object sender, ITopicEvent e) { announced.Add(e); };
            IContentDemultiplexer demultiplexer = context_.GetPlugin<IContentDemultiplexer>();
            demultiplexer.TopicEventReceived += handler;
            Message mail = Received("bookings@skyair.test", "Your Sky Air booking", FlightMail);
            try
            {
                Receive(travel);
                Receive(mail);
            }
            finally
            {
                demultiplexer.TopicEventReceived -= handler;
                Forget(rule);
            }

            // One event for each of the three loop rounds, and the mail is flagged Categorized
            // once rules have filed it.
            Assert.Equal(3, announced.Count);
            Assert.True((mail.MessageFlags & MessageFlags.Categorized) != 0);
            Assert.Equal(3, airline.Events.Count);
            foreach (ITopicEvent e in announced)
            {
                // Each announced event points at the same airline instance and carries the booking
                // reference as its group key.
                Assert.Same(airline, e.TransientParent);
                Assert.Equal("QX7Z2", e.GroupKey);
            }
            // three loop rounds, the values of each flight at one index, trimmed
            Assert.Equal("Flight OS501: Vienna (VIE) - London (LHR)", announced[0].Name);
            Assert.Equal("London (LHR) to New York (JFK), seat 40C", announced[1].Description);
            // The third flight has no Seat line, so $(seat) becomes empty and the description ends
            // in "seat ".
            Assert.Equal("New York (JFK) to Vienna (VIE), seat ", announced[2].Description);
            // 'MMM d HH:mm' has no year, so the test expects the current year; "Mar 10 08:15"
            // shows the end may fall on a later day than the start.
            Assert.Equal(new DateTime(DateTime.Now.Year, 3, 9, 18, 0, 0), announced[2].Period.Start);
            Assert.Equal(new DateTime(DateTime.Now.Year, 3, 10, 8, 15, 0), announced[2].Period.End);
            // read_word is expected to stop before the hyphen in "Courier-mail", leaving
            // "Courier"; the value read after the loop shows up on the first event.
            Assert.Equal("Courier", Field(announced[0], "Courier"));

            db_.Reopen();

            // Load order is not asserted, so the names are sorted before they are compared.
            IRichTopic loaded = LoadTopic(airline.DataId);
            List<string> names = new List<string>();
            foreach (ITopicEvent e in loaded.Events)
                names.Add(e.Name);
            names.Sort();
            Assert.Equal(new string[] { "Flight AA44: New York (JFK) - Vienna (VIE)", "Flight BA117: London (LHR) - New York (JFK)", "Flight OS501: Vienna (VIE) - London (LHR)" }, names);
            foreach (ITopicEvent e in loaded.Events)
            {
                // Every reloaded event keeps the flight descriptor, and BA117 keeps its own seat,
                // 40C, rather than another round's value.
                Assert.Equal(flight.DataId, e.Descriptor.DataId);
                if (e.Name.StartsWith("Flight BA117"))
                    Assert.Equal("40C", Field(e, "Seat"));
            }
        }

        /// <summary>
        /// A ticket confirmation as Travelocity's rule reads it: the event's name, description and
        /// dates are left empty ("from previous event"), only the group key names the booking.
        /// </summary>
        const string ConfirmationScript = @"
'ref' required
    'ref' '' '' '$(ref)' '' '' '' event_info
'Ticket confirmation' 'Ticket confirmation' item_info
    '$(ref)' 'Ref' field
'ticketed for booking' skip ws read_word 'ref' assign
";

        [Fact]
        public void TicketConfirmationJoinsEachStoredFlightOfItsBooking()
        {
            // Two item descriptors sit under one event descriptor: reservations create three
            // flight events, and the confirmation is expected to join each of them instead of
            // making new events.
            Category travel = new Category("Journeys", "");
            RichTopic airline = new RichTopic("Cloud Air", "");
            TopicEventDescriptor flight = new TopicEventDescriptor("CloudAir/Flight", "Flight");
            TopicEventItemDescriptor reservation = new TopicEventItemDescriptor("CloudAir/Flight/Reservation", "");
            foreach (string field in new string[] { "Flight", "From", "To", "Seat", "Courier" })
                reservation.FieldDescriptors.Add(new TopicEventItemFieldDescriptor(field));
            TopicEventItemDescriptor confirmation = new TopicEventItemDescriptor("CloudAir/Flight/Confirmation", "");
            confirmation.FieldDescriptors.Add(new TopicEventItemFieldDescriptor("Ref"));
            // Rules are picked by subject: "Cloud Air Reservation" contains only "Reservation" and
            // "Ticket Confirmation" only its own phrase, so each mail runs one rule.
            Rule booked = InboundRule("CloudAir/Flight/Reservation", new MessageSubjectCondition("Reservation"),
                new MessageActionGenerateTopicEvents("parseResults", reservation.DataId));
            booked.Add(new MessageBodyParseCondition("parseResults", FlightScript));
            Rule ticketed = InboundRule("CloudAir/Flight/Confirmation", new MessageSubjectCondition("Ticket Confirmation"),
                new MessageActionGenerateTopicEvents("parseResults", confirmation.DataId));
            ticketed.Add(new MessageBodyParseCondition("parseResults", ConfirmationScript));
            reservation.Rules.Add(booked);
            confirmation.Rules.Add(ticketed);
            flight.ItemDescriptors.Add(reservation);
            flight.ItemDescriptors.Add(confirmation);
            airline.EventDescriptors.Add(flight);
            travel.Topics.Add(airline);
            try
            {
                Receive(travel);
                Receive(Received("bookings@cloudair.test", "Cloud Air Reservation", FlightMail));
                // "ticketed for booking QX7Z2" makes read_word give QX7Z2, the group key the
                // reservation stored for all three flights.
                Receive(Received("bookings@cloudair.test", "Ticket Confirmation", "Your trip was ticketed for booking QX7Z2 today."));
            }
            finally
            {
                Forget(booked, ticketed);
            }

            db_.Reopen();

            IRichTopic loaded = LoadTopic(airline.DataId);
            // Still three events, each with two items; item order is not assumed, so the
            // confirmation item is picked out by its descriptor DataId.
            Assert.Equal(3, loaded.Events.Count);
            foreach (ITopicEvent e in loaded.Events)
            {
                Assert.StartsWith("Flight ", e.Name);
                Assert.Equal(2, e.Items.Count);
                ITopicEventItem ticket = e.Items[0].Descriptor.DataId == confirmation.DataId ? e.Items[0] : e.Items[1];
                Assert.Equal(confirmation.DataId, ticket.Descriptor.DataId);
                Assert.Equal("QX7Z2", ticket.FieldValues[ticket.Descriptor.FieldDescriptors["Ref"]]);
            }
        }

        /// <summary>
        /// A topic with its events, loaded as the program's start loads channels, topics and rules
        /// and then their metadata.
        /// </summary>
        IRichTopic LoadTopic(Guid id)
        {
            // Categories are loaded and refreshed, a metadata processor handles every stored rule
            // and then the categories, and only then is the topic looked up and its events loaded
            // with RefreshTopic.
            IContentDataProvider content = db_.Context.GetPlugin<IContentDataProvider>();
            ICategoryCollection categories = content.LoadCategories(new DataFilter());
            content.RefreshAllCategories(categories);
            ContentMetadataUpdateProcessor metadata = new ContentMetadataUpdateProcessor();
            metadata.Initialize(db_.Context);
            foreach (IRule r in content.LoadRules(new DataFilter()))
                metadata.Process(r, new ContentProcessorContext(db_.Context));
            metadata.Process(categories, new ContentProcessorContext(db_.Context));
            IRichTopic loaded = null;
            // Every topic of every category is checked and the last match by DataId wins; a match
            // that is not an IRichTopic stays null and fails the NotNull check.
            foreach (ICategory c in categories)
                foreach (ITopic t in c.Topics)
                    if (t.DataId == id)
                        loaded = t as IRichTopic;
            Assert.NotNull(loaded);
            content.RefreshTopic(loaded, new DataFilter());
            return loaded;
        }

        /// <summary>
        /// The rules the main window makes when a message is dropped on a channel: later mail from
        /// the sender, and mail sent to them, becomes an e-mail event of the chosen topic.
        /// </summary>
        [Fact]
        public void SenderAndRecipientRulesFileMailIntoAChannelTopic()
        {
            // The category is received with the bare topic first; the topic is received again
            // later, once its descriptors and rules are attached.
            Category suppliers = new Category("Suppliers", "");
            RichTopic shop = new RichTopic("Corner shop", "");
            suppliers.Topics.Add(shop);
            Receive(suppliers);
            TopicEventMessageDescriptor messageDescriptor = new TopicEventMessageDescriptor();
            // One message descriptor is shared by the inbound and outbound actions.
            messageDescriptor.SetMissingImages();
            TopicEventDescriptor mails = new TopicEventDescriptor("Corner shop/EventDescriptor", "", TopicEventDescriptorType.PointInTime);
            mails.MessageDescriptor = messageDescriptor;
            TopicEventItemDescriptor mail = new TopicEventItemDescriptor("Corner shop/EventItemDescriptor");
            foreach (string field in new string[] { "Subject", "From", "To", "Sent", "Received", "Excerpt" })
                mail.FieldDescriptors.Add(new TopicEventItemFieldDescriptor(field));
            Rule rule = InboundRule("Corner shop/EventItemDescriptorFromRule", new MessageSenderCondition("till@corner.test"),
                new MessageActionGenerateEmailTopicEvents(mail.DataId, messageDescriptor));
            // Built by hand because InboundRule always sets the inbound direction; this rule
            // matches outbound mail to the shop with the flag condition shown.
            Rule sent = new Rule("Corner shop/EventItemDescriptorToRule", "");
            sent.Direction = ContentDirection.Outbound;
            sent.SupportedContentType = VelnelinContentTypes.Message;
            sent.Add(new MessageToCondition("till@corner.test"));
            sent.Add(new MessageFlagsExCondition((MessageFlags)0, (MessageFlags)0x300));
            sent.Add(new MessageActionGenerateEmailTopicEvents(mail.DataId, messageDescriptor));
            mail.Rules.Add(rule);
            mail.Rules.Add(sent);
            mails.ItemDescriptors.Add(mail);
            shop.EventDescriptors.Add(mails);
            Message message = Received("till@corner.test", "Your bread is ready", "\r\nTwo loaves.\r\n\r\nSee you soon.\r\nBye");
            // The outgoing order is flagged ReadyToSend and put in the outbox before the bus sees
            // it.
            Message order = new Message();
            order.Subject = "Two more please";
            order.From = new MessageRecipient("me@home.test", "");
            order.To.Add(new MessageRecipient("till@corner.test", ""));
            order.DateSent = new DateTime(2024, 3, 5, 9, 0, 0);
            order.MessageFlags = MessageFlags.ReadyToSend;
            order.Contents.Add(MessageContent.CreatePlainText("Thanks."));
            try
            {
                Receive(shop);
                Receive(message);
                // as Send/Receive hands each outbox message to the bus before sending it
                FolderManager.Instance.Provider.Move(null, FolderManager.Instance.GetFolder(FolderKind.Outbox), order);
                // Outbound processing gets its own context and the same empty-exceptions check as
                // Receive.
                IContentProcessorContext sending = bus_.CreateContext(ContentDirection.Outbound);
                bus_.ProcessOutboundContent(order, sending);
                Assert.Empty(sending.Exceptions);
            }
            finally
            {
                Forget(rule, sent);
            }

            // One event from the received mail and one from the sent order; before reload the
            // received one is expected first.
            Assert.Equal(2, shop.Events.Count);
            ITopicEvent filed = shop.Events[0];
            Assert.Equal("Your bread is ready", filed.Name);
            Assert.Equal(message.DataId, filed.SourceMessageId);
            Assert.True((message.MessageFlags & MessageFlags.Categorized) != 0);
            // the user reads the mail, as the mail view marks it read
            message.MessageFlags |= MessageFlags.Read;
            ((ITypedDataProvider<IMessage, IMessageCollection>)context_.GetPlugin<IMessageDataProvider>()).Save(message);

            db_.Reopen();

            IRichTopic back = LoadTopic(shop.DataId);
            Assert.Equal(2, back.Events.Count);
            // Event order after reload is not assumed, so each event is picked by name.
            ITopicEvent loaded = back.Events[0].Name == "Your bread is ready" ? back.Events[0] : back.Events[1];
            ITopicEvent ordered = back.Events[0].Name == "Your bread is ready" ? back.Events[1] : back.Events[0];
            Assert.Equal("Two more please", ordered.Name);
            // The order went out through the outbound rule, so its event reports
            // MessageState.Sent.
            Assert.Equal(MessageState.Sent, ordered.MessageState);
            Assert.Equal("Your bread is ready", loaded.Name);
            Assert.Equal(MessageState.Read, loaded.MessageState);
            Assert.Equal("till@corner.test", Field(loaded, "From"));
            // Body "\r\nTwo loaves.\r\n\r\nSee you soon.\r\nBye" gives an excerpt without the
            // leading blank line or the empty line, with the three lines joined by
            // Environment.NewLine.
            Assert.Equal("Two loaves." + Environment.NewLine + "See you soon." + Environment.NewLine + "Bye", Field(loaded, "Excerpt"));
        }

        /// <summary>
        /// Requires the event to hold exactly one item, then looks up the value by the named field
        /// descriptor of that item's descriptor.
        /// </summary>
        static string Field(ITopicEvent e, string name)
        {
            ITopicEventItem item = Assert.Single(e.Items);
            return item.FieldValues[item.Descriptor.FieldDescriptors[name]];
        }
    }

    /// <summary>
    /// The body-parse language where the built-in scripts lean on it.
    /// </summary>
    public sealed class RulesEngineParserTests
    {
        [Fact]
        public void LoopEndingInAnOptionalPartReadsEveryEventAndAppendKeepsEachEventsValue()
        {
            // The inner loop appends each indented line with trim, so "5 Park Ave" and "New York"
            // become "5 Park Ave New York"; the unindented Room line ends it, Status is absent,
            // and the outer loop finds the second Hotel.
            const string script = @"
'hotel' '$(hotel)' '' '' '' '' 'MMM d' event_info
{
    'Hotel:' skip ws read_to_eol 'hotel' assign
    { required_ws read_to_eol trim 'address' append }
    [ 'Status:' skip ws read_to_eol 'status' assign ]
}";
            const string text = "Hotel: Grand Plaza\r\n  5 Park Ave\r\n  New York\r\nRoom: King\r\n\r\n" +
                "Hotel: Airport Inn\r\n  9 Gate Rd\r\n  Queens\r\nRoom: Twin\r\n";

            ITextParseResults results = new TextParser().Parse(text, script);

            // Values are kept per loop round, one index for each hotel.
            Assert.Equal(new string[] { "Grand Plaza", "Airport Inn" }, results.VariableValues["hotel"]);
            Assert.Equal(new string[] { "5 Park Ave New York", "9 Gate Rd Queens" }, results.VariableValues["address"]);
        }

        [Fact]
        public void CommentIsTakenOffTheStackWhileTheLoggerIsOff()
        {
            // The comment command takes 'note' off the stack, so assign stores 12A under 'seat'.
            ITextParseResults results = new TextParser().Parse("Seat: 12A", "'Seat:' skip ws read_word 'note' comment 'seat' assign");

            Assert.Equal(new string[] { "12A" }, results.VariableValues["seat"]);
        }

        [Theory]
        [InlineData("}")]
        [InlineData("]")]
        [InlineData(")")]
        public void ClosingBracketWithNoOpenerEndsTheParseBeforeItsCommands(string closer)
        {
            // The stray closer comes before every command, so no variable is assigned.
            ITextParseResults results = new TextParser().Parse("Seat: 12A", closer + " 'Seat:' skip ws read_word 'seat' assign");

            Assert.False(results.VariableValues.ContainsKey("seat"));
        }

        [Fact]
        public void LoopEndsWhenARoundReadsNothing()
        {
            // The third round finds no "Seat:" in "Bye", reads nothing, and the loop stops with
            // two values.
            ITextParseResults results = new TextParser().Parse("Seat: 12A\nSeat: 40C\nBye",
                "{ [ 'Seat:' skip ws read_word 'seat' assign ] }");

            Assert.Equal(new string[] { "12A", "40C" }, results.VariableValues["seat"]);
        }
    }
}
