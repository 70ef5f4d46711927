/*
 * Sends a batch of mail messages over SMTP as an abortable background operation. BeginOperation
 * records the caller's cookie and hands OnSend to the async base; EndOperation returns what OnSend
 * produced, which is null on success or a TransportResult with GeneralFailureReason set. OnSend
 * checks the account, may first log in to the incoming POP server and disconnect, then opens one
 * SMTP connection for all messages. For each message it builds the headers, the HTML body and
 * temp-file attachments, sends it and raises MessageSent. Every network phase registers the active
 * client with SetAbortCompletionHandler so an abort can interrupt it, and clears the registration
 * in a finally block.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;
using Velnelin.Core;
using Velnelin.Core.Configuration;
using HtmlAgilityPack;
using log4net;
using nsoftware.IPWorksSSL;

namespace Velnelin.Providers.Transport.Mail
{
	/// <summary>
	/// Runs the send on the pattern base and reports progress through three events, each carrying
	/// the cookie from the latest BeginOperation.
	/// </summary>
	internal class AsyncSendImpl : AsyncPatternBase< ITransportResult, SendArguments >, IAsyncEndImplementor, ITransportSendStatus
	{
		/// <summary>
		/// Handlers raised once for each message whose Send call returned without an exception.
		/// </summary>
		private EventHandler<MessageProcessedEventArgs> messageSent_;
		/// <summary>
		/// Handlers reached only through PostStatus.
		/// </summary>
		private EventHandler<TransportStatusEventArgs> transportStatusChanged_;
		/// <summary>
		/// Raised at most once per send, before any connection, with the UIDLs of the messages that
		/// will be sent.
		/// </summary>
		private EventHandler<AvailableMessagesEventArgs> availableMessagesChanged_;
		/// <summary>
		/// Cache behind the MessageProvider property; it stays null until the first save or load.
		/// </summary>
		private IMessageDataProvider messageProvider_;

		/// <summary>
		/// Passes OnSend to Begin as the synchronous body and wraps the returned result together
		/// with this instance.
		/// </summary>
		public IAbortableAsyncResult BeginOperation(SendArguments args, WaitCallback callback, object cookie)
		{
			// Stored before Begin so that every event raised by OnSend carries the cookie of this
			// call.
			cookie_ = cookie;

			IAbortableAsyncResult sendResult = Begin(new SyncOperationEventHandler<ITransportResult, SendArguments>(OnSend), args, callback, cookie);
			return new TransportAsyncResult(sendResult, this);
		}

		public ITransportResult EndOperation(IAbortableAsyncResult result)
		{
			return End( result );
		}

		/// <summary>
		/// Polled before each blocking step, so a cancel takes effect at the next check rather than
		/// immediately.
		/// </summary>
		private static bool ShouldAbort(IAsyncOperationControl control)
		{
			return control.ShouldAbort;
		}

		/// <summary>
		/// Abort callback; state is whichever client was last registered with
		/// SetAbortCompletionHandler. A Pops or Htmlmailers client is interrupted and any exception
		/// from Interrupt is discarded; any other state does nothing.
		/// </summary>
		private void OnAborted(object state)
		{
			Pops popReceiver = state as Pops;
			if (popReceiver != null)
			{
				try
				{
					popReceiver.Interrupt();
				}
				catch
				{
				}

				return;
			}

			Htmlmailers htmlmailers = state as Htmlmailers;
			if (htmlmailers != null)
			{
				try
				{
					htmlmailers.Interrupt();
				}
				catch
				{
				}

				return;
			}
		}

		/// <summary>
		/// Each failure or cancel path posts Idle with the reason and returns a TransportResult at
		/// once, so later messages in the batch are not attempted.
		/// </summary>
		private ITransportResult OnSend(SendArguments args, IAsyncOperationControl control)
		{
			PostStatus(TransportStatus.Active, "Started");

			IMessageCollection messages = args.messages;

			// The list is built only when someone subscribes. It skips Remote-flagged messages,
			// the same ones the send loop skips.
			if (availableMessagesChanged_ != null)
			{
				StringCollection availableMessagesList = new StringCollection();

				foreach (IMessage msg in Utility.Enumerate(messages))
				{
					if ((msg.MessageFlags & MessageFlags.Remote) != 0) continue;
					availableMessagesList.Add(msg.UIDL);
				}

			    // A cancel seen here returns before any connection is made.
			    if (ShouldAbort(control))
				{
					TransportResult canceledResult = new TransportResult();
					canceledResult.GeneralFailureReason = "Cancelled";
					PostStatus(TransportStatus.Idle, canceledResult.GeneralFailureReason);
					return canceledResult;
				}

				availableMessagesChanged_(this, new AvailableMessagesEventArgs(cookie_, availableMessagesList));
			}

			ITransportAccount account = args.account;

			// Any other account type fails before anything is sent.
			if (!(account is IMailTransportAccount))
			{
				TransportResult errorResult = new TransportResult();

				errorResult.GeneralFailureReason = "The provider cannot process this type of transport account";
				PostStatus(TransportStatus.Idle, errorResult.GeneralFailureReason);
				return errorResult;
			}

			IMailTransportAccount imap4ta = (IMailTransportAccount)account;
			// Only SMTP outgoing servers are handled; anything else returns a failure result.
			if (!(imap4ta.OutgoingServer is ISMTPMailServer))
			{
				TransportResult errorResult = new TransportResult();

				errorResult.GeneralFailureReason = "The provider works only with SMTP mail servers";
				PostStatus(TransportStatus.Idle, errorResult.GeneralFailureReason);
				return errorResult;
			}

			ISMTPMailServer outgoingServer = (ISMTPMailServer

				)imap4ta.OutgoingServer;

			//authenticate with pops
			if (outgoingServer.AuthenticationInfo is IPBSAuthentication)
			{
				// Requires the incoming server's authentication to be IPlainAuthentication,
				// because the direct cast throws for any other type.
				IPlainAuthentication iPlainAuthentication1 = (IPlainAuthentication)imap4ta.IncomingServer.AuthenticationInfo;
				// This POP session only connects and disconnects before SMTP starts; no mail is
				// read from it.
				Pops popReceiver = new Pops();
				//allow for a premature abort, while we are connected            									
				control.SetAbortCompletionHandler(OnAborted, popReceiver);
				try
				{
					popReceiver.MailServer = imap4ta.IncomingServer.Address;
					popReceiver.MailPort = imap4ta.IncomingServer.Port;

					popReceiver.User = iPlainAuthentication1.User;
					popReceiver.Password = iPlainAuthentication1.Pass;

					// UseSSL false means no TLS; true lets the component pick the start mode
					// automatically.
					if (imap4ta.IncomingServer.UseSSL == false)
					{
						popReceiver.SSLStartMode = PopsSSLStartModes.sslNone;
					}
					else
					{
						popReceiver.SSLStartMode = PopsSSLStartModes.sslAutomatic;
					}

					try
					{
						// Last cancel check before the blocking POP connect.
						if (ShouldAbort(control))
						{
							TransportResult canceledResult = new TransportResult();
							canceledResult.GeneralFailureReason = "Cancelled";
							PostStatus(TransportStatus.Idle, canceledResult.GeneralFailureReason);
							return canceledResult;
						}

						popReceiver.Connect();
					}
					catch (Exception exc1)
					{
						// A failed POP login ends the whole send with the exception message,
						// before SMTP is tried.
						BugTracker.Logger.ErrorFormat("Exception caught: {0}", exc1.ToString());
						TransportResult errorResult = new TransportResult();

						errorResult.GeneralFailureReason = exc1.Message;
						PostStatus(TransportStatus.Idle, errorResult.GeneralFailureReason);
						return errorResult;
					}
				}
				finally
				{
					// Runs on every exit, including the early returns above. The abort
					// registration is cleared first so a late abort cannot reach a client that is
					// about to be disposed.
					control.SetAbortCompletionHandler(null, null);

					if (popReceiver.Connected)
					{
						try
						{
							popReceiver.Disconnect();
						}
						catch (Exception exc2)
						{
							BugTracker.Logger.ErrorFormat("Exception caught: {0}", exc2.ToString());
						}
					}
					popReceiver.Dispose();
				}
			}

			// One SMTP client and connection is shared by every message in the batch.
			Htmlmailers smtpSender = new Htmlmailers();

			smtpSender.MailServer = outgoingServer.Address;
			smtpSender.MailPort = outgoingServer.Port;

			if (outgoingServer.UseSSL == false)
			{
				smtpSender.SSLStartMode = HtmlmailersSSLStartModes.sslNone;
			}
			else
			{
				smtpSender.SSLStartMode = HtmlmailersSSLStartModes.sslAutomatic;
			}

			// Plain authentication uses its own credentials. Reuse-other borrows the incoming
			// server's credentials, or leaves none when there is no incoming server.
			IServerAuthentication serverAuthentication = null;
			if (outgoingServer.AuthenticationInfo is IPlainAuthentication)
			{
				serverAuthentication = outgoingServer.AuthenticationInfo;
			}

			if (outgoingServer.AuthenticationInfo is IReuseOtherAuthentication)
			{
				if (imap4ta.IncomingServer != null)
				{
					serverAuthentication = imap4ta.IncomingServer.AuthenticationInfo;
				}
			}

			// Only plain credentials are applied. In every other case User and Password stay unset
			// and the connection is made without login.
			if ((serverAuthentication != null) && (serverAuthentication is IPlainAuthentication))
			{
				smtpSender.User = ((IPlainAuthentication)serverAuthentication).User;
				smtpSender.Password = ((IPlainAuthentication)serverAuthentication).Pass;
			}

			// Lets an abort interrupt a connect that is still blocking.
			control.SetAbortCompletionHandler(OnAborted, smtpSender);
			try
			{
				try
				{
					// Cancel check just before the blocking SMTP connect.
					if (ShouldAbort(control))
					{
						TransportResult canceledResult = new TransportResult();
						canceledResult.GeneralFailureReason = "Cancelled";
						PostStatus(TransportStatus.Idle, canceledResult.GeneralFailureReason);
						return canceledResult;
					}

					smtpSender.Connect();
				}
				catch (Exception exc1)
				{
					BugTracker.Logger.ErrorFormat("Exception caught: {0}", exc1.ToString());
					TransportResult errorResult = new TransportResult();

					errorResult.GeneralFailureReason = exc1.Message;
					PostStatus(TransportStatus.Idle, errorResult.GeneralFailureReason);
					return errorResult;
				}
			}
			finally
			{
				control.SetAbortCompletionHandler(null, null);
			}

			// Registered again for the send loop, so an abort can interrupt a Send that is in
			// progress.
			control.SetAbortCompletionHandler(OnAborted, smtpSender);
			try
			{
				// Cancel is checked before each message and again just before Send.
				foreach (IMessage m in Utility.Enumerate(messages))
				{
					if (ShouldAbort(control))
					{
						TransportResult canceledResult = new TransportResult();
						canceledResult.GeneralFailureReason = "Cancelled";
						PostStatus(TransportStatus.Idle, canceledResult.GeneralFailureReason);
						return canceledResult;
					}

					// Remote-flagged messages are skipped after the cancel check, matching the
					// UIDL list built earlier.
					if ((m.MessageFlags & MessageFlags.Remote) != 0) continue;

					// Reset for each message, because the headers below are appended. Without the
					// reset, the headers of earlier messages would accumulate.
					smtpSender.OtherHeaders = "";

					// Each list is comma-joined; a null collection gives an empty list.
					smtpSender.SendTo = CreateRecipientList(m.To);
					smtpSender.Cc = CreateRecipientList(m.Cc);
					smtpSender.BCc = CreateRecipientList(m.Bcc);

					smtpSender.Subject = m.Subject;

					IMessageContentCollection contents = m.Contents;
					// Only the first content part is sent, as the HTML body, after images that are
					// not http or https have been blanked.
					if (contents.Count > 0)
					{
						string msgData = contents[0].Data;

						msgData = RemoveAllInlineImages(msgData);
						smtpSender.MessageHTML = msgData;
					}
					else
					{
						// Both bodies are cleared, so nothing of the previous message is sent.
						smtpSender.MessageHTML = String.Empty;
						smtpSender.MessageText = String.Empty;
					}

					// The message id is read from the client and wrapped in angle brackets, for
					// example abc@host becomes <abc@host>.
					smtpSender.From = m.From.EmailAddress;

					m.MessageId = string.Format("<{0}>", smtpSender.MessageId);

					try
					{
						// A failed save is ignored so that the send still goes ahead.
						MessageProvider.Save(m); //save this because on failure we need the messageId
					}
					catch (Exception)
					{
					}

					if (!string.IsNullOrEmpty(m.InResponseTo))
					{
						// Each header that is added ends with CRLF so that the headers appended
						// after it start on a new line.
						smtpSender.OtherHeaders += String.Format("In-Reply-To: {0}\r\n", m.InResponseTo);
					}

					// An empty account reply address makes replies go to the sender address.
					if (imap4ta.ReplyAddress.Length > 0)
					{
						smtpSender.ReplyTo = imap4ta.ReplyAddress;
					}
					else
					{
						smtpSender.ReplyTo = smtpSender.From;
					}

					string x_nah_id = String.Format("X-Velnelin-Id: {0}", Utility.IdToString(ConfigurationManager.Instance.Identity.Id));
					string x_nah_ver = String.Format("X-Velnelin-Ver: {0}", Utility.GetBuildInfo().BuildVersionString);

					// The two identity headers are joined by CRLF with none after the last one.
					// With a reply id the result is "In-Reply-To: <x>\r\nX-Velnelin-Id:
					// …\r\nX-Velnelin-Ver: …".
					smtpSender.OtherHeaders += string.Format("{0}\r\n{1}", x_nah_id, x_nah_ver);

					int attachCount = m.Attachments.Count;

					// Holds only the attachments that were written and added, so the finally block
					// deletes exactly those.
					List<string> tempFiles = new List<string>();

					if (attachCount > 0)
					{
						string tempFolder = Path.GetTempPath();

						for (int i = 0; i < attachCount; i++)
						{
							IMessageAttachment att = m.Attachments[i];
							if (att == null) continue;

							// GetFileName drops any directory part; a name given as reports\q1.pdf
							// is written as q1.pdf directly in the temp folder.
							string tempPath = Path.Combine(tempFolder, Path.GetFileName(att.FileName ?? String.Empty));
							try
							{
								// The resolved parent must equal the temp folder, compared
								// case-insensitively and without trailing separators. Otherwise
								// the IOException is caught below and that attachment is skipped.
								string tempDir = Path.GetDirectoryName(Path.GetFullPath(tempPath));
								if (!String.Equals(tempDir, Path.GetFullPath(tempFolder).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar), StringComparison.OrdinalIgnoreCase))
								{
									throw new IOException(String.Format("Invalid attachment file name: {0}", att.FileName));
								}

								using (FileStream stm = new FileStream(tempPath, FileMode.Create))
								{
									// Load fills att.Data, and the finally block clears it after
									// writing so the bytes are not kept on the attachment.
									MessageProvider.Load(att);
									try
									{
										stm.Write(att.Data, 0, att.Data.Length);
										stm.Close();
									}
									finally
									{
										att.Data = null;
									}
								}

								smtpSender.AddAttachment(tempPath);

								tempFiles.Add(tempPath);
							}
							catch (Exception exc)
							{
								// A failed attachment is logged and skipped; the message is still
								// sent without it.
								BugTracker.Logger.ErrorFormat("Exception caught: {0}", exc.ToString());
							}
						}
					}
					try
					{
						// Cancel check after the message is fully built but before Send.
						if (ShouldAbort(control))
						{
							TransportResult canceledResult = new TransportResult();
							canceledResult.GeneralFailureReason = "Cancelled";
							PostStatus(TransportStatus.Idle, canceledResult.GeneralFailureReason);
							return canceledResult;
						}
						smtpSender.Send();

						// Raised only after Send returns, so subscribers never see a message that
						// failed.
						if (messageSent_ != null)
						{
							messageSent_(this, new MessageProcessedEventArgs(cookie_, m));
						}
					}
					catch (Exception exc)
					{
						// A send error stops the batch. Messages sent earlier stay sent, and the
						// failure text includes the exception message.
						BugTracker.Logger.ErrorFormat("Exception caught: {0}", exc.ToString());
						TransportResult errorResult = new TransportResult();

						errorResult.GeneralFailureReason = String.Format("Error sending message: {0}", exc.Message);
						PostStatus(TransportStatus.Idle, errorResult.GeneralFailureReason);
						return errorResult;
					}
					finally
					{
						// Runs on success, on failure and on the cancel return, so temp files
						// never outlive the message.
						foreach (string s in tempFiles)
						{
							try
							{
								if (System.IO.File.Exists(s))
								{
									System.IO.File.Delete(s);
								}
							}
							catch (Exception exc)
							{
								BugTracker.Logger.ErrorFormat("Exception caught: {0}", exc.ToString());
							}
						}
					}
				} //foreach(...)
			}
			finally
			{
				// Clears the abort target and disconnects on every exit from the loop. A
				// disconnect error is only logged.
				control.SetAbortCompletionHandler(null, null);

				if (smtpSender.Connected)
				{
					try
					{
						smtpSender.Disconnect();
					}
					catch (Exception exc2)
					{
						BugTracker.Logger.ErrorFormat("Exception caught: {0}", exc2.ToString());
					}
				}
			}

			// Reached only when every message was sent or skipped.
			PostStatus(TransportStatus.Completed, "Completed");

			return null; //null means no error
		}

		/// <summary>
		/// Any exception from the HTML processing is logged and the input is returned unchanged. A
		/// null input fails on html.Length and is returned as null.
		/// </summary>
		private static string RemoveAllInlineImages(string html)
		{
			try
			{
				return RemoveAllInlineImagesImpl(html);
			}
			catch (Exception exc)
			{
				BugTracker.Logger.ErrorFormat("Exception caught: {0}", exc.ToString());
				return html;
			}
		}

		private static string RemoveAllInlineImagesImpl(string html)
		{
			HtmlDocument doc = new HtmlDocument();

			//Apply this tranformation, because sometimes the html may be badly formed. This
			//basically ensures correct text form
			doc.LoadHtml(html);
			doc.OptionOutputOriginalCase = false; //first pass to fix code: names written lower case

			StringBuilder sb = new StringBuilder(html.Length);
			StringWriter sw = new StringWriter(sb);

			doc.Save(sw);
			html = sb.ToString();

			//Reload the html with the now improved version

			doc = new HtmlDocument();
			doc.LoadHtml(html);

			HtmlNodeCollection imgs = doc.DocumentNode.SelectNodes("//img");
			if (imgs != null) //maybe no matches
			{
				// The document is saved a second time only if some src changed; otherwise the
				// output of the normalizing pass is returned.
				bool imgsConverted = false;

				foreach (HtmlNode n in imgs)
				{
					HtmlAttribute at = n.Attributes["src"];
					if (at != null)
					{
						string srcval = at.Value;
						if (!srcval.StartsWith("http:", StringComparison.InvariantCultureIgnoreCase) &&
							!srcval.StartsWith("https:", StringComparison.InvariantCultureIgnoreCase))
						{
							at.Value = "";
							imgsConverted = true;
						}
					}
				}

				if (imgsConverted)
				{
					//SW is owned by the sb builder, so if you modify it, bad things happen!
					sb.Length = 0;
					// The builder is emptied before the second save, so the result holds only the
					// rewritten document.
					sw = new StringWriter(sb);

					doc.Save(sw);
					html = sb.ToString();
				}
			}

			return html;
		}

		/// <summary>
		/// A null collection gives "". Otherwise the addresses are joined with commas and no
		/// spaces, for example "a@x,b@y". An empty collection gives "".
		/// </summary>
		private string CreateRecipientList(IMessageRecipientCollection recipients)
		{
			if (recipients == null)
				return "";

			StringBuilder sb = new StringBuilder();

			foreach (IMessageRecipient r in recipients)
			{
				if (sb.Length != 0)
				{
					sb.Append(",");
				}

				sb.Append(r.EmailAddress);
			}

			return sb.ToString();
		}

		/// <summary>
		/// Does nothing without subscribers; otherwise passes the current cookie with the status.
		/// </summary>
		private void PostStatus(TransportStatus transportStatus, string message)
		{
			if (transportStatusChanged_ != null)
			{
				transportStatusChanged_(this, new TransportStatusEventArgs(cookie_, transportStatus, message));
			}
		}

		#region ISentQueue Members

		/// <summary>
		/// With MethodImplOptions.Synchronized, add and remove lock on this instance, so concurrent
		/// subscriptions do not overwrite each other; the same holds for the two events below.
		/// </summary>
		public event EventHandler<MessageProcessedEventArgs> MessageSent
		{
			[MethodImpl(MethodImplOptions.Synchronized)]

			add
			{
				messageSent_ += value;
			}

			[MethodImpl(MethodImplOptions.Synchronized)]

			remove
			{
				messageSent_ -= value;
			}
		}

		#endregion

		#region ITransportStatusProvider Members

		public event EventHandler<TransportStatusEventArgs> TransportStatusChanged
		{
			[MethodImpl(MethodImplOptions.Synchronized)]

			add
			{
				transportStatusChanged_ += value;
			}

			[MethodImpl(MethodImplOptions.Synchronized)]

			remove
			{
				transportStatusChanged_ -= value;
			}
		}

		#endregion

		#region ITransportSendStatus Members

		public event EventHandler<AvailableMessagesEventArgs> AvailableMessagesChanged
		{
			[MethodImpl(MethodImplOptions.Synchronized)]

			add
			{
				availableMessagesChanged_ += value;
			}

			[MethodImpl(MethodImplOptions.Synchronized)]

			remove
			{
				availableMessagesChanged_ -= value;
			}
		}

		#endregion

		/// <summary>
		/// Overwritten by each BeginOperation and read by every event raised afterwards.
		/// </summary>
		private object cookie_ = null;

		/// <summary>
		/// The plugin is looked up on first use and then cached. If the lookup returns null, it is
		/// repeated on the next access.
		/// </summary>
		private IMessageDataProvider MessageProvider
		{
			get
			{
				if (messageProvider_ == null)
				{
					messageProvider_ =
						ConfigurationManager.Instance.PluginContext.GetPlugin<IMessageDataProvider>();
				}
				return messageProvider_;
			}
		}

	}

}
