/*
 * Shows alarm-log statistics in a grid: it reads all alarm entries inside a picked time window,
 * optionally narrowed by title text, and groups them by type, program number and sub-index into
 * rows with a count, share of the total and summed duration. Loading runs on a pool thread through
 * LoadDataListAsync and LoadDataAsync, and only the final swap of the bound list is sent back to
 * the UI thread. Load binds the grid, fills the pickers and subscribes to the alarm manager's
 * update, delete and import callbacks and to language changes. Each of these triggers a reload,
 * and Disposed removes the same subscriptions.
 */
using Garretor.Dispenser.Entities.Alarms;
using Garretor.Dispenser.Alarms;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Garretor.Dispenser.Alarms.WinForm.Resources;
using Garretor.Dispenser.Managers.Alarms;
using Garretor.Dispenser.Managers.Settings;
using Garretor.Extensions.Windows.Forms;
using Garretor.Repositories;
using Garretor.User;
using Garretor.Windows;
using Garretor.Windows.Forms;
using Garretor.Dispenser.Managers.SQLiteManagers;
using Garretor.Internationalization;
using Garretor.Dispenser.Entities;

namespace Garretor.Dispenser.UI.UserControls.Alarms
{
    /// <summary>
    /// 报警统计界面
    /// </summary>
    public partial class UcAlarmStatistics : ThemeUserControl
    {        
        private readonly IAlarmManager _alarmManager;

        /// <summary>
        /// Created once and set as the grid's DataSource on Load; later loads clear and refill this
        /// same instance on the UI thread, so the binding never has to be reset.
        /// </summary>
        private SortableBindingList<AlarmLogStatistics> _dataList;

        private readonly IUserManager _userManager;

        public UcAlarmStatistics()
        {
            InitializeComponent();

            // In design mode the constructor stops here, so the manager fields stay null and
            // neither Load nor Disposed is hooked.
            if (AlarmInstance.IsParentDesignMode()) return;

            _alarmManager = GlobalManager.Instance.GetManager<IAlarmManager>("AlarmManager");
            _dataList = new SortableBindingList<AlarmLogStatistics>();
            tlpHeader.SetDoubleBuffered(true);
            Load += UcAlarm_Load;
            BtnChart.Click += BtnChart_Click;
            _userManager = GlobalUserManager.Instance;

            Disposed += UserControl_Disposed;
        }

