/*
 * Builds a nested Tree<string, object?> from a flat ParameterList for an IJsonConsumingProvider,
 * keyed by the segments of each parameter's dotted path. Each parameter is matched by name to a
 * definition, either a JSON column or a table-function parameter. Its value is then normalised by
 * the definition's DataFormat or converted to a declared type. List parameters become sequences of
 * sub-trees, built recursively against the list type's metadata. The target path is walked segment
 * by segment: plain segments create or reuse child nodes, "name[n]" segments create list-valued
 * nodes, and the last segment receives the value. Any exception raised for a parameter is tagged
 * with that parameter's name and rethrown.
 */
using Draritix.Basics;
using Draritix.Data;
using Draritix.Data.Providers.OData;

using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net.Http;
using System.Runtime.CompilerServices;
using System.Text.Json;


namespace Discretion;

internal static partial class ParameterTreeBuilder
{
  /// <summary>
  /// The same '.' character both ParametersToTree overloads split field paths on.
  /// </summary>
  public const char PathSeparator = '.';

  /// <summary>
  /// Column-based overload: definitions come from allFields, and allFieldTypes optionally maps a
  /// column name to a target type plus conversion path. Parameters are processed in list order, and
  /// all of them write into one shared root. When two parameters address the same leaf array slot,
  /// the later one wins.
  /// </summary>
  public static Tree<string, object?> ParametersToTree(
      GlobalState owner,
      ExecutionOptions executionOptions,
      SqlExecutionStep sqlExecutionStep,
      IJsonConsumingProvider self,
      string fullQualifiedName,
      ParameterList parameterList,
      JsonDatabaseColumnDefinitionCollection allFields,
      Dictionary<string, (Type type, string convertToPath)> allFieldTypes
    )
  {
    // Root node that every parameter's path is resolved from; each loop iteration starts its walk
    // here again.
    Tree<string, object?> result = new();

    foreach (Parameter field in parameterList)
    {
      // Kept apart from the definition's name so the catch block can report exactly what the
      // caller supplied.
      string originalFieldName = field.Name;

      try
      {
        // Name matching uses SqlUtility.ColumnNameComparer. SingleOrDefault gives null when
        // nothing matches and throws when two definitions match the same name.
        JsonDatabaseColumnDefinition? fieldDefinition = allFields.Fields
          .Where(aa => SqlUtility.ColumnNameComparer.Equals(aa.Name, originalFieldName))
          .SingleOrDefault();

        string fieldName;
        string fieldPath;
        object? fieldValue;

        // List parameters are handled even when no column definition matched, because their shape
        // comes from the list type's own metadata rather than from allFields.
        if (field is ListParameter lp)
        {
          fieldName = fieldDefinition?.Name;

          if (string.IsNullOrEmpty(fieldName))
          {
            fieldName = originalFieldName;
          }

          string listTypeName = lp.ListType;

          // The list type's metadata is needed so that each nested ParameterList can be checked
          // against that type's fields instead of the outer object's fields.
          var listTypeMetadata = self.GetObjectMetadata(
            owner,
            executionOptions,
            sqlExecutionStep,
            listTypeName,
            true
          );

          var canonicalNameToDescription = listTypeMetadata.dataContainerColumnMetadata;

          // Missing metadata and a non-success status are both treated as the same fatal error.
          if (canonicalNameToDescription == null || !listTypeMetadata.status.IsSuccessState())
          {
            throw new DraritixSystemException(
              owner,
              executionOptions,
              "itgenjuy067",
              $"Requesting the metadata for object '{listTypeName}' resulted in an invalid status."
            );
          }

          // Only the first entry of the metadata dictionary is used. If the dictionary is empty,
          // FirstOrDefault yields a default pair whose Value is null, which leads to the "Can't
          // find object" error below.
          KeyValuePair<string, ObjectDefinition?> canonicalNameToDescriptionPair = canonicalNameToDescription.FirstOrDefault();
          ObjectDefinition listObjectDefinition = canonicalNameToDescriptionPair.Value;

          if (listObjectDefinition == null)
          {
            throw new DraritixSystemException(
              owner,
              executionOptions,
              "itgenjuy070",
              $"Can't find object '{listTypeName}'."
            );
          }

          // List values are placed under the parameter's own name. UpdatePath and SourcePath are
          // not consulted on this branch.
          fieldPath = field.Name;

          if (lp.Value is ParameterList[] subParameterLists)
          {
            // Each nested ParameterList becomes its own sub-tree, validated against the list
            // object's fields. An empty type map is passed, so nested fields without a DataFormat
            // keep their raw values. Select is deferred, so the recursion runs only when the
            // stored sequence is enumerated.
            fieldValue = subParameterLists
              .Select(
                aa => ParametersToTree(
                  owner,
                  executionOptions,
                  sqlExecutionStep,
                  self,
                  listObjectDefinition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep),
                  aa,
                  new JsonDatabaseColumnDefinitionCollection(owner, executionOptions, listObjectDefinition.GetFields(owner, executionOptions, sqlExecutionStep)),
                  []
                )
              );
          }
          else
          {
            // A list parameter whose value is not a ParameterList array still creates its path,
            // with a null value.
            fieldValue = null;
          }
        }
        else if (fieldDefinition == null)
        {
          // An unknown non-list parameter is rejected with a ValidationException. The column hint
          // sentence is appended only when GetHintsForColumn returns non-empty text.
          string possibleColumnNamesTip = GetHintsForColumn(owner, executionOptions, allFields, originalFieldName, 128);

          throw new ValidationException(
            owner,
            executionOptions,
            "itgenjuy073",
            ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_unknown_column_with_tip_par3").FormatSafe(
              originalFieldName,
              fullQualifiedName,
              string.IsNullOrEmpty(possibleColumnNamesTip) ? string.Empty : " " + ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_unknown_column_tip_par1").FormatSafe(possibleColumnNamesTip)
            )
          );
        }
        else
        {
          fieldName = fieldDefinition.Name;

          // An explicit DataFormat takes priority over the allFieldTypes conversion. In this
          // overload only Boolean, ProjectTask, AccountTask and Amount are accepted.
          if (fieldDefinition.DataFormat != null)
          {
            switch (fieldDefinition.DataFormat)
            {
              case DataFormat.Boolean:

                if (field.Value != null)
                {
                  string textValue = DataBasicUtility.ConvertToString(owner, executionOptions, field.Value);

                  if (!string.IsNullOrEmpty(textValue))
                  {
                    // Boolean values travel as comma-separated text and are stored as a string
                    // array without trimming. For example, "true, false" becomes ["true", "
                    // false"]. Empty text and null both give null.
                    fieldValue = textValue.Split(',');
                  }
                  else
                  {
                    fieldValue = null;
                  }
                }
                else
                {
                  fieldValue = null;
                }
                break;

              case DataFormat.ProjectTask:
              case DataFormat.AccountTask:

                if (field.Value != null)
                {
                  string textValue = DataBasicUtility.ConvertToString(owner, executionOptions, field.Value);

                  if (!string.IsNullOrEmpty(textValue))
                  {
                    // Each comma-separated part is converted with ConvertToLong. For example,
                    // "30,10,20" gives the numbers 30, 10 and 20.
                    var values = textValue
                      .Split(',')
                      .Select(aa => aa.ConvertToLong(owner, executionOptions))
                      .ToList();

                    if (fieldDefinition.DataFormat == DataFormat.AccountTask)
                    {
                      // Only AccountTask values are sorted ascending, so "30,10,20" becomes [10,
                      // 20, 30], while ProjectTask keeps the input order [30, 10, 20].
                      values.Sort();
                    }

                    fieldValue = values.ToArray();
                  }
                  else
                  {
                    fieldValue = null;
                  }
                }
                else
                {
                  fieldValue = null;
                }
                break;

              case DataFormat.Amount:

                // Support decimal -> cents.
                if (field.Value != null)
                {
                  object amountValue = field.Value;

                  switch (amountValue)
                  {
                    case decimal temp:
                      // The cast truncates toward zero, so 12.345 becomes 1234 cents. A
                      // decimal-to-int conversion throws OverflowException when the result is out
                      // of int range, whatever the checked context.
                      fieldValue = (int)(temp * 100);
                      break;
                    case int temp:
                      // int multiplication is checked here, so amounts above about 21 million
                      // fail instead of wrapping.
                      fieldValue = checked(temp * 100);
                      break;
                    // Any other CLR type for an Amount field, such as long or double, is rejected.
                    default:
                      throw new DraritixSystemException(
                        owner,
                        executionOptions,
                        "itgenjuy076",
                        $"Unsupported data format '{fieldDefinition.DataFormat}' on field '{fieldDefinition.Name}' while inserting/updating '{fullQualifiedName}'."
                      );
                  }
                }
                else
                {
                  fieldValue = null;
                }
                break;

              default:
                // Date, DateIso and DateTimeIso land here in this overload; only the
                // table-function overload formats them.
                throw new DraritixSystemException(
                  owner,
                  executionOptions,
                  "itgenjuy078",
                  $"Unsupported data format '{fieldDefinition.DataFormat}' on field '{fieldDefinition.Name}' while inserting/updating '{fullQualifiedName}'."
                );
            }
          }
          else
          {
            // Conversion happens only when the column name has an entry with a non-null type.
            // Otherwise the value passes through unchanged. The lookup key is the definition's
            // name, not the name the caller supplied.
            if (allFieldTypes.TryGetValue(fieldName, out var ftv) && ftv.type != null)
            {
              // The false argument matches the column-based call site; the table-function overload
              // passes the definition's IsArray flag in this position instead.
              fieldValue = DataUtility.ConvertTo(owner, executionOptions, ftv.type, field.Value, ftv.convertToPath, false);
            }
            else
            {
              fieldValue = field.Value;
            }
          }

          // Path priority is UpdatePath, then SourcePath, then the column name, with each empty
          // string falling through to the next.
          fieldPath = fieldDefinition.UpdatePath;

          if (string.IsNullOrEmpty(fieldPath))
          {
            fieldPath = fieldDefinition.SourcePath;
          }

          if (string.IsNullOrEmpty(fieldPath))
          {
            fieldPath = fieldDefinition.Name;
          }
        }

        // For example, "a.b[1].c" splits into "a", "b[1]" and "c". A path without dots yields one
        // component, so the intermediate loop does nothing and the value goes straight onto the
        // root.
        var components = fieldPath.Split('.');

        var currentNode = result;

        // Every component except the last is a container that must exist, or be created, before
        // the leaf can be stored.
        foreach (var component in components.Take(components.Length - 1))
        {
          // Only the first '[' and the first ']' are used. "b[1]" yields property "b" and index
          // text "1", and any text after ']' is ignored.
          int arrayBegin = component.IndexOf('[');

          if (arrayBegin >= 0)
          {
            int arrayEnd = component.IndexOf(']');

            // Rejects a missing ']' and a ']' placed before the '['.
            if (arrayEnd < 0 || arrayEnd < arrayBegin)
            {
              throw new DraritixSystemException(
                owner,
                executionOptions,
                "itgenjuy080",
                "Invalid property array format '" + component + "'."
              );
            }

            var pathComponent = component.Substring(0, arrayBegin);

            var indexString = component.Substring(arrayBegin + 1, arrayEnd - arrayBegin - 1);

            // Non-numeric index text such as "b[x]" makes ConvertToInt32 return null, which is
            // reported as an invalid array position.
            int? position = indexString.ConvertToInt32(owner, executionOptions);

            if (position == null)
            {
              throw new DraritixSystemException(
                owner,
                executionOptions,
                "itgenjuy083",
                "Invalid array position '" + indexString + "'."
              );
            }

            List<Tree<string, object?>> currentNodeChildrenList;

            // An intermediate array property holds a List of child trees as its node Value. The
            // list is created together with the node on first use.
            if (!currentNode.TryGetValue(owner, executionOptions, pathComponent, out var arrayNode))
            {
              arrayNode = new();

              currentNode.Add(owner, executionOptions, pathComponent, arrayNode);

              currentNodeChildrenList = new();
              arrayNode.Value = currentNodeChildrenList;
            }
            else if (arrayNode.Value is List<Tree<string, object?>> tempList)
            {
              currentNodeChildrenList = tempList;
            }
            else
            {
              throw new DraritixSystemException(
                owner,
                executionOptions,
                "itgenjuy086",
                $"Invalid array position '{indexString}' on property '{pathComponent}'."
              );
            }

            // Gaps are padded with null entries. An element already at the position is reused, so
            // "a[0].x" and "a[0].y" from two fields share one element. For example, two fields at
            // position 1 give [null, {x, y}].
            for (int run = currentNodeChildrenList.Count; run < position; run++)
            {
              currentNodeChildrenList.Add(null);
            }

            // After the padding above, any non-negative position is within the list, so an
            // existing element is reused and a null gap is filled with a new tree.
            if (position >= 0 && position < currentNodeChildrenList.Count)
            {
              currentNodeChildrenList[position.Value] ??= new Tree<string, object?>();
              currentNode = currentNodeChildrenList[position.Value];
            }
            else
            {
              var newChildNode = new Tree<string, object?>();

              currentNodeChildrenList.Add(newChildNode);

              currentNode = newChildNode;
            }
          }
          else
          {
            // Plain segments reuse an existing child with the same key, which lets "a.x" and "a.y"
            // share the node "a".
            if (!currentNode.TryGetValue(owner, executionOptions, component, out var valueChild))
            {
              valueChild = new();
              currentNode.Add(owner, executionOptions, component, valueChild);
            }

            currentNode = valueChild;
          }
        }

        {
          // The last component receives fieldValue, either as a keyed entry or as a slot in a
          // value list.
          var component = components.Last();

          int arrayBegin = component.IndexOf('[');

          if (arrayBegin >= 0)
          {
            int arrayEnd = component.IndexOf(']');

            if (arrayEnd < 0 || arrayEnd < arrayBegin)
            {
              throw new DraritixSystemException(
                owner,
                executionOptions,
                "itgenjuy089",
                "Invalid property array format '" + component + "'."
              );
            }

            var pathComponent = component.Substring(0, arrayBegin);

            var indexString = component.Substring(arrayBegin + 1, arrayEnd - arrayBegin - 1);

            int? position = indexString.ConvertToInt32(owner, executionOptions);

            if (position == null)
            {
              throw new DraritixSystemException(
                owner,
                executionOptions,
                "itgenjuy092",
                "Invalid array position '" + indexString + "'."
              );
            }

            // Leaf arrays hold raw values in a List<object?>, unlike intermediate arrays, which
            // hold trees. Because generic lists are invariant, "a[0].x" followed by "a[1]" on the
            // same property reaches the error below.
            List<object?> currentNodeChildrenList;

            if (!currentNode.TryGetValue(owner, executionOptions, pathComponent, out var arrayNode))
            {
              arrayNode = new();

              currentNode.Add(owner, executionOptions, pathComponent, arrayNode);

              currentNodeChildrenList = new();
              arrayNode.Value = currentNodeChildrenList;
            }
            else if (arrayNode.Value is List<object?> tempList)
            {
              currentNodeChildrenList = tempList;
            }
            else
            {
              throw new DraritixSystemException(
                owner,
                executionOptions,
                "itgenjuy095",
                $"Invalid array position '{indexString}' on property '{pathComponent}'."
              );
            }

            // An existing slot is overwritten. Otherwise the list is padded with nulls up to the
            // index and the value is appended. For example, "tags[2]" on an empty list gives
            // [null, null, value], and a later "tags[0]" then replaces the first null.
            var requiredSize = position;

            if (requiredSize < currentNodeChildrenList.Count)
            {
              currentNodeChildrenList[position.Value] = fieldValue;
            }
            else
            {
              for (int run = currentNodeChildrenList.Count; run < requiredSize; run++)
              {
                currentNodeChildrenList.Add(null);
              }

              currentNodeChildrenList.Add(fieldValue);
            }
          }
          else
          {
            // Plain leaf components are added under their key on the current node.
            currentNode.Add(owner, executionOptions, component, fieldValue);
          }
        }
      }
      catch (Exception anyException)
      {
        // Tags the exception with the name the caller supplied, under a fixed Data key, so
        // handlers further up can tell which parameter failed.
        anyException.Data.AddOrKeepUntyped(
            owner,
            executionOptions,
            "draritix-odata-parameters-to-tree-field-name",
            originalFieldName
          );

        // A bare throw rethrows the same exception object with its original stack trace.
        throw;
      }
    }

    // The root holds one entry per distinct top-level path segment across all parameters.
    return result;
  }

  /// <summary>
  /// Table-function overload: definitions come from tableFunctionParameters. Each definition
  /// carries its own DotnetDataType and IsArray, so no separate type map is needed. It also
  /// supports the Date, DateIso and DateTimeIso formats. The path walk and list handling match the
  /// column-based overload.
  /// </summary>
  public static Tree<string, object?> ParametersToTree(
      GlobalState owner,
      ExecutionOptions executionOptions,
      SqlExecutionStep sqlExecutionStep,
      IJsonConsumingProvider self,
      string fullQualifiedName,
      ParameterList parameterList,
      TableFunctionParameterList tableFunctionParameters
    )
  {
    Tree<string, object?> result = new();

    foreach (Parameter field in parameterList)
    {
      string originalFieldName = field.Name;

      try
      {
        // Uses the same comparer and the same SingleOrDefault rules as the column lookup: no match
        // gives null, and two matches throw.
        TableFunctionParameter? fieldDefinition = tableFunctionParameters
          .Where(aa => SqlUtility.ColumnNameComparer.Equals(aa.Name, originalFieldName))
          .SingleOrDefault();

        string fieldName;
        object? fieldValue;

        // List handling matches the column-based overload. Here fieldName doubles as the path,
        // taken from the parameter's own name.
        if (field is ListParameter lp)
        {
          string listTypeName = lp.ListType;

          var listTypeMetadata = self.GetObjectMetadata(
            owner,
            executionOptions,
            sqlExecutionStep,
            listTypeName,
            true
          );

          var canonicalNameToDescription = listTypeMetadata.dataContainerColumnMetadata;

          if (canonicalNameToDescription == null || !listTypeMetadata.status.IsSuccessState())
          {
            throw new DraritixSystemException(
              owner,
              executionOptions,
              "itgenjuy068",
              $"Requesting the metadata for object '{listTypeName}' resulted in an invalid status."
            );
          }

          // As above, an empty metadata dictionary gives a null Value, which leads to the "Can't
          // find object" error.
          KeyValuePair<string, ObjectDefinition?> canonicalNameToDescriptionPair = canonicalNameToDescription.FirstOrDefault();
          ObjectDefinition listObjectDefinition = canonicalNameToDescriptionPair.Value;

          if (listObjectDefinition == null)
          {
            throw new DraritixSystemException(
              owner,
              executionOptions,
              "itgenjuy071",
              $"Can't find object '{listTypeName}'."
            );
          }

          fieldName = field.Name;

          if (lp.Value is ParameterList[] subParameterLists)
          {
            // Nested rows are list-type objects, so they recurse into the column-based overload
            // with the list object's fields, not into this one. The Select is deferred here too.
            fieldValue = subParameterLists
              .Select(
                aa => ParametersToTree(
                  owner,
                  executionOptions,
                  sqlExecutionStep,
                  self,
                  listObjectDefinition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep),
                  aa,
                  new JsonDatabaseColumnDefinitionCollection(owner, executionOptions, listObjectDefinition.GetFields(owner, executionOptions, sqlExecutionStep)),
                  []
                )
              );
          }
          else
          {
            fieldValue = null;
          }
        }
        else if (fieldDefinition == null)
        {
          // Hints are drawn from the table-function parameter names rather than from columns.
          string possibleColumnNamesTip = GetHintsForColumn(owner, executionOptions, tableFunctionParameters, originalFieldName, 128);

          throw new ValidationException(
            owner,
            executionOptions,
            "itgenjuy074",
            ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_unknown_column_with_tip_par3").FormatSafe(
              originalFieldName,
              fullQualifiedName,
              string.IsNullOrEmpty(possibleColumnNamesTip) ? string.Empty : " " + ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_unknown_column_tip_par1").FormatSafe(possibleColumnNamesTip)
            )
          );
        }
        else
        {
          // DataFormat takes priority over DotnetDataType. Unlike the column-based overload, date
          // formats are accepted here.
          if (fieldDefinition.DataFormat != null)
          {
            switch (fieldDefinition.DataFormat)
            {
              case DataFormat.Boolean:

                if (field.Value != null)
                {
                  string textValue = DataBasicUtility.ConvertToString(owner, executionOptions, field.Value);

                  if (!string.IsNullOrEmpty(textValue))
                  {
                    // Same comma splitting as the column-based overload; the parts are not
                    // trimmed.
                    fieldValue = textValue.Split(',');
                  }
                  else
                  {
                    fieldValue = null;
                  }
                }
                else
                {
                  fieldValue = null;
                }
                break;

              case DataFormat.ProjectTask:
              case DataFormat.AccountTask:

                if (field.Value != null)
                {
                  string textValue = DataBasicUtility.ConvertToString(owner, executionOptions, field.Value);

                  if (!string.IsNullOrEmpty(textValue))
                  {
                    var values = textValue
                      .Split(',')
                      .Select(aa => aa.ConvertToLong(owner, executionOptions))
                      .ToList();

                    if (fieldDefinition.DataFormat == DataFormat.AccountTask)
                    {
                      // As before, only AccountTask values are sorted ascending.
                      values.Sort();
                    }

                    fieldValue = values.ToArray();
                  }
                  else
                  {
                    fieldValue = null;
                  }
                }
                else
                {
                  fieldValue = null;
                }
                break;

              case DataFormat.Amount:

                // Support decimal -> cents.
                if (field.Value != null)
                {
                  object amountValue = field.Value;

                  switch (amountValue)
                  {
                    case decimal temp:
                      // Truncates fractional cents. A result outside int range throws
                      // OverflowException.
                      fieldValue = (int)(temp * 100);
                      break;
                    case int temp:
                      // Checked, so the same limit of about 21 million as in the column-based
                      // overload applies.
                      fieldValue = checked(temp * 100);
                      break;
                    default:
                      throw new DraritixSystemException(
                              owner,
                              executionOptions,
                              "itgenjuy077",
                              $"Unsupported data format '{fieldDefinition.DataFormat}' on field '{fieldDefinition.Name}' while inserting/updating '{fullQualifiedName}'.");
                  }
                }
                else
                {
                  fieldValue = null;
                }
                break;

              // Date accepts only DateTime or DateTimeOffset and produces an eight-digit text
              // value: year, month and day with no separators.
              case DataFormat.Date:

                if (field.Value != null)
                {
                  if (field.Value is DateTime dateTimeValue)
                  {
                    // These date strings are built with the invariant culture, so the calendar and
                    // separators do not follow the thread culture.
                    fieldValue = dateTimeValue.ToString("yyyyMMdd", CultureInfo.InvariantCulture);
                  }
                  else if (field.Value is DateTimeOffset dateTimeOffsetValue)
                  {
                    // A DateTimeOffset is formatted from its own date part; no conversion to UTC
                    // happens first.
                    fieldValue = dateTimeOffsetValue.ToString("yyyyMMdd", CultureInfo.InvariantCulture);
                  }
                  else
                  {
                    throw new DraritixSystemException(
                      owner,
                      executionOptions,
                      "itgenjuy100",
                      $"Unsupported data format '{fieldDefinition.DataFormat}' on field '{fieldDefinition.Name}' while inserting/updating '{fullQualifiedName}'."
                    );
                  }
                }
                else
                {
                  fieldValue = null;
                }
                break;

              // DateIso produces the dash-separated year-month-day form from the same two accepted
              // types.
              case DataFormat.DateIso:

                if (field.Value != null)
                {
                  if (field.Value is DateTime dateTimeValue)
                  {
                    fieldValue = dateTimeValue.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
                  }
                  else if (field.Value is DateTimeOffset dateTimeOffsetValue)
                  {
                    fieldValue = dateTimeOffsetValue.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
                  }
                  else
                  {
                    throw new DraritixSystemException(
                      owner,
                      executionOptions,
                      "itgenjuy101",
                      $"Unsupported data format '{fieldDefinition.DataFormat}' on field '{fieldDefinition.Name}' while inserting/updating '{fullQualifiedName}'."
                    );
                  }
                }
                else
                {
                  fieldValue = null;
                }
                break;

              // DateTimeIso adds the time to the second and a "zzz" offset such as "+02:00". There
              // is no fractional seconds part.
              case DataFormat.DateTimeIso:

                if (field.Value != null)
                {
                  if (field.Value is DateTime dateTimeValue)
                  {
                    // For a DateTime, "zzz" writes the offset of the system's local time zone and
                    // does not depend on the value's Kind.
                    fieldValue = dateTimeValue.ToString("yyyy-MM-ddTHH:mm:sszzz", CultureInfo.InvariantCulture);
                  }
                  else if (field.Value is DateTimeOffset dateTimeOffsetValue)
                  {
                    // For a DateTimeOffset, "zzz" writes the value's own stored offset.
                    fieldValue = dateTimeOffsetValue.ToString("yyyy-MM-ddTHH:mm:sszzz", CultureInfo.InvariantCulture);
                  }
                  else
                  {
                    throw new DraritixSystemException(
                      owner,
                      executionOptions,
                      "itgenjuy102",
                      $"Unsupported data format '{fieldDefinition.DataFormat}' on field '{fieldDefinition.Name}' while inserting/updating '{fullQualifiedName}'.");
                  }
                }
                else
                {
                  fieldValue = null;
                }
                break;

              default:
                // Any other DataFormat is rejected for table-function parameters.
                throw new DraritixSystemException(
                  owner,
                  executionOptions,
                  "itgenjuy099",
                  $"Unsupported data format '{fieldDefinition.DataFormat}' on field '{fieldDefinition.Name}' while inserting/updating '{fullQualifiedName}'."
                );
            }
          }
          else
          {
            // Conversion targets the type named by DotnetDataType, with no conversion path.
            // IsArray tells ConvertTo whether an array value is expected. An empty type name
            // leaves the value as it is.
            if (!string.IsNullOrEmpty(fieldDefinition.DotnetDataType))
            {
              fieldValue = DataUtility.ConvertTo(
                  owner,
                  executionOptions,
                  fieldDefinition.DotnetDataType,
                  field.Value,
                  null,
                  fieldDefinition.IsArray);
            }
            else
            {
              fieldValue = field.Value;
            }
          }

          // The path comes only from SourceDefaulted; there is no UpdatePath, SourcePath or name
          // fallback as in the column-based overload.
          fieldName = fieldDefinition.SourceDefaulted;
        }

        // Split and walked exactly as in the column-based overload, with the same rules for "[n]"
        // segments.
        var components = fieldName.Split('.');

        var currentNode = result;

        foreach (var component in components.Take(components.Length - 1))
        {
          int arrayBegin = component.IndexOf('[');

          if (arrayBegin >= 0)
          {
            int arrayEnd = component.IndexOf(']');

            // Same bracket checks as in the column-based overload, reported under this overload's
            // own error codes.
            if (arrayEnd < 0 || arrayEnd < arrayBegin)
            {
              throw new DraritixSystemException(
                owner,
                executionOptions,
                "itgenjuy081",
                "Invalid property array format '" + component + "'."
              );
            }

            var pathComponent = component.Substring(0, arrayBegin);

            var indexString = component.Substring(arrayBegin + 1, arrayEnd - arrayBegin - 1);

            int? position = indexString.ConvertToInt32(owner, executionOptions);

            if (position == null)
            {
              throw new DraritixSystemException(
                owner,
                executionOptions,
                "itgenjuy084",
                "Invalid array position '" + indexString + "'."
              );
            }

            List<Tree<string, object?>> currentNodeChildrenList;

            // An intermediate array property keeps a List of trees, created together with its node
            // on first use.
            if (!currentNode.TryGetValue(owner, executionOptions, pathComponent, out var arrayNode))
            {
              arrayNode = new();

              currentNode.Add(owner, executionOptions, pathComponent, arrayNode);

              currentNodeChildrenList = new();
              arrayNode.Value = currentNodeChildrenList;
            }
            else if (arrayNode.Value is List<Tree<string, object?>> tempList)
            {
              currentNodeChildrenList = tempList;
            }
            else
            {
              throw new DraritixSystemException(
                owner,
                executionOptions,
                "itgenjuy087",
                $"Invalid array position '{indexString}' on property '{pathComponent}'."
              );
            }

            // As in the overload above, an element already at the position is reused; otherwise
            // the list is padded and a new element is appended.
            for (int run = currentNodeChildrenList.Count; run < position; run++)
            {
              currentNodeChildrenList.Add(null);
            }

            // Reuses or fills the tree at the position, so fields addressing the same element
            // share it.
            if (position >= 0 && position < currentNodeChildrenList.Count)
            {
              currentNodeChildrenList[position.Value] ??= new Tree<string, object?>();
              currentNode = currentNodeChildrenList[position.Value];
            }
            else
            {
              var newChildNode = new Tree<string, object?>();

              currentNodeChildrenList.Add(newChildNode);

              currentNode = newChildNode;
            }
          }
          else
          {
            // Plain segments reuse an existing child node or create a new one.
            if (!currentNode.TryGetValue(owner, executionOptions, component, out var valueChild))
            {
              valueChild = new();
              currentNode.Add(owner, executionOptions, component, valueChild);
            }

            currentNode = valueChild;
          }
        }

        {
          // The final component stores fieldValue, either directly under its key or in a value
          // list.
          var component = components.Last();

          int arrayBegin = component.IndexOf('[');

          if (arrayBegin >= 0)
          {
            int arrayEnd = component.IndexOf(']');

            if (arrayEnd < 0 || arrayEnd < arrayBegin)
            {
              throw new DraritixSystemException(
                owner,
                executionOptions,
                "itgenjuy090",
                "Invalid property array format '" + component + "'."
              );
            }

            var pathComponent = component.Substring(0, arrayBegin);

            var indexString = component.Substring(arrayBegin + 1, arrayEnd - arrayBegin - 1);

            int? position = indexString.ConvertToInt32(owner, executionOptions);

            if (position == null)
            {
              throw new DraritixSystemException(
                owner,
                executionOptions,
                "itgenjuy093",
                "Invalid array position '" + indexString + "'."
              );
            }

            List<object?> currentNodeChildrenList;

            // Leaf arrays hold raw values, so their list type differs from that of intermediate
            // tree arrays.
            if (!currentNode.TryGetValue(owner, executionOptions, pathComponent, out var arrayNode))
            {
              arrayNode = new();

              currentNode.Add(owner, executionOptions, pathComponent, arrayNode);

              currentNodeChildrenList = new();
              arrayNode.Value = currentNodeChildrenList;
            }
            else if (arrayNode.Value is List<object?> tempList)
            {
              currentNodeChildrenList = tempList;
            }
            else
            {
              throw new DraritixSystemException(
                owner,
                executionOptions,
                "itgenjuy096",
                $"Invalid array position '{indexString}' on property '{pathComponent}'."
              );
            }

            // Overwrites an existing slot or pads with nulls before appending. For example, "p[1]"
            // on an empty list gives [null, value].
            var requiredSize = position;

            if (requiredSize < currentNodeChildrenList.Count)
            {
              currentNodeChildrenList[position.Value] = fieldValue;
            }
            else
            {
              for (int run = currentNodeChildrenList.Count; run < requiredSize; run++)
              {
                currentNodeChildrenList.Add(null);
              }

              currentNodeChildrenList.Add(fieldValue);
            }
          }
          else
          {
            // A plain leaf is added to the current node under its key.
            currentNode.Add(owner, executionOptions, component, fieldValue);
          }
        }
      }
      catch (Exception anyException)
      {
        // Tags the exception with the same Data key as the column-based overload, so handlers can
        // read the failing parameter's name either way.
        anyException.Data.AddOrKeepUntyped(
            owner,
            executionOptions,
            "draritix-odata-parameters-to-tree-field-name",
            originalFieldName
          );

        throw;
      }
    }

    // All parameters have been merged into the single root returned here.
    return result;
  }
}
