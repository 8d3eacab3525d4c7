/*
 * Holds one connection string entry: a key, its value and optional alternative keys, all set once
 * in the constructor and read-only afterwards. AlternativeKeys stays null when none are passed.
 */
using System.Collections.Generic;

namespace Draritix.Data
{
    /// <summary>
    /// Connection string setting with optional alternative keys.
    /// </summary>
    public class ConnectionStringSetting
    {
        public ConnectionStringSetting(string key,
                                       object value,
                                       IEnumerable<string> alternativeKeys = null)
        {
            Key = key;
            Value = value;
            AlternativeKeys = alternativeKeys;
        }

        public string Key { get; private set; }

        public object Value { get; private set; }

        public IEnumerable<string> AlternativeKeys { get; private set; }
    }
}
