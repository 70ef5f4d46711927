/*
 * Narrows a message condition to one named property of the message. A derived class registers a
 * property-level callback through this class's own SetCallback overload. That overload stores the
 * callback and registers ForwardCallback with the message-level SetCallback. At evaluation time,
 * ForwardCallback looks up the named property and calls the stored callback with it. The property
 * name is fixed at construction and cannot be null.
 */
using System;

namespace Velnelin.Core
{
    /// <summary>
    /// Provides the functionality to apply text matching/parsing to a <see cref="IMessage">IMessage</see>'s specified property.
    /// </summary>
    /// <typeparam name="TState">Type of <c>callbackState</c> parameter in callback method.</typeparam>
    /// <remarks>
    /// The property that is passed to the <see cref="MessagePropertyConditionDelegate{TState}"/> 
    /// is the <see cref="IMessage.Properties"/> property of the <see cref="IMessage"/> got by the property name passed in.
    /// </remarks>
    public abstract class MessagePropertyConditionBase<TState> : MessageConditionBase<TState>
    {
        /// <summary>
        /// Defines the name of the message property to check.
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
        /// <param name="messagePropertyName">Name of the message property to check.</param>
        /// <exception cref="System.ArgumentNullException"><paramref name="messagePropertyName"/> is <see langword="null"/>.</exception>
        /// <exception cref="System.ArgumentException"><paramref name="id"/> is <see cref="System.Guid.Empty"/>.</exception>
        protected MessagePropertyConditionBase(Guid id, string name, string messagePropertyName)
            : this(id, name, messagePropertyName, null)
        {
        }

        /// <summary>
        /// Define the constructor for this class.
        /// </summary>
        /// <param name="id"><see cref="Guid"/> to associate with this condition.</param>
        /// <param name="name">Name of this condition.</param>
        /// <param name="messagePropertyName">Name of the message property to check.</param>
        /// <param name="description">Description of this condition.</param>
        /// <exception cref="System.ArgumentNullException"><paramref name="messagePropertyName"/> is <see langword="null"/>.</exception>
        /// <exception cref="System.ArgumentException"><paramref name="id"/> is <see cref="System.Guid.Empty"/>.</exception>
        /// <seealso cref="Velnelin.Core.IRuleCondition"/>
        protected MessagePropertyConditionBase(Guid id, string name, string messagePropertyName, string description)
            : base(id, name, description)
        {
            // The name is used unchanged as the key for PropertyExists and Properties on each
            // message that is evaluated.
            Utility.EnsureNotNull(messagePropertyName, "messagePropertyName");
            messagePropertyName_ = messagePropertyName;
        }

        /// <summary>
        /// Set callback for this condition.
        /// </summary>
        protected void SetCallback(MessagePropertyConditionDelegate<TState> callback, TState callbackState)
        {
            Utility.EnsureNotNull(callback, "callback");
            // Kept here because the base class only knows the message-level delegate; the state is
            // passed to the base class and read back through CallbackState.
            callback_ = callback;
            SetCallback(ForwardCallback, callbackState);
        }

        bool ForwardCallback(MessageConditionBase<TState> sender, IMessage message, IRuleDrivenContentProcessorContext context, TState callbackState)
        {
            if (callback_ == null)
                throw new InvalidOperationException();
            // A missing property is passed on as null instead of throwing, so callbacks must treat
            // null as "property absent"; for example, a message without the named property makes
            // MessagePropertyParseConditionBase return false.
            IProperty property = message.PropertyExists(messagePropertyName_) ? message.Properties[messagePropertyName_] : null;
            // The state argument and CallbackState are the same object here, because both come
            // from the one SetCallback call.
            return callback_(this, message, property, context, CallbackState);
        }


        string messagePropertyName_;
        /// <summary>
        /// The property-level callback that ForwardCallback adapts to the base class's
        /// message-level delegate.
        /// </summary>
        MessagePropertyConditionDelegate<TState> callback_;
    }
}
