// Stand-in for the Janus Windows grid (Janus.Windows.GridEX, .GridEX.Export), built on WinForms: GridEX
// hosts a DataGridView and raises its events at the matching DataGridView moments.
//
// Layout string (GridEXLayout.LayoutString, read from the forms' .resx): the stand-in's own plain format,
// one line per column, fields separated by '|'; blank lines and lines starting with '#' are skipped and
// trailing fields may be left out:
//   Key|Caption|DataMember|Width|EditType|DataType|Flags
//   Key         the column key the code uses (RootTable.Columns["Key"], Cells["Key"])
//   Caption     header text (default: Key)
//   DataMember  bound field or property (default: Key)
//   Width       in pixels (default: 100)
//   EditType    an EditType name: TextBox (default), NoEdit (read-only), CheckBox, DropDownList or Combo
//               (combo of the column's ValueList), CalendarCombo (date typed as text, DateTime cells), Custom (a double
//               click raises InitCustomEdit/EndCustomEdit)
//   DataType    System type of the cell values in unbound grids, e.g. Double, DateTime, String (default: none)
//   Flags       comma list: Hidden; Selector (check box showing the row's CheckState, a click raises
//               RowCheckStateChanging/Changed); Button (ellipsis button in the cell raising ColumnButtonClick)
// A column whose text the code sets (Cells[..].Text, e.g. "R"/"I") must not be a CheckBox column.
// Example:
//   Check|||22|||Selector
//   ParamKey|Parameter|ParamKey|80|NoEdit
//   ComponentId|Component|ComponentId|150|DropDownList
//   IsVisible|Visible|IsVisible|50|CheckBox||Hidden
//   AvgValue|Value||80||Double
//   Description|Description|Description|200|||Button
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using System.Xml;

namespace Janus.Windows.GridEX
{
    public enum InheritableBoolean { Default, True, False }
    public enum BoundMode { Bound, Unbound }
    public enum CellToolTip { Default, TruncatedText }
    public enum ColumnAutoSizeMode { Default, Fill }
    public enum ColumnType { Text, CheckBox }
    public enum ConditionOperator { Equal }
    public enum EditMode { EditOff, EditOn }
    public enum EditType { TextBox, NoEdit, CheckBox, DropDownList, Combo, CalendarCombo, Custom }
    public enum ExportMode { AllRows }
    public enum FilterMode { None, Automatic }
    public enum FilterRowUpdateMode { Default, WhenValueChanges }
    public enum HideSelection { Default, Highlight }
    public enum LogicalOperator { And }
    public enum RowCheckState { Unchecked, Checked }
    public enum RowType { Record, NewRecord, TableHeader }
    public enum SelectableCells { Default, Row }
    public enum SelectionMode { SingleSelection, MultipleSelection }
    public enum SortOrder { Ascending, Descending }
    public enum TextAlignment { Near, Center, Far }
    public enum UpdateMode { Default, CellUpdate }
    public enum VisualStyle { Default, Office2007 }

    public class RowLoadEventArgs : EventArgs
    {
        public RowLoadEventArgs(GridEXRow row) { Row = row; }
        public GridEXRow Row { get; }
    }
    public class RowActionEventArgs : EventArgs
    {
        public RowActionEventArgs(GridEXRow row) { Row = row; }
        public GridEXRow Row { get; }
    }
    public class ColumnActionEventArgs : EventArgs
    {
        public ColumnActionEventArgs(GridEXColumn column) { Column = column; }
        public GridEXColumn Column { get; }
    }
    public class DropDownHideEventArgs : ColumnActionEventArgs
    {
        public DropDownHideEventArgs(GridEXColumn column, bool valueSelected) : base(column) { ValueSelected = valueSelected; }
        public bool ValueSelected { get; }
    }
    public class ErrorEventArgs : EventArgs
    {
        public ErrorEventArgs(string message) { ErrorMessage = message; }
        public string ErrorMessage { get; }
    }
    public class FetchCellToolTipTextEventArgs : EventArgs
    {
        public FetchCellToolTipTextEventArgs(GridEXRow row, GridEXColumn column, string text) { Row = row; Column = column; ToolTipText = text; }
        public GridEXRow Row { get; }
        public GridEXColumn Column { get; }
        public string ToolTipText { get; set; }
    }
    public class InitCustomEditEventArgs : EventArgs
    {
        public InitCustomEditEventArgs(GridEXRow row, GridEXColumn column) { Row = row; Column = column; }
        public GridEXRow Row { get; }
        public GridEXColumn Column { get; }
        public Control EditControl { get; set; }
    }
    public class EndCustomEditEventArgs : EventArgs
    {
        public EndCustomEditEventArgs(GridEXRow row, GridEXColumn column) { Row = row; Column = column; }
        public GridEXRow Row { get; }
        public GridEXColumn Column { get; }
        public object Value { get; set; }
        public bool DataChanged { get; set; }
    }
    public class ParseEditValueEventArgs : EventArgs
    {
        private object m_Converted;
        public ParseEditValueEventArgs(GridEXColumn column, object value) { Column = column; Value = value; }
        public GridEXColumn Column { get; }
        /// <summary>The text the user typed.</summary>
        public object Value { get; }
        public object ConvertedValue { get { return m_Converted; } set { m_Converted = value; Converted = true; } }
        public Exception ParseException { get; set; }
        internal bool Converted { get; private set; }
    }
    public class RowCheckStateChangeEventArgs : EventArgs
    {
        public RowCheckStateChangeEventArgs(GridEXRow row, RowCheckState state) { Row = row; CheckState = state; }
        public GridEXRow Row { get; }
        public RowCheckState CheckState { get; }
    }
    public class RowCheckStateChangingEventArgs : CancelEventArgs
    {
        public RowCheckStateChangingEventArgs(GridEXRow row, RowCheckState state) { Row = row; CheckState = state; }
        public GridEXRow Row { get; }
        public RowCheckState CheckState { get; }
    }

    public delegate void RowLoadEventHandler(object sender, RowLoadEventArgs e);
    public delegate void RowActionEventHandler(object sender, RowActionEventArgs e);
    public delegate void ColumnActionEventHandler(object sender, ColumnActionEventArgs e);
    public delegate void DropDownHideEventHandler(object sender, DropDownHideEventArgs e);
    public delegate void ErrorEventHandler(object sender, ErrorEventArgs e);
    public delegate void FetchCellToolTipTextEventHandler(object sender, FetchCellToolTipTextEventArgs e);
    public delegate void InitCustomEditEventHandler(object sender, InitCustomEditEventArgs e);
    public delegate void EndCustomEditEventHandler(object sender, EndCustomEditEventArgs e);
    public delegate void ParseEditValueEventHandler(object sender, ParseEditValueEventArgs e);
    public delegate void RowCheckStateChangeEventHandler(object sender, RowCheckStateChangeEventArgs e);
    public delegate void RowCheckStateChangingEventHandler(object sender, RowCheckStateChangingEventArgs e);

