namespace Garretor.Dispenser.Managers.Settings
{
    /// <summary>
    /// 报警模块设置
    /// </summary>
    public class AlarmConfig
    {
        /// <summary>
        /// 报警时是否弹出实时报警窗口
        /// </summary>
        public bool ShowAlarmDialog { get; set; } = true;
    }
}
