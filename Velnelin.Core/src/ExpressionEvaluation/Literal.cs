/*
 * A token that carries a string literal's text; ToString returns that text as it is, with no
 * quotes added.
 */
namespace Velnelin.Core.ExpressionEvaluation
{
	public sealed class Literal : Token
	{
		public Literal(string value) : base(TokenType.Literal)
		{
			value_ = value;
		}


		// Properties
		public string Value
		{
			get { return value_; }
		}


		// Data
		private string value_;


		// Overridden methods
		public override string ToString()
		{
			return value_;
		}
	}
}
