/*
 * Wraps common operations on a Windows Forms grid bound through a BindingSource: loading a
 * DataTable, adding filter drop-downs to column headers, reporting the row count or filter status,
 * and clearing the filter. GridViewDataLoad creates the BindingSource that GridViewResetFilter
 * casts back, and the header-filter methods do nothing unless a source with data rows is already
 * bound. The field-limited overload also forwards header drop-down selections through
 * DropListSelected. It also records each combo column's raw-value-to-display-text pairs in the
 * static ComboBoxCells map, which all instances share.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;

namespace Garretor.Dispenser.UI.UserControls.Components
{
    public class DataGridViewFunction
    {
        /// <summary>
        /// Outer key is the column index, inner key is the cell Value as a string, and the stored
        /// object is that cell's FormattedValue; entries are only added or overwritten here, never
        /// removed.
        /// </summary>
        internal static Dictionary<int, Dictionary<string, object>> ComboBoxCells = new Dictionary<int, Dictionary<string, object>>();

        /// <summary>
        /// Raised with the sender and string passed on unchanged from a filter header cell's
        /// DropDownSelected event.
        /// </summary>
        public event EventHandler<string> DropListSelected;

        /// <summary>
        /// 初始化DataGridView Header Filter
        /// 必須在表單DataGridView指定的DataSource後調用
        /// </summary>
        /// <param name="DGV"></param>
        /// <returns></returns>
        public string GridViewHeaderFilter(DataGridView DGV)
        {
            string FilterRowCount = "0";
            int AddRowCount = 0;
            if (DGV.AllowUserToAddRows)
                AddRowCount = 1;
            // When the user may add rows, the grid always holds one extra new-row line, so 3 data
            // rows give Rows.Count 4, which must exceed 1 to count as having data.
            if (DGV.DataSource != null && DGV.Columns.Count > 0 && DGV.Rows.Count > AddRowCount)
            {
                foreach (DataGridViewColumn column in DGV.Columns)
                {
                    // Each column's current header cell is passed to a filter header cell that
                    // replaces it.
                    column.HeaderCell = new DataGridViewAutoFilterColumnHeaderCell(column.HeaderCell);
                }

                DGV.AutoResizeColumns();

                string FilterStatus = DataGridViewAutoFilterColumnHeaderCell.GetFilterStatus(DGV);

                // An empty filter status means the total RowCount is returned instead.
                if (String.IsNullOrEmpty(FilterStatus))
                {
                    FilterRowCount = DGV.RowCount.ToString();
                }
                else
                {
                    FilterRowCount = FilterStatus;
                }


            }
            return FilterRowCount;
        }

        /// <summary>
        /// Only columns whose DataPropertyName appears in fields get a filter header, so fields of
        /// "Level" filters just the column bound to Level.
        /// </summary>
        public string GridViewHeaderFilter(DataGridView DGV, params string[] fields)
        {
            string FilterRowCount = "0";
            int AddRowCount = 0;
            if (DGV.AllowUserToAddRows)
                AddRowCount = 1;

            if (DGV.DataSource != null && DGV.Columns.Count > 0 && DGV.Rows.Count > AddRowCount)
            {

                foreach (DataGridViewColumn column in DGV.Columns)
                {
                    if (fields.Contains(column.DataPropertyName))
                    {
                        column.HeaderCell = new DataGridViewAutoFilterColumnHeaderCell(column.HeaderCell);

                        (column.HeaderCell as DataGridViewAutoFilterColumnHeaderCell).DropDownSelected += (sender, e) =>
                        {
                            // The null-conditional call means a selection with no subscribers is
                            // ignored.
                            DropListSelected?.Invoke(sender, e);
                        };
                    }
                }
                DGV.AutoResizeColumns();

                string FilterStatus = DataGridViewAutoFilterColumnHeaderCell.GetFilterStatus(DGV);

                if (String.IsNullOrEmpty(FilterStatus))
                {
                    FilterRowCount = DGV.RowCount.ToString();
                }
                else
                {
                    FilterRowCount = FilterStatus;
                }

                // 儲存所有的 ComboxCell, 比較 Value 後取出對應的值
                foreach (DataGridViewRow Row in DGV.Rows)
                {
                    foreach (DataGridViewCell Cell in Row.Cells)
                    {
                        if (Cell.OwningColumn is DataGridViewComboBoxColumn)
                        {
                            // Null values are skipped so the ToString calls below cannot fail.
                            if (Cell.Value == null) continue;
                            if (!ComboBoxCells.ContainsKey(Cell.ColumnIndex))
                            {
                                // For example, a cell in column 2 with Value 1 shown as "High"
                                // yields ComboBoxCells[2]["1"] = "High"; a later row with the same
                                // value overwrites it with its own FormattedValue.
                                ComboBoxCells.Add(Cell.ColumnIndex, new Dictionary<string, object>() { { Cell.Value.ToString(), Cell.FormattedValue } });
                            }
                            else
                            {
                                if (ComboBoxCells[Cell.ColumnIndex].ContainsKey(Cell.Value.ToString()))
                                {
                                    ComboBoxCells[Cell.ColumnIndex][Cell.Value.ToString()] = Cell.FormattedValue;
                                }
                                else
                                {
                                    ComboBoxCells[Cell.ColumnIndex].Add(Cell.Value.ToString(), Cell.FormattedValue);
                                }
                            }
                        }
                    }
                }
            }
            return FilterRowCount;
        }

        /// <summary>
        /// 取得DataGridView的行數
        /// </summary>
        /// <param name="DGV"></param>
        public string GridViewDataCount(DataGridView DGV)
        {
            // RowCount also includes the new-row line when AllowUserToAddRows is true.
            return DGV.RowCount.ToString();
        }


        /// <summary>
        /// 讀取DataGridView
        /// 給入Datatable以及DataGridView
        /// </summary>
        /// <param name="dt"></param>
        /// <param name="DGV"></param>
        public void GridViewDataLoad(DataTable dt, DataGridView DGV)
        {
            DGV.DataSource = null;
            // A null data member binds the table itself; GridViewResetFilter depends on the source
            // being this BindingSource type.
            BindingSource s = new BindingSource(dt, null);
            DGV.DataSource = s;
        }

        /// <summary>
        /// 重設DataGridView的篩選
        /// </summary>
        /// <param name="DGV"></param>
        public void GridViewResetFilter(DataGridView DGV)
        {
            if (DGV.DataSource != null)
            {
                BindingSource bs = DGV.DataSource as BindingSource;
                // RemoveFilter clears the BindingSource's filter string, so all rows of the bound
                // table show again.
                bs.RemoveFilter();
            }

        }

    }

}
