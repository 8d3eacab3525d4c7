using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq.Expressions;
using System.Reflection;
using System.Reflection.Emit;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

using Draritix.Basics;
using Draritix.Data;


namespace Draritix.Sql.V1
{
    /// <summary>
    /// Serializes the semantic content of an expression tree into a compact byte buffer and a 128-bit hash,
    /// used as cache key for compiled delegates.
    /// </summary>
    /// <remarks>
    /// <para>
    /// The <see cref="Serializer"/> walks the expression tree and encodes every semantic property into the key:
    /// node kinds, types, members (via runtime handles, valid for the lifetime of a process),
    /// constant values including arrays and list- and set-style collections, and the columns an expression is evaluated on.
    /// </para>
    /// <para>
    /// Dynamic and extension nodes, members other than methods, fields and properties, and collections with more than
    /// 10,000 elements mark the traversal as not supported: no key is built and the caller does not cache.
    /// Each thread has its own serializer; a fresh one is used when the thread's serializer is already in use.
    /// </para>
    /// </remarks>
    public static class ExpressionCacheKey
    {
        /// <summary>
        /// Origin code for an expression derived from a where clause.
        /// </summary>
        public const char ORIGIN_WHERE = 'W';

        /// <summary>
        /// Origin code for an expression built directly as expression.
        /// </summary>
        public const char ORIGIN_EXPRESSION = 'E';

        /// <summary>
        /// Origin code for an expression originating from a PSQL variable.
        /// </summary>
        public const char ORIGIN_PSQL_VARIABLE = 'P';

        /// <summary>
        /// Serializer of the current thread; reused unless it is in use.
        /// </summary>
        [ThreadStatic] private static Serializer serializer;

        /// <summary>
        /// Tries to compute a cache key covering lambda, origin, fields and isNullable.
        /// Returns null when the expression is not supported.
        /// </summary>
        public static string TryCompute(
            LambdaExpression lambdaExpression,
            char             origin,
            DatabaseColumn[] fieldsUsed,
            bool?            isNullable)
        {
            return TryCompute(lambdaExpression, origin, fieldsUsed, isNullable, out _);
        }

        /// <summary>
        /// Tries to compute a cache key covering lambda, origin, fields and isNullable and additionally returns a
        /// <see cref="Structure"/> (view on the encoded key bytes) iff the serialization of the expression
        /// succeeded.
        /// </summary>
        public static string TryCompute(
            LambdaExpression lambdaExpression,
            char             origin,
            DatabaseColumn[] fieldsUsed,
            bool?            isNullable,
            out Structure    structure)
        {
            return TryCompute(lambdaExpression, origin, fieldsUsed, isNullable, null, out structure);
        }

        /// <summary>
        /// Tries to compute a cache key covering lambda, origin, fields and isNullable and additionally returns a <see cref="Structure"/>
        /// (view on the encoded key bytes) iff the serialization of the expression succeeded. The <paramref name="liftedValues"/>
        /// list, if provided, receives the value of every lifted <see cref="ConstantExpression"/> outside an index,
        /// in the traversal order of the serializer; such constants are encoded as a marker only.
        /// The list is cleared when no key can be computed.
        /// The returned value is a 32-character hexadecimal hash of the encoded key bytes, or null when the expression is not supported.
        /// </summary>
        public static string TryCompute(
            LambdaExpression lambdaExpression,
            char             origin,
            DatabaseColumn[] fieldsUsed,
            bool?            isNullable,
            List<object>     liftedValues,
            out Structure    structure)
        {
            structure = default;

            // A thread's serializer is busy only when TryCompute re-enters on the same thread, for
            // example from code run during the traversal; a fresh instance then keeps the outer
            // serialization's buffer and state intact.
            Serializer localSerializer = serializer;

            if (localSerializer == null ||
                localSerializer.IsInUse)
            {
                localSerializer = new Serializer();

                // Only an empty slot is filled; a busy thread serializer stays cached, and the
                // temporary one is dropped after this call.
                if (serializer == null)
                {
                    serializer = localSerializer;
                }
            }

            // Arrange bumps Version, so every Structure handed out earlier by this serializer
            // stops returning bytes from here on.
            localSerializer.Arrange(liftedValues);

            try
            {
                // The origin comes first, so the same lambda from a where clause and from a PSQL
                // variable gives different keys.
                localSerializer.WriteChar(origin);

                localSerializer.Visit(lambdaExpression);

                // Once NotSupported is set, Visit returns at once, so part of the tree may be
                // unvisited and the buffer incomplete; no key and no lifted values may escape.
                if (localSerializer.NotSupported)
                {
                    liftedValues?.Clear();

                    return null;
                }

                // A null array is written as -1 and an empty array as 0, so "no column list" and
                // "no columns" give different keys.
                if (fieldsUsed == null)
                {
                    localSerializer.WriteInt32(-1);
                }
                else
                {
                    localSerializer.WriteInt32(fieldsUsed.Length);

                    foreach (DatabaseColumn databaseColumn in fieldsUsed)
                    {
                        // Columns are encoded in array order, so the same columns in another order
                        // give a different key.
                        localSerializer.WriteString(databaseColumn.NameWithSourceAlias);
                    }
                }

                // Three states are kept apart: 0 for false, 1 for true, 2 for unknown.
                localSerializer.WriteByte(
                    isNullable.HasValue
                        ? (isNullable.Value ? (byte)1 : (byte)0)
                        : (byte)2);

                // The view shares the serializer buffer; Reset in the finally block leaves _buffer
                // and _count untouched, so the view stays readable until the next Arrange.
                structure = new Structure(localSerializer, localSerializer.Version);

                return localSerializer.ComputeSemanticHash();
            }
            catch (NotSupportedException)
            {
                liftedValues?.Clear();

                return null;
            }
            finally
            {
                // Clears the parameter and label maps and the lifted list even on failure; a
                // thread serializer that stayed in use would force a fresh instance on every later
                // call.
                localSerializer.Reset();
            }
        }

