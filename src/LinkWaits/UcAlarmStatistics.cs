/*
 * Shows a grid that sums up the alarm log between two picked times, with one row per alarm type,
 * program number and object index. Each load reads the pickers on a worker thread and the keyword
 * box on the UI thread, queries every matching log entry newest first, maps the entries to display
 * models, then groups them into statistics. The groups are sorted by count and get their shares and
 * row numbers before one swap into the bound list on the UI thread. The search button, the initial
 * load and the manager's update, delete and import notifications all go through the same load path.
 * Row colours are set at paint time from the severity text written during mapping.
 */
using Garretor.Dispenser.Alarms;
using Garretor.Dispenser.Entities.Alarms;
using Garretor.Dispenser.Enums;
using Garretor.Dispenser.Extensions;
using Garretor.Dispenser.Managers;
using Garretor.Dispenser.Managers.Alarms;
using Garretor.Dispenser.UI;
using Garretor.User;
using Garretor.Windows;
using Garretor.Windows.Forms;

using Microsoft.Extensions.Logging;

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

using Button = System.Windows.Forms.Button;
using UserControl = System.Windows.Forms.UserControl;

namespace Garretor.Dispenser.UI.UserControls.LinkWaits
{
    public partial class UcAlarmStatistics : ThemeUserControl
    {
        /// <summary>
        /// Stays null in design mode because the constructor returns before the lookup.
        /// </summary>
        private readonly IAlarmManager _alarmManager;
        /// <summary>
        /// Created once and bound to the grid, then only cleared and refilled, so the grid binding
        /// never has to be reset.
        /// </summary>
        private SortableBindingList<AlarmLogStatistics> _dataList;
        private readonly IUserManager _userManager;

        /// <summary>
        /// 开始时间
        /// </summary>
        [Browsable(true)]
        [Category("Garretor")]
        public DateTime StartTime { get; set; }

        /// <summary>
        /// 结束时间
        /// </summary>
        [Browsable(true)]
        [Category("Garretor")]
        public DateTime EndTime { get; set; }

        /// <summary>
        /// 严重报警颜色
        /// </summary>
        [Browsable(true)]
        [Category("Garretor")]
        public Color SeriousAlarmColor { get; set; } = Color.Red;

        /// <summary>
        /// 次要报警颜色
        /// </summary>
        [Browsable(true)]
        [Category("Garretor")]
        public Color SecondaryAlarmColor { get; set; } = Color.FromArgb(0, 241, 0);

        public UcAlarmStatistics()
        {
            InitializeComponent();

            // Returns before any runtime manager is looked up, so the designer can build the
            // control without the running services.
            if (AlarmInstance.IsParentDesignMode()) return;

            _alarmManager = GlobalManager.Instance.GetManager<IAlarmManager>("AlarmManager");
            _dataList = new SortableBindingList<AlarmLogStatistics>();

            tlpHeader.SetDoubleBuffered(true);

            this.Load += UcAlarm_Load;
            BtnChart.Click += BtnChart_Click;
            _userManager = Garretor.User.GlobalUserManager.Instance;
        }

        private async void UcAlarm_Load(object sender, EventArgs e)
        {
            if (AlarmInstance.IsParentDesignMode()) return;

            if (DesignMode) return;

            // Makes Enter in the hosting form run a search.
            this.FindForm().AcceptButton = this.BtnSearch;

            this.DgvMain.SetDoubleBuffered(true);
            this.DgvMain.AllowUserToAddRows = false;
            this.DgvMain.AutoGenerateColumns = false;

            // Binds the list before the first load, so the rows appear when the list is refilled.
            this.DgvMain.DataSource = this._dataList;

            // 控制时间
            if ((EndTime - StartTime).TotalDays > 31)
            { // 默认31天内数据
                StartTime = EndTime.AddDays(-31);
            }
            dtpStartTime.Value = StartTime; dtpEndTime.Value = EndTime;
            // 加载数据
            await LoadDataListAsync();

            // Notifications are marshalled with BeginInvoke so that each reload starts on the UI
            // thread.
            _alarmManager.SubscribeAlarmEntryUpdated(RefreshData);
            _alarmManager.SubscribeAlarmEntryDeleted(RefreshData);
            _alarmManager.SubscribeAlarmEntryImported(RefreshData);
        }