    public class GridEXLayout
    {
        public string LayoutString { get; set; }
    }

    /// <summary>
    /// The grid. Bound mode (SetDataBinding) shows a DataTable/DataView (through a DataView of its own, which
    /// takes the filter and sort keys), a DataSet table or any list; unbound mode holds rows added with AddItem.
    /// FormattingRow is raised once for a row before it is painted, again after its values change or Refetch.
    /// UpdatingRecord/AddingRecord are raised when a changed row is left, the grid loses focus or UpdateData runs; a
    /// cancel makes that row current again. A second Escape on a changed row undoes it and raises RowEditCanceled.
    /// In a bound list the new row starts its record through the binding (AddNew), dropped if left unchanged.
    /// </summary>
    public class GridEX : UserControl, ISupportInitialize
    {
        internal readonly Dgv G;
        private DataView m_View;
        private string m_BaseFilter, m_BaseSort;
        private bool m_ViewPending, m_InFormat, m_Editing, m_Picked;
        private int m_InValueChanged;
        private GridEXRow m_EditRow, m_NewRow, m_Checking;
        private object[] m_Snapshot;
        private InheritableBoolean m_AllowEdit, m_AllowAddNew, m_AllowDelete, m_RowHeaders, m_ColumnHeaders;
        private SelectionMode m_SelectionMode;
        private bool m_AutoEdit, m_ColumnAutoResize, m_AlternatingColors;
        private int m_FrozenColumns;
        private GridEXLayout m_Layout;

        public GridEX()
        {
            G = new Dgv(this)
            {
                Dock = DockStyle.Fill, AutoGenerateColumns = false, AllowUserToAddRows = false, AllowUserToDeleteRows = false,
                RowHeadersVisible = false, MultiSelect = false, BackgroundColor = SystemColors.Window
            };
            Controls.Add(G);
            RootTable = new GridEXTable(this);
            G.RowPrePaint += (s, e) => Format(RowAt(e.RowIndex));
            G.CellFormatting += OnCellFormatting;
            G.CellPainting += OnCellPainting;
            G.CellMouseClick += OnCellMouseClick;
            G.CellDoubleClick += OnCellDoubleClick;
            G.CellValueChanged += OnCellValueChanged;
            G.CurrentCellDirtyStateChanged += OnDirtyStateChanged;
            G.CellBeginEdit += OnCellBeginEdit;
            G.CellEndEdit += (s, e) => { m_Editing = false; if (EditModeChanged != null) EditModeChanged(this, EventArgs.Empty); };
            G.EditingControlShowing += OnEditingControlShowing;
            G.RowLeave += OnRowLeave;
            G.UserDeletedRow += (s, e) => { if (RecordsDeleted != null) RecordsDeleted(this, EventArgs.Empty); };
            G.DataError += OnDataError;
            Leave += (s, e) => UpdateData();
        }

        #region Events
        public event RowLoadEventHandler FormattingRow;
        public event FetchCellToolTipTextEventHandler FetchCellToolTipText;
        public event ColumnActionEventHandler CellValueChanged;
        public event ColumnActionEventHandler ColumnButtonClick;
        public event DropDownHideEventHandler DropDownHide;
        public event ParseEditValueEventHandler ParseEditValue;
        public event ErrorEventHandler Error;
        public event CancelEventHandler UpdatingRecord;
        public event CancelEventHandler AddingRecord;
        public event EventHandler RecordUpdated;
        public event EventHandler RecordsDeleted;
        public event EventHandler EditModeChanged;
        /// <summary>Raised by the filter row of FilterMode.Automatic, which the stand-in does not show.</summary>
        public event EventHandler FilterApplied;
        public event RowActionEventHandler FirstChange;
        public event RowActionEventHandler RowDoubleClick;
        public event RowActionEventHandler RowEditCanceled;
        public event RowCheckStateChangingEventHandler RowCheckStateChanging;
        public event RowCheckStateChangeEventHandler RowCheckStateChanged;
        public event InitCustomEditEventHandler InitCustomEdit;
        public event EndCustomEditEventHandler EndCustomEdit;
        #endregion

        #region Properties
        public GridEXTable RootTable { get; }
        public GridEXLayout DesignTimeLayout
        {
            get { return m_Layout; }
            set { m_Layout = value; if (value != null) RootTable.Columns.Load(value.LayoutString); }
        }
        public BoundMode BoundMode
        {
            get { return G.DataSource == null ? BoundMode.Unbound : BoundMode.Bound; }
            set { if (value == BoundMode.Unbound && G.DataSource != null) SetDataBinding(null, null); }
        }
        public EditMode EditMode { get { return m_Editing ? EditMode.EditOn : EditMode.EditOff; } }
        public InheritableBoolean AllowEdit { get { return m_AllowEdit; } set { m_AllowEdit = value; UpdateFlags(); } }
        public InheritableBoolean AllowAddNew { get { return m_AllowAddNew; } set { m_AllowAddNew = value; UpdateFlags(); } }
        public InheritableBoolean AllowDelete { get { return m_AllowDelete; } set { m_AllowDelete = value; UpdateFlags(); } }
        public InheritableBoolean RowHeaders { get { return m_RowHeaders; } set { m_RowHeaders = value; UpdateFlags(); } }
        public InheritableBoolean ColumnHeaders { get { return m_ColumnHeaders; } set { m_ColumnHeaders = value; UpdateFlags(); } }
        public SelectionMode SelectionMode { get { return m_SelectionMode; } set { m_SelectionMode = value; UpdateFlags(); } }
        public bool AutoEdit { get { return m_AutoEdit; } set { m_AutoEdit = value; UpdateFlags(); } }
        public bool ColumnAutoResize { get { return m_ColumnAutoResize; } set { m_ColumnAutoResize = value; UpdateFlags(); } }
        public bool AlternatingColors { get { return m_AlternatingColors; } set { m_AlternatingColors = value; UpdateFlags(); } }
        public int FrozenColumns { get { return m_FrozenColumns; } set { m_FrozenColumns = value; UpdateFlags(); } }
        public bool AllowColumnDrag { get { return G.AllowUserToOrderColumns; } set { G.AllowUserToOrderColumns = value; } }
        public InheritableBoolean HideColumnsWhenGrouped { get; set; }
        /// <summary>
        /// GroupByBoxVisible is only stored: this stub shows no group-by box and never groups rows,
        /// unlike Janus GridEX, which shows the box above the column headers when it is true.
        /// </summary>
        public bool GroupByBoxVisible { get; set; }
        public CellToolTip CellToolTip { get; set; }
        public FilterMode FilterMode { get; set; }
        public FilterRowUpdateMode FilterRowUpdateMode { get; set; }
        public HideSelection HideSelection { get; set; }
        public UpdateMode UpdateMode { get; set; }
        /// <summary>
        /// VisualStyle is only stored; the grid keeps the plain DataGridView look, unlike Janus
        /// GridEX, which draws itself in the chosen style.
        /// </summary>
        public VisualStyle VisualStyle { get; set; }
        #endregion

