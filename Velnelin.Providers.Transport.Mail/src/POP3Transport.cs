/*
 * Exposes mail as a plugin that sends, receives, creates accounts and imports them. BeginSend and
 * BeginReceive each build a new asynchronous implementor, hook its events to private handlers that
 * re-raise them with the provider as sender, and start it. The matching End call finishes the
 * operation through EndOperation and then unhooks the handlers. Initialize fills a list of account
 * descriptions, each paired with a factory delegate kept as its Cookie, and the CreateAccount
 * overloads search that list. ImportAccounts collects Outlook and Thunderbird accounts into
 * ImportAction objects, and Execute on those turns them into POP3 accounts.
 */
using System;
using System.Threading;
using Velnelin.Core;

using Import.Outlook;
using Import.Thunderbird;

namespace Velnelin.Providers.Transport.Mail
{
	/// <summary>
	/// Mail transport provider.
	/// </summary>
	public class MailTransportProvider :
		ConfigurablePluginBase,
		IIncomingTransportProvider,
		IOutgoingTransportProvider,
		ITransportAccountProvider
	{
		/// <summary>
		/// Each description's Cookie holds one of these. CreateAccount casts the Cookie back to
		/// this type, so every description added in Initialize must carry one.
		/// </summary>
		private delegate ITransportAccount CreateAccountDelegate();
		/// <summary>
		/// Stays null until Initialize runs; AccountDescriptions and every CreateAccount overload
		/// read it.
		/// </summary>
		private TransportAccountDescriptions accountDescriptions_;

		#region Events

		public event EventHandler<AvailableMessagesEventArgs> AvailableMessagesChanged;
		public event EventHandler<MessageProcessedEventArgs> MessageSent;
		public event EventHandler<MessageProcessedEventArgs> MessageReceived;
		public event EventHandler<TransportStatusEventArgs> TransportStatusChanged;
		public event EventHandler<AuthenticationRequiredEventArgs> AuthenticationRequired;
		
		#endregion

		#region MailTransportProvider Members

		public MailTransportProvider() :
			base(new Guid("5d80c2aa-994e-4cb1-8b81-a3eb4c4ad7ce"),
				"MailTransportProvider",
				"E-mail transport provider")
		{
		}

		#endregion

		#region IOutgoingTransport Members

		/// <summary>
		/// The account and messages are wrapped in SendArguments for the implementor. The returned
		/// result must later be passed to EndSend to complete the send and release the handlers.
		/// </summary>
		public IAbortableAsyncResult BeginSend(ITransportAccount account,
			IMessageCollection messages, WaitCallback callback, object state)
		{
			AsyncSendImpl impl = new AsyncSendImpl();
			impl.MessageSent += new EventHandler<MessageProcessedEventArgs>(send_MessageSent);
			impl.TransportStatusChanged += new EventHandler<TransportStatusEventArgs>(recv_TransportStatusChanged);
			impl.AvailableMessagesChanged += new EventHandler<AvailableMessagesEventArgs>(recv_AvailableMessagesChanged);
			return impl.BeginOperation(new SendArguments(account, messages), callback, state);
		}

		/// <summary>
		/// MessageSent is raised only when a handler is attached.
		/// </summary>
		private void send_MessageSent(object sender, MessageProcessedEventArgs args)
		{
			// Notifications that carry no message are dropped here as well.
			if(args.Message != null && MessageSent != null)
			{
			    MessageSent(this, args);
			}
		}

		/// <summary>
		/// EndOperation runs first, so a result of the wrong type throws ArgumentException before
		/// the cast below.
		/// </summary>
		public ITransportResult EndSend(IAbortableAsyncResult result)
		{
			ITransportResult r = EndOperation(result);
			TransportAsyncResult tr = (TransportAsyncResult)result;
			
			// The result may belong to a receive, so the implementor type is checked before
			// unhooking the send handlers.
			if(tr.AsyncEndImplementor is AsyncSendImpl)
			{
				AsyncSendImpl impl = (AsyncSendImpl)tr.AsyncEndImplementor;
				impl.MessageSent -= new EventHandler<MessageProcessedEventArgs>(send_MessageSent);
				impl.TransportStatusChanged -= new EventHandler<TransportStatusEventArgs>(recv_TransportStatusChanged);
			}
			return r;
		}	

		#endregion

		#region IIncomingTransport Members

		/// <summary>
		/// Unlike BeginSend, the account itself is the operation argument.
		/// </summary>
		public IAbortableAsyncResult BeginReceive(ITransportAccount account, WaitCallback callback, object state)
		{
			AsyncReceiveImpl impl = new AsyncReceiveImpl();
			impl.AvailableMessagesChanged += new EventHandler<AvailableMessagesEventArgs>(recv_AvailableMessagesChanged);
			impl.MessageReceived += new EventHandler<MessageProcessedEventArgs>(recv_MessageReceived);
			impl.TransportStatusChanged += new EventHandler<TransportStatusEventArgs>(recv_TransportStatusChanged);
			impl.AuthenticationRequired += new EventHandler<AuthenticationRequiredEventArgs>(recv_AuthenticationRequired);
			return impl.BeginOperation(account, callback, state);
		}

		private void recv_AuthenticationRequired(object sender, AuthenticationRequiredEventArgs args)
		{
			if(AuthenticationRequired != null)
			{
				AuthenticationRequired(this, args);
			}
		}

		/// <summary>
		/// Each forwarder re-raises with this provider as sender, so subscribers never see the
		/// per-call implementor.
		/// </summary>
		private void recv_TransportStatusChanged(object sender, TransportStatusEventArgs args)
		{
			if(TransportStatusChanged != null)
			{
				TransportStatusChanged(this, args);
			}
		}

		/// <summary>
		/// Same guarded raise as send_MessageSent: MessageReceived is raised only when it has a subscriber.
		/// </summary>
		private void recv_MessageReceived(object sender, MessageProcessedEventArgs args)
		{
			if(args.Message != null && MessageReceived != null)
			{
			    MessageReceived(this, args);
			}
		}

		private void recv_AvailableMessagesChanged(object sender, AvailableMessagesEventArgs args)
		{
			if(AvailableMessagesChanged != null)
			{
				AvailableMessagesChanged(this, args);
			}
		}

		/// <summary>
		/// Mirrors EndSend: it completes the operation first, then removes all four handlers that
		/// BeginReceive attached.
		/// </summary>
		public ITransportResult EndReceive(IAbortableAsyncResult result)
		{
			ITransportResult r = EndOperation(result);
			TransportAsyncResult tr = (TransportAsyncResult)result;

			if(tr.AsyncEndImplementor is AsyncReceiveImpl)
			{
				AsyncReceiveImpl impl = (AsyncReceiveImpl)tr.AsyncEndImplementor;
				impl.AvailableMessagesChanged -= new EventHandler<AvailableMessagesEventArgs>(recv_AvailableMessagesChanged);
				impl.MessageReceived -= new EventHandler<MessageProcessedEventArgs>(recv_MessageReceived);
				impl.TransportStatusChanged -= new EventHandler<TransportStatusEventArgs>(recv_TransportStatusChanged);
				impl.AuthenticationRequired -= new EventHandler<AuthenticationRequiredEventArgs>(recv_AuthenticationRequired);
			}

			return r;
		}

		/// <summary>
		/// Completion is delegated to the implementor that began the operation, passing it the
		/// stored Result.
		/// </summary>
		private ITransportResult EndOperation(IAbortableAsyncResult result)
		{
			if(!(result is TransportAsyncResult))
			{
				throw new ArgumentException("Invalid IAbortableAsyncResult passed", "result");
			}

			TransportAsyncResult tr = (TransportAsyncResult)result;

			// The stored Result is handed back to that same implementor.
			return tr.AsyncEndImplementor.EndOperation(tr.Result);
		}
	
		#endregion

		#region ITransportAccountProvider Members

		public ITransportAccountDescriptions AccountDescriptions
		{
			get { return accountDescriptions_; }
		}

		/// <summary>
		/// This is a linear search in the order Initialize added the descriptions. The first
		/// description whose AccountTypeId matches wins, and null is returned when none does.
		/// </summary>
		public ITransportAccount CreateAccount(Guid accountTypeId)
		{
			foreach(MailTransportAccountDescription description in accountDescriptions_)
			{
				if(description.AccountTypeId == accountTypeId)
				{
					return ((CreateAccountDelegate)description.Cookie).Invoke();
				}
			}
			return null;
		}

		public ITransportAccount CreateAccount(ITransportAccountDescription accountDescription)
		{
			// When the caller's identity is predefined, only a description with the same
			// ProviderTypeId may match. Otherwise the first type-id match is used, as in the Guid
			// overload.
			IPredefinedTransportAccountDescription predef = accountDescription.Identity as IPredefinedTransportAccountDescription;

			foreach(MailTransportAccountDescription description in accountDescriptions_)
			{
				IPredefinedTransportAccountDescription preddef = description.Identity as IPredefinedTransportAccountDescription;

				if(description.AccountTypeId == accountDescription.AccountTypeId)
				{
					if(predef != null)
					{
						// This skips plain descriptions and other providers that share the account
						// type id. For example, the Lycos and Tiscali descriptions both carry the
						// POP3 id and differ only in this field.
						if(preddef == null || preddef.ProviderTypeId != predef.ProviderTypeId)
						{
							continue;
						}
					}

					// found a match!
					return ((CreateAccountDelegate)description.Cookie).Invoke();
				}
			}
			return null;
		}

		public ITransportAccount CreateAccount(Guid accountTypeId,
			IPropertyCollection data)
		{
			// If no factory matches, Deserialize is skipped and null is returned.
			ITransportAccount result = this.CreateAccount(accountTypeId);

			if(result != null)
			{
			    result.Deserialize(data);
			}
			return result;
		}

		public ITransportAccount CreateAccount(ITransportAccountDescription accountDescription,
			IPropertyCollection data)
		{
			// Same null handling as the Guid overload.
			ITransportAccount result = this.CreateAccount(accountDescription);

			if(result != null)
			{
			    result.Deserialize(data);
			}
			return result;
		}

		#endregion

		#region Account creation

		private ITransportAccount CreatePOP3Account()
		{
			return new POP3TransportAccount();
		}

		private ITransportAccount CreateGmailAccount()
		{
			return PopulatePredefinedAccount(new GmailTransportAccount());
		}

		private ITransportAccount CreateYahooAccount()
		{
			return PopulatePredefinedAccount(new YahooTransportAccount());
		}

		private ITransportAccount CreateLycosAccount()
		{
			return PopulatePredefinedAccount(new LycosTransportAccount());
		}

		private ITransportAccount CreateMailAccount()
		{
			return PopulatePredefinedAccount(new MailTransportAccount());
		}

		private ITransportAccount CreateNetscapeAccount()
		{
			return PopulatePredefinedAccount(new NetscapeTransportAccount());
		}

		private ITransportAccount CreateTiscaliAccount()
		{
			return PopulatePredefinedAccount(new TiscaliTransportAccount());
		}

		/// <summary>
		/// Copies the provider's fixed POP3 host, port and SSL flag into the incoming server, and
		/// turns off message deletion. The outgoing server is filled only when an SMTP host name is
		/// non-empty and the port is nonzero. Tiscali passes "" and 0, so its outgoing server keeps
		/// the settings it was constructed with.
		/// </summary>
		private ITransportAccount PopulatePredefinedAccount(PredefinedTransportAccountBase acc)
		{
			acc.DeleteMessages = false;
			acc.IncomingServer.Address = acc.PopHostName;
			acc.IncomingServer.Port = acc.PopHostPort;
			acc.IncomingServer.UseSSL = acc.PopRequiresSSL;

			if(acc.SmtpHostName.Length > 0 && acc.SmtpHostPort != 0)
			{
				acc.OutgoingServer.Address = acc.SmtpHostName;
				acc.OutgoingServer.Port = acc.SmtpHostPort;
				acc.OutgoingServer.UseSSL = acc.SmtpRequiresSSL;
			    // The outgoing authentication is created as the ReuseOtherAuthentication kind, so
			    // no separate SMTP user is set here.
			    acc.OutgoingServer.AuthenticationInfo = acc.OutgoingServer.CreateAuthentication(
				    ReuseOtherAuthentication.Id);
			}

			return acc;
		}

		#endregion

		#region Initialize

		/// <summary>
		/// The order of these Add calls decides which factory CreateAccount(Guid) returns when
		/// several descriptions share a type id. Here the plain POP3 entry comes first.
		/// </summary>
		protected override void Initialize()
		{
			accountDescriptions_ = new TransportAccountDescriptions();
			accountDescriptions_.Add(new MailTransportAccountDescription(
				new POP3AccountDescription(),
				new CreateAccountDelegate(CreatePOP3Account)));
			accountDescriptions_.Add(new MailTransportAccountDescription(
				new GmailAccountDescription(),
				new CreateAccountDelegate(CreateGmailAccount)));
			accountDescriptions_.Add(new MailTransportAccountDescription(
				new LycosAccountDescription(),
				new CreateAccountDelegate(CreateLycosAccount)));
			accountDescriptions_.Add(new MailTransportAccountDescription(
				new MailAccountDescription(),
				new CreateAccountDelegate(CreateMailAccount)));
			accountDescriptions_.Add(new MailTransportAccountDescription(
				new NetscapeAccountDescription(),
				new CreateAccountDelegate(CreateNetscapeAccount)));
			accountDescriptions_.Add(new MailTransportAccountDescription(
				new TiscaliAccountDescription(),
				new CreateAccountDelegate(CreateTiscaliAccount)));
			accountDescriptions_.Add(new MailTransportAccountDescription(
				new YahooAccountDescription(),
				new CreateAccountDelegate(CreateYahooAccount)));
		}
		#endregion

		#region IConfigurablePlugIn

		/// <summary>
		/// A new configuration object is built for each call; the account it returns comes from
		/// POP3AccountConfig.
		/// </summary>
		public ITransportAccount Configure(ITransportAccount account, IAccountConfigController controller, AccountConfigMode mode)
		{
			POP3AccountConfig config = new POP3AccountConfig();
			return config.Configure(account, controller, mode);
		}

		#endregion
		
		#region ITransportAccountProvider Members

		/// <summary>
		/// Each source yields at most one action, and only when it found accounts. The result is an
		/// empty array when neither source has any.
		/// </summary>
		public IAccountImportAction[] ImportAccounts()
		{
			System.Collections.Generic.List<IAccountImportAction> actions = new System.Collections.Generic.List<IAccountImportAction>();
			//Try and get outlook accounts first.
			Import.IAccount[] accounts = AccountManager.Accounts;
			if(accounts.Length > 0)
			{
				actions.Add(new ImportAction("Import Outlook 2003 Accounts", accounts));
			}
			
			System.Collections.Generic.List<Import.IAccount> allAccounts = new System.Collections.Generic.List<Import.IAccount>();
			Thunderbird tb = new Thunderbird();
			// Accounts from every Thunderbird profile are merged into a single action.
			foreach(Profile p in tb.Profiles.Values)
			{
				allAccounts.AddRange(p.Accounts);
			}

			if(allAccounts.Count > 0)
			{
				actions.Add(new ImportAction("Import Thunderbird Accounts", allAccounts.ToArray()));
			}

			return actions.ToArray();
		}

		#endregion
	}

