/*
 * Answers COUNT, MIN and MAX requests from per-file statistics kept in an index, without reading
 * any rows. Answer handles the requests in order. COUNT sums the recorded row counts, and MIN or
 * MAX goes to FindBound, which scans each file's statistics for the column, insists on one
 * consistent kind and keeps the extreme recorded text. ParseAndConvertBound then parses that text
 * by kind and converts it to the column's declared .NET type. Any refusal ends the whole call with
 * a null array and a reason, discarding answers already computed; ConvertBound exposes the same
 * parsing to the rest of the assembly.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

using Draritix.Basics;

namespace Draritix.Data.Providers.Swagger.File;

/// <summary>
/// Answers aggregates from the bounds recorded in the index: COUNT from the counts,
/// minimum and maximum from the bounds. Any other aggregate cannot be answered from
/// an index and is turned away rather than guessed.
/// </summary>
public static class FileIndexAggregates
{
  /// <summary>
  /// Computes the aggregates, one value for each of the aggregate requests in order.
  /// </summary>
  public static object?[] Answer(
    GlobalState owner,
    ExecutionOptions executionOptions,
    IReadOnlyList<FileIndexFileRecord> records,
    AggregateRequest[] aggregateRequests,
    DatabaseColumnDefinitionCollection fields,
    out string? refusalReason)
  {
    // A null reason marks success; on refusal the method returns null rather than a partial array,
    // so callers must check the reason.
    refusalReason = null;

    var answers = new object?[aggregateRequests.Length];

    for (var request = 0; request < aggregateRequests.Length; request++)
    {
      var aggregateRequest = aggregateRequests[request];

      switch (aggregateRequest.Function)
      {
        case AggregateFunction.Count:
        {
          if (aggregateRequest.Column is null)
          {
            // COUNT with no column sums Rows over every record, for example files of 10, 0 and 5
            // rows give 15 as a long; no records give 0.
            var total = 0L;
            foreach (var record in records)
            {
              total += record.Rows;
            }

            answers[request] = total;
          }
          else
          {
            // Each file adds its rows minus its nulls, for example 10 rows with 4 nulls adds 6; a
            // file with no statistics for the column adds nothing.
            var total = 0L;
            foreach (var record in records)
            {
              if (record.Columns is not null
                  && record.Columns.TryGetValue(aggregateRequest.Column.Name, out var statistics))
              {
                total += record.Rows - statistics.NullCount;
              }
            }

            answers[request] = total;
          }

          break;
        }
        case AggregateFunction.Max:
        case AggregateFunction.Min:
        {
          // Refused here because FindBound would otherwise throw on a missing column.
          if (aggregateRequest.Column is null)
          {
            refusalReason = "a smallest or largest value is asked for without naming a column";
            return null;
          }

          var answer = FindBound(owner, executionOptions, records, aggregateRequest, fields, out var refusal);
          // The refusal is checked instead of the answer, because a null answer is a legitimate
          // SQL NULL when no file records a bound.
          if (refusal is not null)
          {
            refusalReason = refusal;
            return null;
          }

          answers[request] = answer;
          break;
        }
        default:
        {
          // Any function other than COUNT, MIN and MAX refuses the whole request.
          refusalReason = $"the aggregate '{aggregateRequest.Function}' cannot be answered from an index which holds bounds and counts";
          return null;
        }
      }
    }

    return answers;
  }

  /// <summary>
  /// The smallest or the largest value of the column over all the indexed files. Every
  /// place where this cannot be said honestly - differing kinds, truncated bounds, a
  /// kind the provider declares no ordering for - is reported as a refusal.
  /// </summary>
  private static object? FindBound(
    GlobalState owner,
    ExecutionOptions executionOptions,
    IReadOnlyList<FileIndexFileRecord> records,
    AggregateRequest aggregateRequest,
    DatabaseColumnDefinitionCollection fields,
    out string? refusalReason)
  {
    refusalReason = null;

    var column =
      aggregateRequest.Column
      ?? throw new DraritixSystemException(owner, executionOptions, "itgensgr372", "Missing aggregate column.");

    string columnName = column.Name;

    FileIndexColumnKind kind = FileIndexColumnKind.Unknown;
    string? bound = null;

    foreach (var record in records)
    {
      // Files lacking statistics for the column, or recording an Unknown kind, are skipped and do
      // not fix the kind.
      if (record.Columns is null
          || !record.Columns.TryGetValue(columnName, out var statistics)
          || statistics.Kind == FileIndexColumnKind.Unknown)
      {
        continue;
      }

      if (statistics.Kind == FileIndexColumnKind.Other)
      {
        refusalReason = $"the column '{columnName}' holds values of more than one kind in '{record.File}', so the index describes no ordering for it";
        return null;
      }

      if (statistics.TextTruncated)
      {
        refusalReason = $"the bounds of '{columnName}' in '{record.File}' are truncated, so they are bounds rather than values";
        return null;
      }

      // The first file with a known kind fixes it; a later file of a different kind, for example
      // Integer after Decimal, makes the whole aggregate refuse.
      if (kind == FileIndexColumnKind.Unknown)
      {
        kind = statistics.Kind;
      }
      else if (kind != statistics.Kind)
      {
        refusalReason = $"the column '{columnName}' is of one kind in one file and of another in '{record.File}'";
        return null;
      }

      var candidate = aggregateRequest.Function == AggregateFunction.Min
                         ? statistics.Minimum
                         : statistics.Maximum;

      // A file can fix the kind yet record no bound; it then offers no candidate.
      if (candidate is null)
      {
        continue;
      }

      // The current best is replaced only on a strict comparison, so on ties the earlier file's
      // value stays.
      if (bound is null)
      {
        bound = candidate;
      }
      else if (aggregateRequest.Function == AggregateFunction.Min
                 ? FileIndexValue.Compare(kind, candidate, bound) < 0
                 : FileIndexValue.Compare(kind, candidate, bound) > 0)
      {
        bound = candidate;
      }
    }

    if (bound is null)
    {
      // Nothing answers: the result is SQL NULL.
      return null;
    }

    // Only the winning text is parsed and converted, so a malformed bound in a losing file is
    // never seen here.
    return ParseAndConvertBound(
      owner,
      executionOptions,
      kind,
      bound,
      fields.GetDatabaseColumnDefinitionByColumnNameUnsafe(owner, executionOptions, columnName, true),
      out refusalReason);
  }

  /// <summary>
  /// Parses a recorded value of a known kind, then converts it to the .NET type of the
  /// column.
  /// </summary>
  internal static object? ConvertBound(
    GlobalState owner,
    ExecutionOptions executionOptions,
    FileIndexColumnKind kind,
    string value,
    DatabaseColumn column,
    out string? refusalReason)
  {
    return ParseAndConvertBound(owner, executionOptions, kind, value, column, out refusalReason);
  }

  private static object? ParseAndConvertBound(
    GlobalState owner,
    ExecutionOptions executionOptions,
    FileIndexColumnKind kind,
    string value,
    DatabaseColumn column,
    out string? refusalReason)
  {
    refusalReason = null;

    object? parsed;
    switch (kind)
    {
      case FileIndexColumnKind.Text:
        // Text bounds are returned as recorded, with no parsing.
        parsed = value;
        break;
      case FileIndexColumnKind.Boolean:
        // Only the exact ordinal "true" gives true; anything else, including "True", gives false
        // without a refusal.
        parsed = string.Equals(value, "true", StringComparison.Ordinal);
        break;
      case FileIndexColumnKind.Integer:
      {
        // Parsed with the invariant culture into a long; text beyond the long range fails TryParse
        // and refuses.
        if (!long.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out var integer))
        {
          refusalReason = $"the index holds '{value}' where a whole number is expected";
          return null;
        }

        parsed = integer;
        break;
      }
      case FileIndexColumnKind.Decimal:
      {
        // NumberStyles.Any also accepts signs, thousands separators, exponents and currency
        // symbols in the invariant culture.
        if (!decimal.TryParse(value, NumberStyles.Any, CultureInfo.InvariantCulture, out var number))
        {
          refusalReason = $"the index holds '{value}' where a number is expected";
          return null;
        }

        parsed = number;
        break;
      }
      case FileIndexColumnKind.DateTime:
      {
        // Text without an offset is taken as UTC and text with an offset is shifted to UTC;
        // SpecifyKind then marks the result as Utc.
        if (!DateTime.TryParse(
              value,
              CultureInfo.InvariantCulture,
              DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal,
              out var moment))
        {
          refusalReason = $"the index holds '{value}' where a moment is expected";
          return null;
        }

        parsed = DateTime.SpecifyKind(moment, DateTimeKind.Utc);
        break;
      }
      default:
      {
        // Reached for Unknown or Other kinds, which can arrive through ConvertBound without the
        // checks FindBound makes.
        refusalReason = "the index describes no ordering for this column";
        return null;
      }
    }

    // A column without a declared type takes the parsed value as-is.
    if (string.IsNullOrEmpty(column?.DotnetDataType))
    {
      return parsed;
    }

    try
    {
      // Only format, cast and overflow failures become a refusal; any other exception from the
      // conversion propagates to the caller.
      return DataUtility.ConvertTo(
        owner,
        executionOptions,
        DotnetDataType.GetType(owner, executionOptions, column!.DotnetDataTypeChecked, false)!,
        parsed,
        null,
        false);
    }
    catch (Exception ex) when (ex is FormatException or InvalidCastException or OverflowException)
    {
      refusalReason = $"the value '{value}' of the index cannot be read as the type the column declares";
      return null;
    }
  }
}
