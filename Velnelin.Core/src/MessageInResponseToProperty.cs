/*
 * Message property named "message.inresponseto.id" that holds one string, empty by default;
 * storage is handled by MessageStringProperty.
 */
namespace Velnelin.Core
{
    public sealed class MessageInResponseToProperty : MessageStringProperty
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MessageInResponseToProperty"/> class.
        /// </summary>
        public MessageInResponseToProperty() : this(string.Empty)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MessageInResponseToProperty"/> class.
        /// </summary>
        public MessageInResponseToProperty(string value) : base("message.inresponseto.id", value)
        {
        }
    }
}
