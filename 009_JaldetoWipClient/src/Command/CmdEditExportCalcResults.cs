using System.Windows.Forms;
using Jaldeto.WipClient.Properties;

namespace Jaldeto.WipClient.Command
{
    class CmdEditExportCalcResults : CmdBase
    {
        public override bool CanExecute(object param)
        {
            // Either import right allows this export.
            return  (app.Perms.ImportRecValues || app.Perms.ImportEditConfig) && (app.Document != null);
        }

        public override void Execute(object param)
        {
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
