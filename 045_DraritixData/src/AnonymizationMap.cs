using System.Collections.Concurrent;
using System.Numerics;

using Draritix.Basics;

namespace Draritix.Data;

/// <summary>
/// Base implementation of an IAnonymizationMap.
/// </summary>
public class AnonymizationMap<T> : IAnonymizationMap<T>, IAnonymizationMapGeneric
{
    private const int MaximumNumberOfDecimals = 29;

    #region IAnonymizationMap interface properties and methods
    /// <summary>
    /// Code of the anonymization map.
    /// </summary>
    public string Code { get; set; }

    /// <summary>
    /// Description of the anonymization map.
    /// </summary>
    public string Description { get; set; }

    /// <summary>
    /// Contains the number of mappings known in the map.
    /// </summary>
    public int NumberOfMappings => mappings.Count();

    /// <summary>
    /// Contains the number of anonymizations requests processed.
    /// </summary>
    public int NumberOfAnonymizations
    {
        get => numberOfAnonymizations;
        private set => numberOfAnonymizations = value;
    }

    /// <summary>
    /// Contains the number of mapping generation retries until a suitable anonymized value was
    /// found.
    /// </summary>
    public int NumberOfMappingGenerationRetries
    {
        get => numberOfMappingGenerationRetries;
        private set => numberOfMappingGenerationRetries = value;
    }

    /// <summary>
    /// Contains the total duration in ticks.
    /// </summary>
    public long DurationTotalTicks
    {
        get => durationTotalTicks;
        private set => durationTotalTicks = value;
    }

    /// <summary>
    /// Contains the minimum encountered anonymization duration in ticks.
    /// </summary>
    public long? DurationMinTicks
    {
        get => durationMinTicks;
        private set => durationMinTicks = value;
    }

    /// <summary>
    /// Contains the maximum or longest encountered anonymization duration in ticks.
    /// </summary>
    public long? DurationMaxTicks
    {
        get => durationMaxTicks;
        private set => durationMaxTicks = value;
    }

    /// <summary>
    /// Contains the typed mappings of original to anonymized values.
    /// </summary>
    public IEnumerable<KeyValuePair<T, T>> TypedMappings =>
        mappings.AsEnumerable();

    /// <summary>
    /// Contains the mappings of original to anonymized values asstring objects.
    /// </summary>
    public IEnumerable<KeyValuePair<string, string>> StringMappings =>
        mappings.AsEnumerable().
            Select(b => new KeyValuePair<string, string>($"{b.Key}", $"{b.Value}"));
    #endregion IAnonymizationMap interface properties and methods

    /// <summary>
    /// Contains the statistics as number of anonymizations requested.
    /// </summary>
    private int numberOfAnonymizations;

    /// <summary>
    /// Number of retries for mapping generation.
    /// </summary>
    private int numberOfMappingGenerationRetries;

    /// <summary>
    /// Total duration in ticks for both mapping and not mapping anonymization requests.
    /// </summary>
    private long durationTotalTicks;

    /// <summary>
    /// Minimum duration in ticks, if any.
    /// </summary>
    private long? durationMinTicks;

    /// <summary>
    /// Maximum duration in ticks, if any.
    /// </summary>
    private long? durationMaxTicks;

    /// <summary>
    /// Mappings from original to anonymized values.
    /// </summary>
    private ConcurrentDictionary<T, T> mappings;

    /// <summary>
    /// Mappings from anonymized to original values.
    /// </summary>
    private ConcurrentDictionary<T, T> reverseMappings;

    /// <summary>
    /// Preferred anonymized values.
    /// </summary>
    private ConcurrentDictionary<T, T> preferences;

    /// <summary>
    /// Lock on the preferences and the queue of preferred values.
    /// </summary>
    private readonly object preferenceQueueLock;

    /// <summary>
    /// Queue of preferred values in shuffled order.
    /// </summary>
    private ConcurrentQueue<T> preferredValues;

    /// <summary>
    /// Whether the queue of preferred values reflects the preferences.
    /// </summary>
    private volatile bool preferenceQueueFilled;

    /// <summary>
    /// Anonymized value for NULL.
    /// </summary>
    private T nullAnonymizedValue;

    /// <summary>
    /// Whether NULL has been anonymized.
    /// </summary>
    private volatile bool nullAnonymized;

    /// <summary>
    /// Lock on the anonymization of NULL.
    /// </summary>
    private readonly object nullAnonymizedLock;

    private static void NextBytes(byte[] buffer)
    {
        Random.Shared.NextBytes(buffer);
    }

    private static int Next()
    {
        return Random.Shared.Next();
    }

