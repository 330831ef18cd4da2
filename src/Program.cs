/*
 * Starts the alarm application: applies the configured language, opens the SQLite database named
 * in the settings, builds and registers the dictionary and alarm managers, signs in a configured
 * role if there is one, then runs the main form. Once the form is shown, a simulated device
 * reading from console input is started, and its raise and reset signals are forwarded to the
 * alarm manager.
 */
using Garretor.Devices;
using Garretor.Dispenser.Alarms.WinForm.Resources;
using Garretor.Dispenser.Entities.Alarms;
using Garretor.Dispenser.Managers;
using Garretor.Dispenser.Managers.Alarms;
using Garretor.Dispenser.Managers.Settings;
using Garretor.Dispenser.UI;
using Garretor.Internationalization;
using Garretor.Logging;
using Garretor.Repositories;
using Garretor.User;
using Garretor.User.Entities.User;
using Garretor.User.Enums;
using Microsoft.Extensions.Logging;
using System;
using System.Configuration;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace Garretor.Dispenser
{
    internal static class Program
    {
        [STAThread]
        private static void Main()
        {
            var settings = ConfigurationManager.AppSettings;
            var language = settings["Language"];
            var culture = new CultureInfo(language.ToDesignedCultureInfoName());
            Thread.CurrentThread.CurrentUICulture = culture;
            AlarmResources.Culture = culture;
            GlobalInternationalizationManager.Language.SetCurrentLanguage(language);

            // The database file is resolved against the executable's directory, with alarms.db
            // when DatabaseFile is unset.
            var databaseFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, settings["DatabaseFile"] ?? "alarms.db");
            var connectionString = $"Data Source={databaseFile}";
            var repository = new SQLiteRepository(connectionString);
            // Translations are stored in the same database as the alarms.
            GlobalInternationalizationManager.Language.UseDatabase(connectionString);
            // For ShowAlarmDialog, a missing or unparsable setting leaves the dialog on; only a
            // value that parses to false, such as "False", turns it off.
            var alarmManager = new AlarmManager(repository, new AlarmConfig
            {
                ShowAlarmDialog = !bool.TryParse(settings["ShowAlarmDialog"], out bool showAlarmDialog) || showAlarmDialog
            });
            // Registered under the enum member names, which the forms use with GetManager.
            GlobalManager.Instance.Register(nameof(EManagerType.DictionaryManager), new DictionaryManager(repository));
            GlobalManager.Instance.Register(nameof(EManagerType.AlarmManager), alarmManager);

            // A missing or unknown role leaves nobody signed in.
            if (Enum.TryParse(settings["SignedInRole"], out RoleType role))
            {
                GlobalUserManager.Instance.Login(new UserInfo { UserName = role.ToString(), Role = role });
            }

            Application.EnableVisualStyles();
            var mainForm = new FrmMain();
            GlobalManager.Instance.MainForm = mainForm;
            AlarmInstance.Init();
            // 设备信号在主窗体显示后才接收，实时报警窗口需要主窗体的句柄
            mainForm.Shown += (s, e) => StartDevice(alarmManager);
            Application.Run(mainForm);
        }

        private static void StartDevice(IAlarmManager alarmManager)
        {
            var logger = LoggerFactory.Instance.CreateLogger("Device");
            var device = new DispenserDeviceSimulator();
            // Each handler waits for the manager call to finish, so the raising thread is held
            // until the alarm is written.
            device.AlarmRaised += (type, program, sub) => Handle(logger, alarmManager.RaiseAlarm(Address(type, program, sub)));
            device.AlarmReset += (type, program, sub) => Handle(logger, alarmManager.ResetAlarm(Address(type, program, sub)));
            device.Start(Console.In);
        }

        private static AlarmAddress Address(byte type, int program, int sub)
        {
            return new AlarmAddress { Type = type, PorgramNum = program, SubIndex = sub };
        }

        private static void Handle(ILogger logger, Task task)
        {
            try
            {
                // Errors are logged, not rethrown, so a failed signal doesn't propagate to the
                // device that raised it.
                task.GetAwaiter().GetResult();
            }
            catch (Exception ex)
            {
                logger.LogError(ex.Message + Environment.NewLine + ex.StackTrace);
            }
        }
    }
}
