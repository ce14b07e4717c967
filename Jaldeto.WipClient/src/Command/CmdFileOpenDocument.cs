/*
 * Opens a plant document from the database through a selection dialog, enabled only with the
 * LoadPlantDocs right. The connection is checked first; only when the dialog returns OK is the
 * chosen plant loaded, optionally marking it as the default plant.
 */
using System.Windows.Forms;

using Jaldeto.Facade;
using Jaldeto.WipClient.Properties;

namespace Jaldeto.WipClient.Command
{
    class CmdFileOpenDocument : CmdBase
    {
        #region Command methods

        public override bool CanExecute(object param)
        {
            return app.Perms.LoadPlantDocs;
        }

        public override void Execute(object param)
        {
            if (CanExecute(param))
            {
                OpenDbDocument();
            }
        }

        #endregion

        public void OpenDbDocument()
        {
            // When the connection check fails, no dialog is shown.
            if (app.CheckDbConnection(false))
            {
                using (OpenDbDocumentForm f = new OpenDbDocumentForm())
                {
                    if (f.ShowDialog(app.MainForm) == DialogResult.OK)
                    {
                        PlantDocumentSystem pds = new PlantDocumentSystem();
                        // Settings of the outgoing document are saved before app.Document is
                        // replaced by the loaded one.
                        app.SaveDocumentSettings();
                        app.Document = pds.LoadPlantDocument(f.PlantGuid);
                        if (f.OpenAsDefault)
                        {
                            // The default plant is set here and saved with the config at exit.
                            Common.JaldetoConfig.System.PlantGuid = f.PlantGuid;
                        }
                    }
                }
            }
        }
    }
}
