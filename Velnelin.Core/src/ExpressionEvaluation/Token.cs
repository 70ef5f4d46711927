namespace Velnelin.Core.ExpressionEvaluation
{
	/// <summary>
	/// Base of the tokens an expression is split into. Type tells which kind a token is; the As*
	/// properties give the token as that kind, or null when it is another kind.
	/// </summary>
	public abstract class Token
	{
		protected Token(TokenType type)
		{
			type_ = type;
		}


		// Properties
		public TokenType Type
		{
			get { return type_; }
		}

		public Operator AsOperator
		{
			get { return this as Operator; }
		}

		public Constant AsConstant
		{
			get { return this as Constant; }
		}

		public Literal AsLiteral
		{
			get { return this as Literal; }
		}

		public Identifier AsIdentifier
		{
			get { return this as Identifier; }
		}


		// Data
		private TokenType type_;
	}
}
