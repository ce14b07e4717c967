using System.Collections.Generic;

namespace Jaldeto.Facade.Calculation
{
    /// <summary>
    /// One message of a calculation run, either for the run as a whole or for one parameter.
    /// </summary>
    public class CalcMessage
    {
        public CalcMessage(CalcMessageTargetType targetType, string paramKey, CalcMessageLevel level, string message)
        {
            TargetType = targetType;
            ParamKey = paramKey;
            Level = level;
            Message = message;
        }

        public CalcMessageTargetType TargetType { get; private set; }
        public string ParamKey { get; private set; }
        public CalcMessageLevel Level { get; private set; }
        public string Message { get; private set; }
    }

    /// <summary>
    /// The messages of a calculation run, in the order they were added.
    /// </summary>
    public class CalcMessages : List<CalcMessage>
    {
        public bool HasErrors()
        {
            return Exists(m => m.Level == CalcMessageLevel.Error);
        }

        public void AddErrorMessage(CalcMessageTargetType targetType, string paramKey, string text)
        {
            Add(new CalcMessage(targetType, paramKey, CalcMessageLevel.Error, text));
        }

        public void AddWarningMessage(CalcMessageTargetType targetType, string paramKey, string text)
        {
            Add(new CalcMessage(targetType, paramKey, CalcMessageLevel.Warning, text));
        }

        public void AddInfoMessage(CalcMessageTargetType targetType, string paramKey, string text)
        {
            Add(new CalcMessage(targetType, paramKey, CalcMessageLevel.Info, text));
        }
    }
}
