using Draritix.Basics;

using Microsoft.OData.Edm;
using Microsoft.OData.Edm.Csdl;
using Microsoft.OData.Edm.Validation;
using Microsoft.OData.Edm.Vocabularies;

using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;

// See https://www.odata.org/documentation/odata-version-4-0/odata-version-4-0-part1-protocol/#ODataJSONFormat
// See https://www.odata.org/documentation/odata-version-4-0/json-format/#RelatedEntityIdentityInJSONCollectionPropertyValues

namespace Draritix.Data.Providers.OData;

/// <summary>
/// Utility for handling OData 4 sources.
/// </summary>
public static class ODataEdmV4
{
    /// <summary>
    /// A process-wide, single-entry memo of the last model that parsed without errors, keyed by the
    /// exact URL string. A different URL replaces it.
    /// </summary>
    private static string? lastMetaDataUrl = null;
    private static IEdmModel? lastModel = null;
    private static IEnumerable<EdmError>? lastErrors = null;

    /// <summary>
    /// Limits how far navigation chains are followed below a root set or singleton. It is separate
    /// from maxFieldDepth, which only limits column nesting. The first level runs at depth 0, so
    /// levels 0, 1 and 2 yield tables and depth 3 stops. A cycle such as Order→Customer→Orders is
    /// cut only by this limit.
    /// </summary>
    private const int MaximumRecursionDepth = 3;

    /// <summary>
    /// Retrieve the metadata from an OData url specified as
    /// https://services.odata.org/V4/Northwind/Northwind.svc/$metadata .
    /// </summary>
    /// <param name="owner">State.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="textInfo">Localisation.</param>
    /// <param name="metaDataUrl">Url to retrieve metadata from.</param>
    /// <param name="httpGetFunc">Function which actually does the HTTP GET invocation.</param>
    /// <param name="getTableNameFuncs">Functions to parametrise the determination of the table name.</param>
    /// <param name="enumerateNavigationPropertyBindings">Flag indicating enumeration of the navigation property bindings (relation pattern 1).</param>
    /// <param name="enumerateNavigationProperties">Flag indicating enumeration of the navigation property bindings (relation pattern 2).</param>
    /// <param name="maxFieldDepth">Maximum depth of the recursive columns of navigation properties and complex types.</param>
    /// <returns>Collection of information about the requested entity.</returns>
    public static IEnumerable<EdmEntityInformation> RetrieveMetadataFromUrl(GlobalState owner, ExecutionOptions? executionOptions,
        TextInfo textInfo,
        string metaDataUrl, Func<string, string, string?> httpGetFunc, ODataGetTableNameFuncs getTableNameFuncs,
        bool enumerateNavigationPropertyBindings,
        bool enumerateNavigationProperties,
        int maxFieldDepth)
    {
        // This is an iterator, so nothing here runs until the caller starts enumerating: no memo
        // check, no cache lookup and no HTTP GET. Each new enumeration repeats the work from the
        // memo check onward, and exceptions thrown below surface during enumeration rather than at
        // the call.
        bool ok;
        IEdmModel? model;
        IEnumerable<EdmError>? errors;

        // On a memo hit the parsed model is reused without touching the URL cache or HTTP. Only an
        // error-free parse is memoised, so lastErrors is then an empty sequence and passes the
        // check below.
        if (metaDataUrl == lastMetaDataUrl && lastModel != null)
        {
            model = lastModel;
            errors = lastErrors;
            ok = true;
        }
        else
        {
            string? metaData = null;

            // Second level of caching: the URL cache holds the raw metadata text, so a memo miss
            // can still avoid the HTTP GET.
            StorageEntry<UrlCacheEntryValue>? storageEntry = UrlCache.Current.LookupEntry(metaDataUrl);

            bool doRetrieve = false;

            if (storageEntry != null)
            {
                UrlCacheEntryValue? entryValue = storageEntry.Value;

                if (entryValue != null)
                {
                    DraritixTrace.WriteLine(owner, executionOptions, "Using metadata URL '" + HttpHelper.AnonymizeUrl(owner, executionOptions, metaDataUrl) + "' from cache.", "itgenoev022", LoggingLevel.Debug);
                    metaData = entryValue.Content;
                    // A cached entry is used as is, even when its content is empty. The GET below
                    // runs only when no entry value was found.
                    doRetrieve = true;
                }
            }

            if (!doRetrieve)
            {
                DraritixTrace.WriteLine(owner, executionOptions, "Retrieving metadata from URL '" + HttpHelper.AnonymizeUrl(owner, executionOptions, metaDataUrl) + "'.", "itgenoev023", LoggingLevel.Debug);

                // A null or empty response is not cached and leads to no tables, without an
                // exception.
                metaData = httpGetFunc(metaDataUrl, "application/xml");

                if (!string.IsNullOrEmpty(metaData))
                {
                    long estimatedSize = SizeUtility.GetEstimateSizeBytes(owner, executionOptions, metaData);

                    UrlCacheEntryValue entryValue = new UrlCacheEntryValue(metaDataUrl, metaData);

                    StorageEntry<UrlCacheEntryValue> toCache =
                        new StorageEntry<UrlCacheEntryValue>(entryValue, null, estimatedSize);
                    UrlCache
                        .Current
                        .Store(owner, executionOptions, metaDataUrl, toCache);
                }
            }

            if (!string.IsNullOrEmpty(metaData))
            {
                var document = new XmlDocument();

                // With no resolver, loading does not fetch external DTDs or entities referenced
                // from the metadata.
                document.XmlResolver = null;

                document.LoadXml(metaData);

                var readers = new List<XmlReader> { };

                var disposables = new List<IDisposable>();

                try
                {
                    // GetElementsByTagName matches the qualified name literally, so the root must
                    // use the "edmx" prefix. Any other prefix produces no reader and the "too few"
                    // error.
                    foreach (XmlElement docElement in document.GetElementsByTagName("edmx:Edmx"))
                    {
                        string xml = docElement.OuterXml;

                        if (string.IsNullOrEmpty(xml))
                        {
                            throw
                                new DraritixSystemException(owner, executionOptions, "itgenoev002", "Missing XML.");
                        }

                        StringReader stringReader = new StringReader(xml);

                        XmlReader xmlReader =
                            XmlReader.Create(stringReader);

                        readers.Add(xmlReader);

                        // The reader is added first, so it is disposed before the StringReader it
                        // reads from.
                        disposables.Add(xmlReader);
                        disposables.Add(stringReader);
                    }

                    // Exactly one EDMX element is accepted.
                    if (readers.Count > 1)
                    {
                        throw
                            new DraritixSystemException(owner, executionOptions, "itgenoev003", "Reading OData 4 metadata yielded too many EDMX schemas.");
                    }

                    if (readers.Count < 1)
                    {
                        throw
                            new DraritixSystemException(owner, executionOptions, "itgenoev004", "Reading OData 4 metadata yielded too few EDMX schemas.");
                    }

                    // Parsing must stay inside the try, because the finally block disposes the
                    // readers it reads from.
                    ok = CsdlReader.TryParse(readers[0], out model, out errors);
                }
                finally
                {
                    disposables.ForEach(c => c.Dispose());
                }
            }
            else
            {
                // Missing metadata yields an empty sequence, not an exception.
                model = null;
                ok = false;
                errors = null;
            }
        }

        // A parse with errors, or with a null error list, also yields an empty sequence silently
        // and leaves the memo unchanged.
        if (ok && model != null && errors != null && errors.Count() == 0)
        {
            lastMetaDataUrl = metaDataUrl;
            lastModel = model;
            lastErrors = errors;

            // Order within each container: entity sets first, then singletons, then operation
            // imports.
            foreach (var entityContainer in model.SchemaElements.OfType<IEdmEntityContainer>())
            {
                foreach (var edmEntitySet in entityContainer.EntitySets())
                {
                    foreach (var entityInformation in
                        RetrieveDatabaseColumns(owner, executionOptions, textInfo,
                            model, edmEntitySet, getTableNameFuncs,
                            enumerateNavigationPropertyBindings, enumerateNavigationProperties,
                            maxFieldDepth)
                    )
                    {
                        yield return entityInformation;
                    }
                }

                foreach (var edmSingleton in entityContainer.Singletons())
                {
                    foreach (var entityInformation in
                        RetrieveDatabaseColumns(owner, executionOptions, textInfo,
                             model, edmSingleton, getTableNameFuncs,
                             enumerateNavigationPropertyBindings, enumerateNavigationProperties,
                             maxFieldDepth)
                    )
                    {
                        yield return entityInformation;
                    }
                }

                foreach (var edmOperationImport in entityContainer.OperationImports())
                {
                    foreach (var entityInformation in
                        RetrieveDatabaseColumns(owner, executionOptions, textInfo,
                        model, edmOperationImport, getTableNameFuncs,
                        maxFieldDepth)
                   )
                    {
                        yield return entityInformation;
                    }
                }
            }
        }
    }

