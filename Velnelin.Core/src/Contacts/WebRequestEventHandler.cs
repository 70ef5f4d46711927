namespace Velnelin.Core.Contacts
{
	/// <summary>
	/// Handles web requests.
	/// </summary>
	/// <param name="sender">Event source</param>
	/// <param name="eventArgs">Request arguments</param>
	public delegate void WebRequestEventHandler(object sender, WebRequestEventArgs eventArgs);
}
