/*
 * Query filter node for a "not equal" comparison of two expressions, labelled NOT_EQUAL, that
 * dispatches itself to a visitor.
 */

namespace Velnelin.Core
{
	/// <summary>
	/// Represents a not equal ('&lt;&gt;') node.
	/// </summary>
	public sealed class NotEqualNode : BinaryNode, INotEqualNode
	{
		/// <summary>
		/// Constructs a <see cref="NotEqualNode"/>.
		/// </summary>
		/// <param name="left">The left operand.</param>
		/// <param name="right">The right operand.</param>
		public NotEqualNode(IExpressionNode left, IExpressionNode right) : base(OperatorCode.NotEqual, "NOT_EQUAL", left, right)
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
