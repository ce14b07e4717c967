/*
 * Imports a report package file chosen by the user, enabled with the CreatePlantDocs right outside
 * the demo version. ImportPlantDoc gets the file name from GetReportPackageName, shows a status
 * entry while ReportPackageSystem imports it, and reports failures to the user rather than
 * throwing. No document needs to be loaded.
 */
using System;
using System.Windows.Forms;
using Jaldeto.Facade;
using Jaldeto.WipClient.Properties;
using Jaldeto.Data;

namespace Jaldeto.WipClient.Command
{
    class CmdReportPackageImport : CmdBase
    {
        #region Command methods

        public override bool CanExecute(object param)
        {
            return app.Perms.CreatePlantDocs && !app.Perms.IsDemoVersion;
        }

        public override void Execute(object param)
        {
            if (CanExecute(param))
            {
                ImportPlantDoc();
            }
        }

        #endregion
        
        #region private methods

        private void ImportPlantDoc()
        {
            string fileName = GetReportPackageName();
            // An empty or null name means the user cancelled, so no status is shown and nothing is
            // imported.
            if (String.IsNullOrEmpty(fileName)) return;
            // The status starts at 0; the returned ProgressInfo is passed back to app.ShowStatus
            // when the import ends.
            ProgressInfo progress = app.ShowStatus("Importing report package...", 0);
            try
            {
                new ReportPackageSystem().ImportReportPackage(fileName);
                app.ShowStatus(progress);
            }
            catch (Exception ex)
            {
                // The status is handed back before the error dialog, so it is done on both the
                // success and the failure path.
                app.ShowStatus(progress);
                WipClient.ShowException("Importing report package failed!", ex);
            }
        }
        /// <summary>
        /// Eingabe des Dateinamens für den Import.
        /// </summary>
        /// <returns>Der vollständige Dateiname oder null</returns>
        private string GetReportPackageName()
        {
            // Only existing files in existing folders can be chosen; the default extension is
            // brpz.
            OpenFileDialog d = new OpenFileDialog();
            d.Title = "Select Report Package";
            d.DefaultExt = "brpz";
            d.Filter = JaldetoFiles.ReportPackFilter;

            d.CheckFileExists = true;
            d.CheckPathExists = true;
            // Any exception from showing the dialog is swallowed and yields null, which the caller
            // treats like cancel.
            try
            {
                if (d.ShowDialog(app.MainForm) == DialogResult.OK)
                {
                    return d.FileName;
                }
                else
                {
                    return null;
                }
            }
            catch
            {
                return null;
            }
        }

        #endregion
    }
}
