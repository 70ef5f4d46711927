using System.Windows.Forms;

namespace Velnelin.Core
{
    /// <summary>
    /// Represents a plugin.
    /// </summary>
    public interface IPlugin : IUniqueNamedItem
    {
        /// <summary>
        /// A friendly name of the plugin.
        /// </summary>
        new string Name { get; set; }

        /// <summary>
        /// Initializes the plugin.
        /// </summary>
        /// <param name="context">A context object which provides access to common features shared by all plugins.</param>
        void Initialize(IPluginContext context);

        /// <summary>
        /// Gets a value indicating whether or not this plugin is initialized.
        /// </summary>
        bool Initialized { get; }
    }
}
