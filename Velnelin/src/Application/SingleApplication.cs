/*
 * Enforces one instance per user through a loopback TCP port recorded in a file under local
 * application data. IsAlreadyRunning first pings the port read from that file; a reply means
 * another instance runs, otherwise this one listens on a new port, records it and serves requests
 * on a background thread. SwitchToCurrentInstance, meant for the second instance, sends an
 * activate request that the listener turns into raising the main form on its UI thread. Each side
 * knows the other by the Hello reply line.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;

using Velnelin.Core;


namespace Velnelin.Application
{
    /// <summary>
    /// Keeps one running instance per user. The first instance listens on a loopback port that it
    /// writes to a file in the user's application data folder; a later instance finds it there,
    /// asks it to bring its main window forward and exits.
    /// </summary>
    internal static class SingleApplication
    {
        /// <summary>
        /// The line the listener sends back for every request; Send counts any other reply as no
        /// instance.
        /// </summary>
        private const string Hello = "Velnelin";
        private const string ActivateRequest = "activate";
        private const string PingRequest = "ping";

        private static TcpListener listener_ = null;

        private static string PortFile
        {
            get
            {
                // The folder is created on every read, so writing and reading the file never fail
                // on a missing directory.
                string folder = Path.Combine( Path.Combine(
                    Environment.GetFolderPath( Environment.SpecialFolder.LocalApplicationData ), "Jalrilix" ), "Velnelin" );
                Directory.CreateDirectory( folder );
                return Path.Combine( folder, "instance.port" );
            }
        }

        /// <summary>
        /// Returns true when another instance answers; otherwise this instance starts listening
        /// for later ones and returns false.
        /// </summary>
        public static bool IsAlreadyRunning()
        {
            // A stale file, or a port where nothing answers, makes Send return false, so this
            // instance takes over and rewrites the file.
            if (Send( PingRequest ))
            {
                return true;
            }

            try
            {
                // Port 0 lets the system pick a free port, which is why the chosen port has to be
                // written to the file.
                listener_ = new TcpListener( IPAddress.Loopback, 0 );
                listener_.Start();
                File.WriteAllText( PortFile, ((IPEndPoint)listener_.LocalEndpoint).Port.ToString() );

                Thread thread = new Thread( Listen );
                // A background thread does not keep the process alive after the main window
                // closes.
                thread.IsBackground = true;
                thread.Name = "Single instance listener";
                thread.Start();
            }
            catch (Exception e)
            {
                // If the listener or file cannot be set up, the error is logged and the instance
                // runs on, with no way to answer later instances.
                BugTracker.Logger.ErrorFormat( "Exception caught: {0}", e.ToString() );
            }
            return false;
        }

        /// <summary>
        /// Asks the running instance to show and activate its main window.
        /// </summary>
        public static void SwitchToCurrentInstance()
        {
            Send( ActivateRequest );
        }

        private static bool Send( string request )
        {
            int port;
            try
            {
                // A missing or unreadable port number means there is no instance to talk to.
                if (!File.Exists( PortFile ) || !int.TryParse( File.ReadAllText( PortFile ).Trim(), out port ))
                {
                    return false;
                }

                using (TcpClient client = new TcpClient())
                {
                    IAsyncResult connecting = client.BeginConnect( IPAddress.Loopback, port, null, null );
                    // Waits at most 1000 ms for the connection; a timeout counts as no instance.
                    if (!connecting.AsyncWaitHandle.WaitOne( 1000 ))
                    {
                        return false;
                    }
                    client.EndConnect( connecting );
                    // Limits the wait for the reply to 2000 ms; a timeout throws and ends in the
                    // catch, which returns false.
                    client.ReceiveTimeout = 2000;

                    NetworkStream stream = client.GetStream();
                    StreamWriter writer = new StreamWriter( stream );
                    writer.WriteLine( request );
                    writer.Flush();
                    // Only an exact Hello line confirms the peer; a connection closed without a
                    // line reads null, giving false.
                    return new StreamReader( stream ).ReadLine() == Hello;
                }
            }
            catch (Exception)
            {
                // No instance listens there (a file left by an instance that ended)
                return false;
            }
        }

        private static void Listen()
        {
            while (true)
            {
                try
                {
                    // Serves one connection at a time; each client is answered and closed before
                    // the next is accepted.
                    using (TcpClient client = listener_.AcceptTcpClient())
                    {
                        client.ReceiveTimeout = 2000;
                        NetworkStream stream = client.GetStream();
                        // Reads the request before replying; a client that sends nothing holds the
                        // loop for up to 2000 ms, then the exception is logged and the loop goes
                        // on.
                        string request = new StreamReader( stream ).ReadLine();
                        StreamWriter writer = new StreamWriter( stream );
                        // Hello is sent for ping and activate alike, so both count as finding an
                        // instance.
                        writer.WriteLine( Hello );
                        writer.Flush();

                        // Any request other than activate gets only the reply.
                        if (request == ActivateRequest)
                        {
                            ActivateMainWindow();
                        }
                    }
                }
                catch (Exception e)
                {
                    BugTracker.Logger.ErrorFormat( "Exception caught: {0}", e.ToString() );
                }
            }
        }

        private static void ActivateMainWindow()
        {
            Form main = null;
            // Runs on the listener thread; if no UIMainForm is open yet, the request is dropped.
            foreach (Form form in System.Windows.Forms.Application.OpenForms)
            {
                if (form is Velnelin.Application.UI.UIMainForm)
                {
                    main = form;
                    break;
                }
            }
            if (main == null)
            {
                return;
            }

            // BeginInvoke moves the window changes onto the form's UI thread without making the
            // listener wait for them.
            main.BeginInvoke( new MethodInvoker( delegate
            {
                main.Show();
                // A minimized window is restored before it is activated.
                if (main.WindowState == FormWindowState.Minimized)
                {
                    main.WindowState = FormWindowState.Normal;
                }
                main.Activate();
            } ) );
        }
    }
}
