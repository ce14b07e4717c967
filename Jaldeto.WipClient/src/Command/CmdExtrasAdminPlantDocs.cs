/*
 * Menu command that opens the plant document admin dialog modally over the main form, enabled by
 * the AdminPlantDocs right alone, without needing a loaded document.
 */
using System.Windows.Forms;
using Jaldeto.WipClient.Command;
using Jaldeto.WipClient.Properties;

namespace Jaldeto.WipClient.Command
{
    class CmdExtrasAdminPlantDocs : CmdBase
    {

        public override bool CanExecute(object param)
        {
            return app.Perms.AdminPlantDocs;
        }

        public override void Execute(object param)
        {
            // The guard makes a direct call without the right a no-op.
            if (CanExecute(param))
            {
                using (AdminPlantDocsForm form = new AdminPlantDocsForm())
                {
                    form.ShowDialog(app.MainForm);
                }
            }
        }
    }
}
