namespace Talrelor.DALLENOR.Remote
{
    /// <summary>
    /// A system that the DALLENOR server created for one command line
    /// </summary>
    public interface IRemoteSystem
    {
        /// <summary>
        /// Gets the instrument system of this remote system
        /// </summary>
        object GetInstrumentSystem();
    }
}
