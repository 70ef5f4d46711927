using System;
using System.Threading;
using Velnelin.Core;

namespace Velnelin.Providers.Transport.RSS
{
    internal interface IAsyncEndImplementor
    {
        ITransportResult EndOperation(IAbortableAsyncResult result);
    }

    public class RSSTransportProvider : ConfigurablePluginBase, IIncomingTransportProvider, ITransportAccountProvider
    {
        /// <summary>
        /// Delegate to create an account
        /// </summary>
        /// <returns></returns>
        private delegate ITransportAccount CreateAccountDelegate();

        /// <summary>
        /// Used to hold info about accounts
        /// </summary>
        TransportAccountDescriptions accountDescriptions_;

        /// <summary>
        /// Default constructor
        /// </summary>
        public RSSTransportProvider() :
            base(new Guid("87816839-fac9-4978-bad9-30e527fd8858"),
                    "RSSTransportProvider", 
                    "RSS transport provider")
        {
        }

        /// <summary>
        /// Send a message over the specified account
        /// </summary>
        /// <param name="account">Account to send across</param>
        /// <param name="messages">Messages to send</param>
        /// <param name="callback">Callback when done</param>
        /// <param name="state">State of callback</param>
        public IAbortableAsyncResult BeginSend(ITransportAccount account, IMessageCollection messages, 
                                                    System.Threading.WaitCallback callback, object state)
        {
            return null;
        }
        /// <summary>
        /// Gets the event from the mailbox store saying a message was sent
        /// </summary>
        /// <param name="sender">Object that fired the event</param>
        /// <param name="args">Event arguments</param>
        private void send_MessageSent(object sender, MessageProcessedEventArgs args)
        {
            if (args.Message != null && this.MessageSent != null)
                this.MessageSent(this, args);
        }

        /// <summary>
        /// End the asynchronous send.  You can only call this after the async has completed
        /// that is in the callback, otherwise you may get unpredictable results.
        /// </summary>
        /// <param name="result">Result param from BeginSend</param>
        /// <returns>TransportResult</returns>
        public ITransportResult EndSend(IAbortableAsyncResult result)
        {
            return null;
        }

        /// <summary>
        /// Begin the receipt of messsages for this account
        /// </summary>
        /// <param name="account">Account to receive on</param>
        /// <param name="callback">Callback for the send complete on the send process</param>
        /// <param name="state">Any state to pass to the callback function</param>
        public IAbortableAsyncResult BeginReceive(ITransportAccount account, WaitCallback callback, object state)
        {
            AsyncReceiveImpl op = new AsyncReceiveImpl();
            op.AvailableMessagesChanged += new EventHandler<AvailableMessagesEventArgs>(recv_AvailableMessagesChanged);
            op.MessageReceived += new EventHandler<MessageProcessedEventArgs>(recv_MessageReceived);
            op.TransportStatusChanged += new EventHandler<TransportStatusEventArgs>(recv_TransportStatusChanged);
            op.AuthenticationRequired += new EventHandler<AuthenticationRequiredEventArgs>(recv_AuthenticationRequired);
            return op.BeginOperation(account, callback, state);
        }

        void recv_AuthenticationRequired(object sender, AuthenticationRequiredEventArgs args)
        {
            if (this.AuthenticationRequired != null)
                this.AuthenticationRequired(this, args);            
        }

        void recv_TransportStatusChanged(object sender, TransportStatusEventArgs args)
        {
            if (this.TransportStatusChanged != null)
                this.TransportStatusChanged(this, args);
        }

        void recv_MessageReceived(object sender, MessageProcessedEventArgs args)
        {
            if (args.Message != null && this.MessageReceived != null)
                this.MessageReceived(this, args);
        }

        void recv_AvailableMessagesChanged(object sender, AvailableMessagesEventArgs args)
        {
            if (this.AvailableMessagesChanged != null)
                this.AvailableMessagesChanged(this, args);
        }

        /// <summary>
        /// End the asynchronous receive.  You can only call this after the async has completed
        /// that is in the callback, otherwise you may get unpredictable results.
        /// </summary>
        /// <param name="result">IAsyncResult from BeginReceive</param>
        /// <returns>ITransportResult object</returns>
        public ITransportResult EndReceive(IAbortableAsyncResult result)
        {
            ITransportResult results = EndOperation(result);
            TransportAsyncResult ar = (TransportAsyncResult)result;
            if (ar.AsyncEndImplementor is AsyncReceiveImpl)
            {
                AsyncReceiveImpl op = (AsyncReceiveImpl)ar.AsyncEndImplementor;
                op.AvailableMessagesChanged -= new EventHandler<AvailableMessagesEventArgs>(recv_AvailableMessagesChanged);
                op.MessageReceived -= new EventHandler<MessageProcessedEventArgs>(recv_MessageReceived);
                op.TransportStatusChanged -= new EventHandler<TransportStatusEventArgs>(recv_TransportStatusChanged);
                op.AuthenticationRequired -= new EventHandler<AuthenticationRequiredEventArgs>(recv_AuthenticationRequired);
            }
            return results;
        }

