namespace Draritix.Data.Providers.GrippCrm;

using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

using Draritix.Basics;
using Draritix.Data.Providers.FileManagement;
using Draritix.Data.Providers.OData;

/// <summary>
/// Provider van gegevens uit Gripp CRM.
/// </summary>
public partial class GrippCrmProvider: JsonProviderFromHttpBase, IFileManagementProvider
{
  #region Filters

  /// <summary>
  /// Determines the server filters per object to select.
  /// </summary>
  /// <param name="owner">Global context.</param>
  /// <param name="executionOptions">Execution options within the context.</param>
  /// <param name="sqlExecutionStep">Step in the execution plan.</param>
  /// <param name="dataObject">Data object to select from.</param>
  /// <param name="requestedObject">Requested data object specification possibly including parameters.</param>
  /// <param name="objectDefinition">Definition of the data object from the metadata..</param>
  /// <param name="fields">Collection of fields to produce.</param>
  /// <param name="queryObject">Zero or more filters to apply when selecting.</param>
  /// <param name="parameters">Parameters as passed to the Table-Valued Function.</param>
  /// <param name="baseServiceUrl">The service URL to augment/adjust when producing the final service URL(s).</param>
  /// <param name="clientSideFilters">Optional filters to apply after selecting.</param>
  /// <param name="serviceUrls">Url(s) to download from.</param>
  protected override void GetServerSideFilters(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep,
    string dataObject,
    string requestedObject,
    ODataObjectDefinition objectDefinition,
    JsonDatabaseColumnDefinitionCollection fields,
    QueryObject queryObject,
    ParameterList parameters,
    string baseServiceUrl,
    out Dictionary<string, List<SimpleFilter>> clientSideFilters,
    out string[] serviceUrls)
  {
    var serviceUrl = baseServiceUrl;

    var numberofParameters = parameters?.Count ?? 0;
    var numberOfExpectedParameters = objectDefinition.TableFunctionParameters?.Count ?? 0;

    // The number of supplied parameters must match the definition exactly. A null list on either
    // side counts as zero, so a function without parameters accepts a call without parameters.
    if (numberOfExpectedParameters != numberofParameters)
    {
      // The hint listing the expected parameters is only added when the function expects at least
      // one.
      var resourceLink = numberOfExpectedParameters != 0
        ? StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_supply_parameters_par1"), objectDefinition.TableFunctionParameters?.ToString(", ", null, "(no name)", "(no parameters)"))
        : null;

      throw new ValidationException(owner,
                                                                  executionOptions,
                                                                  "itgengrp002",
                                                                  StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_grp002_user_message_par3"), objectDefinition.TableName, numberOfExpectedParameters, numberofParameters),
                                                                  resourceLink);
    }
    // Client-side filters are only collected when the query has filters. When the filters are not
    // all AND, the dictionary stays empty and no filter is pushed to the server.
    if (!ReferenceEquals(queryObject, null) && !ReferenceEquals(queryObject.FilterGroups, null) && queryObject.HasAnyFilter)
    {
      clientSideFilters = new Dictionary<string, List<SimpleFilter>>(queryObject.FilterCount);

      // Filters actively determine which objects are requested.

      if (queryObject.AreAllFiltersAnd)
      {
        foreach (var filterGroups in (List<FilterGroup>)queryObject.FilterGroups)
        {
          GetServerSideFiltersRecursive(owner,
                                                              executionOptions,
                                                              filterGroups,
                                                              fields,
                                                              dataObject,
                                                              clientSideFilters);
        }
      }
    }
    else
    {
      clientSideFilters = null;
    }

    // There is always exactly one URL, and it is the base URL unchanged. Filters only shape
    // clientSideFilters.
    serviceUrls = [ serviceUrl ];
  }

