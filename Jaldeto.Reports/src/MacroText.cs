/*
 * Expands report text that holds macros between '@' tokens into values taken from the plant
 * document and the report results. Substitute first lets LineReplacer apply the default line key.
 * A two-state scanner then copies plain text and collects each macro. ExecuteMacroText splits a
 * macro into a name and arguments, looks the name up in a table of handlers and inserts the
 * handler's string. Results are cached under the exact macro text. The cache is cleared when the
 * culture, number format or caching flag changes, and, after SubscribeEvents, when rows of the
 * Plant or Property tables change.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Jaldeto.Common;
using Jaldeto.Facade;
using Jaldeto.Common.Data;
using Obrotro.Framework;
using System.Data;
using System.Globalization;

namespace Jaldeto.Reports
{
   /// <summary>
   /// One instance binds a plant document and report data to a set of formatting settings, and its
   /// cache is only valid for those settings and that data.
   /// </summary>
   public class MacroText
   {

      /// <summary>
      /// The text between two tokens is a macro, and two adjacent tokens yield one literal '@', so
      /// a macro's text can never contain this character.
      /// </summary>
      public const char MacroToken = '@';
      /// <summary>
      /// Splits an average-value format into its average part and its uncertainty part, e.g.
      /// "#,0.##+-0.%" gives "#,0.##" and "0.%".
      /// </summary>
      public const string FormatUncertSepertor = "+-";
      /// <summary>
      /// Written between the formatted average and the formatted uncertainty.
      /// </summary>
      public const char UncertSeperatorChar = '±';
      /// <summary>
      /// Output of FormatBoolean when its format holds no '|'.
      /// </summary>
      public const string TrueText = "Yes";
      public const string FalseText = "No";
      private PlantDocument m_PlantDoc;
      /// <summary>
      /// Maps each macro name to its handler; several names share one handler, which tells them
      /// apart by the name passed as args[0].
      /// </summary>
      private Dictionary<string, MacroMethod> m_MacroList;
      private bool m_isCachingEnabled;
      /// <summary>
      /// Keyed by the full macro text, arguments included, so "Param.Name(A)" and "Param.Name(B)"
      /// are stored apart.
      /// </summary>
      private Dictionary<string, string> m_cache;

      private CultureInfo m_Culture;
      /// <summary>
      /// Fallback .NET custom numeric format for single numbers when a macro gives no format.
      /// </summary>
      private string m_NumberFormat;
      /// <summary>
      /// Fallback for values with uncertainty; FormatAvgValue reads the part before "+-" for the
      /// average and the part after it, with its trailing '%', for the uncertainty.
      /// </summary>
      private string m_AvgValueFormat;
      private ReportData m_data;
      /// <summary>
      /// When non-empty, Substitute runs every source string through LineReplacer with this key
      /// before scanning.
      /// </summary>
      private string m_DefLineKey;
      /// <summary>
      /// Source of line, table, calculation, common and period results used by the macro handlers.
      /// </summary>
      private ReportDocument m_repDoc;

      /// <summary>
      /// args[0] is the macro name and the remaining items are the trimmed argument strings
      /// produced by GetMethodArgs.
      /// </summary>
      delegate string MacroMethod(params object[] args);
      /// <summary>
      /// States of the scanner in Substitute: copying plain text, collecting a macro, or finished.
      /// </summary>
      enum State { ParseText, ParseVariable, End };

      /// <summary>
      /// Raised after a Plant or Property row changes, so holders know earlier substitutions may be
      /// out of date.
      /// </summary>
      internal event EventHandler MacrosResultsChanged;
      #region mít schváně public
      /// <summary>
      /// Starts with caching on, the current culture and the default formats; data change events
      /// are not attached until SubscribeEvents is called.
      /// </summary>
      public MacroText(PlantDocument doc, ReportData data)
      {
         m_PlantDoc = doc;
         m_data = data;
         m_repDoc = new ReportDocument(doc, data);
         m_isCachingEnabled = true;
         m_cache = new Dictionary<string, string>();
         m_Culture = CultureInfo.CurrentCulture;
         m_NumberFormat = "#,0.##";
         m_AvgValueFormat = "#,0.##+-0.%";
         BuildMacroList();
      }

      /// <summary>
      /// Add throws on a repeated key, so each macro name may appear only once here.
      /// </summary>
      private void BuildMacroList()
      {
         m_MacroList = new Dictionary<string, MacroMethod>();
         m_MacroList.Add("Property.Name", new MacroMethod(GetPropertyInfo));
         m_MacroList.Add("Property.Description", new MacroMethod(GetPropertyInfo));
         m_MacroList.Add("Property.Value", new MacroMethod(GetPropertyInfo));
         m_MacroList.Add("Property.Unit", new MacroMethod(GetPropertyInfo));
         m_MacroList.Add("Param.Name", new MacroMethod(GetParamInfo));
         m_MacroList.Add("Param.Description", new MacroMethod(GetParamInfo));
         m_MacroList.Add("Param.IsOptional", new MacroMethod(GetParamInfo));
         m_MacroList.Add("Param.UseDefValue", new MacroMethod(GetParamInfo));
         m_MacroList.Add("Param.Unit", new MacroMethod(GetParamInfo));
         m_MacroList.Add("Param.MinValue", new MacroMethod(GetParamInfo));
         m_MacroList.Add("Param.MaxValue", new MacroMethod(GetParamInfo));
         m_MacroList.Add("Param.DefValue", new MacroMethod(GetParamInfo));
         m_MacroList.Add("Param.DefUncert", new MacroMethod(GetParamInfo));
         m_MacroList.Add("Param.DefUncertPercent", new MacroMethod(GetParamInfo));
         m_MacroList.Add("Line.Calc", new MacroMethod(GetLineCalcInfo));
         m_MacroList.Add("Line.NLDR", new MacroMethod(GetLineNldrInfo));
         m_MacroList.Add("Line.Table1", new MacroMethod(GetLineTableInfo));
         m_MacroList.Add("Line.Table2", new MacroMethod(GetLineTableInfo));
         m_MacroList.Add("Line.Table3", new MacroMethod(GetLineTableInfo));
         m_MacroList.Add("Line.Table4", new MacroMethod(GetLineTableInfo));
         m_MacroList.Add("Line.Table5", new MacroMethod(GetLineTableInfo));
         m_MacroList.Add("Line.Common", new MacroMethod(GetLineCommonInfo));
         m_MacroList.Add("Plant.Common", new MacroMethod(GetPlantInfo));
         m_MacroList.Add("Plant.Period", new MacroMethod(GetPlantPeriodInfo));
         m_MacroList.Add("Plant.PeriodFirst", new MacroMethod(GetPlantPeriodInfo));
         m_MacroList.Add("Plant.PeriodLast", new MacroMethod(GetPlantPeriodInfo));
      }

      // Gets or sets wheter macro results values should be cached
      public bool IsCachingEnabled
      {
         get
         {
            return m_isCachingEnabled;
         }
         set
         {
            // Clearing on every switch matters because change handlers only clear while caching is
            // on; without it, entries from before caching was turned off could survive changes
            // made while it was off.
            if (m_isCachingEnabled != value)
            {
               ClearCache();
               m_isCachingEnabled = value;
            }
         }
      }

      // Gets or sets current culture used in formating numbers
      public CultureInfo Culture
      {
         get
         {
            return m_Culture;
         }
         set
         {
            if (value == null)
               throw new ArgumentException("'Culture' - Null values are not allowed!", "value");
            // Cached strings were formatted with the old culture, so they are dropped when it
            // changes.
            if (m_Culture != value)
            {
               m_Culture = value;
               ClearCache();
            }
         }
      }

      // Gets or sets default number format used in formating numbers
      public string NumberFormat
      {
         get
         {
            return m_NumberFormat;
         }
         set
         {
            if (value == null)
               throw new ArgumentException("'NumberFormat' Null values are not allowed!", "value");
            // Cached strings used the old format, so they are dropped on change.
            if (m_NumberFormat != value)
            {
               m_NumberFormat = value;
               ClearCache();
            }
         }
      }

      /// <summary>
      /// Setting this does not clear the cache; cache keys are the macro text as it reads after
      /// LineReplacer has run with this key.
      /// </summary>
      public string DefaultOvenLineKey {
         get { return m_DefLineKey; }
         set { m_DefLineKey = value; }
      }
      #endregion
      
      // Clear results cache
      public void ClearCache()
      {
         m_cache.Clear();
      }

      /// <summary>
      /// Substitute all macro texts in the string with actualy values
      /// </summary>
      public string Substitute(string sSource)
      {
         // Null and empty input are returned unchanged.
         if (String.IsNullOrEmpty(sSource))
            return sSource;

         // This runs before scanning, so macros are looked up and cached by their text after the
         // replacement.
         if (!String.IsNullOrEmpty(m_DefLineKey))
            sSource = LineReplacer.Replace(sSource, m_DefLineKey);

         StringBuilder sb = new StringBuilder(sSource.Length);
         State state = State.ParseText;
         int pos = 0;
         // Each state handler advances pos and returns the next state, and the loop stops once a
         // handler reaches the end of the input. Example: "a@@b" gives "a@b", and
         // "T=@Param.Name(P)@" gives "T=" followed by that parameter's name.
         while (state != State.End)
         {
            switch (state)
            {
               case State.ParseText:
                  state = ParseTextCase(ref sSource, sb, ref pos);
                  break;
               case State.ParseVariable:
                  state = ParseVariableCase(ref sSource, sb, ref pos);
                  break;
               default:
                  break;
            }
         }
         return sb.ToString();
      }

      // Subscribe and unscribe from data change events
      internal void SubscribeEvents()
      {
         // Each call attaches the handler again, so calls must be paired with UnSubscribeEvents.
         m_PlantDoc.Plant.RowChanged += PlanDocChangeHandler;
         m_PlantDoc.Property.RowChanged += PlanDocChangeHandler;
      }

      internal void UnSubscribeEvents()
      {
         m_PlantDoc.Plant.RowChanged -= PlanDocChangeHandler;
         m_PlantDoc.Property.RowChanged -= PlanDocChangeHandler;
      }

      private void PlanDocChangeHandler(object sender, EventArgs e)
      {
         ResetMakroResults();
      }

      private void FireMacrosResultsChanged()
      {
         if (MacrosResultsChanged != null)
            MacrosResultsChanged(this, new EventArgs());
      }

      private void ResetMakroResults()
      {
         if (m_isCachingEnabled)
            ClearCache();
         FireMacrosResultsChanged();
      }

      /// <summary>
      /// Copies characters up to the next token, which is consumed but not written; pos is left
      /// just past it.
      /// </summary>
      private State ParseTextCase(ref string sSource, StringBuilder sb, ref int pos)
      {
         while (pos < sSource.Length)
         {
            char c = sSource[pos++];
            if (c == MacroToken)
               return State.ParseVariable;
            sb.Append(c);
         }
         return State.End;
      }

      private State ParseVariableCase(ref string sSource, StringBuilder sb, ref int pos)
      {
         string sVar = String.Empty;
         while (pos < sSource.Length)
         {
            char c = sSource[pos++];
            if (c == MacroToken)
            {
               if (sVar.Length > 0)
               {
                  // Only the macro's result is written; both tokens are consumed.
                  sb.Append(ExecuteMacroText(sVar));
               }
               else
               {
                  sb.Append(c);
               }
               return State.ParseText;
            }
            else
            {
               sVar = sVar + c;
            }
         }
         if (sVar.Length > 0)
            sb.Append(sVar);
         return State.End;
      }

      private string ExecuteMacroText(string text)
      {

         object[] arrArgs = GetMethodArgs(text);
         string proc = (string)arrArgs[0];
         // The cache is checked by full text before the name is looked up. Only successful results
         // are stored, so a macro that fails runs again on the next call.
         if (m_isCachingEnabled && m_cache.ContainsKey(text))
            return m_cache[text];
         if (m_MacroList.ContainsKey(proc))
         {
            try
            {
               string res = m_MacroList[proc](arrArgs);
               if (m_isCachingEnabled)
                  m_cache.Add(text, res);
               return res;
            }
            catch (Exception ex)
            {
               FWTrace.TraceException(ex, "Error executing macro: " + text);
               // An exception from a handler is traced and replaced by a fixed error text, so
               // substitution of the rest of the string continues.
               return Properties.Resources.MacroErrorResult;
            }
         }
         else
            return MacroToken + text + MacroToken;
      }
      
      /// <summary>
      /// Turns "Name(a, b)" into {"Name", "a", "b"}: the name is the trimmed text before the first
      /// '(', and the arguments come from StringUtil.SplitArguments over the text up to the last
      /// ')', each trimmed.
      /// </summary>
      private object[] GetMethodArgs(string macroText)
      {
         List<object> arrArgs = new List<object>();
         int idxParOpen = macroText.IndexOf('(');
         int idxParClose = macroText.LastIndexOf(')');
         // Text with no '(', a '(' at index 0, or no ')' after the '(' becomes a bare name with no
         // arguments; every handler then returns an empty string because each needs at least one
         // argument.
         if ((idxParOpen > 0) && (idxParClose > idxParOpen))
         {
            arrArgs.Add(macroText.Substring(0, idxParOpen).Trim());
            foreach (string s in StringUtil.SplitArguments(macroText.Substring(idxParOpen + 1, idxParClose - idxParOpen - 1)))
               arrArgs.Add(s.Trim());
         }
         else
            arrArgs.Add(macroText.Trim());
         return arrArgs.ToArray();
      }

      // Argumnets if not provided return empty strings
      private string GetPropertyInfo(params object[] args)
      {
         // Arguments are (propKey, compKey, format, default). The default is returned when no row
         // is found or when the requested field is null.
         string method = (string)args[0];
         string propKey = string.Empty;
         string compKey = string.Empty;
         string format = string.Empty;
         string defVal = string.Empty;
         if (args.Length < 2)
            return String.Empty;
         if ((args.Length > 1) && (args[1] is string))
            propKey = (string)args[1];
         if ((args.Length > 2) && (args[2] is string))
            compKey = (string)args[2];
         if ((args.Length > 3) && (args[3] is string))
           format = (string)args[3];
         if ((args.Length > 4) && (args[4] is string))
            defVal = (string)args[4];

         // With an empty compKey the property is looked up on the plant itself, otherwise on the
         // component that GetComponentId finds.
         PlantData.PropertyRow row = GetPropertyRow(propKey, compKey);
         if (row == null)
            return defVal;
         if (method == "Property.Name")
            return row.Name;
         if ((method == "Property.Description") && !row.IsDescriptionNull())
            return row.Description;
         if ((method == "Property.Unit") && !row.IsPropUnitNull())
            return row.PropUnit;
         if ((method == "Property.Value") && !row.IsPropValueNull())
         {
            object typedValue = row.GetTypedValue();
            // With format "AsText", a selection value serves as a zero-based index into the
            // '|'-separated SelectionList, e.g. value 1 over "Low|Mid|High" gives "Mid".
            if (row.IsSelection && (typedValue is int) && String.Equals(format, "AsText", StringComparison.InvariantCultureIgnoreCase))
               return row.SelectionList.Split('|')[(int)typedValue]; // in such rows value is stored as numerical index
            // Numeric types use the given format or m_NumberFormat, formatted in m_Culture.
            if (typedValue is float)
               return ((float)typedValue).ToString(format.Length > 0 ? format : m_NumberFormat, m_Culture);
            if (typedValue is double)
               return ((double)typedValue).ToString(format.Length > 0 ? format : m_NumberFormat, m_Culture);
            if (typedValue is int)
               return ((int)typedValue).ToString(format.Length > 0 ? format : m_NumberFormat, m_Culture);
            if (typedValue is long)
               return ((long)typedValue).ToString(format.Length > 0 ? format : m_NumberFormat, m_Culture);
            // Other values go through string.Format with PropValue as argument {0}, e.g. format
            // "[{0}]". A bad format is traced and the raw PropValue is returned instead.
            if (format.Length > 0)
            {
               try
               {
                  return string.Format(format, row.PropValue);
               }
               catch (Exception ex)
               {
                  FWTrace.TraceException(ex, string.Format(Properties.Resources.ErrorInFormat, format));
               }
            }
            return row.PropValue;
         }
         return defVal;
      }

      /// <summary>
      /// Arguments are (paramKey, compKey, format, nanText). A missing row gives an empty string,
      /// and the last argument is only used in place of a null numeric field. For the two flags,
      /// format "a|b" yields a for false and b for true.
      /// </summary>
      private string GetParamInfo(params object[] args)
      {
         string proc = (string)args[0];
         string paramKey = String.Empty;
         string compKey = String.Empty;
         string format = String.Empty;
         string defVal = String.Empty;

         if (args.Length < 2)
            return String.Empty;
         if ((args.Length > 1) && (args[1] is string))
            paramKey = (string)args[1];
         if ((args.Length > 2) && (args[2] is string))
            compKey = (string)args[2];
         if ((args.Length > 3) && (args[3] is string))
            format = (string)args[3];
         if ((args.Length > 4) && (args[4] is string))
            defVal = (string)args[4];
         
         PlantData.ParamRow row = GetParamRow(paramKey, compKey);
         if (row == null)
            return String.Empty;
         if (proc == "Param.Name")
            return row.Name;
         if (proc == "Param.Description")
            return (!(row.IsDescriptionNull())) ? row.Description : String.Empty;
         if (proc == "Param.Unit")
            return (!(row.IsParamUnitNull())) ? row.ParamUnit : String.Empty;
         if (proc == "Param.IsOptional")
            return FormatBoolean(row.IsOptional, format);
         if (proc == "Param.UseDefValue")
            return FormatBoolean(row.UseDefValue, format);
         // Null numeric fields become NaN so FormatNumeric prints the caller's text in their
         // place; unknown names end here with an empty string.
         double val;
         if (proc == "Param.MinValue")
            val = row.IsMinValueNull() ? double.NaN : row.MinValue;
         else if (proc == "Param.MaxValue")
            val = row.IsMaxValueNull() ? double.NaN : row.MaxValue;
         else if (proc == "Param.DefValue")
            val = row.IsDefValueNull() ? double.NaN : row.DefValue;
         else if (proc == "Param.DefUncert")
            val = row.IsDefUncertNull() ? double.NaN : row.DefUncert;
         else if (proc == "Param.DefUncertPercent")
            val = row.IsDefUncertPercentNull() ? double.NaN : row.DefUncertPercent;
         else
            return String.Empty;
         return FormatNumeric(val, format, defVal);
      }

      /// <summary>
      /// Without a component key the lookup uses component id 1. A key that matches no component
      /// returns null, and each miss is traced as a warning.
      /// </summary>
      private PlantData.ParamRow GetParamRow(string paramKey, string compKey)
      {
         PlantData.ParamRow row;
         int compId = String.IsNullOrEmpty(compKey) ? 1 : GetComponentId(compKey);
         if (compId < 0)
         {
            FWTrace.TraceWarning(String.Format(Properties.Resources.NoComponentWithKey, compKey));
            return null;
         }
         row = m_PlantDoc.Param.FindByPrimaryKeys(paramKey, compId);
         if (row == null)
         {
            if (!String.IsNullOrEmpty(compKey))
               FWTrace.TraceWarning(String.Format(Properties.Resources.NoParamOfComponent, compKey, paramKey));
            else
               FWTrace.TraceWarning(String.Format(Properties.Resources.NoPlantParamWithKey, paramKey));
         }
         return row;
      }

      private PlantData.PropertyRow GetPropertyRow(string propKey, string compKey)
      {
         PlantData.PropertyRow row;
         if (!String.IsNullOrEmpty(compKey))
         {
            int compId = GetComponentId(compKey);
            if (compId < 0)
            {
               FWTrace.TraceWarning(String.Format(Properties.Resources.NoComponentWithKey, compKey));
               return null;
            }
            row = m_PlantDoc.Property.GetByComponentKey(compId, propKey);
            if (row == null)
               FWTrace.TraceWarning(String.Format(Properties.Resources.NoPropOfComponent, compKey, propKey));
         }
         else
         {
            row = m_PlantDoc.Property.GetByPlantKey(m_PlantDoc.ThePlant.PlantGuid, propKey);
            if (row == null)
               FWTrace.TraceWarning(String.Format(Properties.Resources.NoPlantPropWithKey, propKey));
         }
         return row;
      }

      /// <summary>
      /// Finds the component whose 'Key' property equals compKey. Single quotes are doubled so the
      /// key can sit inside the DataTable.Select string literal, e.g. A'B becomes 'A''B'. With
      /// several matches a warning is traced and the first row's component is used; with none, -1
      /// is returned.
      /// </summary>
      private int GetComponentId(string compKey)
      {
         string sFilter = string.Format("(PropertyKey = 'Key') AND (NOT (ComponentId IS NULL)) AND (PropValue = '{0}')", compKey == null ? compKey : compKey.Replace("'", "''"));
         PlantData.PropertyRow[] arrPropRows = (PlantData.PropertyRow[])m_PlantDoc.Property.Select(sFilter);
         if (arrPropRows.Length > 1)
            FWTrace.TraceWarning(String.Format(Properties.Resources.PlantPropKeyNotUnique, compKey));
         if (arrPropRows.Length == 0)
            return -1;
         return arrPropRows[0].ComponentId;
      }

      /// <summary>
      /// Format "Off|On" yields "On" for true and "Off" for false. The split keeps at most two
      /// parts, so "a|b|c" yields "b|c" for true.
      /// </summary>
      private string FormatBoolean(bool b, string fmt)
      {
         if (!String.IsNullOrEmpty(fmt) && (fmt.IndexOf('|') >= 0))
            return fmt.Split(new char[] { '|' }, 2)[b ? 1 : 0];
         return b ? TrueText : FalseText;
      }

      /// <summary>
      /// NaN is replaced by the caller's text, which may be empty; an empty format falls back to
      /// m_NumberFormat.
      /// </summary>
      private string FormatNumeric(double d, string fmt, string nan)
      {
         return double.IsNaN(d) ? nan : d.ToString(String.IsNullOrEmpty(fmt) ? m_NumberFormat : fmt, m_Culture);
      }

      /// <summary>
      /// Writes the average, then '±' and the uncertainty. An empty part before "+-" suppresses the
      /// average, and a format without "+-" suppresses the uncertainty. The uncertainty is also
      /// skipped when it is null or the average is NaN.
      /// </summary>
      private string FormatAvgValue(AvgValue val, string fmt,  string nanText)
      {
         StringBuilder sb = new StringBuilder();

         if (String.IsNullOrEmpty(fmt))
            fmt = m_AvgValueFormat;
         string[] arrFmt = fmt.Split(new string[] { FormatUncertSepertor }, 2, StringSplitOptions.None);
         if ((arrFmt.Length > 0) && (arrFmt[0].Trim().Length > 0))
            sb.Append(FormatNumeric(val.Avg, arrFmt[0], nanText));
         if ((arrFmt.Length > 1) && !val.IsUncertNull && !double.IsNaN(val.Avg))
         {
            string uncFmt = arrFmt[1];
            double uncVal = val.Uncert;
            // A trailing '%' makes the uncertainty relative: with average 12.5 and uncertainty 0.5
            // the value formatted is 0.04, which the % specifier shows as a percentage. With
            // average 0 the '%' is removed and the absolute uncertainty is printed, which avoids
            // dividing by zero.
            if (uncFmt.EndsWith("%"))
            {
               if (val.Avg == 0)
                  uncFmt = uncFmt.Substring(0, uncFmt.Length - 1);
               else
                  uncVal /= val.Avg;
            }
            // The separator appears only when an average was written before it.
            if (sb.Length > 0)
               sb.Append(UncertSeperatorChar);
            sb.Append(FormatNumeric(uncVal, uncFmt, nanText));
         }
         return sb.ToString();
      }

      /// <summary>
      /// Parsed with the invariant culture, so "0.001" reads the same whatever m_Culture is;
      /// missing or unparsable text gives 1.0.
      /// </summary>
      private double GetScale(string sScale)
      {
         double scale;
         if (!String.IsNullOrEmpty(sScale) && double.TryParse(sScale, NumberStyles.Any, CultureInfo.InvariantCulture, out scale))
            return scale;
         return 1.0;
      }

      /// <summary>
      /// Arguments are (lineKey, calcKey, row, format, nanText, scale), and the line and
      /// calculation keys are required. The uncertainty is read as a second result whose key is
      /// calcKey with "_u" appended, e.g. "T" and "T_u". Both values are scaled before formatting.
      /// </summary>
      private string GetLineCalcInfo(params object[] args)
      {
         string method = (string)args[0];
         string lineKey = String.Empty;
         string calcKey = String.Empty;
         string row = String.Empty;
         string fmt = String.Empty;
         string nanText = String.Empty;
         string sScale = String.Empty;
         if (args.Length < 3)
            return String.Empty;
         if ((args.Length > 1) && (args[1] is string))
            lineKey = (string)args[1];
         if ((args.Length > 2) && (args[2] is string))
            calcKey = (string)args[2];
         if ((args.Length > 3) && (args[3] is string))
            row = (string)args[3];
         if ((args.Length > 4) && (args[4] is string))
            fmt = (string)args[4];
         if ((args.Length > 5) && (args[5] is string))
            nanText = (string)args[5];
         if ((args.Length > 6) && (args[6] is string))
            sScale = (string)args[6];

         // An empty row argument means row 0; non-numeric text gives -1 and traces an error.
         int nRow = ParseRowOrCol(row);
         if (String.IsNullOrEmpty(fmt))
            fmt = m_AvgValueFormat;
         double scale = GetScale(sScale);

         AvgValue val = new AvgValue();
         val.Avg = m_repDoc.GetCalcResult(lineKey, calcKey, nRow) * scale;
         val.Uncert = m_repDoc.GetCalcResult(lineKey, calcKey + "_u", nRow) * scale;
         return FormatAvgValue(val, fmt, nanText);
      }

      /// <summary>
      /// Uses the same argument order and "_u" uncertainty lookup as GetLineCalcInfo, reading the
      /// values through GetNldrResult.
      /// </summary>
      private string GetLineNldrInfo(params object[] args)
      {
         string method = (string)args[0];
         string lineKey = String.Empty;
         string nldrKey = String.Empty;
         string row = String.Empty;
         string fmt = String.Empty;
         string nanText = String.Empty;
         string sScale = String.Empty;
         if (args.Length < 3)
            return String.Empty;
         if ((args.Length > 1) && (args[1] is string))
            lineKey = (string)args[1];
         if ((args.Length > 2) && (args[2] is string))
            nldrKey = (string)args[2];
         if ((args.Length > 3) && (args[3] is string))
            row = (string)args[3];
         if ((args.Length > 4) && (args[4] is string))
            fmt = (string)args[4];
         if ((args.Length > 5) && (args[5] is string))
            nanText = (string)args[5];
         if ((args.Length > 6) && (args[6] is string))
            sScale = (string)args[6];

         int nRow = ParseRowOrCol(row);
         if (String.IsNullOrEmpty(fmt))
            fmt = m_AvgValueFormat;
         double scale = GetScale(sScale);

         AvgValue val = new AvgValue();
         val.Avg = m_repDoc.GetNldrResult(lineKey, nldrKey, nRow) * scale;
         val.Uncert = m_repDoc.GetNldrResult(lineKey, nldrKey + "_u", nRow) * scale;
         return FormatAvgValue(val, fmt, nanText);
      }

      /// <summary>
      /// Returns one number without uncertainty. The table selector comes from the macro name
      /// itself, so "Line.Table3" becomes "Table3". An empty format falls back to m_NumberFormat
      /// rather than to the average-value format.
      /// </summary>
      private string GetLineTableInfo(params object[] args)
      {
         string method = (string)args[0];
         string lineKey = String.Empty;
         string tableKey = String.Empty;
         string row = String.Empty;
         string fmt = String.Empty;
         string nanText = String.Empty;
         string sScale = String.Empty;
         if (args.Length < 3)
            return String.Empty;
         if ((args.Length > 1) && (args[1] is string))
            lineKey = (string)args[1];
         if ((args.Length > 2) && (args[2] is string))
            tableKey = (string)args[2];
         if ((args.Length > 3) && (args[3] is string))
            row = (string)args[3];
         if ((args.Length > 4) && (args[4] is string))
            fmt = (string)args[4];
         if ((args.Length > 5) && (args[5] is string))
            nanText = (string)args[5];
         if ((args.Length > 6) && (args[6] is string))
            sScale = (string)args[6];

         int nRow = ParseRowOrCol(row);
         string sTabKey = method.Substring("Line.".Length);

         double val = m_repDoc.GetTableResult(sTabKey, lineKey, tableKey, nRow);
         val *= GetScale(sScale);
         return FormatNumeric(val, fmt, nanText);
      }

      /// <summary>
      /// Arguments are (lineKey, propKey, format, nanText, scale), with no row argument, and only
      /// the line key is required. An empty format is passed on and replaced with m_AvgValueFormat
      /// inside FormatAvgValue.
      /// </summary>
      private string GetLineCommonInfo(params object[] args)
      {
         string method = (string)args[0];
         string lineKey = String.Empty;
         string propKey = String.Empty;
         string fmt =  String.Empty;
         string nanText =  String.Empty;
         string sScale = String.Empty;
         if (args.Length < 2)
            return String.Empty;
         if ((args.Length > 1) && (args[1] is string))
            lineKey = (string)args[1];
         if ((args.Length > 2) && (args[2] is string))
            propKey = (string)args[2];
         if ((args.Length > 3) && (args[3] is string))
            fmt = (string)args[3];
         if ((args.Length > 4) && (args[4] is string))
            nanText = (string)args[4];
         if ((args.Length > 5) && (args[5] is string))
            sScale = (string)args[5];

         AvgValue val = m_repDoc.GetCommonResult(lineKey, propKey);
         double scale = GetScale(sScale);
         // Average and uncertainty are scaled by the same factor, so a relative '%' uncertainty is
         // unchanged by scaling.
         val.Avg *= scale;
         val.Uncert *= scale;
         return FormatAvgValue(val, fmt, nanText);
      }

      /// <summary>
      /// Arguments are (calcKey, format, nanText, scale), and the value is read through the
      /// single-key GetCommonResult overload.
      /// </summary>
      private string GetPlantInfo(params object[] args)
      {
         string method = (string)args[0];
         string calcKey = String.Empty;
         string fmt = String.Empty;
         string nanText = String.Empty;
         string sScale = String.Empty;
         if (args.Length < 2)
            return String.Empty;
         if ((args.Length > 1) && (args[1] is string))
            calcKey = (string)args[1];
         if ((args.Length > 2) && (args[2] is string))
            fmt = (string)args[2];
         if ((args.Length > 3) && (args[3] is string))
            nanText = (string)args[3];
         if ((args.Length > 4) && (args[4] is string))
            sScale = (string)args[4];

         if (String.IsNullOrEmpty(fmt))
            fmt = m_AvgValueFormat;  

         AvgValue val = m_repDoc.GetCommonResult(calcKey);
         double scale = GetScale(sScale);
         val.Avg *= scale;
         val.Uncert *= scale;
         return FormatAvgValue(val, fmt, nanText);
      }

      /// <summary>
      /// Arguments are (periodKey, dateFormat, nanText). An unknown period key returns nanText, and
      /// the date format defaults to "MM-yyyy".
      /// </summary>
      private string GetPlantPeriodInfo(params object[] args)
      {
         string method = (string)args[0];
         string sKeyPeriod = string.Empty;
         string sFormat = string.Empty;
         string sNanText = string.Empty;

         if (args.Length < 2)
            return String.Empty;
         if ((args.Length > 1) && (args[1] is string))
            sKeyPeriod = (string)args[1];
         if ((args.Length > 2) && (args[2] is string))
            sFormat = (string)args[2];
         if ((args.Length > 3) && (args[3] is string))
            sNanText = (string)args[3];

         ReportPlantData.PeriodRow row = m_repDoc.ReportData.Plant.Period.FindByKey(sKeyPeriod);
         if (row == null)
            return sNanText;

         if (String.IsNullOrEmpty(sFormat))
            sFormat = "MM-yyyy";


         // Names are compared ignoring case. LastDay is moved back one second before formatting,
         // so a LastDay at midnight prints as the day before.
         if (0 == String.Compare(method, "Plant.Period", true))
            return String.Format("{0} - {1}", row.FirstDay.ToString(sFormat),
               row.LastDay.AddSeconds(-1).ToString(sFormat));
         if (0 == String.Compare(method, "Plant.PeriodFirst", true))
            return row.FirstDay.ToString(sFormat);
         if (0 == String.Compare(method, "Plant.PeriodLast", true))
            return row.LastDay.AddSeconds(-1).ToString(sFormat);

         return sNanText;
      }

      /// <summary>
      /// Empty text means row 0; int.TryParse parses with the current culture.
      /// </summary>
      private int ParseRowOrCol(string sRow)
      {
         int row;
         if (string.IsNullOrEmpty(sRow))
            return 0;
         if (int.TryParse(sRow, out row))
            return row;
         FWTrace.TraceError("Argument 'row' must be an integer ('{0}')", sRow);
         return -1;
      }
   }
}
