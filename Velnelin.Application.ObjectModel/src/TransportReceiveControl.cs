/*
 * Runs one asynchronous receive for an account through an incoming transport provider and relays
 * the provider's events to its own subscribers. The constructor subscribes to four provider
 * events. Each adapter forwards only events whose Cookie is this instance, so events for other
 * operations on the same provider are dropped. Start begins the receive. The completion callback
 * stores the result under the lock, raises ReceiveCompleted and then unsubscribes from the
 * provider. Stop asks the provider to abort a pending receive.
 */
using System;
using System.Threading;
using Velnelin.Core;
using Velnelin.Core.Configuration;

namespace Velnelin.Application.ObjectModel {
    public class TransportReceiveControl :
        ITransportReceiveStatus, ITransportStatusProvider
    {
        #region Fields -----------------------------------------------------
      
        /// <summary>
        /// Private backing events behind the public add/remove accessors; the adapters test them
        /// for null so that nothing is forwarded when there are no listeners.
        /// </summary>
        private event EventHandler<MessageProcessedEventArgs> messageReceived_;
        private event EventHandler<AvailableMessagesEventArgs> availableMessagesChanged_;
        private event EventHandler<TransportStatusEventArgs> transportStatusChanged_;
        private event EventHandler<AuthenticationRequiredEventArgs> authenticationRequired_;
        
        private ITransportAccount account_;
        private IIncomingTransportProvider provider_;
        /// <summary>
        /// Pending operation handle from BeginReceive. It is null before Start and after
        /// completion, which is what Stop tests.
        /// </summary>
        private IAbortableAsyncResult result_;
        /// <summary>
        /// Outcome from EndReceive, read through Result under the lock; null until the receive
        /// completes.
        /// </summary>
        private ITransportResult operationResult_;

        #endregion
        #region Events -----------------------------------------------------

        public event EventHandler<MessageProcessedEventArgs> MessageReceived {
            add { this.messageReceived_ += value; }
            remove { this.messageReceived_ -= value; }
        }
        
        public event EventHandler<AvailableMessagesEventArgs> AvailableMessagesChanged {
            add { availableMessagesChanged_ += value; }
            remove { availableMessagesChanged_ -= value; }
        }
                                
        public event EventHandler<TransportStatusEventArgs> TransportStatusChanged {
            add { this.transportStatusChanged_ += value; }
            remove { this.transportStatusChanged_ -= value; }
        }

        public event EventHandler<AuthenticationRequiredEventArgs> AuthenticationRequired
        {
            add { this.authenticationRequired_ += value; }
            remove { this.authenticationRequired_ -= value; }
        }
        
        /// <summary>
        /// Raised once from the completion path while the lock is held, with null event args, on
        /// the thread that runs the provider's completion callback.
        /// </summary>
        public event EventHandler ReceiveCompleted;
        
        #endregion

        #region Constructor ------------------------------------------------
        
        /// <summary>
        /// The provider must also implement ITransportStatusProvider and ITransportReceiveStatus,
        /// or the casts below throw InvalidCastException. The subscriptions stay until a receive
        /// completes, so a control that is never started stays subscribed to the provider.
        /// </summary>
        public TransportReceiveControl(
            IIncomingTransportProvider provider,
            ITransportAccount account)
        {
            this.account_ = account;
            this.provider_ = provider;
            ((ITransportStatusProvider) provider_).AvailableMessagesChanged += this.provider_AvailableMessagesChanged;
            ((ITransportReceiveStatus) provider_).MessageReceived += this.provider_MessageReceived;
            ((ITransportStatusProvider) provider_).TransportStatusChanged += this.provider_TransportStatusChanged;
            ((ITransportReceiveStatus) provider_).AuthenticationRequired += this.provider__AuthenticationRequired;
        }

        #endregion

        #region Event adapters ----------------------------------------------

        private void provider__AuthenticationRequired( object sender, AuthenticationRequiredEventArgs args )
        {
            if ( args.Cookie != this || authenticationRequired_ == null ) return;
            authenticationRequired_( this, args );
        }

        private void provider_TransportStatusChanged(
            object sender, TransportStatusEventArgs args) {
            if (args.Cookie != this || this.transportStatusChanged_ == null) return;
            this.transportStatusChanged_(this, args);
        }

        private void provider_MessageReceived(
            object sender, MessageProcessedEventArgs args) {
            if (args.Cookie != this || this.messageReceived_ == null) return;
            // Stamps the received message with this account's id before subscribers see it. This
            // only happens when someone is subscribed, because the early return comes first.
            args.Message.AccountId = account_.Id;
            this.messageReceived_(this, args);
        }

        private void provider_AvailableMessagesChanged(
            object sender, AvailableMessagesEventArgs args) {
            if (args.Cookie != this || this.availableMessagesChanged_ == null) return;
            this.availableMessagesChanged_(this, args);
        }               
              
        #endregion

        #region ITransportReceiveStatus interface methods

        public void Start()
        {
            // The completion callback takes the same lock, so it cannot read result_ before it is set.
            lock (this) {
                // This instance is passed as the last argument; the static OnReceiveCompleted
                // expects to get it back as its state.
                result_ = provider_.BeginReceive(
                    account_, 
                    new WaitCallback(OnReceiveCompleted), 
                    this);
            }
        }

        /// <summary>
        /// Reads result_ without the lock. A call before Start or after completion does nothing.
        /// </summary>
        public void Stop()
        {
            if (result_ != null) {
                result_.Abort(this);
            }
        }
        
        /// <summary>
        /// Static entry point for the WaitCallback. A state that is not a TransportReceiveControl
        /// is ignored.
        /// </summary>
        private static void OnReceiveCompleted(object state) {
            TransportReceiveControl instance = state as TransportReceiveControl;
            if (instance != null) {
                instance.OnReceiveCompleted();
            }
        }
        
        private void OnReceiveCompleted() {
            lock(this) {
                operationResult_ = provider_.EndReceive(result_);
                // Clearing the handle makes a later Stop a no-op.
                result_ = null;
                if (this.ReceiveCompleted != null) {
                    this.ReceiveCompleted(this, null);
                }

                // Unhooking last means provider events raised while ReceiveCompleted handlers run
                // are still forwarded. After this, a second Start would still complete but would
                // forward no provider events.
                UnhookEvents();
            }
        }
        
        private void UnhookEvents()
        {
            ((ITransportStatusProvider) provider_).AvailableMessagesChanged -= this.provider_AvailableMessagesChanged;
            ((ITransportReceiveStatus) provider_).MessageReceived -= this.provider_MessageReceived;
            ((ITransportStatusProvider) provider_).TransportStatusChanged -= this.provider_TransportStatusChanged;
            ((ITransportReceiveStatus) provider_).AuthenticationRequired -= this.provider__AuthenticationRequired;            
        }

        /// <summary>
        /// Takes the lock so that a reader sees the value written inside the completion lock; null
        /// while the receive is pending or if it never started.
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
    }
}
