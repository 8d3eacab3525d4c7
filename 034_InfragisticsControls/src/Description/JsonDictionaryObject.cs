using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace Infragistics.Controls.Description
{
    /// <summary>
    /// POCO for a Json object
    /// </summary>
    [EditorBrowsableAttribute( EditorBrowsableState.Never )]
    [DesignTimeVisibleAttribute(false)]
    public class JsonDictionaryObject : JsonDictionaryItem
    {
        /// <summary>
        /// The dictionary gives lookup while the list keeps keys in first-insertion order, which
        /// ToJson uses for output; every mutator must update both together.
        /// </summary>
        private List<string> _propertyKeys = new List<string>();
        private Dictionary<string, JsonDictionaryItem> _items = new Dictionary<string, JsonDictionaryItem>();

        /// <summary>
        /// whether there is a string at the key
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public bool HasString(string key)
        {
            return this._items.ContainsKey(key) &&
                   this._items[key] is JsonDictionaryValue &&
                   ((JsonDictionaryValue)this._items[key]).Type == JsonDictionaryValueType.StringValue;
        }

        /// <summary>
        /// whether there is a number value at the key
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public bool HasNumber(string key)
        {
            return this._items.ContainsKey(key) &&
                   this._items[key] is JsonDictionaryValue &&
                   ((JsonDictionaryValue)this._items[key]).Type == JsonDictionaryValueType.NumberValue;
        }

        /// <summary>
        /// whether there is a boolean value at the key
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public bool HasBoolean(string key)
        {
            return this._items.ContainsKey(key) &&
                   this._items[key] is JsonDictionaryValue &&
                   ((JsonDictionaryValue)this._items[key]).Type == JsonDictionaryValueType.BooleanValue;
        }

        /// <summary>
        /// gets the string value at the key
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public string GetString(string key)
        {
            if (!this.HasString(key))
            {
                return default(string);
            }
            return (string)((JsonDictionaryValue)this._items[key]).Value;
        }

        /// <summary>
        /// gets the double value at the key
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public double GetNumber(string key)
        {
            // A missing or non-number key returns NaN, which cannot be told apart from a stored
            // NaN without HasNumber.
            if (!this.HasNumber(key))
            {
                return double.NaN;
            }
            // Values made by the parser are always double; a value set to another numeric type by
            // hand fails this unboxing cast.
            return (double)((JsonDictionaryValue)this._items[key]).Value;
        }

        /// <summary>
        /// gets the boolean value at the key
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public bool GetBoolean(string key)
        {
            if (!this.HasBoolean(key))
            {
                return default(bool);
            }
            return (bool)((JsonDictionaryValue)this._items[key]).Value;
        }

        /// <summary>
        /// Adds an item at the specificed key
        /// </summary>
        /// <param name="key"></param>
        /// <param name="item"></param>
        public void AddItem(string key, JsonDictionaryItem item)
        {
            if (!this._items.ContainsKey(key))
            {
                this._propertyKeys.Add(key);
            }
            this._items[key] = item;
        }

        /// <summary>
        /// Removes an item from the specificed key
        /// </summary>
        /// <param name="key"></param>
        public void RemoveItem(string key)
        {
            if (this._items.ContainsKey(key))
            {
                this._propertyKeys.Remove(key);
            }
            this._items.Remove(key);
        }

        /// <summary>
        /// Clears all items in this instance
        /// </summary>
        public void ClearItems()
        {
            this._propertyKeys.Clear();
            this._items.Clear();
        }

        /// <summary>
        /// Gets or sets an item at the specified key
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public JsonDictionaryItem this[string key]
        {
            get
            {
                // Reading a missing key throws KeyNotFoundException; use ContainsKey or the Get*
                // methods for a soft lookup.
                return this._items[key];
            }
            set
            {
                if (!this._items.ContainsKey(key))
                {
                    this._propertyKeys.Add(key);
                }
                this._items[key] = value;
            }
        }

        /// <summary>
        /// returns whether an item at the specified key exists
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public bool ContainsKey(string key)
        {
            return this._items.ContainsKey(key);
        }

        /// <summary>
        /// Gets the keys used in this instance
        /// </summary>
        /// <returns></returns>
        public string[] GetKeys()
        {
            return this._propertyKeys.ToArray();
        }

        /// <summary>
        /// Recursively converts the JSON POCO to a string
        /// </summary>
        /// <param name="writer"></param>
        protected internal override void ToJsonHelper(JsonWriter writer)
        {
            writer.Write("{");
            writer.NewLine();

            writer.IncreaseIndent();
            string[] keys = this.GetKeys();
            if (keys != null)
            {
                for (int i = 0; i < keys.Length; i++)
                {
                    if (i > 0)
                    {
                        writer.WriteLine(",");
                    }
                    string key = keys[i];
                    JsonDictionaryItem item = this[key];

                    // Keys are always written quoted, even when parsed from an unquoted name.
                    writer.Write("\"" + this.Escape(key) + "\": ");

                    if (item == null)
                    {
                        writer.Write("null");
                        continue;
                    }
                    item.ToJsonHelper(writer);
                }
            }
            writer.NewLine();
            writer.DecreaseIndent();

            writer.Write("}");
        }
    }
}
