using System;

namespace Velnelin.Core
{
	/// <summary>
	/// A web link dragged onto the window: its address and a title for it.
	/// </summary>
	[Serializable]
	public sealed class WebScrap
	{
		public WebScrap(string url, string title)
		{
			url_ = url;
			title_ = title;
		}

		public string Url
		{
			get { return url_; }
		}

		public string Title
		{
			get { return title_; }
		}

		readonly string url_;
		readonly string title_;
	}
}
