// Stand-in for the maker's internationalization library: current language and a store of local strings,
// kept per language in the table LocalString of a SQLite file, so that they are still there at the next start.
using System;
using System.Collections.Generic;
using Garretor.Repositories;
using Microsoft.Data.Sqlite;

namespace Garretor.Internationalization
{
    public class LanguageManager
    {
        private readonly object _sync = new object();
        private string _language = "zh-CN";
        private string _connectionString;

        public event EventHandler<string> OnLanguageChanged;

        public string GetCurrentLanguage()
        {
            lock (_sync)
            {
                return _language;
            }
        }

        public void SetCurrentLanguage(string language)
        {
            string name = language.ToDesignedCultureInfoName();
            lock (_sync)
            {
                if (string.Equals(_language, name, StringComparison.OrdinalIgnoreCase))
                {
                    return;
                }
                _language = name;
            }
            OnLanguageChanged?.Invoke(this, name);
        }

        /// <summary>
        /// The SQLite file that keeps the local strings (the program's database); creates their table there.
        /// </summary>
        public void UseDatabase(string connectionString)
        {
            lock (SqliteTable.Sync)
            {
                _connectionString = connectionString;
                Use(command =>
                {
                    command.CommandText = "CREATE TABLE IF NOT EXISTS LocalString (Language TEXT, Module TEXT, \"Group\" TEXT, "
                        + "Name TEXT, Value TEXT, PRIMARY KEY (Language, Module, \"Group\", Name))";
                    return command.ExecuteNonQuery();
                });
            }
        }

        public bool SetBatch(List<string[]> strings)
        {
            if (strings == null)
            {
                return false;
            }
            foreach (string[] entry in strings)
            {
                if (entry == null || entry.Length < 4)
                {
                    return false;
                }
            }
            string language = GetCurrentLanguage();
            return Use(command =>
            {
                using (SqliteTransaction transaction = command.Connection.BeginTransaction())
                {
                    command.Transaction = transaction;
                    command.CommandText = "INSERT OR REPLACE INTO LocalString (Language, Module, \"Group\", Name, Value) "
                        + "VALUES ($language, $module, $group, $name, $value)";
                    foreach (string[] entry in strings)
                    {
                        command.Parameters.Clear();
                        command.Parameters.AddWithValue("$language", language);
                        command.Parameters.AddWithValue("$module", entry[0] ?? string.Empty);
                        command.Parameters.AddWithValue("$group", entry[1] ?? string.Empty);
                        command.Parameters.AddWithValue("$name", entry[2] ?? string.Empty);
                        command.Parameters.AddWithValue("$value", (object)entry[3] ?? DBNull.Value);
                        command.ExecuteNonQuery();
                    }
                    transaction.Commit();
                }
                return true;
            });
        }

        public string GetString(string group, string name, string defaultValue)
        {
            object value = Use(command =>
            {
                command.CommandText = "SELECT Value FROM LocalString WHERE Language = $language AND \"Group\" = $group AND Name = $name LIMIT 1";
                command.Parameters.AddWithValue("$language", GetCurrentLanguage());
                command.Parameters.AddWithValue("$group", group ?? string.Empty);
                command.Parameters.AddWithValue("$name", name ?? string.Empty);
                return command.ExecuteScalar();
            });
            return value == null ? defaultValue : value as string;
        }

        public void Delete(string group, string name = null)
        {
            Use(command =>
            {
                command.CommandText = "DELETE FROM LocalString WHERE \"Group\" = $group AND ($name IS NULL OR Name = $name)";
                command.Parameters.AddWithValue("$group", group ?? string.Empty);
                command.Parameters.AddWithValue("$name", (object)name ?? DBNull.Value);
                return command.ExecuteNonQuery();
            });
        }

        private T Use<T>(Func<SqliteCommand, T> action)
        {
            lock (SqliteTable.Sync)
            {
                using (SqliteConnection connection = SqliteTable.Open(_connectionString))
                using (SqliteCommand command = connection.CreateCommand())
                {
                    return action(command);
                }
            }
        }
    }
}
