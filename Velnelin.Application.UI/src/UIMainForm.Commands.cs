/*
 * Part of the main form that handles menu, toolbar, tray and tab commands: category creation,
 * contacts, mail import, message colouring, database compaction, restoring and saving the window
 * position, and progress text for the phishing-scam RSS synchronization. Most handlers act through
 * the shared currentView_ field or through the tab pages, whose Tag holds a Tupple of category and
 * provider content view. Import needs BeforeImport and AfterImport to run in pairs: the first
 * detaches folder-tree, demultiplexer and view handlers and the second attaches them again.
 * SaveFormPosition writes to windowSettings_, which LoadFormPosition sets up.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraNavBar;
using DevExpress.XtraTab;
using DevExpress.XtraTab.ViewInfo;
using log4net;
using nsoftware.IPWorks;
using Velnelin.Application.ObjectModel;
using Velnelin.Application.UI.Controls;
using Velnelin.Core;
using Velnelin.Core.Configuration;
using Velnelin.Core.Contacts;
using Velnelin.Core.Search;
using Velnelin.Plugins.Rules;

namespace Velnelin.Application.UI {
    public partial class UIMainForm : XtraForm, IShell, IShellShim {
        #region Page Reload Helpers

        /// <summary>
        /// Content filter that turns away message content from the demultiplexer and the spam
        /// filter.
        /// </summary>
        class DoNotFilterSpamAndDoNotDemultiplexMessageFilter : IContentProcessorFilter {
            #region IContentProcessorFilter Members

            /// <summary>
            /// Returns false only when the content is an IMessage and the processor is a
            /// ContentDemultiplexerProcessor or SpamFilterProcessor. Non-message content, and
            /// messages going to any other processor, are allowed.
            /// </summary>
            public bool Allow(IContentProcessor processor, IContent content, IContentProcessorContext context) {
                if (content.Content is IMessage) {
                    if (processor is ContentDemultiplexerProcessor || processor is SpamFilterProcessor)
                        return false;
                }

                return true;
            }
            #endregion
        }

        #endregion

        /// <summary>
        /// Bundles what a rule run over one topic uses: the topic, folders, changed rules, progress
        /// control, owning form and icon. The constructor sets each field once and they are
        /// readonly afterwards.
        /// </summary>
        class TopicRuleRunState {
            public readonly RichTopic Topic;
            public readonly IFolderCollection Folders;
            public readonly IRuleCollection ModifiedRules;
            public readonly ProgressControl ProgressControl;
            public readonly Form UI;
            public readonly Image Icon;

            public TopicRuleRunState(RichTopic topic, IFolderCollection folders, IRuleCollection modifiedRules,
                                      ProgressControl progressControl, Form ui, Image icon) {
                Topic = topic;
                Folders = folders;
                ModifiedRules = modifiedRules;
                ProgressControl = progressControl;
                UI = ui;
                Icon = icon;
            }
        }

        /// <summary>
        /// Delegate shapes for handlers and marshalled calls. NoArgsDelegate and NullArgsDelegate
        /// share the same parameterless void signature.
        /// </summary>
        delegate void EmptySpaceClickHandler(object sender, EmptyContentSpaceDoubleClickEventArgs e);
        delegate void HandleSearch(IView newView, Control uiResult, ISearch search);
        delegate void NoArgsDelegate();
        delegate void NullArgsDelegate();
        delegate void OneIntArgDelegate(int arg);
        delegate void OneStringArgDelegate(string arg);
        delegate void ProcessCategoryEventHandler(ICategory category);
        delegate void ProcessTopicEventEventHandler(ITopicEvent topicEvent);
        delegate void ProcessTopicEventHandler(ITopic topic);

        /// <summary>
        /// Does anything only while syncedPhishDatabase_ is false. Any exception from
        /// SyncPhishDatabase is logged to BugTracker and not rethrown, so a failed sync does not
        /// reach the caller.
        /// </summary>
        void SyncPhishDatabaseOnUiThread() {
            if(!syncedPhishDatabase_) {
                try {
                    SyncPhishDatabase();
                }
                catch(Exception e) {
                    BugTracker.Logger.ErrorFormat("Exception caught: {0}", e.ToString());
                }
            }
        }

        /// <summary>
        /// Only the first selected item is checked. If it is a message, the category wizard starts
        /// from it and the method returns.
        /// </summary>
        private void btnCategoryWizard_ItemClick(object sender, ItemClickEventArgs e) {
            IMailView mailView = currentView_ as IMailView;

            if(mailView != null) {
                IDataItem[] selection = mailView.SelectedDataItems;
                if(selection != null && selection.Length > 0) {
                    IMessage messageToFilter = selection[0] as IMessage;
                    if(messageToFilter != null) {
                        ShowCategoryCreationWizard(messageToFilter);
                        return;
                    }
                }
            }

            // Reached when there is no mail view, the selection is null or empty, or the first
            // item is not a message.
            CreateNewCategory();
        }

        #region RSS stuff

        /// <summary>
        /// Scales the transferred byte count to the largest unit below it and shows it as progress
        /// text.
        /// </summary>
        void rss_OnTransfer(object sender, RssTransferEventArgs e) {
            string units;
            long bytesTransferred = e.BytesTransferred;
            // Integer division truncates. A count of three MegaBytes plus a few hundred bytes is
            // less than KiloByte * MegaByte, so it shows as "3 MB". Anything below KiloByte stays
            // in bytes unscaled.
            if(bytesTransferred < Utility.KiloByte) {
                units = "bytes";
            }
            else if(bytesTransferred < Utility.MegaByte) {
                units = "KB";
                bytesTransferred /= Utility.KiloByte;
            }
            else if(bytesTransferred < Utility.KiloByte * Utility.MegaByte) {
                units = "MB";
                bytesTransferred /= Utility.MegaByte;
            }
            else {
                units = "GB";
                bytesTransferred /= Utility.KiloByte * Utility.MegaByte;
            }

            string message = string.Format("Phishing scams synchronization: {0} {1} transfered...",
                bytesTransferred, units);
            Shim.ShowProgressMessage(message);
        }

        void rss_OnStatus(object sender, RssStatusEventArgs e) {
            string message = string.Format("Phishing scams synchronization: Status: {0}...",
                e.Description);
            Shim.ShowProgressMessage(message);
        }

        void rss_OnStartTransfer(object sender, RssStartTransferEventArgs e) {
            string message = "Phishing scams synchronization: Transfer started...";
            Shim.ShowProgressMessage(message);
        }

        void rss_OnRedirect(object sender, RssRedirectEventArgs e) {
            // Setting Accept lets the RSS component follow the redirect, and the new location is
            // then reported.
            e.Accept = true;

            string message = string.Format("Phishing scams synchronization: Redirected to {0}...",
                e.Location);
            Shim.ShowProgressMessage(message);
        }

        void rss_OnError(object sender, RssErrorEventArgs e) {
            string message = string.Format("Phishing scams synchronization: Error occurred: {0}.",
                e.Description);
            Shim.ShowProgressMessage(message);
        }

        void rss_OnEndTransfer(object sender, RssEndTransferEventArgs e) {
            string message = "Phishing scams synchronization: Transfer completed.";
            Shim.ShowProgressMessage(message);
        }

        void rss_OnDisconnected(object sender, RssDisconnectedEventArgs e) {
            string message = string.Format("Phishing scams synchronization: Disconnected: {0}.",
                e.Description);
            Shim.ShowProgressMessage(message);
        }

        void rss_OnConnectionStatus(object sender, RssConnectionStatusEventArgs e) {
            string message = string.Format("Phishing scams synchronization: {0}: {1}...",
                e.ConnectionEvent, e.Description);
            
            Shim.ShowProgressMessage(message);
        }

        void rss_OnConnected(object sender, RssConnectedEventArgs e) {
            string message = string.Format("Phishing scams synchronization: Connected: {0}.",
                e.Description);
            Shim.ShowProgressMessage(message);
        }

        #endregion

        #region Some usefull stuff that I should better organize

        #region IShellShim

        /// <summary>
        /// Returns the form as its IShellShim interface, so progress and selection calls made
        /// through Shim reach the interface members, including any the form implements explicitly.
        /// </summary>
        IShellShim Shim {
            get {
                return this;
            }
        }
        #endregion

        /// <summary>
        /// Builds a settings key per machine, domain and user. Machine PC1, domain WORK and user
        /// ann give "MainFormPosition_PC1_WORK_ann".
        /// </summary>
        static string MainFormSettingsKey {
            get {
                string result = string.Format("MainFormPosition_{0}_{1}_{2}", Environment.MachineName,
                    Environment.UserDomainName, Environment.UserName);
                return result;
            }
        }

        /// <summary>
        /// Reads the stored main-window settings and applies them to the form. It also picks the
        /// folder to show first.
        /// </summary>
        void LoadFormPosition() {
            IFolder inbox = FolderManager.GetFolder(FolderKind.Inbox);

            windowSettings_ = Utility.MainWindowSettings;
            // A null stored value marks the first run. The flag goes to ApplyTo so it can handle
            // the window differently then.
            bool first = windowSettings_ == null;

            if(windowSettings_ == null) {
                // On the first run, settings are built from the defaults with no last channel
                // (Guid.Empty) and the Inbox as last folder. They are stored at once.
                var defaultSettings = WindowSettings.Default;
                windowSettings_ = new WindowSettings(defaultSettings.DesktopLocation, defaultSettings.Size,
                    defaultSettings.WindowState, Guid.Empty, inbox.DataId);
                // this forces initialization of mainform settings
                Utility.MainWindowSettings = windowSettings_;
            }

            windowSettings_.ApplyTo(this, first);

            lastPage_ = tpMail;
            // The stored folder id may no longer resolve to a folder. In that case the Inbox is
            // used.
            lastFolder_ = FolderManager.GetFolder(windowSettings_.LastFolderId);

            if(lastFolder_ == null) {
                lastFolder_ = inbox;
            }
        }

        /// <summary>
        /// Stores the last channel, the last folder and the window geometry. It uses
        /// windowSettings_, which LoadFormPosition must have set first.
        /// </summary>
        void SaveFormPosition() {
            // Reset first, so the channel id is kept only while a channel tab is selected. It
            // stays Guid.Empty for the Mail tab or for a page whose Tag is not a category/view
            // Tupple.
            windowSettings_.LastChannelId = Guid.Empty;
            XtraTabPage p = tabViews.SelectedTabPage;

            if(p != null && p != tpMail) {
                Tupple<ICategory, IProviderContentView> current = p.Tag as Tupple<ICategory, IProviderContentView>;

                if(current != null) {
                    ICategory category = current.First;

                    windowSettings_.LastChannelId = category.DataId;
                }
            }

            IFolder selectedFolder = null;
            if(uiFolderTree != null) {
                selectedFolder = uiFolderTree.SelectedFolder;
            }
            // Falls back to the Inbox when there is no folder tree or no selection, so
            // LastFolderId always gets a folder id.
            if(selectedFolder == null) {
                selectedFolder = FolderManager.GetFolder(FolderKind.Inbox);
            }
            windowSettings_.LastFolderId = selectedFolder.DataId;

            // Copies the form's current position, size and state into the settings before they are
            // written back.
            windowSettings_.RetrieveFrom(this);
            Utility.MainWindowSettings = windowSettings_;
        }
        #endregion

        /// <summary>
        /// Fetches the message data provider from the plugin context on first use and caches it. A
        /// null result is not cached, so the lookup runs again on the next access.
        /// </summary>
        private IMessageDataProvider MessageProvider {
            get {
                if(messageProvider_ == null) {
                    messageProvider_ = ConfigurationManager.PluginContext.GetPlugin<IMessageDataProvider>();
                }
                return messageProvider_;
            }
        } 

        #region Before/After Import stuff

        /// <summary>
        /// Undoes BeforeImport: folder events resume and the folder-tree, demultiplexer and view
        /// handlers are attached again. It must follow exactly one BeforeImport, because a second
        /// += would attach each handler twice.
        /// </summary>
        void AfterImport(DialogResult dr) {
            Shim.ShowProgressMessage("Import done, refreshing...");
            uiFolderTree.ResumeFoldersEvents();
            uiFolderTree.KeyUp += new KeyEventHandler(uiFolderTree_KeyUp);
            uiFolderTree.SelectionChanged += new UIFolderTree.SelectionChangedDelegate(uiFolderTree_SelectionChanged);

            contentDemultiplexer_.CategoryReceived += OnCategoryReceived;
            contentDemultiplexer_.TopicReceived += OnTopicReceived;
            contentDemultiplexer_.TopicEventReceived += OnTopicEventReceived;
            contentDemultiplexer_.TopicDocumentEventReceived += OnTopicDocumentEventReceived;
            contentDemultiplexer_.MessageReceived += OnMessageReceived;
            contentDemultiplexer_.UpdateEventState += OnUpdateEventState;

            foreach(XtraTabPage page in tabViews.TabPages) {
                Tupple<ICategory, IProviderContentView> tw = page.Tag as Tupple<ICategory, IProviderContentView>;
                
                if(tw == null)
                    continue;

                IProviderContentView view = tw.Second;
                ICategory category = tw.First;
                var provider = ContentProvider;

                // SignalAttention is attached again whatever the dialog result. Topics reload only
                // after a successful import (OK).
                view.SignalAttention += view_SignalAttention;

                if(dr == DialogResult.OK) {
                    view.InitializeTopics(provider, category);
                }
            }

            Shim.HideProgressMessage();
        }

        /// <summary>
        /// Quiets the UI before an import. Folder events are suspended and the folder-tree,
        /// demultiplexer and SignalAttention handlers are removed, so none of them reach the form
        /// until AfterImport attaches them again.
        /// </summary>
        void BeforeImport() {
            Shim.ShowProgressMessage("Preparing for import...");

            foreach(XtraTabPage page in tabViews.TabPages) {
                Tupple<ICategory, IProviderContentView> tw = page.Tag as Tupple<ICategory, IProviderContentView>;

                if(tw == null)
                    continue;

                IProviderContentView view = tw.Second;
                view.SignalAttention -= view_SignalAttention;

                // IMPORTANT:
                // we do not unload views because all content will be reloaded after import, anyways
            }

            uiFolderTree.SuspendFoldersEvents();
            // Removing through a new delegate instance works because delegates compare equal when
            // target and method match.
            uiFolderTree.KeyUp -= new KeyEventHandler(uiFolderTree_KeyUp);
            uiFolderTree.SelectionChanged -= new UIFolderTree.SelectionChangedDelegate(uiFolderTree_SelectionChanged);

            contentDemultiplexer_.CategoryReceived -= OnCategoryReceived;
            contentDemultiplexer_.TopicReceived -= OnTopicReceived;
            contentDemultiplexer_.TopicEventReceived -= OnTopicEventReceived;
            contentDemultiplexer_.TopicDocumentEventReceived -= OnTopicDocumentEventReceived;
            contentDemultiplexer_.MessageReceived -= OnMessageReceived;
            contentDemultiplexer_.UpdateEventState -= OnUpdateEventState;

            Shim.HideProgressMessage();
        }
        #endregion
        /// <summary>
        /// Lazily yields the messages of a folder. Nothing is read until the result is enumerated.
        /// </summary>
        IEnumerable<IMessage> ForEveryMessageInFolder(IFolder folder) {
            // For the current folder, the items the folder already holds are used. A non-message
            // item comes through as null, so there is one entry per item.
            if(folder == currentFolder_) { // this is current folder, so use standard approach
                foreach(IDataItem item in Utility.Enumerate(folder.Items)) {
                    IMessage msg = item as IMessage;

                    yield return msg;
                }
            }
            else { // this is either smart folder or not current folder
                // Any other folder, including a smart folder, is loaded through the message
                // provider with a query filter limited to that folder.
                var filter = new QueryDataFilter(msgDataProvider_.PropertyDescriptors, false);
                filter.AddFolder(folder);
                var items = msgDataProvider_.Load(filter);

                foreach(IMessage msg in Utility.Enumerate(items)) {
                    yield return msg;
                }
            }
        }

        #region Tray Icon handling
        private void UIMainForm_Resize(object sender, EventArgs e) {
            // Hides the form on minimize only while the tray option is checked. The tray
            // double-click brings it back.
            if(hideWhenMinimizedToolStripMenuItem.Checked) {
                if(WindowState == FormWindowState.Minimized) {
                    Hide();
                }
            }
        }

        private void notifyIcon1_DoubleClick(object sender, EventArgs e) {
            Show();
            // Restores the window state after Show, because a form hidden while minimized would
            // otherwise come back minimized.
            WindowState = FormWindowState.Normal;
            try {
                SetForegroundWindow(this.Handle);
            }
            catch (Exception ex) when (ex is DllNotFoundException || ex is EntryPointNotFoundException) {
                // No user32 (Mono on Linux maps it to a library without this entry): Activate brings the window forward instead.
                Activate();
            }
        }

        private void hideWhenMinimizedToolStripMenuItem_CheckedChanged(object sender, EventArgs e) {
            // Changing the tray option is saved at once.
            SaveOptions();
        }
        #endregion

        private void miImportMail_ItemClick(object sender, ItemClickEventArgs e) {
            // Handlers are detached before the dialog opens, so import work does not reach the
            // live views.
            BeforeImport();

            // Starts as Cancel, so if BuildUserInterface or ShowDialog throws, the finally block
            // still runs AfterImport and attaches the handlers again without reloading view
            // topics.
            DialogResult dr = DialogResult.Cancel;
            CommonImportForm dlg = new CommonImportForm();
            try {
                dlg.BuildUserInterface();
                dr = dlg.ShowDialog(this);
                if(dr == DialogResult.OK) {
                    // The folder tree is refreshed only after a successful import.
                    uiFolderTree.RefreshFolders();
                }
            }
            finally {
                AfterImport(dr);
            }
        }

        private void btnContacts_ItemClick(object sender, ItemClickEventArgs e) {
            ISearchManager sm = SearchManager;
            IFolder smRoot = sm.SearchFolder;
            // The first use makes the contacts search and its folder.
            ISearch contacts = sm.ContactsSearch;
            // The search root is refreshed before its items are scanned, so a contacts folder made
            // by the line above is among them.
            uiFolderTree.RefreshFolder(smRoot);

            // Only the first search folder whose tag is the contacts search is selected.
            foreach(IDataItem item in smRoot.Items) {
                IFolder folder = item as IFolder;
                if(folder != null && folder.Tag == contacts) {
                    // The contacts folder is shown on the Mail tab, so that tab is brought forward
                    // first. If no folder matches, nothing is selected.
                    if(tabViews.SelectedTabPage != tpMail) {
                        tabViews.SelectedTabPage = tpMail;
                    }
                    Shim.SelectFolder(folder);
                    break;
                }
            }
        }

        /// <summary>
        /// The contacts view on the Mail tab; shows it first (as the result of the contacts
        /// search) when another view is there.
        /// </summary>
        private IContactsView EnsureContactsView() {
            // If the contacts view is already current, it is returned without a new search.
            if(!(currentView_ is IContactsView)) {
                if(tabViews.SelectedTabPage != tpMail) {
                    tabViews.SelectedTabPage = tpMail;
                }
                ISearch contacts = SearchManager.ContactsSearch;
                // When there is no contacts search, currentView_ stays as it was. The result is
                // then null and the callers do nothing.
                if(contacts != null) {
                    OnSearchImpl(contacts, contacts.Template);
                }
            }
            return currentView_ as IContactsView;
        }

        private void btnNewContact_ItemClick(object sender, ItemClickEventArgs e) {
            IContactsView view = EnsureContactsView();
            if(view != null) {
                view.NewContact();
            }
        }

        private void btnEditContact_ItemClick(object sender, ItemClickEventArgs e) {
            IContactsView view = EnsureContactsView();
            if(view != null) {
                view.EditSelectedContact();
            }
        }

        private void btnDeleteContact_ItemClick(object sender, ItemClickEventArgs e) {
            IContactsView view = EnsureContactsView();
            if(view != null) {
                view.DeleteSelectedContacts();
            }
        }

        /// <summary>
        /// Composes a message to the preferred (or first non-empty) e-mail address of each
        /// selected contact.
        /// </summary>
        private void btnSendContactMail_ItemClick(object sender, ItemClickEventArgs e) {
            // A null result means no contacts view could be shown, or it does not expose a
            // selection, so nothing is composed.
            ISupportDataItemSelection selection = EnsureContactsView() as ISupportDataItemSelection;
            if(selection == null) {
                return;
            }
            Velnelin.Core.Message message = new Velnelin.Core.Message();
            foreach(IDataItem item in selection.SelectedDataItems) {
                // Items that are not contacts add no recipient.
                IContact contact = item as IContact;
                IEmailAddress email = null;
                if(contact != null) {
                    foreach(IEmailAddress address in contact.EmailAddresses) {
                        // Blank addresses are skipped. The first non-blank address is kept unless
                        // a preferred one turns up, which replaces it and ends the loop. For "",
                        // "a@x" and a preferred "b@x", the loop skips the blank, keeps a@x, then
                        // takes b@x and stops.
                        if(address.EmailAddress.Trim().Length == 0) {
                            continue;
                        }
                        if(email == null || address.IsPreferred) {
                            email = address;
                        }
                        if(address.IsPreferred) {
                            break;
                        }
                    }
                }
                if(email != null) {
                    // Each contact adds at most one recipient, using the trimmed address and its
                    // display name.
                    message.To.Add(new MessageRecipient(email.EmailAddress.Trim(), email.DisplayName));
                }
            }
            // Reached when no selected contact had a non-blank address. The user is told, and no
            // editor opens.
            if(message.To.Count == 0) {
                XtraMessageBox.Show(this, "Select a contact with an e-mail address first.", "Velnelin - Information", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            new MessageViewHelper(this).EditMessage(message);
        }

        #region Category stuff
        private void btnEditCategory_ItemClick(object sender, ItemClickEventArgs e) {
            OnEditCategory();
        }

        private void btnDeleteCategory_ItemClick(object sender, ItemClickEventArgs e) {
            DeleteCurrentCategory();
        }
        #endregion

        #region File menu

        private void exitToolStripMenuItem_Click_1(object sender, EventArgs e) {
            Close();
        }
        #endregion

        private void btnEditStations_ItemClick(object sender, ItemClickEventArgs e) {
            CustomizeViews();
        }

        private void favoritesControl1_Load(object sender, EventArgs e) {

        }
        private void btnSubscribeRSS_ItemClick(object sender, ItemClickEventArgs e) {
            if(tabViews.SelectedTabPage != tpMail) {
                tabViews.SelectedTabPage = tpMail;
            }
            IFolder rssFolder = FolderManager.GetFolder(FolderKind.RssFeeds);
            if(rssFolder != null) {
                Shim.SelectFolder(rssFolder);
                if(uiFolderTree != null) {
                    uiFolderTree.ExpandSelectedNode();
                }
            }
        }

        private void btnChangeColor_ItemClick(object sender, ItemClickEventArgs e) {

        }

        private void messageColorEditor_ColorChanged(object sender, EventArgs e) {

        }

        private void btnChangeColor_EditValueChanged(object sender, EventArgs e) {
            // The colour editor's value is cast to Color and stored on messages as an ARGB
            // integer.
            int argb = ((Color)btnChangeColor.EditValue).ToArgb();
            IMailView mailView = currentView_ as IMailView;

            if(mailView != null) {
                IDataItem[] selection = mailView.SelectedDataItems;
                if(selection != null && selection.Length > 0) {
                    // The changes to the selected messages are made between BatchBegin and
                    // BatchEnd.
                    mailView.BatchBegin();
                    foreach(IDataItem dataItem in selection) {
                        IMessage message = dataItem as IMessage;
                        if(message != null) {
                            message.Color = argb;
                            // A message is saved only if its Color dirty flag is set after the
                            // assignment.
                            if((message.DirtyFlags & MessageDirtyFlags.Color) != 0) {
                                MessageProvider.Save(message);
                            }
                        }
                    }
                    mailView.BatchEnd();
                }
            }
        }

        private void btnChangeColor_HiddenEditor(object sender, ItemClickEventArgs e) {
            if(currentView_ != null) {
                // While the colour editor is open, the current view is told it has lost focus. It
                // gets focus back when the editor closes.
                currentView_.ReactToFocus(true);
            }
        }

        private void btnChangeColor_ShowingEditor(object sender, ItemCancelEventArgs e) {
            if(currentView_ != null) {
                currentView_.ReactToFocus(false);
            }
        }

        private void tabViews_Click(object sender, EventArgs e) {

        }

        private void tabViews_MouseClick(object sender, MouseEventArgs e) {
            // Only single left clicks go on. Double clicks and other buttons are ignored.
            if(e.Clicks != 1 || e.Button != MouseButtons.Left) {
                return;
            }

            XtraTabHitInfo hitInfo = tabViews.CalcHitInfo(e.Location);
            if(hitInfo == null) {
                return;
            }

            XtraTabPage page = hitInfo.Page;
            if(page == null) {
                return;
            }

            // The Mail tab focuses whatever view is current. Any other tab focuses the view stored
            // in its Tag Tupple, and pages without one are ignored.
            if(page == tpMail) {
                if(currentView_ != null) {
                    currentView_.FocusView();
                }
            }
            else {
                var tup = page.Tag as Tupple<ICategory, IProviderContentView>;
                if(tup == null) {
                    return;
                }
                var view = tup.Second;
                if(view == null) {
                    return;
                }
                view.FocusView();
            }
        }

        private void miRepairAndCompactDB_ItemClick(object sender, ItemClickEventArgs e) {
            string msg = "Your database needs to be compacted only if you have deleted a lot of items recently.\r\n\r\n" +
                "We recommend that you back up your database before proceeding further.\r\n\r\n" +
                "Compacting the database might take a few moments, please, be patient and do not try\r\n" +
                "to exit Velnelin until the process finishes.\r\n\r\n" +
                "Are you sure you want to continue?";
            // No is the default button, so pressing Enter does not start compaction.
            if(XtraMessageBox.Show(this, msg, "Velnelin - Confirmation",
                MessageBoxButtons.YesNo, MessageBoxIcon.Question,
                MessageBoxDefaultButton.Button2) != DialogResult.Yes) {
                return;
            }

            bool success = false;
            // The busy flag and progress message are set before compaction. The finally block
            // clears both whether the compaction succeeded or threw.
            Shim.OperationInProgress = true;
            Shim.ShowProgressMessage("Compacting your database, please wait...");
            try {
                try {
                    IPersistenceProvider persProvider =
                    ConfigurationManager.PluginContext.GetPlugin<IPersistenceProvider>();
                    persProvider.CompactAndRepairDatabase();
                    success = true;
                }
                catch(Exception exc) {
                    BugTracker.Logger.ErrorFormat("Exception caught: {0}", exc.ToString());
                }
            }
            finally {
                Shim.HideProgressMessage();
                Shim.OperationInProgress = false;
            }

            msg = success ? "Your database has been compacted successfully." :
                "An error occurred while trying to compact the database.\r\n" +
                "You can, however, continue using Velnelin with the unmodified database.";
            XtraMessageBox.Show(this, msg, "Velnelin - Information",
                   MessageBoxButtons.OK);
        }

        private void barManager_LayoutUpgrade(object sender, LayoutUpgadeEventArgs e) {
            // Both layout versions are parsed with the invariant culture, so "2.1" reads the same
            // in any locale.
            double prevLayoutVersion = double.Parse(e.PreviousVersion,
                System.Globalization.NumberStyles.Float,
                System.Globalization.CultureInfo.InvariantCulture);
            double currLayoutVersion = double.Parse(barManager.LayoutVersion,
                System.Globalization.NumberStyles.Float,
                System.Globalization.CultureInfo.InvariantCulture);

            // version 2.1 introduced "Repair and Compact database" menu option
            if(prevLayoutVersion == 2.0 && currLayoutVersion >= 2.1) {
                barSubItemToolsMenu.ItemLinks.Add(this.miRepairAndCompactDB);
            }
        }
    }
}
