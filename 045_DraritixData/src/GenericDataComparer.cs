/*
 * Orders and equates loosely typed column values so that LINQ sorting, grouping and set operations
 * behave like SQL comparisons across mixed runtime types, with null as the smallest value. Compare
 * first handles closely related pairs directly: strings, int or long against decimal, non-local
 * DateTime, and Guid. Any other pair goes to CompareByCandidateTypes, which tries one target type
 * after another, converts both values to it, and moves on to the next type when a conversion
 * throws a format or validation error. Result sets and non-text collections are rejected, and
 * whatever is left is compared as text with trailing blanks trimmed, honoring CaseSensitive.
 * Equals is Compare returning zero, and GetHashCode hashes integral values as decimal, so int 5
 * and long 5, which compare equal, also hash alike. The case-sensitive and case-insensitive
 * instances are each created lazily under their own lock and handed out by GetComparer.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Draritix.Basics;

namespace Draritix.Data
{
    /// <summary>
    /// Comparer for declared SQL types (for LINQ).
    /// 
    /// Due to the leaky abstraction of LINQ, the developer still has to worry about the correct implementation of the
    /// comparaison of the values with the declared SQL type for the table.
    /// 
    /// The implementation of IComparer (https://msdn.microsoft.com/en-us/library/system.collections.icomparer%28v=vs.110%29.aspx)
    /// is based upon the remarks in https://msdn.microsoft.com/en-us/library/system.op_lessthan%28v=vs.80%29.aspx.
    /// </summary>
    /// 
    public class GenericDataComparer
      : IComparer<Object>, IComparer, IEqualityComparer<Object>
    {
        /// <summary>
        /// Shared state passed as the first argument to every conversion, trace, translation and
        /// exception call in this class.
        /// </summary>
        private static readonly GlobalState _state = GlobalState.ForConstructor("GenericDataComparer");

        /// <summary>
        /// Fixed at construction; it only affects text comparison and text hashing, never numeric,
        /// date or binary comparison.
        /// </summary>
        public bool CaseSensitive { get; }

        /// <summary>
        /// Private, so instances come only from the two lazy static properties, one per case mode.
        /// </summary>
        private GenericDataComparer(bool caseSensitive)
        {
            CaseSensitive = caseSensitive;
        }

        /// <summary>
        /// Cache slot for the default execution options, handed by reference to the helper behind
        /// the underscore property.
        /// </summary>
        static private ExecutionOptions? _executionOptions = null;

        /// <summary>
        /// Shorthand passed as the options argument to every helper call below; it passes the cache
        /// field above by reference on each access.
        /// </summary>
        static private ExecutionOptions _ => ExecutionOptions.GetDefaultExecutionOptionsWithoutWaiting(_state, ref _executionOptions);

        /// <summary>
        /// Compare with null first: NULL (DBNULL) is the smallest 'value' when comparing.
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param> 
        /// <returns>0 when x and y are equal, -1 for x less than y; 1 for x greater than y.</returns> 
        public int Compare(Object x, Object y)
        {
            // Null ordering: two nulls are equal and null sorts before any value, so Compare(null,
            // 3) is -1 and Compare(3, null) is 1.
            if (x == null)
            {
                if (y == null)
                    return 0;
                else
                    return -1;
            }

            // From here on x is known to be non-null.
            if (y == null)
                return 1;

            // Fast paths keyed on the runtime type of x. If y does not match one of the listed
            // pairings, the inner test fails and control drops out of the chain to
            // CompareByCandidateTypes, as for x "10" and y 9.
            if (x is string x1)
            {
                // Goes to the private string overload, which trims trailing whitespace before the
                // SQL text comparison.
                if (y is string y1)
                    return Compare(x1, y1);
            }
            else if (x is int x2)
            {
                // For int against decimal, overload resolution picks Compare(decimal, decimal)
                // through the implicit int-to-decimal conversion, so 3 and 3.0m compare as 0.
                if (y is int y2)
                    return (x2 != y2) ? (x2 < y2 ? -1 : 1) : 0;
                else if (y is decimal y3)
                    return Compare(x2, y3);
            }
            else if (x is long x4)
            {
                // Same as for int: a long paired with a decimal widens to decimal, and two longs
                // are compared directly.
                if (y is long y5)
                    return (x4 != y5) ? (x4 < y5 ? -1 : 1) : 0;
                else if (y is decimal y6)
                    return Compare(x4, y6);
            }
            else if (x is decimal x7)
            {
                // Other way around: x as decimal and y not.

                if (y is decimal y8)
                    return Compare(x7, y8);
                else if (y is int y8a)
                    return Compare(x7, y8a);
                else if (y is long y8b)
                    return Compare(x7, y8b);
            }
            else if (x is DateTime x9)
            {
                // The direct path is taken only when neither value has Kind Local; a Local value
                // drops through to the candidate path's date conversion. DateTime.Compare looks
                // only at ticks, so a Utc and an Unspecified value with the same ticks compare as
                // 0.
                if (y is DateTime y12 && x9.Kind != DateTimeKind.Local && y12.Kind != DateTimeKind.Local)
                {
                    var dt1 = x9;
                    var dt2 = y12;

                    return DateTime.Compare(dt1, dt2);
                }
            }
            else if (x is Guid x10)
            {
                // Equal Guids short-circuit to 0; otherwise Guid.CompareTo sets the order.
                if (y is Guid y13)
                    return x10 != y13 ? x10.CompareTo(y13) : 0;
            }

            // Reached by every pair not settled above, including mixed pairs such as string with
            // int, or int with long.
            return CompareByCandidateTypes(x, y);
        }

        /// <summary>
        /// Tries candidate types in a fixed order: two booleans, then DateTime, TimeSpan, bool,
        /// decimal, double, float, long, ulong, int, uint, short, ushort, two byte arrays, and
        /// Guid. A candidate is tried when either value already has that type; the first one whose
        /// conversions succeed decides the result. The order matters: a DateTime paired with a
        /// number is tried as a date before any numeric type.
        /// </summary>
        private int CompareByCandidateTypes(Object x, Object y)
        {
            {
                // Two booleans compare with false ordered before true.
                if (x is bool x13)
                {
                    if (y is bool y13)
                    {
                        if (x13 == y13) return 0;

                        if (!x13 && y13) return -1;

                        return 1;
                    }
                }
            }

            // The other value, typically text, is converted to a date. A conversion that yields
            // null becomes default(DateTime), that is DateTime.MinValue, so such a value sorts
            // first.
            if ((x is DateTime || y is DateTime))
            {
                try
                {
                    var dateTime1 = DataUtility.ConvertToDateTime(_state, _, x) ?? default;
                    var dateTime2 =  DataUtility.ConvertToDateTime(_state, _, y) ?? default;

                    return DateTime.Compare(dateTime1, dateTime2);
                }
                catch (System.FormatException f)
                {
                    // A format failure is only traced at Info level and the method continues with
                    // the next candidate instead of failing.
                    DraritixTrace.WriteLine(_state, _, $"Comparison of both values as a date failed on their format with: {f}. Try the next candidate type.", "itgengdr007", LoggingLevel.Info, null, null, null, null, LoggingTags.ExceptionHandlingTags);
                }
                catch (ValidationException v)
                {
                    DraritixTrace.WriteLine(_state, _, $"Comparison of both values as a date failed validation with: {v}. Try the next candidate type.", "itgengdr008", LoggingLevel.Info, null, null, null, null, LoggingTags.ExceptionHandlingTags);
                }
            }

            // Same scheme for time spans; a null conversion result becomes TimeSpan.Zero.
            if ((x is TimeSpan || y is TimeSpan))
            {
                try
                {
                    var timeSpan1 = DataUtility.ConvertToTimeSpan(_state, _, x) ?? default;
                    var timeSpan2 = DataUtility.ConvertToTimeSpan(_state, _, y) ?? default;

                    return TimeSpan.Compare(timeSpan1, timeSpan2);
                }
                catch (System.FormatException f)
                {
                    DraritixTrace.WriteLine(_state, _, $"Comparison of both values as a time span failed on their format with: {f}. Try the next candidate type.", "itgengdr009", LoggingLevel.Info, null, null, null, null, LoggingTags.ExceptionHandlingTags);
                }
                catch (ValidationException v)
                {
                    DraritixTrace.WriteLine(_state, _, $"Comparison of both values as a time span failed validation with: {v}. Try the next candidate type.", "itgengdr010", LoggingLevel.Info, null, null, null, null, LoggingTags.ExceptionHandlingTags);
                }
            }

            // A boolean paired with another type: both sides are converted, a null result counts
            // as false, and false sorts before true.
            if ((x is bool || y is bool))
            {
                try
                {
                    var boolean1 = DataUtility.ConvertToBoolean(_state, _, x) ?? false;
                    var boolean2 = DataUtility.ConvertToBoolean(_state, _, y) ?? false;

                    {
                        if (boolean1 == boolean2) return 0;

                        if (!boolean1 && boolean2) return -1;

                        return 1;
                    }
                }
                catch (System.FormatException f)
                {
                    DraritixTrace.WriteLine(_state, _, $"Comparison of both values as a boolean failed on their format with: {f}. Try the next candidate type.", "itgengdr011", LoggingLevel.Info, null, null, null, null, LoggingTags.ExceptionHandlingTags);
                }
                catch (ValidationException v)
                {
                    DraritixTrace.WriteLine(_state, _, $"Comparison of both values as a boolean failed validation with: {v}. Try the next candidate type.", "itgengdr012", LoggingLevel.Info, null, null, null, null, LoggingTags.ExceptionHandlingTags);
                }
            }

            // Decimal candidate. The hyphen test on x means a string x holding two or more '-'
            // characters, such as a Guid's text form, is not tried as a number at all. Only x is
            // checked this way, not y. A null conversion result becomes 0.
            if ((x is decimal || y is decimal) && (x is not string xs || xs.CountCharOccurrences('-') <= 1))
            {
                try
                {
                    var decimal1 = DataUtility.ConvertToDecimal(_state, _, x) ?? default;
                    var decimal2 = DataUtility.ConvertToDecimal(_state, _, y) ?? default;

                    if (decimal1 == decimal2) return 0;

                    if (decimal1 < decimal2) return -1;

                    return 1;
                }
                catch (System.FormatException f)
                {
                    DraritixTrace.WriteLine(_state, _, $"Comparison of both values as a decimal failed on their format with: {f}. Try the next candidate type.", "itgengdr013", LoggingLevel.Info, null, null, null, null, LoggingTags.ExceptionHandlingTags);
                }
                catch (ValidationException v)
                {
                    DraritixTrace.WriteLine(_state, _, $"Comparison of both values as a decimal failed validation with: {v}. Try the next candidate type.", "itgengdr014", LoggingLevel.Info, null, null, null, null, LoggingTags.ExceptionHandlingTags);
                }
            }

            // Double candidate with the same hyphen test on x; a null conversion result becomes 0.
            if ((x is double || y is double) && (x is not string xd || xd.CountCharOccurrences('-') <= 1))
            {
                try
                {
                    var double1 = DataUtility.ConvertToDouble(_state, _, x) ?? default;
                    var double2 = DataUtility.ConvertToDouble(_state, _, y) ?? default;

                    if (double1 == double2) return 0;

                    if (double1 < double2) return -1;

                    return 1;
                }
                catch (System.FormatException f)
                {
                    DraritixTrace.WriteLine(_state, _, $"Comparison of both values as a double failed on their format with: {f}. Try the next candidate type.", "itgengdr015", LoggingLevel.Info, null, null, null, null, LoggingTags.ExceptionHandlingTags);
                }
                catch (ValidationException v)
                {
                    DraritixTrace.WriteLine(_state, _, $"Comparison of both values as a double failed validation with: {v}. Try the next candidate type.", "itgengdr016", LoggingLevel.Info, null, null, null, null, LoggingTags.ExceptionHandlingTags);
                }
            }

            // Float candidate, with the same rules as for double.
            if ((x is float || y is float) && (x is not string xf || xf.CountCharOccurrences('-') <= 1))
            {
                try
                {
                    var float1 = DataUtility.ConvertToFloat(_state, _, x) ?? default;
                    var float2 = DataUtility.ConvertToFloat(_state, _, y) ?? default;

                    if (float1 == float2) return 0;

                    if (float1 < float2) return -1;

                    return 1;
                }
                catch (System.FormatException f)
                {
                    DraritixTrace.WriteLine(_state, _, $"Comparison of both values as a float failed on their format with: {f}. Try the next candidate type.", "itgengdr017", LoggingLevel.Info, null, null, null, null, LoggingTags.ExceptionHandlingTags);
                }
                catch (ValidationException v)
                {
                    DraritixTrace.WriteLine(_state, _, $"Comparison of both values as a float failed validation with: {v}. Try the next candidate type.", "itgengdr018", LoggingLevel.Info, null, null, null, null, LoggingTags.ExceptionHandlingTags);
                }
            }

            // Long candidate. object.Equals is true only for the same boxed type and value, so int
            // 5 against long 5 fails the shortcut and falls through. Both values are then
            // converted to long and compare as 0.
            if (x is long || y is long)
            {
                try
                {
                    if (object.Equals(x, y))
                    {
                        return 0;
                    }

                    if (x is long x4 && y is long y5)
                    {
                        return x4.CompareTo(y5);
                    }

                    // A string x with two or more hyphens skips the conversion entirely, and the
                    // method goes on to the ulong candidate without a trace entry.
                    if (x is not string xl || xl.CountCharOccurrences('-') <= 1)
                    {
                        var long1 = DataUtility.ConvertToLong(_state, _, x) ?? default;
                        var long2 = DataUtility.ConvertToLong(_state, _, y) ?? default;

                        if (long1 == long2) return 0;

                        if (long1 < long2) return -1;

                        return 1;
                    }
                }
                catch (System.FormatException f)
                {
                    DraritixTrace.WriteLine(_state, _, $"Comparison of both values as a long failed on their format with: {f}. Try the next candidate type.", "itgengdr019", LoggingLevel.Info, null, null, null, null, LoggingTags.ExceptionHandlingTags);
                }
                catch (ValidationException v)
                {
                    DraritixTrace.WriteLine(_state, _, $"Comparison of both values as a long failed validation with: {v}. Try the next candidate type.", "itgengdr020", LoggingLevel.Info, null, null, null, null, LoggingTags.ExceptionHandlingTags);
                }
            }

            // Unsigned long candidate, following the same three steps as for long: equality
            // shortcut, same-type CompareTo, then conversion of both values.
            if (x is ulong || y is ulong)
            {
                try
                {
                    if (object.Equals(x, y))
                    {
                        return 0;
                    }

                    if (x is ulong x11 && y is ulong y14)
                    {
                        return x11.CompareTo(y14);
                    }

                    if (x is not string xm || xm.CountCharOccurrences('-') <= 1)
                    {
                        var ulong1 = DataUtility.ConvertToULong(_state, _, x) ?? default;
                        var ulong2 = DataUtility.ConvertToULong(_state, _, y) ?? default;

                        if (ulong1 == ulong2) return 0;

                        if (ulong1 < ulong2) return -1;

                        return 1;
                    }
                }
                catch (System.FormatException f)
                {
                    DraritixTrace.WriteLine(_state, _, $"Comparison of both values as an unsigned long failed on their format with: {f}. Try the next candidate type.", "itgengdr021", LoggingLevel.Info, null, null, null, null, LoggingTags.ExceptionHandlingTags);
                }
                catch (ValidationException v)
                {
                    DraritixTrace.WriteLine(_state, _, $"Comparison of both values as an unsigned long failed validation with: {v}. Try the next candidate type.", "itgengdr022", LoggingLevel.Info, null, null, null, null, LoggingTags.ExceptionHandlingTags);
                }
            }

            // Int candidate with the same three steps; its conversion failures are handled
            // differently, as the comment below describes.
            if (x is int || y is int)
            {
                try
                {
                    if (object.Equals(x, y))
                    {
                        return 0;
                    }

                    if (x is int x15 && y is int y16)
                    {
                        return x15.CompareTo(y16);
                    }

                    if (x is not string xn || xn.CountCharOccurrences('-') <= 1)
                    {
                        Int32 int1;
                        Int32 int2;

                        // Unlike the other candidates, a failed conversion here is rethrown as
                        // DraritixSystemException carrying both values under the keys below,
                        // FormatException included. It is not traced and passed on to the next
                        // candidate.
                        try
                        {
                            int1 = DataUtility.ConvertToInt32(_state, _, x) ?? default;
                            int2 = DataUtility.ConvertToInt32(_state, _, y) ?? default;
                        }
                        catch (Exception e)
                        {
                            var conversionException = new DraritixSystemException(_state, _, "itgengdr006", $"Could not convert '{x}' or '{y} to a number.", null, null, null, e);
                            conversionException.Data.AddOrKeepUntyped(_state, _, "draritix-comparer-compare-x", $"{x}");
                            conversionException.Data.AddOrKeepUntyped(_state, _, "draritix-comparer-compare-y", $"{y}");
                            throw conversionException;
                        }

                        if (int1 == int2) return 0;

                        if (int1 < int2) return -1;

                        return 1;
                    }
                }
                catch (System.FormatException f)
                {
                    DraritixTrace.WriteLine(_state, _, $"Comparison of both values as an integer failed on their format with: {f}. Try the next candidate type.", "itgengdr023", LoggingLevel.Info, null, null, null, null, LoggingTags.ExceptionHandlingTags);
                }
                catch (ValidationException v)
                {
                    DraritixTrace.WriteLine(_state, _, $"Comparison of both values as an integer failed validation with: {v}. Try the next candidate type.", "itgengdr024", LoggingLevel.Info, null, null, null, null, LoggingTags.ExceptionHandlingTags);
                }
            }

            // Unsigned int candidate, structured like the int candidate, including the wrapping of
            // conversion failures.
            if (x is uint || y is uint)
            {
                try
                {
                    if (object.Equals(x, y))
                    {
                        return 0;
                    }

                    if (x is uint x17 && y is uint y18)
                    {
                        return x17.CompareTo(y18);
                    }

                    if (x is not string xo || xo.CountCharOccurrences('-') <= 1)
                    {
                        UInt32 uint1;
                        UInt32 uint2;

                        // Same wrapping as for int: any conversion failure becomes a
                        // DraritixSystemException with both values attached.
                        try
                        {
                            uint1 = DataUtility.ConvertToUInt32(_state, _, x) ?? default;
                            uint2 = DataUtility.ConvertToUInt32(_state, _, y) ?? default;
                        }
                        catch (Exception e)
                        {
                            var conversionException = new DraritixSystemException(_state, _, "itgengdr035", $"Could not convert '{x}' or '{y} to an unsigned integer.", null, null, null, e);
                            conversionException.Data.AddOrKeepUntyped(_state, _, "draritix-comparer-compare-x", $"{x}");
                            conversionException.Data.AddOrKeepUntyped(_state, _, "draritix-comparer-compare-y", $"{y}");
                            throw conversionException;
                        }

                        if (uint1 == uint2) return 0;

                        if (uint1 < uint2) return -1;

                        return 1;
                    }
                }
                catch (System.FormatException f)
                {
                    DraritixTrace.WriteLine(_state, _, $"Comparison of both values as an unsigned integer failed on their format with: {f}. Try the next candidate type.", "itgengdr025", LoggingLevel.Info, null, null, null, null, LoggingTags.ExceptionHandlingTags);
                }
                catch (ValidationException v)
                {
                    DraritixTrace.WriteLine(_state, _, $"Comparison of both values as an unsigned integer failed validation with: {v}. Try the next candidate type.", "itgengdr026", LoggingLevel.Info, null, null, null, null, LoggingTags.ExceptionHandlingTags);
                }
            }

            // Short candidate, with the same three steps as the long candidate and traced
            // fall-through on format or validation failure.
            if (x is short || y is short)
            {
                try
                {
                    if (object.Equals(x, y))
                    {
                        return 0;
                    }

                    if (x is short x19 && y is short y20)
                    {
                        return x19.CompareTo(y20);
                    }

                    if (x is not string xp || xp.CountCharOccurrences('-') <= 1)
                    {
                        var short1 = DataUtility.ConvertToShort(_state, _, x) ?? default;
                        var short2 = DataUtility.ConvertToShort(_state, _, y) ?? default;

                        if (short1 == short2) return 0;

                        if (short1 < short2) return -1;

                        return 1;
                    }
                }
                catch (System.FormatException f)
                {
                    DraritixTrace.WriteLine(_state, _, $"Comparison of both values as a short failed on their format with: {f}. Try the next candidate type.", "itgengdr027", LoggingLevel.Info, null, null, null, null, LoggingTags.ExceptionHandlingTags);
                }
                catch (ValidationException v)
                {
                    DraritixTrace.WriteLine(_state, _, $"Comparison of both values as a short failed validation with: {v}. Try the next candidate type.", "itgengdr028", LoggingLevel.Info, null, null, null, null, LoggingTags.ExceptionHandlingTags);
                }
            }

            // Unsigned short candidate, with the same steps as the short candidate.
            if (x is ushort || y is ushort)
            {
                try
                {
                    if (object.Equals(x, y))
                    {
                        return 0;
                    }

                    if (x is ushort x21 && y is ushort y22)
                    {
                        return x21.CompareTo(y22);
                    }

                    if (x is not string xq || xq.CountCharOccurrences('-') <= 1)
                    {
                        var ushort1 = DataUtility.ConvertToUShort(_state, _, x) ?? default;
                        var ushort2 = DataUtility.ConvertToUShort(_state, _, y) ?? default;

                        if (ushort1 == ushort2) return 0;

                        if (ushort1 < ushort2) return -1;

                        return 1;
                    }
                }
                catch (System.FormatException f)
                {
                    DraritixTrace.WriteLine(_state, _, $"Comparison of both values as an unsigned short failed on their format with: {f}. Try the next candidate type.", "itgengdr029", LoggingLevel.Info, null, null, null, null, LoggingTags.ExceptionHandlingTags);
                }
                catch (ValidationException v)
                {
                    DraritixTrace.WriteLine(_state, _, $"Comparison of both values as an unsigned short failed validation with: {v}. Try the next candidate type.", "itgengdr030", LoggingLevel.Info, null, null, null, null, LoggingTags.ExceptionHandlingTags);
                }
            }

            // Two byte arrays are ordered by LongLength only, so {1,2} and {9,9} compare as 0 and
            // {1} sorts before {0,0}. A byte array paired with any other type does not enter this
            // branch.
            if (x is byte[] && y is byte[])
            {
                try
                {
                    var x1 = (x is byte[] byteArrayX) ? byteArrayX.LongLength : 0;
                    var y1 = (y is byte[] byteArrayY) ? byteArrayY.LongLength : 0;

                    if (x1 == y1)
                    {
                        return 0;
                    }

                    if (x1 < y1)
                    {
                        return -1;
                    }

                    return 1;
                }
                catch (System.FormatException f)
                {
                    DraritixTrace.WriteLine(_state, _, $"Comparison of both values on the length of their binary contents failed on their format with: {f}. Try the next candidate type.", "itgengdr031", LoggingLevel.Info, null, null, null, null, LoggingTags.ExceptionHandlingTags);
                }
                catch (ValidationException v)
                {
                    DraritixTrace.WriteLine(_state, _, $"Comparison of both values on the length of their binary contents failed validation with: {v}. Try the next candidate type.", "itgengdr032", LoggingLevel.Info, null, null, null, null, LoggingTags.ExceptionHandlingTags);
                }
            }

            // Guid candidate: the non-Guid value is converted, and a null conversion result
            // becomes Guid.Empty.
            if ((x is Guid || y is Guid))
            {
                try
                {
                    var guid1 = DataUtility.ConvertToGuid(_state, _, x) ?? default;
                    var guid2 = DataUtility.ConvertToGuid(_state, _, y) ?? default;

                    if (guid1 == guid2) return 0;

                    return guid1.CompareTo(guid2);
                }
                catch (System.FormatException f)
                {
                    DraritixTrace.WriteLine(_state, _, $"Comparison of both values as a globally unique identifier failed on their format with: {f}. Try the next candidate type.", "itgengdr033", LoggingLevel.Info, null, null, null, null, LoggingTags.ExceptionHandlingTags);
                }
                catch (ValidationException v)
                {
                    DraritixTrace.WriteLine(_state, _, $"Comparison of both values as a globally unique identifier failed validation with: {v}. Try the next candidate type.", "itgengdr034", LoggingLevel.Info, null, null, null, null, LoggingTags.ExceptionHandlingTags);
                }
            }

            // Reached only when no candidate returned. A result set or a non-text collection on
            // either side is rejected with a translated validation message, and x is checked
            // before y.
            if (x is ResultSet)
            {
                throw new ValidationException(_state, _, "itgengdr001", TranslationsManual.GetTranslationOfKey(_state, _, "fenladex_sql_gdr001_user_message"));
            }

            // String and byte[] are excluded because both are IEnumerable but are treated as
            // single values here.
            if (x is System.Collections.IEnumerable && x is not string && x is not byte[])
            {
                var typeNameX = x.GetType().GetReadableName();
                    
                throw new ValidationException(_state, _, "itgengdr002", TranslationsManual.GetTranslationOfKey(_state, _, "fenladex_sql_gdr002_user_message_par1").FormatSafe(typeNameX));
            }

            if (y is ResultSet)
            {
                throw new ValidationException(_state, _, "itgengdr003", TranslationsManual.GetTranslationOfKey(_state, _, "fenladex_sql_gdr003_user_message"));
            }

            if (y is System.Collections.IEnumerable && y is not string && y is not byte[])
            {
                var typeNameY = y.GetType().GetReadableName();

                throw new ValidationException(_state, _, "itgengdr004", TranslationsManual.GetTranslationOfKey(_state, _, "fenladex_sql_gdr004_user_message_par1").FormatSafe(typeNameY));
            }  
            
            // The final fallback compares any remaining pair through its text form.
            return NormalizedTextCompare(x, y);
        }

        /// <summary>
        /// Turns both values into text with ToString, trims trailing whitespace, and compares them
        /// under SQL text rules in this instance's case mode.
        /// </summary>
        private int NormalizedTextCompare(object x, object y)
        {
            return SqlTextComparison.Compare(x?.ToString()?.TrimEnd(), y?.ToString()?.TrimEnd(), CaseSensitive );
        }

        /// <summary>
        /// Trims only when the last character is whitespace, so most strings are passed through as
        /// they are. "abc  " equals "abc", but leading blanks still count.
        /// </summary>
        private int Compare(string x, string y)
        {
            if (x.Length > 0 && Char.IsWhiteSpace(x[x.Length - 1]))
            {
                x = x.TrimEnd();
            }

            if (y.Length > 0 && Char.IsWhiteSpace(y[y.Length - 1]))
            {
                y = y.TrimEnd();
            }

            return SqlTextComparison.Compare(x, y, CaseSensitive);
        }

        /// <summary>
        /// Three-way decimal comparison returning only -1, 0 or 1. It is also the target of the int
        /// and long fast paths through implicit widening.
        /// </summary>
        private static int Compare(decimal x, decimal y)
        {
          if (x == y) return 0;

          if (x < y) return -1;

          return 1;
        }

        /// <summary>
        /// Declared with new because it hides the static object.Equals(object, object). It is
        /// defined through Compare, so it follows the same cross-type rules (Equals(5, 5L) is true)
        /// and can throw the same validation exceptions for collections.
        /// </summary>
        public new bool Equals(Object x, Object y)
        {
            return Compare(x, y) == 0;
        }

        /// <summary>
        /// This method is necessary for grouping, multiset set operations, and probably a lot of other stuff as well checkout.
        /// 
        /// Report a bug in case the grouping does not work correctly.
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public int GetHashCode(Object obj)
        {
            // Unlike Compare, which orders null first, hashing a null throws.
            if (obj == null)
            {
                throw new DraritixSystemException(_state, _, "itgengdr005", $"Can not establish hash code of null {nameof(GenericDataComparer)}.");
            }

            // https://learn.microsoft.com/en-us/dotnet/api/system.data.common.dbtype

            // See https://learn.microsoft.com/en-us/dotnet/framework/data/adonet/sql-server-data-type-mappings.
            //
            if (obj is string stringObj)
            {
                // Trims trailing whitespace the same way as the string Compare, then hashes with
                // the same text helper and case mode.
                return SqlTextComparison.GetTextHashCode(stringObj.Length > 0 && Char.IsWhiteSpace(stringObj[stringObj.Length - 1]) ? stringObj.TrimEnd() : stringObj, CaseSensitive);
            }
            // Decimal values hash as they are, and each integral type below is first cast to
            // decimal, so int 5, long 5 and 5m produce one hash code.
            if (obj is decimal decimalObj)
            {
                return decimalObj.GetHashCode();
            }
            if (obj is int intObj)
            {
                return ((decimal) intObj).GetHashCode();
            }
            if (obj is long longObj)
            {
                return((decimal)longObj).GetHashCode(); 
            }
            if (obj is short shortObj)
            {
                return ((decimal)shortObj).GetHashCode();
            }
            if (obj is ushort ushortObj)
            {
                return ((decimal)ushortObj).GetHashCode();
            }
            if (obj is uint uintObj)
            {
                return ((decimal)uintObj).GetHashCode();
            }
            if (obj is ulong ulongObj)
            {
                return ((decimal) ulongObj).GetHashCode();
            }
            if (obj is DateTime dateTimeObj)
            {
                // Local values are converted to UTC before their ticks are hashed; Utc and
                // Unspecified values use their ticks unchanged.
                var asUniversal = dateTimeObj.Kind == DateTimeKind.Local ? dateTimeObj.ToUniversalTime() : dateTimeObj;

                return asUniversal.Ticks.GetHashCode();
            }
            if (obj is byte[] byteArrayObj)
            {
                // Byte arrays hash by length, in line with Compare ordering them by length alone.
                return byteArrayObj.LongLength.GetHashCode();
            }

            // As a Guid cannot be converted to a shorter, we don't need to convert at all.
            // That would result into a Data::Conversion exception.
            if (!DataUtility.IsNumericType(_state, _, obj.GetType()))
            {
                // Types that are not numeric, such as Guid, bool or TimeSpan, use their own hash
                // code.
                return obj.GetHashCode();
            }

            // Any other numeric type, such as double, float or byte, is converted to decimal
            // before hashing.
            return DataUtility.ConvertToDecimal(_state, _, obj).GetHashCode();
        }

        /// <summary>
        /// Each variant has its own lock, so creating one never waits on the other.
        /// </summary>
        private static readonly object caseSensitiveLock = new();

        private static readonly object caseInsensitiveLock = new();

        /// <summary>
        /// Created on first access; it stays null until CaseSensitiveVariant is read.
        /// </summary>
        private static GenericDataComparer _caseSensitiveVariant = null;

        public static GenericDataComparer CaseSensitiveVariant
        {
            get
            {
                // Double-checked creation: the unlocked test skips locking once the instance
                // exists, and the ??= inside the lock ensures that only one instance is stored
                // when two threads pass the outer test together.
                if (_caseSensitiveVariant == null)
                {
                    lock (caseSensitiveLock)
                    {
                        _caseSensitiveVariant ??= new GenericDataComparer(true);
                    }
                }

                return _caseSensitiveVariant;
            }
        }

        /// <summary>
        /// Created on first access; it stays null until CaseInsensitiveVariant is read.
        /// </summary>
        private static GenericDataComparer _caseInsensitiveVariant = null;

        public static GenericDataComparer CaseInsensitiveVariant
        {
            get
            {
                // Same double-checked pattern as the case-sensitive variant, using its own lock.
                if (_caseInsensitiveVariant == null)
                {
                    lock (caseInsensitiveLock)
                    {
                        _caseInsensitiveVariant ??= new GenericDataComparer(false);
                    }
                }

                return _caseInsensitiveVariant;
            }
        }

        /// <summary>
        /// Maps the flag to one of the two shared instances, so repeated calls with the same flag
        /// return the same object.
        /// </summary>
        public static GenericDataComparer GetComparer(bool stringComparisonIsCaseSensitive)
        {
            return stringComparisonIsCaseSensitive ? CaseSensitiveVariant : CaseInsensitiveVariant;
        }
    }
}
