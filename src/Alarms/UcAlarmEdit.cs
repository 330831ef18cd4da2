using Garretor.Windows.Forms;

namespace Garretor.Dispenser.UI.UserControls.Alarms
{
    public class UcAlarmEdit : ThemeUserControl
    {
    }
}