    private static IEnumerable<EdmEntityInformation> RetrieveDatabaseColumns(GlobalState owner, ExecutionOptions? executionOptions,
        TextInfo textInfo,
        IEdmModel model, IEdmOperationImport operationImport,
        ODataGetTableNameFuncs getTableNameFuncs,
        int maxDepth)
    {
        DraritixTrace.WriteLine(owner, executionOptions, $"Enumerating operation '{operationImport.Name}'.", "itgenoev010", LoggingLevel.Debug);

        // Only function imports produce a table function; action imports yield nothing.
        if (operationImport is IEdmFunctionImport functionImport)
        {
            int ordinal = 0;
            string tableName = functionImport.Name;
            string? format = null;
            string? columnName = null;

            IEdmExpression? edmExpression = functionImport.EntitySet;

            // A function import with no entity set yields no table.
            if (edmExpression == null)
            {
                yield break;
            }
            else
            {
                TableFunctionParameterList functionParameter =
                    new TableFunctionParameterList();

                foreach (var parameter in functionImport.Function.Parameters)
                {
                    GetDataTypeInformation(owner, executionOptions,
                        tableName, parameter.Name, parameter.Type,
                        out string? edmDataType, out string? dotNetDataType, out string? databaseDataType,
                        out bool nullable,
                        out int? maxLength,
                        out int? precision, out int? scale);

                    functionParameter.Add(
                        new TableFunctionParameter(
                            owner, executionOptions,
                            parameter.Name,
                            EnsurePresent(owner, executionOptions, parameter.Name, dotNetDataType),
                            databaseDataType,
                            !nullable
                        )
                    );
                }

                // The EntitySet property is internal.
                var entitySetProperty =
                    edmExpression
                        .GetType()
                        .GetProperty("ReferencedEntitySet");

                // When the runtime expression type lacks this property, GetProperty returns null
                // and the function is skipped silently.
                if (entitySetProperty == null)
                {
                    yield break;
                }

                var referencedEntitySet =
                    entitySetProperty.GetValue(edmExpression)
                        as IEdmEntitySet;

                if (referencedEntitySet == null)
                {
                    yield break;
                }

                var entityType =
                    EntityType(referencedEntitySet);

                var keys =
                    entityType.Key();

                // Only the first key part becomes the id name, so with a composite key the other
                // parts are not reflected. The id name is null when there is no key.
                string? idName = keys?.FirstOrDefault()?.Name;

                var properties = entityType.Properties();

                DatabaseColumnDefinitionCollection columnCollection =
                    new DatabaseColumnDefinitionCollection(properties.Count());

                foreach (var property in properties)
                {
                    EnumerateDatabaseColumnInformation(owner, executionOptions,
                        columnCollection, property, null,
                        tableName, null, null, false,
                        ref ordinal, 0, maxDepth,
                        getTableNameFuncs);
                }

                // Only the function's own parameters are attached; no key parameters are added.
                IsQueryable(model, entityType, out bool supportIsQueryable);

                yield return
                  new EdmEntityInformation(tableName, tableName,
                      idName, "tablefunction", columnCollection, functionParameter,
                      format, columnName, supportIsQueryable, false, false, false);
            }
        }
    }

