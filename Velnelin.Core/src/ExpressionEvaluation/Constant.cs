using System.Globalization;

namespace Velnelin.Core.ExpressionEvaluation
{
	/// <summary>
	/// A token that carries a numeric constant.
	/// </summary>
	public sealed class Constant : Token
	{
		public Constant(double value) : base(TokenType.Constant)
		{
			value_ = value;
		}


		// Properties
		public double Value
		{
			get { return value_; }
		}


		// Data
		private double value_;


		// Overridden methods
		public override string ToString()
		{
			return value_.ToString(CultureInfo.InvariantCulture);
		}
	}
}
