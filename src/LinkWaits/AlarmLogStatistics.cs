/*
 * Holds one statistics row: an alarm's address, type, level, texts and status, with a count, ratio
 * and duration.
 */
using Garretor.Dispenser.Enums;
using System;

namespace Garretor.Dispenser.UI.UserControls.LinkWaits
{
    /// <summary>
    /// 报警统计的一行（报警类型为固定枚举 AlmType 的版本）
    /// </summary>
    public class AlarmLogStatistics
    {
        public int RowNum { get; set; }
        /// <summary>
        /// Uses the fixed AlmType instead of the byte type of the entities, so only values 0 to 3
        /// have named members.
        /// </summary>
        public AlmType Type { get; set; }
        public int PorgramNum { get; set; }
        public int SubIndex { get; set; }
        public long AlarmId { get; set; }
        public string Level { get; set; }
        public string Title { get; set; }
        public string Describe { get; set; }
        public AlarmStatus Status { get; set; }
        public int Count { get; set; }
        public float Ratio { get; set; }
        public TimeSpan Cost { get; set; }
    }
}
