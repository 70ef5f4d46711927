/*
 * Configures a transport account through the account manager and checks that no other account
 * already has its name. Configure hands the account, the mode and this controller to the manager's
 * provider side, so the provider gets an object that carries ValidateAccount.
 */
using System;

using Velnelin.Core;

namespace Velnelin.Application.ObjectModel
{
	/// <summary>
	/// Opens the account's own configuration dialog through the account manager and, when the
	/// dialog finishes, copies the edited copy back into the account. An account name must be
	/// unique.
	/// </summary>
	public class AccountConfigController : IAccountConfigController
	{
		private IAccountManager accountManager_;

		public AccountConfigController(IAccountManager accountManager)
		{
			Utility.EnsureNotNull(accountManager, "accountManager");
			accountManager_ = accountManager;
		}

		public bool Configure(IPluginContext pluginContext, ITransportAccount account, AccountConfigMode mode)
		{
			Utility.EnsureNotNull(account, "account");
			// The manager acts as provider only when it also implements ITransportAccountProvider;
			// otherwise nothing is configured and the method returns false.
			ITransportAccountProvider provider = accountManager_ as ITransportAccountProvider;
			if (provider == null)
				return false;

			// A null result returns false and leaves the passed account as it was.
			ITransportAccount configured = provider.Configure(account, this, mode);
			if (configured == null)
				return false;

			// The configured copy is applied to the caller's own account, so callers keep holding
			// the same instance.
			account.Initialize(configured);
			return true;
		}

		public IAccountConfigResult ValidateAccount(ITransportAccount account)
		{
			Utility.EnsureNotNull(account, "account");
			foreach (ITransportAccount other in accountManager_.Accounts)
			{
				// Accounts with the same Id are skipped, so an account never clashes with itself;
				// names are compared ignoring case in the current culture, so "Home" and "HOME"
				// clash.
				if (other.Id != account.Id && String.Equals(other.Name, account.Name, StringComparison.CurrentCultureIgnoreCase))
					return new AccountConfigResult(String.Format("An account named \"{0}\" already exists. Please choose another name.", account.Name));
			}
			// Null means the name is free; a non-null result carries the message to show.
			return null;
		}

		private class AccountConfigResult : IAccountConfigResult
		{
			private string description_;

			public AccountConfigResult(string description)
			{
				description_ = description;
			}

			public string Description
			{
				get { return description_; }
			}
		}
	}
}
