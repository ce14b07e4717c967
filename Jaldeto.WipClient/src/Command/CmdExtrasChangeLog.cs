/*
 * Menu command that opens the change log dialog modally over the main form, enabled only with the
 * ViewChangeLog right while a plant document is loaded.
 */
using Jaldeto.WipClient.Properties;
using System.Windows.Forms;

namespace Jaldeto.WipClient.Command
{
    class CmdExtrasChangeLog : CmdBase
    {
        public override bool CanExecute(object param)
        {
            return app.Perms.ViewChangeLog && (app.Document != null);
        }

        public override void Execute(object param)
        {
            // The guard makes a direct call without the right or a document a no-op.
            if (CanExecute(param))
            {
                using (ChangeLogForm f = new ChangeLogForm())
                {
                    f.ShowDialog(app.MainForm);
                }
            }
        }
    }
}
