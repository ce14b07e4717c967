/*
 * Menu command that opens the user input dialog modally over the main form, enabled only with the
 * CreateReports right while a plant document is loaded.
 */
using System.Windows.Forms;
using Jaldeto.WipClient.Properties;

namespace Jaldeto.WipClient.Command
{
    class CmdEditUserInput : CmdBase
    {
        public override bool CanExecute(object param)
        {
            return app.Perms.CreateReports && (app.Document != null);
        }

        public override void Execute(object param)
        {
            // The guard makes a direct call without the right or a document a no-op.
            if (CanExecute(param))
            {
                using (UserInputForm f = new UserInputForm())
                {
                    f.ShowDialog(app.MainForm);
                }
            }
        }
    }
}
