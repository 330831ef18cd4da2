/*
 * Subscribes to the alarm manager so that each incoming batch of alarms brings up one shared
 * realtime alarm form, owned by the main form, when the alarm config allows dialogs. Init must run
 * first, because it creates the form and fetches the manager that ShowAlarmRealtime uses. Also
 * offers a design-time check.
 */
using Garretor.Dispenser.Entities.Alarms;
using Garretor.Dispenser.Managers.Alarms;
using Garretor.Dispenser.UI.Forms.Alarms;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Forms;

namespace Garretor.Dispenser
{
    public static class AlarmInstance
    {
         static FrmAlarmRealtime _frmAlarmRealtime;
        static IAlarmManager _alarmManager;
        public static void Init()
        {
            _frmAlarmRealtime = new FrmAlarmRealtime();
             _alarmManager = GlobalManager.Instance.GetManager<IAlarmManager>(nameof(EManagerType.AlarmManager));
            // 注册报警事件
            _alarmManager.AlarmsIn += _alarmManager_AlarmsIn;

        }

        private static void _alarmManager_AlarmsIn(object sender, AlarmEntity[] e)
        {
            ShowAlarmRealtime();
        }
        internal static void ShowAlarmRealtime()
        {
            if (!_alarmManager.AlarmConfig.ShowAlarmDialog) return;
            // Invoke runs the show on the main form's UI thread, so the event can be raised from
            // any thread.
            GlobalManager.Instance.MainForm.Invoke(() =>
            {
                // The single form is reused, and a form that is already visible is left as it is.
                if (!_frmAlarmRealtime.Visible)
                {
                    _frmAlarmRealtime.Show(GlobalManager.Instance.MainForm);
                }
            });
        }

        /// <summary>
        /// 判断当前运行程序集的父程序是否为设计模式
        /// </summary>
        /// <returns></returns>
        public static bool IsParentDesignMode()
        {
            bool isDesigner = false;
            if (LicenseManager.UsageMode == LicenseUsageMode.Designtime)
            {
                isDesigner = true;
            }
            else if (Process.GetCurrentProcess().ProcessName == "devenv")
            {
                isDesigner = true;
            }
            return isDesigner;
        }
    }
}
