/*
 * Answers SQL fetches for a fixed set of tables by mapping each schema and table name to a method
 * that yields rows, and wraps those rows in a result set with one partition. Any object that is
 * not found, or any schema or table name not matched, goes to the base HTTP provider fetch
 * instead. The partition properties and GetPartitionsUncached agree with that single-partition
 * model: partitions are reported as unsupported, and no partition list is built. The accessor
 * pairs expose the directory, extension, name pattern and URL settings as text. Setters split list
 * text before storing it. The authentication table turns each cached collection's authentication
 * blocks into one row per attribute.
 */
using Draritix.Data.Providers.Http;
using Draritix.Data.Providers.OData;
namespace Draritix.Data.Providers.Postman;

public partial class PostmanProvider : HttpBasedProvider
{
  /// <summary>
  /// The date at which the driver was created.
  /// </summary>
  private static readonly DateTime DRIVER_CREATED_ON = new DateTime(2024, 10, 9);

  /// <summary>
  /// The date on which the driver was last reviewed in depth.
  /// </summary>
  private static readonly DateTime DRIVER_LAST_FULL_REVIEW_ON = new DateTime(2024, 10, 9);

  /// <summary>
  /// The date on which the driver was last discretion reviewed.
  /// </summary>
  private static readonly DateTime DRIVER_LAST_DISCRETION_REVIEW_ON = new DateTime(2026, 12, 5);

  #region PropertiesGeneral

  /// <summary>
  /// The directories to search for files.
  /// </summary>
  private string GetSourceDirectories(
   GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep
  )
  {
    // Returns the stored directory text as it is. The three context parameters are unused here;
    // they only fit the accessor signature shared with the setter.
    return DirectoriesText;
  }

  /// <summary>
  /// Store the directories.
  /// </summary>
  /// <param name="owner">global state</param>
  /// <param name="executionOptions">execution options</param>
  /// <param name="sqlExecutionStep">execution step</param>
  /// <param name="value">new value</param>
  private void SetSourceDirectories(
    GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string value
  )
  {
    // The text is split into separate directories before it is stored, so a single string can name
    // several directories. The getter above reads DirectoriesText, not the split list.
    SetDirectories(owner, executionOptions, FileUtility.SplitDirectoryList(value));
  }

  /// <summary>
  /// The default file extension.
  /// </summary>
  private string GetExtensionFilter(
   GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep
  )
  {
    // Returns DefaultExtension and ignores every context argument. No setter is shown for this
    // value.
    return DefaultExtension;
  }

  /// <summary>
  /// The file name search pattern.
  /// </summary>
  private string GetNameSearchPattern(
   GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep
  )
  {
    // Reads FileNameSearchPattern, which is the same field the setter below writes.
    return FileNameSearchPattern;
  }

  /// <summary>
  /// Store the file name search pattern.
  /// </summary>
  private void SetNameSearchPattern(
   GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string value
  )
  {
    // Stores the value as given: no splitting, trimming or null check happens here, unlike the
    // directory and URL setters.
    FileNameSearchPattern = value;
  }

  /// <summary>
  /// The URLs.
  /// </summary>
  private string GetDirectoryFilter(
   GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep
  )
  {
    // Despite its name, this accessor returns the URL text, and the matching setter below writes
    // the URL list.
    return UrlsText;
  }

  /// <summary>
  /// Store the URLs.
  /// </summary>
  /// <param name="owner">global state</param>
  /// <param name="executionOptions">execution options</param>
  /// <param name="sqlExecutionStep">execution step</param>
  /// <param name="value">new value</param>
  private void SetDirectoryFilter(
    GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string value
  )
  {
    // Uses the directory-list splitter on URL text, so URLs are split by the same rules as
    // directories before SetUrls stores them.
    SetUrls(owner, executionOptions, FileUtility.SplitDirectoryList(value));
  }

