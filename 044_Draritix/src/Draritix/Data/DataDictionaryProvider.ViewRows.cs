/*
 * Builds the rows for two data dictionary views as lazily yielded pooled sparse arrays. The view
 * rows come from the active data containers after a chain of TryWhere calls keyed on provider
 * columns. Each provider then gets one row per view, sorted by name, and this provider itself also
 * gets one row per SQL view from its backing database. The help-tip rows turn a parameter list
 * into one call to CustomerServiceClientUtility.GetOnlineHelpTips and yield one row per returned
 * tip. Both methods are iterators, so the license checks and the remote call run only when the
 * caller starts enumerating.
 */
using Draritix.Basics;

using static Draritix.Data.ExtensionMethods;

namespace Draritix.Data;

/// <summary>
/// Technical provider giving information about a database model - generally - and specific providers.
/// Specifically used for SqlViews if an appropriate license is available.
/// </summary>
public partial class DataDictionaryProvider
  : GenericServiceDataProvider
{
  /// <summary>
  /// Because this is an iterator, nothing here runs when the method is called; every check and
  /// lookup happens on the first MoveNext and again on each new enumeration.
  /// </summary>
  private IEnumerable<ISparseArray> GetViewRows(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, ObjectDefinition objectDefinition, IProviderManager manager, SparseArrayPool sparseArrayPool, QueryObject queryObject)
  {
    // Without the module license the loop body is never entered, so the result is an empty
    // sequence rather than an error.
    if (LicenseUtility.IsModuleLicensed(owner, executionOptions, "DraritixSqlViews"))
    {
      // When objectDefinition is null this stays null, and each column lookup below then passes
      // null as the column definition to TryWhere.
      var oDictionaryColumnDefinitions = objectDefinition?.GetFields(owner, executionOptions, sqlExecutionStep);

      // The row counter is shared by every provider and by both the provider-view block and the
      // backing SQL-view block. For example, if the first provider yields two views (0 and 1), the
      // next one starts at 2. OS-level providers that are skipped do not consume numbers.
      var index = 0;

      // Each TryWhere receives the previous stage's output, the query, the column definition found
      // by name, and a selector for the matching provider value. In this way the six PROVIDER_*
      // columns of the query are tied to the container key and its provider properties.
      var dataContainers = manager.GetActiveDataContainersWithAliasSortedByPreference(owner, executionOptions, sqlExecutionStep)
                                  .TryWhere(
                                                 owner
                                               , executionOptions
                                               , queryObject
                                               , oDictionaryColumnDefinitions?.GetDatabaseColumnDefinitionByColumnNameUnsafe(owner, executionOptions, "PROVIDER_NAME", true)
                                               , key => key.Key
                                              )
                                  .TryWhere(
                                                 owner
                                               , executionOptions
                                               , queryObject
                                               , oDictionaryColumnDefinitions?.GetDatabaseColumnDefinitionByColumnNameUnsafe(owner, executionOptions, "PROVIDER_DESCRIPTION", true)
                                               , key => key.Value.Description
                                              )
                                  .TryWhere(
                                                 owner
                                               , executionOptions
                                               , queryObject
                                               , oDictionaryColumnDefinitions?.GetDatabaseColumnDefinitionByColumnNameUnsafe(owner, executionOptions, "PROVIDER_SHORT_NAME", true)
                                               , key => key.Value.ShortName
                                              )
                                  .TryWhere(
                                                 owner
                                               , executionOptions
                                               , queryObject
                                               , oDictionaryColumnDefinitions?.GetDatabaseColumnDefinitionByColumnNameUnsafe(owner, executionOptions, "PROVIDER_DATA_CONTAINER_ALIAS", true)
                                               , key => key.Value.DataContainerAlias
                                              )
                                  .TryWhere(
                                                 owner
                                               , executionOptions
                                               , queryObject
                                               , oDictionaryColumnDefinitions?.GetDatabaseColumnDefinitionByColumnNameUnsafe(owner, executionOptions, "PROVIDER_DATA_CONTAINER_ID", true)
                                               , key => key.Value.DataContainerId
                                              )
                                  .TryWhere(
                                                 owner
                                               , executionOptions
                                               , queryObject
                                               , oDictionaryColumnDefinitions?.GetDatabaseColumnDefinitionByColumnNameUnsafe(owner, executionOptions, "PROVIDER_INSTANCE_UID", true)
                                               , key => key.Value.ObjectId
                                              );

      // Read once, before the loop, so the same decision applies to every container.
      var allowAccessToOsProperties = LicenseUtility.AllowAccessToOsProperties(owner, executionOptions);

      foreach (var dataContainer in dataContainers)
      {
        var provider = dataContainer.Value;

        // OS-level providers are left out entirely when OS properties are not allowed, including
        // any backing SQL views they would otherwise add.
        if (!allowAccessToOsProperties
            && KnownProviders.IsOsLevelProvider(owner, executionOptions, provider.Name))
        {
          // Skipping here also skips the index increment, so row numbers stay contiguous.
          continue;
        }

        // A null result is tolerated and only suppresses the provider-view rows. The backing
        // SQL-view check further down still runs.
        var views = provider.GetViews(owner, executionOptions, sqlExecutionStep);

        if (views != null)
        {
          // Copying the values into a list allows an in-place sort without touching the provider's
          // own collection.
          var sortedViews = views.Select(s => s.Value)
                                 .ToList();
          // Ordinal comparison sorts by character code. For example, "Zeta" comes before "alpha"
          // because uppercase letters have lower codes than lowercase ones.
          sortedViews.Sort((view, defaultViewDefinition) => string.Compare(view.Name, defaultViewDefinition.Name, StringComparison.Ordinal));

          foreach (var view in sortedViews)
          {
            // Provider views carry no select text, so the query column of these rows is always
            // null.
            string query           = null;

            // The declared width is 25, and exactly 25 values follow the pool: six provider
            // columns, the row index, then the view's name, catalog, schema, query, label, four
            // permission flags, documentation, example and the four static throughput figures.
            yield return SparseArray.CreateWithPooling(
                                                                owner
                                                              , executionOptions
                                                              , 25
                                                              , sparseArrayPool
                                                              , provider.Name
                                                              , provider.Description
                                                              , provider.ShortName
                                                              , provider.DataContainerAlias
                                                              , provider.DataContainerId
                                                              , provider.ObjectId
                                                              , index++
                                                              , view.Name
                                                              , view.CatalogName
                                                              , view.SchemaName
                                                              , query
                                                              , view.LabelPlural
                                                              , view.CanSelect
                                                              , view.CanInsert
                                                              , view.CanUpdate
                                                              , view.CanDelete
                                                              , view.Documentation
                                                              , view.TechnicalDocumentation
                                                              , view.IsPartitionSpecific
                                                              , view.ClientSideCacheable
                                                              , view.Example
                                                              , view.StaticAverageAccessLatencyMs
                                                              , view.StaticAverageFullScanRowsPerMinute
                                                              , view.StaticAveragePointQueryRowsPerMinute
                                                              , view.StaticAverageWriteRowsPerMinute);
          }
        }

        // Backing SQL views are emitted only when the container being listed is this very provider
        // instance and a backing database is set. Their rows follow this provider's own sorted
        // views and continue the same index.
        if (ReferenceEquals(provider, this)
            && this.BackingDatabaseProvider != null)
        {
          // OfType drops any SQL view that is not a SqlViewSpec. These rows are emitted in the
          // order the backing provider returns them, without sorting.
          foreach (var view in this.BackingDatabaseProvider.GetSqlViews(owner, executionOptions).OfType<Draritix.Sql.SqlViewSpec>())
          {
            // Unlike provider views, these rows expose the view's original SELECT text in the
            // query column.
            var query = view.OriginalSelectStatementText;

            // The width is still 25, but only twelve values are passed. The catalog is this
            // provider's MainCatalog and the schema is the fixed "Custom", followed by the query
            // and a single null.
            yield return SparseArray.CreateWithPooling(
                                                                owner
                                                              , executionOptions
                                                              , 25
                                                              , sparseArrayPool
                                                              , provider.Name
                                                              , provider.Description
                                                              , provider.ShortName
                                                              , provider.DataContainerAlias
                                                              , provider.DataContainerId
                                                              , provider.ObjectId
                                                              , index++
                                                              , view.Name
                                                              , this.MainCatalog
                                                              , "Custom"
                                                              , query
                                                              , null);
          }
        }
      }
    }
  }

  /// <summary>
  /// The parameter list may be null; every lookup below goes through a null-conditional, so missing
  /// parameters simply arrive as null values for conversion.
  /// </summary>
  private IEnumerable<ISparseArray> GetOnlineHelpTipRows(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IProviderManager manager, SparseArrayPool sparseArrayPool, ParameterList parameters)
  {
    string preferedLanguageCode, fallbackLanguageCode;
    // @formatter:off
    var messageCode                = DataBasicUtility.ConvertToString(owner, executionOptions, parameters?.GetValueOrDefault(owner, executionOptions, "MessageCode"                   ));
    // The preferred and fallback codes are passed on unchanged to the remote call and are not
    // checked against the GUI language here.
    preferedLanguageCode           = DataBasicUtility.ConvertToString(owner, executionOptions, parameters?.GetValueOrDefault(owner, executionOptions, "PreferredLanguageCode"         ));
    fallbackLanguageCode           = DataBasicUtility.ConvertToString(owner, executionOptions, parameters?.GetValueOrDefault(owner, executionOptions, "UltimateFallbackLanguageCode"  ));
    // A missing or unconvertible value falls back to true, so other languages are included unless
    // the parameter says otherwise.
    var includeOtherLanguages      = DataUtility.ConvertToBoolean    (owner, executionOptions, parameters?.GetValueOrDefault(owner, executionOptions, "IncludeOtherLanguages"         )) ?? true;
    // Splitting only on commas keeps any surrounding spaces, so "a, b" becomes "a" and " b". A
    // missing Tags parameter yields null instead of an empty array.
    var tags                       = DataBasicUtility.ConvertToString(owner, executionOptions, parameters?.GetValueOrDefault(owner, executionOptions, "Tags"                          ))?.Split(',');
    // Defaults to false when absent; the flag is forwarded to the remote call rather than acted on
    // here.
    var ignoreErrors               = DataUtility.ConvertToBoolean    (owner, executionOptions, parameters?.GetValueOrDefault(owner, executionOptions, "IgnoreErrors"                  )) ?? false;
    var category                   = DataBasicUtility.ConvertToString(owner, executionOptions, parameters?.GetValueOrDefault(owner, executionOptions, "Category"                      ));
    var sortingOrder               = DataBasicUtility.ConvertToString(owner, executionOptions, parameters?.GetValueOrDefault(owner, executionOptions, "SortingOrder"                  ));
    // @formatter:on

    string   guiLanguage    = executionOptions.GuiLanguage;
    // The draretro is fetched first because it is an input for determining the iuid.
    string   draretro           = DraretroUtility.GetDraretro    (owner, executionOptions                                                    );
    string   iuid           = IuidUtility.GetIuid    (owner, executionOptions, sqlExecutionStep, manager, draretro                   );
    // The data source, answers and posted flags are fixed here and are not driven by parameters.
    string   onlyDataSource = null;
    bool     includeAnswers = false;
    bool     includePosted  = false;

    // All tip fetching happens in this single call during the first enumeration; its result is
    // then streamed row by row.
    var reaction = CustomerServiceClientUtility.GetOnlineHelpTips(
                                                                   owner
                                                                 , executionOptions
                                                                 , sqlExecutionStep
                                                                 , manager
                                                                 , draretro
                                                                 , iuid
                                                                 , onlyDataSource
                                                                 , messageCode
                                                                 , guiLanguage
                                                                 , preferedLanguageCode
                                                                 , fallbackLanguageCode
                                                                 , includeOtherLanguages
                                                                 , null
                                                                 , includeAnswers
                                                                 , includePosted
                                                                 , ignoreErrors
                                                                 , tags
                                                                 , category
                                                                 , sortingOrder
                                                                 , "itgenddr046");

    // A null reaction or a null tip list both end the sequence with no rows.
    if (reaction?.OnlineHelpTips != null)
    {
      foreach (var tip in reaction.OnlineHelpTips)
      {
        // ToArray makes a fresh array, so the sort below does not reorder the tip's own tag
        // collection.
        var tagsOrdered = tip.Tags?.ToArray();

        if (tagsOrdered != null)
        {
          // This uses the default string comparer, not the ordinal comparison used for view names,
          // so the tag order may differ by culture.
          Array.Sort(tagsOrdered);
        }

        // The nine values match the declared width. Sorted tags are joined with ", ", so tags
        // ["beta", "alpha"] appear as "alpha, beta".
        yield return SparseArray.CreateWithPooling(
                                                                owner
                                                              , executionOptions
                                                              , 9
                                                              , sparseArrayPool
                                                              , tip.LanguageCode
                                                              , tip.Title
                                                              , tip.ReadMoreUrl
                                                              , tip.CreatedUtc
                                                              , tip.ModifiedUtc
                                                              , StringifyFormat.JoinNull(", ", tagsOrdered)
                                                              , tip.IsQuestion
                                                              , tip.HasAnswer
                                                              , tip.InteractionCount
                                                              );
      }
    }
  }
}
