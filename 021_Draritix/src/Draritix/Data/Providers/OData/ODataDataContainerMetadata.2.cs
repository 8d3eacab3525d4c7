/*
 * Holds OData object definitions keyed by name, and can copy them into a DataContainerMetadata for
 * a given provider or suggest table names similar to a requested one.
 */
using System.Collections.Generic;
using Draritix.Basics;
using Newtonsoft.Json.Linq;
using System.Linq;

namespace Draritix.Data.Providers.OData;

/// <summary>
/// Dictionary of ODataObjectDefinition.
/// </summary>
public class ODataDataContainerMetadata: Dictionary<string, ODataObjectDefinition>
{
  public DataContainerMetadata GetDataContainerMetadata(
    GlobalState        owner
    , ExecutionOptions executionOptions
    , SqlExecutionStep sqlExecutionStep
    , IDataProvider    originatingProvider
  )
  {
    // A provider is required because the resulting metadata is built around it.
    if (originatingProvider == null)
    {
      throw new DraritixSystemException(owner, executionOptions, "itgenoda703", "Missing originating provider.");
    }

    var dataContainerMetadata = new DataContainerMetadata(owner, executionOptions, originatingProvider, Count);

    // Every key and definition pair is copied in the dictionary's enumeration order.
    foreach (var kvp in this)
    {
      dataContainerMetadata.Add(owner, executionOptions, sqlExecutionStep, kvp.Key, kvp.Value);
    }

    return dataContainerMetadata;
  }

  /// <summary>
  /// Provide possible alternative table names similar to a specific table name.
  /// </summary>
  public virtual string GetHintsForTable(
    GlobalState        owner
    , ExecutionOptions executionOptions
    , string           tableName
    , int              maxLengthHints = 128
  )
  {
    // A null or empty name is rejected rather than producing an empty suggestion list.
    if (string.IsNullOrEmpty(tableName))
    {
      throw new DraritixSystemException(owner, executionOptions, "itgenoda704", "Missing table name.");
    }

    // Candidates are the TableName of each definition, not the dictionary keys, so suggestions use
    // the names that tables actually report.
    var alternatives = this
      ?.Values
      .Select(b => b.TableName)
      .ToArray();

    // maxLengthHints, 128 by default, is passed on to the similarity search together with the
    // candidate names.
    var result = tableName
      .GetSimilarAlternatives(
        owner,
        executionOptions,
        alternatives,
        maxLengthHints
      );

    return result;
  }
}
