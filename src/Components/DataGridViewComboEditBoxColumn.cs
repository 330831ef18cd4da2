/*
 * Provides a grid combo-box column whose cells accept typed values that are not in the drop-down
 * list. When a cell starts editing, it makes the grid's editing ComboBox editable with
 * suggest-as-you-type and hooks its Validating event. On validation, text not found among the
 * items is appended to the editor's and the column's item lists and stored as the current cell's
 * value. The constructor installs this cell type as the column's template, so every cell created
 * for the column behaves this way.
 */
using System.ComponentModel;
using System.Windows.Forms;

namespace Garretor.Dispenser.UI.UserControls.Components
{
    public class DataGridViewComboEditBoxColumn : DataGridViewComboBoxColumn
    {


        public class DataGridViewComboEditBoxCell : DataGridViewComboBoxCell
        {
            public override void InitializeEditingControl(int rowIndex, object
            initialFormattedValue, DataGridViewCellStyle dataGridViewCellStyle)
            {
                // The base call runs first so the grid's editing control is already loaded with
                // this cell's items and value before its style is changed below.
                base.InitializeEditingControl(rowIndex, initialFormattedValue, dataGridViewCellStyle);
                ComboBox comboBox = (ComboBox)this.DataGridView.EditingControl;
                if (comboBox != null)
                {
                    // 顯示的方式:
                    // Simple 清單一直顯示, 文字可編輯
                    // DropDown 清單是下拉的, 文字可編輯
                    // DropDownList 清單是下拉的, 只顯示清單文字, 不可編輯
                    comboBox.DropDownStyle = ComboBoxStyle.DropDown;

                    // 自動完成模式:
                    // Suggest 只在輸入時, 清單會下拉, 不會自動填入文字
                    // Append 只在輸入時, 會自動填入文字, 清單不會下拉
                    // None 無論輸入時或輸入後, 清單都不會下拉
                    // SuggestAppend 顯然包括以上兩種的特徵, 輸入時, 清單會下拉, 同時會自動填入文字
                    comboBox.AutoCompleteMode = AutoCompleteMode.Suggest;

                    comboBox.Validating += new CancelEventHandler(comboBox_Validating);
                }
            }

            private void comboBox_Validating(object sender, CancelEventArgs e)
            {
                DataGridViewComboBoxEditingControl comboBox = (DataGridViewComboBoxEditingControl)sender;
                // Blank or whitespace-only text leaves the cell untouched and adds nothing.
                if (comboBox.Text.Trim() == string.Empty) return;

                DataGridView dataGridView = comboBox.EditingControlDataGridView;
                object obj = comboBox.Text;
                // IndexOf compares the raw text with the existing items, so with items "Pump" and
                // "Valve", typing "Fan" gives -1 and "Fan" is added and becomes the cell value,
                // while "Pump" matches and falls through unchanged.
                if (comboBox.Items.IndexOf(obj) == -1)
                {
                    DataGridViewComboBoxColumn comboBoxColumn =
                        (DataGridViewComboBoxColumn)dataGridView.Columns[dataGridView.CurrentCell.ColumnIndex];
                    comboBox.Items.Add(obj);
                    comboBoxColumn.Items.Add(obj);
                    dataGridView.CurrentCell.Value = obj;
                }
            }
        }

        public DataGridViewComboEditBoxColumn()
        {
            DataGridViewComboEditBoxCell cell = new DataGridViewComboEditBoxCell();
            // New cells in this column are cloned from this template.
            this.CellTemplate = cell;
        }
    }
}
