namespace Velnelin.Core
{
	/// <summary>
	/// Represents a greater or equal ('&gt;=') node.
	/// </summary>
	public sealed class GreaterOrEqualNode : BinaryNode, IGreaterOrEqualNode
	{
		public GreaterOrEqualNode(IExpressionNode left, IExpressionNode right)
			: base(OperatorCode.GreaterOrEqual, "GREATER_OR_EQU", left, right)
		{
		}

		protected override void VisitThis(IQueryDataFilterExpressionNodeVisitor visitor)
		{
			visitor.Visit((IGreaterOrEqualNode)this);
		}
	}
}
