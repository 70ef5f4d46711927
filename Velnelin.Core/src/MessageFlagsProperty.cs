/*
 * A property named "message.flags" holding one MessageFlags value, which defaults to None.
 */
namespace Velnelin.Core {
    public sealed class MessageFlagsProperty : Property, IMessageFlagsProperty {
        public MessageFlagsProperty() : this(Velnelin.Core.MessageFlags.None) {
        }

        public MessageFlagsProperty(Velnelin.Core.MessageFlags flags) : base("message.flags") {
            MessageFlags = flags;
        }

        public MessageFlags MessageFlags {
            get {
                return (MessageFlags)Values[0];
            }
            // Adds the value when the list is empty and otherwise overwrites slot 0, so the
            // property keeps exactly one value.
            set {
                if (Values.Empty) {
                    Values.Add(value);
                } else {
                    Values[0] = value;
                }
            }
        }
    }
}
