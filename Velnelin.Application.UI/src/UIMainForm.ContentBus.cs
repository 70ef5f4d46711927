using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraTab;
using DevExpress.XtraTab.ViewInfo;
using Velnelin.Application.ObjectModel;
using Velnelin.Application.UI.Controls;
using Velnelin.Core;
using Velnelin.Core.Configuration;
using Velnelin.Core.Contacts;
using Velnelin.Core.Search;

namespace Velnelin.Application.UI {
    public partial class UIMainForm : XtraForm, IShell, IShellShim {
        #region Tab page images

        /// <summary>
        /// Side of the square images shown on the channel tab headers.
        /// </summary>
        private const int PageImageSize = 32;

        /// <summary>
        /// Scales an image to the tab header size.
        /// </summary>
        private static Image NormalizePageImage(Image image) {
            if (image == null) {
                return null;
            }
            if (image.Width == PageImageSize && image.Height == PageImageSize) {
                return image;
            }
            Bitmap result = new Bitmap(PageImageSize, PageImageSize);
            using (Graphics g = Graphics.FromImage(result)) {
                g.InterpolationMode = InterpolationMode.HighQualityBicubic;
                g.DrawImage(image, new Rectangle(0, 0, PageImageSize, PageImageSize));
            }
            return result;
        }

        /// <summary>
        /// The tab image of a channel: its image, with the number of unread items of the channel in
        /// the lower right corner when there are any.
        /// </summary>
        private Image GetPageImage(ICategory category, IItemCountContainer itemCounts) {
            Image image = NormalizePageImage(category.Image);
            if (image == null) {
                return null;
            }
            IItemCount count = itemCounts != null ? itemCounts.GetById(category.DataId) : null;
            if (count == null || count.Unread <= 0) {
                return image;
            }

            Bitmap result = new Bitmap(image);
            using (Graphics g = Graphics.FromImage(result))
            using (Font font = new Font("Tahoma", 7f, FontStyle.Bold)) {
                string text = count.Unread > 99 ? "99+" : count.Unread.ToString();
                SizeF size = g.MeasureString(text, font);
                RectangleF badge = new RectangleF(PageImageSize - size.Width - 1, PageImageSize - size.Height - 1,
                                                  size.Width + 1, size.Height + 1);
                g.SmoothingMode = SmoothingMode.AntiAlias;
                g.FillEllipse(Brushes.Firebrick, badge);
                g.DrawString(text, font, Brushes.White, badge.X + 1, badge.Y + 1);
            }
            return result;
        }

        /// <summary>
        /// A double click on a channel tab header edits the channel.
        /// </summary>
        private void OnTabPageDoubleClick(object sender, EventArgs e) {
            Point p = tabViews.PointToClient(Control.MousePosition);
            XtraTabHitInfo info = tabViews.CalcHitInfo(p);
            XtraTabPage page = info.Page;
            if (page == null || page == tpMail) {
                return;
            }
            editCategoryPage(page);
        }

        /// <summary>
        /// Marks a tab whose view asks for attention: its name shows on the header until the tab
        /// has been selected and left.
        /// </summary>
        private void view_SignalAttention(object sender, EventArgs e) {
            if (InvokeRequired) {
                BeginInvoke(new EventHandler(view_SignalAttention), new object[] { sender, e });
                return;
            }
            foreach (XtraTabPage page in tabViews.TabPages) {
                Tupple<ICategory, IProviderContentView> cv = page.Tag as Tupple<ICategory, IProviderContentView>;
                if (cv != null && ReferenceEquals(cv.Second, sender) && page != tabViews.SelectedTabPage) {
                    string[] parts = page.Tooltip.Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
                    if (parts.Length > 0) {
                        page.Text = parts[0].Replace(" (double click to edit)", "");
                    }
                }
            }
        }

