/*
 * Lazily builds row sequences for data dictionary tables: user messages from the customer service
 * client's latest batch, a fixed day-of-week table, the current user, and a pass that fills
 * per-provider-instance columns into existing rows. The first three methods create each row with
 * SparseArray.CreateWithPooling, giving a column count that matches the values passed.
 * GetRowsForDataDictionaryTable edits the rows it is given in place, caching column values per
 * provider instance GUID.
 */
namespace Draritix.Data;

using System;
using System.Collections.Generic;

using Draritix.Basics;

/// <summary>
/// Service provider which provides data dictionary information.
/// </summary>
public partial class DataDictionaryProvider
  : GenericServiceDataProvider
{
  /// <summary>
  /// Returns the latest user messages.
  /// </summary>
  private static IEnumerable<ISparseArray> UserMessages(GlobalState owner, ExecutionOptions executionOptions, SparseArrayPool sparseArrayPool)
  {
    // When LastUserMessages is null, the null-conditional gives null and the sequence yields no
    // rows.
    var userMessages = CustomerServiceClientUtility.LastUserMessages?.Messages;

    if (userMessages is not null)
    {
      foreach (var umsg in userMessages)
      {
        // The column count 13 matches the thirteen message values that follow, in this column
        // order.
        yield return
          SparseArray.CreateWithPooling(
            owner
              , executionOptions
              , 13
              , sparseArrayPool
              , umsg.Id
              , umsg.Label
              , umsg.Level
              , umsg.Fatal
              , umsg.InstantiatedUtc
              , umsg.MessageCode
              , umsg.Text
              , umsg.KindRequest
              , umsg.NaturalKey
              , umsg.MaxNumberOfShows
              , umsg.TimeBetweenShowsSec
              , umsg.Action1Text
              , umsg.Action1Url
            );
      }
    }
  }

  /// <summary>
  /// Gets the days-of-week, with their number and name.
  /// </summary>
  private static IEnumerable<ISparseArray> DaysOfWeek(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SparseArrayPool sparseArrayPool
    )
  {
    // Days run from 1 for Monday to 7 for Sunday, unlike .NET DayOfWeek, which has Sunday as 0.
    yield return SparseArray.CreateWithPooling(
            owner
            , executionOptions
            , 2
            , sparseArrayPool
            , 1, "Monday");
    
    yield return SparseArray.CreateWithPooling(
            owner
            , executionOptions
            , 2
            , sparseArrayPool
            , 2, "Tuesday");
    
    yield return SparseArray.CreateWithPooling(
            owner
            , executionOptions
            , 2
            , sparseArrayPool
            , 3, "Wednesday");
    
    yield return SparseArray.CreateWithPooling(
            owner
            , executionOptions
            , 2
            , sparseArrayPool
            , 4, "Thursday");
    
    yield return SparseArray.CreateWithPooling(
            owner
            , executionOptions
            , 2
            , sparseArrayPool
            , 5, "Friday");
    
    yield return SparseArray.CreateWithPooling(
            owner
            , executionOptions
            , 2
            , sparseArrayPool
            , 6, "Saturday");
    
    yield return SparseArray.CreateWithPooling(
            owner
            , executionOptions
            , 2
            , sparseArrayPool
            , 7, "Sunday");
  }

  /// <summary>
  /// Returns authenticated user information.
  /// </summary>
  private static IEnumerable<ISparseArray> Me(
      GlobalState owner,
      ExecutionOptions executionOptions,
      IProviderManager manager,
      SparseArrayPool sparseArrayPool
      )
  {
    // A null user still yields exactly one row, with all five columns null.
    var user = manager.GetApplicationUserInfo(owner, executionOptions);

    yield return
      SparseArray.CreateWithPooling(
        owner
        , executionOptions
        , 5
        , sparseArrayPool
        , user?.LogOnCode
        , user?.FullName
        , user?.LastLogonUtc
        , user?.EmailAddress
        , user?.Language
      );
  }

  private IEnumerable<ISparseArray> GetRowsForDataDictionaryTable(
    GlobalState owner,
    ExecutionOptions executionOptions,
    string tableName,
    DatabaseColumnDefinitionCollection fields,
    IEnumerable<ISparseArray> rows
  )
  {
    // Pairs each discretion column with its discretion type, resolved once up front rather than
    // per row.
    var queriableFields = new List<(DatabaseColumn, DiscretionType)>();

    // Stays null when the table has no PROVIDER_INSTANCE_UID column, and then every row passes
    // through unchanged.
    int? fieldUid = null;

    foreach (var fld in fields)
    {
      if (IsDiscretionColumn(tableName, fld.Name))
      {
        queriableFields.Add((fld, DiscretionUtility.GetType(owner, executionOptions, this, tableName, fld)));
      }
      else if (string.Equals(fld.Name, "PROVIDER_INSTANCE_UID", StringComparison.OrdinalIgnoreCase))
      {
        fieldUid = fld.Position;
      }
    }

    // Maps a provider instance to the (column position, value) pairs written into each of its
    // rows.
    var allCache =
      new Dictionary<Guid, List<(int, object?)>>();

    foreach (var row in rows)
    {
      // Rows whose instance cell does not hold a Guid, such as a null cell, are yielded untouched.
      if (fieldUid.HasValue
        && row[fieldUid.Value] is Guid providerInstanceUid)
      {
        // With 100 rows spread over 3 instances, GetCompanyColumns runs 3 times, not 100.
        if (!allCache.TryGetValue(providerInstanceUid, out var allCacheValue))
        {
          allCacheValue = GetCompanyColumns(owner, executionOptions, providerInstanceUid, queriableFields);
          allCache.Add(providerInstanceUid, allCacheValue);
        }

        foreach (var (i, value) in allCacheValue)
        {
          // Writes into the caller's row object itself, so every row of one instance gets the same
          // cached values.
          row[i] = value;
        }
      }

      // Being an iterator, each new enumeration reruns the loop with a fresh, empty cache.
      yield return row;
    }
  }
}
