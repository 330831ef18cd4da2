/*
 * Reads and writes dictionary rows grouped by their Type string through the shared SQLite
 * repository; AlarmManager keeps its own cache of AlarmType rows, which only OnAlarmTypeChanged
 * refreshes.
 */
using Garretor.Dispenser.Entities;
using Garretor.Repositories;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Garretor.Dispenser.Managers
{
    /// <summary>
    /// 字典管理，存于程序的 SQLite 数据库的 DictionaryEntity 表
    /// </summary>
    public class DictionaryManager : IDictionaryManager
    {
        private readonly SQLiteRepository _repository;

        public DictionaryManager(SQLiteRepository repository)
        {
            _repository = repository;
        }

        public Task<List<DictionaryEntity>> Get(string type)
        {
            return _repository.GetAllAsync<DictionaryEntity>(x => x.Type == type);
        }

        public async Task<bool> Add(List<DictionaryEntity> list)
        {
            foreach (var item in list)
            {
                // A CreationTime that is already set is kept; only null gets the current time.
                item.CreationTime = item.CreationTime ?? DateTime.Now;
                await _repository.InsertAsync(item);
            }
            // Returns true whenever no insert throws; failures come out as exceptions.
            return true;
        }

        public async Task<bool> Update(List<DictionaryEntity> list)
        {
            var count = 0;
            foreach (var item in list)
            {
                // Sums what UpdateAsync returns; e.g. if three calls return 1, 1 and 0, the sum is
                // 2, not 3, so the result is false, and every item is still tried.
                count += await _repository.UpdateAsync(item);
            }
            return count == list.Count;
        }

        public Task Clear(string type)
        {
            return _repository.DeleteAsync<DictionaryEntity>(x => x.Type == type);
        }

        public Task DeleteAsync(long id)
        {
            return _repository.DeleteAsync<DictionaryEntity>(id);
        }
    }
}
