using System;
using System.Data.Common;
using System.Text;
using System.Linq;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Reflection;
using Draritix.Basics;
using Draritix.Basics.Helpers;
using Draritix.Data.Providers.Http;
using Microsoft.OData.Edm;

namespace Draritix.Data.Providers.OData
{
    /// <summary>
    /// Abstract OData provider.
    /// </summary>
    public abstract partial class ODataProvider
        : HttpBasedProvider,
        IJsonConsumingProvider
    {
        #region Functions

        /// <summary>
        /// Gets the table name funcs.
        /// </summary>
        public ODataGetTableNameFuncs GetTableNameFuncs(
            GlobalState owner, ExecutionOptions executionOptions)
        {
            // Passing the virtual methods as delegates lets overrides in derived providers take
            // effect during metadata parsing. The argument order must match the constructor's
            // parameter order.
            return new ODataGetTableNameFuncs(
                owner,
                executionOptions,
                GetTableNameFromEntitySet,
                GetTableNameFromEntityType,
                GetTableNameFromSingleton,
                GetTableNameFromEntityNavigation,
                ShouldUseProperty,
                GetFieldLabelSingular);
        }

        /// <summary>
        /// Gets the name of the table from entity set.
        /// </summary>
        /// <param name="owner">The owner providing logging context and settings.</param>
        /// <param name="executionOptions">The execution Options.</param>        
        /// <param name="textInfo">The text information.</param>
        /// <param name="edmEntitySet">The edm entity set.</param>
        /// <param name="edmNavigationProperty">The edm navigation property leading to the entity set, if any.</param>
        /// <param name="path">The navigation path.</param>
        protected virtual ODataGetTableNameOutput GetTableNameFromEntitySet(
            GlobalState owner, ExecutionOptions executionOptions,
            TextInfo textInfo, IEdmEntitySet edmEntitySet, IEdmNavigationProperty? edmNavigationProperty, string? path)
        {
            // With a navigation property, the simplified set name and the path (or the property
            // name) are joined first and then title-cased as one string. ToTitleCase lowercases
            // every letter after the first in each word unless the word is all upper case, so set
            // "me" with property "events" gives "Myevents", and "salesOrders" alone gives
            // "Salesorders".
            var newTableName
                = edmNavigationProperty is null
                    ? GetIdentifierForODataName(owner, executionOptions, textInfo, edmEntitySet.Name)
                    : GetIdentifierForODataName(
                        owner, executionOptions,
                        textInfo,
                        GetSimplifiedIdentifierForODataSet(owner, executionOptions, edmEntitySet.Name) +
                        (!string.IsNullOrEmpty(path)
                            ? path
                            : edmNavigationProperty?.Name));

            return new ODataGetTableNameOutput(owner, executionOptions, newTableName, true);
        }

        /// <summary>
        /// Gets the identifier for a OData name for which the style is as <c>EDM</c>.
        /// </summary>
        /// <param name="owner">The owner providing logging context and settings.</param>
        /// <param name="executionOptions">The execution options.</param>        
        /// <param name="textInfo">The text information used for title case.</param>
        /// <param name="odataName">Name of the OData.</param>
        [return: NotNullIfNotNull("odataName")]
        protected virtual string? GetIdentifierForODataName(
            GlobalState owner, ExecutionOptions executionOptions, TextInfo textInfo, string odataName)
        {
            // Both null and empty input return null, never an empty string, so callers get null as
            // the table name for an unnamed element.
            if (string.IsNullOrEmpty(odataName))
            {
                return null;
            }

            // Spaces and slashes are removed only after title-casing, so word starts stay
            // capitalized: "sales orders" becomes "Sales Orders" and then "SalesOrders".
            return textInfo.ToTitleCase(odataName).Replace("/", string.Empty).Replace(" ", string.Empty);
        }

        /// <summary>
        /// Gets the name of the table from entity type.
        /// </summary>
        /// <param name="owner">The owner providing logging context and settings.</param>
        /// <param name="executionOptions">The execution Options.</param>        
        /// <param name="textInfo">The text information.</param>
        /// <param name="edmEntityType">The edm entity type.</param>
        /// <param name="edmNavigationProperty">The edm navigation property leading to the entity type, if any.</param>
        /// <param name="path">The navigation path.</param>
        protected virtual ODataGetTableNameOutput GetTableNameFromEntityType(
            GlobalState owner, ExecutionOptions executionOptions,
            TextInfo textInfo, IEdmEntityType edmEntityType, IEdmNavigationProperty? edmNavigationProperty, string? path)
        {
            var newTableName
                = edmNavigationProperty is null
                    ? GetIdentifierForODataName(owner, executionOptions, textInfo, edmEntityType.Name)
                    : GetIdentifierForODataName(
                        owner, executionOptions,
                        textInfo,
                        GetSimplifiedIdentifierForODataSet(owner, executionOptions, edmEntityType.Name) +
                        (!string.IsNullOrEmpty(path)
                            ? path
                            : edmNavigationProperty?.Name));

            return new ODataGetTableNameOutput(owner, executionOptions, newTableName, true);
        }

        /// <summary>
        /// Gets the name of the table from singleton.
        /// </summary>
        /// <param name="owner">The owner providing logging context and settings.</param>
        /// <param name="executionOptions">The execution Options.</param>        
        /// <param name="textInfo">The text information.</param>
        /// <param name="edmSingleton">The edm singleton.</param>
        /// <param name="edmNavigationProperty">The edm navigation property leading to the singleton, if any.</param>
        /// <param name="path">The navigation path.</param>
        protected virtual ODataGetTableNameOutput GetTableNameFromSingleton(
            GlobalState owner, ExecutionOptions executionOptions,
            TextInfo textInfo, IEdmSingleton edmSingleton, IEdmNavigationProperty? edmNavigationProperty, string? path)
        {
            var newTableName
                = edmNavigationProperty is null
                    ? GetIdentifierForODataName(owner, executionOptions, textInfo, edmSingleton.Name)
                    : GetIdentifierForODataName(
                        owner, executionOptions,
                        textInfo,
                        GetSimplifiedIdentifierForODataSet(owner, executionOptions, edmSingleton.Name) +
                        (!string.IsNullOrEmpty(path)
                            ? path
                            : edmNavigationProperty?.Name));

            return new ODataGetTableNameOutput(owner, executionOptions, newTableName, true);
        }

        /// <summary>
        /// Normalizes the name.
        /// </summary>
        /// <param name="owner">The owner providing logging context and settings.</param>
        /// <param name="executionOptions">The execution Options.</param>        
        /// <param name="edmEntityNavigation">Navigation of the parents leading to the current, if any.</param>
        string NormalizeName(GlobalState owner, ExecutionOptions executionOptions, EdmEntityNavigation edmEntityNavigation)
        {
            // A non-empty navigation path takes precedence. Otherwise the first non-null name is
            // used, checked in the order entity set, entity type, singleton.
            var result =
                string.IsNullOrEmpty(edmEntityNavigation.NavigationPath)
                    ? edmEntityNavigation.EdmEntitySet?.Name ??
                      edmEntityNavigation.EdmEntityType?.Name ??
                      edmEntityNavigation.EdmSingleton?.Name
                    : edmEntityNavigation.NavigationPath;

            // None of the three elements carried a name and there was no path, so no prefix part
            // can be built for this level.
            if (result is null)
            {
                throw new DraritixSystemException(
                    owner, executionOptions,
                    "itgenoda431", $"Unsupported EDM entity navigation '{edmEntityNavigation}'.");
            }

            return GetSimplifiedIdentifierForODataSet(owner, executionOptions, result);
        }

        /// <summary>
        /// Gets the name of the simplified identifier for a OData set.
        /// </summary>
        /// <param name="owner">The owner providing logging context and settings.</param>
        /// <param name="executionOptions">The execution Options.</param>        
        /// <param name="odataName">Name of the OData part.</param>
        string GetSimplifiedIdentifierForODataSet(GlobalState owner, ExecutionOptions executionOptions, string odataName)
        {
            // Only the whole name "me" is mapped, in any casing ("Me", "ME"). Names that merely
            // start with it, such as "meetings", pass through unchanged.
            return
                string.Equals(odataName, "me", StringComparison.InvariantCultureIgnoreCase)
                    ? "my"
                    : odataName;
        }

        /// <summary>
        /// Gets the name of the table from EDM entity navigation.
        /// </summary>
        /// <param name="owner">The owner providing logging context and settings.</param>
        /// <param name="executionOptions">The execution options.</param>
        /// <param name="textInfo">The text information.</param>
        /// <param name="parentsIncludingSelf">Navigation of the parents leading to the current.</param>
        /// <param name="edmNavigationProperty">The edm navigation property leading to the entity navigation, if any.</param>        
        /// <param name="path">The navigation path.</param>
        protected virtual ODataGetTableNameOutput GetTableNameFromEntityNavigation(
            GlobalState owner, ExecutionOptions executionOptions, TextInfo textInfo,
            EdmEntityNavigation[] parentsIncludingSelf,
            IEdmNavigationProperty? edmNavigationProperty, string? path)
        {
            // Each level is normalized and concatenated in array order with no separator and no
            // title-casing, so raw casing from the metadata survives in the prefix. An empty array
            // gives an empty prefix, and any level without a usable name throws from
            // NormalizeName.
            var prefix =
                string.Concat(
                    parentsIncludingSelf
                        .Select(h => NormalizeName(owner, executionOptions, h)));

            // The path wins over the navigation property name, and only this suffix is
            // title-cased, not the prefix. Parents "me" with path "events" give "my" + "Events" =
            // "myEvents".
            var postfix
                = !string.IsNullOrEmpty(path)
                    ? GetIdentifierForODataName(owner, executionOptions, textInfo, path)
                    : edmNavigationProperty is null
                        ? null
                        : GetIdentifierForODataName(owner, executionOptions, textInfo, edmNavigationProperty.Name);

            var newTableName =
                !string.IsNullOrEmpty(postfix)
                    ? prefix + postfix
                    : prefix;

            return new ODataGetTableNameOutput(owner, executionOptions, newTableName, true);
        }

        /// <summary>
        /// Determines whether to use the property.
        /// </summary>
        /// <param name="owner">The owner providing logging context and settings.</param>
        /// <param name="executionOptions">The execution Options.</param>        
        /// <param name="tableName">Name of the table.</param>
        /// <param name="edmProperty">The edm property.</param>
        /// <param name="parentEdmProperty">The edm structured property of the given edm property, if any. The top-level properties only have <code>null</code>.</param>
        /// <returns><code>True</code> if it should be used as a field, <code>false</code> otherwise.</returns>
        /// <remarks>
        /// Some tables have surrogate keys with IDs. For users it only makes sense to
        /// use it when foreign keys exist to avoid mistakes between tables.
        /// </remarks>
        protected virtual bool ShouldUseProperty(
            GlobalState owner, ExecutionOptions executionOptions, string tableName, IEdmProperty edmProperty, IEdmProperty? parentEdmProperty)
        {
            // By default every property becomes a field. Override this to drop properties per
            // table.
            return true;
        }

        /// <summary>
        /// Gets the label of the field in singular form.
        /// </summary>
        /// <param name="owner">The owner providing logging context and settings.</param>
        /// <param name="executionOptions">The execution Options.</param>        
        /// <param name="tableName">Name of the table.</param>
        /// <param name="name">The name of the field.</param>
        /// <param name="edmProperty">The edm property.</param>
        /// <param name="parentEdmProperty">The edm structured property of the given edm property, if any. The top-level properties only have <code>null</code>.</param>
        /// <returns>Name of the profile.</returns>
        protected virtual string GetFieldLabelSingular(
            GlobalState owner, ExecutionOptions executionOptions,
            string tableName, string name, IEdmProperty edmProperty, IEdmProperty parentEdmProperty)
        {
            // The capacity is only a size hint for the expected length; the builder still grows if
            // the text turns out longer.
            var sb = new StringBuilder(
                "fenladex_".Length + Abbreviation.Length + "_".Length + name.Length
                );

            sb.Append("fenladex_");
            sb.Append(Abbreviation);
            sb.Append("_");
            // Only the field name is lowercased. The prefix and the abbreviation are kept as they
            // are, so with abbreviation "xy" the field "OrderId" becomes "fenladex_xy_orderid".
            sb.Append(name.ToLowerInvariant());
            return sb.ToString();
        }

        /// <summary>
        /// Gets Union qualified name where the catalog is replaced by the URL.
        /// </summary>
        /// <param name="owner">The owner providing logging context and settings.</param>
        /// <param name="executionOptions">The execution Options.</param>        
        /// <param name="serviceUrlForSelect">The URL containing the data.</param>
        /// <param name="schema">Schema (here unused).</param>
        /// <param name="catalog">Catalog (here unused).</param>
        /// <param name="tableName">Name of the table.</param>
        /// <param name="newSchema">The schema to actually use.</param>
        /// <param name="newCatalog">The catalog to actually use.</param>
        /// <param name="newTableName">The table name to actually use.</param>
        /// <remarks>
        /// Object specification used in WHERE for collector table.
        /// </remarks>
        protected virtual void GetObjectName(
            GlobalState owner, ExecutionOptions executionOptions,
            string serviceUrlForSelect, string schema, string catalog, string tableName,
            out string newSchema, out string newCatalog, out string newTableName)
        {
            // By default the names pass through unchanged and serviceUrlForSelect is not used.
            // Overrides may replace any of them.
            newSchema = schema;
            newCatalog = catalog;
            newTableName = tableName;
        }

        /// <summary>
        /// Both this flag and the one below default to true and are only passed on to the version 4
        /// metadata retrieval.
        /// </summary>
        protected virtual bool EnumerateNavigationPropertyBindings
        {
            get
            {
                return true;
            }
        }

        protected virtual bool EnumerateNavigationProperties
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Retrieves the metadata from the URL.
        /// </summary>
        /// <param name="owner">The owner providing logging context and settings.</param>
        /// <param name="executionOptions">The execution Options.</param>        
        /// <param name="sqlExecutionStep">The SQL execution step.</param>
        /// <param name="metaDataUrl">The meta data URL.</param>        
        /// <param name="callSafeNameOverrule">The call safe name overrule for internal evaluation.</param>
        /// <param name="cacheSettings">The cache settings.</param>
        /// <param name="getTableNameFuncs">The table name retrieval functions.</param>
        /// <returns>Collection of edm entity informations.</returns>
        public IEnumerable<EdmEntityInformation> RetrieveMetadataFromUrl(
            GlobalState owner, ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            string metaDataUrl,
            string callSafeNameOverrule,
            CacheSettings cacheSettings,
            ODataGetTableNameFuncs getTableNameFuncs,
            int maxFieldDepth = 5
            )
        {
            // This fails before any placeholder replacement or request takes place.
            if (string.IsNullOrEmpty(metaDataUrl))
            {
                throw new DraritixSystemException(
                    owner, executionOptions,
                    "itgenoda361", "Missing metadata URL.");
            }

            // These stay null and are captured by both fetch delegates.
            ParameterList parameters = null;
            QueryObject queryObject = null;

            try
            {
                // The placeholder is replaced with the first user partition only. With no
                // partitions, the replacement value is null, and string.Replace then removes every
                // occurrence of the placeholder.
                var initialPartitionInUrl = ServiceUrlPartitionPlaceHolder;
                if (!string.IsNullOrEmpty(initialPartitionInUrl))
                {
                    var initialPartition = UserInitialPartitions?.FirstOrDefault();

                    var metaDataUrlLocal =
                        metaDataUrl.Replace(initialPartitionInUrl, initialPartition);
                    // The rewritten URL is also the one attached to any exception in the catch
                    // below.
                    metaDataUrl = metaDataUrlLocal;
                }

                // When no version is set, or the version is outside 1 to 4, no request is made and
                // the empty result at the end is returned.
                if (SupportedEdmVersion.HasValue)
                {
                    switch (SupportedEdmVersion.GetValueOrDefault())
                    {
                        case 1:
                        case 2:
                        case 3:
                            {
                                // The out argument inside the fetch delegate assigns this variable
                                // only when the delegate runs. If it never runs, null is passed on
                                // below. If it runs more than once, only the statistics from the
                                // last call remain.
                                ExecutionStatistics executionStatistics = null;
                                var returnValueODataEdmV1to3 = ODataEdmV1to3.RetrieveMetadataFromUrl(
                                    owner, executionOptions,
                                    metaDataUrl,
                                    (url, h) =>
                                    Get(
                                        owner, executionOptions,
                                        sqlExecutionStep,
                                        url, h, null, queryObject,
                                        null, cacheSettings,
                                        true, true, parameters, out executionStatistics, callSafeNameOverrule)
                                );
                                // The metadata retrieval is counted as a single row, however many
                                // entities it returns.
                                IncreaseLogicalSessionIORows(owner, executionOptions, sqlExecutionStep, executionStatistics, 1);

                                return returnValueODataEdmV1to3;
                            }

                        case 4:
                            {
                                ExecutionStatistics executionStatistics = null;
                                // Title-casing for version 4 uses the current thread culture, so
                                // culture-specific casing rules apply to the generated table
                                // names.
                                var returnValueODataEdmV4 = ODataEdmV4.RetrieveMetadataFromUrl(
                                    owner, executionOptions,
                                    CultureInfo.CurrentCulture.TextInfo,
                                    metaDataUrl,
                                    (url, h) =>
                                    Get(
                                        owner, executionOptions,
                                        sqlExecutionStep,
                                        url, h, null, queryObject,
                                        null, cacheSettings,
                                        true, true, parameters, out executionStatistics, callSafeNameOverrule),
                                    getTableNameFuncs,
                                    EnumerateNavigationPropertyBindings,
                                    EnumerateNavigationProperties,
                                    maxFieldDepth);
                                IncreaseLogicalSessionIORows(owner, executionOptions, sqlExecutionStep, executionStatistics, 1);

                                return returnValueODataEdmV4;
                            }
                    }
                }

                // This is reached only when no supported version case returned a result.
                return Enumerable.Empty<EdmEntityInformation>();
            }
            catch (Exception ex)
            {
                // The metadata URL is attached to the exception data before rethrowing. The bare
                // throw keeps the original stack trace.
                ex.Data.AddOrKeepUntyped(
                    owner, executionOptions,
                    "draritix-odata-retrieve-metadata-url",
                    metaDataUrl);

                throw;
            }
        }

        /// <summary>
        /// Add OData entity to data container metadata.
        /// </summary>
        /// <param name="owner">The owner providing logging context and settings.</param>
        /// <param name="executionOptions">The execution Options.</param>        
        /// <param name="sqlExecutionStep">The SQL execution step.</param>
        /// <param name="dataContainerMetadata">The data container metadata.</param>
        /// <param name="catalogName">Name of the catalog.</param>
        /// <param name="schemaName">Name of the schema.</param>
        /// <param name="tableName">Name of the table.</param>
        /// <param name="tableType">Type of the table, such as <code>TABLE</code> or <code>VIEW</code>.</param>
        /// <param name="labelPlural">The label to use in plural form.</param>
        /// <param name="serviceUrl">The OData service URL to retrieve data.</param>
        /// <param name="metadataUrl">The OData metadata URL for describing the data set.</param>
        /// <param name="serverSideFields">The server side fields for which filters are accepted.</param>
        /// <param name="isPartitionSpecific">Whether a table is partition specific.</param>
        /// <param name="primaryKeyField">The field to be used to identity a unique row.</param>
        /// <param name="fieldSelectionMethod">The field selection method.</param>
        /// <param name="defaultFilters">The default filters to apply.</param>
        /// <param name="staticAverageAccessLatencyMs">The static average latency of accessing a row.</param>
        /// <param name="staticAverageFullScanRowsPerMinute">The static average number of full scan rows per minute.</param>
        /// <param name="staticAveragePointQueryRowsPerMinute">The static average number of point query rows per minute.</param>
        /// <param name="staticAverageWriteRowsPerMinute">The static average number of rows written per minute.</param>
        /// <param name="basePath">The base path of the underlying web service.</param>
        /// <param name="tableFunctionParameters">The parameters for a table function.</param>
        /// <param name="serviceUrlForInsert">The OData service URL to use for insert.</param>
        /// <param name="serviceUrlForUpdate">The OData service URL to use for update.</param>
        /// <param name="serviceUrlForDelete">The OData service URL to use for delete.</param>
        /// <param name="canSelect">Whether SELECT is allowed.</param>
        /// <param name="canInsert">Whether INSERT is allowed.</param>
        /// <param name="canUpdate">Whether UPDATE is allowed.</param>
        /// <param name="canDelete">Whether DELETE is allowed.</param>
        /// <param name="documentation">Documentation about the table.</param>
        /// <param name="example">Example of usage.</param>
        /// <param name="webhookTopic">The topic to perform the subscription.</param>
        /// <param name="description">The description of the table.</param>
        /// <param name="technicalDocumentation">The technical documentation of the table.</param>
        /// <param name="clientSideCacheable">Whether the table have limited dynamic contents, so client-side caching is allowed.</param>
        /// <param name="supportsBatchInsert">Whether the INSERT to the table can be batched.</param>
        /// <param name="supportsFiltering">Whether the SQL shaping on the table is needed.</param>
        /// <param name="serviceReturnsXml">Whether the web service returns XML.</param>
        /// <param name="tag">An optional value used by implementations to store specific knowledge.</param>
        public virtual ODataObjectDefinition AddODataEntity(
            GlobalState owner, ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep, DataContainerMetadata dataContainerMetadata,
            string catalogName, string schemaName, string tableName,
            string tableType, string labelPlural,
            string serviceUrl, string metadataUrl,
            ServerSideFilters serverSideFields,
            bool isPartitionSpecific,
            string primaryKeyField,
            ODataFieldSelectionMethod fieldSelectionMethod,
            Dictionary<string, string> defaultFilters,
            long? staticAverageAccessLatencyMs,
            int? staticAverageFullScanRowsPerMinute,
            int? staticAveragePointQueryRowsPerMinute,
            int? staticAverageWriteRowsPerMinute,
            string basePath = null,
            TableFunctionParameterList tableFunctionParameters = null,
            string serviceUrlForInsert = null,
            string serviceUrlForUpdate = null,
            string serviceUrlForDelete = null,
            bool canSelect = true,
            bool canInsert = false,
            bool canUpdate = false,
            bool canDelete = false,
            string documentation = null,
            string example = null,
            string webhookTopic = null,
            string description = null,
            string technicalDocumentation = null,
            bool clientSideCacheable = true,
            bool supportsBatchInsert = true,
            bool supportsFiltering = true,
            bool? serviceReturnsXml = null,
            object tag = null)
        {
            // The service URL is required because it is also passed to IfNullOrEmpty as the
            // alternative for the insert, update and delete URLs.
            if (string.IsNullOrEmpty(serviceUrl))
            {
                throw new DraritixSystemException(
                    owner, executionOptions,
                    "itgenoda757",
                    "The table '" + tableName + "' has no service URL defined.");
            }

            // These values are fixed for every entity registered here: no audit data, no logical
            // key, no new catalog name, and readOnly set to true whatever the can-flags say.
            string catalogNameNew = null;
            DateTime? createdAt = null;
            DateTime? modifiedAt = null;
            long? createdBy = null;
            long? modifiedBy = null;
            string logicalKeyField = null;
            bool? readOnly = true;

            // The object label is always the table name.
            var objectLabelNew = tableName;

            // The qualified name is computed before the definition is constructed. The container
            // key below is taken from the finished definition instead.
            var fullQualifiedName = ObjectDefinition.Qualify(owner, executionOptions, sqlExecutionStep, catalogName, schemaName, tableName, this);
            var newObjectDefinition = new ODataObjectDefinition(
                owner,
                executionOptions,
                serviceUrl,
                serviceUrlForInsert.IfNullOrEmpty(serviceUrl),
                serviceUrlForUpdate.IfNullOrEmpty(serviceUrl),
                serviceUrlForDelete.IfNullOrEmpty(serviceUrl),
                metadataUrl,
                serverSideFields,
                defaultFilters,
                fieldSelectionMethod,
                basePath,
                catalogName,
                schemaName,
                tableName,
                tableType,
                !string.IsNullOrEmpty(description) ? ((ITranslator)Translations).GetTranslation(owner, executionOptions, description) : null,
                fullQualifiedName,
                primaryKeyField,
                documentation,
                catalogNameNew,
                labelPlural,
                createdAt,
                modifiedAt,
                createdBy,
                modifiedBy,
                canSelect,
                canInsert,
                canUpdate,
                canDelete,
                logicalKeyField,
                example,
                readOnly,
                isPartitionSpecific,
                objectLabelNew,
                staticAverageAccessLatencyMs,
                staticAverageFullScanRowsPerMinute,
                staticAveragePointQueryRowsPerMinute,
                staticAverageWriteRowsPerMinute,
                tableFunctionParameters,
                webhookTopic,
                technicalDocumentation,
                clientSideCacheable,
                supportsBatchInsert,
                supportsFiltering,
                serviceReturnsXml,
                tag
                );

            // Registration is keyed by the definition's own full qualified name. The same instance
            // is returned so callers can keep adding fields to it.
            dataContainerMetadata.Add(owner,
                executionOptions,
                sqlExecutionStep,
                newObjectDefinition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep), newObjectDefinition);
            return newObjectDefinition;
        }

