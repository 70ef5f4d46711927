/*
 * Integration tests for the SQL Compact persistence plugins. PersistenceFixture registers the
 * plugins and opens the database in a fresh temporary profile folder. It also ensures an
 * application identity and a logged-in user, and offers helpers that load folders and messages
 * back. Each test writes through the providers, calls Reopen to drop the shared connection and
 * load everything again, then checks what was read back. All classes in the Persistence collection
 * share one fixture and so one database, so each test's writes stay visible to the tests that run
 * after it.
 */
using System;
using System.IO;
using Velnelin.Core;
using Velnelin.Core.Configuration;
using Velnelin.Providers.DataProviders;
using Velnelin.Providers.Persistence.SQLCompact;
using Velnelin.Providers.Persistence.Storage.SQLCompact;
using Xunit;

namespace Velnelin.Tests
{
    /// <summary>
    /// The persistence plugins as the program registers them, over a profile folder of its own
    /// (XDG_DATA_HOME, where Mono puts LocalApplicationData). Reopen closes the shared connection
    /// and loads the plugins again, as a new start of the program does.
    /// </summary>
    public sealed class PersistenceFixture : IDisposable
    {
        /// <summary>
        /// Profile data folder under the temporary root; the tests expect the database file
        /// Velnelin.sdb here.
        /// </summary>
        public readonly string DataFolder;

        public IPluginContext Context { get; private set; }
        public IApplicationIdentity Identity { get; private set; }

        public PersistenceFixture()
        {
            // A new GUID per fixture keeps runs apart. The variable is set before Open, so the
            // first load of the plugins already resolves its data folder under this root.
            string root = Path.Combine(Path.GetTempPath(), "velnelin-persistence-" + Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", root);
            DataFolder = Path.Combine(Path.Combine(root, "Jalrilix"), "Velnelin");
            Open();
        }

        public void Dispose()
        {
            DbPersistenceTransaction.StaticDispose();
            // Two levels up from DataFolder is the temporary root, so this removes everything the
            // run wrote; the shared connection is disposed first so the database is closed before
            // its folder goes.
            Directory.Delete(Path.GetDirectoryName(Path.GetDirectoryName(DataFolder)), true);
        }

        public void Reopen()
        {
            // Order matters: the shared connection is closed before the plugins are loaded again,
            // so the next reads come from the database and not from the old connection.
            DbPersistenceTransaction.StaticDispose();
            Open();
        }

        private void Open()
        {
            // The plugin list is assigned before the ConfigurationManager below is created, and it
            // mirrors the program's own registration.
            ConfigurationManager.Plugins = new PluginInfo[] {
                new PluginInfo("Metadata", typeof(ContentMetaDataRepository)),
                new PluginInfo("Data Access Provider", typeof(SqlCompactPersistenceStorageProvider)),
                new PluginInfo("Persistence Provider", typeof(SqlCompactPersistenceProvider)),
                new PluginInfo("E-mail Data Provider", typeof(MessageDataProvider)),
                new PluginInfo("Folder Data Provider", typeof(FolderDataProvider)),
                new PluginInfo("User Data Provider", typeof(UserDataProvider)),
                new PluginInfo("Content Data Provider", typeof(ContentDataProvider)) };
            ConfigurationManager configuration = new ConfigurationManager();
            Context = configuration.PluginContext;
            Context.Shell = new QuietShell();
            Identity = configuration.Identity;
            // An empty id gets a new GUID while the stored database version is kept, and Identity
            // is read back from the configuration after the assignment. On a Reopen the stored id
            // is expected to be found, so this branch is skipped.
            if (Identity.Id == Guid.Empty)
            {
                configuration.Identity = new Velnelin.Core.ApplicationIdentity(Guid.NewGuid(), Identity.DatabaseVersion);
                Identity = configuration.Identity;
            }
            IUserDataProvider users = Context.GetPlugin<IUserDataProvider>();
            // The first Open creates and saves this user; later Opens find it by the same login,
            // which keeps the CurrentUser id the same across Reopen.
            IUser user = users.Load("login", "password");
            if (user == null)
            {
                user = new User("login", "password", "Beta User");
                users.Save(user);
            }
            Context.CurrentUser = user;
        }

        public IFolderCollection LoadFolders()
        {
            // The folder provider is cast to the typed interface to reach Load with a filter; with
            // an empty DataFilter the tests expect the full tree with the special folders in it.
            return ((ITypedDataProvider<IFolder, IFolderCollection>)Context.GetPlugin<IFolderDataProvider>()).Load(new DataFilter());
        }

        public IMessage LoadMessage(IFolder folder, Guid id)
        {
            // Scans the folder's loaded messages for the id and returns null when it is absent.
            foreach (IMessage message in Utility.Enumerate(Context.GetPlugin<IMessageDataProvider>().LoadFolderMessages(folder, true)))
            {
                if (message.DataId == id)
                    return message;
            }
            return null;
        }

        public static IFolder Child(IFolder parent, string name)
        {
            // Searches only the direct items of parent and skips items that are not folders; the
            // first folder with that name wins.
            foreach (IDataItem item in parent.Items)
            {
                IFolder folder = item as IFolder;
                if (folder != null && folder.Name == name)
                    return folder;
            }
            return null;
        }

        /// <summary>
        /// Stands where the main window is in the program: the provider reports progress to it.
        /// WindowThread, when set, is what the window's thread does before it takes an Invoke.
        /// </summary>
        internal sealed class QuietShell : IShellShim
        {
            public System.Threading.ThreadStart WindowThread;
            public void RefreshFolder(IFolder folder) { }
            public void SelectFolder(IFolder folder) { }
            public void RefreshAccounts() { }
            public bool OperationInProgress { set { } }
            public void Yield() { }
            public void ShowProgressMessage(string text) { }
            public void HideProgressMessage() { }
            public void TrimWorkingSet() { }
            public bool InvokeRequired { get { return false; } }
            /// <summary>
            /// Runs the delegate on the calling thread, after WindowThread if one is set;
            /// DynamicInvoke wraps any exception thrown by the delegate in a
            /// TargetInvocationException.
            /// </summary>
            public void Invoke(Delegate del, params object[] args) { if (WindowThread != null) WindowThread(); del.DynamicInvoke(args); }
        }
    }

