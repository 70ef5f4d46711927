/*
 * A condition that compares a message's message.correlation.id property with the correlation id
 * given to the constructor, using an exact, case-sensitive match. All of the matching comes from
 * the word-list base.
 */
using System;

namespace Velnelin.Core
{
  /// <summary>
  /// Condition that evaluates to true if a specified  correlation identifier matches the
  /// same correlation identifier on the message being processed.
  /// </summary>
  /// <remarks>
  /// The condition asserts true if the message to examine has message.correlation.id
  /// property with the same value that the condition specifies as the correlation identifier
  /// to match.
  /// </remarks>
  public sealed class MessageCorrelatedCondition : MessagePropertyMatchConditionBase {
    public MessageCorrelatedCondition() : base(new Guid("91e07b27-91e9-4fde-892c-87253d97847c"),
      "MessageCorrelatedCondition", "message.correlation.id",
      new TextMatching(TextMatchingKind.Exact, TextMatchingOptions.MatchCase)
    ) {
    }

    /// <summary>
    /// The id becomes the only word in the list. The parameterless form starts with an empty list,
    /// which fails ValidateState until a word is added or deserialized.
    /// </summary>
    public MessageCorrelatedCondition(string correlationId) : this() {
      Utility.EnsureNotNull(correlationId, "correlationId");

      WordList.Add(correlationId);
    }

    ///<summary>
    ///Implements <see cref="IRuleCondition.Evaluate"/>.
    ///</summary>
    public override bool Evaluate(IContent content, IRuleDrivenContentProcessorContext context) {
      return base.Evaluate(content, context);
    }

    /// <summary>
    /// The prototype is built with the parameterless constructor, so it starts with an empty word
    /// list.
    /// </summary>
    protected override IRuleCondition CreateConcretePrototype() {
      return new MessageCorrelatedCondition();
    }
  }
}
