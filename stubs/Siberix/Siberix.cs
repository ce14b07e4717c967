// Renderer stand-in for the Siberix Report Writer engine (Siberix.Report, Siberix.Report.Text, Siberix.Graphics),
// written from 005 SyberixReportProcessor.cs. Templates are plain XML of the stand-in's own (any encoding with a BOM):
//   <text injector="NAME"/>     filled through ICallback.OnInjector(name, IText, ...)
//   <field code="NAME"/>        replaced by ICallback.OnMergeCode(name)
//   <AnyOther injector="NAME"/> filled through ICallback.OnInjector(name, IGroup): groups, XML fragments, images
//   <image src="PATH"/>         the path is mapped through ICallback.ResolvePath
// Generate() fills the injectors in document order, also inside inserted fragments. Publish writes a plain-text
// rendering for every file format (the report info, then one line per text item and an [image ...] placeholder per
// image); Save writes the generated XML.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using Siberix.Report.Text;

namespace Siberix.Graphics
{
    public class Image
    {
        /// <summary>Keeps the size of the whole content of the stream (the renderer draws no pictures).</summary>
        public Image(Stream stream)
        {
            Length = stream.Length;
        }

        public long Length { get; }
    }
}

namespace Siberix.Report.Text
{
    public interface IText
    {
        void AddContent(string text);
    }

    public class Style { }
    public class Hyperlink { }
}

namespace Siberix.Report
{
    public enum FileFormat { PDF, XPS }

    public interface ISite { }
    public interface ICanvas { }
    public interface IDrawing { }

    public interface ICallback
    {
        string ResolvePath(string path);
        string OnMergeCode(string name);
        void OnInjector(string name, IText text, Style style, Hyperlink hyperlink);
        void OnInjector(string name, IGroup group);
        void OnInjector(string name, ISite site);
        void OnInjector(string name, ICanvas canvas);
        Style GetStyle(string name);
        Stream LoadFont(string path);
        Stream LoadImage(string path);
        IDrawing OnDrawing(string name);
    }

    public interface IGroup
    {
        IGroup AddGroup();
        void Load(Stream fragment);
        IImage AddImage(Siberix.Graphics.Image image);
    }

    public interface IImage
    {
        DirectWidth Width { get; set; }
        DirectHeight Height { get; set; }
        Spacings Spacings { get; }
    }

    public class DirectWidth
    {
        public DirectWidth(float pt) { Value = pt; }
        public float Value { get; }
    }

    public class DirectHeight
    {
        public DirectHeight(float pt) { Value = pt; }
        public float Value { get; }
    }

    public class Spacings
    {
        public float All { get; set; }
    }

    public class ReportInfo
    {
        public string Author { get; set; }
        public string Company { get; set; }
        public string Comments { get; set; }
        public string Copyright { get; set; }
        public DateTime Created { get; set; }
        public string Creator { get; set; }
        public string Title { get; set; }
    }

    public class Report
    {
        private XDocument m_Doc = new XDocument(new XElement("report"));

        public ICallback Callback { get; set; }
        public ReportInfo Info { get; } = new ReportInfo();

        public void Load(Stream template)
        {
            m_Doc = XDocument.Load(template);
        }

        public void Generate()
        {
            Process(m_Doc.Root);
        }

        private void Process(XElement e)
        {
            XAttribute src = e.Attribute("src");
            if (e.Name.LocalName == "image" && src != null && Callback != null)
                src.Value = Callback.ResolvePath(src.Value) ?? src.Value;
            if (e.Name.LocalName == "field")
            {
                e.ReplaceWith(Callback?.OnMergeCode((string)e.Attribute("code")) ?? "");
                return;
            }
            XAttribute injector = e.Attribute("injector");
            if (injector != null)
            {
                injector.Remove();
                if (Callback != null && e.Name.LocalName == "text")
                    Callback.OnInjector(injector.Value, new TextItem(e), null, null);
                else if (Callback != null)
                    Callback.OnInjector(injector.Value, new Group(e));
            }
            foreach (XElement child in e.Elements().ToList())
                Process(child);
        }

        /// <summary>Writes the generated report as XML.</summary>
        public void Save(Stream stream)
        {
            m_Doc.Save(stream);
        }

        /// <summary>Writes the plain-text rendering, whatever the format asked for.</summary>
        public void Publish(Stream stream, FileFormat format)
        {
            using (StreamWriter w = new StreamWriter(stream, new UTF8Encoding(false), 1024, true))
            {
                string[] info = { "Title", Info.Title, "Author", Info.Author, "Company", Info.Company, "Created", Info.Created.ToString(),
                    "Creator", Info.Creator, "Copyright", Info.Copyright, "Comments", Info.Comments };
                for (int i = 0; i < info.Length; i += 2)
                {
                    if (!string.IsNullOrEmpty(info[i + 1]))
                        w.WriteLine(info[i] + ": " + info[i + 1]);
                }
                w.WriteLine();
                Render(m_Doc.Root, w);
            }
        }

        /// <summary>An element holding text only is one line; an image is a placeholder with its attributes.</summary>
        private static void Render(XElement e, TextWriter w)
        {
            if (e.Name.LocalName == "image")
                w.WriteLine("[image {0}]", string.Join(" ", e.Attributes()));
            else if (!e.HasElements && e.Value.Trim().Length > 0)
                w.WriteLine(e.Value.Trim());
            else
            {
                foreach (XNode n in e.Nodes())
                {
                    if (n is XElement)
                        Render((XElement)n, w);
                    else if (n is XText && ((XText)n).Value.Trim().Length > 0)
                        w.WriteLine(((XText)n).Value.Trim());
                }
            }
        }

        private class TextItem : IText
        {
            private XElement m_E;
            public TextItem(XElement e) { m_E = e; }
            public void AddContent(string text) { m_E.Add(text); }
        }

        private class Group : IGroup
        {
            private XElement m_E;
            public Group(XElement e) { m_E = e; }

            public IGroup AddGroup()
            {
                XElement g = new XElement("group");
                m_E.Add(g);
                return new Group(g);
            }

            /// <summary>Appends the nodes of a UTF-8 XML fragment (one or more elements, or text).</summary>
            public void Load(Stream fragment)
            {
                using (XmlReader r = XmlReader.Create(new StreamReader(fragment, Encoding.UTF8), new XmlReaderSettings { ConformanceLevel = ConformanceLevel.Fragment }))
                {
                    while (r.MoveToContent() != XmlNodeType.None)
                        m_E.Add(XNode.ReadFrom(r));
                }
            }

            public IImage AddImage(Siberix.Graphics.Image image)
            {
                XElement x = new XElement("image", new XAttribute("bytes", image.Length));
                m_E.Add(x);
                return new ImageItem(x);
            }
        }

        private class ImageItem : IImage
        {
            private XElement m_E;
            private DirectWidth m_Width;
            private DirectHeight m_Height;
            public ImageItem(XElement e) { m_E = e; }

            public DirectWidth Width
            {
                get { return m_Width; }
                set { m_Width = value; m_E.SetAttributeValue("width", value.Value.ToString("0.#", CultureInfo.InvariantCulture) + "pt"); }
            }

            public DirectHeight Height
            {
                get { return m_Height; }
                set { m_Height = value; m_E.SetAttributeValue("height", value.Value.ToString("0.#", CultureInfo.InvariantCulture) + "pt"); }
            }

            public Spacings Spacings { get; } = new Spacings();
        }
    }
}
