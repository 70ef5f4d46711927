namespace Velnelin.Core.Contacts
{
	/// <summary>
	/// Handles instant messaging requests.
	/// </summary>
	/// <param name="sender">Event source</param>
	/// <param name="eventArgs">Request arguments</param>
	public delegate void ImRequestEventHandler(object sender, ImRequestEventArgs eventArgs);
}
