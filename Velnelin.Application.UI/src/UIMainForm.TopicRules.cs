/*
 * Runs a set of modified topic rules over the messages of chosen folders while a progress form is
 * shown. It also holds the main window's handlers for notifications, options, channel editing and
 * deletion, sending, database compaction and drag-and-drop. The rule run starts when the progress
 * form is shown: OnRuleProcessingFormShown reads a TopicRuleRunState from the form's Tag, pauses
 * folder-tree events and puts the mail view and each tab's content view into batch mode, then
 * hands each folder to RunTopicRulesImpl. That method picks one of two loading paths, and both
 * send each message through RunTopicRulesOnMessage, which builds a rule-driven context and passes
 * it to the content bus inbound or outbound. The finally block undoes the pauses in reverse and
 * sets the form's DialogResult to OK, which ends a form shown with ShowDialog.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Text;
using System.IO;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

using DevExpress.XtraEditors;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Docking;
using DevExpress.XtraTab;

using Velnelin.Core;
using Velnelin.Core.Topics;
using Velnelin.Core.Configuration;

using Velnelin.UI.Controls;

using Velnelin.Application.ObjectModel;
using Velnelin.Application.UI.Controls;

namespace Velnelin.Application.UI
{
	public partial class UIMainForm : DevExpress.XtraEditors.XtraForm, IShell, IShellShim
	{
		#region Event handlers
		/// <summary>
		/// Handler for the progress form's Shown event. It unsubscribes itself first, so the run
		/// happens once even if the form is shown again. The sender must be a Form whose Tag is a
		/// TopicRuleRunState, or the casts below yield null.
		/// </summary>
		private void OnRuleProcessingFormShown(object sender, System.EventArgs eventArgs)
		{
			TopicRuleRunState runState = (sender as Form).Tag as TopicRuleRunState;
			runState.UI.Shown -= OnRuleProcessingFormShown;		

			// The cursor is saved so that the finally block restores whatever was showing before,
			// not just the default cursor.
			Cursor previousCursor = Cursor.Current;

			// The busy flag is set through the IShellShim view of this form and is cleared again
			// in the finally block.
			IShellShim shell = this;
			shell.OperationInProgress = true;
			Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

			// Folder-tree events and the key and selection handlers are detached while rules run,
			// because rules can change folders. The finally block reattaches exactly these three.
			uiFolderTree.SuspendFoldersEvents();
			uiFolderTree.KeyUp -= uiFolderTree_KeyUp;
			uiFolderTree.SelectionChanged -= uiFolderTree_SelectionChanged;
			
			// BatchBegin here is paired with BatchEnd in finally. Between them, the processing
			// loops call BatchYield whenever the progress control yields.
			if ( mailView_ != null )
				mailView_.BatchBegin();
			
			// suspend updates in categories				
			foreach (XtraTabPage page in this.tabViews.TabPages)
			{
				// Only pages whose Tag is a Tupple of category and content view take part. Other
				// pages are skipped, and a null view in the pair is ignored.
				Tupple<ICategory, IProviderContentView> tag = page.Tag as Tupple<ICategory, IProviderContentView>;
				if (tag != null)
				{
					IProviderContentView contentView = tag.Second;
					if (contentView != null)
						contentView.BatchBegin();
				}
			}
			
			// Pumping messages lets the form paint and the wait cursor appear before the long loop
			// starts.
			System.Windows.Forms.Application.DoEvents( );
			
			try
			{
				// run rule-processors on all messages
				IContentMetaDataRepository metaDataRepository = configManager_.PluginContext.GetPlugin<IContentMetaDataRepository>();
				// One filter instance is shared by every folder and every per-message context in
				// this run.
				DoNotFilterSpamAndDoNotDemultiplexMessageFilter filter = new DoNotFilterSpamAndDoNotDemultiplexMessageFilter();

				// A cancel seen after a folder finishes stops the remaining folders; the current
				// folder's own loop has already stopped at its next message.
				foreach (IFolder folder in Velnelin.Core.Utility.Enumerate<IFolder>(runState.Folders))
				{
					runState.ProgressControl.AddMessage("Processing messages in folder {0}...", folder.Name);
					
					RunTopicRulesImpl(
						runState.Topic, 
						folder, 
						metaDataRepository,
						filter, 
						runState.ModifiedRules, 
						runState.ProgressControl);
					
					if (runState.ProgressControl.Canceled)
					{
						break;
					}
				}
			}

			finally
			{
				// resume updates in categories				
				foreach (XtraTabPage page in this.tabViews.TabPages)
				{
					Tupple<ICategory, IProviderContentView> tag = page.Tag as Tupple<ICategory, IProviderContentView>;
					if (tag != null)
					{
						IProviderContentView contentView = tag.Second;
						if (contentView != null)
							contentView.BatchEnd();
					}
				}

				if (mailView_ != null)
					mailView_.BatchEnd();

				// Restoring happens in the reverse order of suspension: category views, then the
				// mail view, then the folder tree.
				uiFolderTree.ResumeFoldersEvents();
				uiFolderTree.KeyUp += uiFolderTree_KeyUp;
				uiFolderTree.SelectionChanged += uiFolderTree_SelectionChanged;

				// Restoring the cursor and pumping messages again lets the UI repaint with the
				// results before the dialog result is set.
				shell.OperationInProgress = false;
				Cursor.Current = previousCursor;
				System.Windows.Forms.Application.DoEvents( );

				(sender as Form).DialogResult = DialogResult.OK;
			}
		}
		#endregion

		#region Methods
		/// <summary>
		/// Chooses a loading path per folder. For the folder currently displayed, message bodies
		/// are loaded only when some rule needs a body excerpt; otherwise the rules run on the
		/// folder's existing items. For any other folder, the messages are loaded and the folder's
		/// message children are cleared afterwards. Example: currentFolder_ with no BodyExcerpt
		/// field in any rule goes to DoNotLoadMessageBodiesAndRunTopicRules.
		/// </summary>
		private void RunTopicRulesImpl(
			RichTopic topic, 
			IFolder folder, 
			IContentMetaDataRepository repository,
			IContentProcessorFilter filter,
			IRuleCollection modifiedRules,
			ProgressControl p)
		{
			try
			{
				if (folder == currentFolder_)
				{
					if (RulesHaveMessageBodyAction(modifiedRules))
					{
						LoadMessageBodiesAndRunTopicRules(topic, folder, repository, filter, modifiedRules, p, false);
					}
					else
					{
						DoNotLoadMessageBodiesAndRunTopicRules(topic, folder, repository, filter, modifiedRules, p);
					}
				}
				else
				{
					// Passing true clears the folder's message children once the whole folder is
					// done, instead of clearing each message's contents one by one.
					LoadMessageBodiesAndRunTopicRules(topic, folder, repository, filter, modifiedRules, p, true);
				}
			}
			
			finally
			{
				// slam the memory a little
				GC.Collect();
			}
		}

		/// <summary>
		/// Returns true as soon as any action of any rule is a
		/// MessageActionGenerateEmailTopicEvents whose descriptor asks for the BodyExcerpt field;
		/// other action types are skipped. An empty collection, or rules without such an action,
		/// give false. Example: Fields holding BodyExcerpt together with other flags still matches,
		/// since only that bit is tested.
		/// </summary>
		private static bool RulesHaveMessageBodyAction(IRuleCollection rules)
		{
			foreach (IRule rule in rules)
			{
				foreach (IRuleAction action in rule.Actions)
				{
					MessageActionGenerateEmailTopicEvents generateEvents = action as MessageActionGenerateEmailTopicEvents;
					if (generateEvents != null)
					{
						TopicEventMessageDescriptor descriptor = generateEvents.EventMessageDescriptor;
						if ((descriptor.Fields & TopicEventMessageDescriptor.EventFields.BodyExcerpt) != 0)
						{
							return true;
						}
					}
				}
			}

			return false;
		}

		/// <summary>
		/// Loads the folder's messages through the provider while holding the folder's enumeration
		/// lock, then runs the rules on each loaded message. The method advances both the stage bar
		/// and the overall bar. clearMessagesAtTheEnd chooses the cleanup. With false, each
		/// message's Contents are cleared right after its rules run, even if they throw. With true,
		/// contents are left alone, and all IMessage children are removed from the folder in the
		/// final block.
		/// </summary>
		private void LoadMessageBodiesAndRunTopicRules(
			RichTopic topic, 
			IFolder folder, 
			IContentMetaDataRepository repository,
			IContentProcessorFilter filter,
			IRuleCollection modifiedRules,
			ProgressControl p,
			bool clearMessagesAtTheEnd)
		{
			p.AddMessage("Loading messages...");
			
			// synchronize with provider here, to lock out other changes to this folder while it loads
			using (FolderMutex.ScopedEnumeration se = new FolderMutex.ScopedEnumeration(folder.Mutex))
			{					
				IMessageCollection messages = msgDataProvider_.LoadFolderMessages( folder, true );
				// The rules run on the loaded messages without the lock: a rule that moves a
				// message updates this folder, which a thread enumerating it cannot.
				se.Dispose();
				
				// The stage begins only after loading, so loading shows only as the message added
				// before the lock was taken.
				p.BeginStage("Running rules...");

				try
				{
					int count = messages.Count;
				
					// Both maxima equal the message count because this path has a single stage;
					// the other path doubles the overall maximum instead.
					p.MaximumValue = count;
					p.StageMaximumValue = count;

					// The nesting level is raised for the per-message lines and lowered after the
					// loop completes or breaks on cancel.
					p.NestingLevel ++;
					p.AddMessage("");

					foreach (IMessage message in Velnelin.Core.Utility.Enumerate<IMessage>(messages))
					{
						// Cancel is checked before each message, so the message in progress
						// finishes and the rest are skipped; the finally block still ends the
						// stage and runs the cleanup.
						if (p.Canceled)
							break;

						p.ReplaceMessage(message.Subject);

						try
						{
							RunTopicRulesOnMessage(
								topic, 
								message, 
								repository, 
								filter,
								modifiedRules, 
								p);
						}
						
						finally
						{
							// With per-message cleanup, each message's loaded contents are dropped
							// once its rules have run, whether or not they threw.
							if (!clearMessagesAtTheEnd)
							{
								message.Contents.Clear();
							}
						}
									
						// Both counters move once per message, so on a full run each one reaches
						// count.
						p.StageProgress ++;
						p.Progress ++;
						
						// On a yield, each view that OnRuleProcessingFormShown put into batch mode
						// gets BatchYield.
						if (p.Yielded)
						{
							if ( mailView_ != null )
								mailView_.BatchYield();

							foreach (XtraTabPage page in this.tabViews.TabPages)
							{
								Tupple<ICategory, IProviderContentView> tag = page.Tag as Tupple<ICategory, IProviderContentView>;
								if (tag != null)
								{
									IProviderContentView contentView = tag.Second;
									if (contentView != null)
										contentView.BatchYield();
								}
							}
						}
					}					
					
					p.NestingLevel --;
				}
				
				finally
				{
					p.EndStage( );
					
					// This runs after the stage ends, also on cancel or exception, so messages
					// loaded for a non-current folder are released from it.
					if (clearMessagesAtTheEnd)
					{
						folder.ClearChilden (typeof (IMessage));
					}

					// slam the memory a little
					GC.Collect();
				}
			
			}

		}

		/// <summary>
		/// Runs the rules on the messages already held in the folder's Items, without loading
		/// bodies, in two stages. First it gathers IMessage items under the folder lock. Then,
		/// after the lock is released, it runs the rules on the gathered list. Items that are not
		/// IMessage are counted in progress but not processed.
		/// </summary>
		private void DoNotLoadMessageBodiesAndRunTopicRules(
			RichTopic topic, 
			IFolder folder, 
			IContentMetaDataRepository repository,
			IContentProcessorFilter filter,
			IRuleCollection modifiedRules,
			ProgressControl p)
		{
			using (FolderMutex.ScopedEnumeration se = new FolderMutex.ScopedEnumeration(folder.Mutex))
			{					
				// Example: with 40 items the overall maximum is 80. The first stage adds 40, and
				// the second adds one for each gathered message.
				p.MaximumValue = folder.Items.Count * 2;// approximately twice, to account for loading again below
				
				// The list is a snapshot, so rules that move messages change the folder without
				// disturbing the loop over this list.
				List<IMessage> messages = new List<IMessage>();
				p.BeginStage("Loading messages...");

				try
				{
					p.StageMaximumValue = folder.Items.Count;

					foreach (IDataItem item in folder.Items)
					{
						// A cancel during gathering ends this stage early. The second stage then
						// sees the cancel before its first message and runs no rules.
						if (p.Canceled)
							break;

						IMessage message = null;
                        if ((message = item as IMessage) != null)
						{
							messages.Add(message);
						}
						
						p.StageProgress ++;
						p.Progress ++;
					}
				}

				finally
				{
					p.EndStage();
				}

				// as above, the rules run on the collected messages without the lock
				se.Dispose();
				p.BeginStage("Running rules...");

				try
				{
					// The stage maximum is the number of gathered messages, which can be lower
					// than the item count used in the first stage.
					p.StageMaximumValue = messages.Count;
					
					p.NestingLevel ++;
					p.AddMessage("");

					foreach (IMessage message in messages)
					{
						if (p.Canceled)
							break;
						
						p.ReplaceMessage(message.Subject);
						
						// Unlike the loading path, nothing is cleared after each message here.
						RunTopicRulesOnMessage(
							topic, 
							message, 
							repository, 
							filter,
							modifiedRules, 
							p);
									
						p.StageProgress ++;
						p.Progress ++;
						
						if (p.Yielded)
						{
							if ( mailView_ != null )
								mailView_.BatchYield();

							foreach (XtraTabPage page in this.tabViews.TabPages)
							{
								Tupple<ICategory, IProviderContentView> tag = page.Tag as Tupple<ICategory, IProviderContentView>;
								if (tag != null)
								{
									IProviderContentView contentView = tag.Second;
									if (contentView != null)
										contentView.BatchYield();
								}
							}
						}
					}

					p.NestingLevel --;
				}

				finally
				{
					p.EndStage();
				}
				
			}
		}
		/// <summary>
		/// Picks the direction from the message flags. A message that is ReadyToSend or Sent goes
		/// through the outbound pipeline with outbound rules; any other message goes through the
		/// inbound one. Example: Sent alone gives Outbound, and flags with neither bit give
		/// Inbound.
		/// </summary>
		private void RunTopicRulesOnMessage(
			RichTopic topic, 
			IMessage message,
			IContentMetaDataRepository repository,
			IContentProcessorFilter filter,
			IRuleCollection modifiedRules,
			ProgressControl p)
		{
			MessageFlags flags = message.MessageFlags;

			if (((flags & MessageFlags.ReadyToSend) != 0) || ((flags & MessageFlags.Sent) != 0))
			{
				IContentProcessorContext context = CreateTopicRulesContext(topic, message.ContentType, repository, filter, modifiedRules, ContentDirection.Outbound);
				bus_.ProcessOutboundContent(message, context);
			}
			else
			{
				IContentProcessorContext context = CreateTopicRulesContext(topic, message.ContentType, repository, filter, modifiedRules, ContentDirection.Inbound);
				bus_.ProcessInboundContent(message, context);
			}
		}
		/// <summary>
		/// Builds a fresh context for each message: a base context on the plugin context, wrapped
		/// in a rule-driven context. That context gets only the rules whose Direction shares a bit
		/// with the requested direction, plus the shared filter. Example: a rule covering both
		/// directions is added for either call, while an inbound-only rule is skipped for outbound
		/// messages.
		/// </summary>
		private IContentProcessorContext CreateTopicRulesContext(RichTopic topic, IContentType contentType, IContentMetaDataRepository repository, IContentProcessorFilter filter, 
            IRuleCollection modifiedRules, 
            ContentDirection direction)
		{
			ContentProcessorContext context = new ContentProcessorContext(this.configManager_.PluginContext);

			RuleDrivenContentProcessorContext rdContext = new RuleDrivenContentProcessorContext(context);
			foreach (IRule rule in modifiedRules)
			{
				if ((rule.Direction & direction) == 0)
					continue;

				rdContext.Add(rule);
			}

			rdContext.Filters.Add(filter);

			return rdContext;
		}

		/// <summary>
		/// Shows a preview window for a message, with throttling. Unless the window is closing, a
		/// call within MinNotificationInterval seconds of the last shown notification is dropped.
		/// The timestamp is updated only when a notification goes ahead.
		/// </summary>
		private void ShowNotifyWindow( Velnelin.Core.IMessage message )
		{
			DateTime now = DateTime.Now;

			// While the window is in its Closing state the interval is not checked, so a new
			// message can replace one that is going away.
			if (notifyWindow_.ClockState != Velnelin.UI.Controls.NotifyWindow.ClockStates.Closing)
			{
				if ((now - lastNotificationTime_).TotalSeconds < MinNotificationInterval)
				{
					return;
				}
			}

			lastNotificationTime_ = now;

			notifyWindow_.Tag = message;
			notifyWindow_.Title = message.Subject;

			// Plain text is preferred. If only HTML exists, a click-through hint is shown instead
			// of the markup; with neither, a different fallback text is shown.
			Velnelin.Core.IMessageContent content = message.Contents.GetContentByType( "text/plain" );
			if( content == null )
			{
				content = message.Contents.GetContentByType( "text/html" );
				if( content == null )
				notifyWindow_.Text = "Cannot display message, click here to view it in Velnelin";
				else
					notifyWindow_.Text = "Click here to view the HTML e-mail message in Velnelin";
			}//if
			else
			{
				string line;
				// The counter is decremented before each read, so at most five lines are appended;
				// if one more ReadLine returns a line, an ellipsis is added. Example: a seven-line
				// body shows lines one to five and then "...", while a five-line body shows all
				// five with no ellipsis.
				int linesLeft = 5;	// preview 5 lines of message
				StringBuilder sb = new StringBuilder();
				using (StringReader reader = new StringReader( content.Data ) )
				{
					while (linesLeft-- > 0 && (line = reader.ReadLine()) != null)
						sb.AppendLine( line );

					if (reader.ReadLine() != null)
					{
						sb.AppendLine( "..." );
					}

					notifyWindow_.Text = sb.ToString();
				}//using
			}//if
			// Text can still be empty here when the plain-text content's Data is empty; a generic
			// hint is used then.
			if( notifyWindow_.Text.Length == 0 )
                notifyWindow_.Text = "Click here to view the message in Velnelin";
	

			notifyWindow_.Notify();
		}

		/// <summary>
		/// The message comes from the window's Tag, set in ShowNotifyWindow. A missing tag asserts
		/// in debug builds and then returns. Each click opens a new message window.
		/// </summary>
		private void OnNotifyWindowClicked( object sender, EventArgs ea )
		{
			Velnelin.Core.IMessage tagData = notifyWindow_.Tag as Velnelin.Core.IMessage;
			System.Diagnostics.Debug.Assert( tagData != null );
			if( tagData == null ) return;
			Velnelin.Application.UI.Controls.UIMessageWindow message_window = new Velnelin.Application.UI.Controls.UIMessageWindow(this);
			message_window.ShowMessage( tagData );
		}

		/// <summary>
		/// chkDocuments is checked only while the docked panel is Visible; any other visibility
		/// state unchecks it.
		/// </summary>
		private void pnlFavorites_VisibilityChanged(object sender, DevExpress.XtraBars.Docking.VisibilityChangedEventArgs e)
		{
			chkDocuments.Checked = e.Visibility == DockVisibility.Visible;
		}

		/// <summary>
		/// Applies the check state as it stands: checked shows pnlDocuments and unchecked hides it.
		/// </summary>
		private void miFavorites_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			if (chkDocuments.Checked)
			{
				pnlDocuments.Visibility = DockVisibility.Visible;
			}
			else
			{
				pnlDocuments.Visibility = DockVisibility.Hidden;
			}
		}

		private void btnCustomizeViews_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			CustomizeViews();
		}

		/// <summary>
		/// Opens the options form on its view page. Only OK applies the form's Views, redraws the
		/// current view, rebuilds the views menu, saves, and lets a Compass time-domain change
		/// refresh that tab. The form is disposed whether or not OK was chosen.
		/// </summary>
		private void CustomizeViews()
		{
			UIOptions frm = new UIOptions();
			
			frm.Shell = this;
			frm.InitializeViewOptions(pages_, views_);
			frm.ShowViewOptions();

			if (frm.ShowDialog() == DialogResult.OK)
			{
				// ok means that the user actually changed the views so save the new views and
				// rerender them
				views_ = frm.Views;

				ShowCurentView();
				BuildCustomViewsMenu();
				SaveOptions();

				HandleCompassSettingsChange(frm);
			}
			frm.Dispose();
		}

		/// <summary>
		/// Sends one message through the account whose Id matches its AccountId. The lock on
		/// sending_messages_ serializes callers, and a DataId already in that set returns at once,
		/// so the same message is not submitted twice. With no matching account nothing happens.
		/// The message first passes through the outbound content pipeline, and only if processing
		/// was not aborted is it recorded and handed to the transport manager.
		/// </summary>
		public void SendMessage(Velnelin.Core.IMessage message)
		{
			lock (sending_messages_)
			{
				if ( sending_messages_.Contains( message.DataId ) )
				{//already sending
					return ;
				}
				ITransportAccount account_to_send_with = null;
				foreach( ITransportAccount transport_test in this.AccountManager.Accounts)
				{
					if( transport_test.Id == message.AccountId)
					{
						account_to_send_with = transport_test;
						break;
					}
				}
				if( account_to_send_with == null)
				{
					return;
				}

				MessageCollection submitted_messages = new MessageCollection();
				IContentProcessorContext context = bus_.CreateContext( Velnelin.Core.ContentDirection.Outbound );

				this.bus_.ProcessOutboundContent(message, context);

				if (!context.Progress.ProcessingAborted)
				{
					submitted_messages.Add( message );
					// The DataId is added only on submission, and this method never removes it
					// from the set.
					sending_messages_.Add( message.DataId );
				}
				// The collection holds at most this one message, so it is non-empty exactly when
				// processing was not aborted.
				if( submitted_messages.Empty == false)
				{
					TransportSendControl tsc = transportManager_.SendMail( account_to_send_with, submitted_messages );
					// A null send control means nothing is started and no handlers are attached.
					if( tsc != null)
					{
						tsc.MessageSent += tsc_MessageSent;
						tsc.TransportStatusChanged += tsc_TransportStatusChanged;
						tsc.AvailableMessagesChanged += tsc_AvailableMessagesChanged;
						tsc.SendCompleted += tsc_SendCompleted;
						// The handlers are attached before Start, so events raised once the send
						// begins reach them.
						tsc.Start();
					}
				}
			}
		}
	
		/// <summary>
		/// Opens the full options dialog. The current sending flag, period, auto-progress setting
		/// and views are loaded into the form, and OK applies them all through HandleOptionChanges.
		/// </summary>
		private void btnOptions_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			UIOptions frm = new UIOptions();
			
			frm.Shell = this;
			frm.InitializeViewOptions(pages_, views_);
			frm.SendImmediately = send_mail_immediately_;
			frm.SendReceivePeriod = send_receive_period_;
			frm.AutoShowProgress = auto_show_progress_;

			if (frm.ShowDialog() == DialogResult.OK)
			{
				HandleOptionChanges(frm);
			}
			frm.Dispose();
		}

		/// <summary>
		/// Same as btnOptions_ItemClick, but opens the form on its Compass page; editCategoryPage
		/// calls it for the Compass system channel.
		/// </summary>
		private void ShowCompassOptions()
		{
			UIOptions frm = new UIOptions();

			frm.Shell = this;
            frm.InitializeViewOptions(pages_, views_);
			frm.SendImmediately = send_mail_immediately_;
			frm.SendReceivePeriod = send_receive_period_;
			frm.AutoShowProgress = auto_show_progress_;

			frm.ShowCompassOptions();
			
			if (frm.ShowDialog() == DialogResult.OK)
			{
				HandleOptionChanges(frm);
			}
			frm.Dispose();
		}

		/// <summary>
		/// Copies every setting back from the form, then redraws, rebuilds the views menu, saves,
		/// and re-initializes send/receive with the new period. The Compass check runs last.
		/// </summary>
		private void HandleOptionChanges(UIOptions frm)
		{
			send_mail_immediately_ = frm.SendImmediately;
			send_receive_period_ = frm.SendReceivePeriod;
			auto_show_progress_ = frm.AutoShowProgress;
			views_ = frm.Views;
    
			ShowCurentView();
			BuildCustomViewsMenu();
			SaveOptions();
			InitializeSendReceive();

			HandleCompassSettingsChange(frm);
		}

		/// <summary>
		/// Only a changed Compass time domain matters here, and only when the current view is a
		/// provider content view flagged as a search view.
		/// </summary>
		private void HandleCompassSettingsChange(UIOptions frm)
		{
			if (frm.CompassTimeDomainChanged)
			{
				// check if compass category is bound to current page
				IProviderContentView cv = currentView_ as IProviderContentView;
				if (cv != null && cv.IsSearchView)
					RefreshCompassTab();
			}
		}

		private void RefreshCompassTab()
		{
			// The Compass search runs again over the new time domain, as when its tab is shown.
			Velnelin.Core.Search.ISearch compassSrch = this.SearchManager.CompassSearch;
			// The result's FoundItems must be a topic collection; otherwise the as cast passes
			// null to InitializeTopics.
			Velnelin.Core.Search.ISearchResult res = this.OnSearchImpl(compassSrch, compassSrch.Template);
			((IProviderContentView)currentView_).InitializeTopics(res.FoundItems as ITopicCollection);
		}

		/// <summary>
		/// The timer is disabled for the duration of the send/receive so that it cannot tick again
		/// during the run. InitializeSendReceive in finally sets it up again even if SendReceive
		/// throws.
		/// </summary>
		private void tmrSendReceive_Tick(object sender, System.EventArgs e)
		{
			tmrSendReceive.Enabled = false;

			try
			{
				SendReceive (null);
			}
			finally
			{
				InitializeSendReceive();
			}
		}

		/// <summary>
		/// Switches the current view by name from the views drop-down. While reorderingTabs_ is set
		/// this does nothing, and a null value is ignored. A name that matches no view opens the
		/// customize dialog.
		/// </summary>
		private void itmViews_EditValueChanged(object sender, System.EventArgs e)
		{
			if (reorderingTabs_)
			{
				return ;
			}

			// retrieve the view checked
			string tab_name = itmViews.EditValue as string;
			 if( tab_name == null )
			{
				return;
			}

			// enumerate until we find the view that you want to go to and change that to the
			// current collection
			foreach (TabView tab in views_)
			{
				if (tab.Name == tab_name)
				{
					views_.Current = tab.Name;

					ShowCurentView();
					SaveOptions();

					return ;
				}
			}
			CustomizeViews();
		}

		/// <summary>
		/// Compacts the database through the persistence plugin while the shell shows a progress
		/// message. On both success and failure, the progress message and busy flag are cleared
		/// before the message box appears.
		/// </summary>
		private void btnCompactDatabase_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			IShellShim shell = this;
			
			shell.OperationInProgress = true;
			shell.ShowProgressMessage("Compacting Velnelin's database. This may take a few moments, please wait...");

			try
			{	
				IPluginContext pluginContext = this.ConfigurationManager.PluginContext;
				IPersistenceProvider persistenceProv =
					pluginContext.GetPlugin<IPersistenceProvider>();
				persistenceProv.CompactAndRepairDatabase();
				shell.HideProgressMessage();
				shell.OperationInProgress = false;

				XtraMessageBox.Show( "Velnelin database compacted successfully", "Velnelin - Information", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information );
			}
			catch (Exception exc)
			{
				shell.HideProgressMessage();
				shell.OperationInProgress = false;

				// The exception's message is shown to the user; the exception is neither rethrown
				// nor logged.
				string text = string.Format( "Failed to compact Velnelin's database!\n\n{0}", exc.Message );
				XtraMessageBox.Show( text, "Velnelin - Error occurred while compacting database", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning );
			}
		}

		private void tabViews_DoubleClick(object sender, System.EventArgs e)
		{
		}

		/// <summary>
		/// Edits the channel of the selected tab; editCategoryPage returns early on a null page.
		/// </summary>
		private void OnEditCategory()
		{
			XtraTabPage page = this.tabViews.SelectedTabPage;
			editCategoryPage( page );
		}


		/// <summary>
		/// Edits the category behind a tab page. System categories are not edited here: the Compass
		/// one opens the Compass options, and any other shows an explanation. Other categories go
		/// through an ICategoryEditingController from the controller repository. On success, the
		/// tab's image and tooltip are refreshed, and its header too if it is the selected tab,
		/// before options are saved.
		/// </summary>
		private void editCategoryPage( XtraTabPage page )
		{
			if( page == null )
			{
				return;
			}
			Tupple<ICategory, IProviderContentView> tag = page.Tag as Tupple<ICategory, IProviderContentView>;
			if( tag == null )
			{
				return;
			}

			ICategory source_category = tag.First;

			// there's no alternative but to handle this here
			if ((source_category.CategoryFlags & CategoryFlags.System) != 0)
			{
				if (source_category.DataId == Category.CompassId)
				{
					ShowCompassOptions();
				}
				
				else
				{
					// the other pseudocategories cannot be edited, though
					XtraMessageBox.Show(this,
						"System channels cannot be edited. You can, however, create\r\n" +
						"your own channels by using the Channel Wizard from the toolbar\r\n" +
						"or from the 'Channels' menu.\r\n\r\n" +
						"You can also customize your current station by clicking on the\r\n" +
						"'Stations' drop-down menu and choosing 'Manage Stations...'",
						"Velnelin - Information",
						MessageBoxButtons.OK,
						MessageBoxIcon.Information);
				}
			}
			
			// pseudocategories are not editable
			else
			{
				IControllerRepository controllerRepository = configManager_.PluginContext.GetPlugin<IControllerRepository>();
				ICategoryEditingController editor = controllerRepository.CreateController<ICategoryEditingController>();
				editor.Initialize(source_category);
				editor.Shell = this;
			
				if (editor.Execute())
				{
					IContentDataProvider contentProvider = configManager_.PluginContext.GetPlugin<IContentDataProvider>();
					// The image is rebuilt from the content provider's current item counts.
					page.Image = GetPageImage(source_category, contentProvider.GetItemCounts());
					// The name and description may have changed: the tooltip and header follow.
					page.Tooltip = source_category.Name + " (double click to edit)" +
						(String.IsNullOrEmpty(source_category.Description) ? "" : "\r\n" + source_category.Description);
					// Only the selected tab's header is set to the new name; other tabs keep their
					// current text.
					if (page == tabViews.SelectedTabPage)
						page.Text = source_category.Name;
					SaveOptions();
				}
			}
		}

		/// <summary>
		/// Command hook that opens the full options dialog with null sender and arguments, which
		/// btnOptions_ItemClick does not read, and returns null.
		/// </summary>
		private object OnCustomizeViews(object sender, bool state, ICommandContext context)
		{
			btnOptions_ItemClick(null, null);
			return null;
		}

		/// <summary>
		/// Deletes the selected tab's channel after confirmation, and refuses system channels. Once
		/// confirmed, the category is deleted from the content provider, and the page is removed
		/// from every view, from pages_ and from the tab control before options are saved. An
		/// exception is logged, and the remaining steps are skipped.
		/// </summary>
		private void DeleteCurrentCategory()
		{
			XtraTabPage page = this.tabViews.SelectedTabPage;
			Tupple<ICategory, IProviderContentView> tag = page.Tag as Tupple<ICategory, IProviderContentView>;
			if( tag == null )
			{
				return;
			}

			ICategory category = tag.First;

			if ((category.CategoryFlags & CategoryFlags.System) != 0)
			{
				XtraMessageBox.Show(this,
					"System channels cannot be deleted. You can, however, customize\r\n" +
					"your current station and remove the channel from it, or create\r\n" +
					"a new one to your taste by clicking on the 'Stations' drop-down\r\n" +
					"menu and choosing 'Manage Stations...'",
					"Velnelin - Information",
					MessageBoxButtons.OK,
					MessageBoxIcon.Information);
				return;
			}

			// do last-minute sanity check
			// present a yes/no dialog
			string caption = "Velnelin Deletion Confirmation";
			string message = string.Format(
				"Are you sure you want to delete channel {0}?\r\n" +
				"This will also delete all topics in the channel and their events.\r\n\r\n" +
				"Note that this action cannot be undone.",
				category.Name);

			// Confirm returns settings that replace the stored ones; a Value of 0 in them cancels
			// the deletion.
			ConfirmationSettings.DeleteChannel.RememberText = "&Do not ask me again if I choose Yes";
			ConfirmationSettings.DeleteChannel = ConfirmationDialog.Confirm(
				this, ConfirmationSettings.DeleteChannel, caption, message);

			if (ConfirmationSettings.DeleteChannel.Value == 0)
				return;

			IContentDataProvider contentProvider = configManager_.PluginContext.GetPlugin<IContentDataProvider>();
			try
			{
				// Deletion comes first, so a failure here leaves the tabs and views as they were.
				contentProvider.Delete (category);

				foreach (TabView view in this.views_)
					view.Tabs.Remove (page);

				pages_.Remove (category.DataId);
				tabViews.TabPages.Remove (page);
				SaveOptions();
			}
			catch (Exception e)
			{
				BugTracker.Logger.ErrorFormat("Exception caught: {0}", e.ToString());
			}
		}

		/// <summary>
		/// Completes a drop using the target chosen by the last DragOver. For a drag of messages,
		/// only the first message goes to the category wizard. A web scrap can also go to RSS
		/// subscription, and anything else is passed to the current command processor.
		/// </summary>
		private void UIMainForm_DragDrop(object sender, DragEventArgs e)
		{
			IDraggedMessage draggedMessage = GetDraggedMessage(e);
			WebScrap draggedWebScrap = GetDraggedWebScrap(e);
			
			if (draggedMessage == null && draggedWebScrap == null)
				return;

			if (dragTargetItem != null)
			{
				IMessage message = null;
				if (draggedMessage != null)
					message = draggedMessage.Messages[0];
				
				if (dragTargetItem == btnCategoryWizard)
				{
					if (draggedMessage != null)
						ShowCategoryCreationWizard(message);
					else
						ShowCategoryCreationWizard(draggedWebScrap);
				}

				else if (dragTargetItem == btnSubscribeRSS && draggedWebScrap != null)
				{
					// The request handler is disposed as soon as the subscription call returns.
					using (ContactPartRequestHandler handler = new ContactPartRequestHandler (null, this))
						handler.SubscribeToRssFeed (draggedWebScrap.Url, draggedWebScrap.Title);
				}
				
				else if (currentCmdProcessor_ != null)
				{
					currentCmdProcessor_.DragDrop(dragTargetItem, e);
				}
			}
		}

		/// <summary>
		/// Left empty; all drag feedback is computed in DragOver.
		/// </summary>
		private void UIMainForm_DragEnter(object sender, DragEventArgs e)
		{
		}

		private void UIMainForm_DragLeave(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// Works out the drop target during a drag. It resets the effect and target, then descends
		/// from the form through GetChildAtPoint to the innermost control under the cursor. If that
		/// control is a bar, the link under the point decides the target. The category wizard
		/// accepts exactly one message or a web scrap, and the RSS button accepts a web scrap.
		/// Other links are offered to the current command processor, and any other control leaves
		/// the effect at None.
		/// </summary>
		private void UIMainForm_DragOver(object sender, DragEventArgs e)
		{
			// normalize the dragged message
			IDraggedMessage draggedMessage = GetDraggedMessage(e);
			WebScrap draggedWebScrap = GetDraggedWebScrap(e);
			
			// Data that is neither a message nor a scrap returns before the reset, so whatever
			// effect the event already carries stays unchanged.
			if (draggedMessage == null && draggedWebScrap == null)
				return ;
				
			e.Effect = DragDropEffects.None;
			this.dragTargetItem = null;

			// find the control at the point of the drag operation; use it as 
			// the owner of the context menu
			Control target_control = this;
			Control last_target_control = null;
			// e.X and e.Y are screen coordinates, so each step converts them to the current
			// control's client space before asking for its child.
			Point ptControl = new Point(e.X, e.Y);
			// the following seems like not really the way to go... but it works.
			do
			{
				last_target_control = target_control;
				// The loop ends when no child lies under the point; last_target_control then holds
				// the deepest control found.
				target_control = last_target_control.GetChildAtPoint(last_target_control.PointToClient(ptControl));
			}
			while (target_control != null);

			// if the control we ended up with is the bar, then we set the destination of the drop
			// event to be the toolbar, and the target item to be the command that it was over
			DevExpress.XtraBars.Controls.CustomBarControl bc = last_target_control as DevExpress.XtraBars.Controls.CustomBarControl;
			if (bc != null)
			{
				DevExpress.XtraBars.BarItemLink link = null;
				link = bc.GetLinkByPoint(ptControl);

				if (link != null)
				{
					// Example: two dragged messages over the wizard fail this test and also the
					// RSS branch, so they go to the command processor if one exists.
					if (link.Item == btnCategoryWizard && 
						((draggedMessage != null && draggedMessage.Messages.Length == 1) || 
						 draggedWebScrap != null))
					{
						this.dragTargetItem = btnCategoryWizard;
						e.Effect = DragDropEffects.Link;
					}

                    else if (link.Item == btnSubscribeRSS && draggedWebScrap != null)
                    {
                        dragTargetItem = btnSubscribeRSS;
                        e.Effect = DragDropEffects.Link;
                    }

					else if (currentCmdProcessor_ != null)
					{
						currentCmdProcessor_.DragOver(link.Item, e);
					}
				}
			}
		}
        #endregion

		#region Search
		/// <summary>
		/// These search handlers have empty bodies, so the events they receive have no effect here.
		/// </summary>
		private void itmSearch_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
		}

		private void popupSearch_EditValueChanged(object sender, EventArgs e)
		{
		}

		private void popupSearch_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
		}

		private void popupSearch_KeyUp(object sender, KeyEventArgs e)
		{
		}

		private void popupSearch_ParseEditValue(object sender, DevExpress.XtraEditors.Controls.ConvertEditValueEventArgs e)
		{
		}
		#endregion
	}
}
