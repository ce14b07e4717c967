using System;

namespace Obrotro.Reporting
{
    /// <summary>
    /// Class for holding information about the report.
    /// </summary>
    public class ReportInfo
    {
        /// <summary>
        /// The title of the report.
        /// </summary>
        public String Title;

        /// <summary>
        /// The author of the report.
        /// </summary>
        public String Author;

        /// <summary>
        /// The copyright of the report.
        /// </summary>
        public String Copyright;

        /// <summary>
        /// The creator of the report.
        /// </summary>
        public String Creator;

        /// <summary>
        /// The date when the report was created.
        /// </summary>
        public DateTime CreationDate;

        /// <summary>
        /// The company the report is belonging to.
        /// </summary>
        public String Company;

        /// <summary>
        /// Comments about the report.
        /// </summary>
        public String Comments;

        /// <summary>
        /// The template used.
        /// </summary>
        public String Template;
    }
}
