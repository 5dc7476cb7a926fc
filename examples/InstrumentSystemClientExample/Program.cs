/*
 * Runs one pass through an instrument system client and prints each result to the console. The
 * steps go in order: initialize, set up and query a method, run and stop with state reads, open
 * and close a sample list, run a two-entry sample set, then set plate and lamp and launch the
 * console. The same method XML string is used for setup, the queries, the run and both sample set
 * entries.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Talrelor.DALLENOR;

namespace Talrelor.Examples
{
    /// <summary>
    /// Connects to the DALLENOR server, calls each job of the client once and prints what comes back
    /// </summary>
    public static class Program
    {
        public static void Main()
        {
            const string method = "<Method><RunTime>5</RunTime><Channel>PDA 254 nm</Channel><Channel>PDA 280 nm</Channel></Method>";
            InstrumentSystemClient2 client = new InstrumentSystemClient2();
            SystemState state;
            int errorCount;

            client.Initialize("Instrument=PDA 1;User=Lab Analyst");
            client.SetupMethod(method);
            Console.WriteLine("Run time: " + client.GetRunTime(method) + " min, channels: " + client.GetChannels(method));
            // The state is read again after each run step so the printed lines show how it
            // changes.
            client.GetState(out state, out errorCount);
            Console.WriteLine("State: " + state);
            client.Run(method, "RunID=1;Sample=Blank");
            client.GetState(out state, out errorCount);
            Console.WriteLine("State: " + state + " (" + client.StatusDetail + ")");
            client.Stop();
            client.GetState(out state, out errorCount);
            Console.WriteLine("State: " + state);

            // String concatenation is evaluated left to right, so StartSampleList is called before
            // EndSampleList.
            Console.WriteLine("Sample list started: " + client.StartSampleList("List 1", "Lab Analyst", "System 1") + ", ended: " + client.EndSampleList());

            // Keys are vial names, and Dictionary.Add throws on a duplicate key, so each vial must
            // be distinct.
            Dictionary<string, string> methods = new Dictionary<string, string>();
            methods.Add("Vial 1", method);
            methods.Add("Vial 2", method);
            client.RunSampleSet(methods, "SampleSet=1");
            int row, injection, injections;
            string vial;
            client.GetInjectionStatus(out row, out vial, out injection, out injections);
            Console.WriteLine("Sample set " + client.CurrentSampleSetState + ": row " + row + ", " + vial + ", injection " + injection + " of " + injections);
            client.StopSampleSet();

            client.PlateSetup = "96 well";
            Console.WriteLine("Plate setup: " + client.PlateSetup + " of " + client.SupportedPlates);
            client.SetLamp(true);
            Console.WriteLine("Configuration: " + client.Configuration);

            client.LaunchConsole();
            // Delays the return from Main by three seconds after the console is launched.
            Thread.Sleep(3000);
        }
    }
}
