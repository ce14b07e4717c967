/*
 * Adapts a client-supplied IReportCallback to the Siberix ICallback interface and drives a Siberix
 * report through loading, generation and publishing. The nested SiberixCallback wraps the client
 * callback and, when the callback is set, is assigned to the report's Callback. It answers text
 * merge codes, inserts images, and loads XML fragments into groups. BuildFromTemplate loads and
 * generates the report. Publish then copies the ReportInfo fields into the report metadata and
 * either saves the intermediate XREP form or publishes PDF or XPS.
 */
using System;
using System.IO;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.Text;
using Siberix.Graphics;
using Siberix.Report;
using Siberix.Report.Text;

namespace Obrotro.Reporting
{
    /// <summary>
    /// A report processor using Syberix ReportWriter.
    /// </summary>
    public sealed class SyberixReportProcessor : IReportProcessor
    {
        /// <summary>
        /// Forwards Siberix callbacks to the client callback. Injector names beginning with "Xml."
        /// become XML fragments, and other group injector names are treated as image requests.
        /// </summary>
        private class SiberixCallback : ICallback
        {
            private IReportCallback m_reportCallback;

            public SiberixCallback(IReportCallback reportCallback)
            {
                m_reportCallback = reportCallback;
            }

            /// <summary>
            /// Expects a name such as "Image(Logo,30,20)". Everything inside the parentheses is
            /// split on commas, so args becomes ["Logo","30","20"], and the name is "Logo" with a
            /// size of 30 by 20 millimetres.
            /// </summary>
            private void OnInsertImage(string imgName, IGroup group)
            {
                string[] args = GetArguments(imgName);
                if ((args == null) || (args.Length < 1))
                    return;

                string name = args[0].Trim();
                // A value of -1 means no size was given. It is passed to OnGetImage as is, and no
                // width or height is set on the element.
                float width = -1f;
                float height = -1f;
                try
                {
                    if (args.Length > 1)
                        width = Convert.ToSingle(args[1]);
                    if (args.Length > 2)
                        height = Convert.ToSingle(args[2]);
                }
                catch (FormatException )
                {
                    // An argument that is not a number, or is out of range, drops the image
                    // silently rather than failing report generation.
                    return;
                }
                catch (OverflowException)
                {
                    return;
                }

                System.Drawing.Image image = m_reportCallback.OnGetImage(name, width, height);
                if (image == null)
                    return;

                // The image is re-encoded as JPEG so it can be handed to the Siberix Image
                // constructor as a stream.
                MemoryStream ms = new MemoryStream();
                image.Save(ms, ImageFormat.Jpeg);
                // Rewinds the stream after Save has left its position at the end, so the Siberix
                // image reads the data from the start.
                ms.Position = 0;
                Siberix.Graphics.Image siberixImage = new Siberix.Graphics.Image(ms);

                IImage imageElement = group.AddImage(siberixImage);
                // Only positive sizes are applied. For example, 30 mm becomes 30 × 2.8346457 ≈
                // 85.04 pt.
                if (width > 0)
                    imageElement.Width = new DirectWidth(MillimeterToPt(width));
                if (height > 0)
                    imageElement.Height = new DirectHeight(MillimeterToPt(height));
                
                // Removes all spacing around the image element.
                imageElement.Spacings.All = 0;
            }

            private float MillimeterToPt(float mm)
            {
                // One point is 1/72 inch and one inch is 25.4 mm, so 72 / 25.4 ≈ 2.8346457 points
                // per millimetre.
                const float pt_per_mm = 2.8346457f;
                return pt_per_mm * mm;
            }

            private string[] GetArguments(string s)
            {
                int start = s.IndexOf('(');
                // Returns null when there is no '(' or when '(' is the last character.
                if ((start < 0) || (start >= (s.Length - 1)))
                    return null;

                start++;
                int end = s.IndexOf(')', start);
                // Returns null for a missing ')' and for an empty list such as "Img()", where end
                // equals start.
                if (end <= start)
                    return null;

                string arguments = s.Substring(start, end - start);
                return arguments.Split(new char[] { ',' });
            }

