/*
 * Runs one asynchronous send of a message collection through an outgoing transport provider and
 * relays the provider's events. The constructor stamps every message with the account id and
 * subscribes to three provider events. Adapters forward only events whose Cookie is this instance.
 * Start begins the send. The completion callback stores the result, unsubscribes and then raises
 * SendCompleted. Stop aborts a pending send, and a finalizer also removes the MessageSent and
 * TransportStatusChanged subscriptions.
 */
using System;
using System.Threading;

using Velnelin.Core;
using Velnelin.Core.Configuration;

namespace Velnelin.Application.ObjectModel {
    public class TransportSendControl :
        ITransportSendStatus, ITransportStatusProvider {
        #region Fields -----------------------------------------------------
        
        private event EventHandler<MessageProcessedEventArgs> messageSent_;
        private event EventHandler<TransportStatusEventArgs> transportStatusChanged_;
        private event EventHandler<AvailableMessagesEventArgs> availableMessagesChanged_;
        
        private ITransportAccount account_;
        private IOutgoingTransportProvider provider_;
        /// <summary>
        /// Pending handle from BeginSend. It is null before Start and after completion, which Stop
        /// relies on.
        /// </summary>
        private IAbortableAsyncResult result_;   
        private ITransportResult operationResult_;        
        /// <summary>
        /// The same collection whose items the constructor stamped; it is handed to BeginSend as
        /// is.
        /// </summary>
        private IMessageCollection messages_;
        #endregion
        #region Events -----------------------------------------------------

        public event EventHandler<MessageProcessedEventArgs> MessageSent {
            add { this.messageSent_ += value; }
            remove { this.messageSent_ -= value; }
        }
        
        public event EventHandler<TransportStatusEventArgs> TransportStatusChanged {
            add { this.transportStatusChanged_ += value; }
            remove { this.transportStatusChanged_ -= value; }
        }

        public event EventHandler<AvailableMessagesEventArgs> AvailableMessagesChanged {
            add { this.availableMessagesChanged_ += value; }
            remove { this.availableMessagesChanged_ -= value; }
        }

        /// <summary>
        /// Raised with null args under the lock, after the provider subscriptions have been
        /// removed.
        /// </summary>
        public event EventHandler SendCompleted;
        #endregion
        #region Constructor ------------------------------------------------
        public TransportSendControl(
            IOutgoingTransportProvider provider,
            ITransportAccount account,
            IMessageCollection messages)
        {
            this.account_ = account;
            this.provider_ = provider;
            this.messages_ = messages;
            // Every message gets account.Id before any send starts, so the provider receives
            // messages already tied to this account.
            foreach (IMessage message in Utility.Enumerate(messages_))
            {
                message.AccountId = account.Id;
            }
            ((ITransportSendStatus) provider_).MessageSent += this.provider_MessageSent;
            ((ITransportStatusProvider) provider_).AvailableMessagesChanged += this.provider__AvailableMessagesChanged;
            ((ITransportStatusProvider) provider_).TransportStatusChanged += this.provider_TransportStatusChanged;
        }

        /// <summary>
        /// Removes two of the three subscriptions the constructor added; the completion path
        /// removes all three.
        /// </summary>
        ~TransportSendControl()
        {
            ((ITransportSendStatus) provider_).MessageSent -= this.provider_MessageSent;
            ((ITransportStatusProvider) provider_).TransportStatusChanged -= this.provider_TransportStatusChanged;           
        }
        #endregion
        #region Event adapters ----------------------------------------------

        private void provider_TransportStatusChanged(
            object sender, TransportStatusEventArgs args)
        {
            if (args.Cookie != this || this.transportStatusChanged_ == null) return;
            this.transportStatusChanged_(this, args);
        }

        private void provider_MessageSent(
            object sender,
            MessageProcessedEventArgs args)
        {
            // Forwards sent-message notifications unchanged. The account ids were already set in
            // the constructor.
            if (args.Cookie != this || this.messageSent_ == null) return;
            this.messageSent_(this, args);
        }

        private void provider__AvailableMessagesChanged(
            object sender, AvailableMessagesEventArgs args)
        {
            if (args.Cookie != this || this.availableMessagesChanged_ == null) return;
            this.availableMessagesChanged_(this, args);
        }               
        #endregion
        #region ITransportSendStatus interface methods
        public void Start()
        {
            // The completion callback takes the same lock, so it cannot read result_ before it is set.
            lock (this) {
                // This instance is passed as the last argument; the static OnSendCompleted expects
                // to get it back as its state.
                result_ = provider_.BeginSend(
                    account_, 
                    messages_, 
                    new WaitCallback(OnSendCompleted), 
                    this);
            }
        }
        
        public void Stop()
        {
            // Reads result_ without the lock. A call before Start or after completion does
            // nothing.
            if (result_ != null) {
                result_.Abort(this);
            }
        }

        /// <summary>
        /// Static entry point for the WaitCallback. A state that is not a TransportSendControl is
        /// ignored.
        /// </summary>
        private static void OnSendCompleted(object state) {
            TransportSendControl instance = state as TransportSendControl;
            if (instance != null) {
                instance.OnSendCompleted();
            }
        }

        private void OnSendCompleted()
        {
            lock(this) {
                operationResult_ = provider_.EndSend(result_);
                // Clearing the handle makes a later Stop a no-op.
                result_ = null;
                ((ITransportSendStatus) provider_).MessageSent -= this.provider_MessageSent;
                ((ITransportStatusProvider) provider_).AvailableMessagesChanged -= this.provider__AvailableMessagesChanged;
                ((ITransportStatusProvider) provider_).TransportStatusChanged -= this.provider_TransportStatusChanged;
                // Unsubscription happens before this event is raised, so provider events raised
                // while SendCompleted handlers run are not forwarded.
                if (this.SendCompleted != null) {
                    this.SendCompleted(this, null);
                }
            }
        }

        /// <summary>
        /// Takes the lock to see the value written during completion; null while the send is
        /// pending or if it never started.
        /// </summary>
        public ITransportResult Result {
            get {
                lock(this) {
                    return operationResult_;
                }
            }
        }        

        public ITransportAccount Account
        {
            get { return account_; }
        }        
        #endregion
    };
}
