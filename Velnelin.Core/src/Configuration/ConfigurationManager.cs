/*
 * Central settings hub for the process. The constructor turns every registered plugin type into an
 * instance inside a new plugin context. After that, storage is reached only through two plugins
 * taken from that context: a user-defined data provider for keyed settings collections, and a
 * transactional persistence provider for the application identity. Each settings property loads on
 * first read, caches the result in its field, and writes back on set; every setter also raises
 * SettingsChanged. The static Plugins list, and optionally LoadTimeShell, must be assigned before
 * Instance is first read, because the constructor reads them only then.
 */
using System;
using System.Diagnostics;
using System.Threading;

using Velnelin.Core.Contacts;
using Velnelin.Core.Topics;

namespace Velnelin.Core.Configuration
{
    public sealed class ConfigurationManager :
        IConfigurationManager
    {
        // Constructors
        public ConfigurationManager()
        {
            // The new context is handed to BugTracker before any plugin is created, so BugTracker
            // can reach it while plugin constructors run; pluginContext_ itself is assigned only
            // after the loop.
            Velnelin.Core.PluginContext context = new Velnelin.Core.PluginContext();
            Velnelin.Core.BugTracker.PluginContext = context;

            // plugins_ must have been set through the static Plugins setter; a null sequence makes
            // this foreach throw. Plugins are created in the sequence's order.
            foreach (PluginInfo xInfo in plugins_)
            {
                // Progress messages appear only when a LoadTimeShell was supplied; otherwise
                // loading is silent.
                if (loadTimeShell_ != null)
                {
                    loadTimeShell_.ShowMessage(
                        String.Format("Loading plugin {0}...", xInfo.Name));
                }
                IPlugin plugin = null;
                try
                {
                    // Passing true allows a non-public parameterless constructor. A type that is
                    // created but does not implement IPlugin gives null from the as-cast and is
                    // skipped without a log entry.
                    object pluginObj = Activator.CreateInstance(xInfo.Type, true);
                    plugin = pluginObj as IPlugin;

                }
                catch (Exception e)
                {
                    // A failing constructor is logged with the plugin name and type, and the loop
                    // goes on with the next entry, so one broken plugin does not stop the others
                    // from loading.
                    Velnelin.Core.BugTracker.Logger.Error(
                        String.Format("Could not instantiate plugin {0}({1})",
                        xInfo.Name,
                        xInfo.Type.AssemblyQualifiedName),
                        e);
                }

                if (plugin != null)
                {
                    // A plugin that leaves Name null or empty takes the name from its PluginInfo
                    // entry.
                    if (String.IsNullOrEmpty(plugin.Name))
                    {
                        plugin.Name = xInfo.Name;
                    }
                    context.AddPlugin(plugin);
                }
            }

            // The context is stored before plugins are told loading is done; FirePluginsLoaded
            // runs once, after every entry has been tried.
            pluginContext_ = context;
            context.FirePluginsLoaded();
            
        }
        /// <summary>
        /// Lock used only for the one-time fetch of udProvider_.
        /// </summary>
        private Object udGuard_ = new Object();
        /// <summary>
        /// Lock used only for the one-time fetch of dbProvider_; a separate lock keeps the two
        /// providers from waiting on each other.
        /// </summary>
        private Object dbGuard_ = new Object();

        // Events
        public event EventHandler SettingsChanged
        {
            // Synchronized accessors lock on this instance, so concurrent subscribe and
            // unsubscribe calls cannot lose handlers from the delegate chain.
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                ad += value;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                ad -= value;
            }
        }
        private EventHandler ad;
        /// <summary>
        /// Called after every settings or identity setter. The event args are passed as null, so
        /// handlers must not read members of e.
        /// </summary>
        private void OnSettingsChanged()
        {
            if (ad != null) ad(this, null);
        }

        // Real properties
        public IPluginContext PluginContext
        {
            get
            {
                return pluginContext_;
            }
        }

        /// <summary>
        /// The user is kept on the plugin context, not here, so every holder of the context sees
        /// the same user.
        /// </summary>
        public IUser CurrentUser
        {
            get
            {
                return pluginContext_.CurrentUser;
            }
            set
            {
                pluginContext_.CurrentUser = value;
            }
        }


        // Class (static) properties
        public static IConfigurationManager Instance
        {
            get
            {
                // Returns the shared ConfigurationManager kept by ThreadSafeSingletonImpl.
                return Velnelin.Core.ThreadSafeSingletonImpl<ConfigurationManager>.Instance;
            }
        }



