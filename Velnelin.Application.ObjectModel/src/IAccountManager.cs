/*
 * Defines the account operations used by the application: descriptions and accounts, the default
 * account, creating, adding and deleting accounts, saving with a notification event, lookups by
 * id, name or feed URL, and importing. AccountManager implements it.
 */
using System;
using System.Collections.Generic;

using Velnelin.Core;

namespace Velnelin.Application.ObjectModel
{
	public interface IAccountManager
	{
		ITransportAccountDescriptions AccountDescriptions { get; }
		IEnumerable<ITransportAccount> Accounts { get; }

		ITransportAccount DefaultAccount { get; set;}

		ITransportAccount CreateAccount(Guid accountTypeId);
        ITransportAccount CreateAccount(ITransportAccountDescription accountDescription);
        void AddAccount(ITransportAccount account);
        void DeleteAccount(ITransportAccount account);

        void SaveAccounts();
        
        event EventHandler AccountsSaved;

		int Count { get; }
		ITransportAccount FindById(Guid accountId);
		ITransportAccount FindByName(string name);
        IRSSTransportAccount FindRssAccount(string subscriptionUrl);

        IAccountImportAction[] ImportAccounts();
	}
}
