/*
 * Shows alarm definitions in a grid bound through a BindingSource to the local _alarms list, which
 * LoadDataAsync refills from the alarm manager. Save, Delete and Import all go through
 * Button_Click, which runs the action and then reloads the list. Loading, saving and importing
 * each write the titles and descriptions in the current language as localized strings.
 * SetButtonStatus enables the four buttons again when visibility, read-only mode or the logged-in
 * user changes. Language handling starts at Load, and every subscription is removed on Dispose.
 * The nested combo cell converts between the shown name and the stored byte.
 */
using Garretor.Dispenser.Alarms.WinForm.Resources;
using Garretor.Dispenser.DataExchange;
using Garretor.Dispenser.Entities.Alarms;
using Garretor.Dispenser.Managers.Alarms;
using Garretor.Internationalization;
using Garretor.Logging;
using Garretor.User;
using Garretor.Windows;
using Garretor.Windows.Forms;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace Garretor.Dispenser.UI.UserControls.Alarms
{
    /// <summary>
    /// 报警设置：报警定义的列表、新增、修改、保存、删除和从 xlsx 导入
    /// </summary>
    public partial class UcAlarmEdit : ThemeUserControl
    {
        /// <summary>
        /// Resolved by the name "AlarmManager"; its read-only and alarm-type events are subscribed
        /// in the constructor and removed in UserControl_Disposed.
        /// </summary>
        private readonly IAlarmManager _alarmManager;
        private readonly IUserManager _userManager;
        private readonly ILogger _logger;
        /// <summary>
        /// The grid's backing list is cleared and refilled in place and never replaced, so
        /// bindingSource keeps pointing at it; ResetBindings must follow each refill for the grid
        /// to show it.
        /// </summary>
        private readonly List<AlarmEntity> _alarms = new List<AlarmEntity>();
        private readonly BindingSource bindingSource = new BindingSource();

        public UcAlarmEdit()
        {
            InitializeComponent();
            _logger = LoggerFactory.Instance.CreateLogger<UcAlarmEdit>();
            _alarmManager = GlobalManager.Instance.GetManager<IAlarmManager>("AlarmManager");
            _alarmManager.OnReadOnlyModeChanged += OnReadOnlyModeChanged;
            _alarmManager.AlarmTypeChanged += OnAlarmTypeChanged;
            _userManager = GlobalUserManager.Instance;
            _userManager.OnUserLoginChanged += OnUserChange;
            _userManager.OnUserLogoutChanged += OnUserChange;
            // Re-checks the buttons each time the control is shown or hidden, because the user or
            // mode may have changed while it was hidden.
            this.VisibleChanged += (s, e) => SetButtonStatus();
            this.Disposed += UserControl_Disposed;

            // Only the designer columns, each bound by DataPropertyName, are shown; no columns are
            // generated from AlarmEntity's properties.
            dvData.AutoGenerateColumns = false;
            bindingSource.DataSource = _alarms;
            dvData.DataSource = bindingSource;
        }

        private void UserControl_Disposed(object sender, EventArgs e)
        {
            // The language subscription is made in Load, not in the constructor, but it is removed
            // here with the others.
            GlobalInternationalizationManager.Language.OnLanguageChanged -= OnLanguageChanged;
            _alarmManager.OnReadOnlyModeChanged -= OnReadOnlyModeChanged;
            _alarmManager.AlarmTypeChanged -= OnAlarmTypeChanged;
            _userManager.OnUserLoginChanged -= OnUserChange;
            _userManager.OnUserLogoutChanged -= OnUserChange;
        }

        private void UcAlarmEdit_Load(object sender, EventArgs e)
        {
            // Order matters: the buttons are set first, then the current language is applied once,
            // which also sets the combo sources and loads the data, and only then are later
            // language changes subscribed.
            SetButtonStatus();
            OnLanguageChanged(this, GlobalInternationalizationManager.Language.GetCurrentLanguage());
            GlobalInternationalizationManager.Language.OnLanguageChanged += OnLanguageChanged;
        }

        /// <summary>
        /// 报警类型或级别不在下拉列表中的值不弹出错误框
        /// </summary>
        private void dvDataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            // Handling the event keeps the grid from showing its own error dialog; the message is
            // only logged at debug level.
            _logger.LogDebug(e.Exception?.Message);
        }

        public async Task LoadDataAsync()
        {
            try
            {
                var alarms = await _alarmManager.GetAllAlarms();
                // Like every grid and button update in this control, the list change goes through
                // ControlExtensions.Invoke.
                ControlExtensions.Invoke(this, () =>
                {
                    _alarms.Clear();
                    _alarms.AddRange(alarms);
                    bindingSource.ResetBindings(false);
                });
                // 本地语言字符串只存当前语言，加载时按当前语言补写，报警查询才能显示当前语言的标题
                CreateAllLocalString(alarms);
            }
            catch (Exception ex)
            {
                // A load failure is only logged and no message is shown; because of this,
                // Button_Click's catch does not see it.
                _logger.LogError(ex.Message + Environment.NewLine + ex.StackTrace);
            }
        }

        /// <summary>
        /// Any culture name other than "zh-CN" selects the EN title and description fields.
        /// </summary>
        private static bool IsChinese => GlobalInternationalizationManager.Language.GetCurrentLanguage().ToDesignedCultureInfoName() == "zh-CN";

        /// <summary>
        /// 报警查询按 "UcAlarmEdit"/"Title{Id}"、"Describe{Id}" 读取当前语言的标题和描述
        /// </summary>
        private void CreateAllLocalString(List<AlarmEntity> alarms)
        {
            // Read once so that every pair in the batch uses the same language. Example: alarm Id
            // 12 under zh-CN gives the key "Title12" with TitleCN and "Describe12" with
            // DescribeCN.
            bool isChinese = IsChinese;
            List<string[]> strings = new List<string[]>();
            foreach (var alarm in alarms)
            {
                strings.Add(new[] { "garretor.dispenser.alarms", "UcAlarmEdit", "Title" + alarm.Id, isChinese ? alarm.TitleCN : alarm.TitleEN });
                strings.Add(new[] { "garretor.dispenser.alarms", "UcAlarmEdit", "Describe" + alarm.Id, isChinese ? alarm.DescribeCN : alarm.DescribeEN });
            }
            GlobalInternationalizationManager.Language.SetBatch(strings);
        }

        private void SetComboSources()
        {
            // Level names come from AlarmResources, so they follow the AlarmResources.Culture that
            // OnLanguageChanged sets before calling this; the stored values stay 1 and 2.
            colType.DataSource = _alarmManager.AlarmType_KeyValuePairList;
            colALCD.DataSource = new List<KeyValuePair<string, byte>>
            {
                new KeyValuePair<string, byte>(AlarmResources.StrAlarmLevel_High, 1),
                new KeyValuePair<string, byte>(AlarmResources.StrAlarmLevel_Low, 2),
            };
        }

        /// <summary>
        /// 在表尾加一行新的报警定义（Id 为 0）。Mono 的 DataGridView 绑定数据源时表格自带的新行不可用，所以用按钮新增
        /// </summary>
        private void BtnAdd_Click(object sender, EventArgs e)
        {
            // AddNew on the currency manager appends a new AlarmEntity to _alarms and makes it the
            // current row.
            bindingSource.CurrencyManager.AddNew();
        }

        private async Task SaveAlarms()
        {
            // Ends the grid edit first, then the binding edit, so a cell still being typed in
            // reaches its entity before the list is copied.
            dvData.EndEdit();
            bindingSource.EndEdit();
            // ToList passes the manager a separate list, so the reload that Button_Click runs
            // afterwards, which clears _alarms, does not empty what was handed over.
            var alarms = _alarms.ToList();
            await _alarmManager.SaveAlarms(alarms);
            CreateAllLocalString(alarms);
            this.ShowMsg(AlarmResources.StrAlarmTypeEdit_SaveSuccess, AlarmResources.StrAlarmEdit_Tips,
                MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        private async Task DeleteAlarm()
        {
            // With no current row, or a row not bound to an AlarmEntity, nothing is deleted, but
            // Button_Click still reloads.
            if (!(dvData.CurrentRow?.DataBoundItem is AlarmEntity alarm))
            {
                return;
            }
            var title = IsChinese ? alarm.TitleCN : alarm.TitleEN;
            if (this.ShowMsg(string.Format(AlarmResources.StrAlarmEdit_DeleteConfirm, title), AlarmResources.StrAlarmEdit_Tips,
                MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                // Deletes by Id only; the row leaves the grid through the reload in Button_Click.
                await _alarmManager.DeleteAlarm(alarm.Id);
            }
        }

        /// <summary>
        /// xlsx 第一行为标题，每行一条报警定义，列依次为：报警类型值、程序号、子索引、级别（1 严重，2 次要）、
        /// 中文标题、英文标题、中文描述、英文描述、分类。导入替换全部报警定义
        /// </summary>
        private async Task ImportData()
        {
            OpenFileDialog fileDialog = new OpenFileDialog()
            {
                Title = AlarmResources.StrOpenFileDialog_Title,
                Filter = "xlsx|*.xlsx",
            };
            if (fileDialog.ShowDialog(this) != DialogResult.OK)
            {
                return;
            }
            try
            {
                // Reads sheet index 0; the first sheet row is taken as headers, so table row 0 is
                // the second sheet row. Example: cells 3, 100, 2, 1 give Type 3, PorgramNum 100,
                // SubIndex 2 and ALCD 1 (the high level). A non-number, a Type or ALCD over 255,
                // or a row with fewer than nine columns throws; the catch below then stops the
                // whole import before anything is sent.
                var table = ImportExportHelper.ImportFromExcel(fileDialog.FileName, 0);
                var list = new List<AlarmEntity>();
                foreach (DataRow row in table.Rows)
                {
                    list.Add(new AlarmEntity
                    {
                        Type = byte.Parse(row[0].ToString()),
                        PorgramNum = int.Parse(row[1].ToString()),
                        SubIndex = int.Parse(row[2].ToString()),
                        ALCD = byte.Parse(row[3].ToString()),
                        TitleCN = row[4].ToString(),
                        TitleEN = row[5].ToString(),
                        DescribeCN = row[6].ToString(),
                        DescribeEN = row[7].ToString(),
                        Category = row[8].ToString(),
                    });
                }
                // A sheet with only a header row, or with no header row, yields no rows; the stop
                // message is shown and the stored definitions stay as they were.
                if (list.Count == 0)
                {
                    this.ShowMsg(AlarmResources.StrImportExpMsg_ErrStop, AlarmResources.StrAlarmEdit_ErrorTips,
                        MessageBoxButtons.OK, MessageBoxIcon.Stop);
                    return;
                }
                await _alarmManager.ImportAlarms(list);
                CreateAllLocalString(list);
                this.ShowMsg(AlarmResources.StrImportMsg_Success1, AlarmResources.StrImportExpMsg_TipsTitle1,
                    MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            catch (Exception ex)
            {
                // Import errors are caught here instead of in Button_Click, so the list is still
                // reloaded after a failed import.
                _logger.LogError(ex.Message + Environment.NewLine + ex.StackTrace);
                this.ShowMsg(AlarmResources.StrAlarmEdit_ErrorTips + ":" + ex.Message,
                    AlarmResources.StrImportExpMsg_TipsTitle1, MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }
        }

        /// <summary>
        /// Shared by Save, Delete and Import (Add has its own handler). Being async void, it must
        /// catch its own exceptions, because nothing awaits it.
        /// </summary>
        private async void Button_Click(object sender, EventArgs e)
        {
            try
            {
                if (sender == btnSave)
                {
                    await SaveAlarms();
                }
                else if (sender == btnDelete)
                {
                    await DeleteAlarm();
                }
                else if (sender == btnImport)
                {
                    await ImportData();
                }
                // Runs after every branch, even a cancelled delete or import; it replaces _alarms
                // with the stored alarms, so edits that were not saved leave the grid.
                await LoadDataAsync();
            }
            catch (Exception ex)
            {
                // If the action throws, the reload above is skipped and the message is shown.
                _logger.LogError(ex.Message + Environment.NewLine + ex.StackTrace);
                this.ShowMsg(AlarmResources.StrAlarmEdit_ErrorTips + ":" + ex.Message, AlarmResources.StrAlarmEdit_Tips,
                    MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }
        }

        /// <summary>
        /// 单元格在建行时从列模板复制下拉数据源，所以换数据源后重建表格行（未保存的修改仍在列表中）
        /// </summary>
        private void OnAlarmTypeChanged(object sender, EventArgs e)
        {
            ControlExtensions.Invoke(this, () =>
            {
                colType.DataSource = _alarmManager.AlarmType_KeyValuePairList;
                bindingSource.ResetBindings(false);
            });
        }

        private void OnLanguageChanged(object sender, string e)
        {
            // Skipped until the control has a handle, since Invoke needs one; Load calls this once
            // the handle exists, so the current language is still applied.
            if (!IsHandleCreated || IsDisposed) return;
            AlarmResources.Culture = new CultureInfo(e.ToDesignedCultureInfoName());
            // The async lambda awaits LoadDataAsync, which catches and logs its own errors.
            ControlExtensions.Invoke(this, async () =>
            {
                this.SetLanguage(e);
                SetComboSources();
                await LoadDataAsync();
            });
        }

        private void OnReadOnlyModeChanged(bool isReadOnly)
        {
            SetButtonStatus();
        }

        private void OnUserChange(object sender, Garretor.User.Entities.User.UserInfo e)
        {
            SetButtonStatus();
        }

        /// <summary>
        /// 按钮只在非只读模式、且登录用户的角色与报警类型设置相同时可用
        /// </summary>
        private void SetButtonStatus()
        {
            bool isUsable = false;
            // With read-only mode on or no user logged in, all four buttons are disabled without
            // asking for the role.
            if (!_alarmManager.IsReadOnlyMode && _userManager.CurrentUserInfo != null)
            {
                isUsable = UcAlarmTypeEdit.GetEditAuthorityByRole(_userManager.CurrentUserInfo.Role);
            }
            ControlExtensions.Invoke(this, () =>
            {
                btnAdd.Enabled = isUsable;
                btnSave.Enabled = isUsable;
                btnDelete.Enabled = isUsable;
                btnImport.Enabled = isUsable;
            });
        }

        /// <summary>
        /// 数据源为 KeyValuePair（名称, 值）的下拉单元格：显示名称，提交值。
        /// Mono 的 DataGridViewComboBoxCell 不按 DisplayMember/ValueMember 转换，会把显示的名称直接转换成值
        /// </summary>
        private class KeyValueComboBoxCell : DataGridViewComboBoxCell
        {
            /// <summary>
            /// Empty when DataSource is not a sequence of KeyValuePair&lt;string, byte&gt;; both
            /// overrides then fall back.
            /// </summary>
            private IEnumerable<KeyValuePair<string, byte>> Pairs => DataSource as IEnumerable<KeyValuePair<string, byte>> ?? new KeyValuePair<string, byte>[0];

            protected override object GetFormattedValue(object value, int rowIndex, ref DataGridViewCellStyle cellStyle,
                TypeConverter valueTypeConverter, TypeConverter formattedValueTypeConverter, DataGridViewDataErrorContexts context)
            {
                // Example with (High, 1) and (Low, 2): a byte 1 shows "High", an unlisted 5 shows
                // "5", and null shows an empty string. Equals compares the boxed values, so only a
                // byte value matches; an int 1 would show as "1".
                return Pairs.Where(x => Equals(x.Value, value)).Select(x => x.Key).FirstOrDefault() ?? value?.ToString() ?? string.Empty;
            }

            public override object ParseFormattedValue(object formattedValue, DataGridViewCellStyle cellStyle,
                TypeConverter formattedValueTypeConverter, TypeConverter valueTypeConverter)
            {
                // Example: "Low" returns (byte)2 boxed as object, which is not null even for a
                // value of 0, so the ?? only takes over for a text that is not in the list.
                return Pairs.Where(x => x.Key == formattedValue as string).Select(x => (object)x.Value).FirstOrDefault()
                    ?? base.ParseFormattedValue(formattedValue, cellStyle, formattedValueTypeConverter, valueTypeConverter);
            }
        }
    }
}