    /// <summary>
    /// xUnit creates one PersistenceFixture for all classes in this collection and runs them one
    /// after another, so they never use the database at the same time.
    /// </summary>
    [CollectionDefinition("Persistence")]
    public sealed class PersistenceCollection : ICollectionFixture<PersistenceFixture>
    {
    }

    [Collection("Persistence")]
    public sealed class PersistenceTests
    {
        private readonly PersistenceFixture db_;

        public PersistenceTests(PersistenceFixture db)
        {
            db_ = db;
        }

        [Fact]
        public void DatabaseIsMadeFromTheSeedAndKeepsItsIdentityWhenReopened()
        {
            // After the first Open the file must exist and carry the seed's database version.
            Assert.True(File.Exists(Path.Combine(db_.DataFolder, "Velnelin.sdb")));
            Assert.Equal(20070619, db_.Identity.DatabaseVersion);
            IFolderCollection folders = db_.LoadFolders();
            foreach (FolderKind kind in new FolderKind[] { FolderKind.Root, FolderKind.Inbox, FolderKind.Outbox, FolderKind.SentItems,
                FolderKind.Drafts, FolderKind.DeletedItems, FolderKind.Junk, FolderKind.RssFeeds, FolderKind.SearchFolders })
            {
                Assert.NotNull(folders.FindFolder(kind));
            }
            // The ids are captured before Reopen, which replaces Identity and CurrentUser with
            // freshly loaded objects.
            Guid id = db_.Identity.Id;
            Guid userId = db_.Context.CurrentUser.DataId;

            db_.Reopen();

            Assert.NotEqual(Guid.Empty, id);
            Assert.Equal(id, db_.Identity.Id);
            Assert.Equal(userId, db_.Context.CurrentUser.DataId);
        }

        [Fact]
        public void MessageWithAttachmentIsLoadedBack()
        {
            IFolder inbox = db_.LoadFolders().FindFolder(FolderKind.Inbox);
            Message message = new Message();
            message.Subject = "Quarterly figures";
            message.From = new MessageRecipient("alice@example.org", "Alice");
            message.To.Add(new MessageRecipient("bob@example.org", "Bob"));
            message.DateSent = new DateTime(2024, 5, 6, 7, 8, 9);
            message.Contents.Add(MessageContent.CreatePlainText("See the sheet."));
            message.Attachments.Add(new MessageAttachment("application/vnd.ms-excel", "figures.xls", new byte[] { 1, 2, 3, 4, 5 }));
            // A null source moves the new message into the inbox as its first save, with its
            // content and its attachment.
            db_.Context.GetPlugin<IFolderDataProvider>().Move(null, inbox, message);

            db_.Reopen();

            // The message is looked up in a newly loaded inbox by the id it had before saving, so
            // nothing is read from memory.
            IMessage loaded = db_.LoadMessage(db_.LoadFolders().FindFolder(FolderKind.Inbox), message.DataId);
            Assert.NotNull(loaded);
            Assert.Equal("Quarterly figures", loaded.Subject);
            Assert.Equal("alice@example.org", loaded.From.EmailAddress);
            Assert.Equal("bob@example.org", loaded.To[0].EmailAddress);
            Assert.Equal(new DateTime(2024, 5, 6, 7, 8, 9), loaded.DateSent);
            Assert.Equal("See the sheet.", loaded.Contents[0].Data);
            IMessageAttachment attachment = Assert.Single(loaded.Attachments);
            Assert.Equal("figures.xls", attachment.FileName);
            // The attachment bytes are fetched by this separate Load call before they are
            // compared.
            db_.Context.GetPlugin<IMessageDataProvider>().Load(attachment);
            Assert.Equal(new byte[] { 1, 2, 3, 4, 5 }, attachment.Data);
        }

