/*
 * Handles the main window's mail and shell actions: deleting folders, the help and about commands,
 * creating categories, send/receive, switching tabs, closing and running rules. SendReceive starts
 * a receive control and, when the outbox holds messages for the account, a send control. It wires
 * their events to handlers that use Invoke to run on the form's UI thread. There, the
 * receive_status_ and send_status_ counters, the pbTransport bar and the status items track
 * progress. sending_messages_ holds the DataIds of outbox messages already given to a send:
 * SendReceive adds to it and MessageSent removes from it, both under a lock on that set.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Diagnostics;
using System.Threading;
using System.Windows.Forms;

using log4net;

using Microsoft.Win32;

using DevExpress.Skins;
using DevExpress.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;

using Velnelin.Core;
using Velnelin.Core.Configuration;
using Velnelin.Core.Search;
using Velnelin.Application.ObjectModel;
using Velnelin.Application.UI.Controls;

namespace Velnelin.Application.UI
{
	/// <summary>
	/// Summary description for UIMainForm.
	/// </summary>
    public partial class UIMainForm : XtraForm, IShell, Velnelin.Core.IShellShim
	{
        /// <summary>
        /// Deletes a folder in one of three ways, chosen by where it is. If its parent is Deleted
        /// Items, the folder is deleted for good. A saved search folder loses its search and is
        /// taken off its parent. Any other folder is moved under Deleted Items. The code needs the
        /// folder to have a parent folder.
        /// </summary>
        private void DeleteFolderImpl(IFolder folder, bool ask, bool switchToInboxOnDeletion)
        {
            if (folder == null)
                return;

            IFolder parentFolder = folderManager_.Folders.GetParentFolder(folder);
            Debug.Assert(parentFolder != null,
                String.Format("Folder {0} is probably not under Inbox (how was it created?", folder.Name));

            // The prompt follows the same three cases as the delete itself, so the question
            // matches what will happen.
            string promptText = null;
            if (parentFolder.Kind == FolderKind.DeletedItems)
            {
                promptText = "Are you sure you want to permanently delete the folder and its contents?";
            }
            else
            {
                if (folder.Kind == FolderKind.VirtualSearchFolder)
                {
                    promptText = "Are you sure you want to delete the saved search?";
                }
                else
                {
                    promptText = "Are you sure you want to delete the folder and move all its contents to the 'Deleted Items' folder?";
                }
            }

            if (ask)
            {
                // Button2 makes No the default, so pressing Enter cancels the delete.
                if (DialogResult.Yes != DevExpress.XtraEditors.XtraMessageBox.Show(this, promptText,
                    "Velnelin - Confirmation", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2))
                {
                    return;
                }
            }

            try
            {
                if (parentFolder.Kind == FolderKind.DeletedItems)
                {
                    folderManager_.Provider.Delete(folder);
                }
                else
                {
                    if (folder.Kind == FolderKind.VirtualSearchFolder)
                    {
                        // If the folder's Tag is not an ISearch, nothing is removed here, but the
                        // parent is still refreshed below.
                        ISearch search = folder.Tag as ISearch;
                        if (search != null)
                        {
                            this.SearchManager.Remove(search);
                            // Clearing the Tag drops the folder's link to the search that was just
                            // removed from the search manager.
                            folder.Tag = null;

                            parentFolder.Items.Remove(folder);
                            this.uiFolderTree.RefreshFolder(parentFolder);
                            
                        }
                    }
                    else
                    {
                        // Deleted Items is refreshed as well as the parent, because the folder now
                        // appears there.
                        IFolder deletedItemsFolder = folderManager_.Folders.FindFolder(FolderKind.DeletedItems);
                        folderManager_.Provider.Move(folder, deletedItemsFolder);

                        this.uiFolderTree.RefreshFolder(deletedItemsFolder);
                    }
                }
            }
            catch (Exception ex)
            {
                // The exception is logged and rethrown unchanged, so the caller still sees it and
                // the refresh below is skipped.
                BugTracker.Logger.ErrorFormat("Exception caught: {0}", ex.ToString());
                throw;
            }

            this.uiFolderTree.RefreshFolder(parentFolder);
            // Only a deleted saved search moves the selection to the Inbox, and only when the
            // caller asks for it.
            if (folder.Kind == FolderKind.VirtualSearchFolder && switchToInboxOnDeletion == true)
            {
                this.uiFolderTree.SelectedFolder = this.folderManager_.GetFolder(FolderKind.Inbox);
            }
        }

        /// <summary>
        /// popupFolder is the folder the context menu was opened on; without one the command does
        /// nothing.
        /// </summary>
        private void miRenameFolder_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (popupFolder == null)
                return;

            uiFolderTree.RenameFolder(popupFolder);
        }

        /// <summary>
        /// A single AboutForm is kept and shown again on each click. If ShowDialog throws, the
        /// error is swallowed and a new form is built for the next click, so the dialog is not
        /// shown this time.
        /// </summary>
        private void miHelpAbout_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (this.aboutForm_ == null)
            {
                aboutForm_ = new AboutForm();
            }

            try
            {
                this.aboutForm_.ShowDialog(this);
            }
            catch (Exception)
            {
                this.aboutForm_ = new AboutForm();
            }
        }

		/// <summary>
		/// Opens Utility.TutorialLink through the shell on a separate thread, so the UI thread does
		/// not wait for the launch. The thread is a background thread, so it does not keep the
		/// process alive.
		/// </summary>
		private void miHelpTutorial_ItemClick(object sender, ItemClickEventArgs e)
		{
            try
            {
                Thread t = new Thread(delegate()
                {
                    try
                    {
                        Process p = new Process();
                        p.StartInfo.UseShellExecute = true;
                        p.EnableRaisingEvents = false;
                        p.StartInfo.FileName = Utility.TutorialLink;
                        p.Start();
                    }
                    catch (Exception ex)
                    {
                        // This handler catches failures in Process.Start. Exceptions on the new
                        // thread would not reach the outer catch, which only covers creating and
                        // starting the thread.
                        BugTracker.Logger.ErrorFormat("Exception caught: {0}", ex.ToString());
                    }
                });

                t.IsBackground = true;
                t.Start();
            }
            catch (Exception ex)
            {
                BugTracker.Logger.ErrorFormat("Exception caught: {0}", ex.ToString());
            }
		}

        private void btnNewCategory_ItemClick(object sender, ItemClickEventArgs e)
        {
            CreateNewCategory();
        }

        /// <summary>
        /// Gets the controller repository from the plugin context and creates a category controller
        /// through it. Shell must be set before Execute. The success message appears only when
        /// Execute returns true and a category was actually created.
        /// </summary>
        private void CreateNewCategory()
        {
            IControllerRepository    controllerRepo   = configManager_.PluginContext.GetPlugin<IControllerRepository>();
            ICategoryCreationController catCreateCtl = controllerRepo.CreateController<ICategoryCreationController>();
            catCreateCtl.Shell = this;
            if (catCreateCtl.Execute())
            {
                if (catCreateCtl.CreatedCategory != null)
                {
                    DevExpress.XtraEditors.XtraMessageBox.Show(this,
                        String.Format("Channel '{0}' created successfully.", catCreateCtl.CreatedCategory.Name),
                        "Velnelin - Information", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
        }

        /// <summary>
        /// Launches the send/receive mail process
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
		private void miSendReceive_ItemClick(object sender, ItemClickEventArgs e)
		{
            // With no accounts, the user can open the account manager. The count is checked again
            // afterwards because the user may close it without adding one.
            if (this.AccountManager.Count == 0)
            {
                if (DialogResult.Yes != XtraMessageBox.Show(this, "There are no accounts configured in Velnelin yet. Do you want to create one now?",
                    "Information", MessageBoxButtons.YesNo, MessageBoxIcon.Question))
                {
                    return;
                }

                ExecuteAccountManager();
                if (this.AccountManager.Count == 0)
                {
                    return;
                }
            }

            // The offline question is asked once per session. offlineWarningShown_ is set before
            // the dialog, so even a No answer is not asked again. After a No, later clicks while
            // offline return without a word, because sendReceiveWhenOffline_ stays false.
            if (!Utility.IsOnline())
            {
                if (!offlineWarningShown_)
                {
                    offlineWarningShown_ = true;
                    string prompt = "It appears that you are offline.\r\n" +
                                    "Are you sure you want to continue?\r\n\r\nVelnelin will remember your answer for this session.";
                    DialogResult dr = XtraMessageBox.Show(this, prompt, "Velnelin - Information",
                        MessageBoxButtons.YesNo, MessageBoxIcon.Information, MessageBoxDefaultButton.Button2);
                    if (dr == DialogResult.Yes)
                    {
                        sendReceiveWhenOffline_ = true;
                    }
                }
                if (!sendReceiveWhenOffline_)
                    return;
            }

            // The clicked item's Tag picks the account. A Tag that is not an ITransportAccount
            // gives null, which SendReceive treats as all active accounts.
            DevExpress.XtraBars.BarItem barItem = e.Item as DevExpress.XtraBars.BarItem;
            ITransportAccount account = barItem.Tag as ITransportAccount;
            SendReceive(account);
		}

        /// <summary>
        /// Lazily yields only the IMessage items of a folder and skips any other data items. The
        /// folder is read again each time the sequence is enumerated.
        /// </summary>
        private IEnumerable<IMessage> GetFolderMessages(IFolder folder)
        {
            foreach (IDataItem sourceDI in folder.Items)
            {
                if (sourceDI is IMessage)
                yield return ((IMessage)sourceDI);
            }
        }

		/// <summary>
		/// Only one send/receive pass may run at a time: it returns at once while
		/// transportOpsInProgress_ is non-zero or the machine is offline and continuing offline was
		/// not chosen for this session. The check runs under
		/// lock(this), but that lock is released before any transport starts, so it only guards the
		/// read itself.
		/// </summary>
		public void SendReceive(ITransportAccount specified_account)
		{	
			// Cannot allow more than one send/receive operation at a time.
			lock(this)
			{
				if (transportOpsInProgress_ != 0 || (!Utility.IsOnline() && !sendReceiveWhenOffline_))
				{
					// Don't run the operation.
					return;
				}
			}

			// The lock on sending_messages_ covers the whole scan, so the outbox is not checked
			// while MessageSent is removing an id from the set.
			lock(this.sending_messages_)
			{
				IFolder outbox = this.folderManager_.GetFolder(FolderKind.Outbox);

				// A null account means every active account is processed in turn. For each one,
				// receiving starts first and then any outbox messages for it are sent.
				if (specified_account == null)
				{
                    foreach (ITransportAccount account in this.AccountManager.Accounts)
                    {
                        if (account.Active == false)
                            continue;

                        TransportReceiveControl rcv = this.transportManager_.ReceiveMail(account);
                        if (rcv != null)
                        {
                            // All handlers are attached before Start, so no event raised right
                            // after the transport starts is missed.
                            rcv.MessageReceived += new EventHandler<MessageProcessedEventArgs>(trc_MessageReceived);
                            rcv.TransportStatusChanged += new EventHandler<TransportStatusEventArgs>(trc_TransportStatusChanged);
                            rcv.AvailableMessagesChanged += new EventHandler<AvailableMessagesEventArgs>(trc_AvailableMessagesChanged);
                            rcv.AuthenticationRequired += new EventHandler<AuthenticationRequiredEventArgs>(trc_AuthenticationRequired);
                            rcv.ReceiveCompleted += new EventHandler(trc_ReceiveCompleted);

                            rcv.Start();
                        }

                        // Check the outbox folder for messages that are to be sent by this account
                        // name. If any exist for this transport account object, start a send operation
                        // on it.
                        if (outbox != null)
                        {
                            MessageCollection messages = new MessageCollection();
                            foreach (IMessage msg in this.GetFolderMessages(outbox))
                            {
                                // A message whose DataId is already in sending_messages_ belongs
                                // to a send that is still running, so it is not queued a second
                                // time.
                                if (this.sending_messages_.Contains(msg.DataId))
                                    continue;
                                // The registration message has its AccountId set to whichever
                                // account is being scanned. In this loop the first active account
                                // that queues it claims it, and later accounts skip it because its
                                // DataId is now in sending_messages_.
                                if (msg.DataId == Velnelin.Core.Message.RegistrationId) // for the message template
                                    msg.AccountId = account.Id;

                                if (msg.AccountId == account.Id)
                                {
                                    // Give ETC plugins a chance to prepare messages for sending
                                    IContentProcessorContext ctx = bus_.CreateContext(ContentDirection.Outbound);
                                    // Each outgoing message goes through the outbound content bus
                                    // first. If processing is aborted, the message stays in the
                                    // outbox and is not marked as sending, so a later pass can try
                                    // it again.
                                    bus_.ProcessOutboundContent(msg, ctx);
                                    if (ctx.Progress.ProcessingAborted == false)
                                    {
                                        messages.Add(msg);
                                        // The DataId is recorded before the send starts. It stays
                                        // in the set until MessageSent removes it after the
                                        // message has been moved to Sent Items.
                                        this.sending_messages_.Add(msg.DataId);
                                    }
                                }
                            }

                            // A send control is only asked for when at least one message passed
                            // the checks above. With none, the account only receives.
                            if (false == messages.Empty)
                            {
                                TransportSendControl snd = this.transportManager_.SendMail(account, messages);
                                if (snd != null)
                                {
                                    snd.MessageSent += new EventHandler<MessageProcessedEventArgs>(tsc_MessageSent);
                                    snd.TransportStatusChanged += new EventHandler<TransportStatusEventArgs>(tsc_TransportStatusChanged);
                                    snd.AvailableMessagesChanged += new EventHandler<AvailableMessagesEventArgs>(tsc_AvailableMessagesChanged);
                                    snd.SendCompleted += new EventHandler(tsc_SendCompleted);

                                    snd.Start();
                                }
                            }
                        }
                    }
				}
				else
				{
                    // Runs the same receive-then-send steps for the one given account, without
                    // checking whether it is active.
                    TransportReceiveControl rcv = this.transportManager_.ReceiveMail(specified_account);
                    if (rcv != null)
                    {
                        rcv.MessageReceived += new EventHandler<MessageProcessedEventArgs>(trc_MessageReceived);
                        rcv.TransportStatusChanged += new EventHandler<TransportStatusEventArgs>(trc_TransportStatusChanged);
						rcv.AvailableMessagesChanged += new EventHandler<AvailableMessagesEventArgs>(trc_AvailableMessagesChanged);
                        rcv.AuthenticationRequired += new EventHandler<AuthenticationRequiredEventArgs>(trc_AuthenticationRequired);
                        rcv.ReceiveCompleted += new EventHandler(trc_ReceiveCompleted);

                        rcv.Start();
                    }

                    // Check the outbox folder for messages that are to be sent by this account
                    // name. If any exist for this transport account object, start a send operation
                    // on it.
                    if (outbox != null)
                    {
                        MessageCollection messages = new MessageCollection();
                        foreach (IMessage msg in this.GetFolderMessages(outbox))
                        {
                            if (this.sending_messages_.Contains(msg.DataId))
                                continue;
                            // Here the registration message is always claimed by the given
                            // account, unless it is already being sent.
                            if (msg.DataId == Velnelin.Core.Message.RegistrationId) // for the message template
                                msg.AccountId = specified_account.Id;

                            if (msg.AccountId == specified_account.Id)
                            {
                                // Give ETC plugins a chance to prepare messages for sending
                                IContentProcessorContext ctx = bus_.CreateContext(ContentDirection.Outbound);
                                bus_.ProcessOutboundContent(msg, ctx);
                                if (ctx.Progress.ProcessingAborted == false)
                                {
                                    messages.Add(msg);
                                    this.sending_messages_.Add(msg.DataId);
                                }
                            }
                        }

                        if (false == messages.Empty)
                        {
                            TransportSendControl snd = this.transportManager_.SendMail(specified_account, messages);
                            if (snd != null)
                            {
                                snd.MessageSent += new EventHandler<MessageProcessedEventArgs>(tsc_MessageSent);
                                snd.TransportStatusChanged += new EventHandler<TransportStatusEventArgs>(trc_TransportStatusChanged);
                                snd.AvailableMessagesChanged += new EventHandler<AvailableMessagesEventArgs>(tsc_AvailableMessagesChanged);
                                snd.SendCompleted += new EventHandler(tsc_SendCompleted);

                                snd.Start();
                            }
                        }
                    }
				}
			}
		}

		/// <summary>
		/// The result is read from the control before Invoke. The delegate then refreshes folder
		/// metadata and the whole tree on the UI thread and passes the result to newMailPopup.
		/// </summary>
		private void trc_ReceiveCompleted(object sender, EventArgs e)
		{
            TransportReceiveControl rcv = sender as TransportReceiveControl;
            if (rcv != null)
            {
                var result = rcv.Result;
                this.Invoke(new NullArgsDelegate(delegate()
                {
                    this.SetStatusText("Mail received ...");
                    FolderManager.RefreshFoldersMetaData();
                    uiFolderTree.RefreshAllFolders();
                    this.newMailPopup(result);
                }));
                // A new delegate for the same method and target compares equal, so this detaches
                // the handler attached in SendReceive. The control's other handlers stay attached.
                rcv.ReceiveCompleted -= new EventHandler(trc_ReceiveCompleted);
            }
		}

		/// <summary>
		/// After a send finishes, only the Outbox node is refreshed, because sent messages have
		/// already been moved out of it one by one by MessageSent.
		/// </summary>
		private void tsc_SendCompleted(object sender, EventArgs e)
		{
            TransportSendControl snd = sender as TransportSendControl;
            if (snd != null)
            {
                this.Invoke(new NullArgsDelegate(delegate()
                {
                    this.SetStatusText("Mail sent ...");
                    FolderManager.RefreshFoldersMetaData();
                    IFolder outbox = this.FolderManager.GetFolder(FolderKind.Outbox);
                    this.uiFolderTree.RefreshFolder(outbox);
                }));
                snd.SendCompleted -= new EventHandler(tsc_SendCompleted);
            }
		}

		/// <summary>
		/// Both the send and receive controls route this event through Invoke to the one
		/// AvailableMessagesChanged method, which uses the sender's type to tell them apart.
		/// </summary>
		private void tsc_AvailableMessagesChanged(object sender, AvailableMessagesEventArgs args)
		{
            this.Invoke(new EventHandler<AvailableMessagesEventArgs>(this.AvailableMessagesChanged), new object[] { sender, args });
		}

		private void trc_AuthenticationRequired(object sender, AuthenticationRequiredEventArgs args)
		{
            this.Invoke(new EventHandler<AuthenticationRequiredEventArgs>(this.AuthenticationRequired), new object[] { sender, args });
		}

		private void trc_AvailableMessagesChanged(object sender, AvailableMessagesEventArgs args)
		{
            this.Invoke(new EventHandler<AvailableMessagesEventArgs>(this.AvailableMessagesChanged), new object[] { sender, args });
        }

		/// <summary>
		/// Runs on the UI thread once a transport reports which message ids it has. For a receive,
		/// only the ids not already stored for that account are kept. Their count becomes the
		/// control's receive_status_ entry and is added to the bar's Maximum and the status item's
		/// Max. Example: the server lists 10 ids and 7 are stored, so 3 are added. The filtered
		/// list, which may be null, is written back to args.RetrieveIds for the transport.
		/// </summary>
		private void AvailableMessagesChanged(object sender, AvailableMessagesEventArgs args)
		{
            TransportReceiveControl rctrl = sender as TransportReceiveControl;
            if (rctrl != null)
            {
                IStringCollection retrieveMessageIds = msgDataProvider_.GetNonExistingMessages(Utility.IdToString(rctrl.Account.Id), args.MessageIds);
                if (retrieveMessageIds != null)
                {
                    receive_status_[rctrl] = retrieveMessageIds.Count;
                    this.pbTransport.Properties.Maximum += retrieveMessageIds.Count;

                    IStatusViewItem sitem = null;
                    if (status_items_.TryGetValue(sender, out sitem))
                    {
                        sitem.Max += retrieveMessageIds.Count;
                    }
                }
                args.RetrieveIds = retrieveMessageIds;
            }

            TransportSendControl sctrl = sender as TransportSendControl;
            if (sctrl != null)
            {
                // For a send, every listed id counts, so the bar grows by the number of messages
                // being sent.
                send_status_[sctrl] = args.MessageIds.Count;
                this.pbTransport.Properties.Maximum += args.MessageIds.Count;

                IStatusViewItem sitem = null;
                if (status_items_.TryGetValue(sender, out sitem))
                {
                    sitem.Max += args.MessageIds.Count;
                }
            }
        }

		/// <summary>
		/// Handles one sent message on the UI thread. It lowers the control's pending count, steps
		/// the bar and the status item, marks the message as read and saves it. It then moves the
		/// message from its owner folder to Sent Items and drops its DataId from sending_messages_.
		/// </summary>
		private void MessageSent(object sender, MessageProcessedEventArgs args)
		{
            TransportSendControl sctrl = sender as TransportSendControl;
            if (sctrl != null)
            {
                send_status_[sctrl] = send_status_[sctrl] - 1;
                this.pbTransport.PerformStep();

                IStatusViewItem sitem = null;
                if (status_items_.TryGetValue(sender, out sitem))
                {
                    sitem.SetNormal();
                    sitem.CurrentProgress += 1;
                }
            }

            // Move the message to the SentItems folder
            IMessage msg = args.Message;
            // Clearing and then setting the flag leaves Read set. The DirtyFlags bit tells Save
            // that the flags changed.
            msg.MessageFlags &= ~MessageFlags.Read;
            msg.MessageFlags |= MessageFlags.Read;
            msg.DirtyFlags |= MessageDirtyFlags.MessageFlags;

            this.MessageProvider.Save(msg);

            // Move the message to the sent folder
            IFolder sentFolder = this.folderManager_.GetFolder(FolderKind.SentItems);
            if (null != sentFolder)
            {
                IFolder sourceFolder = null;
                // The message is expected to sit in one folder, normally the Outbox. With no owner
                // folder, sourceFolder stays null when it is passed to Move.
                IMessageOwnerCollection msgFolders = msg.OwnerFolders;
                if (false == msgFolders.Empty)
                {
                    Debug.Assert(msgFolders.Count == 1);
                    sourceFolder = msgFolders[0];
                }

                folderManager_.Provider.Move(sourceFolder, sentFolder, msg);
            }

            // The same lock as in SendReceive, so this removal cannot happen in the middle of an
            // outbox scan.
            lock (this.sending_messages_)
            {
                this.sending_messages_.Remove(msg.DataId);
            }
		}

		/// <summary>
		/// Checks InvokeRequired because this handler may already be on the UI thread, where
		/// calling MessageSent directly is enough.
		/// </summary>
		private void tsc_MessageSent(object sender, MessageProcessedEventArgs args)
		{
            if (this.InvokeRequired)
            {
                this.Invoke(new EventHandler<MessageProcessedEventArgs>(this.MessageSent), new object[]{sender, args});

            }
            else
            {
                MessageSent(sender, args);
            }
		}

		private void trc_TransportStatusChanged(object sender, TransportStatusEventArgs args)
		{
            this.Invoke(new EventHandler<TransportStatusEventArgs>(this.TransportStatusChanged), new object[] { sender, args });
		}

		private void tsc_TransportStatusChanged(object sender, TransportStatusEventArgs args)
		{
            this.Invoke(new EventHandler<TransportStatusEventArgs>(this.TransportStatusChanged), new object[] { sender, args });
		}

		/// <summary>
		/// Handles one received message on the UI thread: it lowers the control's pending count,
		/// steps the bar and the status item, and then passes the message through the inbound
		/// content bus.
		/// </summary>
		private void TransportMessageReceived(object sender, MessageProcessedEventArgs args)
		{
            TransportReceiveControl rctrl = sender as TransportReceiveControl;
            if (rctrl != null)
            {
                receive_status_[rctrl] = receive_status_[rctrl] - 1;
                this.pbTransport.PerformStep();

                IStatusViewItem sitem = null;
                if (status_items_.TryGetValue(sender, out sitem))
                {
                    sitem.SetNormal();
                    sitem.CurrentProgress += 1;
                }
            }

            // Pass the message to the ETC to do some proccessing
            IContentProcessorContext ctx = bus_.CreateContext(ContentDirection.Inbound);
            bus_.ProcessInboundContent(args.Message, ctx);
            if (ctx.Progress.ProcessingAborted)
            {
                Debug.WriteLine("TODO");
            }
		}

		/// <summary>
		/// Invoke waits for TransportMessageReceived to finish on the UI thread and rethrows any
		/// exception from it. Catching and logging here keeps such failures from reaching the
		/// transport that raised the event.
		/// </summary>
		private void trc_MessageReceived(object sender, MessageProcessedEventArgs args)
		{
            try
            {
                EventHandler<MessageProcessedEventArgs> mp = new EventHandler<MessageProcessedEventArgs>(this.TransportMessageReceived);
                this.Invoke(mp, new object[] { sender, args });
            }
            catch (Exception ex)
            {
                BugTracker.Logger.ErrorFormat("Exception caught: {0}", ex.ToString());
            }
		}

        private void miNewMailMessage_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Opens a standalone editor with an empty HTML body, no given message, and the option
            // that skips setting a default folder.
            UIMailMessageEditor editor = 
               new UIMailMessageEditor(this, null, UIMailMessageEditor.Context.DoNotSetDefaultFolder);
            editor.Body = "<html><body><div/></body></html>";
            editor.ShowInTaskbar = true;
            editor.Show(this);
        }

		public IFolderManager FolderManager
		{
			get {return this.folderManager_;}
		}

		public ISearchManager SearchManager
		{
			get {return this.searchManager_;}
		}

		public IContactManager ContactManager
		{
			get {return this.contactManager_;}
		}

		/// <summary>
		/// The form itself is the owner window that the shell gives out for dialogs.
		/// </summary>
		public IWin32Window MainWindow
		{
			get {return this;}
		}

        #region IShellShim Members

        public IConfigurationManager ConfigurationManager
        {
            get { return this.configManager_; }
        }

        public IContentBus Bus
        {
            get { return bus_; }
        }

        #endregion

        /// <summary>
        /// When the tab changes, it hides the view of the page being left and frees memory, then
        /// prepares, shows and focuses the view of the new page. Page changes are ignored while
        /// reorderingTabs_ is set.
        /// </summary>
        private void tabViews_SelectedPageChanged(object sender, DevExpress.XtraTab.TabPageChangedEventArgs e)
        {
            if (this.reorderingTabs_)
                return;

            // Category pages keep a pair in their Tag: the category first, then its content view.
            if (e.PrevPage.Tag is Tupple<ICategory, IProviderContentView>)
            {
                Tupple<ICategory, IProviderContentView> catContentPair = e.PrevPage.Tag as Tupple<ICategory, IProviderContentView>;
                if (catContentPair != null)
                {
                    IView CategoryView = catContentPair.Second;

                    // hide the category view
                    CategoryView.HideView();
                    this.currentView_ = null;

                    ((IShellShim)this).TrimWorkingSet();
                }
            }
            else if (e.PrevPage == this.tpMail)
            {
                // The mail page's view is only hidden if one is current. currentView_ is cleared
                // in both cases so nothing points at a hidden view.
                if (this.currentView_ != null)
                {
                    this.currentView_.HideView();
                    this.currentView_ = null;

                    ((IShellShim)this).TrimWorkingSet();
                }
            }

            if (e.Page != this.tpMail)
            {
                if (e.Page.Tag != null)
                {
                    Tupple<ICategory, IProviderContentView> catContentPair = e.Page.Tag as Tupple<ICategory, IProviderContentView>;
                    if (catContentPair != null)
                    {
                        IProviderContentView contentView = catContentPair.Second;

                        // The compass category runs the compass search again each time its tab is
                        // entered. SearchByStartDate is taken from the view's date type, and the
                        // found items are loaded into the view as topics.
                        if (catContentPair.First.DataId == Category.CompassId)
                        {
                            ISearch compassSrch = this.SearchManager.CompassSearch;
                            // the first use makes the compass search and its folder under Search Filters
                            uiFolderTree.RefreshFolder(this.SearchManager.SearchFolder);
                            compassSrch.Attributes["SearchByStartDate"] = (contentView.EventCategorizationDateType == PointEventDateType.StartDate);
                            ISearchResult res = this.OnSearchImpl(compassSrch, compassSrch.Template);

                            catContentPair.Second.InitializeTopics(res.FoundItems as ITopicCollection);
                        }

                        this.currentView_ = contentView;
                        // The command processor is pointed at the new view before it is prepared
                        // and shown, so commands go to the visible view.
                        this.currentCmdProcessor_.View = this.currentView_;
                        this.currentView_.PrepareView();
                        this.currentView_.ShowView();
                        this.currentView_.FocusView();
                    }
                }
            }
            else
            {
                // lastFolder_ is put back into the folder tree once. After that,
                // lastFolderChanged_ stops the tree selection from being overwritten on later
                // visits to the mail page.
                if (this.lastFolderChanged_ == false && this.uiFolderTree != null &&
                    this.uiFolderTree.SelectedFolder != this.lastFolder_)
                {
                    this.uiFolderTree.SelectedFolder = this.lastFolder_;
                    this.lastFolderChanged_ = true;
                }

                // The mail page keeps its view in its Tag. If the Tag holds no IView, currentView_
                // stays null and nothing is shown.
                this.currentView_ = this.tpMail.Tag as IView;
                if (this.currentView_ != null)
                {
                    this.currentCmdProcessor_.View = this.currentView_;
                    this.currentView_.PrepareView();
                    this.currentView_.ShowView();
                    this.currentView_.FocusView();
                }

                this.RefreshPendingFolders();
            }
        }

        /// <summary>
        /// Ctrl+PageUp and Ctrl+PageDown move one tab left or right without wrapping. Example: on
        /// the first tab (index 0), PageUp does nothing.
        /// </summary>
        private void UIMainForm_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Control)
            {
                if (e.KeyCode == Keys.PageUp)
                {
                    if (this.tabViews.SelectedTabPageIndex > 0)
                        this.tabViews.SelectedTabPageIndex = this.tabViews.SelectedTabPageIndex - 1;
                }
                else if (e.KeyCode == Keys.PageDown)
                {
                    if (this.tabViews.SelectedTabPageIndex < this.tabViews.TabPages.Count - 1)
                        this.tabViews.SelectedTabPageIndex = this.tabViews.SelectedTabPageIndex + 1;
                }
            }
        }

		#region IShell Members

        /// <summary>
        /// The shell calls this before the window is activated; it sets up send/receive.
        /// </summary>
        public void PrepareToActivate()
        {
            this.InitializeSendReceive();
        }

        #endregion

        private void UIMainForm_Load(object sender, EventArgs e)
        {
            this.LoadFormPosition();
            this.Activate();
        }

        /// <summary>
        /// Runs the shutdown steps in order: saving folder options and metadata, saving the form
        /// position, flushing junk-filter word statistics, purging the junk folder and purging old
        /// cached web pages. Each step swallows its own errors, so one failure does not stop the
        /// rest. base.OnClosing runs last, so Closing handlers see the data already saved, even if
        /// they cancel the close.
        /// </summary>
        protected override void OnClosing(CancelEventArgs e)
        {
            ((IShellShim)this).ShowProgressMessage("Saving folder options...");
            try
            {
                try
                {
                    if (this.uiFolderTree != null)
                        this.uiFolderTree.UpdateFolderOptions();
                    this.FolderManager.SaveFoldersMetaData();
                }
                catch
                {
                }
            } finally
            {
                ((IShellShim)this).HideProgressMessage();
            }

            SaveFormPosition();

            ((IShellShim)this).ShowProgressMessage("Updating Junk filter statistics...");
            try
            {
                try
                {
                    ClassificationManager.Instance.FlushWordProbabilities();
                }
                catch
                {
                }
            }
            finally
            {
                ((IShellShim)this).HideProgressMessage();
            }

            ((IShellShim)this).ShowProgressMessage("Purging Junk folder...");
            try
            {
                try
                {
                    this.FolderManager.Provider.PurgeGoAwayFolder();
                }
                catch
                {
                }
            }
            finally
            {
                ((IShellShim)this).HideProgressMessage();
            }

            ((IShellShim)this).ShowProgressMessage("Purging stale cached web pages...");
            // Unlike the steps above, this one has no finally block. Its message is simply
            // replaced by the closing message.
            try
            {
                WebCache.Instance.PurgeOldCachedLinks();
            }
            catch
            {
            }

            ((IShellShim)this).ShowProgressMessage("Velnelin will now close...");
            
            base.OnClosing(e);
        }

        // Rule running implementation
        private void RunTopicRules(RichTopic topic, IFolderCollection folders, 
            IRuleCollection modifiedRules)
        {
            // Shows a modal progress dialog for running rules; the title names the topic, or reads
            // "Running rules" when topic is null. Everything the run needs is stored in the form's
            // Tag for OnRuleProcessingFormShown.
            ProgressControl pc = new ProgressControl();
            Image img = Utility.GetEmbeddedImage("General_Gears.png");
            pc.Title = topic != null ? String.Format("Running topic '{0}' rules", topic.Name) : "Running rules";
            pc.Icon = img;

            // Create the progress dialog.
            Form frm = Utility.CreateDialog(pc, pc.Title,
                                WindowFlags.None);

            // Assign state to the dialog as it will be retrieved
            // later in its Shown event.
            frm.Shown += new EventHandler(OnRuleProcessingFormShown);
            frm.Tag = new TopicRuleRunState(topic, folders, modifiedRules, pc, frm, img);

            // Show the dialog.
            frm.ShowDialog(this);
            // A form shown with ShowDialog is not disposed when it closes, so it is disposed here
            // once the dialog returns.
            frm.Dispose();
        }
    }
}
