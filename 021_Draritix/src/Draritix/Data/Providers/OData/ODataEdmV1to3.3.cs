/*
 * Reads OData CSDL metadata for EDM versions 1 to 3 and turns it into table and table-function
 * descriptions with column definitions. The metadata text comes from one of three places, checked
 * in order: a single-entry static memo of the last URL whose metadata parsed cleanly, then the
 * shared URL cache, then the supplied HTTP GET function, whose non-empty result is written back to
 * the URL cache. Every Schema element is handed to one CsdlReader call. Only a model with no
 * errors is memoized and enumerated. The public method is an iterator, so fetching and parsing
 * only start when the caller begins enumerating. Entity sets become "table" entries, and function
 * imports bound to an entity set become "tablefunction" entries whose parameter and column types
 * are resolved by RetrieveColumnDefinition.
 */
using System.Xml;

using Draritix.Basics;

using Microsoft.Data.Edm;
using Microsoft.Data.Edm.Csdl;
using Microsoft.Data.Edm.Expressions;
using Microsoft.Data.Edm.Validation;

namespace Draritix.Data.Providers.OData;

/// <summary>
/// Enumerates the database object information for EDMv1to3.
/// </summary>
public static class ODataEdmV1to3
{
  /// <summary>
  /// These three fields form the memo shared by all callers. They are written together only after a
  /// parse that ends with zero errors and a non-null model.
  /// </summary>
  private static IEnumerable<EdmError> _edmErrors;
  private static IEdmModel             _edmModel;
  private static string                _metaDataUrl;

