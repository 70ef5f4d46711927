/*
 * Holds the client's configuration in one place: a read-only plugin context, the current user, the
 * application identity and several settings groups that can each be replaced. SettingsChanged is
 * offered to listeners.
 */
namespace Velnelin.Core.Configuration {
    using System;

    /// <summary>
    /// Manages configuration of the client.
    /// </summary>
    public interface IConfigurationManager {
        IPluginContext PluginContext { get; }
        IUser CurrentUser { get; set; }
        VIPInferenceSettings VIPSettings { get; set; }
        JunkMailSettings JunkSettings { get; set; }
        IApplicationIdentity Identity { get; set; }
        WebLinksCacheSettings LinksCacheSettings { get; set; }
        RegistrationSettings RegistrationSettings { get; set; }
        UISettings UISettings { get; set; }

        event EventHandler SettingsChanged;
    }
}
