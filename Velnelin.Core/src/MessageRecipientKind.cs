/*
 * Which recipient line an address is on, with fixed values from 0 to 2.
 */
namespace Velnelin.Core {
	public enum MessageRecipientKind {
		To = 0,
		Cc = 1,
		Bcc = 2
	}
}
