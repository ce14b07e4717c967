/*
 * Menu command that logs the user off, enabled only while logged on.
 */
using Jaldeto.WipClient.Properties;

namespace Jaldeto.WipClient.Command
{
    class CmdFileLogoff : CmdBase
    {
        #region Command methods

        public override bool CanExecute(object param)
        {
            return app.Perms.IsLoggedOn;
        }

        public override void Execute(object param)
        {
            if (CanExecute(param))
            {
                // Log off and clearing the document happen only when app.CloseDocument returns
                // true; on false the session and document remain.
                if (app.CloseDocument())
                {
                    app.Perms.Logoff();
                    app.Document = null;
                }
            }
        }

        #endregion
    }
}
