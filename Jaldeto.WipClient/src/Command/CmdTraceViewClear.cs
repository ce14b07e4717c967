/*
 * Menu command that clears the output of the main form's trace view; it is always enabled, with or
 * without a loaded document.
 */
using System.Windows.Forms;

namespace Jaldeto.WipClient.Command
{
    class CmdTraceViewClear : CmdBase
    {
        public override bool CanExecute(object param)
        {
            return true; 
        }

        public override void Execute(object param)
        {
            if (CanExecute(param))
            {
                app.MainForm.TraceView.ClearOutput();
            }
        }
    }
}
