// Stand-in for the maker's repository library: paged queries and writes on a SQLite file, one table per class.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Microsoft.Data.Sqlite;

namespace Garretor.Repositories
{
    public class SQLiteRepository
    {
        private readonly string _connectionString;

        public SQLiteRepository(string connectionString)
        {
            _connectionString = connectionString;
        }

        public Task<(List<T>, long)> GetListAsync<T>(Expression<Func<T, bool>> predicate, int pageIndex, int pageSize)
            where T : class, new()
        {
            return GetListAsync(predicate, null, pageIndex, pageSize);
        }

        public Task<(List<T>, long)> GetListAsync<T>(Expression<Func<T, bool>> predicate,
            Func<IQueryable<T>, IOrderedQueryable<T>> orderBy, int pageIndex, int pageSize)
            where T : class, new()
        {
            return Task.Run(() =>
            {
                List<T> matches = Query(predicate);
                long count = matches.Count;
                IEnumerable<T> rows = orderBy != null ? orderBy(matches.AsQueryable()) : matches;
                if (pageSize <= 0)
                {
                    return (new List<T>(), count);
                }
                long skip = (Math.Max(pageIndex, 1) - 1L) * pageSize;
                List<T> page = skip >= count ? new List<T>() : rows.Skip((int)skip).Take(pageSize).ToList();
                return (page, count);
            });
        }

        public Task<List<T>> GetAllAsync<T>(Expression<Func<T, bool>> predicate = null) where T : class, new()
        {
            return Task.Run(() => Query(predicate));
        }

        public Task<long> InsertAsync<T>(T entity) where T : class
        {
            return Task.Run(() => Use<T, long>((table, connection) => table.Insert(connection, entity)));
        }

        public Task<int> UpdateAsync<T>(T entity) where T : class
        {
            return Task.Run(() => Use<T, int>((table, connection) => table.Update(connection, entity)));
        }

        public Task<int> DeleteAsync<T>(long id) where T : class
        {
            return Task.Run(() => Use<T, int>((table, connection) => table.Delete(connection, id)));
        }

        public Task<int> DeleteAsync<T>(Expression<Func<T, bool>> predicate) where T : class
        {
            return Task.Run(() => Use<T, int>((table, connection) =>
            {
                Func<T, bool> match = predicate?.Compile() ?? (row => true);
                int deleted = 0;
                using (SqliteTransaction transaction = connection.BeginTransaction())
                {
                    foreach (T row in table.ReadAll<T>(connection).Where(match))
                    {
                        deleted += table.Delete(connection, table.GetId(row));
                    }
                    transaction.Commit();
                }
                return deleted;
            }));
        }

        public Task<int> DeleteAllAsync<T>() where T : class
        {
            return Task.Run(() => Use<T, int>((table, connection) => table.DeleteAll(connection)));
        }

        private List<T> Query<T>(Expression<Func<T, bool>> predicate) where T : class
        {
            List<T> rows = Use<T, List<T>>((table, connection) => table.ReadAll<T>(connection));
            return predicate == null ? rows : rows.Where(predicate.Compile()).ToList();
        }

        private TResult Use<T, TResult>(Func<SqliteTable, SqliteConnection, TResult> action)
        {
            SqliteTable table = SqliteTable.For(typeof(T));
            lock (SqliteTable.Sync)
            {
                using (SqliteConnection connection = SqliteTable.Open(_connectionString))
                {
                    table.EnsureCreated(connection, _connectionString);
                    return action(table, connection);
                }
            }
        }
    }
}
