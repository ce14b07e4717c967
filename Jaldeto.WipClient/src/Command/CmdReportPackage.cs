/*
 * Menu command that opens the reporting package dialog modally, owned by
 * WipClient.Current.MainForm, enabled only while a document is loaded and the user has the
 * CreateReportPacks right.
 */
using Jaldeto.WipClient.Properties;
using System.Windows.Forms;

namespace Jaldeto.WipClient.Command
{
    class CmdReportPackage : CmdBase
    {
        public override bool CanExecute(object param)
        {
            return (app.Document != null) && (app.Perms.CreateReportPacks);
        }

        public override void Execute(object param)
        {
            // The guard makes a direct call without a document or the right a no-op.
            if (CanExecute(param))
            {
                using (ReportingPackageForm form = new ReportingPackageForm())
                {
                    form.ShowDialog(WipClient.Current.MainForm);
                }
            }
        }
    }
}