        public VIPInferenceSettings VIPSettings
        {
            get
            {
                // Loaded from the "VIPInferenceSettings" key on first read and then cached. There
                // is no default or fallback here, so any exception from Load or Deserialize
                // reaches the caller.
                if (vipSettings_ == null)
                {
                    IPropertyCollection coll = UserDefinedProvider.Load("VIPInferenceSettings");
                    VIPInferenceSettings result = new VIPInferenceSettings();
                    result.Deserialize(coll);
                    vipSettings_ = result;
                }
                return vipSettings_ ;
            }
            // Don't use this setter! Or, if you need to use it for version compatibility reasons, at least swap out the settings interface in 1 statement ONLY. 
            set
            {
                // The setter saves first, then replaces the cache and raises SettingsChanged. If
                // Serialize or Save throws, the cached value stays as it was and listeners are not
                // told.
                PropertyCollection props = new PropertyCollection();
                value.Serialize(props);
                UserDefinedProvider.Save("VIPInferenceSettings", props);
                vipSettings_  = value;
                OnSettingsChanged();
            }
        }



        public JunkMailSettings JunkSettings
        {
            get
            {
                if (junkSettings_ == null)
                {
                    // These settings are stored under the key "GoAwayFolderSettings", which does
                    // not match the type name. Changing the key would leave previously saved junk
                    // settings unread. Until settings are saved the defaults hold; load errors
                    // reach the caller.
                    IPropertyCollection coll = UserDefinedProvider.Load("GoAwayFolderSettings");
                    JunkMailSettings result = new JunkMailSettings();
                    if (coll != null && coll.Count > 0)
                        result.Deserialize(coll);
                    junkSettings_ = result;
                }
                return junkSettings_ ;
            }
            // Don't use this setter! Or, if you need to use it for version compatibility reasons, at least swap out the settings interface in 1 statement ONLY. 
            set
            {
                PropertyCollection props = new PropertyCollection();
                value.Serialize(props);
                UserDefinedProvider.Save("GoAwayFolderSettings", props);
                junkSettings_  = value;
                OnSettingsChanged();
            }
        }




        public WebLinksCacheSettings LinksCacheSettings
        {
            get
            {
                if (linksCacheSettings_ == null)
                {
                    IPropertyCollection coll = UserDefinedProvider.Load("WebLinksCacheSettings");
                    // A null or empty collection counts as a first run: defaults are assigned
                    // through the setter, which saves them and raises SettingsChanged during this
                    // read.
                    if (coll == null
                        || coll.Count == 0)
                    {
                        // Set default settings!
                        LinksCacheSettings = new WebLinksCacheSettings();
                    }
                    else
                    {
                        try
                        {
                            WebLinksCacheSettings result = new WebLinksCacheSettings();
                            result.Deserialize(coll);
                            linksCacheSettings_ = result;
                        }
                        catch
                        {
                            // Any deserialization failure replaces the stored data with fresh
                            // defaults. The unreadable collection is overwritten by the setter's
                            // Save.
                            LinksCacheSettings = new WebLinksCacheSettings();
                        }
                    }
                }
                return linksCacheSettings_;
            }
            set
            {
                PropertyCollection props = new PropertyCollection();
                value.Serialize(props);
                UserDefinedProvider.Save("WebLinksCacheSettings", props);
                linksCacheSettings_ = value;
                OnSettingsChanged();
            }
        }




        public IApplicationIdentity Identity
        {
            get
            {
                if (appId_ == null)
                {
                    // The identity is read once from the database provider as an id and version
                    // pair and then cached in appId_.
                    ITransactionalPersistenceProvider db = RawDatabaseProvider;
                    Guid dbId;
                    Int32 dbVersion;
                    db.LoadIdentity(out dbId, out dbVersion);
                    IApplicationIdentity result =
                        new ApplicationIdentity(
                            dbId,
                            dbVersion);
                    appId_ = result;
                }
                return appId_ ;
            }
            set
            {
                // A null value is ignored: nothing is written, the old identity stays cached and
                // no event is raised.
                if (value != null)
                {
                    ITransactionalPersistenceProvider db = RawDatabaseProvider;
                    db.UpdateIdentity(
                        value.Id,
                        value.DatabaseVersion);
                    appId_  = value;
                    OnSettingsChanged();
                }
            }
        }




        public RegistrationSettings RegistrationSettings
        {
            get
            {
                if (registrationSettings_ == null)
                {
                    IPropertyCollection coll = UserDefinedProvider.Load("RegistrationSettings");
                    // Registration settings use the same recovery as LinksCacheSettings: an empty
                    // store and unreadable data both end with saved defaults.
                    if (coll == null
                        || coll.Count == 0)
                    {
                        // Set default settings!
                        RegistrationSettings = new RegistrationSettings();
                    }
                    else
                    {
                        try
                        {
                            RegistrationSettings result = new RegistrationSettings();
                            result.Deserialize(coll);
                            registrationSettings_ = result;
                        }
                        catch
                        {
                            RegistrationSettings = new RegistrationSettings();
                        }
                    }
                }
                return registrationSettings_;
            }
            // Don't use this setter! Or, if you need to use it for version compatibility reasons, at least swap out the settings interface in 1 statement ONLY. 
            set
            {
                PropertyCollection props = new PropertyCollection();
                value.Serialize(props);
                UserDefinedProvider.Save("RegistrationSettings", props);
                registrationSettings_  = value;
                OnSettingsChanged();
            }
        }



