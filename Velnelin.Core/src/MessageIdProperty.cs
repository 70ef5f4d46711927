/*
 * Message property named "message.id" that holds the id as a string, empty unless one is given.
 */
namespace Velnelin.Core
{
    public sealed class MessageIdProperty : MessageStringProperty
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MessageIdProperty"/> class.
        /// </summary>
        public MessageIdProperty() : this(string.Empty)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MessageIdProperty"/> class.
        /// </summary>
        public MessageIdProperty(string value) : base("message.id", value)
        {
        }
    }
}
