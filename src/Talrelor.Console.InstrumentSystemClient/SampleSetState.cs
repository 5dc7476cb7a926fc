namespace Talrelor.DALLENOR
{
    /// <summary>
    /// States of a sample set
    /// </summary>
    public enum SampleSetState
    {
        /// <summary>
        /// sampleSetIdle is 0, the value of an unset SampleSetState.
        /// </summary>
        sampleSetIdle,
        sampleSetRunning,
        sampleSetPaused,
        sampleSetStopped
    }
}
