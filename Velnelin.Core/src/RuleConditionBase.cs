/*
 * Base for rule conditions. It fixes the rule part kind to Condition and leaves evaluation to
 * derived classes through the abstract Evaluate. Prototype creation has a single source: both the
 * public CreatePrototype, which returns a condition, and the IPrototype route through
 * OnCreatePrototype end in the abstract CreateConcretePrototype. A derived condition therefore
 * writes its copy logic once, and every caller receives the same kind of new object. The
 * constructors only pass the id, name and description up to RulePartBase.
 */
using System;

namespace Velnelin.Core
{
    /// <summary>
    /// Serves as a base class for creating specific <see cref="IRuleCondition">Velnelin.Core.IRuleCondition</see>
    /// implementations, abstracting away much of the functionality required.
    /// </summary>
    public abstract class RuleConditionBase : RulePartBase, IRuleCondition
    {
        /// <summary>
        /// Create a RuleCondition with the specified <see cref="Guid"/> and Name.
        /// </summary>
        /// <remarks>
        /// In your derived class use
        /// <code>
        ///  [RuleProviderMethod]
        ///  public YourClass CreateMessageToCondition()
        ///  {
        ///		return new YourClass( new System.Guid("your guid goes here"), "MessageToCondition");
        ///  }
        ///  </code>
        /// to get a unique id.
        /// </remarks>
        /// <param name="id"><see cref="Guid"/> to associate with this condition.</param>
        /// <param name="name">Name of this condition.</param>
        /// <exception cref="System.ArgumentException"><paramref name="id"/> is <see cref="System.Guid.Empty"/>.</exception>
        protected RuleConditionBase(Guid id, string name)
            : base(id, name)
        {
        }

        /// <summary>
        /// Create a RuleCondition with the specified <see cref="Guid"/>, Name and Description.
        ///  </summary>
        /// <remarks>
        /// In your derived class use
        /// <code>
        ///  [RuleProviderMethod]
        ///  public YourClass CreateMessageToCondition()
        ///  {
        ///		return new YourClass( new System.Guid("your guid goes here"), "MessageToCondition", "my description");
        ///  }
        ///  </code>
        /// to get a unique id.
        /// </remarks>
        /// <param name="id"><see cref="Guid"/> to associate with this condition.</param>
        /// <param name="name">Name of this condition.</param>
        /// <param name="description">Description of this condition.</param>
        /// <exception cref="System.ArgumentException"><paramref name="id"/> is <see cref="System.Guid.Empty"/>.</exception>
        protected RuleConditionBase(Guid id, string name, string description)
            : base(id, name, description)
        {
        }

        /// <summary>
        /// Since <see cref="IPrototype">Velnelin.Core.IPrototype</see>'s
        /// <see cref="Velnelin.Core.IPrototype.CreatePrototype"/> method
        /// returns <see cref="IPrototype"/>, we'll need to
        /// create another method that derived classes should override.
        /// </summary>
        protected abstract IRuleCondition CreateConcretePrototype();

        #region IRuleCondition Members
        /// <summary>
        /// Evaluates a condition.
        /// </summary>
        /// <param name="content">The content to check.</param>
        /// <param name="context">The context instance calling the condition (contains rule state, etc).</param>
        /// <returns>True if the condition is met, false if not.</returns>
        /// Implementers of this type should test that <c>content</c> is of the correct
        /// <see cref="IContentType"/> by using <see cref="Utility.EnsureConvertible{T}(object, string)"/>.
        public abstract bool Evaluate(IContent content, IRuleDrivenContentProcessorContext context);
        #endregion

        #region IRulePart Members

        /// <summary>
        /// Gets the kind of rule part that matches this type.
        /// </summary>
        /// <returns>The rule part kind, <see cref="RulePartKind.Condition"/> in this case.</returns>
        public override RulePartKind Kind
        {
            // Derived conditions inherit this and report Condition without overriding Kind.
            get { return RulePartKind.Condition; }
        }

        /// <summary>
        /// Creates a prototype of this condition.
        /// </summary>
        /// <returns>A prototype of your <see cref="RuleConditionBase"/> derived type.</returns>
        public IRuleCondition CreatePrototype()
        {
            // Called directly on a condition, this returns the condition type, so no cast from
            // IPrototype is needed.
            return CreateConcretePrototype();
        }

        /// <summary>
        /// Creates a prototype of this condition.
        /// </summary>
        /// <returns>A prototype of your <see cref="RuleConditionBase"/> derived type.</returns>
        protected override IPrototype OnCreatePrototype()
        {
            // Makes the same call as CreatePrototype when the part is used through IPrototype, so
            // both paths return the same kind of object as long as derived classes override only
            // CreateConcretePrototype.
            return CreateConcretePrototype();
        }
        #endregion

    }
}
