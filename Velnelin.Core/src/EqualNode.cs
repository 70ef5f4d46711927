namespace Velnelin.Core
{
	/// <summary>
	/// A node which represents an 'equal to' equality to be evaluated in a datastore query filter expression.
	/// </summary>
	public sealed class EqualNode: BinaryNode, Velnelin.Core.IEqualNode
	{
		#region	Constructors.

		/// <summary>
		/// Construct a new EqualNode object from the specified left and right side expressions.
		/// </summary>
		/// <param name="left">The left side of the equal to operator.</param>
		/// <param name="right">The right side of the equal to operator.</param>
		public EqualNode( IExpressionNode left, IExpressionNode right )
			: base( OperatorCode.Equal, "EQUAL", left, right )
		{
		}

		#endregion

		#region	Methods.

		/// <summary>
		/// Call the visitor's Visit method for IEqualNode with this object.
		/// </summary>
		/// <param name="visitor">The visitor object.</param>
		protected override void VisitThis( Velnelin.Core.IQueryDataFilterExpressionNodeVisitor visitor )
		{
			// The cast selects the IEqualNode overload of Visit, so visitors handle this node as
			// an equality rather than through a more general node overload.
			visitor.Visit( (IEqualNode)this );
		}

		#endregion
	}
}