        /// <summary>
        /// A view that switches between placing point events on their start or end date shows its
        /// topics again.
        /// </summary>
        private void view_EventCategorizationDateTypeChanging(IProviderContentView sender, PointEventDateType newEventDateType) {
            if (sender == null || sender.Category == null || sender.Category.DataId == Category.CompassId) {
                return;
            }
            sender.InitializeTopics(ContentProvider, sender.Category);
        }

        #endregion

        #region Content demultiplexer

        private void OnCategoryReceived(object sender, ICategory category) {
            if (InvokeRequired) {
                // Synchronous, so the tab of a channel just created exists when its creator
                // continues.
                Invoke(new ProcessCategoryEventHandler(AddCategoryPage), new object[] { category });
                return;
            }
            AddCategoryPage(category);
        }

        /// <summary>
        /// Adds the tab of a new channel, to the tab strip and to the current station.
        /// </summary>
        private void AddCategoryPage(ICategory category) {
            if (category == null || category.DataId == Category.GoAwayId ||
                pages_.ContainsKey(category.DataId)) {
                return;
            }
            IContentDataProvider metaProvider = configManager_.PluginContext.GetPlugin<IContentDataProvider>();
            IItemCountContainer itemCounts = metaProvider.GetItemCounts();

            XtraTabPage page = new XtraTabPage();
            InitializeContentPage(metaProvider, category, page, itemCounts);
            pages_[category.DataId] = page;

            foreach (TabView view in views_) {
                if (view.Name == views_.Current) {
                    view.Tabs.Add(page);
                    break;
                }
            }
            tabViews.TabPages.Add(page);
            SaveOptions();
        }

        private IProviderContentView GetCategoryView(ICategory category) {
            XtraTabPage page;
            if (category == null || !pages_.TryGetValue(category.DataId, out page)) {
                return null;
            }
            Tupple<ICategory, IProviderContentView> cv = page.Tag as Tupple<ICategory, IProviderContentView>;
            return cv != null ? cv.Second : null;
        }

        private void OnTopicReceived(object sender, ITopic topic) {
            if (InvokeRequired) {
                Invoke(new ProcessTopicEventHandler(AccessTopic), new object[] { topic });
                return;
            }
            AccessTopic(topic);
        }

        private void AccessTopic(ITopic topic) {
            IProviderContentView view = topic != null ? GetCategoryView(topic.Category) : null;
            if (view != null) {
                view.AccessTopic(topic);
            }
        }

        private void OnTopicEventReceived(object sender, ITopicEvent topicEvent) {
            if (InvokeRequired) {
                Invoke(new ProcessTopicEventEventHandler(AccessTopicEvent), new object[] { topicEvent });
                return;
            }
            AccessTopicEvent(topicEvent);
        }

        private void AccessTopicEvent(ITopicEvent topicEvent) {
            ITopic topic = topicEvent != null ? topicEvent.TransientParent : null;
            IProviderContentView view = topic != null ? GetCategoryView(topic.Category) : null;
            if (view != null) {
                view.AccessEvent(topicEvent);
            }
        }

        private void OnTopicDocumentEventReceived(object sender, ITopicDocumentEvent topicDocumentEvent) {
            if (InvokeRequired) {
                Invoke(new TopicDocumentEventReceivedEventHandler(OnTopicDocumentEventReceived),
                       new object[] { sender, topicDocumentEvent });
                return;
            }
            ITopic topic = topicDocumentEvent != null ? topicDocumentEvent.Topic : null;
            IProviderContentView view = topic != null ? GetCategoryView(topic.Category) : null;
            if (view != null) {
                view.AccessDocumentEvent(topicDocumentEvent);
            }
        }

        /// <summary>
        /// A received message pops up the notify window (which keeps its own pace); sent, outgoing
        /// and junk messages do not.
        /// </summary>
        private void OnMessageReceived(object sender, IMessage message) {
            if (message == null ||
                (message.MessageFlags & (MessageFlags.Sent | MessageFlags.ReadyToSend | MessageFlags.Spam)) != 0) {
                return;
            }
            if (InvokeRequired) {
                BeginInvoke(new MessageReceivedEventHandler(OnMessageReceived), new object[] { sender, message });
                return;
            }
            ShowNotifyWindow(message);
        }

