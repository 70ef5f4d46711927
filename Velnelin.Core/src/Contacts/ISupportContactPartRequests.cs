namespace Velnelin.Core.Contacts
{
	/// <summary>
	/// Defines an interface of the control that supports
	/// handling of various IM and other requests.
	/// </summary>
	public interface ISupportContactPartRequests
	{
		/// <summary>
		/// Occours when some Im Request needs to be serviced.
		/// </summary>
		event ImRequestEventHandler ImRequest;

		/// <summary>
		/// Occours when e-mail request is sent.
		/// </summary>
		event EmailRequestEventHandler EmailRequest;

		/// <summary>
		/// Occours when phone call request is sent.
		/// </summary>
		event PhoneRequestEventHandler PhoneRequest;

		/// <summary>
		/// Occours when web request is sent.
		/// </summary>
		event WebRequestEventHandler WebRequest;

		/// <summary>
		/// Occours when address request is sent.
		/// </summary>
		event AddressRequestEventHandler AddressRequest;
	}
}
