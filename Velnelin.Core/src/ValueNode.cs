namespace Velnelin.Core {
  /// <summary>
  /// Represents a value data filter expression node.
  /// </summary>
  public sealed class ValueNode : ExpressionNode, IValueNode {
    /// <summary>
    /// The wrapped value may be null; nothing here checks it.
    /// </summary>
    private object value_;
    
    /// <summary>
    /// Initializes a new instance of the ValueNode class.
    /// </summary>
    /// <param name="value">The value to wrap.</param>
    public ValueNode(object value) : base() {
      value_ = value;
    }
    
    /// <summary>
    /// Provides means for implementing the Visitor design pattern.
    /// </summary>
    /// <param name="visitor">The expression visitor.</param>
    public override void Accept(IQueryDataFilterExpressionNodeVisitor visitor) {
      // Double dispatch: the visitor's overload for value nodes handles this node.
      Utility.EnsureNotNull(visitor, "visitor");
      visitor.Visit(this);
    }
    
    /// <summary>
    /// Gets the value of the token.
    /// </summary>
    /// <value>
    /// The value.
    /// </value>
    public object Value { get { return value_; } }
  }
}
