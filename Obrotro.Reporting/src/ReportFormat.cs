namespace Obrotro.Reporting
{
    /// <summary>
    /// Supported report data format.
    /// </summary>
    public enum ReportFormat
    {
        /// <summary>
        /// The Portable Document Format from Adobe System
        /// </summary>
        PDF,

        /// <summary>
        /// XML Paper Specification
        /// </summary>
        XPS,

        /// <summary>
        /// The Microsoft Word Format (OOXML)
        /// </summary>
        DOCX,

        /// <summary>
        /// The HTML format
        /// </summary>
        HTML,

        /// <summary>
        /// Plain text
        /// </summary>
        TXT,

        /// <summary>
        /// The intermediate XML based report format of Siberix Report Writer
        /// </summary>
        XREP
    }
}