        private ITransportResult EndOperation(IAbortableAsyncResult result)
        {
            if (!(result is TransportAsyncResult))
                throw new ArgumentException("Invalid IAbortableAsyncResult passed", "result");

            TransportAsyncResult tar = (TransportAsyncResult)result;
            return tar.AsyncEndImplementor.EndOperation(tar.Result);
        }

        /// <summary>
        /// Returns a list of account descriptions supported by this provider.
        /// </summary>
        public ITransportAccountDescriptions AccountDescriptions
        {
            get { return accountDescriptions_; }
        }

        /// <summary>
        /// Create a new account based on the given account type.
        /// </summary>
        /// <param name="accountTypeId">Account type id.</param>
        /// <returns>ITransportAccount or null if id is invalid.</returns>
        public ITransportAccount CreateAccount(Guid accountTypeId)
        {
            // look through accounts until we find the right one
            foreach (RSSTransportAccountDescription account in this.accountDescriptions_)
            {
                if (account.AccountTypeId == accountTypeId)
                {
                    return ((CreateAccountDelegate)account.Cookie)();
                }
            }
            return null;
        }

        /// <summary>
        /// Create a new account based on the given description.
        /// </summary>
        /// <param name="accountDescription">Account description.</param>
        /// <returns>ITransportAccount or null if description is invalid.</returns>
        public ITransportAccount CreateAccount(ITransportAccountDescription accountDescription)
        {
            return CreateAccount(accountDescription.AccountTypeId);
        }

        /// <summary>
        /// Create a new account based on the given account type with the given data.
        /// </summary>
        /// <param name="accountTypeId">Account type id.</param>
        /// <param name="data">Initial data for account.</param>
        /// <returns>ITransportAccount or null if either id or data is invalid.</returns>
        public ITransportAccount CreateAccount(Guid accountTypeId, IPropertyCollection data)
        {
            ITransportAccount result = CreateAccount(accountTypeId);
            if (result != null)
            {
                result.Deserialize(data);
            }
            return result;
        }

        /// <summary>
        /// Create a new account based on the given description with the given data.
        /// </summary>
        /// <param name="accountDescription">Account description.</param>
        /// <param name="data">Initial data for account.</param>
        /// <returns>ITransportAccount or null if either description or data is invalid.</returns>
        public ITransportAccount CreateAccount(ITransportAccountDescription accountDescription, IPropertyCollection data)
        {
            return CreateAccount(accountDescription.AccountTypeId, data);
        }

        /// <summary>
        /// Create a new RSS Account.
        /// </summary>
        /// <returns>New RSS account.</returns>
        private ITransportAccount CreateRSSAccount()
        {
            return new RSSTransportAccount();
        }

        /// <summary>
        /// Setup account descriptions.
        /// </summary>
        protected override void Initialize()
        {
            accountDescriptions_ = new TransportAccountDescriptions();

            // Add account types.
            accountDescriptions_.Add(
                new RSSTransportAccountDescription(
                    new RSSAccountDescription(),
                    new CreateAccountDelegate(CreateRSSAccount)
                    )
                );
        }

        /// <summary>
        /// Event fired when the available messages count changes.
        /// </summary>
        public event EventHandler<AvailableMessagesEventArgs> AvailableMessagesChanged;

        /// <summary>
        /// Event fired when a message has been sent.
        /// </summary>
        public event EventHandler<MessageProcessedEventArgs> MessageSent;

        /// <summary>
        /// Event fired when a message has been received.
        /// </summary>
        public event EventHandler<MessageProcessedEventArgs> MessageReceived;

        /// <summary>
        /// Fired when a transport event occurs.
        /// </summary>
        public event EventHandler<TransportStatusEventArgs> TransportStatusChanged;

        public event EventHandler<AuthenticationRequiredEventArgs> AuthenticationRequired;


        /// <summary>
        /// Perform a user interface configuration on the given account using the controller as the config information holder.
        /// </summary>
        /// <param name="account">Optional existing account to configure.  If null, a new account is created to be configured.</param>
        /// <param name="controller">Holder for configuration data to manipulate.</param>
        /// <param name="mode">Mode to put configuration engine into when starting up.</param>
        /// <returns>Configured account, changes from existing account committed upon finishing a successful configuration.</returns>
        public ITransportAccount Configure(ITransportAccount account, IAccountConfigController controller, AccountConfigMode mode)
        {
            RSSAccountConfig config = new RSSAccountConfig();
            return config.Configure(account, controller, mode);
        }

        /// <summary>
        /// Account import is not supported; always returns null.
        /// </summary>
        /// <returns></returns>
        public IAccountImportAction[] ImportAccounts()
        {            
            return null;
        }
    }
}
