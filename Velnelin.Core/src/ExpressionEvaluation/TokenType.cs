namespace Velnelin.Core.ExpressionEvaluation
{
	/// <summary>Token type</summary>
	public enum TokenType
	{
		/// <summary>Is an operator</summary>
		Operator,

		/// <summary>Is a numerical constant</summary>
		Constant,

		/// <summary>Is an identifier</summary>
		Identifier,

		/// <summary>Is a literal value</summary>
		Literal
	}
}
