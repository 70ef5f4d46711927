/*
 * Runs one POP3 receive pass as an asynchronous operation. BeginOperation queues OnReceive through
 * the base async pattern and wraps the handle in a TransportAsyncResult, and EndOperation finishes
 * it through the base End. OnReceive checks the account, connects, fills messageIds_ through the
 * message-list event and lets AvailableMessagesChanged narrow the list. It then retrieves each
 * message, building it from header events into currentMessage_ and finishing it in FillMessage.
 * Progress, authentication requests and finished messages go out through the four events. The
 * fields hold the state of the receive in progress and are shared between OnReceive and the
 * component's event handlers.
 */
using System;
using System.Threading;
using Velnelin.Core;
using nsoftware.IPWorksSSL;
using log4net;
using System.Collections.Generic;

namespace Velnelin.Providers.Transport.Mail
{
    /// <summary>
    /// Summary description for AsyncReceiveImpl.
    /// </summary>
    class AsyncReceiveImpl : AsyncPatternBase<ITransportResult, ITransportAccount>, IAsyncEndImplementor, ITransportReceiveStatus, ITransportStatusProvider
    {
        /// <summary>
        /// Maps each server UID reported during ListMessageUIDs to its message number for this
        /// session; pop_OnMessageList fills it, and the receive loop uses it both to skip unknown
        /// ids and to set MessageNumber before Retrieve.
        /// </summary>
        Dictionary<string, int> messageIds_ = new Dictionary<string, int>();
        /// <summary>
        /// Message being assembled while Retrieve runs; pop_OnHeader ignores header events while it
        /// is null, and the finally block in OnReceive clears it again.
        /// </summary>
        IMessage currentMessage_ = null;
        /// <summary>
        /// Name of the header held back until the next header begins, so that folded continuation
        /// lines can still be appended before MessageHeader.ProcessHeader sees it.
        /// </summary>
        string lastHeaderKey_ = "";
        /// <summary>
        /// Value of the held-back header, extended by continuation lines; it is reset to empty
        /// before each message is retrieved.
        /// </summary>
        string lastHeaderValue_ = "";
        /// <summary>
        /// Cookie passed to BeginOperation; every event raised by this class carries it, so
        /// listeners can tell which operation raised them.
        /// </summary>
        object cookie_ = null;

        #region IAsyncService Members

        /// <summary>
        /// Stores the cookie before the operation starts, so the first status event already carries
        /// it. The base handle is then wrapped together with this instance.
        /// </summary>
        public IAbortableAsyncResult BeginOperation(ITransportAccount args, WaitCallback callback, object cookie)
        {
            this.cookie_ = cookie;
            IAbortableAsyncResult base_result = this.Begin(new SyncOperationEventHandler<ITransportResult, ITransportAccount>(OnReceive), args, callback, cookie);
            return new TransportAsyncResult(base_result, this);
        }

        public ITransportResult EndOperation(IAbortableAsyncResult result)
        {
            return End(result);
        }

        #endregion

        #region IAsyncOperationProvider Members

        static bool ShouldAbort(IAsyncOperationControl control)
        {
            return control.ShouldAbort;
        }

