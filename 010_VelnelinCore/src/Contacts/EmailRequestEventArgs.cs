namespace Velnelin.Core.Contacts {
	/// <summary>
	/// EmailRequestEventHandler is a delegate type for hooking up an email request handler.
	/// </summary>
	public delegate void EmailRequestEventHandler(object sender, EmailRequestEventArgs eventArgs);
}
