/*
 * Prepares the inputs of a matrix calculation over a chosen set of variables. It splits the
 * variables named by the keys into unknown, known and exactly known groups. From these groups it
 * builds the vectors of averages, a covariance matrix of the known values, and a constraint matrix
 * whose columns follow that grouping. The update methods write averages and uncertainties back
 * into the same variables, in the same group order. Keys and covariance pairs are checked against
 * the variable set at construction.
 */
using System;
using System.Collections.Generic;
using MathNet.Numerics.LinearAlgebra;

namespace Jaldeto.Facade.Calculation
{
    /// <summary>
    /// One correlation between two variables; in GetQxMatrix, Coeff scales the product of their
    /// uncertainties into a covariance.
    /// </summary>
    public class NLDRCovariance
    {
        public string KeyA;
        public string KeyB;
        public double Coeff;
        
        public NLDRCovariance(string keyA, string keyB, double coeff)
        {
            KeyA = keyA;
            KeyB = keyB;
            Coeff = coeff;
        }
    }

    public class NLDRData
    {
        #region delegates
        public delegate Matrix AMatrixDelegate();
        #endregion

        private Variables m_Vars;
        /// <summary>
        /// The key order is the column order the A-matrix delegate must use, and the order within
        /// each variable group.
        /// </summary>
        private List<string> m_Keys = null;
        /// <summary>
        /// The groups are computed lazily on first access and then cached. A variable's known or
        /// unknown state at that moment fixes its group for the life of this object.
        /// </summary>
        private Variable[] m_KnownVars = null;
        private Variable[] m_UnknownVars = null;
        private Variable[] m_ExactlyKnownVars = null;
        private NLDRCovariance[] m_Covs;
        /// <summary>
        /// Called on each GetAMatrix. Its column for a key is that key's position in m_Keys, and
        /// its last column is carried over as the final column; see ReOrderCols.
        /// </summary>
        private AMatrixDelegate m_fAMatrix;
        

        public NLDRData(Variables vars, string[] keys, AMatrixDelegate fAMatrix, NLDRCovariance[] covs)
        {
            m_Vars = vars;
            m_Keys = new List<string>(keys);
            m_fAMatrix = fAMatrix;
            m_Covs = covs;

            // Runs after m_Covs is assigned so the covariance keys are checked as well. A missing
            // key throws ArgumentException naming "keys" or "covs".
            CheckIfVarsExists();
        }

        public NLDRData(Variables vars, string[] keys, AMatrixDelegate fAMatrix)
            : this(vars, keys, fAMatrix, null)
        {
        }

        public Variable[] UnknownVars
        {
            get
            {
                // A variable lands here when IsUnknown is true; KnownVars and ExactlyKnownVars are
                // filled the same way with their own tests.
                if (m_UnknownVars == null)
                {
                    Variable v;
                    List<Variable> list = new List<Variable>();
                    foreach (string key in m_Keys)
                    {
                        v = m_Vars[key];
                        if (v.IsUnknown) list.Add(v);
                    }

                    m_UnknownVars = list.ToArray();
                }
                
                return m_UnknownVars;
            }
        }

        public Variable[] KnownVars
        {
            get
            {
                if (m_KnownVars == null)
                {
                    Variable v;
                    List<Variable> list = new List<Variable>();
                    foreach (string key in m_Keys)
                    {
                        v = m_Vars[key];
                        if (v.IsKnown) list.Add(v);
                    }

                    m_KnownVars = list.ToArray();
                }

                return m_KnownVars;
            }
        }

        public Variable[] ExactlyKnownVars
        {
            get
            {
                if (m_ExactlyKnownVars == null)
                {
                    Variable v;
                    List<Variable> list = new List<Variable>();
                    foreach (string key in m_Keys)
                    {
                        v = m_Vars[key];
                        if (v.IsExactlyKnown) list.Add(v);
                    }

                    m_ExactlyKnownVars = list.ToArray();
                }

                return m_ExactlyKnownVars;
            }
        }

        public Matrix GetKnownVector()
        {
            // Row i holds the average of KnownVars[i], the same order used by GetQxMatrix and
            // UpdateResultVector.
            Matrix x = new Matrix(KnownVars.Length, 1);
            
            for(int i=0; i<KnownVars.Length; i++)
            {
                x[i,0] = KnownVars[i].Value.Avg;
            }
            
            return x;
        }

        public Matrix GetUnknownVector()
        {
            Matrix y0 = new Matrix(UnknownVars.Length, 1);
            
            for (int i = 0; i < UnknownVars.Length; i++)
            {
                y0[i, 0] = UnknownVars[i].Value.Avg;
            }
            
            return y0;
        }

        /// <summary>
        /// old
        /// </summary>
        public Matrix GetQxMatrix_old()
        {
            // Only variances: the diagonal holds squared uncertainties and no covariances are
            // added.
            Matrix x = GetKnownVectorU();
            int n = x.RowCount;
            Matrix Qx = new Matrix(n, n, 0.0);

            double val;
            for (int i = 0; i < n; i++)
            {
                val = x[i, 0];
                val *= val;
                Qx[i, i] = val;
            }

            return Qx;
        }