    private static IEnumerable<EdmEntityInformation> RetrieveDatabaseColumns(GlobalState owner, ExecutionOptions? executionOptions,
        TextInfo textInfo,
        IEdmModel model,
        EdmEntityNavigation[] parents,
        IEdmNavigationProperty parentNavigationProperty,
        string parentNavigationPath,
        string parentName,
        ParameterList? parameters,
        ODataGetTableNameFuncs getTableNameFuncs,
        int depth,
        int maxDepth)
    {
        if (depth >= MaximumRecursionDepth)
        {
            yield break;
        }

        DraritixTrace.WriteLine(owner, executionOptions, "Enumerating navigation properties from parent '" + parentName + "'.", "itgenoev008", LoggingLevel.Debug);

        var entityType =
            parentNavigationProperty.ToEntityType();

        string navigationPath = parentNavigationPath;

        if (string.Equals(parentName, "me", StringComparison.OrdinalIgnoreCase)) {
            parentName =
                parentName
                      .Replace("e", "y")
                      .Replace("E", "Y");
        }

        string parentNamePath = parentName;

        EdmEntityNavigation[] entityNavigations =
           parents.Append(EdmEntityNavigation.FromEdmEntityType(entityType, parentNavigationProperty.GetPartnerPath().Path)).ToArray();

        foreach (var subNavigationProperty in entityType.NavigationProperties())
        {
            var subEntityType =
                subNavigationProperty.ToEntityType();

            if (subEntityType == null)
            {
                continue;
            }

            var subKeys =
                subEntityType.Key();

            string? subIdName =
                subKeys?
                    .FirstOrDefault()?
                    .Name;

            int subOrdinal = 0;

            ODataGetTableNameOutput determinedTableName =
                getTableNameFuncs.GetTableName(owner, executionOptions, textInfo,
                    entityType, subNavigationProperty);

            if (!determinedTableName.Use)
            {
                continue;
            }

            string tableName = determinedTableName.Name;

            string subTableName = parentNamePath + tableName;
            string? format = null;
            string? columnName = null;

            var functionPath = new StringBuilder(256);

            if (!string.IsNullOrEmpty(navigationPath))
            {
                functionPath.Append(navigationPath);
            }

            functionPath.Append(subNavigationProperty.Name);
            functionPath.Append("/");

            string subFunctionContext =
                functionPath.ToString();

            var properties = subEntityType.Properties();

            DatabaseColumnDefinitionCollection columnCollection =
                new DatabaseColumnDefinitionCollection(properties.Count());

            foreach (var property in properties)
            {
                EnumerateDatabaseColumnInformation(owner, executionOptions,
                    columnCollection, property, parent: null,
                    subTableName, null, null, false,
                    ref subOrdinal, 0, maxDepth,
                    getTableNameFuncs);
            }

            IsQueryable(model, subEntityType, out bool supportIsQueryable);

            yield return
                new EdmEntityInformation(subTableName, subFunctionContext,
                    subIdName, "table", columnCollection, null,
                    format, columnName, supportIsQueryable, false, false, false);

            foreach (var result in
                RetrieveDatabaseColumns(owner, executionOptions,
                    textInfo,
                    model, entityNavigations, subNavigationProperty,
                    subFunctionContext, subTableName,
                    null,
                    getTableNameFuncs,
                    depth + 1, maxDepth))
            {
                yield return result;
            }
        }
    }

