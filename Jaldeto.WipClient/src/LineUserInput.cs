/*
 * A WinForms user control for editing the user-entered values of one report pack for one plant
 * component, held in the `UserInput` rows of a `ReportPackData` set. The first tab lists one grid
 * row per parameter whose `UserInput` row has no `RecDate`. The second tab lists timed
 * target/actual pairs for the parameter prefix chosen in the combo box. `Rebind` must run first:
 * it stores the data set, report pack and component id that every other method reads, then fills
 * both grids. The owner then calls `ValidateAll` and `Apply`, which write the grid contents back
 * into the data set.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using Obrotro.Controls;
using Obrotro.Framework;
using Jaldeto.Common;
using Jaldeto.WipClient.Properties;
using Jaldeto.Facade;
using Jaldeto.Facade.Calculation;

namespace Jaldeto.WipClient
{
    public class LineUserInput : UserControl
    {
	    private ReportPackData m_Data;
	    /// <summary>
	    /// The report pack row whose `FirstDate` becomes the default date for new adjustment rows,
	    /// and which is passed on when adjustment rows are added to `UserInput`.
	    /// </summary>
	    private ReportPackData.ReportPackRow m_ReportPack;
	    /// <summary>
	    /// The component id used in every row filter. The value 1 hides the tab strip and makes
	    /// `ValidateAdjGrid` skip its checks.
	    /// </summary>
	    private int m_CompId;
	    /// <summary>
	    /// The key prefix shown on the adjustments tab, such as "O2" or "CO2", or null. It is set
	    /// only in the combo handler, and while it is null `RebindAdjGrid` and `ApplyAdjInput` do
	    /// nothing.
	    /// </summary>
	    private string m_AbjParamSelected;

	    private System.ComponentModel.IContainer components;
	    private Janus.Windows.GridEX.GridEX gridPeriod;
	    private Janus.Windows.UI.Tab.UITab tabStrip;
	    private Janus.Windows.UI.Tab.UITabPage pgPeriod;
	    private Janus.Windows.UI.Tab.UITabPage pgAdj;
	    private Janus.Windows.GridEX.GridEX gridAdj;
	    private System.Windows.Forms.Label lblAdjParam;
	    private Janus.Windows.EditControls.UIComboBox cboAdjParam;

	    public LineUserInput()
		{
			InitializeComponent();
			InitControls();
		}

        private void InitControls()
		{
			PopulateAdjParamCombo();
		}

        /// <summary>
        /// Keeps the three values in fields for later calls, then rebuilds both grids from them.
        /// Any values edited in the grids before this call and not yet applied are dropped.
        /// </summary>
        internal void Rebind(ReportPackData data, ReportPackData.ReportPackRow reportPack, int compId)
        {
			m_Data = data;
			m_ReportPack = reportPack;
			m_CompId = compId;
			RebindPeriodGrid();
			RebindAdjGrid();

			tabStrip.ShowTabs = (compId != 1);	// Hide the tab strip for the Ammonia loop!
		}

		internal bool ValidateAll()
		{
			// `&&` short-circuits, so when a period value fails, the adjustment rows are not
			// checked and their error icons are not refreshed.
			return ValidatePeriodGrid() &&
				   ValidateAdjGrid();
		}

		/// <summary>
		/// Period values are written first, then adjustments. The result is always true, so callers
		/// should run `ValidateAll` beforehand.
		/// </summary>
		internal bool Apply()
		{
			ApplyPeriodInput();
			ApplyAdjInput();
			return true;
		}

		private void grid_Error(object sender, Janus.Windows.GridEX.ErrorEventArgs e)
		{
			WipClient.ShowError(e.ErrorMessage, HelpId.NoHelpAvailiable, this);
		}

		#region Values for Reporting period

		/// <summary>
		/// Builds one unbound grid row per period value of this component. Each grid row keeps its
		/// `UserInput` `AutoId` so that `ApplyPeriodInput` and `ValidatePeriodRow` can find the
		/// source row again. Inputs whose parameter is not found in the plant document are left out
		/// of the grid.
		/// </summary>
		internal void RebindPeriodGrid()
        {
			gridPeriod.ClearItems();

            // Add the select operation to fetch only the item that from the current loop
            string expr = "RecDate IS NULL AND ComponentId = " + m_CompId;

            foreach (ReportPackData.UserInputRow uiRow in m_Data.UserInput.Select(expr))
            {
                // Find corresponding parameter to get name etc
                PlantData.ParamRow paramRow =
                    WipClient.Current.Document.Param.FindByPrimaryKeys(uiRow.ParamKey, m_CompId);
                if (paramRow != null)
                {
                    Janus.Windows.GridEX.GridEXRow geRow = gridPeriod.AddItem();

                    geRow.BeginEdit();
                    geRow.Cells["AutoId"].Value = uiRow.AutoId;
                    geRow.Cells["ParamGroup"].Value = paramRow.ParamGroupRow.Name;
                    geRow.Cells["ParamKey"].Value = uiRow.ParamKey;
                    geRow.Cells["Name"].Value = paramRow.Name;
                    geRow.Cells["Unit"].Value = paramRow.IsParamUnitNull() ? "" : paramRow.ParamUnit;
                    // The stored number is wrapped as an `AvgValue`, which is the type the
                    // `AvgValue` column's parse handler produces and the type the validators cast
                    // back.
                    geRow.Cells["AvgValue"].Value = new AvgValue(uiRow.NumValue);
                    geRow.Cells["Description"].Value = paramRow.IsDescriptionNull() ? string.Empty : paramRow.Description;
                    geRow.EndEdit();
                }
            }
        }

        /// <summary>
        /// Copies only `Avg` back into `NumValue`. Any uncertainty held in the `AvgValue` is not
        /// stored.
        /// </summary>
        internal void ApplyPeriodInput()
        {
            foreach (Janus.Windows.GridEX.GridEXRow geRow in gridPeriod.GetDataRows())
            {
                if (geRow.RowType == Janus.Windows.GridEX.RowType.Record)
                {
                    ReportPackData.UserInputRow uiRow =
                        m_Data.UserInput.FindByAutoId((int)geRow.Cells["AutoId"].Value);

                    AvgValue av = (AvgValue)geRow.Cells["AvgValue"].Value;
                    uiRow.NumValue = av.Avg;
                }
            }
        }

        #region Event handlers and methods for Values for Reporting period

        #region gridPeriod Event Handlers
        private void gridPeriod_FormattingRow(object sender, Janus.Windows.GridEX.RowLoadEventArgs e)
        {
            if (e.Row.RowType == Janus.Windows.GridEX.RowType.Record)
            {
                // The description shown as a tooltip on both the key cell and the name cell.
                object o = e.Row.Cells["Description"].Value;
                if (o != null)
                {
                    e.Row.Cells["ParamKey"].ToolTipText = o.ToString();
                    e.Row.Cells["Name"].ToolTipText = o.ToString();
                }
            }
        }

        /// <summary>
        /// Cancelling here keeps the user in the row until the value passes the limit checks.
        /// </summary>
        private void gridPeriod_UpdatingRecord(object sender, CancelEventArgs e)
        {
            if (!ValidatePeriodRow(gridPeriod.GetRow()))
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Run again after a cancelled edit so the error icon and tooltip match the restored value.
        /// </summary>
        private void gridPeriod_RowEditCanceled(object sender, Janus.Windows.GridEX.RowActionEventArgs e)
        {
            ValidatePeriodRow(gridPeriod.GetRow());
        }
        private void gridPeriod_ParseEditValue(object sender, Janus.Windows.GridEX.ParseEditValueEventArgs e)
        {
            // If the input value could not be converted to an Double --> 
            // set a value that's easy to validate later

            if (e.Column.Key == "AvgValue")
            {
                // Convert value to the right type (AvgValue)
                try
                {
                    // An empty entry becomes `AvgValue.Empty`, and a failed parse becomes
                    // `AvgValue.Empty` with the exception handed back to the grid. In both cases
                    // validation later meets a value with no average and reports it.
                    if (e.Value.ToString().Length > 0)
                    {
                        e.ConvertedValue = AvgValue.Parse(e.Value.ToString());
                    }
                    else
                    {
                        e.ConvertedValue = AvgValue.Empty;
                    }
                }
                catch (Exception ex)
                {
                    e.ConvertedValue = AvgValue.Empty;
                    e.ParseException = ex;
                }
            }
        }
        #endregion

        /// <summary>
        /// Every row is checked even after one fails, so each invalid cell gets its icon and
        /// tooltip.
        /// </summary>
        private bool ValidatePeriodGrid()
        {
            bool isGridValid = true;

            foreach (Janus.Windows.GridEX.GridEXRow geRow in gridPeriod.GetDataRows())
            {
                if (!ValidatePeriodRow(geRow))
                    isGridValid = false;
            }

            return isGridValid;
        }

        private bool ValidatePeriodRow(Janus.Windows.GridEX.GridEXRow geRow)
        {
            bool isRowValid = true;

            ReportPackData.UserInputRow uiRow =
                m_Data.UserInput.FindByAutoId((int)geRow.Cells["AutoId"].Value);

            // Get the corresponding parameter row
            PlantData.ParamRow paramRow =
                    WipClient.Current.Document.Param.FindByPrimaryKeys(uiRow.ParamKey, m_CompId);

            AvgValue av = (AvgValue)geRow.Cells["AvgValue"].Value;

            // Validate the input
            string sErrorMessage = ValidatePeriodInput(uiRow, av);

            // The ESC hint is added only for the selected row, the one the user may be editing.
            string errEsc = geRow.Selected ? " (press 'ESC' to cancel edit)" : string.Empty;

            if (string.IsNullOrEmpty(sErrorMessage))
            {
                geRow.Cells["AvgValue"].Image = null;
                geRow.Cells["AvgValue"].ToolTipText = string.Empty;
            }
            else
            {
                geRow.Cells["AvgValue"].Image = Resources.ImgError;
                geRow.Cells["AvgValue"].ToolTipText = sErrorMessage + errEsc;
                isRowValid = false;
            }

            return isRowValid;
        }

        /// <summary>
        /// Returns null when the value is acceptable. Limits are inclusive: with `MinValue` 0 and
        /// `MaxValue` 100, both 0 and 100 pass, while -0.1 returns the "greater than or equal 0"
        /// message. A missing limit is not checked.
        /// </summary>
        private string ValidatePeriodInput(ReportPackData.UserInputRow uiRow, AvgValue avg)
        {
            // Value must be present
            string sErrorMessage = null;

            if (avg.IsAvgNull)
            {
                sErrorMessage = "A value must be entered";
            }
            else
            {
                // Get the corresponding parameter row
                PlantData.ParamRow paramRow =
                    WipClient.Current.Document.Param.FindByPrimaryKeys(uiRow.ParamKey, m_CompId);

                if (paramRow != null)
                {
                    // Min limit
                    if (!paramRow.IsMinValueNull() && avg.Avg < paramRow.MinValue)
                        sErrorMessage = "The value must be greater than or equal " + paramRow.MinValue;
                    // Max limit
                    else if (!paramRow.IsMaxValueNull() && avg.Avg > paramRow.MaxValue)
                        sErrorMessage = "The value must be less than or equal " + paramRow.MaxValue;
                }
            }

            return sErrorMessage;
        }
        #endregion

        #region Adjustments
        private void PopulateAdjParamCombo()
		{
			// Add items
			cboAdjParam.Items.Clear();
			// The item value is the key prefix. "O2" becomes the keys "O2target" and "O2actual" in
			// the `UserInput` filter.
			cboAdjParam.Items.Add("O2 concentration", "O2");
			cboAdjParam.Items.Add("CO2 concentration", "CO2");

			// Set default value
			cboAdjParam.SelectedValue = "O2";
		}

		/// <summary>
		/// Merges the target row and the actual row that share a `RecDate` into one grid row.
		/// `FindAdjRow` finds the grid row already made for that time. The date part goes into
		/// `RecDate` and the "HH:mm" text into `RecTime`, and `GetAdjRecTime` joins them back
		/// together for comparisons.
		/// </summary>
		private void RebindAdjGrid()
        {
			// Clear the grid
			gridAdj.ClearItems();

			if (null == m_Data || string.IsNullOrEmpty(m_AbjParamSelected))
				return;

			// New rows the user adds start with the report pack's first date.
			gridAdj.RootTable.Columns["RecDate"].DefaultValue = m_ReportPack.FirstDate;

			// Add the select operation to fetch only the item that from the current loop
			string expr = string.Format("ComponentId = {0} AND (ParamKey = '{1}target' OR ParamKey = '{1}actual') ",
				m_CompId, m_AbjParamSelected);

			foreach (ReportPackData.UserInputRow uiRow in m_Data.UserInput.Select(expr))
			{
				// Undated inputs belong to the period tab, so they are skipped here.
				if (uiRow.IsRecDateNull())
					continue;

				// Find the corresponding grid row
				Janus.Windows.GridEX.GridEXRow geTargetActualRow = FindAdjRow(uiRow.RecDate);
				// Not added before?  --> Create a new grid row
				if (null == geTargetActualRow)
					geTargetActualRow = gridAdj.AddItem();

				geTargetActualRow.BeginEdit();

				// Update the row
				geTargetActualRow.Cells["RecDate"].Value = uiRow.RecDate.Date;
				geTargetActualRow.Cells["RecTime"].Value = uiRow.RecDate.ToString("HH:mm");

				if (uiRow.ParamKey.EndsWith("target"))
					geTargetActualRow.Cells["TargetValue"].Value = uiRow.NumValue;
				else if (uiRow.ParamKey.EndsWith("actual"))
					geTargetActualRow.Cells["ActualValue"].Value = uiRow.NumValue;

				geTargetActualRow.EndEdit();
			}

		}

		#region Event handlers and methods for Adjustments

		/// <summary>
		/// Validates the rows of the prefix being left. If they pass, they are written to the data
		/// set before `RebindAdjGrid` clears the grid, so the edits survive the switch. If they
		/// fail, the selection is set back, and the user stays on the invalid rows.
		/// </summary>
		private void cboAdjParam_SelectedValueChanged(object sender, EventArgs e)
		{
			if (ValidateAdjParam(m_AbjParamSelected))
			{
				ApplyAdjInput();

				// OK --> Select the new parameter
				m_AbjParamSelected = cboAdjParam.SelectedValue is string ? cboAdjParam.SelectedValue.ToString() : null;
				// Reformat the grid
				RebindAdjGrid();
			}
			else
			{
				// Restore the current value
				cboAdjParam.SelectedValue = m_AbjParamSelected;
			}
		}

		#region Help methods

		private Janus.Windows.GridEX.GridEXRow FindAdjRow(DateTime dateTime)
		{
			foreach (Janus.Windows.GridEX.GridEXRow geRow in gridAdj.GetRows())
			{
				if (geRow.RowType == Janus.Windows.GridEX.RowType.Record && GetAdjRecTime(geRow) == dateTime)
					return geRow;
			}
			return null;
		}

		/// <summary>
		/// Returns `DateTime.MinValue` whenever the date or the time text is missing or cannot be
		/// parsed. For example, `RecDate` set to a date with `RecTime` "08:30" gives that date at
		/// 08:30.
		/// </summary>
		private DateTime GetAdjRecTime(Janus.Windows.GridEX.GridEXRow geRow)
		{
			if (null == geRow)
				return DateTime.MinValue;

			// Date part
			object oDate = geRow.Cells["RecDate"].Value;
			if (!(oDate is DateTime))
				return DateTime.MinValue;

			// Check for possibly null (from new rows)
			object oTime = geRow.Cells["RecTime"].Value;
			if (!(oTime is string))
				return DateTime.MinValue;

			TimeSpan tsTime;
			if (!TimeSpan.TryParse(oTime.ToString(), out tsTime))
				return DateTime.MinValue;
			DateTime dtRecDate = (DateTime)oDate;
			dtRecDate = dtRecDate.Date.Add(tsTime);
			return dtRecDate;
		}

		#endregion

		/// <summary>
		/// Replaces rather than updates. Every stored target/actual row for this component and
		/// prefix is removed, then two rows are added for each grid row that passes
		/// `ValidateAdjRow`. Grid rows that fail are not written back.
		/// </summary>
		private void ApplyAdjInput()
		{
			if (null == m_Data || string.IsNullOrEmpty(m_AbjParamSelected))
				return;

			// Remove all Adj. rows for the selected component that begins with the currently selected parameter key
			string expr = string.Format("ComponentId = {0} AND (ParamKey = '{1}target' OR ParamKey = '{1}actual') ",
				m_CompId, m_AbjParamSelected);

			// `Select` returns a row array, so removing rows from the table inside this loop does
			// not change the collection being enumerated.
			foreach (ReportPackData.UserInputRow uiRow in m_Data.UserInput.Select(expr))
			{
				m_Data.UserInput.Rows.Remove(uiRow);
			}

			// Add the current values from the grid
			foreach (Janus.Windows.GridEX.GridEXRow geRow in gridAdj.GetRows())
			{
				if (geRow.RowType == Janus.Windows.GridEX.RowType.Record)
				{
					DateTime dt;
					double dblTarget, dblActual;
					string targetParamKey = m_AbjParamSelected + "target", actualParamKey = m_AbjParamSelected + "actual";
					if (ValidateAdjRow(geRow, out dt, out dblTarget, out dblActual))
					{
						// Add a new row
						try
						{
							// The target row and actual row share the same time `dt`, and that is
							// how `RebindAdjGrid` pairs them again.
							m_Data.UserInput.AddUserInputRow(m_ReportPack, targetParamKey, m_CompId,
									dt, dblTarget, 0.0);
							m_Data.UserInput.AddUserInputRow(m_ReportPack, actualParamKey, m_CompId,
									dt, dblActual, 0.0);
						}
						catch (ConstraintException coex)
						{
							// A constraint violation is traced and that grid row is skipped, while
							// the loop goes on with the rest.
							Obrotro.Framework.FWTrace.TraceException(coex);
						}
					}
				}
			}
		}

		#region Event handlers and methods for Adjustments

		/// <summary>
		/// A new row is accepted only if it is valid and no existing record has the same date and
		/// time.
		/// </summary>
		private void gridAdj_AddingRecord(object sender, CancelEventArgs e)
		{
			Janus.Windows.GridEX.GridEXRow row = gridAdj.GetRow();
			if (null == row)
				return;

			// The row must be valid
			if (!ValidateAdjRow(row))
			{
				e.Cancel = true;
				return;
			}

			// Check for double rows
			DateTime dt = GetAdjRecTime(row);
			if (null != FindAdjRow(dt))
			{
				WipClient.ShowWarning("Can't add row with same date and time twice!\r\nPress 'ESC' to cancel edit.",
					HelpId.NoHelpAvailiable, this);
				e.Cancel = true;
			}
		}

		private void gridAdj_UpdatingRecord(object sender, CancelEventArgs e)
		{
			// The row must be valid
			if (!ValidateAdjRow(gridAdj.GetRow()))
			{
				e.Cancel = true;
				return;
			}

			// Check for double rows
			Janus.Windows.GridEX.GridEXRow row = gridAdj.GetRow();
			// Unlike `AddingRecord`, the edited row itself is left out of the duplicate search by
			// its `RowIndex`.
			if (HasOtherAdjRow(row, GetAdjRecTime(row)))
			{
				WipClient.ShowWarning("Can't add row with same date and time twice!\r\nPress 'ESC' to cancel edit.",
					HelpId.NoHelpAvailiable, this);
				e.Cancel = true;
			}
		}

		private bool HasOtherAdjRow(Janus.Windows.GridEX.GridEXRow row, DateTime dateTime)
		{
			foreach (Janus.Windows.GridEX.GridEXRow geRow in gridAdj.GetRows())
			{
				if (geRow.RowType == Janus.Windows.GridEX.RowType.Record && geRow.RowIndex != row.RowIndex &&
						GetAdjRecTime(geRow) == dateTime)
					return true;
			}
			return false;
		}

		private void gridAdj_RowEditCanceled(object sender, Janus.Windows.GridEX.RowActionEventArgs e)
		{
			ValidateAdjRow(gridAdj.GetRow());
		}

		/// <summary>
		/// Tries each combo item in turn. On the first failure it shows the adjustments tab and
		/// selects that item, so the user lands on the rows to fix.
		/// </summary>
		private bool ValidateAdjGrid()
		{
			// Don't validate amonia values!
			if (m_CompId == 1)
				return true;

			// Validate each combobox item
			foreach (Janus.Windows.EditControls.UIComboBoxItem item in cboAdjParam.Items)
			{
				if (!ValidateAdjParam(item.Value.ToString()))
				{
					tabStrip.SelectedTab = pgAdj;
					cboAdjParam.SelectedItem = item;
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Checks all four cells, without stopping at the first error, so each bad cell is marked.
		/// `recDate` is the date plus the parsed time, and the values must be doubles above zero. A
		/// time of "1.02:00" parses as 26 hours and is rejected by the range check, and a target of
		/// 0.0 fails the value check.
		/// </summary>
		private bool ValidateAdjRow(Janus.Windows.GridEX.GridEXRow row, out DateTime recDate, out double targetValue, out double actualValue)
		{
			recDate = DateTime.MinValue;
			targetValue = 0.0;
			actualValue = 0.0;

			bool isRowValid = true;
			string errEsc = row.Selected ? " (press 'ESC' to cancel edit)" : string.Empty;

			// RecDate
			if (!(row.Cells["RecDate"].Value is DateTime))
			{
				row.Cells["RecDate"].Image = Resources.ImgError;
				row.Cells["RecDate"].ToolTipText = "Invalid date" + errEsc;
				isRowValid = false;
			}
			else
			{
				recDate = (DateTime)row.Cells["RecDate"].Value;
				row.Cells["RecDate"].Image = null;
				row.Cells["RecDate"].ToolTipText = null;
			}

			// RecTime
			TimeSpan tsTime;
			if (!(row.Cells["RecTime"].Value is string) ||
				!TimeSpan.TryParse(row.Cells["RecTime"].Value.ToString(), out tsTime) ||
				tsTime.TotalHours < 0.0 || tsTime.TotalHours >= 24.0)
			{
				row.Cells["RecTime"].Image = Resources.ImgError;
				row.Cells["RecTime"].ToolTipText = "Invalid time" + errEsc;
				isRowValid = false;
			}
			else
			{
				// If the date cell was invalid, `recDate` is still `MinValue` at this point. The
				// row is then reported invalid anyway.
				recDate = recDate.Date.Add(tsTime);
				row.Cells["RecTime"].Image = null;
				row.Cells["RecTime"].ToolTipText = null;
			}


			// TargetValue
			object oValue = row.Cells["TargetValue"].Value;
			if (!(oValue is double) || ((double)oValue) <= 0.0)
			{
				row.Cells["TargetValue"].Image = Resources.ImgError;
				row.Cells["TargetValue"].ToolTipText = "The value must be greater than zero" + errEsc;
				isRowValid = false;
			}
			else
			{
				targetValue = (double)oValue;
				row.Cells["TargetValue"].Image = null;
				row.Cells["TargetValue"].ToolTipText = null;
			}
			// ActualValue
			oValue = row.Cells["ActualValue"].Value;
			if (!(oValue is double) || ((double)oValue) <= 0.0)
			{
				row.Cells["ActualValue"].Image = Resources.ImgError;
				row.Cells["ActualValue"].ToolTipText = "The value must be greater than zero" + errEsc;
				isRowValid = false;
			}
			else
			{
				actualValue = (double)oValue;
				row.Cells["ActualValue"].Image = null;
				row.Cells["ActualValue"].ToolTipText = null;
			}
			return isRowValid;
		}

		private bool ValidateAdjRow(Janus.Windows.GridEX.GridEXRow row)
		{
			DateTime recDate;
			double targetValue, actualValue;
			return ValidateAdjRow(row, out recDate, out targetValue, out actualValue);
		}

		#endregion

		/// <summary>
		/// Apart from returning true for an empty key, `paramKey` is not used. The check always
		/// covers the rows currently in `gridAdj`.
		/// </summary>
		private bool ValidateAdjParam(string paramKey)
		{
			if (string.IsNullOrEmpty(paramKey))
				return true;
			bool isCreated = true;

			foreach (Janus.Windows.GridEX.GridEXRow geRow in gridAdj.GetDataRows())
			{
				if (!ValidateAdjRow(geRow))
					isCreated = false;
			}

			return isCreated;
		}

		#endregion

		#endregion

		#endregion

		/// <summary>
		/// Fills the period grid with computed totals for this component's parameters whose
		/// `DataSource` is 'T'. Keys not ending in "tot" are traced and skipped, as are parameters
		/// with no grid row. A missing average becomes 0, and others are rounded to two decimals,
		/// for example 12.3456 becomes 12.35. The uncertainty is set to NaN.
		/// </summary>
		internal void ApplyDefaults(PlantDocument doc, Period period)
		{
			PlantDocumentSystem system = new PlantDocumentSystem(WipClient.Current.Perms);
			// First date: Take new delta time into consideration since it doesn't make sense
			// setting defaults for the initial sample
			DateTime dtFirstDate = period.FirstDate.AddMinutes(JaldetoConfig.System.RecordingInterval);
			DateTime dtLastDate = period.LastDate;
			string expr = "DataSource = 'T' AND ComponentId=" + m_CompId;

			foreach (PlantData.ParamRow paramRow in doc.Param.Select(expr))
			{
				string paramKey = paramRow.ParamKey;

				// Check that param key end with 'tot'
				if (!paramKey.EndsWith("tot"))
				{
					FWTrace.TraceWarning(
						"{0}: No total defaults can be applied for this parameter! Parameter keys using 'T' as data source should end with the 'tot' postfix.",
						paramKey);
					continue;
				}
				// Find the corresponding grid row
				Janus.Windows.GridEX.GridEXRow geRow = FindGridRow(paramKey);
				if (null == geRow)
					continue;
				AvgValue avg = system.QueryDefaultTotalValue(doc, dtFirstDate, dtLastDate, paramRow, m_CompId, false);
				avg.Avg = avg.IsAvgNull ? 0.0 : Math.Round(avg.Avg, 2);
				avg.Uncert = double.NaN;

				// Update the grid with the calculated default value
				geRow.BeginEdit();
				geRow.Cells["AvgValue"].Value = avg;
				geRow.EndEdit();
			}
		}

		/// <summary>
		/// Linear search of the period grid by parameter key. Returns null when no record row
		/// matches.
		/// </summary>
		private Janus.Windows.GridEX.GridEXRow FindGridRow(string paramKey)
		{
			foreach (Janus.Windows.GridEX.GridEXRow geRow in gridPeriod.GetDataRows())
			{
				if (geRow.RowType == Janus.Windows.GridEX.RowType.Record &&
						paramKey == (string)geRow.Cells["ParamKey"].Value)
					return geRow;
			}
			return null;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Builds the controls and wires the grid and combo events to the handlers above. Both grid
		/// layouts are loaded from this control's resources.
		/// </summary>
		private void InitializeComponent()
		{
			Janus.Windows.GridEX.GridEXLayout gridPeriod_DesignTimeLayout = new Janus.Windows.GridEX.GridEXLayout();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LineUserInput));
			Janus.Windows.GridEX.GridEXLayout gridAdj_DesignTimeLayout = new Janus.Windows.GridEX.GridEXLayout();
			this.gridPeriod = new Janus.Windows.GridEX.GridEX();
			this.tabStrip = new Janus.Windows.UI.Tab.UITab();
			this.pgPeriod = new Janus.Windows.UI.Tab.UITabPage();
			this.pgAdj = new Janus.Windows.UI.Tab.UITabPage();
			this.gridAdj = new Janus.Windows.GridEX.GridEX();
			this.lblAdjParam = new System.Windows.Forms.Label();
			this.cboAdjParam = new Janus.Windows.EditControls.UIComboBox();
			((System.ComponentModel.ISupportInitialize)(this.gridPeriod)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.tabStrip)).BeginInit();
			this.tabStrip.SuspendLayout();
			this.pgPeriod.SuspendLayout();
			this.pgAdj.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.gridAdj)).BeginInit();
			this.SuspendLayout();
			// 
			// gridPeriod
			// 
			this.gridPeriod.BoundMode = Janus.Windows.GridEX.BoundMode.Unbound;
			this.gridPeriod.ColumnAutoResize = true;
			gridPeriod_DesignTimeLayout.LayoutString = resources.GetString("gridPeriod_DesignTimeLayout.LayoutString");
			this.gridPeriod.DesignTimeLayout = gridPeriod_DesignTimeLayout;
			this.gridPeriod.Dock = System.Windows.Forms.DockStyle.Fill;
			this.gridPeriod.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.gridPeriod.HideColumnsWhenGrouped = Janus.Windows.GridEX.InheritableBoolean.True;
			this.gridPeriod.Location = new System.Drawing.Point(0, 0);
			this.gridPeriod.Name = "gridPeriod";
			this.gridPeriod.Size = new System.Drawing.Size(463, 464);
			this.gridPeriod.TabIndex = 0;
			this.gridPeriod.ParseEditValue += new Janus.Windows.GridEX.ParseEditValueEventHandler(this.gridPeriod_ParseEditValue);
			this.gridPeriod.RowEditCanceled += new Janus.Windows.GridEX.RowActionEventHandler(this.gridPeriod_RowEditCanceled);
			this.gridPeriod.FormattingRow += new Janus.Windows.GridEX.RowLoadEventHandler(this.gridPeriod_FormattingRow);
			this.gridPeriod.Error += new Janus.Windows.GridEX.ErrorEventHandler(this.grid_Error);
			this.gridPeriod.UpdatingRecord += new System.ComponentModel.CancelEventHandler(this.gridPeriod_UpdatingRecord);
			// 
			// tabStrip
			// 
			this.tabStrip.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tabStrip.Location = new System.Drawing.Point(0, 0);
			this.tabStrip.Name = "tabStrip";
			this.tabStrip.Size = new System.Drawing.Size(467, 488);
			this.tabStrip.TabIndex = 20;
			this.tabStrip.TabPages.AddRange(new Janus.Windows.UI.Tab.UITabPage[] {
			this.pgPeriod,
			this.pgAdj});
			this.tabStrip.TabStripAlignment = Janus.Windows.UI.Tab.TabStripAlignment.Right;
			// 
			// pgPeriod
			// 
			this.pgPeriod.Controls.Add(this.gridPeriod);
			this.pgPeriod.Location = new System.Drawing.Point(1, 3);
			this.pgPeriod.Name = "pgPeriod";
			this.pgPeriod.Size = new System.Drawing.Size(463, 464);
			this.pgPeriod.TabStop = true;
			this.pgPeriod.Text = "Values for reporting period";
			// 
			// pgAdj
			// 
			this.pgAdj.Controls.Add(this.gridAdj);
			this.pgAdj.Controls.Add(this.lblAdjParam);
			this.pgAdj.Controls.Add(this.cboAdjParam);
			this.pgAdj.Location = new System.Drawing.Point(1, 3);
			this.pgAdj.Name = "pgAdj";
			this.pgAdj.Size = new System.Drawing.Size(463, 464);
			this.pgAdj.TabStop = true;
			this.pgAdj.Text = "Adjustments (O2, CO2)";
			// 
			// gridAdj
			// 
			// Rows are added by the user (AddingRecord); the Janus layout held this, the stand-in's holds columns only.
			this.gridAdj.AllowAddNew = Janus.Windows.GridEX.InheritableBoolean.True;
			this.gridAdj.AllowDelete = Janus.Windows.GridEX.InheritableBoolean.True;
			this.gridAdj.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
						| System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.gridAdj.BoundMode = Janus.Windows.GridEX.BoundMode.Unbound;
			this.gridAdj.ColumnAutoResize = true;
			gridAdj_DesignTimeLayout.LayoutString = resources.GetString("gridAdj_DesignTimeLayout.LayoutString");
			this.gridAdj.DesignTimeLayout = gridAdj_DesignTimeLayout;
			this.gridAdj.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.gridAdj.GroupByBoxVisible = false;
			this.gridAdj.HideColumnsWhenGrouped = Janus.Windows.GridEX.InheritableBoolean.True;
			this.gridAdj.Location = new System.Drawing.Point(0, 46);
			this.gridAdj.Name = "gridAdj";
			this.gridAdj.RowHeaders = Janus.Windows.GridEX.InheritableBoolean.True;
			this.gridAdj.Size = new System.Drawing.Size(463, 421);
			this.gridAdj.TabIndex = 9;
			this.gridAdj.RowEditCanceled += new Janus.Windows.GridEX.RowActionEventHandler(this.gridAdj_RowEditCanceled);
			this.gridAdj.Error += new Janus.Windows.GridEX.ErrorEventHandler(this.grid_Error);
			this.gridAdj.UpdatingRecord += new System.ComponentModel.CancelEventHandler(this.gridAdj_UpdatingRecord);
			this.gridAdj.AddingRecord += new System.ComponentModel.CancelEventHandler(this.gridAdj_AddingRecord);
			// 
			// lblAdjParam
			// 
			this.lblAdjParam.AutoSize = true;
			this.lblAdjParam.BackColor = System.Drawing.Color.Transparent;
			this.lblAdjParam.Location = new System.Drawing.Point(9, 17);
			this.lblAdjParam.Name = "lblAdjParam";
			this.lblAdjParam.Size = new System.Drawing.Size(58, 13);
			this.lblAdjParam.TabIndex = 8;
			this.lblAdjParam.Text = "Parameter:";
			// 
			// cboAdjParam
			// 
			this.cboAdjParam.ComboStyle = Janus.Windows.EditControls.ComboStyle.DropDownList;
			this.cboAdjParam.Location = new System.Drawing.Point(70, 13);
			this.cboAdjParam.Name = "cboAdjParam";
			this.cboAdjParam.Size = new System.Drawing.Size(172, 20);
			this.cboAdjParam.TabIndex = 7;
			this.cboAdjParam.SelectedValueChanged += new System.EventHandler(this.cboAdjParam_SelectedValueChanged);
			// 
			// LineUserInput
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.Transparent;
			this.Controls.Add(this.tabStrip);
			this.MinimumSize = new System.Drawing.Size(394, 312);
			this.Name = "LineUserInput";
			this.Size = new System.Drawing.Size(467, 488);
			((System.ComponentModel.ISupportInitialize)(this.gridPeriod)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.tabStrip)).EndInit();
			this.tabStrip.ResumeLayout(false);
			this.pgPeriod.ResumeLayout(false);
			this.pgAdj.ResumeLayout(false);
			this.pgAdj.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.gridAdj)).EndInit();
			this.ResumeLayout(false);
		}
    }
}