        #region Data and rows
        public void SetDataBinding(object dataSource, string dataMember)
        {
            m_EditRow = m_NewRow = null;
            G.DataSource = null;
            m_View = null;
            if (dataSource != null)
            {
                DataSet ds = dataSource as DataSet;
                if (ds != null && !string.IsNullOrEmpty(dataMember) && ds.Tables.Contains(dataMember))
                {
                    dataSource = ds.Tables[dataMember];
                    dataMember = null;
                }
                DataView dv = dataSource as DataView;
                DataTable table = dataSource as DataTable;
                if (dv != null)
                {
                    m_View = new DataView(dv.Table, dv.RowFilter, dv.Sort, dv.RowStateFilter);
                    m_BaseFilter = dv.RowFilter;
                    m_BaseSort = dv.Sort;
                }
                else if (table != null && string.IsNullOrEmpty(dataMember))
                {
                    m_View = new DataView(table);
                    m_BaseFilter = m_BaseSort = "";
                }
                object source = (object)m_View ?? dataSource;
                if (RootTable.Columns.Count == 0)
                    foreach (PropertyDescriptor p in ListBindingHelper.GetListItemProperties(source, dataMember, null))
                        RootTable.Columns.Add(p.Name).Caption = p.DisplayName;
                ApplyView();
                G.DataMember = dataMember ?? "";
                G.DataSource = source;
            }
            UpdateFlags();
        }

        public void ClearItems()
        {
            if (G.DataSource != null) return;
            m_EditRow = m_NewRow = null;
            G.Rows.Clear();
        }

        public GridEXRow AddItem() { return RowAt(G.Rows.Add()); }

        public GridEXRow GetRow() { return m_Checking ?? (G.CurrentCell == null ? null : RowAt(G.CurrentCell.RowIndex)); }

        public GridEXRow[] GetRows()
        {
            List<GridEXRow> rows = new List<GridEXRow>();
            for (int i = 0; i < G.Rows.Count; i++)
                if (!G.Rows[i].IsNewRow) rows.Add(RowAt(i));
            return rows.ToArray();
        }

        public GridEXRow[] GetDataRows() { return GetRows(); }

        public GridEXRow[] GetCheckedRows() { return Array.FindAll(GetRows(), r => r.CheckState == RowCheckState.Checked); }

        public object GetValue(string columnKey) { return GetValue(RootTable.Columns.Get(columnKey)); }

        public object GetValue(GridEXColumn column)
        {
            GridEXRow row = GetRow();
            return row == null ? null : row.Cells[column].Value;
        }

        public bool SetValue(string columnKey, object value)
        {
            GridEXRow row = GetRow();
            if (row == null) return false;
            row.Cells[columnKey].Value = value;
            return true;
        }

        public bool MovePrevious()
        {
            DataGridViewCell c = G.CurrentCell;
            if (c == null || c.RowIndex <= 0) return false;
            G.CurrentCell = G[c.ColumnIndex, c.RowIndex - 1];
            return true;
        }

        /// <summary>Reloads the rows from the data source and formats them again.</summary>
        public void Refetch()
        {
            CurrencyManager cm = Manager();
            if (cm != null) cm.Refresh();
            for (int i = 0; i < G.Rows.Count; i++) RowAt(i).Formatted = false;
            G.Invalidate();
        }

        /// <summary>Commits the pending cell and row edit; false if the edit was refused.</summary>
        public bool UpdateData()
        {
            if (m_InValueChanged > 0)
            {
                BeginInvoke((MethodInvoker)delegate { UpdateData(); });
                return true;
            }
            try
            {
                bool adding = m_NewRow != null; // an added record is ended by ValidateRow
                if (!G.EndEdit() || !ValidateRow()) return false;
                CurrencyManager cm = Manager();
                if (cm != null && !adding) cm.EndCurrentEdit();
                return true;
            }
            catch (Exception ex)
            {
                RaiseError(ex.Message);
                return false;
            }
        }

        public void BeginInit() { }
        public void EndInit() { }
        #endregion

        #region Internals
        internal GridEXRow RowAt(int index)
        {
            if (index < 0 || index >= G.Rows.Count) return null;
            DataGridViewRow r = G.Rows[index];
            GridEXRow row = r.Tag as GridEXRow;
            if (row == null || row.R != r) r.Tag = row = new GridEXRow(this, r);
            return row;
        }

        internal GridEXColumn ColAt(int index) { return index < 0 ? null : G.Columns[index].Tag as GridEXColumn; }

        internal bool IsAdding(GridEXRow row) { return row == m_NewRow; }

        internal void Touch(GridEXRow row)
        {
            if (!m_InFormat && row.R.Index >= 0) G.InvalidateRow(row.R.Index);
        }

        private CurrencyManager Manager()
        {
            return G.DataSource == null || G.BindingContext == null ? null : G.BindingContext[G.DataSource, G.DataMember] as CurrencyManager;
        }

        internal void Format(GridEXRow row)
        {
            if (row == null || row.Formatted) return;
            row.Formatted = true;
            if (FormattingRow == null) return;
            m_InFormat = true;
            try { FormattingRow(this, new RowLoadEventArgs(row)); }
            finally { m_InFormat = false; }
        }

        internal string CellText(GridEXRow row, GridEXColumn col)
        {
            Format(row);
            object v = row.R.Cells[col.Col.Index].FormattedValue; // through OnCellFormatting
            return v == null ? "" : v.ToString();
        }

        private void RaiseError(string message)
        {
            if (Error != null) Error(this, new ErrorEventArgs(message));
            else MessageBox.Show(FindForm(), message, Text);
        }

        /// <summary>Applies filter and sort keys (coalesced while the window exists).</summary>
        internal void RefreshView()
        {
            if (!IsHandleCreated) ApplyView();
            else if (!m_ViewPending)
            {
                m_ViewPending = true;
                BeginInvoke((MethodInvoker)ApplyView);
            }
        }

        private void ApplyView()
        {
            m_ViewPending = false;
            string sort = RootTable.SortKeys.Expression();
            if (m_View != null)
            {
                string filter = RootTable.FilterCondition == null ? null : RootTable.FilterCondition.Expression();
                if (!string.IsNullOrEmpty(m_BaseFilter))
                    filter = filter == null ? m_BaseFilter : "(" + m_BaseFilter + ") AND (" + filter + ")";
                filter = filter ?? "";
                sort = sort ?? m_BaseSort ?? "";
                if (m_View.RowFilter != filter) m_View.RowFilter = filter;
                if (m_View.Sort != sort) m_View.Sort = sort;
            }
            else if (G.DataSource == null && RootTable.SortKeys.Count > 0 && G.Rows.Count > 0)
            {
                // An unbound grid is sorted by the first sort key only in this stub, and a sort
                // that throws is ignored; Janus GridEX orders by every key in SortKeys.
                GridEXSortKey key = RootTable.SortKeys[0];
                try { G.Sort(key.Column.Col, key.SortOrder == SortOrder.Descending ? ListSortDirection.Descending : ListSortDirection.Ascending); }
                catch (Exception) { }
            }
        }

