using System;
using System.Collections;
using System.Collections.Generic;
using Draritix.Basics;

namespace Draritix.Data.Providers.Swagger.File;

/* -------------------------------------------------------------------------
 * Pruning, on what the index records of a file
 *
 * A filter pushed to the source is checked against what the index recorded of the column in
 * the file, and a file which cannot hold any row the filter asks for is not parsed. A filter
 * the index cannot answer keeps its file.
------------------------------------------------------------------------- */

/// <summary>
/// Decides, from an index line, whether a file can hold any row a filter asks for.
/// </summary>
public static partial class FileIndexPruner
{
   /// <summary>
   /// The largest number of distinct values which the index keeps per column.
   /// </summary>
   public const int EXACT_VALUES_MAXIMUM = 4096;

   /// <summary>
   /// The largest number of characters, over the distinct values, which a column's values may
   /// hold together in the line.
   /// </summary>
   public const int EXACT_VALUES_TEXT_MAXIMUM = 65_536;

#region Private members

   /// <summary>
   /// Whether what the index holds of one column permits the filter; when not, why.
   /// </summary>
   static bool Permits(GlobalState owner, ExecutionOptions executionOptions, string fileColumn, FileIndexColumnStatistics statistics, FileIndexFileRecord file, SimpleFilter filter, out string? reason)
   {
      reason = null;

      /* A test on emptiness is decided on the number of empty values. */

      if (filter.CompareOperator == CompareOperator.IsNull)
      {
         // A null or unreadable value is taken as true, meaning the filter tests for emptiness.
         // False means the filter tests for a value being present.
         if (DataUtility.ConvertToBoolean(owner, executionOptions, filter.Value).GetValueOrDefault(true))
         {
            if (statistics.NullCount == 0)
            {
               reason = $"no record of the file has '{fileColumn}' empty";
               return false;
            }
         }
         else if (file.Rows > 0 && statistics.NullCount == file.Rows)
         {
            reason = $"every record of the file has '{fileColumn}' empty";
            return false;
         }

         return true;
      }

      /* What the index recorded nothing value-by-value of is not held against the filter. */

      if (statistics.Kind == FileIndexColumnKind.Unknown || statistics.Kind == FileIndexColumnKind.Other)
      {
         // With an unknown kind, a column that is empty in every row can still rule out any
         // comparison other than a test on emptiness.
         if (statistics.Kind == FileIndexColumnKind.Unknown && statistics.NullCount == file.Rows && file.Rows > 0)
         {
            reason = $"every record of the file has '{fileColumn}' empty";
            return false;
         }

         return true;
      }

      switch (filter.CompareOperator)
      {
         case CompareOperator.Equal:
         {
            var valueText = ValueText(owner, executionOptions, statistics.Kind, filter.Value);

            // A value that cannot be put in the column's kind keeps the file.
            if (valueText == null) return true;

            return HoldsValue(statistics, valueText, fileColumn, out reason);
         }

         case CompareOperator.In:
         {
            // A string is enumerable, so it is treated as a single value here rather than as a
            // list of characters.
            if (filter.Value is not IEnumerable values || filter.Value is string)
            {
               var valueText = ValueText(owner, executionOptions, statistics.Kind, filter.Value);

               return valueText == null || HoldsValue(statistics, valueText, fileColumn, out reason);
            }

            foreach (var value in values)
            {
               var valueText = ValueText(owner, executionOptions, statistics.Kind, value);
               // Any value that cannot be converted keeps the file, even when no other value in
               // the list matches.
               if (valueText == null) return true; /* One not read: keep the file rather than refuse what it held. */

               // One held value is enough to keep the file. The reasons from the single checks are
               // discarded for one summary reason.
               if (HoldsValue(statistics, valueText, fileColumn, out _)) return true;
            }

            reason = $"the file holds none of the values listed for '{fileColumn}'";

            return false;
         }

         case CompareOperator.GreaterThan:
         case CompareOperator.GreaterThanOrEqual:
         {
            var valueText = ValueText(owner, executionOptions, statistics.Kind, filter.Value);

            // With no recorded maximum, a lower bound cannot rule out the file.
            if (valueText == null || statistics.Maximum == null) return true;

            var comparison = FileIndexValue.Compare(statistics.Kind, statistics.Maximum, valueText);

            /* An equal maximum rules out a strict comparison only when the text was not
             * truncated. */

            if (   comparison < 0
                || (comparison == 0 && filter.CompareOperator == CompareOperator.GreaterThan && !statistics.TextTruncated))
            {
               reason = $"the largest '{fileColumn}' of the file is below what the filter asks for";
               return false;
            }

            return true;
         }

         case CompareOperator.LessThan:
         case CompareOperator.LessThanOrEqual:
         {
            var valueText = ValueText(owner, executionOptions, statistics.Kind, filter.Value);

            if (valueText == null || statistics.Minimum == null) return true;

            var comparison = FileIndexValue.Compare(statistics.Kind, statistics.Minimum, valueText);

            /* An equal minimum rules out a strict comparison only when the text was not
             * truncated. */

            if (   comparison > 0
                || (comparison == 0 && filter.CompareOperator == CompareOperator.LessThan && !statistics.TextTruncated))
            {
               reason = $"the smallest '{fileColumn}' of the file is above what the filter asks for";
               return false;
            }

            return true;
         }

         case CompareOperator.Like:
         {
            var prefix = GetPlainPrefixOfLike(filter.Value);
            // Only a pattern with a plain prefix, checked against a complete list of exact values,
            // can prune the file.
            if (prefix == null || !statistics.HasExactValues) return true;

            if (statistics.AnyValue(value => value != null && value.StartsWith(prefix, StringComparison.Ordinal)))
            {
               return true;
            }

            reason = $"no value of '{fileColumn}' in the file starts with what the pattern asks for";

            return false;
         }

         case CompareOperator.Between:
         {
            var low  = ValueText(owner, executionOptions, statistics.Kind, filter.Value);
            var high = ValueText(owner, executionOptions, statistics.Kind, filter.Value2);

            // If either bound cannot be converted, the file is kept.
            if (low == null || high == null) return true;

            /* Both bounds are inclusive. */

            if (statistics.Maximum != null && FileIndexValue.Compare(statistics.Kind, statistics.Maximum, low) < 0)
            {
               reason = $"every '{fileColumn}' of the file is below the range asked for";
               return false;
            }

            if (statistics.Minimum != null && FileIndexValue.Compare(statistics.Kind, statistics.Minimum, high) > 0)
            {
               reason = $"every '{fileColumn}' of the file is above the range asked for";
               return false;
            }

            return true;
         }

         // Other operators are not decided by the index, so the file is kept.
         default:
            return true;
      }
   }

#endregion
}
