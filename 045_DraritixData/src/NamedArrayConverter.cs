using System;
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;
using Draritix.Basics;

namespace Draritix.Data
{
    /// <summary>
    /// Converter for system.text.json.
    /// </summary>
    public class NamedArrayConverter : JsonConverter<NamedArray>
    {
        /// <summary>
        /// Global properties of the active session.
        /// </summary>
        private readonly GlobalState owner;

        /// <summary>
        /// Execution options of the pipeline being executing related to this object.
        /// </summary>
        private readonly ExecutionOptions executionOptions;

        /// <summary>
        /// Pool for instances.
        /// </summary>
        private readonly NamedArrayPool namedArrayPool;

        /// <summary>
        /// Some initial capacity, e.g. <code>2</code> for { name=value }, <code>3</code> for { name=value, Id=identification}.
        /// </summary>
        private readonly int initialCapacity;

        /// <summary>
        /// When not <code>null</code> and having elements, reads the values of properties with these names as https://en.wikipedia.org/wiki/Universally_unique_identifier.
        /// </summary>
        private readonly ISet<string> guidPropertyNames;

        /// <summary>
        /// When not <code>null</code> and having elements, ONLY deserializes elements in this set (does not keep the other).
        /// </summary>
        private readonly ISet<string> keepPropertyNames;

        /// <summary>
        /// Whether property names are checked against the GUID and keep sets using the hint cache.
        /// </summary>
        private readonly bool hasLimitation;

        /// <summary>
        /// A maximum of 1024 property names to avoid memory exhaustion.
        /// </summary>
        private const int MaxEntryHintCache = 1024;

        /// <summary>
        /// Initial capacity for entry hint cache.
        /// </summary>
        private const int InitialEntryHintCache = 256;

        /// <summary>
        /// Next position in hint cache to use.
        /// </summary>
        private int hintPosition = 0;

        /// <summary>
        /// Simple cache for the last used property names.
        /// </summary>
        private readonly List<(byte[] myPropertyNameUtf8, string myPropertyName, bool myGuid, bool myKeep)> hintCache = new();

