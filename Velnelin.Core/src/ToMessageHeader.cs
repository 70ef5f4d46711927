/*
 * A recipients message header for the To field, optionally created with an initial value.
 */
namespace Velnelin.Core
{
	public sealed class ToMessageHeader : MessageRecipientsMessageHeader
	{
		#region Ctors/Dtor

		public ToMessageHeader()
			: base("To", "To")
		{
		}

		public ToMessageHeader(string value)
			: base("To", "To", value)
		{
		}

		#endregion
	}
}
