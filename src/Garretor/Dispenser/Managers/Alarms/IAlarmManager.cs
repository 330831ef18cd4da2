/*
 * Contract through which Program and the forms reach the alarm manager via GlobalManager:
 * definitions, log rows through the inherited paged query, alarm types, read-only mode, localized
 * texts and change callbacks. Callers write with the Save, Delete and Import methods, and views
 * subscribe so they can reload after those writes.
 */
using Garretor.Dispenser.Entities.Alarms;
using Garretor.Dispenser.Managers.Settings;
using Garretor.Dispenser.Managers.SQLiteManagers;
using Garretor.Repositories;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Garretor.Dispenser.Managers.Alarms
{
    public interface IAlarmManager : ISQLiteManager<AlarmLogEntity>
    {
        AlarmConfig AlarmConfig { get; }
        SQLiteRepository AlarmRepository { get; }

        /// <summary>
        /// 有报警发生时触发，参数为发生报警的报警定义
        /// </summary>
        event EventHandler<AlarmEntity[]> AlarmsIn;
        event EventHandler AlarmTypeChanged;
        event EventHandler AlarmSaving;
        event EventHandler AlarmSaved;
        event Action<bool> OnReadOnlyModeChanged;

        bool IsReadOnlyMode { get; }
        void SetReadOnlyMode(bool isReadOnly = true);

        /// <summary>
        /// 报警类型（名称, 值），按值排序
        /// </summary>
        List<KeyValuePair<string, byte>> AlarmType_KeyValuePairList { get; }
        /// <summary>
        /// Maps a type value to its localized name, built from the sorted list; forms fall back to
        /// the number for values that are missing.
        /// </summary>
        Dictionary<byte, string> AlarmType_Value2LocalName { get; }
        void OnAlarmTypeChanged();
        void OnAlarmSaving();
        void OnAlarmSaved();

        /// <summary>
        /// Null when no definition has that address.
        /// </summary>
        Task<AlarmEntity> GetAlarm(AlarmAddress address);
        Task<List<AlarmEntity>> GetAllAlarms();
        /// <summary>
        /// Rows with Id 0 are inserted, others updated.
        /// </summary>
        Task SaveAlarms(List<AlarmEntity> alarms);
        Task DeleteAlarm(long id);
        /// <summary>
        /// Replaces every existing definition.
        /// </summary>
        Task ImportAlarms(List<AlarmEntity> alarms);

        /// <summary>
        /// 设备报警信号：按报警定义写一条报警记录并触发 AlarmsIn
        /// </summary>
        Task RaiseAlarm(AlarmAddress address);
        /// <summary>
        /// 设备复位信号：该地址未复位的报警记录写入复位时间和复位状态
        /// </summary>
        Task ResetAlarm(AlarmAddress address);
        /// <summary>
        /// Leaves definitions in place.
        /// </summary>
        Task DeleteAllAlarmLogs();

        string GetLocalString(string group, string name, string defaultValue);
        void DeleteLocalString(string group, string name = null);

        /// <summary>
        /// 报警记录或报警定义被写入、删除、导入后回调
        /// </summary>
        void SubscribeAlarmEntryUpdated(Action callback);
        /// <summary>
        /// Runs after DeleteAlarm and DeleteAllAlarmLogs in AlarmManager.
        /// </summary>
        void SubscribeAlarmEntryDeleted(Action callback);
        /// <summary>
        /// Runs after ImportAlarms.
        /// </summary>
        void SubscribeAlarmEntryImported(Action callback);
        /// <summary>
        /// 取消订阅，控件释放时调用
        /// </summary>
        void UnsubscribeAlarmEntryUpdated(Action callback);
        void UnsubscribeAlarmEntryDeleted(Action callback);
        void UnsubscribeAlarmEntryImported(Action callback);
    }
}
