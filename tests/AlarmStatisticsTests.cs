/*
 * Checks the alarm statistics and report windows against log entries written directly into the
 * alarm repository. Log copies a definition into one entry, stored as reset with a duration when a
 * cost is given and as still active otherwise. Each test opens a form on the UI thread, waits for
 * its grid, and closes the form in finally. Two tests also check that env.Callbacks() is back to 0
 * after the form closes.
 */
using Garretor.Dispenser.Alarms.WinForm.Resources;
using Garretor.Dispenser.Entities.Alarms;
using Garretor.Dispenser.Enums;
using Garretor.Dispenser.UI.Forms.Alarms;
using Garretor.Internationalization;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Xunit;
using LinkWaits = Garretor.Dispenser.UI.UserControls.LinkWaits;

namespace Garretor.Dispenser.Alarms.Tests
{
    public class AlarmStatisticsTests
    {
        private static void Log(TestEnvironment env, AlarmEntity alarm, DateTime time, TimeSpan? cost = null)
        {
            // ResetTime is time plus cost, so a null cost leaves it null, together with the Alarm
            // status.
            env.AlarmManager.AlarmRepository.InsertAsync(new AlarmLogEntity
            {
                AlarmId = alarm.Id, Type = alarm.Type, PorgramNum = alarm.PorgramNum, SubIndex = alarm.SubIndex,
                ALCD = alarm.ALCD, TitleCN = alarm.TitleCN, TitleEN = alarm.TitleEN,
                Status = cost == null ? AlarmStatus.Alarm : AlarmStatus.Reset, CreationTime = time, ResetTime = time + cost
            }).Wait();
        }

        /// <summary>
        /// Single requires the name to match exactly one control in the tree.
        /// </summary>
        private static T Find<T>(Control parent, string name) where T : Control => (T)parent.Controls.Find(name, true).Single();

        /// <summary>
        /// Opens the statistics window the way the history's StatisticsButton does; the last item
        /// tells when its first load has put its rows into the grid's list.
        /// </summary>
        private static (FrmAlarmStatistics, DataGridView, Func<bool>) OpenStatistics(DateTime start, DateTime end)
        {
            return Ui.Run(() =>
            {
                // The colours are set before Show and are checked later on the row styles.
                var form = new FrmAlarmStatistics { StartTime = start, EndTime = end, SeriousAlarmColor = Color.Blue, SecondaryAlarmColor = Color.Green };
                form.Show();
                var grid = Find<DataGridView>(form, "DgvMain");
                // Any ListChanged event counts, so the returned check turns true on the first
                // change to the bound list after this handler is attached.
                var resets = 0;
                ((IBindingList)grid.DataSource).ListChanged += (s, e) => resets++;
                return (form, grid, (Func<bool>)(() => resets > 0));
            });
        }

        /// <summary>
        /// Reads the AlarmLogStatistics object bound to the row, not its displayed cells.
        /// </summary>
        private static AlarmLogStatistics Row(DataGridView grid, int i) => (AlarmLogStatistics)grid.Rows[i].DataBoundItem;

