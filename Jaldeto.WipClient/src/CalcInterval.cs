/*
 * Calculation intervals; most values equal the interval's length in hours, e.g. Week = 7 × 24 =
 * 168.
 */
namespace Jaldeto.WipClient
{
    enum CalcInterval
    {
        PastEightHours = 7,
        EightHours = 8,
        Day = 24,
        Week = 168,
        Month = 720,
        Year = 8640
    }
}
