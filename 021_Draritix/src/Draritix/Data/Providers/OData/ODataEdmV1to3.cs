/*
 * Fetches CSDL metadata from a URL, parses it with the Microsoft.Data.Edm CSDL reader, and lazily
 * yields one table or table-function description per entity set or bound function import.
 * RetrieveMetadataFromUrl takes the metadata text from UrlCache or from the supplied HTTP
 * callback, stores freshly fetched text back into UrlCache, and parses each Schema element as its
 * own reader. A model that parses without errors is remembered in static fields that all calls
 * share, so a repeat request for the same URL skips both fetching and parsing. Column and
 * parameter types for function imports are resolved by GetTypeInformation, while entity-set
 * columns map Edm primitive names through EdmDataType directly.
 */
namespace Draritix.Data.Providers.OData;

using Draritix.Basics;

using Microsoft.Data.Edm;
using Microsoft.Data.Edm.Csdl;
using Microsoft.Data.Edm.Expressions;
using Microsoft.Data.Edm.Validation;

using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;

/// <summary>
/// Stateless apart from the single-entry model cache below, which every caller in the process
/// shares.
/// </summary>
public static class ODataEdmV1to3
{
    #region Private - fields

    /// <summary>
    /// Single-entry cache: the URL, model and error list of the most recent parse that succeeded
    /// with zero errors. All three are assigned together and only after that check, so a cache hit
    /// always supplies a model that already passed it.
    /// </summary>
    private static String LastUrl;
    private static IEdmModel LastEdmModel;
    private static IEnumerable<EdmError> LastErrors;

    #endregion Private - fields