        /// <summary>
        /// Immutable view on the encoded key bytes. The bytes live in the serializer buffer and
        /// are only valid while no next serialization has been started on that serializer; use <see cref="ToArray"/> to keep them across
        /// serializations. <see cref="Matches(byte[])"/> tests candidate cached keys without
        /// allocating. Both methods fail when another serialization has been started in between.
        /// </summary>
        public readonly struct Structure
        {
            private readonly Serializer _structure;
            private readonly long       _version;

            internal Structure(Serializer structure, long version)
            {
                _structure = structure;
                _version   = version;
            }

            /// <summary>
            /// True iff this view refers to a serializer.
            /// </summary>
            public bool IsKnown => _structure != null;

            /// <summary>
            /// A fresh copy of the key bytes, safe to store and compare.
            /// Returns null when <see cref="IsKnown"/> is false or another serialization has been started since.
            /// </summary>
            public byte[] ToArray()
            {
                // A version mismatch means the buffer now holds another key, or is being written,
                // so its bytes must not be returned.
                if (_structure == null ||
                    _structure.Version != _version)
                {
                    return null;
                }

                return _structure.GetKey();
            }

            /// <summary>
            /// True iff <paramref name="other"/> equals the current key bytes. Allocation-free; returns false
            /// when <see cref="IsKnown"/> is false or another serialization has been started since.
            /// </summary>
            public bool Matches(byte[] other)
            {
                // Null is never equal to a key, not even to an empty one.
                if (other == null ||
                    _structure == null ||
                    _structure.Version != _version)
                {
                    return false;
                }

                return _structure.Matches(other);
            }
        }
        
        /// <summary>
        /// Encodes an expression tree into a compact, deterministic byte array. See remarks of <see cref="ExpressionCacheKey"/> for more details about the serialization.
        /// The traversal walks every <see cref="Expression"/> property of every node.
        /// </summary>
        internal sealed class Serializer : ExpressionVisitor
        {
#if NETFRAMEWORK
            // .NET Framework has no tiered compilation, so no option to skip it.
            private const MethodImplOptions AggressiveOptimization = 0;
#else
            private const MethodImplOptions AggressiveOptimization = MethodImplOptions.AggressiveOptimization;
#endif
            
            private byte[] _buffer = new byte[4096];
            
            #region Mixing constants (golden ratio seed and MurmurHash3 multipliers).
            
            private const ulong SEED     = 0x9E3779B97F4A7C15ul;
            private const ulong SECRET_1 = 0x87C37B91114253D5ul;
            private const ulong SECRET_2 = 0x4CF5AD432745937Ful;
            
            #endregion Mixing constants (golden ratio seed and MurmurHash3 multipliers).
            
            #region Tags.
            
            private int _count;
            
            private const byte TAG_NULL             = 0;
            private const byte TAG_NODE             = 1;
            private const byte TAG_TYPE             = 2;
            private const byte TAG_VALUE            = 3;
            private const byte TAG_SEQUENCE         = 4;
            private const byte TAG_REFERENCE_METHOD = 5;
            private const byte TAG_REFERENCE_FIELD  = 6;
            private const byte TAG_REFERENCE_PROP   = 7;
            private const byte TAG_LABEL            = 8;
            private const byte TAG_CATCH            = 9;
            private const byte TAG_SWITCH_CASE      = 10;
            private const byte TAG_ELEMENT_INIT     = 11;
            private const byte TAG_BINDING          = 12;
            private const byte TAG_LIFTED_VALUE     = 13;
            
            #endregion Tags.
            
            #region Hexadecimal output.
            
            private const string HEX_CHARS = "0123456789ABCDEF";
            
            #endregion Hexadecimal output.

            #region State for the next serialization.
            