        internal void UpdateFlags()
        {
            G.AllowUserToAddRows = m_AllowAddNew == InheritableBoolean.True &&
                (G.DataSource == null || (ListBindingHelper.GetList(G.DataSource, G.DataMember) as IBindingList)?.AllowNew == true);
            G.AllowUserToDeleteRows = m_AllowDelete == InheritableBoolean.True;
            G.RowHeadersVisible = m_RowHeaders == InheritableBoolean.True;
            G.ColumnHeadersVisible = m_ColumnHeaders != InheritableBoolean.False;
            G.MultiSelect = m_SelectionMode == SelectionMode.MultipleSelection;
            G.SelectionMode = m_AllowEdit == InheritableBoolean.False ? DataGridViewSelectionMode.FullRowSelect : DataGridViewSelectionMode.RowHeaderSelect;
            G.EditMode = m_AutoEdit ? DataGridViewEditMode.EditOnEnter : DataGridViewEditMode.EditOnKeystrokeOrF2;
            G.AutoSizeColumnsMode = m_ColumnAutoResize ? DataGridViewAutoSizeColumnsMode.Fill : DataGridViewAutoSizeColumnsMode.None;
            G.AlternatingRowsDefaultCellStyle.BackColor = m_AlternatingColors ? Color.FromArgb(240, 244, 250) : Color.Empty;
            foreach (GridEXColumn c in RootTable.Columns)
            {
                if (c.Selector || c.EditType == EditType.NoEdit || m_AllowEdit == InheritableBoolean.False) c.Col.ReadOnly = true;
                c.Col.Frozen = c.Col.Visible && c.Col.DisplayIndex < m_FrozenColumns;
            }
        }

        private bool ValidateRow()
        {
            if (m_EditRow == null) return true;
            bool adding = m_EditRow == m_NewRow;
            CancelEventArgs e = new CancelEventArgs();
            CancelEventHandler h = adding ? AddingRecord : UpdatingRecord;
            // While its row is checked and reported, GetRow gives that row (the current cell may have moved on).
            m_Checking = m_EditRow;
            try
            {
                if (h != null) h(this, e);
                if (e.Cancel) return false;
                // A record started through the binding is added here, not by the binding's position change.
                if (adding && G.DataSource != null) Manager().EndCurrentEdit();
                m_EditRow.Formatted = false;
                m_EditRow = m_NewRow = null;
                m_Snapshot = null;
                if (!adding && RecordUpdated != null) RecordUpdated(this, EventArgs.Empty);
            }
            finally { m_Checking = null; }
            // Mono shows an added record twice until the rows are fetched again.
            if (adding && G.DataSource != null) Manager().Refresh();
            return true;
        }

        /// <summary>Entering the new row of a bound list starts the record through the binding.</summary>
        internal void AddNew()
        {
            Manager().AddNew();
            m_NewRow = GetRow();
            SetDefaultValues(m_NewRow.R);
        }

        private void SetDefaultValues(DataGridViewRow row)
        {
            foreach (GridEXColumn c in RootTable.Columns)
                if (c.DefaultValue != null && (row.Cells[c.Col.Index].Value == null || row.Cells[c.Col.Index].Value is DBNull))
                    row.Cells[c.Col.Index].Value = c.DefaultValue;
        }

        /// <summary>Before its row is left, a record started through the binding is added if changed, else dropped.</summary>
        internal bool EndAdding()
        {
            try
            {
                if (!G.EndEdit()) return false;
                if (m_EditRow == m_NewRow) return ValidateRow();
                m_NewRow = null;
                G.CurrentCell = null;
                Manager().CancelCurrentEdit();
                return true;
            }
            catch (Exception ex)
            {
                RaiseError(ex.Message);
                return false;
            }
        }

        /// <summary>Second Escape on a changed row: restore it (unbound) or cancel the data source edit.</summary>
        internal bool CancelRowEdit()
        {
            GridEXRow row = m_EditRow;
            if (row == null || G.IsCurrentCellInEditMode) return false;
            if (G.DataSource == null && m_Snapshot != null && row.R.Index >= 0)
                for (int i = 0; i < m_Snapshot.Length; i++) row.R.Cells[i].Value = m_Snapshot[i];
            // A record started through the binding is dropped as one left untouched.
            else if (IsAdding(row) && G.DataSource != null) { m_EditRow = null; EndAdding(); }
            else if (Manager() != null) Manager().CancelCurrentEdit();
            m_EditRow = m_NewRow = null;
            m_Snapshot = null;
            if (RowEditCanceled != null) RowEditCanceled(this, new RowActionEventArgs(row));
            return true;
        }

        internal void FetchToolTip(DataGridViewCellEventArgs e)
        {
            GridEXColumn col = ColAt(e.ColumnIndex);
            if (FetchCellToolTipText == null || e.RowIndex < 0 || col == null) return;
            DataGridViewCell cell = G[e.ColumnIndex, e.RowIndex];
            FetchCellToolTipTextEventArgs a = new FetchCellToolTipTextEventArgs(RowAt(e.RowIndex), col, cell.ToolTipText);
            FetchCellToolTipText(this, a);
            cell.ToolTipText = a.ToolTipText ?? "";
        }

        private void OnCellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            GridEXColumn col = ColAt(e.ColumnIndex);
            if (e.RowIndex < 0 || col == null) return;
            if (col.Col is DataGridViewCheckBoxColumn) return;
            CellInfo info = G[e.ColumnIndex, e.RowIndex].Tag as CellInfo;
            GridEXValueListItem item;
            if (info != null && info.Text != null) e.Value = info.Text;
            else if ((item = col.ValueList.Find(e.Value)) != null) e.Value = item.Text;
            else return;
            e.FormattingApplied = true;
        }

