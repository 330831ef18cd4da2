/*
 * Tests of the alarm manager and the dictionary manager, each with its own TestEnvironment.
 * Raising and then resetting an alarm must leave one log row in the database file, checked by
 * reading the table with SQLite. An unknown address or a repeated raise must add no row. A paged,
 * filtered query must return the total count and one page of rows, newest first. Alarm types get
 * their names from local strings and sort by numeric value. The dictionary manager is taken
 * through add, update, delete and clear.
 */
using Garretor.Dispenser.Entities;
using Garretor.Dispenser.Entities.Alarms;
using Garretor.Dispenser.Enums;
using Microsoft.Data.Sqlite;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Xunit;

namespace Garretor.Dispenser.Alarms.Tests
{
    public class AlarmManagerTests
    {
        [Fact]
        public void AlarmThenResetLeavesOneResetLogInTheFile()
        {
            var env = new TestEnvironment().WithAlarmTypes(("1", "设备"));
            var alarm = env.AddAlarm(1, 10, 2);
            AlarmEntity[] raised = null;
            // Keeps the array from the last AlarmsIn event, so the test can check which alarm was
            // raised.
            env.AlarmManager.AlarmsIn += (s, e) => raised = e;

            env.AlarmManager.RaiseAlarm(TestEnvironment.Address(1, 10, 2)).Wait();
            env.AlarmManager.ResetAlarm(TestEnvironment.Address(1, 10, 2)).Wait();

            Assert.Equal(alarm.Id, raised.Single().Id);
            // Reads the table straight from the file, without the manager, to see what was
            // actually stored.
            using (var connection = new SqliteConnection($"Data Source={env.DatabaseFile}"))
            {
                connection.Open();
                var command = connection.CreateCommand();
                command.CommandText = "SELECT AlarmId, Status, CreationTime, ResetTime FROM AlarmLogEntity";
                using (var reader = command.ExecuteReader())
                {
                    Assert.True(reader.Read());
                    Assert.Equal(alarm.Id, reader.GetInt64(0));
                    Assert.Equal((long)AlarmStatus.Reset, reader.GetInt64(1));
                    Assert.False(reader.IsDBNull(2));
                    Assert.False(reader.IsDBNull(3));
                    // Exactly one row, holding both times, shows the reset completed the existing
                    // log instead of writing a second one.
                    Assert.False(reader.Read());
                }
            }
        }

        [Fact]
        public void SignalsForAnUnknownAddressOrARepeatedAlarmWriteNoSecondLog()
        {
            var env = new TestEnvironment().WithAlarmTypes(("1", "设备"));
            env.AddAlarm(1, 10, 2);

            // Address (1,10,3) was never registered. The second raise of (1,10,2) repeats an alarm
            // that is still active.
            env.AlarmManager.RaiseAlarm(TestEnvironment.Address(1, 10, 3)).Wait();
            env.AlarmManager.RaiseAlarm(TestEnvironment.Address(1, 10, 2)).Wait();
            env.AlarmManager.RaiseAlarm(TestEnvironment.Address(1, 10, 2)).Wait();

            var (logs, count) = env.AlarmManager.GetListAndCountAsync(null, null, 1, 100).Result;
            Assert.Equal(1, count);
            // The one log is still active: status Alarm and no reset time.
            Assert.Equal(AlarmStatus.Alarm, logs[0].Status);
            Assert.Null(logs[0].ResetTime);
        }

        [Fact]
        public void PagedQueryFiltersAndReturnsNewestFirst()
        {
            var env = new TestEnvironment();
            var start = new DateTime(2026, 1, 1, 8, 0, 0);
            for (int i = 0; i < 30; i++)
            {
                env.AlarmManager.AlarmRepository.InsertAsync(new AlarmLogEntity
                {
                    Type = 1, ALCD = (byte)(i % 2 == 0 ? 1 : 2), TitleCN = "报警" + i,
                    Status = AlarmStatus.Alarm, CreationTime = start.AddMinutes(i)
                }).Wait();
            }

            // 15 rows of level 1; page 2 of 3 with 6 rows a page holds rows 7 to 12, newest first.
            Expression<Func<AlarmLogEntity, bool>> predicate = w => w.CreationTime >= start;
            // And joins both conditions into one lambda under the first one's parameter, so the
            // query sees w => w.CreationTime >= start && w.ALCD == 1.
            predicate = predicate.And(w => w.ALCD == 1);
            var (page, total) = env.AlarmManager.GetListAndCountAsync(predicate,
                o => o.OrderByDescending(r => r.CreationTime), 2, 6).Result;

            // The total counts every match (15), not only the 6 rows on the page.
            Assert.Equal(15, total);
            Assert.Equal(new[] { 16, 14, 12, 10, 8, 6 }, page.Select(x => (int)(x.CreationTime.Value - start).TotalMinutes));
        }

        [Fact]
        public void AlarmTypesAreNamedByTheirLocalStringAndSortedByValue()
        {
            // The key "x" is not a number and does not appear in the lists below.
            var env = new TestEnvironment().WithAlarmTypes(("3", "工艺"), ("1", "设备"), ("x", "坏值"));
            Garretor.Internationalization.GlobalInternationalizationManager.Language.SetBatch(new List<string[]>
            {
                new[] { "garretor.dispenser.alarms", "AlarmType", "AlarmType3", "工艺报警" }
            });
            try
            {
                // Sorted by value, 1 comes before 3. The local string AlarmType3 replaces the
                // dictionary name 工艺.
                Assert.Equal(new[] { "设备", "工艺报警" }, env.AlarmManager.AlarmType_KeyValuePairList.Select(x => x.Key));
                Assert.Equal("工艺报警", env.AlarmManager.AlarmType_Value2LocalName[3]);
            }
            finally
            {
                // Removes the AlarmType local strings, so later tests see the dictionary names
                // again.
                env.AlarmManager.DeleteLocalString("AlarmType");
            }
        }
    }

    public class DictionaryManagerTests
    {
        [Fact]
        public void AddUpdateClearAndDelete()
        {
            var env = new TestEnvironment();
            var manager = env.DictionaryManager;
            Assert.True(manager.Add(new List<DictionaryEntity>
            {
                new DictionaryEntity { Type = "AlarmType", Key = "1", Value = "设备" },
                new DictionaryEntity { Type = "AlarmType", Key = "2", Value = "工艺" },
                new DictionaryEntity { Type = "Other", Key = "1", Value = "其他" }
            }).Result);

            var types = manager.Get("AlarmType").Result;
            // Get returns only the AlarmType entries, so the Other entry is left out. Each entry
            // has a CreationTime filled in by Add.
            Assert.Equal(2, types.Count);
            Assert.All(types, x => Assert.NotNull(x.CreationTime));

            types[0].Value = "设备报警";
            Assert.True(manager.Update(new List<DictionaryEntity> { types[0] }).Result);
            Assert.Equal("设备报警", manager.Get("AlarmType").Result.Single(x => x.Id == types[0].Id).Value);

            manager.DeleteAsync(types[1].Id).Wait();
            Assert.Single(manager.Get("AlarmType").Result);

            manager.Clear("AlarmType").Wait();
            Assert.Empty(manager.Get("AlarmType").Result);
            // Clear removes only its own type; the Other entry stays.
            Assert.Single(manager.Get("Other").Result);
        }
    }
}
