/*
 * Opens the import/export dialog in calc-results export mode, modal over the main window, but only
 * when a document is open and the user has an export right.
 */
using System.Windows.Forms;
using Jaldeto.WipClient.Properties;

namespace Jaldeto.WipClient.Command
{
    class CmdEditExportCalcResults : CmdBase
    {
        public override bool CanExecute(object param)
        {
            // Any export right allows this export; the exporters check their own right.
            return  (app.Perms.ExportSimple || app.Perms.ExportDetailed || app.Perms.ExportEditConfig) && (app.Document != null);
        }

        public override void Execute(object param)
        {
            // CanExecute is checked again here, so a direct call without the rights or without a
            // document does nothing.
            if (CanExecute(param))
            {
                using (ImportExportRecValuesForm f = new ImportExportRecValuesForm(DataExchangeFormMode.ExportCalcResults))
                {
                    f.ShowDialog(app.MainForm);
                }
            }
        }
    }
}
