/*
 * Turns an OData version 4 CSDL metadata document into a lazy sequence of EdmEntityInformation
 * table descriptions, taking the document text from a URL cache or an HTTP call.
 * RetrieveMetadataFromUrl parses the single edmx:Edmx element into an IEdmModel. It then walks
 * each entity container and passes entity sets, singletons and operation imports to their own
 * enumerators. Those enumerators flatten entity type properties into column collections through
 * AddElementsForProperty, read type facets through RetrieveTypeInformation and read the filter
 * capability through EntityTypeIsFilterable. They also follow navigation bindings and navigation
 * properties to describe related entities as parameterised table functions. The last model parsed
 * without errors is kept in static fields and reused while the same URL is requested again.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using Draritix.Basics;
using Microsoft.OData.Edm;
using Microsoft.OData.Edm.Csdl;
using Microsoft.OData.Edm.Validation;
using Microsoft.OData.Edm.Vocabularies;

namespace Draritix.Data.Providers.OData;

/// <summary>
/// Provides OData EDMv4 metadata parsing functions.
/// </summary>
public static class ODataEdmV4
{
  /// <summary>
  /// Key of the static model cache: the URL whose parsed model is held in model and edmError. All
  /// three fields are written together, only after a parse without errors, and are shared by every
  /// caller in the process.
  /// </summary>
  private static string metaDataUrl;
  /// <summary>
  /// Parsed model for metaDataUrl; while it is null the cache counts as empty even when the URL
  /// matches.
  /// </summary>
  private static IEdmModel model;
  /// <summary>
  /// Errors from the cached parse; this is empty whenever it is stored, because models with errors
  /// are never cached.
  /// </summary>
  private static IEnumerable<EdmError> edmError;

  /// <summary>
  /// Number of navigation levels followed: calls at depths 0, 1 and 2 produce tables and a call at
  /// depth 3 yields nothing, so from Orders the chain Items, Product, Supplier is described and
  /// nothing beyond Supplier.
  /// </summary>
  private const int maxNavigationRecursionDepth = 3;

  /// <summary>
  /// Enumerates the metadata described by the URL.
  /// </summary>
  /// <param name="owner">Owner of the execution state.</param>
  /// <param name="executionOptions">Options of the execution.</param>
  /// <param name="textInfo">Culture of the workspace.</param>
  /// <param name="metaDataUrl">URL pointing to metadata.</param>
  /// <param name="httpGetFunc">Function for HTTP get actions.</param>
  /// <param name="getTableNameFuncs">Functions for resolving table names.</param>
  /// <param name="enumerateNavigationPropertyBindings">Whether to enumerate navigation property bindings.</param>
  /// <param name="enumerateNavigationProperties">Whether to enumerate navigation properties.</param>
  /// <param name="maxFieldDepth">Maximum recursion depth when rendering a table representing a structural EDM property.</param>
  /// <returns>Enumeration of entities.</returns>
  public static IEnumerable<EdmEntityInformation> RetrieveMetadataFromUrl(
                                                    GlobalState      owner,
                                                    ExecutionOptions executionOptions,
                                                    TextInfo         textInfo,
                                                    string           metaDataUrl,
                                                    Func<string, string, string
                                                    >                httpGetFunc,
                                                    ODataGetTableNameFuncs
                                                                     getTableNameFuncs,
                                                    bool
                                                      enumerateNavigationPropertyBindings,
                                                    bool enumerateNavigationProperties,
                                                    int  maxFieldDepth)
  {
    IEdmModel             parsedModel;
    IEnumerable<EdmError> parsedEdmError;
    bool                  parsed;

    // Because this method is an iterator, none of its body runs until the caller starts
    // enumerating, including the cache check and the HTTP call. A repeated request for the same
    // URL reuses the stored model and skips both the URL cache and parsing.
    if (ODataEdmV4.metaDataUrl == metaDataUrl &&
        ODataEdmV4.model       != null)
    {
      parsedModel    = ODataEdmV4.model;
      parsedEdmError = ODataEdmV4.edmError;
      parsed         = true;
    }
    else
    {
      string commandOutput = null;

      // Second-level cache of the raw document text, keyed by URL; an entry whose Value is null
      // counts as a miss and leads to a fresh download.
      var cacheEntry = UrlCache.Current.LookupEntry(metaDataUrl);

      var metadataFromCachePresent = false;

      if (cacheEntry is { Value: not null })
      {
        DraritixTrace.WriteLine(owner, executionOptions,
                                 $"Using metadata URL '{HttpHelper.AnonymizeUrl(owner, executionOptions, metaDataUrl)}' from cache.",
                                 "itgenoev022");

        commandOutput            = cacheEntry.Value.Content;
        metadataFromCachePresent = true;
      }

      if (!metadataFromCachePresent)
      {
        DraritixTrace.WriteLine(owner, executionOptions,
                                 $"Retrieving metadata from URL '{HttpHelper.AnonymizeUrl(owner, executionOptions, metaDataUrl)}'.",
                                 "itgenoev023");

        // The null second argument goes to the caller-supplied HTTP function unchanged; a null or
        // empty response is not cached and ends in an empty result.
        commandOutput = httpGetFunc(metaDataUrl, null);

        // Only non-empty responses are stored, together with an estimated size in bytes for the
        // cache entry.
        if (!string.IsNullOrEmpty(commandOutput))
        {
          var estimateSizeBytes =
            SizeUtility.GetEstimateSizeBytes(owner, executionOptions, commandOutput);

          var cacheValue = new UrlCacheEntryValue(metaDataUrl, commandOutput);

          var cacheEntryNew =
            new StorageEntry<UrlCacheEntryValue>(cacheValue, null,
                                                 estimateSizeBytes);

          UrlCache.Current.Store(owner, executionOptions,
                                 metaDataUrl, cacheEntryNew);
        }
      }

      if (!string.IsNullOrEmpty(commandOutput))
      {
        var xmlDocument =
          new XmlDocument();

        // With no resolver, loading does not fetch any external DTD or entity that the metadata
        // text refers to.
        xmlDocument.XmlResolver = null;

        // Malformed text makes LoadXml throw outside the try block, so the exception reaches the
        // enumerating caller rather than producing an empty result.
        xmlDocument.LoadXml(commandOutput);

        // The readers and their string readers are collected here so the finally block disposes
        // them whether parsing succeeds or throws; they must stay open until CsdlReader.TryParse
        // has consumed them.
        var disposables =
          new List<IDisposable>();

        try
        {
          var xmlReaders =
           new List<XmlReader>();

          // GetElementsByTagName matches the qualified name, so only elements written with the
          // prefix edmx are found; a document using another prefix yields no reader and fails the
          // count check below.
          foreach (var node in xmlDocument.GetElementsByTagName("edmx:Edmx"))
          {
            if (node is not XmlNode xmlNode)
            {
              continue;
            }

            var nodeText =
              xmlNode.OuterXml;

            if (string.IsNullOrEmpty(nodeText))
            {
              throw new DraritixSystemException(owner,
                                                 executionOptions,
                                                 "itgenoev002",
                                                 "Missing XML.");
            }

            // Each Edmx element is serialised again and read on its own, so CsdlReader sees that
            // element as its document root.
            var stringReader = new StringReader(nodeText);
            var xmlReader    = XmlReader.Create(stringReader);

            xmlReaders.Add(xmlReader);

            disposables.Add(xmlReader);
            disposables.Add(stringReader);
          }

          // Exactly one Edmx element is accepted; zero or several raise a DraritixSystemException
          // instead of yielding an empty result.
          if (xmlReaders.Count > 1)
          {
            throw new DraritixSystemException(owner,
                                               executionOptions,
                                               "itgenoev003",
                                               "Reading OData 4 metadata yielded too many EDMX schemas.");
          }

          if (xmlReaders.Count < 1)
          {
            throw new DraritixSystemException(owner,
                                               executionOptions,
                                               "itgenoev004",
                                               "Reading OData 4 metadata yielded too few EDMX schemas.");
          }

          // TryParse reports problems through parsedEdmError instead of throwing; the check after
          // this block turns any reported error into an empty result.
          parsed = CsdlReader.TryParse(xmlReaders[0],
                                       out parsedModel,
                                       out parsedEdmError);
        }
        finally
        {
          disposables.ForEach(x => x.Dispose());
        }
      }
      else
      {
        // With nothing downloaded there is nothing to parse; these values make the check below end
        // the enumeration without yielding anything.
        parsedModel    = null;
        parsed         = false;
        parsedEdmError = null;
      }
    }

    // A model is used only when parsing succeeded with zero errors; a reused model always passes,
    // because only error-free models are ever stored.
    if (!parsed                  ||
        parsedModel == null      ||
        parsedEdmError == null   ||
        parsedEdmError.Count() != 0)
    {
      yield break;
    }

    // The cache is updated only after validation, so a failed parse never replaces a previously
    // cached model.
    ODataEdmV4.metaDataUrl = metaDataUrl;
    ODataEdmV4.model       = parsedModel;
    ODataEdmV4.edmError    = parsedEdmError;

    // Within each container, all entity sets and their related tables come first, then all
    // singletons and their related tables, then the operation imports.
    foreach (var entityContainer in parsedModel.SchemaElements
                                               .OfType<IEdmEntityContainer>())
    {
      foreach (var entitySet in entityContainer.EntitySets())
      {
        foreach (var table in RetrieveMetadataFromEntitySet(
                                owner,
                                executionOptions,
                                textInfo,
                                parsedModel,
                                entitySet,
                                getTableNameFuncs,
                                enumerateNavigationPropertyBindings,
                                enumerateNavigationProperties,
                                maxFieldDepth))
        {
          yield return table;
        }
      }

      foreach (var singleton in entityContainer.Singletons())
      {
        foreach (var table in RetrieveMetadataFromSingleton(
                                owner,
                                executionOptions,
                                textInfo,
                                parsedModel,
                                singleton,
                                getTableNameFuncs,
                                enumerateNavigationPropertyBindings,
                                enumerateNavigationProperties,
                                maxFieldDepth))
        {
          yield return table;
        }
      }

      foreach (var operationImport in entityContainer
                                        .OperationImports())
      {
        foreach (var entityInformation in
                 RetrieveMetadataFromOperationImport(owner,
                                                     executionOptions,
                                                     textInfo,
                                                     parsedModel,
                                                     operationImport,
                                                     getTableNameFuncs,
                                                     maxFieldDepth))
        {
          yield return entityInformation;
        }
      }
    }
  }

  /// <summary>
  /// Describes a function import bound to an entity set as a table function. Its parameters become
  /// the arguments, and its columns come from the entity type of the referenced entity set. Action
  /// imports and function imports without an entity set yield nothing. The import's own name is
  /// used as both name and parent name, without calling GetTableName.
  /// </summary>
  private static IEnumerable<EdmEntityInformation> RetrieveMetadataFromOperationImport(
                                                     GlobalState      owner,
                                                     ExecutionOptions executionOptions,
                                                     TextInfo         textInfo,
                                                     IEdmModel        model,
                                                     IEdmOperationImport
                                                                      operationImport,
                                                     ODataGetTableNameFuncs
                                                                      getTableNameFuncs,
                                                     int maxFieldDepth)
  {
    DraritixTrace.WriteLine(owner, executionOptions,
                             $"Enumerating operation '{operationImport.Name}'.",
                             "itgenoev010");

    if (operationImport is IEdmFunctionImport functionImport)
    {
      // Running column id, passed by reference to every AddElementsForProperty call for this
      // table, so columns get ids 0, 1, 2 and so on in the order they are added.
      var counter = 0;

      var tableName =
        functionImport.Name;

      var entitySetExpression =
        functionImport.EntitySet;

      if (entitySetExpression == null)
      {
        yield break;
      }

      TableFunctionParameterList arguments = new TableFunctionParameterList();

      // Only the mapped types and nullability of each parameter are kept; a non-nullable parameter
      // becomes a required argument, and a parameter with an unmappable type is still added with
      // null types.
      foreach (var parameter in functionImport.Function.Parameters)
      {
        ODataEdmV4.RetrieveTypeInformation(owner,
                                           executionOptions,
                                           tableName,
                                           parameter.Name,
                                           parameter.Type,
                                           out string _,
                                           out string parameterDotnetType,
                                           out string parameterDatabaseType,
                                           out bool parameterIsNullable,
                                           out int? _,
                                           out int? _,
                                           out int? _);

        arguments.Add(new TableFunctionParameter(owner, executionOptions,
                                                 parameter.Name,
                                                 parameterDotnetType,
                                                 parameterDatabaseType,
                                                 !parameterIsNullable));
      }

      // The referenced entity set is read by reflection from the runtime type of the expression;
      // if that type has no ReferencedEntitySet property, or its value is not an IEdmEntitySet, no
      // table is produced and the collected arguments are dropped.
      var referencedEntitySetProperty =
        entitySetExpression.GetType().GetProperty("ReferencedEntitySet");

      if (referencedEntitySetProperty == null)
      {
        yield break;
      }

      if (referencedEntitySetProperty.GetValue(entitySetExpression) is not IEdmEntitySet referencedEntitySet)
      {
        yield break;
      }

      var entityType =
        referencedEntitySet.EntityType();

      // Only the first key property is reported, so a composite key (OrderID, LineNo) reports
      // OrderID alone; an entity type without a key gives null.
      var keyPropertyName =
        entityType.Key()?.FirstOrDefault()?.Name;

      var databaseColumnDefinitionCollection =
        new DatabaseColumnDefinitionCollection(entityType.Properties()
                                                         .Count());

      foreach (var property in entityType.Properties())
      {
        AddElementsForProperty(owner,
                               executionOptions,
                               databaseColumnDefinitionCollection,
                               property, null,
                               tableName,
                               null,
                               null,
                               false, ref counter, 0,
                               maxFieldDepth,
                               getTableNameFuncs);
      }

      ODataEdmV4
        .EntityTypeIsFilterable(model, entityType, out bool isFilterable);

      // Function imports are reported with the kind tablefunction and carry the argument list
      // built above.
      yield return
        new EdmEntityInformation(tableName,
                                 tableName,
                                 keyPropertyName,
                                 "tablefunction",
                                 databaseColumnDefinitionCollection,
                                 arguments,
                                 isFilterable,
                                 false,
                                 false,
                                 false);
    }
  }

  /// <summary>
  /// Maps an EDM type reference to its EDM type name, a .NET type name, a database type,
  /// nullability and facets. Primitive Edm. types are mapped through EdmDataType and enum types are
  /// treated as string. Any other type gets null types, which AddElementsForProperty takes as the
  /// signal to expand a structured type instead of creating a column.
  /// </summary>
  private static void RetrieveTypeInformation(GlobalState      owner,
                                              ExecutionOptions executionOptions,
                                              string           tableName,
                                              string           columnName,
                                              IEdmTypeReference iEdmTypeReference,
                                              out string       edmType,
                                              out string       parameterDotnetType,
                                              out string       parameterDatabaseType,
                                              out bool         isNullable,
                                              out int?         maxLength,
                                              out int?         precision,
                                              out int?         scale)
  {
    edmType = iEdmTypeReference.FullName();

    // An empty full name is only logged; both output types stay null and the facets below are
    // still read.
    if (string.IsNullOrEmpty(edmType))
    {
      DraritixTrace.WriteLine(owner, executionOptions,
                               $"The .NET data type for '{edmType}' of the column '{columnName}' in object '{tableName}' can not be determined.",
                               "itgenoev024");

      parameterDotnetType   = null;
      parameterDatabaseType = null;
    }
    else if (edmType.StartsWith("Edm."))
    {
      // A name that EdmDataType cannot map leaves both types null.
      parameterDotnetType = EdmDataType.EdmDataTypeToDotnetDataType(edmType);

      if (!string.IsNullOrEmpty(parameterDotnetType))
      {
        // A failing database type lookup is logged and only the database type becomes null, so the
        // caller still receives a .NET type and will still create the column.
        try
        {
          parameterDatabaseType =
            DatabaseDataType.GetDatabaseDataType(
              owner, executionOptions,
              TypeUtility.GetType(owner, executionOptions,
                                  parameterDotnetType));
        }
        catch (Exception)
        {
          DraritixTrace.WriteLine(owner, executionOptions,
                                   $"Can't find data type for field '{tableName}.{columnName}' with .NET data type '{parameterDotnetType}'.",
                                   "itgenoev025");

          parameterDatabaseType = null;
        }
      }
      else
      {
        parameterDotnetType   = null;
        parameterDatabaseType = null;
      }
    }
    else if (iEdmTypeReference.IsEnum())
    {
      // Enum-typed values map to the string type and its database type; unlike the primitive
      // branch, a failure of this lookup is not caught.
      parameterDotnetType   = "string";
      parameterDatabaseType =
        DatabaseDataType.GetDatabaseDataType(
          owner, executionOptions,
          TypeUtility.GetType(owner, executionOptions,
                              parameterDotnetType));
    }
    else
    {
      parameterDotnetType   = null;
      parameterDatabaseType = null;
    }

    // Nullability and facets are read from the reference itself, whichever branch above mapped the
    // types.
    isNullable = iEdmTypeReference.IsNullable;

    if (iEdmTypeReference is IEdmStringTypeReference stringTypeReference)
    {
      maxLength = stringTypeReference.MaxLength;
      precision = null;
      scale     = null;
    }
    else if (iEdmTypeReference is IEdmDecimalTypeReference
             decimalTypeReference)
    {
      maxLength = null;
      precision =
        decimalTypeReference.Precision;
      scale = decimalTypeReference.Scale;

      // These two rules clear placeholder facets: precision null with scale 0 ends with both null,
      // precision 0 with scale null ends with both null, and precision 18 with scale 0 keeps both
      // values.
      if (!precision.HasValue && scale == 0)
      {
        scale = null;
      }

      if (precision == 0 && !scale.HasValue)
      {
        precision = null;
      }
    }
    else
    {
      maxLength = null;
      precision = null;
      scale     = null;
    }
  }

  /// <summary>
  /// Flattens one EDM property into zero or more columns of the collection. A property with a
  /// mappable type becomes one column. A structured property without one is expanded recursively,
  /// with its nested fields named with underscores in the column name and dots in the parent name.
  /// Collection-typed properties, properties rejected by ShouldEnumerateProperty and anything at
  /// depth maxDepth or beyond add nothing.
  /// </summary>
  private static void AddElementsForProperty(GlobalState                owner,
                                             ExecutionOptions           executionOptions,
                                             DatabaseColumnDefinitionCollection
                                                databaseColumnDefinitionCollection,
                                             IEdmProperty property,
                                             IEdmProperty parentProperty,
                                             string type,
                                             string parentPrefix,
                                             string parentName,
                                             bool   isNullable,
                                             ref    int columnNextId,
                                             int                        depth,
                                             int                        maxDepth,
                                             ODataGetTableNameFuncs     getTableNameFuncs)
  {
    // Top-level properties start at depth 0, so maxDepth 2 keeps direct fields and one level of
    // nested fields, and maxDepth 0 or less produces no columns at all.
    if (depth >= maxDepth)
    {
      return;
    }

    // Collection properties, of primitives or of complex types, get neither a column nor a nested
    // expansion.
    if (property.Type.TypeKind() != EdmTypeKind.Collection)
    {
      // The filter receives the table name, the property and its immediate parent property; for a
      // nested field that parent is the complex property directly above it, not the whole chain.
      if (!getTableNameFuncs.ShouldEnumerateProperty(owner, executionOptions,
                                                     type, property,
                                                     parentProperty))
      {
        return;
      }

      RetrieveTypeInformation(owner,
                              executionOptions,
                              type,
                              property.Name,
                              property.Type,
                              out string _,
                              out string parameterDotnetType,
                              out string parameterDatabaseType,
                              out bool propertyIsNullable,
                              out int? maxLength,
                              out int? precision,
                              out int? scale);

      // Nullability is inherited downwards, so a non-nullable City inside a nullable Address
      // becomes a nullable Address_City column.
      var isNullableTotal = propertyIsNullable || isNullable;

      string parendPrefixNex;

      // Example: City nested in Address gets the column name Address_City and the parent name
      // Address.City; at the top level both are just the property name.
      if (!string.IsNullOrEmpty(parentPrefix))
      {
        parendPrefixNex = parentPrefix + "_" + property.Name;
      }
      else
      {
        parendPrefixNex = property.Name;
      }

      string parentNameNew;

      if (!string.IsNullOrEmpty(parentName))
      {
        parentNameNew = parentName + "." + property.Name;
      }
      else
      {
        parentNameNew = property.Name;
      }

      // A non-null .NET type means a scalar or enum column; a null one falls through to the
      // structured expansion below.
      if (!string.IsNullOrEmpty(parameterDotnetType))
      {
        var columnName = parendPrefixNex;

        var counter = 1;

        // Column names must be unique within the table, and a clash is resolved by numbering: if
        // Address_City exists, the next candidates are Address_City_1, then Address_City_2, until
        // one is free.
        while (databaseColumnDefinitionCollection
                 .GetDatabaseColumnDefinitionByColumnNameUnsafe(owner,
                        executionOptions, columnName, true) is not null)
        {
          columnName = $"{parendPrefixNex}_{counter}";

          counter++;
        }

        // The label is resolved from the final column name after the clash numbering, not from the
        // property name.
        var columnLabel =
          getTableNameFuncs.GetFieldLabelSingular(owner,
                                                  executionOptions,
                                                  type,
                                                  columnName,
                                                  property,
                                                  parentProperty);

        // columnNextId advances through the reference, so ids stay consecutive across the whole
        // table, including columns added at deeper recursion levels.
        databaseColumnDefinitionCollection.Add(owner, executionOptions,
          new JsonDatabaseColumnDefinition(owner, executionOptions,
                                           columnNextId++, columnName,
                                           parameterDotnetType,
                                           parameterDatabaseType,
                                           parentNameNew, null,
                                           default(DataFormat?),
                                           null,
                                           maxLength, null, null, null,
                                           (short?)precision,
                                           (short?)scale,
                                           columnLabel, null, null, null,
                                           null,
                                           null,
                                           isNullableTotal,
                                           null,
                                           true,
                                           null, null, null, null,
                                           false,
                                           false));

        return;
      }

      // Only structured types are expanded; a type that is neither mappable nor structured, such
      // as an Edm primitive with no .NET mapping, adds nothing.
      if (property.Type?.Definition is IEdmStructuredType structuredType)
      {
        foreach (var nestedProperty in structuredType.Properties())
        {
          // The current property becomes the parent passed to the filter and label functions, the
          // name prefixes grow by this property's name, and the depth grows by one per level of
          // nesting.
          AddElementsForProperty(owner, executionOptions,
                                 databaseColumnDefinitionCollection,
                                 nestedProperty, property, type,
                                 parendPrefixNex, parentNameNew,
                                 isNullableTotal, ref columnNextId,
                                 depth + 1, maxDepth, getTableNameFuncs);
        }
      }
    }
  }

  /// <summary>
  /// Reads the Capabilities FilterRestrictions annotations on the entity type. The result starts as
  /// true and turns false only when an annotation record has a Filterable property holding the
  /// constant false. A missing annotation, a missing Filterable property or a non-constant value
  /// all keep it true.
  /// </summary>
  private static void
    EntityTypeIsFilterable(IEdmModel      model,
                           IEdmEntityType entityType,
                           out bool       isFilterable)
  {
    isFilterable = true;

    var filterRestrictionsTerm =
      model.FindTerm("Org.OData.Capabilities.V1.FilterRestrictions");

    var iEdmVocabularyAnnotations = model
                                    .FindVocabularyAnnotations<IEdmVocabularyAnnotation>(entityType,
                                     filterRestrictionsTerm)
                                    .ToList();

    foreach (var iEdmVocabularyAnnotation in iEdmVocabularyAnnotations)
    {
      if (iEdmVocabularyAnnotation.Value is IEdmRecordExpression
          iEdmRecordExpression)
      {
        var propertyConstructor =
          iEdmRecordExpression.FindProperty("Filterable");

        if (propertyConstructor != null)
        {
          if (propertyConstructor.Value is
              IEdmBooleanConstantExpression booleanConstantExpression)
          {
            // The first annotation that says false settles the result, and later annotations are
            // not inspected.
            if (!booleanConstantExpression.Value)
            {
              isFilterable = false;

              return;
            }
          }
        }
      }
    }
  }

  /// <summary>
  /// Describes a singleton as a table and, when requested, the entities reachable from it. The
  /// singleton's path, or its name when there is no path, becomes the base path of every related
  /// table. Unlike entity sets, the singleton table passes false for the three trailing flags of
  /// EdmEntityInformation.
  /// </summary>
  private static IEnumerable<EdmEntityInformation>
    RetrieveMetadataFromSingleton(GlobalState      owner,
                                  ExecutionOptions executionOptions,
                                  TextInfo                 textInfo,
                                  IEdmModel                model,
                                  IEdmSingleton            singleton,
                                  ODataGetTableNameFuncs   getTableNameFuncs,
                                  bool                     enumerateNavigationPropertyBindings,
                                  bool                     enumerateNavigationProperties,
                                  int                      maxFieldDepth)
  {
    DraritixTrace.WriteLine(owner, executionOptions,
                             $"Enumerating singleton '{singleton.Name}'.",
                             "itgenoev009");

    var entityType =
      singleton.EntityType();

    string parentName;

    if (!string.IsNullOrEmpty(singleton.Path?.Path))
    {
      parentName = singleton.Path.Path;
    }
    else
    {
      parentName = singleton.Name;
    }

    var tableName =
      getTableNameFuncs.GetTableName(owner, executionOptions, textInfo,
                                     singleton);

    // When the name function rejects the singleton, neither the singleton nor any related table is
    // produced.
    if (tableName.Use)
    {
      // The navigation chain starts with the singleton itself; GetTableName receives this chain
      // when it names related tables.
      var entityNavigations =
        new[]
        {
          EdmEntityNavigation.FromEdmSingleton(singleton)
        };

      var name =
        tableName.Name;

      // Without an entity type, the singleton's own table is not produced.
      if (entityType != null)
      {
        var keyPropertyName =
          entityType.Key()?.FirstOrDefault()?.Name;

        var counter = 0;

        var databaseColumnDefinitionCollection =
          new DatabaseColumnDefinitionCollection(entityType.Properties()
                                                           .Count());

        foreach (var uncheckedProperty in entityType.Properties())
        {
          AddElementsForProperty(owner, executionOptions,
                                 databaseColumnDefinitionCollection,
                                 uncheckedProperty, null, name, null,
                                 null, false, ref counter, 0,
                                 maxFieldDepth,
                                 getTableNameFuncs);
        }

        ODataEdmV4
          .EntityTypeIsFilterable(model, entityType, out bool isFilterable);

        yield return
          new EdmEntityInformation(name, parentName,
                                   keyPropertyName,
                                   "table",
                                   databaseColumnDefinitionCollection,
                                   null, isFilterable,
                                   false, false, false);
      }

      // Bindings are followed only when the caller asks for them and the singleton declares some.
      if (enumerateNavigationPropertyBindings &&
          singleton.NavigationPropertyBindings != null)
      {
        foreach (var iEdmEntityInformation in
                 RetrieveMetadataFromEntityTypeNavigationPropertyBindings(
                   owner, executionOptions, textInfo, model,
                   getTableNameFuncs, entityNavigations, entityType,
                   parentName, singleton.NavigationPropertyBindings,
                   maxFieldDepth))
        {
          yield return iEdmEntityInformation;
        }
      }

      if (enumerateNavigationProperties)
      {
        foreach (var iEdmEntityInformation in
                 RetrieveMetadataFromNavigationProperties(owner,
                                                          executionOptions,
                                                          textInfo, model,
                                                          getTableNameFuncs,
                                                          entityNavigations,
                                                          entityType,
                                                          parentName,
                                                          null,
                                                          entityType
                                                            .NavigationProperties(),
                                                          0,
                                                          maxFieldDepth))
        {
          yield return iEdmEntityInformation;
        }
      }
    }
  }

  /// <summary>
  /// Describes an entity set as a table, passing true for the three trailing flags, then optionally
  /// the tables reached through its navigation property bindings and its navigation properties. The
  /// parent name is the set's path or name, but it is assigned only when the entity type is known.
  /// </summary>
  private static IEnumerable<EdmEntityInformation>
    RetrieveMetadataFromEntitySet(GlobalState      owner,
                                  ExecutionOptions executionOptions,
                                  TextInfo                 textInfo,
                                  IEdmModel                model,
                                  IEdmEntitySet            entitySet,
                                  ODataGetTableNameFuncs   getTableNameFuncs,
                                  bool                     enumerateNavigationPropertyBindings,
                                  bool                     enumerateNavigationProperties,
                                  int                      maxFieldDepth)
  {
    DraritixTrace.WriteLine(owner, executionOptions,
                             $"Enumerating entity set '{entitySet.Name}'.",
                             "itgenoev005");

    var entityType =
      entitySet.EntityType();

    var tableName =
      getTableNameFuncs.GetTableName(owner, executionOptions, textInfo,
                                     entitySet);

    // A rejected table name suppresses the entity set and every table reached from it.
    if (tableName.Use)
    {
      var name =
        tableName.Name;

      string parentName = null;

      if (entityType != null)
      {
        var keyPropertyName =
          entityType.Key()?.FirstOrDefault()?.Name;

        var counter = 0;

        if (!string.IsNullOrEmpty(entitySet.Path?.Path))
        {
          parentName = entitySet.Path.Path;
        }
        else
        {
          parentName = entitySet.Name;
        }

        var databaseColumnDefinitionCollection =
          new DatabaseColumnDefinitionCollection(entityType.Properties()
                                                           .Count());

        foreach (var uncheckedProperty in entityType.Properties())
        {
          AddElementsForProperty(owner, executionOptions,
                                 databaseColumnDefinitionCollection,
                                 uncheckedProperty, null, name, null,
                                 null, false, ref counter, 0,
                                 maxFieldDepth,
                                 getTableNameFuncs);
        }

        ODataEdmV4
          .EntityTypeIsFilterable(model, entityType, out bool isFilterable);

        yield return
          new EdmEntityInformation(name, parentName,
                                   keyPropertyName,
                                   "table",
                                   databaseColumnDefinitionCollection,
                                   null, isFilterable,
                                   true, true, true);
      }

      // The navigation chain starts with the entity set and grows by one step per hop in
      // RetrieveMetadataFromNavigationProperties.
      var entityNavigations =
        new[]
        {
          EdmEntityNavigation.FromEdmEntitySet(entitySet)
        };

      if (enumerateNavigationPropertyBindings &&
          entitySet.NavigationPropertyBindings != null)
      {
        foreach (var iEdmEntityInformation in
                 RetrieveMetadataFromEntityTypeNavigationPropertyBindings(
                   owner, executionOptions, textInfo, model,
                   getTableNameFuncs, entityNavigations, entityType,
                   parentName, entitySet.NavigationPropertyBindings,
                   maxFieldDepth))
        {
          yield return iEdmEntityInformation;
        }
      }

      if (enumerateNavigationProperties)
      {
        foreach (var iEdmEntityInformation in
                 RetrieveMetadataFromNavigationProperties(owner,
                                                          executionOptions,
                                                          textInfo, model,
                                                          getTableNameFuncs,
                                                          entityNavigations,
                                                          entityType,
                                                          parentName,
                                                          null,
                                                          entityType
                                                            .NavigationProperties(),
                                                          0,
                                                          maxFieldDepth))
        {
          yield return iEdmEntityInformation;
        }
      }
    }
  }

  /// <summary>
  /// Describes the target of each navigation property binding as a table function keyed by the
  /// parent entity's keys. The path joins the parent path, one {key} segment per key of the parent
  /// entity type, and the binding path. For example, a Customers set keyed by ID bound to Orders
  /// gives Customers/{ID}/Orders/ with ID as its parameter. Unlike
  /// RetrieveMetadataFromNavigationProperties, this method does not recurse further.
  /// </summary>
  private static IEnumerable<EdmEntityInformation>
    RetrieveMetadataFromEntityTypeNavigationPropertyBindings(
      GlobalState owner,
      ExecutionOptions executionOptions,
      TextInfo               textInfo,
      IEdmModel              model,
      ODataGetTableNameFuncs getTableNameFuncs,
      EdmEntityNavigation[]  parentNavigations,
      IEdmEntityType         entityType,
      string                 parentName,
      IEnumerable<IEdmNavigationPropertyBinding> iEdmNavigationPropertyBindings,
      int                    maxFieldDepth)
  {
    foreach (var navigationPropertyBinding in iEdmNavigationPropertyBindings)
    {
      DraritixTrace.WriteLine(owner, executionOptions,
                               $"Enumerating navigation property bindings from entity '{entityType.Name}'.",
                               "itgenoev006");

      // Bindings whose navigation property does not lead to an entity type are skipped.
      var navigationType = navigationPropertyBinding.NavigationProperty
                                                    .ToEntityType();

      if (navigationType == null)
      {
        continue;
      }

      var keyPropertyName =
        navigationType.Key()?.FirstOrDefault()?.Name;

      // Each related table numbers its columns from 0 on its own.
      var counter = 0;

      var tableName =
        getTableNameFuncs.GetTableName(owner, executionOptions, textInfo,
                                       parentNavigations,
                                       navigationPropertyBinding);

      if (!tableName.Use)
      {
        continue;
      }

      var name =
        tableName.Name;

      var resultParentName = new StringBuilder(256);

      // A slash is appended only if it is missing, so Customers and Customers/ both become
      // Customers/.
      if (!string.IsNullOrEmpty(parentName))
      {
        resultParentName.Append(parentName);

        if (!parentName.EndsWith("/"))
        {
          resultParentName.Append("/");
        }
      }

      TableFunctionParameterList parameters =
        new TableFunctionParameterList();

      // Key names are used exactly as declared here, without the type-name prefix that navigation
      // properties use; a non-nullable key becomes a required parameter.
      foreach (var key in entityType.Key())
      {
        resultParentName.Append("{");
        resultParentName.Append(key.Name);
        resultParentName.Append("}");
        resultParentName.Append("/");

        ODataEdmV4.RetrieveTypeInformation(owner,
                                           executionOptions,
                                           name,
                                           key.Name,
                                           key.Type,
                                           out string keyTypeEdmType,
                                           out string keyTypeDotnetType,
                                           out string keyTypeDatabaseType,
                                           out bool keyTypeIsNullable,
                                           out int? maxLength,
                                           out int? precision,
                                           out int? scale);

        parameters.Add(new TableFunctionParameter(owner, executionOptions,
                                                  key.Name,
                                                  keyTypeDotnetType,
                                                  keyTypeDatabaseType,
                                                  !keyTypeIsNullable));
      }

      // The binding path takes precedence, and the navigation property name is used only when the
      // path is empty.
      if (!string.IsNullOrEmpty(navigationPropertyBinding.Path?.Path))
      {
        resultParentName.Append(navigationPropertyBinding.Path.Path);
        resultParentName.Append("/");
      }
      else
      {
        resultParentName.Append(navigationPropertyBinding.NavigationProperty
                                                         .Name);

        resultParentName.Append("/");
      }

      string resultParentNameCorrected;

      resultParentNameCorrected = resultParentName.ToString();

      var databaseColumnDefinitionCollection =
        new DatabaseColumnDefinitionCollection(navigationType.Properties()
                                                             .Count());

      foreach (var uncheckedProperty in navigationType.Properties())
      {
        AddElementsForProperty(owner, executionOptions,
                               databaseColumnDefinitionCollection,
                               uncheckedProperty, null, name, null,
                               null, false, ref counter, 0,
                               maxFieldDepth,
                               getTableNameFuncs);
      }

      ODataEdmV4
        .EntityTypeIsFilterable(model, navigationType, out bool isFilterable);

      yield return
        new EdmEntityInformation(name,
                                 resultParentNameCorrected,
                                 keyPropertyName,
                                 "tablefunction",
                                 databaseColumnDefinitionCollection,
                                 parameters,
                                 isFilterable,
                                 false,
                                 false,
                                 false);
    }
  }

  /// <summary>
  /// Enumerates the tables reachable through the navigation properties of an entity type.
  /// </summary>
  /// <param name="owner">Owner of the execution state.</param>
  /// <param name="executionOptions">Options of the execution.</param>
  /// <param name="textInfo">Culture of the workspace.</param>
  /// <param name="model">EDM metadata model.</param>
  /// <param name="getTableNameFuncs">Functions for resolving table names.</param>
  /// <param name="parentNavigations">Parent navigations.</param>
  /// <param name="entityType">Entity type to inspect.</param>
  /// <param name="parentName">Path of the parent.</param>
  /// <param name="parentParameters">Parameters of the parent.</param>
  /// <param name="navigationProperties">Navigation properties to enumerate.</param>
  /// <param name="recursionDepth">Current recursion depth.</param>
  /// <param name="maxFieldDepth">Maximum recursion depth when rendering a table representing a structural EDM property.</param>
  /// <returns>Enumeration of entities.</returns>
  private static IEnumerable<EdmEntityInformation>
    RetrieveMetadataFromNavigationProperties(GlobalState      owner,
                                             ExecutionOptions executionOptions,
                                             TextInfo textInfo,
                                             IEdmModel model,
                                             ODataGetTableNameFuncs
                                               getTableNameFuncs,
                                             EdmEntityNavigation[]
                                               parentNavigations,
                                             IEdmEntityType entityType,
                                             string parentName,
                                             TableFunctionParameterList parentParameters,
                                             IEnumerable<IEdmNavigationProperty
                                             > navigationProperties,
                                             int  recursionDepth,
                                             int  maxFieldDepth)
  {
    // Callers start at depth 0 and each recursive call below adds one, which bounds the chain even
    // for self-referencing navigation properties.
    if (recursionDepth >= maxNavigationRecursionDepth)
    {
      yield break;
    }

    foreach (var navigationProperty in navigationProperties)
    {
      DraritixTrace.WriteLine(owner, executionOptions,
                               $"Enumerating navigation property '{navigationProperty.Name}' from entity '{entityType.Name}'.",
                               "itgenoev007");

      var navigationType =
        navigationProperty.ToEntityType();

      if (navigationType == null)
      {
        continue;
      }

      var keyPropertyName =
        navigationType.Key()?.FirstOrDefault()?.Name;

      var counter = 0;

      var tableName =
        getTableNameFuncs.GetTableName(owner, executionOptions, textInfo,
                                       parentNavigations,
                                       navigationProperty);

      // A rejected name skips this navigation and everything reachable through it.
      if (!tableName.Use)
      {
        continue;
      }

      var name =
        tableName.Name;

      var resultParentName = new StringBuilder(256);

      if (!string.IsNullOrEmpty(parentName))
      {
        resultParentName.Append(parentName);

        if (!parentName.EndsWith("/"))
        {
          resultParentName.Append("/");
        }
      }

      TableFunctionParameterList parameters;

      // Each navigation property gets a new parameter list built from the parent's parameters, or
      // an empty one at the first level, and the keys of this level are appended to it.
      if (parentParameters != null)
      {
        parameters = new TableFunctionParameterList(owner, executionOptions, parentParameters);
      }
      else
      {
        parameters = new TableFunctionParameterList();
      }

      foreach (var key in entityType.Key())
      {
        // Example: entity type Order with key ID gives the segment and parameter OrderID. For a
        // self-referencing Employee.Manager, the second level finds {EmployeeID} already in the
        // path and uses Employee1ID, giving Employees/{EmployeeID}/Manager/{Employee1ID}/Manager/.
        var keyName = entityType.Name + key.Name;

        // A type met again at a deeper level, such as a self-referencing navigation property,
        // also carries the depth in its parameter name.
        if (parentName?.Contains("{" + keyName + "}") == true)
          keyName = entityType.Name + recursionDepth.ToString(CultureInfo.InvariantCulture) + key.Name;

        resultParentName.Append("{");
        resultParentName.Append(keyName);
        resultParentName.Append("}");
        resultParentName.Append("/");

        // Only the mapped types and nullability are needed for the parameter, so the facets are
        // discarded.
        ODataEdmV4.RetrieveTypeInformation(owner,
                                           executionOptions,
                                           name,
                                           keyName,
                                           key.Type,
                                           out string _,
                                           out string keyTypeDotnetType,
                                           out string keyTypeDatabaseType,
                                           out bool keyTypeIsNullable,
                                           out int? _,
                                           out int? _,
                                           out int? _);

        parameters.Add(new TableFunctionParameter(owner, executionOptions,
                                                  keyName,
                                                  keyTypeDotnetType,
                                                  keyTypeDatabaseType,
                                                  !keyTypeIsNullable));
      }

      // The navigation property name is always used here, never a path, so an Orders set of type
      // Order keyed by ID with navigation Items gives Orders/{OrderID}/Items/ and the parameter
      // OrderID.
      resultParentName.Append(navigationProperty.Name);
      resultParentName.Append("/");

      string resultParentNameCorrected;

      resultParentNameCorrected = resultParentName.ToString();

      var databaseColumnDefinitionCollection =
        new
          DatabaseColumnDefinitionCollection(navigationType.Properties()
                                                           .Count());

      foreach (var uncheckedProperty in navigationType.Properties())
      {
        AddElementsForProperty(owner, executionOptions,
                               databaseColumnDefinitionCollection,
                               uncheckedProperty, null,
                               name, null, null,
                               false, ref counter, 0,
                               maxFieldDepth,
                               getTableNameFuncs);
      }

      ODataEdmV4
        .EntityTypeIsFilterable(model, navigationType,
                                out bool isFilterable);

      // The table for this navigation is yielded before its own navigation properties are
      // explored, so results come out depth-first, with each parent before its children.
      yield return
        new EdmEntityInformation(name,
                                 resultParentNameCorrected,
                                 keyPropertyName,
                                 "tablefunction",
                                 databaseColumnDefinitionCollection,
                                 parameters,
                                 isFilterable,
                                 false,
                                 false,
                                 false);

      // The chain is extended with the target type and the partner path, which falls back to the
      // navigation name when no partner is declared. Append and ToArray build a new array, so
      // siblings in this loop keep the original chain.
      var partnerPath =
        navigationProperty.GetPartnerPath()?.Path ?? navigationProperty.Name;

      var parentNavigationsNew =
        parentNavigations
          .Append(EdmEntityNavigation.FromEdmEntityType(navigationType,
                                                        partnerPath))
          .ToArray();

      // The deeper call receives this table's path and parameters, so for an Item type keyed by
      // ID, the navigation Product gives Orders/{OrderID}/Items/{ItemID}/Product/ with the
      // parameters OrderID and ItemID.
      foreach (var uncheckedMetadataFromEntityType in
               RetrieveMetadataFromNavigationProperties(owner,
                 executionOptions, textInfo, model, getTableNameFuncs,
                 parentNavigationsNew, navigationType,
                 resultParentNameCorrected, parameters,
                 navigationType.NavigationProperties(),
                 recursionDepth + 1, maxFieldDepth))
      {
        yield return uncheckedMetadataFromEntityType;
      }
    }
  }
}
