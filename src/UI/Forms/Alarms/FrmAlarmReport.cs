/*
 * Builds an hourly table of alarm counts per category from StartTime up to EndTime. The table is
 * built once, when the form loads, so the properties must be set before the form is shown. Only
 * with IsUseCurrentDatabase set does it read the alarm manager's definitions and log rows;
 * otherwise no category columns exist and every hourly row holds just its time.
 */
using Garretor.Dispenser.Alarms.WinForm.Resources;
using Garretor.Dispenser.Entities.Alarms;
using Garretor.Dispenser.Enums;
using Garretor.Dispenser.Managers.Alarms;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Garretor.Dispenser.UI.Forms.Alarms
{
    /// <summary>
    /// 报警分类统计：StartTime 到 EndTime 之间每个时间段内各分类的报警次数
    /// </summary>
    public class FrmAlarmReport : Form
    {
        private readonly DataGridView _grid = new DataGridView
        {
            Dock = DockStyle.Fill,
            ReadOnly = true,
            AllowUserToAddRows = false,
            AllowUserToDeleteRows = false,
            RowHeadersVisible = false,
            AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.AllCells
        };

        public DateTime StartTime { get; set; }
        public DateTime EndTime { get; set; }
        public AlarmReportSegmentType SegmentType { get; set; }
        public bool IsUseCurrentDatabase { get; set; }

        public FrmAlarmReport()
        {
            Text = AlarmResources.StrAlarmStat_ReportTitle;
            Size = new Size(900, 700);
            Controls.Add(_grid);
            Load += FrmAlarmReport_Load;
        }

        private async void FrmAlarmReport_Load(object sender, EventArgs e)
        {
            // 报警记录按 AlarmId 归到报警定义的分类，没有分类的定义不统计
            var categories = new Dictionary<long, string>();
            var logs = new List<AlarmLogEntity>();
            if (IsUseCurrentDatabase)
            {
                var alarmManager = GlobalManager.Instance.GetManager<IAlarmManager>(nameof(EManagerType.AlarmManager));
                var alarms = await alarmManager.AlarmRepository.GetAllAsync<AlarmEntity>(x => !string.IsNullOrEmpty(x.Category));
                categories = alarms.ToDictionary(x => x.Id, x => x.Category);
                // The range is copied to locals so the query predicate holds fixed values rather
                // than reading form properties.
                DateTime start = StartTime, end = EndTime;
                (logs, _) = await alarmManager.GetListAndCountAsync(x => x.CreationTime >= start && x.CreationTime < end, null, 1, int.MaxValue);
            }

            // One column per distinct category, in sorted order, after the time column.
            var names = categories.Values.Distinct().OrderBy(x => x).ToList();
            _grid.Columns.Add("ColTime", AlarmResources.StrAlarmStat_ReportTime);
            names.ForEach(x => _grid.Columns.Add(x, x));
            // Segments start at StartTime; e.g. 08:00 to 10:30 gives rows 08:00, 09:00 and 10:00,
            // and an EndTime not after StartTime gives no rows.
            for (var time = StartTime; time < EndTime; time = NextSegment(time))
            {
                var next = NextSegment(time);
                // Each segment is half-open, so a log at exactly 09:00 counts in the 09:00 row;
                // rows with no CreationTime never match.
                var segment = logs.Where(x => x.CreationTime >= time && x.CreationTime < next).ToList();
                var row = new List<object> { time.ToString("yyyy-MM-dd HH:mm") };
                // A log whose AlarmId has no category entry counts in no column.
                row.AddRange(names.Select(name => (object)segment.Count(x => categories.TryGetValue(x.AlarmId, out var category) && category == name)));
                _grid.Rows.Add(row.ToArray());
            }
        }

        /// <summary>
        /// 下一个时间段的开始；AlarmReportSegmentType 只有 Hour
        /// </summary>
        private DateTime NextSegment(DateTime time) => time.AddHours(1);
    }
}
