using System;

using System.IO;
using System.Drawing;

using Nevron.NChart;
using Jaldeto.Facade;
using Jaldeto.Reports.Chart;
using Jaldeto.Common.Data;
using Obrotro.Framework;

namespace Jaldeto.Reports
{
	/// <summary>
	/// Renders chart templates to bitmaps whose pixel size comes from a size in millimetres and the
	/// resolution in m_Dpi.
	/// </summary>
	internal class ChartImageBuilder
	{
		#region attributes
		private float m_Dpi;
		#endregion

		#region constructors
		public ChartImageBuilder()
		{
			m_Dpi = 300.0f;
		}

		public ChartImageBuilder( float dpi )
		{
			m_Dpi = dpi;
		}
		#endregion

		#region properties

		internal float Dpi
		{
			get { return m_Dpi; }
			set { m_Dpi = value; }
		}
		#endregion

		#region methods
		private NChartControl CreateChartControl(
			Stream stream, float widthMM, float heightMM )
		{
			NChartControl chartCtrl =
				new NChartControl("YOUR-NEVRON-LICENSE-KEY");
			chartCtrl.State.LoadFromStream( stream );
			// 2D objects are drawn three times larger, so that text and lines keep a readable size
			// at the high resolution of the bitmap.
			chartCtrl.Settings.Scale2DObjects = 3.0f;

			return chartCtrl;
		}

		internal Bitmap BuildImage( Stream stream, float widthMM, float heightMM )
		{
			// At the default 300 dpi, a width of 50.8 mm gives 600 pixels, assuming the usual 25.4
			// mm per inch.
			int width = FWUtil.MillimeterToPixel( widthMM, m_Dpi );
			int height = FWUtil.MillimeterToPixel( heightMM, m_Dpi );

			Bitmap bitmap = new Bitmap( width, height );
			NChartControl chartCtrl = CreateChartControl( stream, width, height );
			chartCtrl.ImageExport.RenderToBitmap( bitmap );

			return bitmap;
		}

		internal Bitmap BuildImage(
			PlantDocument doc,
			ReportData data,
			string chartTemplateName,
			string defLineKey,
			float widthMM,
			float heightMM)
		{
			// read chart template data
			ChartTemplate chartTemplate =
				ChartTemplate.CreateFromFile( chartTemplateName );

			int width = FWUtil.MillimeterToPixel( widthMM, m_Dpi );
			int height = FWUtil.MillimeterToPixel( heightMM, m_Dpi );

			// create chart
			NChartControl chartCtrl;
			using ( MemoryStream ms =
				new MemoryStream( chartTemplate.ChartState ) )
			{
				// The control reads the template state while the stream is open, so the stream can
				// be disposed as soon as the control is created.
				chartCtrl = CreateChartControl( ms, width, height );
			}

			// An ActiveChart index outside the chart collection means the template has nothing to
			// bind or render, so the caller gets null instead of a bitmap.
			if ( ( chartCtrl.Charts.ActiveChart < 0 ) ||
				( chartCtrl.Charts.ActiveChart >= chartCtrl.Charts.Count ) )
			{
				FWTrace.TraceError( string.Format(
					"ChartImageBuilder: There is no active chart in the template '{0}'!",
					chartTemplateName ) );
				return null;
			}

			ChartBinderBase chartBinder = ChartBinderBase.Create(
				chartCtrl.Charts[chartCtrl.Charts.ActiveChart],
				chartTemplate.Bindings,
				defLineKey );
			// With no binder, the chart is rendered with the data stored in the template.
			if ( chartBinder != null )
			{
				chartBinder.RefreshChartData( doc, data );
			}

			Bitmap bitmap = new Bitmap( width, height );
			chartCtrl.ImageExport.RenderToBitmap( bitmap );

			return bitmap;
		}
		#endregion
	}
}
