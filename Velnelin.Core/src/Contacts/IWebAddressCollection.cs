using System.Drawing;

namespace Velnelin.Core.Contacts
{
	/// <summary>
	/// Represents collection of web addresses.
	/// </summary>
	public interface IWebAddressCollection : ITypedCollection<IWebAddress>
	{
		/// <summary>
		/// Gets a master web adress icon.
		/// </summary>
		Image Icon { get; }

		/// <summary>
		/// Gets a personal web address.
		/// </summary>
		IWebAddress Personal { get; }

		/// <summary>
		/// Gets a business web address.
		/// </summary>
		IWebAddress Business { get; }

		/// <summary>
		/// Gets other web address.
		/// </summary>
		IWebAddress Other { get; }
	}
}