    private static int Next(int maxValue)
    {
        return Random.Shared.Next(maxValue);
    }

    private long GetNextInt64(GlobalState owner, ExecutionOptions executionOptions)
    {
        byte[] buffer = new byte[8];
        NextBytes(buffer);
        return BitConverter.ToInt64(buffer, 0);
    }

    private static BigInteger GetMaximumValueFromMaximumLength(int maxLength)
    {
        // The exponent is capped at 29, so for any maxLength of 29 or more this returns 10^29 - 1,
        // the largest decimal-sized bound used here; a length of 4 gives 9999.
        return BigInteger.Pow(10, Math.Min(maxLength, MaximumNumberOfDecimals)) - 1;
    }

    #region Generation of anonymized values
    /// <summary>
    /// Anonymizes the given value.
    /// </summary>
    /// <param name="owner">Owner context of the call.</param>
    /// <param name="originalValue">Value to anonymize.</param>
    /// <param name="maxLength">Maximum length, if any.</param>
    /// <returns>Anonymized value.</returns>
    private T PerformAnonymization(GlobalState owner, ExecutionOptions executionOptions, object originalValue, int? maxLength)
    {
        Type resultType = typeof(T);
        return
            (T)PerformAnonymization(owner, executionOptions, resultType, originalValue,
                maxLength);
    }

    /// <summary>
    /// Anonymizes the given value.
    /// </summary>
    /// <param name="owner">Owner context of the call.</param>
    /// <param name="originalValueNullable">Value to anonymize.</param>
    /// <param name="maxLength">Maximum length, if any.</param>
    /// <returns>Anonymized value.</returns>
    private object PerformAnonymization(GlobalState owner, ExecutionOptions executionOptions, Type resultType,
            object originalValueNullable, int? maxLength)
    {
        if (resultType == null)
        {
            throw new DraritixSystemException(owner, executionOptions, "itgenamp007",
                    $"Missing return type for anonymization of value.");
        }

        // A maxLength of zero or below is rejected; null means no limit.
        if (maxLength is < 1)
        {
            throw
                new DraritixSystemException(owner, executionOptions, "itgenamp001", $"Maximum length must be a positive number when specified.");
        }

        // Null input yields null before any preferred value is taken from the queue.
        if (originalValueNullable == null)
        {
            return null;
        }

