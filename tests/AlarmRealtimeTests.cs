/*
 * Drives the real-time alarm window from the manager's side. Each test builds a TestEnvironment
 * with alarm type key 1 and gives GlobalManager a main form that was made on the UI thread. It
 * then runs AlarmInstance.Init on that thread and raises or resets alarms through AlarmManager
 * from the test thread. The checks poll the window owned by the main form through Ui.Run and
 * Ui.WaitUntil, reading each grid row as strings. Start has to run before any alarm is raised, and
 * each test closes the main form at its end.
 */
using Garretor.Dispenser.Alarms.WinForm.Resources;
using Garretor.Dispenser.Entities.Alarms;
using Garretor.Dispenser.Enums;
using Garretor.Dispenser.UI.Forms.Alarms;
using Garretor.Internationalization;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace Garretor.Dispenser.Alarms.Tests
{
    /// <summary>
    /// The start's joins: managers registered, a shown main form, AlarmInstance.Init; signals come
    /// from another thread as the device's do.
    /// </summary>
    public class AlarmRealtimeTests
    {
        // Created on the UI thread: a control made on the test thread would install a WinForms
        // synchronization context there that nothing pumps.
        private readonly Form _main = Ui.Run(() => Ui.Show(new Label()));

        /// <summary>
        /// Order matters here: the environment and its type exist first, GlobalManager gets the
        /// main form next, and Init runs last, on the UI thread. showAlarmDialog goes only to the
        /// environment, and the dialog-off test uses it.
        /// </summary>
        private TestEnvironment Start(bool showAlarmDialog = true)
        {
            var env = new TestEnvironment(showAlarmDialog).WithAlarmTypes(("1", "设备"));
            GlobalManager.Instance.MainForm = _main;
            Ui.Run(AlarmInstance.Init);
            return env;
        }

        /// <summary>
        /// Returns the one visible FrmAlarmRealtime owned by the main form, or null when none is
        /// visible; SingleOrDefault throws if two visible ones exist.
        /// </summary>
        private FrmAlarmRealtime Window() => Ui.Run(() => _main.OwnedForms.OfType<FrmAlarmRealtime>().SingleOrDefault(f => f.Visible));

        /// <summary>
        /// All cells are read inside one UI-thread call, so the snapshot is consistent;
        /// Convert.ToString turns a null cell value into an empty string.
        /// </summary>
        private string[][] Rows(FrmAlarmRealtime window) => Ui.Run(() => window.Controls.OfType<DataGridView>().Single().Rows
            .Cast<DataGridViewRow>().Select(r => r.Cells.Cast<DataGridViewCell>().Select(c => Convert.ToString(c.Value)).ToArray()).ToArray());

        [Fact]
        public void AnAlarmSignalIsLoggedAndShowsTheWindowOverTheMainForm()
        {
            var env = Start();
            // Type 1 matches the type registered in Start, so the first column can show its name.
            var alarm = env.AddAlarm(1, 10, 2, level: 1, title: "泵压力高");
            AlarmEntity[] raised = null;
            // raised stays null if AlarmsIn never fires, and the Single() below then throws.
            env.AlarmManager.AlarmsIn += (s, e) => raised = e;

            // Address takes the same three numbers as AddAlarm, so the signal matches that
            // definition; waiting on the task keeps the checks after the manager has handled it.
            env.AlarmManager.RaiseAlarm(TestEnvironment.Address(1, 10, 2)).Wait();

            Assert.Equal(alarm.Id, raised.Single().Id);
            Assert.Equal(AlarmStatus.Alarm, env.AlarmManager.GetListAndCountAsync(null, null, 1, 10).Result.Item1.Single().Status);
            // The window is filled on the UI thread later, so it is polled and not read at once.
            Ui.WaitUntil(() => Window() != null && Rows(Window()).Length == 1);
            var row = Rows(Window()).Single();
            // Column order is type name, program number, sub index, level text and title; level 1
            // shows as the high-level resource string.
            Assert.Equal(new[] { "设备", "10", "2", AlarmResources.StrAlarmLevel_High, "泵压力高" }, row.Take(5));
            // The sixth column holds the alarm time, which depends on the clock, so it is only
            // checked to be non-empty.
            Assert.NotEmpty(row[5]);
            Ui.Run(() => _main.Close());
        }

        [Fact]
        public void TheListFollowsAlarmsAndResetsInOneWindowShownAgainAfterClosing()
        {
            var env = Start();
            var pump = env.AddAlarm(1, 10, 1, level: 1, title: "泵");
            env.AddAlarm(1, 10, 2, level: 2, title: "阀");
            // A local string under UcAlarmEdit keyed "Title" plus the alarm id overrides the title
            // of that one alarm.
            GlobalInternationalizationManager.Language.SetBatch(new List<string[]> { new[] { "m", "UcAlarmEdit", "Title" + pump.Id, "泵（本地）" } });
            try
            {
                env.AlarmManager.RaiseAlarm(TestEnvironment.Address(1, 10, 1)).Wait();
                // The pause gives the two alarms different raise times, so the newest-first order
                // is fixed.
                Thread.Sleep(20);
                env.AlarmManager.RaiseAlarm(TestEnvironment.Address(1, 10, 2)).Wait();
                // The window is read once and reused, so the later checks show that the same
                // instance survives closing.
                var window = Window();
                // Newest first; the title is the local string where one is set, else TitleCN.
                Ui.WaitUntil(() => Rows(window).Length == 2);
                Assert.Equal(new[] { "阀", "泵（本地）" }, Rows(window).Select(r => r[4]));
                // Row 0 is the level-2 alarm, which shows the low-level resource text.
                Assert.Equal(AlarmResources.StrAlarmLevel_Low, Rows(window)[0][3]);

                env.AlarmManager.ResetAlarm(TestEnvironment.Address(1, 10, 2)).Wait();
                // Resetting sub index 2 removes its row; the one left is the pump with sub index
                // 1.
                Ui.WaitUntil(() => Rows(window).Length == 1 && Rows(window)[0][2] == "1");

                // After Close the window is no longer visible, so Window returns null; the next
                // raise must show that same undisposed instance again.
                Ui.Run(() => window.Close());
                Assert.Null(Window());
                env.AlarmManager.RaiseAlarm(TestEnvironment.Address(1, 10, 2)).Wait();
                Ui.WaitUntil(() => Window() == window && Rows(window).Length == 2);
                Assert.False(window.IsDisposed);
                // Exactly one owned FrmAlarmRealtime exists, visible or not.
                Assert.Single(Ui.Run(() => _main.OwnedForms.OfType<FrmAlarmRealtime>().ToList()));
            }
            finally
            {
                // Removes the UcAlarmEdit local strings so the override does not reach other tests
                // through the shared language manager.
                env.AlarmManager.DeleteLocalString("UcAlarmEdit");
                Ui.Run(() => _main.Close());
            }
        }

        [Fact]
        public void WithTheDialogSettingOffAlarmsAreLoggedButNoWindowOpens()
        {
            // With the dialog setting off, the alarm is still stored and counted.
            var env = Start(showAlarmDialog: false);
            env.AddAlarm(1, 10, 2);

            env.AlarmManager.RaiseAlarm(TestEnvironment.Address(1, 10, 2)).Wait();

            Assert.Equal(1, env.AlarmManager.GetListAndCountAsync(null, null, 1, 10).Result.Item2);
            // Only visible windows count here, so a hidden form object would not fail the check.
            Assert.Empty(Ui.Run(() => _main.OwnedForms.OfType<FrmAlarmRealtime>().Where(f => f.Visible).ToList()));
            Ui.Run(() => _main.Close());
        }

        [Fact]
        public void WithTheLanguageEnTheTextsAreEnglish()
        {
            // AlarmResources.Culture is static, so it is set before Start and reset to null in
            // finally for the other tests.
            AlarmResources.Culture = new CultureInfo("en-US");
            try
            {
                var env = Start();
                env.AddAlarm(1, 10, 2, level: 1);
                env.AlarmManager.RaiseAlarm(TestEnvironment.Address(1, 10, 2)).Wait();
                Ui.WaitUntil(() => Window() != null && Rows(Window()).Length == 1);

                var window = Window();
                Assert.Equal("Real-time alarms", Ui.Run(() => window.Text));
                Assert.Equal(new[] { "Alarm type", "Program No.", "Sub index", "Level", "Title", "Alarm time" },
                    Ui.Run(() => window.Controls.OfType<DataGridView>().Single().Columns.Cast<DataGridViewColumn>().Select(c => c.HeaderText).ToArray()));
                Assert.Equal("Serious", Rows(window)[0][3]);
            }
            finally
            {
                AlarmResources.Culture = null;
                Ui.Run(() => _main.Close());
            }
        }
    }
}