  /// <summary>
  /// Reconstructs the Table-Valued Function parameters as they constitue the query string.
  /// </summary>
  /// <param name="owner">Global state.</param>
  /// <param name="executionOptions">Execution options within the context.</param>
  /// <param name="objectDefinition">Definition of the object.</param>
  /// <param name="parameters">Table-Valued Function parameters as passed by the SQL statement.</param>
  /// <param name="parametersThatMaybeMissing">Array with names for which a missing value is not an error.</param>
  protected override string GetParametersAsQueryString(
    GlobalState owner,
    ExecutionOptions executionOptions,
    ODataObjectDefinition objectDefinition,
    ParameterList parameters,
    string[] parametersThatMaybeMissing = null)
  {
    var numberofParameters = parameters == null ? 0 : parameters.Count;
    var numberOfExpectedParameters = objectDefinition.TableFunctionParameters == null ? 0 : objectDefinition.TableFunctionParameters.Count;

    // This is the same count rule as in GetServerSideFilters but reported as itgengrp003, so
    // either entry point rejects a mismatch before any URL is built.
    if (numberOfExpectedParameters != numberofParameters)
    {
      var resourceLink = numberOfExpectedParameters == 0
        ? StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_grp003_hint_par1a"), numberofParameters)
        : StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_grp003_hint_par1a"), objectDefinition.TableFunctionParameters);

      throw new ValidationException(owner,
                                                                  executionOptions,
                                                                  "itgengrp003",
                                                                  StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_grp003_user_message_par3"), objectDefinition.TableName, numberOfExpectedParameters, numberofParameters),
                                                                  resourceLink);
    }

    string parametersAsQueryString;

    // The result is null when either list is null. When both exist but nothing qualifies, the
    // result is an empty string.
    if (!ReferenceEquals(parameters, null) && !ReferenceEquals(objectDefinition.TableFunctionParameters, null))
    {
      // The capacity is a rough guess of 32 characters per parameter. The builder grows if more is
      // needed.
      var queryStringBuilder = new StringBuilder(parameters.Count * 32);
      var isFirstParameter = true;

      var index = 0;

      foreach (Parameter supplyParameter in parameters)
      {
        // A supplied parameter with no matching function parameter never reaches the query string.
        var functionParameter = objectDefinition.TableFunctionParameters?[supplyParameter.Name];

        if (ReferenceEquals(functionParameter, null))
        {
          // No Server-Side table valued function parameter; used as flag or filter.
          index++;

          continue;
        }

        if (TableFunctionParameterIsUrlRelevant(functionParameter))
        {
          // The value is converted before the placeholder check. A value that cannot be converted
          // fails here even when it would only end up in the URL path.
          var parameterAsQueryString = ConvertValueToEdmTypeValueAsServiceOperationParameter(owner,
                                                                                                  executionOptions,
                                                                                                  functionParameter.SourceDefaulted,
                                                                                                  supplyParameter.Value,
                                                                                                  functionParameter);
          // The service URL for select needs all parameters.
          var id = "{" + functionParameter.SourceDefaulted + "}";

          // Parameters whose placeholder appears in ServiceUrlForSelect are left out of the query
          // string. For example, SourceDefaulted "projectid" is looked up as "{projectid}".
          if (objectDefinition.ServiceUrlForSelect?.Contains(id) ?? false)
          {
            continue;
          }

          // Empty conversions add nothing, so no stray "&" appears.
          if (!string.IsNullOrEmpty(parameterAsQueryString))
          {
            // The separator goes only between entries. For example, "a=1" and "b=2" give
            // "a=1&b=2".
            if (!isFirstParameter)
            {
              queryStringBuilder.Append("&");
            }
            else
            {
              isFirstParameter = false;
            }

            queryStringBuilder.Append(parameterAsQueryString);
          }
        }

        index++;
      }

      parametersAsQueryString = queryStringBuilder.ToString();
    }
    else
    {
      parametersAsQueryString = null;
    }

    return parametersAsQueryString;
  }

  #endregion