            private readonly Dictionary<ParameterExpression, int> _parameterIds = [];
            private readonly Dictionary<LabelTarget,         int> _labelIds     = [];

            // The lifted constant values, in traversal order, of the current serialization, iff requested by the caller.
            private List<object> _liftedValues;
            
            // Depth of index arguments; constants inside an index are not lifted.
            private int _indexDepth;

            #endregion State for the next serialization.

            #region State observable by the caller.

            // True between Arrange and Reset.
            internal bool IsInUse { get; private set; }
            
            // True when the expression cannot be encoded into a key.
            internal bool NotSupported { get; private set; }
            
            // Incremented on every serialization to invalidate older views.
            internal long Version { get; private set; }
            
            #endregion State observable by the caller.

            #region Internal for ExpressionCacheKey.TryCompute.
            
            /// <summary>
            /// Initialize state of the serializer.
            /// </summary>
            internal void Arrange(List<object> liftedValues)
            {
                // A buffer grown past 1 MiB by one large expression is dropped here, so a thread
                // does not hold it for good; normal keys start again at 4 KiB.
                if (_buffer.Length > 1 << 20)
                {
                    _buffer = new byte[4096];
                }
                
                Version++;
                
                IsInUse         = true;
                NotSupported    = false;
                _count          = 0;
                _liftedValues   = liftedValues;
            }

            /// <summary>
            /// Reset state of the serializer.
            /// </summary>
            internal void Reset()
            {
                _parameterIds.Clear();
                _labelIds.Clear();

                _liftedValues  = null;
                
                IsInUse = false;
            }

            /// <summary>
            /// Get a copy of the encoded bytes.
            /// </summary>
            internal byte[] GetKey()
            {
                byte[] key = new byte[_count];

                System.Buffer.BlockCopy(_buffer, 0, key, 0, _count);

                return key;
            }

            /// <summary>
            /// Compares the encoded bytes with <paramref name="other"/> without allocating.
            /// </summary>
            internal bool Matches(byte[] other)
            {
                // Length is compared as well, so a cached key that is only a prefix of the current
                // bytes does not match.
                return new ReadOnlySpan<byte>(_buffer, 0, _count).SequenceEqual(other);
            }

            /// <summary>
            /// Computes a 128-bit hash of the encoded bytes as a 32-character hexadecimal string.
            /// </summary>
            [MethodImpl(AggressiveOptimization)]
            internal string ComputeSemanticHash()
            {
                // Both lanes start with the same seed and are mixed in turn, so each 16-byte block
                // affects both halves of the result.
                ulong hashCode1 = SEED;
                ulong hashCode2 = SEED;

                // Whole 16-byte blocks; for a 37-byte key this is 2 blocks and a 5-byte tail.
                int sixteenByteBlocks = _count >> 4;

                for (int i = 0; i < sixteenByteBlocks; i++)
                {
                    // BitConverter reads in machine byte order, so the hash of the same bytes may
                    // differ between little- and big-endian machines; the keys are only used
                    // within one process.
                    ulong word1 = BitConverter.ToUInt64(_buffer, i *    16);
                    ulong word2 = BitConverter.ToUInt64(_buffer, i * 16+8);

                    word1 *= SECRET_1;
                    word1  = RotateLeft(word1, 31);
                    word1 *= SECRET_2;

                    hashCode1 ^= word1;
                    hashCode1  = RotateLeft(hashCode1, 27);
                    hashCode1 += hashCode2;
                    hashCode1  = hashCode1 * 5 + 0x52DCE729ul;

                    word2 *= SECRET_2;
                    word2  = RotateLeft(word2, 33);
                    word2 *= SECRET_1;

                    hashCode2 ^= word2;
                    hashCode2  = RotateLeft(hashCode2, 31);
                    hashCode2 += hashCode1;
                    hashCode2  = hashCode2 * 5 + 0x38495AB5ul;
                }

                ulong tail1 = 0;
                ulong tail2 = 0;

                int tailStart = 16 * sixteenByteBlocks;
                int tail      = _count - tailStart;

                // Tail bytes 0 to 7 are packed little-endian into tail1 and bytes 8 to 15 into
                // tail2; with a 5-byte tail only tail1 gets data.
                for (int offset = 0; offset < tail; offset++)
                {
                    if (offset < 8)
                    {
                        tail1 |= (ulong)_buffer[tailStart + offset] << (8 * offset);
                    }
                    else
                    {
                        tail2 |= (ulong)_buffer[tailStart + offset] << (8 * (offset - 8));
                    }
                }

                // tail2 is mixed only when the tail reaches into its second word, that is 9 to 15
                // bytes.
                if (tail > 8)
                {
                    tail2 *= SECRET_2;
                    tail2 = RotateLeft(tail2, 33);
                    tail2 *= SECRET_1;

                    hashCode2 ^= tail2;
                }

                if (tail > 0)
                {
                    tail1 *= SECRET_1;
                    tail1 = RotateLeft(tail1, 31);
                    tail1 *= SECRET_2;

                    hashCode1 ^= tail1;
                }

                // The length is mixed in so that keys differing only in trailing zero bytes get
                // different hashes.
                hashCode1 ^= (ulong)_count;
                hashCode2 ^= (ulong)_count;

                hashCode1 += hashCode2;
                hashCode2 += hashCode1;

                hashCode1 = Fmix(hashCode1);
                hashCode2 = Fmix(hashCode2);

                hashCode1 += hashCode2;
                hashCode2 += hashCode1;

                char[] chars = new char[32];

                // Each lane gives 16 hex digits, highest nibble first; hashCode1 fills characters
                // 0 to 15 and hashCode2 characters 16 to 31.
                for (int index = 0; index < 16; index++)
                {
                    chars[index]      = HEX_CHARS[(int)(hashCode1 >> (60 - 4 * index)) & 0xF];
                    chars[16 + index] = HEX_CHARS[(int)(hashCode2 >> (60 - 4 * index)) & 0xF];
                }

                return new string(chars);
            }

