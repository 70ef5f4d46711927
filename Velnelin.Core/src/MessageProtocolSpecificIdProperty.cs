using System;
using System.Collections.Generic;

namespace Velnelin.Core {
  /// <summary>
  /// Represents the protocol specific Id of a message.
  /// </summary>
  public sealed class MessageProtocolSpecificIdProperty : Property, IMessageProtocolSpecificIdProperty {
    /// <summary>
    /// Initializes a new instance of the MessageProtocolSpecificIdProperty class.
    /// </summary>
    public MessageProtocolSpecificIdProperty()
      : this(Utility.IdToString(Guid.NewGuid())) {
    }

    /// <summary>
    /// Initializes a new instance of the MessageProtocolSpecificIdProperty class.
    /// </summary>
    /// <param name="protocolSpecificId">The protocol specific id of the message.</param>
    public MessageProtocolSpecificIdProperty(string protocolSpecificId)
      : base("message.protocol.id") {
      // Routed through the property setter so a null id is rejected and the id always lands in the
      // first slot of Values.
      ProtocolSpecificId = protocolSpecificId;
    }
  
    /// <summary>
    /// Gets or sets the protocol specific ID of a message.
    /// </summary>
    /// <value>
    /// The protocol specific id.
    /// </value>
    public string ProtocolSpecificId {
      get { return Values[0] as string; }
      set {
        Utility.EnsureNotNull(value, "protocolSpecificId");
        // The first assignment appends; later assignments overwrite slot 0, so Values never holds
        // more than the one id.
        if (Values.Empty) {
          Values.Add(value);
        }
        else {
          ((IList<object>) Values)[0] = value;        
        }
      }
    }
  }
}
