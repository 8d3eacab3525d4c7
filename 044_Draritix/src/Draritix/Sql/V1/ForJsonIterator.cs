using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

using Draritix.Basics;
using Draritix.Data;

namespace Draritix.Sql.V1;

/// <summary>
/// Renders the rows of a select with FOR JSON: each row an object with a property per column,
/// the objects of a document in an array. FOR JSON PATH nests a column named with dots, such as
/// 'address.city', in an object per part; FOR JSON AUTO takes the names as they are.
/// </summary>
internal class ForJsonIterator : ForClauseIterator
{
  private readonly ForJsonOptions options;

  protected override string GetPlanDescription(GlobalState owner, ExecutionOptions executionOptions)
    => SqlExecutionStepDescriptions.FOR_JSON;

  protected override string GetPlanParameters(GlobalState owner, ExecutionOptions executionOptions)
    => options is ForJsonModePathSettings ? "path" : "auto";

  protected override long? RowsPerDocument => options.RowsPerLine;

  public ForJsonIterator(
    GlobalState owner,
    ExecutionOptions executionOptions,
    IProviderManager manager,
    FirehoseResultSet sourceFirehoseResultSet,
    ForJsonOptions options)
    : base(owner, executionOptions, manager, sourceFirehoseResultSet, "json", typeof(string))
  {
    this.options = options;
  }

  protected override object Render(GlobalState owner, ExecutionOptions executionOptions, IReadOnlyList<ISparseArray> rows)
  {
    // Names per column: split in parts for PATH, whole for AUTO.
    string[][] names = Source.Fields
      .Select(f => options is ForJsonModePathSettings ? f.Name.Split('.') : [f.Name])
      .ToArray();

    var objects = new List<string>(rows.Count);

    foreach (ISparseArray row in rows)
    {
      using var stream = new MemoryStream();

      using (var writer = new Utf8JsonWriter(stream, new JsonWriterOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping }))
      {
        writer.WriteStartObject();
        WriteObject(owner, executionOptions, writer, row, names, Enumerable.Range(0, names.Length).ToList(), 0);
        writer.WriteEndObject();
      }

      objects.Add(Encoding.UTF8.GetString(stream.ToArray()));
    }

    // Without the array wrapper the objects follow each other separated by commas.
    string json = options.OmitArrayWrapper
      ? string.Join(",", objects)
      : "[" + string.Join(",", objects) + "]";

    return string.IsNullOrEmpty(options.RootName)
      ? json
      : "{" + JsonSerializer.Serialize(options.RootName, new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping }) + ":" + json + "}";
  }

  /// <summary>
  /// Writes the properties of the columns given at the depth of their names; the columns sharing
  /// the next part of their names go together in a nested object.
  /// </summary>
  private void WriteObject(GlobalState owner, ExecutionOptions executionOptions, Utf8JsonWriter writer, ISparseArray row, string[][] names, List<int> columns, int depth)
  {
    var written = new HashSet<string>(StringComparer.Ordinal);

    foreach (int column in columns)
    {
      string part = names[column][depth];

      if (names[column].Length == depth + 1)
      {
        object value = row[column];

        // Null values are left out, unless asked for.
        if ((value == null || value is DBNull) && !options.IncludeNullValues)
        {
          continue;
        }

        writer.WritePropertyName(part);
        WriteValue(owner, executionOptions, writer, value);
      }
      else if (written.Add(part))
      {
        List<int> nested = columns
          .Where(c => names[c].Length > depth + 1 && names[c][depth] == part)
          .ToList();

        // An object whose values are all left out is left out itself.
        if (!options.IncludeNullValues && nested.All(c => row[c] == null || row[c] is DBNull))
        {
          continue;
        }

        writer.WritePropertyName(part);
        writer.WriteStartObject();
        WriteObject(owner, executionOptions, writer, row, names, nested, depth + 1);
        writer.WriteEndObject();
      }
    }
  }

  private static void WriteValue(GlobalState owner, ExecutionOptions executionOptions, Utf8JsonWriter writer, object value)
  {
    switch (value)
    {
      case null:
      case DBNull:
        writer.WriteNullValue();
        break;
      case string text:
        writer.WriteStringValue(text);
        break;
      case bool boolean:
        writer.WriteBooleanValue(boolean);
        break;
      case byte[] bytes:
        writer.WriteBase64StringValue(bytes);
        break;
      case DateTime dateTime:
        writer.WriteStringValue(dateTime);
        break;
      case DateTimeOffset dateTimeOffset:
        writer.WriteStringValue(dateTimeOffset);
        break;
      case Guid guid:
        writer.WriteStringValue(guid);
        break;
      case decimal number:
        writer.WriteNumberValue(number);
        break;
      case double number when double.IsFinite(number):
        writer.WriteNumberValue(number);
        break;
      case float number when float.IsFinite(number):
        writer.WriteNumberValue(number);
        break;
      case ulong number:
        writer.WriteNumberValue(number);
        break;
      case sbyte or short or int or long or byte or ushort or uint:
        writer.WriteNumberValue(Convert.ToInt64(value, System.Globalization.CultureInfo.InvariantCulture));
        break;
      default:
        writer.WriteStringValue(DataBasicUtility.ConvertToString(owner, executionOptions, value));
        break;
    }
  }
}
