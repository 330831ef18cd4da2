/*
 * Shows a paged, filterable history of alarm log records in a grid, and lets the user search,
 * export to Excel, delete every record and open two statistics windows. A query predicate is built
 * from the two date pickers, three combo boxes (each with a blank entry of value -1 meaning "no
 * filter") and a title text filter. It runs through the alarm manager on a pool thread, is mapped
 * to AlarmLogModel rows, and is pushed into a binding list on the UI thread. A UcPage pager shares
 * its page model with this control and calls LoadDataListAsync when the page changes. Handlers for
 * entry changes, alarm types, read-only mode, user login/logout and language are added in the
 * constructor or on load and removed on dispose. Delete and export buttons are enabled only
 * outside read-only mode for editing roles.
 */
using Garretor.Dispenser.Alarms;
using Garretor.Dispenser.DataExchange;
using Garretor.Dispenser.Enums;
using Garretor.Dispenser.Managers;
using Garretor.Dispenser.Managers.Alarms;
using Garretor.Dispenser.Entities.Alarms;
using Garretor.Dispenser.UI.UserControls.Pages;
using Garretor.Extensions.Windows.Forms;
using Garretor.Internationalization;
using Garretor.Logging;
using Garretor.Repositories;
using Garretor.Windows;
using Garretor.Windows.Forms;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Garretor.User.Enums;
using Resources = Garretor.Dispenser.Alarms.WinForm.Resources;

namespace Garretor.Dispenser.UI.UserControls.Alarms
{
    /// <summary>
    /// 报警查询
    /// </summary>
    public partial class UcAlarmHistory : ThemeUserControl
    {
        /// <summary>
        /// Created in the Load handler, so it is still null before the first load and in design
        /// mode; uses elsewhere go through the null-conditional operator.
        /// </summary>
        private ILogger _logger;
        private readonly IAlarmManager _alarmManager;
        /// <summary>
        /// Win32 SendMessage, used here only to send EM_SETCUEBANNER to the filter text box.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        private static extern int SendMessage(IntPtr hWnd, int msg, int wParam, [MarshalAs(UnmanagedType.LPWStr)] string lParam);
        /// <summary>
        /// Edit-control message that sets the grey hint text shown while a text box is empty. It is
        /// sent after load and again after every language change, so the hint follows the current
        /// language.
        /// </summary>
        private const int EM_SETCUEBANNER = 0x1501;
        /// <summary>
        /// Backing list bound to DgvMain. It holds only the rows of the current page; LoadDataAsync
        /// clears and refills it on the UI thread, and export checks it only for emptiness.
        /// </summary>
        private readonly SortableBindingList<AlarmLogModel> _dataList;
        /// <summary>
        /// The same object the pager exposes, so page index, page size, total count and
        /// previous-row count written here or by the pager are seen by both.
        /// </summary>
        private readonly Garretor.Dispenser.Entities.Pages.PageModel _pageModel;
        private readonly UcPage _ucPage;
        /// <summary>
        /// Kept so that a second click re-activates the open report window instead of opening
        /// another; a new one is created once the old one is disposed.
        /// </summary>
        private Forms.Alarms.FrmAlarmReport frmAlarmReport = null;
        /// <summary>
        /// Same reuse rule as frmAlarmReport: one statistics window at a time, recreated after it
        /// is disposed.
        /// </summary>
        private Forms.Alarms.FrmAlarmStatistics frmAlarmStatistics = null;

        public UcAlarmHistory()
        {
            InitializeComponent();
            // In design mode the constructor stops after building the controls, so the manager
            // fields, the data list, the pager and all event hooks are left unset.
            if (AlarmInstance.IsParentDesignMode())
                return;

            _alarmManager = GlobalManager.Instance.GetManager<IAlarmManager>("AlarmManager");

            _alarmManager.OnReadOnlyModeChanged += OnReadOnlyModeChanged;

            // Every visibility change re-evaluates whether delete and export are allowed, since
            // login state or read-only mode may have changed while the control was hidden.
            this.VisibleChanged += (s, e) =>
              {
                  SetButtonStatus();
              };

            _dataList = new SortableBindingList<AlarmLogModel>();
            tlpHeader.SetDoubleBuffered(true);

            this.Load += UcAlarm_Load;

            // The pager is given LoadDataListAsync as its load callback, so a page change always
            // rebuilds the filter from the current control values before querying.
            _ucPage = new UcPage(LoadDataListAsync)
            {
                Dock = DockStyle.Fill
            };
            _pageModel = _ucPage.PageModel;
            panelFooter.Controls.Add(_ucPage);

            // Login and logout can be raised before this control has a window handle; OnUserChange
            // checks IsHandleCreated before touching the buttons.
            _userManager = User.GlobalUserManager.Instance;
            _userManager.OnUserLoginChanged += OnUserChange;
            _userManager.OnUserLogoutChanged += OnUserChange;
            this.Disposed += UserControl_Disposed;
        }

