namespace Velnelin.Core
{
	/// <summary>
	/// Expression node for a greater-than comparison between two child expressions.
	/// </summary>
	public sealed class GreaterNode : BinaryNode, IGreaterNode
	{
		public GreaterNode(IExpressionNode left, IExpressionNode right):
			base(OperatorCode.Greater, "GREATER", left, right)
		{
		}

		#region Overrides

		protected override void VisitThis(IQueryDataFilterExpressionNodeVisitor visitor)
		{
			// The cast selects the visitor's IGreaterNode overload for this node type.
			visitor.Visit((IGreaterNode)this);
		}

		#endregion
	}
}
