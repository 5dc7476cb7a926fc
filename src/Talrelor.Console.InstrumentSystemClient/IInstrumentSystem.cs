/*
 * Declares the calls that a client of the DALLENOR server makes on one instrument system:
 * initializing it, setting up and running methods, opening and closing sample lists, reading
 * state, status, channels, data and errors, printing or comparing methods, and switching the lamp
 * and flow.
 */
namespace Talrelor.DALLENOR
{
    /// <summary>
    /// An instrument system that the DALLENOR server runs
    /// </summary>
    public interface IInstrumentSystem
    {
        void Initialize(string options);
        /// <summary>
        /// Takes the same Remote.IRemote type that Connection.CreateRemoteSystem returns, along
        /// with the options string.
        /// </summary>
        void Initialize(Remote.IRemote remote, string options);
        void SetupMethod(string methodXml);
        void Run(string method, string runInformation);
        void Stop();
        bool StartSampleList(string sampleList, string userName, string system);
        bool EndSampleList();
        string PlateSetup { get; set; }
        /// <summary>
        /// Returns the state and the error count together, through out parameters.
        /// </summary>
        void GetState(out SystemState state, out int errorCount);
        string StatusDetail { get; }
        string GetChannels(string methodXml);
        void GetData(string channelID, out int numberOfBytes, out byte[] data);
        string Configuration { get; }
        string Errors { get; }
        void Reset();
        string PrintMethod(string method, PrintFormat format);
        void ShowHelp();
        float GetRunTime(string method);
        string MethodDifferences(string originalMethod, string changedMethod);
        string SupportedPlates { get; }
        void LaunchConsole();
        string BinDirectory { get; }
        void SetLamp(bool on);
        void FlowRate(bool on);
    }
}