            private static ulong RotateLeft(ulong value, int shift)
            {
                // Only called with shifts between 1 and 63; a shift of 0 would not rotate, because
                // a shift by 64 on a ulong uses only its low 6 bits.
                return (value << shift) | (value >> (64 - shift));
            }

            private static ulong Fmix(ulong value)
            {
                value ^= value >> 33;
                value *= 0xFF51AFD7ED558CCDul;
                value ^= value >> 33;
                value *= 0xC4CEB9FE1A85EC53ul;
                value ^= value >> 33;

                return value;
            }

            /// <summary>Makes room for <paramref name="size"/> more bytes in the buffer.</summary>
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            private void EnsureCapacity(int size)
            {
                if (_count + size > _buffer.Length)
                {
                    Grow(size);
                }
            }

            /// <summary>Enlarges the buffer to at least twice its size.</summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            private void Grow(int size)
            {
                // Doubling keeps appends amortized constant; the maximum covers a single write
                // larger than the current buffer, such as a long string or byte array.
                Array.Resize(ref _buffer, Math.Max(_buffer.Length * 2, _count + size));
            }

            /// <summary>Appends a single byte.</summary>
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            internal void WriteByte(byte value)
            {
                EnsureCapacity(1);

                _buffer[_count++] = value;
            }
            
            /// <summary>
            /// Writes a boolean value as 1 byte (false or true).
            /// </summary>
            internal void WriteBoolean(bool value)
            {
                WriteByte(value ? (byte)1 : (byte)0);
            }
            
            /// <summary>Appends a <see cref="char"/> as 2 little-endian bytes.</summary>
            internal void WriteChar(char value)
            {
                EnsureCapacity(2);

                // Low byte first, matching the little-endian layout of the other writers.
                _buffer[_count++] = (byte)value;
                _buffer[_count++] = (byte)(value >> 8);
            }
            
            /// <summary>Appends a signed 32-bit value as 4 little-endian bytes.</summary>
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            internal void WriteInt32(int value)
            {
                EnsureCapacity(4);

                // TryWriteBytes uses machine byte order; the slice is already exactly 4 bytes long
                // after EnsureCapacity, so the write always succeeds.
                BitConverter.TryWriteBytes(new Span<byte>(_buffer, _count, 4), value);

                _count += 4;
            }

            /// <summary>Appends a signed 64-bit value as 8 little-endian bytes.</summary>
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            internal void WriteInt64(long value)
            {
                EnsureCapacity(8);
                
                BitConverter.TryWriteBytes(new Span<byte>(_buffer, _count, 8), value);

                _count += 8;
            }

            /// <summary>Appends a length-prefixed string (UTF-16 char data); <see langword="null"/> gets <c>-1</c> as length.</summary>
            [MethodImpl(AggressiveOptimization)]
            internal void WriteString(string value)
            {
                if (value == null)
                {
                    WriteInt32(-1);
                    
                    return;
                }
                
                // The length prefix keeps neighbouring strings apart, for example "ab","c" versus
                // "a","bc"; null (-1) differs from empty (0).
                WriteInt32(value.Length);

                int byteCount = value.Length * 2;
                
                EnsureCapacity(byteCount);

                // The raw UTF-16 code units are copied with no culture or normalization, so
                // strings that look alike but use different code units give different keys.
                MemoryMarshal
                    .AsBytes(value.AsSpan())
                    .CopyTo(new Span<byte>(_buffer, _count, byteCount));

                _count += byteCount;
            }

            /// <summary>Appends a reference to a type by its runtime type handle value (0 for <see langword="null"/>):
            /// the key is only valid within the current process.</summary>
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            private void WriteType(Type value)
            {
                // Type handles can differ between processes, so these keys must not be persisted
                // or shared between processes.
                WriteInt64(value == null ? 0 : value.TypeHandle.Value.ToInt64());
            }

