/*
 * Paged query contract for SQLite-backed managers; AlarmManager implements it for log rows, and
 * the alarm forms ask for page 1 with int.MaxValue size to get every match.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;

namespace Garretor.Dispenser.Managers.SQLiteManagers
{
    public interface ISQLiteManager<T> where T : class, new()
    {
        /// <summary>
        /// 按条件分页查询，返回当前页和符合条件的总数；pageIndex 从 1 开始，0 视为第一页
        /// </summary>
        Task<(List<T>, long)> GetListAndCountAsync(Expression<Func<T, bool>> predicate,
            Func<IQueryable<T>, IOrderedQueryable<T>> orderBy, int pageIndex, int pageSize);
    }
}
