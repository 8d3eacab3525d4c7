/*
 * Turns the authentication settings of the loaded Postman collections into flat rows, and lists
 * the item groups and items of collection descriptions whose base path matches a given one. It
 * also provides simple getter/setter pairs for schema directories, file name search pattern,
 * default extension and manifest location. Partitions are reported as unsupported, and a single
 * partition info is always returned. Error extraction from response content always yields null.
 */
using System;
using System.Collections.Generic;
using System.Net;
using Draritix.Basics;
using Draritix.Data.Providers.Http;
using Draritix.Data.Providers.OData;
using Draritix.Data.Providers.Postman.Model;

namespace Draritix.Data.Providers.Postman;

/// <summary>
/// Postman 'datanode' data provider.
/// Based upon the schema https://schema.postman.com/collection.json.
/// </summary>
#pragma warning disable CA1506 // Avoid excessive class coupling
public partial class PostmanProvider : HttpBasedProvider
{
  /// <summary>
  /// Yields one four-column row per authentication attribute: authentication type, attribute key,
  /// value as string and collection name. Because this is an iterator, nothing runs until
  /// enumeration starts.
  /// </summary>
  private IEnumerable<ISparseArray>
    GetAuthenticationAttributes(
      GlobalState owner
    , ExecutionOptions executionOptions
    , SqlExecutionStep sqlExecutionStep
    , EntityFieldCollection entityFields
    , QueryObject queryObject
    , ParameterList parameters)
  {
    // Must run before the loop reads _collections, so the dictionary is filled when it is walked.
    LoadCollections(owner, executionOptions, sqlExecutionStep);

    foreach (var collectionEntry in _collections)
    {
      var collectionName = collectionEntry.Key;
      // Only Item1 of the tuple value is used; it holds the parsed collection.
      var collection = collectionEntry.Value.Item1;

      // Collections that are null or have no authentication block contribute no rows.
      if (collection?.Authentications == null)
        continue;

      foreach (var (authenticationType, attributes) in AddAll(owner, executionOptions, collection.Authentications))
      {
        // AddAll also yields unset authentication kinds with a null list. For example, a
        // collection with only bearer configured produces rows for "bearer" alone.
        if (attributes == null)
          continue;

        foreach (var attribute in attributes)
        {
          ISparseArray row = new SparseArray();
          row.Add(authenticationType);
          row.Add(attribute.Key);
          // The null-conditional call leaves the value column null instead of throwing when an
          // attribute has no value.
          row.Add(attribute.Value?.ToString());
          row.Add(collectionName);

          yield return row;
        }
      }
    }
  }

  /// <summary>
  /// Pairs each of the eleven authentication kinds with its attribute list in a fixed order, so
  /// rows come out grouped in this order within each collection.
  /// </summary>
  private static IEnumerable<(string key, AuthAttributeList attributes)>
    AddAll(GlobalState owner, ExecutionOptions executionOptions, Auth auth)
  {
    yield return ("apikey", auth.ApiKey);
    yield return ("awsv4", auth.AwsV4);
    yield return ("basic", auth.Basic);
    yield return ("bearer", auth.Bearer);
    yield return ("digest", auth.Digest);
    yield return ("edgegrid", auth.EdgeGrid);
    yield return ("hawk", auth.Hawk);
    yield return ("noauth", auth.NoAuth);
    yield return ("ntlm", auth.Ntlm);
    yield return ("oauth1", auth.OAuth1);
    yield return ("oauth2", auth.OAuth2);
  }

#pragma warning restore CA1506 // Avoid excessive class coupling

  /// <inheritdoc />
  public override OData.ODataErrorProcessingInstructions
    GetErrorFromResponseContent(GlobalState owner, ExecutionOptions executionOptions,
      SqlExecutionStep sqlExecutionStep, string htmlText, ObjectDefinition objectDefinition, QueryObject queryObject,
      string partitionCode, HttpWebResponse httpWebResponse, ParameterList parameters, string url,
      DateTime occurredUtc) =>
    null;

  /// <inheritdoc />
  public override bool SupportsPartitions => false;

  /// <inheritdoc />
  public override bool SupportsNoSelectedPartitions => false;

  /// <inheritdoc />
  public override bool SupportsMultipleSelectedPartitions => false;

  /// <inheritdoc />
  public override bool IsDataModelStatic => true;

  /// <inheritdoc />
  protected override (ActionResultStatus status, PartitionInfo? output2) GetPartitionsUncached(GlobalState owner,
    ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, bool failWhenPartitionListNotAvailable) =>
    (ActionResultStatus.Succeeded, new PartitionInfo(owner, executionOptions, Manager, this));

