/*
 * Drives the alarm definition editor and the alarm type editor through their real controls on the
 * UI thread. Clicks are posted so that a modal message box or file dialog can open. Helpers then
 * find that form in Application.OpenForms and answer it. Each test builds a TestEnvironment, shows
 * a screen with Show and edits cells with Type. It then checks both the grid and what AlarmManager
 * or DictionaryManager stored. The constructor signs in a system administrator and sets a zh-CN UI
 * culture, and Dispose sets the culture captured at creation back.
 */
using Garretor.Dispenser.Alarms.WinForm.Resources;
using Garretor.Dispenser.DataExchange;
using Garretor.Dispenser.Entities;
using Garretor.Dispenser.Entities.Alarms;
using Garretor.Dispenser.UI.UserControls.Alarms;
using Garretor.Internationalization;
using Garretor.User;
using Garretor.User.Entities.User;
using Garretor.User.Enums;
using System;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace Garretor.Dispenser.Alarms.Tests
{
    // Screens stay open: their flows go on after the last message box.
    public class AlarmSettingsTests : IDisposable
    {
        /// <summary>
        /// This language manager is process-wide, so local strings written here by one test are
        /// seen by the others.
        /// </summary>
        private static readonly LanguageManager Language = GlobalInternationalizationManager.Language;
        /// <summary>
        /// Field initializers run before the constructor body, so this holds the culture the test
        /// started with.
        /// </summary>
        private readonly CultureInfo _culture = CultureInfo.CurrentUICulture;

        public AlarmSettingsTests()
        {
            // Dispose here sets the culture back to the value just captured, before the login and
            // the zh-CN switch.
            Dispose();
            // SystemAdministrator is the role under which every editor button starts enabled, as
            // the button test checks.
            Login(RoleType.SystemAdministrator);
            // Control.Invoke runs with the caller's culture
            CultureInfo.CurrentUICulture = new CultureInfo("zh-CN");
        }

        public void Dispose()
        {
            CultureInfo.CurrentUICulture = _culture;
        }

        /// <summary>
        /// Replaces the signed-in user with one that has only a role, which the screens read for
        /// their buttons.
        /// </summary>
        private static void Login(RoleType role) => GlobalUserManager.Instance.Login(new UserInfo { Role = role });

        /// <summary>
        /// Searches the whole control tree and takes the first match by name; if nothing matches,
        /// indexing the empty array throws.
        /// </summary>
        private static T Get<T>(Control root, string name) where T : Control => (T)root.Controls.Find(name, true)[0];

        /// <summary>
        /// The click is posted and not run, because PerformClick may open a modal box that blocks
        /// until answered, and the test thread must stay free to answer it.
        /// </summary>
        private static void Click(Control root, string name) => Ui.Post(() => Get<Button>(root, name).PerformClick());

        /// <summary>
        /// Creates the screen on the UI thread, shows it, and waits until its dvData grid has the
        /// expected row count, meaning its first load is done.
        /// </summary>
        private static (T, DataGridView) Show<T>(int rows) where T : Control, new()
        {
            var screen = Ui.Run(() => new T());
            Ui.Show(screen);
            var grid = Get<DataGridView>(screen, "dvData");
            Ui.WaitUntil(() => grid.Rows.Count == rows);
            return (screen, grid);
        }

        // Edits a cell as a user does: text into the editing control, then commit.
        private static void Type(DataGridView grid, int row, string column, string text)
        {
            Ui.Run(() =>
            {
                // Making the cell current first makes BeginEdit open the editor on that cell;
                // EndEdit then commits the text through the grid's own parsing and validation.
                grid.CurrentCell = grid.Rows[row].Cells[column];
                grid.BeginEdit(true);
                grid.EditingControl.Text = text;
                grid.EndEdit();
            });
        }

        /// <summary>
        /// Reads the grid rows as key=value from colKey and colValue, in grid order.
        /// </summary>
        private static string[] Types(DataGridView grid) => Ui.Run(() => grid.Rows.Cast<DataGridViewRow>()
            .Select(r => $"{r.Cells["colKey"].Value}={r.Cells["colValue"].Value}").ToArray());

        /// <summary>
        /// The stored AlarmType entries ordered by key, in the same form, show what reached the
        /// store whatever the grid order.
        /// </summary>
        private static string[] StoredTypes(TestEnvironment env) => env.DictionaryManager.Get("AlarmType").Result
            .OrderBy(x => x.Key).Select(x => $"{x.Key}={x.Value}").ToArray();

        /// <summary>
        /// Polls the open forms until one whose class name matches appears.
        /// </summary>
        private static Form OpenForm(string type)
        {
            Form form = null;
            Ui.WaitUntil(() => (form = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == type)) != null);
            return form;
        }

        // Answers Mono's managed message box; returns "caption|text".
        private static string Answer(DialogResult result = DialogResult.OK)
        {
            var box = OpenForm("MessageBoxForm");
            // The non-public UIAMessage property is read by reflection while the box is still
            // open, before answering it closes the box.
            var text = Ui.Run(() => box.GetType().GetProperty("UIAMessage", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(box));
            return Ui.AnswerMessageBox(result) + "|" + text;
        }

        // Mono's file dialog is a managed form: fills in the file name, presses Open/Save.
        private static void AnswerFileDialog(string path)
        {
            var dialog = OpenForm("DialogForm");
            Ui.Run(() =>
            {
                // Controls are picked by TabIndex: 1 is the file-name box and 4 the accept button
                // in that dialog.
                dialog.Controls.OfType<ComboBox>().First(c => c.TabIndex == 1).Text = path;
                dialog.Controls.OfType<Button>().First(b => b.TabIndex == 4).PerformClick();
            });
        }

        // Each button of the type editor reloads the list after its action; the next click waits for that
        // reload, so that it acts on the reloaded rows.
        private static Func<bool> Reloaded(DataGridView grid)
        {
            var resets = 0;
            // Only Reset changes count, which a full reload of the list raises. The handler has to
            // be attached before the click that causes the reload, or the reset can be missed.
            Ui.Run(() => ((IBindingList)grid.DataSource).ListChanged += (s, e) => resets += e.ListChangedType == ListChangedType.Reset ? 1 : 0);
            return () => resets > 0;
        }

        /// <summary>
        /// Each call gives a fresh path, so runs never share a file.
        /// </summary>
        private static string TempXlsx() => Path.Combine(Path.GetTempPath(), $"alarms-{Guid.NewGuid():N}.xlsx");

        private static string TypeFile(params (string Key, string Name)[] types)
        {
            var path = TempXlsx();
            // SN numbers the rows from 1 in the given order, so the row numbers in import messages
            // match tuple positions; for example, the third tuple is row 3.
            var list = types.Select((t, i) => new DictionaryEntityEx { SN = i + 1, Key = t.Key, Value = t.Name }).ToList();
            // Passes column indexes 0, 2 and 3 with the labels C0, C2 and C3 and the sheet name T.
            ImportExportHelper.ExportToExcelByStream(list, new[] { 0, 2, 3 }.ToDictionary(i => i, i => "C" + i), path, "T");
            return path;
        }

        [Fact]
        public void SettingsTabsAreTitledFromUcAlarmEditResources()
        {
            // The environment is created only for its side effects; the instance is not kept.
            new TestEnvironment();
            var pro = Ui.Run(() => new UcAlarmEditPro());
            Ui.Show(pro);
            var alarms = Get<TabPage>(pro, "tabPageAlarm");
            var types = Get<TabPage>(pro, "tabPageAlmType");
            Ui.WaitUntil(() => alarms.Controls.OfType<UcAlarmEdit>().Any() && types.Controls.OfType<UcAlarmTypeEdit>().Any());

            // Reads the type tab title from UcAlarmEdit's own resources and expects
            // UcAlarmEditPro's type page to show that same text.
            var title = new ComponentResourceManager(typeof(UcAlarmEdit)).GetString("tabPageAlmType.Text");
            Assert.Equal(new[] { "报警类型设置", "报警设置", "报警类型设置" }, Ui.Run(() => new[] { title, alarms.Text, types.Text }));
        }

        [Fact]
        public void AlarmEditSavesAddedAndEditedDefinitionsWithLocalStrings()
        {
            var env = new TestEnvironment().WithAlarmTypes(("1", "设备"), ("2", "气路"));
            var old = env.AddAlarm(1, 10, 2, title: "旧");
            int updated = 0;
            // Counts update notifications; the check only needs at least one.
            env.AlarmManager.SubscribeAlarmEntryUpdated(() => updated++);
            var (edit, grid) = Show<UcAlarmEdit>(1);
            // colType shows the name for key 1 through its formatted value, not the key itself.
            Assert.Equal("设备", Ui.Run(() => grid.Rows[0].Cells["colType"].FormattedValue));

            // Run and not Post: adding a row opens no box, so the click finishes before the new
            // row is edited.
            Ui.Run(() => Get<Button>(edit, "btnAdd").PerformClick());
            // The new row is row 1, after the existing definition; the level is typed as its
            // display text and stored as 2, as checked below.
            foreach (var (column, text) in new[] { ("colType", "气路"), ("colPorgramNum", "20"), ("colSubIndex", "3"), ("colALCD", "次要"), ("colTitleCN", "新") })
            {
                Type(grid, 1, column, text);
            }
            // Editing row 0 as well shows that one save writes both the new definition and the
            // changed one.
            Type(grid, 0, "colTitleCN", "改");
            Click(edit, "btnSave");

            // Answer waits for the save's message box, so the store is read only after saving.
            Assert.Contains("保存成功", Answer());
            var saved = env.AlarmManager.GetAllAlarms().Result;
            var added = saved.Single(x => x.Id != old.Id);
            Assert.Equal("2/20/3/2/新", $"{added.Type}/{added.PorgramNum}/{added.SubIndex}/{added.ALCD}/{added.TitleCN}");
            Assert.Equal("改", saved.Single(x => x.Id == old.Id).TitleCN);
            // Saving also writes each title as a local string under UcAlarmEdit, keyed "Title"
            // plus the definition id.
            Assert.Equal("新", Language.GetString("UcAlarmEdit", "Title" + added.Id, null));
            Assert.Equal("改", Language.GetString("UcAlarmEdit", "Title" + old.Id, null));
            Assert.True(updated > 0);
        }

        [Fact]
        public void AlarmEditDeletesTheSelectedDefinitionAfterYes()
        {
            var env = new TestEnvironment().WithAlarmTypes(("1", "设备"));
            env.AddAlarm(1, 10, 2, title: "甲");
            env.AddAlarm(1, 10, 3, title: "乙");
            int deleted = 0;
            env.AlarmManager.SubscribeAlarmEntryDeleted(() => deleted++);
            var (edit, grid) = Show<UcAlarmEdit>(2);

            // The current cell in row 1 picks the definition to delete.
            Ui.Run(() => grid.CurrentCell = grid.Rows[1].Cells["colTitleCN"]);
            Click(edit, "btnDelete");

            // The confirmation names the title, and Yes carries out the delete.
            Assert.Contains("乙", Answer(DialogResult.Yes));
            Ui.WaitUntil(() => grid.Rows.Count == 1);
            Assert.Equal("甲", env.AlarmManager.GetAllAlarms().Result.Single().TitleCN);
            Assert.Equal(1, deleted);
        }

        [Fact]
        public void AlarmEditImportReplacesTheDefinitions()
        {
            var env = new TestEnvironment().WithAlarmTypes(("1", "设备"));
            env.AddAlarm(1, 1, 1, title: "旧");
            int imported = 0;
            env.AlarmManager.SubscribeAlarmEntryImported(() => imported++);
            var path = TempXlsx();
            // Writes a one-definition Excel file with the columns listed by index, which the
            // import below reads back.
            ImportExportHelper.ExportToExcelByStream(new[] { new AlarmEntity { Type = 1, PorgramNum = 10, SubIndex = 2, ALCD = 1,
                TitleCN = "泵", TitleEN = "P", DescribeCN = "查泵", DescribeEN = "D", Category = "C" } },
                new[] { 1, 2, 3, 5, 6, 7, 8, 9, 10 }.ToDictionary(i => i, i => "C" + i), path, "A");
            var (edit, grid) = Show<UcAlarmEdit>(1);

            Click(edit, "btnImport");
            AnswerFileDialog(path);

            Assert.Contains("导入成功", Answer());
            // Single shows the old definition is gone, so the import replaces the definitions and
            // does not add to them.
            var alarm = env.AlarmManager.GetAllAlarms().Result.Single();
            Assert.Equal("1/10/2/1/泵/P/查泵/D/C", $"{alarm.Type}/{alarm.PorgramNum}/{alarm.SubIndex}/{alarm.ALCD}/{alarm.TitleCN}/{alarm.TitleEN}/{alarm.DescribeCN}/{alarm.DescribeEN}/{alarm.Category}");
            // Descriptions are also written as local strings, keyed "Describe" plus the id.
            Assert.Equal("查泵", Language.GetString("UcAlarmEdit", "Describe" + alarm.Id, null));
            Assert.Equal(1, imported);
            Ui.WaitUntil(() => (string)grid.Rows[0].Cells["colTitleCN"].Value == "泵");
        }

        [Fact]
        public void TypeEditSortsByKeyAndSearchNarrows()
        {
            // The types are added out of key order, so the expected order comes from the grid's
            // sorting.
            new TestEnvironment().WithAlarmTypes(("3", "气路"), ("1", "设备"), ("2", "门禁"));
            var (edit, grid) = Show<UcAlarmTypeEdit>(3);
            Assert.Equal(new[] { "1=设备", "2=门禁", "3=气路" }, Types(grid));

            Ui.Run(() => Get<TextBox>(edit, "txtSearch").Text = "门");
            // The search matches part of a type name and leaves only the matching row.
            Click(edit, "btnSearch");

            Ui.WaitUntil(() => grid.Rows.Count == 1);
            Assert.Equal(new[] { "2=门禁" }, Types(grid));
        }

        [Fact]
        public void TypeEditSavesNewAndChangedTypesForTheHistoryFilter()
        {
            var env = new TestEnvironment().WithAlarmTypes(("1", "设备"));
            int changed = 0;
            // After one changed and one added type, a single save raises AlarmTypeChanged once.
            env.AlarmManager.AlarmTypeChanged += (s, e) => changed++;
            var (edit, grid) = Show<UcAlarmTypeEdit>(1);

            Type(grid, 0, "colValue", "设备2");
            Ui.Run(() => Get<Button>(edit, "btnAdd").PerformClick());
            Type(grid, 1, "colKey", "2");
            Type(grid, 1, "colValue", "气路");
            Click(edit, "btnSave");

            Assert.Contains("保存成功", Answer());
            Assert.Equal(new[] { "1=设备2", "2=气路" }, StoredTypes(env));
            // The manager's in-memory list is refreshed too, its Key holding the type name.
            Assert.Equal(new[] { "设备2", "气路" }, env.AlarmManager.AlarmType_KeyValuePairList.Select(x => x.Key));
            Assert.Equal(1, changed);
        }

        /// <summary>
        /// Each case makes the new row 2 invalid in one way: empty key, key above 255, empty name,
        /// or a key or name repeating row 1. The warning names the rule and the rows, and nothing
        /// is stored.
        /// </summary>
        [Theory]
        [InlineData(null, "新", "值不能为空", "行号：2")]
        [InlineData("256", "新", "0～255", "行号：2")]
        [InlineData("3", null, "名称不能为空", "行号：2")]
        [InlineData("1", "新", "值重复", "行号：1 - 2")]
        [InlineData("3", "设备", "名称重复", "行号：1 - 2")]
        public void TypeEditSaveWarnsOnceNamingTheRows(string key, string name, string rule, string rows)
        {
            var env = new TestEnvironment().WithAlarmTypes(("1", "设备"));
            var (edit, grid) = Show<UcAlarmTypeEdit>(1);
            Ui.Run(() => Get<Button>(edit, "btnAdd").PerformClick());
            // A null case skips typing, so that cell stays empty.
            if (key != null) Type(grid, 1, "colKey", key);
            if (name != null) Type(grid, 1, "colValue", name);

            Click(edit, "btnSave");

            var message = Answer();
            Assert.Contains(rule, message);
            Assert.Contains(rows, message);
            Assert.Equal(new[] { "1=设备" }, StoredTypes(env));
        }

        [Fact]
        public void TypeEditSaveRefusesAKeyChangeWhileTheOldKeyIsInUse()
        {
            var env = new TestEnvironment().WithAlarmTypes(("1", "设备"), ("2", "气路"));
            env.AddAlarm(1, 10, 2);
            var (edit, grid) = Show<UcAlarmTypeEdit>(2);

            Ui.Run(() => Get<TextBox>(edit, "txtSearch").Text = "气");
            Click(edit, "btnSearch");
            Ui.WaitUntil(() => grid.Rows.Count == 1);
            // The handler is attached before the save so the reload that the save triggers is
            // caught.
            var reloaded = Reloaded(grid);
            Click(edit, "btnSave");
            Assert.Contains("保存成功", Answer());
            // Waits for that reload before clearing the search, so the next search acts on the
            // reloaded rows.
            Ui.WaitUntil(reloaded);
            Ui.Run(() => Get<TextBox>(edit, "txtSearch").Text = "");
            Click(edit, "btnSearch");
            Ui.WaitUntil(() => grid.Rows.Count == 2);

            // Key 1 is used by the alarm added above, so changing it to 5 is refused with a
            // message naming both keys.
            Type(grid, 0, "colKey", "5");
            Click(edit, "btnSave");
            Assert.Contains("1 -> 5", Answer());
            Assert.Equal(new[] { "1=设备", "2=气路" }, StoredTypes(env));
        }

        [Fact]
        public void TypeEditDeleteAsksAndRefusesWhileTheKeyIsInUse()
        {
            var env = new TestEnvironment().WithAlarmTypes(("1", "设备"), ("2", "气路"));
            env.AddAlarm(1, 10, 2);
            var (edit, grid) = Show<UcAlarmTypeEdit>(2);

            // Row 0 is key 1, which the alarm uses, so the delete is refused with a plain message
            // answered OK.
            Ui.Run(() => grid.CurrentCell = grid.Rows[0].Cells["colValue"]);
            var reloaded = Reloaded(grid);
            Click(edit, "btnDelete");
            Assert.Contains("不能删除", Answer());
            // The refusal still reloads the list, so the next row is selected only after that
            // reload.
            Ui.WaitUntil(reloaded);
            Ui.Run(() => grid.CurrentCell = grid.Rows[1].Cells["colValue"]);
            Click(edit, "btnDelete");
            Assert.Contains("气路", Answer(DialogResult.Yes));

            Ui.WaitUntil(() => grid.Rows.Count == 1);
            Assert.Equal(new[] { "1=设备" }, StoredTypes(env));
            Assert.Equal(new[] { "设备" }, env.AlarmManager.AlarmType_KeyValuePairList.Select(x => x.Key));
        }

        [Fact]
        public void TypeEditExportImportsAgainAndADatabaseCopyReplaces()
        {
            var env = new TestEnvironment().WithAlarmTypes(("1", "设备"), ("2", "气路"));
            var (edit, grid) = Show<UcAlarmTypeEdit>(2);
            // A second environment with its own database; only its DatabaseFile is used, as an
            // import source.
            var other = new TestEnvironment().WithAlarmTypes(("5", "电源"));
            var path = TempXlsx();

            Click(edit, "btnExport");
            AnswerFileDialog(path);
            Assert.Contains("导出成功", Answer());
            // Clearing the stored types between export and import shows that the rows come from
            // the file.
            env.DictionaryManager.Clear("AlarmType").Wait();
            Click(edit, "btnImport");
            AnswerFileDialog(path);
            Assert.Contains("导入成功", Answer());
            Ui.WaitUntil(() => grid.Rows.Count == 2);
            Assert.Equal(new[] { "1=设备", "2=气路" }, StoredTypes(env));

            Click(edit, "btnImport");
            // Importing a database file in place of a spreadsheet replaces the types with the ones
            // in that database.
            AnswerFileDialog(other.DatabaseFile);
            Assert.Contains("导入成功", Answer());
            Ui.WaitUntil(() => grid.Rows.Count == 1);
            Assert.Equal(new[] { "5=电源" }, StoredTypes(env));
            Assert.Equal(new[] { "电源" }, env.AlarmManager.AlarmType_KeyValuePairList.Select(x => x.Key));
        }

        [Fact]
        public void TypeEditImportStopsOnADuplicateOrEmptyFile()
        {
            var env = new TestEnvironment().WithAlarmTypes(("1", "设备"));
            var (edit, _) = Show<UcAlarmTypeEdit>(1);

            Click(edit, "btnImport");
            // Key 2 repeats on the third row, and the message names row 3.
            AnswerFileDialog(TypeFile(("1", "甲"), ("2", "乙"), ("2", "丙")));
            Assert.Contains("第3行", Answer());
            Click(edit, "btnImport");
            // Key 300 is above 255 and sits on row 2.
            AnswerFileDialog(TypeFile(("1", "甲"), ("300", "乙")));
            Assert.Contains("300 必须是 0～255 的整数！\r\n行号：2", Answer());
            Click(edit, "btnImport");
            // An empty file stops with the general import-stop message.
            AnswerFileDialog(TypeFile());
            Assert.Contains(AlarmResources.StrImportExpMsg_ErrStop, Answer());

            // None of the three refused imports changed the stored types.
            Assert.Equal(new[] { "1=设备" }, StoredTypes(env));
        }

        [Fact]
        public void ButtonsFollowRoleReadOnlyModeAndSignInOut()
        {
            var env = new TestEnvironment();
            var (alarms, _) = Show<UcAlarmEdit>(0);
            var (types, _) = Show<UcAlarmTypeEdit>(0);
            var names = new[] { "btnAdd", "btnSave", "btnDelete", "btnImport" };
            // Four buttons of the definition editor plus those four and Export of the type editor
            // give nine buttons.
            var buttons = names.Select(n => Get<Button>(alarms, n)).Concat(names.Append("btnExport").Select(n => Get<Button>(types, n))).ToList();
            // Distinct collapses the states to one value when all buttons agree, and to two when
            // they differ.
            Func<bool[]> enabled = () => Ui.Run(() => buttons.Select(b => b.Enabled).Distinct().ToArray());
            Assert.Equal(new[] { true }, enabled());

            // The checks follow each call directly with no waiting, so the screens update as soon
            // as role, mode or sign-in changes.
            Login(RoleType.Administrator);
            Assert.Equal(new[] { false }, enabled());
            Login(RoleType.CityAdministrator);
            Assert.Equal(new[] { true }, enabled());
            env.AlarmManager.SetReadOnlyMode(true);
            Assert.Equal(new[] { false }, enabled());
            // Read-only mode is switched off before logout, so the last check shows that logout
            // alone disables the buttons.
            env.AlarmManager.SetReadOnlyMode(false);
            GlobalUserManager.Instance.Logout();
            Assert.Equal(new[] { false }, enabled());
        }

        [Fact]
        public void EnglishShowsEnglishTabsLabelsAndMessages()
        {
            var env = new TestEnvironment().WithAlarmTypes(("1", "Device"));
            env.AddAlarm(1, 10, 2, title: "Pump");
            // Both the thread's UI culture and the language manager are switched; finally restores
            // the language and clears AlarmResources.Culture.
            CultureInfo.CurrentUICulture = new CultureInfo("en-US");
            Language.SetCurrentLanguage("en");
            try
            {
                var pro = Ui.Run(() => new UcAlarmEditPro());
                Ui.Show(pro);
                // Two dvData grids mean both nested editors have been created.
                Ui.WaitUntil(() => pro.Controls.Find("dvData", true).Length == 2);
                var alarms = Get<UcAlarmEdit>(pro, "UcAlarmEdit");
                var grid = Get<DataGridView>(alarms, "dvData");
                Ui.WaitUntil(() => grid.Rows.Count == 1);
                Ui.Run(() => grid.CurrentCell = grid.Rows[0].Cells["colTitleEN"]);
                Click(alarms, "btnDelete");
                // No keeps the definition, so only the English question text is checked.
                Assert.Contains("Delete the alarm definition \"Pump\"?", Answer(DialogResult.No));

                Ui.Run(() => Get<TabControl>(pro, "tabUcSelect").SelectedIndex = 1);
                // The type tab's Search text shows that its English texts are in place.
                Ui.WaitUntil(() => Get<Button>(pro, "btnSearch").Text == "Search");
                var types = Get<DataGridView>(Get<UcAlarmTypeEdit>(pro, "UcAlarmTypeEdit"), "dvData");
                Assert.Equal(new[] { "Alarms", "Alarm types", "Save", "Alarm type", "Type value" }, Ui.Run(() => new[]
                {
                    Get<TabPage>(pro, "tabPageAlarm").Text, Get<TabPage>(pro, "tabPageAlmType").Text, Get<Button>(alarms, "btnSave").Text,
                    grid.Columns["colType"].HeaderText, types.Columns["colKey"].HeaderText
                }));
            }
            finally
            {
                Language.SetCurrentLanguage("zh-CN");
                AlarmResources.Culture = null;
            }
        }
    }
}
