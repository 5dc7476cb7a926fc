using System.Collections.Generic;

namespace Talrelor.DALLENOR
{
    /// <summary>
    /// The members of an instrument system that only the product's own programs use
    /// </summary>
    public interface IInternalInstrumentSystem
    {
        /// <summary>
        /// InstrumentSystemClient2 calls this with the remote the system was obtained from, before
        /// its Initialize.
        /// </summary>
        void InitializeRemote(object remoteObject);
        void RunSampleSet(Dictionary<string, string> methods, string runInformation);
        void StopSampleSet();
        void PauseSampleSet();
        void ResumeSampleSet();
        void GetInjectionStatus(out int currentRow, out string currentVial, out int currentInjection, out int totalInjections);
        SampleSetState CurrentSampleSetState { get; }
    }
}
