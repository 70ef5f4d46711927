using System;

namespace Velnelin.Core.ExpressionEvaluation {
  /// <summary>
  /// Represents an identifier (used to keep variables).
  /// </summary>
  /// <remarks>
  /// Identifiers are just kept for comparison against user-input
  /// inside a <c>DataFilterDataContext</c> instance.
  /// </remarks>
  public sealed class Identifier : Token {
    /// <summary>
    /// Never null: both the constructor and the setter reject null.
    /// </summary>
    private string name_;

    /// <summary>
    /// Initializes a new instance of the Identifier class.
    /// </summary>
    /// <param name="name">The name of the identifier.</param>
    /// <exception cref="ArgumentNullException"><paramref name="name"/> is null.</exception>
    public Identifier(string name) : base(TokenType.Identifier) {
      if (name == null) throw new ArgumentNullException("name");
      name_ = name;
    }

    /// <summary>
    /// Gets or sets the name of the identifier.
    /// </summary>
    /// <value>
    /// Identifier's name.
    /// </value>
    /// <exception cref="ArgumentNullException">The value is null.</exception>
    public string Name {
      get { return name_; }
      set {
        if (value == null) throw new ArgumentNullException("value"); 
        name_ = value;
      }
    }

    /// <summary>
    /// Returns a string that represents the current object.
    /// </summary>
    /// <returns>
    /// A string that represents the current object.
    /// </returns>
    public override string ToString() {
      // Returns the bare name so printed expressions show identifiers as written.
      return name_;
    }
  }
}
