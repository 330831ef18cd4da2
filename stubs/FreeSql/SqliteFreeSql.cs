// Stand-in for the FreeSql ORM over Microsoft.Data.Sqlite: reads whole tables and filters them in memory.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Garretor.Repositories;
using Microsoft.Data.Sqlite;

namespace FreeSql
{
    internal sealed class SqliteFreeSql : IFreeSql
    {
        private readonly string _connectionString;

        public SqliteFreeSql(string connectionString)
        {
            // Queries only read: the file is opened read-only, so nothing is created in it.
            SqliteConnectionStringBuilder builder = new SqliteConnectionStringBuilder(connectionString)
            {
                Mode = SqliteOpenMode.ReadOnly
            };
            _connectionString = builder.ToString();
        }

        public ISelect<T> Select<T>() where T : class
        {
            return new SqliteSelect<T>(_connectionString);
        }

        public void Dispose()
        {
            // Closed connections stay open in the pool; clearing it releases the file.
            SqliteConnection.ClearPool(new SqliteConnection(_connectionString));
        }

        private sealed class SqliteSelect<T> : ISelect<T> where T : class
        {
            private readonly string _connectionString;
            private readonly List<Func<T, bool>> _filters = new List<Func<T, bool>>();

            public SqliteSelect(string connectionString)
            {
                _connectionString = connectionString;
            }

            public ISelect<T> Where(Expression<Func<T, bool>> predicate)
            {
                if (predicate != null)
                {
                    _filters.Add(predicate.Compile());
                }
                return this;
            }

            public long Count()
            {
                // Count loads and filters every row here; real FreeSql runs a count query in the
                // database.
                return ToList().Count;
            }

            public List<T> ToList()
            {
                SqliteTable table = SqliteTable.For(typeof(T));
                List<T> rows;
                lock (SqliteTable.Sync)
                {
                    using (SqliteConnection connection = SqliteTable.Open(_connectionString))
                    {
                        // A missing table yields an empty list here; real FreeSql without
                        // structure sync lets SQLite fail on it.
                        rows = table.Exists(connection) ? table.ReadAll<T>(connection) : new List<T>();
                    }
                }
                return rows.Where(row => _filters.All(filter => filter(row))).ToList();
            }
        }
    }
}
