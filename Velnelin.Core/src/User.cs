using System;
using System.Security.Cryptography;
using System.Text;

namespace Velnelin.Core
{
	/// <summary>
	/// A user of the application. Only the hash of the password is kept; it is built from the
	/// login name and the password, so equal passwords of different users hash differently.
	/// </summary>
	[Serializable]
	public sealed class User : DataItem, IUser
	{
		private string userName_;
		private string loginName_;
		private string hashedPassword_;

		public User( string loginName, string password, string userName )
			: base( DataItemKind.User )
		{
			this.loginName_ = Utility.NotNull( loginName, "loginName" );
			this.userName_ = userName;
			this.Password = password;
		}

		public string UserName
		{
			get { return this.userName_; }
			set { this.userName_ = value; }
		}

		public string LoginName
		{
			get { return this.loginName_; }
			set { this.loginName_ = value; }
		}

		/// <summary>
		/// Hashes the password together with the current login name.
		/// </summary>
		public string Password
		{
			set { this.hashedPassword_ = CreateHash( this.loginName_, Utility.NotNull( value, "password" ) ); }
		}

		/// <summary>
		/// Gets the stored hash, or sets it as read back from a store.
		/// </summary>
		public string HashedPassword
		{
			get { return this.hashedPassword_; }
			set { this.hashedPassword_ = value; }
		}

		/// <summary>
		/// SHA-1 over the UTF-8 bytes of login name, a colon and password, as Base64.
		/// </summary>
		public static string CreateHash( string loginName, string password )
		{
			Utility.EnsureNotNull( loginName, "loginName" );
			Utility.EnsureNotNull( password, "password" );
			using( SHA1 sha = SHA1.Create() )
			{
				byte[] hash = sha.ComputeHash( Encoding.UTF8.GetBytes( loginName + ":" + password ) );
				return Convert.ToBase64String( hash );
			}
		}
	}
}
