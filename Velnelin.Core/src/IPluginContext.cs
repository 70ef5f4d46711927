using System;
using System.Collections.Generic;

namespace Velnelin.Core
{
    /// <summary>
    /// Shared services handed to each plugin on Initialize: shells, current user, plugin and
    /// provider lookup.
    /// </summary>
    public interface IPluginContext
    {
        /// <summary>
        /// The active shell instance shim.
        /// </summary>
        IShellShim Shell { get; set; }

        /// <summary>
        /// The loadtime shell instance.
        /// </summary>
        ILoadTimeShell LoadTimeShell { get; set; }

        /// <summary>
        /// The user being active in the system.
        /// </summary>
        IUser CurrentUser { get; set;}

        /// <summary>
        /// Fetches the plugin with the given type and guid.
        /// </summary>
        T GetPlugin<T>(System.Guid pluginId) where T : class;

        /// <summary>
        /// Returns all the plugins of given type.
        /// </summary>
        T[] GetPlugins<T>() where T : class;

        /// <summary>
        /// Finds the plugin of this type without an id.
        /// </summary>
        T GetPlugin<T>() where T : class, Velnelin.Core.IPlugin;

        /// <summary>
        /// Returns the data provider for a given data item.
        /// </summary>
        /// <param name="item">Item for which we seek the data provider.</param>
        /// <returns>The data provider.</returns>
        IGenericDataProvider GetDataProviderFor(IDataItem item);

        /// <summary>
        /// Returns the data provider for a given item type.
        /// </summary>
        /// <param name="item">Item type for which we seek the data provider.</param>
        /// <returns>The data provider.</returns>
        IGenericDataProvider GetDataProviderFor(Type itemType);

        /// <summary>
        /// Returns the data provider for a given data item kind.
        /// </summary>
        /// <param name="item">Data we seek the provider for.</param>
        /// <returns>The data provider.</returns>
        IDataProvider GetDataProviderFor(DataItemKind itemKind);

        /// <summary>
        /// Typed overloads return the provider already cast to T.
        /// </summary>
        T GetDataProviderFor<T>(IDataItem item) where T : class, IGenericDataProvider;
        T GetDataProviderFor<T>(Type itemType) where T : class, IGenericDataProvider;
        T GetDataProviderFor<T>(DataItemKind itemKind) where T : class, IDataProvider;

        event PluginLoadedEventHandler PluginLoaded;
        /// <summary>
        /// PluginLoaded fires for each plugin; PluginsLoaded fires once they are all loaded.
        /// </summary>
        event PluginsLoadedEventHandler PluginsLoaded;

        /// <summary>
        /// Enumerates every loaded plugin that can be cast to T.
        /// </summary>
        IEnumerable<T> AllPlugins<T>();
    }
}