        public UISettings UISettings
        {
            get
            {
                if (uiSettings_ == null)
                {
                    IPropertyCollection coll = UserDefinedProvider.Load("UISettings");
                    // UI settings recover the same way, so the first read on a fresh store already
                    // writes to storage.
                    if (coll == null
                        || coll.Count == 0)
                    {
                        // Set default UI settings!
                        UISettings = new UISettings();
                    }
                    else
                    {
                        try
                        {
                            UISettings result = new UISettings();
                            result.Deserialize(coll);
                            uiSettings_ = result;
                        }
                        catch
                        {
                            UISettings = new UISettings();
                        }
                    }
                }
                return uiSettings_;
            }
            set
            {
                PropertyCollection props = new PropertyCollection();
                value.Serialize(props);
                UserDefinedProvider.Save("UISettings", props);
                uiSettings_  = value;
                OnSettingsChanged();
            }
        }



        // Auxiliary methods
        private IUserDefinedDataProvider UserDefinedProvider
        {
            [DebuggerStepThrough]
            get
            {
                // Double-checked creation: the unlocked test keeps the usual path free of locking,
                // and the second test inside the lock stops two threads from both fetching. If the
                // context has no IUserDefinedDataProvider, the field stays null and every later
                // read tries again under the lock.
                if (udProvider_ == null)
                {
                    lock (udGuard_)
                    {
                        if (udProvider_ == null)
                        {
                            // 1) Perform creation and assignment.
                            IUserDefinedDataProvider newRes = pluginContext_.GetPlugin<IUserDefinedDataProvider>();

                            // 2) Cause a memory fence.
                            Thread.MemoryBarrier();

                            // 3) Now that the object is fully initialized, assign it to the field.
                            udProvider_ = newRes;
                        }
                    }
                }

                return udProvider_;
            }
        }

        private ITransactionalPersistenceProvider RawDatabaseProvider
        {
            [DebuggerStepThrough]
            get
            {
                // Same double-checked pattern for the transactional persistence plugin, under its
                // own lock; a missing plugin again leaves the field null and is looked up again on
                // the next read.
                if (dbProvider_ == null)
                {
                    lock (dbGuard_)
                    {
                        if (dbProvider_ == null)
                        {
                            // 1) Perform creation and assignment.
                            ITransactionalPersistenceProvider newRes = pluginContext_.GetPlugin<ITransactionalPersistenceProvider>();

                            // 2) Cause a memory fence.
                            Thread.MemoryBarrier();

                            // 3) Now that the object is fully initialized, assign it to the field.
                            dbProvider_ = newRes;
                        }
                    }
                }

                return dbProvider_;
            }
        }

        // Static setter
        public static ILoadTimeShell LoadTimeShell
        {
            // Optional. Only the constructor reads it, so it must be set before the first Instance
            // access to show plugin-loading messages.
            set
            {
                loadTimeShell_ = value;
            }
        }

        // Class (static) properties
        public static System.Collections.Generic.IEnumerable<PluginInfo> Plugins
        {
            // Write-only list that the constructor reads once; setting it after the instance
            // exists does not change which plugins are loaded.
            set
            {
                plugins_ = value;
            }
        }

        // Static fields
        private static System.Collections.Generic.IEnumerable<PluginInfo> plugins_;
        private static ILoadTimeShell loadTimeShell_;

        // Fields
        IPluginContext pluginContext_;

        /// <summary>
        /// This and the settings caches below stay null until their property's first read or set.
        /// They are never cleared, so values saved later by other code are not reloaded.
        /// </summary>
        VIPInferenceSettings vipSettings_;


        JunkMailSettings junkSettings_;


        WebLinksCacheSettings linksCacheSettings_;

        IApplicationIdentity appId_;

        RegistrationSettings registrationSettings_;

        UISettings uiSettings_;

        /// <summary>
        /// Assigned only inside UserDefinedProvider while udGuard_ is held.
        /// </summary>
        IUserDefinedDataProvider udProvider_;

        /// <summary>
        /// Assigned only inside RawDatabaseProvider while dbGuard_ is held.
        /// </summary>
        ITransactionalPersistenceProvider dbProvider_;
    }
}
