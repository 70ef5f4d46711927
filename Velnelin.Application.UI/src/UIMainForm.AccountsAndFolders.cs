using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using DevExpress.XtraEditors;
using DevExpress.XtraBars;
using Velnelin.Core.Search;
using Velnelin.Core;
using System.IO;
using System.ComponentModel;
using Velnelin.Core.Configuration;

#if PLATFORM_OUTLOOK
using Microsoft.Win32;
#endif


using Timer = System.Windows.Forms.Timer;

using Velnelin.Application.UI.Controls;

#region Using Directives

using System.Configuration;
using System.Text;
using System.Windows.Forms;
using System.IO;
using Velnelin.Core;

using Velnelin.Application;
using Velnelin.Application.ObjectModel;
using Velnelin.Application.UI.Controls;
using Velnelin.Application.UI;

using Velnelin.Core.Configuration;



using DevExpress.XtraEditors;
using DevExpress.XtraBars;
using System.Collections.Generic;
using System.Threading;

using System.Diagnostics.CodeAnalysis;

using Microsoft.Win32;
#endregion

namespace Velnelin.Application.UI
{
    public partial class UIMainForm : DevExpress.XtraEditors.XtraForm, IShell, IShellShim
    {
        #region TransportStatusChanged

        private void TransportStatusChanged(object sender, TransportStatusEventArgs args)
        {
            IStatusViewItem statusViewItem = null;

            #region Transport Op Management

            lock(this)
            {
                switch (args.Status)
                {
                    case TransportStatus.Start:
                        {
                            ++transportOpsInProgress_;

                            if (transportOpsInProgress_ == 1)
                            {
                                pbTransport.Properties.Maximum = 0;
                                pbTransport.Position = 0;
                                pbTransport.Properties.Step = 1;
                                (this as IShellShim).OperationInProgress = true;
                            }
                        }
                        break;

                    case TransportStatus.Error:
                    case TransportStatus.Stop:
                        {
                            if (!status_items_.TryGetValue(sender, out statusViewItem))
                                statusViewItem = null;

                            --transportOpsInProgress_;
                            if (transportOpsInProgress_ == 0)
                            {
                                pbTransport.Visible = false;
                                sending_messages_.Clear();		//if we get to 0, then no messages being sent..
                                (this as IShellShim).OperationInProgress = false;
                            }
                        }
                        break;
                }
            }
            #endregion

            switch (args.Status)
            {
                case TransportStatus.Start:
                    {
                        if(auto_show_progress_)
                            statusView_.ShowView();

                        statusViewItem = statusView_.AddStatusItem();

                        statusViewItem.Max = 0;
                        statusViewItem.CurrentProgress = 0;

                        status_items_[sender] = statusViewItem;
                        
                        statusViewItem.Cancelled += TransportOperationCancelled;

                        TransportReceiveControl rc = (sender as TransportReceiveControl);
                        if (rc != null)
                        {
                            receive_status_[rc] = 0;
                            statusViewItem.Description = string.Format("Receiving from {0}", rc.Account.Name);
                        }

                        TransportSendControl sc = (sender as TransportSendControl);
                        if (sc != null)
                        {
                            send_status_[sc] = 0;
                            statusViewItem.Description = string.Format("Sending thru {0}", sc.Account.Name);
                        }
                    }
                    break;

                case TransportStatus.Notify:
                    {
                        IStatusViewItem item = null;
                        if (status_items_.TryGetValue(sender, out item))
                        {
                            item.SetMarquee(args.Message);
                        }
                    }
                    break;

                case TransportStatus.Error:
                case TransportStatus.Stop:
                    {
                        IStatusViewItem item = null;
                        if (status_items_.TryGetValue(sender, out item))
                        {
                            item.Cancelled -= TransportOperationCancelled;
                            status_items_.Remove(sender);
                            statusView_.RemoveStatusItem(item);
                        }

                        TransportReceiveControl rc = (sender as TransportReceiveControl);
                        if (rc != null)
                        {
                            pbTransport.Increment( receive_status_[rc] );
                            receive_status_.Remove(rc);
                            rc.MessageReceived -= new EventHandler<MessageProcessedEventArgs>(trc_MessageReceived);
                            rc.TransportStatusChanged -= new EventHandler<TransportStatusEventArgs>(trc_TransportStatusChanged);
                            rc.AvailableMessagesChanged -= new EventHandler<AvailableMessagesEventArgs>(trc_AvailableMessagesChanged);
                            rc.AuthenticationRequired -=new EventHandler<AuthenticationRequiredEventArgs>(trc_AuthenticationRequired);
                        }

                        TransportSendControl sc = (sender as TransportSendControl);
                        if (sc != null)
                        {
                            pbTransport.Increment(send_status_[sc]);
                            send_status_.Remove(sc);
                            sc.MessageSent -= new EventHandler<MessageProcessedEventArgs>(tsc_MessageSent);
                            sc.TransportStatusChanged -= new EventHandler<TransportStatusEventArgs>(tsc_TransportStatusChanged);
                            sc.AvailableMessagesChanged -= new EventHandler<AvailableMessagesEventArgs>(tsc_AvailableMessagesChanged);
                        }
                    }
                    break;
            }
        }

