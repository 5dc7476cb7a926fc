using System;
using System.Diagnostics;

namespace Talrelor.DALLENOR
{
    /// <summary>
    /// Writes to the trace log
    /// </summary>
    public static class TraceLog
    {
        /// <summary>
        /// Writes an exception and where it happened
        /// </summary>
        /// <param name="ex">The exception</param>
        /// <param name="context">Where it happened</param>
        public static void WriteException(Exception ex, string context)
        {
            // The exception's ToString adds its type, stack trace and inner exceptions; Trace
            // calls vanish unless TRACE is defined.
            Trace.WriteLine(context + ": " + ex);
        }
    }
}