    private static IEnumerable<EdmEntityInformation> RetrieveDatabaseColumns(GlobalState owner, ExecutionOptions? executionOptions,
        TextInfo textInfo,
        IEdmModel model,
        IEdmEntitySet edmEntitySet,
        ODataGetTableNameFuncs getTableNameFuncs,
        bool enumerateNavigationPropertyBindings,
        bool enumerateNavigationProperties,
        int maxDepth)
    {
        DraritixTrace.WriteLine(owner, executionOptions, $"Enumerating entity set '{edmEntitySet.Name}'.", "itgenoev005", LoggingLevel.Debug);

        var entityType = EntityType(edmEntitySet);

        ODataGetTableNameOutput determineTableName =
           getTableNameFuncs.GetTableName(owner, executionOptions, textInfo,
                    edmEntitySet);

        if (!determineTableName.Use)
        {
            yield break;
        }

        string tableName = determineTableName.Name;
        string? format = null;
        string? columnName = null;

        // This is checked only after the name function accepted the set, so a vetoed set never
        // throws here.
        if (entityType == null)
        {
            throw new DraritixSystemException(owner, executionOptions,
                "itgenoev027",
                "Missing entity type of entity set.");
        }

        var keys = entityType.Key();

        string? idName = keys?.FirstOrDefault()?.Name;

        int ordinal = 0;

        string path;

        // The set's path takes precedence over its name as the table's path.
        if (!string.IsNullOrEmpty(edmEntitySet.Path?.Path))
        {
            path = edmEntitySet.Path.Path;
        }
        else
        {
            path = edmEntitySet.Name;
        }

        var properties = entityType.Properties();

        DatabaseColumnDefinitionCollection columnCollection =
            new DatabaseColumnDefinitionCollection(properties.Count());

        foreach (var property in properties)
        {
            EnumerateDatabaseColumnInformation(owner, executionOptions, columnCollection, property, null,
                tableName, null, null, false,
                ref ordinal, 0, maxDepth,
                getTableNameFuncs);
        }

        var trackedCollectionNavigationProperties =
            new List<EdmEntityCollectionNavigation>();

        // Without flattening, single-valued relations are expected as foreign-key columns and
        // collection relations are recorded. This runs after the columns are enumerated, because
        // the warning checks the finished column collection.
        if (!getTableNameFuncs.FlattenSingleValuedNavigationProperties)
        {
            WarnOfMissingForeignKeyColumns(owner, executionOptions, entityType,
                columnCollection, tableName, getTableNameFuncs);

            trackedCollectionNavigationProperties.AddRange(
                RetrieveEntityCollectionNavigationProperties(entityType, getTableNameFuncs));
        }

        IsQueryable(model, entityType, out bool supportIsQueryable);

        // Only entity-set tables carry the three true flags and the collection navigations.
        // Singletons and navigated tables pass false.
        EdmEntityInformation information =
            new EdmEntityInformation(tableName, path, idName, "table", columnCollection,
                null, format, columnName, supportIsQueryable, true, true, true)
            {
                CollectionNavigations = trackedCollectionNavigationProperties
            };

        // The root table is yielded before any of its related tables.
        yield return information;

        // The chain of parents passed to the name function starts at this set and grows by one
        // entry per navigation level.
        EdmEntityNavigation[] parents =
            [EdmEntityNavigation.FromEdmEntitySet(edmEntitySet)];

        if (enumerateNavigationPropertyBindings)
        {
            if (edmEntitySet.NavigationPropertyBindings != null)
            {
                foreach (var result in
                    RetrieveDatabaseColumns(owner, executionOptions,
                        textInfo,
                        model, getTableNameFuncs, parents,
                        entityType, path,
                        edmEntitySet.NavigationPropertyBindings, maxDepth))
                {
                    yield return result;
                }
            }
        }

        if (enumerateNavigationProperties)
        {
            // Navigation starts at depth 0 with no inherited parameters.
            foreach (var result in
                RetrieveDatabaseColumns(owner, executionOptions,
                    textInfo,
                    model, getTableNameFuncs, parents,
                    entityType, path, null, entityType.NavigationProperties(), 0, maxDepth))
            {
                yield return result;
            }
        }
    }

    private static IEnumerable<EdmEntityInformation> RetrieveDatabaseColumns(GlobalState owner, ExecutionOptions? executionOptions,
        TextInfo textInfo,
        IEdmModel model,
        ODataGetTableNameFuncs getTableNameFuncs,
        EdmEntityNavigation[] parents,
        IEdmEntityType entityType, string path,
        TableFunctionParameterList? parentParameters,
        IEnumerable<IEdmNavigationProperty> navigationProperties,
        int depth,
        int maxDepth)
    {
        if (depth >= MaximumRecursionDepth)
        {
            yield break;
        }

        foreach (var navigationProperty in navigationProperties)
        {
            DraritixTrace.WriteLine(owner, executionOptions, $"Enumerating navigation property '{navigationProperty.Name}' from entity '{entityType.Name}'.", "itgenoev007", LoggingLevel.Debug);

            var targetEntityType =
                navigationProperty.ToEntityType();

            if (targetEntityType == null)
            {
                continue;
            }

            var targetKeys =
                targetEntityType.Key();

            string? idName =
                targetKeys?
                    .FirstOrDefault()?
                    .Name;

            int ordinal = 0;

            ODataGetTableNameOutput determinedTableName =
                getTableNameFuncs.GetTableName(owner, executionOptions, textInfo,
                    parents, navigationProperty);

            if (!determinedTableName.Use)
            {
                continue;
            }

            string tableName = determinedTableName.Name;
            string? format = null;
            string? columnName = null;

            var functionPath = new StringBuilder(256);

            if (!string.IsNullOrEmpty(path))
            {
                functionPath.Append(path);

                if (!path.EndsWith("/"))
                {
                    functionPath.Append("/");
                }
            }

            TableFunctionParameterList subOperationParameters;

            // Each navigation property gets its own list, seeded from the parent's parameters,
            // before this level's keys are appended, so sibling navigations do not see each
            // other's keys.
            if (parentParameters != null)
            {
                subOperationParameters =
                    new TableFunctionParameterList(owner, executionOptions,
                        parentParameters);
            }
            else
            {
                subOperationParameters =
                    new TableFunctionParameterList();
            }

            // Only the source entity's key goes into the path and the parameters; the target's key
            // is added at the next level. Example: path "Orders", type Order with key Id and
            // navigation Customer give "Orders/{OrderId}/Customer/" with parameter OrderId. One
            // level further, Customer with key Id and navigation Address gives
            // "Orders/{OrderId}/Customer/{CustomerId}/Address/" with parameters OrderId and
            // CustomerId.
            foreach (var keyPart in entityType.Key())
            {
                // Prefixing the type name keeps parameters from different levels apart as they
                // accumulate, since many keys share a name such as Id.
                string keyPartName =
                    entityType.Name + keyPart.Name;

                // A type met again at a deeper level, such as a self-referencing navigation
                // property, also carries the depth in its parameter name.
                if (path?.Contains("{" + keyPartName + "}") == true)
                    keyPartName = entityType.Name + depth.ToString(CultureInfo.InvariantCulture) + keyPart.Name;

                functionPath.Append("{");
                functionPath.Append(keyPartName);
                functionPath.Append("}");
                functionPath.Append("/");

                GetDataTypeInformation(owner, executionOptions,
                    tableName, keyPartName, keyPart.Type,
                    out string? edmDataType, out string? dotNetDataType, out string? databaseDataType,
                    out bool nullable,
                    out int? maxLength,
                    out int? precision, out int? scale);

                subOperationParameters.Add(
                    new TableFunctionParameter(
                        owner, executionOptions,
                        keyPartName,
                        EnsurePresent(owner, executionOptions, keyPartName, dotNetDataType),
                        databaseDataType,
                        !nullable
                    )
                );
            }

            functionPath.Append(navigationProperty.Name);
            functionPath.Append("/");

            string subFunctionContext =
                functionPath.ToString();

            var properties = targetEntityType.Properties();

            DatabaseColumnDefinitionCollection columnCollection =
                new DatabaseColumnDefinitionCollection(properties.Count());

            foreach (var property in properties)
            {
                EnumerateDatabaseColumnInformation(owner, executionOptions,
                    columnCollection, property, parent: null,
                    tableName, null, null, false,
                    ref ordinal, 0, maxDepth,
                    getTableNameFuncs);
            }

            IsQueryable(model, targetEntityType, out bool supportIsQueryable);

            yield return
                new EdmEntityInformation(tableName, subFunctionContext,
                    idName, "tablefunction", columnCollection, subOperationParameters,
                    format, columnName, supportIsQueryable, false, false, false);

            // Without a partner path, the navigation name stands in for the way back from the
            // target.
            EdmEntityNavigation[] entityNavigations =
               parents.Append(EdmEntityNavigation.FromEdmEntityType(targetEntityType, navigationProperty.GetPartnerPath()?.Path ?? navigationProperty.Name)).ToArray();

            foreach (var result in
                RetrieveDatabaseColumns(owner, executionOptions,
                    textInfo,
                    model, getTableNameFuncs, entityNavigations,
                    targetEntityType, subFunctionContext,
                    subOperationParameters,
                    targetEntityType.NavigationProperties(),
                    depth + 1, maxDepth))
            {
                yield return result;
            }
        }
    }

