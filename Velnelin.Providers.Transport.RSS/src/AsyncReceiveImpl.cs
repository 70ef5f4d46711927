/*
 * Fetches an RSS feed for one account as an abortable background operation and turns the chosen
 * items into messages, reporting progress through events. BeginOperation stores the caller's
 * cookie and passes OnReceive to the base async pattern. It wraps the returned result in a
 * TransportAsyncResult that points back to this object, and EndOperation collects the
 * ITransportResult. OnReceive downloads the feed once and indexes its items by GUID. An
 * AvailableMessagesChanged handler may then narrow the set, and FillMessage builds one message per
 * remaining ID. cookie_ and currentMessage_ are instance fields, so each operation should finish
 * before the next BeginOperation on the same instance.
 */
namespace Velnelin.Providers.Transport.RSS 
{
	/// <summary>
	/// Implementation of asynchronous receive over RSS protocol.
	/// </summary>
	internal class AsyncReceiveImpl : Velnelin.Core.AsyncPatternBase<Velnelin.Core.ITransportResult, Velnelin.Core.ITransportAccount>, IAsyncEndImplementor, Velnelin.Core.ITransportReceiveStatus, Velnelin.Core.ITransportStatusProvider
	{
		/// <summary>
		/// Message being built in the download loop; the finally block of OnReceive resets it to
		/// null.
		/// </summary>
		private Velnelin.Core.IMessage currentMessage_ = null;
		/// <summary>
		/// Attached to every status, availability and message event this instance raises, so
		/// subscribers can tell which request an event belongs to.
		/// </summary>
		private object cookie_ = null;

		#region IAsyncEndImplementor Members

		public Velnelin.Core.IAbortableAsyncResult BeginOperation(Velnelin.Core.ITransportAccount args, System.Threading.WaitCallback callback, object cookie)
		{
			// Set before Begin so that PostStatus calls from OnReceive already see this
			// operation's cookie.
			cookie_ = cookie;
			Velnelin.Core.IAbortableAsyncResult r = base.Begin(new Velnelin.Core.SyncOperationEventHandler<Velnelin.Core.ITransportResult, Velnelin.Core.ITransportAccount>(OnReceive), args, callback, cookie);
			// The wrapper keeps a reference to this implementor alongside the base result, so a
			// holder of the result can reach EndOperation.
			TransportAsyncResult tar = new TransportAsyncResult(r, this);
			return tar;
		}

		public Velnelin.Core.ITransportResult EndOperation(Velnelin.Core.IAbortableAsyncResult result)
		{
			return base.End(result);
		}

		private static bool ShouldAbort(Velnelin.Core.IAsyncOperationControl control)
		{
			return control.ShouldAbort;
		}

		/// <summary>
		/// Registered in OnReceive as the abort completion handler, with the Rss component passed
		/// in as its state.
		/// </summary>
		private void OnAborted(object state)
		{
			nsoftware.IPWorks.Rss rss = state as nsoftware.IPWorks.Rss;

			try
			{
			}
			catch
			{
				// ignore
			}
		}