	/// <summary>
	/// Keeps the accounts captured when ImportAccounts ran, so Execute converts that snapshot
	/// rather than reading the sources again.
	/// </summary>
	class ImportAction : IAccountImportAction
	{
		string name_;
		Import.IAccount[] accounts_;
		public ImportAction(string name, Import.IAccount[] accounts)
		{
			name_ = name;
			accounts_ = accounts;
		}

		#region IAccountImportAction Members

		public string Name
		{
			get 
			{
				return name_; 
			}
		}

		/// <summary>
		/// Only entries that are IPop3Account are converted, and the rest are skipped. A failure
		/// while copying one account is logged and that account is dropped, while the others still
		/// import. For the incoming server, only the user name is copied into authentication.
		/// </summary>
		public ITransportAccount[] Execute()
		{
			System.Collections.Generic.List<ITransportAccount> accounts = new System.Collections.Generic.List<ITransportAccount>();
			foreach(Import.IAccount account in accounts_)
			{
				Import.IPop3Account pop = account as Import.IPop3Account;
				if(pop != null)
				{
					try
					{
						POP3TransportAccount p = new POP3TransportAccount();	
						//Add general values.
						p.HumanReadableUserName = pop.HumanReadableName;
						p.Name = pop.Name;
						p.EmailAddress = pop.Email;
						p.ReplyAddress = pop.ReplyEmail;
						p.Organization = pop.Organization;

						//Add incomingServer;
						p.IncomingServer.AuthenticationInfo.User = pop.IncomingUser;
						p.IncomingServer.Address = pop.IncomingServer;
						p.IncomingServer.Port = pop.IncomingPort;
						p.IncomingServer.UseSSL = pop.IncomingUsesSSL;

						//Add outgoingServer;
						p.OutgoingServer.Address = pop.OutgoingServer;
						p.OutgoingServer.Port = pop.OutgoingPort;
						p.OutgoingServer.UseSSL = pop.OutgoingUsesSSL;

						// Every imported account is marked active.
						p.Active = true;

						// None, and any value not listed, leaves the outgoing authentication the
						// server was constructed with.
						switch(pop.OutgoingAuthentication)
						{
							//We use this.
							case Import.AuthenticationType.ReuseOther:
								p.OutgoingServer.AuthenticationInfo = new ReuseOtherAuthentication();
								break;
							//Dedicated User
							case Import.AuthenticationType.DedicatedUser:
								PlainAuthentication pa = new PlainAuthentication();
								pa.User = pop.OutgoingUser;
								p.OutgoingServer.AuthenticationInfo = pa;
								break;
							//POP Before SMTP
							case Import.AuthenticationType.PopBeforeSmtp:
								p.OutgoingServer.AuthenticationInfo = new PopBeforeSmtpAuthentication();
								break;
							//None - don't have to do anything.
							case Import.AuthenticationType.None:
								break;
						}
						accounts.Add(p);
					}
					catch(Exception e)
					{
						BugTracker.Logger.ErrorFormat("Error importing account: {0}", e);
					}
				}
			}
			return accounts.ToArray();
		}

		#endregion
	}
}
