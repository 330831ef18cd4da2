/*
 * Keeps alarm definitions, alarm log rows and alarm types in one SQLite repository. Device signals
 * arrive through RaiseAlarm and ResetAlarm, which find the definition and any unreset log rows by
 * type, program number and sub-index, write log rows, then raise AlarmsIn and run the update
 * callbacks that open views use to reload. Alarm types are dictionary rows of type AlarmType,
 * cached at construction and reloaded only by OnAlarmTypeChanged. User-facing titles and
 * descriptions live in the internationalization store, which DeleteAlarm and ImportAlarms clear
 * alongside the rows.
 */
using Garretor.Dispenser.Entities;
using Garretor.Dispenser.Entities.Alarms;
using Garretor.Dispenser.Enums;
using Garretor.Dispenser.Managers.Settings;
using Garretor.Internationalization;
using Garretor.Logging;
using Garretor.Repositories;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;

namespace Garretor.Dispenser.Managers.Alarms
{
    /// <summary>
    /// 报警管理：报警定义、报警记录和报警类型，存于程序的 SQLite 数据库
    /// </summary>
    public class AlarmManager : IAlarmManager
    {
        private readonly ILogger _logger = LoggerFactory.Instance.CreateLogger<AlarmManager>();
        /// <summary>
        /// Callback lists for Notify; each list serves as its own lock, so subscribing and
        /// notifying from different threads don't race.
        /// </summary>
        private readonly List<Action> _updatedCallbacks = new List<Action>();
        private readonly List<Action> _deletedCallbacks = new List<Action>();
        private readonly List<Action> _importedCallbacks = new List<Action>();
        /// <summary>
        /// Cached AlarmType dictionary rows; LoadAlarmTypes reassigns the whole list, so a reader
        /// sees either the old or the new list.
        /// </summary>
        private List<DictionaryEntity> _alarmTypes = new List<DictionaryEntity>();

        public AlarmManager(SQLiteRepository repository, AlarmConfig alarmConfig)
        {
            AlarmRepository = repository;
            AlarmConfig = alarmConfig;
            // The constructor blocks until alarm types are read, so the type properties work right
            // after construction.
            LoadAlarmTypes();
        }

        public AlarmConfig AlarmConfig { get; }
        public SQLiteRepository AlarmRepository { get; }

        public event EventHandler<AlarmEntity[]> AlarmsIn;
        public event EventHandler AlarmTypeChanged;
        public event EventHandler AlarmSaving;
        public event EventHandler AlarmSaved;
        public event Action<bool> OnReadOnlyModeChanged;

        public bool IsReadOnlyMode { get; private set; }

        public void SetReadOnlyMode(bool isReadOnly = true)
        {
            IsReadOnlyMode = isReadOnly;
            OnReadOnlyModeChanged?.Invoke(isReadOnly);
        }

        public List<KeyValuePair<string, byte>> AlarmType_KeyValuePairList
        {
            get
            {
                var list = new List<KeyValuePair<string, byte>>();
                foreach (var row in _alarmTypes)
                {
                    // Rows whose Key is not a number from 0 to 255, such as "300" or "A", are left
                    // out.
                    if (byte.TryParse(row.Key, out byte value))
                    {
                        // The display name comes from group AlarmType under AlarmType plus the
                        // key, e.g. key 2 looks up AlarmType2, falling back to the stored Value.
                        list.Add(new KeyValuePair<string, byte>(GetLocalString("AlarmType", "AlarmType" + row.Key, row.Value), value));
                    }
                }
                // Sorting by value gives drop-downs a stable order; the list is rebuilt on every
                // get.
                return list.OrderBy(x => x.Value).ToList();
            }
        }

        public Dictionary<byte, string> AlarmType_Value2LocalName
        {
            get
            {
                var dictionary = new Dictionary<byte, string>();
                // If two rows share a value, the later one in sorted order overwrites the earlier
                // name.
                AlarmType_KeyValuePairList.ForEach(x => dictionary[x.Value] = x.Key);
                return dictionary;
            }
        }

