/*
 * An email address as a contact field and part, with the format used for sending to it.
 */
namespace Velnelin.Core.Contacts {
	public interface IEmailAddress : IContactField, IContactPart, IContactFieldContainer {
		string EmailAddress { get; set; }
		EmailSendFormat SendFormat { get; set; }
	}
}
