/*
 * The callback type for aborting an operation, identified by an opaque cookie object.
 */
namespace Velnelin.Core {
	public delegate void OperationAbortHandler(object cookie);
}
