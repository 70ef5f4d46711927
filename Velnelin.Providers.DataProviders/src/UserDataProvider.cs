/*
 * Gives access to users through the ITransactionalPersistenceProvider plugin, which Initialize
 * fetches from Context into provider_. Save, Load and LoadUsers all go through that field, so they
 * depend on Initialize having run first.
 */
namespace Velnelin.Providers.DataProviders
{
    using System;
    using Velnelin.Core;

    public sealed class UserDataProvider : PluginBase, IUserDataProvider
    {
        public UserDataProvider() : base(new Guid("ec4566ec-a9fc-40f5-bbca-ba41466f6c43"), "UserDataProvider", "User data provider") {}

        protected override void Initialize()
        {
            provider_ = Context.GetPlugin<ITransactionalPersistenceProvider>();
        }

        public Type[] SupportedTypes
        {
            // A new one-element array is built on every read.
            get { return new Type[] {typeof(IUser)}; }
        }

        public void Save(IUser user)
        {
            provider_.Save(user);
        }

        public IUser Load(string loginName,
                          string password)
        {
            // Load rejects a null login name or password before the lookup, while Save passes its
            // user on unchecked.
            Utility.EnsureNotNull(loginName, "loginName");
            Utility.EnsureNotNull(password, "password");

            return provider_.LoadUser(loginName, password);
        }

        public IUserCollection LoadUsers()
        {
            return provider_.LoadUsers();
        }

        //Data members
        private ITransactionalPersistenceProvider provider_;
    }
}
