namespace Velnelin.Core.ExpressionEvaluation
{
	/// <summary>
	/// Enumeration for operators.
	/// </summary>
	public enum OpCodes
	{
		#region Secondary operators
		/// <summary>
		/// Left parenthesis.
		/// </summary>
		LeftParen		= 30,

		/// <summary>
		/// Right parenthesis.
		/// </summary>
		RightParen		= 29,

		/// <summary>
		/// Prefix increment operator.
		/// </summary>
		PrefixInc		= 28,

		/// <summary>
		/// Prefix decrement operator.
		/// </summary>
		PrefixDec		= 27,

		/// <summary>
		/// Ones complemenet operator.
		/// </summary>
		OnesCompl		= 26,

		/// <summary>
		/// Logical NOT operator.
		/// </summary>
		LogNot			= 25,

		/// <summary>
		/// Arithmetic unary minus operator.
		/// </summary>
		UnaryMinus		= 24,

		/// <summary>
		/// Arithmetic unary plus operator.
		/// </summary>
		UnaryPlus		= 23,
		#endregion

		#region Primary operators
		/// <summary>
		/// Multiplication operator.
		/// </summary>
		Multiply		= 22,

		/// <summary>
		/// Division operator.
		/// </summary>
		Divide			= 21,

		/// <summary>
		/// Modulus operator.
		/// </summary>
		Modulus			= 20,

		/// <summary>
		/// Addition operator.
		/// </summary>
		Add				= 19,

		/// <summary>
		/// Subtraction operator.
		/// </summary>
		Subtract		= 18,

		/// <summary>
		/// Left shift operator.
		/// </summary>
		LeftShift		= 17,

		/// <summary>
		/// Right shift operator.
		/// </summary>
		RightShift		= 16,

		/// <summary>
		/// Less operator.
		/// </summary>
		Less			= 15,

		/// <summary>
		/// Greater operator.
		/// </summary>
		Greater			= 14,

		/// <summary>
		/// Less or equal operator.
		/// </summary>
		LessOrEqu		= 13,

		/// <summary>
		/// Greater or equal operator.
		/// </summary>
		GreaterOrEqu	= 12,

		/// <summary>
		/// Equality operator.
		/// </summary>
		Equal			= 11,

		/// <summary>
		/// In-equality operator.
		/// </summary>
		NotEqual		= 10,

		/// <summary>
		/// Like operator that does equality check with wildcards.
		/// </summary>
		Like			= 9,

		/// <summary>
		/// Bit-wise AND operator.
		/// </summary>
		BitAnd			= 8,

		/// <summary>
		/// Bit-wise XOR operator.
		/// </summary>
		BitXor			= 7,

		/// <summary>
		/// Bit-wise OR operator.
		/// </summary>
		BitOr			= 6,

		/// <summary>
		/// Logical AND operator.
		/// </summary>
		LogAnd			= 5,

		/// <summary>
		/// Logical OR operator.
		/// </summary>
		LogOr			= 4
		#endregion
	}
}
