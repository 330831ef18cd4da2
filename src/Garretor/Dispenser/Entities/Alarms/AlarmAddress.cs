/*
 * Locates an alarm; lookups match Type, PorgramNum and SubIndex together.
 */
namespace Garretor.Dispenser.Entities.Alarms
{
    /// <summary>
    /// 报警地址
    /// </summary>
    public class AlarmAddress
    {
        public byte Type { get; set; }
        public int PorgramNum { get; set; }
        public int SubIndex { get; set; }
    }
}
