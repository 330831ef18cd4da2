using System;

namespace Garretor.Dispenser.Entities
{
    /// <summary>
    /// 字典表的一行：Type 分组（如 "AlarmType"），Key 和 Value 为键值
    /// </summary>
    public class DictionaryEntity
    {
        public long Id { get; set; }
        public string Key { get; set; }
        public string Value { get; set; }
        public string Type { get; set; }
        public DateTime? CreationTime { get; set; }
    }

    /// <summary>
    /// 界面显示用的字典行，SN 为显示序号
    /// </summary>
    public class DictionaryEntityEx : DictionaryEntity
    {
        public int SN { get; set; }
    }
}
