/*
 * Exception type for calculator failures; it carries no message.
 */
using System;

namespace Jaldeto.Facade.Calculation
{
    public class CalculatorException : Exception
    {
        public CalculatorException()
        {
        }
    }
}
