using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Linq;
using Draritix.Basics;
using Draritix.Data.Providers.Http;

namespace Draritix.Data.Providers.OData
{
    /// <summary>
    /// Provider base class for standard OData providers (JSON) and the Draritix base for such endpoints.
    /// </summary>
    public abstract partial class JsonProviderFromHttpBase : HttpBasedProvider, IJsonConsumingProvider
    {

        /// <summary>
        /// Create rows for functions dependent on the service URL. 
        /// </summary>
        /// <param name="owner">Global state.</param>
        /// <param name="executionOptions">Execution options.</param>
        /// <param name="sqlExecutionStep">SQL execution step executed in.</param>
        /// <returns>Enumeration over rows with the table function parameters.</returns>
        public override IEnumerable<ISparseArray> GetSystemTableFunctionParametersLiveRows(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep? sqlExecutionStep
        )
        {
            SparseArrayPool sparseArrayPool =
                executionOptions.GetSparseArrayObjectPool();

            int idMax = 0;

            // First take the existing, they might collide with the dynamically added paramters.
            foreach (ISparseArray row in base.GetSystemTableFunctionParametersLiveRows(
                         owner,
                         executionOptions,
                         sqlExecutionStep))
            {
                // row[1] holds the parameter id. A value that does not convert to an int leaves
                // the maximum unchanged.
                int? idInRow = DataUtility.ConvertToInt32(
                    owner,
                    executionOptions,
                    row[1]);

                // Existing rows are passed through unchanged and ahead of all dynamic rows. The
                // maximum is final only after every existing row has been read.
                yield return row;

                idMax = Math.Max(
                    idInRow ?? idMax,
                    idMax);
            }

            // New ids continue above the largest id among the existing rows. With existing ids 3,
            // 7 and one value that does not convert, the first new id is 8; with no existing rows
            // it is 1.
            int id = idMax + 1;

            // Only OData definitions outside the "Draritix" schema that have a metadata URL take
            // part. These are the definitions whose parameters are compared with the live metadata
            // below.
            Dictionary<string, ODataObjectDefinition> dynamicObjects =
                GetDataContainerMetadata(
                        owner,
                        executionOptions,
                        sqlExecutionStep)
                    .Where(
                        i => i.Value != null
                             && i.Value.SchemaName != "Draritix"
                             && i.Value is ODataObjectDefinition oDataObjectDefinition
                             && !string.IsNullOrEmpty(oDataObjectDefinition.MetadataUrl)
                    )
                    .ToDictionarySafe(
                        owner,
                        executionOptions,
                        i => i.Key,
                        i => (ODataObjectDefinition)i.Value);

            // First lookup all by URL to not load the same metadata multiple times.
            Dictionary<string, ODataObjectDefinition[]> objectsByServiceUrl =
                dynamicObjects
                    .Values
                    .GroupBy(i => i.ServiceUrlForSelect)
                    .ToDictionarySafe(
                        owner,
                        executionOptions,
                        i => i.Key
                             ?? throw new DraritixSystemException(
                                 owner,
                                 executionOptions,
                                 "itgenoda844",
                                 "Missing service URL for select."),
                        i => i.ToArray());

            // Next create references to tables for that which are new.
            foreach (var (serviceMetadataUrl, schemaName, catalogName) in GetMetadataEndpoints(
                         owner,
                         executionOptions,
                         sqlExecutionStep,
                         dynamicObjects).Distinct())
            {
                // DataContainerAlias fills the first column of every dynamic row.
                string prefix = DataContainerAlias;

                // Each distinct combination of metadata URL, schema and catalog is read once. The
                // cache name joins them, so schema "Sales" and catalog "Crm" give
                // "MetadataSalesCrm". The provider's metadata cache settings are copied with an
                // orthogonal cache type and the provider's public data source flag.
                foreach (EdmEntityInformation entity in RetrieveMetadataFromUrl(
                             owner,
                             executionOptions,
                             sqlExecutionStep,
                             serviceMetadataUrl,
                             "Metadata" + schemaName + catalogName,
                             GetMetadataCacheSettings(
                                 owner,
                                 executionOptions)
                             .CloneAndMerge(
                                 owner,
                                 executionOptions,
                                 CacheType.Temporary,
                                 IsPublicDataSource),
                             GetTableNameFuncs(
                                 owner,
                                 executionOptions)
                         )
                        )
                {
                    // Entities without field information are skipped entirely, including any
                    // parameters they declare.
                    if (entity.Fields == null)
                    {
                        continue;
                    }

                    DraritixTrace.WriteLine(
                        owner,
                        executionOptions,
                        $"Add {entity.Fields.Count:N0} column definitions for object '{entity.Name}'.",
                        "itgenoda415",
                        LoggingLevel.Debug,
                        null,
                        null,
                        null,
                        entity.Fields.Count,
                        null,
                        Name);

                    string serviceUrl = serviceMetadataUrl.Replace("$metadata", entity.Name);
                    string callSafeName = entity.Name;
                    string tableType = entity.ObjectType;
                    // A table counts as new when no registered definition uses this exact service
                    // URL for selects.
                    bool isTableNew = !objectsByServiceUrl.TryGetValue(
                        serviceUrl,
                        out ODataObjectDefinition[]? existingObjects);

                    // Check alternatives for beta.
                    if (isTableNew)
                    {
                        // Retry with "beta/" placed before the division placeholder, so
                        // ".../{division}/Items" becomes ".../beta/{division}/Items". Only the
                        // lookup uses this form; serviceUrl keeps the plain one. If neither form
                        // matches, existingObjects stays null.
                        string tryWithAlternativeUrl = serviceUrl.Replace(
                            "{division}/",
                            "beta/{division}/");

                        isTableNew = !objectsByServiceUrl.TryGetValue(
                            tryWithAlternativeUrl,
                            out existingObjects);
                    }

                    // A one-element array holding null makes the loop below run once. Parameters
                    // of entities without a registered definition are still listed, with the
                    // metadata-derived names and URL.
                    if (existingObjects == null)
                    {
                        DraritixTrace.WriteLine(
                            owner,
                            executionOptions,
                            $"Could not find object information for entity '{entity.Name}' with call safe name '{callSafeName}'.",
                            "itgenoda416",
                            LoggingLevel.Debug,
                            null,
                            null,
                            null,
                            null,
                            null,
                            Name);

                        existingObjects = new ODataObjectDefinition[1];
                    }

                    // One set of parameter rows is produced for each definition sharing the
                    // service URL. The names from GetObjectName do not depend on the definition,
                    // so these sets carry the same table name.
                    foreach (ODataObjectDefinition? odataObjectDefinition in existingObjects)
                    {
                        (string metadataSchemaName, string metadataCatalogName) =
                        ValidateSchemaAndCatalog(
                            owner,
                            executionOptions,
                            schemaName,
                            catalogName);

                        string newSchema;
                        string newCatalog;
                        string newTableName;

                        // GetObjectName receives the validated schema and catalog and the entity
                        // name. Overrides decide the names shown in the rows.
                        GetObjectName(
                            owner,
                            executionOptions,
                            serviceUrl,
                            metadataSchemaName,
                            metadataCatalogName,
                            callSafeName,
                            out newSchema,
                            out newCatalog,
                            out newTableName);

                        // Entities without parameters produce no rows.
                        if (entity.Parameters != null)
                        {
                            // order restarts at 0 for each definition, while id keeps increasing
                            // over the whole enumeration.
                            int order = 0;

                            // Enumerate the parameters.
                            foreach (TableFunctionParameter parameter in entity.Parameters)
                            {
                                ISparseArray sparseArray;

                                try
                                {
                                    // When a definition exists, its own table type is used unless
                                    // it is empty, in which case the metadata type applies. The
                                    // URL column likewise prefers the definition's select URL over
                                    // the derived one. The flag before the table names is true
                                    // when there is no definition, the definition has no parameter
                                    // list, or it has no parameter with the same name (compared
                                    // ordinally). id and order are advanced while the arguments
                                    // are evaluated, before the row is built.
                                    sparseArray = SparseArray.CreateWithPooling(
                                        owner,
                                        executionOptions,
                                        17,
                                        sparseArrayPool,
                                        prefix,
                                        ObjectId,
                                        id++,
                                        parameter.Name,
                                        order++,
                                        parameter.DotnetDataType,
                                        parameter.DatabaseDataType,
                                        parameter.IsPresenceRequired,
                                        DataBasicUtility.ConvertToString(
                                            owner,
                                            executionOptions,
                                            parameter.DefaultValue)!,
                                        parameter.Documentation!,
                                        odataObjectDefinition == null
                                        || odataObjectDefinition.TableFunctionParameters == null
                                        || !odataObjectDefinition.TableFunctionParameters.Any(
                                            i => i.Name == parameter.Name),
                                        newTableName,
                                        newTableName,
                                        odataObjectDefinition?.TableType.IfNullOrEmpty(
                                            tableType)!, // Metadata:tableType
                                        newCatalog, // Metadata:catalog
                                        newSchema, // Metadata:schema
                                        odataObjectDefinition?.ServiceUrlForSelect ?? serviceUrl, // Metadata:url
                                        isTableNew);
                                }
                                catch (Exception e)
                                {
                                    // The parameter name is attached to the exception before
                                    // rethrowing so that a failure points at the parameter. throw;
                                    // keeps the original stack trace.
                                    e.Data.AddOrKeepUntyped(
                                        owner,
                                        executionOptions,
                                        "draritix-odata-add-system-table-function-parameters-live-rows-name",
                                        parameter.Name,
                                        false);

                                    throw;
                                }

                                // The yield sits outside the try because C# forbids yield return
                                // inside a try block that has a catch clause. Only building the
                                // row is covered by the catch.
                                yield return sparseArray;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gets the callbacks used to manipulate names.
        /// </summary>
        /// <param name="owner">Global state.</param>
        /// <param name="executionOptions">Execution options.</param>
        /// <returns>ODataGetTableNameFuncs.</returns>
        public ODataGetTableNameFuncs GetTableNameFuncs(
            GlobalState owner,
            ExecutionOptions executionOptions)
        {
            // Passing the virtual members as delegates lets derived providers change naming and
            // property selection without touching the metadata readers.
            return new ODataGetTableNameFuncs(
                owner,
                executionOptions,
                GetTableNameFromEntitySet,
                GetTableNameFromEntityType,
                GetTableNameFromSingleton,
                GetTableNameFromEntityNavigation,
                ShouldUseProperty,
                GetFieldLabelSingular,
                FlattenSingleValuedNavigationProperties,
                GetForeignKeyColumnNameOverride
            );
        }

        /// <summary>
        /// Whether to flatten single valued navigation properties, defaults to <c>true</c>.
        /// Not flattening could result in errors with navigation properties from the search response of a batch operation.
        /// </summary>
        protected virtual bool FlattenSingleValuedNavigationProperties => true;

        /// <summary>
        /// Override foreign key column names for specific relationships.
        /// Return null to use default naming (NavigationPropertyName + PrimaryKeyName).
        /// </summary>
        /// <param name="entityTypeName">Entity type name.</param>
        /// <param name="navigationPropertyName">Navigation property name.</param>
        /// <returns>Override FK column name or null for default.</returns>
        protected virtual string? GetForeignKeyColumnNameOverride(string entityTypeName, string navigationPropertyName) => null;

        /// <summary>
        /// Gets the table name from an entity set. Override to present a different table name.
        /// </summary>
        /// <param name="owner">Global state.</param>
        /// <param name="executionOptions">Options.</param>
        /// <param name="textInfo">Text info suitable for culture.</param>
        /// <param name="edmEntitySet">Entity set.</param>
        /// <param name="edmNavigationProperty">Navigation property.</param>
        /// <param name="path">Path leading to the Entity Set.</param>
        /// <returns>New name.</returns>
        protected virtual ODataGetTableNameOutput GetTableNameFromEntitySet(
            GlobalState owner,
            ExecutionOptions executionOptions,
            TextInfo textInfo,
            Microsoft.OData.Edm.IEdmEntitySet edmEntitySet,
            Microsoft.OData.Edm.IEdmNavigationProperty? edmNavigationProperty,
            string? path)
        {
            // Without a navigation property the name is the title-cased set name. With one, "me"
            // is first turned into "my", then the path is appended (or the navigation name when
            // the path is empty), and the whole is title-cased. For example, set "me" with
            // navigation "events" gives "myevents" and then "Myevents".
            string identifier
                =
                edmNavigationProperty == null
                    ? GetIdentifierForODataName(
                        owner,
                        executionOptions,
                        textInfo,
                        edmEntitySet.Name)
                    : // For root tables and functions, no append when no navigation path yet.
                    GetIdentifierForODataName(
                        owner,
                        executionOptions,
                        textInfo,
                        GetSimplifiedIdentifierForODataSet(
                            owner,
                            executionOptions,
                            edmEntitySet.Name)
                        +
                        (!string.IsNullOrEmpty(path)
                            ? path!
                            : edmNavigationProperty.Name)
                    );

            return new ODataGetTableNameOutput(
                owner,
                executionOptions,
                identifier,
                true);
        }

        /// <summary>
        /// Get identifier for OData name, culture dependent.
        /// </summary>
        /// <param name="owner">Owner.</param>
        /// <param name="executionOptions">Options.</param>
        /// <param name="textInfo">Textinfo dependent on culture.</param>
        /// <param name="odataName">OData name to convert.</param>
        /// <returns>Identifier.</returns>
        [return: NotNullIfNotNull("odataName")]
        protected virtual string? GetIdentifierForODataName(
            GlobalState owner,
            ExecutionOptions executionOptions,
            TextInfo textInfo,
            string? odataName)
        {
            // Both null and empty input give null.
            if (string.IsNullOrEmpty(odataName)) return null;

            // ToTitleCase uppercases the first letter of each word and lowercases the rest, except
            // for words that are entirely uppercase, using the rules of the given culture. Spaces
            // and slashes are removed only afterwards. "sales order" becomes "Sales Order" and
            // then "SalesOrder", while "salesOrder" becomes "Salesorder".
            var result = textInfo.ToTitleCase(odataName);

            // Some connectors uses the hat in the object name.

            result = result.Replace("/", string.Empty);

            // Some connector use space between words which is removed here.

            result = result.Replace(" ", string.Empty);

            return result;
        }

        /// <summary>
        /// Gets the table name from an entity type. Override to present a different table name.
        /// </summary>
        /// <param name="owner">Global state.</param>
        /// <param name="executionOptions">Options.</param>
        /// <param name="textInfo">Text info suitable for culture.</param>
        /// <param name="edmEntityType">Entity type.</param>
        /// <param name="edmNavigationProperty">Navigation property.</param>
        /// <param name="path">Path leading to the EntityType.</param>
        /// <returns>New name.</returns>
        protected virtual ODataGetTableNameOutput GetTableNameFromEntityType(
            GlobalState owner,
            ExecutionOptions executionOptions,
            TextInfo textInfo,
            Microsoft.OData.Edm.IEdmEntityType edmEntityType,
            Microsoft.OData.Edm.IEdmNavigationProperty? edmNavigationProperty,
            string? path)
        {
            // Same rule as for entity sets, applied to the entity type name.
            string identifier
                =
                edmNavigationProperty == null
                    ? GetIdentifierForODataName(
                        owner,
                        executionOptions,
                        textInfo,
                        edmEntityType.Name)
                    : // For root tables and functions, no append when no navigation path yet.
                    GetIdentifierForODataName(
                        owner,
                        executionOptions,
                        textInfo,
                        GetSimplifiedIdentifierForODataSet(
                            owner,
                            executionOptions,
                            edmEntityType.Name)
                        +
                        (!string.IsNullOrEmpty(path)
                            ? path!
                            : edmNavigationProperty.Name)
                    );

            return new ODataGetTableNameOutput(
                owner,
                executionOptions,
                identifier,
                true);
        }

        /// <summary>
        /// Gets the table name from an singleton. Override to present a different table name.
        /// </summary>
        /// <param name="owner">Global state.</param>
        /// <param name="executionOptions">Options.</param>
        /// <param name="textInfo">Text info suitable for culture.</param>
        /// <param name="edmSingleton">Singleton.</param>
        /// <param name="edmNavigationProperty">Navigation property.</param>
        /// <param name="path">Path leading to the EntityType.</param>
        /// <returns>New name.</returns>
        protected virtual ODataGetTableNameOutput GetTableNameFromSingleton(
            GlobalState owner,
            ExecutionOptions executionOptions,
            TextInfo textInfo,
            Microsoft.OData.Edm.IEdmSingleton edmSingleton,
            Microsoft.OData.Edm.IEdmNavigationProperty? edmNavigationProperty,
            string? path)
        {
            // Same rule as for entity sets, applied to the singleton name.
            string identifier
                =
                edmNavigationProperty == null
                    ? GetIdentifierForODataName(
                        owner,
                        executionOptions,
                        textInfo,
                        edmSingleton.Name)
                    : // For root tables and functions, no append when no navigation path yet.
                    GetIdentifierForODataName(
                        owner,
                        executionOptions,
                        textInfo,
                        GetSimplifiedIdentifierForODataSet(
                            owner,
                            executionOptions,
                            edmSingleton.Name)
                        +
                        (!string.IsNullOrEmpty(path)
                            ? path!
                            : edmNavigationProperty.Name)
                    );

            return new ODataGetTableNameOutput(
                owner,
                executionOptions,
                identifier,
                true);
        }

        private string NormalizeName(
            GlobalState owner,
            ExecutionOptions executionOptions,
            EdmEntityNavigation edmEntityNavigation)
        {
            // The navigation path comes first, then the entity set, entity type and singleton
            // name. A navigation with none of them throws itgenoda431. The result is not
            // title-cased.
            string name
                = !string.IsNullOrEmpty(edmEntityNavigation.NavigationPath)
                    ? edmEntityNavigation.NavigationPath!
                    : edmEntityNavigation.EdmEntitySet != null
                        ? edmEntityNavigation.EdmEntitySet.Name
                        : edmEntityNavigation.EdmEntityType != null
                            ? edmEntityNavigation.EdmEntityType.Name
                            : edmEntityNavigation.EdmSingleton != null
                                ? edmEntityNavigation.EdmSingleton.Name
                                // ReSharper disable once LocalizableElement
                                : throw new DraritixSystemException(
                                    owner,
                                    executionOptions,
                                    "itgenoda431",
                                    $"Unsupported EDM entity navigation '{edmEntityNavigation}'.");

            return GetSimplifiedIdentifierForODataSet(
                owner,
                executionOptions,
                name);
        }

        private string GetSimplifiedIdentifierForODataSet(
            GlobalState owner,
            ExecutionOptions executionOptions,
            string odataName)
        {
            // Only the whole name "me", in any letter case, is mapped to the lowercase "my". All
            // other names are returned unchanged.
            if (string.Equals(
                    odataName,
                    "me",
                    StringComparison.InvariantCultureIgnoreCase))
            {
                return "my";
            }

            return odataName;
        }

        /// <summary>
        /// Gets the table name from an entity navigation. Override to present a different table name.
        /// </summary>
        /// <param name="owner">Global state.</param>
        /// <param name="executionOptions">Options.</param>
        /// <param name="textInfo">Text info suitable for culture.</param>
        /// <param name="parentsIncludingSelf">Parents up to and including self.</param>
        /// <param name="edmNavigationProperty">Navigation property.</param>
        /// <param name="path">Path leading to the EntityType.</param>
        /// <returns>New name.</returns>
        protected virtual ODataGetTableNameOutput GetTableNameFromEntityNavigation(
            GlobalState owner,
            ExecutionOptions executionOptions,
            TextInfo textInfo,
            EdmEntityNavigation[] parentsIncludingSelf,
            Microsoft.OData.Edm.IEdmNavigationProperty? edmNavigationProperty,
            string? path)
        {
            // The normalized names of all parents, self included, are joined as they are; only the
            // trailing path or navigation name is title-cased. Parents "me" and "calendar" with
            // navigation "events" give "my" + "calendar" + "Events" = "mycalendarEvents".
            string firstBit = string.Concat(parentsIncludingSelf.Select(
                i => NormalizeName(
                    owner,
                    executionOptions,
                    i)));

            // path takes precedence over the navigation property name. With neither, only firstBit
            // is used.
            string? secondBit
                = !string.IsNullOrEmpty(path)
                    ? GetIdentifierForODataName(
                        owner,
                        executionOptions,
                        textInfo,
                        path!)
                    : edmNavigationProperty != null
                        ? GetIdentifierForODataName(
                            owner,
                            executionOptions,
                            textInfo,
                            edmNavigationProperty.Name)
                        : null;

            string identifier
                = !string.IsNullOrEmpty(secondBit)
                    ? firstBit + secondBit
                    : firstBit;

            return new ODataGetTableNameOutput(
                owner,
                executionOptions,
                identifier,
                true);
        }

        /// <summary>
        /// Only use property when deciding whether to include a property in a table.
        /// </summary>
        /// <param name="owner">Global state.</param>
        /// <param name="executionOptions">Options.</param>
        /// <param name="tableName">table name in SQL.</param>
        /// <param name="edmProperty">EDM property.</param>
        /// <param name="parentEdmProperty">Parent EDM property.</param>
        /// <returns><c>true</c> to use; otherwise <c>false</c>.</returns>
        protected virtual bool ShouldUseProperty(
            GlobalState owner,
            ExecutionOptions executionOptions,
            string tableName,
            Microsoft.OData.Edm.IEdmProperty edmProperty,
            Microsoft.OData.Edm.IEdmProperty? parentEdmProperty)
        {
            // By default every property is kept.
            return true;
        }

        /// <summary>
        /// Gets the field label. Override to present a different singular field label.
        /// </summary>
        /// <param name="owner">Global state.</param>
        /// <param name="executionOptions">Options.</param>
        /// <param name="tableName">table name in SQL.</param>
        /// <param name="name">Column name in SQL.</param>
        /// <param name="edmProperty">EDM property.</param>
        /// <param name="parentEdmProperty">Parent EDM property.</param>
        /// <returns>New name.</returns>
        protected virtual string GetFieldLabelSingular(
            GlobalState owner,
            ExecutionOptions executionOptions,
            string tableName,
            string name,
            Microsoft.OData.Edm.IEdmProperty edmProperty,
            Microsoft.OData.Edm.IEdmProperty? parentEdmProperty)
        {
            // The capacity equals the exact length of the result, since ToLowerInvariant keeps the
            // length of the name. With a short name "abc" and column "OrderId" the label is
            // "fenladex_abc_orderid". The table name and the properties do not affect the label.
            System.Text.StringBuilder StringBuilder = new System.Text.StringBuilder(
                /* "fenladex_" */ "fenladex_".Length
                +
                /* prefix   */ ShortNameResourceLower.Length
                +
                /* "_"      */ "_".Length
                +
                /* name     */ name.Length
            );


            StringBuilder.Append("fenladex_");
            StringBuilder.Append(ShortNameResourceLower);
            StringBuilder.Append("_");
            StringBuilder.Append(name.ToLowerInvariant());

            return StringBuilder.ToString();
        }

        /// <summary>
        /// Gets the object name. Override to present a different object name.
        /// </summary>
        /// <param name="owner">Global state.</param>
        /// <param name="executionOptions">Execution options.</param>
        /// <param name="serviceUrlForSelect">Service URL for selecting.</param>
        /// <param name="schema">Database schema name in SQL (original name).</param>
        /// <param name="catalog">Database catalog name in SQL (original name).</param>
        /// <param name="tableName">Table name in SQL.</param>
        /// <param name="newSchema">SQL schema name in Draritix SQL.</param>
        /// <param name="newCatalog">SQL catalog name in Draritix SQL.</param>
        /// <param name="newTableName">SQL table name in Draritix SQL.</param>
        protected virtual void GetObjectName(
            GlobalState owner,
            ExecutionOptions executionOptions,
            string serviceUrlForSelect,
            string schema,
            string catalog,
            string tableName,

            out string? newSchema,
            out string? newCatalog,
            out string? newTableName)
        {
            // By default the names pass through unchanged.
            newSchema = schema;
            newCatalog = catalog;
            newTableName = tableName;
        }

        /// <summary>
        /// Whether to enumerate navigation property bindings, defaults to <c>true</c>.
        /// </summary>
        protected virtual bool EnumerateNavigationPropertyBindings => true;

        /// <summary>
        /// Whether to enumerate navigation properties, defaults to <c>true</c>.
        /// </summary>
        protected virtual bool EnumerateNavigationProperties => true;

        /// <summary>
        /// Retrieve the OData metadata data from a URL.
        /// </summary>
        /// <param name="owner">Global state.</param>
        /// <param name="executionOptions">Options.</param>
        /// <param name="sqlExecutionStep">SQL execution step.</param>
        /// <param name="metaDataUrl">URL.</param>
        /// <param name="callSafeNameOverrule">Call safe overrule for logging purpose, for example what the code provided.</param>
        /// <param name="cacheSettings">Cache settings to use.</param>
        /// <param name="getTableNameFuncs">Functions used to convert various entities in the OData metadata model to the Draritix SQL model.</param>
        /// <param name="maxFieldDepth">Maximum field depth, defaults to 5.</param>
        /// <returns>Enumeration with EDM entity information.</returns>
        public IEnumerable<EdmEntityInformation> RetrieveMetadataFromUrl(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep? sqlExecutionStep,
            string? metaDataUrl,
            string? callSafeNameOverrule,
            CacheSettings cacheSettings,
            ODataGetTableNameFuncs getTableNameFuncs,
            int maxFieldDepth = 5)
        {
            // A missing URL is rejected before any placeholder handling or request.
            if (string.IsNullOrEmpty(metaDataUrl))
            {
                // ReSharper disable once LocalizableElement
                throw new DraritixSystemException(
                    owner,
                    executionOptions,
                    "itgenoda361",
                    "Missing metadata URL.");
            }

            ParameterList? parameters = null;
            QueryObject queryObject = null;

            try
            {
                // The partition placeholder is dynamic, hence replace it before retrieving the metadata.

                string? replacePlaceHolder = ServiceUrlPartitionPlaceHolder;

                // Metadata is read with the first initial partition filled in. When there are no
                // initial partitions, firstPartition is null and string.Replace then removes the
                // placeholder from the URL.
                if (!string.IsNullOrEmpty(replacePlaceHolder))
                {
                    string? firstPartition = UserInitialPartitions?.FirstOrDefault();

                    metaDataUrl = metaDataUrl!.Replace(
                        replacePlaceHolder!,
                        firstPartition);
                }

                // Any version other than 1 to 4 falls through to an empty result without an error.
                switch (SupportedEdmVersion)
                {
                    case 1:
                    case 2:
                    case 3:

                        {
                            // The metadata of OData versions 1 to 3 is not read: this build holds no reader for it.
                            throw new DraritixSystemException(
                                owner,
                                executionOptions,
                                "itgenoda940",
                                $"Metadata of OData version {SupportedEdmVersion} is not supported; only OData version 4 metadata can be read.");
                        }

                    case 4:

                        {
                            // Version 4 title-cases names with the current culture, so the same
                            // metadata can give different table names under different cultures.
                            // The naming callbacks, the two navigation flags and maxFieldDepth are
                            // passed only to this reader, not to the version 1 to 3 reader.
                            TextInfo textInfo = CultureInfo.CurrentCulture.TextInfo;
                            ExecutionStatistics? executionStatistics = null;

                            IEnumerable<EdmEntityInformation> result = ODataEdmV4.RetrieveMetadataFromUrl(
                                owner,
                                executionOptions,
                                textInfo,
                                metaDataUrl,
                                (
                                    url,
                                    i
                                ) => Get(
                                    owner,
                                    executionOptions,
                                    sqlExecutionStep,
                                    url,
                                    i,
                                    null,
                                    queryObject,
                                    null,
                                    cacheSettings,
                                    true,
                                    true,
                                    parameters,
                                    out executionStatistics,
                                    callSafeNameOverrule,
                                    null,
                                    null,
                                    true,
                                    null,
                                    true,
                                    null),
                                getTableNameFuncs,
                                EnumerateNavigationPropertyBindings,
                                EnumerateNavigationProperties,
                                maxFieldDepth);

                            IncreaseLogicalSessionIORows(
                                owner,
                                executionOptions,
                                sqlExecutionStep,
                                executionStatistics,
                                1L);

                            return result;
                        }
                }

                // Reached only for an unsupported SupportedEdmVersion.
                return Enumerable.Empty<EdmEntityInformation>();
            }
            catch (Exception exception)
            {
                // The URL recorded here is the one after placeholder replacement, when a
                // replacement happened. throw; rethrows with the original stack trace kept.
                exception.Data.AddOrKeepUntyped(
                    owner,
                    executionOptions,
                    "draritix-odata-retrieve-metadata-url",
                    metaDataUrl,
                    false);

                throw;
            }
        }

        /// <summary>
        /// Add an OData entity. Does not check existence.
        /// </summary>
        /// <param name="owner">Global state.</param>
        /// <param name="executionOptions">Options.</param>
        /// <param name="sqlExecutionStep">SQL execution step.</param>
        /// <param name="dataContainerMetadata">Object store.</param>
        /// <param name="catalogName">Catalog name.</param>
        /// <param name="schemaName">Schema name.</param>
        /// <param name="tableName">Table name.</param>
        /// <param name="tableType">Table type.</param>
        /// <param name="labelPlural">Label in the plural form.</param>
        /// <param name="serviceUrl">Service URL for reads.</param>
        /// <param name="metadataUrl">Metadata URL.</param>
        /// <param name="serverSideFields">Server side filter definitions.</param>
        /// <param name="isPartitionSpecific">Whether the results are partition specific.</param>
        /// <param name="primaryKeyField">Primary key field.</param>
        /// <param name="fieldSelectionMethod">Field selection method.</param>
        /// <param name="defaultFilters">Default filters.</param>
        /// <param name="staticAverageAccessLatencyMs">Static average access latency over a network in milliseconds.</param>
        /// <param name="staticAverageFullScanRowsPerMinute">Static average full scan rows per minute.</param>
        /// <param name="staticAveragePointQueryRowsPerMinute">Static average point query rows per minute.</param>
        /// <param name="staticAverageWriteRowsPerMinute">Static average write rows per minute.</param>
        /// <param name="basePath">Path root where this object is found in a hierarchy.</param>
        /// <param name="tableFunctionParameters">Table function parameters for calls.</param>
        /// <param name="serviceUrlForInsert">Service URL for inserts.</param>
        /// <param name="serviceUrlForUpdate">Service URL for updates.</param>
        /// <param name="serviceUrlForDelete">Service URL for deletes.</param>
        /// <param name="canSelect">Whether selecting is possible.</param>
        /// <param name="canInsert">Whether inserts are possible.</param>
        /// <param name="canUpdate">Whether updates are possible.</param>
        /// <param name="canDelete">Whether deletes are possible.</param>
        /// <param name="documentation">Documentation.</param>
        /// <param name="example">Example.</param>
        /// <param name="webhookTopic">Webhook topic, if supported by list entity.</param>
        /// <param name="description">Description of what the object does.</param>
        /// <param name="technicalDocumentation">Technical documentation.</param>
        /// <param name="clientSideCacheable">Whether the object can be locally cached by an Draritix client, defaults to Yes.</param>
        /// <param name="supportsBatchInsert">Whether the object supports batch inserts, defaults to Yes.</param>
        /// <param name="supportsFiltering">Whether the object supports local filtering (including joins), defaults to Yes.</param>
        /// <param name="serviceReturnsXml">Whether the service returns XML on a standard OData call by default, i.e. not JSON). Default No.</param>
        /// <param name="tag">Data attached by provider to be used in overloaded methods.</param>
        /// <returns>ODataObjectDefinition.</returns>
        public virtual ODataObjectDefinition AddODataEntity(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep? sqlExecutionStep,
            DataContainerMetadata dataContainerMetadata,
            string catalogName,
            string schemaName,
            string tableName,
            string tableType,
            string labelPlural,
            string serviceUrl,
            string? metadataUrl,
            ServerSideFilters serverSideFields,
            bool isPartitionSpecific,
            string? primaryKeyField,
            ODataFieldSelectionMethod fieldSelectionMethod,
            Dictionary<string, string>? defaultFilters,
            double? staticAverageAccessLatencyMs,
            int? staticAverageFullScanRowsPerMinute,
            int? staticAveragePointQueryRowsPerMinute,
            int? staticAverageWriteRowsPerMinute,
            string? basePath = null,
            TableFunctionParameterList? tableFunctionParameters = null,
            string? serviceUrlForInsert = null,
            string? serviceUrlForUpdate = null,
            string? serviceUrlForDelete = null,
            bool canSelect = true,
            bool canInsert = false,
            bool canUpdate = false,
            bool canDelete = false,
            string? documentation = null,
            string? example = null,
            string? webhookTopic = null,
            string? description = null,
            string? technicalDocumentation = null,
            bool clientSideCacheable = true,
            bool supportsBatchInsert = true,
            bool supportsFiltering = true,
            bool? serviceReturnsXml = null,
            object? tag = null)
        {
            // A definition without a service URL is rejected before anything is registered.
            if (string.IsNullOrEmpty(serviceUrl))
            {
                throw new DraritixSystemException(
                    owner,
                    executionOptions,
                    "itgenoda757",
                    "The table '" + tableName + "' has no service URL defined.");
            }

            // These values are always empty or default for OData entities. The entity is always
            // marked supported, and its simple name equals the table name.
            string? alternativeName = null;
            DateTime? creationDate = null;
            DateTime? modificationDate = null;
            long? cacheCheckLag = null;
            long? cacheMaximumLife = null;

            string? overruleObject = null;
            bool isSupported = true;
            string simpleTableName = tableName;

            string fullName = ObjectDefinition.Qualify(
                owner,
                executionOptions,
                sqlExecutionStep,
                catalogName,
                schemaName,
                tableName,
                this,
                true);

            // An empty description stays null instead of being translated.
            string? translatedDescription
                = string.IsNullOrEmpty(description)
                    ? null
                    : ((ITranslator)Helpers.Translations).GetTranslation(owner, executionOptions, description!);

            // Insert, update and delete URLs fall back to the select URL when null or empty. The
            // can flags are passed on independently of that fallback.
            ODataObjectDefinition result = new ODataObjectDefinition(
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
                translatedDescription,
                fullName,
                primaryKeyField,

                documentation,
                alternativeName,
                labelPlural,
                creationDate,
                modificationDate,
                cacheCheckLag,
                cacheMaximumLife,
                canSelect,
                canInsert,
                canUpdate,
                canDelete,
                overruleObject,
                example,

                isSupported,
                isPartitionSpecific,
                simpleTableName,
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
                tag);

            // The entity is registered under the definition's own fully qualified name. No
            // existence check is made here, so the caller has to check for an existing entry
            // first.
            dataContainerMetadata.Add(
                owner,
                executionOptions,
                sqlExecutionStep,
                result.GetFullQualifiedName(
                    owner,
                    executionOptions,
                    sqlExecutionStep),
                result);

            return result;
        }
    }
}