    /// <summary>
    /// Because this is an iterator, none of the body runs until enumeration starts, and fetching,
    /// parsing and cache updates happen on the first MoveNext. Each entity set whose element type
    /// is present yields a "table" entry with query, insert, update and delete enabled. Each
    /// function import whose entity set is a resolvable reference yields a "tablefunction" entry
    /// that only allows queries. If the content is empty or the parse reports errors, nothing is
    /// yielded.
    /// </summary>
    public static IEnumerable<EdmEntityInformation> RetrieveMetadataFromUrl(GlobalState      owner
                                                                           , ExecutionOptions executionOptions
                                                                           , String           metaDataUrl
                                                                           , Func<String, String, String> httpGetFunc)
    {
        // The anonymized form appears only in trace messages; lookups, fetches and cache keys use
        // the raw URL.
        String metaDataUrlAnonymized = HttpHelper.AnonymizeUrl(owner, executionOptions, metaDataUrl);
        IEdmModel? edmModel;
        IEnumerable<EdmError>  errors;
        Boolean valid;

        // String equality on the raw URL. Before any successful parse LastUrl is null, so a null
        // URL matches it here, leaving the model and errors null; the check below then yields
        // nothing.
        if (metaDataUrl == LastUrl)
        {
            DraritixTrace.WriteLine(owner, executionOptions, "Reuse metadata from cache with previous call results.", "itgenoev011", LoggingLevel.Debug);

            edmModel = LastEdmModel;
            errors   = LastErrors;
            // Forced to true because only a valid, error-free result can ever have been stored in
            // the static fields.
            valid    = true;
        }
        else
        {
            String content = null;

            var urlCacheEntry = UrlCache.Current.LookupEntry(metaDataUrl);
            Boolean success   = false;

            // An entry without a Value is treated as a miss and falls through to the HTTP fetch.
            if (urlCacheEntry != null)
            {
                UrlCacheEntryValue? cacheEntryValue = urlCacheEntry.Value;

                if (cacheEntryValue != null)
                {
                    DraritixTrace.WriteLine(owner, executionOptions, $"Using metadata URL '{metaDataUrlAnonymized}' from cache.", "itgenoev012", LoggingLevel.Debug);

                    content = cacheEntryValue.Content;
                    success = true;
                }
            }

            if (!success)
            {
                // The callback gets the raw URL and the string "application/xml"; an empty or null
                // result is neither cached nor parsed.
                content = httpGetFunc(metaDataUrl, "application/xml");
                DraritixTrace.WriteLine(owner, executionOptions, $"Retrieving metadata from URL '{metaDataUrlAnonymized}'.", "itgenoev013", LoggingLevel.Debug);

                if (!String.IsNullOrEmpty(content))
                {
                    Int64 estimateSizeBytes = SizeUtility.GetEstimateSizeBytes(owner, executionOptions, content);

                    // The estimated size is passed with the entry, presumably so the cache can
                    // account for its memory use.
                    var entry = new StorageEntry<UrlCacheEntryValue>(new UrlCacheEntryValue(metaDataUrl, content), null, estimateSizeBytes);
                    UrlCache.Current.Store(owner, executionOptions, metaDataUrl, entry);
                }
            }

            var document = new XmlDocument();
            // With no resolver, LoadXml does not fetch external DTDs or entities referenced by the
            // downloaded document.
            document.XmlResolver = null;

            if (!String.IsNullOrEmpty(content))
            {
                document.LoadXml(content);

                // Readers must stay open until TryParse has consumed them, so they are collected
                // here and disposed only in the finally block, whether or not parsing throws.
                var disposables = new List<IDisposable>();

                try
                {
                    List<XmlReader> readers = new List<XmlReader>();

                    // GetElementsByTagName matches on the qualified name "Schema" anywhere in the
                    // document, so every schema is collected, however deeply it is nested. Each
                    // one is re-serialized and handed to TryParse as a separate reader.
                    foreach (Object element in document.GetElementsByTagName("Schema"))
                    {
                        String xml = ((XmlNode)element).OuterXml;

                        if (String.IsNullOrEmpty(xml))
                        {
                            throw new DraritixSystemException(owner, executionOptions, "itgenoev001", "Missing XML.");
                        }

                        StringReader stringReader = new StringReader(xml);
                        XmlReader    xmlReader    = XmlReader.Create(stringReader);

                        readers.Add(xmlReader);

                        disposables.Add(xmlReader);
                        disposables.Add(stringReader);
                    }

                    // TryParse reports failure through its return value and error list rather than
                    // by throwing, so a malformed schema set ends with no entries yielded.
                    valid = CsdlReader.TryParse(readers, out edmModel, out errors);
                }
                finally
                {
                    disposables.ForEach(c => c.Dispose());
                }
            }
            else
            {
                // Empty content means there is nothing to parse; a null error list also makes the
                // check below fail.
                valid    = false;
                errors   = null;
                edmModel = null;
            }
        }

        // Requires all three: a successful parse, a non-null and empty error list, and a model.
        // Only then is the result cached and enumerated.
        if (valid
            && errors != null         && errors.Count() == 0
            &&edmModel                  != null)
        {
            LastUrl      = metaDataUrl;
            LastEdmModel = edmModel;
            LastErrors   = errors;

            // Entity containers are visited in schema order, and each one reports its own counts
            // of entity sets and function imports.
            foreach (var entityContainer in edmModel
                                      .SchemaElements.OfType<IEdmEntityContainer>())
            {
                Int32 entitySetsCount = 0;

                foreach (IEdmEntitySet elementType in
                         entityContainer.EntitySets())
                {
                    // Column ordinals restart at zero for every entity set. Skipped collection
                    // properties do not use up an ordinal, so the ordinals stay contiguous.
                    Int32 index = 0;

                    // Entity sets without an element type are skipped silently and are not
                    // counted.
                    if (elementType.ElementType == null)
                    {
                        continue;
                    }

                    String name = elementType.Name;
                    // Only the first key property is used, so a composite key contributes just its
                    // first member. The value is null when the type declares no key.
                    String? primaryKey = elementType
                                         .ElementType
                                         .Key()?
                                         .FirstOrDefault()?.Name;

                    // The capacity counts all properties, including collection properties that are
                    // skipped below, so it can be larger than the final column count.
                    DatabaseColumnDefinitionCollection databaseColumns = new DatabaseColumnDefinitionCollection(elementType.ElementType.Properties().Count());

                    foreach (IEdmProperty property in elementType.ElementType.Properties())
                    {
                        if (property.Type.TypeKind() == EdmTypeKind.Collection)
                        {
                            DraritixTrace.WriteLine(owner, executionOptions,
                                                     $"Collections are not yet supported for the column '{property.Name}' in object '{name}'.", "itgenoev014", LoggingLevel.Warning);
                            continue;
                        }

                        String columnName = property.Name;
                        String fullName   = property.Type.FullName();
                        String? dataTypeEdm;
                        String? databaseDataType;

                        if (fullName == null || fullName.Length == 0)
                        {
                            DraritixTrace.WriteLine(owner, executionOptions,
                                                     $"The .NET data type for '{property.Type.FullName()}' of the column '{property.Name}' in object '{name}' can not be determined.", "itgenoev015", LoggingLevel.Warning);

                            dataTypeEdm = null;
                            databaseDataType = null;
                        }
                        else
                        {
                            // Only Edm primitive names are mapped. Other names, such as complex or
                            // enum types, keep null for both data types.
                            if (fullName.StartsWith("Edm."))
                            {
                                dataTypeEdm = EdmDataType.EdmDataTypeToDotnetDataType(fullName);
                                databaseDataType = EdmDataType.EdmDataTypeToDatabaseDataType(owner, executionOptions, fullName, columnName, metaDataUrl);
                            }
                            else
                            {
                                dataTypeEdm      = null;
                                databaseDataType = null;
                            }
                        }
                                                  
                        // Makes column names unique within the set. For example, if "Name" is
                        // already taken it becomes "Name2", and if that is taken too, "Name3", and
                        // so on. The original property name is still passed as the source name
                        // below.
                        if (databaseColumns.GetDatabaseColumnDefinitionByColumnNameUnsafe(owner
                                                                                        , executionOptions
                                                                                        , columnName) != null)
                        {
                            String current = columnName;
                            Int32  par     = 2;

                            do
                            {
                                columnName = $"{current}{par++}";
                            }
                            while (databaseColumns.GetDatabaseColumnDefinitionByColumnNameUnsafe(owner
                                                                                               , executionOptions
                                                                                               , columnName) != null);

                        }

                        Boolean isNullable = property.Type.IsNullable;

                        DatabaseColumn definition;

                        // The final argument keeps the unrenamed property name alongside the
                        // possibly suffixed column name.
                        definition = new JsonDatabaseColumnDefinition(owner
                                                                      , executionOptions
                                                                      , index++
                                                                      , columnName
                                                                      , dataTypeEdm
                                                                      , databaseDataType
                                                                      , property.Name
                                                                      )
                                         {
                                             Nullable = isNullable
                                         };

                        databaseColumns.Add(owner
                                          , executionOptions
                                          , definition
                                           );
                    }

                    // The entity-set name is passed for both of the first two arguments. Input
                    // parameters are null because plain entity sets take none.
                    yield return new EdmEntityInformation(name
                                                        , name
                                                        , primaryKey
                                                        , "table"
                                                        , databaseColumns
                                                        , null
                                                        , null
                                                        , null
                                                        , true // Query
                                                        , true // Insert
                                                        , true // Update
                                                        , true // Delete
                                                         );
                    // Counted only after the consumer has taken the yielded item, so an
                    // enumeration stopped early never reaches the trace below.
                    entitySetsCount++;
                }

                DraritixTrace.WriteLine(owner, executionOptions
                                         , $"Returned {entitySetsCount:N0} entity sets from '{metaDataUrlAnonymized}'.", "itgenoev016", LoggingLevel.Debug
                                         , recordsAffected:entitySetsCount
                                         );

                Int32 functionImportsCount = 0;

                foreach (IEdmFunctionImport edmFunction in
                         entityContainer.FunctionImports())
                {
                    Int32 index = 0;

                    String name = edmFunction.Name;

                    // Only function imports whose entity set is a direct reference expression are
                    // turned into table functions. Imports returning scalars, complex types or
                    // path-based sets are skipped without a trace.
                    if (edmFunction.EntitySet is IEdmEntitySetReferenceExpression edmReference)
                    {
                        // Parameters are built before the referenced entity set is checked, so a
                        // null reference simply discards them.
                        TableFunctionParameterList inputParameters = new TableFunctionParameterList();

                        foreach (IEdmFunctionParameter parameter in edmFunction.Parameters)
                        {
                            GetTypeInformation(owner
                                           , executionOptions
                                           , name
                                           , parameter.Name
                                           , parameter.Type
                                           , out String dotnetDataType
                                           , out String databaseDataType
                                           , out bool nullable
                                            );

                            // A parameter is marked required when its Edm type is not nullable;
                            // unlike columns, its .NET type name is passed on without the Exists
                            // check.
                            inputParameters.Add(owner
                                              , executionOptions
                                              , new TableFunctionParameter(owner
                                                                         , executionOptions
                                                                         , parameter.Name
                                                                         , dotnetDataType
                                                                         , databaseDataType
                                                                         , !nullable
                                                                         )
                                               );
                        }

                        var edmEntitySet = edmReference.ReferencedEntitySet;

                        if (edmEntitySet != null)
                        {
                            // As with entity sets, only the first key property name is kept.
                            String? primaryKey = edmEntitySet.ElementType
                                                             .Key()?
                                                             .FirstOrDefault()?.Name;

                            DatabaseColumnDefinitionCollection databaseColumns = new DatabaseColumnDefinitionCollection(edmEntitySet.ElementType.Properties().Count());

                            foreach (IEdmProperty property in edmEntitySet.ElementType.Properties())
                            {
                                if (property.Type.TypeKind() == EdmTypeKind.Collection)
                                {
                                    DraritixTrace.WriteLine(owner, executionOptions,
                                                             $"Collections are not yet supported for the column '{property.Name}' in object '{name}'.", "itgenoev017", LoggingLevel.Warning);
                                    continue;
                                }

                                String columnName = property.Name;

                                GetTypeInformation(owner
                                               , executionOptions
                                               , name
                                               , columnName
                                               , property.Type
                                               , out String dotnetDataType
                                               , out String databaseDataType
                                               , out bool nullable
                                                );

                                // Non-primitive types come back from GetTypeInformation as their
                                // full schema name, such as a complex type, and are replaced by
                                // "object" so the column still has a usable .NET type.
                                if (!DotnetDataType.Exists(dotnetDataType))
                                {
                                    DraritixTrace.WriteLine(owner, executionOptions,
                                        $"Unsupported .NET data type '{dotnetDataType}' found in service. Probably a class. Defaulting to object.", "itgenoev018", LoggingLevel.Warning);

                                    dotnetDataType = "object";
                                }

                                // Unlike the entity-set columns, no source property name is passed
                                // here, and renaming is not applied to duplicate column names.
                                DatabaseColumn definition = new JsonDatabaseColumnDefinition(owner
                                                                                             , executionOptions
                                                                                         , index++
                                                                                         , columnName
                                                                                         , dotnetDataType:dotnetDataType
                                                                                         , databaseDataType:databaseDataType
                                                                                         )
                                                            {
                                                               Nullable = nullable
                                                            };

                                databaseColumns.Add(owner
                                                  , executionOptions
                                                  , definition
                                                   );
                            }

                            yield return new EdmEntityInformation(name
                                                                , name
                                                                , primaryKey
                                                                , "tablefunction"
                                                                , databaseColumns
                                                                , inputParameters
                                                                , null
                                                                , null
                                                                , true // Query
                                                                , false // Insert
                                                                , false // Update
                                                                , false // Delete
                                                                );
                            functionImportsCount++;
                        }
                    }
                }

                DraritixTrace.WriteLine(owner, executionOptions,
                                         $"Returned {functionImportsCount:N0} function imports from '{metaDataUrlAnonymized}'.", "itgenoev019", LoggingLevel.Debug
                                        , recordsAffected: functionImportsCount
                                         );
            }
        }
    }