            /// <summary>Appends a reference to a member (method, field or property) by its runtime handle or metadata token, or marks the
            /// traversal as not supported for any other kind of member.</summary>
            [MethodImpl(AggressiveOptimization)]
            private void WriteMemberInfo(MemberInfo value)
            {
                if (value == null)
                {
                    WriteByte(TAG_NULL);

                    return;
                }

                switch (value)
                {
                    case MethodBase methodBase:
                        WriteByte(TAG_REFERENCE_METHOD);
                        WriteType(methodBase.DeclaringType);
                        // The method handle alone may be shared by generic instantiations, so the
                        // declaring type and the generic arguments are written as well.
                        WriteInt64(methodBase.MethodHandle.Value.ToInt64());

                        if (methodBase.IsGenericMethod)
                        {
                            Type[] genericArguments = methodBase.GetGenericArguments();

                            WriteInt32(genericArguments.Length);

                            foreach (Type genericArgument in genericArguments)
                            {
                                WriteType(genericArgument);
                            }
                        }
                        else
                        {
                            // A zero argument count keeps the layout fixed, so a non-generic
                            // method cannot be mistaken for a generic one with no arguments
                            // written.
                            WriteInt32(0);
                        }

                        break;

                    case FieldInfo fieldInfo:

                        WriteByte(TAG_REFERENCE_FIELD);
                        WriteType(fieldInfo.DeclaringType);
                        WriteInt64(fieldInfo.FieldHandle.Value.ToInt64());

                        break;

                    case PropertyInfo propertyInfo:

                        WriteByte(TAG_REFERENCE_PROP);
                        WriteType(propertyInfo.DeclaringType);
                        // The metadata token is unique only within a module, which is why the
                        // declaring type comes first.
                        WriteInt32(propertyInfo.MetadataToken);

                        break;

                    default:

                        // Other members, such as events or nested types, have no handle encoded
                        // here, so no key is built.
                        NotSupported = true;

                        break;
                }
            }
            
            private void WriteCollectionCountable<T>(
                ReadOnlyCollection<T> list)
            {
                // -1 for null sets apart a missing collection from an empty one.
                WriteInt32(list == null ? -1 : list.Count);
            }

            /// <summary>Encodes a constant value: primitives by their binary value, arrays, <c>List</c>, <c>HashSet</c> and <c>SortedSet</c>
            /// of primitives element by element, and anything else by its type and textual representation.
            /// Collections with more than 10,000 elements mark the traversal as not supported.</summary>
            [MethodImpl(AggressiveOptimization)]
            private void WriteValue(object value)
            {
                if (value == null)
                {
                    WriteByte(TAG_NULL);

                    return;
                }

                if (WritePrimitive(value))
                {
                    return;
                }

                Type type = value.GetType();

                // The non-generic ICollection covers arrays, List and HashSet; SortedSet is
                // counted through IReadOnlyCollection only where that cast works, otherwise it is
                // not counted here.
                int? elementCount = value is ICollection collection
                    ? collection.Count
                    : (value as IReadOnlyCollection<object>)?.Count;

                const int maximumElementCount = 10000;

                // A null count (not a collection) compares false, so only known counts above
                // 10,000 are rejected.
                if (elementCount > maximumElementCount)
                {
                    NotSupported = true;

                    return;
                }

                if (type.IsArray ||
                    type.IsGenericType && IsSupportedCollection(type.GetGenericTypeDefinition()))
                {
                    // Saved so that the whole section can be dropped if an element is not
                    // primitive.
                    int sectionStart = _count;
                
                    WriteByte(TAG_SEQUENCE);
                    WriteType(type);

                    int    collectionIndex = _count;
                    int    count           = 0;
                    bool   structured      = true;

                    // Placeholder for the element count, which is patched in after the loop once
                    // it is known.
                    WriteInt32(0);

                    foreach (object structuredValue in (IEnumerable)value)
                    {
                        if (structuredValue == null)
                        {
                            WriteByte(TAG_NULL);
                        }
                        else if (!WritePrimitive(structuredValue))
                        {
                            structured = false;

                            break;
                        }

                        count += 1;

                        // Collections whose count was not found above are limited here.
                        if (count > maximumElementCount)
                        {
                            NotSupported = true;

                            return;
                        }
                    }

                    if (structured)
                    {
                        // Patched as 4 little-endian bytes, the same layout WriteChar uses.
                        for (int index = 0; index < 4; index++)
                        {
                            _buffer[collectionIndex + index] = (byte)(count >> (8 * index));
                        }

                        // The remaining elements are in enumeration order; for a HashSet this
                        // order is not fixed by content, so equal sets may give different keys.
                        return;
                    }

                    // Not structured, revert then default to string representation.

                    _count = sectionStart;
                }

                // Fallback text is formatted with the current culture, so the same value can give
                // different keys under different cultures.
                string text = value is IFormattable formattable
                                ? formattable.ToString(null, CultureInfo.CurrentCulture)
                                : value.ToString();

                // The default text form is only the type name and does not identify the value.
                if (text == type.ToString())
                {
                    NotSupported = true;

                    return;
                }

                WriteByte(TAG_VALUE);
                WriteType(type);
                WriteString(text);
            }

