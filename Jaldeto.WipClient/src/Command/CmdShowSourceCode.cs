/*
 * Menu command that opens the source code view dialog modally over the main form; it is shown only
 * with the master dongle and enabled only when a document is also loaded.
 */
using System.Windows.Forms;
using Jaldeto.WipClient.Properties;

namespace Jaldeto.WipClient.Command
{
    class CmdShowSourceCode : CmdBase
    {
        public override bool CanExecute(object param)
        {
            return app.Document != null && app.MasterDongle;
        }

        public override bool IsVisible()
        {
            // Without the master dongle the command is hidden, not just disabled.
            return app.MasterDongle;
        }

        public override void Execute(object param)
        {
            if (CanExecute(param))
            {
                using (ViewSourceCodeForm form = new ViewSourceCodeForm())
                {
                    form.ShowDialog(WipClient.Current.MainForm);
                }
            }
        }
    }
}
