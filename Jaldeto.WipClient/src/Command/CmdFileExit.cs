/*
 * Menu command that closes the main form; it is always enabled, whatever the login or document
 * state.
 */
using Jaldeto.WipClient.Properties;

namespace Jaldeto.WipClient.Command
{
    class CmdFileExit : CmdBase
    {
        #region Command methods

        public override bool CanExecute(object param)
        {
            return true;
        }

        public override void Execute(object param)
        {
            if (CanExecute(param))
            {
                // Closing the main form leaves any follow-up to the form's own close handling.
                app.MainForm.Close();
            }
        }

        #endregion
    }
}