        private void OnUpdateEventState(object sender, UpdateEventStateToken token) {
            if (InvokeRequired) {
                Invoke(new UpdateEventStateEventHandler(OnUpdateEventState), new object[] { sender, token });
                return;
            }
            foreach (XtraTabPage page in pages_.Values) {
                Tupple<ICategory, IProviderContentView> cv = page.Tag as Tupple<ICategory, IProviderContentView>;
                if (cv != null && cv.Second != null) {
                    cv.Second.UpdateEventState(token);
                }
            }
        }

        #endregion

        #region Rules and topics

        /// <summary>
        /// Runs rules over the messages of the folders, with the rule progress dialog.
        /// </summary>
        private void RunRules(IFolderCollection folders, IRuleCollection rules) {
            ProgressControl pc = new ProgressControl();
            Image img = Utility.GetEmbeddedImage("General_Gears.png");
            pc.Title = "Running the new rules";
            pc.Icon = img;

            using (Form frm = Utility.CreateDialog(pc, pc.Title, WindowFlags.None)) {
                frm.Shown += new EventHandler(OnRuleProcessingFormShown);
                frm.Tag = new TopicRuleRunState(null, folders, rules, pc, frm, img);
                frm.ShowDialog(this);
            }
        }

        /// <summary>
        /// Merges the contact into the channel's topic of the same contact (one sharing an e-mail
        /// address, or named like the contact). A contact that conflicts with the topic's contact
        /// replaces its fields when replace is set; otherwise it gets a topic of its own, or none
        /// when dontAssociate is set. With no such topic the contact gets a new topic unless
        /// dontAssociate is set.
        /// </summary>
        private void MergeContactInTopicImpl(Contact c, ICategory category, bool replace, bool dontAssociate,
                                             ContentCollection gennedTopics) {
            RichTopic target = FindTopicForContact(c, category);
            if (target == null) {
                if (!dontAssociate) {
                    CreateNewTopicFromContact(c, category, gennedTopics);
                }
                return;
            }

            Contact linked = target.LinkedContact as Contact;
            if (linked == null) {
                CreateContactAndProcessRssLinks(target, category, c);
            }
            else if (linked.TryMergeInplace(c)) {
                ContactManager.Provider.Save(linked);
            }
            else if (replace) {
                linked.ForceMergeInplace(c);
                ContactManager.Provider.Save(linked);
            }
            else {
                if (!dontAssociate) {
                    CreateNewTopicFromContact(c, category, gennedTopics);
                }
                return;
            }
            gennedTopics.Add(target);
        }

        private static RichTopic FindTopicForContact(Contact c, ICategory category) {
            string[] emails = GetContactEmails(c);
            RichTopic byName = null;
            foreach (ITopic topic in category.Topics) {
                RichTopic rt = topic as RichTopic;
                if (rt == null) {
                    continue;
                }
                Contact linked = rt.LinkedContact as Contact;
                if (linked != null && emails != null) {
                    string[] linkedEmails = GetContactEmails(linked);
                    if (linkedEmails != null) {
                        foreach (string email in emails) {
                            foreach (string other in linkedEmails) {
                                if (string.Equals(email, other, StringComparison.OrdinalIgnoreCase)) {
                                    return rt;
                                }
                            }
                        }
                    }
                }
                if (byName == null && string.Equals(rt.Name, c.DisplayName, StringComparison.CurrentCultureIgnoreCase)) {
                    byName = rt;
                }
            }
            return byName;
        }

        #endregion

        #region Drag and drop

        /// <summary>
        /// The messages carried by a drag, or null when the drag carries none.
        /// </summary>
        private static IDraggedMessage GetDraggedMessage(DragEventArgs e) {
            if (e == null || e.Data == null || !e.Data.GetDataPresent(typeof(DraggedObject))) {
                return null;
            }
            DraggedObject data = e.Data.GetData(typeof(DraggedObject)) as DraggedObject;
            return data != null ? data.Value as IDraggedMessage : null;
        }

