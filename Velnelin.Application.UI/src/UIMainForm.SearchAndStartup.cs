/*
 * Implements the main window's quick search, its "related messages" search, category creation
 * started from a message or a web page, tab header placement, and the startup sequence. Searches
 * are built from the template of the first plugin search provider whose supported type fits
 * IMessage, then handed to OnSearchImpl. Several paths prepare a view by pointing
 * currentCmdProcessor_ at it for the PrepareView call and restoring the previous view in a finally
 * block. On first show, the form sets up menus and the command processor, prepares every view,
 * runs the registration and first-run prompts, and then starts a background thread that waits 30
 * seconds before handing off the phishing database refresh. That refresh shares phishStatus_ and
 * the phishingScamUpdateCancelled flag with the status helpers, which change the status item
 * through Invoke.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using log4net;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Collections;
using DevExpress.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraTab;
using Velnelin.Core;
using Velnelin.Core.Configuration;
using Velnelin.Core.Search;
using Velnelin.Application.UI.Controls;
using Velnelin.Application.ObjectModel;

using Velnelin.Core.Rules;
using Message = Velnelin.Core.Message;
using DevExpress.Utils.Menu;

namespace Velnelin.Application.UI
{
    public partial class UIMainForm : XtraForm, IShell, IShellShim
    {
        #region Controller handlers

        /// <summary>
        /// Turns the text in the search box into a persistent quick search on messages and shows it
        /// on the mail tab. The quick search is reused when SearchManager already holds one, so
        /// repeated searches update one object rather than piling up new ones.
        /// </summary>
        private void itmSearch_EditValueChanged(object sender, EventArgs e)
        {
            // Clearing the box at the end of this handler can raise the event again. This check
            // makes that second call return at once.
            if (itmSearch.EditValue == null)
            {
                return;
            }

            ISearchTemplate template = null;
            var providers = ConfigurationManager.PluginContext.AllPlugins<ISearchProvider>();
            
            // The break leaves only the inner loop. A later provider that also matches therefore
            // replaces the template, so the last matching provider wins.
            foreach (var provider in providers)
            {
                foreach (var type in provider.SupportedTypes)
                {
                    // A supported type matches when it is IMessage itself or a type IMessage can
                    // be assigned to.
                    if (type.IsAssignableFrom(typeof(IMessage)))
                    {
                        template = provider.GetTemplate(type);
                        break;
                    }
                }
            }

            // Without a template no search can be built, so the typed text is dropped.
            if (template == null)
            {
                itmSearch.EditValue = null;
                return;
            }

            Search search = SearchManager.QuickSearch as Search;
            
            if (search == null)
            {
                // The id is a fixed GUID literal, so the quick search keeps the same identity each
                // time it is first created.
                var guidString = "{0d420655-8ed8-4b0b-8acc-bc2e6ffb3bd4}";
                var id = Utility.StringToId(guidString);
                search = new Search(
                    id,
                    template,
                    string.Format("Messages containing {0}",
                        popupSearch.GetDisplayText(itmSearch.EditValue)));

                search.DataId = id;
                // The quick search always uses the template's first condition. It needs at least
                // one condition and does a "contains" match on the displayed text, with no extra
                // match options.
                var condition = template.Conditions[0];
                var conditionData = new StringSearchConditionData(
                    condition,
                    new SearchOptions(MatchType.Contains, MatchOptions.None));
                conditionData.String = popupSearch.GetDisplayText(itmSearch.EditValue);
                search.Data[condition] = conditionData;
            }
            else
            {
                // For example, typing "invoice" gives the name "Messages containing invoice".
                string newSearchName = string.Format("Messages containing {0}",
                        popupSearch.GetDisplayText(itmSearch.EditValue));
                // The display name is assigned only when the text changed, which avoids an
                // unneeded property update on the existing search.
                if (search.DisplayName != newSearchName)
                {
                    search.DisplayName = newSearchName;
                }
                var condition = template.Conditions[0];
                // This cast assumes the stored data for the first condition is a
                // StringSearchConditionData, as the create branch above stores it.
                var conditionData = search.Data[condition] as StringSearchConditionData;
                conditionData.String = popupSearch.GetDisplayText(itmSearch.EditValue);
                // Setting the Data dirty flag tells the search that its condition data changed,
                // since the existing object was edited in place.
                search.DirtyFlags |= SearchDirtyFlags.Data;
            }

            // Results are shown on the mail tab, so the form switches to it before running the
            // search.
            if (tabViews.SelectedTabPage != tpMail)
            {
                tabViews.SelectedTabPage = tpMail;
            }
            search.Save = true;
            OnSearchImpl(search, template);
            itmSearch.EditValue = null;
        }

        #endregion

        #region Helper Methods
        
        /// <summary>
        /// Returns the template of a provider whose supported type is searchType or a type
        /// searchType can be assigned to, or null when none fits. As in the quick search, the break
        /// leaves only the inner loop, so the last matching provider wins.
        /// </summary>
        private ISearchTemplate GetTemplateForType(Type searchType)
        {
            ISearchTemplate template = null;
            var providers = ConfigurationManager.PluginContext.AllPlugins<ISearchProvider>();
            foreach (var provider in providers)
            {
                foreach (var type in provider.SupportedTypes)
                {
                    if (type.IsAssignableFrom(searchType))
                    {
                        template = provider.GetTemplate(type);
                        break;
                    }
                }
            }
            return template;
        }

        /// <summary>
        /// Builds a fresh search named after the message subject that matches on the message's
        /// MessageId, and runs it. For example, subject "Hello" gives the name "Related to
        /// 'Hello'".
        /// </summary>
        public void DisplayRelatedMessages(IMessage message)
        {
            ISearchTemplate template = GetTemplateForType(typeof(IMessage));
            if (template == null)
            {
                return;
            }

            string searchName = string.Format("Related to '{0}'", message.Subject);
            Search search = null;
            // Searches are matched by display name only. Two messages with the same subject
            // therefore share, and replace, one related search.
            foreach (ISearch s in Utility.Enumerate<ISearch>(SearchManager.Searches))
            {
                if (s.DisplayName == searchName)
                {
                    search = (Search)s;
                    break;
                }
            }

            // An existing search with this name is discarded before a new one is built, so the
            // condition always reflects the current message.
            if (search != null)
            {
                IFolder folder = null;
                IFolder root = FolderManager.GetFolder(FolderKind.SearchFolders);
                // When a search folder with the same name exists, the search is removed through
                // DeleteFolderImpl. Otherwise it is removed straight from SearchManager.
                foreach (IDataItem item in root.Items)
                {
                    IFolder f = item as IFolder;
                    if (f != null && f.Name == searchName)
                    {
                        folder = f;
                        break;
                    }
                }

                if (folder != null)
                {
                    DeleteFolderImpl(folder, false, false);
                }
                else
                {
                    SearchManager.Remove(search);
                }

                search = null;
            }

            search = new Search(template, searchName);

            // This uses the second-to-last condition of the template, so the template must have at
            // least two conditions. With five conditions, index 3 is used.
            var condition = template.Conditions[template.Conditions.Count-2];
            var conditionData = new StringSearchConditionData(
                condition,
                new SearchOptions(MatchType.Exact, MatchOptions.NotPresent));
            // The condition is an exact match on the message id, with the MatchOptions.NotPresent
            // option.
            conditionData.String = message.MessageId;
            search.Data[condition] = conditionData;

            search.Save = true;
            OnSearchImpl(search, template);
        }

        public void ShowFolder(IFolder folder)
        {
            uiFolderTree.SelectedFolder = folder;
        }

        /// <summary>
        /// Creates the shared mail message view on first use, under a lock with a second null check
        /// so that only one instance is made. Later reads skip the lock.
        /// </summary>
        public IMailMessageView SharedMessageView
        {
            get
            {
                if (sharedMessageView_ == null)
                {
                    lock (this)
                    {
                        Thread.MemoryBarrier();
                        if (sharedMessageView_ == null)
                        {
                            var viewRepository = configManager_.PluginContext.GetPlugin<IViewRepository>();
                            sharedMessageView_ = viewRepository.CreateView<IMailMessageView>();
                            sharedMessageView_.Initialize(this);

                            // PrepareView runs while the command processor points at the new view.
                            // The finally block puts the previous view back even if preparation
                            // throws.
                            IView oldView = currentCmdProcessor_.View;
                            try
                            {
                                currentCmdProcessor_.View = sharedMessageView_;
                                sharedMessageView_.PrepareView();
                            }
                            finally
                            {
                                currentCmdProcessor_.View = oldView;
                            }
                        }
                    }
                }

                return sharedMessageView_;
            }
        }

        /// <summary>
        /// Copies the parent's background color so the progress circle blends into whatever
        /// container it is moved into.
        /// </summary>
        private void progressCircle_ParentChanged(object sender, EventArgs e)
        {
            if (progressCircle.Parent != null)
            {
                progressCircle.BackColor = progressCircle.Parent.BackColor;
            }
        }

        /// <summary>
        /// Saves the cursor so that MouseLeave can put it back after the hand cursor is shown.
        /// </summary>
        private void progressCircle_MouseEnter(object sender, EventArgs e)
        {
            cursor_ = Cursor.Current;
            Cursor.Current = Cursors.Hand;
        }

        private void progressCircle_MouseLeave(object sender, EventArgs e)
        {
            // Restoring only when a cursor was saved keeps a leave event without a matching enter
            // from replacing the cursor with null.
            if (cursor_ != null)
            {
                Cursor.Current = cursor_;
                cursor_ = null;
            }
        }

        private void progressCircle_Click(object sender, EventArgs e)
        {
            statusView_.ShowView();
        }

        /// <summary>
        /// Toggles the channel tab headers between top and bottom, then refreshes the button and
        /// stores the choice.
        /// </summary>
        private void btnSwitchTabsPosition_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (tabViews.HeaderLocation == TabHeaderLocation.Bottom)
            {
                tabViews.HeaderLocation = TabHeaderLocation.Top;
            }
            else
            {
                tabViews.HeaderLocation = TabHeaderLocation.Bottom;
            }

            UpdateHeaderLocationButtonGlyphs();
            SaveTabOptions();
        }

        /// <summary>
        /// Stores the header location as its integer enum value under "header_location" in the
        /// "tabs_options" collection of the options provider.
        /// </summary>
        private void SaveTabOptions()
        {
            PropertyCollection opts = new PropertyCollection();
            opts.Add(new Property("header_location", (int)tabViews.HeaderLocation));
            optionsProvider_.Save("tabs_options", opts);
        }

        /// <summary>
        /// The button shows where a click would move the headers. When they are at the bottom, the
        /// glyph and hint offer moving them to the top, and the reverse.
        /// </summary>
        private void UpdateHeaderLocationButtonGlyphs()
        {
            if (tabViews.HeaderLocation == TabHeaderLocation.Bottom)
            {
                // Both the small and large image indexes are set to the same image-list entry.
                btnSwitchTabsPosition.ImageIndex = btnSwitchTabsPosition.LargeImageIndex = 28;
                btnSwitchTabsPosition.Hint = "Move channels on top";
            }
            else
            {
                btnSwitchTabsPosition.ImageIndex = btnSwitchTabsPosition.LargeImageIndex = 27;
                btnSwitchTabsPosition.Hint = "Move channels at the bottom";
            }
        }


        /// <summary>
        /// Asks the user to create a category for the sender of a message, switches to the new
        /// category's tab, and then opens a simple rule view for that category and message.
        /// </summary>
        private void ShowCategoryCreationWizard(IMessage message)
        {
            XtraTabPage page = null;
            Tupple<ICategory, IProviderContentView> cat = null;
            

            IControllerRepository controllerRepository =
                configManager_.PluginContext.GetPlugin<IControllerRepository>();
            var controller = controllerRepository.CreateController<ICategoryCreationController>();

            // initialize the category controller
            Message msg = message as Message;
            string categoryName = string.Empty;
            string categoryDescription = string.Empty;
            // The category name comes from the From address, or from Sender when there is no From,
            // or stays empty. For example, a friendly name "Ann" gives the description "E-mail
            // messages from Ann".
            if (msg.HasFrom)
            {
                categoryName = Utility.GetFriendlyName(msg.From);
            }
            else if (msg.HasSender)
            {
                categoryName = Utility.GetFriendlyName(msg.Sender);
            }
            categoryDescription = string.Format("E-mail messages from {0}", categoryName);
            controller.Initialize(categoryName, categoryDescription);

            // launch the category controller
            controller.Shell = this;
            // Execute reports whether the user created a category. Cancelling returns early and no
            // rule view is opened.
            bool isCatCreated = controller.Execute();

            // select the category
            if (isCatCreated && controller.CreatedCategory != null)
            {
                XtraTabPage destTabPage = null;
                foreach (XtraTabPage xtp in tabViews.TabPages)
                {
                    // Each category tab carries a tuple of the category and its content view in
                    // its Tag. Tabs are matched by reference or by DataId, and the loop breaks on
                    // a match, so cat still holds the matched tuple afterward.
                    cat = xtp.Tag as Tupple<ICategory, IProviderContentView>;
                    if (cat != null && (cat.First == controller.CreatedCategory || cat.First.DataId == controller.CreatedCategory.DataId))
                    {
                        destTabPage = xtp;
                        break;
                    }
                }
                // This assertion expects a tab to exist for every newly created category.
                Debug.Assert(destTabPage != null);
                page = destTabPage;

                tabViews.SelectedTabPage = page;
            }
            else
            {
                return;
            }


            // create the simple rule creation view
            var viewRepository = configManager_.PluginContext.GetPlugin<IViewRepository>();
            var view = viewRepository.CreateView<ISimpleRuleCreationView>();
            view.Initialize(this);
            view.Category = cat.First;
            view.Message = message;
            // The rule view is handed to DragDropImpl together with the category's content view as
            // the target.
            DragDropImpl(view, cat.Second);
        }

        /// <summary>
        /// Asks the user to create a category for a web scrap and switches to its tab. Unlike the
        /// message overload, it does not open a rule view.
        /// </summary>
        private void ShowCategoryCreationWizard(WebScrap scrap)
        {
            XtraTabPage page = null;
            Tupple<ICategory, IProviderContentView> cat = null;

            IControllerRepository controllerRepository =
                configManager_.PluginContext.GetPlugin<IControllerRepository>();
            var controller = controllerRepository.CreateController<ICategoryCreationController>();

            // initialize the category controller
            string categoryName = scrap.Title.Length > 0 ? scrap.Title : scrap.Url;
            // The name is the title, or the URL when the title is empty. The URL goes into the
            // description only when it is not already the name, so a scrap with no title gets an
            // empty description.
            string categoryDescription = categoryName != scrap.Url ? scrap.Url : string.Empty;
            controller.Initialize(categoryName, categoryDescription);

            // launch the category controller
            controller.Shell = this;
            bool isCatCreated = controller.Execute();

            // select the category
            if (isCatCreated && controller.CreatedCategory != null)
            {
                XtraTabPage destTabPage = null;
                foreach (XtraTabPage xtp in tabViews.TabPages)
                {
                    cat = xtp.Tag as Tupple<ICategory, IProviderContentView>;
                    if (cat != null && (cat.First == controller.CreatedCategory || cat.First.DataId == controller.CreatedCategory.DataId))
                    {
                        destTabPage = xtp;
                        break;
                    }
                }
                Debug.Assert(destTabPage != null);
                page = destTabPage;

                tabViews.SelectedTabPage = page;
            }
        }

        /// <summary>
        /// When the tab-switch timer fires, the form moves to nextPage_ if one was set, then calls
        /// StopDragOverTimer.
        /// </summary>
        private void tmrTabSwitch_Tick(object sender, EventArgs e)
        {
            if (nextPage_ != null)
            {
                tabViews.SelectedTabPage = nextPage_;
            }
            StopDragOverTimer();
        }

        /// <summary>
        /// Leaving the tab control during a drag calls StopDragOverTimer.
        /// </summary>
        private void tabViews_DragLeave(object sender, EventArgs e)
        {
            StopDragOverTimer();
        }

        #region Menu Event Handlers

        /// <summary>
        /// Only sets the flag. SyncPhishDatabase polls it after the feed download and before each
        /// item, and stops at the next check.
        /// </summary>
        private void OnPhishingScamSyncCancelled(object sender, EventArgs e)
        {
            phishingScamUpdateCancelled = true;
        }

        #endregion


        /// <summary>
        /// Downloads the phishing feed, turns each item into a PhishingEntry, and teaches all of
        /// them to the classification manager in one bulk call. Progress and errors are shown on a
        /// status item that is always removed in the finally block, including after a cancel.
        /// </summary>
        void SyncPhishDatabase()
        {
            AddPhishStatusItem();
            try
            {
                var rss = new nsoftware.IPWorks.Rss();
                // The Timeout is set to 60 (seconds), and redirects are always followed.
                rss.Timeout = 60;
                rss.FollowRedirects = nsoftware.IPWorks.RssFollowRedirects.frAlways;
                // The feed address can be set in the program's settings (appSettings PhishingFeedUrl).
                rss.GetFeed(System.Configuration.ConfigurationManager.AppSettings["PhishingFeedUrl"] ?? "http://www.millersmiles.co.uk/millersmiles.xml");
                if (phishingScamUpdateCancelled)
                {
                    SetPhishStatusError("Cancelled by user");
                    return;
                }

                // The status bar maximum is set to the item count, so each processed item adds one
                // step.
                SetPhishStatusItemMax(rss.ItemCount);

                var collection = new PhishingEntryCollection(rss.ItemCount);

                // The loop runs from 1 through ItemCount inclusive, reading each item by that
                // index.
                for (int i = 1; i <= rss.ItemCount; i++)
                {
                    if (phishingScamUpdateCancelled)
                    {
                        SetPhishStatusError("Cancelled by user");
                        return;
                    }

                    string title = rss.ItemTitle[i];
                    string description = rss.ItemDescription[i];
                    // Publication dates are parsed as RFC 822 date strings, as RSS uses.
                    DateTime date = Rfc822DateTime.FromString(rss.ItemPubDate[i]);
                    string url = rss.ItemLink[i];
                    collection.Add(new PhishingEntry(title, description, date, url));

                    IncreasePhishStatusItemProgress();
                }

                // Nothing is taught until every item has been read, so a cancel partway through
                // teaches none of them.
                IClassificationManager classificationManager = ClassificationManager.Instance;
                classificationManager.BulkTeachPhish(collection);

                // This flag is set only after the bulk teach succeeds.
                syncedPhishDatabase_ = true;
            }
            catch (nsoftware.IPWorks.IPWorksRssException ex)
            {
                SetPhishStatusError(ex.Message);
                BugTracker.Logger.ErrorFormat("Exception caught: {0}", ex.ToString());
                // Only feed errors from the RSS component schedule a retry, five minutes (300000
                // ms) later. Other exceptions are logged and shown but not retried.
                ScheduleDelayedSyncPhishDatabase(5 * 60 * 1000);
            }
            catch (Exception ex)
            {
                SetPhishStatusError(ex.Message);
                BugTracker.Logger.ErrorFormat("Exception caught: {0}", ex.ToString());
            }
            finally
            {
                RemovePhishStatusItem();
            }
        }

        /// <summary>
        /// Each status helper runs its change on the form's thread through Control.Invoke and waits
        /// for it to finish, so the sync can call them from a worker thread. All of them use
        /// phishStatus_, which exists only between AddPhishStatusItem and RemovePhishStatusItem.
        /// </summary>
        private void AddPhishStatusItem()
        {
            Invoke(new NoArgsDelegate(
                delegate
                {
                    phishStatus_ = statusView_.AddStatusItem();
                    phishStatus_.Description = "Updating phishing scams database...";
                    // A new item starts with minimum, maximum and progress all at zero until the
                    // feed's item count is known.
                    phishStatus_.Min = phishStatus_.Max = phishStatus_.CurrentProgress = 0;
                    phishStatus_.Cancelled += new EventHandler(OnPhishingScamSyncCancelled);
                }));
        }

        private void SetPhishStatusError(string message)
        {
            Invoke(new OneStringArgDelegate(
                delegate(string msg)
                {
                    phishStatus_.SetError(msg);
                }),
                message);
        }

        private void RemovePhishStatusItem()
        {
            Invoke(new NoArgsDelegate(
                delegate
                {
                    // A new delegate for the same method on the same form compares equal to the
                    // one added, so this removes the subscription made in AddPhishStatusItem.
                    phishStatus_.Cancelled -= new EventHandler(OnPhishingScamSyncCancelled);
                    // Progress is set to the maximum before the item is removed, so it ends as
                    // complete.
                    phishStatus_.CurrentProgress = phishStatus_.Max;
                    statusView_.RemoveStatusItem(phishStatus_);
                    IDisposable disposable = phishStatus_ as IDisposable;
                    if (disposable != null)
                    {
                        disposable.Dispose();
                    }
                    // Clearing the field after disposal leaves no reference to a removed item.
                    phishStatus_ = null;
                }));
        }

        private void SetPhishStatusItemMax(int max)
        {
            Invoke(new OneIntArgDelegate(
                    delegate(int m)
                    {
                        phishStatus_.Max = m;
                    }),
                    max);
        }

        private void IncreasePhishStatusItemProgress()
        {
            Invoke(new NoArgsDelegate(
                delegate
                {
                    phishStatus_.CurrentProgress++;
                }));
        }

        /// <summary>
        /// Attaches the form's handlers to every event of the RSS component listed here.
        /// UnsubscribeRssEvents below detaches the same set.
        /// </summary>
        void SubscribeRssEvents(nsoftware.IPWorks.Rss rss)
        {
            rss.OnConnected += new nsoftware.IPWorks.Rss.OnConnectedHandler(rss_OnConnected);
            rss.OnConnectionStatus += new nsoftware.IPWorks.Rss.OnConnectionStatusHandler(rss_OnConnectionStatus);
            rss.OnDisconnected += new nsoftware.IPWorks.Rss.OnDisconnectedHandler(rss_OnDisconnected);
            rss.OnEndTransfer += new nsoftware.IPWorks.Rss.OnEndTransferHandler(rss_OnEndTransfer);
            rss.OnError += new nsoftware.IPWorks.Rss.OnErrorHandler(rss_OnError);
            rss.OnRedirect += new nsoftware.IPWorks.Rss.OnRedirectHandler(rss_OnRedirect);
            rss.OnStartTransfer += new nsoftware.IPWorks.Rss.OnStartTransferHandler(rss_OnStartTransfer);
            rss.OnStatus += new nsoftware.IPWorks.Rss.OnStatusHandler(rss_OnStatus);
            rss.OnTransfer += new nsoftware.IPWorks.Rss.OnTransferHandler(rss_OnTransfer);
        }

        /// <summary>
        /// Detaches the handlers that SubscribeRssEvents attached, event for event.
        /// </summary>
        void UnsubscribeRssEvents(nsoftware.IPWorks.Rss rss)
        {
            rss.OnConnected -= new nsoftware.IPWorks.Rss.OnConnectedHandler(rss_OnConnected);
            rss.OnConnectionStatus -= new nsoftware.IPWorks.Rss.OnConnectionStatusHandler(rss_OnConnectionStatus);
            rss.OnDisconnected -= new nsoftware.IPWorks.Rss.OnDisconnectedHandler(rss_OnDisconnected);
            rss.OnEndTransfer -= new nsoftware.IPWorks.Rss.OnEndTransferHandler(rss_OnEndTransfer);
            rss.OnError -= new nsoftware.IPWorks.Rss.OnErrorHandler(rss_OnError);
            rss.OnRedirect -= new nsoftware.IPWorks.Rss.OnRedirectHandler(rss_OnRedirect);
            rss.OnStartTransfer -= new nsoftware.IPWorks.Rss.OnStartTransferHandler(rss_OnStartTransfer);
            rss.OnStatus -= new nsoftware.IPWorks.Rss.OnStatusHandler(rss_OnStatus);
            rss.OnTransfer -= new nsoftware.IPWorks.Rss.OnTransferHandler(rss_OnTransfer);
        }

        #endregion

        #region Message Handlers

        /// <summary>
        /// Runs the startup sequence once the form is first shown, reporting each stage through the
        /// shim's progress message.
        /// </summary>
        private void UIMainForm_Shown(object sender, EventArgs e)
        {
            Shim.ShowProgressMessage("Building menus and toolbars...");
            SetupSearchMenu();
            // Menus and the command processor are set up first, because the view preparation below
            // swaps currentCmdProcessor_.View.
            EnsureCommandProcessor();
            Shim.ShowProgressMessage("Rendering mail view...");
                
            // The justShowingForm_ flag is set only while the current view is first shown, and the
            // finally block clears it even if showing fails.
            justShowingForm_ = true;
            try
            {
                ShowCurentView();
            }
            finally
            {
                justShowingForm_ = false;
            }

            Shim.ShowProgressMessage("Rendering selected station...");
            // Every category tab's content view is prepared up front, with the command processor
            // pointed at that view during its PrepareView call.
            foreach (XtraTabPage xtp in tabViews.TabPages)
            {
                var cat = xtp.Tag as Tupple<ICategory, IProviderContentView>;
                if (cat != null)
                {
                    var oldView = currentCmdProcessor_.View;
                    try
                    {
                        currentCmdProcessor_.View = cat.Second;
                        cat.Second.PrepareView();
                    }
                    finally
                    {
                        currentCmdProcessor_.View = oldView;
                    }
                }
            }
            // The mail view is created and prepared here only if earlier steps did not already
            // create it.
            if (mailView_ == null)
            {
                var viewRepository = configManager_.PluginContext.GetPlugin<IViewRepository>();
                mailView_ = viewRepository.CreateView<IMailView>();
                mailView_.Initialize(this);
                var oldView = currentCmdProcessor_.View;
                try
                {
                    currentCmdProcessor_.View = mailView_;
                    mailView_.PrepareView();
                }
                finally
                {
                    currentCmdProcessor_.View = oldView;
                }
            }

            Shim.HideProgressMessage();
            barManager.ShowFullMenusAfterDelay = false;
            barManager.ShowFullMenus = true;
            RegisterIfNecessary();
            // Registration is offered before the first-run check, and the first-run check may open
            // the import wizard.
            bool isFirstTimeUser = LoadSetupWizardIfFirstTime();

            // The last selected folder is restored once, only when the mail tab was the last page
            // and the tree shows a different folder.
            if (!lastFolderChanged_ && lastPage_ == tpMail &&
                (uiFolderTree != null && uiFolderTree.SelectedFolder != lastFolder_))
            {
                uiFolderTree.SelectedFolder = lastFolder_;
                lastFolderChanged_ = true;
            }

            if (isFirstTimeUser)
            {
                string message = "Congratulations! You have completed the initial setup.\r\n\r\nVelnelin includes a tutorial on the web which will introduce you to Velnelin's most powerful and useful features.\r\n\r\nDo you want to launch the tutorial into your preferred external web browser?";
                if (DialogResult.Yes == XtraMessageBox.Show(this, message, "Velnelin - Congratulations!", MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk))
                {
                    miHelpTutorial_ItemClick(null, null);
                }
            }

            // The phishing database refresh starts 30 seconds (30000 ms) after the form is shown.
            ScheduleDelayedSyncPhishDatabase(30 * 1000);
        }

        /// <summary>
        /// Shows the registration form at most once every 14 days until the user registers or opts
        /// out. When the user confirms, it queues a registration message in the outbox.
        /// </summary>
        private void RegisterIfNecessary()
        {
            var settings = ConfigurationManager.RegistrationSettings;
            if (settings.Registered)
            {
                return;
            }

            DateTime lastRemind = settings.LastRemindDate;
            
            // A LastRemindDate equal to DontBugMeReminderDate means "never ask again", so the
            // prompt is skipped for good.
            if (lastRemind == RegistrationSettings.DontBugMeReminderDate)
            {
                return;
            }

            TimeSpan timeSinceLastRemind = DateTime.Now - lastRemind;
            // For example, a last reminder 10 days ago returns here, while one 14 or more days ago
            // shows the form.
            if(timeSinceLastRemind.TotalDays < 14)
            {
                return;
            }

            DialogResult m;
            using (RegForm rgf = new RegForm())
            {
                m = rgf.ShowDialog(this);
                // The entered fields are copied into the settings whatever button closed the form.
                settings.Date = DateTime.Now;
                settings.Email = rgf.Email;
                settings.Country = rgf.Country;
                settings.BirthYear = rgf.BirthYear;
                settings.Male = rgf.IsMale;
                
                // Abort turns reminders off permanently. Any other result restarts the 14-day
                // wait.
                if (m == DialogResult.Abort)
                {
                    settings.LastRemindDate = RegistrationSettings.DontBugMeReminderDate;
                }
                else
                {
                    settings.LastRemindDate = DateTime.Now;
                    if (m == DialogResult.Cancel)
                    {
                        // Each Cancel increments the reminder count. The tenth Cancel also turns
                        // reminders off permanently.
                        if (++settings.RegistrationReminders == 10)
                        {
                            settings.LastRemindDate = RegistrationSettings.DontBugMeReminderDate;
                        }
                    }
                }

                // The settings are assigned back to the configuration manager so that the changes
                // take effect.
                ConfigurationManager.RegistrationSettings = settings;
            }

            // The message below is built only when the dialog returned OK.
            if (m != DialogResult.OK)
            {
                return;
            }

            try
            {
                Message mess = new Message();
                if (AccountManager.DefaultAccount != null)
                {
                    mess.AccountId = AccountManager.DefaultAccount.Id;
                }
                mess.DateSent = settings.Date;
                // The message uses the fixed Message.RegistrationId as its DataId and gets a new
                // UIDL.
                mess.DataId = Message.RegistrationId;
                mess.From = new MessageRecipient(settings.Email);
                mess.To.Add(new MessageRecipient("info@jalrilix.net"));
                mess.Subject = "Velnelin Registration";
                mess.UIDL = Utility.NewIdString();
                StringBuilder sb = new StringBuilder();
                // Dates and the birth year are written with the invariant culture, so the body
                // format does not depend on the user's locale.
                sb.AppendFormat("Registration date: {0}\r\n", settings.Date.ToString(System.Globalization.CultureInfo.InvariantCulture));
                sb.AppendFormat("E-mail: {0}\r\n", settings.Email);
                sb.AppendFormat("Country: {0}\r\n", settings.Country);
                sb.AppendFormat("Birth year: {0}\r\n", settings.BirthYear.ToString(System.Globalization.CultureInfo.InvariantCulture));
                sb.AppendFormat("Gender: {0}\r\n", settings.Male ? "Male" : "Female");
                sb.AppendLine("\r\nNote to the user: Velnelin will send this registration e-mail when you setup an e-mail account it can use. Please, do not attempt to delete or move this e-mail.");
                mess.Contents.Add(new MessageContent("text/plain", sb.ToString()));
                // The message is marked read before it is moved into the outbox.
                mess.MessageFlags |= MessageFlags.Read;

                // The send pass takes the registration message from the outbox, through the account it processes.
                IFolder folder = FolderManager.GetFolder(FolderKind.Outbox);
                IFolderDataProvider prov = FolderManager.Provider;
                // A null source folder is passed to Move, so the new message is placed straight
                // into the outbox.
                prov.Move(null, folder, mess);
            }
            catch (Exception ex)
            {
                // A failure while queueing the message is only logged. The registration settings
                // have already been saved above.
                BugTracker.Logger.ErrorFormat("Exception caught: {0}", ex.ToString());
            }
        }

        /// <summary>
        /// Copies the saved skin name, style and XP-theme choice onto DevExpress's default look and
        /// feel, which controls on the default look and feel follow.
        /// </summary>
        private void ApplyUISettings()
        {
            UISettings settings = ConfigurationManager.UISettings;
            DevExpress.LookAndFeel.UserLookAndFeel laf = DevExpress.LookAndFeel.UserLookAndFeel.Default;
            laf.SkinName = settings.SkinName;
            laf.Style = settings.Style;
            laf.UseWindowsXPTheme = settings.UseXPTheme;
        }

        /// <returns>
        /// True if the first time setup wizard has been display run for the first time;
        /// otherwise false.
        /// </returns>
        private bool LoadSetupWizardIfFirstTime()
        {
            // First use is detected per build. A marker file named after the build version is kept
            // in two nested folders under local application data, so each new version counts as a
            // first run once.
            bool isFirstTimeUser = false;
            string appdata =
                Path.Combine(
                    Path.Combine(
                        System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData),
                        "Jalrilix"),
                    "Velnelin");

            string file =
                Path.Combine(appdata, Utility.GetBuildInfo().Version.ToString());

            bool exists = File.Exists(file);
            if (!exists)
            {
                isFirstTimeUser = true;
                try
                {
                    // touch the file out
                    using (new FileStream(file, FileMode.OpenOrCreate)) { /*empty block, the object gets auto-disposed here*/ }
                }
                catch (Exception ex)
                {
                    // If the marker cannot be written, the error is only logged. The wizard still
                    // runs and true is returned, and the next start will again find no marker.
                    BugTracker.Logger.ErrorFormat("Exception caught: {0}", ex.ToString());
                }

                // On a first run, the import wizard is opened the same way its toolbar button
                // would open it.
                btnImportWizard_ItemClick(null, null);
            }

            return isFirstTimeUser;
        }

        /// <summary>
        /// Starts a background thread that waits millis milliseconds before the sync. Because it is
        /// a background thread, it does not keep the process alive on exit. The delay is boxed into
        /// the thread's start argument.
        /// </summary>
        private void ScheduleDelayedSyncPhishDatabase(int millis)
        {
            Thread imgDownloadThread =
                new Thread(new ParameterizedThreadStart(DelayedSyncPhishDatabase));
            imgDownloadThread.Name =
                "Phishing scams database synchronization thread";
            imgDownloadThread.IsBackground = true;
            imgDownloadThread.Start(millis);
        }

        /// <summary>
        /// Runs on the delayed thread. It sleeps for the given number of milliseconds, then hands
        /// off to SyncPhishDatabaseOnUiThread only if the form's control has been created.
        /// </summary>
        private void DelayedSyncPhishDatabase(object state)
        {
            try
            {
                Thread.Sleep((int)state);
                if (Created)
                {
                    // Errors from the hand-off are logged so that they do not end the thread with
                    // an unhandled exception.
                    try
                    {
                        SyncPhishDatabaseOnUiThread();
                    }
                    catch (Exception ex)
                    {
                        BugTracker.Logger.ErrorFormat("Exception caught: {0}", ex.ToString());
                    }
                }
            }
            catch (ThreadAbortException)
            {
                // ResetAbort cancels the abort so that the thread ends quietly here instead of the
                // exception being raised again.
                Thread.ResetAbort();
            }
            catch (ThreadInterruptedException)
            {
            }
            catch (Exception ex)
            {
                BugTracker.Logger.ErrorFormat("Exception caught: {0}", ex.ToString());
            }
        }

        #endregion
    }
}
