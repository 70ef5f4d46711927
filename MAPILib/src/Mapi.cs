/*
 * Finds the MAPI libraries installed on this machine. Mail clients register themselves under
 * SOFTWARE\Clients\Mail in the local machine registry, one key per client; a client that offers
 * Extended MAPI names its dll in the DLLPathEx value. Every such client whose dll exists becomes
 * one MapiLibrary. Where no client is registered (as on a machine without one) the list is empty.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Win32;

namespace MAPILib
{
    /// <summary>
    /// The MAPI libraries of the installed mail clients.
    /// </summary>
    public sealed class Mapi
    {
        private const string MailClientsKey = @"SOFTWARE\Clients\Mail";
        private const string ExtendedMapiValue = "DLLPathEx";

        private List<MapiLibrary> libraries_;

        public Mapi()
        {
            libraries_ = new List<MapiLibrary>();
            try
            {
                using (RegistryKey clients = Registry.LocalMachine.OpenSubKey(MailClientsKey))
                {
                    if (clients != null)
                    {
                        foreach (string clientName in clients.GetSubKeyNames())
                        {
                            using (RegistryKey client = clients.OpenSubKey(clientName))
                            {
                                string path = (client != null) ? client.GetValue(ExtendedMapiValue) as string : null;
                                if (!string.IsNullOrEmpty(path))
                                {
                                    path = Environment.ExpandEnvironmentVariables(path);
                                    if (File.Exists(path))
                                    {
                                        libraries_.Add(new MapiLibrary(clientName, path));
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception x)
            {
                // an unreadable registry means no library can be offered
                Velnelin.Core.BugTracker.Logger.ErrorFormat("Caught exception: {0}", x.ToString());
            }
        }

        /// <summary>
        /// The libraries found, in registry order.
        /// </summary>
        public IList<MapiLibrary> Libraries
        {
            get
            {
                return libraries_;
            }
        }
    }
}
