namespace Velnelin.Core.Contacts
{
	/// <summary>
	/// Kind of instant messaging addresses.
	/// </summary>
	public enum ImAddressKind
	{
		/// <summary>
		/// Skype address.
		/// </summary>
		Skype,

		/// <summary>
		/// ICQ address.
		/// </summary>
		ICQ,

		/// <summary>
		/// Messenger address.
		/// </summary>
		Messenger,

		/// <summary>
		/// Yahoo address.
		/// </summary>
		Yahoo,

		/// <summary>
		/// AOL address.
		/// </summary>
		AOL,

		/// <summary>
		/// Google Talk address.
		/// </summary>
		GoogleTalk
	}
}
