using System;
using System.Collections.Generic;
using System.Linq;
using System.Numerics;

using Draritix.Basics;
using Draritix.Data;

namespace Draritix.Sql.V1;

/// <summary>
/// The aggregates of a group by over the values of the rows of a group: the product, the standard
/// deviation and the extremes of binary values. Null values are left out; a group without values
/// gives null.
/// </summary>
internal static class AggregationExtensions
{
    public static decimal? Product<T>(this IEnumerable<T> source, GlobalState owner, ExecutionOptions executionOptions, Func<T, decimal?> selector, bool distinct) => ProductOf(source.Select(selector), distinct);

    public static double? Product<T>(this IEnumerable<T> source, GlobalState owner, ExecutionOptions executionOptions, Func<T, double?> selector, bool distinct) => ProductOf(source.Select(selector), distinct);

    public static float? Product<T>(this IEnumerable<T> source, GlobalState owner, ExecutionOptions executionOptions, Func<T, float?> selector, bool distinct) => ProductOf(source.Select(selector), distinct);

    public static short? Product<T>(this IEnumerable<T> source, GlobalState owner, ExecutionOptions executionOptions, Func<T, short?> selector, bool distinct) => ProductOf(source.Select(selector), distinct);

    public static int? Product<T>(this IEnumerable<T> source, GlobalState owner, ExecutionOptions executionOptions, Func<T, int?> selector, bool distinct) => ProductOf(source.Select(selector), distinct);

    public static long? Product<T>(this IEnumerable<T> source, GlobalState owner, ExecutionOptions executionOptions, Func<T, long?> selector, bool distinct) => ProductOf(source.Select(selector), distinct);

    public static ushort? Product<T>(this IEnumerable<T> source, GlobalState owner, ExecutionOptions executionOptions, Func<T, ushort?> selector, bool distinct) => ProductOf(source.Select(selector), distinct);

    public static uint? Product<T>(this IEnumerable<T> source, GlobalState owner, ExecutionOptions executionOptions, Func<T, uint?> selector, bool distinct) => ProductOf(source.Select(selector), distinct);

    public static ulong? Product<T>(this IEnumerable<T> source, GlobalState owner, ExecutionOptions executionOptions, Func<T, ulong?> selector, bool distinct) => ProductOf(source.Select(selector), distinct);

    /// <summary>
    /// The product of the values that are not null; with <paramref name="distinct"/> each value
    /// counts once.
    /// </summary>
    private static TNumber? ProductOf<TNumber>(IEnumerable<TNumber?> values, bool distinct)
#if NETFRAMEWORK
        where TNumber : struct
#else
        where TNumber : struct, INumber<TNumber>
#endif
    {
        var present = values.Where(value => value.HasValue).Select(value => value!.Value);

        if (distinct)
        {
            present = present.Distinct();
        }

        TNumber? product = null;

        foreach (var value in present)
        {
#if NETFRAMEWORK
            product = product.HasValue ? Multiplication<TNumber>.Multiply(product.Value, value) : value;
#else
            product = product.HasValue ? product.Value * value : value;
#endif
        }

        return product;
    }

#if NETFRAMEWORK
    /// <summary>
    /// .NET Framework has no generic math: the multiplication of a number type, compiled once per type.
    /// </summary>
    private static class Multiplication<TNumber>
    {
        public static readonly Func<TNumber, TNumber, TNumber> Multiply = CompileMultiply();

        private static Func<TNumber, TNumber, TNumber> CompileMultiply()
        {
            var left = System.Linq.Expressions.Expression.Parameter(typeof(TNumber));
            var right = System.Linq.Expressions.Expression.Parameter(typeof(TNumber));

            return System.Linq.Expressions.Expression.Lambda<Func<TNumber, TNumber, TNumber>>(System.Linq.Expressions.Expression.Multiply(left, right), left, right).Compile();
        }
    }
#endif

    public static double? StandardDeviation<T>(this IEnumerable<T> source, Func<T, decimal?> selector, bool distinct) => source.Select(selector).StandardDeviation(distinct);

    public static double? StandardDeviation<T>(this IEnumerable<T> source, Func<T, double?> selector, bool distinct) => StandardDeviationOf(source.Select(selector), distinct);

    public static double? StandardDeviation<T>(this IEnumerable<T> source, Func<T, float?> selector, bool distinct) => StandardDeviationOf(source.Select(value => (double?)selector(value)), distinct);

    public static double? StandardDeviation<T>(this IEnumerable<T> source, Func<T, int?> selector, bool distinct) => StandardDeviationOf(source.Select(value => (double?)selector(value)), distinct);

    public static double? StandardDeviation<T>(this IEnumerable<T> source, Func<T, long?> selector, bool distinct) => StandardDeviationOf(source.Select(value => (double?)selector(value)), distinct);

    public static double? StandardDeviation<T>(this IEnumerable<T> source, Func<T, short?> selector, bool distinct) => StandardDeviationOf(source.Select(value => (double?)selector(value)), distinct);

    public static double? StandardDeviation(this IEnumerable<decimal?> values, bool distinct) => StandardDeviationOf(values.Select(value => (double?)value), distinct);

    /// <summary>
    /// The standard deviation of a sample of the values that are not null: null for fewer than
    /// two values. With <paramref name="distinct"/> each value counts once.
    /// </summary>
    private static double? StandardDeviationOf(IEnumerable<double?> values, bool distinct)
    {
        var present = values.Where(value => value.HasValue).Select(value => value!.Value);

        if (distinct)
        {
            present = present.Distinct();
        }

        var list = present.ToList();

        if (list.Count < 2)
        {
            return null;
        }

        var mean = list.Average();

        return Math.Sqrt(list.Sum(value => (value - mean) * (value - mean)) / (list.Count - 1));
    }

    /// <summary>
    /// The lowest binary value, compared byte by byte without sign; null when there is none.
    /// </summary>
    public static byte[] Min2(this IEnumerable<byte[]> values) => Extreme(values, false);

    /// <summary>
    /// The highest binary value, compared byte by byte without sign; null when there is none.
    /// </summary>
    public static byte[] Max2(this IEnumerable<byte[]> values) => Extreme(values, true);

    /// <summary>
    /// The order of two binary values, as <see cref="BinaryComparer.CompareUnsigned"/>.
    /// </summary>
    public static int Compare(this byte[] value, byte[] other) => BinaryComparer.CompareUnsigned(value, other);

    private static byte[] Extreme(IEnumerable<byte[]> values, bool highest)
    {
        byte[] selected = null;

        foreach (var value in values)
        {
            if (value != null && (selected == null || (highest ? value.Compare(selected) > 0 : value.Compare(selected) < 0)))
            {
                selected = value;
            }
        }

        return selected;
    }
}

/// <summary>
/// Orders binary values byte by byte, each byte without sign; a value that is a prefix of the other
/// comes first.
/// </summary>
internal static class BinaryComparer
{
    public static int CompareUnsigned(byte[] left, byte[] right)
    {
        if (ReferenceEquals(left, right))
        {
            return 0;
        }

        if (left == null)
        {
            return -1;
        }

        if (right == null)
        {
            return 1;
        }

        return left.AsSpan().SequenceCompareTo(right);
    }
}
