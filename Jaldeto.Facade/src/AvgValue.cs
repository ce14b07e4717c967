/*
 * Holds a mean value with an optional uncertainty, using NaN to mean "no value" for either part.
 * Instances come from the constructors, from a ParamRow whose null columns become NaN, or from
 * Parse, which splits text such as "5±0.1". ToString writes the same shape back, Min and Max
 * derive the interval bounds from the pair, and Clone copies it.
 */
using System;
using Jaldeto.Facade.Properties;
using static Jaldeto.Common.PlantData;

namespace Jaldeto.Facade
{
    /// <summary>
    /// Thrown by Parse for any text it cannot turn into a value; the message comes from the project
    /// resources.
    /// </summary>
    public class AvgValueParseException : Exception
    {
        public AvgValueParseException()
            :base(Resources.ExAvgValueParseException)
        {
        }
    }

    /// <summary>
    /// Объект предназначен для хранения связанных параметров среднее + погрешность.
    /// </summary>
    public class AvgValue :ICloneable
    {
        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="avg">средний параметр</param>
        /// <param name="uncert">ошибка для расчетов</param>
        public AvgValue(double avg, double uncert)
        {
            m_avg = avg;
            m_uncert = uncert;
        }

        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="avg">средний параметр</param>
        public AvgValue(double avg)
            :this(avg, double.NaN)
        {}

        public AvgValue()
            :this(double.NaN, double.NaN)
        {}

        public AvgValue(ParamRow paramRow)
        {
            // Database nulls map to NaN, so IsAvgNull and IsUncertNull report them the same way as
            // values built without an uncertainty.
            m_avg   = paramRow.IsDefValueNull() ? double.NaN : paramRow.DefValue;
            m_uncert= paramRow.IsDefUncertNull()? double.NaN : paramRow.DefUncert;
        }
        
        /// <summary>
        /// A single shared instance with both parts NaN; because the setters are public, changing
        /// its Avg or Uncert changes it for every caller.
        /// </summary>
        public static AvgValue Empty = new AvgValue();

        double m_avg;
        double m_uncert;

        #region Public Properties

        /// <summary>
        /// Средний параметр
        /// </summary>
        public double Avg
        {
            get { return m_avg; }
            set { m_avg = value;}
        }

        /// <summary>
        /// Ошибка для расчетов
        /// </summary>
        public double Uncert
        {
            get { return m_uncert; }
            set {m_uncert = value;}
        }

        /// <summary>
        /// Средний параметр не имеет значения
        /// </summary>
        public bool IsAvgNull
        {
            get
            {
                return double.IsNaN(m_avg);
            }
        }

        /// <summary>
        /// Ошибка не имеет значения
        /// </summary>
        public bool IsUncertNull
        {
            get
            {
                return double.IsNaN(m_uncert);
            }
        }

        /// <summary>
        /// Максимальное значение ошибки (с учетом среднего)
        /// </summary>
        public double Max
        {
            get
            {
                // Avg 5 with Uncert 0.1 gives 5.1; a missing uncertainty gives Avg itself, and a
                // missing Avg gives NaN whatever Uncert holds.
                return IsAvgNull ? double.NaN : (IsUncertNull? Avg : Avg+Uncert);
            }
        }

        /// <summary>
        /// Миниимальное значение ошибки (с учетом среднего)
        /// </summary>
        public double Min
        {
            get
            {
                return IsAvgNull ? double.NaN : (IsUncertNull? Avg : Avg-Uncert);
            }
        }

        #endregion

        #region Object Member Functions

        public override string ToString()
        {
            string v = string.Empty;
            // Each part is written only when present: both NaN gives an empty string, and only an
            // uncertainty of 0.1 gives "±0.1". Numbers use the current culture.
            if(!double.IsNaN(m_avg))
                v += m_avg.ToString();
            if(!double.IsNaN(m_uncert))
                v += "±" + m_uncert.ToString();
            return v;
        }

        public string ToString(string fmt)
        {
            string v = string.Empty;
            if(!double.IsNaN(m_avg))
                v += m_avg.ToString(fmt);
            if(!double.IsNaN(m_uncert))
                v += "±" + m_uncert.ToString(fmt);
            return v;
        }

        #endregion

        #region Parse

        public static AvgValue Parse(string s)
        {
            // The count of 2 keeps at most two parts, so "1/2/3" splits into "1" and "2/3", and
            // the second conversion then fails. A null string throws here, before the try, so it
            // escapes as a NullReferenceException.
            string[] splitted = s.Split(new string[]{"±", "+-", "/"}, 2, StringSplitOptions.None);
            // Any conversion failure, including one for an empty string, is replaced by
            // AvgValueParseException, so callers only see that type.
            try
            {
                if (splitted.Length==1)
                    return new AvgValue(Convert.ToDouble(splitted[0]));
                if (splitted.Length==2)
                    return new AvgValue(Convert.ToDouble(splitted[0]), Convert.ToDouble(splitted[1]));
                if (splitted.Length==0)
                    return new AvgValue();
                throw new AvgValueParseException();
            }
            catch
            {
                throw new AvgValueParseException();
            }
        }

        #endregion

        #region ICloneable Members

        public AvgValue Clone()
        {
            // Builds a fresh instance from the same two doubles, so later changes to the copy do
            // not reach the original.
            return new AvgValue(m_avg, m_uncert);
        }

        object ICloneable.Clone()
        {
            // Hands back the typed Clone result to callers that only know ICloneable.
            return this.Clone();
        }

        #endregion
    }
}