  /// <summary>
  /// Routes a fetch to a row enumerator chosen by schema and table name. Each matched table returns
  /// Successful together with a result set. fetchSingle, fetchCountFirst, pagingSteps and
  /// fetchCount are only forwarded on the three fallback paths to the base implementation; the
  /// table branches do not read them.
  /// </summary>
  protected override (ActionResultStatus, YieldedResultSet) FetchYieldUnfilteredInternal(
    GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep,
    EntityFieldCollection entityFields, QueryObject queryObject, ParameterList parameters,
    bool fetchSingle, bool fetchCountFirst, int pagingSteps,
    bool fetchCount
  )
  {
    // Looks up the metadata for the requested entity by its fully qualified name. That definition
    // supplies the columns, the required-parameter rules and the schema and table names used by
    // the switch below.
    var objectDefinition =
        GetDataContainerMetadata(owner, executionOptions, sqlExecutionStep)
          .GetObjectDefinitionByName(owner, executionOptions, sqlExecutionStep, entityFields.GetFullQualifiedName(owner, executionOptions));

    // An entity this provider's metadata does not know is handed to the base fetch unchanged.
    if(objectDefinition == null)
    {
      return base.FetchYieldUnfilteredInternal(owner, executionOptions, sqlExecutionStep, entityFields,
              queryObject, parameters, fetchSingle, fetchCountFirst, pagingSteps, fetchCount);
    }

    // The column definitions come from the metadata, not from the enumerators. Every enumerator
    // must therefore yield values in this column order.
    var fields = objectDefinition.GetFields(owner, executionOptions, sqlExecutionStep);

    // Validates required table parameters before any dispatch. It runs for every known object,
    // even one whose table name later falls through to the base fetch.
    GenericServiceDataProvider.CheckRequiredTableParameter(owner, executionOptions, objectDefinition, parameters);

    var schemaName = objectDefinition.SchemaName;
    var tableName  = objectDefinition.TableName;

    // Only the "Postman" schema is handled locally. Any other schema falls out of the switch to
    // the final base call.
    switch (schemaName)
    {
      case "Postman":
        {
          // Each case passes the same six arguments to its own enumerator and wraps the result
          // with CreateResultSet. Adding a table means adding a case here with a matching metadata
          // definition.
          switch (tableName)
          {
            case "Collections":
              {
                return
                  (ActionResultStatus.Successful, CreateResultSet(
                    owner, executionOptions, fields,
                    EnumerateCollections(owner, executionOptions, sqlExecutionStep, entityFields, queryObject, parameters)));
              }

            // The collection-level authentication table. Each row holds the authentication name,
            // the attribute key, the attribute value and the collection key; see
            // EnumerateAuthSparseArrays.
            case "AuthProperties":
              {
                return
                  (ActionResultStatus.Successful, CreateResultSet(
                    owner, executionOptions, fields,
                    EnumerateAuthSparseArrays(owner, executionOptions, sqlExecutionStep, entityFields, queryObject, parameters)));
              }


            case "Variables":
              {
                return
                  (ActionResultStatus.Successful, CreateResultSet(
                    owner, executionOptions, fields,
                    GetSparseArrays(owner, executionOptions, sqlExecutionStep, entityFields, queryObject, parameters)));
              }

            case "ProtocolProfileBehaviors":
              {
                return
                  (ActionResultStatus.Successful, CreateResultSet(
                    owner, executionOptions, fields,
                    GetProtocolProperties(owner, executionOptions, sqlExecutionStep, entityFields, queryObject, parameters)));
              }

            case "Events":
              {
                return
                  (ActionResultStatus.Successful, CreateResultSet(
                    owner, executionOptions, fields,
                    EnumerateEvents(owner, executionOptions, sqlExecutionStep, entityFields, queryObject, parameters)));
              }

            case "EventExecs":
              {
                return
                  (ActionResultStatus.Successful, CreateResultSet(
                    owner, executionOptions, fields,
                    EnumerateScriptExecLines(owner, executionOptions, sqlExecutionStep, entityFields, queryObject, parameters)));
              }

            case "ItemGroups":
              {
                return
                  (ActionResultStatus.Successful, CreateResultSet(
                    owner, executionOptions, fields,
                    GetItemGroupRows(owner, executionOptions, sqlExecutionStep, entityFields, queryObject, parameters)));
              }

            case "ItemGroupAuthProperties":
              {
                return
                  (ActionResultStatus.Successful, CreateResultSet(
                    owner, executionOptions, fields,
                    EnumerateAuthRows(owner, executionOptions, sqlExecutionStep, entityFields, queryObject, parameters)));
              }

            case "ItemGroupVariables":
              {
                return
                  (ActionResultStatus.Successful, CreateResultSet(
                    owner, executionOptions, fields,
                    GetVariableRows(owner, executionOptions, sqlExecutionStep, entityFields, queryObject, parameters)));
              }

            case "ItemGroupProtocolProfileBehaviors":
              {
                return
                  (ActionResultStatus.Successful, CreateResultSet(
                    owner, executionOptions, fields, EnumerateProtocolBehaviors(
                      owner, executionOptions, sqlExecutionStep, entityFields, queryObject, parameters
                    )
                  ));
              }

            case "ItemGroupEvents":
              {
                return
                  (ActionResultStatus.Successful, CreateResultSet(
                    owner, executionOptions, fields,
                    EnumerateItemGroupEvents(owner, executionOptions, sqlExecutionStep, entityFields, queryObject, parameters)));
              }

            case "ItemGroupEventExecs":
              {
                return
                  (ActionResultStatus.Successful, CreateResultSet(
                    owner, executionOptions, fields, EnumerateScriptExecutions(
                      owner, executionOptions, sqlExecutionStep, entityFields, queryObject, parameters
                    )
                  ));
              }

            case "Items":
              {
                return
                  (ActionResultStatus.Successful, CreateResultSet(
                    owner, executionOptions, fields,
                    GetRequestRows(owner, executionOptions, sqlExecutionStep, entityFields, queryObject, parameters)));
              }

            case "ItemVariables":
              {
                return
                  (ActionResultStatus.Successful, CreateResultSet(
                    owner, executionOptions, fields,
                    GetItemVariableRows(owner, executionOptions, sqlExecutionStep, entityFields, queryObject, parameters)));
              }

            case "ItemProtocolProfileBehaviors":
              {
                return
                  (ActionResultStatus.Successful, CreateResultSet(
                    owner, executionOptions, fields, GetProtocolBehaviorRows(
                      owner, executionOptions, sqlExecutionStep, entityFields, queryObject, parameters
                    )
                  ));
              }

            case "ItemEvents":
              {
                return
                  (ActionResultStatus.Successful, CreateResultSet(
                    owner, executionOptions, fields,
                    EnumerateEventRows(owner, executionOptions, sqlExecutionStep, entityFields, queryObject, parameters)));
              }

            case "ItemEventExecs":
              {
                return
                  (ActionResultStatus.Successful, CreateResultSet(
                    owner, executionOptions, fields, EnumerateScriptRows(
                      owner, executionOptions, sqlExecutionStep, entityFields, queryObject, parameters
                    )
                  ));
              }

            case "RequestAuthProperties":
              {
                return
                  (ActionResultStatus.Successful, CreateResultSet(
                    owner, executionOptions, fields,
                    AuthAttributeRows(owner, executionOptions, sqlExecutionStep, entityFields, queryObject, parameters)));
              }

            case "RequestCertificateMatches":
              {
                return
                  (ActionResultStatus.Successful, CreateResultSet(
                    owner, executionOptions, fields, CertificateMatchRows(
                      owner, executionOptions, sqlExecutionStep, entityFields, queryObject, parameters
                    )
                  ));
              }

            case "RequestHeaders":
              {
                return
                  (ActionResultStatus.Successful, CreateResultSet(
                    owner, executionOptions, fields,
                    HeaderRows(owner, executionOptions, sqlExecutionStep, entityFields, queryObject, parameters)));
              }

            // These three cases use named constants rather than literals, and C# requires them to
            // be compile-time constants to be used as case labels.
            case ResponsesTableName:
              {
                return
                  (ActionResultStatus.Successful, CreateResultSet(
                    owner, executionOptions, fields,
                    GetResponseRows(owner, executionOptions, sqlExecutionStep, entityFields, queryObject, parameters)));
              }

            case ResponseHeadersTableName:
              {
                return
                  (ActionResultStatus.Successful, CreateResultSet(
                    owner, executionOptions, fields,
                    GetHeaderRows(owner, executionOptions, sqlExecutionStep, entityFields, queryObject, parameters)));
              }

            case ResponseCookiesTableName:
              {
                return
                  (ActionResultStatus.Successful, CreateResultSet(
                    owner, executionOptions, fields,
                    GetCookieRows(owner, executionOptions, sqlExecutionStep, entityFields, queryObject, parameters)));
              }
          } 

          // A table name inside the handled schema that matches no case is passed to the base
          // fetch with all the original arguments.
          return base.FetchYieldUnfilteredInternal(owner, executionOptions, sqlExecutionStep, entityFields,
              queryObject, parameters, fetchSingle, fetchCountFirst, pagingSteps, fetchCount);
        }
    }

    // Reached when the schema name matches no case.
    return base.FetchYieldUnfilteredInternal(owner, executionOptions, sqlExecutionStep, entityFields,
              queryObject, parameters, fetchSingle, fetchCountFirst, pagingSteps, fetchCount);
  }

