using System;
using System.Drawing;
using System.Data;

namespace Obrotro.Reporting
{
    /// <summary>
    /// An instance of the class that implements this interface could call back
    /// to the client, especially for getting images and texts to put into the report.
    /// </summary>
    public interface IReportCallback
    {
        /// <summary>
        /// The callback routine for getting an image to be inserted into the report.
        /// </summary>
        /// <param name="name">The name of the image to be retrieved</param>
        /// <param name="width">The desired width in millimeter</param>
        /// <param name="height">The desired height in millimeter</param>
        /// <returns>An image for inserting; null if there is no image with the specified name</returns>
        Image OnGetImage(string name, float width, float height);

        /// <summary>
        /// The callback routine for getting a text to be inserted into the report.
        /// </summary>
        /// <param name="name">The name of the text to be retrived</param>
        /// <returns>A string containing the text to be inserted; null if there is no text with the specified name.</returns>
        String OnGetText(String name);

        /// <summary>
        /// Returns one XML fragment per iteration for names starting with "Xml.Iterate"; null or
        /// empty inserts nothing, and each fragment is loaded as UTF-8.
        /// </summary>
        String[] OnInsertFragments(String name);

        /// <summary>
        /// Returns a single XML fragment for other names starting with "Xml."; null or empty
        /// inserts nothing.
        /// </summary>
        String OnInsertFragment(String name);

        DataTable OnGetTableContent(String name);

        /// <summary>
        /// Called by the engine to map template paths; the processor passes the result through
        /// without checking it.
        /// </summary>
        string OnResolvePath(String path);
    }
}
