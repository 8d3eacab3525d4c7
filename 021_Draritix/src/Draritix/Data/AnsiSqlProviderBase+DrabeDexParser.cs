/*
 * Reads the data source's reserved-word list through the ADO.NET "ReservedWords" schema collection
 * on a pooled native connection and returns it as a set that uses the provider's identifier
 * comparer. The work runs inside a session I/O scope, and a finally block logs one native call
 * with its timing, row count and either success or the captured exception. Each row is reduced to
 * its first column as a trimmed string, optionally split on spaces and tabs, and merged with an
 * optional caller-supplied base set. When the schema call yields no table, the base set is
 * returned unchanged, and it may be null.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Draritix.Basics;

namespace Draritix.Data
{
  public abstract partial class AnsiSqlProviderBase
  {
    /// <summary>
    /// Retrieves all reserved words at the data source.
    /// </summary>
    public HashSet<string>? GetReservedWords(
      GlobalState owner,
      ExecutionOptions executionOptions,
      SqlExecutionStep? sqlExecutionStep,
      HashSet<string>? baseList = null)
    {
      try
      {
        // Everything below runs inside the pooled-connection callback, and the callback's return
        // value becomes the method's result.
        return this.GetPooledConnection(owner, executionOptions, sqlExecutionStep, pooledConnection =>
        {
          var result = this.GetNativeDatabaseConnection(owner, executionOptions, sqlExecutionStep, pooledConnection);

          // Without a native connection there is no schema to query, so this fails before any
          // session I/O is opened or logged.
          if (result == null)
          {
            throw new DraritixSystemException(
              owner, executionOptions,
              "itgenape071",
              "Could not determine reserved words."
            );
          }

          long recordCount = 0;
          long requestSizeBytes = 0;
          long responseSizeBytes = 0;
          double roundTripMs = 0;
          var createSuccess = false;

          using var sessionIO = this.BeginSessionIO(
            owner, executionOptions, sqlExecutionStep,
            "READ",
            "ReservedWords", null, null,
            "Reserved words");

          {
            var tsStartedUtc = sessionIO.StartedUtc;

            // These start as failure values. They are cleared once GetSchema returns, or replaced
            // with the real exception in the catch, and the log in finally records whichever
            // values are current.
            string? exceptionDescription = "UNSET-AnsiSqlProviderBase",
              exceptionMessageCode = "itgenase450";

            try
            {
              var reservedWordsTable = result.GetSchema("ReservedWords");

              responseSizeBytes = 0;
              exceptionDescription = null;
              exceptionMessageCode = null;
              createSuccess = true;

              if (reservedWordsTable != null)
              {
                // recordCount counts schema rows, not words after splitting: a single row such as
                // "ADD ALL\tALTER" counts as 1 but yields three words.
                recordCount = reservedWordsTable.Rows.Count;

                // Theoretically some data sources may put two or more space separated words in the same row.
                //
                var newReservedWords = reservedWordsTable
                  .Rows
                  .Cast<DataRow>()
                  .Select(w => DataBasicUtility.ConvertToString(owner, executionOptions, w[0])?.TrimAllWhitespaces())
                  .WhereNotNullOrEmpty()
                  .ToArray();

                // Oracle puts all in one line with whitespace separation.
                //
                if (SplitReservedWordsOnWhiteSpace)
                {
                  // For example, "ADD ALL\tALTER" becomes ADD, ALL and ALTER, and runs of
                  // separators produce no empty entries; carriage returns and newlines are not
                  // treated as separators here.
                  newReservedWords = newReservedWords
                    .SelectMany(n => n.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries))
                    .ToArray();
                }
                else if (newReservedWords
                  .Where(n => n.Contains(" ") || n.Contains("\t") || n.Contains("\r") || n.Contains("\n"))
                  .ToArray()
                  .Any()
                )
                {
                  // Without splitting enabled, a word that still holds a space, tab, CR or LF
                  // cannot be used as an identifier, so the whole call fails instead of returning
                  // a partial set.
                  throw new DraritixSystemException(owner, executionOptions,
                    "itgenase116",
                    "Reserved words contain spaces.",
                    kindRequest: "Improve reserved words algorithm.");
                }

                // Rare that a set is passed so often not needed to add to existing.
                //
                if (baseList != null)
                {
                  // The merged set uses DataSourceIdentifierComparer, so a word present in both
                  // the base list and the new rows, or in forms that comparer treats as equal, is
                  // kept once.
                  return new HashSet<string>(
                    baseList.Concat(newReservedWords),
                    DataSourceIdentifierComparer);
                }

                // Set as provided.
                //

                return new HashSet<string>(
                  newReservedWords,
                  DataSourceIdentifierComparer);
              }

              // Keep set if none detected.
              //
              return baseList;
            }
            catch (Exception exception)
            {
              // The exception's text and message code, with the given code as fallback, replace
              // the pending values so the log in finally records the failure before the exception
              // is rethrown.
              exceptionDescription = exception.ToString();
              exceptionMessageCode = exception.GetMessageCode(owner, executionOptions, "itgenase272");

              this.AddProviderPropertiesToException(owner, executionOptions, sqlExecutionStep, null, exception);

              throw;
            }
            finally
            {
              var tsCompletedUtc = DateTime.UtcNow;
              var roundTripMsLocal = (tsCompletedUtc - tsStartedUtc).TotalMilliseconds;

              // roundTripMs starts at zero, so the logged value equals this single duration
              // measured from the session start.
              roundTripMs = roundTripMs + roundTripMsLocal;

              this.LogNativeCallAnsi(
                owner,
                executionOptions,
                sqlExecutionStep,
                null,
                "itgenase361",
                CallDirection.Outbound,
                "Reserved words",
                tsStartedUtc,
                tsCompletedUtc,
                roundTripMs,
                "Execute statement on database",
                null, null, null,
                null, null,
                null, null,
                null,
                $"{recordCount}",
                null,
                createSuccess,
                "SQL action",
                exceptionMessageCode,
                exceptionDescription,
                recordCount,
                responseSizeBytes,
                requestSizeBytes,
                false,
                null,
                null,
                sessionIO);
            }
          }
        });
      }
      catch
      {
        throw;
      }
    }
  }
}
