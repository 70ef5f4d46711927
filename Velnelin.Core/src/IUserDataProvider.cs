/*
 * A data provider that saves users, loads one user by login name and password, and loads the full
 * user list.
 */
#region SVN $Header: // Velnelin/app/dev/Velnelin.Core/Velnelin.Core/Velnelin.Core/IUserDataProvider.cs#4 $

namespace Velnelin.Core {
	public interface IUserDataProvider : IGenericDataProvider {
		void Save(IUser user);
		IUser Load(string loginName, string password);
		IUserCollection LoadUsers();
	}
}
#endregion
