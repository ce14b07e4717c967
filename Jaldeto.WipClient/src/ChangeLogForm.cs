/*
 * Shows the current document's change log in a grid for a chosen date range. PlantDocumentSystem
 * loads entries into Document.ChangeLog, which the grid is bound to, so each query refreshes the
 * grid in place. Delete opens a separate dialog and then queries again, and Export writes the grid
 * through GridExporter and opens the result. Failures are reported to the user instead of
 * propagating.
 */
using System;
using System.Windows.Forms;
using Jaldeto.Facade;
using Janus.Windows.EditControls;


namespace Jaldeto.WipClient
{
    internal partial class ChangeLogForm : PlantDocumentFormBase 
    {
        
        /// <summary>
        /// Created on first use by the PlantDocSystem property.
        /// </summary>
        PlantDocumentSystem _plantDocSystem;
                
        public ChangeLogForm()
        {
            InitializeComponent(); 
            FormUtil.SetVisualStyles(this);

            // Document must be set before InitControls, which binds the grid to it and runs the
            // first query.
            Document = WipClient.Current.Document;
            InitControls();
        }

        private void InitControls()
        {
            // Deleting is enabled only when the user's permissions allow it.
            btnDelete.Enabled = WipClient.Current.Perms.DeleteChangeLog;
            CancelButtonText = Properties.StringResources.CloseButtonText;
            OKButtonVisible = false;
            ApplyButtonVisible = false;

            // The start date is a week before today; the end picker keeps its default value.
            dtpStartDate.Value = DateTime.Now.Date.AddDays(-7);

            if(Document != null)
            {
                grid.SetDataBinding(Document.ChangeLog, null);
                ReQuery();
            }

        }

        private void ReQuery()
        {
            try 
            {
                if (Document == null || Document.Key == Guid.Empty)
                    return;

                // Only the date parts of the pickers are passed, so times of day are dropped.
                PlantDocSystem.LoadChangeLog(Document, dtpStartDate.Value.Date, dtpEndDate.Value.Date);
            }
            catch (Exception ex)
            {
                WipClient.ShowException("Error loading change log!", ex, this); 
            }
        }

        private void DeleteChangeLog()
        {
            try
            {
                using(DeleteChangeLogForm f = new DeleteChangeLogForm())
                {
                    f.ShowDialog(this);
                }
            }
            catch (Exception ex)
            {
                WipClient.ShowError("Error deleting change log data!" + Environment.NewLine + ex.Message,
                                        HelpId.NoHelpAvailiable, this);
            }
        }

        private void Export()
        {
            try
            {
                GridExporter exporter = new GridExporter(grid);
                // Process.Start opens the exported file with its associated application.
                System.Diagnostics.Process.Start(exporter.Export());
            }
            catch (Exception ex)
            {
                WipClient.ShowError("Error exporting change log data!" + Environment.NewLine + ex.Message,
                                        HelpId.NoHelpAvailiable, this);
            }
        }

        private PlantDocumentSystem PlantDocSystem
        {
            get
            {
                if (_plantDocSystem == null)
                {
                    _plantDocSystem = new PlantDocumentSystem(Permissions.Current);
                }
                return _plantDocSystem;
            }
        }

        private void btnReQuery_Click(object sender, EventArgs e)
        {
            ReQuery();
        }

        private void btnExport_Click(object sender, EventArgs e)
        {
            Export();
        }

        private void btnDelete_Click(object sender, EventArgs e)
        {
            DeleteChangeLog();
            // Runs after the dialog closes whatever its outcome, so the grid reflects any
            // deletion.
            ReQuery();
        }

    }    
    
   }
