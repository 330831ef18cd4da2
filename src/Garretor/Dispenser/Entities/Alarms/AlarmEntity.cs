/*
 * Stores one alarm definition; AlarmManager finds it by address and copies its fields into each
 * log row written when the alarm is raised.
 */
using System;

namespace Garretor.Dispenser.Entities.Alarms
{
    /// <summary>
    /// 报警定义：报警地址（类型、程序号、子索引）对应的级别、标题、描述和分类
    /// </summary>
    public class AlarmEntity
    {
        /// <summary>
        /// 0 marks an unsaved definition, which SaveAlarms inserts; any other value is updated.
        /// </summary>
        public long Id { get; set; }
        public byte Type { get; set; }
        public int PorgramNum { get; set; }
        public int SubIndex { get; set; }
        public int UnitId { get; set; }
        /// <summary>
        /// 报警级别：1 严重，2 次要
        /// </summary>
        public byte ALCD { get; set; }
        public string TitleCN { get; set; }
        public string TitleEN { get; set; }
        public string DescribeCN { get; set; }
        public string DescribeEN { get; set; }
        public string Category { get; set; }
        public DateTime? CreationTime { get; set; }
    }
}