        private void TransportOperationCancelled(object sender, EventArgs e)
        {
            lock(this)
            {
                foreach (object o in status_items_.Keys)
                {
                    IStatusViewItem i = status_items_[o];
                    if ((Object)i == sender)
                    {
                        // Stop the operation

                        TransportReceiveControl rc = (o as TransportReceiveControl);
                        if (rc != null)
                        {
                            rc.Stop();
                            return;
                        }

                        TransportSendControl sc = (o as TransportSendControl);
                        if (sc != null)
                        {
                            sc.Stop();
                            return;
                        }
                    }
                }
            }
        }

        #endregion

        #region SetupAccounts

        private void SetupAccounts()
        {
            popSendReceive.ItemLinks.Clear();
            popSendReceive.AddItem(btnSendReceiveAll);
            int c = 0;
            foreach (ITransportAccount account in AccountManager.Accounts)
            {
                BarButtonItem mi = new BarButtonItem();
                mi.GroupIndex = 1;
                mi.Caption = account.Name;
                mi.ItemClick += new ItemClickEventHandler(miSendReceive_ItemClick);
                mi.Tag = account;

                barManager.Items.Add(mi);

                BarItemLink l = popSendReceive.AddItem(mi);
                l.BeginGroup = c++ == 0;
            }
        }

        #endregion

        #region SetupFolders

        private void SetupFolders()
        {
            IFolderCollection folders = folderManager_.Folders;

            inboxFolder_ = folders.FindFolder(FolderKind.Inbox);
            outboxFolder_ = folders.FindFolder(FolderKind.Outbox);
            // Loading the saved searches puts their folders under Search Filters.
            ISearchCollection searches = searchManager_.Searches;

            uiFolderTree.Initialize();
            uiFolderTree.KeyUp += new KeyEventHandler(uiFolderTree_KeyUp);

            barManager.SetPopupContextMenu(uiFolderTree, popFolders);
        }

        #endregion

        #region Folder Pane Commands

        private void miFolders_CheckedChanged(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            SetFolderPaneState(miFolders.Checked);
        }

        private void SetFolderPaneState(Boolean visible)
        {
            if (visible)
            {
                spltMail.PanelVisibility = SplitPanelVisibility.Both;
            }
            else
            {
                spltMail.PanelVisibility = SplitPanelVisibility.Panel2;
            }
        }

        #endregion

        #region Exit Command

        private void miExit_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            Close();
        }

        #endregion

        #region Account Management Commands

        public IAccountManager AccountManager
        {
            get
            {
                if (accountManager_ == null)
                {
                    accountManager_ = new AccountManager();

                    try
                    {
                        accountManager_.Initialize(configManager_);
                        accountManager_.AccountsSaved += new EventHandler(accountManager__AccountsSaved);
                    }
                    catch (Exception exc)
                    {
                        BugTracker.Logger.ErrorFormat("Exception caught: {0}", exc.ToString() );
                        accountManager_ = null;
                    }
                }

                return accountManager_;
            }
        }

        private void accountManager__AccountsSaved(object sender, EventArgs e)
        {
            SetupAccounts();
        }

