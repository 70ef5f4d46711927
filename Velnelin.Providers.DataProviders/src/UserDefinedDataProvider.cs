/*
 * Saves and loads property collections under a string key, scoped to the current user, through the
 * persistence provider fetched in Initialize.
 */
using System;

using Velnelin.Core;

namespace Velnelin.Providers.DataProviders
{
	public sealed class UserDefinedDataProvider : PluginBase, IUserDefinedDataProvider
	{
		public UserDefinedDataProvider() 
			: base(new Guid("{6eb60e78-3245-49f5-9e86-bdb59630808e}"), 
				   "UserDefinedDataProvider", "Settings data provider")
		{
		}

		protected override void Initialize()
		{
			provider_ = Context.GetPlugin<ITransactionalPersistenceProvider>();
		}

		public Type[] SupportedTypes
		{
			get
			{
				return new Type[] { typeof(IProperty) };
			}
		}

		public void Save(string key, IPropertyCollection data)
		{
			// A null key or null data stops the call before the user is read or storage is
			// touched.
			key = Utility.NotNull(key, "key");
			data = Utility.NotNull(data, "data");

			IUser user = Context.CurrentUser;
			provider_.Save(user, key, data);
		}

		public IPropertyCollection Load(string key)
		{
			key = Utility.NotNull(key, "key");

			IUser user = Context.CurrentUser;
			return provider_.Load(user, key);
		}

		private ITransactionalPersistenceProvider provider_;
	}
}
