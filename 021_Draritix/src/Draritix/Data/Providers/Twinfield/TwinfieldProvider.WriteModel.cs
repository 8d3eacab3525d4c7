using System;
using System.Linq;
using System.Xml.Linq;

using App.Discretion;
using Draritix.Basics;

namespace Draritix.Data.Providers.Twinfield;

/// <summary>
/// The write model of Twinfield, written from the calls of its writers (.Writes.cs): the tables that take new rows through a
/// process-XML request (EntityDefinition: the element of a row is its Title, the path of the office in it its Kind, its
/// columns' paths lead to their values, the rows attached to it are of a table whose Parent it is, and go in the element
/// at its Source path; the key that Twinfield assigns is at its Endpoint path). Which tables these are is in no file in
/// this form (PartitionThroughputs is empty), so no table is found in it.
/// </summary>
public partial class TwinfieldProvider
{
  /// <summary>
  /// The table of the write model of <paramref name="entityFields"/>, by its qualified name; null when it is none.
  /// </summary>
  private EntityDefinition? GetWriteModelDefinition(GlobalState owner, ExecutionOptions? executionOptions, EntityFieldCollection entityFields)
  {
    string fullQualifiedName = entityFields.GetFullQualifiedName(owner, executionOptions);

    return PartitionThroughputs.Values.FirstOrDefault(definition => string.Equals(definition.QualifiedName, fullQualifiedName, StringComparison.OrdinalIgnoreCase));
  }

  /// <summary>
  /// The element of a new row of <paramref name="definitionTable"/> with the rows attached to it; the office of the row
  /// (<paramref name="batchPostfix"/>) and the table's object definition are given out to send it.
  /// </summary>
  private XElement PrepareWriteModelNode(GlobalState owner, ExecutionOptions? executionOptions, SqlExecutionStep? sqlExecutionStep, EntityDefinition definitionTable, ParameterList values, string? partitionCode, PostponedInsertActions? childActions, out string batchPostfix, out ObjectDefinition objectDefinition)
  {
    objectDefinition = GetDataContainerMetadata(owner, executionOptions, sqlExecutionStep).GetObjectDefinitionByName(owner, executionOptions, sqlExecutionStep, definitionTable.QualifiedName)
      ?? throw new DraritixSystemException(owner, executionOptions, "itgentfr578", $"Missing table '{definitionTable.QualifiedName}' of the write model.");

    batchPostfix = ResolveOfficeCode(owner, executionOptions, sqlExecutionStep, values, partitionCode, objectDefinition);

    XElement node = BuildWriteModelElement(owner, executionOptions, definitionTable, values);

    if (!string.IsNullOrEmpty(definitionTable.Kind))
    {
      SetValueAtPath(node, definitionTable.Kind.Split('/'), false, batchPostfix);
    }

    foreach (PostponedInsertAction childAction in childActions?.Values ?? Enumerable.Empty<PostponedInsertAction>())
    {
      EntityDefinition? childDefinition = GetWriteModelDefinition(owner, executionOptions, childAction.EntityFields);

      if (childDefinition?.Parent != definitionTable)
      {
        throw CreateTranslatedException(owner, executionOptions, "itgentfr536", "fenladex_twinfield_write_no_lines_par1", "The table {0} takes no rows attached to it; insert the rows of a collection table such as the addresses of a customer separately.", definitionTable.QualifiedName);
      }

      XElement container = string.IsNullOrEmpty(definitionTable.Source) ? node : FindElementByPath(node, definitionTable.Source.Split('/')) ?? AddPath(node, definitionTable.Source.Split('/'));

      container.Add(BuildWriteModelElement(owner, executionOptions, childDefinition, childAction.Values));
    }

    return node;
  }

  /// <summary>
  /// The element of a row of <paramref name="definition"/>: each given value at the path of its column ('@' for an attribute).
  /// </summary>
  private static XElement BuildWriteModelElement(GlobalState owner, ExecutionOptions? executionOptions, EntityDefinition definition, ParameterList values)
  {
    XElement element = new XElement(definition.Title);

    foreach (Parameter parameter in values ?? new ParameterList())
    {
      WriteModelColumn? column = definition.Columns.FirstOrDefault(candidate => string.Equals(candidate.Name, parameter.Name, StringComparison.OrdinalIgnoreCase));

      if (column != null && parameter.Value != null)
      {
        string[] segments = column.Path.Split('/');
        bool isAttribute = segments[segments.Length - 1].StartsWith("@", StringComparison.Ordinal);
        segments[segments.Length - 1] = segments[segments.Length - 1].TrimStart('@');

        SetValueAtPath(element, segments, isAttribute, FormatValueForXml(owner, executionOptions, parameter.Value, null));
      }
    }

    return element;
  }

  /// <summary>
  /// Adds the elements of <paramref name="segments"/> below <paramref name="item"/> and gives the last.
  /// </summary>
  private static XElement AddPath(XElement item, string[] segments)
  {
    foreach (string segment in segments)
    {
      XElement child = new XElement(segment);
      item.Add(child);
      item = child;
    }

    return item;
  }

  /// <summary>
  /// Inserts a row of <paramref name="definitionTable"/> with the rows attached to it in one request; the key that Twinfield
  /// assigns is the primary key of the answer.
  /// </summary>
  private (ActionResultStatus Status, InsertResponse Response) InsertWriteModel(GlobalState owner, ExecutionOptions? executionOptions, SqlExecutionStep? sqlExecutionStep, EntityDefinition definitionTable, ParameterList parameterList, string? partitionCode, PostponedInsertActions? childActions)
  {
    XElement node = PrepareWriteModelNode(owner, executionOptions, sqlExecutionStep, definitionTable, parameterList, partitionCode, childActions, out string batchPostfix, out ObjectDefinition objectDefinition);

    XElement result = SendProcessXmlRequest(owner, executionOptions, sqlExecutionStep, objectDefinition, batchPostfix, node, "insert " + definitionTable.TableName, "WRITE");

    ValidateResponse(owner, executionOptions, objectDefinition, batchPostfix, result, true, definitionTable.IsHidden ? definitionTable.Endpoint : null);

    string? key = string.IsNullOrEmpty(definitionTable.Endpoint) ? null : GetValueAtPath(result, definitionTable.Endpoint.Split('/'), false);

    return (ActionResultStatus.Successful, new InsertResponse(key, 1L, null));
  }

  /// <summary>
  /// The tables of the write model take new rows only: an update or delete of one is refused.
  /// </summary>
  private long UpdateOrDeleteWriteModel(GlobalState owner, ExecutionOptions? executionOptions, SqlExecutionStep? sqlExecutionStep, EntityDefinition definitionTable, EntityFieldCollection entityFields, QueryObject? queryObject, ParameterList? values)
    => throw CreateTranslatedException(owner, executionOptions, "itgentfr591", "fenladex_twinfield_write_insert_only_par1", "The table {0} takes new rows only; change or delete them in Twinfield.", definitionTable.QualifiedName);
}
