using System;
using System.Diagnostics;

namespace Talrelor.DALLENOR
{
    /// <summary>
    /// A connection to the DALLENOR server that Globals names
    /// </summary>
    public class Connection
    {
        private Remote.IRemoteServer server;

        public Connection()
        {
            // GetObject only builds a proxy for the URL and does not contact the server, so an
            // unreachable server shows up on the first remote call instead.
            this.server = (Remote.IRemoteServer)Activator.GetObject(typeof(Remote.IRemoteServer), Globals.ServerUrl);
        }

        /// <summary>
        /// Has the server create a remote system for a command line
        /// </summary>
        /// <param name="commandLine">Command line of the remote system</param>
        public Remote.IRemote CreateRemoteSystem(string commandLine)
        {
            return this.server.CreateRemoteSystem(commandLine);
        }

        /// <summary>
        /// Starts the console client program
        /// </summary>
        /// <param name="commandLine">Command line to start it with</param>
        public static void LaunchConsoleClient(string commandLine)
        {
            // The command line goes to the console client as a single argument string, unchanged.
            Process.Start(Globals.ConsoleClientPath, commandLine);
        }
    }
}
