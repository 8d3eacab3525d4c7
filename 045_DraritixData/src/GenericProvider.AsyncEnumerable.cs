using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading;
using Draritix.Basics;

namespace Draritix.Data;

/// <summary>
/// Provider base to enable SQL and derived languages to be processed.
/// </summary>
public abstract partial class GenericProvider
  : IDataProvider
  , DrabeDexProvider
  , IBasicProviderInfo
  , IDmlProvider
  , IPreemptiveLoadSource
{
  /// <summary>
  /// Passes the rows of the source through, raising an error when a row occurs twice.
  /// </summary>
  /// <param name="owner">Context for session, settings, environment and localization.</param>
  /// <param name="executionOptions">Runtime options controlling timeouts, logging behavior and optional result persistence.</param>
  /// <param name="tableName">Name of the table the rows belong to.</param>
  /// <param name="primaryKeyColumn">Primary key column used as fingerprint; when absent a hash of the row is used.</param>
  /// <param name="fields">Columns of the rows.</param>
  /// <param name="sourceAsyncEnumerable">Rows to check.</param>
  /// <param name="cancellationToken">Cancellation token.</param>
  public async IAsyncEnumerable<ISparseArray> GetAsyncEnumerable(
    GlobalState owner,
    ExecutionOptions executionOptions,
    string tableName,
    DatabaseColumn primaryKeyColumn,
    DatabaseColumnDefinitionCollection fields,
    IAsyncEnumerable<ISparseArray> sourceAsyncEnumerable,
    [EnumeratorCancellation] CancellationToken cancellationToken = default
  )
  {
    // Written before the first row is read, so the trace appears even when the source yields
    // nothing.
    DraritixTrace.WriteLine(
        owner
      , executionOptions
      , "Enforce row uniqueness by checking fingerprints of rows produced."
      , "itgengpr311"
      , LoggingLevel.Debug
      , tableName: tableName
      , dataSource: Name
      );

    // Fingerprints of every yielded row stay in memory until enumeration ends, so memory grows
    // with the number of distinct rows.
    var collectedFingerprints =
      new HashSet<string>(1000);

    int? primaryKeyPosition;

    // A column without a name counts as absent, so the whole-row hash is used instead.
    if (null != primaryKeyColumn && !string.IsNullOrEmpty(primaryKeyColumn.Name))
    {
      primaryKeyPosition =
        fields.GetPositionByColumnNameSafe(owner, executionOptions, primaryKeyColumn.Name);
    }
    else
    {
      primaryKeyPosition = null;
    }

    long rowSequence = 0;

    await
      foreach (var row in
        sourceAsyncEnumerable
          .WithCancellation(cancellationToken)
          .ConfigureAwait(false)
      )
    {
      string rowFingerprint;

      if (primaryKeyPosition.HasValue)
      {
        // With a primary key only that column is compared, so two rows that share a key but differ
        // elsewhere still count as duplicates.
        rowFingerprint =
          DataBasicUtility.ConvertToString(
            owner,
            executionOptions,
            row[primaryKeyPosition.Value]
          );
      }
      else
      {
        rowFingerprint =
          row.GetMd5(
            owner,
            executionOptions
          );
      }

      // Rows whose fingerprint is null or empty are never recorded or compared, so any number of
      // rows with an empty key pass through unchecked.
      if (!string.IsNullOrEmpty(rowFingerprint) && !collectedFingerprints.Add(rowFingerprint))
      {
        var rowAsString =
          row.MapToString(
              owner,
              executionOptions,
              fields, true, true
            );

        Exception causeStump;

        // A column that is present but has no name still selects the key-based message, although
        // the fingerprint then came from the row hash.
        if (null != primaryKeyColumn)
        {
          causeStump =
            new DraritixSqlException(
                owner,
                executionOptions,
                "itgengpr312",
                StringifyFormat.FormatSafe(((ITranslator)Basics.Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_gpr312_user_message_par2"), rowFingerprint, primaryKeyColumn.Name, tableName, rowAsString)
              );
        }
        else
        {
          causeStump =
            new DraritixSqlException(
                owner,
                executionOptions,
                "itgengpr313",
                StringifyFormat.FormatSafe(((ITranslator)Basics.Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_gpr313_user_message_par2"), tableName, rowAsString)
              );
        }

        // Extra details go into the exception data so callers can read the fingerprint, table, row
        // position and key name without parsing the message.
        causeStump
          .Data
          .AddOrKeepUntyped(owner, executionOptions, "draritix-enforce-row-uniqueness-md5", rowFingerprint, false);
        causeStump
          .Data
          .AddOrKeepUntyped(owner, executionOptions, "draritix-enforce-row-uniqueness-table", tableName, false);
        causeStump
          .Data
          .AddOrKeepUntyped(owner, executionOptions, "draritix-enforce-row-uniqueness-row", rowSequence, false);
        causeStump
          .Data
          .AddOrKeepUntyped(owner, executionOptions, "draritix-enforce-row-uniqueness-pk-name", primaryKeyColumn?.Name, false);

        throw causeStump;
      }

      // The counter rises only after the consumer resumes, so it holds the zero-based position of
      // the current row; on a duplicate it names the repeated row, e.g. 5 for the sixth row.
      yield return row;

      rowSequence++;
    }
  }
}
