/*
 * Interns boxed primitive values so that equal values passed in by callers come back as one shared
 * object instead of many separate boxes. The typed GetSharedValue overloads other than bool look
 * first in the BoxedValues shared set (for most types) and then in a permanent per-type
 * ConcurrentDictionary. On a miss they box the value and fall through to the object overload,
 * which dispatches by runtime type to a private GetShared* method. Those methods put values in a
 * type's common range into the permanent store under lockObject, looking up a second time inside
 * the lock, and pass other values to a per-type TPurgableDictionary recent store.
 * RegisterCommonObjects pre-seeds the permanent stores, and GetMeasurements reports the hit and
 * miss counters and store sizes that these paths update.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using Draritix.Basics;

namespace Draritix.Data
{
    /// <summary>
    /// All state is static and shared process-wide, so every caller of any overload reads and fills
    /// the same stores; owner and executionOptions are passed on only to the AddSafe and AddOrKeep
    /// calls.
    /// </summary>
    public static class SparseArraySharedObjects
    {
        /// <summary>
        /// Shared boxes handed out by the bool overload, so every boxed true or false returned here
        /// is one of these two objects.
        /// </summary>
        private static readonly object valueFalse = false;
        private static readonly object valueTrue = true;

        /// <summary>
        /// Permanent store for DateTimeKind.Utc values. DateTime equality compares ticks and
        /// ignores Kind, so each Kind gets its own dictionary; this keeps a Local box from being
        /// returned for a Utc request with the same ticks. The constructor arguments are
        /// concurrency level 1 and initial capacity 1000.
        /// </summary>
        private static readonly ConcurrentDictionary<DateTime, object> utcValues =
            new ConcurrentDictionary<DateTime, object>(1, 1000);

        /// <summary>
        /// Store for DateTimeKind.Unspecified values, chosen whenever Kind is neither Utc nor
        /// Local.
        /// </summary>
        private static readonly ConcurrentDictionary<DateTime, object> unspecifiedValues =
            new ConcurrentDictionary<DateTime, object>(1, 1000);

        /// <summary>
        /// Store for DateTimeKind.Local values.
        /// </summary>
        private static readonly ConcurrentDictionary<DateTime, object> localValues =
            new ConcurrentDictionary<DateTime, object>(1, 1000);

        /// <summary>
        /// Permanent int store, filled by GetSharedInt for values from -32767 to 65535 and by
        /// RegisterCommonObjects; lookups go here before any lock is taken.
        /// </summary>
        private static readonly ConcurrentDictionary<int, object> ints =
            new ConcurrentDictionary<int, object>(1, 1000);

        /// <summary>
        /// Permanent uint store, filled by GetSharedUint for values below 65536 and by
        /// registration.
        /// </summary>
        private static readonly ConcurrentDictionary<uint, object> uints =
            new ConcurrentDictionary<uint, object>(1, 1000);

        /// <summary>
        /// The char, short and ushort stores receive every value that misses BoxedValues, so each
        /// holds at most the 65536 values its type can take.
        /// </summary>
        private static readonly ConcurrentDictionary<char, object> chars =
            new ConcurrentDictionary<char, object>(1, 1000);

        private static readonly ConcurrentDictionary<short, object> shorts =
            new ConcurrentDictionary<short, object>(1, 1000);

        /// <summary>
        /// Permanent long store, using the same -32767 to 65535 range as ints.
        /// </summary>
        private static readonly ConcurrentDictionary<long, object> longs =
            new ConcurrentDictionary<long, object>(1, 1000);

        private static readonly ConcurrentDictionary<ushort, object> ushorts =
            new ConcurrentDictionary<ushort, object>(1, 1000);

        /// <summary>
        /// Permanent ulong store for values below 65536 plus registered ones.
        /// </summary>
        private static readonly ConcurrentDictionary<ulong, object> ulongs =
            new ConcurrentDictionary<ulong, object>(1, 1000);

        /// <summary>
        /// Decimal keys are the values callers passed in, while the stored values are the boxes
        /// returned by StripTrailingZeroes. Because decimal equality ignores scale, a lookup with
        /// 4.0m finds an entry keyed 4.00m.
        /// </summary>
        private static readonly ConcurrentDictionary<decimal, object> decimals =
            new ConcurrentDictionary<decimal, object>(1, 1000);

        /// <summary>
        /// Permanent double store for whole numbers in range and a few special values; see
        /// GetSharedDouble.
        /// </summary>
        private static readonly ConcurrentDictionary<double, object> doubles =
            new ConcurrentDictionary<double, object>(1, 1000);

        private static readonly ConcurrentDictionary<float, object> floats =
            new ConcurrentDictionary<float, object>(1, 1000);

        /// <summary>
        /// Apart from RegisterCommonObjects, Guid.Empty is the only Guid that GetSharedGuid adds
        /// here.
        /// </summary>
        private static readonly ConcurrentDictionary<Guid, object> guids =
            new ConcurrentDictionary<Guid, object>(1, 1000);

        /// <summary>
        /// String store with initial capacity 100. GetSharedValue adds only strings of length 0 or
        /// 1, and RegisterCommonObjects adds non-empty ones.
        /// </summary>
        private static readonly ConcurrentDictionary<string, object> strings =
            new ConcurrentDictionary<string, object>(1, 100);

        /// <summary>
        /// Recent stores take values outside each type's common range through GetOrStore, which
        /// receives the key and the box to keep; the second type argument is the key hasher for
        /// that key type. Their sizes, Hits and Purges are reported by GetMeasurements.
        /// </summary>
        private static readonly TPurgableDictionary<decimal, DecimalKeyHasher> recentDecimals =
            new TPurgableDictionary<decimal, DecimalKeyHasher>();

        /// <summary>
        /// Recent date/times are split by Kind for the same reason as the permanent date/time
        /// stores.
        /// </summary>
        private static readonly TPurgableDictionary<DateTime, DateTimeKeyHasher> recentUtcDateTimes =
            new TPurgableDictionary<DateTime, DateTimeKeyHasher>();

        private static readonly TPurgableDictionary<DateTime, DateTimeKeyHasher> recentUnspecifiedDateTimes =
            new TPurgableDictionary<DateTime, DateTimeKeyHasher>();

        private static readonly TPurgableDictionary<DateTime, DateTimeKeyHasher> recentLocalDateTimes =
            new TPurgableDictionary<DateTime, DateTimeKeyHasher>();

        /// <summary>
        /// Char, short and ushort have no recent store because their permanent stores accept every
        /// value.
        /// </summary>
        private static readonly TPurgableDictionary<int, IntKeyHasher> recentInts = new TPurgableDictionary<int, IntKeyHasher>();
        private static readonly TPurgableDictionary<uint, UintKeyHasher> recentUints = new TPurgableDictionary<uint, UintKeyHasher>();
        private static readonly TPurgableDictionary<long, LongKeyHasher> recentLongs = new TPurgableDictionary<long, LongKeyHasher>();

        private static readonly TPurgableDictionary<ulong, UlongKeyHasher>
            recentUlongs = new TPurgableDictionary<ulong, UlongKeyHasher>();

        private static readonly TPurgableDictionary<double, DoubleKeyHasher>
            recentDoubles = new TPurgableDictionary<double, DoubleKeyHasher>();

        private static readonly TPurgableDictionary<float, FloatKeyHasher> recentFloats = new TPurgableDictionary<float, FloatKeyHasher>();
        private static readonly TPurgableDictionary<Guid, GuidKeyHasher> recentGuids = new TPurgableDictionary<Guid, GuidKeyHasher>();
        /// <summary>
        /// Counters come in pairs: Found is bumped on a permanent-store hit and Cached on a miss.
        /// In this class they are read only by GetMeasurements.
        /// </summary>
        private static long utcDateTimesFound = 0;
        private static long utcDateTimesCached = 0;
        private static long unspecifiedDateTimesCached = 0;
        private static long unspecifiedDateTimesFound = 0;
        private static long localDateTimesCached = 0;
        private static long localDateTimesFound = 0;
        private static long guidsCached = 0;
        private static long guidsFound = 0;
        private static long doublesCached = 0;
        private static long doublesFound = 0;
        private static long floatsCached = 0;
        private static long floatsFound = 0;
        private static long intsCached = 0;
        private static long intsFound = 0;
        private static long charsCached = 0;
        private static long charsFound = 0;
        private static long shortsCached = 0;
        private static long shortsFound = 0;
        private static long longsCached = 0;
        private static long longsFound = 0;
        private static long uintsCached = 0;
        private static long uintsFound = 0;
        /// <summary>
        /// This pair counts ushort lookups.
        /// </summary>
        private static long shortUintsCached = 0;
        private static long shortUintsFound = 0;
        private static long ulongsCached = 0;
        private static long ulongsFound = 0;
        private static long decimalsCached = 0;
        private static long decimalsFound = 0;
        private static long stringsCached = 0;
        private static long stringsFound = 0;
        private static long othersFound = 0;
        /// <summary>
        /// Counts values that the object overload returns unchanged because their type has no
        /// store, null included.
        /// </summary>
        private static long uninteresting = 0;
        /// <summary>
        /// Bumped for both true and false requests.
        /// </summary>
        private static long boolsFound = 0;
        private static long boolsLookedUp = 0;
        /// <summary>
        /// Counts answers from BoxedValues across every type that consults it.
        /// </summary>
        private static long boxedHits = 0;
        /// <summary>
        /// One lock shared by every GetShared* addition whatever the type, so additions to
        /// different stores also wait on each other; RegisterCommonObjects locks the dictionaries
        /// themselves instead.
        /// </summary>
        private static readonly object lockObject;

        static SparseArraySharedObjects()
        {
            lockObject = new object();
        }

        /// <summary>
        /// Returns a box for the decimal with trailing zeroes removed, reusing the caller's box
        /// when nothing changes. MayHaveTrailingZeroes is tested first, and Strip runs only when it
        /// passes; the Scale of the result is then compared with the input's. For example, if Strip
        /// turns 2.50m (scale 2) into 2.5m (scale 1), the scales differ and the new value is boxed
        /// on return.
        /// </summary>
        private static object StripTrailingZeroes(decimal value, object valueBoxed)
        {
            if (!DecimalTrailingZeroes.MayHaveTrailingZeroes(value))
            {
                return valueBoxed;
            }

            decimal withoutTrailingZeroes = DecimalTrailingZeroes.Strip(value);

            // An equal scale means nothing was removed, so the existing box is kept and no new box
            // is made.
            if (withoutTrailingZeroes.Scale == value.Scale)
            {
                return valueBoxed;
            }

            // The decimal is boxed here as a new object because the return type is object.
            return withoutTrailingZeroes;
        }

        /// <summary>
        /// True when hour, minute and second are all zero and the year is from 1901 to 2200, or is
        /// year 1, which covers DateTime.MinValue; fractions of a second are not tested. For
        /// example, noon on any day returns false, and so does midnight in 1900 because the lower
        /// bound is exclusive, while midnight in 1950 returns true.
        /// </summary>
        static bool HighlyValuable(DateTime value)
        {
            return value.Second == 0 &&
                   value.Minute == 0 &&
                   value.Hour == 0 &&
                   ((value.Year is > 1900 and <= 2200) || value.Year == 1);
        }

        /// <summary>
        /// Answers from BoxedValues or the ints store without boxing. A miss boxes the value once
        /// and goes through the object overload, which repeats both lookups in GetSharedInt and
        /// counts the miss there before deciding where to keep the new box.
        /// </summary>
        public static object GetSharedValue(GlobalState owner, ExecutionOptions executionOptions, int valueUnboxed)
        {
            // Do the preferred types first, referencing objects.

            if (BoxedValues.TryGetShared(valueUnboxed, out object result) && result is not null)
            {
                boxedHits++;

                return result;
            }

            if (ints.TryGetValue(valueUnboxed, out var valueBoxed))
            {
                intsFound++;

                return valueBoxed;
            }

            // The box made here is the one GetSharedInt stores or hands to the recent store, so
            // the caller may get this very object back.
            object valueBoxed2 = valueUnboxed;
            return GetSharedValue(owner, executionOptions, valueBoxed2);
        }

        /// <summary>
        /// Unlike the int path, uint values skip BoxedValues and go straight to the uints store;
        /// misses end in GetSharedUint.
        /// </summary>
        public static object GetSharedValue(GlobalState owner, ExecutionOptions executionOptions, uint valueUnboxed)
        {
            // Do the preferred types first, referencing objects.
            if (uints.TryGetValue(valueUnboxed, out var valueBoxed))
            {
                uintsFound++;

                return valueBoxed;
            }

            object valueBoxed2 = valueUnboxed;
            return GetSharedValue(owner, executionOptions, valueBoxed2);
        }

        /// <summary>
        /// Same order as the int path; misses end in GetSharedChar, which adds every missing char
        /// to the permanent store.
        /// </summary>
        public static object GetSharedValue(GlobalState owner, ExecutionOptions executionOptions, char valueUnboxed)
        {
            // Do the preferred types first, referencing objects.
            if (BoxedValues.TryGetShared(valueUnboxed, out object result) && result is not null)
            {
                boxedHits++;

                return result;
            }

            if (chars.TryGetValue(valueUnboxed, out var valueBoxed))
            {
                charsFound++;

                return valueBoxed;
            }

            object valueBoxed2 = valueUnboxed;
            return GetSharedValue(owner, executionOptions, valueBoxed2);
        }


        /// <summary>
        /// owner and executionOptions are not used, and no store lookup is needed because there are
        /// only two bool values.
        /// </summary>
        public static object GetSharedValue(GlobalState owner, ExecutionOptions executionOptions, bool valueUnboxed)
        {
            if (valueUnboxed)
            {
                boolsFound++;

                return valueTrue;
            }
            else
            {
                boolsFound++;

                return valueFalse;
            }
        }

        /// <summary>
        /// Checks BoxedValues, then the store chosen by Kind. Utc and Local values that miss their
        /// own store drop past the else-if chain straight to boxing, so the unspecified store is
        /// consulted only for Unspecified values.
        /// </summary>
        public static object GetSharedValue(GlobalState owner, ExecutionOptions executionOptions, DateTime valueUnboxed)
        {
            // Do the preferred types first, referencing objects.
            if (BoxedValues.TryGetShared(valueUnboxed, out object result) && result is not null)
            {
                boxedHits++;

                return result;
            }

            if (valueUnboxed.Kind == DateTimeKind.Utc)
            {
                if (utcValues.TryGetValue(valueUnboxed, out object? valueBoxed))
                {
                    utcDateTimesFound++;

                    return valueBoxed;
                }
            }
            else if (valueUnboxed.Kind == DateTimeKind.Local)
            {
                if (localValues.TryGetValue(valueUnboxed, out object? valueBoxed))
                {
                    localDateTimesFound++;

                    return valueBoxed;
                }
            }
            else if (unspecifiedValues.TryGetValue(valueUnboxed, out object? valueBoxed))
            {
                unspecifiedDateTimesFound++;

                return valueBoxed;
            }

            // The object overload sends this box to GetSharedDateTime, which runs BoxedValues and
            // the Kind-specific lookup again and counts the miss.
            object valueBoxed2 = valueUnboxed;
            return GetSharedValue(owner, executionOptions, valueBoxed2);
        }

        /// <summary>
        /// Same order as the int path; misses end in GetSharedLong.
        /// </summary>
        public static object GetSharedValue(GlobalState owner, ExecutionOptions executionOptions, long valueUnboxed)
        {
            // Do the preferred types first, referencing objects.
            if (BoxedValues.TryGetShared(valueUnboxed, out object result) && result is not null)
            {
                boxedHits++;

                return result;
            }

            if (longs.TryGetValue(valueUnboxed, out var valueBoxed))
            {
                longsFound++;

                return valueBoxed;
            }

            object valueBoxed2 = valueUnboxed;
            return GetSharedValue(owner, executionOptions, valueBoxed2);
        }

        /// <summary>
        /// ulong values skip BoxedValues; misses end in GetSharedUlong.
        /// </summary>
        public static object GetSharedValue(GlobalState owner, ExecutionOptions executionOptions, ulong valueUnboxed)
        {
            // Do the preferred types first, referencing objects.
            if (ulongs.TryGetValue(valueUnboxed, out var valueBoxed))
            {
                ulongsFound++;

                return valueBoxed;
            }

            object valueBoxed2 = valueUnboxed;
            return GetSharedValue(owner, executionOptions, valueBoxed2);
        }

        /// <summary>
        /// Misses end in GetSharedShort, which adds every missing short to the permanent store.
        /// </summary>
        public static object GetSharedValue(GlobalState owner, ExecutionOptions executionOptions, short valueUnboxed)
        {
            // Do the preferred types first, referencing objects.
            if (BoxedValues.TryGetShared(valueUnboxed, out object result) && result is not null)
            {
                boxedHits++;

                return result;
            }

            if (shorts.TryGetValue(valueUnboxed, out var valueBoxed))
            {
                shortsFound++;

                return valueBoxed;
            }

            object valueBoxed2 = valueUnboxed;
            return GetSharedValue(owner, executionOptions, valueBoxed2);
        }

        /// <summary>
        /// Hits are counted in shortUintsFound; misses end in GetSharedUshort.
        /// </summary>
        public static object GetSharedValue(GlobalState owner, ExecutionOptions executionOptions, ushort valueUnboxed)
        {
            // Do the preferred types first, referencing objects.
            if (BoxedValues.TryGetShared(valueUnboxed, out object result) && result is not null)
            {
                boxedHits++;

                return result;
            }

            if (ushorts.TryGetValue(valueUnboxed, out var valueBoxed))
            {
                shortUintsFound++;

                return valueBoxed;
            }

            object valueBoxed2 = valueUnboxed;
            return GetSharedValue(owner, executionOptions, valueBoxed2);
        }

        /// <summary>
        /// This overload looks in the decimals store whatever the value's range, while
        /// GetSharedDecimal tests the range before that store. A hit may return a box with a
        /// different scale; for example, a request for 3.0m can get back the box stored for 3.00m.
        /// </summary>
        public static object GetSharedValue(GlobalState owner, ExecutionOptions executionOptions, decimal valueUnboxed)
        {
            // Do the preferred types first, referencing objects.
            if (BoxedValues.TryGetShared(valueUnboxed, out object result) && result is not null)
            {
                boxedHits++;

                return result;
            }

            if (decimals.TryGetValue(valueUnboxed, out var valueBoxed))
            {
                decimalsFound++;

                return valueBoxed;
            }

            object valueBoxed2 = valueUnboxed;
            return GetSharedValue(owner, executionOptions, valueBoxed2);
        }

        /// <summary>
        /// Guids skip BoxedValues; unless a Guid was registered or is Guid.Empty, a miss here ends
        /// in the recent store.
        /// </summary>
        public static object GetSharedValue(GlobalState owner, ExecutionOptions executionOptions, Guid valueUnboxed)
        {
            // Do the preferred types first, referencing objects.
            if (guids.TryGetValue(valueUnboxed, out var valueBoxed))
            {
                guidsFound++;

                return valueBoxed;
            }

            object valueBoxed2 = valueUnboxed;
            return GetSharedValue(owner, executionOptions, valueBoxed2);
        }

        /// <summary>
        /// Same order as the int path; misses end in GetSharedDouble.
        /// </summary>
        public static object GetSharedValue(GlobalState owner, ExecutionOptions executionOptions, double valueUnboxed)
        {
            // Do the preferred types first, referencing objects.
            if (BoxedValues.TryGetShared(valueUnboxed, out object result) && result is not null)
            {
                boxedHits++;

                return result;
            }

            if (doubles.TryGetValue(valueUnboxed, out var valueBoxed))
            {
                doublesFound++;

                return valueBoxed;
            }

            object valueBoxed2 = valueUnboxed;
            return GetSharedValue(owner, executionOptions, valueBoxed2);
        }

        /// <summary>
        /// Floats skip BoxedValues; misses end in GetSharedFloat.
        /// </summary>
        public static object GetSharedValue(GlobalState owner, ExecutionOptions executionOptions, float valueUnboxed)
        {
            // Do the preferred types first, referencing objects.
            if (floats.TryGetValue(valueUnboxed, out var valueBoxed))
            {
                floatsFound++;

                return valueBoxed;
            }

            object valueBoxed2 = valueUnboxed;
            return GetSharedValue(owner, executionOptions, valueBoxed2);
        }

        /// <summary>
        /// Entry point for values of unknown static type. Strings are handled inline. Other
        /// supported types are matched by runtime type and sent, together with the caller's box, to
        /// the bool overload or to a GetShared* method, so a miss can keep the caller's box instead
        /// of allocating a new one. A box holds exactly one type, so the order of the tests only
        /// changes how many checks run before a match.
        /// </summary>
        public static object GetSharedValue(GlobalState owner, ExecutionOptions executionOptions, object value)
        {
            // Strings are reference types, so sharing here means returning a previously kept
            // instance equal to this one.
            if (value is string valueUnboxed)
            {
                // Do the preferred types first, referencing objects.
                if (strings.TryGetValue(valueUnboxed, out var valueBoxed))
                {
                    stringsFound++;

                    return valueBoxed;
                }

                // The miss is counted even when the string is then added. Strings of length 0 or 1
                // go in through GetOrAdd, which returns the instance stored first if two threads
                // race. Longer strings come back unchanged, so "a" is shared but "ab" is not
                // unless it was registered.
                stringsCached++;

                // Compression is more/less random with a distribution between 50% and 70% for longer items (given words).
                return valueUnboxed.Length <= 1 ? strings.GetOrAdd(valueUnboxed, valueUnboxed) : valueUnboxed;
            }

            // Bools are unboxed and answered from the two fixed boxes.
            if (value is bool valueUnboxedBool)
            {
                return GetSharedValue(owner, executionOptions, valueUnboxedBool);
            }

            // DateTime and the types below pass both the unboxed value, used for lookups, and the
            // original box, kept on a miss.
            if (value is DateTime valueUnboxedDateTime)
            {
                return GetSharedDateTime(owner, executionOptions, valueUnboxedDateTime, value);
            }

            if (value is int valueUnboxedInt)
            {
                return GetSharedInt(owner, executionOptions, valueUnboxedInt, value);
            }

            if (value is uint valueUnboxedUint)
            {
                return GetSharedUint(owner, executionOptions, valueUnboxedUint, value);
            }

            if (value is char valueUnboxedChar)
            {
                return GetSharedChar(owner, executionOptions, valueUnboxedChar, value);
            }

            if (value is long valueUnboxedLong)
            {
                return GetSharedLong(owner, executionOptions, valueUnboxedLong, value);
            }

            if (value is ulong valueUnboxedUlong)
            {
                return GetSharedUlong(owner, executionOptions, valueUnboxedUlong, value);
            }

            if (value is short valueUnboxedShort)
            {
                return GetSharedShort(owner, executionOptions, valueUnboxedShort, value);
            }

            if (value is ushort valueUnboxedUshort)
            {
                return GetSharedUshort(owner, executionOptions, valueUnboxedUshort, value);
            }

            if (value is decimal valueUnboxedDecimal)
            {
                return GetSharedDecimal(owner, executionOptions, valueUnboxedDecimal, value);
            }

            if (value is Guid valueUnboxedGuid)
            {
                return GetSharedGuid(owner, executionOptions, valueUnboxedGuid, value);
            }

            if (value is double valueUnboxedDouble)
            {
                return GetSharedDouble(owner, executionOptions, valueUnboxedDouble, value);
            }

            if (value is float valueUnboxedFloat)
            {
                return GetSharedFloat(owner, executionOptions, valueUnboxedFloat, value);
            }

            // Null and types with no store, such as byte or any reference type other than string,
            // end here.
            uninteresting++;

            return value;
        }

        /// <summary>
        /// Runs the BoxedValues check, then picks the permanent store, recent store and counter
        /// pair that match the value's Kind. The counters are passed by ref so the shared body
        /// updates the right static fields.
        /// </summary>
        private static object GetSharedDateTime(GlobalState owner, ExecutionOptions executionOptions, DateTime valueUnboxed, object value)
        {
            if (BoxedValues.TryGetShared(valueUnboxed, out object result) && result is not null)
            {
                boxedHits++;

                return result;
            }

            if (valueUnboxed.Kind == DateTimeKind.Utc)
            {
                return GetSharedDateTime(owner, executionOptions, valueUnboxed, value, utcValues, recentUtcDateTimes, ref utcDateTimesFound, ref utcDateTimesCached);
            }

            if (valueUnboxed.Kind == DateTimeKind.Local)
            {
                return GetSharedDateTime(owner, executionOptions, valueUnboxed, value, localValues, recentLocalDateTimes, ref localDateTimesFound, ref localDateTimesCached);
            }

            return GetSharedDateTime(owner, executionOptions, valueUnboxed, value, unspecifiedValues, recentUnspecifiedDateTimes, ref unspecifiedDateTimesFound, ref unspecifiedDateTimesCached);
        }

        /// <summary>
        /// Shared body for all three Kinds: return a store hit, otherwise count a miss, then keep
        /// HighlyValuable values permanently and send the rest to the recent store.
        /// </summary>
        private static object GetSharedDateTime(
            GlobalState owner,
            ExecutionOptions executionOptions,
            DateTime valueUnboxed,
            object value,
            ConcurrentDictionary<DateTime, object> store,
            TPurgableDictionary<DateTime, DateTimeKeyHasher> recent,
            ref long found,
            ref long cached)
        {
            if (store.TryGetValue(valueUnboxed, out var valueBoxed))
            {
                found++;

                return valueBoxed;
            }

            // The miss is counted before the split, so the Cached counter also covers values that
            // end up in the recent store.
            cached++;

            if (!HighlyValuable(valueUnboxed))
            {
                // Values that fail HighlyValuable do not reach the permanent store on this path;
                // the recent store receives the caller's box, and the result of GetOrStore is
                // returned.
                return recent.GetOrStore(valueUnboxed, value);
            }

            // Another thread may have added the same value between the first lookup and taking the
            // lock. Checking again inside the lock makes both callers return that thread's box
            // rather than two different ones.
            lock (lockObject)
            {
                if (store.TryGetValue(valueUnboxed, out valueBoxed))
                {
                    found++;

                    return valueBoxed;
                }

                // The caller's own box becomes the shared instance, so the first caller gets back
                // the very object it passed in.
                store.AddSafe(owner, executionOptions, valueUnboxed, value, null, null);

                return value;
            }
        }

        /// <summary>
        /// Integers from -32767 to 65535 are kept permanently; the rest go to recentInts. A value
        /// registered earlier is still found by the ints lookup before the range test, whatever its
        /// size.
        /// </summary>
        private static object GetSharedInt(GlobalState owner, ExecutionOptions executionOptions, int valueUnboxed, object value)
        {
            if (BoxedValues.TryGetShared(valueUnboxed, out object result) && result is not null)
            {
                boxedHits++;

                return result;
            }

            if (ints.TryGetValue(valueUnboxed, out var valueBoxed))
            {
                intsFound++;

                return valueBoxed;
            }

            intsCached++;

            // Both bounds are exclusive: 65535 and -32767 are stored in ints, while 65536, -32768
            // and 70000 go to recentInts.
            if (!(valueUnboxed > -32768 && valueUnboxed < 65536))
            {
                return recentInts.GetOrStore(valueUnboxed, value);
            }

            // Same recheck under lockObject as the date/time path, so concurrent misses for one
            // value end with a single box in ints.
            lock (lockObject)
            {
                if (ints.TryGetValue(valueUnboxed, out valueBoxed))
                {
                    intsFound++;

                    return valueBoxed;
                }

                ints.AddSafe(owner, executionOptions, valueUnboxed, value, null, null);

                return value;
            }
        }

        /// <summary>
        /// uint values below 65536 are kept permanently and larger ones go to recentUints.
        /// </summary>
        private static object GetSharedUint(GlobalState owner, ExecutionOptions executionOptions, uint valueUnboxed, object value)
        {
            if (uints.TryGetValue(valueUnboxed, out var valueBoxed))
            {
                uintsFound++;

                return valueBoxed;
            }

            uintsCached++;

            // For example, 65535u is added to uints, while 65536u goes to the recent store.
            if (valueUnboxed >= 65536u)
            {
                return recentUints.GetOrStore(valueUnboxed, value);
            }

            lock (lockObject)
            {
                if (uints.TryGetValue(valueUnboxed, out valueBoxed))
                {
                    uintsFound++;

                    return valueBoxed;
                }

                uints.AddSafe(owner, executionOptions, valueUnboxed, value, null, null);

                return value;
            }
        }

        /// <summary>
        /// Every char that misses is added to the permanent store, since the type has only 65536
        /// values and no recent store.
        /// </summary>
        private static object GetSharedChar(GlobalState owner, ExecutionOptions executionOptions, char valueUnboxed, object value)
        {
            if (BoxedValues.TryGetShared(valueUnboxed, out object result) && result is not null)
            {
                boxedHits++;

                return result;
            }

            if (chars.TryGetValue(valueUnboxed, out var valueBoxed))
            {
                charsFound++;

                return valueBoxed;
            }

            // charsCached is bumped inside the lock only after the recheck fails, so it counts
            // additions to the store rather than every miss seen outside the lock.
            lock (lockObject)
            {
                if (chars.TryGetValue(valueUnboxed, out valueBoxed))
                {
                    charsFound++;

                    return valueBoxed;
                }

                charsCached++;

                chars.AddSafe(owner, executionOptions, valueUnboxed, value, null, null);

                return value;
            }
        }

        /// <summary>
        /// Same exclusive bounds as ints: 100L is kept in longs, while 100000L goes to recentLongs.
        /// </summary>
        private static object GetSharedLong(GlobalState owner, ExecutionOptions executionOptions, long valueUnboxed, object value)
        {
            if (BoxedValues.TryGetShared(valueUnboxed, out object result) && result is not null)
            {
                boxedHits++;

                return result;
            }

            if (longs.TryGetValue(valueUnboxed, out var valueBoxed))
            {
                longsFound++;

                return valueBoxed;
            }

            longsCached++;

            if (!(valueUnboxed > -32768L && valueUnboxed < 65536L))
            {
                return recentLongs.GetOrStore(valueUnboxed, value);
            }

            lock (lockObject)
            {
                if (longs.TryGetValue(valueUnboxed, out valueBoxed))
                {
                    longsFound++;

                    return valueBoxed;
                }

                longs.AddSafe(owner, executionOptions, valueUnboxed, value, null, null);

                return value;
            }
        }

        /// <summary>
        /// ulong values below 65536 are kept permanently; larger ones go to recentUlongs.
        /// </summary>
        private static object GetSharedUlong(GlobalState owner, ExecutionOptions executionOptions, ulong valueUnboxed, object value)
        {
            if (ulongs.TryGetValue(valueUnboxed, out var valueBoxed))
            {
                ulongsFound++;

                return valueBoxed;
            }

            ulongsCached++;

            // For example, 65535UL is added to ulongs, while 65536UL goes to the recent store.
            if (valueUnboxed >= 65536UL)
            {
                return recentUlongs.GetOrStore(valueUnboxed, value);
            }

            lock (lockObject)
            {
                if (ulongs.TryGetValue(valueUnboxed, out valueBoxed))
                {
                    ulongsFound++;

                    return valueBoxed;
                }

                ulongs.AddSafe(owner, executionOptions, valueUnboxed, value, null, null);

                return value;
            }
        }

        /// <summary>
        /// Every short that misses is added permanently; there is no recent store for this type.
        /// </summary>
        private static object GetSharedShort(GlobalState owner, ExecutionOptions executionOptions, short valueUnboxed, object value)
        {
            if (BoxedValues.TryGetShared(valueUnboxed, out object result) && result is not null)
            {
                boxedHits++;

                return result;
            }

            if (shorts.TryGetValue(valueUnboxed, out var valueBoxed))
            {
                shortsFound++;

                return valueBoxed;
            }

            lock (lockObject)
            {
                if (shorts.TryGetValue(valueUnboxed, out valueBoxed))
                {
                    shortsFound++;

                    return valueBoxed;
                }

                // As with chars, the miss is counted only when this call adds the value.
                shortsCached++;

                shorts.AddSafe(owner, executionOptions, valueUnboxed, value, null, null);

                return value;
            }
        }

        /// <summary>
        /// Every ushort that misses is added permanently, with shortUintsCached counting only
        /// actual additions.
        /// </summary>
        private static object GetSharedUshort(GlobalState owner, ExecutionOptions executionOptions, ushort valueUnboxed, object value)
        {
            if (BoxedValues.TryGetShared(valueUnboxed, out object result) && result is not null)
            {
                boxedHits++;

                return result;
            }

            if (ushorts.TryGetValue(valueUnboxed, out var valueBoxed))
            {
                shortUintsFound++;

                return valueBoxed;
            }

            lock (lockObject)
            {
                if (ushorts.TryGetValue(valueUnboxed, out valueBoxed))
                {
                    shortUintsFound++;

                    return valueBoxed;
                }

                shortUintsCached++;

                ushorts.AddSafe(owner, executionOptions, valueUnboxed, value, null, null);

                return value;
            }
        }

        /// <summary>
        /// Only integral decimals from -32767 to 65535 are kept permanently; everything else goes
        /// to recentDecimals. On both paths the kept box comes from StripTrailingZeroes, so later
        /// hits may return a value with fewer trailing zeroes than the one asked for.
        /// </summary>
        private static object GetSharedDecimal(GlobalState owner, ExecutionOptions executionOptions, decimal valueUnboxed, object value)
        {
            if (BoxedValues.TryGetShared(valueUnboxed, out object result) && result is not null)
            {
                boxedHits++;

                return result;
            }

            // decimal.Round with no digits argument rounds to a whole number, so the test passes
            // only for integral values. 12.00m rounds to 12m, which equals 12.00m, so it is kept
            // permanently; 12.5m fails and goes to the recent store, as do 70000m and -32768m.
            if (!(valueUnboxed > -32768m && valueUnboxed < 65536m && decimal.Round(valueUnboxed) == valueUnboxed))
            {
                // The range test comes before the permanent-store lookup, so values outside the
                // range are not looked up in decimals on this path, and no decimal counter is
                // bumped.
                return recentDecimals.GetOrStore(valueUnboxed, StripTrailingZeroes(valueUnboxed, value));
            }

            if (decimals.TryGetValue(valueUnboxed, out var valueBoxed))
            {
                decimalsFound++;

                return valueBoxed;
            }

            lock (lockObject)
            {
                if (decimals.TryGetValue(valueUnboxed, out valueBoxed))
                {
                    decimalsFound++;

                    return valueBoxed;
                }

                // Counted only when a permanent addition follows.
                decimalsCached++;

                object stripped = StripTrailingZeroes(valueUnboxed, value);

                // The entry is keyed by the original value but stores the stripped box. Because
                // decimal equality ignores scale, later requests for 5m, 5.0m or 5.00m all find
                // this entry.
                decimals.AddSafe(owner, executionOptions, valueUnboxed, stripped, null, null);

                return stripped;
            }
        }

        /// <summary>
        /// Unregistered Guids other than Guid.Empty are kept only in recentGuids; registered Guids
        /// are found by the first lookup.
        /// </summary>
        private static object GetSharedGuid(GlobalState owner, ExecutionOptions executionOptions, Guid valueUnboxed, object value)
        {
            if (guids.TryGetValue(valueUnboxed, out var valueBoxed))
            {
                guidsFound++;

                return valueBoxed;
            }

            guidsCached++;

            // Guid.Empty is the only Guid this method adds permanently.
            if (valueUnboxed != Guid.Empty)
            {
                return recentGuids.GetOrStore(valueUnboxed, value);
            }

            lock (lockObject)
            {
                if (guids.TryGetValue(valueUnboxed, out valueBoxed))
                {
                    guidsFound++;

                    return valueBoxed;
                }

                guids.AddSafe(owner, executionOptions, valueUnboxed, value, null, null);

                return value;
            }
        }

        /// <summary>
        /// Whole numbers in range and a fixed set of special values are kept in doubles; all other
        /// values go to recentDoubles.
        /// </summary>
        private static object GetSharedDouble(GlobalState owner, ExecutionOptions executionOptions, double valueUnboxed, object value)
        {
            if (BoxedValues.TryGetShared(valueUnboxed, out object result) && result is not null)
            {
                boxedHits++;

                return result;
            }

            if (doubles.TryGetValue(valueUnboxed, out var valueBoxed))
            {
                doublesFound++;

                return valueBoxed;
            }

            doublesCached++;

            // Whole numbers strictly between -32768 and 65536 count as common. For example, 42.0 %
            // 1 is 0, so it is kept in doubles; 42.5 % 1 is 0.5, so it goes to recentDoubles.
            // Infinities give NaN from %, so they are caught by their own tests. NaN works as a
            // dictionary key because double.Equals treats NaN as equal to itself.
            bool common =
                (valueUnboxed > -32768d && valueUnboxed < 65536d && valueUnboxed % 1d == 0d) ||
                valueUnboxed == double.Epsilon ||
                valueUnboxed == double.MaxValue ||
                valueUnboxed == double.MinValue ||
                double.IsNaN(valueUnboxed) ||
                valueUnboxed == double.NegativeInfinity ||
                valueUnboxed == double.PositiveInfinity;

            if (!common)
            {
                return recentDoubles.GetOrStore(valueUnboxed, value);
            }

            // Same recheck under lockObject as the other permanent additions.
            lock (lockObject)
            {
                if (doubles.TryGetValue(valueUnboxed, out valueBoxed))
                {
                    doublesFound++;

                    return valueBoxed;
                }

                doubles.AddSafe(owner, executionOptions, valueUnboxed, value, null, null);

                return value;
            }
        }

        /// <summary>
        /// Floats skip BoxedValues. Whole floats strictly between -32768 and 65536, NaN and the
        /// infinities are kept in floats; the rest go to recentFloats.
        /// </summary>
        private static object GetSharedFloat(GlobalState owner, ExecutionOptions executionOptions, float valueUnboxed, object value)
        {
            if (floats.TryGetValue(valueUnboxed, out var valueBoxed))
            {
                floatsFound++;

                return valueBoxed;
            }

            floatsCached++;

            // As with doubles, 7f passes the % 1f test and 7.25f does not.
            bool common =
                (valueUnboxed > -32768f && valueUnboxed < 65536f && valueUnboxed % 1f == 0f) ||
                valueUnboxed == double.Epsilon ||
                valueUnboxed == double.MaxValue ||
                valueUnboxed == double.MinValue ||
                float.IsNaN(valueUnboxed) ||
                valueUnboxed == double.NegativeInfinity ||
                valueUnboxed == double.PositiveInfinity;

            if (!common)
            {
                return recentFloats.GetOrStore(valueUnboxed, value);
            }

            lock (lockObject)
            {
                if (floats.TryGetValue(valueUnboxed, out valueBoxed))
                {
                    floatsFound++;

                    return valueBoxed;
                }

                floats.AddSafe(owner, executionOptions, valueUnboxed, value, null, null);

                return value;
            }
        }

        /// <summary>
        /// Gets the measurements of the storages.
        /// </summary>
        /// <param name="owner">Owner of the execution.</param>
        /// <param name="executionOptions">Options for execution.</param>
        public static IEnumerable<ClassMeasurement> GetMeasurements(
            GlobalState owner,
            ExecutionOptions executionOptions)
        {
            // A local constant reported as size-recent-slots.
            int cacheWindow = 4096;

            // The method is an iterator, so each counter is read when its measurement is
            // enumerated rather than when GetMeasurements is called. A consumer that enumerates
            // slowly can see values taken at different moments.
            yield return new ClassDecimalMeasurement("SparseArray", "count-boolean-hits", "Hits on booleans.", boolsFound);
            yield return new ClassDecimalMeasurement("SparseArray", "count-boolean-misses", "Misses on booleans.", boolsLookedUp);
            yield return new ClassDecimalMeasurement("SparseArray", "count-date-time-hits-utc", "Hits on UTC date/time.", utcDateTimesFound);
            yield return new ClassDecimalMeasurement("SparseArray", "count-date-time-misses-utc", "Misses on UTC date/time.", utcDateTimesCached);
            yield return new ClassDecimalMeasurement("SparseArray", "count-date-time-hits-unspecified", "Hits on unspecified date/time.", unspecifiedDateTimesFound);
            yield return new ClassDecimalMeasurement("SparseArray", "count-date-time-misses-unspecified", "Misses on unspecified date/time.", unspecifiedDateTimesCached);
            yield return new ClassDecimalMeasurement("SparseArray", "count-date-time-hits-local", "Hits on local date/time.",localDateTimesFound);
            yield return new ClassDecimalMeasurement("SparseArray", "count-date-time-misses-local", "Misses on local date/time.", localDateTimesCached);
            yield return new ClassDecimalMeasurement("SparseArray", "count-int-hits", "Hits on integers.", intsFound);
            yield return new ClassDecimalMeasurement("SparseArray", "count-int-misses", "Misses on integers.", intsCached);
            yield return new ClassDecimalMeasurement("SparseArray", "count-short-hits", "Hits on shorts.", shortsFound);
            yield return new ClassDecimalMeasurement("SparseArray", "count-short-misses", "Misses on shorts.", shortsCached);
            yield return new ClassDecimalMeasurement("SparseArray", "count-long-hits", "Hits on longs.", longsFound);
            yield return new ClassDecimalMeasurement("SparseArray", "count-long-misses", "Misses on longs.", longsCached);
            yield return new ClassDecimalMeasurement("SparseArray", "count-uint-hits", "Hits on unsigned integers.", uintsFound);
            yield return new ClassDecimalMeasurement("SparseArray", "count-uint-misses", "Misses on unsigned integers.", uintsCached);
            yield return new ClassDecimalMeasurement("SparseArray", "count-ushort-hits", "Hits on unsigned shorts.", shortUintsFound);
            yield return new ClassDecimalMeasurement("SparseArray", "count-ushort-misses", "Misses on unsigned shorts.", shortUintsCached);
            yield return new ClassDecimalMeasurement("SparseArray", "count-ulong-hits", "Hits on unsigned longs.", ulongsFound);
            yield return new ClassDecimalMeasurement("SparseArray", "count-ulong-misses", "Misses on unsigned longs.", ulongsCached);
            yield return new ClassDecimalMeasurement("SparseArray", "count-decimal-hits", "Hits on decimals.", decimalsFound);
            yield return new ClassDecimalMeasurement("SparseArray", "count-decimal-misses", "Misses on decimals.", decimalsCached);
            yield return new ClassDecimalMeasurement("SparseArray", "count-string-hits", "Hits on strings.", stringsFound);
            yield return new ClassDecimalMeasurement("SparseArray", "count-string-misses", "Misses on strings.", stringsCached);
            yield return new ClassDecimalMeasurement("SparseArray", "count-guid-hits", "Hits on GUIDs.", guidsFound);
            yield return new ClassDecimalMeasurement("SparseArray", "count-guid-misses", "Misses on GUIDs.", guidsCached);
            yield return new ClassDecimalMeasurement("SparseArray", "count-double-hits", "Hits on doubles.", doublesFound);
            yield return new ClassDecimalMeasurement("SparseArray", "count-float-hits", "Hits on floats.", floatsFound);
            yield return new ClassDecimalMeasurement("SparseArray", "count-double-misses", "Misses on double.", doublesCached);
            yield return new ClassDecimalMeasurement("SparseArray", "count-float-misses", "Misses on float.", floatsCached);
            yield return new ClassDecimalMeasurement("SparseArray", "count-boxed-values-hits", "Hits answered by the pre-built shared set.", boxedHits);
            yield return new ClassDecimalMeasurement("SparseArray", "count-other-hits", "Hits on others.", othersFound);
            yield return new ClassDecimalMeasurement("SparseArray", "count-other-misses", "Misses on others.", uninteresting);

            // Sizes of the permanent stores; chars has no size entry here.
            yield return new ClassDecimalMeasurement("SparseArray", "size-store-date-time-utc", "Number of elements in UTC date/times store.", utcValues.Count);
            yield return new ClassDecimalMeasurement("SparseArray", "size-store-date-time-unspecified", "Number of elements in unspecified date/times store.", unspecifiedValues.Count);
            yield return new ClassDecimalMeasurement("SparseArray", "size-store-date-time-local", "Number of elements in local date/times store.", localValues.Count);
            yield return new ClassDecimalMeasurement("SparseArray", "size-store-int", "Number of elements in integers store.", ints.Count);
            yield return new ClassDecimalMeasurement("SparseArray", "size-store-short", "Number of elements in shorts store.", shorts.Count);
            yield return new ClassDecimalMeasurement("SparseArray", "size-store-long", "Number of elements in longs store.", longs.Count);
            yield return new ClassDecimalMeasurement("SparseArray", "size-store-uint", "Number of elements in unsigned integers store.", uints.Count);
            yield return new ClassDecimalMeasurement("SparseArray", "size-store-ushort", "Number of elements in unsigned shorts store.", ushorts.Count);
            yield return new ClassDecimalMeasurement("SparseArray", "size-store-ulong", "Number of elements in unsigned longs store.", ulongs.Count);
            yield return new ClassDecimalMeasurement("SparseArray", "size-store-decimal", "Number of elements in decimals store.", decimals.Count);
            yield return new ClassDecimalMeasurement("SparseArray", "size-store-double", "Number of elements in double store.", doubles.Count);
            yield return new ClassDecimalMeasurement("SparseArray", "size-store-float", "Number of elements in float store.", floats.Count);
            yield return new ClassDecimalMeasurement("SparseArray", "size-store-guid", "Number of elements in GUID store.", guids.Count);
            yield return new ClassDecimalMeasurement("SparseArray", "size-store-string", "Number of elements in strings store.", strings.Count);

            // Recent-store sizes come from GetCachedValues on each TPurgableDictionary. There are
            // none for char, short or ushort because those types have no recent store.
            yield return new ClassDecimalMeasurement("SparseArray", "size-recent-date-time-utc", "Number of elements in UTC date/times recent store.", recentUtcDateTimes.GetCachedValues());
            yield return new ClassDecimalMeasurement("SparseArray", "size-recent-date-time-unspecified", "Number of elements in unspecified date/times recent store.", recentUnspecifiedDateTimes.GetCachedValues());
            yield return new ClassDecimalMeasurement("SparseArray", "size-recent-date-time-local", "Number of elements in local date/times recent store.", recentLocalDateTimes.GetCachedValues());
            yield return new ClassDecimalMeasurement("SparseArray", "size-recent-int", "Number of elements in integers recent store.", recentInts.GetCachedValues());
            yield return new ClassDecimalMeasurement("SparseArray", "size-recent-long", "Number of elements in longs recent store.", recentLongs.GetCachedValues());
            yield return new ClassDecimalMeasurement("SparseArray", "size-recent-uint", "Number of elements in unsigned integers recent store.", recentUints.GetCachedValues());
            yield return new ClassDecimalMeasurement("SparseArray", "size-recent-ulong", "Number of elements in unsigned longs recent store.", recentUlongs.GetCachedValues());
            yield return new ClassDecimalMeasurement("SparseArray", "size-recent-decimal", "Number of elements in decimals recent store.", recentDecimals.GetCachedValues());
            yield return new ClassDecimalMeasurement("SparseArray", "size-recent-double", "Number of elements in double recent store.", recentDoubles.GetCachedValues());
            yield return new ClassDecimalMeasurement("SparseArray", "size-recent-float", "Number of elements in float recent store.", recentFloats.GetCachedValues());
            yield return new ClassDecimalMeasurement("SparseArray", "size-recent-guid", "Number of elements in GUID recent store.", recentGuids.GetCachedValues());
            yield return new ClassDecimalMeasurement("SparseArray", "size-recent-slots", "Number of slots of each recent store.", cacheWindow);

            // Hits answered by the recent stores themselves, separate from the permanent-store hit
            // counters above.
            yield return new ClassDecimalMeasurement("SparseArray", "count-recent-date-time-hits-utc", "Hits on UTC date/time in recent store.", recentUtcDateTimes.Hits);
            yield return new ClassDecimalMeasurement("SparseArray", "count-recent-date-time-hits-unspecified", "Hits on unspecified date/time in recent store.", recentUnspecifiedDateTimes.Hits);
            yield return new ClassDecimalMeasurement("SparseArray", "count-recent-date-time-hits-local", "Hits on local date/time in recent store.", recentLocalDateTimes.Hits);
            yield return new ClassDecimalMeasurement("SparseArray", "count-recent-decimal-hits", "Hits on decimals in recent store.", recentDecimals.Hits);
            yield return new ClassDecimalMeasurement("SparseArray", "count-recent-double-hits", "Hits on doubles in recent store.", recentDoubles.Hits);
            yield return new ClassDecimalMeasurement("SparseArray", "count-recent-float-hits", "Hits on floats in recent store.", recentFloats.Hits);
            yield return new ClassDecimalMeasurement("SparseArray", "count-recent-guid-hits", "Hits on GUIDs in recent store.", recentGuids.Hits);
            yield return new ClassDecimalMeasurement("SparseArray", "count-recent-int-hits", "Hits on integers in recent store.", recentInts.Hits);
            yield return new ClassDecimalMeasurement("SparseArray", "count-recent-long-hits", "Hits on longs in recent store.", recentLongs.Hits);
            yield return new ClassDecimalMeasurement("SparseArray", "count-recent-uint-hits", "Hits on unsigned integers in recent store.", recentUints.Hits);
            yield return new ClassDecimalMeasurement("SparseArray", "count-recent-ulong-hits", "Hits on unsigned longs in recent store.", recentUlongs.Hits);

            // Purge counts reported by each recent store.
            yield return new ClassDecimalMeasurement("SparseArray", "count-recent-date-time-purges-utc", "Purges on date/time in recent store.", recentUtcDateTimes.Purges);
            yield return new ClassDecimalMeasurement("SparseArray", "count-recent-date-time-purges-unspecified", "Purges on date/time in recent store.", recentUnspecifiedDateTimes.Purges);
            yield return new ClassDecimalMeasurement("SparseArray", "count-recent-date-time-purges-local", "Purges on date/time in recent store.", recentLocalDateTimes.Purges);
            yield return new ClassDecimalMeasurement("SparseArray", "count-recent-decimal-purges", "Purges on decimals in recent store.", recentDecimals.Purges);
            yield return new ClassDecimalMeasurement("SparseArray", "count-recent-double-purges", "Purges on doubles in recent store.", recentDoubles.Purges);
            yield return new ClassDecimalMeasurement("SparseArray", "count-recent-float-purges", "Purges on floats in recent store.", recentFloats.Purges);
            yield return new ClassDecimalMeasurement("SparseArray", "count-recent-guid-purges", "Purges on GUIDs in recent store.", recentGuids.Purges);
            yield return new ClassDecimalMeasurement("SparseArray", "count-recent-int-purges", "Purges on integers in recent store.", recentInts.Purges);
            yield return new ClassDecimalMeasurement("SparseArray", "count-recent-uint-purges", "Purges on unsigned integers in recent store.", recentUints.Purges);
            yield return new ClassDecimalMeasurement("SparseArray", "count-recent-long-purges", "Purges on longs in recent store.", recentLongs.Purges);
            yield return new ClassDecimalMeasurement("SparseArray", "count-recent-ulong-purges", "Purges on unsigned longs in recent store.", recentUlongs.Purges);
        }

        /// <summary>
        /// Seeds the Guid store so that the listed Guids are shared permanently instead of passing
        /// through recentGuids; a null sequence is ignored. The sequence is enumerated while
        /// holding the lock on guids itself, not lockObject.
        /// </summary>
        public static void RegisterCommonObjects(GlobalState owner, ExecutionOptions executionOptions, IEnumerable<Guid>? enumerable)
        {
            if (enumerable is null)
            {
                return;
            }

            lock (guids)
            {
                foreach (Guid i in enumerable)
                {
                    guids.AddOrKeep(owner, executionOptions, i, i);
                }
            }
        }

        /// <summary>
        /// Registered ints stay shared even outside the -32767 to 65535 range, because GetSharedInt
        /// looks in ints before it tests the range.
        /// </summary>
        public static void RegisterCommonObjects(GlobalState owner, ExecutionOptions executionOptions, IEnumerable<int>? enumerable)
        {
            if (enumerable is null)
            {
                return;
            }

            lock (ints)
            {
                foreach (int i in enumerable)
                {
                    ints.AddOrKeep(owner, executionOptions, i, i);
                }
            }
        }


        // Boolean is handled separatedly since they are saved as references.

        public static void RegisterCommonObjects(GlobalState owner, ExecutionOptions executionOptions, IEnumerable<short>? enumerable)
        {
            if (enumerable is null)
            {
                return;
            }

            // Like the other single-type overloads, this takes only the lock on its own
            // dictionary.
            lock (shorts)
            {
                foreach (short i in enumerable)
                {
                    shorts.AddOrKeep(owner, executionOptions, i, i);
                }
            }
        }

        /// <summary>
        /// As with ints, registered longs stay shared even when they lie outside the range that
        /// GetSharedLong keeps permanently.
        /// </summary>
        public static void RegisterCommonObjects(GlobalState owner, ExecutionOptions executionOptions, IEnumerable<long>? enumerable)
        {
            if (enumerable is null)
            {
                return;
            }

            lock (longs)
            {
                foreach (long i in enumerable)
                {
                    longs.AddOrKeep(owner, executionOptions, i, i);
                }
            }
        }

        /// <summary>
        /// Registered uints at or above 65536 are found by the first lookup in GetSharedUint and so
        /// bypass recentUints.
        /// </summary>
        public static void RegisterCommonObjects(GlobalState owner, ExecutionOptions executionOptions, IEnumerable<uint>? enumerable)
        {
            if (enumerable is null)
            {
                return;
            }

            lock (uints)
            {
                foreach (uint i in enumerable)
                {
                    uints.AddOrKeep(owner, executionOptions, i, i);
                }
            }
        }

        /// <summary>
        /// Seeds the ushort store, which GetSharedUshort otherwise fills one missing value at a
        /// time.
        /// </summary>
        public static void RegisterCommonObjects(GlobalState owner, ExecutionOptions executionOptions, IEnumerable<ushort>? enumerable)
        {
            if (enumerable is null)
            {
                return;
            }

            lock (ushorts)
            {
                foreach (ushort i in enumerable)
                {
                    ushorts.AddOrKeep(owner, executionOptions, i, i);
                }
            }
        }

        /// <summary>
        /// Registered ulongs at or above 65536 are found before GetSharedUlong tests the range.
        /// </summary>
        public static void RegisterCommonObjects(GlobalState owner, ExecutionOptions executionOptions, IEnumerable<ulong>? enumerable)
        {
            if (enumerable is null)
            {
                return;
            }

            lock (ulongs)
            {
                foreach (ulong i in enumerable)
                {
                    ulongs.AddOrKeep(owner, executionOptions, i, i);
                }
            }
        }

        /// <summary>
        /// Registered strings of any length are returned by the object overload's lookup, which
        /// otherwise keeps only strings of length 0 or 1.
        /// </summary>
        public static void RegisterCommonObjects(GlobalState owner, ExecutionOptions executionOptions, IEnumerable<string>? enumerable)
        {
            if (enumerable is null)
            {
                return;
            }

            lock (strings)
            {
                foreach (string i in enumerable)
                {
                    // Null and empty entries are skipped, although an empty string can still enter
                    // the store through GetSharedValue.
                    if (!string.IsNullOrEmpty(i))
                    {
                        strings.AddOrKeep(owner, executionOptions, i, i);
                    }
                }
            }
        }

        /// <summary>
        /// Sorts each element into the store for its runtime type. String, short, int, long,
        /// ushort, uint, ulong and Guid are handled; other types, bool included, are passed over.
        /// The element's own box is stored, so later lookups for an equal value return this exact
        /// object.
        /// </summary>
        public static void RegisterCommonObjects(GlobalState owner, ExecutionOptions executionOptions, IEnumerable<object>? enumerable)
        {
            if (enumerable is null)
            {
                return;
            }

            // ugliest code ever since object is object.

            lock (strings)
            {
                // All eight target stores stay locked, in this fixed order, for the whole
                // enumeration; each single-type overload takes only one of these locks.
                lock (shorts)
                {
                    lock (ints)
                    {
                        lock (longs)
                        {
                            lock (ushorts)
                            {
                                lock (uints)
                                {
                                    lock (ulongs)
                                    {
                                        lock (guids)
                                        {
                                            // Each element is matched by at most one test, and a
                                            // match moves straight on to the next element.
                                            foreach (object o in enumerable)
                                            {
                                                if (o is string s)
                                                {
                                                    if (!string.IsNullOrEmpty(s))
                                                    {
                                                        strings.AddOrKeep(owner, executionOptions, s, o);
                                                    }

                                                    continue;
                                                }

                                                // Short, int, long and the unsigned types use the
                                                // two-argument AddOrKeep, while strings and Guids
                                                // use the overload that also takes owner and
                                                // executionOptions.
                                                if (o is short si)
                                                {
                                                    shorts.AddOrKeep(si, o);

                                                    continue;
                                                }

                                                // A boxed int 3 and a boxed short 3 go to different
                                                // stores, so each keeps its own type when it is
                                                // handed back.
                                                if (o is int ii)
                                                {
                                                    ints.AddOrKeep(ii, o);

                                                    continue;
                                                }

                                                if (o is long il)
                                                {
                                                    longs.AddOrKeep(il, o);

                                                    continue;
                                                }

                                                if (o is ushort iu)
                                                {
                                                    ushorts.AddOrKeep(iu, o);

                                                    continue;
                                                }

                                                if (o is uint iui)
                                                {
                                                    uints.AddOrKeep(iui, o);

                                                    continue;
                                                }

                                                if (o is ulong iul)
                                                {
                                                    ulongs.AddOrKeep(iul, o);

                                                    continue;
                                                }

                                                if (o is Guid ig)
                                                {
                                                    guids.AddOrKeep(owner, executionOptions, ig, o);

                                                    continue;
                                                }
                                            }

                                            // Boolean is handled separatedly since they are saved as references.
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
    }
}
