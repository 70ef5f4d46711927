/*
 * Plugins are registered into a locked list, and every lookup walks a copy of that list taken
 * under the lock, so a plugin added during a lookup does not disturb the loop. Each lookup,
 * whether by type, by id, by data item kind or by item type, passes what it finds through Ready
 * before returning it, so a plugin is first initialised when it is first looked up.
 * FirePluginsLoaded walks the same kind of copy to raise its events. Shell, LoadTimeShell and
 * CurrentUser are plain settable slots with no checks.
 */
using System;
using System.Collections.Generic;

namespace Velnelin.Core
{
    /// <summary>
    /// Holds the plugins that <see cref="Configuration.ConfigurationManager"/> creates and hands them
    /// out. A plugin is initialised on its first retrieval, once; a plugin whose initialisation is
    /// under way is handed out as it is, so plugins that look each other up do not loop.
    /// </summary>
    public sealed class PluginContext : IPluginContext
    {
        public IShellShim Shell
        {
            get { return shell_; }
            set { shell_ = value; }
        }

        public ILoadTimeShell LoadTimeShell
        {
            get { return loadTimeShell_; }
            set { loadTimeShell_ = value; }
        }

        public IUser CurrentUser
        {
            get { return currentUser_; }
            set { currentUser_ = value; }
        }

        public event PluginLoadedEventHandler PluginLoaded;

        public event PluginsLoadedEventHandler PluginsLoaded;

        public void AddPlugin(IPlugin plugin)
        {
            Utility.EnsureNotNull(plugin, "plugin");
            lock (plugins_)
                plugins_.Add(plugin);
        }

        /// <summary>
        /// Tells that every plugin is in: PluginLoaded for each one, then PluginsLoaded.
        /// </summary>
        public void FirePluginsLoaded()
        {
            // Because this loop runs over a copy, a handler that adds a plugin does not break it,
            // but the added plugin gets no PluginLoaded from this call.
            foreach (IPlugin plugin in Snapshot())
            {
                if (PluginLoaded != null)
                    PluginLoaded(this, new PluginLoadedEventArgs(plugin));
            }
            if (PluginsLoaded != null)
                PluginsLoaded(this, EventArgs.Empty);
        }

        /// <summary>
        /// The first registered plugin assignable to T wins, in the order of the AddPlugin calls.
        /// </summary>
        public T GetPlugin<T>() where T : class, IPlugin
        {
            foreach (IPlugin plugin in Snapshot())
            {
                T found = plugin as T;
                if (found != null)
                    return Ready(found);
            }
            return null;
        }

        /// <summary>
        /// The id alone decides: a plugin with this id that is not a T is still initialised, then
        /// yields null, and the search does not go on.
        /// </summary>
        public T GetPlugin<T>(Guid pluginId) where T : class
        {
            foreach (IPlugin plugin in Snapshot())
            {
                if (plugin.Id == pluginId)
                    return Ready(plugin) as T;
            }
            return null;
        }

        public T[] GetPlugins<T>() where T : class
        {
            // The array is copied from the list that AllPlugins builds, so each matching plugin is
            // initialised there.
            return new List<T>(AllPlugins<T>()).ToArray();
        }

        /// <summary>
        /// The result is built in full before it is returned, not yielded lazily, and every match
        /// is readied in registration order.
        /// </summary>
        public IEnumerable<T> AllPlugins<T>()
        {
            List<T> result = new List<T>();
            foreach (IPlugin plugin in Snapshot())
            {
                if (plugin is T)
                    result.Add((T)Ready(plugin));
            }
            return result;
        }

        public IGenericDataProvider GetDataProviderFor(IDataItem item)
        {
            Utility.EnsureNotNull(item, "item");
            return GetDataProviderFor(item.GetType());
        }

        /// <summary>
        /// The data provider one of whose supported types the given type is, or derives from; where
        /// several fit, the one with the most derived supported type.
        /// </summary>
        public IGenericDataProvider GetDataProviderFor(Type itemType)
        {
            Utility.EnsureNotNull(itemType, "itemType");
            IGenericDataProvider best = null;
            Type bestType = null;
            foreach (IPlugin plugin in Snapshot())
            {
                IGenericDataProvider provider = plugin as IGenericDataProvider;
                if (provider == null || provider.SupportedTypes == null)
                    continue;
                foreach (Type supported in provider.SupportedTypes)
                {
                    if (supported == null || !supported.IsAssignableFrom(itemType))
                        continue;
                    // && binds tighter than ||, so a supported type replaces the current best only
                    // when it is strictly more derived. Example: for an item of type C, with C
                    // deriving from B and B from A, a provider listing A is taken first. A later
                    // provider listing B replaces it, because A is assignable from B and differs
                    // from it. A later provider listing A again, or an unrelated interface that C
                    // also implements, does not, so among equals the earlier provider stays.
                    if (bestType == null || bestType.IsAssignableFrom(supported) && bestType != supported)
                    {
                        best = provider;
                        bestType = supported;
                    }
                }
            }
            // Only the chosen provider is readied; the other providers looked at are left
            // untouched.
            return best == null ? null : Ready(best);
        }

        public IDataProvider GetDataProviderFor(DataItemKind itemKind)
        {
            foreach (IPlugin plugin in Snapshot())
            {
                IDataProvider provider = plugin as IDataProvider;
                // The first provider whose SupportedKind equals the kind wins.
                if (provider != null && provider.SupportedKind == itemKind)
                    return Ready(provider);
            }
            return null;
        }

        /// <summary>
        /// In this overload and the two below, a provider that is found but is not a T gives null,
        /// with no search for a further match.
        /// </summary>
        public T GetDataProviderFor<T>(IDataItem item) where T : class, IGenericDataProvider
        {
            return GetDataProviderFor(item) as T;
        }

        public T GetDataProviderFor<T>(Type itemType) where T : class, IGenericDataProvider
        {
            return GetDataProviderFor(itemType) as T;
        }

        public T GetDataProviderFor<T>(DataItemKind itemKind) where T : class, IDataProvider
        {
            return GetDataProviderFor(itemKind) as T;
        }

        IPlugin[] Snapshot()
        {
            lock (plugins_)
                return plugins_.ToArray();
        }

        T Ready<T>(T plugin) where T : class
        {
            IPlugin p = (IPlugin)plugin;
            // This check without the lock is a fast path; the repeat check under the lock catches
            // a plugin that another thread finished or started in between.
            if (p.Initialized)
                return plugin;
            lock (initializing_)
            {
                if (p.Initialized || initializing_.Contains(p))
                    return plugin;
                initializing_.Add(p);
            }
            try
            {
                // Initialize runs outside the lock, so a nested or concurrent request for the same
                // plugin gets it back at once, not yet initialised, instead of waiting or
                // recursing.
                p.Initialize(this);
            }
            catch (Exception e)
            {
                // A failing Initialize is only logged, and the plugin is still returned; since it
                // then leaves the in-progress list, a later retrieval tries again while
                // Initialized stays false.
                BugTracker.Logger.Error(String.Format("Could not initialize plugin {0}", p.Name), e);
            }
            finally
            {
                lock (initializing_)
                    initializing_.Remove(p);
            }
            return plugin;
        }

        readonly List<IPlugin> plugins_ = new List<IPlugin>();
        /// <summary>
        /// Holds the plugins whose Initialize is running on any thread; being in this list is what
        /// stops re-entry.
        /// </summary>
        readonly List<IPlugin> initializing_ = new List<IPlugin>();
        IShellShim shell_;
        ILoadTimeShell loadTimeShell_;
        IUser currentUser_;
    }
}
