using System.IO;

namespace Obrotro.Reporting
{
    /// <summary>
    /// This interface represents a report processor to the client.
    /// </summary>
    public interface IReportProcessor
    {
        /// <summary>
        /// Reads a template from a file and build the report.
        /// </summary>
        /// <param name="fileName">The name of the file containing the report template</param>
        void BuildFromTemplate(string fileName);
        
        /// <summary>
        /// Reads a template from a stream and build the report.
        /// </summary>
        /// <param name="template">The stream containing the report template</param>
        void BuildFromTemplate(Stream template);
        
        /// <summary>
        /// Publishes the report to a file in a specified format.
        /// </summary>
        /// <param name="fileName">The name of the file to which the report will be published to</param>
        /// <param name="format">The format of the report in the file</param>
        void Publish(string fileName, ReportFormat format);
        
        /// <summary>
        /// Publishes the report to a stream in a specified format.
        /// </summary>
        /// <param name="stream">The stream to which the report will be published</param>
        /// <param name="format">The format of the report in the stream</param>
        void Publish(Stream stream, ReportFormat format);

        /// <summary>
        /// Checks whether a format is supported by the report
        /// </summary>
        /// <param name="format">The format to be checked</param>
        /// <returns>true, if the specified format is supported; otherwise false</returns>
        bool IsReportFormatSupported(ReportFormat format);

        /// <summary>
        /// The callback interface of the report processor.
        /// </summary>
        IReportCallback Callback { get; set; }

        /// <summary>
        /// Gives access to the ReportInfo object.
        /// </summary>
        ReportInfo Info { get; }

        /// <summary>
        /// Gets the default report format.
        /// </summary>
        ReportFormat DefaultFormat { get; }
    }
}
