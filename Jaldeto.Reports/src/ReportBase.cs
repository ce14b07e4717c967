/*
 * Lets a report fill a template through callbacks. The constructor creates the processor and fills
 * its document info. BuildReport registers this object as the processor's callback while the
 * template is processed, and the processor calls the On* methods to fetch texts, images, tables,
 * fragments and paths. Those methods count requests, raise Progress, and answer the fixed Info.*
 * text keys themselves. All other requests go to protected virtual hooks that return null unless a
 * subclass overrides them.
 */
using System;
using Jaldeto.Facade;
using System.IO;
using Obrotro.Reporting;
using System.Drawing;
using System.Data;
using Jaldeto.Common;

namespace Jaldeto.Reports {
	public abstract class ReportBase : IReportCallback {
		public event ProgressEventHandler Progress;

		protected IReportProcessor m_reportProcessor;
		protected Permissions m_perms;

		/// <summary>
		/// Per-build counters used only in progress messages. They are incremented before each hook
		/// call, so the first image is reported as (1).
		/// </summary>
		protected int m_TextsPocessed;
		protected int m_ImagesPocessed;
		protected int m_TablesPocessed;

		private string m_Name;

		protected ReportBase(string name) {
			m_reportProcessor = new SyberixReportProcessor();
			m_perms = Permissions.Current;
			// A null or empty name falls back to "Report", the same default ReportName uses.
			m_Name = string.IsNullOrEmpty(name) ? "Report" : name;
			Init();
		}

		/// <summary>
		/// Runs from the base constructor, before any subclass constructor body, so CreationDate
		/// records construction time rather than build time.
		/// </summary>
		protected void Init() {
			m_reportProcessor.Info.Author = m_perms.CurrentUserName;
			m_reportProcessor.Info.Company = "Northwind Labs";
			m_reportProcessor.Info.Comments = "JALDETO";
			m_reportProcessor.Info.Copyright = "Copyright © Northwind Labs 2010";
			m_reportProcessor.Info.CreationDate = DateTime.Now;
			m_reportProcessor.Info.Creator = "";
			m_reportProcessor.Info.Title = "JALDETO - Report";
		}

		/// <summary>
		/// Sets the template for the report, and builds the report accordingly.
		/// </summary>
		/// <param name="templateFile">The name of the template to be used for reporting.</param>
		public virtual void BuildReport(string templateFile) {
			m_reportProcessor.Info.Template = templateFile;
			// Counters reset here so each build numbers its messages from 1. The callback is
			// attached only while BuildFromTemplate runs.
			m_TextsPocessed = 0;
			m_ImagesPocessed = 0;
			m_TablesPocessed = 0;
			m_reportProcessor.Callback = this;
			m_reportProcessor.BuildFromTemplate(templateFile);
			m_reportProcessor.Callback = null;
		}
		
		/// <summary>
		/// Publishes the report in the specified format, in a file.
		/// </summary>
		/// <param name="outputFile">the path to the output file.</param>
		/// <param name="format">the format to publish the report to.</param>
		public void Publish(string outputFile, ReportFormat format) {
			m_reportProcessor.Publish(outputFile, format);
		}

		public virtual string ReportName {
			get {
				if (!string.IsNullOrEmpty(m_Name))
					return m_Name;
				else
					return "Report";
			}
		}
		
		/// <summary>
		/// Returns a value that indicates if the specified report format is suppoted by this processor.
		/// We support PDF and HTM only
		/// </summary>
		public bool IsReportFormatSupported(ReportFormat format) {
			// Checks only the format value, independent of the processor's DefaultFormat.
			return format == ReportFormat.PDF || format == ReportFormat.HTML;
		}

		/// <summary>
		/// Returns the default format of the report.
		/// </summary>
		public ReportFormat DefaultFormat {
			get {
				return m_reportProcessor.DefaultFormat;
			}
		}

		public Image OnGetImage(string name, float width, float height) {
			// Progress is raised with 0 as its value, so only the message carries the running
			// count.
			FireProgress(string.Format("Insert image ({0}) ...", ++m_ImagesPocessed), 0);

			return ProcessGetImage(name, width, height);
		}

		protected virtual Image ProcessGetImage(string name, float width, float height) {
			return null;
		}

		public string OnGetText(string name) {
			FireProgress(string.Format("Insert text ({0}) ...", ++m_TextsPocessed), 0);

			string ret;
			// Keys match exactly and case-sensitively: "Info.Title" returns the title, while
			// "Info.title" falls through to ProcessGetText. A null from any branch becomes an
			// empty string.
			if (name.Equals("Info.Author"))
				ret = m_reportProcessor.Info.Author;
			else
				if (name.Equals("Info.Company"))
					ret = m_reportProcessor.Info.Company;
				else
					if (name.Equals("Info.Comments"))
						ret = m_reportProcessor.Info.Comments;
					else
						if (name.Equals("Info.Copyright"))
							ret = m_reportProcessor.Info.Copyright;
						else
							if (name.Equals("Info.CreationDate"))
								ret = m_reportProcessor.Info.CreationDate.ToShortDateString();
							else
								if (name.Equals("Info.Creator"))
									ret = m_reportProcessor.Info.Creator;
								else
									if (name.Equals("Info.Title"))
										ret = m_reportProcessor.Info.Title;
									else
										ret = ProcessGetText(name);
			return (ret != null) ? ret : string.Empty;
		}

		public string OnResolvePath(string path) {
			if (m_reportProcessor == null || string.IsNullOrEmpty(m_reportProcessor.Info.Template))
				return path;
			// Relative references resolve against the template's folder. For example, template
			// "C:\t\r.xml" with path "logo.png" gives "C:\t\logo.png". A rooted path comes back
			// unchanged from Path.Combine.
			path = Path.Combine(Path.GetDirectoryName(m_reportProcessor.Info.Template), path);
			return path;
		}

		public string OnInsertFragment(string name) {
			return BuildFragment(name);
		}

		public string[] OnInsertFragments(string name) {
			return BuildFragments(name);
		}

		protected virtual string BuildFragment(string name) {
			string ret = null;
			// Only names with the "Xml." prefix load a file, so "Xml.header.xml" reads header.xml
			// beside the template. Any other name yields null.
			if (name.StartsWith("Xml.")) {
				name = name.Substring(4);
				ret = LoadXmlFromFile(name);
			}
			return ret;
		}

		protected virtual string[] BuildFragments(string name) {
			return null;
		}

		protected virtual string LoadXmlFromFile(string fileName) {
			string xml = null;
			// Without a template, no file is read and null is returned.
			if (!string.IsNullOrEmpty(m_reportProcessor.Info.Template)) {
				fileName = Path.Combine(Path.GetDirectoryName(m_reportProcessor.Info.Template), fileName);
				using (StreamReader sr = File.OpenText(fileName)) {
					xml = sr.ReadToEnd();
					sr.Close();
				}
			}
			return xml;
		}

		protected virtual string ProcessGetText(string name) {
			return null;
		}

		public DataTable OnGetTableContent(string name) {
			FireProgress(string.Format("Insert Table ({0}) ...", ++m_TablesPocessed), 0);

			return ProcessGetTableContent(name);
		}

		protected virtual DataTable ProcessGetTableContent(string name) {
			return null;
		}

		/// <summary>
		/// Returns true when no handler is attached, and false when a handler sets Cancel.
		/// </summary>
		private bool FireProgress(string msg, float progress) {
			if (Progress == null)
				return true;
			ProgressEventArgs e = new ProgressEventArgs(msg, progress);
			Progress(this, e);
			return !e.Cancel;
		}
	}
}
