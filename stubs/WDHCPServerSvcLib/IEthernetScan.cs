// Stand-in for the COM interface of the instrument scan service (WDHCPServerSvcLib): only the member that
// InstrumentSystemClient2.GetInstruments calls. COM activation by ProgID does not exist under Mono.
namespace WDHCPServerSvcLib
{
    /// <summary>
    /// Scans the network for instruments
    /// </summary>
    public interface IEthernetScan
    {
        /// <summary>
        /// Gets an XML list of the instruments found, each with its ID
        /// </summary>
        string GetInstrumentList();
    }
}
