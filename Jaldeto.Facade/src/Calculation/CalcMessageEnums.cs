/*
 * Severity levels and target kinds for calculation messages, with fixed numbers.
 */
namespace Jaldeto.Facade.Calculation
{
    public enum CalcMessageLevel
    {
        Info = 0,
        Warning = 1,
        Error = 2
    }

    public enum CalcMessageTargetType
    {
        Common = 0,
        Param = 1
    }
}
