/*
 * Base for conditions that test an e-mail message, with evaluation running through a delegate. It
 * declares message content as supported. A derived class registers a callback and a state object
 * with SetCallback. Evaluate checks its arguments, then passes this condition, the content cast to
 * IMessage, the context and the stored state to that callback. The state's type is the generic
 * parameter, so each family of conditions can carry its own helper object, such as a parser or a
 * matcher, into every evaluation.
 */
using System;

namespace Velnelin.Core
{
    /// <summary>
    /// Provides the basic functionality of a condition that examines attributes of an IMessage.
    /// </summary>
    /// <typeparam name="TState">Type of generic state passed to callback delegate</typeparam>
    public abstract class MessageConditionBase<TState> : RuleConditionBase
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
        protected MessageConditionBase(Guid id, string name)
            : this(id, name, null)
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
        protected MessageConditionBase(Guid id, string name, string description)
            : base(id, name, description)
        {
            // Every message condition advertises the message content type, and derived classes can
            // add more types.
            AddSupportedContentType(VelnelinContentTypes.Message);
        }

        /// <summary>
        /// Gets/Sets Rule that this message is associated with.
        /// </summary>
        /// <exception cref="System.ArgumentNullException">Attempted to set to <see langword="null"/>.</exception>
        public IRule Rule
        {
            get
            {
                return rule_;
            }
            set
            {
                // The rule starts as null and can only be replaced by another non-null rule; it
                // can never be cleared.
                Utility.EnsureNotNull(value, "rule");
                rule_ = value;
            }
        }

        /// <summary>
        /// Indicate whether a message is of a certain type.
        /// </summary>
        /// <param name="content">The content to check.</param>
        /// <param name="context">The context instance calling the condition (contains rule state, etc).</param>
        /// <returns>True if the message is of the correct type, false if not.</returns>
        /// <exception cref="System.ArgumentNullException"><paramref name="content"/> or <paramref name="context"/> is <see langword="null"/>.</exception>
        /// <exception cref="System.ArgumentException"><paramref name="content"/> must implement <see cref="Velnelin.Core.IMessage"/>.</exception>
        /// Currently this is the only method using the veneer for the public (but internally used)
        /// <see cref="MessageConditionBase{TState}.SetCallback(Velnelin.Core.MessageConditionDelegate{TState},TState)"/>  method.
        public override bool Evaluate(IContent content, IRuleDrivenContentProcessorContext context)
        {
            Utility.EnsureNotNull(content, "content");
            // Content that does not convert to IMessage is rejected here before the callback runs,
            // so the cast below can be relied on.
            Utility.EnsureConvertible<IMessage>(content, "content");
            Utility.EnsureNotNull(context, "context");
            // callback_ is assigned only by SetCallback, so a derived class must call SetCallback
            // before any evaluation; the derived classes here do it in their constructors. The
            // callback's result is the condition's result.
            return callback_((MessageConditionBase<TState>)this, (IMessage)content, context, callbackState_);
        }

        /// <summary>
        /// A veneer for the public, but internally used, <see cref="MessageConditionDelegate{TState}">MessageConditionDelegate</see>
        /// callback method.
        /// </summary>
        protected void SetCallback(MessageConditionDelegate<TState> callback, TState callbackState)
        {
            Utility.EnsureNotNull(callback, "callback");
            // A later call replaces both the callback and its state, so a condition has exactly
            // one callback at a time.
            callback_ = callback;
            callbackState_ = callbackState;
        }

        /// <summary>
        /// Provides a way for derived classes to access their callbackState
        /// from their own callback methods.
        /// </summary>
        protected TState CallbackState
        {
            get
            {
                // Returns the state passed to the latest SetCallback, or the type's default value
                // if SetCallback was never called.
                return callbackState_;
            }
        }

        #region Private Data Members
        IRule rule_;
        /// <summary>
        /// Set together by SetCallback and read together by Evaluate.
        /// </summary>
        MessageConditionDelegate<TState> callback_;
        TState callbackState_;
        #endregion
    }
}
