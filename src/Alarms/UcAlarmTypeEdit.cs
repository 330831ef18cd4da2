/*
 * Edits the "AlarmType" dictionary, a list of alarm categories shown in a bound grid. Each
 * category has a key that must parse as a byte and a localized display name. LoadDataAsync reads
 * the stored entries through the dictionary manager, sorts them by key and applies the search
 * text. It fills listResult, which the grid shows through bindingSource, and keeps the matching
 * stored rows in listDbResult in the same order. Save runs IsValidateOk and then SaveCurrentTable,
 * which splits rows into inserts and updates; import replaces the whole set from an xlsx or SQLite
 * file, and delete removes one entry. Save and delete refuse to change or drop a key that an
 * existing alarm still uses, writes also rewrite the matching local strings, and the buttons
 * follow read-only mode, the saving events and the logged-in user's role.
 */
namespace Garretor.Dispenser.UI.UserControls.Alarms
{
    using DataExchange;
    using Entities;
    using Entities.Alarms;
    using FreeSql;
    using Garretor.Dispenser.Alarms;
    using Garretor.Dispenser.Alarms.WinForm.Resources;
    using Garretor.Dispenser.Managers;
    using Garretor.Dispenser.Managers.Alarms;
    using Garretor.Dispenser.Managers.SQLiteManagers;
    using Garretor.Internationalization;
    using Garretor.User;
    using Garretor.User.Enums;
    using Garretor.Windows;
    using Garretor.Windows.Forms;
    using Microsoft.Extensions.Logging;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data;
    using System.Diagnostics;
    using System.Drawing;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Runtime.InteropServices;
    using System.Threading.Tasks;
    using System.Windows.Forms;
    using IUserManager = Garretor.User.IUserManager;

    public class UcAlarmTypeEdit : ThemeUserControl
    {
        /// <summary>
        /// Source of the current user; its login and logout events re-evaluate the button state,
        /// and Dispose unhooks them.
        /// </summary>
        private readonly IUserManager _userManager;
        /// <summary>
        /// Win32 SendMessage with a wide-string lParam, used here only to send EM_SETCUEBANNER to
        /// the search box.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        private static extern int SendMessage(IntPtr hWnd, int msg, int wParam, [MarshalAs(UnmanagedType.LPWStr)] string lParam);

        /// <summary>
        /// Supplies the localized names, the list of existing alarms for the in-use checks, the
        /// read-only flag and the saving events.
        /// </summary>
        private IAlarmManager _alarmManager = null;

        /// <summary>
        /// Reads, adds, updates, clears and deletes the stored entries of the "AlarmType" group.
        /// </summary>
        private IDictionaryManager _dictionaryManager = null;

        private ILogger _logger;

        /// <summary>
        /// Stored entities as last loaded, sorted by byte key and narrowed to the rows currently
        /// listed; SaveCurrentTable compares listResult[i] with listDbResult[i] to find what was
        /// edited.
        /// </summary>
        private List<DictionaryEntity> listDbResult = new List<DictionaryEntity>();
        /// <summary>
        /// The rows the grid edits. The same list instance stays bound for the control's whole
        /// life, so each load clears and refills it instead of assigning a new list.
        /// </summary>
        private List<DictionaryEntityEx> listResult = new List<DictionaryEntityEx>();

        /// <summary>
        /// Sits between listResult and the grid; its currency manager creates the rows that the add
        /// button appends.
        /// </summary>
        private BindingSource bindingSource = new BindingSource();

        /// <summary>
        /// Edit-control message that sets the grey hint text of an empty text box; it is sent again
        /// after each language change because the hint comes from a resource string.
        /// </summary>
        private const int EM_SETCUEBANNER = 0x1501;

        private Panel pnlHeader;
        private DataGridView dvData;
        private Button btnSave;
        private Button btnImport;
        private Button btnExport;
        private Button btnDelete;
        private Button btnSearch;
        private Button btnAdd;
        private TextBox txtSearch;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn3;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn4;
        private ProgressBar pbLoading;
        private DataGridViewTextBoxColumn colId;
        private DataGridViewTextBoxColumn colSN;
        private DataGridViewTextBoxColumn colKey;
        private DataGridViewTextBoxColumn colValue;

        private IContainer components = null;

        /// <summary>
        /// InitializeComponent must run first, since the later lines bind the grid and add a button
        /// to the header panel it creates.
        /// </summary>
        public UcAlarmTypeEdit()
        {
            InitializeComponent();
            _logger = Garretor.Logging.LoggerFactory.Instance.CreateLogger<UcAlarmTypeEdit>();

            _userManager = GlobalUserManager.Instance;
            _userManager.OnUserLoginChanged += OnUserChange;
            _userManager.OnUserLogoutChanged += OnUserChange;

            _dictionaryManager = GlobalManager.Instance.GetManager<IDictionaryManager>("DictionaryManager");
            _alarmManager = GlobalManager.Instance.GetManager<IAlarmManager>("AlarmManager");
            _alarmManager.AlarmSaving += OnAlarmSaving;
            _alarmManager.AlarmSaved += OnAlarmSaved;
            _alarmManager.OnReadOnlyModeChanged += OnReadOnlyModeChanged;
            // Showing or hiding the control recomputes the button state, since the role or the
            // read-only mode may have changed in the meantime.
            this.VisibleChanged += (s, e) =>
            {
                SetButtonStatus();
            };

            // With column generation off, only the four designer columns bound by DataPropertyName
            // appear in the grid.
            dvData.AutoGenerateColumns = false;
            bindingSource.DataSource = listResult;
            dvData.DataSource = bindingSource;

            // Mono 的 DataGridView 绑定数据源时，在表格自带的新行输入会一次新增两行并抛出异常，
            // 所以关闭自带新行，由"新增"按钮在表尾加一行（SN 为 0，没有 CreationTime）
            dvData.AllowUserToAddRows = false;
            // The add button is built here rather than in the designer and sits at a fixed spot in
            // the header. Its click goes straight to AddNew, not to Button_Click, so adding a row
            // neither validates nor reloads. SetButtonStatus enables and disables it together with
            // the save button.
            btnAdd = new Button() { Name = "btnAdd", Location = new Point(720, 5), Size = new Size(90, 30), UseVisualStyleBackColor = true };
            // AddNew appends a fresh DictionaryEntityEx to listResult through the binding source,
            // and the grid shows it as its last row.
            btnAdd.Click += (s, e) => bindingSource.CurrencyManager.AddNew();
            pnlHeader.Controls.Add(btnAdd);
        }

