// Stand-in for the FreeSql ORM over Microsoft.Data.Sqlite: builds a reader for a SQLite file.
using System;

namespace FreeSql
{
    public class FreeSqlBuilder
    {
        private string _connectionString;

        public FreeSqlBuilder UseConnectionString(DataType type, string connectionString)
        {
            // Real FreeSql accepts many database kinds; this stub throws for every kind except
            // SQLite.
            if (type != DataType.Sqlite)
            {
                throw new NotSupportedException("Only SQLite is supported.");
            }
            _connectionString = connectionString;
            return this;
        }

        public IFreeSql Build()
        {
            if (string.IsNullOrEmpty(_connectionString))
            {
                throw new InvalidOperationException("No connection string was given.");
            }
            return new SqliteFreeSql(_connectionString);
        }
    }
}