  #region Partition Management

  /// <summary>
  /// Boolean indicating if the instance supports partitions.
  /// </summary>
  public override bool SupportsPartitions { get; } = false;

  /// <summary>
  /// Boolean indicating if the instance supports queries without selected partition(s).
  /// </summary>
  public override bool SupportsNoSelectedPartitions { get; } = false;

  /// <summary>
  /// Boolean indicating if the instance supports queries with multiple selected partition(s).
  /// </summary>
  public override bool SupportsMultipleSelectedPartitions { get; } = false;

  /// <summary>
  /// Boolean indicating the instance supports queries with static data object definitions.
  /// </summary>
  public override bool IsDataModelStatic { get; } = true;

  /// <summary>
  /// Haal de partities op uit de database.
  /// </summary>
  /// <param name="owner">Globale context.</param>
  /// <param name="executionOptions">Executie opties binnen de context.</param>
  /// <param name="sqlExecutionStep">Stap in het execution plan.</param>
  /// <param name="failWhenPartitionListNotAvailable">Indicator dat een fout moet optreden indien de partities niet beschikbaar zijn.</param>
  /// <returns>Partities.</returns>
  public override (ActionResultStatus, PartitionInfo) GetPartitionsUncached(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep,
    bool failWhenPartitionListNotAvailable)
  {
    // Partitions are not supported, so this always reports Proper with one PartitionInfo for this
    // provider.
    return (ActionResultStatus.Successful, new PartitionInfo(owner, executionOptions, Manager, this, null, null));
  }

  #endregion

  #region Statusverwerking

  /// <summary>
  /// Used to add provider specific properties to an exception.
  /// For example: the URL to the status file.
  /// </summary>
  /// <param name="owner">Global context.</param>
  /// <param name="executionOptions">Execution options within the context.</param>
  /// <param name="sqlExecutionStep">Step in the execution plan.</param>
  /// <param name="executionStatistics">Execution statistics; number of calls.</param>
  /// <param name="ex">Exception to add properties to.</param>
  protected override void AddProviderPropertiesToException(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, ExecutionStatistics executionStatistics, Exception ex)
  {
    // No provider-specific properties are added. Only the base properties end up on the exception.
    base.AddProviderPropertiesToException(owner, executionOptions, sqlExecutionStep, executionStatistics, ex);
  }

  #endregion

  private object ConvertJsonValue(GlobalState owner, ExecutionOptions executionOptions, JsonWalkInfo walkInfo, JsonValueRef tokenValue)
  {
    object result;

