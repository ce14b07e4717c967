using Nevron.NChart;

namespace Jaldeto.WipClient
{
    /// <summary>
    /// Passes the Nevron product key to the base constructor on creation.
    /// </summary>
    internal class ChartControl : NChartControl
    {
        public ChartControl() : base("YOUR-NEVRON-LICENSE-KEY")
        {
            // ncharts manual product key. Has to be updated with every new release of NeronCharts!

        }
    }
}