        #endregion

        #region Search

        /// <summary>
        /// Keeps the search, runs it through the provider of its template and, on the Mail tab,
        /// shows the result in place of the mail view.
        /// </summary>
        private ISearchResult OnSearchImpl(ISearch search, ISearchTemplate template) {
            if (search == null || template == null || template.Provider == null) {
                return null;
            }
            SearchManager.Access(search);

            ISearchResult result = template.Provider.Execute(search);
            if (result == null || tabViews.SelectedTabPage != tpMail) {
                return result;
            }

            ISearchResultRenderer renderer = GetSearchResultRenderer(template.SearchTargetType);
            Control ui = null;
            if (search != SearchManager.ContactsSearch) {
                ui = renderer != null ? renderer.Render(result) : null;
            } else {
                // All contacts: the contacts view, where they can be made, edited and deleted.
                IContactsView contactsView = configManager_.PluginContext.GetPlugin<IViewRepository>().CreateView<IContactsView>();
                contactsView.Initialize(this);
                contactsView.Initialize(configManager_);
                ui = contactsView.UserInterface;
            }
            if (ui != null) {
                if (currentView_ != null) {
                    currentView_.HideView();
                    if (currentView_ != mailView_) {
                        currentView_.Dispose();
                    }
                }
                spltMail.Panel2.Controls.Clear();
                ui.Dock = DockStyle.Fill;
                spltMail.Panel2.Controls.Add(ui);

                currentView_ = ui as IView;
                if (currentView_ != null) {
                    currentCmdProcessor_.View = currentView_;
                    currentView_.ShowView();
                }
            }

            IFolder searchFolder = SearchManager.SearchFolder;
            if (searchFolder != null && uiFolderTree != null) {
                uiFolderTree.RefreshFolder(searchFolder);
            }
            return result;
        }

