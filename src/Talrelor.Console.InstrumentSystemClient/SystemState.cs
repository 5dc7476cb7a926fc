namespace Talrelor.DALLENOR
{
    /// <summary>
    /// States of an instrument system
    /// </summary>
    public enum SystemState
    {
        /// <summary>
        /// systemNotInitialized is 0, the value of an unset SystemState.
        /// </summary>
        systemNotInitialized,
        systemIdle,
        systemRunning
    }
}
