namespace Velnelin.Core.ExpressionEvaluation
{
	/// <summary>
	/// A token that stands for an operator or a parenthesis.
	/// </summary>
	public sealed class Operator : Token
	{
		public Operator(OpCodes opCode) : base(TokenType.Operator)
		{
			opCode_ = opCode;
		}


		// Properties
		public OpCodes OpCode
		{
			get { return opCode_; }
		}


		// Data
		private OpCodes opCode_;


		// Overridden methods
		public override string ToString()
		{
			return opCode_.ToString();
		}
	}
}
