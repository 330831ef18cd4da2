/*
 * Lists every log row still in Alarm status, newest first, and reloads when the alarm manager
 * reports entries updated or deleted. Callbacks can arrive on any thread, so Reload hands the work
 * to the UI thread with BeginInvoke. A user close only hides the form, so the instance and its
 * subscriptions stay alive.
 */
using Garretor.Dispenser.Alarms.WinForm.Resources;
using Garretor.Dispenser.Enums;
using Garretor.Dispenser.Managers.Alarms;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Garretor.Dispenser.UI.Forms.Alarms
{
    /// <summary>
    /// 实时报警：当前未复位的报警，最新的在前
    /// </summary>
    public class FrmAlarmRealtime : Form
    {
        private readonly IAlarmManager _alarmManager;
        private readonly DataGridView DgvMain;

        public FrmAlarmRealtime()
        {
            // Relies on Program having registered the manager first; otherwise this is null.
            _alarmManager = GlobalManager.Instance.GetManager<IAlarmManager>(nameof(EManagerType.AlarmManager));
            Text = AlarmResources.StrAlarmRealtime_Title;
            Size = new Size(900, 360);
            ShowInTaskbar = false;
            DgvMain = new DataGridView
            {
                Dock = DockStyle.Fill,
                ReadOnly = true,
                AllowUserToAddRows = false,
                RowHeadersVisible = false,
                AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill
            };
            // Column order must match the order of values in Rows.Add in LoadDataListAsync.
            DgvMain.Columns.Add("Type", AlarmResources.StrAlarmHis_ExportCol7);
            DgvMain.Columns.Add("PorgramNum", AlarmResources.StrAlarmHis_ExportCol1);
            DgvMain.Columns.Add("SubIndex", AlarmResources.StrAlarmHis_ExportCol3);
            DgvMain.Columns.Add("Level", AlarmResources.StrAlarmHis_ExportCol5);
            DgvMain.Columns.Add("Title", AlarmResources.StrAlarmHis_ExportCol9);
            DgvMain.Columns.Add("CreationTime", AlarmResources.StrAlarmHis_ExportCol11);
            Controls.Add(DgvMain);

            // 报警发生（AlarmsIn 之后）、复位和删除都会回调；回调来自其他线程，窗口有句柄后才转到界面线程重新加载
            _alarmManager.SubscribeAlarmEntryUpdated(Reload);
            _alarmManager.SubscribeAlarmEntryDeleted(Reload);
        }

        private void Reload()
        {
            // Before the handle exists nothing is queued, so the grid fills on the first
            // notification after the window is created.
            if (IsHandleCreated)
            {
                BeginInvoke(async () => await LoadDataListAsync());
            }
        }

        private async System.Threading.Tasks.Task LoadDataListAsync()
        {
            // Page 1 with int.MaxValue rows returns every unreset log row.
            var (logs, _) = await _alarmManager.GetListAndCountAsync(w => w.Status == AlarmStatus.Alarm,
                o => o.OrderByDescending(r => r.CreationTime), 1, int.MaxValue);
            var types = _alarmManager.AlarmType_Value2LocalName;
            DgvMain.Rows.Clear();
            foreach (var m in logs)
            {
                // Unknown type values show as numbers; ALCD 1 shows as high and any other level as
                // low; titles come from the translation keyed Title plus AlarmId, falling back to
                // TitleCN.
                DgvMain.Rows.Add(types.TryGetValue(m.Type, out string type) ? type : m.Type.ToString(), m.PorgramNum, m.SubIndex,
                    m.ALCD == 1 ? AlarmResources.StrAlarmLevel_High : AlarmResources.StrAlarmLevel_Low,
                    _alarmManager.GetLocalString("UcAlarmEdit", "Title" + m.AlarmId, m.TitleCN), m.CreationTime);
            }
        }

        /// <summary>
        /// 关闭只是隐藏，下次报警时显示的仍是这一个窗口
        /// </summary>
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // Other close reasons, such as the application exiting, close the window normally.
            if (e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
                Hide();
            }
            base.OnFormClosing(e);
        }
    }
}
