/*
 * Turns a plant document's calculation code into a running calculator. The user code, the
 * constants and per-variable accessors are spliced into a class template, compiled in memory with
 * the C# CodeDom provider, and the generated Calculator class is instantiated. Compile errors are
 * gathered, together with the numbered generated source, into one CompilerException.
 * BuildSourceCode returns the same generated text without compiling it.
 */
using System;
using System.IO;
using System.Text;
using System.Reflection;
using System.CodeDom.Compiler;

using Microsoft.CSharp;
using static Jaldeto.Common.PlantData;

namespace Jaldeto.Facade.Calculation
{
#region Compiler    
    public class CompilerException : Exception
    {
        public CompilerException(string message)
          : base(message)
        {
        }
    }

    public static class Compiler
    {
        /// <summary>
        /// doc feeds the user code and is also passed to the generated constructor together with
        /// useChachedValues; the template hands both on to CalculatorBase.
        /// </summary>
        public static CalculatorBase GetCalculator(PlantDocument doc, bool useChachedValues)
        {
            string sourceCode = BuildSourceCodeIntern(doc);
            CSharpCodeProvider compiler = new CSharpCodeProvider();
            CompilerParameters param = new CompilerParameters();
            // With GenerateInMemory no assembly file is written, so the compiled type is reached
            // only through res.CompiledAssembly.
            param.GenerateInMemory = true;

            // The referenced Jaldeto and math assemblies must sit in the same directory as this
            // assembly, or compilation fails to resolve them.
            string assemblyPath = GetAssemblyPath() + @"\";

            // System assemblies are named bare and found by the compiler; the four others get full
            // paths built from this assembly's directory.
            param.ReferencedAssemblies.Add("System.dll");
            param.ReferencedAssemblies.Add("System.Xml.dll");
            param.ReferencedAssemblies.Add("System.Data.dll");
            param.ReferencedAssemblies.Add(assemblyPath + "Jaldeto.Facade.dll");
            param.ReferencedAssemblies.Add(assemblyPath + "Jaldeto.Common.dll");
            param.ReferencedAssemblies.Add(assemblyPath + "Obrotro.Math.dll");
            param.ReferencedAssemblies.Add(assemblyPath + "MathNet.Iridium.dll");

            CompilerResults res = compiler.CompileAssemblyFromSource(param, sourceCode);

            // Only real errors stop here, but the loop below lists every entry in res.Errors,
            // warnings included.
            if (res.Errors.HasErrors)
            {
                StringBuilder sb = new StringBuilder();

                sb.AppendLine();
                sb.AppendLine("Fehler beim Überesetzen des Quellcodes");
                sb.AppendLine("======================================");

                foreach (CompilerError err in res.Errors)
                {
                    sb.AppendFormat("Zeile,Spalte: {0},{1} -> {2}", err.Line, err.Column, err.ErrorText).AppendLine();
                }

                sb.AppendLine();
                sb.AppendLine("Quellcode der generierten Klasse");
                sb.AppendLine("================================");

                // AddLineNumbers counts the lines of the same string that was compiled, so its
                // numbers line up with the Zeile values listed above.
                sb.AppendLine(AddLineNumbers(sourceCode));

                throw new CompilerException(sb.ToString());
            }

            // GetType with true throws if the template's namespace or class name no longer
            // matches. The argument array must fit the template constructor's (PlantDocument,
            // bool) signature, or CreateInstance throws.
            return (CalculatorBase)Activator.CreateInstance(
                res.CompiledAssembly.GetType("Jaldeto.Facade.Calculation.Calculator", true), 
                new object[] { doc, useChachedValues });
        }

        private static string BuildSourceCodeIntern(PlantDocument doc)
        {
            // The placeholders sit at column 0 in the template, so each generator is called with
            // indent level 2, which is 8 spaces, to land inside the class body.
            return _classTemplate
                .Replace("/*Constants*/", Constants.Current.BuildSourceCode(2))
                .Replace("/*Variables*/", BuildVarProperties(2))
                .Replace("/*UserCode*/", BuildUserCode(doc, 2));
        }

        public static string BuildSourceCode(PlantDocument doc)
        {
            return BuildSourceCodeIntern(doc);
        }

        /// <summary>
        /// Rows from ParamTemplate become read-only accessors and rows from ResultTemplate
        /// read-write ones, so generated user code can assign only to results. The parameter
        /// properties come first in the output.
        /// </summary>
        public static string BuildVarProperties(int indent)
        {
            // indent counts levels of four spaces: level 2 gives 8 spaces for declarations and 12
            // for accessor bodies.
            string tabs = new string(' ', indent * 4);
            string tabs1 = new string(' ', (indent + 1) * 4);

            StringBuilder sb = new StringBuilder();

            foreach (ParamRow row in ParamTemplate.Current.ParamTable.Rows)
            {
                AddVariableAccess(sb, row, true, tabs, tabs1);
            }

            foreach (ParamRow row in ResultTemplate.Current.ParamTable.Rows)
            {
                AddVariableAccess(sb, row, false, tabs, tabs1);
            }

            return sb.ToString();
        }

