/*
 * Routes unhandled exceptions from Windows Forms threads and from any hooked AppDomain into one
 * handler that logs them through log4net and then forwards them to an issue-tracking plugin, if
 * one can be obtained. Hook configures logging and subscribes to Application.ThreadException once
 * per process, while each call adds an UnhandledException subscription to the given domain. The
 * plugin is looked up lazily on the first exception after PluginContext has been set. Every stage
 * catches its own failures and falls back to Trace output, so reporting an error never raises a
 * new one.
 */
using System;
using System.Windows.Forms;
using System.Diagnostics;

using log4net;
using log4net.Config;

namespace Velnelin.Core
{
	public sealed class BugTracker
	{
        static int hooked_;
        static ILog logger_;
        static IPluginContext pluginContext_;
        static IIssueTrackingPlugin plugin_;

        /// <summary>
        /// Hooks the current <see cref="AppDomain"/> with the system
        /// unhandled exception reporting facilities.
        /// </summary>
        public static void Hook()
		{
            Hook(AppDomain.CurrentDomain);
		}

        /// <summary>
        /// Hooks the specified <see cref="AppDomain"/> with the system
        /// unhandled exception reporting facilities.
        /// </summary>
        public static void Hook(AppDomain appDomain)
        {
            // The first caller flips hooked_ from 0 to 1 atomically, so logger setup and the
            // ThreadException subscription run only once, even if several threads race here.
            if (System.Threading.Interlocked.CompareExchange(ref hooked_, 1, 0) == 0)
            {
                try
                {
                    HookLogger();
                }
                catch (Exception e)
                {
                    Trace.WriteLine(string.Format("Exception caught: {0}", e.ToString()));
                }

                Application.ThreadException += new System.Threading.ThreadExceptionEventHandler(OnThreadException);
            }

            // This sits outside the once-only guard, so each call subscribes the given domain
            // again, including a domain that is already hooked.
            try
            {
                appDomain.UnhandledException += new UnhandledExceptionEventHandler(OnUnhandledException);
            }
            catch (Exception e)
            {
                LogException("Exception occured while hooking to intercept unhandled exceptions", e);
            }
        }

        private static void OnUnhandledException(object sender, UnhandledExceptionEventArgs eventArgs)
        {
            AppDomain appDomain = (AppDomain)sender;

            // ExceptionObject can be a non-Exception object, in which case null is passed on and
            // only the message is logged.
            HandleException(eventArgs.ExceptionObject as Exception, eventArgs.IsTerminating, appDomain, null);
        }

        private static void OnThreadException(object sender, System.Threading.ThreadExceptionEventArgs eventArgs)
        {
            System.Threading.Thread thread = (System.Threading.Thread)sender;

            // Thread exceptions never mark the application as exiting and carry no domain, only
            // the thread.
            HandleException(eventArgs.Exception, false, null, thread);
        }

        private static void HookLogger()
        {
            // This reads log4net settings from the application configuration file, so it must run
            // before GetLogger for the logger to have its appenders.
            XmlConfigurator.Configure();
            logger_ = LogManager.GetLogger(typeof(BugTracker));

            if (logger_ != null)
            {
                // A failure to read build info only loses the startup line; the logger stays
                // usable.
                try
                {
                    BuildTagAttribute buildInfo = Utility.GetBuildInfo();

                    logger_.InfoFormat("{0} {1} v. {2} starting...", buildInfo.CompanyName, buildInfo.ApplicationName, buildInfo.BuildVersion);
                }
                catch
                { }
            }
        }

        private static void HandleException(Exception e, bool appIsExiting, AppDomain appDomain, System.Threading.Thread thread)
        {
            try
            {
                HandleExceptionImpl(e, appIsExiting, appDomain, thread);
            }
            catch (Exception ex)
            {
                LogException("Exception occured while trying to handle an unhandled exception", ex);
            }
        }

        private static void HandleExceptionImpl(Exception e, bool appIsExiting, AppDomain appDomain,System.Threading.Thread thread)
        {
            LogException("Unhandled exception occured in the application", e);

            // The plugin is cached once found. If the lookup throws, plugin_ stays null and the
            // lookup is retried on the next exception. If PluginContext was never set, exceptions
            // are only logged.
            if (plugin_ == null && pluginContext_ != null)
            {
                try
                {
                    plugin_ = pluginContext_.GetPlugin<IIssueTrackingPlugin>();
                }
                catch (Exception ex)
                {
                    LogException("Exception occured while trying to obtain a reference to the issue tracker", ex);
                }
            }

            if (plugin_ != null)
            {
                try
                {
                    plugin_.ProcessUnhandledException(e, appIsExiting, appDomain, thread);
                }
                catch (Exception ex)
                {
                    LogException("Exception occured while trying to forward the unhandled exception to the issue tracker", ex);
                }
            }
        }

        private static void LogException(string message, Exception e)
        {
            try
            {
                // If logging itself throws, the original exception still reaches Trace.
                LogMessageImpl(message, e);
            }
            catch (Exception)
            {
                Trace.WriteLine(string.Format("Exception caught: {0}", e.ToString()));
            }
        }

        private static void LogMessageImpl(string message, Exception exception)
        {
            // Before Hook has run, or if HookLogger failed, logging silently does nothing.
            if (logger_ == null)
                return;

            if (message != null && exception != null)
            {
                logger_.Fatal(message, exception);
            }
            else if (exception == null)
            {
                logger_.Fatal(message);
            }
            else if (message == null)
            {
                logger_.Fatal("Fatal error", exception);
            }
            else
            {
                logger_.Fatal("An attempt to log a fatal error was made, but neither a message nor an exception was provided");
            }
        }

        #region Internal Properties

        internal static IPluginContext PluginContext
        {
            set { pluginContext_ = value; }
        }

        #endregion

        #region Public Properties

        public static ILog Logger
        {
            get { return logger_; }
        }

        #endregion
    }
}
