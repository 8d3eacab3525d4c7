using System.Collections.Generic;

using Draritix.Basics;
using Draritix.Sql.V1;

namespace Draritix.Data;

/// <summary>
///   Dictionary for general information about the database.
/// </summary>
public partial class DataDictionaryProvider : GenericServiceDataProvider
{
  /// <summary>
  /// Returns the OAuth flow events of the active data containers.
  /// </summary>
  /// <param name="owner">The owner.</param>
  /// <param name="executionOptions">The execution options.</param>
  /// <param name="sqlExecutionStep">The SQL execution step.</param>
  /// <param name="manager">The manager.</param>
  /// <param name="sparseArrayPool">SparseArrayPool used.</param>
  /// <returns>One row per OAuth flow event.</returns>
  public IEnumerable<ISparseArray> GetReadOnlyDataWithScalarUnobtainableFunctionParameters(
    GlobalState                                                                     owner
  , ExecutionOptions                                                                executionOptions
  , SqlExecutionStep?                                                               sqlExecutionStep
  , IProviderManager                                                                manager
  , SparseArrayPool                                                                 sparseArrayPool)
  {
    // Rows follow the preference order of the active data containers; a container without events
    // contributes no rows.
    IEnumerable<KeyValuePair<string, IDataProvider>> providersInOrderOfPreference = manager.GetActiveDataContainersWithAliasSortedByPreference(owner, executionOptions, sqlExecutionStep);

    // Evaluated once and reused for every container, instead of being checked again in each
    // iteration.
    var allowAccessToOsProperties = LicenseUtility.AllowAccessToOsProperties(owner, executionOptions);

    foreach (KeyValuePair<string, IDataProvider> kvp in providersInOrderOfPreference)
    {
      IDataProvider dataProvider = kvp.Value;

      // Containers that may not be exposed under the current license and OS-property access are
      // skipped entirely, so none of their events appear.
      if (!DataDictionaryProvider.RestrictOsQueries(owner, executionOptions, allowAccessToOsProperties, dataProvider.Name))
      {
        continue;
      }

      foreach (OAuthFlowEvent entry in dataProvider.OAuthFlowEvents)
      {
        // The column count passed here must equal the number of values that follow: sixteen event
        // fields, from Id through TokenExpiryDateUtc.
        yield return
          SparseArray.CreateWithPooling(
            owner
            , executionOptions
            , 16
            , sparseArrayPool
            , entry.Id
            , entry.Uid
            , entry.OccurrenceUtc
            , entry.MessageCode
            , entry.Description
            , entry.EventUrl
            , entry.AnonymizedAccessToken
            , entry.AnonymizedRefreshToken
            , entry.ClientId
            , entry.AnonymizedClientSecret
            , entry.AnonymizedAuthorizationCode
            , entry.ProviderName
            , entry.DataContainerAlias
            , entry.DataContainerId
            , entry.ProviderInstanceUid
            , entry.TokenExpiryDateUtc);
      }
    }
  }

  /// <summary>
  /// Returns all atomic operations registered on session level.
  /// </summary>
  /// <param name="owner">The owner.</param>
  /// <param name="executionOptions">The execution options.</param>
  /// <param name="manager">The manager.</param>
  /// <param name="sparseArrayPool">SparseArrayPool used; or null</param>
  /// <returns>Available at this moment.</returns>
  public IEnumerable<ISparseArray> GetReadOnlyDataWithScalarSqlLocks(
    GlobalState           owner
    , ExecutionOptions    executionOptions
    , IProviderManager    manager
    , SparseArrayPool?    sparseArrayPool)
  {
    // The tuple order must match what PSqlSessionAtomicRegistry.GetAll yields, because the values
    // are forwarded by position into the row.
    foreach ((
      string provider
      , string sessionUid
      , decimal? sessionId
      , long? processId
      , long? rate
      , long size
      , long targetSize
      , (double PctDone
      , DateTime StartDate
      , DateTime? CompleteDate
      , string LastErrorText)) in
      PSqlSessionAtomicRegistry.GetAll(owner, executionOptions, manager))
    {
      // Eleven columns, one per tuple element, in the same order as the deconstruction above.
      yield return
        SparseArray.CreateWithPooling(
          owner
          , executionOptions
          , 11
          , sparseArrayPool
          , provider
          , sessionUid
          , sessionId
          , processId
          , rate
          , size
          , targetSize
          , PctDone
          , StartDate
          , CompleteDate
          , LastErrorText);
    }
  }

  /// <summary>
  /// Returns all available Sql Locks on session level.
  /// </summary>
  /// <param name="owner">The owner.</param>
  /// <param name="executionOptions">The execution options.</param>
  /// <param name="manager">The manager.</param>
  /// <param name="sparseArrayPool">SparseArrayPool used; or null</param>
  /// <returns>Available at this moment.</returns>
  public IEnumerable<ISparseArray> GetReadOnlyDataWithScalarSqlSessionsLocks(
    GlobalState           owner
    , ExecutionOptions    executionOptions
    , IProviderManager    manager
    , SparseArrayPool?    sparseArrayPool)
  {
    // Deconstructed by position from the lock registry; reordering these names would silently
    // shift columns in the result.
    foreach ((
      string resource
      , string lockedBySessionUid
      , int lockedBySessionId
      , int lockedByProcessId
      , DateTime? LockTimestampUtc
      , DateTime? HeartBeatTimestampUtc
      , DateTime? PlannedReleaseTimestampUtc
      , DateTime? ActualReleaseTimestampUtc) in
      PSqlSessionLockRegistry.GetAllLocks(owner, executionOptions, manager))
    {
      // Eight columns, one per lock tuple element. The timestamps stay nullable, so an unreleased
      // lock yields an empty ActualReleaseTimestampUtc.
      yield return
        SparseArray.CreateWithPooling(
          owner
          , executionOptions
          , 8
          , sparseArrayPool
          , resource
          , lockedBySessionUid
          , lockedBySessionId
          , lockedByProcessId
          , LockTimestampUtc
          , HeartBeatTimestampUtc
          , PlannedReleaseTimestampUtc
          , ActualReleaseTimestampUtc);
    }
  }

}
