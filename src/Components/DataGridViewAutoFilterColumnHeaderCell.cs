/*
 * A column header cell with a drop-down button. The drop-down lists "(All)" and the distinct values
 * of the column's field in the table behind the grid's BindingSource; choosing a value filters the
 * BindingSource to it (ANDed with the other columns' filters still in place), "(All)" removes this
 * column's part. Combo columns show the texts recorded in DataGridViewFunction.ComboBoxCells.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Garretor.Dispenser.UI.UserControls.Components
{
    /// <summary>
    /// Works only when the grid's DataSource is a BindingSource over a DataView, because both the
    /// click handler and Item_Click cast to those types.
    /// </summary>
    public class DataGridViewAutoFilterColumnHeaderCell : DataGridViewColumnHeaderCell
    {
        /// <summary>
        /// Sets both the right padding that keeps header text clear of the button and the side of
        /// the square button, which sits 2 pixels from the right edge and is centred vertically.
        /// </summary>
        private const int ButtonWidth = 16;
        private const string All = "(All)";
        /// <summary>
        /// One menu per header cell, cleared and refilled on each click on the button.
        /// </summary>
        private readonly ContextMenuStrip _dropDown = new ContextMenuStrip();
        /// <summary>
        /// 本列在 BindingSource.Filter 中的条件，null 表示不筛选
        /// </summary>
        private string _filter;

        public DataGridViewAutoFilterColumnHeaderCell(DataGridViewColumnHeaderCell oldHeaderCell)
        {
            // Copies the value, the context menu, and the style only when the old cell has one;
            // the padding then reserves ButtonWidth on the right.
            Value = oldHeaderCell.Value;
            if (oldHeaderCell.HasStyle)
            {
                Style = oldHeaderCell.Style;
            }
            ContextMenuStrip = oldHeaderCell.ContextMenuStrip;
            Style.Padding = new Padding(0, 0, ButtonWidth, 0);
        }

        public event EventHandler<string> DropDownSelected;

        public static string GetFilterStatus(DataGridView dataGridView)
        {
            BindingSource source = dataGridView.DataSource as BindingSource;
            if (source == null || string.IsNullOrEmpty(source.Filter))
            {
                return string.Empty;
            }
            // Example: a filter that leaves 3 of 20 table rows gives "Filtered: 3 of 20"; with no
            // filter the result is empty.
            return $"Filtered: {source.Count} of {((DataView)source.List).Table.Rows.Count}";
        }

        protected override void Paint(Graphics graphics, Rectangle clipBounds, Rectangle cellBounds, int rowIndex,
            DataGridViewElementStates dataGridViewElementState, object value, object formattedValue, string errorText,
            DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle, DataGridViewPaintParts paintParts)
        {
            base.Paint(graphics, clipBounds, cellBounds, rowIndex, dataGridViewElementState, value, formattedValue, errorText,
                cellStyle, advancedBorderStyle, paintParts);
            // Drawn after the base paint so it sits on top of the header; it is always drawn in
            // the Normal state.
            ControlPaint.DrawComboButton(graphics, ButtonBounds(cellBounds), ButtonState.Normal);
        }

        /// <summary>
        /// 表头单击由表格的 ColumnHeaderMouseClick 送来（Mono 不把表头的鼠标事件交给表头单元格）
        /// </summary>
        protected override void OnDataGridViewChanged()
        {
            base.OnDataGridViewChanged();
            if (DataGridView != null)
            {
                DataGridView.ColumnHeaderMouseClick += DataGridView_ColumnHeaderMouseClick;
            }
        }

        private void DataGridView_ColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            // e.X and e.Y are relative to the header cell, so the button rectangle is computed
            // from a cell placed at the origin. Example: a 100×24 header gives a button at (82, 4,
            // 16, 16), and a click at (90, 10) opens the menu.
            Rectangle cell = DataGridView.GetCellDisplayRectangle(e.ColumnIndex, -1, false);
            Rectangle button = ButtonBounds(new Rectangle(Point.Empty, cell.Size));
            // 被替换掉的表头单元格仍挂在表格上，只有本列当前的表头单元格响应
            if (DataGridView.Columns[e.ColumnIndex].HeaderCell != this || !button.Contains(e.X, e.Y))
            {
                return;
            }
            // Distinct values come from the whole table, not from the filtered view, so every
            // value is listed even while other columns filter.
            DataView view = (DataView)((BindingSource)DataGridView.DataSource).List;
            Dictionary<string, object> texts = null;
            if (OwningColumn is DataGridViewComboBoxColumn)
            {
                // Texts are looked up by column index; when there is no entry, texts stays null
                // and the raw values are shown.
                DataGridViewFunction.ComboBoxCells.TryGetValue(ColumnIndex, out texts);
            }
            _dropDown.Items.Clear();
            _dropDown.Items.Add(All, null, Item_Click);
            foreach (DataRow row in new DataView(view.Table).ToTable(true, OwningColumn.DataPropertyName).Rows)
            {
                // Converted with the table's Locale and kept as the item's Tag, which the filter
                // later compares against.
                string value = Convert.ToString(row[0], view.Table.Locale);
                object text = null;
                texts?.TryGetValue(value, out text);
                // The "(All)" item gets no Tag, which Item_Click reads as removing this column's
                // condition.
                _dropDown.Items.Add(Convert.ToString(text ?? value), null, Item_Click).Tag = value;
            }
            _dropDown.Show(DataGridView, cell.Left + button.Left, cell.Bottom);
        }

        private void Item_Click(object sender, EventArgs e)
        {
            ToolStripItem item = (ToolStripItem)sender;
            BindingSource source = (BindingSource)DataGridView.DataSource;
            // 重设筛选（RemoveFilter）后其他列留下的条件不再算数
            List<string> parts = DataGridView.Columns.Cast<DataGridViewColumn>()
                .Select(c => c.HeaderCell as DataGridViewAutoFilterColumnHeaderCell)
                .Where(h => h != null && h != this && h._filter != null && (source.Filter ?? "").Contains(h._filter))
                .Select(h => h._filter).ToList();
            // Example: for column Type and the tag O'Brien, the condition is
            // ISNULL(CONVERT([Type], 'System.String'), '') = 'O''Brien'. ISNULL turns null into
            // '', so empty cells match the item whose value is empty.
            _filter = item.Tag == null ? null
                : $"ISNULL(CONVERT([{OwningColumn.DataPropertyName}], 'System.String'), '') = '{((string)item.Tag).Replace("'", "''")}'";
            if (_filter != null)
            {
                parts.Add(_filter);
            }
            // With no conditions left, the join gives an empty string, which clears the filter.
            source.Filter = string.Join(" AND ", parts);
            // Listeners receive the item's displayed text, not the raw value.
            DropDownSelected?.Invoke(this, item.Text);
        }

        private static Rectangle ButtonBounds(Rectangle cellBounds)
        {
            return new Rectangle(cellBounds.Right - ButtonWidth - 2, cellBounds.Top + (cellBounds.Height - ButtonWidth) / 2, ButtonWidth, ButtonWidth);
        }
    }
}