    private static IEnumerable<EdmEntityInformation> RetrieveDatabaseColumns(GlobalState owner, ExecutionOptions? executionOptions,
        TextInfo textInfo,
        IEdmModel model,
        ODataGetTableNameFuncs getTableNameFuncs,
        EdmEntityNavigation[] parents,
        IEdmEntityType entityType, string path,
        IEnumerable<IEdmNavigationPropertyBinding> navigationPropertyBindings,
        int maxDepth)
    {
        foreach (var navigationPropertyBinding in navigationPropertyBindings)
        {
            DraritixTrace.WriteLine(owner, executionOptions, $"Enumerating navigation property bindings from entity '{entityType.Name}'.", "itgenoev006", LoggingLevel.Debug);

            var result = RetrieveDatabaseColumns(owner, executionOptions,
                textInfo,
                model, getTableNameFuncs, parents, entityType,
                path, navigationPropertyBinding, maxDepth);

            // Bindings that cannot be resolved, have no entity type or are vetoed come back as
            // null and are skipped.
            if (result != null)
            {
                yield return result;
            }
        }
    }

    private static IEnumerable<EdmEntityInformation> RetrieveDatabaseColumns(GlobalState owner, ExecutionOptions? executionOptions,
        TextInfo textInfo,
        IEdmModel model,
        IEdmSingleton singleton,
        ODataGetTableNameFuncs getTableNameFuncs,
        bool enumerateNavigationPropertyBindings,
        bool enumerateNavigationProperties,
        int maxDepth)
    {
        DraritixTrace.WriteLine(owner, executionOptions, $"Enumerating singleton '{singleton.Name}'.", "itgenoev009", LoggingLevel.Debug);

        var entityType = EntityType(singleton);

        string path;

        if (!string.IsNullOrEmpty(singleton.Path?.Path))
        {
            path = singleton.Path.Path;
        }
        else
        {
            path = singleton.Name;
        }

        ODataGetTableNameOutput determinedTableName =
            getTableNameFuncs.GetTableName(owner, executionOptions, textInfo, singleton);

        if (!determinedTableName.Use)
        {
            yield break;
        }

        EdmEntityNavigation[] parents = [EdmEntityNavigation.FromEdmSingleton(singleton)];

        string tableName = determinedTableName.Name;
        string? format = null;
        string? columnName = null;

        if (entityType == null)
        {
            throw new DraritixSystemException(owner, executionOptions,
                "itgenoev028",
                "Missing entity type of singleton.");
        }

        var keys = entityType.Key();

        string? idName = keys?.FirstOrDefault()?.Name;

        int ordinal = 0;

        var properties = entityType.Properties();

        DatabaseColumnDefinitionCollection columnCollection =
            new DatabaseColumnDefinitionCollection(properties.Count());

        foreach (var property in properties)
        {
            EnumerateDatabaseColumnInformation(owner, executionOptions, columnCollection, property, parent: null,
                tableName, null, null, false,
                ref ordinal, 0, maxDepth,
                getTableNameFuncs);
        }

        IsQueryable(model, entityType, out bool supportIsQueryable);

        // Singletons get no foreign-key warnings and no collection navigations.
        EdmEntityInformation information =
            new EdmEntityInformation(tableName, path, idName, "table", columnCollection,
                null, format, columnName, supportIsQueryable, false, false, false);

        yield return information;

        // Both relation patterns may be enabled together, and each one runs independently.
        if (enumerateNavigationPropertyBindings)
        {
            if (singleton.NavigationPropertyBindings != null)
            {
                foreach (var result in
                    RetrieveDatabaseColumns(owner, executionOptions,
                        textInfo,
                        model, getTableNameFuncs, parents,
                        entityType, path, singleton.NavigationPropertyBindings, maxDepth))
                {
                    yield return result;
                }
            }
        }

        if (enumerateNavigationProperties)
        {
            foreach (var result in
                RetrieveDatabaseColumns(owner, executionOptions,
                    textInfo,
                    model, getTableNameFuncs, parents,
                    entityType, path, null, entityType.NavigationProperties(), 0, maxDepth))
            {
                yield return result;
            }
        }
    }

