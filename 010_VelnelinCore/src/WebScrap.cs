using System;

namespace Velnelin.Core
{
    /// <summary>
    /// A link dragged onto the application: its address and a title to show for it.
    /// </summary>
    [Serializable]
    public sealed class WebScrap
    {
        private readonly string url_;
        private readonly string title_;

        public WebScrap(string url, string title)
        {
            url_ = Utility.NotNull(url, "url");
            title_ = title ?? string.Empty;
        }

        public string Url
        {
            get { return url_; }
        }

        public string Title
        {
            get { return title_; }
        }
    }
}
