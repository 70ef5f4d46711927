using System;
using System.Drawing;

namespace Velnelin.Core.Contacts
{
	/// <summary>
	/// Phone kind enumeration.
	/// </summary>
	[Flags]
	public enum PhoneFlags
	{
		/// <summary>
		/// None phone type.
		/// </summary>
		None = 0,

		/// <summary>
		/// Assistant phone type.
		/// </summary>
		Assistant = 1 << 0,

		/// <summary>
		/// Fax phone type.
		/// </summary>
		Fax = 1 << 1,

		/// <summary>
		/// Car phone type.
		/// </summary>
		Car = 1 << 2,

		/// <summary>
		/// ISDN phone type
		/// </summary>
		ISDN = 1 << 3,

		/// <summary>
		/// Mobile phone type.
		/// </summary>
		Mobile = 1 << 4,

		/// <summary>
		/// Pager phone type.
		/// </summary>
		Pager = 1 << 5,

		/// <summary>
		/// Radio phone type.
		/// </summary>
		Radio = 1 << 6,

		/// <summary>
		/// Telex phone type.
		/// </summary>
		Telex = 1 << 7
	}

	/// <summary>
	/// Represents a single phone number.
	/// </summary>
	public interface IPhone : IContactFieldContainer, IContactPart
	{
		/// <summary>
		/// Flags of this phone number.
		/// </summary>
		PhoneFlags PhoneFlags { get; set; }

		/// <summary>
		/// Gets or sets the phone number.
		/// </summary>
		string Number { get; set; }

		/// <summary>
		/// Gets the phone type image.
		/// </summary>
		Image Icon { get; }
	}
}
