/*
 * Records one occurrence of an alarm: RaiseAlarm fills it from the definition with Status Alarm
 * and a CreationTime, and ResetAlarm later sets ResetTime and Status Reset.
 */
using Garretor.Dispenser.Enums;
using System;

namespace Garretor.Dispenser.Entities.Alarms
{
    /// <summary>
    /// 报警记录：一次报警从发生到复位
    /// </summary>
    public class AlarmLogEntity
    {
        public long Id { get; set; }
        /// <summary>
        /// 报警定义的 Id
        /// </summary>
        public long AlarmId { get; set; }
        /// <summary>
        /// Address copied from the definition; ResetAlarm and RaiseAlarm's duplicate check match
        /// rows on it.
        /// </summary>
        public byte Type { get; set; }
        public int PorgramNum { get; set; }
        public int SubIndex { get; set; }
        public int UnitId { get; set; }
        public byte ALCD { get; set; }
        public AlarmStatus Status { get; set; }
        public string TitleCN { get; set; }
        public string TitleEN { get; set; }
        public string DescribeCN { get; set; }
        public string DescribeEN { get; set; }
        public DateTime? CreationTime { get; set; }
        public DateTime? ResetTime { get; set; }
    }
}
