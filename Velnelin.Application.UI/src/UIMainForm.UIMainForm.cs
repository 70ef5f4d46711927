/*
 * Drives the application's main window. It loads plugins, folders, accounts and category tab
 * pages, then groups those pages into named tab "stations" that are saved to and restored from the
 * user options store. `Initialize` must run before anything else: it fills `pages_` and then calls
 * `LoadOptions`, which both matches saved stations against those pages and assigns the options
 * provider that `SaveOptions` depends on. It also implements the shell callbacks plugins use to
 * refresh folders, show progress text and mark long operations. Refreshes arriving while the mail
 * tab is hidden are queued and replayed when that tab is selected again.
 */
using System;
using nsoftware.IPWorks;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Resources;
using System.Threading;

using Velnelin.Core;
using Velnelin.Core.Configuration;
using Velnelin.Core.Contacts;
using Velnelin.Core.Search;

using Velnelin.Application.ObjectModel;
using Velnelin.Application.UI.Controls;

using DevExpress.XtraBars;
using DevExpress.XtraTab;
using DevExpress.XtraTab.ViewInfo;
using DevExpress.XtraEditors;
using DevExpress.XtraNavBar;


namespace Velnelin.Application.UI {
    public partial class UIMainForm : XtraForm, IShell, IShellShim {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Named tab groupings ("stations"); `views_.Current` holds the selected station's name,
        /// and an empty string means none is chosen.
        /// </summary>
        private TabViews views_ = new TabViews();
        /// <summary>
        /// Every category tab page built in `Initialize`, keyed by the category's `DataId`;
        /// stations reference these page objects instead of creating their own.
        /// </summary>
        private Dictionary<Guid, XtraTabPage> pages_ = new Dictionary<Guid, XtraTabPage>();
        /// <summary>
        /// Folders whose refresh was requested while the mail tab was hidden; a non-empty list only
        /// triggers one full tree refresh later, not per-folder refreshes.
        /// </summary>
        private List<IFolder> foldersToRefresh_ = new List<IFolder>();
        /// <summary>
        /// Nesting counter for `IShellShim.OperationInProgress`, changed only through `Interlocked`
        /// so that overlapping operations share one progress indicator.
        /// </summary>
        private int operationsInProgress_ = 0;

        /// <summary>
        /// Mail preferences persisted under the "mail" key of "main_options" by `SaveOptions` and
        /// read back by `InitializeMailOptions`.
        /// </summary>
        bool send_mail_immediately_ = true;
        bool auto_show_progress_ = true;
        /// <summary>
        /// Automatic send/receive interval in minutes; -1 turns the timer off in
        /// `InitializeSendReceive`.
        /// </summary>
        int send_receive_period_ = -1;
        /// <summary>
        /// True until the first `InitializeSendReceive` call with a period set, which schedules a
        /// quick initial run instead of a full period.
        /// </summary>
        bool first_check_ = true;
        /// <summary>
        /// Set while `ShowCurentView` clears and re-adds tab pages, so the selected-page handler
        /// ignores the page changes this causes.
        /// </summary>
        bool reorderingTabs_ = false;

        private AccountManager accountManager_ = null;
        private IConfigurationManager configManager_ = null;
        private IView currentView_ = null;
        private CommandProcessor currentCmdProcessor_ = null;
        private IFolder currentFolder_ = null;
        private System.Windows.Forms.Timer viewActivateTimer_ = null;
        private System.Windows.Forms.Timer viewFocusTimer_ = null;
        private IFolder popupFolder = null;
        private BarItem dragTargetItem = null;
        private bool justShowingForm_ = false;
        private volatile bool syncedPhishDatabase_ = false;
        private volatile bool phishingScamUpdateCancelled = false;