        public void OnAlarmTypeChanged()
        {
            // Reloading first means handlers of AlarmTypeChanged read the new types.
            LoadAlarmTypes();
            AlarmTypeChanged?.Invoke(this, EventArgs.Empty);
        }

        public void OnAlarmSaving() => AlarmSaving?.Invoke(this, EventArgs.Empty);

        public void OnAlarmSaved() => AlarmSaved?.Invoke(this, EventArgs.Empty);

        private void LoadAlarmTypes()
        {
            // Waits synchronously on the repository; a caller on the UI thread blocks until the
            // query ends.
            _alarmTypes = AlarmRepository.GetAllAsync<DictionaryEntity>(x => x.Type == "AlarmType").GetAwaiter().GetResult();
        }

        public Task<(List<AlarmLogEntity>, long)> GetListAndCountAsync(Expression<Func<AlarmLogEntity, bool>> predicate,
            Func<IQueryable<AlarmLogEntity>, IOrderedQueryable<AlarmLogEntity>> orderBy, int pageIndex, int pageSize)
        {
            return AlarmRepository.GetListAsync(predicate, orderBy, pageIndex, pageSize);
        }

        public async Task<AlarmEntity> GetAlarm(AlarmAddress address)
        {
            // Every definition at the address is fetched and the first is returned; null when none
            // match.
            var alarms = await AlarmRepository.GetAllAsync<AlarmEntity>(x => x.Type == address.Type
                && x.PorgramNum == address.PorgramNum && x.SubIndex == address.SubIndex);
            return alarms.FirstOrDefault();
        }

        public Task<List<AlarmEntity>> GetAllAlarms()
        {
            return AlarmRepository.GetAllAsync<AlarmEntity>();
        }

        public async Task SaveAlarms(List<AlarmEntity> alarms)
        {
            foreach (var alarm in alarms)
            {
                // Id 0 marks a new definition: it gets a CreationTime and is inserted; any other
                // Id is updated in place.
                if (alarm.Id == 0)
                {
                    alarm.CreationTime = DateTime.Now;
                    await AlarmRepository.InsertAsync(alarm);
                }
                else
                {
                    await AlarmRepository.UpdateAsync(alarm);
                }
            }
            // One notification covers the whole batch; if a write throws, later items are not
            // written and no callback runs.
            Notify(_updatedCallbacks);
        }

        public async Task DeleteAlarm(long id)
        {
            await AlarmRepository.DeleteAsync<AlarmEntity>(id);
            // Localized texts are keyed by definition id, so they are removed with the row;
            // existing log rows are kept.
            DeleteLocalString("UcAlarmEdit", "Title" + id);
            DeleteLocalString("UcAlarmEdit", "Describe" + id);
            Notify(_deletedCallbacks);
        }

        public async Task ImportAlarms(List<AlarmEntity> alarms)
        {
            // Import replaces all definitions, together with the whole UcAlarmEdit text group.
            await AlarmRepository.DeleteAllAsync<AlarmEntity>();
            DeleteLocalString("UcAlarmEdit");
            foreach (var alarm in alarms)
            {
                // Clearing Id makes each imported row an insert instead of keeping the id it came
                // with.
                alarm.Id = 0;
                alarm.CreationTime = DateTime.Now;
                await AlarmRepository.InsertAsync(alarm);
            }
            Notify(_importedCallbacks);
        }

