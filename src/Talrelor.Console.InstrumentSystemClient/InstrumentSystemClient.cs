using System;
using System.Xml;
using System.Runtime.InteropServices;
using System.Collections.Generic;

namespace Talrelor.DALLENOR
{
    /// <summary>
    /// Implementation of the InstrumentSystem client
    /// </summary>
    /// <remarks>Makes calls to the server via remoting calls</remarks>
    /// <remarks>Any exceptions are handled in an appropriate manner</remarks>
    [ClassInterface(ClassInterfaceType.AutoDual), Guid("5CDAC09D-4875-4309-92C6-D3B18D4D3024")]
    public class InstrumentSystemClient2 : IInstrumentSystem, IInternalInstrumentSystem
    {
        /// <summary>
        /// These fields stay null until an Initialize overload runs. A forwarding call before that
        /// throws NullReferenceException inside its try, so members that catch return their
        /// defaults instead.
        /// </summary>
        private Talrelor.DALLENOR.Remote.IRemote iRemote = null;
        private Talrelor.DALLENOR.IInstrumentSystem instrumentSystem = null;
        private IInternalInstrumentSystem internalInstrumentSystem = null;
        private string commandLine = string.Empty;
        private Connection connection = null;

        public InstrumentSystemClient2()
        {
        }

        #region IInstrumentSystem Members
        /// <summary>
        /// Connect to the DALLENOR server
        /// </summary>
        /// <param name="options">Initialization options are a string of key value pairs</param>
        /// <remarks>Options are defined in the client documentation</remarks>
        public void Initialize(string options)
        {
            // Order matters: the server must answer before CreateRemoteSystem reaches it, and
            // commandLine is kept for LaunchConsole. A failure partway leaves the fields set so
            // far in place.
            try
            {
                //Start remote server
                Globals.LaunchServer() ;

                //lets make connection
                connection = new Connection();

                //Convert the options string into a command line
                commandLine = OptionsToCommandLine.Convert(options);

                //Create remote system
                iRemote = connection.CreateRemoteSystem(commandLine);

                // The cast throws InvalidCastException if the remote object does not implement
                // IInstrumentSystem.
                instrumentSystem = (Talrelor.DALLENOR.IInstrumentSystem)iRemote.RemoteSystem.GetInstrumentSystem();

                // A system without the internal members leaves this null, and the sample set
                // members below then throw NullReferenceException.
                internalInstrumentSystem = instrumentSystem as IInternalInstrumentSystem;

                // The remote is handed over before Initialize(options), so the system already
                // holds it while it initializes.
                if (internalInstrumentSystem != null)
                    internalInstrumentSystem.InitializeRemote(iRemote);

                // The original options string, not the converted command line, goes to the remote
                // system.
                instrumentSystem.Initialize(options);

            }
            catch (Exception )
            {
                // A bare throw keeps the stack trace, so callers see every connection or
                // initialization failure.
                throw;
            }
        }

        /// <summary>
        /// Initialize using the commandline options
        /// </summary>
        /// <param name="remote">External remote object to use</param>
        /// <param name="options">Command-line options for instrument system object</param>
        /// <remarks>This overload is used when you don't want to connect using the default remote object</remarks>
        /// <remarks>It is not called directory - it is an extension to the IInstrumentSystem interface</remarks>
        [ComVisible(false)]
        public void Initialize(Remote.IRemote remote, string options)
        {
            // Neither launches the server nor creates a Connection. commandLine keeps its earlier
            // value, empty unless the other overload ran, and LaunchConsole passes that on.
            try
            {
                //Create remote system
                iRemote = remote;

                instrumentSystem = (Talrelor.DALLENOR.IInstrumentSystem)iRemote.RemoteSystem.GetInstrumentSystem();

                internalInstrumentSystem = instrumentSystem as IInternalInstrumentSystem;

                if (internalInstrumentSystem != null)
                    internalInstrumentSystem.InitializeRemote(iRemote);

                instrumentSystem.Initialize(options);

            }
            catch (Exception )
            {
                throw;
            }
        }

