using System.Collections.Generic;
using System.Linq;
using Draritix.Basics;
using Draritix.UniversalSQL.Server.DataModel;
using Microsoft.Data.Tools.TdsLib;
using Microsoft.Data.Tools.TdsLib.Tokens;
using Microsoft.Data.Tools.TdsLib.Tokens.ColMetadata;
using Microsoft.Data.Tools.TdsLib.Tokens.Row;

namespace Draritix.UniversalSQL.Server.Integration;

/// <summary>
/// Preprocessing of SQL Server commands by TDS in order to provide metadata in Tabular Data Stream (TDS) protocol format.
/// </summary>
internal static partial class SqlServerPreprocessor
{
  /// <summary>
  /// Provides the metadata of triggers in TDS format.
  /// </summary>
  /// <param name="owner">Global state owner of execution.</param>
  /// <param name="executionOptions">Current execution options.</param>
  /// <param name="types">Requested trigger types.</param>
  /// <returns>
  /// Column metadata of the triggers.
  /// </returns>
  internal static async IAsyncEnumerable<Token> PreprocessCommandTriggers(
    GlobalState owner,
    ExecutionOptions executionOptions,
    string[] types)
  {
    var colMetadata = new ColMetadataToken(
      null,
      [
        TdsDataModel.NewNVarCharColumn(owner, executionOptions, "Database_Name", 2000, false),
        TdsDataModel.NewNVarCharColumn(owner, executionOptions, "Table_Schema", 2000, false),
        TdsDataModel.NewNVarCharColumn(owner, executionOptions, "Table_Name", 2000, false),
        TdsDataModel.NewNVarCharColumn(owner, executionOptions, "Name", 2000, false),
        TdsDataModel.NewInt4Column(owner, executionOptions, "ID", false),
        TdsDataModel.NewBitColumn(owner, executionOptions, "IsEncrypted", false),
        TdsDataModel.NewInt1Column(owner, executionOptions, "ImplementationType", false),
        TdsDataModel.NewNVarCharColumn(owner, executionOptions, "AssemblyName", 2000, false),
        TdsDataModel.NewNVarCharColumn(owner, executionOptions, "ClassName", 2000, false),
        TdsDataModel.NewNVarCharColumn(owner, executionOptions, "MethodName", 2000, false)
      ]);

    // The columns are yielded before the types are checked. So a caller that enumerates gets the
    // column metadata first, and any exception only after that. When both codes are accepted,
    // nothing follows the metadata, and the result set always has zero rows.
    yield return colMetadata;

    // Exactly two entries are accepted, in any order, and they must be "TR" and "TA". A duplicate
    // such as ["TR", "TR"] fails because "TA" is missing. A third entry fails on the length check.
    if (types.Length != 2
        || !types.Contains("TR")
        || !types.Contains("TA"))
    {
      // This text is used only to build the error message.
      var typesText = StringifyFormat.JoinNull(", ", types);

      throw new DraritixTdsException(
        owner,
        executionOptions,
        "itgenssr035",
        StringifyFormat.FormatSafe(
          Helpers.Translations.GetTranslation(owner, executionOptions, "{res:fenladex_uss_unexpected_types_dot_par1}"),
          typesText),
        null,
        null,
        null,
        null);
    }
  }

  /// <summary>
  /// Provides the views of the current database in TDS format.
  /// </summary>
  /// <param name="owner">Global state owner of execution.</param>
  /// <param name="executionOptions">Current execution options.</param>
  /// <param name="serverHelper">Server helper.</param>
  /// <param name="tdsServerContext">Context of the TDS server.</param>
  /// <param name="type">Requested object type.</param>
  /// <returns>
  /// Column metadata followed by a row per view.
  /// </returns>
  internal static async IAsyncEnumerable<Token> PreprocessCommandViews(
    GlobalState owner,
    ExecutionOptions executionOptions,
    ITdsServerHelper serverHelper,
    TdsServerContext tdsServerContext,
    string type)
  {
    var colMetadata = new ColMetadataToken(
      null,
      [
        TdsDataModel.NewNVarCharColumn(owner, executionOptions, "Database_Name", 2000, false),
        TdsDataModel.NewNVarCharColumn(owner, executionOptions, "Schema", 2000, false),
        TdsDataModel.NewNVarCharColumn(owner, executionOptions, "Name", 2000, false),
        TdsDataModel.NewBitColumn(owner, executionOptions, "IsSystemObject", false),
        TdsDataModel.NewBitColumn(owner, executionOptions, "IsEncrypted", false)
      ]);

    // As with triggers, the columns are already sent when the database lookup or type check fails.
    // The error arrives after the metadata.
    yield return colMetadata;

    var database = await tdsServerContext.GetCurrentDatabase(owner, executionOptions, serverHelper);

    if (database == null)
    {
      throw new DraritixTdsException(
        owner,
        executionOptions,
        "itgenssr036",
        Helpers.Translations.GetTranslation(owner, executionOptions, "{res:fenladex_uss_no_current_database_dot}"),
        null,
        null,
        null,
        null);
    }

    // The string comparison is ordinal and case-sensitive, so "v" is rejected in the same way as
    // any other code.
    if (type == "V")
    {
      var views = await database.GetViews(owner, executionOptions, serverHelper);

      // Sorting by schema and then by name gives a stable row order. The order of the dictionary's
      // values plays no part.
      foreach (var view in views.Values.OrderBy(x => x.SchemaName).ThenBy(x => x.Name))
      {
        // The values must follow the column order declared in colMetadata: database, schema, name,
        // then the two flags.
        yield return new RowToken(
          owner,
          executionOptions,
          colMetadata,
          [
            database.Name,
            view.SchemaName,
            view.Name,
            view.IsSystemObject,
            view.IsEncrypted
          ]);
      }
    }
    else
    {
      throw new DraritixTdsException(
        owner,
        executionOptions,
        "itgenssr041",
        StringifyFormat.FormatSafe(
          Helpers.Translations.GetTranslation(owner, executionOptions, "{res:fenladex_uss_unexpected_type_dot_par1}"),
          type),
        null,
        null,
        null,
        null);
    }
  }

  /// <summary>
  /// Provides the extended properties of the current database in TDS format.
  /// </summary>
  /// <param name="owner">Global state owner of execution.</param>
  /// <param name="executionOptions">Current execution options.</param>
  /// <param name="serverHelper">Server helper.</param>
  /// <param name="tdsServerContext">Context of the TDS server.</param>
  /// <returns>
  /// Column metadata of the extended properties.
  /// </returns>
  internal static async IAsyncEnumerable<Token> PreprocessCommandExtendedProperties(
    GlobalState owner,
    ExecutionOptions executionOptions,
    ITdsServerHelper serverHelper,
    TdsServerContext tdsServerContext)
  {
    var colMetadata = new ColMetadataToken(
      null,
      [
        TdsDataModel.NewNVarCharColumn(owner, executionOptions, "TABLE_SCHEMA", 2000, true),
        TdsDataModel.NewNVarCharColumn(owner, executionOptions, "value", 2000, true)
      ]);

    yield return colMetadata;

    // The lookup runs only to fail when there is no current database. When one exists, the result
    // holds the column metadata and never any rows.
    var database = await tdsServerContext.GetCurrentDatabase(owner, executionOptions, serverHelper);

    if (database == null)
    {
      throw new DraritixTdsException(
        owner,
        executionOptions,
        "itgenssr076",
        Helpers.Translations.GetTranslation(owner, executionOptions, "{res:fenladex_uss_no_current_database_dot}"),
        null,
        null,
        null,
        null);
    }
  }
}
