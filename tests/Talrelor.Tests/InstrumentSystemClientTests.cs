/*
 * Tests drive InstrumentSystemClient2 from the caller's side and check only what it reports back:
 * configuration text, system and sample-set states, status and error text, method facts and data
 * sizes. The `Connected` helper creates a client and initializes it with an options string, so
 * every test except the last two starts from its own connected client. The `State` helper reads
 * the state and drops the error count. The last two tests cover the defaults returned before any
 * Initialize and the conversion of options into command-line switches.
 */
using System.Collections.Generic;
using System.IO;
using System.Threading;
using Talrelor.DALLENOR;
using Xunit;

namespace Talrelor.Tests
{
    // Each test reaches the DALLENOR server stand-in, which the first Initialize launches
    public class InstrumentSystemClientTests
    {
        /// <summary>
        /// The RunTime of 5 and the two channels feed later checks: a run time of 5, the channel
        /// list "PDA 254 nm;PDA 280 nm", and a data size of 5 * 60 floats.
        /// </summary>
        const string Method = "<Method><RunTime>5</RunTime><Channel>PDA 254 nm</Channel><Channel>PDA 280 nm</Channel></Method>";

        /// <summary>
        /// The returned client has already run Initialize, so later calls in a test go through that
        /// connection and not through the uninitialized defaults.
        /// </summary>
        static InstrumentSystemClient2 Connected(string options)
        {
            InstrumentSystemClient2 client = new InstrumentSystemClient2();
            client.Initialize(options);
            return client;
        }

        /// <summary>
        /// Only the state is returned; a test that needs the error count calls GetState itself.
        /// </summary>
        static SystemState State(InstrumentSystemClient2 client)
        {
            SystemState state;
            int errorCount;
            client.GetState(out state, out errorCount);
            return state;
        }

        [Fact]
        public void InitializeConnectsEachClientToASystemOfItsOwn()
        {
            InstrumentSystemClient2 first = Connected("Instrument=PDA 1;User=Analyst");
            InstrumentSystemClient2 second = new InstrumentSystemClient2();
            // The second client is given a remote system built from its own switch, so the test
            // can show that running the first client leaves the second one idle.
            second.Initialize(new Connection().CreateRemoteSystem("/Instrument=PDA2"), "Instrument=PDA2");
            first.Run(Method, "RunID=1");

            // "Instrument=PDA 1" holds a space, so it is expected back as one quoted switch, while
            // "/User=Analyst" stays unquoted; lamp and flow are expected off until they are set.
            Assert.Equal("Command line: \"/Instrument=PDA 1\" /User=Analyst; Lamp: off; Flow: off", first.Configuration);
            Assert.Equal(SystemState.systemRunning, State(first));
            Assert.Equal(SystemState.systemIdle, State(second));
            Assert.StartsWith("Command line: /Instrument=PDA2;", second.Configuration);
        }

        [Fact]
        public void AMethodRunsStopsAndItsErrorsReset()
        {
            InstrumentSystemClient2 client = Connected("User=Analyst");
            client.SetupMethod(Method);
            Assert.Equal("Method set up: 5 min", client.StatusDetail);
            client.Run(Method, "RunID=7");
            Assert.Equal(SystemState.systemRunning, State(client));
            Assert.Equal("Running: RunID=7", client.StatusDetail);
            client.Stop();
            Assert.Equal(SystemState.systemIdle, State(client));

            // "<Method>" is not well-formed XML, so it is expected to add exactly one error, whose
            // text starts with "Invalid method", until Reset clears it.
            client.SetupMethod("<Method>");
            SystemState state;
            int errorCount;
            client.GetState(out state, out errorCount);
            Assert.Equal(1, errorCount);
            Assert.StartsWith("Invalid method", client.Errors);
            client.Reset();
            Assert.Equal(string.Empty, client.Errors);
        }

        [Fact]
        public void ASampleListStartsAndEndsOnce()
        {
            InstrumentSystemClient2 client = Connected("User=Analyst");

            Assert.True(client.StartSampleList("List 1", "Analyst", "System 1"));
            // A second start while a list is open is expected to fail, and so is a second end
            // after the list has closed.
            Assert.False(client.StartSampleList("List 2", "Analyst", "System 1"));
            Assert.True(client.EndSampleList());
            Assert.False(client.EndSampleList());
        }

        [Fact]
        public void MethodFactsComeFromTheMethod()
        {
            InstrumentSystemClient2 client = Connected("User=Analyst");
            client.SetupMethod(Method);
            int numberOfBytes;
            byte[] data;
            client.GetData("PDA 280 nm", out numberOfBytes, out data);

            Assert.Equal(5f, client.GetRunTime(Method));
            Assert.Equal("PDA 254 nm;PDA 280 nm", client.GetChannels(Method));
            // Five minutes times 60 gives 300 floats, and 300 * 4 bytes = 1200 bytes returned for
            // one channel of the method that was set up.
            Assert.Equal(5 * 60 * sizeof(float), numberOfBytes);
            Assert.Contains("<Channel>PDA 280 nm</Channel>", client.PrintMethod(Method, PrintFormat.printFormatDetailed));
            Assert.DoesNotContain("Channel", client.PrintMethod(Method, PrintFormat.printFormatSummary));
            // ">5<" occurs only in RunTime, so the replacement changes that one value and the
            // difference names only it.
            Assert.Equal("RunTime: 5 -> 8", client.MethodDifferences(Method, Method.Replace(">5<", ">8<")));
        }

