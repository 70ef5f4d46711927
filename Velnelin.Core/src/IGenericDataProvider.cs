using System;

namespace Velnelin.Core
{
    /// <summary>
    /// Base for providers; SupportedTypes is what the plugin context matches when it picks a
    /// provider for an item.
    /// </summary>
    public interface IGenericDataProvider : IPlugin
    {
        /// <summary>
        /// Gets the Type[] supported by this provider
        /// </summary>
        Type[] SupportedTypes { get; }
    }
}
