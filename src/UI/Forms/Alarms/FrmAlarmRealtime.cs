using System.Windows.Forms;

namespace Garretor.Dispenser.UI.Forms.Alarms
{
    public class FrmAlarmRealtime : Form
    {
    }
}
