/*
 * Expands {LineKey}, {LineNum} and {LineNum+n} or {LineNum-n} placeholders for one line key,
 * taking the number as the key minus its first two characters. Replace creates a per-call instance
 * whose Evaluate method is the regex callback.
 */
using System;
using System.Text.RegularExpressions;
using Obrotro.Framework;

namespace Jaldeto.Reports
{
    internal class LineReplacer
    {
        private string lineKey;
        private string lineNum;

        public LineReplacer(string lineKey, string lineNum)
        {
            this.lineKey = lineKey;
            this.lineNum = lineNum;
        }

        private string Evaluate(System.Text.RegularExpressions.Match m)
        {
            if (m.Value == "{LineKey}")
                return lineKey;
            if (m.Value == "{LineNum}")
                return lineNum;

            // Handles the offset form: key "OL3" with "{LineNum+1}" gives 3 + 1 = 4. If either
            // part fails to parse, the placeholder is returned unchanged.
            if (m.Groups.Count == 3 && m.Groups[1].Value.StartsWith("Num"))
            {
                int offs, num;
                string sOffs = m.Groups[2].Value;
                if (int.TryParse(lineNum, out num) && int.TryParse(sOffs, out offs))
                {
                    return (num + offs).ToString();
                }
            }

            return m.Value;
        }

        public static string Replace(string template, string lineKey)
        {
            if (String.IsNullOrEmpty(lineKey))
                return template;

            // A key of two characters or fewer yields an empty number, so offset placeholders stay
            // unexpanded.
            string strLineNum = lineKey.Length > 2 ? lineKey.Substring(2) : string.Empty;

            string strRegEx = @"\{Line(Key|Num([+-]\d+)*)\}";
            RegexOptions options = RegexOptions.Multiline | RegexOptions.IgnorePatternWhitespace;
            Regex re = new Regex(strRegEx, options);
            return re.Replace(template, new MatchEvaluator(new LineReplacer(lineKey, strLineNum).Evaluate));
        }
    }
}
