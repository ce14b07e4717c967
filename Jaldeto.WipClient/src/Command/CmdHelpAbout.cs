/*
 * Menu command that shows the information dialog modally over the main form, enabled in every
 * state, including before logon.
 */
using Jaldeto.Common;
using Jaldeto.WipClient.Properties;

namespace Jaldeto.WipClient.Command
{
    class CmdHelpAbout : CmdBase
    {
        #region Command methods

        public override bool CanExecute(object param)
        {
            // -> always allowed
            return true;
        }

        public override void Execute(object param)
        {
            // The guard always passes, since CanExecute returns true.
            if (CanExecute(param))
            {
                using (InfoForm f = new InfoForm())
                {
                    f.ShowDialog(app.MainForm);
                }
            }
        }

        #endregion
    }
}
