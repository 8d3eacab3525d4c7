/*
 * Provides the parameter and parameter collection that the provider's commands use. The parameter
 * is a plain property bag that defaults to a string-typed input. The collection wraps a list in
 * insertion order. Its name-based members find a parameter by case-insensitive name and throw
 * IndexOutOfRangeException when none matches.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;

namespace Draritix.Data
{
    /// <summary>
    /// A parameter of a <see cref="DraritixCommand" />; the command passes name, type and value on to the engine.
    /// </summary>
    public class DraritixParameter : DbParameter
    {
        /// <summary>
        /// ResetDbType returns to this same default of String.
        /// </summary>
        public override DbType DbType { get; set; } = DbType.String;

        public override ParameterDirection Direction { get; set; } = ParameterDirection.Input;

        public override bool IsNullable { get; set; }

        public override string ParameterName { get; set; } = string.Empty;

        public override string SourceColumn { get; set; } = string.Empty;

        public override bool SourceColumnNullMapping { get; set; }

        public override object Value { get; set; }

        public override int Size { get; set; }

        public override void ResetDbType()
        {
            DbType = DbType.String;
        }
    }

    /// <summary>
    /// The parameters of a <see cref="DraritixCommand" />, in the order they were added.
    /// </summary>
    public class DraritixParameterCollection : DbParameterCollection
    {
        private readonly List<DbParameter> _items = new List<DbParameter>();

        public override int Count => _items.Count;

        public override object SyncRoot => ((ICollection)_items).SyncRoot;

        /// <summary>
        /// The cast throws InvalidCastException for any object that is not a DbParameter. The
        /// returned index is the new item's position, so the third parameter added returns 2.
        /// </summary>
        public override int Add(object value)
        {
            _items.Add((DbParameter)value);
            return _items.Count - 1;
        }

        public override void AddRange(Array values)
        {
            // Each value goes through Add, so a non-parameter stops the loop partway, and the
            // values before it stay added.
            foreach (object value in values)
            {
                Add(value);
            }
        }

        public override void Clear() => _items.Clear();

        public override bool Contains(object value) => _items.Contains((DbParameter)value);

        /// <summary>
        /// Returns false for an unknown name instead of throwing as the name indexer does.
        /// </summary>
        public override bool Contains(string value) => IndexOf(value) >= 0;

        public override void CopyTo(Array array, int index) => ((ICollection)_items).CopyTo(array, index);

        public override IEnumerator GetEnumerator() => _items.GetEnumerator();

        public override int IndexOf(object value) => _items.IndexOf((DbParameter)value);

        public override int IndexOf(string parameterName) => _items.FindIndex(p => string.Equals(p.ParameterName, parameterName, StringComparison.OrdinalIgnoreCase));

        public override void Insert(int index, object value) => _items.Insert(index, (DbParameter)value);

        public override void Remove(object value) => _items.Remove((DbParameter)value);

        public override void RemoveAt(int index) => _items.RemoveAt(index);

        public override void RemoveAt(string parameterName) => _items.RemoveAt(IndexOfExisting(parameterName));

        protected override DbParameter GetParameter(int index) => _items[index];

        protected override DbParameter GetParameter(string parameterName) => _items[IndexOfExisting(parameterName)];

        protected override void SetParameter(int index, DbParameter value) => _items[index] = value;

        protected override void SetParameter(string parameterName, DbParameter value) => _items[IndexOfExisting(parameterName)] = value;

        /// <summary>
        /// Used by the name indexer and RemoveAt(string), which must fail on an unknown name rather
        /// than use index -1.
        /// </summary>
        private int IndexOfExisting(string parameterName)
        {
            int index = IndexOf(parameterName);

            if (index < 0)
            {
                throw new IndexOutOfRangeException($"Parameter '{parameterName}' not found.");
            }

            return index;
        }
    }
}
