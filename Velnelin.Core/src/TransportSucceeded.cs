/*
 * A transport success result with a reason, null by default, and a message list that internal code
 * fills through Messages while the interface exposes the same list as IEnumerable.
 */
using System.Collections.Generic;

namespace Velnelin.Core
{
    class TransportSucceeded : ITransportSucceeded
     {
        public TransportSucceeded()
        {
          reason_ = null;
          messages_ = new List<IMessage>();
        }

        public string Reason
        {
          get { return reason_; }
          internal set { reason_ = value;  }
        }

        IEnumerable<IMessage> ITransportSucceeded.Messages
        {
          get { return messages_;  }
        }

        internal IList<IMessage> Messages
        {
            get { return messages_; }
        }

        private string reason_;
        private IList<IMessage> messages_;
    }
}