    private static EdmEntityInformation? RetrieveDatabaseColumns(GlobalState owner, ExecutionOptions? executionOptions,
        TextInfo textInfo,
        IEdmModel model,
        ODataGetTableNameFuncs getTableNameFuncs,
        EdmEntityNavigation[] parents,
        IEdmEntityType entityType, string path,
        IEdmNavigationPropertyBinding navigationPropertyBinding,
        int maxDepth)
    {
        if (navigationPropertyBinding.NavigationProperty is not IEdmNavigationProperty edmNavigationProperty)
        {
            return null;
        }

        var outputEntityType =
            edmNavigationProperty.ToEntityType();

        if (outputEntityType == null)
        {
            return null;
        }

        var outputKeyNames =
            outputEntityType.Key();

        string? idName =
            outputKeyNames?
                .FirstOrDefault()?
                .Name;

        int ordinal = 0;

        ODataGetTableNameOutput determinedTableName =
           getTableNameFuncs.GetTableName(owner, executionOptions, textInfo,
               parents, navigationPropertyBinding);

        if (!determinedTableName.Use)
        {
            return null;
        }

        string tableName = determinedTableName.Name;
        string? format = null;
        string? columnName = null;

        var fullPath = new StringBuilder(256);

        if (!string.IsNullOrEmpty(path))
        {
            fullPath.Append(path);

            if (!path.EndsWith("/"))
            {
                fullPath.Append("/");
            }
        }
        var parametersForThisTable = new TableFunctionParameterList();

        // Unlike the navigation-property route, placeholders and parameters here use the bare key
        // name, e.g. "Orders/{Id}/Customer/" with parameter Id. Bindings are followed one level
        // only.
        foreach (var keyPart in entityType.Key())
        {
            fullPath.Append("{");
            fullPath.Append(keyPart.Name);
            fullPath.Append("}");
            fullPath.Append("/");

            GetDataTypeInformation(owner, executionOptions,
                tableName, keyPart.Name, keyPart.Type,
                out string? edmDataType, out string? dotNetDataType, out string? databaseDataType,
                out bool nullable,
                out int? maxLength,
                out int? precision, out int? scale);

            parametersForThisTable.Add(
                new TableFunctionParameter(
                    owner, executionOptions,
                    keyPart.Name,
                    EnsurePresent(owner, executionOptions, keyPart.Name, dotNetDataType),
                    databaseDataType,
                    !nullable
                )
            );
        }

        // The binding's path, when present, takes precedence over the navigation property name.
        if (!string.IsNullOrEmpty(navigationPropertyBinding.Path?.Path))
        {
            fullPath.Append(navigationPropertyBinding.Path.Path);
            fullPath.Append("/");
        }
        else
        {
            fullPath.Append(navigationPropertyBinding.NavigationProperty.Name);
            fullPath.Append("/");
        }

        string continuedPath =
            fullPath.ToString();

        var properties = outputEntityType.Properties();

        DatabaseColumnDefinitionCollection columnCollection =
            new DatabaseColumnDefinitionCollection(properties.Count());

        foreach (var property in properties)
        {
            EnumerateDatabaseColumnInformation(owner, executionOptions,
                columnCollection, property, parent: null,
                tableName, null, null, false,
                ref ordinal, 0, maxDepth,
                getTableNameFuncs);
        }

        IsQueryable(model, outputEntityType, out bool supportIsQueryable);

        EdmEntityInformation information =
           new EdmEntityInformation(tableName, continuedPath, idName, "tablefunction", columnCollection,
                parametersForThisTable,
                format, columnName, supportIsQueryable, false, false, false);

        return information;
    }

    /// <summary>
    /// Discovery of collection navigation properties.
    /// </summary>
    private static IEnumerable<EdmEntityCollectionNavigation> RetrieveEntityCollectionNavigationProperties(IEdmEntityType entityType, ODataGetTableNameFuncs getTableNameFuncs)
    {
        foreach (var navigationProperty in entityType.NavigationProperties())
        {
            if (!EdmTypeSemantics.IsCollection(navigationProperty.Type))
            {
                continue;
            }

            var targetEntityType = navigationProperty.ToEntityType();

            // The expected foreign key on the target is the override's name, else
            // "<SourceType>_Id". For example, Customer.Orders looks for "Customer_Id" on Order,
            // ignoring case. When the column is absent, the relation is still recorded with a null
            // column.
            var foreignKeyColumnName = getTableNameFuncs.ForeignKeyColumnNameOverride?.Invoke(entityType.Name, navigationProperty.Name);

            var expectedName = foreignKeyColumnName ?? (entityType.Name + "_Id");

            var columnExists = targetEntityType
                .StructuralProperties()
                .Any(c => string.Equals(c.Name, expectedName, StringComparison.OrdinalIgnoreCase));

            // Self-reference is decided by comparing type names while ignoring case.
            yield return
                new EdmEntityCollectionNavigation(navigationProperty.Name, targetEntityType.Name,
                    columnExists ? expectedName : null)
                { IsSelfReferencing = string.Equals(targetEntityType.Name, entityType.Name, StringComparison.OrdinalIgnoreCase) };
        }
    }

