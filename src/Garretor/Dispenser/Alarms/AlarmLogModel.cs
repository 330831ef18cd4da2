/*
 * Holds the data for one alarm record as it is shown and exported, with no logic of its own.
 * ExportToExcelByStream picks columns by their index in GetProperties, so each property's position
 * here is the index that callers use.
 */
using Garretor.Dispenser.Enums;
using System;

namespace Garretor.Dispenser.Alarms
{
    /// <summary>
    /// 报警记录的显示和导出模型；导出按属性的声明顺序取列，顺序不可随意调整
    /// </summary>
    public class AlarmLogModel
    {
        public int RowNum { get; set; }
        public int PorgramNum { get; set; }
        public int UnitId { get; set; }
        public int SubIndex { get; set; }
        public string StatusString { get; set; }
        public long AlarmId { get; set; }
        public string Level { get; set; }
        public string Describe { get; set; }
        /// <summary>
        /// 报警类型名称
        /// </summary>
        public string Type { get; set; }
        public AlarmStatus Status { get; set; }
        public string Title { get; set; }
        public long Id { get; set; }
        public DateTime? CreationTime { get; set; }
        public DateTime? ResetTime { get; set; }
        /// <summary>
        /// A null Cost, CreationTime or ResetTime is exported as an empty cell through
        /// ImportExportHelper.Format.
        /// </summary>
        public TimeSpan? Cost { get; set; }
    }
}
