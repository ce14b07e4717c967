/*
 * Menu command that opens the calculation export definition admin dialog modally over the main
 * form, enabled only with the AdminPlantDocs right while a plant document is loaded.
 */
using Jaldeto.WipClient.Properties;
using System.Windows.Forms;
using Jaldeto.Facade;
using Jaldeto.Common.Data;
using Janus.Windows.GridEX;
using Jaldeto.Data;
using Jaldeto.Common.Tokens;
using Jaldeto.Common;

namespace Jaldeto.WipClient.Command
{
    class CmdExtrasAdminCalcExportDef : CmdBase
    {
        public override bool CanExecute(object param)
        {
            return app.Perms.AdminPlantDocs && (app.Document != null);
        }

        public override void Execute(object param)
        {
            // The guard makes a direct call without the right or without a document a no-op.
            if (CanExecute(param))
            {
                using (AdminCalcExportDefForm f = new AdminCalcExportDefForm())
                {
                    f.ShowDialog(app.MainForm);
                }
            }
        }

    }
}