        [Fact]
        public void StatisticsWindowGroupsByAddressSortsByCountAndSumsShareAndDuration()
        {
            var env = new TestEnvironment().WithAlarmTypes(("1", "设备"), ("2", "工艺"));
            var a = env.AddAlarm(1, 10, 2, 1, "温度高");
            var b = env.AddAlarm(1, 10, 3, 2, "压力低");
            var c = env.AddAlarm(2, 10, 2, 2, "胶量不足");
            var now = DateTime.Now;
            var t = now.AddHours(-2);
            Log(env, b, t, TimeSpan.FromSeconds(10));
            // Three days back is outside the one-day range, so b counts once.
            Log(env, b, now.AddDays(-3), TimeSpan.FromSeconds(10));
            Log(env, c, t, TimeSpan.FromSeconds(1));
            Log(env, c, t.AddMinutes(1), TimeSpan.FromSeconds(2));
            Log(env, a, t, TimeSpan.FromMinutes(1));
            // No cost means the log is still active: it counts but adds no duration.
            Log(env, a, t.AddMinutes(5));
            Log(env, a, t.AddMinutes(10), TimeSpan.FromSeconds(150));

            var (form, grid, _) = OpenStatistics(now.AddDays(-1), now);
            try
            {
                Ui.WaitUntil(() => grid.Rows.Count == 3);
                Assert.Equal(AlarmResources.StrAlarmStat_Title, Ui.Run(() => form.Text));
                var rows = Ui.Run(() => Enumerable.Range(0, 3).Select(i => (Row(grid, i), grid.Rows[i].Cells["ColResetTime"].FormattedValue, grid.Rows[i].Cells["ColCost"].FormattedValue)).ToList());
                Assert.Equal(new[] { 1, 2, 3 }, rows.Select(r => r.Item1.RowNum));
                // Sorted by count: a has 3, c has 2 and b has 1.
                Assert.Equal(new[] { (1, 10, 2, 3), (2, 10, 2, 2), (1, 10, 3, 1) }, rows.Select(r => ((int)r.Item1.Type, r.Item1.PorgramNum, r.Item1.SubIndex, r.Item1.Count)));
                // The share shows in the ColResetTime column: six logs in range give 3/6 = 50.00%,
                // 2/6 = 33.33% and 1/6 = 16.67%.
                Assert.Equal(new object[] { "50.00%", "33.33%", "16.67%" }, rows.Select(r => r.Item2));
                // Durations add only the reset logs: a has 60 s + 150 s = 3 min 30 s, and c has 1
                // s + 2 s.
                Assert.Equal(new object[] { "0.00:03:30", "0.00:00:03", "0.00:00:10" }, rows.Select(r => r.Item3));
                // Row 0 is level 1 and takes SeriousAlarmColor; row 1 is level 2 and takes
                // SecondaryAlarmColor.
                Ui.WaitUntil(() => grid.Rows[0].DefaultCellStyle.ForeColor == Color.Blue && grid.Rows[1].DefaultCellStyle.ForeColor == Color.Green);

                // 标题筛选
                Ui.Run(() =>
                {
                    Find<TextBox>(form, "TxtFilter").Text = "压力";
                    Find<Button>(form, "BtnSearch").PerformClick();
                });
                // The filter leaves only b, whose ratio becomes 1 because the share is taken
                // within the filtered rows.
                Ui.WaitUntil(() => grid.Rows.Count == 1 && Row(grid, 0).Title == "压力低" && Row(grid, 0).Ratio == 1f);

                // 英文资源
                Ui.Run(() => GlobalInternationalizationManager.Language.SetCurrentLanguage("en"));
                // ColCreationTime is the count column, and it is retitled on a language change
                // without reopening the form.
                Assert.Equal("Count", Ui.Run(() => grid.Columns["ColCreationTime"].HeaderText));
                Ui.Run(() => GlobalInternationalizationManager.Language.SetCurrentLanguage("zh-CN"));
                Assert.Equal("报警次数", Ui.Run(() => grid.Columns["ColCreationTime"].HeaderText));
            }
            finally
            {
                Ui.Run(() => GlobalInternationalizationManager.Language.SetCurrentLanguage("zh-CN"));
                Ui.Run(() => form.Close());
            }
            // Once the form is closed, the environment has no callbacks left registered.
            Assert.Equal(0, env.Callbacks());
        }

        [Fact]
        public void SearchRefusesMoreThan31DaysAndAStartAfterTheEnd()
        {
            var env = new TestEnvironment().WithAlarmTypes(("1", "设备"));
            var a = env.AddAlarm(1, 10, 2);
            var end = DateTime.Now;
            // The log is 20 days back, so only a search reaching that far finds it, and the row
            // count shows whether a search ran.
            Log(env, a, end.AddDays(-20));
            var (form, grid, loaded) = OpenStatistics(end.AddDays(-1), end);
            try
            {
                var start = Ui.Run(() => Find<DateTimePicker>(form, "dtpStartTime"));
                var search = Ui.Run(() => Find<Button>(form, "BtnSearch"));
                // The first load reads the pickers, so they are changed only once it is done.
                Ui.WaitUntil(() => loaded() && search.Enabled && grid.Rows.Count == 0);

                // A start one minute beyond 31 days and a start one minute after the end are both
                // refused with the tips message.
                foreach (var from in new[] { end.AddDays(-31).AddMinutes(-1), end.AddMinutes(1) })
                {
                    Ui.Run(() => start.Value = from);
                    Ui.Post(() => search.PerformClick());
                    Assert.Equal(AlarmResources.StrAlarmEdit_Tips, Ui.AnswerMessageBox(DialogResult.OK));
                    Ui.WaitUntil(() => search.Enabled);
                    // The pause leaves time for a search that the refusal failed to stop, before
                    // checking that the grid is still empty.
                    Thread.Sleep(300);
                    Assert.Equal(0, Ui.Run(() => grid.Rows.Count));
                }

                // 恰好 31 天可以查询
                Ui.Run(() => { start.Value = end.AddDays(-31); search.PerformClick(); });
                // A range of exactly 31 days is accepted and reaches the log 20 days back.
                Ui.WaitUntil(() => grid.Rows.Count == 1);
            }
            finally
            {
                Ui.Run(() => form.Close());
            }
        }

