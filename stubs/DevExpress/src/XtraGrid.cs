// Stand-in for DevExpress.XtraGrid built on System.Windows.Forms.DataGridView in virtual mode: columns take their values from the view's unbound-data event or the list items.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;

namespace DevExpress.XtraGrid
{
    public enum ColumnFilterMode { Value, DisplayText }
    public enum ColumnSortMode { Default, Value, DisplayText, Custom }

    public class GridEmbeddedNavigator
    {
        public string Name { get; set; }
    }

    public class ViewRepository : IEnumerable
    {
        readonly List<BaseView> list_ = new List<BaseView>();

        public int Count { get { return list_.Count; } }
        public BaseView this[int index] { get { return list_[index]; } }
        public void AddRange(BaseView[] views) { list_.AddRange(views); }
        public IEnumerator GetEnumerator() { return list_.GetEnumerator(); }
    }

    /// <summary>A DataGridView showing the rows of DataSource through the columns of its MainView.</summary>
    public class GridControl : DataGridView, ISupportInitialize
    {
        readonly GridEmbeddedNavigator embeddedNavigator_ = new GridEmbeddedNavigator();
        readonly ViewRepository viewCollection_ = new ViewRepository();
        readonly RepositoryItemCollection repositoryItems_ = new RepositoryItemCollection();
        readonly List<GridColumn> shownColumns_ = new List<GridColumn>();
        GridView mainView_;
        object dataSource_;
        int initializing_;

        public GridControl()
        {
            VirtualMode = true;
            AllowUserToAddRows = false;
            AllowUserToDeleteRows = false;
            AllowUserToResizeRows = false;
            RowHeadersVisible = false;
            SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            MultiSelect = false;
            AutoGenerateColumns = false;
            BackgroundColor = SystemColors.Window;
            BorderStyle = BorderStyle.None;
        }

        public GridEmbeddedNavigator EmbeddedNavigator { get { return embeddedNavigator_; } }
        public ViewRepository ViewCollection { get { return viewCollection_; } }
        public RepositoryItemCollection RepositoryItems { get { return repositoryItems_; } }

        public GridView MainView
        {
            get { return mainView_; }
            set
            {
                mainView_ = value;
                if (value != null)
                    value.GridControl = this;
                RefreshData();
            }
        }

        public new object DataSource
        {
            get { return dataSource_; }
            set { dataSource_ = value; RefreshData(); }
        }

        public void BeginInit() { initializing_++; }

        public void EndInit()
        {
            if (initializing_ > 0)
                initializing_--;
            RefreshData();
        }

        IList List { get { return dataSource_ as IList; } }

        /// <summary>Rebuilds the columns from the view and the row count from the data source.</summary>
        internal void RefreshData()
        {
            if (initializing_ > 0 || mainView_ == null || (mainView_ != null && mainView_.Updating))
                return;
            if (IsCurrentCellInEditMode)
                EndEdit();
            RowCount = 0;
            Columns.Clear();
            shownColumns_.Clear();
            List<GridColumn> cols = new List<GridColumn>();
            foreach (GridColumn c in mainView_.Columns)
                if (c.Visible)
                    cols.Add(c);
            cols.Sort(delegate(GridColumn a, GridColumn b) { return a.VisibleIndex.CompareTo(b.VisibleIndex); });
            foreach (GridColumn c in cols)
            {
                DataGridViewColumn dc;
                if (c.UnboundType == UnboundColumnType.Boolean || c.ColumnEdit is RepositoryItemCheckEdit)
                    dc = new DataGridViewCheckBoxColumn();
                else
                    dc = new DataGridViewTextBoxColumn();
                dc.HeaderText = c.Caption;
                dc.Name = c.Name ?? c.FieldName;
                if (c.Width > 0)
                    dc.Width = c.Width;
                dc.ReadOnly = c.OptionsColumn.ReadOnly || !c.OptionsColumn.AllowEdit;
                // Header clicks never sort rows in this stub, and GridColumn.SortMode and
                // OptionsColumn.AllowSort are not read; a DevExpress grid sorts by a column when
                // its header is clicked unless sorting is turned off.
                dc.SortMode = DataGridViewColumnSortMode.NotSortable;
                dc.Resizable = c.OptionsColumn.FixedWidth ? DataGridViewTriState.False : DataGridViewTriState.True;
                if (c.AppearanceHeader.Options.UseTextOptions)
                {
                    HorzAlignment ha = c.AppearanceHeader.TextOptions.HAlignment;
                    dc.HeaderCell.Style.Alignment = ha == HorzAlignment.Center ? DataGridViewContentAlignment.MiddleCenter
                        : ha == HorzAlignment.Far ? DataGridViewContentAlignment.MiddleRight : DataGridViewContentAlignment.MiddleLeft;
                }
                Columns.Add(dc);
                shownColumns_.Add(c);
            }
            if (Columns.Count > 0)
                Columns[Columns.Count - 1].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            IList list = List;
            RowCount = list != null ? list.Count : 0;
            Invalidate();
        }