        /// <summary>
        /// Builds the designer controls, then configures the mail tab, the popup notification
        /// window, the favorites folder and the status view before `Initialize` is called.
        /// </summary>
        public UIMainForm() {
            InitializeComponent();
            mnuFile.Id = 0;
            mnuTools.Id = 4;
            btnCategoryWizard.Hint = "Drag an e-mail message and drop it here (or select one and click the button)\r\nin order to create a new channel and topic for e-mail classification.\r\n\r\nIf there is no message selected, a new channel will be created.";
            btnSubscribeRSS.Hint = "Drag an RSS feed link and drop it here to subscribe to it.\r\n\r\nVelnelin will subscribe you to the feed and you will start receiving\r\nthe feed's news as e-mail messages, delivered to a sub-folder of\r\nthe 'RSS Feeds' folder.\r\n\r\nClick this button to display the 'RSS Feeds' folder.";
            
            // The mail tab shows only an icon, and its caption starts empty; the selected-page
            // handler later fills it in from the tooltip's first line.
            tpMail.Image = NormalizePageImage(Utility.GetEmbeddedImage("Category_Mail.png"));
            tpMail.Text = string.Empty;
            tpMail.Tooltip = "Classic Mail\r\nContains e-mail messages you've sent and received";

            // Popup notification window sized to 320 by 140 with top-left aligned text; clicks on
            // both the title and the body go to the same handler.
            notifyWindow_ = new Velnelin.UI.Controls.NotifyWindow("title", "text");
            notifyWindow_.StringFormat = new StringFormat();
            notifyWindow_.StringFormat.Alignment = StringAlignment.Near;
            notifyWindow_.StringFormat.LineAlignment = StringAlignment.Near;
            notifyWindow_.StringFormat.Trimming = StringTrimming.EllipsisWord;
            notifyWindow_.ActualWidth = 320;
            notifyWindow_.ActualHeight = 140;
            notifyWindow_.TitleFont = new Font("Tahoma", 8, FontStyle.Bold);
            notifyWindow_.TitleClicked += OnNotifyWindowClicked;
            notifyWindow_.TextClicked += OnNotifyWindowClicked;
            lastNotificationTime_ = DateTime.Now;

            // These assignments replace the menu Ids set just after `InitializeComponent`, so File
            // ends up with `int.MinValue`, Help with `int.MaxValue`, and Tools stays 4.
            mnuFile.Id = int.MinValue;
            mnuTools.Id = 4;
            mnuHelp.Id = int.MaxValue;

			// Points the favorites control at the user's Personal (Documents) folder.
			string favorites = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
			favoritesControl1.Folder = favorites;

            // When the status view reports it is empty, `StatusViewEmpty` greys the progress
            // circle and may hide the view.
            statusView_ = new StatusViewForm();
            statusView_.Initialize(this);
            statusView_.ViewEmpty += StatusViewEmpty;
        }

        /// <summary>
        /// Runs when the status view has no items left: it greys the progress circle and hides the
        /// view only if automatic progress display is enabled.
        /// </summary>
        void StatusViewEmpty(object sender, EventArgs e)
        {
            progressCircle.Color = Color.DarkGray;
            if (auto_show_progress_)
            {
                statusView_.HideView();
            }
        }