        /// <summary>
        /// Handles the grid's DataError event. Because a handler is attached, the grid does not
        /// show its own error dialog when a typed value cannot be converted or committed, and the
        /// event is otherwise left as it came.
        /// </summary>
        private void dvDataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            try
            {
                if (e.RowIndex != -1 && e.ColumnIndex != -1)
                {

                }
            }
            catch (Exception ex)
            {
                Debug.WriteLine(ex.Message + Environment.NewLine + ex.StackTrace);
                _logger?.LogError(ex.Message + Environment.NewLine + ex.StackTrace);
            }
        }

        /// <summary>
        /// Wraps LoadDataAsync in a wait cursor on a pool thread. ContinueWith restores the default
        /// cursor however the load ended.
        /// </summary>
        public async Task LoadDataListAsync()
        {
            await Task.Run(async () =>
            {
                this.SetCursor(Cursors.WaitCursor);
                await LoadDataAsync().ContinueWith(x =>
                {
                    this.SetCursor(Cursors.Default);
                });
            }).ConfigureAwait(false);
        }

        /// <summary>
        /// Does nothing until the window handle exists and while the control is disposed, because
        /// the result is handed to the UI thread with Invoke. Any exception is logged, and the grid
        /// keeps the rows it had.
        /// </summary>
        public async Task LoadDataAsync()
        {
            try
            {
                if (this.IsHandleCreated && !this.IsDisposed)
                {
                    listDbResult = await _dictionaryManager.Get("AlarmType");
                    // The rows are built here, off the UI thread, and put into the bound list on
                    // the UI thread below, as the grid reads that list whenever it repaints.
                    var rows = new List<DictionaryEntityEx>();
                    // A null result from the manager leaves rows empty, so the refill below clears
                    // the grid.
                    if (listDbResult != null)
                    {
                        // Sorting uses byte.Parse, so a stored key outside 0..255, or one that is
                        // not a number, throws. The catch below then logs it and the grid keeps
                        // the rows it had.
                        listDbResult = listDbResult.OrderBy(x => byte.Parse(x.Key)).ToList();

                        // Keys sort by number, not by text: stored keys "10", "2" and "7" list as
                        // 2, 7, 10, where text order would give "10", "2", "7".
                        for (int i = 0; i < listDbResult.Count; i++)
                        {
                            var entity = listDbResult[i];
                            DictionaryEntityEx row = new DictionaryEntityEx();
                            entity.CopyByName(row);
                            // The shown name is the local string "AlarmType" + key in group
                            // "AlarmType", with the stored value passed as the third argument;
                            // CreateAllLocalString writes strings under the same name.
                            row.Value = _alarmManager.GetLocalString("AlarmType", "AlarmType" + row.Key, row.Value);

                            // SN numbers the listed rows consecutively after sorting and
                            // filtering: with keys 2, 7 and 10 and a search that matches only the
                            // names of 7 and 10, those two rows get SN 1 and 2.
                            if (string.IsNullOrEmpty(txtSearch.Text))
                            {
                                row.SN = rows.Count + 1;
                                rows.Add(row);
                            }
                            else
                            {
                                // The search is a case-sensitive substring match on the localized
                                // name, never on the key.
                                if (row.Value.IndexOf(txtSearch.Text) != -1)
                                {
                                    row.SN = rows.Count + 1;
                                    rows.Add(row);
                                }
                            }
                        }
                        // Only the listed rows stay in listDbResult, in the same order, so that
                        // SaveCurrentTable pairs listResult[i] with listDbResult[i] under a search.
                        listDbResult = listDbResult.Where(x => rows.Any(r => r.Id == x.Id)).ToList();
                    }
                    // ResetBindings(false) tells the grid that the whole list changed while its
                    // columns stay the same, so every row is redrawn from the refilled list.
                    this.Invoke(() =>
                    {
                        listResult.Clear();
                        listResult.AddRange(rows);
                        bindingSource.ResetBindings(false);
                    });
                }
            }
            catch (Exception ex)
            {
                Debug.WriteLine(ex.Message);
                Console.WriteLine(ex.Message);
                _logger?.LogError(ex.Message + Environment.NewLine + ex.StackTrace);
            }
        }

        /// <summary>
        /// Sets the search hint, applies the button state, applies the current language and then
        /// subscribes for later language changes. Applying the language also loads the rows.
        /// </summary>
        private void UcAlarmTypeEdit_Load(object sender, EventArgs e)
        {
            SendMessage(txtSearch.Handle, EM_SETCUEBANNER, 0, AlarmResources.StrAlarmTypeEdit_HintText);
            SetButtonStatus();

            OnLanguageChanged(this, GlobalInternationalizationManager.Language.GetCurrentLanguage());
            GlobalInternationalizationManager.Language.OnLanguageChanged += OnLanguageChanged;
        }

