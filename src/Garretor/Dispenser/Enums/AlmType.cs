/*
 * Fixed alarm types whose descriptions EnumExtension.ToNumDescList can turn into display pairs.
 */
using System.ComponentModel;

namespace Garretor.Dispenser.Enums
{
    /// <summary>
    /// 报警类型（固定枚举，早期版本的报警统计使用）
    /// </summary>
    public enum AlmType : byte
    {
        [Description("系统报警")]
        System = 0,
        [Description("设备报警")]
        Device = 1,
        [Description("工艺报警")]
        Process = 2,
        [Description("通讯报警")]
        Communication = 3
    }
}