        [Fact]
        public void InstrumentSettingsAreKept()
        {
            InstrumentSystemClient2 client = Connected("User=Analyst");
            client.PlateSetup = "384 well";
            client.SetLamp(true);
            client.FlowRate(true);
            client.ShowHelp();

            Assert.Equal("384 well", client.PlateSetup);
            Assert.Contains(client.PlateSetup, client.SupportedPlates);
            Assert.EndsWith("Lamp: on; Flow: on", client.Configuration);
            // BinDirectory is expected to be the folder that holds the server executable.
            Assert.True(File.Exists(Path.Combine(client.BinDirectory, "Talrelor.DALLENOR.Server.exe")));
            Assert.StartsWith("Help", client.StatusDetail);
        }

        [Fact]
        public void ASampleSetMovesThroughItsVialsUnlessPausedOrStopped()
        {
            // The three vials share the same method, so the test can follow the vial order without
            // differences between methods getting in the way.
            InstrumentSystemClient2 client = Connected("User=Analyst");
            Dictionary<string, string> methods = new Dictionary<string, string>();
            methods.Add("Vial 1", Method);
            methods.Add("Vial 2", Method);
            methods.Add("Vial 3", Method);
            int row, injection, injections;
            string vial;

            client.RunSampleSet(methods, "SampleSet=1");
            client.GetInjectionStatus(out row, out vial, out injection, out injections);
            Assert.Equal("Vial 1", vial);
            client.PauseSampleSet();
            Assert.Equal(SampleSetState.sampleSetPaused, client.CurrentSampleSetState);
            client.GetInjectionStatus(out row, out vial, out injection, out injections);
            client.GetInjectionStatus(out row, out vial, out injection, out injections);
            // Two more reads while paused are expected to leave the row at 2, and the first read
            // after resuming to name Vial 2.
            Assert.Equal(2, row);
            client.ResumeSampleSet();
            client.GetInjectionStatus(out row, out vial, out injection, out injections);
            Assert.Equal("Vial 2", vial);
            client.StopSampleSet();
            Assert.Equal(SampleSetState.sampleSetStopped, client.CurrentSampleSetState);
            // Stopping the sample set is expected to return the whole system to idle, not just the
            // set.
            Assert.Equal(SystemState.systemIdle, State(client));
        }

        [Fact]
        public void TheConsoleStartsWithTheClientsCommandLine()
        {
            // The file is deleted first so that one left over from an earlier run cannot satisfy
            // the check.
            string written = Path.Combine(Path.GetDirectoryName(Globals.ConsoleClientPath), "ConsoleClient.CommandLine.txt");
            File.Delete(written);
            InstrumentSystemClient2 client = Connected("Instrument=PDA 1;User=Analyst");

            client.LaunchConsole();
            // The file may appear only after LaunchConsole returns, so the test polls up to 100
            // times at 100 ms, about ten seconds, before reading it.
            for (int tries = 0; tries < 100 && !File.Exists(written); tries++)
                Thread.Sleep(100);

            Assert.Equal("\"/Instrument=PDA 1\" /User=Analyst", File.ReadAllText(written));
        }

        [Fact]
        public void CallsBeforeInitializeGiveTheDefaults()
        {
            // No Initialize is called, so every call below meets a client with no connection.
            InstrumentSystemClient2 client = new InstrumentSystemClient2();
            int numberOfBytes;
            byte[] data;
            client.GetData("PDA 254 nm", out numberOfBytes, out data);

            // A command that fails is reported, not taken as done
            Assert.ThrowsAny<System.Exception>(() => client.SetupMethod(Method));
            Assert.ThrowsAny<System.Exception>(() => client.Run(Method, "RunID=1"));
            Assert.ThrowsAny<System.Exception>(() => client.Stop());

            // Queries are expected to return empty defaults rather than throw: not initialized, no
            // bytes, null data and a zero run time.
            Assert.Equal(SystemState.systemNotInitialized, State(client));
            Assert.Equal(0, numberOfBytes);
            Assert.Null(data);
            Assert.Equal(0f, client.GetRunTime(Method));
            Assert.False(client.StartSampleList("List 1", "Analyst", "System 1"));
            // String concatenation treats null as empty, so this passes only if all four values
            // are null or empty.
            Assert.Equal(string.Empty, client.PlateSetup + client.StatusDetail + client.Errors + client.GetChannels(Method));
        }

        /// <summary>
        /// The empty case gives an empty command line; the second case has a space after ";" and a
        /// trailing ";", which are expected to leave no empty switch behind.
        /// </summary>
        [Theory]
        [InlineData("", "")]
        [InlineData("Instrument=PDA 1; User=Analyst;", "\"/Instrument=PDA 1\" /User=Analyst")]
        public void OptionsBecomeSwitchesQuotedWhenTheyHoldASpace(string options, string commandLine)
        {
            Assert.Equal(commandLine, OptionsToCommandLine.Convert(options));
        }
    }
}
