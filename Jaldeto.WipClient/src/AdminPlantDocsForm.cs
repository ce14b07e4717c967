/*
 * Lists every plant from the document system in a checkable grid and lets the user remove plant
 * documents or delete their operation data. The constructor fills a two-column table (plant Guid,
 * name) and binds it to the grid. Each change to the checked rows re-evaluates which buttons are
 * enabled. Both delete actions ask for confirmation and work only on checked rows; plants whose
 * document is currently loaded are never removed.
 */
using System;
using System.Windows.Forms;
using System.Data;
using Jaldeto.Facade;
using Janus.Windows.GridEX;
using Jaldeto.WipClient.Properties;

namespace Jaldeto.WipClient {
	internal partial class AdminPlantDocsForm : Form {

		private WipClient m_App = WipClient.Current;
		
		private PlantDocumentSystem m_PS;

		private DataTable m_PlantDocs;

		public AdminPlantDocsForm() {

			InitializeComponent();
			FormUtil.SetAppIcon(this);
			FormUtil.SetVisualStyles(this);
			Util.LocalizeGrid(docGrid);
			m_PS = new PlantDocumentSystem();

			InitPlantDocsTable();
			AddBindings();
		}

		/// <summary>
		/// The table is filled before AddBindings binds it, so the grid sees the rows when bound.
		/// </summary>
		private void InitPlantDocsTable() {
			m_PlantDocs = new DataTable();
			m_PlantDocs.Columns.Add("PlantGuid", typeof(Guid));
			m_PlantDocs.Columns.Add("Name", typeof(string));
			QueryDocuments();
		}

		private void AddBindings() {
			docGrid.SetDataBinding(m_PlantDocs, null);
		}

		private void QueryDocuments() {

			// Rows are cleared first so a refresh after deletion does not duplicate plants.
			m_PlantDocs.Clear();

			try {
				foreach (Common.PlantListItem row in m_PS.GetPlantList().Values) {
					m_PlantDocs.Rows.Add(row.PlantGuid, row.Name);
				}
				DocumentSelectionChanged();
			} catch (Exception ex) {
				WipClient.ShowException(StringResources.ExQueryPlantDocs, ex);
			}
		}

		/// <summary>
		/// Example: three checked plants, one of them loaded, gives 3 affected and 2 not opened, so
		/// both buttons are enabled.
		/// </summary>
		private void DocumentSelectionChanged() {
			Guid plantGuid;
			int affectedPlants = 0;
			int affectedNotOpenedPlants = 0;
			foreach (GridEXRow row in docGrid.GetCheckedRows()) {
				affectedPlants++;
				plantGuid = (Guid)row.Cells["PlantGuid"].Value;
				if (!m_App.IsDocumentLoaded(plantGuid)) {
					affectedNotOpenedPlants++;
				}
			}
			btnDelDoc.Enabled = affectedNotOpenedPlants > 0;
			btnDelRecValues.Enabled = affectedPlants > 0;
		}

		private void DeleteSelectedPlants() {
			Guid plantGuid;
			int deletedPlantsWithoutChilds = 0;
			int affectedMachines = 0;
			if (WipClient.ShowYesNoQuestion(StringResources.MsgDelSelPlantDocs, HelpId.NoHelpAvailiable) == DialogResult.Yes) {
				try {
					foreach (GridEXRow row in docGrid.GetCheckedRows()) {
						plantGuid = (Guid)row.Cells["PlantGuid"].Value;
						// Loaded plants are skipped and only counted, so that the close-document
						// warning is shown afterwards.
						if (!m_App.IsDocumentLoaded(plantGuid)) {
							m_PS.DeletePlant(plantGuid);
							deletedPlantsWithoutChilds++;
						} else {
							affectedMachines++;
						}
					}
				} catch (Exception ex) {
					WipClient.ShowException(StringResources.ExDelPlantDoc, ex);
				}

				// These checks also run after an exception, using the counts reached before it.
				if (affectedMachines > 0) {
					WipClient.ShowWarning(StringResources.MsgDelPlantDocClose, HelpId.NoHelpAvailiable);
				}

				if (deletedPlantsWithoutChilds > 0) {
					QueryDocuments();
				}
			}
		}

		private void DeleteRecValuesFromSelectedPlants() {
			if (WipClient.ShowYesNoQuestion(StringResources.MsgDelRecValues, HelpId.NoHelpAvailiable) == DialogResult.Yes) {
				try {
					// An exception stops the loop, so later checked plants keep their data; the
					// list is not re-queried afterwards.
					foreach (GridEXRow row in docGrid.GetCheckedRows()) {
						Guid plantGuid = (Guid)row.Cells["PlantGuid"].Value;
						m_PS.DeleteRecValues(plantGuid);
					}
				} catch (Exception ex) {
					WipClient.ShowException(StringResources.ExDelRecValues, ex);
				} 
			}
		}

		private void docGrid_RowCheckStateChanged(object sender, RowCheckStateChangeEventArgs e) {
			DocumentSelectionChanged();
		}

		private void btnDelDoc_Click(object sender, EventArgs e) {
			DeleteSelectedPlants();
		}

		private void btnDelRecValues_Click(object sender, EventArgs e) {
			DeleteRecValuesFromSelectedPlants();
		}

		private void btnClose_Click(object sender, EventArgs e) {
			Close();
		}
	}
}
