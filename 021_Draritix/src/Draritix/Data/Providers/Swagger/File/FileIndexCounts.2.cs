using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Draritix.Basics;

namespace Draritix.Data.Providers.Swagger.File;

/* -------------------------------------------------------------------------
 * A statement which asks for counts answered from counts
 *
 * A statement which groups on at most one column read from the files, and which asks for no
 * more than counts and bounds, is answered from the index. Rows are never produced.
------------------------------------------------------------------------- */

/// <summary>
/// Answers a grouped statement from what the index records of the files: a table of counts rather than rows.
/// </summary>
public static partial class FileIndexCounts
{
#region Public members

   /// <summary>
   /// Gathers the rows a grouped statement would read, from the index alone, or refuses.
   /// </summary>
   /// <remarks>
   /// Grouping on more than one column read from the files refuses, as does an aggregate other
   /// than a count or a bound, and an aggregate on a column filled when a row is yielded.
   /// </remarks>
   /// <returns>The grouped rows, or <c>null</c> for why the index cannot answer.</returns>
   public static IReadOnlyList<object?[]>? AnswerGrouped(GlobalState owner, ExecutionOptions executionOptions,
      IReadOnlyList<(FileIndexFileRecord File, Func<string, object?>? RowValue)> files,
      Dictionary<string, List<SimpleFilter>> filtersPerColumnName,
      DatabaseColumn[] groupingColumns,
      Func<string, bool> isSourceColumn,
      AggregateRequest[] aggregateRequests,
      DatabaseColumnDefinitionCollection fields,
      long maximumGroups,
      out string? refusalReason)
   {
      // Cleared first so that a return of groups leaves no reason behind; every refusal below sets
      // it before returning null.
      refusalReason = null;

      /* -------------------------------------------------------------
       * At most one grouping column which is read from the files.
       * ------------------------------------------------------------- */

      string? groupingFileColumn = null;

      foreach (var groupingColumn in groupingColumns)
      {
         // A column filled as a row is yielded takes one value per file, so it splits no file's
         // counts and does not count toward the one column the index can group on.
         if (isSourceColumn(groupingColumn.Name)) continue; /* filled at the time a row is yielded; every row carries it */

         // A second column read from the files refuses, because the index keeps the distinct
         // values of each column separately and cannot say how two columns' values pair up.
         if (groupingFileColumn != null)
         {
            refusalReason = $"the statement groups on '{groupingFileColumn}' and on '{groupingColumn.Name}', and the index counts the values of one column per file";
            return null;
         }

         groupingFileColumn = groupingColumn.Name;
      }

      /* The aggregates must be what the index answers: counts and bounds. */

      foreach (var request in aggregateRequests)
      {
         if (   request.Function != AggregateFunction.Count
             && request.Function != AggregateFunction.Min
             && request.Function != AggregateFunction.Max
            )
         {
            refusalReason = $"the aggregate '{request}' needs the values themselves, where the index holds counts and bounds";
            return null;
         }

         // A count with no column passes here; only an aggregate on a column filled at yield time
         // is refused.
         if (request.Column        != null
             && isSourceColumn(request.Column.Name)
            )
         {
            refusalReason = $"'{request.Column.Name}' is filled when a row is yielded and not described by the index";
            return null;
         }
      }

      /* -------------------------------------------------------------
       * Per file: the records matching the filters, counted.
       * ------------------------------------------------------------- */

      var counts     = new Dictionary<string, CountGroup>(StringComparer.Ordinal);
      var countList  = new List<CountGroup>();

      /* The kind of the grouping column, as the files agree on. */

      var groupingKind = FileIndexColumnKind.Unknown;

      foreach (var (file, rowValue) in files)
      {
         // The refusal reason from one file is prefixed with the file's path below, so a failure
         // in any file refuses the whole statement.
         var counted = CountFile(owner, executionOptions, file, filtersPerColumnName, groupingFileColumn, out refusalReason, out _);
         if (counted == null)
         {
            refusalReason = $"'{file.File}': {refusalReason}";
            return null;
         }

         // A file with no matching records adds no group, so a grouping value found only in such
         // files never appears.
         if (counted.Matches == 0) continue; /* no matching records */

         // The kind is fixed by the first file that holds values and must then agree in every
         // later file. Files with no kept values take no part, so a file of only empty values
         // never conflicts.
         if (   groupingFileColumn != null
             && counted.Distinct   .Count > 0)
         {
            if (groupingKind == FileIndexColumnKind.Unknown)
            {
               groupingKind = counted.Kind;
            }
            else if (groupingKind != counted.Kind)
            {
               refusalReason = $"the column '{groupingFileColumn}' is of one kind in one file and of another in '{file.File}'";
               return null;
            }
         }

         /* Each value one group. Without a grouping column, the records are one group. */

         var portions = new List<(string? Value, long Records)>();

         if (groupingFileColumn == null)
         {
            portions.Add((null, counted.Matches));
         }
         else
         {
            foreach (var value in counted.Distinct)
            {
               portions.Add((value.Key, value.Value));
            }

            // Records beyond the values the index keeps fall into the empty-value group. For
            // example, 10 records of which 7 carry kept values add 3 records there, together with
            // any records that are truly empty.
            if (counted.DistinctOverflow > 0)
            {
               /* What was not kept as a value is counted under an empty value. */

               portions.Add((null, counted.DistinctOverflow));
            }
         }

         foreach (var (value, records) in portions)
         {
            // One portion of one file adds to at most one group. A column filled at yield time
            // takes the file's value, and the column read from the files takes the portion's
            // value.
            var groupKey = new object?[groupingColumns.Length];
            var keyText  = new System.Text.StringBuilder();

            for (var columnIndex = 0; columnIndex < groupingColumns.Length; columnIndex++)
            {
               object? part = isSourceColumn(groupingColumns[columnIndex].Name)
                                 ? rowValue?.Invoke(groupingColumns[columnIndex].Name)
                                 : value;

               groupKey[columnIndex] = part;

               // Each part begins with a marker for null or present and ends with a separator, so
               // null and an empty string give different keys. For example, null gives "\0\2" and
               // "" gives "\1\2".
               keyText.Append(part != null ? (char) 1 : (char) 0);
               keyText.Append(Convert.ToString(part, CultureInfo.InvariantCulture));
               keyText.Append((char) 2);
            }

            if (!counts.TryGetValue(keyText.ToString(), out var group))
            {
               // The limit applies only when a new group would be created, so portions joining
               // existing groups never refuse. More than maximumGroups distinct keys makes the
               // whole statement refuse rather than return a partial answer.
               if (countList.Count >= maximumGroups)
               {
                  refusalReason = $"the index holds more than the {maximumGroups:N0} groups which may be answered (group-by-pushdown-max-groups)";
                  return null;
               }

               group = new CountGroup(groupKey, aggregateRequests.Length);

               counts.Add(keyText.ToString(), group);
               countList.Add(group);
            }

            // Counts and bounds from each portion are merged into the group one portion at a time,
            // so a group that spans several files collects all of them.
            if (!AddToGroup(group, file, counted, value, records, groupingFileColumn, aggregateRequests, out refusalReason))
            {
               refusalReason = $"'{file.File}': {refusalReason}";
               return null;
            }
         }
      }

      /* -------------------------------------------------------------
       * Per group: the grouping values and the aggregates.
       * ------------------------------------------------------------- */

      var result = new List<object?[]>(countList.Count);

      foreach (var group in countList)
      {
         var resultKey = new object?[groupingColumns.Length + aggregateRequests.Length];

         /* A grouping value read from the files is held by the index as text, and converted to
          * the column's type. */

         for (var columnIndex = 0; columnIndex < groupingColumns.Length; columnIndex++)
         {
            object? part = group.Key[columnIndex];

            // Only text from a column read from the files is converted, using the single kind the
            // files agreed on. Values filled at yield time are left as they came.
            if (   part is           string recoveredText
                && !isSourceColumn(groupingColumns[columnIndex].Name)
               )
            {
               part = FileIndexAggregates.A(owner, executionOptions, groupingKind, recoveredText, fields.GetDatabaseColumnDefinitionByColumnNameUnsafe(owner, executionOptions, groupingColumns[columnIndex].Name, true), out refusalReason);
               // A text that cannot be converted refuses the whole answer, not only that group.
               if (refusalReason != null) return null;
            }

            resultKey[columnIndex] = part;
         }

         for (var aggregateIndex = 0; aggregateIndex < aggregateRequests.Length; aggregateIndex++)
         {
            AggregateRequest request = aggregateRequests[aggregateIndex];

            /* A count comes from the group's counts; a bound from the text the index holds. */

            if (request.Function == AggregateFunction.Count)
            {
               resultKey[groupingColumns.Length + aggregateIndex] = group.Count[aggregateIndex];
            }
            else
            {
               // A null text means no non-empty value reached this bound, and the bound is then
               // null.
               string? text = group.ValueTexts[aggregateIndex];

               if (text == null)
               {
                  resultKey[groupingColumns.Length + aggregateIndex] = null;
               }
               else
               {
                  // A bound with no column cannot be valid, because only Count may come without
                  // one.
                  var aggregateColumn = request.Column ?? throw new DraritixSystemException(owner, executionOptions, "itgensgr374", "Missing aggregate column.");

                  resultKey[groupingColumns.Length + aggregateIndex] = FileIndexAggregates.A(owner, executionOptions, group.ValueKinds[aggregateIndex], text, fields.GetDatabaseColumnDefinitionByColumnNameUnsafe(owner, executionOptions, aggregateColumn.Name, true), out refusalReason);
                  if (refusalReason != null) return null;
               }
            }
         }

         result.Add(resultKey);
      }

      refusalReason = null;
      return result;
   }

#endregion
}
