namespace Velnelin.Core
{
	/// <summary>
	/// Represents a NOT node over one expression. The visitor sees the node first and then its
	/// expression, grouped when that expression is itself an operator.
	/// </summary>
	public sealed class NotNode : OperatorNode, INotNode
	{
		private IExpressionNode expression_;

		public NotNode(IExpressionNode expression)
			: base(OperatorCode.Not)
		{
			expression_ = Utility.NotNull<IExpressionNode>(expression, "expression");
		}

		public override void Accept(IQueryDataFilterExpressionNodeVisitor visitor)
		{
			Utility.EnsureNotNull(visitor, "visitor");
			visitor.Visit((INotNode)this);
			bool grouped = expression_ is IOperatorNode;
			if (grouped)
			{
				visitor.BeginGroup();
			}
			expression_.Accept(visitor);
			if (grouped)
			{
				visitor.EndGroup();
			}
		}

		public IExpressionNode Expression
		{
			get
			{
				return expression_;
			}
		}
	}
}
