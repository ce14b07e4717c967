/*
 * Menu command that opens the reference system dialog modally over the main form; it is enabled by
 * the CreateReports right alone, without needing a loaded document.
 */
using System.Windows.Forms;

using Jaldeto.Common;
using Jaldeto.Common.Data;
using Jaldeto.Data;
using Jaldeto.Facade;
using Jaldeto.WipClient.Properties;

namespace Jaldeto.WipClient.Command
{
    class CmdRefSystemTest : CmdBase
    {
        public override bool CanExecute(object param)
        {
            return app.Perms.CreateReports;
        }

        public override void Execute(object param)
        {
            // The guard makes a direct call without the CreateReports right a no-op.
            if (CanExecute(param))
            {
                using (ReferenceSystemForm referenceSystemForm = new ReferenceSystemForm())
                {
                    referenceSystemForm.ShowDialog(app.MainForm);
                }
            }
        }
    }
}