    // Advisory only: a single-valued navigation property without its <name>_Id column cannot be
    // joined.
    private static void WarnOfMissingForeignKeyColumns(GlobalState owner, ExecutionOptions? executionOptions,
        IEdmEntityType entityType,
        DatabaseColumnDefinitionCollection columnCollection,
        string tableName,
        ODataGetTableNameFuncs getTableNameFuncs)
    {
        foreach (var navigationProperty in entityType.NavigationProperties())
        {
            if (EdmTypeSemantics.IsCollection(navigationProperty.Type))
            {
                continue;
            }

            var foreignKeyColumnName = getTableNameFuncs.ForeignKeyColumnNameOverride?.Invoke(entityType.Name, navigationProperty.Name);

            // For the single-valued side, the column is expected on this entity as
            // "<Navigation>_Id", e.g. Customer gives "Customer_Id". It is looked up among the
            // columns already built, so a column excluded by ShouldEnumerateProperty or by the
            // depth limit also triggers the warning.
            var expectedName = foreignKeyColumnName ?? (navigationProperty.Name + "_Id");

            var columnExists =
                columnCollection
                    .GetDatabaseColumnDefinitionByColumnNameUnsafe(owner, executionOptions, expectedName, true) != null;

            if (!columnExists)
            {
                DraritixTrace.WriteLine(owner, executionOptions,
                    $"The single-valued navigation property '{navigationProperty.Name}' of '{tableName}' has no foreign-key column '{expectedName}', so the relationship to '{navigationProperty.ToEntityType().Name}' cannot be joined. State the column through ForeignKeyColumnNameOverride if the platform names it otherwise.",
                    "itgenoda865", LoggingLevel.Warning);
            }
        }
    }

    private static void EnumerateDatabaseColumnInformation(GlobalState owner, ExecutionOptions? executionOptions,
        DatabaseColumnDefinitionCollection columnCollection,
        IEdmProperty edmProperty,
        IEdmProperty? parent,
        string tableName,
        string? namePrefix,
        string? pathPrefix,
        bool parentIsNavigationProperty,
        ref int ordinal,
        int depth,
        int maxDepth,
        ODataGetTableNameFuncs getTableNameFuncs)
    {
        // Top-level properties start at depth 0. With maxDepth 0 the column set stays empty. With
        // maxDepth 1 only top-level primitives are kept, and a complex property contributes
        // nothing because its members would sit at depth 1.
        if (depth >= maxDepth)
        {
            return;
        }

        // Collection-valued properties never become columns, whether primitive, complex or
        // navigation.
        if (edmProperty.Type.TypeKind() == EdmTypeKind.Collection)
        {
            return;
        }

        // This veto comes before any type inspection, so excluding a complex or navigation
        // property drops its whole subtree.
        if (!getTableNameFuncs.ShouldEnumerateProperty(owner, executionOptions, tableName, edmProperty, parent))
        {
            return;
        }

        GetDataTypeInformation(owner, executionOptions,
            tableName, edmProperty.Name, edmProperty.Type,
            out string? edmDataType, out string? dotNetDataType, out string? databaseDataType,
            out bool nullable,
            out int? maxLength, out int? presision, out int? scale);

        // Once any property on the chain is nullable, or the caller passed true, this stays true
        // for this column and for every column nested below it.
        bool parentIsNavigationPropertyForChildren = nullable || parentIsNavigationProperty;
        string fieldName;

        // Nested names are joined with "_" and paths with ".". Member City of complex property
        // Address becomes column "Address_City", read from path "Address.City".
        if (!String.IsNullOrEmpty(namePrefix))
        {
            fieldName = namePrefix + "_" + edmProperty.Name;
        }
        else
        {
            fieldName = edmProperty.Name;
        }

        string nestedPath;

        if (!String.IsNullOrEmpty(pathPrefix))
        {
            nestedPath = pathPrefix + "." + edmProperty.Name;
        }
        else
        {
            nestedPath = edmProperty.Name;
        }

        if (!string.IsNullOrEmpty(dotNetDataType))
        {
            string fieldNameBase =
                fieldName;
            int fieldNameOrdinal = 2;

            // Column names must be unique within the collection. A clash gets a numeric suffix
            // starting at 2, so a second "Address_City" becomes "Address_City_2", then
            // "Address_City_3".
            while (null !=
                columnCollection
                    .GetDatabaseColumnDefinitionByColumnNameUnsafe(owner, executionOptions, fieldName, true))
            {
                fieldName = $"{fieldNameBase}_{fieldNameOrdinal}";
                fieldNameOrdinal++;
            }

            // The label is requested with the final name, including any suffix.
            String fieldLabel =
                getTableNameFuncs.GetFieldLabelSingular(owner, executionOptions, tableName, fieldName, edmProperty, parent);

            // ordinal is shared by reference across the whole recursion. Ordinals are therefore
            // contiguous within the table in enumeration order, and skipped properties consume
            // none.
            columnCollection
                .Add(owner, executionOptions,
                    new JsonDatabaseColumnDefinition(owner, executionOptions, ordinal++,
                        fieldName, dotNetDataType, databaseDataType,
                        nestedPath, null, null, null,
                        maxLength, null, null, null,
                        presision != null
                            ? (short)presision
                            : null,
                        scale != null
                            ? (short)scale
                            : null,
                        fieldLabel, null, null, null, null, null,
                        parentIsNavigationPropertyForChildren, null, true,
                        null, null, null, null, false, false, null,
                        false, false, false, false, false, false, false, false, false, false, false, false, null));

            return;
        }

        // Reaching this point means there is no .NET type. Complex types are always expanded into
        // prefixed columns. A single-valued navigation property is expanded into its target's
        // columns only when flattening is on; otherwise it is left to a foreign-key column.
        if ((!(edmProperty is IEdmNavigationProperty))
            || getTableNameFuncs.FlattenSingleValuedNavigationProperties
            )
        {
            if ((edmProperty.Type?.Definition) is IEdmStructuredType structuredType)
            {
                var complexType = structuredType;

                foreach (var property in complexType.Properties())
                {
                    EnumerateDatabaseColumnInformation(owner, executionOptions,
                            columnCollection, property,
                            parent: edmProperty,
                            tableName, fieldName, nestedPath,
                            parentIsNavigationPropertyForChildren,
                            ref ordinal,
                            depth + 1, maxDepth,
                            getTableNameFuncs);
                }
            }
        }
    }

