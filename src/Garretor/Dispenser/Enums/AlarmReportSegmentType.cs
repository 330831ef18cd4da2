namespace Garretor.Dispenser.Enums
{
    /// <summary>
    /// 分类报表的时间分段
    /// </summary>
    public enum AlarmReportSegmentType
    {
        Hour
    }
}
