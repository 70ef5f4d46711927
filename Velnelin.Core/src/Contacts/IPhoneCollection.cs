using System.Drawing;

namespace Velnelin.Core.Contacts
{
	/// <summary>
	/// Represents collection of phone numbers.
	/// </summary>
	public interface IPhoneCollection : ITypedCollection<IPhone>
	{
		/// <summary>
		/// Gets a master phone number icon.
		/// </summary>
		Image Icon { get; }

		/// <summary>
		/// Gets a home phone number.
		/// </summary>
		IPhone Home { get; }

		/// <summary>
		/// Gets a business phone number.
		/// </summary>
		IPhone Business { get; }

		/// <summary>
		/// Gets an other phone number.
		/// </summary>
		IPhone Other { get; }
	}
}
