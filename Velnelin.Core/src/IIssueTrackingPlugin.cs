/*
 * Plugin handed an unhandled exception with the exit flag, domain and thread.
 */
using System;

namespace Velnelin.Core
{
    public interface IIssueTrackingPlugin : IPlugin
    {
        void ProcessUnhandledException(Exception exception, bool applicationIsExiting, AppDomain appDomain, System.Threading.Thread thread);
    }
}