            /// <summary>
            /// True iff the generic type definition is a collection encoded element by element.
            /// </summary>
            private static bool IsSupportedCollection(Type genericTypeDefinition)
            {
                return genericTypeDefinition == typeof(HashSet<>)
                    || genericTypeDefinition == typeof(List<>)
                    || genericTypeDefinition == typeof(SortedSet<>);
            }

            /// <summary>
            /// Writes primitives and other simple cases for WriteValue; returns false when the value is none of these.
            /// </summary>
            [MethodImpl(AggressiveOptimization)]
            private bool WritePrimitive(object value)
            {
                if (value is string s)
                {
                    WriteTypeHeader(value);
                    WriteString(s);
                    
                    return true;
                }

                if (value is bool b)
                {
                    WriteTypeHeader(value);
                    WriteBoolean(b);
                    
                    return true;
                }
                
                if (value is char c)
                {
                    WriteTypeHeader(value);
                    WriteChar(c);
                    
                    return true;
                }
                
                // All signed widths and uint fit into Int64 without loss; the type header keeps
                // apart, for example, (int)1 and (long)1.
                if (value is sbyte || value is byte || value is short || value is ushort || value is int || value is uint || value is long)
                {
                    WriteTypeHeader(value);
                    WriteInt64(Convert.ToInt64(value, CultureInfo.InvariantCulture));
                    
                    return true;
                }
                
                if (value is ulong u)
                {
                    WriteTypeHeader(value);
                    // The bit pattern is kept unchanged: ulong.MaxValue is written as -1, and the
                    // type header keeps it apart from a long -1.
                    WriteInt64((long)u);
                    
                    return true;
                }
                
                // Float/double/decimal keep their runtime type too (e.g. 0 vs 0.0 vs 0.00).

                if (value is float f)
                {
                    WriteTypeHeader(value);
                    // A float widens to double without loss; the type header keeps 1f and 1d
                    // apart.
                    WriteInt64(BitConverter.DoubleToInt64Bits(f));
                    
                    return true;
                }
                
                if (value is double d)
                {
                    WriteTypeHeader(value);
                    WriteInt64(BitConverter.DoubleToInt64Bits(d));
                    
                    return true;
                }
                
                if (value is decimal m)
                {
                    WriteTypeHeader(value);
                    // GetBits includes the scale, so 1.0m and 1.00m give different keys even
                    // though they are equal.
                    foreach (int bits in decimal.GetBits(m))
                    {
                        WriteInt32(bits);
                    }
                    
                    return true;
                }
                
                // Dates, their offsets and kinds.
                
                if (value is DateTime dateTime)
                {
                    WriteTypeHeader(value);
                    WriteInt64(dateTime.Ticks);
                    // The Kind is written because equal ticks with Utc and Local mean different
                    // instants.
                    WriteByte((byte)dateTime.Kind);
                    
                    return true;
                }
                
                if (value is DateTimeOffset offset)
                {
                    WriteTypeHeader(value);
                    WriteInt64(offset.Ticks);
                    // Both the local ticks and the offset are written, so the same instant with
                    // different offsets gives different keys.
                    WriteInt64(offset.Offset.Ticks);
                    
                    return true;
                }
                
                if (value is TimeSpan timespan)
                {
                    WriteTypeHeader(value);
                    WriteInt64(timespan.Ticks);
                    
                    return true;
                }
                
                if (value is DateOnly date)
                {
                    WriteTypeHeader(value);
                    WriteInt32(date.DayNumber);
                    
                    return true;
                }
                
                if (value is TimeOnly time)
                {
                    WriteTypeHeader(value);
                    WriteInt64(time.Ticks);
                    
                    return true;
                }
                
                // Unique identifiers by their 16 raw bytes.
                
                if (value is Guid guid)
                {
                    WriteTypeHeader(value);
                    foreach (byte item in guid.ToByteArray())
                    {
                        WriteByte(item);
                    }
                    
                    return true;
                }
                
                // Enumerations by their underlying value; unsigned 64-bit ones are converted separately.
                
                if (value is Enum)
                {
                    WriteTypeHeader(value);
                    // Unsigned 64-bit enum values above long.MaxValue would overflow ToInt64, so
                    // they are reinterpreted bit for bit.
                    WriteInt64(Type.GetTypeCode(value.GetType()) == TypeCode.UInt64
                                ? (long)Convert.ToUInt64(value, CultureInfo.InvariantCulture)
                                : Convert.ToInt64(value, CultureInfo.InvariantCulture));
                    
                    return true;
                }
                
                // Never reached, because WriteValue checks arrays first and encodes a byte[] as a
                // sequence; it applies only when WritePrimitive is called for an element.
                if (value is byte[] bytes)
                {
                    WriteTypeHeader(value);
                    WriteInt32(bytes.Length);
                    EnsureCapacity(bytes.Length);
                    System.Buffer.BlockCopy(bytes, 0, _buffer, _count, bytes.Length);
                    _count += bytes.Length;
                    
                    return true;
                }
                
                if (value is System.Type runtimeType)
                {
                    WriteTypeHeader(value);
                    WriteType(runtimeType);
                    
                    return true;
                }
                
                return false;
            }
            
