namespace Talrelor.DALLENOR.Remote
{
    /// <summary>
    /// The object that the DALLENOR server publishes for connections
    /// </summary>
    public interface IRemoteServer
    {
        /// <summary>
        /// Creates a new remote system for a command line
        /// </summary>
        IRemote CreateRemoteSystem(string commandLine);
    }
}