        /// <summary>
        /// Abort handler that OnReceive registers with the Pops component as its state. It asks the
        /// component to interrupt its current call, and any exception from Interrupt is swallowed
        /// because the operation is already being stopped.
        /// </summary>
        void OnAborted(object state)
        {
            Pops message = state as Pops;
            if (message != null)
            {
                try
                {
                    message.Interrupt();
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Failures are reported in the returned TransportResult rather than thrown. Validation
        /// failures, cancellation and connection or listing errors set GeneralFailureReason and
        /// post an Error status.
        /// </summary>
        ITransportResult OnReceive(ITransportAccount account, IAsyncOperationControl control)
        {
            TransportResult result = new TransportResult();
            PostStatus(TransportStatus.Connecting, "Started");

            // Each precondition (a mail account, a POP3 incoming server, plain authentication
            // info) returns early, before any connection object is created.
            if (!(account is IMailTransportAccount))
            {
                result.GeneralFailureReason = "The provider cannot process this type of transport account";
                PostStatus(TransportStatus.Error, result.GeneralFailureReason);
                return result;
            }
            
            IMailTransportAccount mailAccount = (IMailTransportAccount)account;
            if (!(mailAccount.IncomingServer is IPOP3MailServer))
            {
                result.GeneralFailureReason = "The provider works only with POP3 mail servers";
                PostStatus(TransportStatus.Error, result.GeneralFailureReason);
                return result;
            }
            IPOP3MailServer pop3Server = (IPOP3MailServer)mailAccount.IncomingServer;
            if (pop3Server.AuthenticationInfo == null)
            {
                result.GeneralFailureReason = "The provider works only with POP3 plain authentication";
                PostStatus(TransportStatus.Error, result.GeneralFailureReason);
                return result;
            }
            IPlainAuthentication plainAuth = pop3Server.AuthenticationInfo;
            Pops  pop = new nsoftware.IPWorksSSL.Pops();
            // Registers the component as the abort state so that an abort arriving during a
            // blocking call reaches OnAborted; the finally block unregisters it before the
            // component is disposed.
            control.SetAbortCompletionHandler(new OperationAbortHandler(OnAborted), pop);
            try
            {
                // host
                pop.MailServer = ((ITransportServer)mailAccount.IncomingServer).Address;

                // port
                pop.MailPort = ((ITransportServer)mailAccount.IncomingServer).Port;

                // login
                pop.User = plainAuth.User;

                // password
                pop.Password = plainAuth.Pass.ToString();
                
                pop.Config("InBufferSize=64000");

                if (!((ITransportServer)mailAccount.IncomingServer).UseSSL)
                {
                    pop.SSLStartMode = PopsSSLStartModes.sslmNone;
                }
                else
                {
                    pop.SSLStartMode = PopsSSLStartModes.sslmAutomatic;
                }

                try
                {
                    // The connect loop repeats only when a listener has supplied new credentials
                    // after an authorization failure. A successful connect or any other error
                    // leaves retry false. Example: Connect fails with this code, the second
                    // listener sets Handled, User and Password are replaced, the session is
                    // dropped and Connect runs again.
                    bool retry;
                    do
                    {
                        try
                        {
                            // Cancellation is checked before each attempt, so an abort between
                            // retries returns Cancelled instead of reconnecting.
                            if (ShouldAbort(control))
                            {
                                result.GeneralFailureReason = "Cancelled";
                                PostStatus(TransportStatus.Error, result.GeneralFailureReason);
                                return result;
                            }
                            PostStatus(TransportStatus.Processing, "Connecting to server");
                            pop.Connect();
                            retry = false;
                        }
                        catch (IPWorksSSLPopsException exc)
                        {
                            retry = false;
                            BugTracker.Logger.ErrorFormat("Exception caught: {0}", exc.ToString());
                            // Only this error code hands control to AuthenticationRequired
                            // listeners; any other component error is rethrown after logging.
                            if (exc.Code == 171) // authorization error
                            {
                                // With no listeners the exception goes to the outer catch, which
                                // turns its message into the failure reason.
                                if (AuthenticationRequired == null) throw;
                                AuthenticationRequiredEventArgs args = new AuthenticationRequiredEventArgs(cookie_, account, pop.User, pop.Password);
                                // Listeners are called one at a time with the same args, so the
                                // first one that sets Handled supplies the credentials and later
                                // ones are not asked.
                                Delegate[] listenerList = AuthenticationRequired.GetInvocationList();
                                for (int i = 0; i < listenerList.Length; ++i)
                                {
                                    EventHandler<AuthenticationRequiredEventArgs> onAuth = (EventHandler<AuthenticationRequiredEventArgs>)listenerList[i];
                                    onAuth(this, args);
                                    if (args.Handled)
                                    {
                                        pop.User = args.User;
                                        pop.Password = args.Password;
                                        retry = true;
                                        break;
                                    }
                                }
                                // If no listener handled the request, the original exception
                                // propagates.
                                if (!retry) throw;
                                // The failed session is closed before the next attempt; errors
                                // here are ignored because a new Connect follows.
                                try
                                {
                                    pop.Disconnect();
                                }
                                catch
                                {
                                }
                                // In a do-while, continue jumps to the while test, where retry is
                                // now true.
                                continue;
                            }
                            throw;
                        }
                        catch (Exception exc)
                        {
                            BugTracker.Logger.ErrorFormat("Exception caught: {0}", exc.ToString());
                            throw;
                        }
                    }
                    while (retry);

                    if (ShouldAbort(control))
                    {
                        result.GeneralFailureReason = "Cancelled";
                        PostStatus(TransportStatus.Error, result.GeneralFailureReason);
                        return result;
                    }

                    PostStatus(TransportStatus.Processing, "Retrieving available messages");
                    // The handler must be attached before ListMessageUIDs so that each listed
                    // message adds its UID and number to messageIds_.
                    pop.OnMessageList += new Pops.OnMessageListHandler(pop_OnMessageList);
                    pop.ListMessageUIDs();

                    // An empty listing ends the run as a success, without retrieving anything.
                    if (messageIds_.Count == 0)
                    {
                        result.GeneralSuccessReason = "No new messages";
                        PostStatus(TransportStatus.Completed, result.GeneralSuccessReason);
                        return result;
                    }

                    PostStatus(TransportStatus.Processing, "Checking database");
                    // Listeners may replace the list through RetrieveIds; a null RetrieveIds keeps
                    // the full server list.
                    IStringCollection serverIds = new StringCollection(messageIds_.Keys);
                    if (AvailableMessagesChanged != null)
                    {
                        AvailableMessagesEventArgs args = new AvailableMessagesEventArgs(cookie_, serverIds);
                        AvailableMessagesChanged(this, args);
                        if (args.RetrieveIds != null) serverIds = args.RetrieveIds;
                    }

                    // Header events fire during Retrieve; pop_OnHeader folds them into
                    // currentMessage_.
                    pop.OnHeader += new Pops.OnHeaderHandler(pop_OnHeader);
                    int messages = 0;

                    PostStatus(TransportStatus.Processing, "Receiving mail");
                    foreach (string serverId in serverIds)
                    {
                        if (ShouldAbort(control))
                        {
                            // A cancel here replaces the result, so the successes gathered so far
                            // are not returned.
                            result = new TransportResult();
                            result.GeneralFailureReason = "Cancelled";
                            PostStatus(TransportStatus.Error, result.GeneralFailureReason);
                            return result;
                        }
                        // Ids that listeners returned but the server did not list are skipped.
                        if (!messageIds_.ContainsKey(serverId)) continue;
                        pop.MessageNumber = messageIds_[serverId];
                        try
                        {
                            currentMessage_ = new Velnelin.Core.Message();
                            lastHeaderValue_ = "";
                            lastHeaderKey_ = "";
                            pop.Retrieve();
                            // Flushes the last held-back header, because pop_OnHeader only
                            // processes a header when the next one begins.
                            MessageHeader.ProcessHeader(lastHeaderKey_, lastHeaderValue_, currentMessage_);
                            currentMessage_.AccountId = account.Id;
                            // Errors while building or delivering a single message are logged and
                            // the loop moves on; errors from Retrieve and the steps before
                            // FillMessage end the run in the outer catch.
                            try
                            {
                                FillMessage(currentMessage_, pop);
                                ++messages;
                                // The reason is rewritten after each message; after the third it
                                // reads Retrieved 3 message(s).
                                result.GeneralSuccessReason = string.Format("Retrieved {0} message(s)", messages);
                                result.AddSuccess(currentMessage_);
                                if (MessageReceived != null)
                                {
                                    try
                                    {
                                        MessageReceived(this, new MessageProcessedEventArgs(cookie_, currentMessage_));
                                        // The server copy is deleted only when the account asks
                                        // for it, MessageReceived has listeners and they returned
                                        // without throwing. A listener exception skips the delete
                                        // and is only logged.
                                        if (mailAccount.DeleteMessages) pop.Delete();
                                    }
                                    catch (Exception exc)
                                    {
                                        BugTracker.Logger.ErrorFormat("Exception caught: {0}", exc.ToString());
                                        // the content of the database callback is considered confidential 
                                        System.Diagnostics.Debug.Write(exc.Message);
                                    }
                                }
                            }
                            catch (Exception exc)
                            {
                                BugTracker.Logger.ErrorFormat("Error building message with server id {0} : {1}", serverId, exc.ToString());
                            }
                        }
                        catch (Exception exc)
                        {
                            BugTracker.Logger.ErrorFormat("Exception caught: {0}", exc.ToString());
                            // Unlike cancellation, this path keeps the result with the successes
                            // gathered before the failing message.
                            result.GeneralFailureReason = exc.Message;
                            PostStatus(TransportStatus.Error, result.GeneralFailureReason);
                            // the content of the database callback is considered confidential 
                            System.Diagnostics.Debug.Write(exc.Message);
                            return result;
                        }
                    }

                    PostStatus(TransportStatus.Completed, "Completed");
                    return result;
                }
                catch (Exception exc)
                {
                    BugTracker.Logger.ErrorFormat("Exception caught: {0}", exc.ToString());
                    // Connection, listing and listener-selection errors replace the result,
                    // dropping any earlier successes.
                    result = new TransportResult();
                    result.GeneralFailureReason = exc.Message;
                    PostStatus(TransportStatus.Error, result.GeneralFailureReason);
                    // the content of the database callback is considered confidential 
                    System.Diagnostics.Debug.Write(exc.Message);
                    return result;
                }
            }
            finally
            {
                // Unregisters the abort handler first, so a late abort does not reach a disposed
                // component.
                control.SetAbortCompletionHandler(null, null);
                if (pop.Connected)
                {
                    try
                    {
                        pop.Disconnect();
                    }
                    catch (Exception ex)
                    {
                        BugTracker.Logger.ErrorFormat("Exception caught: {0}", ex.ToString());
                    }
                }
                pop.Dispose();
                pop = null;
                currentMessage_ = null;
            }
        }

        /// <summary>
        /// Called for each entry listed by ListMessageUIDs; a repeated UID keeps the last message
        /// number reported.
        /// </summary>
        private void pop_OnMessageList(object sender, nsoftware.IPWorksSSL.PopsMessageListEventArgs e)
        {
            messageIds_[e.MessageUID] = e.MessageNumber;
        }

        /// <summary>
        /// Header lines arrive one at a time. A non-empty field starts a new header and flushes the
        /// previous one, while an empty field marks a continuation whose trimmed value is appended
        /// after a space. Example: Subject with value Hello, then a continuation line holding
        /// world, gives key SUBJECT and value Hello world at the next flush.
        /// </summary>
        private void pop_OnHeader(object sender, nsoftware.IPWorksSSL.PopsHeaderEventArgs e)
        {
            if (currentMessage_ == null) return;
            string field = e.Field.ToUpperInvariant();
            if (field.Length > 0)
            {
                MessageHeader.ProcessHeader(lastHeaderKey_, lastHeaderValue_, currentMessage_);
                lastHeaderKey_ = field;
                lastHeaderValue_ = e.Value;
            }
            else
            {
                lastHeaderValue_ += " " + e.Value.Trim();
            }
        }

        /// <summary>
        /// Without listeners the status is dropped.
        /// </summary>
        void PostStatus(TransportStatus transportStatus, string message)
        {
            if (TransportStatusChanged != null)
            {
                TransportStatusChanged(this, new TransportStatusEventArgs(cookie_, transportStatus, message));
            }
        }

        /// <summary>
        /// Copies the retrieved message from the component's Message properties into msg, then
        /// MIME-decodes the body. UIDL takes the server UID, else an MD5 of the raw headers, else a
        /// new GUID.
        /// </summary>
        private void FillMessage(IMessage msg, Pops pop)
        {
            // An unparsable date falls back to the local current time; an empty date leaves
            // DateSent unchanged.
            if (pop.MessageDate.Length > 0)
            {
                try
                {
                    msg.DateSent = Rfc822DateTime.FromString(pop.MessageDate);
                }
                catch (Exception exc)
                {
                    BugTracker.Logger.ErrorFormat("Exception caught: {0}", exc.ToString());
                    msg.DateSent = DateTime.Now;
                }
            }
            msg.DateReceived = DateTime.Now;
            string id;
            string algo;
            if (pop.MessageUID.Length > 0)
            {
                id = pop.MessageUID;
                algo = "UID";
            }
            else
            {
                if (pop.MessageHeaders.Length > 0)
                {
                    using (System.Security.Cryptography.MD5 hash = new System.Security.Cryptography.MD5CryptoServiceProvider())
                    {
                        byte[] data = hash.ComputeHash(System.Text.Encoding.UTF8.GetBytes(pop.MessageHeaders));
                        System.Text.StringBuilder builder = new System.Text.StringBuilder();
                        foreach (byte b in data)
                        {
                            // x2 gives two hex digits per byte, so the 16 MD5 bytes make a
                            // 32-character id; for example byte 10 becomes 0a.
                            builder.Append(((int)b).ToString("x2").ToLower());
                        }
                        id = builder.ToString();
                        algo = "MD5";
                    }
                }
                else
                {
                    id = System.Guid.NewGuid().ToString();
                    algo = "GID";
                }
            }
            msg.UIDL = id;
            ((IMessageHeader)msg.Properties["From"]).HeaderValue = Rfc2047Decoder.Parse(pop.MessageFrom);
            // Sender defaults to From when no Sender header was processed.
            if (msg.Sender == null) msg.Sender = msg.From;
            // From and Cc are overwritten even when empty, while To is left unchanged when the
            // component reports none.
            if (pop.MessageTo.Length > 0)
            {
                ((IMessageHeader)msg.Properties["To"]).HeaderValue = Rfc2047Decoder.Parse(pop.MessageTo);
            }
            ((IMessageHeader)msg.Properties["Cc"]).HeaderValue = Rfc2047Decoder.Parse(pop.MessageCc);
            msg.Subject = Rfc2047Decoder.Parse(pop.MessageSubject);
            try
            {
                MimeDecoder.Decode(msg, pop.MessageHeaders, pop.MessageText);
                // If decoding produced no content parts, the raw text becomes a single plain-text
                // part.
                if (msg.Contents.Empty)
                {
                    msg.Contents.Add(MessageContent.CreatePlainText(pop.MessageText));
                }
            }
            catch (Exception exc)
            {
                BugTracker.Logger.ErrorFormat("Error mime decoding message {0} : {1}", msg.Subject, exc);
                // On a decode failure any partial contents are discarded, and the raw text, when
                // present, becomes the only part.
                msg.Contents.Clear();
                if (!string.IsNullOrEmpty(pop.MessageText))
                {
                    msg.Contents.Add(MessageContent.CreatePlainText(pop.MessageText));
                }
            }
        }

        /// <summary>
        /// Raised once after listing; a listener may set RetrieveIds to choose which messages are
        /// retrieved.
        /// </summary>
        public event EventHandler<AvailableMessagesEventArgs> AvailableMessagesChanged;

        /// <summary>
        /// Raised after each message is built; the optional server delete waits for it to return.
        /// </summary>
        public event EventHandler<MessageProcessedEventArgs> MessageReceived;

        public event EventHandler<TransportStatusEventArgs> TransportStatusChanged;

        /// <summary>
        /// Raised on an authorization failure; a listener sets Handled, User and Password to make
        /// OnReceive reconnect.
        /// </summary>
        public event EventHandler<AuthenticationRequiredEventArgs> AuthenticationRequired;

        #endregion

    }
}