		/// <summary>
		/// Every return path first posts Start and then one final status: Failed for a wrong
		/// account type, cancellation or an exception, and Normal otherwise.
		/// </summary>
		private Velnelin.Core.ITransportResult OnReceive(Velnelin.Core.ITransportAccount account, Velnelin.Core.IAsyncOperationControl control)
		{
			PostStatus(Velnelin.Core.TransportStatus.Start, "Starting");

			Velnelin.Core.TransportResult result = new Velnelin.Core.TransportResult();
			// Only RSS accounts carry the Server URL needed here; any other account type fails
			// before any network work.
			Velnelin.Core.IRSSTransportAccount account_ = account as Velnelin.Core.IRSSTransportAccount;

			if (account_ == null)
			{
				result.GeneralFailureReason = "The provider cannot process this type of transport account";
				PostStatus(Velnelin.Core.TransportStatus.Failed, result.GeneralFailureReason);
				return result;
			}

			//Will perform the actions of the RSS object
			nsoftware.IPWorks.Rss R = new nsoftware.IPWorks.Rss();

			/* Store aside ability to abort */
			control.SetAbortCompletionHandler(new Velnelin.Core.OperationAbortHandler(OnAborted), (object) R);

			try
			{
				// Checked before GetFeed so an operation aborted early never fetches the feed.
				if (ShouldAbort(control))
				{
					result = new Velnelin.Core.TransportResult();
					result.GeneralFailureReason = "Cancelled";
					PostStatus(Velnelin.Core.TransportStatus.Failed, result.GeneralFailureReason);
					return result;
				}

				R.GetFeed(account_.Server);

				// An empty feed counts as success, with no messages added.
				if (R.ItemCount == 0 )
				{
					result.GeneralSuccessReason = "No new messages";
					PostStatus(Velnelin.Core.TransportStatus.Normal, result.GeneralSuccessReason);
					return result;
				}

				//determine which ones to download
				System.Collections.Generic.Dictionary<string, int> hash = new System.Collections.Generic.Dictionary<string, int>();
				for (int i = 0; i < R.ItemCount; i++ )
				{
					// The item arrays of the Rss component are read from index 1, so the loop maps
					// i = 0..ItemCount-1 to 1..ItemCount. If two items share a GUID, the later
					// index overwrites the earlier one; for example, items 2 and 5 with the same
					// GUID keep 5.
					hash[R.ItemGuid[i+1]] = i+1;
				}

				// By default every GUID in the feed is retrieved.
				Velnelin.Core.IStringCollection ids = new Velnelin.Core.StringCollection(hash.Keys);
				if (this.AvailableMessagesChanged != null)
				{
					Velnelin.Core.AvailableMessagesEventArgs e = new Velnelin.Core.AvailableMessagesEventArgs(cookie_, ids);
					AvailableMessagesChanged(this, e);
					// A handler may replace the list with a subset, or with IDs of its choosing;
					// leaving RetrieveIds null keeps all IDs.
					if (e.RetrieveIds != null)
					{
						ids = e.RetrieveIds;
					}
				}

				int successes = 0;
				int failures = 0;

				/* Download individual messages */
				foreach(string id in ids)
				{
					if (ShouldAbort(control))
					{
						// The fresh result drops any messages already added, so a cancelled run
						// reports only "Cancelled".
						result = new Velnelin.Core.TransportResult();
						result.GeneralFailureReason = "Cancelled";
						PostStatus(Velnelin.Core.TransportStatus.Failed, result.GeneralFailureReason);
						return result;
					}

					// IDs returned by a handler that do not appear in this feed are skipped and
					// counted as failures.
					if (!hash.ContainsKey(id))
					{
						// it's a problem
						failures++;
						continue;
					}

					try
					{
						/* Fill in the message details. */
						currentMessage_ = new Velnelin.Core.Message();

						currentMessage_.AccountId = account.Id;

						currentMessage_.Sender = new Velnelin.Core.MessageRecipient(account_.Server, R.ChannelTitle);
						FillMessage(currentMessage_, R, hash[id]);
						successes++;
						// Rewritten on each success, so after three messages it reads "Retrieved 3
						// message(s)".
						result.GeneralSuccessReason = string.Format("Retrieved {0} message(s)", successes);
						result.AddSuccess(currentMessage_);

							
						if (this.MessageReceived != null)
						{
							// Subscriber exceptions are logged and swallowed, so a failing handler
							// does not stop the remaining downloads.
							try
							{
								MessageReceived(this, new Velnelin.Core.MessageProcessedEventArgs(cookie_, currentMessage_));
							}
							catch (System.Exception ex)
							{
								Velnelin.Core.BugTracker.Logger.ErrorFormat("Exception caught: {0}", new object[] {ex.ToString()});
								System.Diagnostics.Debug.Write(ex.Message);
							}
						}
					}
					catch (System.Exception ex)
					{
						// Any other error while building a message ends the run. The messages
						// already added stay in the result, but the result now carries a failure
						// reason.
						Velnelin.Core.BugTracker.Logger.ErrorFormat("Exception caught: {0}", new object[] {ex.ToString()});
						result.GeneralFailureReason = ex.Message;
						PostStatus(Velnelin.Core.TransportStatus.Failed, ex.Message);
						System.Diagnostics.Debug.Write(ex.Message);
						return result;
					}
				}

				PostStatus(Velnelin.Core.TransportStatus.Normal, "Completed");
				return result;
			}
			catch (System.Exception ex)
			{
				// Errors outside the per-message block, such as from GetFeed, replace the result
				// with a new failed one.
				Velnelin.Core.BugTracker.Logger.ErrorFormat("Exception caught: {0}", new object[] {ex.ToString()});
				result = new Velnelin.Core.TransportResult();
				result.GeneralFailureReason = ex.Message;
				PostStatus(Velnelin.Core.TransportStatus.Failed, ex.Message);
				System.Diagnostics.Debug.Write(ex.Message);
				return result;
			}
			finally
			{
				// Runs on every return, including the early cancel returns. The abort handler is
				// cleared before the component is disposed so that an abort no longer receives it.
				control.SetAbortCompletionHandler(null, null);
				R.Dispose();
				R = null;
				currentMessage_ = null;
			}
		}

