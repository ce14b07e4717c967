/*
 * Menu command that opens the plant configuration dialog modally over the main form, enabled only
 * for users with the EditPlantDocs right while a plant document is loaded.
 */
using Jaldeto.WipClient.Properties;
using System.Windows.Forms;

namespace Jaldeto.WipClient.Command
{
    class CmdEditPlantConfig : CmdBase
    {
        public override bool CanExecute(object param)
        {
            return app.Perms.EditPlantDocs && (app.Document != null);
        }

        public override void Execute(object param)
        {
            // Execute re-checks CanExecute, so a direct call without the right or without a
            // document does nothing.
            if (CanExecute(param))
            {
                using (EditPlantConfigForm f = new EditPlantConfigForm())
                {
                    f.ShowDialog(app.MainForm);
                }
            }
        }
    }
}
