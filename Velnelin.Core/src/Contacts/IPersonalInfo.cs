using System.Drawing;

namespace Velnelin.Core.Contacts
{
	/// <summary>Personal information contact part</summary>
	public interface IPersonalInfo : IContactFieldContainer
	{
		/// <summary>Custom icon to display in UI</summary>
		Image Icon { get; }

		/// <summary>Person's image or thumbnail</summary>
		Image Image { get; set; }

		/// <summary>Full name (First+MI+Last)</summary>
		string FullName { get; }

		/// <summary>Name title/designation/prefix</summary>
		string Title { get; set; }

		/// <summary>First name</summary>
		string FirstName { get; set; }

		/// <summary>Middle name</summary>
		string MiddleName { get; set; }

		/// <summary>Last name</summary>
		string LastName { get; set; }

		/// <summary>Name suffix</summary>
		string Suffix { get; set; }

		/// <summary>Job title</summary>
		string JobTitle { get; set; }

		/// <summary>Company</summary>
		string Company { get; set; }

		/// <summary>File name as</summary>
		string FileNameAs { get; set; }

		/// <summary>User notes</summary>
		string Notes { get; set; }
	}
}