        try
        {
            if (!preferenceQueueFilled)
            {
                lock (preferenceQueueLock)
                {
                    // The second check inside the lock lets only one thread rebuild the queue
                    // after a registration has cleared the flag.
                    if (!preferenceQueueFilled)
                    {
                        // The preferred values are shuffled once per rebuild, so they are given
                        // out in random order instead of the order in which they were registered.
                        var fisherYatesShuffled = preferences.
                            // Stop sequence of system anonymization sets, like TTY to keep it random.
                            Shuffle(Random.Shared);
                        preferredValues =
                            new ConcurrentQueue<T>(fisherYatesShuffled.Select(
                                f => f.Key));
                        preferenceQueueFilled = true;
                    }
                }
            }

            T preferredAnonymizedValue;
            bool preferredSuggested;

            if (preferredValues.Any())
            {
                lock (preferenceQueueLock)
                {
                    // The queue is checked again under the lock because another thread may have
                    // taken the last preferred value between the first check and the lock.
                    if (preferredValues.Any())
                    {
                        if (preferredValues.TryDequeue(out preferredAnonymizedValue))
                        {
                            // Lazy remove from original list, reduces queue + lock extend.
                            _ = preferences.TryRemove(preferredAnonymizedValue, out _);
                        }

                        // This is set even if TryDequeue fails, and then the default value is used
                        // as the suggestion.
                        preferredSuggested = true;
                    }
                    else
                    {
                        preferredAnonymizedValue = default;
                        preferredSuggested = false;
                    }
                }
            }
            else
            {
                preferredAnonymizedValue = default;
                preferredSuggested = false;
            }

            if (resultType == typeof(string))
            {
                string value;

                if (preferredSuggested)
                {
                    value = preferredAnonymizedValue as string;
                }
                else
                {
                    value = Encryption.DetermineChecksum(owner, executionOptions,
                        Guid.NewGuid().ToString());
                }

                // Only strings longer than maxLength are cut; shorter and empty values are
                // returned as they are.
                if (maxLength != null
                    && !string.IsNullOrEmpty(value)
                    && value.Length > maxLength)
                {
                    value = value.Substring(0, maxLength.Value);
                }

                return value;
            }

            // Integers, longs and decimals reject preferred values, so once any preferred value is
            // registered, number maps throw until the queue is used up.
            if (resultType == typeof(int?)
                || resultType == typeof(int))
            {
                if (preferredSuggested)
                {
                    throw new DraritixSystemException(owner, executionOptions, "itgenamp002", $"Preferred values are not yet supported for integers.");
                }

                // With a length of n the upper bound is 10^n - 1, capped at int.MaxValue, and Next
                // returns a value below that bound; a length of 2 gives the range 0 to 98.
                return
                    maxLength == null
                        ? Next()
                        : Next((int)BigInteger.Min(GetMaximumValueFromMaximumLength(maxLength.Value), int.MaxValue));
            }

            if (resultType == typeof(long?)
                || resultType == typeof(long))
            {
                if (preferredSuggested)
                {
                    throw new DraritixSystemException(owner, executionOptions, "itgenamp003", $"Preferred values are not yet supported for longs.");
                }

                // With a length, the 64-bit random value is reduced modulo 10^n - 1, so the result
                // stays in the open range -(10^n - 1) to 10^n - 1 and can be negative; for a
                // length of 3 the modulus is 999 and the results run from -998 to 998.
                return
                    maxLength == null
                        ? GetNextInt64(owner, executionOptions)
                        : GetNextInt64(owner, executionOptions) % (long)BigInteger.Min(GetMaximumValueFromMaximumLength(maxLength.Value), long.MaxValue);
            }

            if (resultType == typeof(decimal?)
                || resultType == typeof(decimal))
            {
                if (preferredSuggested)
                {
                    throw new DraritixSystemException(owner, executionOptions, "itgenamp004", $"Preferred values are not yet supported for decimals.");
                }

                // Without a length the decimal is a random 64-bit integer plus a fraction from
                // 0.00 to 0.99 in hundredths; with a length it is reduced modulo 10^n - 1 just
                // like the long case, and the power of ten is capped at 29 digits.
                return
                    maxLength == null
                        ? GetNextInt64(owner, executionOptions) + Next() % 100 / 100m
                        : (decimal)GetNextInt64(owner, executionOptions) % (decimal)BigInteger.Min(GetMaximumValueFromMaximumLength(maxLength.Value), new BigInteger(decimal.MaxValue));
            }

            throw new DraritixSystemException(owner, executionOptions, "itgenamp005", $"Unsupported data type '{resultType.GetReadableName()}' for anonymization.");
        }
        catch (Exception ex)
        {
            // Include the maximum length in the exception when thrown.
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-anonymize-value-max-length", maxLength);
            throw;
        }
    }

    /// <summary>
    /// Anonymizes the given value.
    /// </summary>
    /// <param name="owner">Owner context of the call.</param>
    /// <param name="originalValue">Value to anonymize.</param>
    /// <param name="maxLength">Maximum length, if any.</param>
    /// <returns>Anonymized value.</returns>
    public T Anonymize(GlobalState owner, ExecutionOptions executionOptions,
            T originalValue, int? maxLength)
    {
        var startDateTime = DateTime.UtcNow;

        try
        {
            // Statistics updates are plain increments and additions, not atomic operations.
            NumberOfAnonymizations++;

            if (originalValue == null)
            {
                // NULL maps directly to NULL.
                if (!nullAnonymized)
                {
                    lock (nullAnonymizedLock)
                    {
                        if (!nullAnonymized)
                        {
                            // The typed overload records the result through RegisterMapping, which
                            // sets nullAnonymizedValue and nullAnonymized for a null original; the
                            // value it returns isn't needed here.
                            _ = PerformAnonymization(owner, executionOptions, originalValue, maxLength);
                        }
                    }
                }

                return nullAnonymizedValue;
            }

            // The original value is always key, so if previously encountered the anonymized value is returned.
            return mappings.
                GetOrAdd(originalValue,
                    anonymizedValue =>
                    {
                        // The factory runs under a lock on the map itself, so two different
                        // originals can't both pass the reverse-mapping check with the same
                        // generated value before either one is registered.
                        lock (mappings)
                        {
                            if (mappings.TryGetValue(originalValue, out var existingAnonymizedValue))
                            {
                                return existingAnonymizedValue;
                            }

                            return PerformAnonymization(owner,
                                executionOptions, originalValue,
                                maxLength);
                        }
                    });
        }
        finally
        {
            var ticks = (DateTime.UtcNow - startDateTime).Ticks;
            DurationTotalTicks += ticks;

            // With no value recorded yet, the comparison on a null nullable is false, so the first
            // call sets both the maximum and the minimum.
            if (!(DurationMaxTicks > ticks))
            {
                DurationMaxTicks = ticks;
            }

            if (!(DurationMinTicks < ticks))
            {
                DurationMinTicks = ticks;
            }
        }
    }
    #endregion Generation of anonymized values

