/*
 * Chart display mode: show every oven line together, or only the selected line.
 */
namespace Jaldeto.WipClient
{
    enum ChartViewMode
    {
        AlllOvenLines = 0,
        SelectedOvenLine = 1
    }
}
