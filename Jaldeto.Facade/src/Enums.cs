/*
 * Shared enumerations for the facade: steam or water medium, error and message severities, keys of
 * plant document settings, operation outcomes and validation failures. ResultCode gives several
 * names to each of its three values, so any alias compares equal to its base name.
 * ValidatinResultCode reserves -1 for Unknown, which leaves its default value 0 as
 * InvDateExpression.
 */
namespace Jaldeto.Facade
{
    public enum EnthalpyMedium
    {
        Steam = 0,
        Water = 1
    }

    public enum ErrorLevel
    {
        NoError = 0,
        Warning = 1,
        Error = 2
    }

    public enum MessageLevel
    {
        Info = 0,
        Warning = 1,
        Error = 2
    }

    public enum PlantDocSettingItems
    {
        SourceCode = 0,
        ReportPackData = 1,
        ChartConfigData = 2
    }

    public enum ResultCode
    {
        Success = 0,
        PartialSuccess = 1,
        Failure = 2,
        // The names the callers use: Ok = OK = Done, OkWithError = OKWithWarnings = Warning, Error.
        Ok = Success, OK = Success, Done = Success,
        OkWithError = PartialSuccess, OKWithWarnings = PartialSuccess, Warning = PartialSuccess,
        Error = Failure
    }

    public enum ValidatinResultCode
    {
        Unknown = -1,
        InvDateExpression = 0,
        InvEmailExpression = 1,
        InvPhoneExpression = 2,
        PlantPropNotFound = 3,
        InputRequired = 4,
        InputNotInRange = 5,
        InvTextModuleKey = 6,
        InvPlantHistory = 7
    }
}