        /// <summary>
        /// Startup sequence, reported step by step on the load-time splash shell. Core services,
        /// rules, folders, accounts and transports come first. Item counts are read once and reused
        /// for page images. Then one tab page is created per category, saved options and stations
        /// are applied, tab events are hooked, and content events are subscribed.
        /// </summary>
        public void Initialize(IConfigurationManager cfgManager, 
                               ICategoryCollection categories) {

            ILoadTimeShell shell = cfgManager.PluginContext.LoadTimeShell;
            shell.ShowMessage("Loading plugins...");

            configManager_ = cfgManager;
            // Registers this form as the plugin shell, so plugins can reach the `IShellShim`
            // members below.
            configManager_.PluginContext.Shell = this;

            folderManager_ = Velnelin.Core.FolderManager.Instance;
            contactManager_ = Velnelin.Core.ContactManager.Instance;
            searchManager_ = Velnelin.Core.Search.SearchManager.Instance;
            msgDataProvider_ = configManager_.PluginContext.
                GetDataProviderFor<IMessageDataProvider>(typeof(IMessage));
            bus_ = configManager_.PluginContext.GetPlugin<IContentBus>();
            metaData_ = configManager_.PluginContext.
                GetPlugin<IContentMetaDataRepository>();
            rules_ = LoadRules();

            shell.ShowMessage("Loading folders...");
            SetupFolders();
            shell.ShowMessage("Loading accounts...");
            SetupAccounts();

            SetupTransportManager(cfgManager);

            IContentDataProvider metaProvider = configManager_.PluginContext.
                GetPlugin<IContentDataProvider>();

            shell.ShowMessage("Loading statistics...");
            // Counts are fetched once here and passed both to `InitializeContentPage` and to
            // `SetupViewItemCounts`.
            IItemCountContainer itemCounts = metaProvider.GetItemCounts();

            // Created before the pages, because `ShowCurentView` later swaps the processor's
            // `View` while preparing each page.
            EnsureCommandProcessor();

            shell.ShowMessage("Building user interface...");

            shell.ShowMessage("Applying UI look && feel...");
            ApplyUISettings();
            shell.ShowMessage("Applying user settings...");

            XtraTabPage page;
            foreach (ICategory cat in categories) {
                // The category with `Category.GoAwayId` never gets a tab page.
                if (cat.DataId == Category.GoAwayId) {
                    continue;
                }
                page = null;
                // Skips a category whose `DataId` already has a page, so duplicates in
                // `categories` yield only one tab.
                if (pages_.TryGetValue(cat.DataId, out page)) {
                    continue;
                }

                page = new XtraTabPage();
                InitializeContentPage(metaProvider, cat, page, itemCounts);
                pages_[cat.DataId] = page;

                tabViews.TabPages.Add(page);
            }

            // Recomputes each tab's image from the counts now that all pages exist.
            SetupViewItemCounts(itemCounts);

            // Must follow page creation: saved stations are resolved by matching category names
            // against the pages in `pages_`.
            LoadOptions();

            // Tab event handlers are attached only after the pages and stations are in place, so
            // building the tabs does not trigger them.
            tabViews.MouseMove += OnTabViewMouseMove;
            tabViews.MouseLeave += OnTabViewMouseLeave;
            tabViews.DoubleClick += OnTabPageDoubleClick;
            tabViews.SelectedPageChanged += OnTabViewSelectedPageChanged;

            // Happens after `SelectedPageChanged` is hooked, so the handler runs for the mail
            // page, which sets caption and button state and refreshes pending folders.
            tabViews.SelectedTabPage = tpMail;

            // Content arriving from plugins is routed through the demultiplexer's events to this
            // form's handlers.
            contentDemultiplexer_ = configManager_.PluginContext.
                GetPlugin<IContentDemultiplexer>();
            contentDemultiplexer_.CategoryReceived += OnCategoryReceived;
            contentDemultiplexer_.TopicReceived += OnTopicReceived;
            contentDemultiplexer_.TopicEventReceived += OnTopicEventReceived;
            contentDemultiplexer_.TopicDocumentEventReceived += OnTopicDocumentEventReceived;
            contentDemultiplexer_.MessageReceived += OnMessageReceived;
            contentDemultiplexer_.UpdateEventState += OnUpdateEventState;

            shell.ShowMessage("Velnelin will start now...");
            shell.Hide();
        }

        /// <summary>
        /// For each tab whose `Tag` is a category/view pair, sets its image from the category and
        /// the supplied counts; tabs with any other tag, such as the mail tab, keep their image.
        /// </summary>
        void SetupViewItemCounts(IItemCountContainer itemCounts)
        {
            foreach (XtraTabPage page in tabViews.TabPages)
            {
                Tupple<ICategory, IProviderContentView> categoryView = page.Tag 
                    as Tupple<ICategory, IProviderContentView>;
                if (categoryView != null)
                {
                    ICategory cat = categoryView.First;
                    page.Image = GetPageImage(cat, itemCounts);
                }
            }
        }

        /// <summary>
        /// Creates the command processor once; later calls keep the existing instance.
        /// </summary>
        private void EnsureCommandProcessor() {
            if (currentCmdProcessor_ == null) {
                currentCmdProcessor_ = new CommandProcessor(barManager);
            }
        }

        #region IMainForm Members

        /// <summary>
        /// Replays refresh requests queued while the mail tab was hidden. Since the whole folder
        /// tree is refreshed, the list is only cleared rather than walked. It does nothing if the
        /// tree does not exist or nothing is queued.
        /// </summary>
        private void RefreshPendingFolders() {

            if (uiFolderTree == null || foldersToRefresh_.Count == 0) {

                return;
            }
            foldersToRefresh_.Clear();
            uiFolderTree.RefreshFolders();
        }

        /// <summary>
        /// A null owner window falls back to this form.
        /// </summary>
        public IContactPartRequestHandler CreateContactPartRequestHandler(
            ISupportContactPartRequests requests, 
            IWin32Window window) {

            if (window == null) {
                window = this;
            }
            return new ContactPartRequestHandler(requests, window);
        }
        #endregion

        #region IShellShim Memebers