            /// <summary>Writes the tag and runtime type of a primitive constant value.</summary>
            private void WriteTypeHeader(object value)
            {
                WriteByte(TAG_TYPE);

                WriteType(value.GetType());
            }

            #endregion Internal for ExpressionCacheKey.TryCompute.
            
            #region Expression visitor.
            
            [MethodImpl(AggressiveOptimization)]
            public override Expression Visit(Expression node)
            {
                // Returning early stops any further writes; the caller discards the key.
                if (NotSupported)
                {
                    // The serialization is not supported at all, no reason to add more.

                    return node;
                }

                if (node == null)
                {
                    WriteByte(TAG_NULL);
                    
                    return null;
                }
                
                WriteByte(TAG_NODE);
                // Each node gets the tag, its kind and its result type before any node-specific
                // data, so nodes of different kinds cannot have overlapping encodings.
                WriteByte((byte)node.NodeType);
                WriteType(node.Type);

                return base.Visit(node);
            }

            protected override Expression VisitBinary(BinaryExpression node)
            {
                WriteMemberInfo(node.Method);
                
                WriteBoolean(node.IsLiftedToNull);
                WriteBoolean(node.Conversion != null);

                // The right (index) side of an array index is not lifted.

                if (node.NodeType == ExpressionType.ArrayIndex)
                {
                    Visit(node.Left);
                    
                    _indexDepth += 1;

                    try
                    {
                        Visit(node.Right);
                    }
                    finally
                    {
                        _indexDepth -= 1;
                    }
                    
                    return node;
                }

                return base.VisitBinary(node);
            }

            protected override Expression VisitBlock(BlockExpression node)
            {
                WriteCollectionCountable(node.Variables);
                WriteCollectionCountable(node.Expressions);

                return base.VisitBlock(node);
            }

            protected override CatchBlock VisitCatchBlock(CatchBlock node)
            {
                WriteByte(TAG_CATCH);
                WriteType(node.Test);
                
                WriteBoolean(node.Variable != null);

                return base.VisitCatchBlock(node);
            }

            protected override Expression VisitConstant(ConstantExpression node)
            {
                // A lifted constant writes only a marker, so queries that differ only in such
                // values share one key; the value goes into the caller's list in traversal order
                // so that it can be bound at run time.
                if (_liftedValues != null && 
                    _indexDepth == 0 &&
                    ParameterExpressionExtensions.IsLiftedValue(node))
                {
                    WriteByte(TAG_LIFTED_VALUE);
                    _liftedValues.Add(node.Value);
                    
                    return node;
                }

                WriteValue(node.Value);

                return node;
            }

            protected override Expression VisitDebugInfo(DebugInfoExpression node)
            {
                WriteString(node.Document.FileName);
                WriteInt32(node.StartLine);
                WriteInt32(node.StartColumn);
                WriteInt32(node.EndLine);
                WriteInt32(node.EndColumn);
                
                return base.VisitDebugInfo(node);
            }

            protected override Expression VisitDynamic(DynamicExpression node)
            {
                NotSupported = true;

                return node;
            }

            protected override ElementInit VisitElementInit(ElementInit node)
            {
                WriteByte(TAG_ELEMENT_INIT);
                WriteMemberInfo(node.AddMethod);
                WriteCollectionCountable(node.Arguments);
            
                return base.VisitElementInit(node);
            }

            protected override Expression VisitExtension(Expression node)
            {
                NotSupported = true;
            
                return node;
            }

            protected override Expression VisitGoto(GotoExpression node)
            {
                WriteInt32((int)node.Kind);

                return base.VisitGoto(node);
            }

            protected override Expression VisitIndex(IndexExpression node)
            {
                // Constants used as index arguments are not lifted.
                
                WriteMemberInfo(node.Indexer);
                WriteCollectionCountable(node.Arguments);

                // The arguments are walked by hand instead of by the base visitor, so that
                // _indexDepth rises for the arguments and not for the object.
                Visit(node.Object);

                _indexDepth += 1;

                try
                {
                    foreach (Expression argument in node.Arguments)
                    {
                        Visit(argument);
                    }
                }
                finally
                {
                    _indexDepth -= 1;
                }

                return node;
            }