  /// <summary>
  /// Retrieves all schema information from the EDMv1 to EDMv3 metadata.
  /// </summary>
  /// <param name="owner">   Global state.                            </param>
  /// <param name="executionOptions">Execution options.                          </param>
  /// <param name="metaDataUrl">   URL of the EDM V1 or V2 meta data.       </param>
  /// <param name="httpGetFunc">   Function to perform HTTP GET.</param>
  /// <returns>  Enumeration of types of entity information.             </returns>
  public static IEnumerable<EdmEntityInformation> RetrieveMetadataFromUrl(GlobalState owner, ExecutionOptions executionOptions, string metaDataUrl, Func<string, string, string> httpGetFunc)
  {
    // The anonymized form is used only in trace text; the raw URL stays the key for the memo, the
    // URL cache and the HTTP call.
    string textualUrlString = HttpHelper.AnonymizeUrl(owner, executionOptions, metaDataUrl, false);

    IEdmModel             edmModel;
    IEnumerable<EdmError> edmErrors;
    bool                  parsed;

    // A memo hit skips fetching and parsing; the stored errors and model already passed the
    // acceptance check once, so enumeration proceeds as before.
    if (_metaDataUrl == metaDataUrl)
    {
      DraritixTrace.WriteLine(owner, executionOptions, "Reuse metadata from cache with previous call results.", "itgenoev011");
      edmModel      = _edmModel;
      edmErrors     = _edmErrors;
      parsed        = true;
    }
    else
    {
      string contents=null;

      // A missing entry and an entry with a null value both fall through to an HTTP fetch.
      StorageEntry<UrlCacheEntryValue> urlCacheEntry = UrlCache.Current.LookupEntry(metaDataUrl);

      bool            contentsLoadedFromCache = false;

      if (urlCacheEntry != null)
      {
        UrlCacheEntryValue urlCacheEntryValue = urlCacheEntry.Value;

        if (urlCacheEntryValue != null)
        {
          DraritixTrace.WriteLine(owner, executionOptions, $"Using metadata URL '{textualUrlString}' from cache.", "itgenoev012");
          contents = urlCacheEntryValue.Content;
          contentsLoadedFromCache = true;
        }
      }

      // Only when not in cache.
      if (!contentsLoadedFromCache)
      {
        contents = httpGetFunc(metaDataUrl, null);
        DraritixTrace.WriteLine(owner, executionOptions, $"Retrieving metadata from URL '{textualUrlString}'.", "itgenoev013");

        // Empty or null responses are not cached, so the next call for the same URL fetches again.
        if (!string.IsNullOrEmpty(contents))
        {
          long                                  estimateSizeBytes = SizeUtility.GetEstimateSizeBytes(owner, executionOptions, contents);
          UrlCacheEntryValue                    cacheEntryValue   = new UrlCacheEntryValue(metaDataUrl, contents);
          StorageEntry<UrlCacheEntryValue>      cacheEntry        = new StorageEntry<UrlCacheEntryValue>(cacheEntryValue, null, estimateSizeBytes);

          UrlCache.Current.Store(owner, executionOptions, metaDataUrl, cacheEntry);
        }
      }

      XmlDocument doc = new XmlDocument();
      // With no resolver, external resources referenced by the document are not fetched while
      // loading.
      doc.XmlResolver = null;

      if (!string.IsNullOrEmpty(contents))
      {
        // Malformed XML makes LoadXml throw, and that exception surfaces to whoever is enumerating
        // the results.
        doc.LoadXml(contents);
        List<IDisposable> readersDisposables = new List<IDisposable>();

        try
        {
          List<XmlReader> edmReaders = new List<XmlReader>();

          // GetElementsByTagName matches the qualified name, so only elements written exactly as
          // Schema are collected; each one is re-read from its own OuterXml.
          foreach (XmlNode xmlNode in doc.GetElementsByTagName("Schema"))
          {
            string schemaOuterXml = xmlNode.OuterXml;

            if (String.IsNullOrEmpty(schemaOuterXml))
            {
              throw new DraritixSystemException(owner, executionOptions, "itgenoev001", "Missing XML.");
            }

            // The readers stay open until TryParse has consumed them, and the finally block
            // disposes them even if an exception occurs partway through the loop.
            StringReader sr  = new StringReader(schemaOuterXml);
            XmlReader    xmlReader   = XmlReader.Create(sr);

            edmReaders.Add(xmlReader);

            // So these can be cleaned up regardless of an exception.
            readersDisposables.Add(xmlReader);
            readersDisposables.Add(sr);
          }

          parsed = CsdlReader.TryParse(edmReaders, out edmModel, out edmErrors);
        }
        finally
        {
          readersDisposables.ForEach(d => d.Dispose());
        }
      }
      else
      {
        // Empty content yields no results and throws nothing, and it leaves the memo from an
        // earlier URL in place.
        parsed    = false;
        edmErrors = null;
        edmModel  = null;
      }
    }

    // Any parse error means nothing is yielded and the memo is not replaced.
    if (parsed
        && edmErrors != null
        && edmErrors.Count() == 0
        && edmModel != null)
    {
      _metaDataUrl = metaDataUrl;
      _edmModel    = edmModel;
      _edmErrors   = edmErrors;

      // Get all entity sets from an PluginConnection (aka Entity Container).
      foreach (IEdmEntityContainer entityContainer in edmModel.SchemaElements.OfType<IEdmEntityContainer>())
      {
        // Each container keeps its own count, which is traced after that container's entity sets.
        int returnedEntitySets = 0;

        foreach (IEdmEntitySet entitySet in entityContainer.EntitySets())
        {
          int columnPosition = 0;

          // Entity sets without an element type are skipped and not counted.
          if (entitySet.ElementType == null)
          {
            continue;
          }

          string                columnId             = entitySet.Name;
          // Only the first key property is used, so a composite key is reduced to its first
          // member; with no key the value is null.
          string                columnIdPrimaryKey   = entitySet.ElementType.Key()?.FirstOrDefault()?.Name;
          // The capacity counts collection properties too, even though they are skipped below, so
          // it is only an upper bound.
          DatabaseColumnDefinitionCollection databaseColumnDefinitions = new DatabaseColumnDefinitionCollection(entitySet.ElementType.Properties().Count());

          foreach (IEdmProperty property in entitySet.ElementType.Properties())
          {
            // Skipped collection properties do not advance columnPosition, so positions stay
            // contiguous.
            if (property.Type.TypeKind() == EdmTypeKind.Collection)
            {
              DraritixTrace.WriteLine(owner, executionOptions, $"Collections are not yet supported for the column '{property.Name}' in object '{columnId}'.", "itgenoev014");
              continue;
            }

            string edmColumnId       = property.Name;
            string edmColumnDataType = property.Type.FullName();
            string columnDataType;
            string databaseColumnDataType;

            if (string.IsNullOrEmpty(edmColumnDataType))
            {
              DraritixTrace.WriteLine(owner, executionOptions, $"The .NET data type for '{property.Type.FullName()}' of the column '{property.Name}' in object '{columnId}' can not be determined.", "itgenoev015");
              columnDataType         = null;
              databaseColumnDataType = null;
            }
            else if (edmColumnDataType.StartsWith("Edm."))
            {
              columnDataType         = EdmDataType.EdmDataTypeToDotnetDataType(edmColumnDataType);
              databaseColumnDataType = EdmDataType.EdmDataTypeToDatabaseDataType(owner, executionOptions, edmColumnDataType, edmColumnId, metaDataUrl);
            }
            else
            {
              columnDataType         = null;
              databaseColumnDataType = null;
            }

            // Ensures unique name for referencing columns.
            if (databaseColumnDefinitions.GetDatabaseColumnDefinitionByColumnNameUnsafe(owner, executionOptions, edmColumnId, true) != null)
            {
              string tempColumnId = edmColumnId;
              int    count        = 1;

              do
              {
                edmColumnId = $"{tempColumnId}{count++}";
              }
              while (databaseColumnDefinitions.GetDatabaseColumnDefinitionByColumnNameUnsafe(owner, executionOptions, edmColumnId, true) != null);
            }

            bool nullability = property.Type.IsNullable;

            // The possibly suffixed id becomes the column name, while the unchanged property name
            // is passed as the last argument.
            DatabaseColumn column = new JsonDatabaseColumnDefinition(owner, executionOptions,
                                                                         columnPosition++,
                                                                         edmColumnId,
                                                                         columnDataType,
                                                                         databaseColumnDataType,
                                                                         property.Name);

            column.Nullable = nullability;

            databaseColumnDefinitions.Add(owner, executionOptions, column);
          }

          // One entry is yielded per entity set, after all of its columns have been collected.
          yield return new EdmEntityInformation(columnId, columnId, columnIdPrimaryKey, "table", databaseColumnDefinitions, null, true, true, true, true);

          returnedEntitySets++;
        }

        DraritixTrace.WriteLine(owner, executionOptions, $"Returned {returnedEntitySets:N0} entity sets from '{textualUrlString}'.", "itgenoev016");


        int returnedFunctionImports = 0;

        // Get all table functions from an entity container.
        foreach (IEdmFunctionImport functionImport in entityContainer.FunctionImports())
        {
          int columnPosition = 0;

          // Function imports not bound through an entity set reference expression are skipped
          // entirely and are not counted.
          if (!(functionImport.EntitySet is IEdmEntitySetReferenceExpression entitySetReference))
          {
            continue;
          }

          string columnId = functionImport.Name;

          TableFunctionParameterList parameterList = new TableFunctionParameterList();

          foreach (IEdmFunctionParameter parameter in functionImport.Parameters)
          {
            // Parameters are built before the referenced entity set is checked, so a null
            // reference on the next lines discards them. The constructor receives the negation of
            // nullability.
            RetrieveColumnDefinition(owner, executionOptions, columnId, parameter.Name, parameter.Type, out string columnDataType, out string databaseColumnDataType, out bool nullability);
            parameterList.Add(owner, executionOptions, new TableFunctionParameter(owner, executionOptions, parameter.Name, columnDataType, databaseColumnDataType, !nullability));
          }

          IEdmEntitySet edmEntitySet = entitySetReference.ReferencedEntitySet;

          if (edmEntitySet == null)
          {
            continue;
          }

          // On this path column names are taken from the properties as-is, with no suffixing.
          string                columnIdPrimaryKey   = edmEntitySet.ElementType.Key()?.FirstOrDefault()?.Name;
          DatabaseColumnDefinitionCollection databaseColumnDefinitions = new DatabaseColumnDefinitionCollection(edmEntitySet.ElementType.Properties().Count());

          foreach (IEdmProperty property in edmEntitySet.ElementType.Properties())
          {
            if (property.Type.TypeKind() == EdmTypeKind.Collection)
            {
              DraritixTrace.WriteLine(owner, executionOptions, $"Collections are not yet supported for the column '{property.Name}' in object '{columnId}'.", "itgenoev017");
              continue;
            }
            string propertyName     = property.Name;
            RetrieveColumnDefinition(owner, executionOptions, columnId, propertyName, property.Type, out string columnDataType, out string databaseColumnDataType, out bool nullability);

            // A type name that DotnetDataType does not know, for example a full name returned for
            // a non-Edm type, is replaced by "object".
            if (!DotnetDataType.Exists(columnDataType))
            {
              DraritixTrace.WriteLine(owner, executionOptions, $"Unsupported .NET data type '{columnDataType}' found in service. Probably a class. Defaulting to object.", "itgenoev018");
              columnDataType = "object";
            }

            DatabaseColumn column = new JsonDatabaseColumnDefinition(owner, executionOptions,
                                                                         columnPosition++,
                                                                         propertyName,
                                                                         columnDataType,
                                                                         databaseColumnDataType);
            column.Nullable = nullability;

            databaseColumnDefinitions.Add(owner, executionOptions, column);
          }

          // The parameter list travels with the entry; the column set is the one of the entity set
          // the import returns.
          yield return new EdmEntityInformation(columnId, columnId, columnIdPrimaryKey, "tablefunction", databaseColumnDefinitions, parameterList, true, false, false, false);

          returnedFunctionImports++;
        }

        DraritixTrace.WriteLine(owner, executionOptions, $"Returned {returnedFunctionImports:N0} function imports from '{textualUrlString}'.", "itgenoev019");
      }
    }
  }