        [Fact]
        public void FolderCategoryAndRuleAreLoadedBack()
        {
            IFolder inbox = db_.LoadFolders().FindFolder(FolderKind.Inbox);
            // The Projects folder is added under the inbox through the transactional provider
            // directly, on behalf of the current user.
            db_.Context.GetPlugin<ITransactionalPersistenceProvider>().Move(db_.Context.CurrentUser, new Folder("Projects", FolderKind.UserDefined), inbox);
            IContentDataProvider content = db_.Context.GetPlugin<IContentDataProvider>();
            Category category = new Category("Work", "Work things");
            category.Keywords = "work;job";
            category.Topics.Add(new Topic("Project X", "The X project"));
            CategoryCollection categories = new CategoryCollection();
            categories.Add(category);
            content.Save(categories);
            RuleCollection rules = new RuleCollection();
            rules.Add(new Rule("File project mail", "Moves project mail"));
            content.Save(rules);

            db_.Reopen();

            Assert.NotNull(PersistenceFixture.Child(db_.LoadFolders().FindFolder(FolderKind.Inbox), "Projects"));
            // The plugins are new after Reopen, so the content provider is fetched again rather
            // than reused.
            content = db_.Context.GetPlugin<IContentDataProvider>();
            ICategoryCollection loaded = content.LoadCategories(new DataFilter());
            // The loaded categories are refreshed before their topics are read.
            content.RefreshAllCategories(loaded);
            ICategory work = null;
            foreach (ICategory c in loaded)
            {
                if (c.DataId == category.DataId)
                    work = c;
            }
            Assert.NotNull(work);
            Assert.Equal("Work things", work.Description);
            Assert.Equal("work;job", work.Keywords);
            Assert.Equal("Project X", Assert.Single(work.Topics).Name);
            bool found = false;
            foreach (IRule rule in content.LoadRules(new DataFilter()))
            {
                found |= rule.Name == "File project mail";
            }
            Assert.True(found);
        }

        [Fact]
        public void MessageSavedIntoNewFolderSavesTheFolderInItsOwnTransaction()
        {
            IFolder inbox = db_.LoadFolders().FindFolder(FolderKind.Inbox);
            // Fresh is attached to the inbox and owns the message only in memory. Saving the
            // message is expected to store the folder as well, in a transaction of its own.
            Folder fresh = new Folder("Fresh", FolderKind.UserDefined);
            inbox.Items.Add(fresh);
            Message message = new Message();
            message.Subject = "First in a new folder";
            fresh.Items.Add(message);
            message.OwnerFolders.Add(fresh);
            ((ITypedDataProvider<IMessage, IMessageCollection>)db_.Context.GetPlugin<IMessageDataProvider>()).Save(message);
            // the outer transaction is still whole: the next save commits as well
            Message second = new Message();
            second.Subject = "Next one";
            db_.Context.GetPlugin<IFolderDataProvider>().Move(null, inbox, second);

            db_.Reopen();

            IFolderCollection folders = db_.LoadFolders();
            // Fresh is found by its id in the reloaded tree, which shows that the folder itself
            // was stored along with the message.
            Assert.NotNull(db_.LoadMessage(folders.FindFolder(fresh.DataId), message.DataId));
            Assert.NotNull(db_.LoadMessage(folders.FindFolder(FolderKind.Inbox), second.DataId));
        }

        [Fact]
        public void SavingTheFolderTreeAgainDoesNotInsertTheSpecialFolders()
        {
            IFolderCollection folders = db_.LoadFolders();
            IFolder inbox = folders.FindFolder(FolderKind.Inbox);
            // The inbox is renamed to Inbox, and the whole loaded tree, special folders included,
            // is saved back.
            inbox.Name = "Inbox";
            ((ITypedDataProvider<IFolder, IFolderCollection>)db_.Context.GetPlugin<IFolderDataProvider>()).Save(folders);

            db_.Reopen();

            int inboxes = 0;
            // Counts only the direct children of the root. If the save had inserted the special
            // folders again, the count would exceed one.
            foreach (IDataItem item in db_.LoadFolders().FindFolder(FolderKind.Root).Items)
            {
                IFolder folder = item as IFolder;
                if (folder != null && folder.Kind == FolderKind.Inbox)
                    inboxes++;
            }
            Assert.Equal(1, inboxes);
        }
    }
}
