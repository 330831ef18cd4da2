// Stand-in for the data access of the maker's libraries: maps a class to a SQLite table (table name = class name).
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using Microsoft.Data.Sqlite;

namespace Garretor.Repositories
{
    internal sealed class SqliteTable
    {
        private const string DateFormat = "yyyy-MM-dd HH:mm:ss.fffffff";
        private static readonly ConcurrentDictionary<Type, SqliteTable> Tables = new ConcurrentDictionary<Type, SqliteTable>();
        private static readonly ConcurrentDictionary<string, bool> Created = new ConcurrentDictionary<string, bool>();
        // One lock for every connection, so that calls from several threads do not meet in the file.
        public static readonly object Sync = new object();

        static SqliteTable()
        {
            // Loads the native SQLite library (the system libsqlite3 under Mono) once.
            SQLitePCL.Batteries.Init();
        }

        private SqliteTable(Type type)
        {
            Type = type;
            Name = type.Name;
            Columns = type.GetProperties(BindingFlags.Instance | BindingFlags.Public)
                .Where(p => p.CanRead && p.CanWrite && p.GetIndexParameters().Length == 0 && IsSimple(p.PropertyType))
                .ToList();
            Id = Columns.FirstOrDefault(p => p.Name == "Id" && IsInteger(p.PropertyType));
        }

        public Type Type { get; }

        public string Name { get; }

        public List<PropertyInfo> Columns { get; }

        public PropertyInfo Id { get; }

        public static SqliteTable For(Type type)
        {
            return Tables.GetOrAdd(type, t => new SqliteTable(t));
        }

        public static SqliteConnection Open(string connectionString)
        {
            SqliteConnection connection = new SqliteConnection(connectionString);
            connection.Open();
            return connection;
        }

        public void EnsureCreated(SqliteConnection connection, string connectionString)
        {
            string key = connectionString + "|" + Type.AssemblyQualifiedName;
            if (Created.ContainsKey(key))
            {
                return;
            }
            StringBuilder sql = new StringBuilder();
            sql.Append("CREATE TABLE IF NOT EXISTS ").Append(Quote(Name)).Append(" (");
            sql.Append(string.Join(", ", Columns.Select(c => c == Id
                ? Quote(c.Name) + " INTEGER PRIMARY KEY AUTOINCREMENT"
                : Quote(c.Name) + " " + SqlType(c.PropertyType))));
            sql.Append(")");
            Execute(connection, sql.ToString());
            Created[key] = true;
        }

        public bool Exists(SqliteConnection connection)
        {
            using (SqliteCommand command = connection.CreateCommand())
            {
                command.CommandText = "SELECT COUNT(*) FROM sqlite_master WHERE type = 'table' AND name = $name";
                command.Parameters.AddWithValue("$name", Name);
                return Convert.ToInt64(command.ExecuteScalar()) > 0;
            }
        }

        public List<T> ReadAll<T>(SqliteConnection connection)
        {
            List<T> rows = new List<T>();
            using (SqliteCommand command = connection.CreateCommand())
            {
                command.CommandText = "SELECT * FROM " + Quote(Name);
                using (SqliteDataReader reader = command.ExecuteReader())
                {
                    // Columns of the file that the class lacks are skipped; missing ones keep their defaults.
                    PropertyInfo[] map = new PropertyInfo[reader.FieldCount];
                    for (int i = 0; i < reader.FieldCount; i++)
                    {
                        string column = reader.GetName(i);
                        map[i] = Columns.FirstOrDefault(c => string.Equals(c.Name, column, StringComparison.OrdinalIgnoreCase));
                    }
                    while (reader.Read())
                    {
                        T row = (T)Activator.CreateInstance(Type);
                        for (int i = 0; i < map.Length; i++)
                        {
                            if (map[i] != null)
                            {
                                map[i].SetValue(row, FromDb(reader.GetValue(i), map[i].PropertyType));
                            }
                        }
                        rows.Add(row);
                    }
                }
            }
            return rows;
        }

        public long Insert(SqliteConnection connection, object entity)
        {
            List<PropertyInfo> columns = Columns.Where(c => c != Id).ToList();
            using (SqliteCommand command = connection.CreateCommand())
            {
                command.CommandText = columns.Count == 0
                    ? "INSERT INTO " + Quote(Name) + " DEFAULT VALUES"
                    : "INSERT INTO " + Quote(Name) + " (" + string.Join(", ", columns.Select(c => Quote(c.Name)))
                      + ") VALUES (" + string.Join(", ", columns.Select((c, i) => "$p" + i)) + ")";
                for (int i = 0; i < columns.Count; i++)
                {
                    command.Parameters.AddWithValue("$p" + i, ToDb(columns[i].GetValue(entity)));
                }
                command.ExecuteNonQuery();
            }
            using (SqliteCommand command = connection.CreateCommand())
            {
                command.CommandText = "SELECT last_insert_rowid()";
                long id = Convert.ToInt64(command.ExecuteScalar());
                Id?.SetValue(entity, Convert.ChangeType(id, Id.PropertyType, CultureInfo.InvariantCulture));
                return id;
            }
        }

