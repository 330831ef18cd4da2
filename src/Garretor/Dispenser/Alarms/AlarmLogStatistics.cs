/*
 * Holds one row of the alarm statistics: the fields that identify the group, the level, title and
 * description texts, the number of records, and their share and total duration; it has no logic of
 * its own.
 */
using Garretor.Dispenser.Enums;
using System;

namespace Garretor.Dispenser.Alarms
{
    /// <summary>
    /// 报警统计的一行：同一报警类型、程序号和子索引的报警记录
    /// </summary>
    public class AlarmLogStatistics
    {
        public int RowNum { get; set; }
        public byte Type { get; set; }
        public int PorgramNum { get; set; }
        public int SubIndex { get; set; }
        public long AlarmId { get; set; }
        public string Level { get; set; }
        public string Title { get; set; }
        public string Describe { get; set; }
        public AlarmStatus Status { get; set; }
        /// <summary>
        /// Read together with Ratio; for example, 5 records out of 20 alarms in total gives a Ratio
        /// of 0.25.
        /// </summary>
        public int Count { get; set; }
        /// <summary>
        /// 占全部报警次数的比例（0～1）
        /// </summary>
        public float Ratio { get; set; }
        /// <summary>
        /// 累计持续时间
        /// </summary>
        public TimeSpan Cost { get; set; }
    }
}
