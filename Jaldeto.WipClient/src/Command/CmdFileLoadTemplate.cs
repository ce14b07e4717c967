/*
 * Loads a plant template file the user picks and makes it the current document, enabled only by
 * the LoadTemplate right. LoadTemplate first asks PromptTemplatePath for a file; a cancelled
 * dialog ends the command. Load failures are reported to the user instead of being thrown.
 */
using System;

using Jaldeto.Common;
using Jaldeto.Facade;
using System.Windows.Forms;
using Jaldeto.WipClient.Properties;
using Obrotro.Framework;
using Jaldeto.Data;
using Jaldeto.Plant;

namespace Jaldeto.WipClient.Command
{
    class CmdFileLoadTemplate : CmdBase
    {
        #region Command methods

        public override bool CanExecute(object param)
        {
            return app.Perms.LoadTemplate;
        }

        public override void Execute(object param)
        {
            if (CanExecute(param))
            {
                LoadTemplate();
            }
        }

        #endregion

        private void LoadTemplate()
        {
            string fileName = PromptTemplatePath();
            // Null from the dialog means cancel, so nothing is loaded.
            if (String.IsNullOrEmpty(fileName)) return;

            try
            {
                PlantDocumentSystem pds = new PlantDocumentSystem();
                // If LoadTemplate throws, the assignment never runs and the current document stays
                // as it was.
                app.Document = pds.LoadTemplate(fileName);
            }
            catch (Exception ex)
            {
                WipClient.ShowException("Loading template failed!", ex);
            }
        }

        /// <summary>
        /// The dialog starts in the configured template folder, accepts only existing files,
        /// resolves shortcuts to their targets and returns null on cancel.
        /// </summary>
        private string PromptTemplatePath()
        {
            OpenFileDialog d = new OpenFileDialog();
            d.InitialDirectory = Settings.Default.DefaultPlantTemplateDir;
            d.DefaultExt = "bmat";
            d.Filter = JaldetoFiles.PlantTemplateFilter;
            d.CheckFileExists = true;
            d.DereferenceLinks = true;
            if (d.ShowDialog(app.MainForm) == DialogResult.OK)
            {
                return d.FileName;
            }
            return null;
        }
    }
}