        private static void AddVariableAccess(
            StringBuilder sb, ParamRow row, bool readOnly, 
            string tabs, string tabs1)
        {
            // The trimmed key serves both as the C# identifier and as the lookup string, so keys
            // must be valid identifiers and unique across both templates for the class to compile.
            // Example: key " T1 " yields properties T1, T1_u and V_T1, each reading m_Vars["T1"].
            string paramKey = row.ParamKey.Trim();

            sb.Append(tabs).AppendLine(@"/// <summary>");
            sb.Append(tabs).AppendFormat(@"/// Zugriff auf Mittelwert von '{0}'", row.Name).AppendLine();
            sb.Append(tabs).AppendLine(@"/// </summary>");

            sb.AppendFormat("{0}private double {1}", tabs, paramKey).AppendLine();
            // Doubled braces in these format strings emit single literal braces into the generated
            // code.
            sb.AppendFormat("{0}{{", tabs).AppendLine();
            sb.AppendFormat("{0}get {{ return m_Vars[\"{1}\"].Value.Avg; }}", tabs1, paramKey).AppendLine();
            if (!readOnly)
            {
                sb.AppendFormat("{0}set {{ m_Vars[\"{1}\"].Value.Avg = value; }}", tabs1, paramKey).AppendLine();
            }
            sb.AppendFormat("{0}}}", tabs).AppendLine();
            sb.AppendLine();

            sb.Append(tabs).AppendLine(@"/// <summary>");
            sb.Append(tabs).AppendFormat(@"/// Zugriff auf Unsicherheit von '{0}'", row.Name).AppendLine();
            sb.Append(tabs).AppendLine(@"/// </summary>");

            sb.AppendFormat("{0}private double {1}_u", tabs, paramKey).AppendLine();
            sb.AppendFormat("{0}{{", tabs).AppendLine();
            sb.AppendFormat("{0}get {{ return m_Vars[\"{1}\"].Value.Uncert; }}", tabs1, paramKey).AppendLine();
            if (!readOnly)
            {
                sb.AppendFormat("{0}set {{ m_Vars[\"{1}\"].Value.Uncert = value; }}", tabs1, paramKey).AppendLine();
            }
            sb.AppendFormat("{0}}}", tabs).AppendLine();
            sb.AppendLine();

            sb.Append(tabs).AppendLine(@"/// <summary>");
            sb.Append(tabs).AppendFormat(@"/// Zugriff auf Variable '{0}'", row.Name).AppendLine();
            sb.Append(tabs).AppendLine(@"/// </summary>");

            // The V_ property returns the Variable itself and never gets a setter, whatever
            // readOnly says.
            sb.AppendFormat("{0}private Variable V_{1}", tabs, paramKey).AppendLine();
            sb.AppendFormat("{0}{{", tabs).AppendLine();
            sb.AppendFormat("{0}get {{ return m_Vars[\"{1}\"]; }}", tabs1, paramKey).AppendLine();
            sb.AppendFormat("{0}}}", tabs).AppendLine();
            sb.AppendLine();
        }

        public static string BuildUserCode(PlantDocument doc, int indent)
        {
            string tabs = new string(' ', indent * 4);

            StringBuilder sb = new StringBuilder();

            // Splitting on '\n' alone keeps any '\r' at the end of each line; every piece,
            // including a trailing empty one, is indented and ends with a new line.
            foreach(string line in doc.CalcSourceCode.Split('\n'))
            {
                sb.Append(tabs).AppendLine(line);
            }

            return sb.ToString();
        }
        
        /// <summary>
        /// The template opens with a line break, so the first line of the generated source is
        /// empty. The namespace and class name here must match the GetType call in GetCalculator.
        /// </summary>
        private static string _classTemplate = @"
using System;
using System.Collections.Generic;
using System.Text;
using System.Collections;

using MathNet.Numerics.LinearAlgebra;
using MathNet.Numerics.Distributions;

using Stat = Obrotro.Math.Statistics;

namespace Jaldeto.Facade.Calculation
{
    public class Calculator : CalculatorBase
    {
        #region Initialization 
        public Calculator(PlantDocument doc, bool useCachedRecValues)
            : base(doc, useCachedRecValues)
        {
        }
        #endregion        

        #region CONSTANT PARAMETERS
/*Constants*/
        #endregion        

        #region VARIABLES
/*Variables*/
        #endregion        

        #region CALCULATION
/*UserCode*/
        #endregion        
    }
}
";
        
        private static string AddLineNumbers(string code)
        {
            StringBuilder sb = new StringBuilder();
            int lineno = 0;

            foreach (string line in code.Split("\n".ToCharArray()))
            {
                // Numbering starts at 1, as the compiler's reported line numbers do.
                sb.AppendFormat("{0}:\t{1}", ++lineno, line).Append("\n");
            }

            return sb.ToString();
        }

        private static string GetAssemblyPath()
        {
            // Location is the loaded file's path; the referenced DLLs are expected in its
            // directory.
            return new FileInfo(typeof(Compiler).Assembly.Location).DirectoryName;
        }
    }
    #endregion
}
