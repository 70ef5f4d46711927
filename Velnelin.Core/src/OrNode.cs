namespace Velnelin.Core {

    /// <summary>
    /// Represents the logical OR operator node
    /// </summary>
    public sealed class OrNode : BinaryNode, IOrNode {

        /// <summary>
        /// Initializes the object with its properties
        /// </summary>
        /// <param name="left">Left-hand child expression</param>
        /// <param name="right">Right-hand child expression</param>
        public OrNode(IExpressionNode left, IExpressionNode right)
            : base(OperatorCode.Or, "OR", left, right) {
        }

        /// <summary>
        /// Invokes the concrete handler exposed by the argument visitor
        /// </summary>
        /// <param name="visitor">Handler of visits to specialized node types</param>
        protected override void VisitThis(IQueryDataFilterExpressionNodeVisitor visitor) {
            // Double dispatch: passing this typed node picks the visitor's OR overload.
            visitor.Visit(this);
        }
    }
}
