using System;

namespace Velnelin.Core.Contacts {
	/// <summary>
	/// EmailRequestEventHandler is a delegate type for hooking up an email request handler.
	/// </summary>
	public delegate void EmailRequestEventHandler(object sender, EmailRequestEventArgs eventArgs);

	/// <summary>
	/// Asks the handler of contact part requests to act on an e-mail address (write to it).
	/// </summary>
	public sealed class EmailRequestEventArgs : EventArgs
	{
		public EmailRequestEventArgs(IEmailAddress email)
		{
			email_ = email;
		}

		public IEmailAddress Email
		{
			get { return email_; }
		}

		readonly IEmailAddress email_;
	}
}
