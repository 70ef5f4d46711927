using System;
using System.IO;
using Velnelin.Core;
using Velnelin.Core.Configuration;

namespace Velnelin.Application.UI
{
    /// <summary>
    /// Pages of web links kept for reading offline, as files in the user's local application data
    /// (Jalrilix/Velnelin/WebCache). Old pages are purged as the web links cache settings say.
    /// </summary>
    public sealed class WebCache
    {
        private static readonly WebCache instance_ = new WebCache();

        private readonly string folder_;

        private WebCache()
        {
            folder_ = Path.Combine(
                Path.Combine(
                    Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Jalrilix"),
                    "Velnelin"),
                "WebCache");
        }

        public static WebCache Instance
        {
            get { return instance_; }
        }

        /// <summary>
        /// Deletes the cached pages older than the purge timeout, when purging is on.
        /// </summary>
        public void PurgeOldCachedLinks()
        {
            WebLinksCacheSettings settings = ConfigurationManager.Instance.LinksCacheSettings;
            if (settings == null || !settings.PurgeCachedPages || !Directory.Exists(folder_))
            {
                return;
            }
            DateTime limit = DateTime.Now - settings.PurgeTimeout;
            foreach (string file in Directory.GetFiles(folder_))
            {
                if (File.GetLastWriteTime(file) < limit)
                {
                    File.Delete(file);
                }
            }
        }
    }
}