  /// <inheritdoc />
  public override IEnumerable<string> GetSampleSqlStatements(GlobalState owner, ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep, long? productBasedLimit)
  {
    // Passes the base class samples through unchanged; no Postman-specific statements are added.
    foreach (var sampleSqlStatement in base.GetSampleSqlStatements(owner, executionOptions, sqlExecutionStep, productBasedLimit))
      yield return sampleSqlStatement;
  }

  private string GetSchemaDirectories(GlobalState _owner
          , ExecutionOptions executionOptions
          , SqlExecutionStep sqlExecutionStep)
  {
    return _schemaDirectories;
  }

  private void SetSchemaDirectories(GlobalState _owner
          , ExecutionOptions executionOptions
          , SqlExecutionStep sqlExecutionStep
          , string value)
  {
    // The text is split into a directory list and applied, not stored directly, so the getter
    // returns whatever the apply step keeps in _schemaDirectories.
    ApplySchemaDirectories(_owner, executionOptions, FileUtility.SplitDirectoryList(value));
  }

  private string GetDefaultExtension(GlobalState _owner
          , ExecutionOptions executionOptions
          , SqlExecutionStep sqlExecutionStep)
  {
    return DefaultExtension;
  }

  private string GetFileNameSearchPattern(GlobalState _owner
          , ExecutionOptions executionOptions
          , SqlExecutionStep sqlExecutionStep)
  {
    return FileNameSearchPattern;
  }

  private void SetFileNameSearchPattern(GlobalState _owner
          , ExecutionOptions executionOptions
          , SqlExecutionStep sqlExecutionStep
          , string value)
  {
    // Stored as given, without splitting or validation.
    FileNameSearchPattern = value;
  }

  private string GetManifestLocation(GlobalState _owner
          , ExecutionOptions executionOptions
          , SqlExecutionStep sqlExecutionStep)
  {
    return _manifestLocation;
  }

  private void SetManifestLocation(GlobalState _owner
          , ExecutionOptions executionOptions
          , SqlExecutionStep sqlExecutionStep
          , string value)
  {
    // Like the schema directories, the value is split into a list before being applied, so reading
    // it back depends on what the apply step stores.
    ApplyManifestLocations(_owner, executionOptions, FileUtility.SplitDirectoryList(value));
  }

  /// <summary>
  /// Walks every description, keeps roots that are PostmanCollection instances with items, and
  /// yields each group with a name made compatible.
  /// </summary>
  private IEnumerable<(string service, ItemGroup postmanCollectionGroup)>
    GetItemGroups(
      GlobalState owner
    , ExecutionOptions executionOptions
    , ItemsAndGroups itemsAndGroups
    , string basePath)
  {
    foreach
    (
      var (_, postmanCollection, _, _, postmanBasePath, _) in
      GetAllDescriptions(owner, executionOptions, null)
    )
      if (postmanCollection is PostmanCollection postmanRootCollection)
        if (postmanRootCollection.Items != null)
          foreach (var itemsAndGroupsEntry in postmanRootCollection.Items)
            if (itemsAndGroupsEntry.Groups?.Count > 0)
            {
              // Plain string equality, so a null basePath matches only descriptions whose base
              // path is also null.
              if (postmanBasePath == basePath)
              {
                foreach (var group in itemsAndGroupsEntry.Groups)
                  yield return (MakeCompatibleName(group.group.Name), group.group);
              }
            }
  }

  /// <summary>
  /// Mirrors GetItemGroups, but yields the single items of each entry instead of its groups.
  /// </summary>
  private IEnumerable<(string service, Item postmanCollectionItem)>
    GetItems(
      GlobalState owner
    , ExecutionOptions executionOptions
    , ItemsAndGroups itemsAndGroups
    , string basePath)
  {
    foreach
    (
      var (rootSucceeded, postmanCollection, _, _, postmanBasePath, _) in
      GetAllDescriptions(owner, executionOptions, null)
    )
      if (postmanCollection is PostmanCollection postmanRootCollection)
        if (postmanRootCollection.Items != null)
          foreach (var itemsAndGroupsEntry in postmanRootCollection.Items)
            if (itemsAndGroupsEntry.Items?.Count > 0)
            {
              // Entries from descriptions with another base path are skipped, so each caller sees
              // only the items of its own path.
              if (postmanBasePath == basePath)
              {
                foreach (var item in itemsAndGroupsEntry.Items)
                  yield return (MakeCompatibleName(item.item.Name), item.item);
              }
            }
  }
}
