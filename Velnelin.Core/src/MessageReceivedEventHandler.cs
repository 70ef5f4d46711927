/*
 * An event signature that passes the message directly rather than inside an EventArgs.
 */
namespace Velnelin.Core {
	public delegate void MessageReceivedEventHandler(object sender, IMessage message);
}
