/*
 * A three-way answer for a sender list check: allowed, not allowed or undefined.
 */
namespace Velnelin.Core {
	public enum SenderListAllowance {
		Allowed = 0,
		NotAllowed = 1,
		Undefined = 2
	}
}
