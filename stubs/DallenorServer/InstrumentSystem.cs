// Part of the DALLENOR server stand-in: an instrument system with no instrument behind it. Its results come from
// the methods it is given (a plain format of its own: <Method><RunTime>5</RunTime><Channel>PDA 254 nm</Channel></Method>)
// and from its state. A sample set moves one vial on each time its injection status is asked for.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

namespace Talrelor.DALLENOR.Server
{
    public class InstrumentSystem : MarshalByRefObject, IInstrumentSystem, IInternalInstrumentSystem
    {
        private string commandLine;
        private SystemState state = SystemState.systemNotInitialized;
        private string statusDetail = string.Empty;
        private List<string> errors = new List<string>();
        private string activeMethod = "<Method />";
        private string sampleList;
        private string plateSetup = string.Empty;
        private bool lampOn;
        private bool flowOn;
        private List<KeyValuePair<string, string>> sampleSet = new List<KeyValuePair<string, string>>();
        private int sampleSetRow;
        private SampleSetState sampleSetState = SampleSetState.sampleSetIdle;

        public InstrumentSystem(string commandLine)
        {
            this.commandLine = commandLine;
        }

        public override object InitializeLifetimeService()
        {
            return null;
        }

        public void Initialize(string options)
        {
            this.state = SystemState.systemIdle;
            this.statusDetail = "Initialized: " + options;
        }

        public void Initialize(Remote.IRemote remote, string options)
        {
            InitializeRemote(remote);
            Initialize(options);
        }

        public void InitializeRemote(object remoteObject)
        {
            // The stand-in reaches nothing through the remote object, as the client's own InitializeRemote
        }

        public void SetupMethod(string methodXml)
        {
            if (Parse(methodXml) != null)
            {
                this.activeMethod = methodXml;
                this.statusDetail = "Method set up: " + GetRunTime(methodXml) + " min";
            }
        }

        public void Run(string method, string runInformation)
        {
            if (Parse(method) == null)
                return;
            this.activeMethod = method;
            this.state = SystemState.systemRunning;
            this.statusDetail = "Running: " + runInformation;
        }

        public void Stop()
        {
            this.state = SystemState.systemIdle;
            this.statusDetail = "Stopped";
        }

        public bool StartSampleList(string sampleList, string userName, string system)
        {
            if (this.sampleList != null)
                return false;
            this.sampleList = sampleList;
            this.statusDetail = "Sample list " + sampleList + " started by " + userName + " on " + system;
            return true;
        }

        public bool EndSampleList()
        {
            if (this.sampleList == null)
                return false;
            this.statusDetail = "Sample list " + this.sampleList + " ended";
            this.sampleList = null;
            return true;
        }

        public string PlateSetup
        {
            get { return this.plateSetup; }
            set { this.plateSetup = value; }
        }

        public void GetState(out SystemState state, out int errorCount)
        {
            state = this.state;
            errorCount = this.errors.Count;
        }

        public string StatusDetail
        {
            get { return this.statusDetail; }
        }

        public string GetChannels(string methodXml)
        {
            return Values(Parse(methodXml), "Channel");
        }

        public void GetData(string channelID, out int numberOfBytes, out byte[] data)
        {
            data = null;
            if (GetChannels(this.activeMethod).Split(';').Contains(channelID))
            {
                // A flat baseline: one float sample a second of the active method's run time
                data = new byte[sizeof(float) * (int)(GetRunTime(this.activeMethod) * 60)];
            }
            numberOfBytes = data == null ? 0 : data.Length;
        }

        public string Configuration
        {
            get { return "Command line: " + this.commandLine + "; Lamp: " + (this.lampOn ? "on" : "off") + "; Flow: " + (this.flowOn ? "on" : "off"); }
        }

        public string Errors
        {
            get { return string.Join("; ", this.errors); }
        }

        public void Reset()
        {
            this.errors.Clear();
            this.statusDetail = "Reset";
        }

        public string PrintMethod(string method, PrintFormat format)
        {
            XElement printed = new XElement("PrintedMethod", new XElement("RunTime", GetRunTime(method)));
            if (format == PrintFormat.printFormatDetailed)
                printed.Add(Parse(method).Elements("Channel"));
            return printed.ToString();
        }

        public void ShowHelp()
        {
            this.statusDetail = "Help: a method holds RunTime and Channel elements";
        }

        public float GetRunTime(string method)
        {
            return float.Parse(Values(Parse(method), "RunTime"), CultureInfo.InvariantCulture);
        }

        public string MethodDifferences(string originalMethod, string changedMethod)
        {
            XElement original = Parse(originalMethod);
            XElement changed = Parse(changedMethod);
            List<string> differences = new List<string>();
            foreach (string name in original.Elements().Concat(changed.Elements()).Select(element => element.Name.LocalName).Distinct())
            {
                string originalValues = Values(original, name);
                string changedValues = Values(changed, name);
                if (originalValues != changedValues)
                    differences.Add(name + ": " + originalValues + " -> " + changedValues);
            }
            return string.Join("; ", differences);
        }

        public string SupportedPlates
        {
            get { return "96 well;384 well"; }
        }

        public void LaunchConsole()
        {
            Connection.LaunchConsoleClient(this.commandLine);
        }

        public string BinDirectory
        {
            get { return AppDomain.CurrentDomain.BaseDirectory; }
        }

        public void SetLamp(bool on)
        {
            this.lampOn = on;
        }

        public void FlowRate(bool on)
        {
            this.flowOn = on;
        }

        public void RunSampleSet(Dictionary<string, string> methods, string runInformation)
        {
            this.sampleSet = methods.ToList();
            this.sampleSetRow = 0;
            this.sampleSetState = SampleSetState.sampleSetRunning;
            this.state = SystemState.systemRunning;
            this.statusDetail = "Running sample set: " + runInformation;
        }

        public void StopSampleSet()
        {
            this.sampleSetState = SampleSetState.sampleSetStopped;
            this.state = SystemState.systemIdle;
        }

        public void PauseSampleSet()
        {
            if (this.sampleSetState == SampleSetState.sampleSetRunning)
                this.sampleSetState = SampleSetState.sampleSetPaused;
        }

        public void ResumeSampleSet()
        {
            if (this.sampleSetState == SampleSetState.sampleSetPaused)
                this.sampleSetState = SampleSetState.sampleSetRunning;
        }

        public void GetInjectionStatus(out int currentRow, out string currentVial, out int currentInjection, out int totalInjections)
        {
            currentRow = Math.Min(this.sampleSetRow, this.sampleSet.Count - 1) + 1;
            currentVial = currentRow > 0 ? this.sampleSet[currentRow - 1].Key : string.Empty;
            currentInjection = currentRow > 0 ? 1 : 0;
            totalInjections = currentInjection;

            if (this.sampleSetState == SampleSetState.sampleSetRunning && ++this.sampleSetRow == this.sampleSet.Count)
            {
                this.sampleSetState = SampleSetState.sampleSetIdle;
                this.state = SystemState.systemIdle;
            }
        }

        public SampleSetState CurrentSampleSetState
        {
            get { return this.sampleSetState; }
        }

        private XElement Parse(string methodXml)
        {
            try
            {
                return XElement.Parse(methodXml);
            }
            catch (Exception ex)
            {
                this.errors.Add("Invalid method: " + ex.Message);
                return null;
            }
        }

        private static string Values(XElement method, string name)
        {
            return string.Join(";", method.Elements(name).Select(element => element.Value));
        }
    }
}