        public async Task RaiseAlarm(AlarmAddress address)
        {
            var alarm = await GetAlarm(address);
            if (alarm == null)
            {
                // An address without a definition is logged and ignored: no log row, event or
                // callback.
                _logger.LogWarning($"报警地址 {address.Type}/{address.PorgramNum}/{address.SubIndex} 没有报警定义");
                return;
            }
            // While a row for this address is still in Alarm status, a repeated raise signal adds
            // nothing until ResetAlarm runs.
            if ((await GetActiveLogs(address)).Count > 0)
            {
                return;
            }

            // The log row copies the definition's texts and level, so later edits to the
            // definition don't change past rows.
            await AlarmRepository.InsertAsync(new AlarmLogEntity
            {
                AlarmId = alarm.Id,
                Type = alarm.Type,
                PorgramNum = alarm.PorgramNum,
                SubIndex = alarm.SubIndex,
                UnitId = alarm.UnitId,
                ALCD = alarm.ALCD,
                Status = AlarmStatus.Alarm,
                TitleCN = alarm.TitleCN,
                TitleEN = alarm.TitleEN,
                DescribeCN = alarm.DescribeCN,
                DescribeEN = alarm.DescribeEN,
                CreationTime = DateTime.Now
            });
            // AlarmsIn runs before the update callbacks, both on the caller's thread.
            AlarmsIn?.Invoke(this, new[] { alarm });
            Notify(_updatedCallbacks);
        }

        public async Task ResetAlarm(AlarmAddress address)
        {
            var logs = await GetActiveLogs(address);
            foreach (var log in logs)
            {
                log.ResetTime = DateTime.Now;
                log.Status = AlarmStatus.Reset;
                await AlarmRepository.UpdateAsync(log);
            }
            // No notification when nothing was reset, e.g. a reset signal for an address that was
            // never raised.
            if (logs.Count > 0)
            {
                Notify(_updatedCallbacks);
            }
        }

        private Task<List<AlarmLogEntity>> GetActiveLogs(AlarmAddress address)
        {
            return AlarmRepository.GetAllAsync<AlarmLogEntity>(x => x.Status == AlarmStatus.Alarm && x.Type == address.Type
                && x.PorgramNum == address.PorgramNum && x.SubIndex == address.SubIndex);
        }

        public async Task DeleteAllAlarmLogs()
        {
            // Removes log rows only; definitions stay. Deleted callbacks run, not updated ones.
            await AlarmRepository.DeleteAllAsync<AlarmLogEntity>();
            Notify(_deletedCallbacks);
        }

        public string GetLocalString(string group, string name, string defaultValue)
        {
            return GlobalInternationalizationManager.Language.GetString(group, name, defaultValue);
        }

        public void DeleteLocalString(string group, string name = null)
        {
            GlobalInternationalizationManager.Language.Delete(group, name);
        }

        public void SubscribeAlarmEntryUpdated(Action callback) => Subscribe(_updatedCallbacks, callback);

        public void SubscribeAlarmEntryDeleted(Action callback) => Subscribe(_deletedCallbacks, callback);

        public void SubscribeAlarmEntryImported(Action callback) => Subscribe(_importedCallbacks, callback);

        public void UnsubscribeAlarmEntryUpdated(Action callback) => Unsubscribe(_updatedCallbacks, callback);

        public void UnsubscribeAlarmEntryDeleted(Action callback) => Unsubscribe(_deletedCallbacks, callback);

        public void UnsubscribeAlarmEntryImported(Action callback) => Unsubscribe(_importedCallbacks, callback);

        private static void Subscribe(List<Action> callbacks, Action callback)
        {
            lock (callbacks)
            {
                // Adding the same callback twice makes it run twice per notification.
                callbacks.Add(callback);
            }
        }

        private static void Unsubscribe(List<Action> callbacks, Action callback)
        {
            lock (callbacks)
            {
                // List.Remove drops only the first matching entry, so one unsubscribe undoes one
                // subscribe.
                callbacks.Remove(callback);
            }
        }

        /// <summary>
        /// 逐个回调，某个订阅者（如已关闭的窗口）出错不影响其他订阅者
        /// </summary>
        private void Notify(List<Action> callbacks)
        {
            Action[] copy;
            lock (callbacks)
            {
                // Callbacks run on a copy outside the lock, so a callback may subscribe or
                // unsubscribe without changing the list being walked.
                copy = callbacks.ToArray();
            }
            foreach (var callback in copy)
            {
                try
                {
                    callback();
                }
                catch (Exception ex)
                {
                    // Only the message is kept, at debug level; the stack trace is dropped.
                    _logger.LogDebug(ex.Message);
                }
            }
        }
    }
}