            private string OnInsertText(string name)
            {
                return m_reportCallback.OnGetText(name);
            }

            private string[] OnInsertFragments(string name)
            {
                return m_reportCallback.OnInsertFragments(name);
            }

            private string OnInsertFragment(string name)
            {
                return m_reportCallback.OnInsertFragment(name);
            }


            #region ICallback Members

            string ICallback.ResolvePath(string path)
            {
                return m_reportCallback.OnResolvePath(path);
            }

            /// <summary>
            /// Returns the client's text for a merge code, or null when no client callback is held.
            /// </summary>
            string ICallback.OnMergeCode(string name)
            {
                if (m_reportCallback == null)
                    return null;

                return OnInsertText(name);
            }

            void ICallback.OnInjector(string name, IText text, Style style, Hyperlink hyperlink)
            {
                if (m_reportCallback == null)
                    return;
                // An empty name, or an empty or null result, adds no content to the text element.
                if (String.IsNullOrEmpty(name))
                    return;

                string result = OnInsertText(name);
                if (!String.IsNullOrEmpty(result))
                    text.AddContent(result);
            }

            void ICallback.OnInjector(String name, IGroup group)
            {
                if (m_reportCallback == null)
                    return;
                if (String.IsNullOrEmpty(name))
                    return;

                // This test must come before the "Xml." test, because "Xml.Iterate…" also starts
                // with "Xml.".
                if (name.StartsWith("Xml.Iterate"))
                {
                    string[] fragments = OnInsertFragments(name);
                    if ((fragments == null) || (fragments.Length < 1))
                        return;
                    // Adds one sub-group per fragment, in order. An empty fragment still adds an
                    // empty sub-group, so the group count equals the array length.
                    foreach (string fragment in fragments)
                    {
                        IGroup subGroup = group.AddGroup();
                        if (!String.IsNullOrEmpty(fragment))
                            subGroup.Load(new MemoryStream(Encoding.UTF8.GetBytes(fragment)));
                    }
                }
                else if (name.StartsWith("Xml."))
                {
                    // The fragment string is UTF-8 encoded and loaded as report content into the
                    // given group.
                    string result = OnInsertFragment(name);
                    if (!String.IsNullOrEmpty(result))
                        group.Load(new MemoryStream(Encoding.UTF8.GetBytes(result)));
                }
                else
                {
                    OnInsertImage(name, group);
                }
            }

            /// <summary>
            /// Site and canvas injectors do nothing, so such placeholders stay empty.
            /// </summary>
            void ICallback.OnInjector(String name, ISite site)
            {
            }

            void ICallback.OnInjector(String name, ICanvas canvas)
            {
            }

            /// <summary>
            /// Returning null from these ICallback members leaves styles, fonts, images by path and
            /// drawings to the engine.
            /// </summary>
            public Style GetStyle(string name)
            {
                return null;
            }

            public Stream LoadFont(string path)
            {
                return null;
            }

            public Stream LoadImage(string path)
            {
                return null;
            }

            public IDrawing OnDrawing(string name)
            {
                return null;
            }
            #endregion
        }

        /// <summary>
        /// Created once in the constructor and reused by every Build and Publish call on this
        /// instance.
        /// </summary>
        private Siberix.Report.Report m_Report;
        /// <summary>
        /// Filled in by the client through Info. It is only copied into the report metadata when
        /// Publish runs.
        /// </summary>
        private ReportInfo m_ReportInfo;
        private IReportCallback m_Callback;

        /// <summary>
        /// Initializes a new instance of the SyberixReportProcessor class.
        /// </summary>
        public SyberixReportProcessor()
        {
            m_Report = new Siberix.Report.Report();
            m_ReportInfo = new ReportInfo();
        }

        /// <summary>
        /// Maps only PDF and XPS. XREP is handled by Publish before this is called, and every other
        /// format throws ReportFormatNotSupportedException.
        /// </summary>
        private FileFormat GetFileFormat(ReportFormat format)
        {
            switch (format)
            {
                case ReportFormat.PDF:
                    return FileFormat.PDF;

                case ReportFormat.XPS:
                    return FileFormat.XPS;

                default:
                    throw new ReportFormatNotSupportedException(format);
            }
        }

