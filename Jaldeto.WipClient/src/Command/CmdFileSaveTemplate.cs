/*
 * Saves the current plant document as a template file the user names, enabled only outside the
 * demo version, with the SaveTemplate right and a loaded document. SaveTemplate asks
 * PromptTemplatePath for a target; cancel ends the command, and save failures are shown to the
 * user rather than thrown.
 */
using System;

using Jaldeto.Common;
using Jaldeto.Facade;
using System.Windows.Forms;
using Jaldeto.WipClient.Properties;
using Jaldeto.Data;
using Jaldeto.Plant;

namespace Jaldeto.WipClient.Command
{
    class CmdFileSaveTemplate : CmdBase
    {
        #region Command methods

        public override bool CanExecute(object param)
        {
            // The demo check comes first, so demo users can never save templates whatever their
            // rights.
            return !app.Perms.IsDemoVersion && app.Perms.SaveTemplate && (app.Document != null);
        }

        public override void Execute(object param)
        {
            if (CanExecute(param))
            {
                SaveTemplate();
            }
        }

        #endregion

        #region private methods

        private void SaveTemplate()
        {
            string fileName = PromptTemplatePath();
            // Null from the dialog means cancel, so nothing is written.
            if (String.IsNullOrEmpty(fileName)) return;

            try
            {
                // The document is passed unchanged; app.Document is not replaced by saving.
                new PlantDocumentSystem().SaveTemplate(app.Document, fileName);
            }
            catch (Exception ex)
            {
                WipClient.ShowException("Saving template failed!", ex);
            }
        }
        
        /// <summary>
        /// Save dialog in the configured template folder that asks before overwriting, requires an
        /// existing folder and valid names, and returns null on cancel.
        /// </summary>
        private string PromptTemplatePath()
        {
            SaveFileDialog d = new SaveFileDialog();
            d.OverwritePrompt = true;
            d.DereferenceLinks = true;
            d.CheckPathExists = true;
            d.ValidateNames = true;
            d.InitialDirectory = Settings.Default.DefaultPlantTemplateDir;
            d.DefaultExt = "bmat";
            d.Filter = JaldetoFiles.PlantTemplateFilter;
            if (d.ShowDialog(app.MainForm) == DialogResult.OK)
            {
                return d.FileName;
            }
            return null;
        }

        #endregion
    }
}
