using System;
using System.CodeDom.Compiler;
using System.Globalization;
using System.IO;
using System.Collections.Generic;
using System.Drawing;

using Jaldeto.Facade;
using Jaldeto.Common;
using Jaldeto.Common.Data;
using Obrotro.Framework;
using Evaluant.Calculator;

namespace Jaldeto.Reports
{
	/// <summary>
	/// Report that fills template placeholders. A leading '@' marks text macros and a leading '#'
	/// marks calculated expressions. Other supported placeholders are "TextModule." keys,
	/// failed-check tables, per-oven-line fragments and ".chart" images.
	/// </summary>
	public class DefaultReport : PlantDocumentReport
	{
		private const char ExpressionToken = '#';

		protected MacroText m_TextProcessor;

		private ExpressionCalculator m_Calculator;

		private string m_ReportName;

		/// <summary>
		/// Data pulled from backend, to be used by the reports.
		/// </summary>
		private ReportData m_Data;

		public DefaultReport( string name, PlantDocument doc, ReportData repData )
			: base( name, doc )
		{
			this.m_Data = repData;
			this.m_TextProcessor = new MacroText( doc, repData );
			InitInfo();
		}

		private void InitInfo()
		{
			m_reportProcessor.Info.Title = ReportName;
		}

		public override string ReportName
		{
			get
			{
				if ( m_ReportName == null )
				{
					// The base name already ends with the plant name.
					m_ReportName = base.ReportName;
				}

				return m_ReportName;
			}
		}

		public override void BuildReport( string templateFile )
		{
			base.BuildReport( templateFile );
		}

		protected override Image ProcessGetImage( string name, float width, float height )
		{
			if ( string.IsNullOrEmpty( name ) )
				return null;

			// Chart images can carry a line key after '|'. Names without a '|' give a single part,
			// and then the default line key is null.
			string[] fileDef = name.Split( '|' );
			name = fileDef[0];
			if ( name.EndsWith( ".chart", StringComparison.InvariantCultureIgnoreCase ) )
			{
				// MP0082 : Check if we have more information for the
				// chart builder
				// Use the following template : image:<template-name>.chart|<line-key>
				string defLineKey = fileDef.Length > 1 ? fileDef[1] : null;
				return GetChartImage( name, width, height, defLineKey );
			}
			return base.ProcessGetImage( name, width, height );
		}

		protected override string ProcessGetText( string name )
		{
			if ( name.IndexOf( '@' ) == 0 )
			{
				return m_TextProcessor.Substitute( name );
			}

			if ( name.IndexOf( ExpressionToken ) == 0 )
			{
				// Trim removes every '#' at either end, so a trailing '#' is dropped as well.
				string expr = name.Trim( ExpressionToken );

				// Evaluate expression with invariant culture.
				CultureInfo savedCulture = m_TextProcessor.Culture;
				try
				{
					// Macros are filled in with invariant culture so that substituted numbers use
					// '.' as the decimal separator, which the calculator can parse. Only the final
					// result is formatted in the report culture.
					m_TextProcessor.Culture = CultureInfo.InvariantCulture;
					expr = m_TextProcessor.Substitute( expr );
				}
				finally
				{
					// The culture is restored even when substitution throws, because the text
					// processor is shared by all later placeholders.
					m_TextProcessor.Culture = savedCulture;
				}

				return ExpressionCalculator.Calculate( expr, savedCulture );
			}
			else
			{
				string tag = "TextModule.";
				if ( name.StartsWith( tag ) )
					return BuildTextModule( name.Substring( tag.Length ) );
			}
			return base.ProcessGetText( name );
		}

		protected override string BuildFragment( string name )
		{
			if ( name.StartsWith( "Xml.Table.CheckFailed" ) )
				return BuildCheckFailedTable( name.Substring( "Xml.Table.CheckFailed".Length ) );

			return base.BuildFragment( name );
		}

		protected override string[] BuildFragments( string name )
		{
			if ( name.StartsWith( "Xml.Iterate.OvenLine." ) )
				return IterateOvenLines( name.Substring( "Xml.Iterate.OvenLine.".Length ) );

			return base.BuildFragments( name );
		}

		private Image GetChartImage( string name, float width, float height, string defLineKey )
		{
			string chartTemplateName = Path.Combine(
				Path.GetDirectoryName( m_reportProcessor.Info.Template ),
				name );

			return new ChartImageBuilder().BuildImage( m_plantDoc, m_Data, chartTemplateName, defLineKey, width, height );
		}

		private String[] IterateOvenLines( string templateName )
		{
			string template = LoadXmlFromFile( templateName );
			// A null result means this placeholder produces no fragments.
			if ( string.IsNullOrEmpty( template ) )
				return null;

			OvenLines lines = new OvenLines( m_plantDoc );
			if ( lines.Count < 1 )
				return null;

			List<string> result = new List<string>();
			foreach ( OvenLine line in lines )
			{
				// The template is copied once per oven line, with the line key put in.
				result.Add( LineReplacer.Replace( template, line.Key ) );
			}

			return result.ToArray();
		}

		private string BuildCheckFailedTable( string args )
		{
			args = args.Trim();
			// The expected form is "(template|lineKey)". The shortest accepted value is three
			// characters, such as "(x)", but that still fails the check for two parts below.
			if ( args.Length < 3 || args[0] != '(' || args[args.Length - 1] != ')' )
				return null;

			args = args.Substring( 1, args.Length - 2 ); // Remove ( & ).
			string[] arguments = args.Split( '|' );
			if ( arguments.Length != 2 )
				return null;

			// Table templates are resolved relative to the folder of the report template.
			string template = Path.Combine(
								Path.GetDirectoryName( m_reportProcessor.Info.Template ),
								arguments[0].Trim() );

			return new CheckFailedTable( m_Data, template, arguments[1].Trim() ).BuildTable();
		}

		private string BuildTextModule( string textModuleKey )
		{
			ReportPackData.TextModuleRow row = m_plantDoc.ReportPackData.TextModule.FindByTextModuleyKey( textModuleKey );
			if ( row == null )
				return null;

			return m_TextProcessor.Substitute( row.Text );
		}

		protected ExpressionCalculator ExpressionCalculator
		{
			get
			{
				if ( m_Calculator == null )
					m_Calculator = new ExpressionCalculator( m_plantDoc );

				return m_Calculator;
			}
		}
	}
}