        /// <summary>
        /// Copies a method into the active method and sets up the instrument system
        /// </summary>
        /// <param name="methodXml">XML string representing the method</param>
        public void SetupMethod(string methodXml)
        {
            try
            {
                // SetupMethod, Run and Stop let failures reach the caller, unlike the query
                // members below.
                instrumentSystem.SetupMethod(methodXml);
            }
            catch (Exception )
            {
                throw;
            }
        }

        /// <summary>
        /// Reserves the injector for a given method and starts the instrument system running when ready
        /// </summary>
        /// <param name="method">XML string representing the method</param>
        /// <param name="runInformation">String containing the name value pairs defining the run ID and sample information</param>
        /// <remarks>Required injector and processing are included by this call</remarks>
        public void Run(string method, string runInformation)
        {
            try
            {
                //run it
                instrumentSystem.Run(method, runInformation);
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Stops the instrument system
        /// </summary>
        /// <remarks>Required injector is released by this call and processing becomes unreserved</remarks>
        public void Stop()
        {
            try
            {
                instrumentSystem.Stop();
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Starts recording the time at the start of the sample list for the instrument
        /// </summary>
        /// <param name="sampleList">The sample list</param>
        /// <param name="userName">The user running the sample list</param>
        /// <param name="system">The system the sample list runs on</param>
        /// <remarks>Returns true if succeeded</remarks>
        public bool StartSampleList(string sampleList, string userName, string system)
        {
            try
            {
                // Any failure, including a lost connection or a call before Initialize, reads as
                // false, the same as a refusal from the server.
                return instrumentSystem.StartSampleList(sampleList, userName, system);
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Stops recording the time at the start of the sample list for the instrument
        /// </summary>
        /// <remarks>Returns true if succeeded</remarks>
        public bool EndSampleList()
        {
            try
            {
                return instrumentSystem.EndSampleList();
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Gets or sets the name of the plate setup for the instrument system
        /// </summary>
        /// <remarks>The plate setup is not stored with the instrument system and has to be reloaded each time a client does a Connect</remarks>
        public string PlateSetup
        {
            get
            {
                try
                {
                    return instrumentSystem.PlateSetup;
                }
                catch (Exception)
                {
                    // Empty on failure, so callers cannot tell a failed read from an empty setup.
                    return string.Empty;
                }
            }
            set
            {
                try
                {
                    // A failed set is dropped silently; the caller gets no sign the setup was not
                    // stored.
                    instrumentSystem.PlateSetup = value;
                }
                catch (Exception)
                { }
            }
        }

        /// <summary>
        /// Gets the instrument systems current state
        /// </summary>
        /// <param name="state">The current state</param>
        /// <param name="errorCount">Number of current errors</param>
        public void GetState(out SystemState state, out int errorCount)
        {
            try
            {
                instrumentSystem.GetState(out state, out errorCount);
            }
            catch (Exception)
            {
                // Out parameters must be assigned on this path too. Any failure, including no
                // connection yet, reports the system as not initialized with no errors.
                state = SystemState.systemNotInitialized;
                errorCount = 0;
            }
        }

        /// <summary>
        /// Additional information about the state of the instrument
        /// </summary>
        public string StatusDetail
        {
            get
            {
                try
                {
                    return instrumentSystem.StatusDetail;
                }
                catch (Exception)
                {
                    return string.Empty;
                }
            }
        }

        /// <summary>
        /// Retrieves channel names for a method
        /// </summary>
        /// <param name="methodXml">XML string representing the method</param>
        /// <returns>Semicolon delimited string of channel names of the form "Analog 1 Name;Analog 2 Name;Analog 3 Name..."</returns>
        public string GetChannels(string methodXml)
        {
            try
            {
                return instrumentSystem.GetChannels(methodXml);
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Retrieves channel data for a method
        /// </summary>
        /// <param name="channelID">Channel name - obtained via GetChannels</param>
        /// <param name="numberOfBytes">Number of bytes returned</param>
        /// <param name="data">Serialized prepData</param>
        public void GetData(string channelID, out int numberOfBytes, out byte[] data)
        {
            try
            {
                instrumentSystem.GetData(channelID, out numberOfBytes, out data);
            }
            catch (Exception)
            {
                // On failure data is null, not an empty array, so check it before use.
                numberOfBytes = 0;
                data = null;
            }
        }

        /// <summary>
        /// Gets a string detailing the configuration of the instrument - should not be used programatically as it may be changed without warning
        /// </summary>
        public string Configuration
        {
            get
            { 
                try
	            {
		            return instrumentSystem.Configuration;
	            }
	            catch (Exception)
	            {
        	        return string.Empty;
	            }
            }
        }

        /// <summary>
        /// Gets instrument specific errors
        /// </summary>
        public string Errors
        { 
            get
            { 
                try
                {
                    return instrumentSystem.Errors;
                }
                catch (Exception)
                {
                    return string.Empty;
                }
            }
        }

        /// <summary>
        /// Clears any errors in the system
        /// </summary>
        public void Reset()
        {
            try
            {
                // Failures are swallowed, so errors may remain after Reset returns.
                instrumentSystem.Reset();
            }
            catch (Exception)
            { }
        }

        /// <summary>
        /// Returns an XML document with the printed method
        /// </summary>
        /// <param name="method">method to print</param>
        /// <param name="format">Desired print format</param>
        public string PrintMethod(string method, PrintFormat format)
        { 
            try
            {
                return instrumentSystem.PrintMethod(method, format);
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Shows any help that the instrument system has
        /// </summary>
        public void ShowHelp()
        { 
            try
            {
                instrumentSystem.ShowHelp();
            }
            catch (Exception)
            { }
        }

        /// <summary>
        /// Gets how long the method is expected to run
        /// </summary>
        /// <param name="method">The method xml to be evaluated</param>
        /// <returns>The run time in minutes</returns>
        public float GetRunTime(string method)
        { 
            try
            {
                return instrumentSystem.GetRunTime(method);
            }
            catch (Exception)
            {
                // Zero minutes on failure, which looks the same as a method that takes no time.
                return 0f;
            }
        }

        /// <summary>
        /// Returns the difference between two via methods
        /// </summary>
        /// <param name="originalMethod">The first method</param>
        /// <param name="changedMethod">The second method</param>
        /// <returns>A string with the method differences</returns>
        public string MethodDifferences(string originalMethod, string changedMethod)
        { 
            try
            {
                return instrumentSystem.MethodDifferences(originalMethod, changedMethod);
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Gets the list of plates that are supported by this instrument system
        /// </summary>
        public string SupportedPlates
        { 
            get
            {
                try
                {
                    return instrumentSystem.SupportedPlates;
                }
                catch (Exception)
                {
                    return string.Empty;
                }
            }
        }

        /// <summary>
        /// Launches the console client with the same options as this client used
        /// </summary>
        public void LaunchConsole()
        {
            try
            { 
                // After the remote overload of Initialize this is empty or left over from an
                // earlier call.
                Connection.LaunchConsoleClient(commandLine);
            }
            catch (Exception ex)
            {
                // Failures are only logged; the caller is not told the console did not start.
                TraceLog.WriteException(ex, "LaunchConsole");
            }
        }

        /// <summary>
        /// gets the bin directory
        /// </summary>
        public string BinDirectory
        {
            get 
            {
                // Unlike its neighbours this has no catch, so remote failures, and
                // NullReferenceException before Initialize, reach the caller.
                return instrumentSystem.BinDirectory;
            }
        }

        /// <summary>
        /// Turns the PDA lamp on or off
        /// </summary>
        /// <param name="on">True to turn the lamp on, false to turn it off</param>
        public void SetLamp(bool on)
        {
            try
            { 
                // Swallowed failures leave the caller unable to tell whether the lamp changed;
                // FlowRate below behaves the same way.
                instrumentSystem.SetLamp(on);
            }
            catch (Exception)
            { }
        }

        /// <summary>
        /// Turns the PDA flow on or off
        /// </summary>
        /// <param name="on">True to turn the flow on, false to turn it off</param>
        public void FlowRate(bool on)
        {
            try
            { 
                instrumentSystem.FlowRate(on);
            }
            catch (Exception)
            { }
        }

        #endregion

        /// <summary>
        /// Initializes this component with the remote object that can be used to reach the server
        /// </summary>
        /// <param name="remoteObject">The remote object</param>
        [ComVisible(false)]
        public void InitializeRemote(object remoteObject) 
        { 
        }

        #region IInternalInstrumentSystem Members
        /// <summary>
        /// Runs a sample set
        /// </summary>
        /// <param name="methods">Collection of methods to run</param>
        /// <param name="runInformation">String containing the name value pairs defining the run ID and sample information</param>
        /// <remarks>Requires injector and processing reservation before calling</remarks>
        [ComVisible(false)]
        public void RunSampleSet(Dictionary<string,string> methods, string runInformation)
        { 
            // The sample set members have no catch. Remote failures reach the caller, and so does
            // NullReferenceException when the system lacks the internal members.
            internalInstrumentSystem.RunSampleSet(methods, runInformation);
        }

        /// <summary>
        /// Stops a running sample set
        /// </summary>
        /// <remarks>Requires injector and processing reservation before calling</remarks>
        [ComVisible(false)]
        public void StopSampleSet()
        { 
            internalInstrumentSystem.StopSampleSet();
        }

        /// <summary>
        /// Pauses a running sample set
        /// </summary>
        [ComVisible(false)]
        public void PauseSampleSet()
        { 
            internalInstrumentSystem.PauseSampleSet();
        }

        /// <summary>
        /// Resumes a paused sample set
        /// </summary>
        [ComVisible(false)]
        public void ResumeSampleSet()
        { 
            internalInstrumentSystem.ResumeSampleSet();
        }

        /// <summary>
        /// Asks the instrument system for progress information related to a sample method in the sample set
        /// </summary>
        /// <param name="currentRow">The current row in sample list editor</param>
        /// <param name="currentVial">The vial the instrument system is currently on</param>
        /// <param name="currentInjection">The current injection</param>
        /// <param name="totalInjections">The total injections on the vial</param>
        [ComVisible(false)]
        public void GetInjectionStatus(out int currentRow, out string currentVial, out int currentInjection, out int totalInjections)
        { 
            internalInstrumentSystem.GetInjectionStatus(out currentRow, out currentVial, out currentInjection, out totalInjections);
        }

        /// <summary>
        /// Gets the state of the sample set
        /// </summary>
        [ComVisible(false)]
        public SampleSetState CurrentSampleSetState 
        { 
            get
            {
                return internalInstrumentSystem.CurrentSampleSetState;
            }
        }
        #endregion

        
        /// <summary>
        /// Gets the list of instruments that are programatically connected to a host computer
        /// </summary>
        /// <param name="machineName">Machine name that we want to scan for instruments on</param>
        /// <returns>Array of IDs for the instruments</returns>        
        public string[] GetInstruments(string machineName)
        {
            // Stays null, not empty, when the scan or parsing fails before the array is made, or
            // when there is no root element.
            string[] instrumentIDs = null;

            try
            {
                // An unregistered ProgID gives null here, and CreateInstance then throws, which
                // the catch turns into a null result.
                Type instrumentScanner = Type.GetTypeFromProgID("Talrelor.EthernetScan", machineName);

                WDHCPServerSvcLib.IEthernetScan ethernetScan = (WDHCPServerSvcLib.IEthernetScan)Activator.CreateInstance(instrumentScanner);
 
                string instrumentsInfo = ethernetScan.GetInstrumentList();

                XmlDocument xmlDocument = new XmlDocument();

                xmlDocument.LoadXml(instrumentsInfo);

                XmlNode rootNode = xmlDocument.DocumentElement;

                if (rootNode != null)
                {
                    // One slot per child node of any kind, including comments and text. A child
                    // without an ID element leaves its slot null.
                    instrumentIDs = new string[rootNode.ChildNodes.Count];
                    XmlNodeList instrumentsInfoList = rootNode.ChildNodes;

                    //Read instrument list
                    for (int i = 0; i < instrumentsInfoList.Count; i++)
                    {
                        XmlNode instrumentInfo = instrumentsInfoList.Item(i);
                        if (instrumentInfo != null)
                        {                                                    
                            // ID is looked up relative to each child, so only a direct ID child
                            // element counts.
                            XmlNode instrumentID = instrumentInfo.SelectSingleNode("ID");

                            if (instrumentID != null)
                            {
                                instrumentIDs[i] = instrumentID.InnerText;
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
                // A failure after the array is made returns it as filled so far, with null slots
                // for the rest.
                return instrumentIDs;
            }

            return instrumentIDs;
            
        }
    }
}
