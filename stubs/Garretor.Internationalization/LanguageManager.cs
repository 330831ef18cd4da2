// Stand-in for the maker's internationalization library: current language and an in-memory store of local strings.
using System;
using System.Collections.Generic;
using System.Linq;
using Key = System.ValueTuple<string, string, string>;

namespace Garretor.Internationalization
{
    public class LanguageManager
    {
        private readonly object _sync = new object();
        // language -> (module, group, name) -> value
        private readonly Dictionary<string, Dictionary<Key, string>> _strings =
            new Dictionary<string, Dictionary<Key, string>>(StringComparer.OrdinalIgnoreCase);
        private string _language = "zh-CN";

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
            lock (_sync)
            {
                if (!_strings.TryGetValue(_language, out Dictionary<Key, string> table))
                {
                    table = new Dictionary<Key, string>();
                    _strings[_language] = table;
                }
                foreach (string[] entry in strings)
                {
                    table[(entry[0] ?? string.Empty, entry[1] ?? string.Empty, entry[2] ?? string.Empty)] = entry[3];
                }
            }
            return true;
        }

        public string GetString(string group, string name, string defaultValue)
        {
            group = group ?? string.Empty;
            name = name ?? string.Empty;
            lock (_sync)
            {
                if (_strings.TryGetValue(_language, out Dictionary<Key, string> table))
                {
                    foreach (KeyValuePair<Key, string> pair in table)
                    {
                        if (pair.Key.Item2 == group && pair.Key.Item3 == name)
                        {
                            return pair.Value;
                        }
                    }
                }
            }
            return defaultValue;
        }

        public void Delete(string group, string name = null)
        {
            group = group ?? string.Empty;
            lock (_sync)
            {
                foreach (Dictionary<Key, string> table in _strings.Values)
                {
                    List<Key> keys = table.Keys.Where(k => k.Item2 == group && (name == null || k.Item3 == name)).ToList();
                    foreach (Key key in keys)
                    {
                        table.Remove(key);
                    }
                }
            }
        }
    }
}
