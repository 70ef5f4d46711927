/*
 * Shows the user a modal error box for each unhandled exception the host passes in, with the
 * exception's message and, when the application is exiting, a further line saying it has to close.
 */
using System;
using System.Windows.Forms;

using Velnelin.Core;

namespace Velnelin.Plugins.IssueTracking
{
    /// <summary>
    /// Receives the unhandled exceptions that BugTracker has logged and tells the user about them.
    /// </summary>
    public sealed class IssueTracker : PluginBase, IIssueTrackingPlugin
    {
        public IssueTracker()
            : base(new Guid("{e3a8c5d1-7b24-4f96-8d0e-2c5f1a9b6e47}"), "Issue Tracker", "Reports unhandled errors to the user.")
        {
        }

        public void ProcessUnhandledException(Exception exception, bool applicationIsExiting, AppDomain appDomain, System.Threading.Thread thread)
        {
            string message = String.Format(
                "An unexpected error occurred and was written to the log:\r\n\r\n{0}{1}",
                exception.Message,
                applicationIsExiting ? "\r\n\r\nVelnelin has to close." : String.Empty);
            // MessageBox.Show blocks the calling thread until the user presses OK.
            MessageBox.Show(message, "Velnelin - error", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }
}
