/*
 * Base for plant calculators. A subclass supplies Calculate, CheckData and CalculateReportTotals.
 * The public Calc, Check and CalcReportTotals methods wrap each of these in a fresh message list
 * and the given Variables, then return both as a CalcResult. Error, Warning and Info record
 * messages, while Exception records an error and throws CalculatorException, which the entry
 * points catch to end a run early. The class also exposes enthalpy fixed points chosen by the
 * document's medium, a reduced row echelon routine with its tolerance helpers, and the relative
 * uncertainty formula that Variables also uses.
 */
using System;
using System.Collections;
using Excel;
using System.Diagnostics;
using static Jaldeto.Common.PlantData;

namespace Jaldeto.Facade.Calculation
{
    public abstract class
    CalculatorBase
    {
        private Jaldeto.Facade.PlantDocument m_Doc;
        protected Constants m_Const;
        protected Variables m_Vars;
        protected CalcMessages m_Messages;
        /// <summary>
        /// Only passed on to the Variables built by Check(period, line, mi), which hands it to the
        /// record table load.
        /// </summary>
        private bool m_UseCachedRecValues;
        private Jaldeto.Facade.EnthalpyConstants m_EnthalpyConstant;

        /// <summary>
        /// Called by Calc, which sets Vars and Messages beforehand and passes its adjustment flag
        /// through unchanged.
        /// </summary>
        protected abstract void Calculate(bool adjustment);
        protected abstract bool CheckData();
        protected abstract void CalculateReportTotals();

        public abstract string Version { get; }

        /// <summary>
        /// Reading Constants.Current here loads the constants workbook when the first calculator is
        /// built. The enthalpy fixed points come from the document's medium and cannot change for
        /// the life of this instance.
        /// </summary>
        protected CalculatorBase(Jaldeto.Facade.PlantDocument doc, bool useCachedRecValues)
        {
            m_Doc = doc;
            m_Const = Constants.Current;
            m_UseCachedRecValues = useCachedRecValues;
            m_EnthalpyConstant = new Jaldeto.Facade.EnthalpyConstants(doc.Medium);
        }

        /// <summary>
        /// Read-only views of the enthalpy fixed points for subclasses; for example, hT1p2 reads
        /// enthalpy_1_2.
        /// </summary>
        protected double psteam1 { get { return m_EnthalpyConstant.pressure1; } }
        protected double psteam2 { get { return m_EnthalpyConstant.pressure2; } }
        protected double Tsteam1 { get { return m_EnthalpyConstant.temp1; } }
        protected double Tsteam2 { get { return m_EnthalpyConstant.temp2; } }
        protected double hT1p1 { get { return m_EnthalpyConstant.enthalpy_1_1; } }
        protected double hT1p2 { get { return m_EnthalpyConstant.enthalpy_1_2; } }
        protected double hT2p1 { get { return m_EnthalpyConstant.enthalpy_2_1; } }
        protected double hT2p2 { get { return m_EnthalpyConstant.enthalpy_2_2; } }

        public Jaldeto.Facade.PlantDocument Document
        {
            get { return this.m_Doc; }
        }

        protected CalcMessages Messages
        {
            get { return this.m_Messages; }
        }

        protected Variables Vars
        {
            get { return this.m_Vars;}
        }

        /// <summary>
        /// Each call resets Messages and replaces Vars, so the instance holds only the state of its
        /// latest call. A CalculatorException ends Calculate early and is swallowed here. The
        /// result then carries the messages recorded so far, including the error added by
        /// Exception, and the variables as far as they were updated.
        /// </summary>
        public CalcResult Calc(Variables vars, bool adjustment)
        {
            try
            {
                m_Messages = new CalcMessages();
                m_Vars = vars;
                Calculate(adjustment);
            }
            catch (CalculatorException)
            { }

            //return the messages and the props dict.
            return new CalcResult(m_Messages, m_Vars);
        }

        /// <summary>
        /// Same pattern as Calc, but around CheckData. Its boolean result is ignored, so callers
        /// must inspect the returned messages.
        /// </summary>
        public CalcResult Check(Variables vars)
        {
            try
            {
                m_Messages = new CalcMessages();
                m_Vars = vars;
                CheckData();
            }
            catch (CalculatorException)
            {
            }
            
            //return the messages and the props dict.
            return new CalcResult(m_Messages, m_Vars);
        }


        /// <summary>
        /// Same pattern as Calc, but around CalculateReportTotals.
        /// </summary>
        public CalcResult CalcReportTotals(Variables vars)
        {
            try
            {
                m_Messages = new CalcMessages();
                m_Vars = vars;
                CalculateReportTotals();
            }
            catch (CalculatorException)
            {
            }
            
            //return the messages and the props dict.
            return new CalcResult(m_Messages, m_Vars);
        }

        /// <summary>
        /// Builds fresh variables for the period and line, using manual input when mi is not null
        /// and defaults otherwise. If that setup reports errors, they are returned without running
        /// CheckData. Otherwise Check(vars) starts a new message list, so warnings or info from the
        /// setup are not part of the result.
        /// </summary>
        public CalcResult Check(Period observPeriod, OvenLine line, ManualInput mi)
        {
            Variables vars = new Variables(Document, m_UseCachedRecValues);

            CalcMessages msgs = vars.InitCheckVars(observPeriod, line, mi);
            if (msgs.HasErrors())
            {
                return new CalcResult(msgs, vars);
            }

            return Check(vars);
        }

        #region --- Exception handling ---

        /// <summary>
        /// The match is exact and case-sensitive: only "E" and "W" select Error and Warning, and
        /// any other string, including "e" or null, becomes Info. Messages added here target no
        /// parameter.
        /// </summary>
        protected void AddMsg(string sLevel, string msg)
        {
            // sLevel can be "E", "W" or "I"
            CalcMessageLevel level;
            if (string.Compare(sLevel, "E")==0)
            {
                level = CalcMessageLevel.Error;
            }
            else if (string.Compare(sLevel, "W")==0)
            {
                level = CalcMessageLevel.Warning;
            }
            else
            {
                level = CalcMessageLevel.Info;
            }
            Messages.Add(new CalcMessage(CalcMessageTargetType.Common, null, level, msg));
        }

        /// <summary>
        /// Records the error before throwing so the message survives, because the public entry
        /// points catch CalculatorException and still return Messages.
        /// </summary>
        protected void Exception(string msg)
        {
            AddMsg("E", msg);
            throw new CalculatorException();
        }
        protected void Error(string msg)
        {
            AddMsg("E", msg);
        }
        protected void Warning(string msg)
        {
            AddMsg("W", msg);
        }
        protected void Info(string msg)
        {
            AddMsg("I", msg);
        }

        #endregion

        public void Disp(string s)
        {
            Trace.WriteLine(s);
        }
        #region --- Matrix methods ---

        /// <summary>
        /// Brings the augmented matrix A to reduced row echelon form in place, with partial
        /// pivoting, and returns the same instance. The last column is treated as the right-hand
        /// side. jb lists the pivot column indices in order, and Rang is their count. If a row has
        /// every coefficient exactly zero but a right-hand side above the tolerance, DataError is
        /// set, Rang is 0 and A is returned as reduced so far.
        /// </summary>
        public MathNet.Numerics.LinearAlgebra.Matrix rref(MathNet.Numerics.LinearAlgebra.Matrix A, out int Rang, out ArrayList jb, out bool DataError)
        {
            int i = 0;
            int j = 0;
            int lastCol = A.ColumnCount - 1;

            double Tol = MatrixTol(A);
            jb = new ArrayList();

            int m = A.RowCount;
            int n = A.ColumnCount;
            DataError = false;

            int cnt = 0;
            while (i < m && j < n)
            {
                cnt = cnt + 1;

                DataError = false;
                // Consistency check before each pivot step, so a contradiction produced by
                // elimination is caught on the next pass. For example, a row [0 0 | 5] sets
                // DataError.
                for (int ind = 0; ind < A.RowCount; ind++)
                {
                    bool RowCoefZero = true;
                    for (int ind2 = 0; ind2 < lastCol; ind2++)
                    {
                        if (A[ind, ind2] != 0.0d)
                        {
                            RowCoefZero = false;
                            break;
                        }
                    }
                    if (RowCoefZero && IsNotZero(A[ind, lastCol], Tol))
                    {
                        DataError = true;
                    }
                }
                Rang = 0;
                if (DataError)
                    return A;

                // Partial pivoting: take the row at or below i with the largest magnitude in
                // column j.
                double p = Math.Abs(A[i,j]);
                int k = i;
                for (int ir = i + 1; ir < m; ir++)
                {
                    if (Math.Abs(A[ir,j]) > p)
                    {
                        p = Math.Abs(A[ir,j]);
                        k = ir;
                    }
                }

                // A negligible column is cleared from row i down and skipped without using up a
                // row, so i and j can drift apart.
                if (IsZero(p, Tol))
                {
                    for (int ir = i; ir < m; ir++)
                    {
                        A[ir, j] = 0.0;
                    }
                    j = j + 1;
                }
                else
                {
                    if (j <= lastCol)
                    {
                        jb.Add(j);
                    }

                    // Swapping from column j on is enough, because the columns left of j are
                    // already zero in both rows.
                    for (int jr = j; jr < n; jr++)
                    {
                        double h = A[k,jr];
                        A[k,jr] = A[i,jr];
                        A[i,jr] = h;
                    }

                    // Scales the pivot row so the pivot becomes 1. hh is copied first because
                    // A[i,j] itself is overwritten inside the loop.
                    double hh = A[i,j];
                    for (int jj = j; jj < n; jj++)
                    {
                        A[i,jj] = A[i,jj] / hh;
                    }

                    // Eliminates column j in every other row, above as well as below, which gives
                    // the reduced form rather than plain echelon form.
                    for (int ii = 0; ii < m; ii++)
                    {
                        if (ii != i)
                        {
                            if (A[ii,j] != 0.0)
                            {
                                for (int jj = n - 1; jj >= j; jj--) // neu von hinten her rechnen, damit der Pivot am Anfang nicht geändert wird
                                {
                                    if (A[i,jj] != 0.0)
                                    {
                                        A[ii,jj] = A[ii,jj] - A[ii,j] * A[i,jj];
                                    }
                                }
                            }
                        }
                    }

                    i = i + 1;
                    j = j + 1;
                }
            }


            // The rank is the number of pivot columns found, at most min(m, n).
            Rang = jb.Count;
            return A;
        }

        /// <summary>
        /// The tolerance scales with both size and magnitude. For example, a 3x4 matrix whose
        /// largest absolute row sum is 10 gives 4 * eps * 10.
        /// </summary>
        public double MatrixTol(MathNet.Numerics.LinearAlgebra.Matrix x)
        {
            double eps = MathNet.Numerics.Number.PositiveRelativeAccuracy;
            return Math.Max(x.RowCount, x.ColumnCount) * eps * x.NormInf();
        }

        /// <summary>
        /// The bound is inclusive: a value exactly at the tolerance counts as zero.
        /// </summary>
        public Boolean IsZero(double d, double tol)
        {
            return Math.Abs(d) <= tol;
        }

        public Boolean IsNotZero(double d, double tol)
        {
            return !IsZero(d, tol);
        }

        /// <summary>
        /// Negates every element in place and returns the same matrix, so the caller's matrix
        /// changes too.
        /// </summary>
        public MathNet.Numerics.LinearAlgebra.Matrix Minus(MathNet.Numerics.LinearAlgebra.Matrix m)
        {
            for (int r = 0; r < m.RowCount; r++)
            {
                for (int c = 0; c < m.ColumnCount; c++)
                {
                    m[r, c] = -m[r, c];
                }
            }
            return m;
        }

        /// <summary>
        /// Returns the main diagonal as a column vector with min(rows, columns) entries; a 2x3
        /// input gives a 2x1 result.
        /// </summary>
        public MathNet.Numerics.LinearAlgebra.Matrix MatrixDiag(MathNet.Numerics.LinearAlgebra.Matrix x)
        {
            int c = Math.Min(x.RowCount, x.ColumnCount);
            MathNet.Numerics.LinearAlgebra.Matrix v = new MathNet.Numerics.LinearAlgebra.Matrix(c, 1);

            for (int i = 0; i < c; i++)
            {
                v[i, 0] = x[i, i];
            }
            return v;
        }
        #endregion

        /// <summary>
        /// Combines a default and a systematic relative uncertainty. With d, s and a as the
        /// default, systematic and factor values, the result is sqrt(s² + (d² − s²)(a² + (1 −
        /// a²)/days)), or s when s exceeds d. The default part therefore falls toward a times its
        /// value as days grows. Example: d = 0.04, s = 0.01, a = 0.5 and days = 4 give sqrt(0.0001
        /// + 0.0015 · 0.4375) = 0.0275.
        /// </summary>
        public static double GetUncertInPercent(Jaldeto.Common.PlantData.ParamRow paramRow, double daysInPeriod)
        {
            double defUncertPercent;
            double sysUncertPercent;
            double aFactor;

            // An explicit DefUncertPercent wins. Otherwise the ratio DefUncert / DefValue is used,
            // and a missing value, a missing uncertainty or a zero default value gives 0 instead
            // of a division by zero.
            if (!paramRow.IsDefUncertPercentNull())
            {
                defUncertPercent = paramRow.DefUncertPercent;
            }
            else if (paramRow.IsDefValueNull() || paramRow.IsDefUncertNull())
            {
                defUncertPercent = 0d;
            }
            else
            {
                if (paramRow.DefValue == 0d)
                {
                    defUncertPercent = 0d;
                }
                else
                {
                    defUncertPercent = paramRow.DefUncert / paramRow.DefValue;
                }
            }
            if (paramRow.IsSysUncertPercentNull())
            {
                sysUncertPercent = 0d;
            }
            else
            {
                sysUncertPercent = paramRow.SysUncertPercent;
            }
            // A missing factor counts as 1, which makes the result equal to the default
            // uncertainty whatever the period length.
            if (paramRow.IsUncertFactorNull())
            {
                aFactor = 1d;
            }
            else
            {
                aFactor = paramRow.UncertFactor;
            }

            double days = daysInPeriod;
            // Periods under one day count as one day, which avoids division by zero. With days = 1
            // the bracket equals 1, so the full default uncertainty applies.
            if (days < 1)
            {
                days = 1;
            }
            defUncertPercent = defUncertPercent * defUncertPercent;
            sysUncertPercent = sysUncertPercent * sysUncertPercent;
            aFactor = aFactor * aFactor;

            double y;
            // Comparing the squares orders the same as comparing the magnitudes; a larger
            // systematic value is returned on its own.
            if (sysUncertPercent > defUncertPercent)
            {
                y = Math.Sqrt(sysUncertPercent);
            }
            else
            {
                y = Math.Sqrt(sysUncertPercent + (defUncertPercent - sysUncertPercent) * (aFactor + (1 - aFactor) / days));
            }

            return y;
        }
    }
}
