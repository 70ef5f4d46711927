/*
 * A stored user with display and login names. The password can only be written, and only its
 * hashed form can be read.
 */
#region SVN $Header: // Velnelin/app/dev/Velnelin.Core/Velnelin.Core/Velnelin.Core/IUser.cs#3 $

namespace Velnelin.Core {
    public interface IUser : IDataItem {
		string UserName { get; set; }
		string LoginName { get; set; }
		string Password { set; }
		string HashedPassword { get; }
	}
}
#endregion