  /// <summary>
  /// Wraps a row sequence into a result set with exactly one partition. The sequence is handed over
  /// as an async enumerable and is not read here, so row production happens later, when the result
  /// set consumes it.
  /// </summary>
  private YieldedResultSet CreateResultSet(
    GlobalState owner, ExecutionOptions executionOptions, DatabaseColumnDefinitionCollection fields, IEnumerable<ISparseArray> cachedKeyValues
  )
  {
    // Only the total worker count is used; the second value of the tuple is discarded.
    var (maximumTotalWorkers, _) = GetMaximumNumberPartitionWorkers(owner, executionOptions);

    // Page size and worker limit come from the provider, so every table in this file shares the
    // same paging settings.
    var yieldedResultSet =
      new YieldedResultSet(owner, executionOptions, Manager, PageSize,
                           maximumTotalWorkers);
    yieldedResultSet.Fields
      = fields;

    // A single partition coded "DEFAULT" holds all rows, which matches SupportsPartitions
    // returning false.
    yieldedResultSet.Data
      = [new PartitionData(owner, executionOptions, DataContainerId, Abbreviation, "DEFAULT", this,
                           cachedKeyValues.ToAsyncEnumerable())];

    return yieldedResultSet;
  }


  #region PropertyIsDataModelStatic