        /// <summary>
        /// Add field to OData entity metadata.
        /// </summary>
        /// <param name="owner">The owner providing logging context and settings.</param>
        /// <param name="executionOptions">The execution Options.</param>
        /// <param name="sqlExecutionStep">The SQL execution step.</param>
        /// <param name="dataContainerMetadata">The data container metadata.</param>
        /// <param name="catalogName">Name of the catalog.</param>
        /// <param name="schemaName">Name of the schema.</param>
        /// <param name="tableName">Name of the table.</param>
        /// <param name="fieldName">Name of the field.</param>
        /// <param name="edmDataType">Name of the edm data type.</param>
        /// <param name="nullable">Can the field be null.</param>
        /// <param name="displayControl">The server side control used for the field.</param>
        /// <param name="minLength">Minimum field length allowed during input.</param>
        /// <param name="minLengthPadding">Padding position for minimal length.</param>
        /// <param name="sourcePath">The server side path.</param>
        /// <param name="format">The format of the field.</param>
        /// <param name="labelSingular">The singular label of the field.</param>
        /// <param name="updatePath">The update server side path.</param>
        /// <param name="getValue">The get value delegate.</param>
        /// <param name="canFilterServerSide">Whether the field can be used for server-side data filtering.</param>
        /// <param name="maxLength">Maximum field length allowed during input.</param>
        /// <param name="documentation">The documentation of the field.</param>
        /// <param name="example">The example usage of the field.</param>
        /// <param name="precision">The precision to use for this field type.</param>
        /// <param name="scale">Scale of the field.</param>
        /// <param name="labelPlural">The plural label of the field.</param>
        /// <param name="labelSingularPrefix">The prefix for singular label.</param>
        /// <param name="labelSingularPostfix">The postfix for singular label.</param>
        /// <param name="labelPluralPrefix">The prefix for plural label.</param>
        /// <param name="labelPluralPostfix">The postfix for plural label.</param>
        /// <param name="userChangeable">Whether the field value can be changed interactively by the user in user interfaces.</param>
        /// <param name="presenceRequiredOnUpdate">Whether the field value must be offered when updating a record.</param>
        /// <param name="sourceAdditionalInfo1">Additional field mapping and selection information (1).</param>
        /// <param name="sourceAdditionalInfo2">Additional field mapping and selection information (2).</param>
        /// <param name="sourceAdditionalInfo3">Additional field mapping and selection information (3).</param>
        /// <param name="filterName">Name of the filter in the query parameter to retrieve data from the underlying data source.</param>
        /// <param name="derivedValue">Whether the value is derived from a relative URL.</param>
        /// <param name="canFilterServerSideLessThan">Whether this field can be filtered using the "-lt" when filtering at server-side.</param>
        /// <param name="canFilterServerSideLessThanOrEqual">Whether this field can be filtered using the "-lee" when filtering at server-side.</param>
        /// <param name="canFilterServerSideEquals">Whether this field can be filtered using the "-eq" when filtering at server-side.</param>
        /// <param name="canFilterServerSideNotEquals">Whether this field can be filtered using the "-neq" when filtering at server-side.</param>
        /// <param name="canFilterServerSideGreaterThan">Whether this field can be filtered using the "-gt" when filtering at server-side.</param>
        /// <param name="canFilterServerSideGreaterThanOrEqual">Whether this field can be filtered using the "-gee" when filtering at server-side.</param>
        /// <param name="canFilterServerSideContains">Whether this field can be filtered using the "-like" when filtering at server-side.</param>
        /// <param name="canFilterServerSideAdjacentTerms">Whether this field can be filtered using the server specific "adjacent terms" when filtering at server-side.</param>
        /// <param name="canFilterServerSideAllTerms">Whether this field can be filtered using the server specific "all terms" when filtering at server-side.</param>
        /// <param name="canFilterServerSideAnyTerm">Whether this field can be filtered using the server specific "any term" when filtering at server-side.</param>
        /// <param name="canScanServerSide">Whether this field can be scanned at server side.</param>
        /// <param name="canSortServerSide">Whether this field can be sorted at server side.</param>
        /// <param name="tag">An optional value used by implementations to store specific knowledge.</param>
        protected internal virtual void AddField(
            GlobalState owner, ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep, DataContainerMetadata dataContainerMetadata,
            string catalogName, string schemaName, string tableName,
            string fieldName, string edmDataType, bool nullable,
            string displayControl = null,
            int? minLength = null,
            TextPadding? minLengthPadding = null,
            string sourcePath = null,
            DataFormat? format = null,
            string labelSingular = null,
            string updatePath = null,
            JsonGetValueDelegate getValue = null,
            bool canFilterServerSide = true,
            int? maxLength = null,
            string documentation = null,
            string example = null,
            short? precision = null,
            short? scale = null,
            string labelPlural = null,
            string labelSingularPrefix = null,
            string labelSingularPostfix = null,
            string labelPluralPrefix = null,
            string labelPluralPostfix = null,
            bool? userChangeable = null,
            bool? presenceRequiredOnUpdate = null,
            string sourceAdditionalInfo1 = null,
            string sourceAdditionalInfo2 = null,
            string sourceAdditionalInfo3 = null,
            string filterName = null,
            bool derivedValue = false,
            bool? canFilterServerSideLessThan = null,
            bool? canFilterServerSideLessThanOrEqual = null,
            bool? canFilterServerSideEquals = null,
            bool? canFilterServerSideNotEquals = null,
            bool? canFilterServerSideGreaterThan = null,
            bool? canFilterServerSideGreaterThanOrEqual = null,
            bool? canFilterServerSideContains = null,
            bool? canFilterServerSideAdjacentTerms = null,
            bool? canFilterServerSideAllTerms = null,
            bool? canFilterServerSideAnyTerm = null,
            bool? canScanServerSide = null,
            bool? canSortServerSide = null,
            object tag = null
            )
        {
            try
            {
                // The checks run in this order: catalog, then table name, then container. Schema
                // name and field name are not validated here.
                if (string.IsNullOrEmpty(catalogName))
                {
                    throw new DraritixSystemException(
                        owner, executionOptions,
                        "itgenodr001", $"The catalog name is not specified to which the field '{fieldName}' on table '{tableName}' should be added.");
                }

                if (string.IsNullOrEmpty(tableName))
                {
                    throw new DraritixSystemException(
                        owner, executionOptions,
                        "itgenodr004", "The table name is not specified to which the field '" + fieldName + "' should be added.");
                }

                if (dataContainerMetadata == null)
                {
                    throw new DraritixSystemException(
                        owner, executionOptions,
                        "itgenodr008", "Data container missing.");
                }

                var objectDefinition = dataContainerMetadata.GetObjectDefinitionByName(
                    owner, executionOptions, sqlExecutionStep,
                    catalogName,
                    schemaName,
                    tableName);

                // The table must already be registered, for example through AddODataEntity. Hints
                // are appended to the message only when the lookup finds some.
                if (objectDefinition == null)
                {
                    var objectSpecification = new ObjectSpecification(catalogName, schemaName, tableName);
                    var hints = GetHintsForObject(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, GetFullQualifiedTableName(owner, executionOptions, objectSpecification));

                    var appendix
                        = string.IsNullOrEmpty(hints)
                            ? string.Empty
                            : StringifyFormat.FormatSafe(" " + ((ITranslator)Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_unknown_table_tip_par1"), hints);

                    throw new DraritixSystemException(
                        owner, executionOptions,
                        "itgenodr006", StringifyFormat.FormatSafe(((ITranslator)Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_unknown_table_par1"), objectSpecification.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep)),
                        appendix);
                }

                // This delegates to the overload that takes the resolved object definition. The
                // arguments are positional, including the null after presenceRequiredOnUpdate, so
                // their order must follow that overload's parameter list exactly.
                AddField(
                    owner, executionOptions,
                    sqlExecutionStep, objectDefinition,
                    fieldName, edmDataType, nullable,
                    displayControl,
                    minLength,
                    minLengthPadding,
                    sourcePath,
                    format,
                    labelSingular,
                    updatePath,
                    getValue,
                    canFilterServerSide,
                    maxLength,
                    documentation,
                    example,
                    precision,
                    scale,
                    labelPlural,
                    labelSingularPrefix,
                    labelSingularPostfix,
                    labelPluralPrefix,
                    labelPluralPostfix,
                    userChangeable,
                    presenceRequiredOnUpdate,
                    null,
                    sourceAdditionalInfo1,
                    sourceAdditionalInfo2,
                    sourceAdditionalInfo3,
                    filterName,
                    derivedValue,
                    canFilterServerSideLessThan,
                    canFilterServerSideLessThanOrEqual,
                    canFilterServerSideEquals,
                    canFilterServerSideNotEquals,
                    canFilterServerSideGreaterThan,
                    canFilterServerSideGreaterThanOrEqual,
                    canFilterServerSideContains,
                    canFilterServerSideAdjacentTerms,
                    canFilterServerSideAllTerms,
                    canFilterServerSideAnyTerm,
                    canScanServerSide,
                    canSortServerSide,
                    tag);
            }
            catch (Exception ex)
            {
                // Catalog, schema and table names are attached to any failure, including ones
                // raised by the overload above, and the exception is then rethrown unchanged.
                ex.Data.AddOrKeepUntyped(
                    owner, executionOptions,
                    "draritix-odata-add-field-catalog-name",
                    catalogName);
                ex.Data.AddOrKeepUntyped(
                    owner, executionOptions,
                    "draritix-odata-add-field-schema-name",
                    schemaName);
                ex.Data.AddOrKeepUntyped(
                    owner, executionOptions,
                    "draritix-odata-add-field-table-name",
                    tableName);

                throw;
            }
        }

        #endregion Functions
    }
}
