/*
 * Event signatures for one loaded plugin, which carries its own event args, and for all plugins
 * having loaded.
 */
namespace Velnelin.Core {
	using System;

	public delegate void PluginLoadedEventHandler(object sender, PluginLoadedEventArgs e);

	public delegate void PluginsLoadedEventHandler(object sender, EventArgs e);
}
