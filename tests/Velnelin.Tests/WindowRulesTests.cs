/*
 * Drives the rules plugin's dialogs and the main window's rule runner against the database of a
 * shared PersistenceFixture, and checks what rules, folders and channels leave in it. Most tests
 * first call ContentPipelineSetup.Configure to wire the pipeline to that database. They then reach
 * private controls and methods by reflection and close folder dialogs through
 * TransportServers.DriveDialog. Storage is checked by calling Reopen on the fixture and loading
 * again, looking objects up by the DataId they were saved with through Find and NodeOf.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Velnelin.Application.ObjectModel;
using Velnelin.Application.UI;
using Velnelin.Application.UI.Controls;
using Velnelin.Core;
using Velnelin.Core.Configuration;
using Velnelin.Core.Rules;
using Velnelin.Plugins.Rules;
using Velnelin.Plugins.Rules.Views;
using Xunit;
using Message = Velnelin.Core.Message;

namespace Velnelin.Tests
{
    /// <summary>
    /// Tests in the Persistence collection share one fixture instance, so data from earlier tests
    /// can remain; the checks here look up only the objects each test created.
    /// </summary>
    [Collection("Persistence")]
    public sealed class WindowRulesTests
    {
        private readonly PersistenceFixture db_;

        public WindowRulesTests(PersistenceFixture db)
        {
            db_ = db;
        }

        /// <summary>
        /// Loads every rule the provider returns for an empty DataFilter and scans for the id. A
        /// null result means the rule is not stored, which the deletion tests rely on.
        /// </summary>
        private static IRule Find(IContentDataProvider content, Guid id)
        {
            foreach (IRule rule in content.LoadRules(new DataFilter()))
            {
                if (rule.DataId == id)
                    return rule;
            }
            return null;
        }

        [Fact]
        public void RuleDialogFromADroppedMessageShowsOkAndCancel()
        {
            ContentPipelineSetup.Configure(db_);
            SimpleRuleCreationView view = new SimpleRuleCreationView();
            using (Form form = Utility.CreateDialog(view, "Create a new e-mail classification rule", WindowFlags.None))
            {
                form.Show();
                foreach (string name in new[] { "btnOK", "btnCancel" })
                {
                    // Controls[name] searches only the view's direct children by Name, so a
                    // missing button gives null and the next line throws.
                    Control button = view.Controls[name];
                    // The button's rectangle goes to screen coordinates and back into the dialog's
                    // client coordinates before the containment check, and a button lying outside
                    // the dialog fails with its name.
                    Assert.True(form.ClientRectangle.Contains(form.RectangleToClient(button.RectangleToScreen(button.ClientRectangle))), name);
                }
            }
        }

        [Fact]
        public void ChannelDialogGivesAnImageWhenNoneIsPicked()
        {
            // Channels > Channel Wizard goes on to the rule view, which draws the topic from the
            // channel's image.
            Type type = typeof(ViewFactory).Assembly.GetType("Velnelin.Plugins.Rules.Views.ICategoryCreationView");
            // The interface is fetched by name from the plugin assembly, and its Image property is
            // used through reflection on the control returned as UserInterface.
            using (Control view = new ViewFactory().CreateView(type).UserInterface)
            {
                type.GetProperty("Image").SetValue(view, null, null);
                // After Image is set to null, reading it back must still give a non-null image.
                Assert.NotNull(type.GetProperty("Image").GetValue(view, null));
            }
        }

        [Fact]
        public void MoveAndCopyActionsTakeTheirFolderFromTheFolderPicker()
        {
            ContentPipelineSetup.Configure(db_);
            PluginContext context = new PluginContext();
            StatefulRulePartControllerRepository repository = new StatefulRulePartControllerRepository();
            context.AddPlugin(repository);
            // Initialize runs against the context holding the repository before any controller is
            // asked for, and the assertion below needs a controller for each action type.
            new ViewFactory().Initialize(context);
            IFolder junk = FolderManager.Instance.GetFolder(FolderKind.Junk);
            // The move action and the copy action go through the same steps and checks.
            foreach (IStatefulRulePart part in new IStatefulRulePart[] { new MessageActionMoveToFolder(), new MessageActionCopyToFolder() })
            {
                IStatefulRulePartController controller = repository.GetController(part.GetType());
                Assert.NotNull(controller);
                // DriveDialog is set up before Execute, which opens the folder picker; the
                // callback selects the Junk node and presses OK.
                TransportServers.DriveDialog(delegate(Form form)
                {
                    TreeView tree = (TreeView)TransportServers.Field(form, "tree_");
                    tree.SelectedNode = NodeOf(tree.Nodes, junk.DataId);
                    ((Button)TransportServers.Field(form, "btnOK")).PerformClick();
                });
                Assert.True(controller.Execute(part, null));
                // The chosen folder is kept as the part's State, and the part's description then
                // names it.
                Assert.Equal(junk.DataId, ((IFolder)part.State).DataId);
                Assert.Contains("folder Junk", part.GetStatefulDescription(part.Description));
            }
        }

        [Fact]
        public void NewFolderIsMadeInTheFolderPickedInItsDialog()
        {
            // Actions > New Folder...: the folder that a move or copy rule files mail into.
            ContentPipelineSetup.Configure(db_);
            IFolder inbox = FolderManager.Instance.GetFolder(FolderKind.Inbox);
            // As above, the dialog driver is set before Execute opens the dialog; the name is
            // typed and the Inbox node picked before OK is pressed.
            TransportServers.DriveDialog(delegate(Form form)
            {
                TransportServers.Field(form, "txtName").Text = "Vendors";
                TreeView tree = (TreeView)TransportServers.Field(form, "tree_");
                tree.SelectedNode = NodeOf(tree.Nodes, inbox.DataId);
                ((Button)TransportServers.Field(form, "btnOK")).PerformClick();
            });
            // Both constructor arguments are null; Execute must still return true and expose both
            // the parent folder and the new folder.
            NewFolderController ctrl = new NewFolderController(null, null);
            Assert.True(ctrl.Execute());
            Assert.Equal(inbox.DataId, ctrl.ParentFolder.DataId);
            Assert.Equal("Vendors", ctrl.NewFolder.Name);
        }

        [Fact]
        public void RulesRunNowMoveTheMailAlreadyInAFolder()
        {
            // Run Rules Now, and Run rule now of a dropped message, over a shown folder and another
            ContentPipelineSetup.Configure(db_);
            IContentBus bus = ConfigurationManager.Instance.PluginContext.GetPlugin<IContentBus>();
            IFolderDataProvider folders = FolderManager.Instance.Provider;
            IFolder inbox = FolderManager.Instance.GetFolder(FolderKind.Inbox);
            IFolder root = FolderManager.Instance.GetFolder(FolderKind.Root);
            // Three user folders: two are run over, and target is where the rule moves mail,
            // though target also gets a message of its own.
            Folder shown = new Folder("Run now shown", FolderKind.UserDefined), other = new Folder("Run now other", FolderKind.UserDefined), target = new Folder("Run now target", FolderKind.UserDefined);
            Rule rule = new Rule("Vendor mail", "");
            rule.Direction = ContentDirection.Inbound;
            rule.SupportedContentType = VelnelinContentTypes.Message;
            // The rule matches on the sender and moves mail to target. It lives only in this
            // RuleCollection, which is handed straight to the run.
            rule.Add(new MessageFromCondition(new[] { "dave@vendor.example" }));
            rule.Add(new MessageActionMoveToFolder(target));
            RuleCollection rules = new RuleCollection();
            rules.Add(rule);
            foreach (Folder folder in new[] { shown, other, target })
            {
                // Each folder is placed under the root. One message per folder then goes through
                // the inbound pipeline and is moved from the Inbox into that folder, so each
                // subject names the folder it started in.
                folders.Move(folder, root);
                Message message = new Message();
                message.Subject = folder.Name;
                message.From = message.Sender = new MessageRecipient("dave@vendor.example", "");
                message.Contents.Add(MessageContent.CreatePlainText("Invoice"));
                bus.ProcessInboundContent(message, bus.CreateContext(ContentDirection.Inbound));
                folders.Move(inbox, folder, message);
            }

            using (UIMainForm form = new UIMainForm())
            {
                BindingFlags flags = BindingFlags.NonPublic | BindingFlags.Instance;
                // The window is not loaded, so its services and current folder are set straight
                // into private fields. shown is the current folder, so one run covers the shown
                // folder and the other a folder that is not shown.
                typeof(UIMainForm).GetField("configManager_", flags).SetValue(form, ConfigurationManager.Instance);
                typeof(UIMainForm).GetField("bus_", flags).SetValue(form, bus);
                typeof(UIMainForm).GetField("msgDataProvider_", flags).SetValue(form, ConfigurationManager.Instance.PluginContext.GetPlugin<IMessageDataProvider>());
                typeof(UIMainForm).GetField("currentFolder_", flags).SetValue(form, shown);
                // The nested filter type is non-public, so it is built with Activator.
                object filter = Activator.CreateInstance(typeof(UIMainForm).GetNestedType("DoNotFilterSpamAndDoNotDemultiplexMessageFilter", BindingFlags.NonPublic));
                MethodInfo run = typeof(UIMainForm).GetMethod("RunTopicRulesImpl", flags);
                // a run that waits on its own folder lock would hang the test: it gets ten seconds
                Thread thread = new Thread(delegate()
                {
                    // Both runs are made in order on one thread, over shown first and then other,
                    // each with a fresh ProgressControl.
                    foreach (IFolder folder in new IFolder[] { shown, other })
                        run.Invoke(form, new object[] { null, folder, ConfigurationManager.Instance.PluginContext.GetPlugin<IContentMetaDataRepository>(), filter, rules, new ProgressControl() });
                });
                // IsBackground keeps a hung run from holding the test process open. Join returns
                // false after ten seconds, and the assertion then fails.
                thread.IsBackground = true;
                thread.Start();
                Assert.True(thread.Join(10000));
            }
            // The target's messages are loaded again once the window is gone and reduced to their
            // subjects; both folders' messages must be among them.
            List<string> moved = new List<IMessage>(Utility.Enumerate(ConfigurationManager.Instance.PluginContext.GetPlugin<IMessageDataProvider>().LoadFolderMessages(target, false))).ConvertAll(delegate(IMessage m) { return m.Subject; });
            Assert.Contains("Run now shown", moved);
            Assert.Contains("Run now other", moved);
        }

        [Fact]
        public void FolderTreeCountFollowsMailMovedIntoAFolder()
        {
            // as a move rule (Run Rules Now, or one on arriving mail) files a message into a folder
            ContentPipelineSetup.Configure(db_);
            IFolderDataProvider folders = FolderManager.Instance.Provider;
            IFolder inbox = FolderManager.Instance.GetFolder(FolderKind.Inbox);
            Folder target = new Folder("Tree count target", FolderKind.UserDefined);
            folders.Move(target, FolderManager.Instance.GetFolder(FolderKind.Root));
            Message message = new Message();
            message.Subject = "Counted";
            // The message enters the Inbox with a null source folder.
            folders.Move(null, inbox, message);
            using (UIFolderTree tree = new UIFolderTree())
            {
                // The tree is initialised before the move, so its count must follow the later Move
                // rather than come from the first load.
                tree.Initialize();
                folders.Move(inbox, target, message);

                // The node text is the folder name followed by its message count in parentheses;
                // the TreeView is the tree control's first child.
                Assert.Equal("Tree count target (1)", NodeOf(((TreeView)tree.Controls[0]).Nodes, target.DataId).Text);
            }
        }

        /// <summary>
        /// Depth-first search over the tree that returns the first node carrying the folder's
        /// DataId, or null. Every node's Tag must be an IFolder, since the cast throws otherwise.
        /// </summary>
        static TreeNode NodeOf(TreeNodeCollection nodes, Guid folderId)
        {
            foreach (TreeNode node in nodes)
            {
                TreeNode found = ((IFolder)node.Tag).DataId == folderId ? node : NodeOf(node.Nodes, folderId);
                if (found != null)
                    return found;
            }
            return null;
        }

        /// <summary>
        /// Reads one of the view's private bar item fields by name and clicks it through BarItem's
        /// non-public PerformClick with a null link.
        /// </summary>
        static void Click(Control view, string button)
        {
            object item = view.GetType().GetField(button, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(view);
            typeof(DevExpress.XtraBars.BarItem).GetMethod("PerformClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(item, new object[] { null });
        }

        [Fact]
        public void RuleManagementCopiesAStoredRuleAndHandsOnTheRuleToRunNow()
        {
            ContentPipelineSetup.Configure(db_);
            Rule rule = new Rule("Boss mail", "Messages from the boss");
            rule.Direction = ContentDirection.Inbound;
            rule.SupportedContentType = VelnelinContentTypes.Message;
            rule.Add(new MessageFromCondition(new[] { "boss@badco.example" }));
            RuleCollection rules = new RuleCollection();
            rules.Add(rule);
            IContentDataProvider content = ConfigurationManager.Instance.PluginContext.GetPlugin<IContentDataProvider>();
            // The rule is saved before the view opens, so the copy made later is a copy of a
            // stored rule.
            content.Save(rules);
            using (IRuleManagementView view = (IRuleManagementView)new ViewFactory().CreateView(typeof(IRuleManagementView)))
            using (Form form = Utility.CreateDialog(view.UserInterface, "Rules", WindowFlags.Resizeable))
            {
                view.Rules = rules;
                form.Show();
                IRule run = null;
                // The handler is attached after the dialog is shown and before the click.
                // Assert.Same checks that the view hands over the rule object itself, which is the
                // only rule in the list.
                view.RunRuleRequested += delegate(object sender, IRule r) { run = r; };
                Click(view.UserInterface, "btnRunRules");
                Assert.Same(rule, run);

                // The copy is added to the same collection the view was given, so Count becomes
                // two and the copy sits at index one.
                Click(view.UserInterface, "btnCopyRule");
                Assert.Equal(2, rules.Count);
            }

            // Reopen happens after the dialog is disposed, so the copy must have been stored with
            // its own id, the same name and the sender list of its single condition.
            db_.Reopen();
            IRule copy = Find(db_.Context.GetPlugin<IContentDataProvider>(), rules[1].DataId);
            Assert.NotEqual(rule.DataId, copy.DataId);
            Assert.Equal("Boss mail", copy.Name);
            Assert.Contains("boss@badco.example", ((IRulePartWithWordList)Assert.Single(copy.Conditions)).WordList);
        }

        [Fact]
        public void UntickedRuleIsStoredDisabledAndLeavesTheNextMatchingMailAlone()
        {
            ContentPipelineSetup.Configure(db_);
            IContentBus bus = ConfigurationManager.Instance.PluginContext.GetPlugin<IContentBus>();
            Rule rule = new Rule("Colour wombats", "");
            rule.Direction = ContentDirection.Inbound;
            rule.SupportedContentType = VelnelinContentTypes.Message;
            rule.Add(new MessageSubjectCondition("wombat"));
            rule.Add(new MessageActionChangeColor(0x00ff00));
            // The rule is stored by sending it through the inbound pipeline as content. The view
            // then edits the copy loaded back from the provider, not the local object.
            bus.ProcessInboundContent(rule, bus.CreateContext(ContentDirection.Inbound));
            IContentDataProvider content = ConfigurationManager.Instance.PluginContext.GetPlugin<IContentDataProvider>();
            RuleCollection rules = new RuleCollection();
            rules.Add(Find(content, rule.DataId));
            using (IRuleManagementView view = (IRuleManagementView)new ViewFactory().CreateView(typeof(IRuleManagementView)))
            using (Form form = Utility.CreateDialog(view.UserInterface, "Rules", WindowFlags.Resizeable))
            {
                view.Rules = rules;
                form.Show();
                // a click on the rule's Enabled box, in the order Mono raises its events
                DataGridView grid = (DataGridView)view.UserInterface.GetType().GetField("grid", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(view.UserInterface);
                // Column 0, row 0 is the Enabled box of the only rule, and the click lands in the
                // middle of its displayed cell.
                System.Drawing.Rectangle box = grid.GetCellDisplayRectangle(0, 0, false);
                MouseEventArgs click = new MouseEventArgs(MouseButtons.Left, 1, box.X + box.Width / 2, box.Y + box.Height / 2, 0);
                foreach (string name in new[] { "OnMouseDown", "OnMouseClick", "OnMouseUp" })
                    typeof(DataGridView).GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(grid, new object[] { click });
            }
            // The stored rule, loaded again after the dialog is closed, must now be disabled.
            Assert.False(Find(content, rule.DataId).Enabled);

            Message message = new Message();
            message.Subject = "A wombat in the garden";
            message.From = new MessageRecipient("zara@zoo.example", "Zara");
            message.Contents.Add(MessageContent.CreatePlainText("It dug a hole."));
            // The subject contains the rule's word, so only the disabled state keeps the action's
            // colour value off the message.
            bus.ProcessInboundContent(message, bus.CreateContext(ContentDirection.Inbound));
            Assert.NotEqual(0x00ff00, message.Color);
        }

        [Fact]
        public void RuleDeletedThroughTheContentProviderStaysDeletedAfterReopening()
        {
            IContentDataProvider content = db_.Context.GetPlugin<IContentDataProvider>();
            Rule kept = new Rule("Keep me", "Stays");
            Rule gone = new Rule("Delete me", "Goes");
            RuleCollection rules = new RuleCollection();
            rules.Add(kept);
            rules.Add(gone);
            content.Save(rules);

            // Reopening between save and delete makes the delete act on a rule loaded from
            // storage. The second Reopen then checks that the delete was written and not only
            // dropped from memory, while the other rule must survive.
            db_.Reopen();
            content = db_.Context.GetPlugin<IContentDataProvider>();
            content.Delete(Find(content, gone.DataId));
            db_.Reopen();

            content = db_.Context.GetPlugin<IContentDataProvider>();
            Assert.Null(Find(content, gone.DataId));
            Assert.NotNull(Find(content, kept.DataId));
        }

        [Fact]
        public void DeletingAChannelDeletesTheRulesOfItsTopics()
        {
            IContentDataProvider content = db_.Context.GetPlugin<IContentDataProvider>();
            Category category = new Category("Space", "Space things");
            RichTopic topic = new RichTopic("Apollo", "Moon project");
            TopicEventDescriptor descriptor = new TopicEventDescriptor("Apollo/Event", "", TopicEventDescriptorType.PointInTime);
            TopicEventItemDescriptor item = new TopicEventItemDescriptor("Apollo/Item");
            Rule rule = new Rule("Apollo mail", "Mail about Apollo");
            // The rule sits below category, topic, event descriptor and item descriptor, and
            // saving the category collection is what stores it.
            item.Rules.Add(rule);
            descriptor.ItemDescriptors.Add(item);
            topic.EventDescriptors.Add(descriptor);
            category.Topics.Add(topic);
            CategoryCollection categories = new CategoryCollection();
            categories.Add(category);
            content.Save(categories);
            db_.Reopen();
            content = db_.Context.GetPlugin<IContentDataProvider>();
            Assert.NotNull(Find(content, rule.DataId));

            // Deleting the category, loaded again after Reopen, must remove the nested rule from
            // storage as well.
            content.Delete(category);
            db_.Reopen();

            Assert.Null(Find(db_.Context.GetPlugin<IContentDataProvider>(), rule.DataId));
        }
    }
}