    // Arrays are joined into one text regardless of DataFormat. For example, [1, 2, 3] gives "1,
    // 2, 3".
    if (tokenValue.IsArray)
    {
      result = StringifyFormat.JoinNull(", ", tokenValue.Values<object>());
    }
    else
    {
      switch (walkInfo.DataFormat)
      {
        case DataFormat.DateTimeAsUnixEpoch:
          // Nullable, so a JSON null gives a null epoch instead of an error.
          var epochSeconds = tokenValue.ToObject<long?>();

          result = ConvertUnixEpochToDateTime(owner, executionOptions, epochSeconds);
          break;

        case DataFormat.DateTimeAsUnixMilliEpoch:
          var unixTime = tokenValue.ToObject<long?>();

          result = ConvertUnixEpochMilliToDateTime(owner, executionOptions, unixTime);
          break;

        case DataFormat.DecimalCommaAsSeparator:
          // Decimals are read as text and parsed with the nl-NL culture, in which the comma is the
          // decimal separator. For example, "12,50" gives 12.5.
          var decimalValueAsString = tokenValue.ToObject<string>();

          // Missing or empty text becomes null rather than a parse error.
          if (!string.IsNullOrEmpty(decimalValueAsString))
          {
            result = DataUtility.ConvertToDecimal(owner, executionOptions, decimalValueAsString, CultureInfo.GetCultureInfo("nl-nl"));
          }
          else
          {
            result = null;
          }
          break;

        default:
          // Any other format that is set has no conversion here and is rejected. Only an unset
          // format falls through to the generic conversion.
          if (!ReferenceEquals(walkInfo.DataFormat, null))
          {
            throw new DraritixSystemException(owner,
                                                                        executionOptions,
                                                                        "itgengrp005",
                                                                        $"Unspecified conversion for data format '{walkInfo.DataFormat}'.");
          }
          else
          {
            try
            {
              // A zero date means no value.
              if (tokenValue?.IsScalar == true)
              {
                // A scalar whose text starts with "0000-" is a zero date and becomes null. The
                // method returns here, so neither the converter nor the trimming below runs for
                // it.
                if (tokenValue.ToObject<string>()?.StartsWith("0000-") == true)
                {
                  return null;
                }
              }

              object value;

              if (tokenValue?.IsScalar == true)
              {
                // Scalars are converted to the column's CLR type. Objects are passed on as the
                // token itself.
                value = tokenValue.ToObject(walkInfo.Type);
              }
              else if (tokenValue?.IsObject == true)
              {
                value = tokenValue;
              }
              else
              {
                // This is thrown inside the try, so the catch below wraps it and the caller sees
                // itgengrp007 with this exception as the inner one.
                throw new DraritixSystemException(owner,
                                                                            executionOptions,
                                                                            "itgengrp006",
                                                                            "Unsupported JToken type " + tokenValue.GetType().Name + ".");
              }

              // The converter receives the already converted value. Its result is still trimmed
              // below when it is text.
              if (!ReferenceEquals(walkInfo.Converter, null))
              {
                result = walkInfo.Converter(value);
              }
              else
              {
                result = value;
              }

              // Verwijder bijvoorbeeld in tekst uitgedrukte schermruimte.
              if (result is string stringValue)
              {
                result = stringValue.Trim();
              }
            }
            catch (Exception e)
            {
              var tokenAsString = tokenValue.ToObject<string>();

              // The field name and type name are also stored in the exception data, so they remain
              // available apart from the message text.
              var exception = new DraritixSystemException(owner,
                                                                            executionOptions,
                                                                            "itgengrp007",
                                                                            $"Can't convert field '{walkInfo.Name}' with value '{tokenAsString}' to type '{walkInfo.Type.GetReadableName()}'.",
                                                                            innerException: e);

              exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-grippcrm-extract-field-name", walkInfo.Name, false);
              exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-grippcrm-extract-field-type-name", walkInfo.Type.FullName, false);

              throw exception;
            }
          }

          break;
      }
    }

    return result;
  }

  #region Bestandssysteem

  /// <summary>
  /// The tree is created on first access and then reused from cachedTree for every file operation.
  /// </summary>
  private FileManagementTree LazyFileTree => cachedTree ??= new FileManagementTree(new GrippCrmFileTree(this));

  /// <summary>
  /// List a particular folder.
  /// </summary>
  /// <param name="owner">Global context.</param>
  /// <param name="executionOptions">Execution options within the context.</param>
  /// <param name="folderPath">Path to folder to list.</param>
  /// <returns>Sub folders and files.</returns>
  public IReadOnlyList<FileManagementEntry> ListFolder(GlobalState owner, ExecutionOptions executionOptions, string folderPath)
  {
    return LazyFileTree.ListFolder(owner, executionOptions, folderPath);
  }

  /// <summary>
  /// Bytes from a file from a particular offset.
  /// </summary>
  /// <param name="owner">Global context.</param>
  /// <param name="executionOptions">Execution options within the context.</param>
  /// <param name="filePath">Path to file to read from.</param>
  /// <param name="version">Series of bytes for this provider indicating a particular version.</param>
  /// <param name="offset">Position to read from.</param>
  /// <param name="length">Number of bytes to read.</param>
  /// <returns>Empty when offset is past end.</returns>
  public byte[] ReadFile(GlobalState owner, ExecutionOptions executionOptions, string filePath, string version, long offset, int length)
  {
    return LazyFileTree.ReadFile(owner, executionOptions, filePath, version, offset, length);
  }

