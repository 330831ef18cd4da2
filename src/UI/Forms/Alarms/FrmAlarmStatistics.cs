using System;
using System.Drawing;
using System.Windows.Forms;

namespace Garretor.Dispenser.UI.Forms.Alarms
{
    public class FrmAlarmStatistics : Form
    {
        public DateTime StartTime { get; set; }
        public DateTime EndTime { get; set; }
        public Color SeriousAlarmColor { get; set; }
        public Color SecondaryAlarmColor { get; set; }
    }
}
