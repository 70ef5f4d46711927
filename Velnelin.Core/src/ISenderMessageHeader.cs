/*
 * A message header that carries a single settable sender, typed as a message recipient.
 */
#region SVN $Header: // Velnelin/app/dev/Velnelin.Core/Velnelin.Core/Velnelin.Core/ISenderMessageHeader.cs#3 $

namespace Velnelin.Core {
	public interface ISenderMessageHeader : IMessageHeader {
		IMessageRecipient Sender { get; set; }
	}
}
#endregion