        #region IReportProcessor Members

        /// <summary>
        /// Reads a template from the specified file and build the report.
        /// </summary>
        /// <param name="fileName">The name of the file containing the report template</param>
        public void BuildFromTemplate(String fileName)
        {
            // Opens the file read-only while still allowing other readers. The file is closed as
            // soon as loading and generation return.
            using (FileStream fs = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                BuildFromTemplate(fs);
            }
        }

        /// <summary>
        /// Reads a template from the specified stream and build the report.
        /// </summary>
        /// <param name="template">The stream contains the report template</param>
        public void BuildFromTemplate(Stream template)
        {
            // Load must precede Generate. A second call on the same instance loads a new template
            // into the same report object.
            m_Report.Load(template);
            m_Report.Generate();
        }

        /// <summary>
        /// Publishes the report to the specified file in the specified format.
        /// </summary>
        /// <param name="fileName">The file name to which the report will be published</param>
        /// <param name="format">The format of the report in the file</param>
        public void Publish(string fileName, ReportFormat format)
        {
            // FileMode.Create truncates an existing file. If Publish throws, the file may be left
            // partly written.
            using (FileStream fs = new FileStream(fileName, FileMode.Create))
            {
                Publish(fs, format);
            }
        }

        /// <summary>
        /// Publishes the report to the specified stream in the specified format.
        /// </summary>
        /// <param name="stream">The stream to which the report will be published</param>
        /// <param name="format">The format of the report in the stream</param>
        public void Publish(Stream stream, ReportFormat format)
        {
            // Copied on every Publish, so Info changes made between calls show up in the next
            // output. An unset CreationDate stays at the default DateTime value.
            m_Report.Info.Author = m_ReportInfo.Author;
            m_Report.Info.Company = m_ReportInfo.Company;
            m_Report.Info.Comments = m_ReportInfo.Comments;
            m_Report.Info.Copyright = m_ReportInfo.Copyright;
            m_Report.Info.Created = m_ReportInfo.CreationDate;
            m_Report.Info.Creator = m_ReportInfo.Creator;
            m_Report.Info.Title = m_ReportInfo.Title;

            // XREP is written with Save, without a conversion through GetFileFormat.
            if (format == ReportFormat.XREP)
            {
                m_Report.Save(stream);
            }
            else
            {
                FileFormat fileFormat = GetFileFormat(format);
                m_Report.Publish(stream, fileFormat);
            }
        }

        /// <summary>
        /// Gets or sets the callback interface.
        /// </summary>
        public IReportCallback Callback
        {
            get
            {
                return m_Callback;
            }

            set
            {
                // The wrapper is only created for a non-null callback. Setting null detaches any
                // callback from the report.
                m_Callback = value;
                if (m_Callback != null)
                    m_Report.Callback = new SiberixCallback(m_Callback);
                else
                    m_Report.Callback = null;
            }
        }

        /// <summary>
        /// Gets the report information object.
        /// </summary>
        public ReportInfo Info
        {
            get
            {
                return m_ReportInfo;
            }
        }

        /// <summary>
        /// Checks whether the specified report format is supported by the report engine or not.
        /// </summary>
        /// <param name="format">The format to be verificated</param>
        /// <returns>true if the specified format is supported; otherwise false</returns>
        public bool IsReportFormatSupported(ReportFormat format)
        {
            // This list matches GetFileFormat, plus XREP, which Publish saves directly.
            switch (format)
            {
                case ReportFormat.PDF:
                case ReportFormat.XREP:
                case ReportFormat.XPS:
                    return true;

                default:
                    return false;
            }
        }

        /// <summary>
        /// Gets the default report format supported by the report engine.
        /// </summary>
        public ReportFormat DefaultFormat
        {
            // PDF is one of the formats accepted by IsReportFormatSupported, so publishing with
            // the default format does not throw.
            get { return ReportFormat.PDF;  }
        }
        #endregion
    }
}
