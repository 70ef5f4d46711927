/*
 * An event signature that passes an UpdateEventStateToken to the handler.
 */
namespace Velnelin.Core {
	public delegate void UpdateEventStateEventHandler(object sender, UpdateEventStateToken token);
}