        protected override void OnCellValueNeeded(DataGridViewCellValueEventArgs e)
        {
            base.OnCellValueNeeded(e);
            if (mainView_ == null || e.ColumnIndex < 0 || e.ColumnIndex >= shownColumns_.Count)
                return;
            GridColumn column = shownColumns_[e.ColumnIndex];
            if (column.UnboundType != UnboundColumnType.Bound)
            {
                e.Value = mainView_.GetUnboundData(column, e.RowIndex);
                return;
            }
            IList list = List;
            if (list == null || e.RowIndex >= list.Count || list[e.RowIndex] == null || string.IsNullOrEmpty(column.FieldName))
                return;
            PropertyDescriptor pd = TypeDescriptor.GetProperties(list[e.RowIndex])[column.FieldName];
            if (pd != null)
                e.Value = pd.GetValue(list[e.RowIndex]);
        }

        protected override void OnCellValuePushed(DataGridViewCellValueEventArgs e)
        {
            base.OnCellValuePushed(e);
            if (mainView_ == null || e.ColumnIndex < 0 || e.ColumnIndex >= shownColumns_.Count)
                return;
            GridColumn column = shownColumns_[e.ColumnIndex];
            if (column.UnboundType != UnboundColumnType.Bound)
            {
                mainView_.SetUnboundData(column, e.RowIndex, e.Value);
                return;
            }
            IList list = List;
            if (list == null || e.RowIndex >= list.Count || list[e.RowIndex] == null || string.IsNullOrEmpty(column.FieldName))
                return;
            PropertyDescriptor pd = TypeDescriptor.GetProperties(list[e.RowIndex])[column.FieldName];
            if (pd != null && !pd.IsReadOnly)
                pd.SetValue(list[e.RowIndex], e.Value);
        }

        /// <summary>A check box click (or space) is written back at once; Mono never marks the check box cell dirty, so the click commits it.</summary>
        protected override void OnCellContentClick(DataGridViewCellEventArgs e)
        {
            base.OnCellContentClick(e);
            if (CurrentCell is DataGridViewCheckBoxCell)
                CommitEdit(DataGridViewDataErrorContexts.Commit);
        }
    }
}

namespace DevExpress.XtraGrid.Columns
{
    public class OptionsColumn
    {
        public OptionsColumn()
        {
            AllowEdit = true;
            AllowFocus = true;
        }

        public bool AllowEdit { get; set; }
        public bool AllowFocus { get; set; }
        public bool AllowIncrementalSearch { get; set; }
        public DefaultBoolean AllowSort { get; set; }
        public bool FixedWidth { get; set; }
        public bool ReadOnly { get; set; }
    }

    public class GridColumn : Component
    {
        readonly AppearanceObject appearanceHeader_ = new AppearanceObject();
        readonly OptionsColumn optionsColumn_ = new OptionsColumn();

        public GridColumn()
        {
            // A column created in code is visible here from the start, and Visible is kept apart
            // from VisibleIndex; in DevExpress a GridColumn made in code starts hidden with
            // VisibleIndex -1, and setting Visible changes VisibleIndex.
            Visible = true;
        }

        public AppearanceObject AppearanceHeader { get { return appearanceHeader_; } }
        public OptionsColumn OptionsColumn { get { return optionsColumn_; } }
        public string Caption { get; set; }
        public RepositoryItem ColumnEdit { get; set; }
        public string FieldName { get; set; }
        public ColumnFilterMode FilterMode { get; set; }
        public string Name { get; set; }
        public ShowButtonModeEnum ShowButtonMode { get; set; }
        public ColumnSortMode SortMode { get; set; }
        public UnboundColumnType UnboundType { get; set; }
        public bool Visible { get; set; }
        public int VisibleIndex { get; set; }
        public int Width { get; set; }
    }

    public class GridColumnCollection : IEnumerable
    {
        readonly List<GridColumn> list_ = new List<GridColumn>();
        internal Action Changed;

        public int Count { get { return list_.Count; } }
        public GridColumn this[int index] { get { return list_[index]; } }
        public void Add(GridColumn column) { list_.Add(column); if (Changed != null) Changed(); }
        public void AddRange(GridColumn[] columns) { list_.AddRange(columns); if (Changed != null) Changed(); }
        public IEnumerator GetEnumerator() { return list_.GetEnumerator(); }
    }
}

namespace DevExpress.XtraGrid.Views.Base
{
    public enum ShowButtonModeEnum { Default, ShowAlways, ShowForFocusedRow, ShowForFocusedCell, ShowOnlyInEditor }