        private void OnCellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            GridEXColumn col = ColAt(e.ColumnIndex);
            if (e.RowIndex < 0 || col == null) return;
            CellInfo info = G[e.ColumnIndex, e.RowIndex].Tag as CellInfo;
            Image image = info == null ? null : info.Image;
            if (image == null && !col.Button) return;
            e.Paint(e.ClipBounds, DataGridViewPaintParts.All);
            Rectangle b = e.CellBounds;
            if (image != null)
                e.Graphics.DrawImage(image, b.X + 2, b.Y + (b.Height - image.Height) / 2, image.Width, image.Height);
            if (col.Button)
            {
                Rectangle r = new Rectangle(b.Right - 18, b.Y + 1, 17, b.Height - 3);
                ControlPaint.DrawButton(e.Graphics, r, ButtonState.Normal);
                TextRenderer.DrawText(e.Graphics, "...", Font, r, SystemColors.ControlText);
            }
            e.Handled = true;
        }

        private void OnCellMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            GridEXColumn col = ColAt(e.ColumnIndex);
            if (e.RowIndex < 0 || col == null || e.Button != MouseButtons.Left) return;
            GridEXRow row = RowAt(e.RowIndex);
            if (col.Selector && !row.R.IsNewRow)
            {
                RowCheckState state = row.CheckState == RowCheckState.Checked ? RowCheckState.Unchecked : RowCheckState.Checked;
                RowCheckStateChangingEventArgs a = new RowCheckStateChangingEventArgs(row, state);
                if (RowCheckStateChanging != null) RowCheckStateChanging(this, a);
                if (a.Cancel) return;
                row.CheckState = state;
                if (RowCheckStateChanged != null) RowCheckStateChanged(this, new RowCheckStateChangeEventArgs(row, state));
            }
            else if (col.Button && e.X >= col.Col.Width - 18 && ColumnButtonClick != null)
                ColumnButtonClick(this, new ColumnActionEventArgs(col));
        }

        private void OnCellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            GridEXColumn col = ColAt(e.ColumnIndex);
            if (e.RowIndex < 0) return;
            GridEXRow row = RowAt(e.RowIndex);
            if (col != null && col.EditType == EditType.Custom && !col.Col.ReadOnly)
            {
                InitCustomEditEventArgs a = new InitCustomEditEventArgs(row, col);
                if (InitCustomEdit != null) InitCustomEdit(this, a);
                Janus.Windows.EditControls.UIColorButton colorButton = a.EditControl as Janus.Windows.EditControls.UIColorButton;
                if (colorButton != null) colorButton.PickColor();
                EndCustomEditEventArgs end = new EndCustomEditEventArgs(row, col);
                if (EndCustomEdit != null) EndCustomEdit(this, end);
                if (!end.DataChanged) return;
                row.Cells[col].Value = end.Value;
                MarkEdited(row);
            }
            else if (RowDoubleClick != null) RowDoubleClick(this, new RowActionEventArgs(row));
        }

        /// <summary>Raises ParseEditValue for a typed text; false lets the cell parse it itself.</summary>
        internal bool TryParse(DataGridViewCell cell, GridEXColumn col, object text, out object value)
        {
            value = null;
            if (ParseEditValue == null) return false;
            ParseEditValueEventArgs a = new ParseEditValueEventArgs(col, text);
            ParseEditValue(this, a);
            if (a.ParseException != null)
            {
                value = cell.Value;
                RaiseError(a.ParseException.Message);
                return true;
            }
            value = a.ConvertedValue;
            return a.Converted;
        }

        private void OnCellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            GridEXColumn col = ColAt(e.ColumnIndex);
            if (e.RowIndex < 0 || col == null || col.Selector) return;
            GridEXRow row = RowAt(e.RowIndex);
            row.Formatted = false;
            if (m_Editing) MarkEdited(row);
            if (CellValueChanged == null) return;
            m_InValueChanged++;
            try { CellValueChanged(this, new ColumnActionEventArgs(col)); }
            finally { m_InValueChanged--; }
        }

        private void OnDirtyStateChanged(object sender, EventArgs e)
        {
            if (!G.IsCurrentCellDirty || G.CurrentCell == null) return;
            MarkEdited(RowAt(G.CurrentCell.RowIndex));
            if (G.CurrentCell is DataGridViewCheckBoxCell || G.CurrentCell is DataGridViewComboBoxCell)
                G.CommitEdit(DataGridViewDataErrorContexts.Commit);
        }

        /// <summary>Leaving a changed row validates it; if refused, the row is made current again, with the focus (for Escape).</summary>
        private void OnRowLeave(object sender, DataGridViewCellEventArgs e)
        {
            if (m_EditRow == null || m_EditRow.R.Index != e.RowIndex)
            {
                if (m_NewRow != null && m_NewRow.R.Index == e.RowIndex && G.DataSource == null) m_NewRow = null;
                return;
            }
            // Mono raises RowLeave for moves inside the row too, so the row is checked once the move is done.
            int row = e.RowIndex, col = Math.Max(0, e.ColumnIndex);
            BeginInvoke((MethodInvoker)delegate
            {
                if (m_EditRow == null || m_EditRow.R.Index != row || (G.CurrentCell != null && G.CurrentCell.RowIndex == row)) return;
                if (!ValidateRow() && row < G.Rows.Count) { G.CurrentCell = G[col, row]; G.Focus(); }
            });
        }

        /// <summary>The first change in a row: it is validated (UpdatingRecord/AddingRecord) when left.</summary>
        private void MarkEdited(GridEXRow row)
        {
            if (m_EditRow != null) return;
            m_EditRow = row;
            if (FirstChange != null) FirstChange(this, new RowActionEventArgs(row));
        }

        private void OnCellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            GridEXColumn col = ColAt(e.ColumnIndex);
            if (col != null && col.EditType == EditType.Custom) { e.Cancel = true; return; }
            DataGridViewRow r = G.Rows[e.RowIndex];
            if (r.IsNewRow)
            {
                m_NewRow = RowAt(e.RowIndex);
                SetDefaultValues(r);
            }
            if (m_EditRow == null)
            {
                m_Snapshot = new object[r.Cells.Count];
                for (int i = 0; i < m_Snapshot.Length; i++) m_Snapshot[i] = r.Cells[i].Value;
            }
            m_Editing = true;
            if (EditModeChanged != null) EditModeChanged(this, EventArgs.Empty);
        }

        private void OnEditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            ComboBox cb = e.Control as ComboBox;
            if (cb == null || cb.Tag == (object)this) return;
            cb.Tag = this;
            cb.DropDown += delegate { m_Picked = false; };
            cb.SelectionChangeCommitted += delegate { m_Picked = true; };
            cb.DropDownClosed += delegate
            {
                GridEXColumn col = G.CurrentCell == null ? null : ColAt(G.CurrentCell.ColumnIndex);
                if (m_Picked) G.CommitEdit(DataGridViewDataErrorContexts.Commit); // Mono has not yet: DropDownHide reads the picked value
                if (col != null && DropDownHide != null) DropDownHide(this, new DropDownHideEventArgs(col, m_Picked));
            };
        }

        private void OnDataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            e.ThrowException = false;
            if ((e.Context & (DataGridViewDataErrorContexts.Parsing | DataGridViewDataErrorContexts.Commit)) != 0 && e.Exception != null)
            {
                RaiseError(e.Exception.Message);
                e.Cancel = true;
            }
        }
        #endregion

        internal class Dgv : DataGridView
        {
            internal readonly GridEX Owner;
            internal Dgv(GridEX owner) { Owner = owner; }
            // Mono's own new row loses the record of a bound list (and fails): the record is started through the binding.
            protected override void OnUserAddedRow(DataGridViewRowEventArgs e)
            {
                if (DataSource == null) base.OnUserAddedRow(e);
                else Owner.AddNew();
            }
            // Every move of the current cell passes here: a record started through the binding is ended before its row
            // is left (dropping it moves the new row up by one).
            protected override bool SetCurrentCellAddressCore(int columnIndex, int rowIndex, bool setAnchorCellAddress, bool validateCurrentCell, bool throughMouseClick)
            {
                GridEXRow row = DataSource == null || CurrentCell == null ? null : Owner.RowAt(CurrentCell.RowIndex);
                if (row != null && row.RowIndex != rowIndex && Owner.IsAdding(row))
                {
                    if (!Owner.EndAdding()) return false;
                    rowIndex = Math.Min(rowIndex, RowCount - 1);
                }
                return base.SetCurrentCellAddressCore(columnIndex, rowIndex, setAnchorCellAddress, validateCurrentCell, throughMouseClick);
            }
            protected override void OnCellMouseEnter(DataGridViewCellEventArgs e)
            {
                Owner.FetchToolTip(e);
                base.OnCellMouseEnter(e);
            }
            protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
            {
                if (keyData == Keys.Escape && Owner.CancelRowEdit()) return true;
                return base.ProcessCmdKey(ref msg, keyData);
            }
            protected override void OnKeyDown(KeyEventArgs e)
            {
                if (e.KeyCode == Keys.Escape && Owner.CancelRowEdit()) e.Handled = true;
                else base.OnKeyDown(e);
            }
        }
    }

    internal class CellInfo
    {
        public string Text;
        public Image Image;
    }

    public class GridEXTable
    {
        private readonly GridEX m_Grid;
        internal GridEXTable(GridEX grid)
        {
            m_Grid = grid;
            Columns = new GridEXColumnCollection(grid);
            SortKeys = new GridEXSortKeyCollection(grid);
        }
        public GridEXColumnCollection Columns { get; }
        public GridEXSortKeyCollection SortKeys { get; }
        /// <summary>The condition last applied, or null.</summary>
        public GridEXFilterCondition FilterCondition { get; private set; }
        public void ApplyFilter(GridEXFilterCondition condition) { FilterCondition = condition; m_Grid.RefreshView(); }
        public void RemoveFilter() { FilterCondition = null; m_Grid.RefreshView(); }
    }

    public class GridEXColumnCollection : IEnumerable<GridEXColumn>
    {
        private readonly List<GridEXColumn> m_List = new List<GridEXColumn>();
        private readonly GridEX m_Grid;
        internal GridEXColumnCollection(GridEX grid) { m_Grid = grid; }
        public int Count { get { return m_List.Count; } }
        public GridEXColumn this[string key] { get { return m_List.Find(c => c.Key == key); } }
        public GridEXColumn Add(string key) { return Add(key, ColumnType.Text, EditType.TextBox); }
        public GridEXColumn Add(string key, ColumnType columnType, EditType editType) { return Add(new GridEXColumn(m_Grid, key, columnType, editType, null, "")); }
        public void Clear()
        {
            m_List.Clear();
            m_Grid.G.Columns.Clear();
        }
        internal GridEXColumn Get(string key)
        {
            GridEXColumn c = this[key];
            if (c == null) throw new ArgumentException("The grid has no column '" + key + "'.", "key");
            return c;
        }
        private GridEXColumn Add(GridEXColumn column)
        {
            m_List.Add(column);
            m_Grid.G.Columns.Add(column.Col);
            m_Grid.UpdateFlags();
            return column;
        }

        /// <summary>Replaces the columns by those of a layout string (format: see the top of this file).</summary>
        internal void Load(string layout)
        {
            Clear();
            foreach (string raw in (layout ?? "").Split('\n'))
            {
                string line = raw.Trim();
                if (line.Length == 0 || line.StartsWith("#")) continue;
                string[] f = line.Split('|');
                Func<int, string> at = i => i < f.Length ? f[i].Trim() : "";
                EditType edit = at(4).Length > 0 ? (EditType)Enum.Parse(typeof(EditType), at(4), true) : EditType.TextBox;
                Type type = at(5).Length > 0 ? Type.GetType("System." + at(5), true, true) : null;
                GridEXColumn c = Add(new GridEXColumn(m_Grid, at(0), ColumnType.Text, edit, type, at(6)));
                if (at(1).Length > 0) c.Caption = at(1);
                if (at(2).Length > 0) c.DataMember = at(2);
                if (at(3).Length > 0) c.Width = int.Parse(at(3), CultureInfo.InvariantCulture);
            }
        }

        public IEnumerator<GridEXColumn> GetEnumerator() { return m_List.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return m_List.GetEnumerator(); }
    }

    public class GridEXColumn
    {
        internal readonly DataGridViewColumn Col;
        private TextAlignment m_Align, m_HeaderAlign;

        internal GridEXColumn(GridEX grid, string key, ColumnType columnType, EditType editType, Type dataType, string flags)
        {
            Key = key;
            EditType = editType;
            flags = "," + flags.Replace(" ", "") + ",";
            Selector = flags.Contains(",Selector,");
            Button = flags.Contains(",Button,");
            if (Selector || editType == EditType.CheckBox || columnType == ColumnType.CheckBox)
                Col = new DataGridViewCheckBoxColumn();
            else if (editType == EditType.DropDownList || editType == EditType.Combo)
                Col = new DataGridViewComboBoxColumn { CellTemplate = new ComboCell(), DisplayStyleForCurrentCellOnly = true, ValueMember = "Value", DisplayMember = "Text" };
            else
                Col = new DataGridViewTextBoxColumn { CellTemplate = new TextCell() };
            Col.Name = Col.HeaderText = key;
            Col.DataPropertyName = Selector ? "" : key;
            Col.ValueType = dataType ?? (editType == EditType.CalendarCombo ? typeof(DateTime) : null);
            Col.Tag = this;
            Col.Visible = !flags.Contains(",Hidden,");
            if (Button) Col.DefaultCellStyle.Padding = new Padding(0, 0, 18, 0);
            ValueList = new GridEXValueListItemCollection(this);
        }

        internal bool Selector { get; }
        internal bool Button { get; }
        public string Key { get; }
        public EditType EditType { get; }
        public GridEXValueListItemCollection ValueList { get; }
        public object DefaultValue { get; set; }
        public string Caption { get { return Col.HeaderText; } set { Col.HeaderText = value; } }
        public string DataMember { get { return Col.DataPropertyName; } set { Col.DataPropertyName = value; } }
        public int Width { get { return Col.Width; } set { Col.Width = value; } }
        public bool Visible { get { return Col.Visible; } set { Col.Visible = value; } }
        public string HeaderToolTip { get { return Col.ToolTipText; } set { Col.ToolTipText = value; } }
        public bool AllowSize { get { return Col.Resizable != DataGridViewTriState.False; } set { Col.Resizable = value ? DataGridViewTriState.True : DataGridViewTriState.False; } }
        public bool AllowSort { get { return Col.SortMode != DataGridViewColumnSortMode.NotSortable; } set { Col.SortMode = value ? DataGridViewColumnSortMode.Automatic : DataGridViewColumnSortMode.NotSortable; } }
        public bool AllowDrag { get; set; }
        public SelectableCells SelectableCells { get; set; }
        public bool WordWrap { get { return Col.DefaultCellStyle.WrapMode == DataGridViewTriState.True; } set { Col.DefaultCellStyle.WrapMode = value ? DataGridViewTriState.True : DataGridViewTriState.False; } }
        public ColumnAutoSizeMode AutoSizeMode
        {
            get { return Col.AutoSizeMode == DataGridViewAutoSizeColumnMode.Fill ? ColumnAutoSizeMode.Fill : ColumnAutoSizeMode.Default; }
            set { Col.AutoSizeMode = value == ColumnAutoSizeMode.Fill ? DataGridViewAutoSizeColumnMode.Fill : DataGridViewAutoSizeColumnMode.NotSet; }
        }
        public TextAlignment TextAlignment { get { return m_Align; } set { m_Align = value; Col.DefaultCellStyle.Alignment = Align(value); } }
        public TextAlignment HeaderAlignment { get { return m_HeaderAlign; } set { m_HeaderAlign = value; Col.HeaderCell.Style.Alignment = Align(value); } }

        private static DataGridViewContentAlignment Align(TextAlignment a)
        {
            return a == TextAlignment.Far ? DataGridViewContentAlignment.MiddleRight : a == TextAlignment.Center ? DataGridViewContentAlignment.MiddleCenter : DataGridViewContentAlignment.MiddleLeft;
        }
    }

    /// <summary>A text cell whose typed text goes through ParseEditValue first.</summary>
    internal class TextCell : DataGridViewTextBoxCell
    {
        public override object ParseFormattedValue(object formattedValue, DataGridViewCellStyle cellStyle, TypeConverter formattedValueTypeConverter, TypeConverter valueTypeConverter)
        {
            GridEX.Dgv dgv = DataGridView as GridEX.Dgv;
            GridEXColumn col = OwningColumn == null ? null : OwningColumn.Tag as GridEXColumn;
            object value;
            if (dgv != null && col != null && dgv.Owner.TryParse(this, col, formattedValue, out value)) return value;
            value = base.ParseFormattedValue(formattedValue, cellStyle, formattedValueTypeConverter, valueTypeConverter);
            // Mono keeps the typed text; it becomes the column's value type here (empty: no value).
            string text = value as string;
            Type type = OwningColumn == null ? null : OwningColumn.ValueType;
            if (text == null || type == null || type == typeof(string) || type == typeof(object)) return value;
            return text.Trim().Length == 0 ? DBNull.Value : (object)TypeDescriptor.GetConverter(type).ConvertFromString(null, CultureInfo.CurrentCulture, text);
        }
    }

    /// <summary>A combo cell that turns the chosen text back into its value-list value.</summary>
    internal class ComboCell : DataGridViewComboBoxCell
    {
        public override object ParseFormattedValue(object formattedValue, DataGridViewCellStyle cellStyle, TypeConverter formattedValueTypeConverter, TypeConverter valueTypeConverter)
        {
            GridEXColumn col = OwningColumn == null ? null : OwningColumn.Tag as GridEXColumn;
            GridEXValueListItem item = col == null ? null : col.ValueList.FindText(formattedValue as string);
            return item != null ? item.Value : base.ParseFormattedValue(formattedValue, cellStyle, formattedValueTypeConverter, valueTypeConverter);
        }
    }

    public class GridEXValueListItem
    {
        public GridEXValueListItem(object value, string text) { Value = value; Text = text; }
        public object Value { get; }
        public string Text { get; }
    }

    /// <summary>(value, text) pairs: the cell holds the value and shows the text; combo columns offer them.</summary>
    public class GridEXValueListItemCollection : IEnumerable<GridEXValueListItem>
    {
        private readonly List<GridEXValueListItem> m_List = new List<GridEXValueListItem>();
        private readonly GridEXColumn m_Column;
        internal GridEXValueListItemCollection(GridEXColumn column) { m_Column = column; }
        public void Add(object value, string text) { m_List.Add(new GridEXValueListItem(value, text)); Changed(); }
        public void Clear() { m_List.Clear(); Changed(); }
        public void PopulateValueList(IList dataSource, string valueMember, string displayMember)
        {
            PropertyDescriptorCollection props = ListBindingHelper.GetListItemProperties(dataSource);
            foreach (object item in dataSource)
            {
                object text = props[displayMember].GetValue(item);
                m_List.Add(new GridEXValueListItem(props[valueMember].GetValue(item), text == null ? "" : text.ToString()));
            }
            Changed();
        }
        internal GridEXValueListItem Find(object value)
        {
            return value == null || m_List.Count == 0 ? null : m_List.Find(i => Equals(i.Value, value));
        }
        internal GridEXValueListItem FindText(string text) { return m_List.Find(i => i.Text == text); }
        private void Changed()
        {
            DataGridViewComboBoxColumn combo = m_Column.Col as DataGridViewComboBoxColumn;
            if (combo != null) combo.DataSource = new List<GridEXValueListItem>(m_List);
        }
        public IEnumerator<GridEXValueListItem> GetEnumerator() { return m_List.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return m_List.GetEnumerator(); }
    }

    public class GridEXSortKey
    {
        internal GridEXSortKey(GridEXColumn column, SortOrder order) { Column = column; SortOrder = order; }
        public GridEXColumn Column { get; }
        public SortOrder SortOrder { get; }
    }

    public class GridEXSortKeyCollection : List<GridEXSortKey>
    {
        private readonly GridEX m_Grid;
        internal GridEXSortKeyCollection(GridEX grid) { m_Grid = grid; }
        public void Add(GridEXColumn column) { Add(new GridEXSortKey(column, SortOrder.Ascending)); m_Grid.RefreshView(); }
        public void Add(string columnKey, SortOrder order) { Add(new GridEXSortKey(m_Grid.RootTable.Columns.Get(columnKey), order)); m_Grid.RefreshView(); }
        public new void Clear() { base.Clear(); m_Grid.RefreshView(); }
        internal string Expression()
        {
            if (Count == 0) return null;
            return string.Join(", ", ConvertAll(k => "[" + k.Column.DataMember + "]" + (k.SortOrder == SortOrder.Descending ? " DESC" : " ASC")).ToArray());
        }
    }

    /// <summary>
    /// "Column = value", optionally joined with further conditions (AddCondition); FilterCondition is the
    /// first condition joined to this one. Applied to a bound grid as a DataView row filter.
    /// </summary>
    public class GridEXFilterCondition
    {
        private readonly List<GridEXFilterCondition> m_Joined = new List<GridEXFilterCondition>();
        private readonly GridEXColumn m_Column;
        private readonly ConditionOperator m_Operator;
        private readonly object m_Value;

        public GridEXFilterCondition(GridEXColumn column, ConditionOperator conditionOperator, object value)
        {
            m_Column = column;
            m_Operator = conditionOperator;
            m_Value = value;
        }
        public GridEXFilterCondition FilterCondition { get { return m_Joined.Count > 0 ? m_Joined[0] : null; } }
        public void AddCondition(LogicalOperator logicalOperator, GridEXFilterCondition condition) { m_Joined.Add(condition); }
        public GridEXFilterCondition Clone()
        {
            GridEXFilterCondition c = new GridEXFilterCondition(m_Column, m_Operator, m_Value);
            foreach (GridEXFilterCondition j in m_Joined) c.m_Joined.Add(j.Clone());
            return c;
        }
        internal string Expression()
        {
            string v = m_Value == null ? "NULL" : m_Value is string ? "'" + ((string)m_Value).Replace("'", "''") + "'"
                : m_Value is DateTime ? "#" + ((DateTime)m_Value).ToString("MM/dd/yyyy HH:mm:ss", CultureInfo.InvariantCulture) + "#"
                : Convert.ToString(m_Value, CultureInfo.InvariantCulture);
            string s = "[" + m_Column.DataMember + "] = " + v;
            foreach (GridEXFilterCondition j in m_Joined) s = "(" + s + ") AND (" + j.Expression() + ")";
            return s;
        }
    }

    public class GridEXRow
    {
        internal readonly GridEX Grid;
        internal readonly DataGridViewRow R;
        internal bool Formatted;
        private RowCheckState m_Check;

        internal GridEXRow(GridEX grid, DataGridViewRow row)
        {
            Grid = grid;
            R = row;
            Cells = new GridEXCellCollection(this);
        }
        public GridEXCellCollection Cells { get; }
        /// <summary>The bound item (a DataRowView for DataTable/DataView sources); null in unbound grids.</summary>
        public object DataRow { get { return R.DataBoundItem; } }
        public int RowIndex { get { return R.Index; } }
        public RowType RowType { get { return R.IsNewRow || Grid.IsAdding(this) ? RowType.NewRecord : RowType.Record; } }
        public bool Selected { get { return R.Selected || (Grid.G.CurrentCell != null && Grid.G.CurrentCell.RowIndex == R.Index); } }
        /// <summary>Set by code without events; a click in the Selector column raises RowCheckStateChanging/Changed.</summary>
        public RowCheckState CheckState
        {
            get { return m_Check; }
            set
            {
                if (m_Check == value) return;
                m_Check = value;
                foreach (GridEXColumn c in Grid.RootTable.Columns)
                    if (c.Selector && R.Index >= 0) R.Cells[c.Col.Index].Value = value == RowCheckState.Checked;
                Grid.Touch(this);
            }
        }
        public void BeginEdit() { }
        public bool EndEdit()
        {
            Formatted = false;
            Grid.Touch(this);
            return true;
        }
    }

    public class GridEXCellCollection
    {
        private readonly GridEXRow m_Row;
        internal GridEXCellCollection(GridEXRow row) { m_Row = row; }
        public GridEXCell this[string key] { get { return new GridEXCell(m_Row, m_Row.Grid.RootTable.Columns.Get(key)); } }
        public GridEXCell this[GridEXColumn column] { get { return new GridEXCell(m_Row, column); } }
    }

    public class GridEXCell
    {
        private readonly GridEXRow m_Row;
        private readonly GridEXColumn m_Column;
        internal GridEXCell(GridEXRow row, GridEXColumn column) { m_Row = row; m_Column = column; }
        private DataGridViewCell C { get { return m_Row.R.Cells[m_Column.Col.Index]; } }
        private CellInfo Info { get { return C.Tag as CellInfo ?? (CellInfo)(C.Tag = new CellInfo()); } }

        public object Value { get { return C.Value; } set { C.Value = value; } }
        public string ToolTipText { get { return C.ToolTipText; } set { C.ToolTipText = value ?? ""; } }
        /// <summary>The text shown; setting it shows that text instead of the value.</summary>
        public string Text
        {
            get { return m_Row.Grid.CellText(m_Row, m_Column); }
            set { Info.Text = value; m_Row.Grid.Touch(m_Row); }
        }
        /// <summary>An image drawn at the left of the cell.</summary>
        public Image Image
        {
            get { return Info.Image; }
            set
            {
                Info.Image = value;
                C.Style.Padding = new Padding(value == null ? 0 : value.Width + 4, 0, m_Column.Button ? 18 : 0, 0);
                m_Row.Grid.Touch(m_Row);
            }
        }
    }
}