        private void UserControl_Disposed(object sender, EventArgs e)
        {
            // The hooks are never added in design mode, so there is nothing to remove then.
            if (!DesignMode)
            {
                // Any failure while detaching, such as a manager field left null by the early
                // constructor return, is swallowed so disposal continues.
                try
                {
                    GlobalInternationalizationManager.Language.OnLanguageChanged -= OnLanguageChanged;
                    // The managers live on, so every handler they hold is removed with the screen.
                    _alarmManager.OnReadOnlyModeChanged -= OnReadOnlyModeChanged;
                    _alarmManager.AlarmTypeChanged -= WhenAlarmTypeChanged;
                    _alarmManager.UnsubscribeAlarmEntryUpdated(RefreshData);
                    _alarmManager.UnsubscribeAlarmEntryDeleted(RefreshData);
                    _alarmManager.UnsubscribeAlarmEntryImported(RefreshData);
                    _userManager.OnUserLoginChanged -= OnUserChange;
                    _userManager.OnUserLogoutChanged -= OnUserChange;
                }
                catch { }
            }
        }

        /// <summary>
        /// 窗体的LOAD事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private async void UcAlarm_Load(object sender, EventArgs e)
        {
            if (AlarmInstance.IsParentDesignMode())
                return;

            if (!DesignMode)
            {
                try
                {
                    // 初始化日志
                    _logger = LoggerFactory.Instance.CreateLogger<UcAlarmHistory>();
                    // Pressing Enter anywhere on the hosting form triggers the search button.
                    this.FindForm().AcceptButton = BtnSearch;

                    DgvMain.SetDoubleBuffered(true);
                    DgvMain.AllowUserToAddRows = false;
                    // With automatic columns off, only the designer's columns appear, each filled
                    // by its DataPropertyName from AlarmLogModel.
                    DgvMain.AutoGenerateColumns = false;
                    DgvMain.DataSource = _dataList;

                    // 输入起始时间范围，开始时间精确到日的0点0分0秒
                    dtpStartTime.Value = DateTime.Parse(DateTime.Now.ToShortDateString());
                    // Example: at 15:30 the start becomes that day at 00:00:00 (the short date
                    // string parsed back) and the end the next day at 00:00:00. That is exactly
                    // one day, which BtnSearch accepts without the long-range prompt.
                    dtpEndTime.Value = dtpStartTime.Value.AddDays(1);

                    // 报警状态
                    CbbAlarmStatus.DisplayMember = "Key";
                    CbbAlarmStatus.ValueMember = "Value";
                    // The blank entry with value -1 means "any status"; the query code adds a
                    // status condition only for values of 0 or more.
                    List<KeyValuePair<string, int>> numList = new List<KeyValuePair<string, int>>{
                        new KeyValuePair<string, int>(string.Empty, -1)
                        , new KeyValuePair<string, int>(Resources.AlarmResources.StrAlarmHis_Alarm, (int)AlarmStatus.Alarm)
                        , new KeyValuePair<string, int>(Resources.AlarmResources.StrAlarmHis_Reset, (int)AlarmStatus.Reset)
                    };
                    CbbAlarmStatus.DataSource = numList;

                    // 报警级别
                    CbbAlarmLevel.DisplayMember = "Key";
                    CbbAlarmLevel.ValueMember = "Value";
                    // Values 1 and 2 are compared directly with the log's ALCD byte; ALCD 1 also
                    // picks the "high" display text and the serious row color.
                    List<KeyValuePair<string, int>> levelList = new List<KeyValuePair<string, int>>
                    {
                        new KeyValuePair<string, int>(string.Empty, -1)
                        ,new KeyValuePair<string, int>(Resources.AlarmResources.StrAlarmLevel_High, 1)
                        ,new KeyValuePair<string, int>(Resources.AlarmResources.StrAlarmLevel_Low, 2)
                    };
                    CbbAlarmLevel.DataSource = levelList;

                    // 报警类型
                    ResetAlarmTypeComboBox();

                    // These members stay set when later rebinds replace the data source.
                    CbbAlarmType.DisplayMember = "Key";
                    CbbAlarmType.ValueMember = "Value";

                    // Alarm type changes rebuild the type list. The entry update, delete and
                    // import subscriptions below are added only after the first load, and each one
                    // triggers a full reload of the current page.
                    _alarmManager.AlarmTypeChanged += WhenAlarmTypeChanged;

                    await LoadDataListAsync();

                    _alarmManager.SubscribeAlarmEntryUpdated(RefreshData);
                    _alarmManager.SubscribeAlarmEntryDeleted(RefreshData);
                    _alarmManager.SubscribeAlarmEntryImported(RefreshData);

                    SendMessage(TxtFilter.Handle, EM_SETCUEBANNER, 0, Resources.AlarmResources.StrAlarmEdit_HintText);
                    SetButtonStatus();
                    // Applies the current language once right away, which also reloads the data a
                    // second time. Later changes arrive through the subscription on the next line.
                    OnLanguageChanged(this, GlobalInternationalizationManager.Language.GetCurrentLanguage());
                    GlobalInternationalizationManager.Language.OnLanguageChanged += OnLanguageChanged;
                }
                catch (Exception ex)
                {
                    // A failure anywhere above is only logged, leaving the control partly
                    // initialised; for example, no later subscriptions are made.
                    System.Diagnostics.Debug.WriteLine(ex.Message + Environment.NewLine + ex.StackTrace);
                    _logger?.LogError(ex.Message + Environment.NewLine + ex.StackTrace);
                }
            }
        }

        private void WhenAlarmTypeChanged(object? sender, EventArgs e)
        {
            ResetAlarmTypeComboBox();
        }

        private void OnReadOnlyModeChanged(bool isReadOnly)
        {
            SetButtonStatus();
        }