  /// <summary>
  /// Save a piece of data in a particular file. Underlying providers are allowed to ignore patches when it is just as declining on bandwidth to download the entire file.
  /// </summary>
  /// <param name="owner">Global context.</param>
  /// <param name="executionOptions">Execution options within the context.</param>
  /// <param name="filePath">Path to write to.</param>
  /// <param name="offset">Position to start writing.</param>
  /// <param name="size">Size of the entire file (redundant; for checking!).</param>
  /// <param name="data">Data to be written.</param>
  /// <returns>Path to file written.</returns>
  public FileManagementEntry WriteFile(GlobalState owner, ExecutionOptions executionOptions, string filePath, long offset, long size, byte[] data, bool newVersion)
  {
    // Whether a write is accepted is decided by the tree, not here.
    return LazyFileTree.WriteFile(owner, executionOptions, filePath, offset, size, data, newVersion);
  }

  /// <summary>
  /// Create a folder.
  /// </summary>
  /// <param name="owner">Global context.</param>
  /// <param name="executionOptions">Execution options within the context.</param>
  /// <param name="folderPath">Folder to create.</param>
  /// <returns>Metadata of the folder.</returns>
  public FileManagementEntry CreateFolder(GlobalState owner, ExecutionOptions executionOptions, string folderPath)
  {
    return LazyFileTree.CreateFolder(owner, executionOptions, folderPath);
  }

  /// <summary>
  /// Remove a file or folder.
  /// </summary>
  /// <param name="owner">Global context.</param>
  /// <param name="executionOptions">Execution options within the context.</param>
  /// <param name="path">File or folder to erase.</param>
  public void Delete(GlobalState owner, ExecutionOptions executionOptions, string path)
  {
    LazyFileTree.Delete(owner, executionOptions, path);
  }

  /// <summary>
  /// Move a file or folder.
  /// </summary>
  /// <param name="owner">Global context.</param>
  /// <param name="executionOptions">Execution options within the context.</param>
  /// <param name="sourcePath">Source path.</param>
  /// <param name="targetPath">Target path.</param>
  /// <returns>Path created.</returns>
  public FileManagementEntry Move(GlobalState owner, ExecutionOptions executionOptions, string sourcePath, string targetPath)
  {
    return LazyFileTree.Move(owner, executionOptions, sourcePath, targetPath);
  }

  /// <summary>
  /// Explore the changes since the given version.
  /// </summary>
  /// <param name="owner">Global context.</param>
  /// <param name="executionOptions">Execution options within the context.</param>
  /// <param name="cursor">Saved cursor from previous change.</param>
  /// <returns>The changed elements, the new cursor.</returns>
  public FileManagementChanges GetChanges(GlobalState owner, ExecutionOptions executionOptions, string cursor)
  {
    return LazyFileTree.GetChanges(owner, executionOptions, cursor);
  }

  /// <summary>
  /// Boolean indicating if write operations are supported.
  /// </summary>
  public bool IsReadOnly(GlobalState owner, ExecutionOptions executionOptions)
  {
    // The answer comes only from the tree. Owner and execution options play no part.
    return LazyFileTree.IsReadOnly;
  }

  #endregion Bestandssysteem

  /// <summary>
  /// Statische throughput (rate limits).
  /// </summary>
  public static StaticThroughputTable StaticThroughputOfGrippCrmProvider => ThroughputTables.Table;

  /// <summary>
  /// Enriches the basic information about the rate limits with rate limits based on dynamic information.
  /// </summary>
  public override StaticThroughputTable StaticThroughput => StaticThroughputOfGrippCrmProvider;
}