        private void miAccounts_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            ExecuteAccountManager();
        }

        private void ExecuteAccountManager()
        {
            IAccountConfigController accctl = new AccountConfigController(AccountManager);
            UIAccountManager am = new UIAccountManager(this);
            am.ShowDialog();
            SetupAccounts();
        }

        #endregion

        #region Import Wizard Commands

        private void btnImportWizard_ItemClick(object sender, ItemClickEventArgs e)
        {
            BeforeImport();

            UIImportWizard wizard = new UIImportWizard( this );
            try
            {
                wizard.ShowDialog(this);

                if (wizard.ImportedMessages)
                {
                    uiFolderTree.RefreshFolders();
                }
            }
            finally
            {
                AfterImport(DialogResult.OK);
            }

            if (wizard.ReviewImportedAccounts)
            {
                UIAccountManager accmgr = new UIAccountManager(this);

                if (wizard.ImportedAccounts)
                {
                    accmgr.Text = "Review existing or setup additional accounts";
                }
                else
                {
                    accmgr.Text = "Setup additional accounts";
                    accmgr.ViewAccountList();
                }

                accmgr.ShowDialog();
                SetupAccounts();
            }
        }

        #endregion

        #region DragDropAndSearchMethods

        #region uiFolderTree_MessageDroppedToSearchFilters
        /// <summary>
        /// Fired when someone drops a mail message onto the search folders.
        /// </summary>
        void uiFolderTree_MessageDroppedToSearchFilters(object sender, IFolder folder, IMessage message)
        {
            ISearchTemplate template = GetTemplateForType(typeof(IMessage));
            if (template == null)
            {
                return;
            }
            string DefaultSearchName = "New e-mail search";
            int currentNameMax = 1;
            bool nameInUse;

            do
            {
                nameInUse = false;
                foreach (Velnelin.Core.Search.ISearch search in Velnelin.Core.Utility.Enumerate<Velnelin.Core.Search.ISearch>(SearchManager.Searches))
                {
                    if (search.DisplayName == DefaultSearchName)
                    {
                        DefaultSearchName = string.Format("New e-mail search ({0})", currentNameMax++);
                        nameInUse = true;
                        break;
                    }
                }
            } while (nameInUse);

            Velnelin.Core.Search.Search new_search = new Velnelin.Core.Search.Search(template, DefaultSearchName);
            new_search.SearchFlags |= SearchFlags.IncludeGoAway;

            ISearchConditionCollection conditions = template.Conditions;

            ISearchCondition subject_cond = conditions.GetBySearchField(MessageSearchFields.Subject);
            ISearchCondition from_cond = conditions.GetBySearchField(MessageSearchFields.AggregateSender);
            ISearchCondition recipients_cond = conditions.GetBySearchField(MessageSearchFields.AggregateRecipients);
            ISearchCondition date_received_cond = conditions.GetBySearchField(MessageSearchFields.DateReceived);
            ISearchCondition date_sent_cond = conditions.GetBySearchField(MessageSearchFields.DateSent);
            ISearchCondition attachments_cond = conditions.GetBySearchField(MessageSearchFields.HasAttachments);
            ISearchCondition unread_cond = conditions.GetBySearchField(MessageSearchFields.IsUnread);

            Velnelin.Core.Message mail = message as Velnelin.Core.Message;

            if (mail.HasDateReceived)
            {
                var cond = new DateSearchConditionData(date_received_cond, new SearchOptions(MatchType.Exact));
                cond.Date1 = message.DateReceived;
                new_search.Data[date_received_cond] = cond;
            }

            if (mail.HasDateSent)
            {
                var cond = new DateSearchConditionData(date_sent_cond, new SearchOptions(MatchType.Exact));
                cond.Date1 = message.DateSent;
                new_search.Data[date_sent_cond] = cond;
            }

            if (mail.HasFrom || mail.HasSender)
            {
                MessageHeader header = !mail.HasFrom ? (MessageHeader)mail.SenderHeader : mail.FromHeader;
                var cond = new StringSearchConditionData(from_cond, new SearchOptions(MatchType.Exact));
                cond.String = header.HeaderValue;
                new_search.Data[from_cond] = cond;
            }

            if (mail.HasTo || mail.HasCc || mail.HasBcc)
            {
                // Build the recipients string

                StringBuilder sb = new StringBuilder();
                if (mail.HasTo)
                {
                    foreach (IMessageRecipient rc in mail.To)
                    {
                        IMessageRecipient r = rc;
                        sb.Append(r.EmailAddress);
                        sb.Append(", ");
                    }
                }
                if (mail.HasCc)
                {
                    foreach (IMessageRecipient rc in mail.Cc)
                    {
                        IMessageRecipient r = rc;
                        sb.Append(r.EmailAddress);
                        sb.Append(", ");
                    }
                }
                if (mail.HasBcc)
                {
                    foreach (IMessageRecipient rc in mail.Bcc)
                    {
                        IMessageRecipient r = rc;
                        sb.Append(r.EmailAddress);
                        sb.Append(", ");
                    }
                }

                if (sb.Length > 1 && sb[sb.Length - 2] == ',')
                {
                    sb.Length -= 2;
                }

                var cond = new StringSearchConditionData(recipients_cond, new SearchOptions(MatchType.Contains));
                cond.String = sb.ToString();
                new_search.Data[recipients_cond] = cond;
            }

            if (mail.HasSubject)
            {
                var cond = new StringSearchConditionData(subject_cond, new SearchOptions(MatchType.Contains));
                cond.String = mail.Subject;
                new_search.Data[subject_cond] = cond;
            }

            if (mail.HasAttachments)
            {
                var cond = new BooleanSearchConditionData(attachments_cond, new SearchOptions(MatchType.Exact));
                cond.Boolean = true;
                new_search.Data[attachments_cond] = cond;
            }

            if ((mail.MessageFlags & MessageFlags.Read) == 0)
            {
                var cond = new BooleanSearchConditionData(unread_cond, new SearchOptions(MatchType.Exact));
                cond.Boolean = true;
                new_search.Data[unread_cond] = cond;
            }

            new_search.Save = true;

            var views = configManager_.PluginContext.GetPlugin<IViewRepository>();
            var search_view = views.CreateView<ISearchView>() as ISearchView;
            search_view.Initialize(this);
            search_view.ShowAllCriteria = false;
            search_view.Search = new_search;

            using (var dialog = Utility.CreateDialog(search_view.UserInterface, "Create a saved search filter from e-mail", WindowFlags.None))
            {
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    search_view.ApplyChanges();
                    OnSearchImpl(new_search, template);
                }
            }
        }
        #endregion

        #region uiFolderTree_SelectionChanged


        void uiFolderTree_SelectionChanged(IFolder folder)
        {
            DelayedActivateCurrentView(folder);
        }

        #region DelayedActivateCurrentView
        private void DelayedActivateCurrentView(IFolder folder)
        {
            StartDelayedViewActivateTimer(folder);
        }

        #region StartDelayedViewActivateTimer
        private void StartDelayedViewActivateTimer(IFolder folder)
        {
            StopDelayedViewActivateTimer();

            if (viewActivateTimer_ == null)
            {
                viewActivateTimer_ = new Timer();
                viewActivateTimer_.Tick += OnViewActivateTimerTick;
            }

            viewActivateTimer_.Tag = folder;
            viewActivateTimer_.Interval = 400;	// just 0.4 seconds, so that people perceive an almost instantaneous folder select
            viewActivateTimer_.Start();
        }
        #endregion

        #region StopDelayedViewActivateTimer
        private void StopDelayedViewActivateTimer()
        {
            if (viewActivateTimer_ != null)
            {
                viewActivateTimer_.Stop();
            }
        }
        #endregion

        #region OnViewActivateTimerTick

        private void OnViewActivateTimerTick(object sender, EventArgs e)
        {
            StopDelayedViewActivateTimer();

            try
            {
                IFolder newFolder = viewActivateTimer_.Tag as IFolder;
                currentFolder_ = newFolder;

                if (newFolder != null)
                {
					if (newFolder.Kind == FolderKind.VirtualSearchFolder)
                    {
                        ISearch newSearch = newFolder.Tag as ISearch;
                        OnSearchImpl(newSearch, newSearch.Template);
                        return;
                    }
                    else
                    {
                        SplitGroupPanel sgp = spltMail.Panel2;
                        IMailView mv = currentView_ as IMailView;
                        if (currentView_ != null && mv == null
                            || (mv != null && mv.Mode != MailViewMode.FolderStyle))
                        {
                            currentView_.HideView();
                            currentView_.Dispose();
                            currentView_ = null;
                            (this as IShellShim).TrimWorkingSet();
                        }

                        if (currentView_ == null)
                        {
                            sgp.SuspendLayout();

                            if (mailView_ == null)
                            {
                                IViewRepository v_rep = configManager_.PluginContext.GetPlugin<IViewRepository>();
                                mailView_ = v_rep.CreateView<IMailView>();
                                mailView_.Initialize(this);

                                currentCmdProcessor_.View = mailView_;

                                mailView_.PrepareView();
                            }

                            // show mail view
                            currentView_ = mailView_;
                            Control ui = currentView_.UserInterface;
                            sgp.Controls.Add(ui);
                            ui.Dock = DockStyle.Fill;
                            sgp.ResumeLayout();

                            currentCmdProcessor_.View = currentView_;

                            // To improve perf: 1. Call PrepareView() 2. ShowView() 3. ShowFolder()
                            currentView_.PrepareView();
                            currentView_.ShowView();
                            currentView_.FocusView();

                            (currentView_ as IMailView).ShowFolder(newFolder);

                            tpMail.Tag = currentView_;
                        }
                        else
                        {
                            (currentView_ as IMailView).ShowFolder(newFolder);
                            DelayedFocusCurrentView();
                        }
                    }
                }
                else
                {
                    spltMail.Panel2.Controls.Clear();
                    if (currentView_ != null)
                    {
                        currentView_.HideView();
                        currentView_.Dispose();
                        currentView_ = null;
                        (this as IShellShim).TrimWorkingSet();
                    }
                }
                uiFolderTree.Refresh();
            }
            catch (Exception)
            { }

            StopDelayedViewActivateTimer();
        }
        #endregion

        #region DelayedFocusCurrentView

        private void DelayedFocusCurrentView()
        {
            StartDelayedViewFocusTimer();
        }

        #region StartDelayedViewFocusTimer
        private void StartDelayedViewFocusTimer()
        {
            StopDelayedViewFocusTimer();

            if (viewFocusTimer_ == null)
            {
                viewFocusTimer_ = new Timer();
                viewFocusTimer_.Tick += OnViewFocusTimerTick;
            }

            viewFocusTimer_.Interval = 1000;
            viewFocusTimer_.Start();
        }
        #endregion

        #region StopDelayedViewFocusTimer
        private void StopDelayedViewFocusTimer()
        {
            if (viewFocusTimer_ != null)
            {
                viewFocusTimer_.Stop();
            }
        }
        #endregion

        #region OnViewFocusTimerTick

        private void OnViewFocusTimerTick(object sender, EventArgs e)
        {
            StopDelayedViewFocusTimer();

            try
            {
                if (currentView_ != null
                    && currentView_.UserInterface != null
                    && !currentView_.UserInterface.Focused)
                {
                    currentView_.FocusView();
                }
            }
            catch (Exception)
            {
            }
        }
        #endregion

        #endregion
        #endregion
        #endregion
        #endregion

        #region New Folder Commands

        private void miNewFolder_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            NewFolderController ctlr = new NewFolderController(popupFolder, this);
            if (ctlr.Execute())
            {
                uiFolderTree.RefreshFolder(ctlr.ParentFolder);
                uiFolderTree.SelectedFolder = ctlr.NewFolder;
            }
        }

        #endregion

        #region Popup Folders Commands


        private void popFolders_BeforePopup(object sender, EventArgs e)
        {
            miPurgeFolder.Visibility = BarItemVisibility.Never;

            popupFolder = uiFolderTree.HitTest(Control.MousePosition);
            if (popupFolder == null)
            {
                miDeleteFolder.Enabled = false;
                miDeleteFolder.Caption = "Delete folder...";

                miRenameFolder.Enabled = false;
                miRenameFolder.Caption = "Rename folder...";
            }
            else
            {
                if (popupFolder.Kind == FolderKind.UserDefined || popupFolder.Kind == FolderKind.VirtualSearchFolder)
                {
					bool isDeletable = true;

					if (popupFolder.Kind == FolderKind.VirtualSearchFolder)
					{
						ISearch search = popupFolder.Tag as ISearch;
						if (search != null)
						{
							if (search.DataId == SearchManager.CompassSearch.DataId
                                || search.DataId == SearchManager.ContactsSearch.DataId
                                || search.Id == SearchManager.UnreadMailSearch.Id
                                || search.Id == SearchManager.LargeMailSearch.Id)
							{
								//don't let people delete the familiar filters
								isDeletable = false;
							}
						}
					}

                	miDeleteFolder.Enabled = isDeletable;
                    miDeleteFolder.Caption = string.Format("Delete \"{0}\"...", popupFolder.Name);

                    miRenameFolder.Enabled = isDeletable;
                    miRenameFolder.Caption = string.Format("Rename \"{0}\"...", popupFolder.Name);

                    miNewFolder.Enabled = popupFolder.Kind != FolderKind.VirtualSearchFolder;
                }
                else
                {
                    if (popupFolder.Kind == FolderKind.Junk)
                    {
                        miPurgeFolder.Visibility = BarItemVisibility.Always;
                    }

                    miDeleteFolder.Enabled = false;
                    miDeleteFolder.Caption = string.Format("Delete \"{0}\"...", popupFolder.Name);
                    miRenameFolder.Enabled = false;
                    miRenameFolder.Caption = string.Format("Rename \"{0}\"...", popupFolder.Name);

                    miNewFolder.Enabled = popupFolder.Kind != FolderKind.DeletedItems;
                }
            }
        }

		#endregion

        #region "Popup Folders Commands"


        private void miPurgeFolder_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            PurgeGoAwayFolder( popupFolder );
        }

        private void miDeleteFolder_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            if ( popupFolder == null )
                return;

            DeleteFolderImpl( popupFolder );
        }

        #endregion

        #region uiFolderTree_KeyUp

        private void uiFolderTree_KeyUp(object sender, KeyEventArgs e)
        {
            IFolder folder = uiFolderTree.SelectedFolder;
            if (folder == null || folder.Kind != FolderKind.UserDefined)
            {
                return;
            }

            if (e.KeyCode == Keys.Delete
                ||
                (e.KeyCode == Keys.D && e.Control))
            {
                DeleteFolderImpl(folder);
            }
        }

        #endregion


        #region PurgeGoAwayFolder
		private void PurgeGoAwayFolder(IFolder folder)
        {
           #region Via Junk Mail Settings
			JunkMailSettings jmSettings = ConfigurationManager.JunkSettings;
			string message = 
					string.Format("Are you sure you want to permanently delete all messages in the\r\n" +
					"folder and its sub-folders which are older than {0} {1}?", 
					jmSettings.Units, jmSettings.UnitKind.ToString().ToLowerInvariant() );

			DialogResult retval = XtraMessageBox.Show(this, message, "Velnelin - Confirmation",
				MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);

			if (retval != DialogResult.Yes) return;
            #endregion

            uiFolderTree.SuspendFoldersEvents();
            uiFolderTree.KeyUp -= new KeyEventHandler(uiFolderTree_KeyUp);
            uiFolderTree.SelectionChanged -= uiFolderTree_SelectionChanged;
            try
            {
                FolderManager.Provider.PurgeGoAwayFolder();
                uiFolderTree.RefreshFolders();
            }
            finally
            {
                uiFolderTree.ResumeFoldersEvents();
                uiFolderTree.KeyUp += new KeyEventHandler(uiFolderTree_KeyUp);
                uiFolderTree.SelectionChanged += uiFolderTree_SelectionChanged;
                uiFolderTree.SelectedFolder = folder;
            }
        }
        #endregion

        #region DeleteFolderImpl
        private void DeleteFolderImpl(IFolder folder)
        {
            DeleteFolderImpl(folder, true, true);
        }
        #endregion

    }
}
