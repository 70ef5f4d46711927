/*
 * A callback type that takes no arguments and returns nothing.
 */
namespace Velnelin.Core {
	public delegate void ScopedCallback();
}
