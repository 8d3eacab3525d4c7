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
  public override IEnumerable<ISparseArray> GetReadOnlyDataWithScalarUnobtainableFunctionParameters(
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
      if (!DataDictionaryProvider.ShouldFetchProviderData(owner, executionOptions, allowAccessToOsProperties, dataProvider.Name))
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
  public override IEnumerable<ISparseArray> GetReadOnlyDataWithScalarSqlLocks(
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
      , double PctDone
      , DateTime StartDate
      , DateTime? CompleteDate
      , string LastErrorText) in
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
  public override IEnumerable<ISparseArray> GetReadOnlyDataWithScalarSqlSessionsLocks(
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

  /// <summary>
  /// Returns the arguments for the possible parameters of a pseudo-table-valued function.
  /// </summary>
  /// <param name="owner">The owner.</param>
  /// <param name="executionOptions">The execution options.</param>
  /// <param name="objectDefinition">The object Definition.</param>
  /// <param name="sqlExecutionStep">The SQL execution step.</param>
  /// <param name="manager">The manager.</param>
  /// <param name="queryObject">The entity query object.</param>
  /// <param name="sparseArrayPool">SparseArrayPool used; or null</param>
  /// <returns>One row per parameter of a predefined package function.</returns>
  public override IEnumerable<ISparseArray> GetReadOnlyDataWithPredefinedPackageFunctionParameters(
    GlobalState                                                                     owner
  , ExecutionOptions                                                                executionOptions
  , ObjectDefinition                                                                objectDefinition
  , SqlExecutionStep?                                                               sqlExecutionStep
  , IProviderManager                                                                manager
  , QueryObject?                                                                    queryObject
  , SparseArrayPool?                                                                sparseArrayPool)
  {
    // Stays null when no query object is given, so the filter below is skipped and parameters of
    // every package in every active data container are returned.
    string? packageName = null;

    // Only the object name part of the table function is kept; the schema and any third part are
    // discarded, so the match below compares against the provider-prefixed package name alone.
    if (queryObject != null)
    {
      (_, packageName, _) = ObjectDefinition.ExtractSchemaAndObjectNameVerified(owner, executionOptions, queryObject.TableFunction);
    }

    // Fetched once, outside the container loop, and reused for every data container.
    Dictionary<string, PredefinedPackage> allPredefinedPackages = PredefinedPackageProvider.GetAll();

    // Containers are visited in order of preference, so rows for the preferred container come
    // first.
    foreach (KeyValuePair<string, IDataProvider> kvp in manager.GetActiveDataContainersWithAliasSortedByPreference(owner, executionOptions, sqlExecutionStep))
    {
      IDataProvider dataProvider = kvp.Value;
      // The separator joins the container name and package name into a qualified object name, the
      // same form the package filter is compared against.
      string        prefix       = $"{dataProvider.Name}{Statement.ObjectSeparator}";

      foreach (PredefinedPackage predefinedPackage in allPredefinedPackages.Values)
      {
        // The package name is qualified with the data container name, so the same predefined
        // package yields separate rows for each active data container.
        string objectPackageName = $"{prefix}{predefinedPackage.Name}";

        // A package is skipped only when a filter is present and the composed name differs.
        // PSql.AreIdentical decides equality, rather than plain string comparison, so the filter
        // follows SQL identifier matching.
        if (packageName != null && !PSql.AreIdentical(objectPackageName, packageName))
        {
          continue;
        }

        foreach (PredefinedPackageFunction predefinedPackageFunction in predefinedPackage.PredefinedPackageFunctions)
        {
          int columnCount = 14;

          // Position of the parameter within its function. It restarts at zero for each function
          // and is reported one-based, so the first parameter shows as 1.
          int i = 0;

          foreach (TableFunctionParameter parameter in predefinedPackageFunction.Parameters)
          {
            yield return
              SparseArray.CreateWithPooling(
                owner
                , executionOptions
                , columnCount
                , sparseArrayPool
                , dataProvider.Name
                , prefix + predefinedPackage.Name
                , Statement.UnQuoteIfNecessary(predefinedPackageFunction.Name)
                , i + 1
                , parameter.Name
                , parameter.GetParameterTypeAsUserText(owner, executionOptions)
                , parameter.Value?.GetType()
                , parameter.IsMandatory
                , null
                , parameter.MinNumericValue
                , parameter.MaxNumericValue
                , parameter.MinVersion
                , parameter.MinStringLength
                , parameter.MaxStringLength
                , predefinedPackageFunction.IsDeterministic
                , parameter.Value == null ? null : Assistant.Stringify(owner, parameter.Value)
                , parameter.Description);

            // Incremented only after the row is yielded, so the reported position follows the
            // order of the Parameters enumeration.
            i++;
          }
        }
      }
    }
  }
}