    private static void IsQueryable(IEdmModel model,
        IEdmEntityType edmEntityType,
        out bool nullable)
    {
        // The type is queryable by default. The first FilterRestrictions annotation on the entity
        // type whose Filterable is the constant false turns this off. Records without Filterable,
        // or with a non-constant value, leave it unchanged.
        nullable =
            true;

        var filterRestrictionsTerm =
            model.FindTerm("Org.OData.Capabilities.V1.FilterRestrictions");

        var filterRestrictionses =
            model.FindVocabularyAnnotations<IEdmVocabularyAnnotation>(edmEntityType, filterRestrictionsTerm);

        foreach (var vocabularyAnnotation in filterRestrictionses)
        {
            var record =
                vocabularyAnnotation.Value as IEdmRecordExpression;

            if (record == null)
            {
                continue;
            }

            var filterableProperty =
                record.FindProperty("Filterable");

            if (filterableProperty == null)
            {
                continue;
            }

            if (filterableProperty.Value is IEdmBooleanConstantExpression filterable)
            {
                if (filterable.Value == false)
                {
                    nullable = false;
                    return;
                }
            }
        }
    }

    private static IEdmEntityType EntityType(IEdmNavigationSource source)
    {
#if NETFRAMEWORK
        // Microsoft.OData.Edm 7 (the last with net48) has it as an extension method.
        return source.EntityType();
#else
        return source.EntityType;
#endif
    }

    private static string EnsurePresent(GlobalState owner, ExecutionOptions? executionOptions,
        string parameterName, string? dotNetDataType)
    {
        // A parameter whose type has no .NET mapping, such as a complex-typed key or function
        // parameter, aborts the whole enumeration with this exception instead of skipping the
        // table.
        string t = dotNetDataType ?? throw new DraritixSystemException(owner, executionOptions, "itgenoev026", "Missing .NET data type of parameter '" + parameterName + "'.");
        return t;
    }

    private static void GetDataTypeInformation(GlobalState owner, ExecutionOptions? executionOptions,
        string tableName, string propertyName, IEdmTypeReference edmTypeReference,
        out string? edmDataType, out string? dotNetDataType, out string? databaseDataType,
        out bool nullable,
        out int? maxLength,
        out int? precision, out int? scale)
    {
        edmDataType = edmTypeReference.FullName();

        if (String.IsNullOrEmpty(edmDataType))
        {
            DraritixTrace.WriteLine(owner, executionOptions,
                $"The .NET data type for '{edmDataType}' of the column '{propertyName}' in object '{tableName}' can not be determined.",
                "itgenoev024", LoggingLevel.Warning);

            dotNetDataType = null;
            databaseDataType = null;
        }
        else if (edmDataType.StartsWith("Edm."))
        {
            // An Edm type with no mapping ends with a null .NET type, so the property gets no
            // column.
            dotNetDataType = EdmDataType.EdmDataTypeToDotnetDataType(edmDataType);

            if (!String.IsNullOrEmpty(dotNetDataType))
            {
                try
                {
                    databaseDataType =
                        DatabaseDataType.GetDatabaseDataType(owner, executionOptions,
                            TypeUtility.GetType(owner, executionOptions, dotNetDataType));
                }
                catch (Exception)
                {
                    // A failed database-type lookup only logs. The .NET type is kept, so the
                    // column is still created, with a null database type.
                    DraritixTrace.WriteLine(owner, executionOptions,
                        $"Can't find data type for field '{tableName}.{propertyName}' with .NET data type '{dotNetDataType}'.",
                        "itgenoev025", LoggingLevel.Warning);

                    databaseDataType = null;
                }
            }
            else
            {
                dotNetDataType = null;
                databaseDataType = null;
            }
        }
        else if (edmTypeReference.IsEnum())
        {
            // Enum values are exposed as strings.
            dotNetDataType = "string";

            databaseDataType =
                DatabaseDataType.GetDatabaseDataType(owner, executionOptions,
                    TypeUtility.GetType(owner, executionOptions, dotNetDataType));
        }
        else
        {
            // Complex, entity and other non-Edm types get no .NET type. Callers use this to expand
            // structured types, and EnsurePresent turns it into an exception for parameters.
            dotNetDataType = null;
            databaseDataType = null;
        }

        nullable = edmTypeReference.IsNullable;

        if (edmTypeReference is IEdmStringTypeReference stm)
        {
            maxLength = stm.MaxLength;
            precision = null;
            scale = null;
        }
        else if (edmTypeReference is IEdmDecimalTypeReference dtr)
        {
            maxLength = null;
            precision = dtr.Precision;
            scale = dtr.Scale;

            // Normalises the decimal facets. No precision with scale 0 yields neither value, and
            // precision 0 with no scale yields no precision; in both cases both arrive as null.
            if (precision == null
                && scale == 0)
            {
                scale = null;
            }

            if (precision == 0
                && scale == null)
            {
                precision = null;
            }
        }
        else
        {
            maxLength = null;
            precision = null;
            scale = null;
        }
    }
}
