/*
 * Keeps the application's transport accounts: it gathers account descriptions from every
 * ITransportAccountProvider plugin, rebuilds accounts from stored properties, creates new ones,
 * tracks a default account and writes everything back. Initialize must run first, because it fills
 * accountDescriptions_, transports_ and accountProvider_, which the other methods read. Each
 * CreateAccount overload searches accountDescriptions_ for a matching type id and asks the wrapped
 * provider to build the account. When the provider returns one, it goes into accounts_ and becomes
 * the default if none is set. SaveAccounts writes each account as a property of type id, name and
 * serialized data, the same layout Initialize reads back, and keeps the stored entries that no
 * provider could rebuild.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using log4net;

using Velnelin.Core;
using Velnelin.Core.Configuration;

namespace Velnelin.Application.ObjectModel
{
	/// <summary>
	/// Also implements ITransportAccountProvider, so it can stand where a single provider is
	/// expected while forwarding work to the providers gathered by Initialize.
	/// </summary>
	public class AccountManager : ITransportAccountProvider, IAccountManager
	{
        /// <summary>
        /// Storage keys passed to accountProvider_ Load and Save; the account list and the default
        /// account name are kept under separate keys.
        /// </summary>
        private const string AccountsPropertyName = "AccountManager/Accounts";
        private const string DefaultAccountPropertyName = "AccountManager/DefaultAccount";
      
        private IUserDefinedDataProvider accountProvider_;
        private ITransportAccount        defaultAccount_;
        
		/// <summary>
		/// Holds one AccountDescription for each description published by each provider. The
		/// CreateAccount methods cast entries back to AccountDescription, which holds because
		/// Initialize adds only that type.
		/// </summary>
		private TransportAccountDescriptions accountDescriptions_ = new TransportAccountDescriptions();
		private List<ITransportAccount>		 accounts_ = new List<ITransportAccount>();

        private ITransportAccountProvider[] transports_;

        /// <summary>
        /// Stored account properties that no provider turned into an account; SaveAccounts writes
        /// them back unchanged so they are kept.
        /// </summary>
        private List<IProperty> unloadedAccounts_ = new List<IProperty>();

        public AccountManager()
        {
        }

		public void Initialize(IConfigurationManager configManager)
		{
            IPluginContext context = configManager.PluginContext;
            
            // Clearing first lets Initialize run again without duplicating descriptions, accounts
            // or unloaded entries.
            accountDescriptions_.Clear();
            accounts_.Clear();
            unloadedAccounts_.Clear();
            
            transports_ = context.GetPlugins<ITransportAccountProvider>();

            foreach (ITransportAccountProvider transport in transports_)
            {
                // Providers that are also plugins are initialized here if needed, before their
                // AccountDescriptions are read.
                IPlugin plugin = transport as IPlugin;
                
                if (plugin != null)
                {
                    if (!plugin.Initialized)
                        plugin.Initialize(context);
                }
                
                ITransportAccountDescriptions descriptions = transport.AccountDescriptions;
                
                foreach (ITransportAccountDescription desc in descriptions)
                {
                    accountDescriptions_.Add(new AccountDescription(transport, desc));
                }
            }
            
            // Now configure the accounts
            accountProvider_ = context.GetDataProviderFor<IUserDefinedDataProvider>(typeof(IProperty));
            
            // The default account is stored by name, as the first value of the default_account
            // property; a missing property or one with no values leaves defAccountName null.
            IPropertyCollection collection = accountProvider_.Load(AccountManager.DefaultAccountPropertyName);
            IProperty prop = null;
            string defAccountName = null;
            
            if (collection.TryGetValue("default_account", out prop))
            {
                if (prop.Values.Count > 0)
                    defAccountName = prop.Values[0] as string;
            }
            
            collection = accountProvider_.Load(AccountManager.AccountsPropertyName);
            
            // Each stored property holds three values: account type id, name and the account's own
            // property collection, matching what SaveAccounts writes; the property keys are not
            // used.
            foreach (IProperty property in Utility.Enumerate(collection.Values))
            {
                Guid accDescId = (Guid)property.Values[0];
                Guid accTypeId = Guid.Empty;
                string accountName = (string)property.Values[1];
                IPropertyCollection accountData = (IPropertyCollection)property.Values[2];
                    
                IProperty prov;
                // When the account data carries providerTypeId, the account is rebuilt through the
                // private overload that matches both type and provider ids; otherwise only the
                // type id is matched.
                bool hasProvider = accountData.TryGetValue("providerTypeId", out prov);
                
                if (hasProvider)
                    accTypeId = (Guid)prov.Values[0];
                
                try
                {
                    ITransportAccount account = null;
                    
                    if (hasProvider)
                        account = CreateAccount(accDescId, accTypeId, accountData);
                    else
                        account = CreateAccount(accDescId, accountData);

                    // No matching description, or the provider produced nothing: the raw property
                    // is kept for the next save instead of being dropped.
                    if (account == null)
                    {
                        unloadedAccounts_.Add(property);
                        continue;
                    }

                    // While defaultAccount_ is still null, CreateAccount makes the first loaded
                    // account the default, and a name match here replaces it. Example: stored
                    // default "Account #2", loaded order #1 then #2: #1 becomes default on
                    // creation, then #2 replaces it.
                    if (account.Name == defAccountName)
                    {
                        defaultAccount_ = account;
                    }
                }
                catch (Exception ex)
                {
                    // An exception while creating one account is logged, and the loop goes on to
                    // the next stored property.
                    BugTracker.Logger.ErrorFormat("Exception caught: {0}", ex.ToString());
                }
            }
		}

        public ITransportAccount DefaultAccount
        {
        	get { return defaultAccount_; }
            set { defaultAccount_ = value; }
        }

        /// <summary>
        /// Throws ArgumentException when the account is not in the list. Deleting the default moves
        /// the default to the first remaining account, or to null when the list is now empty.
        /// Nothing is persisted until SaveAccounts.
        /// </summary>
        public void DeleteAccount(ITransportAccount account)
        {
            bool contains = accounts_.Contains(account);
            
            if (!contains)
                throw new ArgumentException("Invalid account", "account");
                
            accounts_.Remove(account);
            
            if (account == defaultAccount_)
            {
                if (accounts_.Count > 0)
                {
                    defaultAccount_ = accounts_[0];
                }
                else
                {
                    defaultAccount_ = null;
                }
            }
        }

		/// <summary>
		/// Returns the live list itself, so callers see later additions and removals.
		/// </summary>
		public IEnumerable<ITransportAccount> Accounts
		{
			get
			{
				return accounts_;
			}
		}

		public ITransportAccountDescriptions AccountDescriptions
		{
			get
			{
				return accountDescriptions_;
			}
		}
        
        /// <summary>
        /// Checks registered descriptions with the same account type id. When the argument is a
        /// predefined description, a candidate must also be predefined with the same
        /// ProviderTypeId, otherwise it is skipped. The first provider that returns an account
        /// wins, a null result moves on to the next match, and null is returned when none succeeds.
        /// </summary>
        public ITransportAccount CreateAccount(ITransportAccountDescription accountDescription)
        {
            IPredefinedTransportAccountDescription identity = accountDescription as IPredefinedTransportAccountDescription;
            AccountDescription ad;
            
            foreach (ITransportAccountDescription desc in accountDescriptions_)
            {
                ad = (AccountDescription)desc;
                
                IPredefinedTransportAccountDescription pred = ad.Identity as IPredefinedTransportAccountDescription;
                
                if (ad.AccountTypeId == accountDescription.AccountTypeId)
                {
                    if (identity != null && (pred == null || pred.ProviderTypeId != identity.ProviderTypeId))
                        continue;
                        
                    ITransportAccount account = ad.Provider.CreateAccount(accountDescription);
                    
                    if (account != null)
                    {
                        // Accounts created here always get a generated name, unlike the overloads
                        // that take stored data.
                        account.Name = GenerateAccountName(account);
                    
                        accounts_.Add(account);	
                    
                        if (defaultAccount_ == null)
                        {
                            defaultAccount_ = account;
                        }
                    
                        return account;
                    }
                }
            }
  
            return null;
        }

		/// <summary>
		/// Same search by type id, but the provider receives only the id; a created account always
		/// gets a generated name and may become the default.
		/// </summary>
		public ITransportAccount CreateAccount(Guid accountTypeId)
		{
            AccountDescription accDesc;
            
            foreach (ITransportAccountDescription desc in accountDescriptions_)
            {
                accDesc = (AccountDescription)desc;
                
                if (accDesc.AccountTypeId == accountTypeId)
                {   
                    ITransportAccount account = accDesc.Provider.CreateAccount(accountTypeId);
                    
                    if (account != null)
                    {
                        account.Name = GenerateAccountName(account);
                    
                        accounts_.Add(account);	
                    
                        if (defaultAccount_ == null)
                        {
                            defaultAccount_ = account;
                        }
                    
                        return account;
                    }
                }
            }
            
            return null;
		}
        
        /// <summary>
        /// Adds the account as given: no name is generated, no duplicate check is made and the
        /// default account is left unchanged, unlike CreateAccount.
        /// </summary>
        public void AddAccount(ITransportAccount account)
        {
            accounts_.Add(account);
        }

		/// <summary>
		/// Rebuilds an account from stored data: the provider gets the matching description's
		/// identity plus the data. A name already set from the data is kept; only an empty one is
		/// generated.
		/// </summary>
		public ITransportAccount CreateAccount(Guid accountTypeId, IPropertyCollection data)
		{
            AccountDescription accDesc;
            
            foreach (ITransportAccountDescription desc in accountDescriptions_)
            {
                accDesc = (AccountDescription)desc;
                
                if (accDesc.AccountTypeId == accountTypeId)
                {
                    ITransportAccount account = accDesc.Provider.CreateAccount(accDesc.Identity, data);
                    
                    if (account != null)
                    {
                        if (String.IsNullOrEmpty(account.Name))
                        {
                            account.Name = GenerateAccountName(account);
                        }

                    accounts_.Add(account);	
                    
                    if (defaultAccount_ == null)
                    {
                        defaultAccount_ = account;
                    }
                    
                    return account;
                    }
                }
            }
			
			return null;
		}
        
        /// <summary>
        /// Routes predefined descriptions to the private overload matching both account type and
        /// provider type ids; all others match on account type id alone.
        /// </summary>
        public ITransportAccount CreateAccount(ITransportAccountDescription accountDescription, IPropertyCollection data)
        {
            IPredefinedTransportAccountDescription predefined = accountDescription.Identity as IPredefinedTransportAccountDescription;

            if (predefined != null)
                return CreateAccount(predefined.AccountTypeId, predefined.ProviderTypeId, data);

            return CreateAccount(accountDescription.AccountTypeId, data);
        }

        /// <summary>
        /// Considers only predefined descriptions and needs both ids to match, so several providers
        /// publishing the same account type are told apart.
        /// </summary>
        private ITransportAccount CreateAccount(Guid accountTypeId, Guid accountProviderTypeId, IPropertyCollection data)
		{
            AccountDescription accDesc;

            foreach (ITransportAccountDescription desc in accountDescriptions_)
            {
                accDesc = (AccountDescription)desc;
                
                IPredefinedTransportAccountDescription predefined = accDesc.Identity as IPredefinedTransportAccountDescription;
                
                if (predefined == null)
                    continue;

                if (predefined.AccountTypeId == accountTypeId && predefined.ProviderTypeId == accountProviderTypeId)
                {
                    ITransportAccount account = accDesc.Provider.CreateAccount(predefined, data);
                    
                    if (account != null)
                    {
                        if (String.IsNullOrEmpty(account.Name))
                        {
                            account.Name = GenerateAccountName(account);
                        }

                        accounts_.Add(account);	

                        if (defaultAccount_ == null)
                        {
                            defaultAccount_ = account;
                        }

                        return account;
                    }
                }
            }
			
			return null;
		}

        /// <summary>
        /// Builds both collections fresh. Each account goes under a new id from
        /// Utility.NewIdString, so keys differ on every save; Initialize reads only the values.
        /// </summary>
        public void SaveAccounts()
        {
            IPropertyCollection collection = new PropertyCollection();

            foreach (ITransportAccount acc in accounts_)
            {
                IProperty property = new Property(Utility.NewIdString());
                property.Values.Add(acc.Description.AccountTypeId);
                property.Values.Add(acc.Name);
                property.Values.Add(acc.Serialize());
                
                collection.Add(property);
            }
            
            // Unloaded entries are appended exactly as they were loaded, so accounts that could
            // not be rebuilt survive a save.
            foreach (IProperty unloaded in unloadedAccounts_)
                collection.Add(unloaded);

            IPropertyCollection defaultCollection = new PropertyCollection();
            // With no default account, an empty string is written as the name.
            defaultCollection.Add(new Property("default_account", (defaultAccount_ != null ? defaultAccount_.Name : "")));
            
            accountProvider_.Save(DefaultAccountPropertyName, defaultCollection);
            accountProvider_.Save(AccountsPropertyName, collection);
            
            // Raised only after both collections are saved, with null event args.
            OnAccountsSaved();
        }

        private EventHandler accountsSaved_;
        private void OnAccountsSaved()
        {
            if (accountsSaved_ != null)
                accountsSaved_(this, null);
        }
        
        public event EventHandler AccountsSaved {add {accountsSaved_+=value;} remove{accountsSaved_-=value;}}

        /// <summary>
        /// Starts at the current count plus one and counts up until no account has the name.
        /// Example: accounts "Account #1" and "Account #3" (count 2) try "Account #3", which is
        /// taken, then return "Account #4". Predefined accounts get their ProviderName as a prefix.
        /// Callers run this before adding the new account, so the count excludes it.
        /// </summary>
        private string GenerateAccountName(ITransportAccount acc)
        {
            IPredefinedTransportAccount predefined = acc as IPredefinedTransportAccount;
            
            int i = accounts_.Count + 1;
            
            while (true)
            {
                string name;
                
                if (predefined != null)
                    name = String.Format("{0} Account #{1}", predefined.ProviderName, i);
                else
                    name = String.Format("Account #{0}", i);
                    
                bool found = false;
                
                foreach (ITransportAccount account in accounts_)
                {
                    if (account.Name == name)
                    {
                        found = true;
                        break;
                    }
                }
                
                if (!found)
                    return name;

                i++;
            }
        }

		public int Count
		{
			get { return accounts_.Count; }
		}

		/// <summary>
		/// Linear scan returning the first account with an equal Id, or null.
		/// </summary>
		public ITransportAccount FindById(Guid accountId)
		{
			foreach (ITransportAccount account in accounts_)
			{
				if (account.Id == accountId)
					return account;
			}

			return null;
		}

		/// <summary>
		/// Exact, case-sensitive comparison; with duplicate names the first in list order is
		/// returned.
		/// </summary>
		public ITransportAccount FindByName(string name)
		{
			foreach (ITransportAccount account in accounts_)
			{
				if (account.Name == name)
					return account;
			}

			return null;
		}
        
        /// <summary>
        /// Returns the first RSS account whose Server equals the URL exactly; non-RSS accounts are
        /// skipped, and null means no match.
        /// </summary>
        public IRSSTransportAccount FindRssAccount(string subscriptionUrl)
        {
            Utility.EnsureNotNull(subscriptionUrl, "subscriptionUrl");

            foreach (ITransportAccount account in accounts_)
            {
                IRSSTransportAccount rssAccount = account as IRSSTransportAccount;

                if (rssAccount == null)
                    continue;

                if (rssAccount.Server == subscriptionUrl)
                    return rssAccount;
            }

            return null;
        }

        /// <summary>
        /// Delegates to the provider of the first description whose type id equals the account's,
        /// and returns null when none matches.
        /// </summary>
        public ITransportAccount Configure(ITransportAccount account, IAccountConfigController controller, AccountConfigMode mode)
        {
            foreach (ITransportAccountDescription tad in accountDescriptions_)
            {
                AccountDescription ad = tad as AccountDescription;
                
                if (ad == null)
                    continue;
                
                if (ad.AccountTypeId == account.Description.AccountTypeId)
                {
                    return ad.Provider.Configure(account, controller, mode);
                }
            }
            
            return null;
        }

        /// <summary>
        /// Collects import actions from every provider gathered by Initialize, skipping null or
        /// empty results, and returns an empty array when none offer any. Needs Initialize first,
        /// since transports_ is null before it.
        /// </summary>
        public IAccountImportAction[] ImportAccounts()
        {
            List<IAccountImportAction> actions = new List<IAccountImportAction>();
            
            foreach (ITransportAccountProvider transport in transports_)
            {
                IAccountImportAction[] result = transport.ImportAccounts();
                
                if (result == null || result.Length == 0)
                    continue;
                    
                actions.AddRange(result);
            }
            
            return actions.ToArray();
           
        }
        
	    #region Nested type: AccountDescription

		/// <summary>
		/// Pairs a published description with the provider that published it, so creation and
		/// configuration can reach the right provider; the remaining members forward to the wrapped
		/// description.
		/// </summary>
		private class AccountDescription : ITransportAccountDescription
		{
            private ITransportAccountProvider	provider_;
            private ITransportAccountDescription description_;

			public AccountDescription(ITransportAccountProvider provider, ITransportAccountDescription description)
			{
                provider_ = provider;
                description_ = description;
			}
            
            public ITransportAccountDescription Identity
            {
                get { return description_.Identity; }
            }

			public ITransportAccountProvider Provider
			{
				get { return provider_; }
			}

			public Guid AccountTypeId
			{
				get { return description_.AccountTypeId; }
			}

			public string Description
			{
				get { return description_.Description; }
			}
            
            public void Deserialize(IPropertyCollection collection)
            {
                description_.Deserialize(collection);
            }
            
            public IPropertyCollection Serialize()
            {
                return description_.Serialize();
            }
		}
		#endregion

	}
}
