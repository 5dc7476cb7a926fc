namespace Talrelor.DALLENOR.Remote
{
    /// <summary>
    /// A remote object of the DALLENOR server that a client holds
    /// </summary>
    public interface IRemote
    {
        /// <summary>
        /// The remote system that the server created for the client
        /// </summary>
        IRemoteSystem RemoteSystem { get; }
    }
}
