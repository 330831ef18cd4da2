using Garretor.Dispenser;
using Garretor.Dispenser.Entities;
using Garretor.Dispenser.Entities.Alarms;
using Garretor.Dispenser.Managers;
using Garretor.Dispenser.Managers.Alarms;
using Garretor.Dispenser.Managers.Settings;
using Garretor.Internationalization;
using Garretor.Repositories;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Garretor.Dispenser.Alarms.Tests
{
    /// <summary>
    /// Managers over a new SQLite file, registered in GlobalManager the way the start does it.
    /// </summary>
    public class TestEnvironment
    {
        public string DatabaseFile { get; }
        public AlarmManager AlarmManager { get; }
        public DictionaryManager DictionaryManager { get; }

        public TestEnvironment(bool showAlarmDialog = false)
        {
            DatabaseFile = Path.Combine(Path.GetTempPath(), $"alarms-{Guid.NewGuid():N}.db");
            var connectionString = $"Data Source={DatabaseFile}";
            var repository = new SQLiteRepository(connectionString);
            // Local strings are kept in the database, so each environment starts with none, as a new program does.
            GlobalInternationalizationManager.Language.UseDatabase(connectionString);
            DictionaryManager = new DictionaryManager(repository);
            AlarmManager = new AlarmManager(repository, new AlarmConfig { ShowAlarmDialog = showAlarmDialog });
            GlobalManager.Instance.Register(nameof(EManagerType.DictionaryManager), DictionaryManager);
            GlobalManager.Instance.Register(nameof(EManagerType.AlarmManager), AlarmManager);
        }

        /// <summary>
        /// Adds alarm types (key, name) and reloads them in the alarm manager.
        /// </summary>
        public TestEnvironment WithAlarmTypes(params (string Key, string Name)[] types)
        {
            var list = new List<DictionaryEntity>();
            foreach (var (key, name) in types)
            {
                list.Add(new DictionaryEntity { Type = "AlarmType", Key = key, Value = name });
            }
            DictionaryManager.Add(list).GetAwaiter().GetResult();
            AlarmManager.OnAlarmTypeChanged();
            return this;
        }

        public AlarmEntity AddAlarm(byte type, int program, int sub, byte level = 1, string title = null, string category = null)
        {
            var alarm = new AlarmEntity
            {
                Type = type, PorgramNum = program, SubIndex = sub, ALCD = level,
                TitleCN = title ?? $"报警{type}-{program}-{sub}", TitleEN = title ?? $"Alarm {type}-{program}-{sub}",
                Category = category
            };
            AlarmManager.SaveAlarms(new List<AlarmEntity> { alarm }).GetAwaiter().GetResult();
            return alarm;
        }

        /// <summary>
        /// The update, delete and import callbacks that the alarm manager holds; a closed screen leaves none.
        /// </summary>
        public int Callbacks() => new[] { "_updatedCallbacks", "_deletedCallbacks", "_importedCallbacks" }
            .Sum(name => ((List<Action>)typeof(AlarmManager).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(AlarmManager)).Count);

        public static AlarmAddress Address(byte type, int program, int sub)
        {
            return new AlarmAddress { Type = type, PorgramNum = program, SubIndex = sub };
        }
    }
}
