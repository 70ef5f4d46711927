/*
 * Narrows a property condition to message headers. A derived class registers a header-level
 * callback. SetCallback keeps that callback and registers ForwardCallback with the property-level
 * SetCallback. Each evaluation passes through the message and property layers and arrives here,
 * where the property is treated as a header and handed to the stored callback. The header name
 * given to the constructor becomes the property name looked up on the message.
 */
using System;

namespace Velnelin.Core
{
    /// <summary>
    /// Provides the functionality to apply text matching to a <see cref="IMessage">IMessage</see>'s specified <see cref="IMessageHeader">IMessageHeader</see>.
    /// </summary>
    /// <typeparam name="TState">Type of <c>callbackState</c> parameter in callback method.</typeparam>
    /// <remarks>
    /// The property that is passed to the <see cref="MessagePropertyConditionDelegate{TState}"/> is the <see cref="IMessage.Properties"/>
    /// property of the <see cref="IMessage"/> got by the header name passed in.
    /// </remarks>
    public abstract class MessageHeaderConditionBase<TState> : MessagePropertyConditionBase<TState>
    {
        /// <summary>
        /// Define the manner of matching to use in this condition.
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
        /// <param name="messageHeaderName">Name of the message header on which this condition operates, such as "To", "From", "Subject", etc.</param>
        /// <exception cref="System.ArgumentNullException"><paramref name="messageHeaderName"/> is <see langword="null"/>.</exception>
        /// <exception cref="System.ArgumentException"><paramref name="id"/> is <see cref="System.Guid.Empty"/>.</exception>
        protected MessageHeaderConditionBase(Guid id, string name, string messageHeaderName)
            : this(id, name, messageHeaderName, null)
        {
        }

        /// <summary>
        /// Define the constructor for this class.
        /// </summary>
        /// <param name="id"><see cref="Guid"/> to associate with this condition.</param>
        /// <param name="name">Name of this condition.</param>
        /// <param name="messageHeaderName">Name of the message header on which this condition operates, such as "To", "From", "Subject", etc.</param>
        /// <param name="description">Description of this condition.</param>
        /// <exception cref="System.ArgumentNullException"><paramref name="messageHeaderName"/> is <see langword="null"/>.</exception>
        /// <exception cref="System.ArgumentException"><paramref name="id"/> is <see cref="System.Guid.Empty"/>.</exception>
        /// <seealso cref="Velnelin.Core.TextMatching"/>
        protected MessageHeaderConditionBase(Guid id, string name, string messageHeaderName, string description)
            : base(id, name, messageHeaderName, description)
        {
        }

        /// <summary>
        /// Set callback for this condition.
        /// </summary>
        protected void SetCallback(MessageHeaderConditionDelegate<TState> callback, TState callbackState)
        {
            Utility.EnsureNotNull(callback, "callback");
            callback_ = callback;
            // Creates the forwarding delegate explicitly; the state goes down to
            // MessageConditionBase and is read back through CallbackState.
            SetCallback(new MessagePropertyConditionDelegate<TState>(ForwardCallback), callbackState);
        }

        bool ForwardCallback(MessagePropertyConditionBase<TState> sender, IMessage message, IProperty messageProperty, IRuleDrivenContentProcessorContext context, TState callbackState)
        {
            Utility.EnsureNotNull(callback_, "callback");
            // A property that is missing, or that is not an IMessageHeader, arrives as null, so
            // header callbacks must handle null; MessageHeaderMatchConditionBase returns false in
            // that case.
            IMessageHeader messageHeader = messageProperty as IMessageHeader;
            // The sender passed on is this header-level instance, and the result goes back
            // unchanged through the property and message layers to Evaluate.
            return callback_(this, message, messageHeader, context, CallbackState);
        }

        #region Private Data Members
        /// <summary>
        /// The header-level callback that ForwardCallback adapts to the property-level delegate.
        /// </summary>
        MessageHeaderConditionDelegate<TState> callback_;
        #endregion
    }
}
