/*
 * Builds the table catalogue for an Odoo connection by asking the server for every model and every
 * model field over JSON-RPC and registering one table per model. RegisterDataContainerMetadata
 * runs two similar fetches (ir.model, then ir.model.fields), each through PostJson with a
 * temporary cache. If a cached answer fails its success check, it repeats the same request once
 * with cache reads disabled. The fields are then grouped by model name, and each model becomes a
 * schema and table with its columns. The ir.attachment model also gets extra attachment entities.
 * A file management virtual table is added last, after all models have been registered.
 */
using Draritix.Basics;
using Draritix.Data.Providers.FileManagement;
using Draritix.Data.Providers.OData;
using Draritix.Data.Providers.Odoo.JsonRpc.Request;
using Draritix.Data.Providers.Odoo.JsonRpc.Response.SearchRead;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Draritix.Data.Providers.Odoo;

public partial class OdooProvider : JsonProviderFromHttpBase, IFileManagementProvider
{
  private static readonly ProviderGlossary Glossary;
  private const string ProviderName = "Odoo";
  /// <summary>
  /// Keyed by Odoo model name, holding field names to leave out. A model that appears here is
  /// registered with an explicit column list. Any other model gets a null column list and all its
  /// fields.
  /// </summary>
  private static readonly Dictionary<string, HashSet<string>> NonSelectableFieldsByModel;
  internal const string AttachmentModelName = "ir.attachment";
  internal const string AttachmentWithoutContentField = "attachment_without_content";
  private static readonly HashSet<string> AttachmentFieldNames;
  internal const string AttachmentContentField = "attachment_content";
  internal const string AttachmentDataField = "datas";
  internal const string RawFormatKey = "raw";
  private PredefinedPackages predefinedPackages;
  private static readonly DateTime DRIVER_CREATED_ON;
  private static readonly DateTime DRIVER_LAST_FULL_REVIEW_ON;
  private static readonly DateTime DRIVER_LAST_DISCRETION_REVIEW_ON;
  /// <summary>
  /// Passed to every JsonConvert.DeserializeObject call in RegisterDataContainerMetadata, for both
  /// the model and the field responses.
  /// </summary>
  private static readonly JsonConverter OdooJsonConverter;
  private string cachedValueA;
  private string cachedValueB;
  private string cachedValueC;
  private Dictionary<string, ResLang> languagesByCode;
  private long? cachedLongValue;
  private int? cachedIntValue;
  private FileManagementTree fileManagementTree;

