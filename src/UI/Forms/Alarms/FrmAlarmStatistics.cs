/*
 * Window that hosts the alarm statistics control, handing it the time range and the colors for
 * serious and secondary alarms.
 */
using Garretor.Dispenser.Alarms.WinForm.Resources;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Garretor.Dispenser.UI.Forms.Alarms
{
    /// <summary>
    /// 报警统计窗口：以给定的时间和颜色承载报警统计界面
    /// </summary>
    public class FrmAlarmStatistics : Form
    {
        public DateTime StartTime { get; set; }
        public DateTime EndTime { get; set; }
        public Color SeriousAlarmColor { get; set; }
        public Color SecondaryAlarmColor { get; set; }

        public FrmAlarmStatistics()
        {
            Text = AlarmResources.StrAlarmStat_Title;
            Size = new Size(1280, 760);
        }

        protected override void OnLoad(EventArgs e)
        {
            // 属性在构造之后才赋值，所以统计界面在显示前才创建
            Controls.Add(new UserControls.Alarms.UcAlarmStatistics
            {
                StartTime = StartTime,
                EndTime = EndTime,
                SeriousAlarmColor = SeriousAlarmColor,
                SecondaryAlarmColor = SecondaryAlarmColor,
                Dock = DockStyle.Fill
            });
            // The control is added before base.OnLoad, so it is already in place when the Load
            // event's handlers run.
            base.OnLoad(e);
        }
    }
}
