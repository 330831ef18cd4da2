using System;
using System.Windows.Forms;

namespace Garretor.Dispenser.UI.UserControls.Components
{
    public class DataGridViewAutoFilterColumnHeaderCell : DataGridViewColumnHeaderCell
    {
        public DataGridViewAutoFilterColumnHeaderCell(DataGridViewColumnHeaderCell oldHeaderCell)
        {
        }

        public event EventHandler<string> DropDownSelected;

        public static string GetFilterStatus(DataGridView dataGridView)
        {
            return string.Empty;
        }
    }
}
