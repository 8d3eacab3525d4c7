/*
 * Implements IDictionary that also accepts a null key. Every non-null key lives in an ordinary
 * backing Dictionary, while the null key's value lives in a separate slot with its own presence
 * flag. Each member first checks whether the key is null, then either works on that slot or
 * forwards to the backing dictionary. Count, Keys, Values, CopyTo and enumeration merge both
 * parts. The null entry comes first in enumeration and CopyTo, but last in Keys and Values.
 * AddSafe wraps Add and attaches key, value, size and context details to any exception that
 * escapes.
 */
using Draritix.Basics;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Draritix.Data
{
    /// <summary>
    /// A dictionary which enables direct null values as key.
    /// </summary>
    public class NullAcceptingDictionary<TKey, TValue> : IDictionary<TKey, TValue>
    {
        /// <summary>
        /// Class-wide owner, shared by every instance and used for the DraritixSystemException
        /// errors raised by this class itself.
        /// </summary>
        private static readonly GlobalState _owner = GlobalState.ForAuto("NullAcceptingDictionary", "_owner");
        private static ExecutionOptions _executionOptionsStore;
        /// <summary>
        /// Evaluated on each access through the helper, which receives the static store by
        /// reference; only the error paths read it.
        /// </summary>
        private static ExecutionOptions DefaultExecutionOptions => ExecutionOptions.GetDefaultExecutionOptionsWithoutWaiting(_owner, ref _executionOptionsStore, "_executionOptions");
        /// <summary>
        /// Holds every entry whose key is not null; null keys never reach it, so its own rule
        /// against null keys is never triggered.
        /// </summary>
        private Dictionary<TKey, TValue> _backingDictionary;
        /// <summary>
        /// Presence flag for the null key, kept in step with _nullKeyValue by every mutating
        /// member: Add, the indexer setter, both Remove overloads and Clear.
        /// </summary>
        private bool _isNullKeySet;
        /// <summary>
        /// Wrapping the value in a one-element ValueTuple lets HasValue tell a stored null value
        /// apart from no value at all, which a plain nullable TValue could not do for reference
        /// types.
        /// </summary>
        private ValueTuple<TValue>? _nullKeyValue;

        /// <summary>
        /// Returns the value of the null key or raise exception if it has not been set.
        /// </summary>
        private TValue NullKeyValue
        {
            get
            {
                // Reads the field once into a local, so the HasValue check and the returned item
                // come from the same snapshot.
                ValueTuple<TValue>? nullKeyValue = _nullKeyValue;
                if (!nullKeyValue.HasValue)
                {
                    throw new DraritixSystemException(_owner, DefaultExecutionOptions, "itgennay011", "Missing value of the null key.");
                }
                return nullKeyValue.GetValueOrDefault().Item1;
            }
        }

        /// <summary>
        /// Setup the dictionary.
        /// </summary>
        public NullAcceptingDictionary()
        {
            _backingDictionary = new Dictionary<TKey, TValue>();
            _backingDictionary = new Dictionary<TKey, TValue>();
        }

        /// <summary>
        /// Setup the dictionary with the given initial capacity.
        /// </summary>
        /// <param name="capacity">Number of items to initially reserve capacity for.</param>
        public NullAcceptingDictionary(int capacity)
        {
            _backingDictionary = new Dictionary<TKey, TValue>();
            _backingDictionary = new Dictionary<TKey, TValue>(capacity);
        }

        /// <summary>
        /// Setup the dictionary with the given comparer to compare the keys.
        /// </summary>
        /// <param name="comparer">Comparer to compare the keys.</param>
        public NullAcceptingDictionary(IEqualityComparer<TKey> comparer)
        {
            _backingDictionary = new Dictionary<TKey, TValue>();
            _backingDictionary = new Dictionary<TKey, TValue>(comparer);
        }

        /// <summary>
        /// Setup the dictionary with the given existing dictionary.
        /// </summary>
        /// <param name="backingDictionary">Dictionary to use as the initial items.</param>
        public NullAcceptingDictionary(Dictionary<TKey, TValue> backingDictionary)
        {
            _backingDictionary = new Dictionary<TKey, TValue>();
            _backingDictionary = backingDictionary;
        }

        /// <summary>
        /// Adds a key and value to the dictionary.
        /// When the key already exists a more readable error is provided.
        /// </summary>
        /// <param name="owner">Application context.</param>
        /// <param name="executionOptions">Local execution context.</param>
        /// <param name="key">Key to add</param>
        /// <param name="val">Value to add.</param>
        /// <param name="exceptionFunc">Function to handle exceptions.</param>
        /// <param name="context">Context to put in error messages.</param>
        public void AddSafe(GlobalState owner, ExecutionOptions executionOptions, TKey key, TValue val, Func<TKey, Exception> exceptionFunc = null, string context = null)
        {
            try
            {
                try
                {
                    // A repeated null key throws DraritixSystemException here, not
                    // ArgumentException, so it skips the duplicate handling below and is only
                    // decorated by the outer handler.
                    Add(key, val);
                }
                catch (ArgumentException exception)
                {
                    // Runs before any rethrow, so the caught ArgumentException is registered with
                    // the execution options before the key is examined.
                    DraritixTrace.CompleteExecutionOptionData(owner, executionOptions, exception.GetNoExecutionOptionsHandlerId(), false);

                    string keyTypeName = typeof(TKey).GetReadableName();
                    string valTypeName = typeof(TValue).GetReadableName();

                    exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-dictionary-add-key-type", keyTypeName);
                    exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-dictionary-add-value-type", valTypeName);

                    // Tells a duplicate-key failure apart from other ArgumentExceptions; after a
                    // failed Add the key can only be present if it was there already.
                    if (ContainsKey(key))
                    {
                        if (exceptionFunc != null)
                        {
                            // A caller-supplied factory takes priority, and its exception replaces
                            // the original one.
                            throw exceptionFunc(key);
                        }

                        // The null check must come first because GetType is called on the key;
                        // keys of non-serializable types fall through to the plain rethrow.
                        if (key != null && Draritix.Basics.ExtensionMethods.IsSerializable(key.GetType()))
                        {
                            // The original ArgumentException is passed along as the inner
                            // exception, so its stack trace is kept.
                            throw new DraritixSystemException(owner, executionOptions, "itgennay007", $"An element with the key '{key}' already exists in a dictionary of {keyTypeName} and {valTypeName}.", null, null, context, exception);
                        }
                    }

                    throw;
                }
            }
            catch (Exception exception)
            {
                // Decorates every exception leaving the inner block, including those just thrown
                // by exceptionFunc or for duplicates, before it is rethrown unchanged.
                exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-dictionary-add-context", context);
                try
                {
                    // Each piece of decoration sits in its own try, so a failure while recording
                    // it cannot replace the exception being reported.
                    exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-dictionary-add-size", Count);
                }
                catch (Exception)
                {
                    // ignore
                }

                // A serializable key is stored as is; any other key is recorded only by its type
                // name, and a null key as the text "null". The value is handled the same way
                // below.
                if (key != null)
                {
                    if (Draritix.Basics.ExtensionMethods.IsSerializable(key.GetType()))
                    {
                        try
                        {
                            exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-dictionary-add-key", key);
                        }
                        catch (Exception)
                        {
                            // ignore
                        }
                    }
                    else
                    {
                        try
                        {
                            exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-dictionary-add-key-type", key.GetType().GetReadableName());
                        }
                        catch (Exception)
                        {
                            // ignore
                        }
                    }
                }
                else
                {
                    try
                    {
                        exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-dictionary-add-key", "null");
                    }
                    catch (Exception)
                    {
                        // ignore
                    }
                }

                if (val != null)
                {
                    if (Draritix.Basics.ExtensionMethods.IsSerializable(val.GetType()))
                    {
                        try
                        {
                            exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-dictionary-add-val", val);
                        }
                        catch (Exception)
                        {
                            // ignore
                        }
                    }
                    else
                    {
                        try
                        {
                            exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-dictionary-add-val-type", val.GetType().GetReadableName());
                        }
                        catch (Exception)
                        {
                            // ignore
                        }
                    }
                }
                else
                {
                    try
                    {
                        exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-dictionary-add-val", "null");
                    }
                    catch (Exception)
                    {
                        // ignore
                    }
                }

                // A bare throw keeps the original stack trace of whichever exception arrived here.
                throw;
            }
        }

        public TValue this[TKey key]
        {
            // A null key is answered from the separate slot; a missing null key raises
            // DraritixSystemException instead of KeyNotFoundException.
            get
            {
                if (key is null)
                {
                    if (_isNullKeySet)
                    {
                        return NullKeyValue;
                    }

                    throw new DraritixSystemException(_owner, DefaultExecutionOptions, "itgennay003", "Missing key.");
                }

                return _backingDictionary[key];
            }
            // Unlike Add, the setter overwrites silently: setting the null key twice, first to 1
            // and then to 2, leaves one entry holding 2 and raises no error.
            set
            {
                if (key is null)
                {
                    _nullKeyValue = new ValueTuple<TValue>(value);
                    _isNullKeySet = true;
                    return;
                }

                _backingDictionary[key] = value;
            }
        }

        /// <summary>
        /// Always returns a fresh array. When the null key is set, default(TKey), which is null for
        /// the reference and nullable types that can reach that slot, is appended after the backing
        /// keys.
        /// </summary>
        public ICollection<TKey> Keys => (_isNullKeySet ? _backingDictionary.Keys.Cast<TKey>().Append(default(TKey)) : _backingDictionary.Keys.Cast<TKey>()).ToArray();

        /// <summary>
        /// With a null key the result is a new array with the null key's value last; without one,
        /// the backing dictionary's own live value collection is returned.
        /// </summary>
        public ICollection<TValue> Values => _isNullKeySet ? _backingDictionary.Values.Append(NullKeyValue).ToArray() : _backingDictionary.Values;

        /// <summary>
        /// Example: three backing entries plus a set null key give 1 + 3 = 4.
        /// </summary>
        public int Count => (_isNullKeySet ? 1 : 0) + _backingDictionary.Count;

        public bool IsReadOnly => false;

        public void Add(TKey key, TValue value)
        {
            // For a non-nullable value type TKey this test is never true, so such keys always go
            // to the backing dictionary.
            if (key is null)
            {
                if (_isNullKeySet)
                {
                    throw new DraritixSystemException(_owner, DefaultExecutionOptions, "itgennay004", "Missing key.");
                }

                _nullKeyValue = new ValueTuple<TValue>(value);
                _isNullKeySet = true;
                return;
            }

            // A duplicate non-null key makes Dictionary.Add throw ArgumentException, which is the
            // case AddSafe's inner handler catches.
            _backingDictionary.Add(key, value);
        }

        public void Add(KeyValuePair<TKey, TValue> item)
        {
            Add(item.Key, item.Value);
        }

        public void Clear()
        {
            // Both null-slot fields are reset together so the flag and the stored tuple cannot
            // disagree.
            _isNullKeySet = false;
            _nullKeyValue = null;
            _backingDictionary.Clear();
        }

        public bool Contains(KeyValuePair<TKey, TValue> item)
        {
            if (item.Key is null)
            {
                if (!_isNullKeySet)
                {
                    return false;
                }

                // When both the given value and the stored value are null, the pair counts as
                // contained.
                if (item.Value != null || NullKeyValue != null)
                {
                    // With a stored value of 5, a query for null gives false, because the
                    // null-conditional call returns null and null == true is false.
                    return item.Value?.Equals(NullKeyValue) == true;
                }

                return true;
            }
            // Matches on both key and value, not on the key alone.
            return _backingDictionary.Contains(new KeyValuePair<TKey, TValue>(item.Key, item.Value));
        }

        public bool ContainsKey(TKey key)
        {
            if (key is null)
            {
                return _isNullKeySet;
            }

            return _backingDictionary.ContainsKey(key);
        }

        public void CopyTo(KeyValuePair<TKey, TValue>[] array, int arrayIndex)
        {
            if (_isNullKeySet)
            {
                // The null-key pair is written at arrayIndex and the backing entries follow it.
                // For example, with arrayIndex 2, the null pair goes to slot 2 and the backing
                // entries start at slot 3.
                array[arrayIndex] = new KeyValuePair<TKey, TValue>(default(TKey), NullKeyValue);
                arrayIndex++;
            }

            ICollection<KeyValuePair<TKey, TValue>> backingCollection = _backingDictionary;
            backingCollection?.CopyTo(array, arrayIndex);
        }

        public IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator()
        {
            return new NullAcceptingDictionaryEnumerator(this);
        }

        public bool Remove(TKey key)
        {
            if (key is null)
            {
                // Returns true only when the null slot was actually occupied; otherwise nothing
                // changes.
                if (_isNullKeySet)
                {
                    _nullKeyValue = null;
                    _isNullKeySet = false;
                    return true;
                }

                return false;
            }

            return _backingDictionary.Remove(key);
        }

        public bool Remove(KeyValuePair<TKey, TValue> item)
        {
            if (item.Key is null)
            {
                if (_isNullKeySet)
                {
                    _nullKeyValue = null;
                    _isNullKeySet = false;
                    return true;
                }

                return false;
            }

            return _backingDictionary.Remove(item.Key);
        }

        public bool TryGetValue(TKey key, [System.Diagnostics.CodeAnalysis.MaybeNullWhen(false)] out TValue value)
        {
            if (key is null)
            {
                if (_isNullKeySet)
                {
                    value = NullKeyValue;
                    return true;
                }

                // A missing null key yields default(TValue) and false, matching the backing
                // dictionary's behaviour for missing keys.
                value = default(TValue);
                return false;
            }

            return _backingDictionary.TryGetValue(key, out value);
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        private class NullAcceptingDictionaryEnumerator : IEnumerator<KeyValuePair<TKey, TValue>>
        {
            private readonly NullAcceptingDictionary<TKey, TValue> nullAcceptingDictionary;
            private readonly IEnumerator<KeyValuePair<TKey, TValue>> nullAcceptingDictionaryEnumerator;
            /// <summary>
            /// 0 means the null entry has not been considered yet; after the first MoveNext it
            /// stays at 1 and only the backing enumerator is used.
            /// </summary>
            private int step = 0;

            public NullAcceptingDictionaryEnumerator(NullAcceptingDictionary<TKey, TValue> dictionary)
            {
                nullAcceptingDictionary = dictionary;
                // The backing enumerator is taken when the enumerator is created, while the null
                // flag is read only on the first MoveNext.
                nullAcceptingDictionaryEnumerator = nullAcceptingDictionary._backingDictionary.GetEnumerator();
            }
            public KeyValuePair<TKey, TValue> Current { get; private set; }

            object System.Collections.IEnumerator.Current { get => Current; }

            public void Dispose()
            {
            }

            public bool MoveNext()
            {
                if (step == 0)
                {
                    // The null entry, when set, is yielded before any backing entry.
                    if (nullAcceptingDictionary._isNullKeySet)
                    {
                        Current = new KeyValuePair<TKey, TValue>(default(TKey), nullAcceptingDictionary.NullKeyValue);
                        step++;
                        return true;
                    }
                    else
                    {
                        step++;
                    }
                }
                if (nullAcceptingDictionaryEnumerator.MoveNext())
                {
                    KeyValuePair<TKey, TValue> dict = nullAcceptingDictionaryEnumerator.Current;
                    Current = new KeyValuePair<TKey, TValue>(dict.Key, dict.Value);
                    return true;
                }

                // Once both parts are exhausted, Current is cleared to the default pair.
                Current = default(KeyValuePair<TKey, TValue>);

                return false;
            }

            public void Reset()
            {
                // Only the step counter is rewound here; the backing enumerator is left where it
                // is.
                step = 0;
            }
        }
    }
}