        /// <summary>
        /// Entry events may arrive on another thread, so the reload is queued to the UI thread,
        /// where LoadDataListAsync reads the filter controls. The reload is not awaited, and
        /// BeginInvoke needs the control's handle to exist.
        /// </summary>
        private void RefreshData() => this.BeginInvoke(async () => await LoadDataListAsync());

        /// <summary>
        /// Builds a fresh list for each call: the blank -1 entry followed by the manager's current
        /// name/value pairs. It runs on load and whenever the manager raises AlarmTypeChanged.
        /// </summary>
        private void ResetAlarmTypeComboBox()
        {
            List<KeyValuePair<string, int>> typeList = new List<KeyValuePair<string, int>>
            {
                new KeyValuePair<string, int>(string.Empty, -1)
            };
            _alarmManager.AlarmType_KeyValuePairList.ForEach(x => typeList.Add(new KeyValuePair<string, int>(x.Key, x.Value)));
            CbbAlarmType.DataSource = typeList;
        }

        /// <summary>
        /// 加载分页数据
        /// </summary>
        /// <returns></returns>
        public async Task LoadDataListAsync()
        {
            try
            {
                // Both pickers are read through the Gregorian helper. An inverted range shows an
                // error and returns without touching the grid or the pager.
                DateTime startTime = DateTimePickerHelper.GetGregorianValue(dtpStartTime);
                DateTime endTime = DateTimePickerHelper.GetGregorianValue(dtpEndTime);
                if (startTime > endTime)
                {
                    this.ShowMsg(Resources.AlarmResources.StrAlarmHis_QueryErrorInfo, Resources.AlarmResources.StrAlarmEdit_ErrorTips, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    return;
                }

                // The thread's cultures are saved here, switched to en-US with a Gregorian
                // calendar while the query is built and started, and restored in the finally
                // block.
                CultureInfo currentCulture = Thread.CurrentThread.CurrentCulture;
                CultureInfo currentUICulture = Thread.CurrentThread.CurrentUICulture;
                try
                {
                    var gregorianCulture = new CultureInfo("en-US");
                    gregorianCulture.DateTimeFormat.Calendar = new GregorianCalendar();
                    Thread.CurrentThread.CurrentCulture = gregorianCulture;
                    Thread.CurrentThread.CurrentUICulture = gregorianCulture;

                    // where条件
                    Expression<Func<AlarmLogEntity, bool>> predicate = w => w.CreationTime >= startTime && w.CreationTime <= endTime;

                    // Example: with "high" selected, SelectedValue is 1, which passes the >= 0
                    // test and is compared as the byte 1 against ALCD. The blank entry (-1) adds
                    // no level condition.
                    var level = Convert.ToInt32(CbbAlarmLevel.SelectedValue);
                    if (level >= 0)
                    {
                        var alarmLevel = Convert.ToByte(CbbAlarmLevel.SelectedValue);
                        // Each And call narrows the predicate, so all chosen filters must match
                        // together.
                        predicate = predicate.And(w => w.ALCD == alarmLevel);
                    }

                    var statusValue = Convert.ToInt32(CbbAlarmStatus.SelectedValue);
                    if (statusValue >= 0)
                    {
                        AlarmStatus status = (AlarmStatus)CbbAlarmStatus.SelectedValue;
                        predicate = predicate.And(w => w.Status.Equals(status));
                    }

                    var typeValue = Convert.ToInt32(CbbAlarmType.SelectedValue);
                    if (typeValue >= 0)
                    {
                        var alarmType = Convert.ToByte(CbbAlarmType.SelectedValue);
                        predicate = predicate.And(w => w.Type.Equals(alarmType));
                    }

                    // The text is read here, on the UI thread, as the query runs on a pool thread.
                    var filterText = TxtFilter.Text;
                    if (!filterText.IsNullOrWhiteSpace())
                    {
                        // Only the stored TitleCN text is searched, not the localized title that
                        // GetLocalString may show in the grid.
                        predicate = predicate.And(w => w.TitleCN.Contains(filterText));
                    }

                    // The query runs on the thread pool with a wait cursor. ContinueWith restores
                    // the default cursor whatever the outcome, and LoadDataAsync catches its own
                    // errors.
                    await Task.Run(async () =>
                    {
                        SetCursor(Cursors.WaitCursor);
                        await LoadDataAsync(predicate).ContinueWith(x => SetCursor(Cursors.Default));
                    }).ConfigureAwait(false);
                }
                finally
                {
                    Thread.CurrentThread.CurrentCulture = currentCulture;
                    Thread.CurrentThread.CurrentUICulture = currentUICulture;
                }
            }
            catch (Exception ex)
            {
                // Errors from predicate building, such as a SelectedValue that Convert cannot turn
                // into a number, end here and are only logged.
                System.Diagnostics.Debug.WriteLine(ex.Message + Environment.NewLine + ex.StackTrace);
                _logger?.LogError(ex.Message + Environment.NewLine + ex.StackTrace);
            }
        }

        /// <summary>
        /// 按条件加载分页数据
        /// </summary>
        /// <param name="predicate"></param>
        /// <returns></returns>
        public async Task LoadDataAsync(Expression<Func<AlarmLogEntity, bool>> predicate)
        {
            try
            {
                // The page index and size come from the shared page model, and results are ordered
                // newest first. Item2 is the total match count that the pager uses for its page
                // buttons.
                var listAndCount = await _alarmManager.GetListAndCountAsync(predicate,
                    o => o.OrderByDescending(r => r.CreationTime), _pageModel.PageIndex, _pageModel.PageSize);
                List<AlarmLogEntity> dataList = listAndCount.Item1;
                _pageModel.DataTotalCount = listAndCount.Item2;
                // Sorts the returned page newest first again in memory before rows are numbered.
                dataList.Sort((a, b) => b.CreationTime.Value.CompareTo(a.CreationTime));

                var types = _alarmManager.AlarmType_KeyValuePairList;
                // RowNum is PreviousCount plus the position in the page, so with PreviousCount 20
                // the rows show 20, 21 and so on. First throws if a log's type is missing from the
                // type list, which drops the whole page and logs the error. Title and Describe
                // each do a per-row lookup through GetLocalString. Cost is the reset time minus
                // the creation time; for example, 10:00:00.000 to 10:00:05.250 shows as
                // 00:00:05.250 in the grid's format.
                List<AlarmLogModel> logList = dataList.Select((m, i) => new AlarmLogModel
                {
                    RowNum = _pageModel.PreviousCount + i,//行号
                    PorgramNum = m.PorgramNum,
                    Type = types.First(q => q.Value == m.Type).Key,
                    SubIndex = m.SubIndex,
                    AlarmId = m.AlarmId,
                    UnitId = m.UnitId,
                    Status = m.Status, // 报警或复位
                    StatusString = m.Status == AlarmStatus.Alarm ? Resources.AlarmResources.StrAlarmHis_Alarm : Resources.AlarmResources.StrAlarmHis_Reset,
                    Level = m.ALCD == 1 ? Resources.AlarmResources.StrAlarmLevel_High : Resources.AlarmResources.StrAlarmLevel_Low,
                    Title = GetLocalString(m, "Title", m.TitleCN),
                    Describe = GetLocalString(m, "Describe", m.DescribeCN),
                    CreationTime = m.CreationTime,
                    ResetTime = m.ResetTime,
                    Cost = m.ResetTime - m.CreationTime
                }).ToList();

                // The grid update is queued to the UI thread. Clear followed by InsertRange
                // replaces all rows with the new page at once.
                DgvMain.BeginInvoke(() =>
                {
                    _dataList.Clear();
                    _dataList.InsertRange(0, logList);
                    DgvMain.Refresh();
                });

                // Pager buttons are refreshed after DataTotalCount has been set above, so they
                // reflect the new total.
                await _ucPage.SetButtonEnable();
            }
            catch (Exception ex)
            {
                System.Diagnostics.Debug.WriteLine(ex.Message);
                Console.WriteLine(ex.Message);
                _logger?.LogError(ex.Message + Environment.NewLine + ex.StackTrace);
            }
        }

        /// <summary>
        /// 查询按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private async void BtnSearch_Click(object sender, EventArgs e)
        {
            // The raw picker values are checked here; LoadDataListAsync checks the range again
            // using the Gregorian values.
            if (dtpStartTime.Value > dtpEndTime.Value)
            {
                this.ShowMsg(Resources.AlarmResources.StrAlarmHis_QueryErrorInfo, Resources.AlarmResources.StrAlarmEdit_ErrorTips, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return;
            }

            // Example: a span of one day and one minute asks for confirmation, while exactly one
            // day (the default) does not.
            if ((dtpEndTime.Value - dtpStartTime.Value).TotalDays > 1)
            {
                var result = this.ShowMsg(Resources.AlarmResources.StrAlarmHis_QueryTooLong, Resources.AlarmResources.StrAlarmEdit_ErrorTips, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if (result != DialogResult.Yes)
                {
                    return;
                }
            }

            // A new search always starts at page 1. The button stays disabled until the load
            // finishes, and the finally block re-enables it even if the load throws.
            try
            {
                BtnSearch.Enabled = false;
                _pageModel.PageIndex = 1;
                await LoadDataListAsync();
            }
            finally
            {
                BtnSearch.Enabled = true;
            }
        }

        /// <summary>
        /// 导出按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private async void BtnExport_Click(object sender, EventArgs e)
        {
            try
            {
                // At least one row must be on the current page, but the file is filled by a new
                // query over all matching records, not from the grid.
                if (_dataList.Count <= 0)
                {
                    this.ShowMsg(Resources.AlarmResources.StrAlarmHis_ExportErrorInfo, Resources.AlarmResources.StrAlarmEdit_ErrorTips, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    return;
                }

                using var saveFileDialog = new SaveFileDialog();
                saveFileDialog.Title = Resources.AlarmResources.StrSaveFileDialog_Title;
                // Produces a name such as the localized prefix followed by _yyyyMMddHHmmss.xlsx,
                // using the local time when the dialog opens.
                saveFileDialog.FileName = string.Format("{0}_{1:yyyyMMddHHmmss}.xlsx", Resources.AlarmResources.StrExport_FileName_AlmHis, DateTime.Now);
                saveFileDialog.DefaultExt = "xlsx";
                saveFileDialog.Filter = string.Format("xlsx {0}(*.xlsx)|*.xlsx", Resources.AlarmResources.StrImport_File);

                if (saveFileDialog.ShowDialog() != DialogResult.OK)
                {
                    return;
                }
                var filePath = saveFileDialog.FileName;

                // Search stays disabled and the marquee bar stays visible until the continuation
                // below, or the catch block, restores them.
                BtnSearch.Enabled = false;
                pbLoading.Visible = true;
                // where条件
                // The controls are read here, on the UI thread, as the query runs on a pool thread.
                DateTime startTime = dtpStartTime.Value, endTime = dtpEndTime.Value;
                var filterText = TxtFilter.Text;
                // Same filters as LoadDataListAsync, but built from the raw picker values and
                // without switching the thread culture.
                Expression<Func<AlarmLogEntity, bool>> predicate = w => w.CreationTime >= startTime && w.CreationTime <= endTime;

                var level = Convert.ToInt32(CbbAlarmLevel.SelectedValue);
                if (level >= 0)
                {
                    var alarmLevel = Convert.ToByte(CbbAlarmLevel.SelectedValue);
                    predicate = predicate.And(w => w.ALCD == alarmLevel);
                }

                var statusValue = Convert.ToInt32(CbbAlarmStatus.SelectedValue);
                if (statusValue >= 0)
                {
                    AlarmStatus status = (AlarmStatus)CbbAlarmStatus.SelectedValue;
                    predicate = predicate.And(w => w.Status.Equals(status));
                }

                var typeValue = Convert.ToInt32(CbbAlarmType.SelectedValue);
                if (typeValue >= 0)
                {
                    var alarmType = Convert.ToByte(CbbAlarmType.SelectedValue);
                    predicate = predicate.And(w => w.Type.Equals(alarmType));
                }

                if (!filterText.IsNullOrWhiteSpace())
                {
                    predicate = predicate.And(w => w.TitleCN.Contains(filterText));
                }

                // Captured on the UI thread before the task starts. Its indexer throws for a log
                // type it does not contain, which faults the task and leads to the error message.
                var dicAlarmType = _alarmManager.AlarmType_Value2LocalName;

                // Not awaited, so the click handler returns at once. Completion and failure are
                // reported only through the continuation.
                Task.Run(async () =>
                 {
                     // Passes 0 and 65535 as the paging arguments instead of the current page, so
                     // the export covers the matching records rather than just the visible page.
                     var listAndCount = await _alarmManager.GetListAndCountAsync(predicate,
                          o => o.OrderByDescending(r => r.CreationTime), 0, 65535);
                     List<AlarmLogEntity> dataList = listAndCount.Item1;

                     // Rows are numbered from 1. Title and Describe use keys formed from "Title"
                     // or "Describe" plus the log's AlarmId, falling back to the stored Chinese
                     // text. StatusString is not filled here.
                     List<AlarmLogModel> logList = dataList.Select((m, i) => new AlarmLogModel
                     {
                         RowNum = 1 + i,//行号
                         PorgramNum = m.PorgramNum,
                         Type = dicAlarmType[m.Type],
                         SubIndex = m.SubIndex,
                         AlarmId = m.AlarmId,
                         UnitId = m.UnitId,
                         Status = m.Status, // 报警或复位
                         Level = m.ALCD == 1 ? Resources.AlarmResources.StrAlarmLevel_High : Resources.AlarmResources.StrAlarmLevel_Low,
                         Title = _alarmManager.GetLocalString("UcAlarmEdit", "Title" + m.AlarmId.ToString(), m.TitleCN),
                         Describe = _alarmManager.GetLocalString("UcAlarmEdit", "Describe" + m.AlarmId.ToString(), m.DescribeCN),
                         CreationTime = m.CreationTime,
                         ResetTime = m.ResetTime,
                         Cost = m.ResetTime - m.CreationTime
                     }).ToList();

                     // Pairs each numeric key with a localized header text for the helper, and
                     // writes the rows to the chosen path under the localized sheet name.
                     ImportExportHelper.ExportToExcelByStream(logList, new Dictionary<int, string>
                     {
                         { 0,  Resources.AlarmResources.StrAlarmHis_ExportCol0},
                         { 3,  Resources.AlarmResources.StrAlarmHis_ExportCol3},
                         { 8,  Resources.AlarmResources.StrAlarmHis_ExportCol7},
                         { 9,  Resources.AlarmResources.StrAlarmHis_ExportCol8},
                         { 10, Resources.AlarmResources.StrAlarmHis_ExportCol9},
                         { 1,  Resources.AlarmResources.StrAlarmHis_ExportCol1},
                         { 5,  Resources.AlarmResources.StrAlarmHis_ExportCol4},
                         { 6,  Resources.AlarmResources.StrAlarmHis_ExportCol5},
                         { 12, Resources.AlarmResources.StrAlarmHis_ExportCol11},
                         { 13, Resources.AlarmResources.StrAlarmHis_ExportCol12},
                         { 14, Resources.AlarmResources.StrAlarmHis_ExportCol13}
                     },
                 filePath, Resources.AlarmResources.StrImport_SheetName);
                 }).ContinueWith(task =>
                 {
                     // The continuation runs off the UI thread, so the controls are restored
                     // through BeginInvoke. A faulted task shows the innermost exception's message
                     // inside the export error text.
                     this.BeginInvoke(() =>
                     {
                         BtnSearch.Enabled = true;
                         pbLoading.Visible = false;

                         if (task.IsFaulted)
                         {
                             var error = task.Exception?.GetBaseException();
                             _logger?.LogError(error?.Message + Environment.NewLine + error?.StackTrace);
                             this.ShowMsg(string.Format(Resources.AlarmResources.StrAlarmHis_ExportErrorInfo, error?.Message),
                                 Resources.AlarmResources.StrAlarmEdit_ErrorTips, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                             return;
                         }

                         this.ShowMsg(Resources.AlarmResources.StrAlarmHis_ExportSuccess,
                             Resources.AlarmResources.StrAlarmEdit_Tips, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                     });
                 });
            }
            catch (Exception ex)
            {
                // Reached only by failures before the task starts, such as the dialog or predicate
                // building, so the UI state is restored here as well.
                System.Diagnostics.Debug.WriteLine(ex.Message + Environment.NewLine + ex.StackTrace);
                _logger?.LogError(ex.Message + Environment.NewLine + ex.StackTrace);

                BtnSearch.Enabled = true;
                pbLoading.Visible = false;

                this.ShowMsg(string.Format(Resources.AlarmResources.StrAlarmHis_ExportErrorInfo, ex.Message),
                          Resources.AlarmResources.StrAlarmEdit_ErrorTips, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        /// <summary>
        /// 删除按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private async void BtnDeleteAll_Click(object sender, EventArgs e)
        {
            // Refuses when nobody is logged in. The role check relies on RoleType ordering: any
            // role ordered below DebugEngineer is refused. Otherwise the user must confirm.
            if (_userManager.CurrentUserInfo == null)
            {
                this.ShowMsg(Resources.AlarmResources.StrAlarmHis_NotLoginError, Resources.AlarmResources.StrAlarmEdit_ErrorTips, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            else if (_userManager.CurrentUserInfo.Role < RoleType.DebugEngineer)
            {
                this.ShowMsg(Resources.AlarmResources.StrAlarmHis_AuthorityError, Resources.AlarmResources.StrAlarmEdit_ErrorTips, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            else
            {
                var result = this.ShowMsg(Resources.AlarmResources.StrAlarmHis_DeleteAll, Resources.AlarmResources.StrAlarmHis_DeleteAllTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if (result == DialogResult.Yes)
                {
                    try
                    {
                        // All stored alarm logs are deleted, not just those matching the current
                        // filter; the list is then reloaded from the first page with the same filters.
                        await _alarmManager.DeleteAllAlarmLogs();
                        _pageModel.PageIndex = 1;
                        await LoadDataListAsync();
                    }
                    catch (Exception ex)
                    {
                        System.Diagnostics.Debug.WriteLine(ex.Message + Environment.NewLine + ex.StackTrace);
                        _logger?.LogError(ex.Message + Environment.NewLine + ex.StackTrace);
                    }
                }
            }

        }

        /// <summary>
        /// Only forwards the read-only flag held by the alarm manager; this control keeps no copy
        /// of it.
        /// </summary>
        [System.Obsolete]
        public bool IsReadOnlyMode
        {
            get
            {
                return _alarmManager.IsReadOnlyMode;
            }
        }

        /// <summary>
        /// Sets the flag on the alarm manager; button state here is updated through the
        /// OnReadOnlyModeChanged handler, if the manager raises it.
        /// </summary>
        [System.Obsolete]
        public void SetReadOnlyMode(bool isReadOnly = true)
        {
            _alarmManager.SetReadOnlyMode(isReadOnly);
        }

        /// <summary>
        /// 重绘表格前的操作
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DgvMain_RowPrePaint(object sender, DataGridViewRowPrePaintEventArgs e)
        {
            if (AlarmInstance.IsParentDesignMode())
                return;

            try
            {
                // Guards against an empty grid and against rows with no bound item before casting
                // the row's item.
                if (e.RowIndex >= 0 && DgvMain != null && DgvMain.Rows != null && DgvMain.Rows.Count > 0 && DgvMain.Rows[e.RowIndex] != null && DgvMain.Rows[e.RowIndex].DataBoundItem != null)
                {
                    var alarmModel = (AlarmLogModel?)DgvMain.Rows[e.RowIndex].DataBoundItem;
                    if (alarmModel != null)
                    {
                        var curRow = DgvMain.Rows[e.RowIndex];

                        // The Level text is compared with the current localized "high" string. The
                        // data is reloaded after every language change, so both come from the same
                        // language.
                        if (!string.IsNullOrEmpty(alarmModel.Level) && alarmModel.Level == Resources.AlarmResources.StrAlarmLevel_High)
                        {
                            curRow.DefaultCellStyle.ForeColor = SeriousAlarmColor;
                        }
                        else
                        {
                            // Every other row, including "low" and any unmatched text, gets the
                            // secondary color.
                            curRow.DefaultCellStyle.ForeColor = SecondaryAlarmColor;
                        }
                    }
                }
            }
            catch (Exception E)
            {
                System.Diagnostics.Debug.WriteLine(E.Message + Environment.NewLine + E.StackTrace);
                _logger?.LogError(E.Message + Environment.NewLine + E.StackTrace);
            }
        }

        /// <summary>
        /// 报警统计
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void StatisticsButton_Click(object sender, EventArgs e)
        {
            try
            {
                if (frmAlarmStatistics == null || frmAlarmStatistics.IsDisposed)
                {
                    DateTime start = dtpStartTime.Value;
                    DateTime end = dtpEndTime.Value;
                    // Example: start 10:00 and end 08:00 are swapped to 08:00 to 10:00. The range
                    // is applied only when a new window is created; a reused window keeps its
                    // first range.
                    if (start > end)
                    {
                        (start, end) = (end, start);
                    }

                    frmAlarmStatistics = new Forms.Alarms.FrmAlarmStatistics()
                    {
                        StartTime = start,
                        EndTime = end,
                        SecondaryAlarmColor = SecondaryAlarmColor,
                        SeriousAlarmColor = SeriousAlarmColor
                    };
                    frmAlarmStatistics.Show(this);
                }
                else
                {
                    frmAlarmStatistics.WindowState = FormWindowState.Normal;
                    frmAlarmStatistics.Activate();
                }
            }
            catch (Exception E)
            {
                System.Diagnostics.Debug.WriteLine(E.Message + Environment.NewLine + E.StackTrace);
                _logger?.LogError(E.Message + Environment.NewLine + E.StackTrace);
            }
        }

        private async void BtnClassifyStatistics_Click(object sender, EventArgs e)
        {
            try
            {
                bool hadCategory = false;
                // Only the returned count is used: it tells whether any alarm definition has a
                // non-empty category. If none does, the report is refused with a message.
                await _alarmManager.AlarmRepository.GetListAsync<AlarmEntity>(x => !string.IsNullOrEmpty(x.Category), 1, 1).ContinueWith(x =>
                 {
                     var result = x.Result;
                     var total = result.Item2;
                     if (total > 0)
                     {
                         hadCategory = true;
                     }
                 });

                if (hadCategory == false)
                {
                    this.ShowMsg(Resources.AlarmResources.StrAlarmHis_Classify, Resources.AlarmResources.StrAlarmEdit_ErrorTips, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    return;
                }

                var now = DateTime.Now;
                now = now.AddHours(1);
                // Example: at 14:25 this gives 15:25 and then 15:00. The report covers the
                // previous day at 15:00 up to 15:00 today, in hourly segments.
                var end = Convert.ToDateTime(now.ToString("yyyy-MM-dd HH:00:00"));

                // Like the statistics window, an open report window is only restored and
                // activated; its time range is not updated.
                if (frmAlarmReport == null || frmAlarmReport.IsDisposed)
                {
                    frmAlarmReport = new Forms.Alarms.FrmAlarmReport()
                    {
                        StartTime = end.AddDays(-1),
                        EndTime = end,
                        SegmentType = Enums.AlarmReportSegmentType.Hour,
                        IsUseCurrentDatabase = true
                    };
                    frmAlarmReport.Show(this);
                }
                else
                {
                    frmAlarmReport.WindowState = FormWindowState.Normal;
                    frmAlarmReport.Activate();
                }
            }
            catch (Exception E)
            {
                System.Diagnostics.Debug.WriteLine(E.Message + Environment.NewLine + E.StackTrace);
                _logger?.LogError(E.Message + Environment.NewLine + E.StackTrace);
            }
        }

        /// <summary>
        /// 可视更改
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void pbLoading_VisibleChanged(object sender, EventArgs e)
        {
            if (pbLoading.Visible)
            {
                // Centers the marquee bar over the control. For example, in an 800 by 600 control
                // a 200 by 20 bar is placed at (300, 290).
                int x = (this.Width - pbLoading.Width) / 2;//横坐标
                int y = (this.Height - pbLoading.Height) / 2;//纵坐标
                pbLoading.Location = new System.Drawing.Point(x, y);
            }
        }

        /// <summary>
        /// Row color for alarms whose level text is "high"; it is also passed to the statistics
        /// window.
        /// </summary>
        [Browsable(true)]
        [Category("Garretor")]
        public Color SeriousAlarmColor { get; set; } = Color.Red;

        /// <summary>
        /// Row color for every other level, a green by default; it is also passed to the statistics
        /// window.
        /// </summary>
        [Browsable(true)]
        [Category("Garretor")]
        public Color SecondaryAlarmColor { get; set; } = Color.FromArgb(0, 0xF1, 0);

        private void OnLanguageChanged(object sender, string e)
        {
            try
            {
                // Invoke below needs a window handle, so changes arriving before the handle
                // exists, or after disposal, are ignored.
                if (!IsHandleCreated || IsDisposed)
                {
                    return;
                }

                var culture = new CultureInfo(e.ToDesignedCultureInfoName());
                // The resource culture is changed first, so the rebinding, the reloaded rows and
                // the hint text below all use the new language.
                Resources.AlarmResources.Culture = culture;

                ImportExportHelper.ReloadResources(e);

                // The rest runs on the UI thread. It relabels the controls, rebuilds the combo
                // lists, switches the pickers to the Gregorian calendar for the new culture,
                // reloads the page and resets the filter hint.
                this.Invoke(async () =>
                {
                    this.SetLanguage(e);

                    await ComboboxRebinding();

                    DateTimePickerHelper.ForceToGregorianCalendarWithCulture(culture, dtpStartTime, dtpEndTime);
                    await LoadDataListAsync();
                    SendMessage(TxtFilter.Handle, EM_SETCUEBANNER, 0, Resources.AlarmResources.StrAlarmEdit_HintText);
                });
            }
            catch (Exception ex)
            {
                // Errors here go only to debug output; the logger is not used.
                var strExceptionMsg = ex.Message + Environment.NewLine + ex.StackTrace;
                System.Diagnostics.Debug.WriteLine(strExceptionMsg);
            }
        }

        /// <summary>
        /// Builds the same three lists as Load and the alarm type reset, with the new resource
        /// strings. The display and value members set in Load still apply.
        /// </summary>
        private async Task ComboboxRebinding()
        {
            // 报警状态
            List<KeyValuePair<string, int>> numList = new List<KeyValuePair<string, int>>{
                new KeyValuePair<string, int>(string.Empty, -1)
                , new KeyValuePair<string, int>(Resources.AlarmResources.StrAlarmHis_Alarm, (int)AlarmStatus.Alarm)
                , new KeyValuePair<string, int>(Resources.AlarmResources.StrAlarmHis_Reset, (int)AlarmStatus.Reset)
            };
            CbbAlarmStatus.DataSource = numList;

            // 报警级别
            List<KeyValuePair<string, int>> levelList = new List<KeyValuePair<string, int>>
                    {
                        new KeyValuePair<string, int>(string.Empty, -1)
                        ,new KeyValuePair<string, int>(Resources.AlarmResources.StrAlarmLevel_High, 1)
                        ,new KeyValuePair<string, int>(Resources.AlarmResources.StrAlarmLevel_Low, 2)
                    };
            CbbAlarmLevel.DataSource = levelList;

            // 报警类型
            List<KeyValuePair<string, int>> typeList = new List<KeyValuePair<string, int>>
            {
                new KeyValuePair<string, int>(string.Empty, -1)
            };
            _alarmManager.AlarmType_KeyValuePairList.ForEach(x => typeList.Add(new KeyValuePair<string, int>(x.Key, x.Value)));
            CbbAlarmType.DataSource = typeList;
        }

        /// <summary>
        /// 获取本地化字符串
        /// </summary>
        /// <param name="alarm"></param>
        /// <param name="key"></param>
        /// <param name="defaultValue"></param>
        /// <returns></returns>
        private string GetLocalString(AlarmLogEntity alarm, string key, string defaultValue = "")
        {
            // Example: for a log whose matching alarm definition has Id 42 and key "Title", the
            // string "Title42" is looked up under "UcAlarmEdit". If nothing is found or the result
            // is empty, the passed default is returned.
            var localValue = defaultValue;

            if (!string.IsNullOrEmpty(key))
            {
                // The definition is found by program number, sub index and type. The returned
                // task's Result is read directly, so each call waits for the lookup to finish.
                var alarmEntityTask = _alarmManager.GetAlarm(new AlarmAddress
                {
                    PorgramNum = alarm.PorgramNum,
                    SubIndex = alarm.SubIndex,
                    Type = alarm.Type
                });
                if (alarmEntityTask != null && alarmEntityTask.Result != null)
                {
                    long id = alarmEntityTask.Result.Id;
                    var localStr = _alarmManager.GetLocalString("UcAlarmEdit", $"{key}{id}", "");
                    if (!string.IsNullOrEmpty(localStr))
                    {
                        localValue = localStr;
                    }
                }
            }

            return localValue;
        }

        private void SetButtonStatus()
        {
            try
            {
                // Delete and export are enabled only when the manager is not read-only, a user is
                // logged in, and that user's role allows editing.
                bool canEdit = false;
                if (!_alarmManager.IsReadOnlyMode)
                {
                    if (_userManager.CurrentUserInfo != null)
                    {
                        canEdit = GetEditAuthorityByRole(_userManager.CurrentUserInfo.Role);
                    }
                }
                //异步更新工作区域
                BtnDeleteAll.BeginInvoke(
                    () =>
                    {
                        BtnDeleteAll.Enabled = canEdit;
                    });
                BtnExport.BeginInvoke(
                    () =>
                    {
                        BtnExport.Enabled = canEdit;
                    });
            }
            catch (Exception E)
            {
                string errMsg = E.Message + Environment.NewLine + E.StackTrace;
                System.Diagnostics.Debug.WriteLine(errMsg);// 向输出(Output)窗口输出报错信息
                _logger?.LogError(errMsg);
            }
        }

        private bool GetEditAuthorityByRole(RoleType role)
        {
            // Roles not named in the switch, like Normal and Guest, leave editing off.
            var canEdit = false;

            switch (role)
            {
                case RoleType.Normal:
                case RoleType.Guest:
                    break;
                case RoleType.DebugEngineer:
                case RoleType.Administrator:
                case RoleType.SuperAdministrator:
                case RoleType.Root:
                    canEdit = true;
                    break;
            }
            return canEdit;
        }

        #region 用户登录/退出

        /// <summary>
        /// Used for role checks; its login and logout events are removed in UserControl_Disposed.
        /// </summary>
        private readonly User.IUserManager _userManager;

        private void OnUserChange(object? sender, User.Entities.User.UserInfo? e)
        {
            try
            {
                // 只有在窗口已经创建的情况下，才刷新控件的可见性
                if (this.IsHandleCreated)
                {
                    SetButtonStatus();
                }
            }
            catch (Exception ex)
            {
                // Logged with a fixed prefix together with the exception message and stack trace.
                var errMsg = "报警管理在用户登录异常！ " + ex.Message + Environment.NewLine + ex.StackTrace;
                System.Diagnostics.Debug.WriteLine(errMsg);// 向输出(Output)窗口输出报错信息
                _logger.LogError(errMsg);
            }
        }

        #endregion
    }
}
