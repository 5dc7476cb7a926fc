// Stand-in for the DALLENOR server, which commands the instruments and is not part of these files.
// It publishes, over .NET remoting on TCP, the object that Connection reaches, and ends when the process
// whose ID its command line gives (the one that launched it) ends.
using System;
using System.Collections;
using System.Diagnostics;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using System.Runtime.Serialization.Formatters;
using System.Threading;

namespace Talrelor.DALLENOR.Server
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            Hashtable properties = new Hashtable();
            properties["port"] = Globals.ServerPort;
            properties["machineName"] = Globals.ServerHost;
            BinaryServerFormatterSinkProvider formatter = new BinaryServerFormatterSinkProvider();
            formatter.TypeFilterLevel = TypeFilterLevel.Full;
            ChannelServices.RegisterChannel(new TcpChannel(properties, null, formatter), false);

            RemotingServices.Marshal(new RemoteServer(), Globals.ServerObjectUri);

            Process launcher = Process.GetProcessById(int.Parse(args[0]));
            while (!launcher.HasExited)
            {
                Thread.Sleep(1000);
            }
        }
    }

    /// <summary>
    /// Creates a remote system, with an instrument system of its own, for each command line
    /// </summary>
    public class RemoteServer : MarshalByRefObject, Remote.IRemoteServer
    {
        public Remote.IRemote CreateRemoteSystem(string commandLine)
        {
            return new RemoteObject(new InstrumentSystem(commandLine));
        }

        public override object InitializeLifetimeService()
        {
            return null;
        }
    }

    /// <summary>
    /// A remote system and the instrument system it holds
    /// </summary>
    public class RemoteObject : MarshalByRefObject, Remote.IRemote, Remote.IRemoteSystem
    {
        private InstrumentSystem instrumentSystem;

        public RemoteObject(InstrumentSystem instrumentSystem)
        {
            this.instrumentSystem = instrumentSystem;
        }

        public Remote.IRemoteSystem RemoteSystem
        {
            get { return this; }
        }

        public object GetInstrumentSystem()
        {
            return this.instrumentSystem;
        }

        public override object InitializeLifetimeService()
        {
            return null;
        }
    }
}
