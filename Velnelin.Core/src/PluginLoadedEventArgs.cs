/*
 * Event data naming the plugin that was loaded; the plugin must not be null.
 */
using System;

namespace Velnelin.Core
{
    public sealed class PluginLoadedEventArgs : EventArgs
    {
        private IPlugin plugin_;
        public PluginLoadedEventArgs(IPlugin plugin)
        {
            Utility.EnsureNotNull(plugin, "plugin");
            plugin_ = plugin;
        }

        public IPlugin Plugin
        {
            get
            {
                return plugin_;
            }
        }
    }
}
