using System;

namespace Velnelin.Core
{
	/// <summary>
	/// Message processed event args (a kind of didProcessedMessage).
	/// </summary>
	public class MessageProcessedEventArgs : EventArgs
	{
		/// <summary>
		/// The cookie is stored as given and returned unchanged, so a handler can tie the event to
		/// its caller.
		/// </summary>
		public MessageProcessedEventArgs(object cookie, IMessage message)
		{
			cookie_ = cookie;
			message_ = message;
		}

		public object Cookie
		{
			get { return cookie_; }
		}

		public IMessage Message
		{
			get { return message_; }
		}

		private object cookie_;
		private IMessage message_;
	}//class MessageProcessedEventArgs
}//namespace Velnelin.Core
