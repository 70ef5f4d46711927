namespace Velnelin.Core {
  /// <summary>
  /// Represents a collection of rule actions.
  /// </summary>
  public sealed class RuleActionCollection : ReadOnlyCollectionImpl<IRuleAction>, IRuleActionCollection {
    /// <summary>
    /// Initializes a new instance of the RuleActionCollection class.
    /// </summary>
    public RuleActionCollection()
      : base() {
    }
  }
}