        [Fact]
        public void ReportCountsLogsOfEachCategoryPerHour()
        {
            var env = new TestEnvironment().WithAlarmTypes(("1", "设备"));
            var a = env.AddAlarm(1, 10, 2, category: "电气");
            var b = env.AddAlarm(1, 10, 3, category: "机械");
            var c = env.AddAlarm(1, 10, 4);
            // An end at 15:00 today and a start one day earlier give 24 hourly rows, with row 0
            // beginning at start.
            var end = DateTime.Today.AddHours(15);
            var start = end.AddDays(-1);
            Log(env, a, end.AddMinutes(-50));
            Log(env, a, end.AddMinutes(-1));
            // Exactly one hour before end lands in the last row, row 23, next to a's two logs from
            // that hour.
            Log(env, b, end.AddHours(-1));
            // c has no category, so no column is made for it; the grid has the time column plus
            // one column per category, three in all.
            Log(env, c, end.AddMinutes(-30));
            Log(env, b, start.AddMinutes(30));
            // The logs exactly at end and one second before start are left out, so the range
            // includes start and excludes end, and the 电气 column totals 2.
            Log(env, a, end);
            Log(env, a, start.AddSeconds(-1));

            // 与报警查询中“分类统计”打开时的属性相同
            var form = Ui.Run(() => new FrmAlarmReport { StartTime = start, EndTime = end, SegmentType = AlarmReportSegmentType.Hour, IsUseCurrentDatabase = true });
            Ui.Run(() => form.Show());
            try
            {
                var grid = Ui.Run(() => form.Controls.OfType<DataGridView>().Single());
                Ui.WaitUntil(() => grid.Rows.Count == 24);
                int Cell(int row, string column) => Ui.Run(() => (int)grid.Rows[row].Cells[column].Value);
                Assert.Equal(3, Ui.Run(() => grid.Columns.Count));
                Assert.Equal(start.ToString("yyyy-MM-dd HH:mm"), Ui.Run(() => grid.Rows[0].Cells[0].Value));
                Assert.Equal((0, 1), (Cell(0, "电气"), Cell(0, "机械")));
                Assert.Equal((2, 1), (Cell(23, "电气"), Cell(23, "机械")));
                Assert.Equal(2, Enumerable.Range(0, 24).Sum(i => Cell(i, "电气")));
            }
            finally
            {
                Ui.Run(() => form.Close());
            }
        }

        [Fact]
        public void OtherVersionWorksWhenPlacedOnAFormWithStartAndEnd()
        {
            var env = new TestEnvironment();
            var a = env.AddAlarm(1, 10, 2, 1, "温度高");
            var now = DateTime.Now;
            Log(env, a, now.AddHours(-1), TimeSpan.FromMinutes(1));
            Log(env, a, now.AddMinutes(-30));

            // The LinkWaits version of the statistics control, given only a start and an end.
            var uc = Ui.Run(() => new LinkWaits.UcAlarmStatistics { StartTime = now.AddDays(-1), EndTime = now });
            var form = Ui.Show(uc);
            try
            {
                var grid = Ui.Run(() => Find<DataGridView>(uc, "DgvMain"));
                Ui.WaitUntil(() => grid.Rows.Count == 1);
                var row = Ui.Run(() => (LinkWaits.AlarmLogStatistics)grid.Rows[0].DataBoundItem);
                // Both logs count, giving 2 with ratio 1 as the only address; only the reset log
                // adds its minute to Cost.
                Assert.Equal((AlmType.Device, 2, 1f, TimeSpan.FromMinutes(1)), (row.Type, row.Count, row.Ratio, row.Cost));
                // It subscribes after its first load.
                Ui.WaitUntil(() => env.Callbacks() == 3);
            }
            finally
            {
                Ui.Run(() => form.Close());
            }
            // Closing the form removes all three callbacks.
            Assert.Equal(0, env.Callbacks());
        }
    }
}
