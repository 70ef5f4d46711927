/*
 * Holds the fixed message texts that the expression evaluation code reports, as string constants;
 * nothing here is computed at run time.
 */
namespace Velnelin.Core.ExpressionEvaluation
{
	internal sealed class EM
	{
		internal const string INVALID_EXPRESSION = "Invalid expression";
		internal const string CONST_EXPECTED_IN_EVAL_STACK = "Constant expected but not found in expression's evaluation stack";
		internal const string EVAL_STACK_LESS = "Expression's evaluation stack contains less elements than expected";
		internal const string EVAL_STACK_BIGGER = "Expression's evaluation stack contains more elements than expected";
		internal const string INTERNAL_ERROR = "Internal error";
		/// <summary>
		/// Contains a {0} placeholder for the identifier name, so it has to be formatted before
		/// display; the other texts have no placeholders.
		/// </summary>
		internal const string MISSING_VALUE_FOR_IDENTIFIER = "The expression identifier '{0}' has no entry in the identifier values lookup table";
		internal const string UNBALANCED_PARENS = "Expression contains unbalanced parens";
		internal const string UNEXPECTED_CHAR = "Expression contains a unexpected character";
		/// <summary>
		/// Private constructor so the class can't be instantiated; it serves only as a holder for
		/// the constants.
		/// </summary>
		private EM() {}
	}
}
