using System;

namespace Velnelin.Core.Contacts
{
	/// <summary>
	/// Asks the handler of contact part requests to act on a web address (open or subscribe to it).
	/// </summary>
	public sealed class WebRequestEventArgs : EventArgs
	{
		public WebRequestEventArgs(IWebAddress link)
		{
			link_ = link;
		}

		public IWebAddress Link
		{
			get { return link_; }
		}

		readonly IWebAddress link_;
	}
}