        /// <summary>
        /// When the mail tab is showing, the folder is refreshed in the tree at once. Otherwise it
        /// is queued, but only if it is not queued yet, still exists in the folder manager, has a
        /// parent, and that parent is not queued. A folder without a parent is never queued.
        /// </summary>
        void IShellShim.RefreshFolder(IFolder folder) {
            if (tabViews.SelectedTabPage != tpMail) {
                if (foldersToRefresh_.IndexOf(folder) == -1) {
                    if (this.FolderManager.GetFolder(folder.DataId) != null) {
                        IFolder parent = this.FolderManager.Folders.GetParentFolder(folder);
                        if (parent != null && foldersToRefresh_.IndexOf(parent) == -1) {
                            foldersToRefresh_.Add(folder);
                        }
                    }
                }
            }
            else if (uiFolderTree != null) {
                uiFolderTree.RefreshFolder(folder);
            }
        }

        void IShellShim.SelectFolder(IFolder folder) {

            if (uiFolderTree != null) {
                uiFolderTree.SelectedFolder = folder;
            }
        }

        void IShellShim.RefreshAccounts()
        {
            SetupAccounts();
        }

        /// <summary>
        /// Counts nested operations. For example, two `true` sets move the counter 0→1→2, and only
        /// the first activates the circle and turns it green; two `false` sets move it 2→1→0, and
        /// only the last deactivates it. The indicator is touched only once the window handle
        /// exists.
        /// </summary>
        bool IShellShim.OperationInProgress {
            set {
                if (value) {
                    if (Interlocked.Increment(ref operationsInProgress_) == 1) {
                        if (Created) {
                            progressCircle.Active = value;
                            progressCircle.Color = Color.Green;
                        }
                    }
                }
                else {
                    if (Interlocked.Decrement(ref operationsInProgress_) == 0) {
                        if (Created) {
                            progressCircle.Active = value;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Pumps the Windows message queue, so label changes show up during long work on the UI
        /// thread; queued input handlers may run re-entrantly during this call.
        /// </summary>
        void IShellShim.Yield() {
            System.Windows.Forms.Application.DoEvents();
        }

        /// <summary>
        /// Shows the text in the progress label and pumps messages so it paints immediately.
        /// </summary>
        void IShellShim.ShowProgressMessage(string text) {
            Utility.EnsureNotNull(text, "text");
            lblProgress.Text = text;
            if (!lblProgress.Visible) {
                lblProgress.Visible = true;
            }
            ((IShellShim)this).Yield();
        }

        /// <summary>
        /// Pumps messages only when the label was actually hidden by this call.
        /// </summary>
        void IShellShim.HideProgressMessage() {
            if (lblProgress.Visible) {
                lblProgress.Visible = false;
                ((IShellShim)this).Yield();
            }
        }

        /// <summary>
        /// Forces a full garbage collection and waits for pending finalizers to run.
        /// </summary>
        void IShellShim.TrimWorkingSet() {
            GC.Collect();
            GC.WaitForPendingFinalizers();
        }

        bool IShellShim.InvokeRequired {
            get { return InvokeRequired; }
        }

        /// <summary>
        /// Forwards to `Control.Invoke`, so the delegate runs synchronously on the form's UI
        /// thread.
        /// </summary>
        void IShellShim.Invoke(Delegate del, params object[] args) {
            Invoke(del, args);
        }

        #endregion

        #region Views/Tabs Setup

        /// <summary>
        /// Writes stations and mail preferences into "main_options". The "views" entry holds
        /// `current_view` plus a nested "views" collection with one property per station, each
        /// holding one property per category name in tab order. `InitializeViews` reads the same
        /// nesting back. Other keys already stored in "main_options" are kept. `optionsProvider_`
        /// must already be set by `LoadOptions`.
        /// </summary>
        private void SaveOptions() {
            // save options info:
            IPropertyCollection views0 = new PropertyCollection();
            views0.Add(new Property("current_view", views_.Current));

            IProperty views = new Property("views");
            views0.Add(views);

            IPropertyCollection views1 = new PropertyCollection();
            
            IProperty page0;
            IPropertyCollection page1;
            Tupple<ICategory, IProviderContentView> categoryView;
            ICategory category;

            // The Compass tab is moved to the front of each station before saving, so it is stored
            // first.
            foreach (TabView view in views_) {
                MoveCompassTabToFront(view);
                page0 = new Property(view.Name);
                page1 = new PropertyCollection();
                page0.Values.Add(page1);

                foreach (XtraTabPage tab in view.Tabs) {
                    categoryView = tab.Tag as Tupple<ICategory, IProviderContentView>;
                    if (categoryView != null) {
                        category = categoryView.First;
                        if (category != null) {
                            page1.Add(new Property(category.Name, category.Name));
                        }
                    }
                }
                views1.Add(page0);
            }
            views.Values.Add(views1);

            // Loads the existing collection and overwrites only the keys below, so unrelated
            // stored settings survive.
            IPropertyCollection mainOptions = optionsProvider_.Load("main_options");
            if (mainOptions == null)
            {
                mainOptions = new PropertyCollection();
            }
            mainOptions["views"] = new Property("views", views0);

            IPropertyCollection mailOptions = new PropertyCollection();
            mailOptions.Add(new Property("send_immediately", send_mail_immediately_));
            mailOptions.Add(new Property("auto_show_progress", auto_show_progress_));
            mailOptions.Add(new Property("send_receive_period", send_receive_period_));

            mainOptions["mail"] = new Property("mail", mailOptions);

            mainOptions["hide_on_minimize"] = new Property("hide_on_minimize", hideWhenMinimizedToolStripMenuItem.Checked);

            optionsProvider_.Save("main_options", mainOptions);
        }

        bool offlineWarningShown_ = false;
        bool sendReceiveWhenOffline_ = false;

        private Dictionary<TransportReceiveControl, int> receive_status_ = new Dictionary<TransportReceiveControl, int>();
        private Dictionary<TransportSendControl, int> send_status_ = new Dictionary<TransportSendControl, int>();

        List<Guid> sending_messages_ = new List<Guid>();

        /// <summary>
        /// Obtains the options provider, then applies the tab header location, stations and mail
        /// options. If no station could be read, it rebuilds a single default station from all
        /// pages and saves it. Finally it rebuilds the stations menu.
        /// </summary>
        private void LoadOptions() {


            optionsProvider_ = configManager_.PluginContext.
                GetDataProviderFor<IUserDefinedDataProvider>(typeof(IProperty));

            // An empty "tabs_options" means nothing was stored yet, so the current defaults are
            // written instead of read.
            IPropertyCollection tabsOptions = optionsProvider_.Load("tabs_options");
            IProperty prop;
            if (tabsOptions.Count == 0) {
                SaveTabOptions();
            }
            else {
                prop = null;
                if (tabsOptions.TryGetValue("header_location", out prop)) {
                    // The header location is stored as an int and cast back to
                    // `TabHeaderLocation`.
                    int location = (int)prop.Values[0];
                    tabViews.HeaderLocation = (TabHeaderLocation)location;
                }
            }
            UpdateHeaderLocationButtonGlyphs();


            IPropertyCollection mainOptions = optionsProvider_.Load("main_options");
            
            bool loadedViews = false;
            // Any exception while reading stored stations, such as a missing or malformed
            // "main_options" entry, counts as "no stations" and falls back to the default below.
            try {
                loadedViews = InitializeViews(mainOptions);
            }
            catch {
                loadedViews = false;
            }

            // A failure while reading mail options also clears `loadedViews`, which makes the
            // default station be rebuilt and saved.
            try
            {
                InitializeMailOptions(mainOptions);
            }
            catch
            {
                loadedViews = false;
            }

            // If no current station was stored but some were loaded, the first one becomes
            // current.
            if (views_.Current == string.Empty && views_.Count > 0)
            {
                views_.Current = views_[0].Name;
            }

            // Fallback: a single "Velnelin Default" station with every page in `pages_`
            // enumeration order, Compass first. It is saved at once so the next start finds it.
            if (!loadedViews) {
                views_.Clear();

                TabView view = new TabView("Velnelin Default");
                views_.Add(view);
                foreach (XtraTabPage page in pages_.Values) {
                    view.Tabs.Add(page);
                }
                MoveCompassTabToFront(view);
                views_.Current = views_[0].Name;

                SaveOptions();
            }
            BuildCustomViewsMenu();
        }

        /// <summary>
        /// Reads "hide_on_minimize" and the "mail" sub-collection. Each value of the wrong type
        /// falls back to its default (true, true, -1), and a missing key leaves the field
        /// unchanged. Returns true only when a "mail" collection was present.
        /// </summary>
        private bool InitializeMailOptions(IPropertyCollection mainOptions)
        {
            IProperty prop = null;
            bool foundMailOptions = false;
            if (mainOptions.TryGetValue("hide_on_minimize", out prop))
            {
                try
                {
                    hideWhenMinimizedToolStripMenuItem.Checked = (bool)prop.Values[0];
                }
                catch
                {
                    hideWhenMinimizedToolStripMenuItem.Checked = true;
                }
            }


            if (mainOptions.TryGetValue("mail", out prop))
            {
                if (prop.Values.Count > 0)
                {
                    IPropertyCollection mailOptions = prop.Values[0] as IPropertyCollection;
                    if (mailOptions != null)
                    {
                        if (mailOptions.TryGetValue("send_immediately", out prop))
                        {
                            if (prop.Values.Count > 0)
                            {
                                try
                                {
                                    send_mail_immediately_ = (bool)prop.Values[0];
                                }
                                catch
                                {
                                    send_mail_immediately_ = true;
                                }
                            }
                        }
                        if (mailOptions.TryGetValue("auto_show_progress", out prop))
                        {
                            if (prop.Values.Count > 0)
                            {
                                try
                                {
                                    auto_show_progress_ = (bool)prop.Values[0];
                                }
                                catch
                                {
                                    auto_show_progress_ = true;
                                }
                            }
                        }
                        if (mailOptions.TryGetValue("send_receive_period", out prop))
                        {
                            if (prop.Values.Count > 0)
                            {
                                try
                                {
                                    send_receive_period_ = (int)prop.Values[0];
                                }
                                catch
                                {
                                    send_receive_period_ = -1;
                                }
                            }
                        }

                        // Set even when none of the three mail keys was present, as long as the
                        // "mail" collection itself exists.
                        foundMailOptions = true;
                    }
                }
            }
            return foundMailOptions;
        }

        /// <summary>
        /// Schedules the send/receive timer. The first call uses 2 seconds; later calls use the
        /// period in milliseconds. For example, a period of 15 gives 15 * 60 * 1000 = 900000 ms. A
        /// period of -1 stops the timer.
        /// </summary>
        private void InitializeSendReceive()
        {
            if (send_receive_period_ != -1)
            {
                if (first_check_)
                {
                    first_check_ = false;
                    tmrSendReceive.Interval = 2000;
                    tmrSendReceive.Enabled = true;
                }
                else
                {
                    tmrSendReceive.Interval = send_receive_period_ * 60 * 1000;
                    tmrSendReceive.Enabled = true;
                }
            }
            else
            {
                tmrSendReceive.Enabled = false;
            }
        }

        /// <summary>
        /// Rebuilds `views_` from the nested structure written by `SaveOptions`. Each stored
        /// category name is matched against the pages in `pages_`, so tab order follows the saved
        /// order, and names without a matching page are skipped. Returns true if at least one
        /// station entry was read, even one with no tabs.
        /// </summary>
        private bool InitializeViews(IPropertyCollection mainOptions) {
            ILoadTimeShell shell = this.configManager_.PluginContext.LoadTimeShell;

            IProperty viewsProp = null;
            string currentViewName = string.Empty;
            bool found = false;

            
            // Any missing level leaves `found` false, so `LoadOptions` falls back to the default
            // station.
            if (mainOptions.TryGetValue("views", out viewsProp)) {
                IPropertyCollection properties0 = viewsProp.Values[0] as IPropertyCollection;
                if (properties0 != null) {
                    IProperty prop = null;
                    if (properties0.TryGetValue("current_view", out prop)) {
                        currentViewName = (string)prop.Values[0];
                    }

                    if (properties0.TryGetValue("views", out prop)) {
                        IPropertyCollection properties1 = prop.Values[0] as IPropertyCollection;
                        if (properties1 != null) {

                            // Stations are added in the order the options collection enumerates
                            // its keys, and each one's name comes from its property name.
                            foreach (string viewName in properties1.Keys) {
                                IProperty viewProperty = properties1[viewName];
                                string tabName = viewProperty.Name;
                                if (shell != null) {
                                    shell.ShowMessage(string.Format("Loading station {0}...", tabName));
                                }
                                TabView view = new TabView(tabName);
                                views_.Add(view);
                                found = true;
                                if (viewProperty.Values.Count > 0) {
                                    IPropertyCollection properties2 = viewProperty.Values[0] as IPropertyCollection;
                                    if (properties2 != null) {
                                        foreach (IProperty prop2 in properties2.Values) {
                                            // Linear search of all pages for each stored name; the
                                            // first page whose category has that name is used.
                                            foreach (XtraTabPage page in pages_.Values) {
                                                Tupple<ICategory, IProviderContentView> categoryView = page.Tag as Tupple<ICategory, IProviderContentView>;
                                                if (categoryView != null) {
                                                    ICategory category = categoryView.First;
                                                    if (category != null) {
                                                        if (prop2.Name == category.Name) {
                                                            view.Tabs.Add(page);
                                                            break;
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                        MoveCompassTabToFront(view);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // Assigned even when nothing was found, in which case it is the empty string.
            views_.Current = currentViewName;
            return found;
        }

        /// <summary>
        /// Replaces the visible tabs with the current station's pages, with the mail tab always
        /// first, and prepares each page's view. It then restores the selection: a selected Compass
        /// tab stays selected; otherwise the previous page stays selected if it is in the station;
        /// otherwise the mail tab is selected. It does nothing if no station is current or no
        /// station has that name.
        /// </summary>
        private void ShowCurentView() {
            if (views_.Current == string.Empty) {
                return;
            }
            XtraTabPage selTabPage = null;
            XtraTabPage oldSelTabPage = tabViews.SelectedTabPage;
            if (oldSelTabPage != null) {
                Tupple<ICategory, IProviderContentView> categoryView = oldSelTabPage.Tag as Tupple<ICategory, IProviderContentView>;
                if (categoryView != null && categoryView.First.DataId == Category.CompassId) {

                    selTabPage = oldSelTabPage;
                }
            }

            TabView curView = null;
            foreach (TabView view in views_) {
                if (view.Name == views_.Current) {
                    curView = view;
                    break;
                }
            }
            if (curView == null) {
                return;
            }

            bool selTabPageFound = false;
            // Clearing and re-adding pages fires selection changes; this flag makes
            // `OnTabViewSelectedPageChanged` skip them, and the finally block always resets it.
            reorderingTabs_ = true;
            tabViews.SuspendLayout();
            tabViews.BeginUpdate();
            try {
                tabViews.TabPages.Clear();

                tabViews.TabPages.Add(tpMail);

                Tupple<ICategory, IProviderContentView> categoryView;
                foreach (XtraTabPage page in curView.Tabs) {
                    if (page == null) {
                        continue;
                    }
                    if (page == oldSelTabPage) {
                        selTabPageFound = true;
                    }
                    categoryView = page.Tag as Tupple<ICategory, IProviderContentView>;
                    // Captions are cleared so that only the selected tab gets text, set by the
                    // selected-page handler.
                    page.Text = string.Empty;
                    if (categoryView != null) {
                        // Each view is prepared with the command processor temporarily pointed at
                        // it; the previous view is restored in finally, even if `PrepareView`
                        // throws.
                        IView oldView = currentCmdProcessor_.View;
                        try {
                            currentCmdProcessor_.View = categoryView.Second;
                            categoryView.Second.PrepareView();
                        }
                        finally {
                            currentCmdProcessor_.View = oldView;
                        }
                    }

                    tabViews.TabPages.Add(page);
                }
            }
            finally {
                tabViews.EndUpdate();
                tabViews.ResumeLayout();
                reorderingTabs_ = false;
            }

            if (selTabPage == null) {
                if (selTabPageFound) {
                    tabViews.SelectedTabPage = oldSelTabPage;
                }
                else {
                    tabViews.SelectedTabPage = tpMail;
                }
            }
            else {
                tabViews.SelectedTabPage = selTabPage;
            }
            // Restores `lastFolder_` in the folder tree once, when the mail tab was selected
            // before the rebuild; `lastFolderChanged_` keeps this from repeating.
            if (!lastFolderChanged_ && !justShowingForm_ && 
                oldSelTabPage == tpMail && uiFolderTree != null &&
                uiFolderTree.SelectedFolder != lastFolder_) {

                uiFolderTree.SelectedFolder = lastFolder_;
                lastFolderChanged_ = true;
            }
        }

        /// <summary>
        /// Fills the station combo with one entry per station and selects the current one; "Manage
        /// Stations..." is always added as the last item.
        /// </summary>
        private void BuildCustomViewsMenu() {
            itmViews.BeginUpdate();
            try {
                cbxViews.Items.Clear();
                int index = 0;
                int i;
                foreach (TabView view in views_) {
                    i = cbxViews.Items.Add(view.Name);
                    if (view.Name == views_.Current) {
                        itmViews.EditValue = view.Name;
                    }
                    index++;
                }
                cbxViews.Items.Add("Manage Stations...");
            }
            finally {
                itmViews.EndUpdate();
            }
        }

        /// <summary>
        /// Moves the first Compass page to index 0 of the station's tab list, keeping the others in
        /// order. For example, [A, Compass, B] becomes [Compass, A, B]. Lists without a Compass
        /// page are left unchanged.
        /// </summary>
        private static void MoveCompassTabToFront(TabView view) {
            List<XtraTabPage> tabs = view.Tabs;
            XtraTabPage page = null;
            Tupple<ICategory, IProviderContentView> cv;
            foreach (XtraTabPage p in tabs) {
                cv = p.Tag as Tupple<ICategory, IProviderContentView>;
                if (cv != null && cv.First.DataId == Category.CompassId) {
                    page = p;
                    break;
                }
            }

            if (page != null) {
                tabs.Remove(page);
                tabs.Insert(0, page);
            }
        }
        #endregion

        #region Event Handlers

        
        /// <summary>
        /// Wraps the real handler in `OperationInProgress`, so the progress indicator is active
        /// while a tab switch runs, and is reset even if the handler throws.
        /// </summary>
        private void OnTabViewSelectedPageChanged(object sender, TabPageChangedEventArgs e) {
            // Ignores changes caused by `ShowCurentView` rebuilding the tab strip.
            if (reorderingTabs_) {
                return;
            }

            IShellShim shell = this;
            shell.OperationInProgress = true;
            try {
                OnTabViewSelectedPageChangedEx(sender,  e);
            }
            finally {
                shell.OperationInProgress = false;
            }
        }

        /// <summary>
        /// Updates the category buttons, moves the caption from the previous tab to the new one,
        /// and replays queued folder refreshes when the mail tab becomes active.
        /// </summary>
        private void OnTabViewSelectedPageChangedEx(object sender, 
                                                    TabPageChangedEventArgs e) {
            if (currentCmdProcessor_ != null) {
                // The mail tab is not a category, so edit and delete are disabled there.
                if (tabViews.SelectedTabPage == tpMail) {
                    btnEditCategory.Enabled = false;
                    btnDeleteCategory.Enabled = false;
                }
                else {
                    btnEditCategory.Enabled = true;
                    btnDeleteCategory.Enabled = true;
                }
            }
            else {
                barManager.SetPopupContextMenu(tabViews, null);
            }

            // Only the selected tab shows a caption; the tab being left goes back to icon-only.
            if (e.PrevPage != null) {
                e.PrevPage.Text = string.Empty;
            }

            XtraTabPage page = e.Page;
            Tupple<ICategory, IProviderContentView> cv = page.Tag as Tupple<ICategory, IProviderContentView>;
            // The caption is the tooltip's first line. For a user category, " (double click to
            // edit)" is removed, so "News (double click to edit)\r\n..." becomes "News". For
            // system categories and the mail tab, the `SystemCatsCantBeEditedOrDeleted` text is
            // removed instead.
            if (cv != null && (cv.First.CategoryFlags & CategoryFlags.System) == 0) {
                string[] parts = page.Tooltip.Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
                string text = parts[0].Replace(" (double click to edit)", "");
                page.Text = text;
            }
            else {
                string[] parts = page.Tooltip.Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
                string text = parts[0].Replace(SystemCatsCantBeEditedOrDeleted, "");
                page.Text = text;
            }
            // Folder refreshes queued while the mail tab was hidden are applied now.
            if (e.Page == tpMail) {
                RefreshPendingFolders();
            }
        }

        private XtraTabPage lastHoveredPage_ = null;

        /// <summary>
        /// Tracks the tab under the pointer, only while no button is pressed. It stays unchanged
        /// while the pointer remains over the same page and is cleared when the pointer is over no
        /// page.
        /// </summary>
        private void OnTabViewMouseMove(object sender, MouseEventArgs e) {
            if (e.Clicks != 0 || e.Button != MouseButtons.None) {
                return;
            }

            Point p = e.Location;
            XtraTabHitInfo info = tabViews.CalcHitInfo(p);
            XtraTabPage page = info.Page;

            if (lastHoveredPage_ == page) {
                return;
            }
            lastHoveredPage_ = null;

            if (page == null) {
                return;
            }
            lastHoveredPage_ = page;
        }

        /// <summary>
        /// Leaving the tab strip forgets the hovered page.
        /// </summary>
        private void OnTabViewMouseLeave(object sender, EventArgs e) {
            lastHoveredPage_ = null;
        }
        
        #endregion

        #region Drag-n-Drop support

        private DragDropEffects topicDragDropEffect_ = DragDropEffects.None;

        #endregion

        #region Transport Manager

        private Dictionary<object, IStatusViewItem> status_items_ =
            new Dictionary<object, IStatusViewItem>();

        #endregion
    }
}
