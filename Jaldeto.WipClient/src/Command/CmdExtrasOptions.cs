/*
 * Menu command that opens the client options dialog modally over the main form, enabled by the
 * EditClientOptions right alone, without needing a document.
 */
using System.Windows.Forms;
using Jaldeto.WipClient.Properties;

namespace Jaldeto.WipClient.Command
{
    class CmdExtrasOptions : CmdBase
    {
        public override bool CanExecute(object param)
        {
            return app.Perms.EditClientOptions;
        }

        public override void Execute(object param)
        {
            // The guard makes a direct call without the right a no-op.
            if (CanExecute(param))
            {
                using (OptionForm f = new OptionForm())
                {
                    f.ShowDialog(app.MainForm);
                }
            }
        }

    }
}
