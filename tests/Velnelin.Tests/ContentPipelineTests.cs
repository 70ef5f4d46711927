/*
 * Runs content through the bus of the shared plugin context: a test takes plugins by interface,
 * calls ProcessInboundContent with a fresh inbound context, and then checks the context's
 * Exceptions, the events the demultiplexer raised, the flags set and the folder the content was
 * filed in. Event handlers and blocked senders added here are removed in finally blocks, because
 * the plugins and the configuration outlive each test. Two tests call the fixture's Reopen to
 * check what is read back after a restart.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Velnelin.Core;
using Velnelin.Core.Configuration;
using Velnelin.Providers.DataProviders;
using Xunit;

namespace Velnelin.Tests
{
    /// <summary>
    /// The content pipeline as the program joins it (plugins set up by ContentPipelineSetup).
    /// </summary>
    [Collection("Persistence")]
    public sealed class ContentPipelineTests
    {
        /// <summary>
        /// Static, yet set in each constructor; Configure returns the same object after its first
        /// call, so every instance sees one configuration.
        /// </summary>
        static IConfigurationManager configuration_;
        readonly PersistenceFixture db_;

        public ContentPipelineTests(PersistenceFixture db)
        {
            db_ = db;
            configuration_ = ContentPipelineSetup.Configure(db);
        }

        [Fact]
        public void EachPluginIsFoundByItsInterface()
        {
            IPluginContext context = configuration_.PluginContext;
            Assert.IsType<ContentBus>(context.GetPlugin<IContentBus>());
            Assert.IsType<ContentDemultiplexerProcessor>(context.GetPlugin<IContentDemultiplexer>());
            Assert.IsType<ContentMetadataUpdateProcessor>(context.GetPlugin<IContentMetadataUpdateProcessor>());
            Assert.IsType<FolderDataProvider>(context.GetDataProviderFor(typeof(IFolder)));
            Assert.IsType<MessageDataProvider>(context.GetDataProviderFor(typeof(IMessage)));
            // The count covers the registered plugins that implement IContentProcessor, so it has
            // to change with the list in ContentPipelineSetup.Plugins.
            Assert.Equal(7, new List<IContentProcessor>(context.AllPlugins<IContentProcessor>()).Count);
        }

        [Fact]
        public void ReceivedMessageIsFiledRunThroughTheRulesAndAnnounced()
        {
            IPluginContext context = configuration_.PluginContext;
            IContentBus bus = context.GetPlugin<IContentBus>();

            Rule rule = new Rule("Colour invoices", "");
            rule.Direction = ContentDirection.Inbound;
            rule.SupportedContentType = VelnelinContentTypes.Message;
            rule.Add(new MessageSubjectCondition("invoice"));
            rule.Add(new MessageActionChangeColor(0x00ff00));
            // The rule itself goes through the bus in its own context, which stores it; the
            // repository lookup below finds it by the string form of its DataId.
            IContentProcessorContext saving = bus.CreateContext(ContentDirection.Inbound);
            bus.ProcessInboundContent(rule, saving);
            Assert.Empty(saving.Exceptions);
            Assert.NotNull(context.GetPlugin<IContentMetaDataRepository>().Rules.GetById(Utility.IdToString(rule.DataId)));

            List<IMessage> announced = new List<IMessage>();
            // Kept in a variable so the same delegate can be removed in finally; left attached,
            // the shared demultiplexer would keep adding later tests' messages to this list.
            MessageReceivedEventHandler handler = delegate(object sender, IMessage m) { announced.Add(m); };
            context.GetPlugin<IContentDemultiplexer>().MessageReceived += handler;
            try
            {
                Message message = new Message();
                // The subject holds the word of the rule's condition, so the rule has to apply and
                // set the colour checked below.
                message.Subject = "Your invoice 42";
                message.From = new MessageRecipient("shop@example.org", "Shop");
                message.DateSent = new DateTime(2024, 1, 2, 3, 4, 5);
                message.Contents.Add(MessageContent.CreatePlainText("Thank you for your order."));
                IContentProcessorContext processing = bus.CreateContext(ContentDirection.Inbound);
                bus.ProcessInboundContent(message, processing);

                Assert.Empty(processing.Exceptions);
                // Assert.Single fails on zero events or on several, so the message has to be
                // announced exactly once.
                Assert.Same(message, Assert.Single(announced));
                Assert.Equal(0x00ff00, message.Color);
                IFolder inbox = FolderManager.Instance.GetFolder(FolderKind.Inbox);
                // Filing is checked on the first owner folder only.
                Assert.Equal(inbox.DataId, message.OwnerFolders[0].DataId);
            }
            finally
            {
                context.GetPlugin<IContentDemultiplexer>().MessageReceived -= handler;
            }
        }

        [Fact]
        public void DocumentLinkedToADocumentTopicIsStoredAndAnnounced()
        {
            IPluginContext context = configuration_.PluginContext;
            IContentBus bus = context.GetPlugin<IContentBus>();
            Category category = new Category("Trips", "");
            IRichTopic documents = category.CreateDocumentTopic();
            category.Topics.Add(documents);
            CategoryCollection categories = new CategoryCollection();
            categories.Add(category);
            // The category and its document topic are saved before the event is processed, so the
            // event has a stored topic to be linked to.
            context.GetPlugin<IContentDataProvider>().Save(categories);

            List<ITopicDocumentEvent> announced = new List<ITopicDocumentEvent>();
            TopicDocumentEventReceivedEventHandler handler = delegate(object sender, ITopicDocumentEvent e) { announced.Add(e); };
            context.GetPlugin<IContentDemultiplexer>().TopicDocumentEventReceived += handler;
            try
            {
                TopicDocumentEvent plan = new TopicDocumentEvent(DocumentKind.Document, "/home/tess/trip-plan.txt", new DateTime(2024, 3, 15, 10, 30, 0), "trip-plan.txt");
                documents.DocumentEvents.Add(plan);
                IContentProcessorContext processing = bus.CreateContext(ContentDirection.Inbound);
                bus.ProcessInboundContent(plan, processing);
                Assert.Empty(processing.Exceptions);
                Assert.Same(plan, Assert.Single(announced));
            }
            finally
            {
                context.GetPlugin<IContentDemultiplexer>().TopicDocumentEventReceived -= handler;
            }

            // a new start loads the channels, then their topics; the channel view refreshes each topic
            db_.Reopen();
            IContentDataProvider content = db_.Context.GetPlugin<IContentDataProvider>();
            ICategoryCollection loaded = content.LoadCategories(new DataFilter());
            content.RefreshAllCategories(loaded);
            // The category is found by DataId because the shared database holds categories from
            // other tests; it must have exactly one topic, the one saved above.
            IRichTopic topic = (IRichTopic)Assert.Single(loaded.Cast<ICategory>().Single(c => c.DataId == category.DataId).Topics);
            // The events are checked only after RefreshTopic, in the order the channel view reads
            // them.
            content.RefreshTopic(topic, new DataFilter());
            ITopicDocumentEvent stored = (ITopicDocumentEvent)Assert.Single(topic.DocumentEvents);
            Assert.Equal("/home/tess/trip-plan.txt", stored.FilePath);
            Assert.Equal(new DateTime(2024, 3, 15, 10, 30, 0), stored.EventDate);
        }

        [Fact]
        public void BlockedSenderIsFiledAsJunk()
        {
            IContentBus bus = configuration_.PluginContext.GetPlugin<IContentBus>();
            IClassificationManager classification = ClassificationManager.Instance;
            ISenderList blocked = classification.BlockedList;
            blocked.Add("spammer@example.net");
            // The changed list is assigned back to BlockedList, and it is restored the same way in
            // finally so later tests see no blocked sender.
            classification.BlockedList = blocked;
            try
            {
                Message message = new Message();
                message.Subject = "Cheap pills";
                message.From = new MessageRecipient("spammer@example.net", "Spammer");
                message.Contents.Add(MessageContent.CreatePlainText("Buy now."));
                bus.ProcessInboundContent(message, bus.CreateContext(ContentDirection.Inbound));

                // Only the Spam bit is tested; other flags the pipeline sets do not matter.
                Assert.True((message.MessageFlags & MessageFlags.Spam) != 0);
                Assert.Equal(FolderManager.Instance.GetFolder(FolderKind.Junk).DataId, message.OwnerFolders[0].DataId);
            }
            finally
            {
                blocked.Remove("spammer@example.net");
                classification.BlockedList = blocked;
            }
        }

        [Fact]
        public void OrdinaryMailTeachesNotPhishingUntilAMailLikeAListedScamIsFlaggedPhish()
        {
            IContentBus bus = configuration_.PluginContext.GetPlugin<IContentBus>();
            IClassificationManager classification = ClassificationManager.Instance;
            PhishingEntryCollection scams = new PhishingEntryCollection();
            // A hundred scam entries, each made different by its number in the subject and the
            // link.
            for (int i = 0; i < 100; i++)
                scams.Add(new PhishingEntry("Verify your bank account " + i, "Your account password expired, confirm your login at once",
                    DateTime.Today, "http://phish.example/" + i));
            classification.BulkTeachPhish(scams);

            // A hundred ordinary mails, processed one by one through the bus, have to leave the
            // phish filter out of training mode before the scam arrives.
            for (int i = 0; i < 100; i++)
            {
                Message ordinary = new Message();
                ordinary.Subject = "Minutes of meeting " + i;
                ordinary.From = new MessageRecipient("colleague@example.org", "Colleague");
                ordinary.Contents.Add(MessageContent.CreatePlainText("The project agenda and the report for the team meeting."));
                bus.ProcessInboundContent(ordinary, bus.CreateContext(ContentDirection.Inbound));
            }
            Assert.False(classification.InPhishTrainingMode);

            Message scam = new Message();
            // Subject and body repeat the taught entries without the number, so the scam resembles
            // them without being identical to any of them.
            scam.Subject = "Verify your bank account";
            scam.From = new MessageRecipient("security@bank.example", "Bank");
            scam.Contents.Add(MessageContent.CreatePlainText("Your account password expired, confirm your login at once."));
            bus.ProcessInboundContent(scam, bus.CreateContext(ContentDirection.Inbound));

            // Masking keeps only the Phish bit, so the check holds whatever other flags are set.
            Assert.Equal(MessageFlags.Phish, scam.MessageFlags & MessageFlags.Phish);
            Assert.Equal(FolderManager.Instance.GetFolder(FolderKind.Junk).DataId, scam.OwnerFolders[0].DataId);
        }

        [Fact]
        public void TaughtJunkWordsAreKeptAcrossAStart()
        {
            // A manager of its own, separate from ClassificationManager.Instance, is taught five
            // junk texts and five ordinary ones; the number keeps each text different.
            ClassificationManager teacher = new ClassificationManager();
            for (int i = 0; i < 5; i++)
            {
                teacher.TeachSpam("cheap casino winner pills offer " + i);
                teacher.TeachNonSpam("project meeting agenda report minutes " + i);
            }
            // Called before Reopen, so what was taught is written out before the restart.
            teacher.FlushWordProbabilities();

            db_.Reopen();

            // Made after Reopen, so it can judge the two texts only from the words stored before.
            ClassificationManager restarted = new ClassificationManager();
            Assert.True(restarted.IsSpam("winner of the casino offer"));
            Assert.False(restarted.IsSpam("minutes of the project meeting"));
        }

        [Fact]
        public void JunkWordsLoadedOffTheWindowThreadLetTheWindowTeachMeanwhile()
        {
            ClassificationManager filter = new ClassificationManager();
            IPluginContext context = ConfigurationManager.Instance.PluginContext;
            IShellShim window = context.Shell;
            PersistenceFixture.QuietShell shell = new PersistenceFixture.QuietShell();
            // Stays true only if the teaching thread ends within five seconds, because teach.Join
            // returns false on a timeout.
            bool taught = true;
            // the window's thread is busy teaching a mail as junk when the progress message reaches it
            shell.WindowThread = delegate
            {
                // Cleared first so the delegate runs only once, even if the window is reached
                // again.
                shell.WindowThread = null;
                System.Threading.Thread teach = new System.Threading.Thread(delegate() { filter.TeachSpam("cheap casino winner"); });
                teach.Start();
                taught &= teach.Join(5000);
            };
            context.Shell = shell;
            try
            {
                // The check runs off the test thread, as mail arrives off the window thread; the
                // 30-second Join keeps a hang from blocking the test run.
                System.Threading.Thread receive = new System.Threading.Thread(delegate() { filter.IsSpam("cheap offer"); });
                receive.Start();
                Assert.True(receive.Join(30000));
            }
            finally
            {
                // The fixture's shell is put back so later tests do not see the QuietShell.
                context.Shell = window;
            }
            Assert.True(taught);
        }
    }
}