        /// <summary>
        /// Checks listResult in grid order and stops at the first problem, showing one warning with
        /// the row number, key and name. Each row needs a non-empty key that parses as a byte and a
        /// non-empty name, and no two rows may share a key or a name after trimming. Returns false
        /// when any check fails.
        /// </summary>
        private bool IsValidateOk()
        {
            bool isOk = true;
            for (int i = 0; i < listResult.Count; i++)
            {
                var dat = listResult[i];
                // New rows still carry SN 0. They get their grid position as SN here, so the
                // warning and the grid show the same number.
                if (dat.SN == 0)
                {
                    dat.SN = i + 1;
                    bindingSource.ResetBindings(false);
                }

                var strTip = string.Join("\r\n", new string[]
                 {
                     string.Format(AlarmResources.StrAlarmTypeEdit_DeleteInfoItem1, $"{i + 1}"),
                     string.Format(AlarmResources.StrAlarmTypeEdit_DeleteInfoItem2, dat.Key??""),
                     string.Format(AlarmResources.StrAlarmTypeEdit_DeleteInfoItem3, dat.Value??"")
                 });

                if (string.IsNullOrEmpty(dat.Key))
                {
                    // The resource texts hold backslash-r backslash-n as written; the Replace
                    // turns them into real line breaks before the row details are formatted in.
                    this.ShowMsg(string.Format(AlarmResources.StrAlarmTypeEdit_CheckErrKey2.Replace("\\r\\n", "\r\n"), strTip),
                        AlarmResources.StrAlarmTypeEdit_SaveTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    isOk = false;
                    break;
                }

                byte byt;
                // byte.TryParse rejects values outside 0..255 and text such as "-1" or "12a". Its
                // default style still allows surrounding spaces, so " 7" passes.
                if (!byte.TryParse(dat.Key, out byt))
                {
                    this.ShowMsg(string.Format(AlarmResources.StrAlarmTypeEdit_CheckErrKey1.Replace("\\r\\n", "\r\n"), dat.Key, byte.MinValue, byte.MaxValue, strTip),
                        AlarmResources.StrAlarmTypeEdit_SaveTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    isOk = false;
                    break;
                }

                if (string.IsNullOrEmpty(dat.Value))
                {
                    this.ShowMsg(string.Format(AlarmResources.StrAlarmTypeEdit_CheckErrKey3.Replace("\\r\\n", "\r\n"), strTip),
                        AlarmResources.StrAlarmTypeEdit_SaveTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    isOk = false;
                    break;
                }

                // Each row is compared only with the rows after it, so every pair is checked once:
                // 10 rows give 45 comparisons.
                for (int j = i + 1; j < listResult.Count; j++)
                {
                    var dat2 = listResult[j];
                    // Later rows are numbered here as well, so a clash between two new rows
                    // reports both of their positions.
                    if (dat2.SN == 0)
                    {
                        dat2.SN = j + 1;
                        bindingSource.ResetBindings(false);
                    }

                    strTip = string.Join("\r\n", new string[]
                 {
                     string.Format(AlarmResources.StrAlarmTypeEdit_DeleteInfoItem1, $"{i + 1} - {j + 1}"),
                     string.Format(AlarmResources.StrAlarmTypeEdit_DeleteInfoItem2, dat.Key + " - " + dat2.Key),
                     string.Format(AlarmResources.StrAlarmTypeEdit_DeleteInfoItem3, dat.Value + " - " + dat2.Value)
                 });

                    // Keys clash when they are equal as typed or after trimming, so "5" and " 5"
                    // count as the same key. The later row has not been checked yet and its key
                    // may be null; the null-conditional keeps that comparison false, and the outer
                    // loop then reports the empty key when it reaches that row.
                    if (dat.Key.Equals(dat2.Key) || dat.Key.Trim().Equals(dat2.Key?.Trim()))
                    {
                        this.ShowMsg(string.Format(AlarmResources.StrAlarmTypeEdit_CheckErrKey.Replace("\\r\\n", "\r\n"), strTip),
                            AlarmResources.StrAlarmTypeEdit_SaveTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        isOk = false;
                        break;
                    }

                    // Names follow the same rule: two categories may not share a display name,
                    // trimmed or not.
                    if (dat.Value.Equals(dat2.Value) || dat.Value.Trim().Equals(dat2.Value?.Trim()))
                    {
                        this.ShowMsg(string.Format(AlarmResources.StrAlarmTypeEdit_CheckErrKey4.Replace("\\r\\n", "\r\n"), strTip),
                            AlarmResources.StrAlarmTypeEdit_SaveTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        isOk = false;
                        break;
                    }
                }

                // Leaves the outer loop once a pair check inside has failed.
                if (!isOk)
                {
                    break;
                }
            }
            return isOk;
        }

        /// <summary>
        /// Rows without CreationTime become inserts, and loaded rows whose key or name differs from
        /// listDbResult become updates; unchanged rows are skipped. OnAlarmSaving on the manager is
        /// paired with OnAlarmSaved in the finally, so the saved call is made even after the early
        /// return or an exception. Button_Click runs IsValidateOk before calling this.
        /// </summary>
        private async Task SaveCurrentTable()
        {
            _alarmManager.OnAlarmSaving();
            try
            {
                // Reads all alarms once, to test whether a key being changed is still in use.
                var alarms = await _alarmManager.GetAllAlarms();
                List<DictionaryEntity> listNew = new List<DictionaryEntity>();
                List<DictionaryEntity> listUpdate = new List<DictionaryEntity>();
                for (int i = 0; i < listResult.Count; i++)
                {
                    var dat = listResult[i];
                    if (!dat.CreationTime.HasValue)
                    {
                        listNew.Add(new DictionaryEntity()
                        {
                            Type = "AlarmType",
                            Key = dat.Key,
                            Value = dat.Value,
                        });
                    }
                    else
                    {
                        // Rows with a CreationTime came from the database, and LoadDataAsync keeps
                        // in listDbResult just the listed rows in the same order, so listResult[i]
                        // pairs with listDbResult[i] even when the search box narrows the list.
                        // New rows without CreationTime sit at the end of the grid and do not
                        // shift the pairing.
                        if (dat.Key != listDbResult[i].Key || dat.Value != listDbResult[i].Value)
                        {
                            // A key change is refused while any alarm has the old key as its Type.
                            // A row loaded with key "3" and edited to "4" stops the whole save if
                            // an alarm has Type 3, and nothing is written, because the batches are
                            // sent only after the loop. Changing "3" to "03" parses to the same
                            // byte and is saved as an update, and a change of name alone is always
                            // an update.
                            if (alarms.Count > 0 && byte.TryParse(listDbResult[i].Key, out byte keyB)
                                && byte.TryParse(dat.Key, out byte keyA)
                                && keyA != keyB
                                && alarms.Count(x => x.Type == keyB) > 0)
                            {
                                var strTip = string.Join("\r\n", new string[]
                                {
                                         string.Format(AlarmResources.StrAlarmTypeEdit_DeleteInfoItem1, $"{i + 1}"),
                                         string.Format(AlarmResources.StrAlarmTypeEdit_DeleteInfoItem2, listDbResult[i].Key+" -> "+dat.Key),
                                         string.Format(AlarmResources.StrAlarmTypeEdit_DeleteInfoItem3, dat.Value??"")
                                });
                                this.ShowMsg(string.Format(AlarmResources.StrAlarmTypeEdit_SaveStopUsing.Replace("\\r\\n", "\r\n"), strTip),
                                    AlarmResources.StrAlarmTypeEdit_SaveTitle, MessageBoxButtons.OK, MessageBoxIcon.Stop);
                                return;
                            }
                            else
                            {
                                // The update carries the loaded row's Id and CreationTime along
                                // with the edited key and name.
                                listUpdate.Add(new DictionaryEntity()
                                {
                                    Id = dat.Id,
                                    CreationTime = dat.CreationTime,
                                    Type = dat.Type,
                                    Key = dat.Key,
                                    Value = dat.Value,
                                });
                            }
                        }
                    }
                }

                // count adds up the rows of each batch that reported success, so the save counts
                // as a success only when every batch tried did. Two updates that succeed and three
                // inserts that fail give 2, not 5.
                int count = 0;
                if (listUpdate.Count > 0)
                {
                    if (await _dictionaryManager.Update(listUpdate))
                    {
                        count = listUpdate.Count;
                    }
                    // The local strings for the batch are written whatever the update returned.
                    CreateAllLocalString(listUpdate);
                }
                if (listNew.Count > 0)
                {
                    if (await _dictionaryManager.Add(listNew))
                    {
                        count += listNew.Count;
                    }
                    CreateAllLocalString(listNew);
                }
                if (count == listUpdate.Count + listNew.Count)
                {
                    // Only a full success raises the type-changed event.
                    _alarmManager.OnAlarmTypeChanged();
                    this.ShowMsg(AlarmResources.StrAlarmTypeEdit_SaveSuccess, AlarmResources.StrAlarmTypeEdit_SaveTitle,
                        MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                else
                {
                    this.ShowMsg(string.Format(AlarmResources.StrAlarmTypeEdit_SaveFailed, ""), AlarmResources.StrAlarmTypeEdit_SaveTitle,
                        MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
            finally
            {
                _alarmManager.OnAlarmSaved();
            }
        }

        /// <summary>
        /// Replaces every "AlarmType" entry with the contents of a chosen file. In an xlsx sheet,
        /// each row gives the key from its second column and the name from its third. A .db file is
        /// opened as SQLite, and its "AlarmType" entries are taken as they are. Problems found
        /// while reading the file abort before the stored entries are cleared; the catch logs them
        /// and shows the message.
        /// </summary>
        private async Task ImportData()
        {
            OpenFileDialog fileDialog = new OpenFileDialog()
            {
                Title = AlarmResources.StrOpenFileDialog_Title,
                Filter = "xlsx|*.xlsx|" + "db|*.db",
            };
            if (fileDialog.ShowDialog(this) == DialogResult.OK)
            {
                try
                {
                    // Set when the file yields no entries, so the success message and the
                    // type-changed event are skipped.
                    bool isErrStop = false;
                    this.SetCursor(Cursors.WaitCursor);
                    this.pbLoading.Invoke(() =>
                    {
                        this.pbLoading.Visible = true;
                    });
                    await Task.Run(async () =>
                    {
                        List<DictionaryEntity> list = new List<DictionaryEntity>();

                        string ext = Path.GetExtension(fileDialog.FileName);
                        // The extension comparison is case-sensitive, so a file ending in ".XLSX"
                        // matches neither branch, gives an empty list and ends with the error-stop
                        // message.
                        if (ext == ".xlsx")
                        {
                            var datatable = ImportExportHelper.ImportFromExcel(fileDialog.FileName, 0);
                            for (int i = 0; i < datatable.Rows.Count; i++)
                            {
                                // A blank cell in either column aborts the import and reports its
                                // 1-based row number.
                                if (string.IsNullOrWhiteSpace(datatable.Rows[i][1].ToString()))
                                    throw new Exception(string.Format(AlarmResources.StrImportExpMsg_AlmValue, i + 1));
                                if (string.IsNullOrWhiteSpace(datatable.Rows[i][2].ToString()))
                                    throw new Exception(string.Format(AlarmResources.StrImportExpMsg_AlmType, i + 1));

                                DictionaryEntity alarmEntity = new DictionaryEntity()
                                {
                                    Type = "AlarmType",
                                    Key = datatable.Rows[i][1].ToString(),
                                    Value = datatable.Rows[i][2].ToString(),
                                };

                                // Duplicate key or name within the file aborts the whole import
                                // before anything is written, and the row is reported 1-based.
                                if (list.Where(a => a.Key == alarmEntity.Key || a.Value == alarmEntity.Value).Count() > 0)
                                {
                                    throw new Exception(string.Format(AlarmResources.StrImportExpMsg_SingleIdLogic1.Replace("\\r\\n", "\r\n"), i + 1, alarmEntity.Key, alarmEntity.Value));
                                }

                                list.Add(alarmEntity);
                            }
                        }
                        else if (ext == ".db")
                        {
                            using IFreeSql freeSql = new FreeSqlBuilder()
                            .UseConnectionString(DataType.Sqlite, $"Data Source={fileDialog.FileName}")
                            .Build();
                            // Queries the chosen SQLite file for rows whose Type is "AlarmType";
                            // Count and ToList each run that query.
                            var dbTypes = freeSql.Select<DictionaryEntity>()?.Where(x => x.Type == "AlarmType");
                            if (dbTypes != null && dbTypes.Count() > 0)
                            {
                                list.AddRange(dbTypes.ToList());
                            }
                        }

                        // A key outside 0..255, or one that is not a number, also aborts before
                        // the Clear, as every later load sorts the keys by their byte value.
                        int badRow = list.FindIndex(x => !byte.TryParse(x.Key, out _));
                        if (badRow >= 0)
                        {
                            throw new Exception(string.Format(AlarmResources.StrAlarmTypeEdit_CheckErrKey1.Replace("\\r\\n", "\r\n"), list[badRow].Key, byte.MinValue, byte.MaxValue,
                                string.Format(AlarmResources.StrAlarmTypeEdit_DeleteInfoItem1, badRow + 1)));
                        }

                        // An empty result, whether an empty sheet or no matching rows in the
                        // database, leaves the stored entries untouched.
                        if (list.Count == 0)
                        {
                            isErrStop = true;
                            this.ShowMsg(AlarmResources.StrImportExpMsg_ErrStop, AlarmResources.StrAlarmEdit_ErrorTips,
                                MessageBoxButtons.OK, MessageBoxIcon.Stop);
                        }
                        else
                        {
                            // Clear runs before Add, so the file's list replaces the old set
                            // entirely instead of merging with it; if Add then fails, the cleared
                            // entries are not restored here.
                            await _dictionaryManager.Clear("AlarmType");
                            // A failed add is reported as a failure, without the success message
                            // and the change event.
                            if (!await _dictionaryManager.Add(list))
                            {
                                throw new Exception(string.Format(AlarmResources.StrAlarmTypeEdit_SaveFailed, ""));
                            }
                            // All local strings of the group are dropped before the imported ones
                            // are written, so names of keys the file no longer has do not linger.
                            _alarmManager.DeleteLocalString("AlarmType");
                            CreateAllLocalString(list);
                        }
                    });
                    // The progress bar and cursor are reset here and again in the finally, which
                    // also covers the error path.
                    this.pbLoading.Invoke(() =>
                    {
                        this.pbLoading.Visible = false;
                    });
                    this.SetCursor(Cursors.Default);
                    if (!isErrStop)
                    {
                        _alarmManager.OnAlarmTypeChanged();
                        this.ShowMsg(AlarmResources.StrImportMsg_Success1,
                            AlarmResources.StrImportExpMsg_TipsTitle1, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                }
                catch (Exception ex)
                {
                    _logger?.LogError(ex.Message + Environment.NewLine + ex.StackTrace);
                    this.ShowMsg(AlarmResources.StrAlarmEdit_ErrorTips + ":" + ex.Message,
                        AlarmResources.StrImportExpMsg_TipsTitle1, MessageBoxButtons.OK, MessageBoxIcon.Stop);
                }
                finally
                {
                    this.pbLoading.Invoke(() =>
                    {
                        this.pbLoading.Visible = false;
                    });
                    this.SetCursor(Cursors.Default);
                }
            }
        }

        /// <summary>
        /// Writes the grid's current rows to a new xlsx file whose suggested name ends with the
        /// local time as yyyyMMdd_HHmmss. It exports listResult, so under an active search only the
        /// matching rows go out, with their localized names and SN numbering.
        /// </summary>
        private async Task ExportData()
        {
            try
            {
                SaveFileDialog dialog = new SaveFileDialog();
                dialog.Title = AlarmResources.StrSaveFileDialog_Title;
                dialog.FileName = $"{AlarmResources.StrExport_FileName_AlmType}_{DateTime.Now:yyyyMMdd_HHmmss}.xlsx";
                dialog.DefaultExt = "xlsx";
                dialog.Filter = $"xlsx {AlarmResources.StrImport_File}(*.xlsx)|*.xlsx";
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    this.SetCursor(Cursors.WaitCursor);
                    this.pbLoading.Invoke(() =>
                    {
                        this.pbLoading.Visible = true;
                    });
                    await Task.Run(() =>
                       {
                           string path = dialog.FileName;
                           ImportExportHelper.ExportToExcelByStream(listResult,
                               new Dictionary<int, string>()
                               {
                                    { 0, AlarmResources.StrAlarmHis_ExportCol0},
                                    { 2, AlarmResources.StrAlarmType_ExportCol1},
                                    { 3, AlarmResources.StrAlarmHis_ExportCol7},
                               }, path, AlarmResources.StrAlarmHis_ExportCol7);
                       });

                    this.pbLoading.Invoke(() =>
                    {
                        this.pbLoading.Visible = false;
                    });
                    this.SetCursor(Cursors.Default);
                    this.ShowMsg(AlarmResources.StrExportMsg_Success1, AlarmResources.StrExportMsgBox_Title,
                       MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
            catch (Exception ex)
            {
                Debug.WriteLine(ex.Message + Environment.NewLine + ex.StackTrace);
                _logger?.LogError(ex.Message + Environment.NewLine + ex.StackTrace);
                this.ShowMsg(AlarmResources.StrAlarmEdit_ErrorTips + ":" + ex.Message, AlarmResources.StrExportMsgBox_Title,
                    MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }
            finally
            {
                this.pbLoading.Invoke(() =>
                {
                    this.pbLoading.Visible = false;
                });
                this.SetCursor(Cursors.Default);
            }
        }

        /// <summary>
        /// One click handler serves save, delete, import, export and search, choosing by the
        /// button's Name. After the switch, every path except failed validation reloads from the
        /// database. The search button has no case and works only through that reload, and unsaved
        /// edits are replaced by the stored rows, even after a save stopped by the in-use check.
        /// Being async void, it logs its own exceptions in the catch.
        /// </summary>
        private async void Button_Click(object sender, EventArgs e)
        {
            try
            {
                switch ((sender as Button).Name)
                {
                    case "btnSave":
                        {
                            if (IsValidateOk())
                            {
                                await SaveCurrentTable();
                            }
                            else
                            {
                                // Returning skips the reload, so the grid keeps the edits for the
                                // user to correct.
                                return;
                            }
                            break;
                        }
                    case "btnDelete":
                        {
                            // The grid allows one selected cell at a time (MultiSelect off, cell
                            // selection), so the first selected cell's row is the one to delete.
                            if (dvData.SelectedCells.Count > 0)
                            {
                                int idx = dvData.SelectedCells[0].RowIndex;
                                // A null cell value, such as a new blank row, throws here and is
                                // only logged.
                                string sn = dvData.Rows[idx].Cells[colSN.Index].Value.ToString();
                                string key = dvData.Rows[idx].Cells[colKey.Index].Value.ToString();
                                string val = dvData.Rows[idx].Cells[colValue.Index].Value.ToString();

                                var strTip = string.Join("\r\n", new string[]
                                {
                                         string.Format(AlarmResources.StrAlarmTypeEdit_DeleteInfoItem1, $"{sn}"),
                                         string.Format(AlarmResources.StrAlarmTypeEdit_DeleteInfoItem2, key),
                                         string.Format(AlarmResources.StrAlarmTypeEdit_DeleteInfoItem3, val)
                                });

                                // A key that any alarm still has as its Type cannot be deleted.
                                // Only a key that parses as a byte is tested, so any other key
                                // goes straight to the confirmation.
                                var alarms = await _alarmManager.GetAllAlarms();
                                if (alarms.Count > 0 &&
                                    byte.TryParse(key, out byte keyB) &&
                                    alarms.Count(x => x.Type == keyB) > 0)
                                {

                                    this.ShowMsg(string.Format(AlarmResources.StrAlarmTypeEdit_DeleteStopUsing.Replace("\\r\\n", "\r\n"), strTip),
                                        AlarmResources.StrAlarmTypeEdit_DeleteTitle, MessageBoxButtons.OK, MessageBoxIcon.Stop);
                                }
                                else
                                {
                                    if (this.ShowMsg(string.Format(AlarmResources.StrAlarmTypeEdit_DeleteConfirm.Replace("\\r\\n", "\r\n"), strTip),
                                        AlarmResources.StrAlarmTypeEdit_DeleteTitle,
                                         MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                                    {
                                        // The entity is found by key in listResult, not by row
                                        // index, taking the first match; the delete uses its
                                        // stored Id and then drops its local string.
                                        var dat = listResult.FirstOrDefault(x => x.Key == key);
                                        if (dat != null)
                                        {
                                            await _dictionaryManager.DeleteAsync(dat.Id);
                                            _alarmManager.DeleteLocalString("AlarmType", "AlarmType" + dat.Key);
                                            _alarmManager.OnAlarmTypeChanged();
                                        }
                                    }
                                }
                            }
                            break;
                        }
                    case "btnImport":
                        {
                            await ImportData();
                            break;
                        }
                    case "btnExport":
                        {
                            await ExportData();
                            break;
                        }
                }
                await LoadDataListAsync();
            }
            catch (Exception ex)
            {
                Debug.WriteLine(ex.Message + Environment.NewLine + ex.StackTrace);
                _logger?.LogError(ex.Message + Environment.NewLine + ex.StackTrace);
            }
        }

        /// <summary>
        /// Re-applies the role and read-only rules once a save has finished.
        /// </summary>
        private void OnAlarmSaved(object sender, EventArgs e)
        {
            SetButtonStatus();
        }

        /// <summary>
        /// Disables every editing button while a save is in progress.
        /// </summary>
        private void OnAlarmSaving(object sender, EventArgs e)
        {
            SetButtonStatus(false);
        }

        /// <summary>
        /// The argument is not used; SetButtonStatus reads the flag from the manager itself.
        /// </summary>
        private void OnReadOnlyModeChanged(bool isReadOnly)
        {
            SetButtonStatus();
        }

        /// <summary>
        /// Ignored until the handle exists. Otherwise it switches the resource culture and the
        /// export helper's resources, then on the UI thread relabels the controls, reloads the rows
        /// so the names come in the new language, and resets the search hint.
        /// </summary>
        private void OnLanguageChanged(object sender, string e)
        {
            try
            {
                if (!IsHandleCreated || IsDisposed) return;
                AlarmResources.Culture = new CultureInfo(e.ToDesignedCultureInfoName());
                ImportExportHelper.ReloadResources(e);
                this.Invoke(async () =>
                {
                    this.SetLanguage(e);
                    await LoadDataListAsync();
                    SendMessage(txtSearch.Handle, EM_SETCUEBANNER, 0, AlarmResources.StrAlarmTypeEdit_HintText);
                });
            }
            catch (Exception ex)
            {
                var msg = ex.Message + Environment.NewLine + ex.StackTrace;
                Debug.WriteLine(msg);
            }
        }

        /// <summary>
        /// Each category is stored as a local string under module "garretor.dispenser.alarms",
        /// group "AlarmType", with the name "AlarmType" + key. This is the same name that
        /// LoadDataAsync and the delete path use.
        /// </summary>
        private void CreateAllLocalString(List<DictionaryEntity> data)
        {
            List<string[]> strings = new List<string[]>();
            foreach (var dat in data)
            {
                strings.Add(new string[]
                {
                    "garretor.dispenser.alarms",
                    "AlarmType",
                    "AlarmType"+dat.Key,
                    dat.Value
                });
            }

            // A failed batch is only written to the debug output, and the caller carries on as if
            // the strings were stored.
            if (!GlobalInternationalizationManager.Language.SetBatch(strings))
            {
                Debug.WriteLine($"{DateTime.Now:yyyy-MM-dd HH:mm:ss} 报警模块报警类型初始化本地语言文件失败！");
            }
        }

        /// <summary>
        /// Both obsolete members forward to the alarm manager, which holds the read-only flag.
        /// </summary>
        [Obsolete]
        public bool IsReadOnlyMode => _alarmManager.IsReadOnlyMode;

        [Obsolete]
        public void SetReadOnlyMode(bool isReadOnly = true)
        {
            _alarmManager.SetReadOnlyMode(isReadOnly);
        }

        /// <summary>
        /// Buttons are enabled only when the manager is not read-only, a user is logged in and that
        /// user's role passes GetEditAuthorityByRole; with nobody logged in they stay disabled.
        /// </summary>
        private void SetButtonStatus()
        {
            try
            {
                bool isUsable = false;

                if (!_alarmManager.IsReadOnlyMode)
                {
                    if (this._userManager.CurrentUserInfo != null)
                    {
                        isUsable = GetEditAuthorityByRole(this._userManager.CurrentUserInfo.Role);
                    }
                }

                SetButtonStatus(isUsable);
            }
            catch (Exception ex)
            {
                var errMsg = ex.Message + Environment.NewLine + ex.StackTrace;
                Debug.WriteLine(errMsg);
                _logger.LogError(errMsg);
            }
        }

        /// <summary>
        /// Gives every editing button, export included, the same state, with the add button
        /// following the save button; each change goes through the button's Invoke.
        /// </summary>
        private void SetButtonStatus(bool isEnable)
        {
            try
            {
                this.btnSave.Invoke(() =>
                {
                    this.btnSave.Enabled = isEnable;
                    this.btnAdd.Enabled = isEnable;
                });
                this.btnDelete.Invoke(() =>
                {
                    this.btnDelete.Enabled = isEnable;
                });
                this.btnImport.Invoke(() =>
                {
                    this.btnImport.Enabled = isEnable;
                });
                this.btnExport.Invoke(() =>
                {
                    this.btnExport.Enabled = isEnable;
                });
            }
            catch (Exception ex)
            {
                var errMsg = ex.Message + Environment.NewLine + ex.StackTrace;
                Debug.WriteLine(errMsg);
                _logger.LogError(errMsg);
            }
        }

        /// <summary>
        /// Only the four administrator roles listed may edit; every other role falls to the default
        /// branch and gets false.
        /// </summary>
        internal static bool GetEditAuthorityByRole(RoleType role)
        {
            bool isUsable = false;
            switch (role)
            {
                case RoleType.RegionAdministrator:
                case RoleType.CityAdministrator:
                case RoleType.CompanyAdministrator:
                case RoleType.SystemAdministrator:
                    isUsable = true;
                    break;
                default:
                    break;
            }
            return isUsable;
        }

        /// <summary>
        /// Skipped while the handle does not exist, since SetButtonStatus works through Invoke on
        /// the buttons.
        /// </summary>
        private void OnUserChange(object sender, Garretor.User.Entities.User.UserInfo e)
        {
            try
            {
                if (this.IsHandleCreated)
                {
                    SetButtonStatus();
                }
            }
            catch (Exception ex)
            {
                var msg = "报警管理在用户退出异常！ " + ex.Message + Environment.NewLine + ex.StackTrace;
                Debug.WriteLine(msg);
                _logger.LogError(msg);
            }
        }

        /// <summary>
        /// Disposes the designer components and unhooks this control from the long-lived managers
        /// and the language service.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            // The managers live on, so every handler they hold is removed with the editor.
            if (disposing)
            {
                _userManager.OnUserLoginChanged -= OnUserChange;
                _userManager.OnUserLogoutChanged -= OnUserChange;
                _alarmManager.AlarmSaving -= OnAlarmSaving;
                _alarmManager.AlarmSaved -= OnAlarmSaved;
                _alarmManager.OnReadOnlyModeChanged -= OnReadOnlyModeChanged;
                GlobalInternationalizationManager.Language.OnLanguageChanged -= OnLanguageChanged;
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. The grid shows four columns bound by DataPropertyName to Id, SN, Key
        /// and Value, and the Value column fills the remaining width. Text, sizes and positions
        /// come from the resource file through ApplyResources, and each designer button, the search
        /// button included, routes its click to Button_Click.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(UcAlarmTypeEdit));
            DataGridViewCellStyle dataGridViewCellStyle1 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle2 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle3 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle4 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle5 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle6 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle7 = new DataGridViewCellStyle();
            this.pnlHeader = new Panel();
            this.btnSearch = new Button();
            this.txtSearch = new TextBox();
            this.btnImport = new Button();
            this.btnExport = new Button();
            this.btnDelete = new Button();
            this.btnSave = new Button();
            this.dvData = new DataGridView();
            this.colId = new DataGridViewTextBoxColumn();
            this.colSN = new DataGridViewTextBoxColumn();
            this.colKey = new DataGridViewTextBoxColumn();
            this.colValue = new DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn1 = new DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn2 = new DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn3 = new DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn4 = new DataGridViewTextBoxColumn();
            this.pbLoading = new ProgressBar();
            this.pnlHeader.SuspendLayout();
            ((ISupportInitialize)(this.dvData)).BeginInit();
            this.SuspendLayout();
            // 
            // pnlHeader
            // 
            this.pnlHeader.Controls.Add(this.btnSearch);
            this.pnlHeader.Controls.Add(this.txtSearch);
            this.pnlHeader.Controls.Add(this.btnImport);
            this.pnlHeader.Controls.Add(this.btnExport);
            this.pnlHeader.Controls.Add(this.btnDelete);
            this.pnlHeader.Controls.Add(this.btnSave);
            resources.ApplyResources(this.pnlHeader, "pnlHeader");
            this.pnlHeader.Name = "pnlHeader";
            // 
            // btnSearch
            // 
            resources.ApplyResources(this.btnSearch, "btnSearch");
            this.btnSearch.Name = "btnSearch";
            this.btnSearch.UseVisualStyleBackColor = true;
            this.btnSearch.Click += new EventHandler(this.Button_Click);
            // 
            // txtSearch
            // 
            resources.ApplyResources(this.txtSearch, "txtSearch");
            this.txtSearch.Cursor = Cursors.IBeam;
            this.txtSearch.Name = "txtSearch";
            // 
            // btnImport
            // 
            resources.ApplyResources(this.btnImport, "btnImport");
            this.btnImport.Name = "btnImport";
            this.btnImport.UseVisualStyleBackColor = true;
            this.btnImport.Click += new EventHandler(this.Button_Click);
            // 
            // btnExport
            // 
            resources.ApplyResources(this.btnExport, "btnExport");
            this.btnExport.Name = "btnExport";
            this.btnExport.UseVisualStyleBackColor = true;
            this.btnExport.Click += new EventHandler(this.Button_Click);
            // 
            // btnDelete
            // 
            resources.ApplyResources(this.btnDelete, "btnDelete");
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.UseVisualStyleBackColor = true;
            this.btnDelete.Click += new EventHandler(this.Button_Click);
            // 
            // btnSave
            // 
            resources.ApplyResources(this.btnSave, "btnSave");
            this.btnSave.Name = "btnSave";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new EventHandler(this.Button_Click);
            // 
            // dvData
            // 
            this.dvData.AllowUserToDeleteRows = false;
            dataGridViewCellStyle1.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle1.BackColor = SystemColors.Control;
            dataGridViewCellStyle1.Font = new Font("宋体", 12F);
            dataGridViewCellStyle1.ForeColor = SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = DataGridViewTriState.True;
            this.dvData.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.dvData.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dvData.Columns.AddRange(new DataGridViewColumn[] {
            this.colId,
            this.colSN,
            this.colKey,
            this.colValue});
            resources.ApplyResources(this.dvData, "dvData");
            this.dvData.MultiSelect = false;
            this.dvData.Name = "dvData";
            this.dvData.RowHeadersVisible = false;
            this.dvData.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.dvData.RowTemplate.Height = 23;
            this.dvData.SelectionMode = DataGridViewSelectionMode.CellSelect;
            this.dvData.DataError += new DataGridViewDataErrorEventHandler(this.dvDataError);
            // 
            // colId
            // 
            this.colId.DataPropertyName = "Id";
            resources.ApplyResources(this.colId, "colId");
            this.colId.Name = "colId";
            // 
            // colSN
            // 
            this.colSN.DataPropertyName = "SN";
            dataGridViewCellStyle2.Alignment = DataGridViewContentAlignment.MiddleCenter;
            this.colSN.DefaultCellStyle = dataGridViewCellStyle2;
            resources.ApplyResources(this.colSN, "colSN");
            this.colSN.Name = "colSN";
            // 
            // colKey
            // 
            this.colKey.DataPropertyName = "Key";
            dataGridViewCellStyle3.Alignment = DataGridViewContentAlignment.MiddleRight;
            this.colKey.DefaultCellStyle = dataGridViewCellStyle3;
            resources.ApplyResources(this.colKey, "colKey");
            this.colKey.Name = "colKey";
            // 
            // colValue
            // 
            this.colValue.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            this.colValue.DataPropertyName = "Value";
            dataGridViewCellStyle4.Alignment = DataGridViewContentAlignment.MiddleLeft;
            this.colValue.DefaultCellStyle = dataGridViewCellStyle4;
            resources.ApplyResources(this.colValue, "colValue");
            this.colValue.Name = "colValue";
            // 
            // dataGridViewTextBoxColumn1
            // 
            this.dataGridViewTextBoxColumn1.DataPropertyName = "Id";
            resources.ApplyResources(this.dataGridViewTextBoxColumn1, "dataGridViewTextBoxColumn1");
            this.dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
            // 
            // dataGridViewTextBoxColumn2
            // 
            this.dataGridViewTextBoxColumn2.DataPropertyName = "SN";
            dataGridViewCellStyle5.Alignment = DataGridViewContentAlignment.MiddleCenter;
            this.dataGridViewTextBoxColumn2.DefaultCellStyle = dataGridViewCellStyle5;
            resources.ApplyResources(this.dataGridViewTextBoxColumn2, "dataGridViewTextBoxColumn2");
            this.dataGridViewTextBoxColumn2.Name = "dataGridViewTextBoxColumn2";
            // 
            // dataGridViewTextBoxColumn3
            // 
            this.dataGridViewTextBoxColumn3.DataPropertyName = "Key";
            dataGridViewCellStyle6.Alignment = DataGridViewContentAlignment.MiddleRight;
            this.dataGridViewTextBoxColumn3.DefaultCellStyle = dataGridViewCellStyle6;
            resources.ApplyResources(this.dataGridViewTextBoxColumn3, "dataGridViewTextBoxColumn3");
            this.dataGridViewTextBoxColumn3.Name = "dataGridViewTextBoxColumn3";
            // 
            // dataGridViewTextBoxColumn4
            // 
            this.dataGridViewTextBoxColumn4.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            this.dataGridViewTextBoxColumn4.DataPropertyName = "Value";
            dataGridViewCellStyle7.Alignment = DataGridViewContentAlignment.MiddleLeft;
            this.dataGridViewTextBoxColumn4.DefaultCellStyle = dataGridViewCellStyle7;
            resources.ApplyResources(this.dataGridViewTextBoxColumn4, "dataGridViewTextBoxColumn4");
            this.dataGridViewTextBoxColumn4.Name = "dataGridViewTextBoxColumn4";
            // 
            // pbLoading
            // 
            resources.ApplyResources(this.pbLoading, "pbLoading");
            this.pbLoading.Name = "pbLoading";
            this.pbLoading.Style = ProgressBarStyle.Marquee;
            // 
            // UcAlarmTypeEdit
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.pbLoading);
            this.Controls.Add(this.dvData);
            this.Controls.Add(this.pnlHeader);
            this.Name = "UcAlarmTypeEdit";
            this.Load += new EventHandler(this.UcAlarmTypeEdit_Load);
            this.pnlHeader.ResumeLayout(false);
            this.pnlHeader.PerformLayout();
            ((ISupportInitialize)(this.dvData)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