        private void RefreshData() => this.BeginInvoke(async () => await LoadDataListAsync());

        private async void BtnSearch_Click(object sender, EventArgs e)
        {
            // Only the span is checked here; a start later than the end passes this check and is
            // refused inside LoadDataAsync.
            if ((dtpEndTime.Value - dtpStartTime.Value).TotalDays > 31)
            {
                MessageBox.Show("查询时间不能超出31天", "提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            // Disabled while awaiting, so repeated clicks cannot start overlapping loads.
            BtnSearch.Enabled = false;

            await LoadDataListAsync();

            BtnSearch.Enabled = true;
        }
        private void BtnChart_Click(object sender, EventArgs e)
        { 
        }

        #region ---数据---

        /// <summary>
        /// 加载报警统计数据列表
        /// </summary>
        /// <returns></returns>
        public async Task LoadDataListAsync()
        {
            // 启动异步线程开始数据加载
            await Task.Run(async () =>
            {
                // Runs on a pool thread. The cursor is reset in a continuation, which runs whether
                // LoadDataAsync completes normally or not.
                SetCursor(Cursors.WaitCursor);

                await LoadDataAsync().ContinueWith(x => { SetCursor(Cursors.Default); });
            }).ConfigureAwait(false);
        }

        /// <summary>
        /// 加载报警记录数据
        /// </summary>
        /// <returns></returns>
        public async Task LoadDataAsync()
        {
            try
            {
                #region ---参数检查---

                // Reads the pickers, not StartTime and EndTime, so the property values matter only
                // for the first load.
                var startTime = this.dtpStartTime.Value;
                var endTime = dtpEndTime.Value;
                if (startTime > endTime)
                {
                    this.ShowMsg("开始时间大于结束时间！查询取消！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
                // 查询过滤条件
                var predicate = BuildPredicate(startTime, endTime);
                // 添加查询模糊匹配关键字
                // The keyword is read on the UI thread, once, as this runs on a pool thread.
                string keyword = null;
                this.Invoke(() => keyword = this.TxtFilter.Text);
                if (!string.IsNullOrWhiteSpace(keyword)) predicate = predicate.And(w => w.TitleCN.Contains(keyword) || w.TitleEN.Contains(keyword));

                #endregion

                #region ---加载数据记录---

                // A page size of int.MaxValue returns every match in one page. The newest-first
                // order decides which record supplies each group's title, level and status later
                // on.
                var (dataList, _) = await _alarmManager.GetListAndCountAsync(predicate, o => o.OrderByDescending(r => r.CreationTime), pageIndex: 0, pageSize: int.MaxValue).ConfigureAwait(false);
                var logList = BuildAlarmLogList(dataList);
                var source = BuildAlarmLogStatistics(logList);
                var totalCount = source.Sum(q => q.Count);
                CalculateRatio(source, totalCount);
                // Sorts by count, largest first. RefreshIndex must run after this sort, so that
                // row numbers follow the displayed order and not the grouping order.
                source.Sort((a, b) => b.Count.CompareTo(a.Count));
                RefreshIndex(source);

                #endregion

                // 绑定数据源
                this.DgvMain.BeginInvoke(() =>
                    {
                        // Clear and refill happen together in one UI callback, so the grid never
                        // shows a half-built list. Any exception above skips this step and leaves
                        // the previous rows on screen.
                        this._dataList.Clear();
                        this._dataList.InsertRange(0, source);
                        this.DgvMain.Refresh();
                    });
            }
            catch (Exception ex)
            {
                Debug.WriteLine(ex.Message);
                Console.WriteLine(ex.Message);
            }
        }

        Expression<Func<AlarmLogEntity, bool>> BuildPredicate(DateTime startTime, DateTime endTime)
        { // `CreationTime` BETWEEN '2023-12-01 00:00:00' AND '2024-01-01 03:15:52'
            // Both ends are inclusive, so an entry stamped exactly at the end time is counted.
            return w => w.CreationTime >= startTime && w.CreationTime <= endTime;
        }

        List<AlarmLogModel> BuildAlarmLogList(List<AlarmLogEntity> dataList)
        {
            // The pairs map each AlmType value to its description. First throws for a value with
            // no matching entry, and that exception ends the whole load in the catch block.
            IList<KeyValuePair<string, byte>> types = EnumExtension.ToNumDescList<AlmType, byte>();
            return dataList.Select((m, i) =>
            {
                // RowNum here is the position in the query result. Level text is "严重" only when
                // ALCD is 1, and DgvMain_RowPrePaint compares against that same text. Title and
                // description follow the UI culture, while the keyword filter checks both
                // languages. A null ResetTime gives a null Cost.
                return new AlarmLogModel()
                {
                    RowNum = i,
                    PorgramNum = m.PorgramNum,
                    Type = types.First(q => q.Value == m.Type).Key,
                    SubIndex = m.SubIndex,
                    AlarmId = m.AlarmId,
                    Level = m.ALCD == 1 ? "严重" : "次要",
                    UnitId = m.UnitId,
                    Title = Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName == "zh" ? m.TitleCN : m.TitleEN,
                    Describe = Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName == "zh" ? m.DescribeCN : m.DescribeEN,
                    CreationTime = m.CreationTime,
                    ResetTime = m.ResetTime,
                    Cost = m.ResetTime - m.CreationTime,
                    Status = m.Status
                };
            }).ToList();
        }

        List<AlarmLogStatistics> BuildAlarmLogStatistics(List<AlarmLogModel> logList)
        {
            IList<KeyValuePair<string, byte>> types = EnumExtension.ToNumDescList<AlmType, byte>();
            // GroupBy keeps source order inside a group, so first is the newest entry of the
            // group. Cost adds up durations and counts a null Cost as zero: 00:01:00, null and
            // 00:02:30 give 00:03:30. Type turns the description back into the enum through the
            // same pairs, which only works if every description is unique.
            return logList
                .GroupBy(q => (q.Type, q.PorgramNum, q.SubIndex))
                .Select((group, i) =>
                {
                    var first = group.First();
                    return new AlarmLogStatistics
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
                        Type = (AlmType)types.First(q => q.Key == first.Type).Value,
                    };
                }).ToList();
        }

        void CalculateRatio(List<AlarmLogStatistics> source, int totalCount)
        {
            // Shares are fractions of the total count. Counts 6, 3 and 1 give 0.6, 0.3 and 0.1,
            // which the grid formats as 60.00%, 30.00% and 10.00%. With no groups the loop body
            // never runs, so a zero total is never used as a divisor.
            source.ForEach(item => item.Ratio = Convert.ToSingle(item.Count) / totalCount);
        }

        void RefreshIndex(List<AlarmLogStatistics> source)
        {
            int i = 1;
            // Numbers rows 1, 2, 3 in their current list order.
            source.ForEach(item => item.RowNum = i++);
        }

        private void DgvMain_RowPrePaint(object sender, DataGridViewRowPrePaintEventArgs e)
        {
            if (AlarmInstance.IsParentDesignMode()) return;

            try
            {
                // The colour is reapplied on every repaint, so rows keep the right colour after
                // they are rebound.
                if (e.RowIndex < 0 || DgvMain == null || DgvMain.Rows == null || DgvMain.Rows.Count == 0 || DgvMain.Rows[e.RowIndex] == null || DgvMain.Rows[e.RowIndex].DataBoundItem == null) return;
                var item = (AlarmLogStatistics)DgvMain.Rows[e.RowIndex].DataBoundItem; if (item == null) return;
                var row = DgvMain.Rows[e.RowIndex];  // 根据行索引获取数据行
                // Every level other than the exact text "严重", including an empty or null one, gets
                // the secondary colour.
                if (!string.IsNullOrEmpty(item.Level) && item.Level == "严重")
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

        #endregion ---数据---

        #region ---窗体---

        protected override void Dispose(bool disposing)
        {
            // Releases the components that the designer code registers in the container.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // The alarm manager lives on, so its callbacks to this control are removed.
            if (disposing && _alarmManager != null)
            {
                _alarmManager.UnsubscribeAlarmEntryUpdated(RefreshData);
                _alarmManager.UnsubscribeAlarmEntryDeleted(RefreshData);
                _alarmManager.UnsubscribeAlarmEntryImported(RefreshData);
            }
            base.Dispose(disposing);
        }

        #endregion ---窗体---

    }
}
