namespace Velnelin.Core.Contacts
{
	/// <summary>
	/// Handles phone call requests.
	/// </summary>
	/// <param name="sender">Event source</param>
	/// <param name="eventArgs">Request arguments</param>
	public delegate void PhoneRequestEventHandler(object sender, PhoneRequestEventArgs eventArgs);
}
