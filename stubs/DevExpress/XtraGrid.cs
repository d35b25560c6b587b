// Stand-in for the DevExpress grid, which no registry here serves: a DataGridView bound through
// a BindingSource to the rows of DataSource, with one column per GridColumn of its view.
using System;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;

namespace DevExpress.XtraGrid
{
    public class GridControl : DataGridView
    {
        private object _dataSource;

        public GridControl()
        {
            AutoGenerateColumns = false;
            AllowUserToAddRows = false;
            AllowUserToDeleteRows = false;
            RowHeadersVisible = false;
            MultiSelect = false;
            SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            Width = 640;
            Height = 240;
            base.DataSource = Binding;
            // A check or combo cell writes back to its row as soon as it changes.
            CurrentCellDirtyStateChanged += (_, _) =>
            {
                if (IsCurrentCellDirty && !(CurrentCell is DataGridViewTextBoxCell)) CommitEdit(DataGridViewDataErrorContexts.Commit);
            };
            // An enum shows its name, or its number where the value has no name.
            CellFormatting += (_, e) =>
            {
                if (!(e.Value is Enum)) return;
                e.Value = e.Value.ToString();
                e.FormattingApplied = true;
            };
            // A value that a cell can't show or parse is left as it was, without a dialog.
            DataError += (_, e) => e.ThrowException = false;
        }

        internal BindingSource Binding { get; } = new BindingSource();

        public GridView MainView { get; set; }

        /// <summary>
        /// The list as given; the rows show it through Binding.
        /// </summary>
        public new object DataSource
        {
            get => _dataSource;
            set
            {
                if (ColumnCount == 0 && MainView != null)
                    foreach (var column in MainView.Columns)
                        Columns.Add(CreateColumn(column, MainView.OptionsBehavior.Editable));
                if (value == _dataSource) return;
                _dataSource = value;
                // The rows are bound anew, so the columns find the new list's fields and the
                // focused row of the old list can't point past the end of the new one.
                base.DataSource = null;
                Binding.DataSource = value;
                base.DataSource = Binding;
            }
        }

        /// <summary>
        /// Shows the list again after it changed in place.
        /// </summary>
        public void RefreshDataSource()
        {
            Binding.ResetBindings(false);
        }

        private static DataGridViewColumn CreateColumn(GridColumn column, bool editable)
        {
            DataGridViewColumn result;
            switch (column.ColumnEdit)
            {
                case RepositoryItemCheckEdit _:
                    result = new DataGridViewCheckBoxColumn();
                    break;
                case RepositoryItemComboBox combo:
                    var comboColumn = new DataGridViewComboBoxColumn();
                    comboColumn.Items.AddRange(combo.Items.ToArray());
                    result = comboColumn;
                    break;
                case RepositoryItemTextEdit text when text.MaxLength > 0:
                    result = new DataGridViewTextBoxColumn { MaxInputLength = text.MaxLength };
                    break;
                default:
                    result = new DataGridViewTextBoxColumn();
                    break;
            }

            result.Name = column.Name;
            result.HeaderText = column.Caption;
            result.DataPropertyName = column.FieldName;
            result.ReadOnly = !editable || !column.OptionsColumn.AllowEdit;
            return result;
        }
    }
}

namespace DevExpress.XtraGrid.Views.Grid
{
    /// <summary>
    /// Rows and the focused row of its grid; a row handle is the row's index in the list.
    /// </summary>
    public class GridView
    {
        public GridControl GridControl { get; set; }

        public string Name { get; set; }

        public ItemCollection<GridColumn> Columns { get; } = new ItemCollection<GridColumn>();

        public GridOptionsBehavior OptionsBehavior { get; } = new GridOptionsBehavior();

        public int RowCount => GridControl.Binding.Count;

        public int FocusedRowHandle
        {
            get => RowCount == 0 ? -1 : GridControl.Binding.Position;
            set => GridControl.Binding.Position = value;
        }

        public object GetRow(int rowHandle)
        {
            return rowHandle >= 0 && rowHandle < RowCount ? GridControl.Binding[rowHandle] : null;
        }

        public void MoveLast()
        {
            GridControl.Binding.MoveLast();
        }
    }

    public class GridOptionsBehavior
    {
        public bool Editable { get; set; } = true;
    }
}

namespace DevExpress.XtraGrid.Columns
{
    public class GridColumn
    {
        public string Name { get; set; }

        public string Caption { get; set; }

        public string FieldName { get; set; }

        public RepositoryItem ColumnEdit { get; set; }

        public OptionsColumn OptionsColumn { get; } = new OptionsColumn();
    }

    public class OptionsColumn
    {
        public bool AllowEdit { get; set; } = true;
    }
}
