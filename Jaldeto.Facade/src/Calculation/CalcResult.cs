/*
 * Bundles the messages and variables of one calculation run. Success is fixed once, when the
 * result is constructed, from whether the messages hold errors. The period is read from the
 * variables.
 */
using static Jaldeto.Common.PlantData;

namespace Jaldeto.Facade.Calculation
{
    public class CalcResult
    {
        private bool m_Success;
        private CalcMessages m_Messages;
        private Variables m_Vars;
        
        public CalcResult(CalcMessages messages, Variables vars)
        {
            m_Messages  = messages;
            m_Vars      = vars;
            m_Success   = !messages.HasErrors();
        }
        
        public CalcMessages Messages { get { return m_Messages; } }
        
        public Variables Vars { get { return m_Vars; } }
        
        public bool Success { get { return m_Success; } }
        
        public Period Period { get { return m_Vars.Period; } }
    }
}
