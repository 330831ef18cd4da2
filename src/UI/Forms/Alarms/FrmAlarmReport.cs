using Garretor.Dispenser.Enums;
using System;
using System.Windows.Forms;

namespace Garretor.Dispenser.UI.Forms.Alarms
{
    public class FrmAlarmReport : Form
    {
        public DateTime StartTime { get; set; }
        public DateTime EndTime { get; set; }
        public AlarmReportSegmentType SegmentType { get; set; }
        public bool IsUseCurrentDatabase { get; set; }
    }
}
