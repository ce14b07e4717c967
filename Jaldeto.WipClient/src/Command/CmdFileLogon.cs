/*
 * Logs a user on through the logon dialog and, on success, loads the default plant document; it is
 * enabled only while nobody is logged on. Before the dialog it checks the application's expiration
 * date: an expired application shows a warning and stops, while one in the post-expiration state
 * warns and still allows logon.
 */
using System;

using System.Windows.Forms;
using Jaldeto.Facade;
using Jaldeto.WipClient.Properties;

namespace Jaldeto.WipClient.Command
{
    class CmdFileLogon : CmdBase
    {
        #region Command methods

        public override bool CanExecute(object param)
        {
            return !app.Perms.IsLoggedOn;
        }

        public override void Execute(object param)
        {
            if (CanExecute(param))
            {
                // Expired blocks logon entirely; the warning shows the expiration date.
                if (app.Perms.IsAppExpired())
                {
                    WipClient.ShowWarning(
                        String.Format(StringResources.MsgAppExpired, app.Perms.ExpirationDate.ToShortDateString()),
                        HelpId.NoHelpAvailiable
                        );
                    return;
                }
                // This warning is informational; logon continues after it.
                if (app.Perms.IsPostExpiration())
                {
                    WipClient.ShowWarning(
                        String.Format(StringResources.MsgAppPostExpiration, (DateTime.Now - app.Perms.ExpirationDate).Days), // the text asks for days
                        HelpId.NoHelpAvailiable
                        );
                }
                using (LogonForm l = new LogonForm())
                {
                    // The logon dialog is shown without an owner form.
                    if (l.ShowDialog() == DialogResult.OK)
                    {
                        app.LoadDefaultPlantDoc(null);
                    }
                }
            }
        }

        #endregion
    }
}