        public int Update(SqliteConnection connection, object entity)
        {
            RequireId();
            List<PropertyInfo> columns = Columns.Where(c => c != Id).ToList();
            if (columns.Count == 0)
            {
                return 0;
            }
            using (SqliteCommand command = connection.CreateCommand())
            {
                command.CommandText = "UPDATE " + Quote(Name) + " SET "
                    + string.Join(", ", columns.Select((c, i) => Quote(c.Name) + " = $p" + i))
                    + " WHERE " + Quote(Id.Name) + " = $id";
                for (int i = 0; i < columns.Count; i++)
                {
                    command.Parameters.AddWithValue("$p" + i, ToDb(columns[i].GetValue(entity)));
                }
                command.Parameters.AddWithValue("$id", ToDb(Id.GetValue(entity)));
                return command.ExecuteNonQuery();
            }
        }

        public int Delete(SqliteConnection connection, long id)
        {
            RequireId();
            using (SqliteCommand command = connection.CreateCommand())
            {
                command.CommandText = "DELETE FROM " + Quote(Name) + " WHERE " + Quote(Id.Name) + " = $id";
                command.Parameters.AddWithValue("$id", id);
                return command.ExecuteNonQuery();
            }
        }

        public long GetId(object entity)
        {
            RequireId();
            return Convert.ToInt64(Id.GetValue(entity), CultureInfo.InvariantCulture);
        }

        public int DeleteAll(SqliteConnection connection)
        {
            return Execute(connection, "DELETE FROM " + Quote(Name));
        }

        private void RequireId()
        {
            if (Id == null)
            {
                throw new InvalidOperationException("Class " + Type.Name + " has no integer Id property.");
            }
        }

        private static int Execute(SqliteConnection connection, string sql)
        {
            using (SqliteCommand command = connection.CreateCommand())
            {
                command.CommandText = sql;
                return command.ExecuteNonQuery();
            }
        }

        private static string Quote(string name)
        {
            return "\"" + name.Replace("\"", "\"\"") + "\"";
        }

        private static Type Underlying(Type type)
        {
            return Nullable.GetUnderlyingType(type) ?? type;
        }

        private static bool IsInteger(Type type)
        {
            switch (Type.GetTypeCode(Underlying(type)))
            {
                case TypeCode.Byte:
                case TypeCode.SByte:
                case TypeCode.Int16:
                case TypeCode.UInt16:
                case TypeCode.Int32:
                case TypeCode.UInt32:
                case TypeCode.Int64:
                case TypeCode.UInt64:
                    return !Underlying(type).IsEnum;
                default:
                    return false;
            }
        }

        private static bool IsSimple(Type type)
        {
            Type t = Underlying(type);
            return t.IsEnum || t == typeof(string) || t == typeof(bool) || t == typeof(DateTime)
                || IsInteger(t) || t == typeof(float) || t == typeof(double) || t == typeof(decimal);
        }

        private static string SqlType(Type type)
        {
            Type t = Underlying(type);
            if (t.IsEnum || t == typeof(bool) || IsInteger(t))
            {
                return "INTEGER";
            }
            if (t == typeof(float) || t == typeof(double) || t == typeof(decimal))
            {
                return "REAL";
            }
            return "TEXT";
        }

        private static object ToDb(object value)
        {
            switch (value)
            {
                case null:
                    return DBNull.Value;
                case Enum e:
                    return Convert.ToInt64(e, CultureInfo.InvariantCulture);
                case DateTime d:
                    return d.ToString(DateFormat, CultureInfo.InvariantCulture);
                case bool b:
                    return b ? 1L : 0L;
                default:
                    return value;
            }
        }

        private static object FromDb(object value, Type type)
        {
            if (value == null || value is DBNull)
            {
                return type.IsValueType && Nullable.GetUnderlyingType(type) == null ? Activator.CreateInstance(type) : null;
            }
            Type t = Underlying(type);
            if (t.IsEnum)
            {
                return value is string name
                    ? Enum.Parse(t, name, true)
                    : Enum.ToObject(t, Convert.ToInt64(value, CultureInfo.InvariantCulture));
            }
            if (t == typeof(DateTime))
            {
                return value is string text
                    ? DateTime.Parse(text, CultureInfo.InvariantCulture)
                    : Convert.ToDateTime(value, CultureInfo.InvariantCulture);
            }
            if (t == typeof(bool) && value is string flag)
            {
                return flag == "1" || string.Equals(flag, "true", StringComparison.OrdinalIgnoreCase);
            }
            return Convert.ChangeType(value, t, CultureInfo.InvariantCulture);
        }
    }
}
