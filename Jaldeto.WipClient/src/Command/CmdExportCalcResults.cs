/*
 * Exports each calculated report result of the loaded document to its own file in a folder the
 * user picks, then opens that folder in Explorer. CanExecute enables the command only with the
 * CreateReports right and at least one stored result, and Execute re-checks it before exporting.
 * ExportReportResults suggests a folder, builds one file name per result key and hands each
 * DataSet to DataSetExport.ExportToExcel. OpenPathInExplorer runs last, once all files are
 * written.
 */
using System;
using System.Data;
using System.IO;
using System.Windows.Forms;

using Jaldeto.Facade;
using Jaldeto.WipClient.Properties;
using Obrotro.Excel;
using Obrotro.Framework;

namespace Jaldeto.WipClient.Command
{
    class CmdExportCalcResults : CmdBase
    {
        #region Command methods

        public override bool CanExecute(object param)
        {
            // An empty or null ReportResults collection disables the command, so the export loop
            // always has at least one key.
            return app.Perms.CreateReports && 
                (app.Document != null) && (app.Document.ReportResults != null) && (app.Document.ReportResults.Count > 0);
        }

        /// <summary>
        /// The command stays visible even when disabled.
        /// </summary>
        public override bool IsVisible()
        {
            return true;
        }

        public override void Execute(object param)
        {
            if (CanExecute(param))
            {
                ExportReportResults();
            }
        }

        #endregion

        #region private methods

        private void ExportReportResults()
        {
            // The Personal special folder is the user's documents folder.
            string path = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            // Suggests Jaldeto\Export under the user's documents folder and creates it so the
            // folder dialog can start there.
            path = System.IO.Path.Combine(path, "Jaldeto\\Export");
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }

            FolderBrowserDialog d = new FolderBrowserDialog();
            d.SelectedPath = path;
            // Cancelling the folder dialog ends the command with nothing written and Explorer not
            // opened.
            if (d.ShowDialog(app.MainForm) != DialogResult.OK) return;
            path = d.SelectedPath;

            string name;
            // There is no try block here, so an exception from naming or exporting any key leaves
            // the remaining keys unexported and propagates to the caller.
            foreach (string key in app.Document.ReportResults.Keys)
            {
                // For plant " North " and key "Day" this gives "North-Day.xml"; only the plant
                // name is trimmed.
                name = app.Document.PlantName.Trim() + "-" + key + ".xml";
                name = FileSystem.BuildValidFileName(name);
                name = System.IO.Path.Combine(path, name);
                name = FileSystem.GetUniqueFileName(name);
                // Each stored result is cast to DataSet, so a value of another type throws
                // InvalidCastException.
                DataSetExport.ExportToExcel((DataSet)(app.Document.ReportResults[key]), name);
            }
            OpenPathInExplorer(path);
        }

        /// <summary>
        /// Starts explorer with the folder as its argument; a start failure is shown to the user
        /// and not rethrown.
        /// </summary>
        private void OpenPathInExplorer(string path)
        {
            try
            {
                System.Diagnostics.Process process = new System.Diagnostics.Process();
                System.Diagnostics.ProcessStartInfo startInfo = new System.Diagnostics.ProcessStartInfo("explorer", path);
                process.StartInfo = startInfo;
                process.Start();
            }
            catch (Exception ex)
            {
                WipClient.ShowException("Error opening export folder!", ex);
            }
        }

        #endregion
    }
}