  /// <summary>
  /// Return the data model is static.
  /// </summary>
  /// <returns>Is the data model static?</returns>
  public override bool IsDataModelStatic
  {
    // Always true: the table set is defined by the case labels and metadata, not discovered from
    // the data.
    get
    {
      return true;
    }
  }


  #region PropertySupportsPartitions

  /// <summary>
  /// Supports the provider partitions?
  /// </summary>
  public override bool SupportsPartitions
  {
    // With this false, CreateResultSet's single "DEFAULT" partition is the only partition a fetch
    // produces.
    get
    {
      return false;
    }
  }

  #endregion PropertySupportsPartitions

  #region PropertySupportsNoSelectedPartitions

  /// <summary>
  /// Supports the provider no selected partitions?
  /// </summary>
  public override bool SupportsNoSelectedPartitions
  {
    get
    {
      return false;
    }
  }

  #endregion PropertySupportsNoSelectedPartitions

  #region PropertySupportsMultipleSelectedPartitions

  /// <summary>
  /// Supports the provider multiple selected partitions?
  /// </summary>
  public override bool SupportsMultipleSelectedPartitions
  {
    get
    {
      return false;
    }
  }

  #endregion PropertySupportsMultipleSelectedPartitions
  #endregion

  #endregion

  #region IDatabaseContainer

  /// <summary>
  /// Reports success with a partition info whose last two arguments are null, without contacting
  /// any source, so no partition list is built for this provider.
  /// </summary>
  public override (ActionResultStatus, PartitionInfo) GetPartitionsUncached(
   GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, bool failWhenPartitionListNotAvailable
  )
  {
    return (ActionResultStatus.Successful, new PartitionInfo(owner, executionOptions, Manager, this, null, null));
  }

  #endregion

  #region DatabaseMetadata

  /// <summary>
  /// Error for a host fetch.
  /// </summary>
  /// <param name="owner">global state</param>
  /// <param name="executionOptions">execution options</param>
  /// <param name="sqlExecutionStep">execution step</param>
  /// <param name="htmlText">response text</param>
  /// <param name="objectDefinition">object definition</param>
  /// <param name="queryObject">query object</param>
  /// <param name="partitionCode">partition code</param>
  /// <param name="httpWebResponse">response from the host</param>
  /// <param name="parameters">query parameters</param>
  /// <param name="url">url called</param>
  /// <param name="occurredUtc">moment of occurrence</param>
  /// <returns>exception that may be thrown to cause the error</returns>
  public override ODataErrorProcessingInstructions GetErrorFromResponseContent(
   GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string htmlText, ObjectDefinition objectDefinition, QueryObject queryObject, string partitionCode, HttpWebResponsePayload httpWebResponse, ParameterList parameters, string url, DateTime occurredUtc)
  {
    // Returns null for every response, so this provider supplies no error-processing instructions
    // of its own from response text.
    return null;
  }

  #endregion
  #region IUriBasedProvider

