/*
 * Picks a transport plugin for an account and wraps it in a control object for one receive or send
 * run. Both methods fetch plugins of the needed direction from the configuration's plugin context,
 * skip any that do not also describe account types, and take the first plugin whose descriptions
 * include the account's type id. The returned control has not been started; the caller must call
 * Start on it. When no plugin matches, null is returned.
 */
using Velnelin.Core;
using Velnelin.Core.Configuration;

namespace Velnelin.Application.ObjectModel {
    public class TransportManager {
        #region Fields -----------------------------------------------------
        private IConfigurationManager config_;

        #endregion

        #region Constructor ------------------------------------------------
        public TransportManager(
            IConfigurationManager config) {
            this.config_ = config;
        }
        #endregion
        #region Methods ----------------------------------------------------
        public TransportReceiveControl ReceiveMail(ITransportAccount account)
        {
            // Plugins are searched in the order GetPlugins returns them, so if two plugins list
            // the same account type, the earlier one wins.
            IIncomingTransportProvider[] providers = config_.PluginContext.GetPlugins<IIncomingTransportProvider>();
            if (providers.Length > 0)
            {
                foreach (IIncomingTransportProvider provider in providers)
                {
                    ITransportAccountProvider accountProvider = provider as ITransportAccountProvider;
                    // Only plugins that also implement ITransportAccountProvider can be matched,
                    // because only they expose AccountDescriptions.
                    if (accountProvider == null) continue;
                    foreach (ITransportAccountDescription description in accountProvider.AccountDescriptions) {
                        // Matching is by type id alone. For example, an account whose description
                        // has type id T matches the first plugin that lists a description with id
                        // T.
                        if (description.AccountTypeId == account.Description.AccountTypeId)
                        {
                            TransportReceiveControl result = new TransportReceiveControl(provider, account);
                            return result;
                        }
                    }
                }
            }
            // Null tells the caller that no installed incoming plugin handles this account type.
            return null;
        }
        
        public TransportSendControl SendMail(
            ITransportAccount account,
            IMessageCollection messages) {
            // Same selection as ReceiveMail, but over outgoing plugins. The messages go to the
            // control, whose constructor stamps each one with the account id.
            IOutgoingTransportProvider[] providers = config_.PluginContext.GetPlugins<IOutgoingTransportProvider>();
            if (providers.Length > 0) {
                foreach (IOutgoingTransportProvider provider in providers) {
                    ITransportAccountProvider accountProvider = provider as ITransportAccountProvider;
                    if (accountProvider == null) continue;
                    foreach (ITransportAccountDescription description in accountProvider.AccountDescriptions) {
                        if (description.AccountTypeId == account.Description.AccountTypeId) {
                            TransportSendControl result = new TransportSendControl(provider, account, messages);
                            return result;
                        }
                    }
                }
            }
            return null;
        }
        #endregion
    }
}
