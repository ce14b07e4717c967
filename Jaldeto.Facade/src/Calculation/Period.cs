/*
 * Holds a time span from FirstDate to LastDate, with both ends included. It provides the span's
 * length in minutes, containment tests, text forms and value equality on the two dates.
 */
using System;
using Obrotro.Framework;

namespace Jaldeto.Facade.Calculation
{
    public class Period
    {
        /// <summary>
        /// Public mutable fields; the copy constructor copies both dates.
        /// </summary>
        public DateTime FirstDate;
        public DateTime LastDate;
       
        public static readonly Period Empty;

        public Period() : this(DateTime.MinValue, DateTime.MinValue) {}

        public Period(Period period) : this(period.FirstDate, period.LastDate) {}

        public Period(DateTime firstDate, DateTime lastDate)
        {
            FirstDate = firstDate;
            LastDate = lastDate;
        }

        public double Minutes
        {
            get
            {
                // Last minus first, so the result is negative when LastDate precedes FirstDate.
                // Example: 08:00 to 09:30 gives 90.
                return new TimeSpan(LastDate.Ticks - FirstDate.Ticks).TotalMinutes;
            }
        }

        /// <summary>
        /// Only the endpoints are tested; with both of them inside, the whole span is inside.
        /// </summary>
        public bool Includes(Period period)
        {
            return Includes(period.FirstDate) && Includes(period.LastDate);
        }

        public bool Includes(DateTime dt)
        {
            return dt >= FirstDate && dt <= LastDate;
        }

        public string ToShortString()
        {
            return DateUtil.GetPeriodCode(FirstDate, LastDate);
        }

        public override string ToString()
        {
            // "G" uses the current culture's general date and time pattern.
            return this.FirstDate.ToString("G") + " - " + this.LastDate.ToString("G");
        }

        public override bool Equals(object obj)
        {
            if (obj is Period)
            {
                Period p = (Period)obj;
                return p.FirstDate == this.FirstDate && p.LastDate == this.LastDate;
            }
            // Non-Period objects and null fall back to reference equality and so compare unequal.
            return base.Equals(obj);
        }

        public override int GetHashCode()
        {
            // Equal periods share both dates, so their XOR hashes match, as Equals requires.
            return FirstDate.GetHashCode() ^ LastDate.GetHashCode();
        }
    }
}