  /// <summary>
  /// Added sample queries.
  /// </summary>
  /// <param name="owner">global state</param>
  /// <param name="executionOptions">execution options</param>
  /// <param name="sqlExecutionStep">execution step</param>
  /// <param name="productBasedLimit">optional limit to return rows based on a product constraint</param>
  /// <returns>sample table and column details</returns>
  public override IEnumerable<string> GetSampleSqlStatements(
    GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, long? productBasedLimit)
  {
    // The provider's own sample statement, for the Items table in the "Postman" schema, is yielded
    // before the base samples. Because this is an iterator, nothing is built until a caller
    // enumerates it.
    yield return
      ConstructSampleSqlStatement(
      owner, executionOptions, sqlExecutionStep, MainCatalog, "Postman", "Items", null, productBasedLimit,
      "{res:fenladex_pmn_sample_query_items}",
      "https://docs.example/2017R2/postman-data-model/webhelp/postman-connector-postman-projects.html");

    // Base samples follow the provider's sample, so the provider's sample always comes first in
    // the list.
    foreach (var sqlStatement in base.GetSampleSqlStatements(owner, executionOptions, sqlExecutionStep, productBasedLimit))
    {
      yield return sqlStatement;
    }
  }

  #endregion

  /// <summary>
  /// Enumerate the authentication attributes of all collections.
  /// </summary>
  /// <param name="owner">global state</param>
  /// <param name="executionOptions">execution options</param>
  /// <param name="sqlExecutionStep">execution step</param>
  /// <param name="entityFields">entity fields</param>
  /// <param name="queryObject">query object</param>
  /// <param name="parameters">query parameters</param>
  /// <returns>rows with authentication name, attribute key, attribute value and collection</returns>
  private IEnumerable<ISparseArray> EnumerateAuthSparseArrays(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep,
  EntityFieldCollection
  entityFields,
  QueryObject queryObject,
  ParameterList parameters)
  {
    // Runs before collectionCache is read. Because the method is an iterator, this call only
    // happens when the first row is requested, not when the result set is created.
    LoadCollections(owner, executionOptions, sqlExecutionStep);

    // Rows are created from this pool through CreateWithPooling, one array per attribute.
    var sparseArrayObjectPool = executionOptions.GetSparseArrayObjectPool();
    // Counts rows across all collections, not per collection, so cancellation checks see the
    // running total for the whole query.
    long rowCount             = 0;

    // The cache key becomes the row's collection column. The second and third tuple items are not
    // used by this table.
    foreach (KeyValuePair<string, (PostmanCollection, string, string)> postmanCollectionPair in collectionCache)
    {
      var collectionId   = postmanCollectionPair.Key;
      // A cache entry may hold a null collection; the null-conditional check below skips it
      // instead of throwing.
      var postmanCollection = postmanCollectionPair.Value.Item1;

      // Collections without authentication data produce no rows.
      if (postmanCollection?.Authentications != null)
      {
        // Yields eleven fixed pairs, one per authentication kind, even when a kind's list is null;
        // those nulls are filtered just below.
        var auths = PostmanProvider.GetAuthAttributeEntries(owner, executionOptions, postmanCollection.Authentications);

        foreach (var auth in auths)
        {
          var authName = auth.Item1;
          var attributes = auth.Item2;

          // Kinds that are absent from the collection have a null list and yield nothing. For
          // example, a collection with only a basic list of two attributes gives two rows, both
          // named "basic".
          if (attributes != null)
            foreach (var attribute in attributes)
            {
              // Column order is authentication name, attribute key, attribute value as a string,
              // then collection key. A null attribute value stays null instead of becoming empty
              // text.
              yield return
                SparseArray.CreateWithPooling(
                              owner, executionOptions, sparseArrayObjectPool
                            , new object[] { authName, attribute.Key, attribute.Value?.ToString(), collectionId });

              // The count is raised only after the consumer asks for the next row. After the
              // second row of the example above, the cancellation check sees a count of 2.
              rowCount++;
              CheckCancellationOnRowsRead(owner, executionOptions, rowCount);
            }
        }
      }
    }
  }

  /// <summary>
  /// Pairs each authentication kind name with its attribute list from the given Auth, in a fixed
  /// order of eleven entries from "apikey" to "oauth2". Null lists are returned as they are, so
  /// callers must skip them, as EnumerateAuthSparseArrays does. owner and executionOptions are not
  /// used. The argument must not be null, because every entry reads a member of it; the only caller
  /// shown checks this beforehand.
  /// </summary>
  private static IEnumerable<(string, AuthAttributeList)> GetAuthAttributeEntries(GlobalState owner, ExecutionOptions executionOptions, Auth a)
  {
    return
    [
      ("apikey", a.ApiKey),
        ("awsv4", a.AwsV4),
        ("basic", a.Basic),
        ("bearer", a.Bearer),
        ("digest", a.Digest),
        ("edgegrid", a.EdgeGrid),
        ("hawk", a.Hawk),
        ("noauth", a.NoAuth),
        ("ntlm", a.Ntlm),
        ("oauth1", a.OAuth1),
        ("oauth2", a.OAuth2)
    ];
  }
}
