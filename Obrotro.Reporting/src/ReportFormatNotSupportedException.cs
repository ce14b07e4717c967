using System;

namespace Obrotro.Reporting
{
    /// <summary>
    /// The exception thrown if the specified report format is not supported by the report engine.
    /// </summary>
    public class ReportFormatNotSupportedException : NotSupportedException
    {
        /// <summary>
        /// Carries the format's enum name in the message so callers can tell which of the requested
        /// formats the engine refused.
        /// </summary>
        public ReportFormatNotSupportedException(ReportFormat format)
            : base(String.Format("The report format '{0}' is not supported", format))
        {
        }
        
    }
}
