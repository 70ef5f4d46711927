using System;

namespace Velnelin.Core.ExpressionEvaluation
{
	/// <summary>
	/// Thrown when an expression cannot be parsed or evaluated; the message is one of the texts of
	/// <see cref="EM"/>.
	/// </summary>
	[Serializable]
	public class ExpressionEvaluationException : Exception
	{
		public ExpressionEvaluationException(string message) : base(message)
		{
		}
	}
}
