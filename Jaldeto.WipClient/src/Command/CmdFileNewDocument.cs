/*
 * Creates a new plant document in the database and makes it both the current document and the
 * default plant saved to the config. Execute needs the CreatePlantDocs right outside the demo
 * version, then a successful close of any open document, before CreateDbDocument runs. A failed
 * database connection check ends creation without a document.
 */
using System;
using System.Windows.Forms;

using Jaldeto.Data;
using Jaldeto.Facade;
using Jaldeto.WipClient.Properties;
using Jaldeto.Common;
using Jaldeto.Common.Log;

namespace Jaldeto.WipClient.Command
{
    class CmdFileNewDocument : CmdBase
    {
        #region Command methods

        public override bool CanExecute(object param)
        {
            // Creating documents is blocked in the demo version; the facade needs the create right.
            return app.Perms.CreatePlantDocs && !app.Perms.IsDemoVersion;
        }

        public override bool IsVisible()
        {
            return true;
        }

        public override void Execute(object param)
        {
            // The && order means the current document is only closed once the right is confirmed,
            // and nothing is created if closing is refused.
            if (CanExecute(param) && CloseCurrentDocument())
            {
                CreateDbDocument();
            }
        }

        #endregion

        #region Commad private methods

        private bool CloseCurrentDocument()
        {
            // With no document there is nothing to close, so this counts as success.
            return (app.Document == null) || app.CloseDocument();
        }

        #endregion

        public void CreateDbDocument()
        {
            if (!app.CheckDbConnection(false)) return;

            PlantDocumentSystem pds = new PlantDocumentSystem(app.Perms);
            // A fresh GUID identifies the new plant; it is stored as the config's PlantGuid and
            // saved immediately.
            Guid plantGuid = Guid.NewGuid();
            app.Document = pds.CreateNewPlantDocument(plantGuid);

            JaldetoConfig.System.PlantGuid = plantGuid;
            JaldetoConfig.Save();
        }
    }
}
