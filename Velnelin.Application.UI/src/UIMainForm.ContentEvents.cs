/*
 * Handles the events raised by the content view on each category tab: the Mail, Map, Pin and
 * Properties function buttons, dragging messages and documents onto topics, and contact
 * association, which turns contacts into topics with e-mail rules. InitializeContentPage creates
 * each view, subscribes these handlers and stores a Tupple of category and view in the page Tag.
 * The Pin, drop, suspend and resume paths read that Tag back. New or edited topics and document
 * events are passed to the bus as inbound content. Generated rules run only after the user agrees,
 * and provider views are suspended while they run.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Reflection.Emit;
using System.Windows.Forms;
using log4net;
using log4net.Core;
using Microsoft.Win32;

using DevExpress.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.ViewInfo;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.Filtering;
using DevExpress.XtraTab;
using Velnelin.Application.ObjectModel;
using Velnelin.Application.UI.Controls;
using Velnelin.Core;
using Velnelin.Core.Configuration;
using Velnelin.Core.Contacts;
using Velnelin.Core.Rules;
using Velnelin.Core.Topics;


namespace Velnelin.Application.UI
{
    public partial class UIMainForm : DevExpress.XtraEditors.XtraForm, Velnelin.Application.ObjectModel.IShell, Velnelin.Core.IShellShim
    {
        /// <summary>
        /// Dispatches a function button clicked on a topic in a content view. A click with no topic
        /// does nothing, and Edit has no action here.
        /// </summary>
        private void OnContentFunctionClick(object sender, ContentFunctionClickEventArgs e)
        {
            if (e.Content == null) { return; }
            ITopic topic = e.Content;

            switch (e.FunctionClicked)
            {
            case FunctionClicked.Mail:
            {
                // Opens a prefilled mail editor when the linked contact has any e-mail entries.
                // The editor still opens with no recipient if no address is found.
                IContact contact = topic.LinkedContact;
                if (contact != null)
                {
                    IEmailAddressCollection emails = contact.EmailAddresses;
                    if (emails != null && emails.Count > 0)
                    {
                        UIMailMessageEditor messageEditor = new UIMailMessageEditor(this, null, UIMailMessageEditor.Context.PreFilled);
                        MessageRecipientCollection recipients = new MessageRecipientCollection();
                        IEmailAddress preferred = null;
                        IEmailAddress workable = null;
                        // The first preferred entry wins at once, even if its address is empty.
                        // Otherwise the first non-empty address is used. For example, with entries
                        // [empty, "b@x", preferred "c@x"], "b@x" is held as workable until the
                        // preferred "c@x" ends the loop.
                        foreach (IEmailAddress email in emails)
                        {
                            if (email.IsPreferred) { preferred = email; break; }
                            if (workable == null && !String.IsNullOrEmpty(email.EmailAddress)) { workable = email; }
                        }
                        if (preferred == null) { preferred = workable; }
                        if (preferred != null)
                        {
                            recipients.Add(new MessageRecipient(preferred.EmailAddress));
                            messageEditor.To = recipients;
                        }
                        messageEditor.Show();
                    }
                }
                break;
            }
            case FunctionClicked.Edit:
                break;
            case FunctionClicked.Map:
            {
                // Picks the preferred address that has a mappable string, or else the first one
                // that has one. With no contact or no such address, the user gets an information
                // box.
                IContact contact = topic.LinkedContact;
                IAddress address = null;
                if (contact != null)
                {
                    IAddressCollection addresses = contact.Addresses;
                    if (addresses != null && addresses.Count > 0)
                    {
                        IAddress workable = null;
                        foreach (IAddress candidate in addresses)
                        {
                            if (candidate.IsPreferred && !String.IsNullOrEmpty(candidate.ToMappableString())) { address = candidate; break; }
                            if (workable == null && !String.IsNullOrEmpty(candidate.ToMappableString())) { workable = candidate; }
                        }
                        if (address == null && workable != null && !String.IsNullOrEmpty(workable.ToMappableString())) { address = workable; }
                    }
                }
                if (address != null)
                {
                    // A ContactPartRequestHandler with no controller is used once to serve a
                    // GetMap request for the chosen address, then disposed.
                    using (ContactPartRequestHandler handler = new ContactPartRequestHandler(null, this))
                    {
                        handler.OnAddressRequest(null, new Core.Contacts.AddressRequestEventArgs(address, Core.Contacts.AddressRequestAction.GetMap));
                    }
                }
                else
                {
                    string msg = String.Format("Topic {0} doesn't have any addresses associated with it.", topic.Name);
                    DevExpress.XtraEditors.XtraMessageBox.Show(this, msg, "Velnelin - Information", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                break;
            }
            case FunctionClicked.Pin:
                // if the content view is a search view we want to un-pin the topic and
                // refresh the topics of the category associated with it, otherwise 
                // we want to toggle the topic pinned status
                //
                if (e.ContentView.IsSearchView)
                {
                    topic.TopicFlags &= ~TopicFlags.ListPinned;

                    RichTopic rich = ((RichTopic)topic).Original;
                    if (rich != null)
                    {
                        XtraTabPage tabPage = null;
                        if (pages_.TryGetValue(rich.Category.DataId, out tabPage))
                        {
                            Tupple<ICategory, IProviderContentView> tag = tabPage.Tag as Tupple<ICategory, IProviderContentView>;
                            if (tag != null) { tag.Second.AccessTopic(rich); }
                        }
                    }

                    e.ContentView.RemoveTopic(topic);
                }
                else
                {
                    // Outside search views, the pin is a plain toggle of the ListPinned bit.
                    bool pinned = (topic.TopicFlags & TopicFlags.ListPinned) != 0;
                    if (pinned)
                    {
                        topic.TopicFlags &= ~TopicFlags.ListPinned;
                    }
                    else
                    {
                        topic.TopicFlags |= TopicFlags.ListPinned;
                    }
                }
                // Either way, the pin change is persisted by saving the original RichTopic through
                // ContentProvider, wrapped in a one-item collection.
                TopicCollection topics = new TopicCollection(new ContentCollection());
                RichTopic original = ((RichTopic)topic).Original;
                topics.Add(original);
                ContentProvider.Save(topics);

                break;
            case FunctionClicked.Properties:
            {
                // Runs the topic editing controller from the plugin repository. On success, the
                // edited topic gets its contact and RSS links, is sent through the bus, and any
                // rules the editor asked for run over the Inbox.
                IProviderContentView view = e.ContentView;
                IControllerRepository controllerRepository = configManager_.PluginContext.GetPlugin<IControllerRepository>();
                ITopicEditingController controller = controllerRepository.CreateController<ITopicEditingController>();
                using (ContactPartRequestHandler handler = new ContactPartRequestHandler(controller, this))
                {
                    controller.Shell = this;
                    controller.Initialize(topic);
                    if (controller.Execute())
                    {
                        RichTopic edited = controller.Topic as RichTopic;
                        CreateContactAndProcessRssLinks(edited, controller.Topic.Category, edited.LinkedContact);
                        bus_.ProcessInboundContent(edited, bus_.CreateContext(ContentDirection.Inbound));
                        if (controller.RulesToRun.Count > 0)
                        {
                            IFolderCollection ruleFolders = new FolderCollection();
                            ruleFolders.Add(folderManager_.GetFolder(FolderKind.Inbox));
                            // BeginDataUpdate and EndDataUpdate on the edited topic bracket the
                            // rule run. The finally block keeps the view from staying suspended if
                            // RunTopicRules throws.
                            if (view != null) { view.BeginDataUpdate(edited); }
                            try
                            {
                                RunTopicRules(edited, ruleFolders, controller.RulesToRun);
                            }
                            finally
                            {
                                if (view != null) { view.EndDataUpdate(edited); }
                            }
                        }
                    }
                }
                break;
            }
            }
        }

        private void OnContentDragOver(object sender, ContentDragEventArgs eventArgs)
        {
            // The drop effect is reset first, so any early return leaves the drag refused. A link
            // is offered only when a topic is under the cursor and a message is being dragged, or a
            // document over a document topic.
            eventArgs.Args.Effect = DragDropEffects.None;
            if (eventArgs.Content == null) { return; }
            IDraggedMessage dragged = GetDraggedMessage(eventArgs.Args);
            if (dragged == null && GetDraggedDocument(eventArgs) == null) { return; }
            eventArgs.Args.Effect = DragDropEffects.Link;
        }

        /// <summary>
        /// The document dragged from the Documents panel over a channel's document topic, or null.
        /// </summary>
        private static IDraggedDocument GetDraggedDocument(ContentDragEventArgs eventArgs)
        {
            // Only topics flagged DocsOnly accept a dragged document. For other topics the drag
            // data is not even read.
            if ((eventArgs.Content.TopicFlags & TopicFlags.DocsOnly) == 0) { return null; }
            return DraggedDocument.GetFromEventArgs(eventArgs.Args);
        }

        /// <summary>
        /// A drop adds a document event when a document lands on a DocsOnly topic. Otherwise, a
        /// dropped message opens the simple rule creation view.
        /// </summary>
        private void OnContentDragDrop(object sender, ContentDragEventArgs eventArgs)
        {
            Debug.Assert(eventArgs.Content != null);
            if (eventArgs.Content == null) { return; }
            IDraggedDocument document = GetDraggedDocument(eventArgs);
            if (document != null)
            {
                // The document becomes an event of the topic on the file's date; the bus stores it
                // and the channel view shows it.
                TopicDocumentEvent documentEvent = new TopicDocumentEvent(DocumentKind.Document, document.Location,
                    System.IO.File.GetLastWriteTime(document.Location), System.IO.Path.GetFileName(document.Location));
                ((RichTopic)eventArgs.Content).Original.DocumentEvents.Add(documentEvent);
                bus_.ProcessInboundContent(documentEvent, bus_.CreateContext(ContentDirection.Inbound));
                return;
            }
            // The rule view needs the selected tab's Tupple Tag. Without it, or without a dragged
            // message, the drop is ignored.
            IDraggedMessage dragged = GetDraggedMessage(eventArgs.Args);
            if (dragged == null) { return; }

            XtraTabPage currentPage = tabViews.SelectedTabPage;
            Tupple<ICategory, IProviderContentView> currentPageTag = currentPage.Tag as Tupple<ICategory, IProviderContentView>;
            if (currentPageTag == null) { return; }

            IViewRepository viewRepository = configManager_.PluginContext.GetPlugin<IViewRepository>();
            ISimpleRuleCreationView view = viewRepository.CreateView<ISimpleRuleCreationView>();
            view.Initialize(this);
            view.Category = eventArgs.Content.Category;
            // Only the first dragged message seeds the rule, even when several are dragged.
            view.Message = dragged.Messages[0];
            view.TargetTopic = eventArgs.Content;

            DragDropImpl(view, currentPageTag.Second);
        }

        private static string GetKey(ITopic topic, string name)
        {
            // Joins the topic name, the given name and the NewIdString result with underscores.
            // For example, topic "Ann" and name "EventDescriptor" give "Ann_EventDescriptor_"
            // followed by that id.
            return string.Format("{0}_{1}_{2}", topic.Name, name, Velnelin.Core.Utility.NewIdString());
        }

        private ITopic GetDraggedTopic(DragEventArgs e)
        {
            // Resets the caller's drop effect to None as a side effect. It returns null unless the
            // data holds a DraggedObject whose Value is an ITopic.
            e.Effect = DragDropEffects.None;
            if (!e.Data.GetDataPresent(typeof(DraggedObject))) { return null; }
            DraggedObject dragged = (DraggedObject)e.Data.GetData(typeof(DraggedObject));
            if (dragged == null) { return null; }
            ITopic topic = dragged.Value as ITopic;
            return topic;
        }

        private WebScrap GetDraggedWebScrap(DragEventArgs e)
        {
            return Velnelin.Core.Utility.GetDraggedWebScrap(e);
        }

        private RuleCollection LoadRules()
        {
            // Loads every rule the content data provider returns for a default DataFilter. With no
            // provider plugin, it returns an empty collection.
            RuleCollection rules = new RuleCollection();
            IContentDataProvider provider = configManager_.PluginContext.GetPlugin<IContentDataProvider>();
            if (provider != null)
                rules.AddRange(provider.LoadRules(new DataFilter()));
            return rules;
        }

        private void btnToolsRules_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            IViewRepository viewRepository = configManager_.PluginContext.GetPlugin<IViewRepository>();
            using (IRuleManagementView view = viewRepository.CreateView<IRuleManagementView>())
            {
                view.Initialize(this);
                // Reloaded each time: rules made from a dropped message are stored with their topic.
                rules_ = LoadRules();
                view.Rules = rules_;
                // Lets the user run a listed rule at once, through OnRunRuleRequested, while the
                // dialog is open.
                view.RunRuleRequested += OnRunRuleRequested;
                using (Form form = Utility.CreateDialog(view.UserInterface, "Rules", WindowFlags.Resizeable))
                    form.ShowDialog(this);
            }
        }

        /// <summary>
        /// Run Rules Now in rule management: the rule runs over the mail of the folder the user
        /// picks (Inbox first), as the rules made from a dropped message run.
        /// </summary>
        private void OnRunRuleRequested(object sender, IRule rule)
        {
            // The folder picker starts on the Inbox. Cancelling it runs nothing.
            SelectFolderController ctrl = new SelectFolderController(this, folderManager_.GetFolder(FolderKind.Inbox));
            if (!ctrl.Execute())
                return;
            IFolderCollection folders = new FolderCollection();
            folders.Add(ctrl.SelectedFolder);
            RuleCollection rules = new RuleCollection();
            rules.Add(rule);
            // A null topic is passed because this rule is not run for any particular topic.
            RunTopicRules(null, folders, rules);
        }

        /// <summary>
        /// Builds one category tab. It sets the header text and tooltip, creates the provider
        /// content view, stores the category and view in page.Tag, subscribes every content event,
        /// and docks the view into the page.
        /// </summary>
        private void InitializeContentPage(IContentDataProvider prov, ICategory category, XtraTabPage page, IItemCountContainer items)
        {
            page.Text = "";
            page.Tooltip = category.Name;
            // Tooltip example: a non-system category "Work" with description "Clients" gets "Work
            // (double click to edit)\r\nClients". A system category other than the Compass gets
            // SystemCatsCantBeEditedOrDeleted appended instead.
            if ((category.CategoryFlags & CategoryFlags.System) == 0)
            {
                page.Tooltip += " (double click to edit)";
            }
            else 
            {
                if (category.DataId != Category.CompassId)
                {
                    page.Tooltip += SystemCatsCantBeEditedOrDeleted;
                }
            }
            if (category.Description != null && category.Description.Length > 0)
            {
                page.Tooltip += string.Format("\r\n{0}", category.Description);
            }

            IViewRepository viewRepository = configManager_.PluginContext.GetPlugin<IViewRepository>();
            IProviderContentView view = viewRepository.CreateView<IProviderContentView>();
            view.Initialize(this);
            // The Tupple Tag is how the other handlers find this page's category and view, so
            // every content page must get one.
            page.Tag = new Tupple<ICategory, IProviderContentView>(category, view);

            page.Appearance.Header.TextOptions.HAlignment = HorzAlignment.Center;
            page.Appearance.Header.TextOptions.VAlignment = VertAlignment.Bottom;

            if (category.Image != null)
            {
                page.Image = GetPageImage(category, items);
            }

            view.ContentDragOver += new EventHandler<ContentDragEventArgs>(OnContentDragOver);
            view.ContentDragDrop += new EventHandler<ContentDragEventArgs>(OnContentDragDrop);
            view.ContentMouseUp += new EventHandler<ContentMouseUpEventArgs>(OnContentMouseUp);
            view.ContentDoubleClick += new EventHandler<ContentDoubleClickEventArgs>(OnContentDoubleClick);
            view.ContentFunctionClick += new EventHandler<ContentFunctionClickEventArgs>(OnContentFunctionClick);
            view.TopicCreationRequested += new EventHandler(OnTopicCreationRequested);
            view.ContentClick += new EventHandler<ContentClickEventArgs>(OnContentClick);
            view.EmptyContentSpaceDoubleClick += new EventHandler<EmptyContentSpaceDoubleClickEventArgs>(OnEmptyContentSpaceDoubleClick);
            view.ContactAssociationRequested += new EventHandler<ContactAssociationEventArgs>(OnContactAssociation);
            view.EventCategorizationDateTypeChanging += new EventCategorizationDateTypeChangingEventHandler(view_EventCategorizationDateTypeChanging);

            Control control = view.UserInterface;
            page.Controls.Add(control);
            control.Dock = DockStyle.Fill;
            view.SignalAttention += new EventHandler<EventArgs>(view_SignalAttention);

            // The Compass category's view is not filled with topics here. All other categories
            // load their topics without raising the attention signal.
            if (category.DataId != Category.CompassId)
            {
                view.InitializeTopicsDontSignalAttention(prov, category);
            }
        }

        private void OnTopicCreationRequested(object sender, EventArgs e)
        {
            IProviderContentView view = sender as IProviderContentView;
            // Search views never create topics.
            if (view != null && !view.IsSearchView) { CreateTopic(view); }
        }

        /// <summary>
        /// Handles contacts chosen in the association dialog for the sending view's category. Each
        /// contact's Tag must carry an IContactAssociation, whose Kind picks how a topic is made or
        /// merged.
        /// </summary>
        private void OnContactAssociation(object sender, ContactAssociationEventArgs e)
        {
            Debug.Assert(e.Contacts != null && e.Contacts.Length > 0);

            IProviderContentView view = sender as IProviderContentView;
            Debug.Assert(view != null);
            ICategory category = view.Category;
            Debug.Assert(category != null);

            // These folders are used only if the generated rules are run. Calendar, Tasks, Notes
            // and Contacts folders are left out of the flattened folder list.
            FolderCollection folders = new FolderCollection();
            IFolderCollection flatFolders = FolderManager.Folders.Flatten();
            foreach (IFolder folder in Velnelin.Core.Utility.Enumerate(flatFolders))
            {
                if (folder.Kind == FolderKind.Calendar || folder.Kind == FolderKind.Tasks ||
                    folder.Kind == FolderKind.Notes || folder.Kind == FolderKind.Contacts)
                {
                    continue;
                }
                folders.Add(folder);
            }

            ContentCollection gennedTopics = new ContentCollection();
            foreach (IContact cont in e.Contacts)
            {
                Contact c = (Contact)cont;
                IContactAssociation cass = c.Tag as IContactAssociation;
                Debug.Assert(cass != null);
                Debug.Assert(cass.Associated);

                switch (cass.Kind)
                {
                case ContactAssociationKind.CreateNewTopic:
                    CreateNewTopicFromContact(c, category, gennedTopics);
                    break;
                case ContactAssociationKind.MergeOrCreateNewTopic:
                    MergeOrCreateNewTopicFromContact(c, category, gennedTopics);
                    break;
                case ContactAssociationKind.MergeOrDontAssociate:
                    MergeContactInTopicOrDontAssociate(c, category, gennedTopics);
                    break;
                case ContactAssociationKind.MergeOrReplace:
                    MergeOrReplaceTopicFromContact(c, category, gennedTopics);
                    break;
                }
            }

            // When no contact produced a topic, the user is warned and nothing else happens.
            if (gennedTopics.Empty)
            {
                // warn user that no topics were generated
                //
                string msg = "Velnelin was not able to generate any topic with the\r\nrestrictions defined in the association dialog.\r\n\r\nPlease, relax these restrictions and try again.\r\n";
                DevExpress.XtraEditors.XtraMessageBox.Show(this, msg, "Velnelin - Information", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            else
            {
                bool folderCreated = false;
                // All generated topics share one folder under the Inbox, named after the category.
                // The folderCreated flag is passed by reference to later calls, and if it ends up
                // set, the Inbox is refreshed once.
                IFolder categoryFolder = FindOrCreateFolder(inboxFolder_, category.Name, ref folderCreated);
                RuleCollection newRules = new RuleCollection();
                // Each generated topic gets its e-mail rules before it is sent through the bus as
                // inbound content.
                foreach (RichTopic topic in gennedTopics)
                {
                    GenerateTopicRules(topic, newRules, categoryFolder, ref folderCreated);
                    bus_.ProcessInboundContent(topic, bus_.CreateContext(ContentDirection.Inbound));
                }
                if (folderCreated)
                {
                    ((IShellShim)this).RefreshFolder(inboxFolder_);
                }
                if (newRules.Count > 0)
                {
                    string msg = "Would you like Velnelin to run the automatically created rules\r\nbased on the contacts' e-mail addresses in all folders, so\r\ntheir e-mails get automatically categorized and appear on the\r\ntime grid right away (this might take a while)?\r\n\r\nIf you are not sure click Yes.\r\n";
                    DialogResult res = DevExpress.XtraEditors.XtraMessageBox.Show(this, msg, "Velnelin - Confirmation", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                    bool runRules = res == DialogResult.Yes;
                    if (runRules)
                    {
                        // Running the rules over all folders may take a while. Every provider view
                        // is suspended first, and the finally block resumes them even if RunRules
                        // throws.
                        SuspendProviderViews();
                        try
                        {
                            RunRules(folders, newRules);
                        }
                        finally
                        {
                            ResumeProviderViews();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Ends a data update on every tab view that has a Tupple Tag. It must match an earlier
        /// SuspendProviderViews call.
        /// </summary>
        private void ResumeProviderViews()
        {
            foreach (XtraTabPage page in tabViews.TabPages)
            {
                Tupple<ICategory, IProviderContentView> pageTag = page.Tag as Tupple<ICategory, IProviderContentView>;
                if (pageTag != null)
                {
                    ICategory category = pageTag.First;
                    IProviderContentView pageView = pageTag.Second;
                    if (pageView != null) { pageView.EndDataUpdate(); }
                }
            }
        }

        /// <summary>
        /// Begins a data update on every tab view that has a Tupple Tag. Pages without such a Tag
        /// are skipped.
        /// </summary>
        private void SuspendProviderViews()
        {
            foreach (XtraTabPage page in tabViews.TabPages)
            {
                Tupple<ICategory, IProviderContentView> pageTag = page.Tag as Tupple<ICategory, IProviderContentView>;
                if (pageTag != null)
                {
                    ICategory category = pageTag.First;
                    IProviderContentView pageView = pageTag.Second;
                    if (pageView != null) { pageView.BeginDataUpdate(); }
                }
            }
        }

        /// <summary>
        /// Adds to a topic one point-in-time event descriptor holding one item descriptor with
        /// three rules. The rules cover messages from the contact, messages sent on the contact's
        /// behalf, and outbound messages to the contact. All three match the same trimmed address
        /// list. A topic without a linked Contact, or with no usable address, gets nothing.
        /// </summary>
        private void GenerateTopicRules(RichTopic topic, RuleCollection newRules, IFolder categoryFolder, ref bool folderCreated)
        {
            Contact contact = topic.LinkedContact as Contact;
            if (contact == null) { return; }
            string[] emails = GetContactEmails(contact);
            if (emails == null || emails.Length == 0) { return; }

            TopicEventMessageDescriptor defaultDesc = new TopicEventMessageDescriptor();
            // SetMissingImages is called before the descriptor's image is read, and that image is
            // reused for the event descriptor and the item descriptor.
            defaultDesc.SetMissingImages();

            Image eventImage = defaultDesc.Image;

            // create event descriptor
            //
            TopicEventDescriptor eventDesc = new TopicEventDescriptor(GetKey(topic, "EventDescriptor"), "", TopicEventDescriptorType.PointInTime);
            eventDesc.Image = eventImage;
            eventDesc.MessageDescriptor = defaultDesc;

            // create event item descriptor
            //
            TopicEventItemDescriptor eventItemDesc = new TopicEventItemDescriptor(GetKey(topic, "EventItemDescriptor"));
            eventItemDesc.Image = eventImage;
            TopicEventItemFieldDescriptorCollection fieldDescs = eventItemDesc.FieldDescriptors;
            // The item fields follow the default descriptor's flags. Note that the Sender flag is
            // what adds the From and To fields.
            if ((defaultDesc.Fields & TopicEventMessageDescriptor.EventFields.Subject) != 0) fieldDescs.Add(new TopicEventItemFieldDescriptor("Subject", "E-mail subject"));
            if ((defaultDesc.Fields & TopicEventMessageDescriptor.EventFields.Sender) != 0)
            {
                fieldDescs.Add(new TopicEventItemFieldDescriptor("From", "Sender's e-mail address"));
                fieldDescs.Add(new TopicEventItemFieldDescriptor("To", "Recipients e-mail addresses"));
            }
            if ((defaultDesc.Fields & TopicEventMessageDescriptor.EventFields.SentDate) != 0) fieldDescs.Add(new TopicEventItemFieldDescriptor("Sent", "Date sent"));
            if ((defaultDesc.Fields & TopicEventMessageDescriptor.EventFields.RecvDate) != 0) fieldDescs.Add(new TopicEventItemFieldDescriptor("Received", "Date received"));
            // The body excerpt is cleared after the field list is built. The shared descriptor passed to
            // all three actions therefore excludes body excerpts.
            defaultDesc.Fields &= ~TopicEventMessageDescriptor.EventFields.BodyExcerpt;

            string contactName = contact.DisplayName;
            // GetKey makes each rule key from the topic name and a rule name, followed by a fresh
            // id. The first two rules are inbound, and the "to" rule is outbound.
            Rule rule_from = CreateRuleFromTopic(ContentDirection.Inbound, topic, "EventItemDescriptorFromRule", string.Format("Messages from {0}", contactName));
            Rule rule_sender = CreateRuleFromTopic(ContentDirection.Inbound, topic, "EventItemDescriptorSenderRule", string.Format("Messages sent on behalf of {0}", contactName));
            Rule rule_to = CreateRuleFromTopic(ContentDirection.Outbound, topic, "EventItemDescriptorToRule", string.Format("Messages sent to {0}", contactName));
            rule_from.Add(new MessageFromCondition(emails));
            rule_sender.Add(new MessageSenderCondition(emails));
            rule_to.Add(new MessageToCondition(emails));

            IRuleAction action;

            MessageFlags value = 0;
            // The cast applies to 256 before 512 is added, so the mask is 768, covering bits 8 and
            // 9. With value 0, this condition is added to the outbound "to" rule only.
            MessageFlags mask = (MessageFlags) 256 + 512;	// 8 and 9 binary ON

            MessageFlagsExCondition condition = new MessageFlagsExCondition(value, mask);
            rule_to.Add(condition);

            // Each rule gets its own action instance. All three actions point at the item
            // descriptor's DataId and share the same message descriptor.
            action = new MessageActionGenerateEmailTopicEvents(eventItemDesc.DataId, defaultDesc);
            rule_from.Add(action);

            action = new MessageActionGenerateEmailTopicEvents(eventItemDesc.DataId, defaultDesc);
            rule_sender.Add(action);

            action = new MessageActionGenerateEmailTopicEvents(eventItemDesc.DataId, defaultDesc);
            rule_to.Add(action);

            // The rules are attached to the item descriptor, which is stored on the topic. They
            // are also returned in newRules so the caller can offer to run them right away.
            eventItemDesc.Rules.Add(rule_from);
            eventItemDesc.Rules.Add(rule_sender);
            eventItemDesc.Rules.Add(rule_to);

            eventDesc.ItemDescriptors.Add(eventItemDesc);
            topic.EventDescriptors.Add(eventDesc);

            newRules.Add(rule_from);
            newRules.Add(rule_sender);
            newRules.Add(rule_to);
        }

        private static string[] GetContactEmails(Contact contact)
        {
            // Returns null when the contact reports no e-mails. Otherwise each address is trimmed
            // and blanks are dropped, so [" a@x ", "  "] gives ["a@x"], and the array can still be
            // empty.
            if (!contact.HasEmails) { return null; }
            List<string> emails = new List<string>(3);
            foreach (IEmailAddress email in contact.EmailAddresses)
            {
                string address = email.EmailAddress.Trim();
                if (address.Length > 0) { emails.Add(address); }
            }
            return emails.ToArray();
        }

        /// <summary>
        /// Every generated rule works on messages only, and its key is made unique per topic by
        /// GetKey.
        /// </summary>
        private static Rule CreateRuleFromTopic(ContentDirection direction, RichTopic topic, string ruleName, string ruleDescription)
        {
            Rule rule = new Rule(GetKey(topic, ruleName), ruleDescription);
            rule.SupportedContentType = VelnelinContentTypes.Message;
            rule.Direction = direction;
            rule.IsUserDefined = true;	// don't wont this to be applied to "system mail"
            return rule;
        }

        /// <summary>
        /// Contacts with an empty display name produce no topic.
        /// </summary>
        private void CreateNewTopicFromContact(Contact c, ICategory category, ContentCollection gennedTopics)
        {
            string name = c.DisplayName;
            if (name.Length == 0) { return; }

            string baseName = name;
            int suffix = 1;
            // Adds a numeric suffix until the name is free in the category. For example, if "Ann"
            // and "Ann (1)" exist, the topic is named "Ann (2)".
            while (category.Topics.Exists(name))
            {
                name = string.Format("{0} ({1})", baseName, suffix++);
            }

            // The new topic takes the category image and an accessed note event descriptor. It is
            // added to the category before its contact and RSS links are created, and is then
            // collected for rule generation.
            RichTopic topic = new RichTopic(name);
            topic.Image = category.Image;
            topic.AccessNoteEventDescriptor();
            category.Topics.Add(topic);
            CreateContactAndProcessRssLinks(topic, category, c);
            gennedTopics.Add(topic);
        }

        private void MergeOrCreateNewTopicFromContact(Contact c, ICategory category, ContentCollection gennedTopics)
        {
            // Passes false for both flags to MergeContactInTopicImpl.
            MergeContactInTopicImpl(c, category, false, false, gennedTopics);
        }

        private void MergeOrReplaceTopicFromContact(Contact c, ICategory category, ContentCollection gennedTopics)
        {
            // Passes true for the first flag and false for the second.
            MergeContactInTopicImpl(c, category, true, false, gennedTopics);
        }

        private void MergeContactInTopicOrDontAssociate(Contact c, ICategory category, ContentCollection gennedTopics)
        {
            // Passes false for the first flag and true for the second.
            MergeContactInTopicImpl(c, category, false, true, gennedTopics);
        }
    }
}