  protected override void RegisterDataContainerMetadata(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IConnection connection, DataContainerMetadata dataContainerMetadata)
  {
    // The base registration runs before any Odoo request, so its metadata is already in
    // dataContainerMetadata when the Odoo tables are added.
    base.RegisterDataContainerMetadata(owner, executionOptions, sqlExecutionStep, connection, dataContainerMetadata);
    // Read once and used as the catalog of every entity registered below.
    string mainCatalog = MainCatalog;
    ODataErrorProcessingInstructions errorProcessingInstructions;
    Root<IrModel> irModels;
    Root<IrModelField> irModelFields;
    try
    {
      // Cloned from the predefined settings named for a ten-hour maximum and merged with a
      // temporary cache type and IsPublicDataSource. The same object is the source copied for the
      // no-cache retry.
      CacheSettings cacheSettings = PredefinedCacheSettings.AllUserEnabledMax10HoursSettings.ClonePredefinedAndMerge(owner, executionOptions, CacheType.Temporary, IsPublicDataSource);
      // Positional execute_kw arguments are database, NullableLongValue, Password, model, method,
      // and an empty domain, so search_read is asked for every ir.model record without a filter.
      Root irModelsRoot = new Root { Params = {
        Service = "object", Method = "execute_kw", Args = new() {
          DatabaseName, NullableLongValue, Password, "ir.model", "search_read", Array.Empty<object>()
        } } };
      string irModelsReq = JsonConvert.SerializeObject(irModelsRoot);
      // Only the Args list is serialized for the checksum, not the whole request envelope.
      // PostJson receives this checksum together with the "IrModels" label.
      string irModelsArgs = JsonConvert.SerializeObject(irModelsRoot.Params.Args);
      string irModelsChecksum = Encryption.DetermineChecksum(owner, executionOptions, EncodingUtility.Utf8NoBom.GetBytes(irModelsArgs));
      string irModelsResp = PostJson(owner, executionOptions, sqlExecutionStep, SchemaMethod.READ.ToString(), string.Empty, irModelsReq, cacheSettings, null, null, true, null, out ExecutionStatistics irModelsSearchExecutionStatistics, out errorProcessingInstructions, "application/json", true, false, null, null, "IrModels", irModelsChecksum);
      // An empty or null body stops registration with a translated message, before any
      // deserialization is tried.
      if (string.IsNullOrEmpty(irModelsResp)) throw new DraritixSqlException(owner, executionOptions, "itgenodo082", Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_odo082_msg"));
      try
      {
        // If deserialization throws, up to 4096 characters of the raw response are attached to the
        // exception data. The bare throw then keeps the original stack.
        irModels = JsonConvert.DeserializeObject<Root<IrModel>>(irModelsResp, OdooJsonConverter);
      }
      catch (Exception e)
      { e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odoo-search-json", irModelsResp?.CutOutWithEllipsis(4096)); // Only on error.
        throw;
      }
      // Deserialization yields null when the body is the JSON literal null, which gives this error
      // instead of a later null dereference.
      if (irModels is null) throw new DraritixSystemException(owner, executionOptions, "itgenodo024", "Can't retrieve models.", null, null, null, null);
      try
      {
        // EnsureSuccessful receives the request object and the raw response text. When it throws,
        // the catch below decides between a single retry and rethrowing.
        irModels.EnsureSuccessful(owner, executionOptions, "itgenodo031", irModelsRoot, irModelsResp, null, false, loggedSessionIO: irModelsSearchExecutionStatistics?.LoggedSessionIO);
      }
      catch (Exception)
      { if (irModelsSearchExecutionStatistics is { FromCache: true })
        { CacheSettings noCacheSettings = new CacheSettings(false,
            cacheSettings.StoreAnswerInHttpMemoryCache,
            cacheSettings.RetrieveFromHttpMemoryCacheMaxAgeSec,
            false,
            cacheSettings.StoreAnswerInDiskCache,
            cacheSettings.RetrieveFromDiskCacheMaxAgeSec,
            cacheSettings.StoreAnswerInDiskCacheMaxAgeSec,
            cacheSettings.RequireEncryption,
            cacheSettings.UserDiskCacheRootDirectory,
            cacheSettings.DiskCachePrefix,
            cacheSettings.Compression,
            cacheSettings.IsPublicData);
          // A retry happens only when the failed answer came from the cache. It sends the
          // identical request and checksum with the first and fourth CacheSettings flags set to
          // false and every other setting copied. A fresh answer that fails is rethrown unchanged.
          irModelsResp = PostJson(owner, executionOptions, sqlExecutionStep, SchemaMethod.READ.ToString(), string.Empty, irModelsReq, noCacheSettings, null, null, true, null, out ExecutionStatistics noCacheIgnore, out errorProcessingInstructions, "application/json", true, false, null, null, "IrModels", irModelsChecksum);
          // The retry path uses its own error codes (083, 042, 043) so a failure after the cache
          // bypass can be told apart from a first-attempt failure.
          if (string.IsNullOrEmpty(irModelsResp)) throw new DraritixSqlException(owner, executionOptions, "itgenodo083", Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_odo083_msg"));
          try
          {
            irModels = JsonConvert.DeserializeObject<Root<IrModel>>(irModelsResp, OdooJsonConverter);
          }
          catch (Exception e)
          { e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odoo-search-json", irModelsResp?.CutOutWithEllipsis(4096)); // Only on error.
            throw;
          }
          if (irModels is null) throw new DraritixSystemException(owner, executionOptions, "itgenodo042", "Can't retrieve models.", null, null, null, null);
          // No further retry is made. A second failure propagates out of
          // RegisterDataContainerMetadata.
          irModels.EnsureSuccessful(owner, executionOptions, "itgenodo043", irModelsRoot, irModelsResp, null, false, loggedSessionIO: noCacheIgnore?.LoggedSessionIO);
        }
        else
          throw;
      }
    }
    catch (Exception)
    { throw;
    }
    try
    {
      // Same cache settings, request shape, checksum scheme and single cache-bypass retry as the
      // model fetch, applied to ir.model.fields under the "IrModelFields" label.
      CacheSettings cacheSettings = PredefinedCacheSettings.AllUserEnabledMax10HoursSettings.ClonePredefinedAndMerge(owner, executionOptions, CacheType.Temporary, IsPublicDataSource);
      Root irModelFieldsRoot = new Root { Params = {
        Service = "object", Method = "execute_kw", Args = new() {
          DatabaseName, NullableLongValue, Password, "ir.model.fields", "search_read", Array.Empty<object>()
        } } };
      string irModelFieldsReq = JsonConvert.SerializeObject(irModelFieldsRoot);
      string irModelFieldsArgs = JsonConvert.SerializeObject(irModelFieldsRoot.Params.Args);
      string irModelFieldsChecksum = Encryption.DetermineChecksum(owner, executionOptions, EncodingUtility.Utf8NoBom.GetBytes(irModelFieldsArgs));
      // Here the empty domain asks for every field of every model in one call, not one call per
      // model.
      string irModelFieldsResp = PostJson(owner, executionOptions, sqlExecutionStep, SchemaMethod.READ.ToString(), string.Empty, irModelFieldsReq, cacheSettings, null, null, true, null, out ExecutionStatistics irModelsFieldsSearchExecutionStatistics, out errorProcessingInstructions, "application/json", true, false, null, null, "IrModelFields", irModelFieldsChecksum);
      if (string.IsNullOrEmpty(irModelFieldsResp)) throw new DraritixSqlException(owner, executionOptions, "itgenodo084", Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_odo084_msg"));
      try
      {
        irModelFields = JsonConvert.DeserializeObject<Root<IrModelField>>(irModelFieldsResp, OdooJsonConverter);
      }
      catch (Exception e)
      { e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odoo-search-json", irModelFieldsResp?.CutOutWithEllipsis(4096)); // Only on error.
        throw;
      }
      if (irModelFields is null) throw new DraritixSystemException(owner, executionOptions, "itgenodo026", "Can't retrieve model fields.", null, null, null, null);
      try
      {
        irModelFields.EnsureSuccessful(owner, executionOptions, "itgenodo032", irModelFieldsRoot, irModelFieldsResp, null, false, loggedSessionIO: irModelsFieldsSearchExecutionStatistics?.LoggedSessionIO);
      }
      catch (Exception)
      { if (irModelsFieldsSearchExecutionStatistics is { FromCache: true })
        { CacheSettings noCacheSettings = new CacheSettings(false,
            cacheSettings.StoreAnswerInHttpMemoryCache,
            cacheSettings.RetrieveFromHttpMemoryCacheMaxAgeSec,
            false,
            cacheSettings.StoreAnswerInDiskCache,
            cacheSettings.RetrieveFromDiskCacheMaxAgeSec,
            cacheSettings.StoreAnswerInDiskCacheMaxAgeSec,
            cacheSettings.RequireEncryption,
            cacheSettings.UserDiskCacheRootDirectory,
            cacheSettings.DiskCachePrefix,
            cacheSettings.Compression,
            cacheSettings.IsPublicData);
          // Retried only when the failing field answer was served from the cache, mirroring the
          // model fetch.
          irModelFieldsResp = PostJson(owner, executionOptions, sqlExecutionStep, SchemaMethod.READ.ToString(), string.Empty, irModelFieldsReq, noCacheSettings, null, null, true, null, out ExecutionStatistics noCacheIgnore, out errorProcessingInstructions, "application/json", true, false, null, null, "IrModelFields", irModelFieldsChecksum);
          if (string.IsNullOrEmpty(irModelFieldsResp)) throw new DraritixSqlException(owner, executionOptions, "itgenodo085", Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_odo085_msg"));
          try
          {
            irModelFields = JsonConvert.DeserializeObject<Root<IrModelField>>(irModelFieldsResp, OdooJsonConverter);
          }
          catch (Exception e)
          { e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odoo-search-json", irModelFieldsResp?.CutOutWithEllipsis(4096)); // Only on error.
            throw;
          }
          if (irModelFields is null) throw new DraritixSystemException(owner, executionOptions, "itgenodo044", "Can't retrieve model fields.", null, null, null, null);
          irModelFields.EnsureSuccessful(owner, executionOptions, "itgenodo045", irModelFieldsRoot, irModelFieldsResp, null, false, loggedSessionIO: noCacheIgnore?.LoggedSessionIO);
        }
        else
        { throw;
        }
      }
    }
    catch (Exception)
    {
      throw;
    }
    // A response that passed EnsureSuccessful can still lack a result array. Both lists are
    // checked before any grouping or iteration.
    if (irModels.Result is null) throw new DraritixSystemException(owner, executionOptions, "itgenodo025", "The models can not be retrieved.", null, null, null, null);
    if (irModelFields.Result is null) throw new DraritixSystemException(owner, executionOptions, "itgenodo027", "The model fields can not be retrieved.", null, null, null, null);
    // Each field is filed under the model name in its own Model property. A group whose name
    // matches no ir.model entry is never looked up below.
    var irModelFieldsByModel = irModelFields.Result.GroupBy(i => i.Model).ToNullAcceptingDictionarySafe(owner, executionOptions, i => i.Key, i => i.ToArray());
    foreach (IrModel modelInfo in irModels.Result)
    {
      // Kept outside the try so the catch at the end of the loop body can attach it to any
      // exception from this model.
      string modelName = modelInfo.Model;
      try
      {
        // An ir.model record without a name aborts the whole registration rather than being
        // skipped.
        if (string.IsNullOrEmpty(modelName)) throw new DraritixSystemException(owner, executionOptions, "itgenodo012", "Missing ir.model name.", null, null, null, null);
        if (!irModelFieldsByModel.TryGetValue(modelName, out IrModelField[] irModelFieldsForThisModel))
        {
          // A model with no fields is logged as a warning and skipped, so no table is registered
          // for it.
          DraritixTrace.WriteLine(owner, executionOptions, $"Missing fields for model '{modelName}'.", "itgenodo028", LoggingLevel.Warning, naturalKey: modelName);
        }
        else
        {
          // Determine normalized objet name.
          int indexOfDot = modelName.IndexOf('.');
          string modelSchema;
          string modelObjectName;
          // The part before the first dot becomes the schema, and the remaining dots turn into
          // underscores. For example, "sale.order.line" gives schema "sale", table "order_line"
          // and label key "{res:fenladex_odoo_tab_sale_order_line}". A name without a dot goes to
          // schema "Odoo".
          if (indexOfDot >= 0)
          {
            // "sale.order.line" has its first dot at index 4, giving Substring(0, 4) = "sale" and
            // "order.line" with its dot replaced by an underscore.
            modelSchema = modelName.Substring(0, indexOfDot);
            modelObjectName = modelName.Substring(indexOfDot + 1).Replace('.', '_');
          }
          else
          { modelSchema = "Odoo";
            modelObjectName = modelName;
          }

          // Determine optional internal documentation in description.
          string? objectDescription = modelInfo.Info;
          // An empty description becomes null. Descriptions matching one of the listed generic
          // base-class or mixin texts are also set to null, so only model-specific text reaches
          // the entity. The first two checks use Contains and the rest use StartsWith.
          if (string.IsNullOrEmpty(objectDescription))
          { objectDescription = null;
          }
          else
          { if (objectDescription.Contains("Main super-class for regular database-persisted Odoo models."))
            { objectDescription = null;
            }
            else if (objectDescription.Contains("Model super-class for transient records, meant to be temporarily"))
            { objectDescription = null;
            }
            else if (objectDescription.StartsWith("The base model, which is implicitly inherited by all models."))
            { objectDescription = null;
            }
            else if (objectDescription.StartsWith("Mixin that overrides the create and write methods to properly generate"))
            { objectDescription = null;
            }
            else if (objectDescription.StartsWith("Used to convert a t-field specification into an output HTML field."))
            { objectDescription = null;
            }
            else if (objectDescription.StartsWith("Base model to inherit from to add extract functionality to a model."))
            { objectDescription = null;
            }
            else if (objectDescription.StartsWith("A mixin for models that inherits mail.alias. This mixin initializes the"))
            { objectDescription = null;
            }
          }

          // The match on "id" ignores case, but the field's own spelling is kept. The value is
          // null when the model has no such field.
          string? idKeyField = irModelFieldsForThisModel.Where(i => string.Equals(i.Name, "id", StringComparison.OrdinalIgnoreCase)).Select(i => i.Name).FirstOrDefault();

          IrModelField[]? selectableFields;
          if (NonSelectableFieldsByModel.TryGetValue(modelName, out HashSet<string>? nonSelectableFields))
          {
            // For listed models, fields with an empty name are dropped together with the excluded
            // names.
            selectableFields = irModelFieldsForThisModel.Where(i => !string.IsNullOrEmpty(i.Name) && !nonSelectableFields.Contains(i.Name)).ToArray();
          }
          else
          {
            selectableFields = null;
          }

          List<string>? columns;
          if (selectableFields is not null)
          {
            // Capacity is sized from the full field count, which is an upper bound for the
            // filtered list.
            columns = new List<string>(irModelFieldsForThisModel.Length);
            foreach (var irModelField in selectableFields)
            {
              if (string.IsNullOrEmpty(irModelField.Name)) throw new DraritixSystemException(owner, executionOptions, "itgenodo097", "Field name missing.", null, null, modelInfo.Name, null);
              columns.Add(irModelField.Name);
            }
          }
          else
          {
            columns = null;
          }

          // Main table.

          OdooObjectDefinition objectDefinition = AddOdooEntity(owner, executionOptions, sqlExecutionStep, dataContainerMetadata,
            mainCatalog,
            modelSchema, modelObjectName,
            "table",
            $"{{res:fenladex_odoo_tab_{modelSchema.ToLower()}_{modelObjectName.ToLower()}}}",
            string.Empty,
            null, null, false,
            idKeyField,
            null,
            GenericProvider.STATIC_AVG_LATENCY_MS,
            GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE,
            GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE,
            GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE,
            modelName,
            columns?.ToArray(),
            "result[*]",
            null,
            canSelect: true, canInsert: true, canUpdate: true, canDelete: true,
            objectDescription,
            null,
            null,
            modelInfo.DisplayName,
            null,
            clientSideCacheable: true, supportsBatchInsert: true, supportsFiltering: true);

          // Passed by reference so AddFieldColumn can advance it across the loop. Its current
          // value is attached to any exception, to show where registration stopped.
          int fieldPosition = 0;

          // For a model in NonSelectableFieldsByModel this walks the filtered fields, the same set
          // as the column list above. For any other model it walks every fetched field.
          foreach (IrModelField modelField in selectableFields ?? irModelFieldsForThisModel)
          {
            try
            { AddFieldColumn(owner, executionOptions, sqlExecutionStep, objectDefinition, ref fieldPosition, modelField);
            }
            catch (Exception e)
            {
              // The field name and position are added to the exception data, and the catch at the
              // end of the loop body adds the model name. A failing field therefore reports all
              // three.
              e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odoo-register-metadata-field-name"    , modelField?.Name);
              e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odoo-register-metadata-field-position", fieldPosition);
              throw;
            }
          }

          // The comparison is ordinal and exact on "ir.attachment". Both helpers receive the
          // unfiltered field list for that model and register in the same catalog and schema as
          // its main table.
          if (string.Equals(modelName, AttachmentModelName, StringComparison.Ordinal))
          {
            AddAttachmentContentEntity(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, mainCatalog, modelSchema, irModelFieldsForThisModel);
            AddVirtualAttributeIrAttachmentLink   (owner, executionOptions, sqlExecutionStep, dataContainerMetadata, mainCatalog, modelSchema, irModelFieldsForThisModel);
          }
        }
      }
      catch (Exception e)
      {
        // The exception is annotated and rethrown, so one faulty model stops registration of all
        // models after it and of the file management table.
        e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odoo-register-metadata-model-name", modelName);
        throw;
      }
    }

    // Add a virtual table for file management.

    AddFileManagementMetadata(owner, executionOptions, sqlExecutionStep, connection, dataContainerMetadata);
  }
}