    public class CustomColumnDataEventArgs : EventArgs
    {
        public CustomColumnDataEventArgs(GridColumn column, int listSourceRowIndex, object value, bool isGetData)
        {
            Column = column; ListSourceRowIndex = listSourceRowIndex; Value = value; IsGetData = isGetData;
        }

        public GridColumn Column { get; private set; }
        public int ListSourceRowIndex { get; private set; }
        public bool IsGetData { get; private set; }
        public bool IsSetData { get { return !IsGetData; } }
        public object Value { get; set; }
    }

    public delegate void CustomColumnDataEventHandler(object sender, CustomColumnDataEventArgs e);

    public class BaseView : Component, ISupportInitialize
    {
        public string Name { get; set; }

        public virtual void BeginInit() { }
        public virtual void EndInit() { }
    }
}

namespace DevExpress.XtraGrid.Views.Grid
{
    public enum DrawFocusRectStyle { None, CellFocus, RowFocus, RowFullFocus }
    public enum NewItemRowPosition { None, Top, Bottom }

    public class GridOptionsBehavior
    {
        public bool AllowIncrementalSearch { get; set; }
    }

    public class GridOptionsCustomization
    {
        /// <summary>
        /// These flags are only stored, and nothing in this file reads them, while DevExpress uses
        /// them to let the user move, filter, group and sort columns.
        /// </summary>
        public bool AllowColumnMoving { get; set; }
        public bool AllowFilter { get; set; }
        public bool AllowGroup { get; set; }
        public bool AllowSort { get; set; }
    }

    public class GridOptionsMenu
    {
        public bool EnableFooterMenu { get; set; }
        public bool EnableGroupPanelMenu { get; set; }
    }

    public class GridOptionsView
    {
        public NewItemRowPosition NewItemRowPosition { get; set; }
        public bool ShowGroupPanel { get; set; }
    }

    /// <summary>The columns and data events of a GridControl.</summary>
    public class GridView : BaseView
    {
        readonly GridColumnCollection columns_ = new GridColumnCollection();
        readonly GridOptionsBehavior optionsBehavior_ = new GridOptionsBehavior();
        readonly GridOptionsCustomization optionsCustomization_ = new GridOptionsCustomization();
        readonly GridOptionsMenu optionsMenu_ = new GridOptionsMenu();
        readonly GridOptionsView optionsView_ = new GridOptionsView();
        int updating_;

        public GridView()
        {
            columns_.Changed = Refresh;
        }

        public GridColumnCollection Columns { get { return columns_; } }
        public GridControl GridControl { get; set; }
        public DrawFocusRectStyle FocusRectStyle { get; set; }
        public GridOptionsBehavior OptionsBehavior { get { return optionsBehavior_; } }
        public GridOptionsCustomization OptionsCustomization { get { return optionsCustomization_; } }
        public GridOptionsMenu OptionsMenu { get { return optionsMenu_; } }
        public GridOptionsView OptionsView { get { return optionsView_; } }

        public event CustomColumnDataEventHandler CustomUnboundColumnData;

        /// <summary>Row handles are the grid's row indexes, which follow the list order; -1 when no row is current.</summary>
        public int FocusedRowHandle
        {
            get { return GridControl != null && GridControl.CurrentCell != null ? GridControl.CurrentCell.RowIndex : -1; }
            set
            {
                if (GridControl != null && value >= 0 && value < GridControl.RowCount && GridControl.ColumnCount > 0)
                    GridControl.CurrentCell = GridControl.Rows[value].Cells[GridControl.CurrentCell != null ? GridControl.CurrentCell.ColumnIndex : 0];
            }
        }

        /// <summary>
        /// Here a row handle and a data source index are the same number, so both mappings return
        /// their argument; in DevExpress the two differ once the view sorts, filters or groups
        /// rows, and group rows get negative handles.
        /// </summary>
        public int GetDataSourceRowIndex(int rowHandle) { return rowHandle; }
        public int GetRowHandle(int dataSourceIndex) { return dataSourceIndex; }

        public void BeginDataUpdate() { updating_++; }

        public void EndDataUpdate()
        {
            if (updating_ > 0)
                updating_--;
            Refresh();
        }

        public override void EndInit() { Refresh(); }

        internal bool Updating { get { return updating_ > 0; } }

        void Refresh()
        {
            if (GridControl != null)
                GridControl.RefreshData();
        }

        internal object GetUnboundData(GridColumn column, int row)
        {
            CustomColumnDataEventArgs e = new CustomColumnDataEventArgs(column, row, null, true);
            if (CustomUnboundColumnData != null)
                CustomUnboundColumnData(this, e);
            return e.Value;
        }

        internal void SetUnboundData(GridColumn column, int row, object value)
        {
            CustomColumnDataEventArgs e = new CustomColumnDataEventArgs(column, row, value, false);
            if (CustomUnboundColumnData != null)
                CustomUnboundColumnData(this, e);
        }
    }
}
