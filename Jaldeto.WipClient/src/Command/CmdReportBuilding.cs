/*
 * Menu command that opens the report builder dialog modally over the main form, enabled only with
 * the CreateReports right while a plant document is loaded.
 */
using System.Windows.Forms;

using Jaldeto.WipClient.Properties;
using Jaldeto.Common.Data;
using Jaldeto.Data;
using Jaldeto.Plant;
using Jaldeto.Facade;
using Jaldeto.Common;
using Jaldeto.Common.Tokens;

namespace Jaldeto.WipClient.Command
{
    /// <summary>
    /// Report Building mit Datenbank-Anbindung
    /// </summary>
    class CmdReportBuilding : CmdBase
    {
        public override bool CanExecute(object param)
        {
            return app.Perms.CreateReports && (app.Document != null);
        }

        public override void Execute(object param)
        {
            // The guard makes a direct call without the CreateReports right or a loaded document a
            // no-op, so the report builder never opens without a document.
            if (CanExecute(param))
            {
                using (ReportBuilderForm f = new ReportBuilderForm())
                {
                    f.ShowDialog(app.MainForm);
                }
            }
        }
    }
}
