namespace Velnelin.Core
{
	/// <summary>
	/// LIKE node.
	/// </summary>
	public sealed class LikeNode : BinaryNode, ILikeNode
	{
		/// <summary>
		/// Initializes a new LikeNode.
		/// </summary>
		/// <param name="left">The left operand.</param>
		/// <param name="right">The right operand.</param>
		/// <exception cref="Velnelin.Core.ArgNullException">
		/// If one of the arguments is a null reference.
		/// </exception>
		public LikeNode(IExpressionNode left, IExpressionNode right)
			: base(OperatorCode.Like, "LIKE", left, right)
		{
		}//ctor

		/// <see cref="Velnelin.Core.IExpressionNode"/>
		protected override void VisitThis(IQueryDataFilterExpressionNodeVisitor visitor)
		{
			// Dispatches to the visitor overload for LikeNode.
			visitor.Visit(this);
		}//VisitThis
	}//class LikeNode
}//namespace Velnelin.Core