        /// <summary>
        /// The renderer that shows found items of the given kind, or null when none does.
        /// </summary>
        private ISearchResultRenderer GetSearchResultRenderer(Type searchTargetType) {
            foreach (ISearchResultRenderer renderer in configManager_.PluginContext.AllPlugins<ISearchResultRenderer>()) {
                foreach (Type type in renderer.SupportedTypes) {
                    if (type.IsAssignableFrom(searchTargetType)) {
                        return renderer;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// One Search menu item per kind of item the search providers can look for and a renderer
        /// can show (messages and contacts; topic events are found by the Compass tab and shown
        /// in its channel view); each opens the search dialog for a new search of that kind.
        /// </summary>
        private void SetupSearchMenu() {
            mnuSearch.ItemLinks.Clear();
            foreach (ISearchProvider provider in configManager_.PluginContext.AllPlugins<ISearchProvider>()) {
                foreach (Type type in provider.SupportedTypes) {
                    ISearchTemplate template = provider.GetTemplate(type);
                    if (template == null || GetSearchResultRenderer(template.SearchTargetType) == null) {
                        continue;
                    }
                    BarButtonItem item = new BarButtonItem();
                    item.Caption = string.Format("Search {0}...", template.SearchTargetName);
                    item.Hint = template.Description;
                    item.Tag = template;
                    item.ItemClick += new ItemClickEventHandler(OnSearchMenuItemClick);
                    barManager.Items.Add(item);
                    mnuSearch.AddItem(item);
                }
            }
        }

        private void OnSearchMenuItemClick(object sender, ItemClickEventArgs e) {
            ISearchTemplate template = e.Item.Tag as ISearchTemplate;
            if (template == null) {
                return;
            }
            Velnelin.Core.Search.Search search = new Velnelin.Core.Search.Search(template, template.Name);
            search.Save = true;

            IViewRepository views = configManager_.PluginContext.GetPlugin<IViewRepository>();
            ISearchView searchView = views.CreateView<ISearchView>();
            searchView.Initialize(this);
            searchView.ShowAllCriteria = true;
            searchView.Search = search;

            using (Form dialog = Utility.CreateDialog(searchView.UserInterface, e.Item.Caption.TrimEnd('.'), WindowFlags.None)) {
                if (dialog.ShowDialog(this) != DialogResult.OK) {
                    return;
                }
                searchView.ApplyChanges();
            }
            if (tabViews.SelectedTabPage != tpMail) {
                tabViews.SelectedTabPage = tpMail;
            }
            OnSearchImpl(search, template);
        }

        #endregion

        #region Transport feedback

        private void SetupTransportManager(IConfigurationManager cfgManager) {
            transportManager_ = new TransportManager(cfgManager);
        }

        /// <summary>
        /// Shows a short state text beside the progress circle.
        /// </summary>
        private void SetStatusText(string text) {
            lblProgress.Text = text;
            lblProgress.Visible = !string.IsNullOrEmpty(text);
        }

        /// <summary>
        /// Tells through the tray icon what failed in a receive and, while the window is hidden,
        /// how many messages it brought in.
        /// </summary>
        private void newMailPopup(ITransportResult result) {
            if (result == null) {
                return;
            }
            int received = 0;
            if (result.Succeeded != null && result.Succeeded.Messages != null) {
                foreach (IMessage message in result.Succeeded.Messages) {
                    received++;
                }
            }
            string failure = result.Failed != null ? result.Failed.Reason : null;
            if (!string.IsNullOrEmpty(failure)) {
                notifyIcon1.ShowBalloonTip(5000, "Velnelin - Receive", failure, ToolTipIcon.Warning);
            }
            else if (received > 0 && !Visible) {
                // While the window is hidden in the tray the balloon also gives the count.
                string text = received == 1 ? "1 new message" : string.Format("{0} new messages", received);
                notifyIcon1.ShowBalloonTip(5000, "Velnelin", text, ToolTipIcon.Info);
            }
        }

        /// <summary>
        /// Asks for the user name and password of an account whose server refused the saved ones.
        /// </summary>
        private void AuthenticationRequired(object sender, AuthenticationRequiredEventArgs args) {
            UserControl ui = new UserControl();
            ui.Size = new Size(320, 116);
            Label lblUser = new Label();
            lblUser.Text = "&User name:";
            lblUser.Location = new Point(8, 14);
            lblUser.AutoSize = true;
            TextBox txtUser = new TextBox();
            txtUser.Location = new Point(96, 10);
            txtUser.Size = new Size(216, 20);
            txtUser.Text = args.User;
            Label lblPassword = new Label();
            lblPassword.Text = "&Password:";
            lblPassword.Location = new Point(8, 44);
            lblPassword.AutoSize = true;
            TextBox txtPassword = new TextBox();
            txtPassword.Location = new Point(96, 40);
            txtPassword.Size = new Size(216, 20);
            txtPassword.UseSystemPasswordChar = true;
            txtPassword.Text = args.Password;
            SimpleButton btnOk = new SimpleButton();
            btnOk.Text = "OK";
            btnOk.DialogResult = DialogResult.OK;
            btnOk.Location = new Point(156, 84);
            btnOk.Size = new Size(75, 23);
            SimpleButton btnCancel = new SimpleButton();
            btnCancel.Text = "Cancel";
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.Location = new Point(237, 84);
            btnCancel.Size = new Size(75, 23);
            ui.Controls.AddRange(new Control[] { lblUser, txtUser, lblPassword, txtPassword, btnOk, btnCancel });

            string title = string.Format("Velnelin - Log on to {0}", args.Account != null ? args.Account.Name : "the server");
            using (Form dialog = Utility.CreateDialog(ui, title, WindowFlags.None)) {
                if (dialog.ShowDialog(this) == DialogResult.OK) {
                    args.User = txtUser.Text;
                    args.Password = txtPassword.Text;
                    args.Handled = true;
                }
            }
        }

        #endregion
    }
}
