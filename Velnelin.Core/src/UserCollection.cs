/*
 * Typed collection of IUser items that adds no members of its own.
 */
namespace Velnelin.Core
{
	public sealed class UserCollection : TypedDataItemCollection<IUser>, IUserCollection
	{
		public UserCollection()
		{
		}
	}
}