        /// <summary>
        /// new
        /// </summary>
        public Matrix GetQxMatrix()
        {
            // Each known variable's squared uncertainty goes on the diagonal. Each covariance
            // entry then sets both symmetric off-diagonal cells to uA·uB·Coeff; for example,
            // uncertainties 0.2 and 0.5 with Coeff 0.3 give 0.03. A later entry for the same pair
            // overwrites an earlier one.
            Matrix x = GetKnownVectorU();
            int n = x.RowCount;
            Matrix Qx = new Matrix(n, n, 0.0);

            double val;
            for(int i=0; i<n; i++)
            {
                val = x[i,0];
                val *= val;
                Qx[i,i] = val;
            }

            if(m_Covs != null && m_Covs.Length > 0)
            {
                int indexRow, indexCol;
                double val2;
                foreach(NLDRCovariance cov in m_Covs)
                {
                    // Indexes are positions in KnownVars, matching the rows of the uncertainty
                    // vector x.
                    indexRow = GetIndexOf(KnownVars, cov.KeyA);
                    indexCol = GetIndexOf(KnownVars, cov.KeyB);

                    val2 = KnownVars[indexRow].Value.Uncert * KnownVars[indexCol].Value.Uncert * cov.Coeff;

                    Qx[indexRow, indexCol] = val2;
                    Qx[indexCol, indexRow] = val2;
                }
            }
            
            return Qx;
        }

        /// <summary>
        /// Linear search by Key; returns -1 when absent.
        /// </summary>
        private int GetIndexOf(Variable[] arr, string key)
        {
            for (int i = 0; i < arr.Length; i++)
            {
                if (arr[i].Key == key) return i;
            }

            return -1;
        }

        public Matrix GetAMatrix()
        {
            // The delegate's columns are re-sorted to unknowns, then knowns, then its final
            // column.
            return ReOrderCols(m_fAMatrix());
        }

        /// <summary>
        /// Schreibt die gegebenen Werte in die entsprechenden Variablen
        /// </summary>
        public void UpdateResultVector(Matrix y0, Matrix xn)
        {
            // Rows of y0 map to UnknownVars and rows of xn to KnownVars by position. The loops run
            // over the matrices' row counts, so the matrices decide how many variables are
            // written.
            for (int i = 0; i < y0.RowCount; i++)
            {
                UnknownVars[i].Value.Avg = y0[i, 0];
            }

            for (int i = 0; i < xn.RowCount; i++)
            {
                KnownVars[i].Value.Avg = xn[i, 0];
            }
        }

        /// <summary>
        /// Schreibt die gegebenen Unsicherheiten in die entsprechenden Variablen
        /// </summary>
        public void UpdateUncertainties(Matrix Qy0, Matrix Qxn)
        {
            // Only the diagonals are used: each uncertainty becomes the square root of its
            // variance, so 0.04 gives 0.2, and off-diagonal covariances are not kept.
            for (int i = 0; i < Qy0.RowCount; i++)
            {
                UnknownVars[i].Value.Uncert = Math.Sqrt(Qy0[i, i]);
            }

            for (int i = 0; i < Qxn.RowCount; i++)
            {
                KnownVars[i].Value.Uncert = Math.Sqrt(Qxn[i, i]);
            }
        }

        private void CheckIfVarsExists()
        {
            foreach (string s in m_Keys)
            {
                if (!m_Vars.ContainsKey(s))
                {
                    throw new ArgumentException(
                        string.Format("Es existiert keine Variable mit dem Kennzeichen '{0}'!", s), "keys");
                }
            }

            if (m_Covs != null)
            {
                foreach (NLDRCovariance cov in m_Covs)
                {
                    if (!m_Vars.ContainsKey(cov.KeyA))
                    {
                        throw new ArgumentException(
                            string.Format("Kovarianzen: Es existiert keine Variable mit KeyA = '{0}'!", cov.KeyA), "covs");
                    }

                    if (!m_Vars.ContainsKey(cov.KeyB))
                    {
                        throw new ArgumentException(
                            string.Format("Kovarianzen: Es existiert keine Variable mit KeyB = '{0}'!", cov.KeyB), "covs");
                    }
                }
            }
        }

        private Matrix GetKnownVectorU()
        {
            Matrix u = new Matrix(KnownVars.Length, 1);

            for (int i = 0; i < KnownVars.Length; i++)
            {
                u[i, 0] = KnownVars[i].Value.Uncert;
            }

            return u;
        }

        /// <summary>
        /// Fills a matrix the size of A column by column. The columns of the unknowns come first,
        /// then those of the knowns, each copied from A at the variable's position in m_Keys, and
        /// then A's last column. Columns of variables in neither group are left out. Example: with
        /// keys a, b, c, where a is unknown, b known and c in neither group, and A's columns a, b,
        /// c, extra, the result has columns a, b, extra.
        /// </summary>
        private Matrix ReOrderCols(Matrix A)
        {
            Matrix X = new Matrix(A.RowCount, A.ColumnCount);

            int pos2 = 0;
            foreach (Variable v in UnknownVars)
            {
                int pos = m_Keys.IndexOf(v.Key);
                for (int i = 0; i < A.RowCount; i++)
                {
                    X[i, pos2] = A[i, pos];
                }
                pos2++;
            }

            foreach (Variable v in KnownVars)
            {
                int pos = m_Keys.IndexOf(v.Key);
                for (int i = 0; i < A.RowCount; i++)
                {
                    X[i, pos2] = A[i, pos];
                }
                pos2++;
            }

            for (int i = 0; i < A.RowCount; i++)
            {
                X[i, pos2] = A[i, A.ColumnCount - 1];
            }
            pos2++;

            // GetMatrix takes inclusive bounds, so 0 to pos2 - 1 keeps exactly the filled columns
            // and drops the unused tail.
            return X.GetMatrix(0, X.RowCount - 1, 0, pos2 - 1);
        }
    }
}
