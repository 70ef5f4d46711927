/*
 * A single state of a message. Unlike MessageFlags, these values are exclusive and are not bit
 * flags.
 */
namespace Velnelin.Core {
	public enum MessageState {
		Unread = 0,
		Read = 1,
		Sent = 2,
		Replied = 3,
		Forwarded = 4
	}
}
