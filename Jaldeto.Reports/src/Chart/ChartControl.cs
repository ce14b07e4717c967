using System.Windows.Forms;
using Obrotro.Framework;
using Jaldeto.Common;
using Nevron.NChart;

namespace Jaldeto.Reports.Chart
{
    internal class ChartControl : NChartControl
    {
        /// <summary>
        /// Initializes a new instance of the ChartControl class.
        /// </summary>
        public ChartControl()
            : base("00000000-0000-0000-0000-000000000000") 
        { 
        }
    }
}
