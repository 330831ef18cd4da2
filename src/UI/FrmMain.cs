/*
 * Builds the main window in the constructor: a 1280 by 800 form filled by one tab control with two
 * pages titled from the resource strings, each holding a single user control docked to fill its
 * page.
 */
using Garretor.Dispenser.Alarms.WinForm.Resources;
using Garretor.Dispenser.UI.UserControls.Alarms;
using System.Drawing;
using System.Windows.Forms;

namespace Garretor.Dispenser.UI
{
    /// <summary>
    /// 主窗体：报警查询和报警设置各占一页
    /// </summary>
    public class FrmMain : Form
    {
        public FrmMain()
        {
            Text = AlarmResources.StrMain_Title;
            Size = new Size(1280, 800);
            var tabControl = new TabControl { Dock = DockStyle.Fill };
            var tabHistory = new TabPage(AlarmResources.StrMain_TabHistory);
            tabHistory.Controls.Add(new UcAlarmHistory { Dock = DockStyle.Fill });
            var tabSettings = new TabPage(AlarmResources.StrMain_TabSettings);
            tabSettings.Controls.Add(new UcAlarmEditPro { Dock = DockStyle.Fill });
            // Pages are added in this order, so the history page is the first tab and the one
            // shown at start.
            tabControl.TabPages.Add(tabHistory);
            tabControl.TabPages.Add(tabSettings);
            Controls.Add(tabControl);
        }
    }
}
