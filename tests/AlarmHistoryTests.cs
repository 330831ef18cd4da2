/*
 * Tests that drive the alarm-history screen (UcAlarmHistory) on a real shown form: filters,
 * paging, delete-all, export, which buttons each role gets, live reloads and English text. Most
 * tests build a TestEnvironment with the alarm types 1 and 2 and a few logs, open a Screen, then
 * click buttons and answer the message boxes that appear. Waiting works by counting ListChanged
 * events on the grid's bound list. Clicks that open a modal box or dialog are posted instead of
 * run, so the test can then find and close the box. The signed-in user and the language are
 * process-wide, so the tests that change them set them back at the end.
 */
using Garretor.Dispenser.Alarms.WinForm.Resources;
using Garretor.Dispenser.DataExchange;
using Garretor.Dispenser.Entities;
using Garretor.Dispenser.Entities.Alarms;
using Garretor.Dispenser.Enums;
using Garretor.Dispenser.UI.UserControls.Alarms;
using Garretor.Internationalization;
using Garretor.User;
using Garretor.User.Entities.User;
using Garretor.User.Enums;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace Garretor.Dispenser.Alarms.Tests
{
    public class AlarmHistoryTests
    {
        // The screen on a shown form; Resets counts the grid list's resets (two a load).
        private sealed class Screen : IDisposable
        {
            /// <summary>
            /// View is the UcAlarmHistory filling Form, and Form is its host. Each helper below
            /// reaches them through Ui.Run.
            /// </summary>
            public Control View, Form;
            public int Resets;

            public Screen()
            {
                Ui.Run(() =>
                {
                    Form = new Form { Width = 1280, Height = 800 };
                    Form.Controls.Add(View = new UcAlarmHistory { Dock = DockStyle.Fill });
                    ((Form)Form).Show();
                    ((IBindingList)Grid.DataSource).ListChanged += (s, e) => Resets++;
                });
                // Four events at two per load mean two loads have finished before any test looks
                // at the grid. Later waits count on from this base: a refused search leaves it at
                // 4, and an accepted one takes it to 6.
                Ui.WaitUntil(() => Resets >= 4);
            }

            /// <summary>
            /// Controls.Find searches all nested controls and [0] takes the first match, so a name
            /// that is not on the screen throws IndexOutOfRangeException.
            /// </summary>
            public T Get<T>(string name) where T : Control => (T)View.Controls.Find(name, true)[0];
            public DataGridView Grid => Get<DataGridView>("DgvMain");
            /// <summary>
            /// Copies the bound list into an array on the UI thread, so later assertions see a
            /// snapshot that a following reload cannot change.
            /// </summary>
            public AlarmLogModel[] Rows => Ui.Run(() => ((IList<AlarmLogModel>)Grid.DataSource).ToArray());
            public string Text(string name) => Ui.Run(() => Get<Control>(name).Text);

            public void Load(string button)
            {
                // The target is read on the UI thread when the click returns. The wait then ends
                // once that click's load has raised its two events.
                var target = Ui.Run(() => { Get<Button>(button).PerformClick(); return Resets + 2; });
                Ui.WaitUntil(() => Resets >= target);
            }

            /// <summary>
            /// Used for clicks that open a modal box or dialog. Answer, or the test itself, closes
            /// the box afterwards.
            /// </summary>
            public void Post(string button) => Ui.Post(() => Get<Button>(button).PerformClick());
            /// <summary>
            /// Only the start picker moves. With the end at tomorrow, 2 puts the start after the
            /// end, 1 makes the two equal, and -1 gives a two-day range.
            /// </summary>
            public void Start(int days) => Ui.Run(() => Get<DateTimePicker>("dtpStartTime").Value = DateTime.Today.AddDays(days));
            /// <summary>
            /// The combo items are KeyValuePair&lt;string, int&gt;, with the shown text as Key. The
            /// tests pick an entry by setting SelectedValue to the int.
            /// </summary>
            public string[] Keys(string combo) => Ui.Run(() => Get<ComboBox>(combo).Items.Cast<KeyValuePair<string, int>>().Select(x => x.Key).ToArray());

            public void Dispose() => Ui.Run(() => Form.Dispose());
        }

        /// <summary>
        /// Dictionary keys "1" and "2" become the type names that the grid and CbbAlarmType show.
        /// </summary>
        private static TestEnvironment Env() => new TestEnvironment().WithAlarmTypes(("1", "电机"), ("2", "气压"));

        /// <summary>
        /// The level is stored in ALCD. A negative minute puts the log before today, outside the
        /// screen's default range.
        /// </summary>
        private static void Log(TestEnvironment env, int minute, byte type = 1, byte level = 1, AlarmStatus status = AlarmStatus.Reset, string title = "电机过载") =>
            env.AlarmManager.AlarmRepository.InsertAsync(new AlarmLogEntity { Type = type, ALCD = level, Status = status, TitleCN = title, CreationTime = DateTime.Today.AddMinutes(minute) }).Wait();

        private static void SignIn(RoleType role) => GlobalUserManager.Instance.Login(new UserInfo { Role = role });

        // Answers the open message box and returns "caption: text".
        private static string Answer(DialogResult result)
        {
            Form box = null;
            // Polls Application.OpenForms, because the posted click opens the box some time after
            // this call.
            Ui.WaitUntil(() => (box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name.Contains("MessageBox"))) != null);
            // Reads the box's text from a private field by reflection, so it relies on the
            // WinForms message box form having a field with that name.
            var text = Ui.Run(() => box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box));
            return Ui.AnswerMessageBox(result) + ": " + text;
        }

        [Fact]
        public void OpensWithTodaysRangeAndTheFiltersFilled()
        {
            using (var s = new Screen())
            {
                // The default range runs from midnight today to midnight tomorrow.
                Assert.Equal((DateTime.Today, DateTime.Today.AddDays(1)), Ui.Run(() => (s.Get<DateTimePicker>("dtpStartTime").Value, s.Get<DateTimePicker>("dtpEndTime").Value)));
                // The keys of the three combos in order, each list starting with an empty entry.
                Assert.Equal(new[] { "", "严重", "次要", "", "报警", "复位", "", "电机", "气压" }, new[] { "CbbAlarmLevel", "CbbAlarmStatus", "CbbAlarmType" }.SelectMany(s.Keys));
                Assert.Equal("开始时间", s.Text("label2"));
            }
        }

        [Fact]
        public void SearchListsNewestFirstWithTypeNamesAndLevelColours()
        {
            var env = Env();
            // The log at -60 falls an hour before today, so the opening search leaves it out.
            Log(env, 10);
            Log(env, 20, type: 2, level: 2);
            Log(env, -60);
            using (var s = new Screen())
            {
                // Newest first: the type-2 log at minute 20 comes before the type-1 log at minute
                // 10, with each type shown by its dictionary name.
                Assert.Equal(new[] { "气压", "电机" }, s.Rows.Select(r => r.Type));
                // Level 2 is drawn in green and level 1 in red. The test waits because the colours
                // are checked only once they are set.
                Ui.WaitUntil(() => s.Grid.Rows[0].DefaultCellStyle.ForeColor == Color.FromArgb(0, 0xF1, 0) && s.Grid.Rows[1].DefaultCellStyle.ForeColor == Color.Red);

                // A start two days ahead lies after the end, so the search is refused. The count
                // staying at 4 shows no reload ran.
                s.Start(2);
                s.Post("BtnSearch");
                Assert.Equal("错误: " + AlarmResources.StrAlarmHis_QueryErrorInfo, Answer(DialogResult.OK));
                Assert.Equal(4, Ui.Run(() => s.Resets));

                // Yesterday to tomorrow spans two days and asks for confirmation. Yes lets the
                // search go ahead, and the wider range takes in the -60 log, giving 3 rows.
                s.Start(-1);
                s.Post("BtnSearch");
                Assert.Equal("错误: " + AlarmResources.StrAlarmHis_QueryTooLong, Answer(DialogResult.Yes));
                Ui.WaitUntil(() => s.Resets >= 6);
                Assert.Equal(3, s.Rows.Length);
            }
        }

        [Fact]
        public void EachFilterNarrowsTheQuery()
        {
            var env = Env();
            Log(env, 1, 1, 1, AlarmStatus.Reset, "电机过载");
            Log(env, 2, 2, 2, AlarmStatus.Reset, "气压过低");
            Log(env, 3, 1, 2, AlarmStatus.Alarm, "电机过热");
            Log(env, 4, 1, 2, AlarmStatus.Reset, "电机堵转");
            Log(env, 5, 1, 2, AlarmStatus.Reset, "电机过流");
            using (var s = new Screen())
            {
                // The filters add up: each call sets one more control and clears none of the
                // earlier ones.
                string[] Search(string name, object value)
                {
                    Ui.Run(() => name == null ? s.Get<Control>("TxtFilter").Text = "过" : s.Get<ComboBox>(name).SelectedValue = value);
                    s.Load("BtnSearch");
                    return s.Rows.Select(r => r.Title).ToArray();
                }

                // Level 2 drops 电机过载, which is level 1. The rows come newest first, by minute.
                Assert.Equal(new[] { "电机过流", "电机堵转", "电机过热", "气压过低" }, Search("CbbAlarmLevel", 2));
                // Status Reset then drops 电机过热, type 1 drops 气压过低, and the text "过" drops 电机堵转.
                Assert.Equal(new[] { "电机过流", "电机堵转", "气压过低" }, Search("CbbAlarmStatus", (int)AlarmStatus.Reset));
                Assert.Equal(new[] { "电机过流", "电机堵转" }, Search("CbbAlarmType", 1));
                Assert.Equal(new[] { "电机过流" }, Search(null, null));
            }
        }

        [Fact]
        public void PagerMovesBetweenPagesAndSearchStartsAgainAtOne()
        {
            var env = Env();
            for (int i = 0; i < 45; i++) Log(env, i);
            using (var s = new Screen())
            {
                // At 20 rows a page, 45 logs make three pages of 20, 20 and 5.
                Assert.Equal("第 1/3 页，共 45 条", s.Text("LblInfo"));
                s.Load("BtnNext");
                // RowNum runs on across pages, so page 2 starts at 21.
                Assert.Equal(21, s.Rows[0].RowNum);
                s.Load("BtnLast");
                Assert.Equal(new[] { 41, 42, 43, 44, 45 }, s.Rows.Select(r => r.RowNum));
                Ui.WaitUntil(() => s.Get<Label>("LblInfo").Text == "第 3/3 页，共 45 条" && !s.Get<Button>("BtnLast").Enabled && s.Get<Button>("BtnFirst").Enabled);
                s.Load("BtnPrevious");
                Assert.Equal(21, s.Rows[0].RowNum);
                s.Load("BtnFirst");
                Assert.Equal(1, s.Rows[0].RowNum);
                s.Load("BtnNext");
                // The search is clicked from page 2 but starts again at page 1.
                s.Load("BtnSearch");
                Assert.Equal(1, s.Rows[0].RowNum);
                Ui.WaitUntil(() => s.Get<Label>("LblInfo").Text == "第 1/3 页，共 45 条" && !s.Get<Button>("BtnPrevious").Enabled && s.Get<Button>("BtnNext").Enabled);
            }
        }

        [Fact]
        public void DeleteAllNeedsARoleFromDebugEngineerThenDeletesEveryLog()
        {
            var env = Env();
            for (int i = 0; i < 21; i++) Log(env, i);
            // Ten hours before today, so outside the range shown. It still counts in the check
            // after the delete.
            Log(env, -600);
            using (var s = new Screen())
            {
                // Disabled for these; enabled here to reach the checks.
                var delete = s.Get<Button>("BtnDeleteAll");
                Action click = () => { delete.Enabled = true; delete.PerformClick(); };
                // Signed out, the click gives NotLoginError. As Normal, it gives AuthorityError.
                // Both errors come before any confirmation is asked.
                GlobalUserManager.Instance.Logout();
                Ui.Post(click);
                Assert.Equal("错误: " + AlarmResources.StrAlarmHis_NotLoginError, Answer(DialogResult.OK));
                SignIn(RoleType.Normal);
                Ui.Post(click);
                Assert.Equal("错误: " + AlarmResources.StrAlarmHis_AuthorityError, Answer(DialogResult.OK));

                SignIn(RoleType.DebugEngineer);
                Ui.WaitUntil(() => delete.Enabled);
                // Moving to page 2 first checks that the reload after the delete goes back to page
                // 1.
                s.Load("BtnNext");
                s.Post("BtnDeleteAll");
                Assert.Equal("删除全部: " + AlarmResources.StrAlarmHis_DeleteAll, Answer(DialogResult.Yes));
                // Reloaded from the first page: no page 2 of 1, every pager button off.
                Ui.WaitUntil(() => s.Get<Label>("LblInfo").Text == "第 1/1 页，共 0 条"
                    && new[] { "BtnFirst", "BtnPrevious", "BtnNext", "BtnLast" }.All(b => !s.Get<Button>(b).Enabled));
                // A count with no filter also takes in the log from ten hours before today, so
                // delete-all is not limited to the shown range.
                Assert.Equal(0, env.AlarmManager.GetListAndCountAsync(null, null, 1, 10).Result.Item2);
                GlobalUserManager.Instance.Logout();
            }
        }

        [Fact]
        public void ExportWritesTheWholeQueryAndRefusesAnEmptyPage()
        {
            var env = Env();
            for (int i = 0; i < 25; i++) Log(env, i, type: 2);
            SignIn(RoleType.Administrator);
            var path = Path.GetTempFileName() + ".xlsx";
            using (var s = new Screen())
            {
                // Only 5 rows are on page 2, yet the file must hold all 25.
                s.Load("BtnNext");
                s.Post("BtnExport");
                Form dialog = null;
                // The export dialog is found by its type name, and its path box by the .xlsx
                // ending of its text.
                Ui.WaitUntil(() => (dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "DialogForm")) != null);
                Ui.Run(() => dialog.Controls.OfType<ComboBox>().First(c => c.Text.EndsWith(".xlsx")).Text = path);
                Ui.Run(() => ((Button)dialog.AcceptButton).PerformClick());
                Assert.Equal("提示: 导出成功！", Answer(DialogResult.OK));

                var table = ImportExportHelper.ImportFromExcel(path, 0);
                Assert.Equal(new[] { "序号", "子索引", "报警类型", "报警状态", "报警标题", "程序号", "报警编号", "报警级别", "报警时间", "复位时间", "持续时间" },
                    table.Columns.Cast<DataColumn>().Select(c => c.ColumnName));
                Assert.Equal(25, table.Rows.Count);
                // Row 0 is the newest log (minute 24) with RowNum 1. The status is written as the
                // enum name "Reset", level 1 as 严重, and the reset time and duration as empty text.
                Assert.Equal(new object[] { "1", "0", "气压", "Reset", "电机过载", "0", "0", "严重", DateTime.Today.AddMinutes(24).ToString("yyyy/MM/dd HH:mm:ss.fff"), "", "" }, table.Rows[0].ItemArray);

                // With the start at tomorrow, equal to the end, the search returns an empty page,
                // so the export is refused.
                s.Start(1);
                s.Load("BtnSearch");
                s.Post("BtnExport");
                Assert.Equal("错误: " + AlarmResources.StrAlarmHis_ExportErrorInfo, Answer(DialogResult.OK));
            }
            GlobalUserManager.Instance.Logout();
        }

        [Fact]
        public void DeleteAndExportFollowTheRoleSignInAndReadOnlyMode()
        {
            var env = Env();
            using (var s = new Screen())
            {
                void Expect(Action change, bool enabled)
                {
                    change();
                    Ui.WaitUntil(() => s.Get<Button>("BtnDeleteAll").Enabled == enabled && s.Get<Button>("BtnExport").Enabled == enabled);
                }

                // The opening state, with nobody signed in by this test, has both buttons off.
                Expect(() => { }, false);
                Expect(() => SignIn(RoleType.DebugEngineer), true);
                Expect(() => SignIn(RoleType.Guest), false);
                Expect(() => SignIn(RoleType.Root), true);
                // SystemAdministrator comes after Root in RoleType yet turns both buttons off, so
                // a later place in the enum is not enough.
                Expect(() => SignIn(RoleType.SystemAdministrator), false);
                Expect(() => SignIn(RoleType.Administrator), true);
                // Read-only mode turns both buttons off even for an Administrator.
                Expect(() => env.AlarmManager.SetReadOnlyMode(true), false);
                Expect(() => env.AlarmManager.SetReadOnlyMode(false), true);
                Expect(() => GlobalUserManager.Instance.Logout(), false);
            }
        }

        [Fact]
        public void ReloadsWhenAnAlarmComesInOrIsResetAndFollowsTheAlarmTypes()
        {
            var env = Env();
            env.AddAlarm(1, 10, 2);
            using (var s = new Screen())
            {
                // Raising the registered address adds a row whose column 1 reads 报警. Resetting the
                // same address then turns it to 复位.
                env.AlarmManager.RaiseAlarm(TestEnvironment.Address(1, 10, 2)).Wait();
                Ui.WaitUntil(() => s.Grid.Rows.Count == 1 && s.Grid[1, 0].Value.Equals("报警"));
                env.AlarmManager.ResetAlarm(TestEnvironment.Address(1, 10, 2)).Wait();
                Ui.WaitUntil(() => s.Grid[1, 0].Value.Equals("复位"));

                // The new type 3 shows up only after OnAlarmTypeChanged runs on the UI thread. It
                // lands at index 3, after the empty entry, 电机 and 气压.
                env.DictionaryManager.Add(new List<DictionaryEntity> { new DictionaryEntity { Type = "AlarmType", Key = "3", Value = "真空" } }).Wait();
                Ui.Run(() => env.AlarmManager.OnAlarmTypeChanged());
                Assert.Equal("真空", s.Keys("CbbAlarmType")[3]);

                // The screen is disposed inside the block so Callbacks() can be read after it. The
                // using calls Dispose a second time at its end.
                s.Dispose();
                Assert.Equal(0, env.Callbacks());
            }
        }

        [Fact]
        public void WithTheLanguageSetToEnglishTheScreenIsEnglish()
        {
            var env = Env();
            Log(env, 1);
            var culture = AlarmResources.Culture;
            // The language is process-wide, so the finally block restores zh-CN and the resource
            // culture for the other tests.
            GlobalInternationalizationManager.Language.SetCurrentLanguage("en");
            try
            {
                using (var s = new Screen())
                {
                    // Column 1 is the status column. Level 1 reads Serious, and a Reset log shows
                    // Reset.
                    Assert.Equal(new[] { "Start time", "Search", "Next", "Page 1 of 1, 1 rows", "Status", "Reset", "Serious" },
                        new[] { s.Text("label2"), s.Text("BtnSearch"), s.Text("BtnNext"), s.Text("LblInfo"), Ui.Run(() => s.Grid.Columns[1].HeaderText), s.Rows[0].StatusString, s.Rows[0].Level });
                    Assert.Equal(new[] { "", "Serious", "Minor" }, s.Keys("CbbAlarmLevel"));
                    s.Start(2);
                    s.Post("BtnSearch");
                    Assert.StartsWith("Error: ", Answer(DialogResult.OK));
                }
            }
            finally
            {
                GlobalInternationalizationManager.Language.SetCurrentLanguage("zh-CN");
                AlarmResources.Culture = culture;
            }
        }
    }
}