    /// <summary>
    /// Derives a .NET type name, a database type name and the nullability for an Edm type
    /// reference. Edm primitives are mapped through DotnetDataType and then DatabaseDataType.
    /// Anything else keeps its full name as the .NET type, with no database type, and the caller
    /// decides how to handle it.
    /// </summary>
    private static void GetTypeInformation(GlobalState owner
                                         , ExecutionOptions executionOptions
                                         , String entityName
                                         , String columnName
                                         , IEdmTypeReference edmTypeReference
                                         , out String dotnetDataType
                                         , out String? databaseDataType
                                         , out Boolean isNullable
                                          )
    {
        dotnetDataType = edmTypeReference.FullName();

        // On this path the .NET type stays null or empty as FullName returned it; only the
        // database type is cleared.
        if (String.IsNullOrEmpty(dotnetDataType))
        {
            DraritixTrace.WriteLine(owner, executionOptions,
                                     $"The .NET data type for '{edmTypeReference.FullName()}' of the column '{columnName}' in object '{entityName}' can not be determined.", "itgenoev020", LoggingLevel.Warning);
            databaseDataType = null;
        }
        else if (dotnetDataType.StartsWith("Edm."))
        {
            // Binary is special-cased because the stripped name "Binary" is not used for the
            // lookup; it maps straight to "byte[]".
            if (dotnetDataType == "Edm.Binary")
            {
                dotnetDataType = "byte[]";
            }
            else
            {
                // The prefix is removed before the lookup, for example "Edm.Int32" becomes
                // "Int32".
                dotnetDataType = DotnetDataType.GetDataType(owner, executionOptions, dotnetDataType["Edm.".Length..]);
            }

            // Any failure to resolve the .NET type or its database type is downgraded to a warning
            // with a null database type, so one odd field does not stop the whole metadata
            // enumeration.
            try
            {
                databaseDataType = DatabaseDataType.GetDatabaseDataType(owner, executionOptions, TypeUtility.GetType(owner,executionOptions,dotnetDataType));
            }
            catch (Exception)
            {
                DraritixTrace.WriteLine(owner, executionOptions,
                                         $"Can't find data type for field '{entityName}.{columnName}' with .NET data type '{dotnetDataType}'.", "itgenoev021", LoggingLevel.Warning);
                databaseDataType = null;
            }

        }
        else
        {
            // Supposed to be a class or similar.
            databaseDataType = null;
        }

        // Set on every path, including those where both type names could not be determined.
        isNullable = edmTypeReference.IsNullable;
    }
}
