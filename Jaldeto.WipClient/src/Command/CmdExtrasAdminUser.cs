/*
 * Menu command that opens the user admin dialog modally over the main form; it is enabled by the
 * AdminUsers right or by WipClient.Current.MasterDongle, and no document is needed.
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
    class CmdExtrasAdminUser : CmdBase
    {
        public override bool CanExecute(object param)
        {
            // Either condition alone is enough to enable the command.
            return app.Perms.AdminUsers || WipClient.Current.MasterDongle;
        }

        public override void Execute(object param)
        {
            if (CanExecute(param))
            {
                using (AdminUserForm f = new AdminUserForm())
                {
                    f.ShowDialog(app.MainForm);
                }
            }
        }

    }
}
