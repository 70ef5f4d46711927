namespace Velnelin.Core.Contacts
{
	/// <summary>
	/// Actions that can be requested on an instant messaging address.
	/// </summary>
	public enum ImRequestAction
	{
		/// <summary>
		/// Query the online status.
		/// </summary>
		QueryStatus,

		/// <summary>
		/// Start a voice call.
		/// </summary>
		VoiceCall,

		/// <summary>
		/// Start a video call.
		/// </summary>
		VideoCall,

		/// <summary>
		/// Start a chat.
		/// </summary>
		Chat
	}
}