        /// <summary>
        /// Initializes a new instance of the <see cref="NamedArrayConverter"/> class.
        /// </summary>
        /// <param name="owner">Global properties of the active pipeline.</param>
        /// <param name="executionOptions">Execution options of the pipeline being executing related to this object.</param>
        /// <param name="pool">Named array pool to use.</param>
        public NamedArrayConverter(GlobalState owner, ExecutionOptions executionOptions, NamedArrayPool pool)
        {
            this.owner = owner;
            this.executionOptions = executionOptions;
            this.namedArrayPool = pool;
            // The default constructor leaves hasLimitation false, so ReadCached skips the hint
            // cache and keeps every property; the hint-cache size is reused as the row capacity.
            this.initialCapacity = InitialEntryHintCache;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="NamedArrayConverter"/> class.
        /// </summary>
        /// <param name="owner">Global properties of the active pipeline.</param>
        /// <param name="executionOptions">Execution options of the pipeline being executing related to this object.</param>
        /// <param name="pool">Named array pool to use.</param>
        /// <param name="capacity">Number of distinct properties.</param>
        /// <param name="guidPropertyNames">Property names to be stores as GUIDs.</param>
        public NamedArrayConverter(GlobalState owner, ExecutionOptions executionOptions, NamedArrayPool pool, int capacity, ISet<string> guidPropertyNames)
        : this(owner, executionOptions, pool, capacity, guidPropertyNames, keepPropertyNames: null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="NamedArrayConverter"/> class.
        /// </summary>
        /// <param name="owner">Global properties of the active pipeline.</param>
        /// <param name="executionOptions">Execution options of the pipeline being executing related to this object.</param>
        /// <param name="pool">Named array pool to use.</param>
        /// <param name="capacity">Number of distinct properties.</param>
        /// <param name="guidPropertyNames">Property names to be stores as GUIDs.</param>
        /// <param name="keepPropertyNames">Property names to keep. It will drop the other property names.</param>
        public NamedArrayConverter(GlobalState owner, ExecutionOptions executionOptions, NamedArrayPool pool, int capacity, ISet<string> guidPropertyNames, ISet<string> keepPropertyNames)
        {
            this.owner = owner;
            this.executionOptions = executionOptions;
            this.namedArrayPool = pool;
            // A negative capacity is clamped to zero before it reaches the pool.
            this.initialCapacity = Math.Max(0, capacity);
            // Set even when both sets are null, so these instances always go through the hint
            // cache; with null sets every name is kept and none is read as a GUID.
            this.hasLimitation = true;
            this.guidPropertyNames = guidPropertyNames;
            this.keepPropertyNames = keepPropertyNames?.Count > 0 ? keepPropertyNames : null;
        }

        /// <summary>
        /// Returns the property name at the reader and reports whether its value is read as a GUID
        /// and whether it is kept. Names are compared as raw UTF-8 bytes against recent names so
        /// repeated rows reuse the same string and set lookups.
        /// </summary>
        private string ReadCached(
            ref Utf8JsonReader reader,
            out bool myGuid,
            out bool myKeep)
        {
            if (!hasLimitation)
            {
                myGuid = false;
                myKeep = true;

                return reader.GetString();
            }

            // No unnecessary allocations possible (no escape sequences or sequences longer than 1 buffer).
            if (!reader.ValueIsEscaped && !reader.HasValueSequence)
            {
                // ValueSpan is only valid here because the name is unescaped and in one segment;
                // otherwise the bytes would not match the cached UTF-8 form.
                var span = reader.ValueSpan;
                var cacheCount = hintCache.Count;

                // Search starting at the position following the previous match.
                for (var i = 0; i < cacheCount; i++)
                {
                    // The search wraps around from hintPosition. Rows usually list properties in
                    // the same order, so the next name is usually found on the first compare; with
                    // 3 cached names and hintPosition 2 the order is 2, 0, 1.
                    var pos = hintPosition + i;

                    if (pos >= cacheCount)
                    {
                        pos -= cacheCount;
                    }

                    var (myPropertyNameUtf8, myPropertyName, myGuid2, myKeep2) = hintCache[pos];

                    if (span.SequenceEqual(myPropertyNameUtf8))
                    {
                        // May equal cacheCount after a match on the last entry; the wrap on the
                        // next call brings it back to zero.
                        hintPosition = pos + 1;

                        myGuid = myGuid2;
                        myKeep = myKeep2;

                        return myPropertyName;
                    }
                }

                var result = reader.GetString();
                // A name absent from guidPropertyNames, or a null set, gives a plain value.
                myGuid = result != null && (guidPropertyNames?.Contains(result) ?? false);
                // A null keep set keeps every name; a non-null set drops names not in it.
                myKeep = result == null || (keepPropertyNames?.Contains(result) ?? true);

                // At 1024 entries the cache stops growing and new names take the uncached path
                // every time, which bounds memory for inputs with many distinct names.
                if (result != null && cacheCount < MaxEntryHintCache)
                {
                    // The span is copied because the reader's buffer is reused after this call.
                    hintCache.Add((span.ToArray(), result, myGuid, myKeep));
                    // The next search starts just after the newly added entry, since the name
                    // following it in the row is likely to be the next one added.
                    hintPosition = cacheCount + 1;
                }

                return result;
            }

            // Slow path for escaped values or values spanning multiple buffers.
            var complexResult = reader.GetString();
            // Escaped or split names are never cached, so each occurrence pays the string
            // allocation and set lookups again.
            myGuid = complexResult != null && (guidPropertyNames?.Contains(complexResult) ?? false);
            myKeep = complexResult == null || (keepPropertyNames?.Contains(complexResult) ?? true);

            return complexResult;
        }

        /// <summary>
        /// Reads a JSON value and converts it into a <see cref="NamedArray"/> instance.
        /// </summary>
        /// <param name="reader">The JSON reader to read the JSON type.</param>
        /// <param name="typeToConvert">The type to convert from JSON type to the desired type.</param>
        /// <param name="options">The serializer options.</param>
        /// <returns>the desired type converted from a JSON type.</returns>
        public override NamedArray Read(
            ref Utf8JsonReader reader,
            Type typeToConvert,
            JsonSerializerOptions options)
        {
            // The row is taken from the pool before reading starts, so it exists for the exception
            // label even when the first token fails.
            var namedArray = NamedArray.CreateWithPooling(
                this.owner,
                this.executionOptions,
                this.namedArrayPool,
                this.initialCapacity);

            string key = null;
            var isGuid = false;

            // Counts names including dropped ones, so a row whose properties were all dropped
            // still passes the empty-row check.
            var propertyCount = 0;

            try
            {
                // The reader is expected at StartObject on entry; the loop reads from the first
                // property and returns at the matching EndObject.
                while (reader.Read())
                {
                    switch (reader.TokenType)
                    {
                        /* End of the array or object. */
                        case JsonTokenType.EndObject:

                            // An empty object is rejected rather than returned as a row with no
                            // columns.
                            if (propertyCount == 0)
                            {
                                throw new DraritixSystemException(
                                    this.owner,
                                    this.executionOptions,
                                    "itgeneor849",
                                    "Incremental rows should have at least one column with a value.");
                            }

                            return namedArray;

                        /* Property name. */
                        case JsonTokenType.PropertyName:

                            key = ReadCached(ref reader, out isGuid, out var keep);
                            propertyCount++;

                            // A dropped property's value is consumed here so the main loop never
                            // sees it without a key.
                            if (!keep)
                            {
                                // Skip value when not in keepPropertyNames.

                                if (!reader.Read())
                                {
                                    // Premature exit.
                                    // Draritix's code should be defensive for this possibility.

                                    return namedArray;
                                }

                                // Only scalar values can be skipped this way; skipping a nested
                                // value would need the whole subtree to be read.
                                if ((reader.TokenType == JsonTokenType.StartArray)
                                    || (reader.TokenType == JsonTokenType.StartObject))
                                {
                                    throw new DraritixSystemException(
                                        this.owner,
                                        this.executionOptions,
                                        "itgennar015",
                                        $"Token type {reader.TokenType} is not supported.");
                                }

                                // Clearing the key makes a stray value after a dropped property
                                // fail the key check instead of landing under the dropped name.
                                key = null;
                            }

                            break;

                        /* Null token as the value. */
                        case JsonTokenType.Null:

                            if (key == null)
                            {
                                throw new DraritixSystemException(
                                    this.owner,
                                    this.executionOptions,
                                    "itgennar001",
                                    $"The key must be non-empty on token type {reader.TokenType}.");
                            }

                            namedArray.AddSafe(this.owner, this.executionOptions, key, null, null, "itgennar009");
                            key = null;
                            break;

                        /* False or True tokens as the value. */
                        case JsonTokenType.True:
                        case JsonTokenType.False:

                            if (key == null)
                            {
                                throw new DraritixSystemException(
                                    this.owner,
                                    this.executionOptions,
                                    "itgennar002",
                                    $"The key must be non-empty on token type {reader.TokenType}.");
                            }

                            namedArray.AddSafe(this.owner, this.executionOptions, key, BoxedValues.Of(reader.GetBoolean()), null, "itgennar010");
                            key = null;
                            break;

                        /* Number token as the value. */
                        case JsonTokenType.Number:

                            if (key == null)
                            {
                                throw new DraritixSystemException(
                                    this.owner,
                                    this.executionOptions,
                                    "itgennar003",
                                    $"The key must be non-empty on token type {reader.TokenType}.");
                            }

                            // Numbers take the narrowest fit: 42 becomes int, 5000000000 becomes
                            // long, and 1.5 or anything beyond long becomes decimal.
                            if (reader.TryGetInt32(out var int32Result))
                            {
                                namedArray.AddSafe(this.owner, this.executionOptions, key, BoxedValues.Of(int32Result), null, "itgennar011");
                                key = null;
                            }
                            else if (reader.TryGetInt64(out var int64Result))
                            {
                                namedArray.AddSafe(this.owner, this.executionOptions, key, BoxedValues.Of(int64Result), null, "itgennar012");
                                key = null;
                            }
                            else
                            {
                                namedArray.AddSafe(this.owner, this.executionOptions, key, BoxedValues.Of(reader.GetDecimal()), null, "itgennar013");
                                key = null;
                            }

                            break;

                        /* String token as the value. */
                        case JsonTokenType.String:

                            if (key == null)
                            {
                                throw new DraritixSystemException(
                                    this.owner,
                                    this.executionOptions,
                                    "itgennar004",
                                    $"The key must be non-empty on token type {reader.TokenType}.");
                            }

                            // A GUID column whose text does not parse as a GUID is stored as the
                            // string instead of failing.
                            if (isGuid && (reader.TryGetGuid(out var guid)))
                            {
                                namedArray.AddSafe( this.owner, this.executionOptions, key, guid, null, "itgennar014");
                            }
                            else
                            {
                                namedArray.AddSafe(this.owner, this.executionOptions, key, reader.GetString(), null, "itgennar014");

                            }
                            key = null;
                            break;

                        /* Array or object token as the value, will mean a parsing error. */
                        case JsonTokenType.StartArray:

                            throw new DraritixSystemException(
                                this.owner,
                                this.executionOptions,
                                "itgennar005",
                                $"Token type {reader.TokenType} is not supported.");

                        /* Array or object token as the value, will mean a parsing error. */
                        case JsonTokenType.StartObject:

                            throw new DraritixSystemException(
                                this.owner,
                                this.executionOptions,
                                "itgennar006",
                                $"Token type {reader.TokenType} is not supported.");

                        /* Unrecognized value token type. */
                        default:

                            throw new DraritixSystemException(
                                this.owner,
                                this.executionOptions,
                                "itgennar007",
                                $"Token type {reader.TokenType} is not supported.");
                    }
                }
            }
            catch (Exception ex)
            {
                // The row label and the pending key are attached to the exception data so the
                // failing row and property can be traced; the original exception is rethrown
                // unchanged.
                ex.Data.AddOrReplaceUntyped(this.owner, this.executionOptions, "draritix-namedarray-read-array", namedArray.GetLabel(this.owner, this.executionOptions));
                ex.Data.AddOrReplaceUntyped(this.owner, this.executionOptions, "draritix-namedarray-read-key", key);
                throw;
            }

            // Reached only when input ends before EndObject, so a partial row is returned without
            // the empty-row check.
            return namedArray;
        }

        /// <summary>
        /// Write method is not supported.
        /// </summary>
        /// <param name="writer">The JSON writer to write a <see cref="NamedArray"/> instance.</param>
        /// <param name="value">The <see cref="NamedArray"/> instance to convert.</param>
        /// <param name="options">The JSON writer to write each row.</param>
        /// <exception cref="DraritixSystemException">The write method is not supported.</exception>
        public override void Write(
            Utf8JsonWriter writer,
            NamedArray value,
            JsonSerializerOptions options)
        {
            throw new DraritixSystemException(
                this.owner,
                this.executionOptions,
                "itgennar008",
                "Write is not supported.");
        }
    }
}
