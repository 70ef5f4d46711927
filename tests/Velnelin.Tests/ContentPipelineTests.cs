using System;
using System.Collections.Generic;
using Velnelin.Core;
using Velnelin.Core.Configuration;
using Velnelin.Providers.DataProviders;
using Velnelin.Providers.Persistence.SQLCompact;
using Velnelin.Providers.Persistence.Storage.SQLCompact;
using Xunit;

namespace Velnelin.Tests
{
    /// <summary>
    /// The content pipeline as the program joins it: the plugins EntryPoint registers (those that do
    /// not need the user interface) in the process-wide ConfigurationManager, over the database of
    /// the persistence fixture.
    /// </summary>
    [Collection("Persistence")]
    public sealed class ContentPipelineTests
    {
        static IConfigurationManager configuration_;
        readonly PersistenceFixture db_;

        public ContentPipelineTests(PersistenceFixture db)
        {
            db_ = db;
            if (configuration_ != null)
                return;
            BugTracker.Hook();
            ConfigurationManager.Plugins = new PluginInfo[] {
                new PluginInfo("Content Handler Repository", typeof(ContentHandlerRepository)),
                new PluginInfo("Metadata", typeof(ContentMetaDataRepository)),
                new PluginInfo("Content Bus", typeof(ContentBus)),
                new PluginInfo("Junk Filter", typeof(SpamFilterProcessor)),
                new PluginInfo("Rules", typeof(RuleDrivenMessageProcessor)),
                new PluginInfo("Derived Content Persistence", typeof(GeneratedContentDefaultPersistenceProcessor)),
                new PluginInfo("Metadata Updater", typeof(ContentMetadataUpdateProcessor)),
                new PluginInfo("E-mail Persistence", typeof(MessagePersistenceProcessor)),
                new PluginInfo("Contact Persistence", typeof(ContactPersistenceProcessor)),
                new PluginInfo("Content Demultiplexer", typeof(ContentDemultiplexerProcessor)),
                new PluginInfo("Data Access Provider", typeof(SqlCompactPersistenceStorageProvider)),
                new PluginInfo("Persistence Provider", typeof(SqlCompactPersistenceProvider)),
                new PluginInfo("E-mail Data Provider", typeof(MessageDataProvider)),
                new PluginInfo("Folder Data Provider", typeof(FolderDataProvider)),
                new PluginInfo("User Settings Data Provider", typeof(UserDefinedDataProvider)),
                new PluginInfo("User Data Provider", typeof(UserDataProvider)),
                new PluginInfo("Contact Data Provider", typeof(ContactDataProvider)),
                new PluginInfo("Content Data Provider", typeof(ContentDataProvider)),
                new PluginInfo("Classification Data Provider", typeof(ClassificationDataProvider)) };
            configuration_ = ConfigurationManager.Instance;
            configuration_.PluginContext.Shell = db.Context.Shell;
            configuration_.CurrentUser = db.Context.CurrentUser;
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
            IContentProcessorContext saving = bus.CreateContext(ContentDirection.Inbound);
            bus.ProcessInboundContent(rule, saving);
            Assert.Empty(saving.Exceptions);
            Assert.NotNull(context.GetPlugin<IContentMetaDataRepository>().Rules.GetById(Utility.IdToString(rule.DataId)));

            List<IMessage> announced = new List<IMessage>();
            MessageReceivedEventHandler handler = delegate(object sender, IMessage m) { announced.Add(m); };
            context.GetPlugin<IContentDemultiplexer>().MessageReceived += handler;
            try
            {
                Message message = new Message();
                message.Subject = "Your invoice 42";
                message.From = new MessageRecipient("shop@example.org", "Shop");
                message.DateSent = new DateTime(2024, 1, 2, 3, 4, 5);
                message.Contents.Add(MessageContent.CreatePlainText("Thank you for your order."));
                IContentProcessorContext processing = bus.CreateContext(ContentDirection.Inbound);
                bus.ProcessInboundContent(message, processing);

                Assert.Empty(processing.Exceptions);
                Assert.Same(message, Assert.Single(announced));
                Assert.Equal(0x00ff00, message.Color);
                IFolder inbox = FolderManager.Instance.GetFolder(FolderKind.Inbox);
                Assert.Equal(inbox.DataId, message.OwnerFolders[0].DataId);
            }
            finally
            {
                context.GetPlugin<IContentDemultiplexer>().MessageReceived -= handler;
            }
        }

        [Fact]
        public void BlockedSenderIsFiledAsJunk()
        {
            IContentBus bus = configuration_.PluginContext.GetPlugin<IContentBus>();
            IClassificationManager classification = ClassificationManager.Instance;
            ISenderList blocked = classification.BlockedList;
            blocked.Add("spammer@example.net");
            classification.BlockedList = blocked;
            try
            {
                Message message = new Message();
                message.Subject = "Cheap pills";
                message.From = new MessageRecipient("spammer@example.net", "Spammer");
                message.Contents.Add(MessageContent.CreatePlainText("Buy now."));
                bus.ProcessInboundContent(message, bus.CreateContext(ContentDirection.Inbound));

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
        public void TaughtJunkWordsAreKeptAcrossAStart()
        {
            ClassificationManager teacher = new ClassificationManager();
            for (int i = 0; i < 5; i++)
            {
                teacher.TeachSpam("cheap casino winner pills offer " + i);
                teacher.TeachNonSpam("project meeting agenda report minutes " + i);
            }
            teacher.FlushWordProbabilities();

            db_.Reopen();

            ClassificationManager restarted = new ClassificationManager();
            Assert.True(restarted.IsSpam("winner of the casino offer"));
            Assert.False(restarted.IsSpam("minutes of the project meeting"));
        }
    }
}
