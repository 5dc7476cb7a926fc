using System;
using System.Diagnostics;
using System.IO;
using System.Net.Sockets;
using System.Threading;

namespace Talrelor.DALLENOR
{
    /// <summary>
    /// Where the DALLENOR server listens and where the product's programs are
    /// </summary>
    public static class Globals
    {
        /// <summary>
        /// The machine the server runs on
        /// </summary>
        public const string ServerHost = "localhost";

        /// <summary>
        /// The TCP port the server listens on
        /// </summary>
        public const int ServerPort = 8733;

        /// <summary>
        /// The URI of the object that the server publishes for connections
        /// </summary>
        public const string ServerObjectUri = "DallenorServer";

        /// <summary>
        /// The URL of the object that the server publishes for connections
        /// </summary>
        public static string ServerUrl
        {
            get { return "tcp://" + ServerHost + ":" + ServerPort + "/" + ServerObjectUri; }
        }

        /// <summary>
        /// The server program, beside the client's assembly
        /// </summary>
        public static string ServerPath
        {
            get { return Path.Combine(ProgramDirectory, "Talrelor.DALLENOR.Server.exe"); }
        }

        /// <summary>
        /// The console client program, beside the client's assembly
        /// </summary>
        public static string ConsoleClientPath
        {
            get { return Path.Combine(ProgramDirectory, "Talrelor.DALLENOR.ConsoleClient.exe"); }
        }

        // Where the client's assembly was loaded from, even when it runs from a shadow copy
        private static string ProgramDirectory
        {
            // CodeBase is a file URI, so LocalPath turns it into a plain path before the directory
            // is taken.
            get { return Path.GetDirectoryName(new Uri(typeof(Globals).Assembly.CodeBase).LocalPath); }
        }

        /// <summary>
        /// Starts the server unless one already answers, and returns once it answers
        /// </summary>
        /// <remarks>The server ends when the process that started it ends</remarks>
        public static void LaunchServer()
        {
            // Any process accepting connections on the port counts as a running server, so no
            // second copy is started.
            if (ServerAnswers())
                return;

            // The client's process ID is passed on the server's command line, which the remarks
            // tie to the server ending with this process.
            Process.Start(ServerPath, Process.GetCurrentProcess().Id.ToString());

            // Waits at most 100 tries of 100 ms, about ten seconds plus connect time. If the
            // server still does not answer, the method returns without error and the first remote
            // call fails instead.
            for (int tries = 0; tries < 100 && !ServerAnswers(); tries++)
            {
                Thread.Sleep(100);
            }
        }

        private static bool ServerAnswers()
        {
            try
            {
                // Connecting and closing at once is the whole probe. A SocketException such as a
                // refused connection means no answer; other exceptions reach the caller.
                using (new TcpClient(ServerHost, ServerPort))
                {
                    return true;
                }
            }
            catch (SocketException)
            {
                return false;
            }
        }
    }
}
