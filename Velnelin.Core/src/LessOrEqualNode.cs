/*
 * Query filter node for a "less or equal" comparison of two expressions, labelled LESS_OR_EQU,
 * that dispatches itself to a visitor.
 */

namespace Velnelin.Core
{
	/// <summary>
	/// Represents a less or equal ('&lt;=') node.
	/// </summary>
	public sealed class LessOrEqualNode : BinaryNode, ILessOrEqualNode
	{
		/// <summary>
		/// Constructs a <see cref="LessOrEqualNode"/>.
		/// </summary>
		/// <param name="left">The left operand.</param>
		/// <param name="right">The right operand.</param>
		public LessOrEqualNode(IExpressionNode left, IExpressionNode right) : base(OperatorCode.LessOrEqual, "LESS_OR_EQU", left, right)
		{
		}

		/// <summary>
		/// Implements the visitation logic.
		/// </summary>
		protected override void VisitThis(IQueryDataFilterExpressionNodeVisitor visitor)
		{
			// Calls the visitor's overload for this node type, so the visitor handles each
			// comparison kind separately.
			visitor.Visit(this);
		}
	}
}