namespace Janus.Windows.GridEX.Export
{
    using Janus.Windows.GridEX;

    /// <summary>Writes the grid's visible columns and rows as an Excel XML (SpreadsheetML) workbook.</summary>
    public class GridEXExporter
    {
        public string SheetName { get; set; }
        public ExportMode ExportMode { get; set; }
        public GridEX GridEX { get; set; }

        public void Export(Stream stream)
        {
            const string ns = "urn:schemas-microsoft-com:office:spreadsheet";
            List<GridEXColumn> cols = new List<GridEXColumn>();
            foreach (GridEXColumn c in GridEX.RootTable.Columns)
                if (c.Visible) cols.Add(c);
            cols.Sort((a, b) => a.Col.DisplayIndex.CompareTo(b.Col.DisplayIndex));
            using (XmlWriter w = XmlWriter.Create(stream, new XmlWriterSettings { Indent = true, CloseOutput = false }))
            {
                w.WriteStartDocument();
                w.WriteProcessingInstruction("mso-application", "progid=\"Excel.Sheet\"");
                w.WriteStartElement("Workbook", ns);
                w.WriteAttributeString("xmlns", "ss", null, ns);
                w.WriteStartElement("Worksheet", ns);
                w.WriteAttributeString("Name", ns, SheetName ?? "Sheet1");
                w.WriteStartElement("Table", ns);
                WriteRow(w, ns, cols.ConvertAll(c => (object)c.Caption));
                foreach (GridEXRow row in GridEX.GetRows())
                    WriteRow(w, ns, cols.ConvertAll(c =>
                    {
                        object v = row.Cells[c].Value;
                        return v is double || v is float || v is decimal || v is int || v is long || v is short ? v : (object)row.Cells[c].Text;
                    }));
                w.WriteEndDocument();
            }
        }

        private static void WriteRow(XmlWriter w, string ns, List<object> values)
        {
            w.WriteStartElement("Row", ns);
            foreach (object v in values)
            {
                bool number = !(v is string);
                w.WriteStartElement("Cell", ns);
                w.WriteStartElement("Data", ns);
                w.WriteAttributeString("Type", ns, number ? "Number" : "String");
                w.WriteString(number ? Convert.ToString(v, CultureInfo.InvariantCulture) : (string)v ?? "");
                w.WriteEndElement();
                w.WriteEndElement();
            }
            w.WriteEndElement();
        }
    }
}
