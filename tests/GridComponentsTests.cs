/*
 * Exercises the filtering header cells and the editable combo column that DataGridViewFunction
 * sets up on a real, shown DataGridView. Each test builds a grid of three rows, Pump, O'Fan and
 * Valve at levels 1, 1 and 2. It then opens a header drop-down with a simulated click, reads the
 * menu through the header cell's private _dropDown field and clicks one item. Outcomes are checked
 * through the visible row names, the count and status strings, and the selection events. Every
 * control access goes through Ui.Run, so it happens on the shared UI thread.
 */
using Garretor.Dispenser.UI.UserControls.Components;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace Garretor.Dispenser.Alarms.Tests
{
    public class GridComponentsTests
    {
        /// <summary>
        /// xUnit creates a new class instance for each test, so each test gets its own function
        /// object and event subscriptions.
        /// </summary>
        private readonly DataGridViewFunction _function = new DataGridViewFunction();

        /// <summary>
        /// A shown grid loaded by GridViewDataLoad with (Name, Level) rows.
        /// </summary>
        private static DataGridView Grid(DataGridViewFunction function, params DataGridViewColumn[] columns)
        {
            return Ui.Run(() =>
            {
                // Columns are generated only when none are passed, so passed columns bind by
                // DataPropertyName without duplicates. Turning off the blank new row keeps it out
                // of Names and the counts.
                var grid = new DataGridView { AllowUserToAddRows = false, AutoGenerateColumns = columns.Length == 0 };
                grid.Columns.AddRange(columns);
                // The grid is shown before loading so that its handle and layout exist, as in the
                // program.
                Ui.Show(grid);
                var table = new DataTable();
                table.Columns.Add("Name", typeof(string));
                table.Columns.Add("Level", typeof(int));
                table.Rows.Add("Pump", 1);
                // The apostrophe checks that such a value lists and filters like the others.
                table.Rows.Add("O'Fan", 1);
                table.Rows.Add("Valve", 2);
                function.GridViewDataLoad(table, grid);
                return grid;
            });
        }

        /// <summary>
        /// Clicks the drop-down button in the column's header and returns the listed texts.
        /// </summary>
        private static string[] Open(DataGridView grid, int column)
        {
            return Ui.Run(() =>
            {
                // A row index of -1 gives the header cell's rectangle.
                var cell = grid.GetCellDisplayRectangle(column, -1, false);
                // OnMouseClick is protected, so it is invoked by reflection. The click lands 8
                // pixels inside the right edge at mid-height; for a header spanning x 100 to 200,
                // top 0, height 20, that is (192, 10).
                typeof(Control).GetMethod("OnMouseClick", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(grid, new object[] { new MouseEventArgs(MouseButtons.Left, 1, cell.Right - 8, cell.Top + cell.Height / 2, 0) });
                return DropDown(grid, column).Items.Cast<ToolStripItem>().Select(i => i.Text).ToArray();
            });
        }

        private static ContextMenuStrip DropDown(DataGridView grid, int column) => (ContextMenuStrip)typeof(DataGridViewAutoFilterColumnHeaderCell)
            .GetField("_dropDown", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(grid.Columns[column].HeaderCell);

        private static void Choose(DataGridView grid, int column, string text)
        {
            // Opening first fills the menu with the current values. Single then throws if the text
            // is missing or listed twice.
            Open(grid, column);
            Ui.Run(() => DropDown(grid, column).Items.Cast<ToolStripItem>().Single(i => i.Text == text).PerformClick());
        }

        private static string[] Names(DataGridView grid) => Ui.Run(() => grid.Rows.Cast<DataGridViewRow>().Select(r => (string)r.Cells[0].Value).ToArray());

        [Fact]
        public void HeaderDropDownListsTheValuesAndFiltersTheGrid()
        {
            var grid = Grid(_function);
            // Without a filter the status is the plain row count; after filtering it reads like
            // "Filtered: 1 of 3".
            Assert.Equal("3", Ui.Run(() => _function.GridViewHeaderFilter(grid)));
            var header = (DataGridViewAutoFilterColumnHeaderCell)grid.Columns[0].HeaderCell;
            string selected = null;
            header.DropDownSelected += (s, e) => selected = e;
            Assert.Equal("Name", Ui.Run(() => grid.Columns[0].HeaderText));

            // "(All)" comes first, then the values in row order.
            Assert.Equal(new[] { "(All)", "Pump", "O'Fan", "Valve" }, Open(grid, 0));
            Choose(grid, 0, "O'Fan");

            Assert.Equal("O'Fan", selected);
            Assert.Equal(new[] { "O'Fan" }, Names(grid));
            Assert.Equal("1", Ui.Run(() => _function.GridViewDataCount(grid)));
            Assert.Equal("Filtered: 1 of 3", Ui.Run(() => _function.GridViewHeaderFilter(grid)));
        }

        [Fact]
        public void FiltersOfColumnsCombineAllDropsOneAndResetShowsEveryRow()
        {
            var grid = Grid(_function);
            // No current cell, as before the grid is shown.
            Assert.Equal("3", Ui.Run(() =>
            {
                // Covers the grid having no current cell.
                grid.CurrentCell = null;
                return _function.GridViewHeaderFilter(grid);
            }));

            // The Level and Name filters combine to Pump alone. Choosing "(All)" on Name drops
            // only that filter, so both level-1 rows return.
            Choose(grid, 1, "1");
            Choose(grid, 0, "Pump");
            Assert.Equal(new[] { "Pump" }, Names(grid));
            Choose(grid, 0, "(All)");
            Assert.Equal(new[] { "Pump", "O'Fan" }, Names(grid));

            // The reset clears every filter and the status text.
            Ui.Run(() => _function.GridViewResetFilter(grid));
            Assert.Equal(3, Names(grid).Length);
            Assert.Equal("", Ui.Run(() => DataGridViewAutoFilterColumnHeaderCell.GetFilterStatus(grid)));
            // After the reset the Level filter chosen before does not come back.
            Choose(grid, 0, "Valve");
            Assert.Equal(new[] { "Valve" }, Names(grid));
        }

        [Fact]
        public void NamedFieldsGetFiltersThatForwardSelectionsAndShowComboTexts()
        {
            var level = new DataGridViewComboBoxColumn { DataPropertyName = "Level" };
            level.Items.AddRange(1, 2);
            var grid = Grid(_function, new DataGridViewTextBoxColumn { DataPropertyName = "Name" }, level);
            // Mono's combo cell shows its raw value, so the texts come from CellFormatting here.
            grid.CellFormatting += (s, e) => e.Value = e.ColumnIndex == 1 && e.Value is int v ? (v == 1 ? "High" : "Low") : e.Value;
            string selected = null;
            _function.DropListSelected += (s, e) => selected = e;

            // Naming "Level" gives a filter header only to that column, as the next check shows
            // for Name.
            Assert.Equal("3", Ui.Run(() => _function.GridViewHeaderFilter(grid, "Level")));

            Assert.IsNotType<DataGridViewAutoFilterColumnHeaderCell>(grid.Columns[0].HeaderCell);
            // The list shows the formatted texts, not 1 and 2. Choosing "Low" filters on value 2,
            // which leaves only Valve.
            Assert.Equal(new[] { "(All)", "High", "Low" }, Open(grid, 1));
            Choose(grid, 1, "Low");
            Assert.Equal("Low", selected);
            Assert.Equal(new[] { "Valve" }, Names(grid));
        }

        private static void Type(DataGridView grid, string text) => Ui.Run(() =>
        {
            grid.CurrentCell = grid.Rows[0].Cells[0];
            grid.BeginEdit(true);
            // Activating the form and focusing the editing control makes the text count as typed
            // before EndEdit commits it.
            grid.FindForm().Activate();
            grid.EditingControl.Focus();
            grid.EditingControl.Text = text;
            grid.EndEdit();
        });

        [Fact]
        public void ComboEditBoxKeepsATypedValueInTheListAndBlankTextAddsNothing()
        {
            var column = new DataGridViewComboEditBoxColumn { DataPropertyName = "Name" };
            column.Items.AddRange("Pump", "O'Fan", "Valve");
            var grid = Grid(_function, column);

            // "Fan" becomes the cell value and is appended to the column items. Whitespace-only
            // text adds nothing, and other rows' cells also list the new item.
            Type(grid, "Fan");
            Assert.Equal("Fan", Ui.Run(() => grid.Rows[0].Cells[0].Value));
            Type(grid, "  ");
            Assert.Equal(new[] { "Pump", "O'Fan", "Valve", "Fan" }, Ui.Run(() => column.Items.Cast<string>().ToArray()));
            Assert.Contains("Fan", Ui.Run(() => ((DataGridViewComboBoxCell)grid.Rows[2].Cells[0]).Items.Cast<string>()));
        }
    }
}
