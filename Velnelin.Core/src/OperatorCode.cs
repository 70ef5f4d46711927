/*
 * Codes for logical and comparison operators, with fixed numeric values from 0 to 9.
 */
namespace Velnelin.Core {
	public enum OperatorCode {
		And = 0,
		Equal = 1,
		Greater = 2,
		GreaterOrEqual = 3,
		Less = 4,
		LessOrEqual = 5,
		Like = 6,
		NotEqual = 7,
		Not = 8,
		Or = 9
	}
}