  /// <summary>
  /// Maps an EDM type reference to a .NET type name, a database type and a nullability flag. An
  /// Edm-namespace name such as "Edm.Int32" has its prefix removed and "Int32" is resolved through
  /// DotnetDataType. A name outside that namespace is returned unchanged with a null database type.
  /// </summary>
  private static void RetrieveColumnDefinition(GlobalState owner, ExecutionOptions executionOptions, string tableFunctionName, string parameterName, IEdmTypeReference edmTypeReference, out string columnDataType, out string databaseColumnDataType, out bool nullability)
  {
    columnDataType = edmTypeReference.FullName();

    // An empty name is returned unchanged, and only the database type is set to null.
    if (string.IsNullOrEmpty(columnDataType))
    {
      DraritixTrace.WriteLine(owner, executionOptions, $"The .NET data type for '{edmTypeReference.FullName()}' of the column '{parameterName}' in object '{tableFunctionName}' can not be determined.", "itgenoev020");
      databaseColumnDataType = null;
    }
    else if (columnDataType.StartsWith("Edm."))
    {
      // Edm.Binary is mapped straight to "byte[]" instead of going through
      // DotnetDataType.GetDataType.
      if (columnDataType == "Edm.Binary")
      {
        columnDataType = "byte[]";
      }
      else
      {
        columnDataType = DotnetDataType.GetDataType(owner, executionOptions, columnDataType.Substring("Edm.".Length));
      }

      try
      {
        // Any exception while resolving the .NET type or its database type is traced, and the
        // database type is set to null instead of being rethrown.
        databaseColumnDataType = DatabaseDataType.GetDatabaseDataType(owner, executionOptions, TypeUtility.GetType(owner, executionOptions, columnDataType, false));
      }
      catch (Exception)
      {
        DraritixTrace.WriteLine(owner, executionOptions, $"Can't find data type for field '{tableFunctionName}.{parameterName}' with .NET data type '{columnDataType}'.", "itgenoev021");
        databaseColumnDataType = null;
      }
    }
    else
    {
      databaseColumnDataType = null;
    }

    // Nullability is taken from the type reference in every branch, including the ones where no
    // type could be determined.
    nullability = edmTypeReference.IsNullable;
  }
}
