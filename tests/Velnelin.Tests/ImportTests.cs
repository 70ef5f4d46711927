/*
 * Runs the Thunderbird and Outlook import plugins against files written into a temporary folder
 * and checks what they report and deliver. ThunderbirdProfileFixture writes a profile tree under a
 * fresh temporary home: profiles.ini, prefs.js, a Mork address book and mbox folders.
 * TestImportHost stands in for the import wizard. It records the node tree a plugin builds and
 * passes imported content to a real ContentBus, where a Persister records each item with the
 * folder named in the bus context. Tests that locate profiles through HOME set it only for one
 * call and then restore it. The contact test drives the program's CommonImportControl and answers
 * the categorization form from a timer.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Velnelin.Application.UI.Controls;
using Velnelin.Core;
using Velnelin.Core.Contacts;
using Velnelin.Core.Plugins;
using Velnelin.Plugins.StockImport;
using Xunit;

namespace Velnelin.Tests
{
    /// <summary>A Thunderbird profile folder written the way Thunderbird writes one.</summary>
    sealed class ThunderbirdProfileFixture : IDisposable
    {
        /// <summary>
        /// Temporary directory that stands in for the user's home; tests point HOME at it, and
        /// Dispose deletes it with everything under it.
        /// </summary>
        public readonly string Home;
        /// <summary>
        /// The profile folder under Home/.thunderbird that profiles.ini names by relative path; the
        /// contact test builds a Profile straight from it, without going through HOME.
        /// </summary>
        public readonly string ProfileDir;

        /// <summary>
        /// Defines one POP3 account, one local-folders server, one identity and one SMTP server.
        /// The first test expects exactly one account, so the server of type "none" must not become
        /// an account. Its directory-rel value points at the store folder the constructor creates,
        /// and the tree test expects Inbox under the node titled with this server's name.
        /// </summary>
        public const string Prefs =
            "// Mozilla User Preferences\n" +
            "user_pref(\"mail.account.account1.identities\", \"id1\");\n" +
            "user_pref(\"mail.account.account1.server\", \"server1\");\n" +
            "user_pref(\"mail.account.account2.server\", \"server2\");\n" +
            "user_pref(\"mail.accountmanager.accounts\", \"account1,account2\");\n" +
            "user_pref(\"mail.accountmanager.localfoldersserver\", \"server2\");\n" +
            "user_pref(\"mail.identity.id1.fullName\", \"Jane Doe\");\n" +
            "user_pref(\"mail.identity.id1.useremail\", \"jane@example.com\");\n" +
            "user_pref(\"mail.identity.id1.smtpServer\", \"smtp1\");\n" +
            "user_pref(\"mail.server.server1.directory-rel\", \"[ProfD]Mail/pop.example.com\");\n" +
            "user_pref(\"mail.server.server1.hostname\", \"pop.example.com\");\n" +
            "user_pref(\"mail.server.server1.name\", \"jane@example.com\");\n" +
            "user_pref(\"mail.server.server1.port\", 995);\n" +
            "user_pref(\"mail.server.server1.socketType\", 3);\n" +
            "user_pref(\"mail.server.server1.type\", \"pop3\");\n" +
            "user_pref(\"mail.server.server1.userName\", \"jane\");\n" +
            "user_pref(\"mail.server.server2.directory-rel\", \"[ProfD]Mail/Local Folders\");\n" +
            "user_pref(\"mail.server.server2.hostname\", \"Local Folders\");\n" +
            "user_pref(\"mail.server.server2.name\", \"Local Folders\");\n" +
            "user_pref(\"mail.server.server2.type\", \"none\");\n" +
            "user_pref(\"mail.server.server2.userName\", \"nobody\");\n" +
            "user_pref(\"mail.smtpserver.smtp1.hostname\", \"smtp.example.com\");\n" +
            "user_pref(\"mail.smtpserver.smtp1.port\", 587);\n" +
            "user_pref(\"mail.smtpserver.smtp1.username\", \"jane\");\n" +
            "user_pref(\"mail.smtpservers\", \"smtp1\");\n";

        // Mork 1.4: column dictionary, value dictionary, the card table, then a later transaction
        // that changes a card, as Thunderbird appends them.
        public const string AddressBook =
            "// <!-- <mdb:mork:z v=\"1.4\"/> -->\n" +
            "< <(a=c)> // (f=iso-8859-1)\n" +
            "  (B8=Custom3)(B9=Custom4)(BA=Notes)(BB=LastModifiedDate)(BC=RecordKey)\n" +
            "  (BD=AddrCharSet)(BE=LastRecordKey)(BF=ns:addrbk:db:table:kind:pab)\n" +
            "  (80=ns:addrbk:db:row:scope:card:all)(81=ns:addrbk:db:row:scope:list:all)\n" +
            "  (82=ns:addrbk:db:row:scope:data:all)(83=FirstName)(84=LastName)\n" +
            "  (87=DisplayName)(89=PrimaryEmail)(8B=SecondEmail)(91=WorkPhone)\n" +
            "  (92=HomePhone)(95=CellularNumber)(96=HomeAddress)(98=HomeCity)\n" +
            "  (A2=WorkCity)(A6=Company)(AA=WebPage1)>\n" +
            "\n" +
            "<(80=Jane)(81=Doe)(82=Jane Doe)(83=jane@example.com)(84=+1 555 0100)\n" +
            "  (85=Springfield)(86=1)(87=2)>\n" +
            "\n" +
            "{1:^80 {(k^BF:c)(s=9)} \n" +
            "  [1:^82(^BE=2)]\n" +
            "  [1(^83^80)(^84^81)(^87^82)(^89^83)(^92^84)(^98^85)(^BC^86)]\n" +
            "  [2(^83=Ren$C3$A9)(^84=M$C3$BCller)(^87=Ren$C3$A9 M$C3$BCller)\n" +
            "    (^89=rene@example.org)(^95=+49 30 1234)(^A6=Acme \\(Europe\\) Ltd)\n" +
            "    (^AA=http://example.org/\\\n" +
            "rene)(^BC^87)]}\n" +
            "\n" +
            "@$${2{@<(88=+1 555 0199)>{1:^80 {(k^BF:c)(s=9)}\n" +
            "  [1(^92^88)]}@$$}2}@\n";

        /// <summary>
        /// Three messages with CRLF line ends. The first carries an X-UIDL and a status header that
        /// the test expects to see as the UIDL and the Read flag; its body holds a "From here" line
        /// with no blank line before it and a "&gt;From" line, both expected to stay in the text.
        /// The second, marked by its status value, is expected to be skipped, since only two
        /// messages are expected from Inbox. The third has encoded From and Subject headers, which
        /// the test expects decoded, and an HTML body.
        /// </summary>
        public const string Inbox =
            "From - Tue Jan 02 10:00:00 2024\r\n" +
            "X-Mozilla-Status: 0001\r\n" +
            "X-Mozilla-Status2: 00000000\r\n" +
            "X-UIDL: 000001a2b3c4\r\n" +
            "From: Bob Smith <bob@example.net>\r\n" +
            "To: Jane Doe <jane@example.com>\r\n" +
            "Subject: Lunch\r\n" +
            "Date: Tue, 02 Jan 2024 09:58:00 +0000\r\n" +
            "Message-ID: <lunch@example.net>\r\n" +
            "\r\n" +
            "Noon at the usual place?\r\n" +
            "From here it is a short walk.\r\n" +
            "\r\n" +
            ">From the station, too.\r\n" +
            "\r\n" +
            "From - Wed Jan 03 11:00:00 2024\r\n" +
            "X-Mozilla-Status: 0009\r\n" +
            "From: Spam <spam@example.biz>\r\n" +
            "Subject: deleted in Thunderbird, not yet compacted\r\n" +
            "\r\n" +
            "gone\r\n" +
            "\r\n" +
            "From - Thu Jan 04 12:00:00 2024\r\n" +
            "X-Mozilla-Status: 0000\r\n" +
            "From: =?utf-8?Q?Ren=C3=A9?= <rene@example.org>\r\n" +
            "To: jane@example.com\r\n" +
            "Subject: =?utf-8?B?R3LDvMOfZQ==?=\r\n" +
            "Date: Thu, 04 Jan 2024 11:30:00 +0100\r\n" +
            "MIME-Version: 1.0\r\n" +
            "Content-Type: text/html; charset=utf-8\r\n" +
            "\r\n" +
            "<p>Hallo</p>\r\n" +
            "\r\n";

        /// <summary>
        /// Uses LF line ends where Inbox uses CRLF, so the reader has to accept both; it is written
        /// under Inbox.sbd, so it is expected as a child of the Inbox node.
        /// </summary>
        public const string Sub =
            "From - Fri Jan 05 08:00:00 2024\n" +
            "From: Carol <carol@example.com>\n" +
            "Subject: Filed away\n" +
            "Date: Fri, 05 Jan 2024 07:59:00 +0000\n" +
            "\n" +
            "Kept in a subfolder.\n";

        /// <summary>
        /// Writes the whole tree before any test reads it: profiles.ini beside the profile,
        /// prefs.js and abook.mab inside it, and an account store plus a Local Folders store under
        /// Mail.
        /// </summary>
        public ThunderbirdProfileFixture()
        {
            // A new GUID in the name gives each fixture its own folder, so tests that run at once
            // or one after another never share files.
            Home = Path.Combine(Path.GetTempPath(), "velnelin-tb-" + Guid.NewGuid().ToString("N"));
            string root = Path.Combine(Home, ".thunderbird");
            ProfileDir = Path.Combine(root, "x1y2z3.default");
            string store = Path.Combine(ProfileDir, "Mail", "pop.example.com");
            Directory.CreateDirectory(Path.Combine(store, "Inbox.sbd"));
            Directory.CreateDirectory(Path.Combine(ProfileDir, "Mail", "Local Folders"));
            File.WriteAllText(Path.Combine(root, "profiles.ini"),
                "[General]\nStartWithLastProfile=1\n\n[Profile0]\nName=default\nIsRelative=1\nPath=x1y2z3.default\nDefault=1\n");
            File.WriteAllText(Path.Combine(ProfileDir, "prefs.js"), Prefs);
            // UTF8Encoding(false) writes no byte order mark, so the file begins exactly with the
            // Mork header line.
            File.WriteAllText(Path.Combine(ProfileDir, "abook.mab"), AddressBook, new UTF8Encoding(false));
            File.WriteAllText(Path.Combine(store, "Inbox"), Inbox, new UTF8Encoding(false));
            // The .msf index and popstate.dat sit beside the mbox files; the tree test expects
            // only Inbox and Sub under the store, so files like these must not be listed as
            // folders.
            File.WriteAllText(Path.Combine(store, "Inbox.msf"), "// <!-- <mdb:mork:z v=\"1.4\"/> -->\n");
            File.WriteAllText(Path.Combine(store, "popstate.dat"), "# POP3 State File\n");
            File.WriteAllText(Path.Combine(store, "Inbox.sbd", "Sub"), Sub);
            // An empty file still has to count as a folder: the tree test expects Trash as the
            // only child of Local Folders.
            File.WriteAllText(Path.Combine(ProfileDir, "Mail", "Local Folders", "Trash"), "");
        }

        public void Dispose()
        {
            // An IOException, such as from a file still open, is swallowed so cleanup cannot hide
            // the test's own result; any other exception type still propagates.
            try { Directory.Delete(Home, true); } catch (IOException) { }
        }
    }

    /// <summary>The import wizard's side of the plugin calls: tree, progress, folders and the content bus.</summary>
    sealed class TestImportHost : IImportPluginContext, IHierarchyBuilder, IImportProgress, IFolderManager
    {
        /// <summary>
        /// In-memory tree node handed to plugins as IHierarchyNode; AppendNode casts the parent
        /// back to Node, so a parent of any other type throws there.
        /// </summary>
        public sealed class Node : IHierarchyNode
        {
            public readonly List<Node> Children = new List<Node>();
            public object Tag { get; set; }
            public string Title { get; set; }
            public bool HasChildren { get; set; }
            public bool Checked { get; set; }
            public bool Expanded { get; set; }

            /// <summary>
            /// Pre-order walk: the node itself first, then each child's whole subtree in the order
            /// the children were added.
            /// </summary>
            public IEnumerable<Node> All()
            {
                yield return this;
                foreach (Node child in Children)
                    foreach (Node n in child.All())
                        yield return n;
            }
        }

        /// <summary>
        /// Folder provider with one working member: Move(source, target) adds source to target's
        /// items. Load, Delete and the item-level Move throw NotSupportedException, so an
        /// unexpected call fails the test instead of quietly returning nothing.
        /// </summary>
        sealed class FolderProvider : PluginBase, IFolderDataProvider
        {
            public FolderProvider() : base(Guid.NewGuid(), "test folders") { }
            public void Move(IFolder source, IFolder target) { target.Items.Add(source); }
            public void Move(IFolder source, IFolder target, IDataItem dataItem) { throw new NotSupportedException(); }
            public void RefreshMetadata(IFolderCollection folders) { }
            public void SaveMetadata(IFolderCollection folders) { }
            public void PurgeGoAwayFolder() { }
            public void Save(IFolder item) { }
            public void Save(IFolderCollection items) { }
            public IFolderCollection Load(IDataFilter filter) { throw new NotSupportedException(); }
            public IFolderCollection Load(IDataFilter filter, IFolderCollection collectionToUpdate) { throw new NotSupportedException(); }
            public void Delete(IFolder item) { throw new NotSupportedException(); }
            public IPropertyDescriptorCollection PropertyDescriptors { get { return null; } }
            public DataItemKind SupportedKind { get { return DataItemKind.Folder; } }
            public void Save(IDataItem item) { }
            public void Save(IDataItemCollection items) { }
            IDataItemCollection IDataProvider.Load(IDataFilter filter) { throw new NotSupportedException(); }
            public IDataItemCollection Load(IDataFilter filter, IDataItemCollection collectionToUpdate) { throw new NotSupportedException(); }
            public void Delete(IDataItem item) { throw new NotSupportedException(); }
            public void DeleteById(Guid dataItemId) { throw new NotSupportedException(); }
            public void Refresh(IDataItem item, IDataFilter filter) { }
            public Type[] SupportedTypes { get { return new[] { typeof(IFolder) }; } }
        }

        /// <summary>Stands where persistence stands on the bus: notes what arrives and the folder it is meant for.</summary>
        sealed class Persister : ContentProcessorBase
        {
            /// <summary>
            /// Items in the order the bus delivered them, each paired with the folder from the
            /// context state; the entry is null when that state value is not an IFolder.
            /// </summary>
            public readonly List<KeyValuePair<IContent, IFolder>> Received = new List<KeyValuePair<IContent, IFolder>>();
            public Persister() : base(Guid.NewGuid(), "test persister", "") { }
            /// <summary>
            /// Registers only for the inbound persister stage, so it sees content as it stands when
            /// it reaches that stage.
            /// </summary>
            public override ProcessingStage SupportedStages { get { return ProcessingStage.InboundContentPersister; } }
            /// <summary>
            /// Accepts every content type, so messages, contacts and categories are all recorded;
            /// the message test filters for IMessage.
            /// </summary>
            public override bool Supports(IContentType contentType) { return true; }
            public override void Process(IContent content, IContentProcessorContext context)
            {
                Received.Add(new KeyValuePair<IContent, IFolder>(content, context.State["PreferredPersistenceFolder"] as IFolder));
            }
        }

        /// <summary>
        /// The node passed to BuildHierarchy; every tree assertion starts here.
        /// </summary>
        public readonly Node Root = new Node { Title = "root" };
        /// <summary>
        /// GetFolder answers from this map, and the first test compares message folders against its
        /// entries by reference.
        /// </summary>
        public readonly Dictionary<FolderKind, IFolder> Folders = new Dictionary<FolderKind, IFolder>();
        readonly FolderProvider provider_ = new FolderProvider();
        readonly Persister persister_ = new Persister();
        readonly ContentBus bus_ = new ContentBus();

        /// <summary>
        /// Seeds one Folder per listed kind, then adds both plugins to one PluginContext before
        /// initializing either, so each Initialize call runs with both plugins already present in
        /// that context.
        /// </summary>
        public TestImportHost()
        {
            // the folders the database is seeded with
            foreach (FolderKind kind in new[] { FolderKind.Root, FolderKind.Inbox, FolderKind.Outbox, FolderKind.SentItems, FolderKind.Drafts,
                FolderKind.DeletedItems, FolderKind.Junk, FolderKind.RssFeeds, FolderKind.SearchFolders })
                Folders[kind] = new Folder(kind.ToString(), kind);
            PluginContext plugins = new PluginContext();
            plugins.AddPlugin(persister_);
            plugins.AddPlugin(bus_);
            persister_.Initialize(plugins);
            bus_.Initialize(plugins);
        }

        public List<KeyValuePair<IContent, IFolder>> Received { get { return persister_.Received; } }

        // IImportPluginContext
        public IntPtr WindowHandle { get { return IntPtr.Zero; } }
        /// <summary>
        /// The host returns itself as folder manager, hierarchy builder and progress, so all of the
        /// plugin's calls on these land on this one object.
        /// </summary>
        public IFolderManager FolderManager { get { return this; } }
        public IHierarchyBuilder HierarchyBuilder { get { return this; } }
        public IImportProgress Progress { get { return this; } }
        /// <summary>
        /// Contexts come from the real bus in the inbound direction; the persister later reads the
        /// PreferredPersistenceFolder entry from their state.
        /// </summary>
        public IContentProcessorContext CreateInboundContext() { return bus_.CreateContext(ContentDirection.Inbound); }
        public void ProcessInboundContent(IContent content, IContentProcessorContext context) { bus_.ProcessInboundContent(content, context); }

        // IHierarchyBuilder
        public void BeginUpdate() { }
        public void EndUpdate() { }
        /// <summary>
        /// The title is nodeData.ToString(), which is what the tree test compares for the profile
        /// and store nodes; a null nodeData throws here.
        /// </summary>
        public IHierarchyNode AppendNode(object nodeData, IHierarchyNode parentNode)
        {
            Node node = new Node { Tag = nodeData, Title = nodeData.ToString() };
            ((Node)parentNode).Children.Add(node);
            return node;
        }
        public ICustomNodeEditor CreateCustomNodeEditor(string caption) { return new CustomNodeEditor(caption); }
        /// <summary>
        /// Runs the operation on every node reachable from Root, Root included, in pre-order.
        /// </summary>
        public void DoHierarchyOperation(IHierarchyOperation operation)
        {
            foreach (Node node in Root.All())
                operation.Execute(node);
        }

        // IImportProgress
        public bool OperationInProgress { set { } }
        /// <summary>
        /// Keeps only the latest text. Hiding sets it to an empty string, so the Outlook test's
        /// check for "Done." requires that message to be the last one shown.
        /// </summary>
        public void ShowProgressMessage(string text) { ProgressMessage = text; }
        public void HideProgressMessage() { ProgressMessage = ""; }
        public int ProgressMinimum { get; set; }
        public int ProgressMaximum { get; set; }
        public bool ProgressVisible { get; set; }
        public int ProgressPosition { get; set; }
        public bool ProgressEnabled { get; set; }
        public string ProgressMessage { get; set; }
        /// <summary>
        /// Never reports a cancel, so an import always runs to its end.
        /// </summary>
        public bool ImportCanceled { get { return false; } }
        public void Yield() { }

        // IFolderManager
        public IFolderDataProvider Provider { get { return provider_; } }
        IFolderCollection IFolderManager.Folders { get { throw new NotSupportedException(); } }
        /// <summary>
        /// Returns null for any kind that the constructor did not seed.
        /// </summary>
        public IFolder GetFolder(FolderKind folderKind)
        {
            IFolder folder;
            return Folders.TryGetValue(folderKind, out folder) ? folder : null;
        }
        public IFolder GetFolder(Guid folderId) { throw new NotSupportedException(); }
        public void RefreshFoldersMetaData() { }
        public void SaveFoldersMetaData() { }
    }

    /// <summary>Tests that point HOME at a made-up Thunderbird installation.</summary>
    [Collection("HOME")]
    public class ThunderbirdImportTests
    {
        /// <summary>
        /// HOME is process-wide, so it is restored in finally even when the action throws;
        /// restoring a null old value removes the variable again. The "HOME" collection keeps these
        /// tests from running in parallel with each other.
        /// </summary>
        static T WithHome<T>(string home, Func<T> action)
        {
            string old = Environment.GetEnvironmentVariable("HOME");
            Environment.SetEnvironmentVariable("HOME", home);
            try { return action(); }
            finally { Environment.SetEnvironmentVariable("HOME", old); }
        }

        [Fact]
        public void ProfileImportsOneAccountAndThreeMessagesIntoTheirFolders()
        {
            using (ThunderbirdProfileFixture tb = new ThunderbirdProfileFixture())
            {
                TestImportHost host = new TestImportHost();
                MozillaThunderbirdImportPlugin plugin = new MozillaThunderbirdImportPlugin();
                plugin.Initialize(host);

                // accounts: what the mail transport's account import reads
                List<Import.IAccount> accounts = WithHome(tb.Home, () =>
                    new Import.Thunderbird.Thunderbird().Profiles.Values.SelectMany(p => p.Accounts).ToList());
                // Single throws unless exactly one account comes back; that account must also be a
                // POP3 account.
                Import.IPop3Account pop = Assert.IsAssignableFrom<Import.IPop3Account>(Assert.Single(accounts));
                Assert.Equal("pop.example.com", pop.IncomingServer);
                Assert.Equal(995, pop.IncomingPort);
                Assert.True(pop.IncomingUsesSSL);
                Assert.Equal("jane", pop.IncomingUser);
                Assert.Equal("jane@example.com", pop.Email);
                Assert.Equal("Jane Doe", pop.HumanReadableName);
                Assert.Equal("smtp.example.com", pop.OutgoingServer);
                Assert.Equal(587, pop.OutgoingPort);

                // the wizard tree
                WithHome(tb.Home, () => { plugin.BuildHierarchy(host.Root); return 0; });
                TestImportHost.Node profile = Assert.Single(host.Root.Children);
                Assert.Equal("[Profile] default", profile.Title);
                // Order matters: Contacts, then Local Folders, then the account store titled by
                // its server's name pref.
                Assert.Equal(new[] { "Contacts", "Local Folders", "jane@example.com" }, profile.Children.Select(n => n.Title).ToArray());
                TestImportHost.Node store = profile.Children[2];
                TestImportHost.Node inboxNode = Assert.Single(store.Children);
                Assert.Equal("Inbox", ((Import.Thunderbird.Folder)inboxNode.Tag).Name);
                TestImportHost.Node subNode = Assert.Single(inboxNode.Children);
                Assert.Equal("Sub", ((Import.Thunderbird.Folder)subNode.Tag).Name);
                Assert.Equal("Trash", ((Import.Thunderbird.Folder)Assert.Single(profile.Children[1].Children).Tag).Name);

                // tick Inbox and Sub, then import (the address book: ThunderbirdContactImportTests)
                Assert.True(plugin.CanToggleNode(profile.Children[0]));
                foreach (TestImportHost.Node node in new[] { inboxNode, subNode })
                {
                    Assert.True(plugin.CanToggleNode(node));
                    // Checked is set before HandleCheckedNode, so the plugin sees each node as
                    // already ticked when it is told about it.
                    node.Checked = true;
                    plugin.HandleCheckedNode(node);
                }
                Assert.False(plugin.CanToggleNode(store));
                // Only the two mail folders are ticked, so no contacts reach the bus here; the
                // address book is covered by ThunderbirdContactImportTests.
                plugin.Import();

                List<KeyValuePair<IContent, IFolder>> messages = host.Received.Where(r => r.Key is IMessage).ToList();
                // Three subjects, not four: the message marked deleted is skipped. The expected
                // order is Inbox in file order, then Sub.
                Assert.Equal(new[] { "Lunch", "Grüße", "Filed away" }, messages.Select(m => ((IMessage)m.Key).Subject).ToArray());
                IFolder inbox = host.Folders[FolderKind.Inbox];
                // Thunderbird's Inbox maps to the program's seeded Inbox folder by reference, not
                // to a new folder.
                Assert.Same(inbox, messages[0].Value);
                Assert.Same(inbox, messages[1].Value);
                // Sub has no seeded counterpart, so it gets a new folder named Sub, which is
                // expected among Root's items.
                IFolder sub = messages[2].Value;
                Assert.Equal("Sub", sub.Name);
                Assert.Contains(sub, host.Folders[FolderKind.Root].Items.Cast<IDataItem>());

                IMessage lunch = (IMessage)messages[0].Key;
                Assert.Equal("bob@example.net", lunch.From.EmailAddress);
                Assert.Equal("000001a2b3c4", lunch.UIDL);
                // Read comes from the first message's status header; the other flags are not
                // checked.
                Assert.True((lunch.MessageFlags & MessageFlags.Read) != 0);
                string text = lunch.Contents.GetContentByType("text/plain").Data;
                Assert.Contains("From here it is a short walk.", text);
                // The ">From" line is expected as written, with its ">" kept.
                Assert.Contains(">From the station, too.", text);
                Assert.Equal("René", ((IMessage)messages[1].Key).From.Name);
                Assert.Contains("Hallo", ((IMessage)messages[1].Key).Contents.GetContentByType("text/html").Data);
            }
        }
    }

    /// <summary>
    /// A Thunderbird address book imported through the program's import host and content bus: the
    /// contact categorization form shows its contacts, and the one filed into Friends becomes a
    /// topic of that channel.
    /// </summary>
    [Collection("Persistence")]
    public class ThunderbirdContactImportTests
    {
        readonly PersistenceFixture db_;
        readonly IPluginContext context_;

        public ThunderbirdContactImportTests(PersistenceFixture db)
        {
            db_ = db;
            // Uses the pipeline configured on the shared persistence fixture, so saved contacts
            // and categories land in that database.
            context_ = ContentPipelineSetup.Configure(db).PluginContext;
        }

        [Fact]
        public void ContactFiledIntoFriendsInTheCategorizationFormIsATopicOfFriends()
        {
            IContentBus bus = context_.GetPlugin<IContentBus>();
            Category friends = new Category("Friends");
            // Friends goes through the inbound bus first, so it is stored and then offered in the
            // categorization form.
            bus.ProcessInboundContent(friends, bus.CreateContext(ContentDirection.Inbound));
            // the program's channels all have an image (EntryPoint), those of other tests here need one
            foreach (ICategory category in context_.GetPlugin<IContentMetaDataRepository>().Categories)
                if (category.Image == null)
                    category.Image = new Bitmap(32, 32);

            List<IContact> shown = new List<IContact>();
            // A Windows Forms timer ticks only while a message loop runs; here that is the modal
            // form's loop during Import. It polls every 50 ms until the form is open, then stops
            // itself, so its answer runs once.
            Timer answer = new Timer { Interval = 50 };
            answer.Tick += delegate
            {
                Form form = System.Windows.Forms.Application.OpenForms["ContactCategorizationForm"];
                if (form == null)
                    return;
                answer.Stop();
                ListBox contacts = (ListBox)form.Controls.Find("lstContacts", true)[0];
                ImageListBoxControl categories = (ImageListBoxControl)form.Controls.Find("lstCategories", true)[0];
                // Records the contacts in the order the list shows them; the assertions below take
                // the first as Jane and the second as René.
                shown.AddRange(contacts.Items.Cast<IContact>());
                contacts.SelectedIndex = 0;
                // Finds the Friends entry by reference; Single throws if it is missing or listed
                // twice. Add then files the selected contact, and OK closes the form so Import can
                // continue.
                categories.SelectedIndex = Enumerable.Range(0, categories.ItemCount).Single(i => categories.GetItemValue(i) == friends);
                ((Button)form.Controls.Find("btnAdd", true)[0]).PerformClick();
                ((Button)form.Controls.Find("btnOk", true)[0]).PerformClick();
            };

            using (ThunderbirdProfileFixture tb = new ThunderbirdProfileFixture())
            using (CommonImportControl host = new CommonImportControl())
            {
                MozillaThunderbirdImportPlugin plugin = new MozillaThunderbirdImportPlugin();
                plugin.Initialize(host);
                // Builds a checked node by hand, tagged with the profile's Contacts object,
                // instead of building the tree through HOME.
                plugin.HandleCheckedNode(new TestImportHost.Node { Tag = new Import.Thunderbird.Profile("p", tb.ProfileDir).Contacts, Checked = true });
                // Started just before Import, so the timer is already running when the form opens.
                answer.Start();
                plugin.Import();
            }

            // the contacts as the form showed them are those the import saved
            Assert.Equal(2, shown.Count);
            IContact jane = shown[0], rene = shown[1];
            Assert.Equal("Jane Doe", jane.PersonalInfo.FileNameAs);
            Assert.Equal("jane@example.com", jane.EmailAddresses.Cast<IEmailAddress>().Single().EmailAddress);
            // The later transaction in the address book fixture changes Jane's home phone, and the
            // test expects +1 555 0199 from it rather than +1 555 0100.
            Assert.Equal("+1 555 0199", jane.Phones.Home.Number);
            Assert.Equal("Springfield", jane.Addresses.Home.City);
            Assert.Equal("René", rene.PersonalInfo.FirstName);
            Assert.Equal("Müller", rene.PersonalInfo.LastName);
            // The escaped parentheses arrive unescaped, and below, the web page value that is
            // split across two lines arrives joined.
            Assert.Equal("Acme (Europe) Ltd", rene.PersonalInfo.Company);
            Assert.Equal("http://example.org/rene", rene.WebAddresses.Cast<IWebAddress>().Single().Url);
            Assert.Contains(rene.Phones.Cast<IPhone>(), p => p.Number == "+49 30 1234" && p.PhoneFlags == PhoneFlags.Mobile);
            // The objects the form showed must also be among the contacts loaded back from the
            // contact provider.
            List<IContact> saved = Utility.Enumerate<IContact>(ContactManager.Instance.Provider.Load(new DataFilter())).ToList();
            Assert.Contains(jane, saved);
            Assert.Contains(rene, saved);

            IContentDataProvider content = db_.Context.GetPlugin<IContentDataProvider>();
            ICategoryCollection loaded = content.LoadCategories(new DataFilter());
            // The categories are reloaded from the database and refreshed, so the topic has to
            // have been persisted, not only added in memory.
            content.RefreshAllCategories(loaded);
            ICategory reloaded = Utility.Enumerate<ICategory>(loaded).Single(c => c.DataId == friends.DataId);
            ITopic topic = Assert.Single(Utility.Enumerate<ITopic>(reloaded.Topics));
            Assert.Equal("Jane Doe", topic.Name);
            // The topic is named after Jane and linked to her contact through the string form of
            // her id.
            Assert.Equal(Utility.IdToString(jane.DataId), topic.LinkedContactId);
        }
    }

    public class ThunderbirdAddressBookTests
    {
        /// <summary>
        /// Writes the given text as abook.mab in a fresh temporary folder and collects each contact
        /// the visitor is given, returning true to keep going; the folder is deleted in finally
        /// even when reading throws.
        /// </summary>
        static List<IContact> Read(string mork)
        {
            string dir = Path.Combine(Path.GetTempPath(), "velnelin-mab-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            try
            {
                File.WriteAllText(Path.Combine(dir, "abook.mab"), mork);
                List<IContact> contacts = new List<IContact>();
                new Import.Thunderbird.Profile("p", dir).Contacts.IterateContacts((c, ab, cookie) => { contacts.Add(c); return true; }, null);
                return contacts;
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void CardsCutFromTheAddressBookDeletedOrInAnAbortedGroupAreNotImported()
        {
            List<IContact> contacts = Read(
                "// <!-- <mdb:mork:z v=\"1.4\"/> -->\n" +
                "< <(a=c)> // (f=iso-8859-1)\n" +
                "  (80=ns:addrbk:db:row:scope:card:all)(83=FirstName)(89=PrimaryEmail)\n" +
                "  (BF=ns:addrbk:db:table:kind:pab)(C0=ns:addrbk:db:table:kind:deleted)>\n" +
                "{1:^80 {(k^BF:c)(s=9)}\n" +
                "  [1(^83=Ann)(^89=ann@example.com)]\n" +
                "  [2(^83=Ben)(^89=ben@example.com)]\n" +
                "  [3(^83=Cid)(^89=cid@example.com)]}\n" +
                "@$${2{@{1:^80 {(k^BF:c)(s=9)u}-2 }{2:^80 {(k^C0:c)(s=9)}\n" +
                "  [4(^83=Ben)(^89=ben@example.com)]}@$$}2}@\n" +
                "@$${3{@{1:^80 {(k^BF:c)(s=9)} -[3]}@$$}3}@\n" +
                "@$${4{@{1:^80 {(k^BF:c)(s=9)} [5(^83=Dee)(^89=dee@example.com)]}@$$}~~}@\n" +
                "@$${5{@{1:^80 {(k^BF:c)(s=9)} [-1(^83=Anne)]}@$$}5}@\n");

            // Of all the cards written here, exactly one is expected to come out: first name Anne
            // and no e-mail address.
            IContact anne = Assert.Single(contacts);
            Assert.Equal("Anne", anne.PersonalInfo.FirstName);
            Assert.Empty(anne.EmailAddresses.Cast<IEmailAddress>());
        }
    }

    public class ThunderbirdMboxTests
    {
        /// <summary>
        /// The visitor returns seen.Count &lt;= stopAfter. With stopAfter 1, the first call leaves
        /// count 1 and goes on, and the second leaves count 2 and stops, so two entries are
        /// returned. int.MaxValue never stops.
        /// </summary>
        static List<IMessage> Read(string mbox, int stopAfter)
        {
            string dir = Path.Combine(Path.GetTempPath(), "velnelin-mbox-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(dir, "Mail", "Local Folders"));
            try
            {
                File.WriteAllText(Path.Combine(dir, "Mail", "Local Folders", "Archive"), mbox);
                // There is no prefs.js here, yet the store is expected under its directory name
                // and the mbox file under its file name.
                Import.Thunderbird.Folder folder = new Import.Thunderbird.Profile("p", dir).Stores["Local Folders"].Folders["Archive"];
                List<IMessage> seen = new List<IMessage>();
                folder.IterateMessages((m, f, cookie) => { seen.Add(m); return seen.Count <= stopAfter; }, null);
                return seen;
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }

        /// <summary>
        /// The second envelope has no blank line before it, and the body line starting with "From
        /// here" does not have the form of an envelope line.
        /// </summary>
        const string TwoMessagesNoBlankLineBetween =
            "From - Mon Jan  1 09:00:00 2024\n" +
            "From: a@example.com\n" +
            "Subject: one\n" +
            "\n" +
            "first body\n" +
            "From here on a body line, not a new message\n" +
            "From - Mon Jan  1 10:00:00 2024\n" +
            "From: b@example.com\n" +
            "Subject: two\n" +
            "\n" +
            "second body\n";

        [Fact]
        public void EnvelopeLinesSplitMessagesAndBodyFromLinesDoNot()
        {
            List<IMessage> seen = Read(TwoMessagesNoBlankLineBetween, int.MaxValue);
            // Three calls for two messages: the first call carries null, then one call follows for
            // each message.
            Assert.Equal(3, seen.Count);
            Assert.Null(seen[0]);
            Assert.Equal("one", seen[1].Subject);
            Assert.Contains("From here on a body line", seen[1].Contents.GetContentByType("text/plain").Data);
            Assert.Equal("two", seen[2].Subject);
            Assert.Equal("b@example.com", seen[2].From.EmailAddress);
            // The second message has no Date header, so its received time is expected to be the
            // envelope's 10:00.
            Assert.Equal(new DateTime(2024, 1, 1, 10, 0, 0), seen[2].DateReceived);
        }

        [Fact]
        public void VisitorReturningFalseStopsTheFolder()
        {
            // Stops after the second call, as traced in Read.
            Assert.Equal(2, Read(TwoMessagesNoBlankLineBetween, 1).Count);
        }
    }

    public class OutlookImportTests
    {
        [Fact]
        public void WithoutOutlookThePageIsEmptyAndImportDoesNothing()
        {
            // Needs no fixture: the test expects no Outlook accounts on the machine, so the tree
            // stays empty and Import delivers nothing but still reports "Done.".
            TestImportHost host = new TestImportHost();
            MicrosoftOutlookImportPlugin plugin = new MicrosoftOutlookImportPlugin();
            plugin.Initialize(host);
            plugin.BuildHierarchy(host.Root);
            Assert.Empty(host.Root.Children);
            Assert.Empty(Import.Outlook.AccountManager.Accounts);

            plugin.Import();
            Assert.Empty(host.Received);
            Assert.Equal("Done.", host.ProgressMessage);
        }
    }
}
