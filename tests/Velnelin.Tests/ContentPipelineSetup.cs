using System.Collections.Generic;
using Velnelin.Core;
using Velnelin.Core.Configuration;
using Velnelin.Providers.DataProviders;
using Velnelin.Providers.Persistence.SQLCompact;
using Velnelin.Providers.Persistence.Storage.SQLCompact;
using Velnelin.Providers.Search;

// Windows Forms under Mono drives one X connection and takes no forms on several threads at
// once, and the process-wide configuration is shared: the tests run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Velnelin.Tests
{
    /// <summary>
    /// The plugins EntryPoint registers (those that do not need the user interface), made once in
    /// the process-wide ConfigurationManager over the database of the persistence fixture.
    /// </summary>
    public static class ContentPipelineSetup
    {
        static IConfigurationManager configuration_;

        /// <summary>
        /// The plugins EntryPoint registers that need no user interface.
        /// </summary>
        public static List<PluginInfo> Plugins()
        {
            return new List<PluginInfo> {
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
                new PluginInfo("Classification Data Provider", typeof(ClassificationDataProvider)),
                new PluginInfo("E-mail Search Provider", typeof(EmailSearchProvider)),
                new PluginInfo("Contact Search Provider", typeof(ContactSearchProvider)),
                new PluginInfo("Topic Event SearchProvider", typeof(TopicEventSearchProvider)) };
        }

        public static IConfigurationManager Configure(PersistenceFixture db)
        {
            if (configuration_ != null)
                return configuration_;
            BugTracker.Hook();
            ConfigurationManager.Plugins = Plugins();
            configuration_ = ConfigurationManager.Instance;
            configuration_.PluginContext.Shell = db.Context.Shell;
            configuration_.CurrentUser = db.Context.CurrentUser;
            return configuration_;
        }
    }
}
