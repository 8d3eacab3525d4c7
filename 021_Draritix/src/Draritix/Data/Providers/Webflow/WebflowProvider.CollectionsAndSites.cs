using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.Json.Nodes;
using ArgumentAccess;
using Draritix.Basics;
using Draritix.Data.Providers.OData;

namespace Draritix.Data.Providers.Webflow;

/// <summary>
/// Provider for Webflow.
/// </summary>
public partial class WebflowProvider
  : JsonProviderFromHttpWithOAuthBase
{
/// <summary>
  /// Registers the CMS collections of all sites as tables, one for the staged items and one for the published items.
  /// </summary>
  /// <param name="owner"> Global state. </param>
  /// <param name="executionOptions"> Execution options. </param>
  /// <param name="sqlExecutionStep"> SQL execution step or <c>null</c> when not taking per step debug information into account. </param>
  /// <param name="metadata"> Metadata to change. </param>
  private void RegisterCollections(
    GlobalState       owner
  , ExecutionOptions  executionOptions
  , SqlExecutionStep? sqlExecutionStep
  , DataContainerMetadata
                      metadata
  )
  {
    if (AuthorizationNode is null)
    {
      return;
    }

    // The earlier collections are dropped, so a site or collection no longer listed does not keep
    // its entry.
    partitionStates.Clear();

    // Collections with the same slug on different sites share one table pair, matched ignoring
    // case. The node of the first site seen supplies the display name and fields, and the Headers
    // of each RequestOptions map site id to that site's collection id.
    var collectionsBySlug =
      new Dictionary<string, (RequestOptions Staged, RequestOptions Live, JsonNode Node)>(StringComparer.OrdinalIgnoreCase);

    foreach (var siteId in GetSiteIds(owner, executionOptions, sqlExecutionStep))
    {
      List<JsonNode> siteCollections;

      // One site whose collections cannot be read is logged and skipped, so the tables of the
      // other sites are still registered.
      try
      {
        siteCollections = GetCollections(owner, executionOptions, sqlExecutionStep, siteId);
      }
      catch (Exception ex)
      {
        DraritixTrace.WriteLine(
          owner
        , executionOptions
        , "The collections of site '" + siteId + "' could not be read and are left out: " + ex.Message
        , "itgenwfl314"
        , LoggingLevel.Warning
        , null
        , null
        , null
        , null
        , null
        , null
        , null
        , siteId
        );

        continue;
      }

      foreach (var collectionNode in siteCollections)
      {
        var slug = JsonHelper.Get(collectionNode, "slug");

        var collectionId = JsonHelper.Get(collectionNode, "id");

        if (!string.IsNullOrEmpty(slug) && !string.IsNullOrEmpty(collectionId))
        {
          if (!collectionsBySlug.TryGetValue(slug, out var entry))
          {
            // The second argument comes back as Authenticated, which picks the live items path and
            // the published-items description.
            entry = (new RequestOptions(slug, false), new RequestOptions(slug, true), collectionNode);

            collectionsBySlug[slug] = entry;
          }

          // When one site has two collections whose slugs differ only in case, the later one's id
          // wins for that site.
          entry.Staged.Headers[siteId] = collectionId;
          entry.Live.Headers[siteId] = collectionId;
        }
      }
    }

    var tableNames = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

    foreach (var (staged, live, collectionNode) in collectionsBySlug.Values)
    {
      var tableName = ToPascalCase(staged.Name);

      // Table names must be unique ignoring case. An empty or taken PascalCase name gets the first
      // 8 characters of the collection id appended, so "blog-posts" and "Blog_Posts" on different
      // slugs both give "BlogPosts" and the second one is suffixed.
      if (tableName.Length == 0 || !tableNames.Add(tableName))
      {
        tableName += TruncateId(JsonHelper.Get(collectionNode, "id"), 8);

        tableNames.Add(tableName);
      }

      RegisterCollectionTable(owner, executionOptions, sqlExecutionStep, metadata, staged, collectionNode, "Collections", tableName);

      RegisterCollectionTable(owner, executionOptions, sqlExecutionStep, metadata, live, collectionNode, "LiveCollections", tableName);
    }

    // The count is of slugs. Each slug registers two tables, one staged and one live.
    DraritixTrace.WriteLine(
      owner
    , executionOptions
    , $"Registered {collectionsBySlug.Count:N0} Webflow collection tables."
    , "itgenwfl315"
    , LoggingLevel.Debug
    );
  }

/// <summary>
  /// Gets the full definitions of the CMS collections of a site.
  /// </summary>
  /// <param name="owner"> Global state. </param>
  /// <param name="executionOptions"> Execution options. </param>
  /// <param name="sqlExecutionStep"> SQL execution step or <c>null</c> when not taking per step debug information into account. </param>
  /// <param name="siteId"> Site to get the collections of. </param>
  /// <returns> List of collection JSON objects. </returns>
  internal List<JsonNode> GetCollections(
    GlobalState       owner
  , ExecutionOptions  executionOptions
  , SqlExecutionStep? sqlExecutionStep
  , string            siteId
  )
  {
    var result = new List<JsonNode>();

    // The listing gives only summaries, so each collection is fetched again for its field
    // definitions. That is one request per collection, both cached. A failure propagates to the
    // caller, which skips the site.
    var collectionsResult =
      SendJsonRequest(
        owner, executionOptions, sqlExecutionStep
      , "GET", "/sites/" + EscapeSegment(siteId) + "/collections"
      , null, false, true, GetCacheSettings(owner, executionOptions)
      , null, null, null, "sites/collections"
      );

    foreach (var summary in JsonHelper.GetArray(collectionsResult, "collections"))
    {
      var collectionId = JsonHelper.Get(summary, "id");

      if (collectionId is not null)
      {
        var collection =
          SendJsonRequest(
            owner, executionOptions, sqlExecutionStep
          , "GET", "/collections/" + EscapeSegment(collectionId)
          , null, false, true, GetCacheSettings(owner, executionOptions)
          , null, null, null, "collections"
          );

        if (collection is not null)
        {
          result.Add(collection);
        }
      }
    }

    return result;
  }

/// <summary>
/// Adds the table of one CMS collection: the published items or the staged ones.
/// </summary>
/// <param name="owner"> Global state. </param>
/// <param name="executionOptions"> Execution options. </param>
/// <param name="sqlExecutionStep"> SQL execution step or <c>null</c> when not taking per step debug information into account. </param>
/// <param name="metadata"> Metadata to change. </param>
/// <param name="collection"> The collection read. </param>
/// <param name="collectionNode"> The collection JSON object. </param>
/// <param name="schemaName"> Name of the schema. </param>
/// <param name="tableName"> Name of the table. </param>
private void RegisterCollectionTable(
    GlobalState        owner
  , ExecutionOptions   executionOptions
  , SqlExecutionStep?  sqlExecutionStep
  , DataContainerMetadata
                       metadata
  , RequestOptions     collection
  , JsonNode           collectionNode
  , string             schemaName
  , string             tableName
  )
  {
    var collectionName =
      JsonHelper.Get(collectionNode, "displayName")
      ?? collection.Name
      ;

    // The collection id sits in the path only when exactly one site has this slug; with several
    // sites the id differs per site, so the {collection_id} placeholder stays. Every entry has at
    // least one header, so a count of zero does not occur.
    var publishedPath =
      collection.Headers.Count == 1
        ? "/collections/" + collection.Headers.Values.First() + "/items" + (collection.Authenticated ? "/live" : null)
        : collection.Authenticated
            ? "/collections/{collection_id}/items/live"
            : "/collections/{collection_id}/items";

    var itemsDefinition = AddOdataEntityLocked(
      owner
    , executionOptions
    , sqlExecutionStep
    , metadata
    , schemaName
    , tableName
    , collection
    , publishedPath
    , "id"
    , null
    , true
    , true
    , true
    , collection.Authenticated
        ? "The published items of the CMS collection " + collectionName +
          ", as visitors see them, with a column per field. A write here changes the public site " +
          "at once: an insert publishes a new item, an update publishes the change, a delete " +
          "unpublishes the item and keeps it staged."
        : "The staged items of the CMS collection " + collectionName + ", drafts included, with a " +
          "column per field. A write here does not change the public site until the items are " +
          "published, with the procedure publish_items of the package webflow or by publishing " +
          "the site. Primary locale only, unless filtered on cms_locale_id."
    , labelPlural: collectionName
    );

    // The standard item columns are added before the custom fields, and the set below starts from
    // StandardColumnNames, so a standard column always keeps its name and the colliding field is
    // renamed.
    AddItemFields(owner, executionOptions, sqlExecutionStep, itemsDefinition, collection.Authenticated);

    // Field names colliding with a column name already in use get a field id suffix.

    var fixedColumnNames = new HashSet<string>(
      StandardColumnNames
    , StringComparer.OrdinalIgnoreCase
    );

    foreach (var field in JsonHelper.GetArray(collectionNode, "fields"))
    {
      var fieldId = JsonHelper.Get(field, "id");

      var fieldSlug = JsonHelper.Get(field, "slug");

      if (fieldId is null || fieldSlug is null)
      {
        continue;
      }

      var fieldName = ToSnakeCase(fieldSlug);

      // An empty or taken name gets "_" and the first 8 characters of the field id in snake case.
      // For example, a taken "name" with field id "6f3a9c21e0" becomes "name_6f3a9c21", and an
      // empty name becomes "_6f3a9c21".
      if (fieldName.Length == 0 || fixedColumnNames.Contains(fieldName))
      {
        fieldName = fieldName + "_" + ToSnakeCase(TruncateId(fieldId, 8));
      }

      // A field without a type is treated as plain text. A missing isRequired means optional, and
      // a missing isEditable means editable.
      var fieldType = JsonHelper.Get(field, "type") ?? "PlainText";

      var column = new CollectionField(
        fieldId
      , fieldSlug
      , JsonHelper.Get(field, "displayName")
        ?? fieldSlug
      , fieldType
      , fieldName
      , JsonHelper.GetBoolean(field, "isRequired") ?? false
      , JsonHelper.GetBoolean(field, "isEditable") ?? true
      )
      {
        CollectionId     = JsonHelper.Get(field?["validations"], "collectionId")

      , IsInteger  = fieldType == "Number" &&
                           string.Equals(JsonHelper.Get(field?["validations"], "format"), "integer", StringComparison.Ordinal)
      };

      // Precision is set only for decimal number fields. An integer format or a missing precision
      // leaves it null. Format names match case-sensitively.
      column.Decimals =
        fieldType == "Number" &&
        string.Equals(JsonHelper.Get(field?["validations"], "format"), "decimal", StringComparison.Ordinal)
        ? JsonHelper.GetInt64(field?["validations"], "precision") is { } precision ? (int?)precision : null
        : null;

      column.AllowNegative =
        fieldType == "Number" ? JsonHelper.GetBoolean(field?["validations"], "allowNegative") ?? true : true;

      foreach (var option in JsonHelper.GetArray(field?["validations"], "options"))
      {
        var optionId   = JsonHelper.Get(option, "id");

        var optionName = JsonHelper.Get(option, "name");

        if (optionId is not null && optionName is not null)
        {
          // A repeated option id keeps the last name.
          column.OptionLabels[optionId] = optionName;
        }
      }

      collection.Items.Add(column);

      // One field can give several columns. Each name is reserved so a later field slug that
      // matches it gets the id suffix, so field order decides which field keeps the plain name.
      // Only the column named after the field gets the field's database type.
      foreach (var duplicateColumn in DescribeCollectionField(column, JsonHelper.Get(field, "helpText")))
      {
        var duplicateColumnName = duplicateColumn.Item1;

        fixedColumnNames.Add(duplicateColumnName);

        AddOdataEntityPropertyLocked(
          owner
        , executionOptions
        , sqlExecutionStep
        , itemsDefinition
        , duplicateColumnName
        , duplicateColumn.Item2
        , true
        , duplicateColumn.Item3
        , duplicateColumnName == fieldName ? column.DatabaseType : null
        );
      }
    }

    // The schema is part of the key, so the staged and live entries of a collection both stay.
    partitionStates[$"Webflow.{schemaName}.{tableName}"] = collection;
  }

/// <summary>
  /// Converts a text to snake case.
  /// </summary>
  /// <param name="text"> Text to convert. </param>
  public static string ToSnakeCase(string text)
  {
    var builder = new StringBuilder(text.Length + 8);

    for (var i = 0; i < text.Length; i++)
    {
      var c = text[i];

      // An underscore goes before an uppercase letter that follows a lowercase letter or a digit.
      // So "blogPost" gives "blog_post" and "Post2Go" gives "post2_go". A run of capitals is not
      // split, so "HTMLPage" gives "htmlpage".
      if (char.IsUpper(c) &&
          i > 0 &&
          (char.IsLower(text[i - 1]) || char.IsDigit(text[i - 1])))
      {
        builder.Append('_');
      }

      // Only ASCII letters and digits are kept. Any other run collapses to one underscore, and
      // none is added at the start. So "café-menu" gives "caf_menu", and "---" gives an empty
      // string.
      if (char.IsLetterOrDigit(c) && c < 128)
      {
        builder.Append(char.ToLowerInvariant(c));
      }
      else if (builder.Length > 0 && builder[builder.Length - 1] != '_')
      {
        builder.Append('_');
      }
    }

    // Trimming removes a trailing underscore left by a final separator.
    return builder.ToString().Trim('_');
  }

/// <summary>
  /// Shortens an id to at most the given length.
  /// </summary>
  /// <param name="id"> Id to use. </param>
  /// <param name="k"> Length of identifier. </param>
  private static string TruncateId(string? id, int k)
  {
    // A null id gives an empty string. For example, "abcdefghij" with k 8 gives "abcdefgh".
    return id is null || id.Length <= k ? id ??  string.Empty : id[..k];
  }

/// <summary>
  /// Converts a slug or display name to PascalCase.
  /// </summary>
  /// <param name="slug"> Object to convert. </param>
  public static string ToPascalCase(string slug)
  {
    var builder = new StringBuilder(slug.Length);

    // The same ASCII rules as snake case apply. Removing empty entries guarantees each part has a
    // first character.
    foreach (var part in
             ToSnakeCase(slug)
               .Split(
                  ['_']
                , StringSplitOptions.RemoveEmptyEntries
                )
    )
    {
      builder.Append(char.ToUpperInvariant(part[0]));
      builder.Append(part, 1, part.Length - 1);
    }

    // The table name must not start with a digit, so "3d-models" gives "C3dModels".
    if (builder.Length > 0 &&
        char.IsDigit(builder[0]))
    {
      builder.Insert(0, 'C');
    }

    return builder.ToString();
  }

/// <summary>
  /// Gets the sites accessible, read once and then kept.
  /// </summary>
  /// <param name="owner"> Global state. </param>
  /// <param name="executionOptions"> Execution options. </param>
  /// <param name="sqlExecutionStep"> SQL execution step or <c>null</c> when not taking per step debug information into account. </param>
  /// <returns> List of objects with at least an `id` JSON value. </returns>
  internal List<JsonNode> GetSites(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep? sqlExecutionStep)
  {
    // Double-checked locking: the site list is read at most once per provider and then kept. A
    // failure other than the one caught below leaves it unset, so the next call tries again.
    if (_rootEntities is null)
    {
      lock (sitesLock)
      {
        if (_rootEntities is null)
        {
          try
          {
            var sitesResult =
              SendJsonRequest(
                owner, executionOptions, sqlExecutionStep,
                "GET", "/sites", null, false, true,
                GetUserDisabledCacheSettings(owner, executionOptions),
                null, null, null, "sites");

            _rootEntities = JsonHelper.GetArray(sitesResult, "sites").Where(m => m is not null).Cast<JsonNode>().ToList();
          }
          catch (ValidationException vex)
            when (vex.MessageCode == "itgenwfl310")
          {
            // The sites could not be listed; fall back to the sites the token is authorized for.
            var introspectResult =
              SendJsonRequest(
                owner, executionOptions, sqlExecutionStep,
                "GET", "/token/introspect", null, false, true,
                GetUserDisabledCacheSettings(owner, executionOptions),
                null, null, null, "sites");

            _rootEntities = JsonHelper.GetArray(introspectResult?["authorization"]?["authorizedTo"], "siteIds")
                            .Select(n => JsonHelper.Get(n))
                            .Where(q => !string.IsNullOrEmpty(q))
                            .Select<string, JsonNode>(
                                r => new JsonObject
                                       {
                                         ["id"]          = r,
                                         ["displayName"] = r,
                                       })
                            .ToList();

            // When introspection reveals no site either, the original listing error is rethrown,
            // not an introspection error.
            if (_rootEntities.Count == 0)
            {
                // No sites revealed as well; the token still is not usable.

              throw;
            }
          }
        }
      }
    }

    return _rootEntities;
  }

/// <summary>
  /// Get the sites listed.
  /// </summary>
  /// <param name="owner"> Global state. </param>
  /// <param name="executionOptions"> Execution options. </param>
  /// <param name="sqlExecutionStep"> SQL execution step or <c>null</c> when not taking per step debug information into account. </param>
  /// <returns> List of site IDs. </returns>
  internal IEnumerable<string> GetSiteIds(
    GlobalState       owner
  , ExecutionOptions  executionOptions
  , SqlExecutionStep? sqlExecutionStep
  )
  {
    return
      GetSites(
          owner
        , executionOptions
        , sqlExecutionStep
        )
         .Select(m => JsonHelper.Get(m, "id"))
         .Where(n => !string.IsNullOrEmpty(n))
         .Cast<string>();
  }

/// <summary>
  /// Determines the site of the partition, falling back to the first site available.
  /// </summary>
  /// <param name="owner"> Global state. </param>
  /// <param name="executionOptions"> Execution options. </param>
  /// <param name="sqlExecutionStep"> SQL execution step or <c>null</c> when not taking per step debug information into account. </param>
  /// <param name="partitionCode"> Partition code to determine an id for. </param>
  internal string ResolveSiteId(
    GlobalState       owner
  , ExecutionOptions  executionOptions
  , SqlExecutionStep? sqlExecutionStep
  , string?           partitionCode
  )
  {
    // An empty code or "DEFAULT" means the first listed site. Any other code is returned as it is,
    // without checking that such a site exists.
    if (!string.IsNullOrEmpty(partitionCode) &&
        partitionCode != "DEFAULT")
    {
      return partitionCode;
    }

    var siteId = GetSiteIds(owner, executionOptions, sqlExecutionStep)
                   .FirstOrDefault();

    // No listed site with an id is a validation error, not a null.
    if (siteId is null)
    {
      throw new ValidationException(
        owner
      , executionOptions
      , "itgenwfl316"
      , Translate(owner, executionOptions, "fenladex_wfl_no_site")
      );
    }

    return siteId;
  }

/// <summary>
  /// Get a value indicating that a specific partition (sub-environment) should be selected.
  /// </summary>
  public override bool SupportsPartitions => true;

/// <summary>
  /// Get a value indicating whether it is allowed to select no partition at all.
  /// </summary>
  public override bool SupportsNoSelectedPartitions => false;

/// <summary>
  /// A connection may select several sites.
  /// </summary>
  public override bool SupportsMultipleSelectedPartitions => true;

/// <summary>
  /// Gets a value indicating whether the data model is static or needs to be determined.
  /// </summary>
  /// <remarks>
  /// <para>
  /// When static, some operations like code-completion is supported.
  /// </para>
  /// </remarks>
  public override bool IsDataModelStatic => false;

/// <summary>
  /// Get all partitions without using the cache.
  /// </summary>
  /// <param name="owner"> Global state. </param>
  /// <param name="executionOptions"> Execution options. </param>
  /// <param name="sqlExecutionStep"> SQL execution step or <c>null</c> when not taking per step debug information into account. </param>
  /// <param name="failWhenPartitionListNotAvailable"> Indicate that an exception should be thrown when it is not possible to get a partition list. </param>
  public override (ActionResultStatus, PartitionInfo?) GetPartitionsUncached(
    GlobalState       owner
  , ExecutionOptions  executionOptions
  , SqlExecutionStep? sqlExecutionStep
  , bool              failWhenPartitionListNotAvailable
  )
  {
    // An unopened provider answers a warning with no partitions, even when
    // failWhenPartitionListNotAvailable is set.
    if (!IsOpened)
    {
      DraritixTrace.WriteLine(
        owner
      , executionOptions
      , "Get partitions uncached not possible since provider not open."
      , "itgenwfl317"
      , LoggingLevel.Debug
      );

      return (ActionResultStatus.Incapable, null);
    }

    var sites = GetSites(owner, executionOptions, sqlExecutionStep);

    var partitions = new PartitionCollection(sites.Count + 1);

    var first = true;

    foreach (var obtained in sites)
    {
      var id = JsonHelper.Get(obtained, "id");

      if (string.IsNullOrEmpty(id))
      {
        continue;
      }

      var name =
        JsonHelper.Get(obtained, "displayName") ??
        id;

      // Without an earlier selection, only the first site with an id is selected; otherwise the
      // earlier selection is kept. Only the first site is activated, whatever the selection.
      var selected =
        SelectedPartitionCodes is null ? first : SelectedPartitionCodes.Contains(id);

      var activated = first;
      first = false;

      DraritixTrace.WriteLine(
        owner
      , executionOptions
      , $"Register Webflow site '{id}' as a partition."
      , "itgenwfl318"
      , LoggingLevel.Debug
      , null
      , null
      , null
      , null
      , null
      , null
      , null
      , id
      );

      // The creation time serves as the last-modified value. A value without an offset is read as
      // UTC, one with an offset is converted to UTC, and unparseable text gives null.
      var lastModifiedFound =
        System.DateTime.TryParse(
            JsonHelper.Get(obtained, "createdOn")
          , System.Globalization.CultureInfo.InvariantCulture
          , System.Globalization.DateTimeStyles.AdjustToUniversal |
            System.Globalization.DateTimeStyles.AssumeUniversal
          , out var localLastModified
          );

      partitions.Add(
        owner
      , executionOptions
      , new Partition(
          owner
        , executionOptions
        , id
        , id
        , name
        , null
        , false
        , selected
        , activated
        , name
        , null
        , null
        , null
        , null
        , null
        , null
        , null
        , null
        , null
        , null
        , null
        , null
        , null
        , null
        , null
        , null
        , null
        , null
        , lastModifiedFound ? localLastModified : null
        )
      );
    }

    var selectedPartitionCodes = partitions.Where(
      k => k.IsSelectedByDefault
      ).Select(k => k.Code).ToArray();

    // This can be empty when none of the earlier selected codes is still listed.
    UserInitialPartitions = selectedPartitionCodes;

    return (
      ActionResultStatus.Successful,
      new PartitionInfo(
          owner
        , executionOptions
        , Manager
        , this
        , partitions
        , selectedPartitionCodes
      )
    );
  }

/// <summary>
  /// Return some sample SQL statements.
  /// </summary>
  /// <param name="owner"> Global state. </param>
  /// <param name="executionOptions"> Execution options. </param>
  /// <param name="sqlExecutionStep"> SQL execution step or <c>null</c> when not taking per step debug information into account. </param>
  /// <param name="productBasedLimit"> Limit used with the evaluation version of the product. </param>
  public override IEnumerable<string> GetSampleSqlStatements(
    GlobalState       owner
  , ExecutionOptions  executionOptions
  , SqlExecutionStep? sqlExecutionStep
  , long? productBasedLimit
  )
  {
    yield return
@"select cln.display_name collection_name
,      itm.name
,      itm.last_updated
from   Webflow.Cms.CollectionItems itm
join   Webflow.Cms.Collections cln
on     cln.id = itm.collection_id
where  itm.last_updated >= sysdateutc - 7";

    yield return
@"select pge.title page_title
,      cln.display_name template_of_collection
from   Webflow.Pages.Pages pge
join   Webflow.Cms.Collections cln
on     cln.id = pge.collection_id";

    yield return
@"select fsn.display_name form_name
,      trunc(fsn.date_submitted) day
,      count(*) submission_count
from   Webflow.Forms.FormSubmissions fsn
group
by     fsn.display_name
,      trunc(fsn.date_submitted)";

    yield return
@"select itm.collection_id
,      itm.name
,      itm.slug
from   Webflow.Cms.CollectionItems itm
where  itm.is_draft = true";
  }

/// <summary>
  /// Gets available function packages, each containing one or more table-valued functions.
  /// </summary>
  /// <param name="owner"> Global state. </param>
  /// <param name="executionOptions"> Execution options. </param>
  /// <param name="sqlExecutionStep"> SQL execution step or <c>null</c> when not taking per step debug information into account. </param>
  /// <remarks>The various nested structures allows the providers to get the context for these functions. </remarks>
  public override PredefinedPackages GetPsqlPackages(
    GlobalState       owner
  , ExecutionOptions  executionOptions
  , SqlExecutionStep? sqlExecutionStep
  )
  {
    // Double-checked locking: the packages are built once per provider under SyncLock, a lock
    // separate from the one for the site list.
    if (predefinedPackages != null)
    {
      return predefinedPackages;
    }

    lock (SyncLock)
    {
      if (predefinedPackages != null)
      {
        return predefinedPackages;
      }

      var packages = base.GetPsqlPackages(owner, executionOptions, sqlExecutionStep);

      packages.AddSafe(
        owner
      , executionOptions
      , uniqueProviderId
      , new PredefinedPackage(
            owner
          , executionOptions
          , uniqueProviderId
          , "Publishing Webflow sites and CMS items."
          , null
          , BuildPackageFunctions(owner, executionOptions)
        )
      );

      predefinedPackages = packages;
    }

    return predefinedPackages;
  }

private static TableFunctionParameter CreateFunctionParameter(
    GlobalState      owner
  , ExecutionOptions executionOptions
  , string           name
  , string           type
  , string?          databaseType
  , bool             mandatory
  , string?          description
  )
  {
    return
      new TableFunctionParameter(
        owner
      , executionOptions
      , name
      , type
      , databaseType
      , mandatory
      , null
      , description
      , null
      , null
      , null
      , false
      );
  }

private static WebflowProvider AsWebflowProvider(
    GlobalState      owner
  , ExecutionOptions executionOptions
  , IDataProvider?   dataProvider
  )
  {
    // The package functions are static and get the connection as an argument, so any other
    // provider is refused.
    if (dataProvider is not WebflowProvider webflowProvider)
    {
      throw new DraritixSystemException(
        owner
        , executionOptions
        , "itgenwfl327"
        , "A Webflow package function was called on something other than a Webflow connection."
      );
    }

    return webflowProvider;
  }

/// <summary>
  /// Gets an argument the package calls by name as text, or <c>null</c> when absent or empty.
  /// </summary>
  private static string? GetOptionalArgument(
      GlobalState                    ownder
    , ExecutionOptions               executionOptions
    , Dictionary<string, object?>?   arguments
    , string                         name
    )
  {
    string? retrieved =
      arguments is not null && arguments.TryGetValue(name, out var obtained)
        ? DataBasicUtility.ConvertToString(
                ownder
              , executionOptions
              , obtained
              , System.Globalization.CultureInfo.InvariantCulture
            )
        : null;

    // An empty string counts as absent, just like a missing argument or a null.
    return
      !string.IsNullOrEmpty(retrieved!)
        ? retrieved
        : null;
  }

/// <summary>
  /// Gets an argument the package calls by name when provided, failing the call when not.
  /// </summary>
  private static string GetRequiredArgument(
      GlobalState                    ownder
    , ExecutionOptions               executionOptions
    , Dictionary<string, object?>?   arguments
    , string                         name
    )
  {
    return
      GetOptionalArgument(ownder, executionOptions, arguments, name)
      ??
      throw new ValidationException(
        ownder
      , executionOptions
      , "itgenwfl328"
      , StringifyFormat.FormatSafe(Translate(ownder, executionOptions, "fenladex_wfl_column_required_par1"), name)
      );
  }

private static PredefinedPackageFunctions BuildPackageFunctions(
    GlobalState                      owner
  , ExecutionOptions                 executionOptions
  )
  {
    var
      pfs = new PredefinedPackageFunctions();

    pfs.AddFunction(
      owner
      , executionOptions
      , "publish_site"
      , "Publishes a site and answers what Webflow published, as JSON."
      , "Publishes to the custom domains given, or to every custom domain of the site when none are given, and to the webflow.io address unless publish_to_webflow_subdomain is false. Webflow publishes a site at most once per minute."
      , PublishSite
      , new TableFunctionParameterList
          {
            CreateFunctionParameter(
              owner
            , executionOptions
            , "site_id"
            ,"string"
            , "varchar2"
            , false
            , "The site; the site of the connection when absent."
            ),
            CreateFunctionParameter(
              owner
            , executionOptions
            , "custom_domain_ids"
            , "string"
            , "varchar2"
            , false
            , "Comma-separated ids of the custom domains; see CustomDomains."
            ),
            CreateFunctionParameter(
              owner
            , executionOptions
            , "publish_to_webflow_subdomain"
            , "boolean"
            , "boolean"
            , false
            , "Whether the webflow.io address is published too; true when absent."
            ),
          }
        , "varchar2"
        , null
      );

    pfs.AddFunction(
      owner
    , executionOptions
    , "publish_items"
    , "Publishes staged CMS items and answers the ids published, comma-separated."
    , "Publishes the items in the primary locale. An item Webflow could not publish raises an error naming it; the others are published all the same."
    , PublishItems
    , new TableFunctionParameterList
        {
          CreateFunctionParameter(
            owner
          , executionOptions
          , "collection_id"
          , "string"
          , "varchar2"
          , true
          , "The collection of the items."
          ),
          CreateFunctionParameter(
            owner
          , executionOptions
          , "item_ids"
          , "string"
          , "varchar2"
          , true
          , "Comma-separated ids of the items, at most 100."
          ),
        }
      , "varchar2"
      , null
      );

    return pfs;
  }

private static object? PublishSite(
    GlobalState                                                owner
  , ExecutionOptions                                           executionOptions
  , SqlExecutionStep                                           sqlExecutionStep
  , SparseArrayPool                                            sparseArrayPool
  ,	IQueryStatePerExecution                                    queryStatePerExecution
  , Dictionary<string, object?>?                               arguments
  , IDataProvider?                                             dataProvider
  , object?                                                    tag
  )
  {
    var provider = AsWebflowProvider(owner, executionOptions, dataProvider);

    // Without site_id, the first selected site of the connection is used, and without a selection
    // the first listed site.
    var siteId =
      GetOptionalArgument(owner, executionOptions, arguments, "site_id")
      ?? provider.ResolveSiteId(owner, executionOptions, sqlExecutionStep, provider.GetPartitionsToQuery(owner, executionOptions, sqlExecutionStep, null)?.FirstOrDefault());

    var customDomainIds = JsonHelper.SplitList(GetOptionalArgument(owner, executionOptions, arguments, "custom_domain_ids"));

    // No custom domain ids given means every custom domain of the site, read without the cache. A
    // site without custom domains sends an empty array.
    if (customDomainIds.Length == 0)
    {
      var result =
        provider.SendJsonRequest(
               owner, executionOptions, sqlExecutionStep
             , "GET", $"/sites/{EscapeSegment(siteId)}/custom_domains"
             , null, false, true, provider.GetUserDisabledCacheSettings(owner, executionOptions)
             , null, null, null, "webflow.publish_site"
             );

      customDomainIds = JsonHelper.GetArray(result, "customDomains")
                          .Select(w => JsonHelper.Get(w, "id"))
                          .Where(x => x != null)
                          .Cast<string>()
                          .ToArray();
    }

    var publishToWebflowSubdomain = true;

    // Only an explicit false turns off the webflow.io address; a null or missing argument keeps it
    // on.
    if (arguments is not null
          && arguments.TryGetValue("publish_to_webflow_subdomain", out var flag)
          && flag is not null
          && DataUtility.ConvertToBoolean(owner, executionOptions, flag) == false
       )
    {
      publishToWebflowSubdomain = false;
    }

    var body =
      new JsonObject
        {
          {
            "customDomains",
            new JsonArray(customDomainIds.Select(y => JsonValue.Create(y)).ToArray())
          },
          { "publishToWebflowSubdomain", publishToWebflowSubdomain },
        };

    var published =
      provider.SendJsonRequestWithDefaults(
             owner, executionOptions, sqlExecutionStep
           , "POST", $"/sites/{EscapeSegment(siteId)}/publish", body
           , null, null, null, "webflow.publish_site"
           );

    // The publish response is passed back unchanged as JSON text.
    return JsonHelper.GetAsString(published);
  }
}