		/// <summary>
		/// Does nothing when there are no subscribers.
		/// </summary>
		private void PostStatus(Velnelin.Core.TransportStatus transportStatus, string message)
		{
			if (TransportStatusChanged != null)
			{
				TransportStatusChanged(this, new Velnelin.Core.TransportStatusEventArgs(cookie_, transportStatus, message));
			}
		}

		/// <summary>
		/// Method fills in the message with the appropriate values from the RSS object
		/// at the index provided.
		/// </summary>
		/// <param name="msg"></param>
		/// <param name="rss"></param>
		/// <param name="index"></param>
		private void FillMessage(Velnelin.Core.IMessage msg, nsoftware.IPWorks.Rss rss, int index)
		{
			// an item without a date is dated when it arrives, instead of failing the whole feed
			msg.DateSent = rss.ItemPubDate[index].Length > 0 ? Velnelin.Core.Rfc822DateTime.FromString(rss.ItemPubDate[index]) : System.DateTime.Now;
			// DateReceived is always the local time at which this message was built.
			msg.DateReceived = System.DateTime.Now;
			// The feed GUID doubles as the UIDL, the same key used by the hash in OnReceive.
			msg.UIDL = rss.ItemGuid[index];
			msg.Subject = rss.ItemTitle[index];
			msg.From = new Velnelin.Core.MessageRecipient(rss.ItemAuthor[index]);
			// SecurityElement.Escape replaces <, >, &, " and ' with XML entities, so the link
			// cannot close the href attribute early.
			string link = System.Security.SecurityElement.Escape(rss.ItemLink[index]);
			// The body is the item description followed by a line break and the link, shown both
			// as the target and as the visible text.
			msg.Contents.Add(Velnelin.Core.MessageContent.CreateHtml("<BODY>" + rss.ItemDescription[index] + "<br><a href=\"" + link + "\">" + link + "</a></BODY>"));
		}

		public event System.EventHandler<Velnelin.Core.AvailableMessagesEventArgs> AvailableMessagesChanged;
		public event System.EventHandler<Velnelin.Core.MessageProcessedEventArgs> MessageReceived;
		public event System.EventHandler<Velnelin.Core.TransportStatusEventArgs> TransportStatusChanged;
		public event System.EventHandler<Velnelin.Core.AuthenticationRequiredEventArgs> AuthenticationRequired;

		#endregion
	}

}