        /// <summary>
        /// This removes the language handler and the alarm manager's callbacks so that the global
        /// managers stop holding a reference to this disposed control.
        /// </summary>
        private void UserControl_Disposed(object sender, EventArgs e)
        {
            // Any exception from detaching is swallowed so disposal always finishes.
            if (!DesignMode)
            {
                try
                {
                    GlobalInternationalizationManager.Language.OnLanguageChanged -= OnLanguageChanged;
                    _alarmManager.UnsubscribeAlarmEntryUpdated(RefreshData);
                    _alarmManager.UnsubscribeAlarmEntryDeleted(RefreshData);
                    _alarmManager.UnsubscribeAlarmEntryImported(RefreshData);
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Handles only the first display: grid setup, picker defaults and subscriptions; the
        /// initial data load comes from the direct OnLanguageChanged call at the end.
        /// </summary>
        private async void UcAlarm_Load(object sender, EventArgs e)
        {
            if (AlarmInstance.IsParentDesignMode()) return;

            if (!DesignMode)
            {
                FindForm().AcceptButton = BtnSearch;
                DgvMain.SetDoubleBuffered(true);
                DgvMain.AllowUserToAddRows = false;
                // Turning column generation off keeps only the designer's columns, which pick
                // properties by DataPropertyName; the Count and Ratio figures appear in the
                // columns named CreationTime and ResetTime.
                DgvMain.AutoGenerateColumns = false;
                DgvMain.DataSource = _dataList;

                // The initial window is capped at 31 days counting back from EndTime; e.g. a
                // 40-day gap moves StartTime to EndTime minus 31 days.
                if ((EndTime - StartTime).TotalDays > 31)
                {
                    StartTime = EndTime.AddDays(-31);
                }
                dtpStartTime.Value = StartTime;
                dtpEndTime.Value = EndTime;

                _alarmManager.SubscribeAlarmEntryUpdated(RefreshData);
                _alarmManager.SubscribeAlarmEntryDeleted(RefreshData);
                _alarmManager.SubscribeAlarmEntryImported(RefreshData);

                // Calling the handler once before subscribing applies the current language to the
                // control and pickers and runs the first load.
                OnLanguageChanged(this, GlobalInternationalizationManager.Language.GetCurrentLanguage());
                GlobalInternationalizationManager.Language.OnLanguageChanged += OnLanguageChanged;
            }
        }

        /// <summary>
        /// Rejects windows longer than 31 days (31.5 fails, exactly 31 passes); start-after-end is
        /// checked later in LoadDataAsync. The button stays disabled until the load finishes, so
        /// clicks cannot overlap queries.
        /// </summary>
        private async void BtnSearch_Click(object sender, EventArgs e)
        {
            DateTime startTime = dtpStartTime.Value;
            DateTime endTime = dtpEndTime.Value;
            if ((endTime - startTime).TotalDays > 31)
            {
                this.ShowMsg(AlarmResources.StrAlarmStat_QueryErrorInfo, AlarmResources.StrAlarmEdit_Tips, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            BtnSearch.Enabled = false;
            await LoadDataListAsync();

            BtnSearch.Enabled = true;
        }

        /// <summary>
        /// Only read on Load, as the pickers' starting values.
        /// </summary>
        [Browsable(true), Category("Garretor")]
        public DateTime StartTime { get; set; }
        [Browsable(true), Category("Garretor")]
        public DateTime EndTime { get; set; }

        /// <summary>
        /// Fore color for rows whose Level equals the high-level resource string; every other row
        /// gets SecondaryAlarmColor.
        /// </summary>
        [Browsable(true), Category("Garretor")]
        public Color SeriousAlarmColor { get; set; } = Color.Red;

        [Browsable(true), Category("Garretor")]
        public Color SecondaryAlarmColor { get; set; } = Color.FromArgb(00, 0xF1, 00);

        private void BtnChart_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Moves the whole load onto a pool thread, showing a wait cursor for its duration.
        /// </summary>
        public async Task LoadDataListAsync()
        {
            await Task.Run(async () =>
            {
                SetCursor(Cursors.WaitCursor);

                // ContinueWith runs whether LoadDataAsync completes or faults, so the default
                // cursor always comes back.
                await LoadDataAsync().ContinueWith(x =>
                {
                    SetCursor(Cursors.Default);
                });
            }).ConfigureAwait(false);
        }

        /// <summary>
        /// While the picker values are read, the thread culture is en-US with a Gregorian calendar;
        /// finally restores the previous cultures even if the query throws.
        /// </summary>
        public async Task LoadDataAsync()
        {
            var originalCulture = Thread.CurrentThread.CurrentCulture;
            var originalUICulture = Thread.CurrentThread.CurrentUICulture;
            try
            {
                CultureInfo gregorianCulture = new CultureInfo(@"en-US");
                gregorianCulture.DateTimeFormat.Calendar = new GregorianCalendar();
                Thread.CurrentThread.CurrentCulture = gregorianCulture;
                Thread.CurrentThread.CurrentUICulture = gregorianCulture;

                DateTime startTime = DateTimePickerHelper.GetGregorianValue(dtpStartTime);
                DateTime endTime = DateTimePickerHelper.GetGregorianValue(dtpEndTime);
                // On an inverted range the message is shown and the grid keeps its previous rows.
                if (startTime > endTime)
                {
                    this.ShowMsg(AlarmResources.StrAlarmHis_QueryErrorInfo, AlarmResources.StrAlarmEdit_Tips, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
                var predicate = BuildPredicate(startTime, endTime);
                // The filter text is read on the UI thread, once, as this runs on a pool thread.
                string filterText = null;
                this.Invoke(() => filterText = TxtFilter.Text);
                // The filter is tested against TitleCN, the stored text, not the localized Title
                // the grid shows.
                if (!filterText.IsNullOrWhiteSpace()) predicate = predicate.And(w => w.TitleCN.Contains(filterText));

                // Page 0 with size int.MaxValue fetches every match; the total count is discarded.
                // Newest-first order decides which entry each group later takes its fields from.
                var (dataList, _) = await _alarmManager.GetListAndCountAsync(predicate, o => o.OrderByDescending(r => r.CreationTime), 0, int.MaxValue).ConfigureAwait(false);

                var logList = BuildAlarmLogList(dataList);
                var source = BuildAlarmLogStatistics(logList);
                // Example: groups with counts 6, 3 and 1 give totalCount 10 and ratios 0.6, 0.3
                // and 0.1, shown as 60.00%, 30.00% and 10.00%. An empty result gives 0, but then
                // no ratio is computed.
                int totalCount = source.Sum(q => q.Count);
                CalculateRatio(source, totalCount);
                // List.Sort is not stable, so groups with equal counts may appear in any order;
                // RefreshIndex then renumbers them 1..n in the sorted order.
                source.Sort((a, b) => b.Count.CompareTo(a.Count));
                RefreshIndex(source);

                // The bound list may only change on the UI thread, hence BeginInvoke.
                DgvMain.BeginInvoke(() =>
                {
                    _dataList.Clear();
                    _dataList.InsertRange(0, source);
                    DgvMain.Refresh();
                });
            }
            catch (Exception ex)
            {
                // Failures are only logged; the user sees nothing and the grid keeps its old rows.
                Debug.WriteLine(ex.Message);
                Console.WriteLine(ex.Message);
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = originalCulture;
                Thread.CurrentThread.CurrentUICulture = originalUICulture;
            }
        }

        /// <summary>
        /// Both bounds are inclusive. An expression tree rather than a delegate lets LoadDataAsync
        /// combine it with the title filter through And.
        /// </summary>
        private Expression<Func<AlarmLogEntity, bool>> BuildPredicate(DateTime startTime, DateTime endTime)
        {
            return w => w.CreationTime >= startTime && w.CreationTime <= endTime;
        }

        private List<AlarmLogModel> BuildAlarmLogList(List<AlarmLogEntity> dataList)
        {
            // Maps stored type values to local names; BuildAlarmLogStatistics maps them back.
            var types = _alarmManager.AlarmType_Value2LocalName;
            // ALCD 1 maps to the high level and any other value to low. Cost is null unless both
            // times exist; e.g. created 10:00:00 and reset 10:02:30 gives 00:02:30.
            return dataList
                .Select((m, i) => new AlarmLogModel()
                {
                    RowNum = i,
                    PorgramNum = m.PorgramNum,
                    Type = types[m.Type],
                    SubIndex = m.SubIndex,
                    AlarmId = m.AlarmId,
                    UnitId = m.UnitId,
                    Status = m.Status,
                    Level = m.ALCD == 1 ? AlarmResources.StrAlarmLevel_High : AlarmResources.StrAlarmLevel_Low,
                    Title = _alarmManager.GetLocalString("UcAlarmEdit", "Title" + m.AlarmId, m.TitleCN),
                    Describe = _alarmManager.GetLocalString("UcAlarmEdit", "Describe" + m.AlarmId, m.DescribeCN),
                    CreationTime = m.CreationTime,
                    ResetTime = m.ResetTime,
                    Cost = (m.ResetTime != null && m.CreationTime != null) ? m.ResetTime - m.CreationTime : null
                }).ToList();
        }

        private List<AlarmLogStatistics> BuildAlarmLogStatistics(List<AlarmLogModel> logList)
        {
            var types = _alarmManager.AlarmType_Value2LocalName;
            // GroupBy keeps groups in order of first appearance, and the list arrives newest
            // first, so each group's first entry is its newest. AlarmId, Title, Level and Status
            // come from that entry alone. Cost sums durations with null counted as zero: 2 min,
            // null and 3 min give 5 min, displayed as 0.00:05:00. Type is turned back into its key
            // by matching the local name; First throws if no pair matches and picks the first if
            // names repeat.
            return logList.GroupBy(q => new { q.Type, q.PorgramNum, q.SubIndex }).Select((group, i) =>
            {
                var first = group.First();
                return new AlarmLogStatistics()
                {
                    AlarmId = first.AlarmId,
                    Cost = group.Aggregate(TimeSpan.Zero, (acc, model) => acc + (model.Cost ?? TimeSpan.Zero)),
                    Count = group.Count(),
                    Describe = first.Describe,
                    Level = first.Level,
                    Title = first.Title,
                    PorgramNum = first.PorgramNum,
                    Ratio = 0,
                    RowNum = i + 1,
                    Status = first.Status,
                    SubIndex = first.SubIndex,
                    Type = types.First(q => q.Value == first.Type).Key
                };
            }).ToList();
        }

        private void CalculateRatio(List<AlarmLogStatistics> source, int totalCount)
        {
            source.ForEach(item =>
            {
                // Single-precision division; a totalCount of 0 only occurs when the list is empty,
                // so this body never runs with it.
                item.Ratio = Convert.ToSingle(item.Count) / totalCount;
            });
        }

        private void RefreshIndex(List<AlarmLogStatistics> source)
        {
            var index = 1;
            source.ForEach(item =>
            {
                item.RowNum = index++;
            });
        }

        /// <summary>
        /// Level holds the localized string built at load time. After a language change the data is
        /// reloaded under the new AlarmResources culture, so it still matches StrAlarmLevel_High
        /// here.
        /// </summary>
        private void DgvMain_RowPrePaint(object sender, DataGridViewRowPrePaintEventArgs e)
        {
            if (AlarmInstance.IsParentDesignMode()) return;
            try
            {
                // RowIndex is negative for non-data rows, and a row without a bound item is left
                // uncolored.
                if (e.RowIndex < 0 || DgvMain == null || DgvMain.Rows == null || DgvMain.Rows.Count == 0 || DgvMain.Rows[e.RowIndex] == null || DgvMain.Rows[e.RowIndex].DataBoundItem == null) return;
                DataGridViewRow row = DgvMain.Rows[e.RowIndex];
                if (!(DgvMain.Rows[e.RowIndex].DataBoundItem is AlarmLogStatistics item)) return;

                if (!string.IsNullOrEmpty(item.Level) && item.Level == AlarmResources.StrAlarmLevel_High)
                {
                    row.DefaultCellStyle.ForeColor = SeriousAlarmColor;
                }
                else
                {
                    row.DefaultCellStyle.ForeColor = SecondaryAlarmColor;
                }
            }
            catch (Exception ex)
            {
                Debug.WriteLine(ex.Message + Environment.NewLine + ex.StackTrace);
            }
        }

        private void OnLanguageChanged(object sender, string e)
        {
            try
            {
                // Invoke needs a window handle, so language events that arrive before creation or
                // after disposal are ignored.
                if (!IsHandleCreated || IsDisposed) return;
                CultureInfo culture = new CultureInfo(e.ToDesignedCultureInfoName());
                AlarmResources.Culture = culture;
                // On the UI thread: relabels the control, forces the pickers onto the Gregorian
                // calendar in the new culture, then reloads so level and title strings follow the
                // new language.
                this.Invoke(async () =>
                {
                    this.SetLanguage(e);
                    DateTimePickerHelper.ForceToGregorianCalendarWithCulture(culture, dtpStartTime, dtpEndTime);
                    await LoadDataListAsync();
                });
            }
            catch (Exception ex)
            {
                string error = ex.Message + Environment.NewLine + ex.StackTrace;
                Debug.WriteLine(error);
            }
        }

        /// <summary>
        /// Alarm manager callback for updated, deleted or imported entries; it queues a reload on
        /// the UI thread using the current picker values and filter text.
        /// </summary>
        private void RefreshData() => this.BeginInvoke(async () => await LoadDataListAsync());
    }
}
