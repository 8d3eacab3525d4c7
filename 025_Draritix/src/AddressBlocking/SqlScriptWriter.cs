/*
 * Builds T-SQL CREATE PROCEDURE and CREATE FUNCTION text for modules whose source is not
 * available. Each parameter's type comes from GetSqlTypeName, which asks TdsDataModel for a system
 * type name and adds length, precision and scale. The body only raises a translated error, and
 * schema and object names are bracket-quoted.
 */
using Draritix.Basics;
using Microsoft.Data.Tools.TdsLib;
using Microsoft.Data.Tools.TdsLib.Tokens.ColMetadata;

using System;
using System.Collections.Generic;
using System.Linq;

namespace AddressBlocking;

/// <summary>
/// Create command.
/// </summary>
internal static class SqlScriptWriter
{
  /// <summary>
  /// Gets the definition of a procedure.
  /// </summary>
  internal static string BuildCreateProcedure(
    GlobalState owner,
    ExecutionOptions executionOptions,
    string schema,
    string name,
    IEnumerable<(string, ColumnTypeInfo)> parameters
    )
  {
    // Each parameter becomes an indented "name type" line, and the name is written as given,
    // without bracket quoting.
    List<String> parametersToList =
      parameters
      .Select(
        _parameter =>
          $"    {_parameter.Item1} {GetSqlTypeName(owner, executionOptions, _parameter.Item2)}"
        )
      .ToList()
      ;

    // With no parameters, AS follows the header line directly. For schema dbo, name p and
    // parameter @a int, the result is "CREATE PROCEDURE [dbo].[p]", then "    @a int", then "AS"
    // and the RAISERROR line.
    return
      $"CREATE PROCEDURE {EncapsulateName(schema)}.{EncapsulateName(name)}\r\n" +
      (parametersToList.Count == 0
        ? string.Empty
        : string.Join(",\r\n", parametersToList) + "\r\n") +
      "AS\r\n" +
      $"{GetModuleNotAvailable(owner, executionOptions, "procedure")}";
  }

  /// <summary>
  /// Gets the definition of a function.
  /// </summary>
  internal static string BuildCreateFunction(
    GlobalState owner,
    ExecutionOptions executionOptions,
    string schema,
    string name,
    IEnumerable<(string, ColumnTypeInfo)> parameters,
    bool isFunctionTable,
    ColumnTypeInfo? returnType
    )
  {
    List<String> parametersToList =
      parameters
      .Select(
        _parameter =>
          $"    {_parameter.Item1} {GetSqlTypeName(owner, executionOptions, _parameter.Item2)}"
        )
      .ToList()
      ;

    // A table-valued function takes precedence over returnType, and a null returnType falls back
    // to sql_variant.
    string returns =
      isFunctionTable ? "TABLE" : returnType is null ? "sql_variant" : GetSqlTypeName(owner, executionOptions, returnType);

    // The parentheses are written even when there are no parameters, and the body raises the error
    // before RETURN NULL.
    return
      $"CREATE FUNCTION {EncapsulateName(schema)}.{EncapsulateName(name)}\r\n(\r\n" +
      (parametersToList.Count == 0
        ? string.Empty
        : string.Join(",\r\n", parametersToList) + "\r\n") +
      $")\r\nRETURNS {returns}\r\nAS\r\nBEGIN\r\n" +
      $"    {GetModuleNotAvailable(owner, executionOptions, "function")}\r\n" +
      "    RETURN NULL\r\nEND";
  }

  /// <summary>
  /// Gets the SQL data type name including length, precision and scale.
  /// </summary>
  internal static string GetSqlTypeName(
    GlobalState owner,
    ExecutionOptions executionOptions,
    ColumnTypeInfo typeInfo
  )
  {
    string universalSqlServerDataTypeName =
      TdsDataModel.MapDataTypeToSystemName(owner, executionOptions, typeInfo);

    switch(universalSqlServerDataTypeName)
    {
      case "nvarchar":
      case "nchar":
        // Unicode types prefer the character length; otherwise the byte length is halved, so
        // LengthBytes 100 gives (50). If both are null, the result is (max).
        return
          universalSqlServerDataTypeName +
          $"{GetLengthSpecification(typeInfo.LengthCharacters ?? typeInfo.LengthBytes / 2)}";

      case "varchar":
      case "char":
      case "varbinary":
      case "binary":
        // These types prefer the byte length and fall back to the character length.
        return
          universalSqlServerDataTypeName +
          $"{GetLengthSpecification(typeInfo.LengthBytes ?? typeInfo.LengthCharacters)}";

      case "decimal":
      case "numeric":
        // A missing precision or scale defaults to 18 or 0, giving for example decimal(18, 0).
        return
          $"{universalSqlServerDataTypeName}({typeInfo.Precision ?? 18}, {typeInfo.Scale ?? 0})";

      default:
        return
          universalSqlServerDataTypeName;
    }
  }

  /// <summary>
  /// Gets the length specification.
  /// </summary>
  private static string GetLengthSpecification(
    long? length
    )
  {
    // Only lengths from 1 to 8000 are written explicitly: 4000 gives (4000), while null, 0,
    // negative values and 9000 give (max).
    if (length is not null and > 0 and not 65535 and <= 8000)
    {
      return $"({length})";
    }
    else
    {
      return "(max)";
    }
  }

  /// <summary>
  /// Template.
  /// </summary>
  private static string GetModuleNotAvailable(
    GlobalState owner,
    ExecutionOptions executionOptions,
    string objectType
    )
  {
    // The translated message is filled with the object type word, "procedure" or "function".
    string messageFormat =
      StringifyFormat.FormatSafe(
        ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_uss_module_definition_not_available_par1"),
        objectType
      );

    // Single quotes are doubled for the N'' literal and percent signs are doubled because
    // RAISERROR reads the message as a format string. The error uses severity 16 and state 1.
    return
      $"RAISERROR(N'{messageFormat.Replace("'", "''", StringComparison.Ordinal).Replace("%", "%%", StringComparison.Ordinal)}', 16, 1)";
  }

  /// <summary>
  /// So bracket encapsulation is used.
  /// </summary>
  private static string EncapsulateName(
   string name
   )
  {
    // Closing brackets are doubled, so a]b becomes [a]]b].
    return
      $"[{name.Replace("]", "]]", StringComparison.Ordinal)}]";
  }
}