            protected override Expression VisitInvocation(InvocationExpression node)
            {
                WriteCollectionCountable(node.Arguments);

                return base.VisitInvocation(node);
            }

            protected override LabelTarget VisitLabelTarget(LabelTarget node)
            {
                if (node == null)
                {
                    WriteByte(TAG_NULL);

                    return null;
                }
                
                WriteByte(TAG_LABEL);
            
                // Labels are numbered by first appearance, so the key depends on structure and not
                // on object identity.
                if (!_labelIds.TryGetValue(node, out int index))
                {
                    index = _labelIds.Count;
                            
                    _labelIds.Add(node, index);
                }

                WriteInt32(index);
                    
                WriteType(node.Type);
                WriteString(node.Name);

                return node;
            }

            protected override Expression VisitLambda<T>(Expression<T> node)
            {
                WriteString(node.Name);
                WriteBoolean(node.TailCall);
                WriteCollectionCountable(node.Parameters);

                return base.VisitLambda<T>(node);
            }

            protected override Expression VisitListInit(ListInitExpression node)
            {
                WriteCollectionCountable(node.Initializers);

                return base.VisitListInit(node);
            }

            protected override Expression VisitMember(MemberExpression node)
            {
                WriteMemberInfo(node.Member);

                return base.VisitMember(node);
            }

            protected override MemberAssignment VisitMemberAssignment(MemberAssignment node)
            {
                WriteByte(TAG_BINDING);
                WriteInt32((int)node.BindingType);
                WriteMemberInfo(node.Member);

                return base.VisitMemberAssignment(node);
            }

            protected override Expression VisitMemberInit(MemberInitExpression node)
            {
                WriteCollectionCountable(node.Bindings);

                return base.VisitMemberInit(node);
            }

            protected override MemberListBinding VisitMemberListBinding(MemberListBinding node)
            {
                WriteByte(TAG_BINDING);
                WriteInt32((int)node.BindingType);
                WriteMemberInfo(node.Member);
                WriteCollectionCountable(node.Initializers);

                return base.VisitMemberListBinding(node);
            }

            protected override MemberMemberBinding VisitMemberMemberBinding(MemberMemberBinding node)
            {
                WriteByte(TAG_BINDING);
                WriteInt32((int)node.BindingType);
                WriteMemberInfo(node.Member);
                WriteCollectionCountable(node.Bindings);

                return base.VisitMemberMemberBinding(node);
            }

            protected override Expression VisitMethodCall(MethodCallExpression node)
            {
                WriteMemberInfo(node.Method);
                WriteCollectionCountable(node.Arguments);

                return base.VisitMethodCall(node);
            }

            protected override Expression VisitNew(NewExpression node)
            {
                WriteMemberInfo(node.Constructor);
                WriteCollectionCountable(node.Arguments);
                WriteCollectionCountable(node.Members);

                if (node.Members != null)
                {
                    foreach (MemberInfo member in node.Members)
                    {
                        WriteMemberInfo(member);
                    }
                }

                return base.VisitNew(node);
            }

            protected override Expression VisitNewArray(NewArrayExpression node)
            {
                WriteCollectionCountable(node.Expressions);

                return base.VisitNewArray(node);
            }

            protected override Expression VisitParameter(ParameterExpression node)
            {
                // Parameters are numbered by first appearance, so structurally equal lambdas built
                // from different ParameterExpression objects give the same key.
                if (!_parameterIds.TryGetValue(node, out int ordinal))
                {
                    ordinal = _parameterIds.Count;
                            
                    _parameterIds.Add(node, ordinal);
                }
                
                WriteInt32(ordinal);
                WriteBoolean(node.IsByRef);
                WriteString(node.Name);

                return node;
            }

            protected override Expression VisitRuntimeVariables(RuntimeVariablesExpression node)
            {
                WriteCollectionCountable(node.Variables);
                
                return base.VisitRuntimeVariables(node);
            }

            protected override Expression VisitSwitch(SwitchExpression node)
            {
                WriteMemberInfo(node.Comparison);
                WriteCollectionCountable(node.Cases);

                return base.VisitSwitch(node);
            }

            protected override SwitchCase VisitSwitchCase(SwitchCase node)
            {
                WriteByte(TAG_SWITCH_CASE);
                WriteCollectionCountable(node.TestValues);

                return base.VisitSwitchCase(node);
            }

            protected override Expression VisitTry(TryExpression node)
            {
                WriteCollectionCountable(node.Handlers);
                
                return base.VisitTry(node);
            }

            protected override Expression VisitTypeBinary(TypeBinaryExpression node)
            {
                WriteType(node.TypeOperand);
                
                return base.VisitTypeBinary(node);
            }

            protected override Expression VisitUnary(UnaryExpression node)
            {
                WriteMemberInfo(node.Method);

                return base.VisitUnary(node);
            }
            
            #endregion Expression visitor.
        }
    }
}
