/*
 * Internal, read-only pairing of a message with the reason text for a transport failure; both
 * values are stored as given, null included.
 */
using System;

namespace Velnelin.Core
{
    internal class TransportFailure : ITransportFailure
    {
        public TransportFailure(
                IMessage message,
                String failureReason)
        {
            reason_ = failureReason;
            message_ = message;
        }

        // Class (readonly) properties
        public String Reason
        {
            get
            {
                return reason_;
            }
        }

        public IMessage Message
        {
            get
            {
                return message_;
            }
        }

        // Fields
        String reason_;
        IMessage message_;
    }
}