    #region Registration of anonymized values
    public AnonymizationMap()
    {
        mappings = new ConcurrentDictionary<T, T>();
        reverseMappings = new ConcurrentDictionary<T, T>();
        preferences = new ConcurrentDictionary<T, T>();
        preferenceQueueLock = new object();
        preferredValues = [];
        nullAnonymizedLock = new object();
    }
    #endregion Registration of anonymized values

    #region Utilities
    /// <summary>
    /// Anonymizes the given value.
    /// </summary>
    /// <param name="owner">Owner context of the call.</param>
    /// <param name="originalValue">Value to anonymize.</param>
    /// <param name="maxLength">Maximum length, if any.</param>
    /// <returns>Anonymized value.</returns>
    private T PerformAnonymization(GlobalState owner, ExecutionOptions executionOptions, T originalValue,
            int? maxLength)
    {
        int numberOfTries = 0;

        T value;

        while (true)
        {
            if (numberOfTries > 0)
            {
                NumberOfMappingGenerationRetries++;
            }

            value =
                PerformAnonymization(owner, executionOptions, (object)originalValue, maxLength);

            numberOfTries++;

            // The loop stops after 100 generations, so the counter ends at 101 and the check after
            // the loop turns that into an exception rather than keeping an unchecked value.
            if (numberOfTries > 100)
            {
                break;
            }

            // An anonymized value already given to another original is rejected and regenerated,
            // so that each original keeps a distinct substitute and the reverse mapping stays one
            // to one.
            if (value != null && reverseMappings.ContainsKey(value))
            {
                continue;
            }

            // A value equal to the substitute already chosen for NULL is also rejected; until NULL
            // has been anonymized, any value that got past the reverse check is accepted.
            if (!nullAnonymized
                || (value == null ? nullAnonymizedValue != null : !value.Equals(nullAnonymizedValue)))
            {
                break;
            }
        }

        if (numberOfTries > 100)
        {
            throw
                new DraritixSystemException(owner, executionOptions, "itgenamp006",
                    $"Could not generate suitable anonymized value within {100:N0} tries.");
        }

        RegisterMapping(owner, executionOptions, originalValue, value);

        return value;
    }
    #endregion Utilities

    #region Access to mappings
    /// <summary>
    /// Registers a mapping from/to values.
    /// </summary>
    /// <param name="owner">Owner context of the call.</param>
    /// <param name="originalValue">Original value, may be null.</param>
    /// <param name="anonymizedValue">Anonymized value, may be null.</param>
    /// <param name="executionOptions">Options for execution.</param>
    protected void RegisterMapping(GlobalState owner, ExecutionOptions executionOptions,
        T originalValue, T anonymizedValue)
    {
        if (originalValue != null)
        {
            // The forward and reverse maps are both filled only for non-null values; a null
            // original is kept in its own fields instead.
            mappings.AddSafe(owner, executionOptions, originalValue, anonymizedValue);
            if (anonymizedValue != null)
            {
                reverseMappings.AddSafe(owner, executionOptions, anonymizedValue, originalValue);
            }
        }
        else
        {
            // While original value not in the mapping list, so NULL can be anonymized due to safe guards in the anonymizer...
            // nullAnonymizedLock is assumed to be available here.
            nullAnonymizedValue = anonymizedValue;
            nullAnonymized = true;
        }
    }

    /// <summary>
    /// Registers a mapping from/to the same value.
    /// </summary>
    /// <param name="owner">Owner context of the call.</param>
    /// <param name="value">Value, may not be null.</param>
    /// <param name="executionOptions">Options for execution.</param>
    protected void RegisterIdenticalMapping(GlobalState owner, ExecutionOptions executionOptions,
        T value)
    {
        // Delegate to enable further steps here.
        RegisterMapping(owner, executionOptions, value, value);
    }
    #endregion Access to mappings

    /// <summary>
    /// Registers a preferred, let's say an already existing value not to be anonymized.
    /// </summary>
    /// <param name="owner">Owner context of the call.</param>
    /// <param name="executionOptions">Options for execution.</param>
    /// <param name="value">Value to use as a preferred value.</param>
    protected void RegisterPreferredAnonymizedValue(GlobalState owner, ExecutionOptions executionOptions, T value)
    {
        lock (preferenceQueueLock)
        {
            preferences.AddSafe(owner, executionOptions, value, value);
            // Clearing the flag under the same lock makes the next anonymization rebuild the
            // shuffled queue so it includes this value.
            preferenceQueueFilled = false;
        }
    }

    public virtual void Preload(GlobalState owner, ExecutionOptions executionOptions)
    {
        // Do nothing.
    }
}
