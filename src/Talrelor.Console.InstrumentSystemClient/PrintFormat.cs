namespace Talrelor.DALLENOR
{
    /// <summary>
    /// Formats that a method can be printed in
    /// </summary>
    public enum PrintFormat
    {
        /// <summary>
        /// printFormatSummary is 0, so an unset PrintFormat means a summary.
        /// </summary>
        printFormatSummary,
        printFormatDetailed
    }
}
