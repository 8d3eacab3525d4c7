/*
 * Answers catalog-style requests from client tools by producing TDS token streams. One handler
 * lists the databases known to the server context, and the other lists the views and procedures of
 * the current database. Each handler first yields one column-metadata token and then one row token
 * per item. Every row is built against that same metadata token, so its values must match the
 * column order one for one. The server-context lookups are awaited only after the metadata token
 * has been yielded, so a consumer receives the column layout before any lookup runs or any
 * exception is thrown.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;

using Draritix.UniversalSQL.Server.DataModel;

using Elastic.Apm.Api;

using Draritix.Data.Core;
using Draritix.Data.Providers;
using Antlr4.Runtime;
using Antlr4.Runtime.Tree;
using Draritix.Data;
using Draritix.Basics;
using static Draritix.Basics.Helpers;

using Microsoft.Data.Tools.TdsLib;
using Microsoft.Data.Tools.TdsLib.Serialization;
using Microsoft.Data.Tools.TdsLib.Tokens;
using Microsoft.Data.Tools.TdsLib.Tokens.ColMetadata;
using Microsoft.Data.Tools.TdsLib.Tokens.Row;
using Draritix.UniversalSQL.Server.Integration;

namespace Draritix.UniversalSQL.Server.Integration {
  // To handle queries from tools which perform advanced querying of the data connected.
  internal static partial class SqlServerPreprocessor {
    #region Handling

    /// <summary>
    /// Returns an asynchronous sequence of tokens listing the databases.
    /// </summary>
    async static IAsyncEnumerable<Token> HandleCatalogs(
        GlobalState owner
      , ExecutionOptions executionOptions
      , ITdsServerHelper serverHelper
      , TdsServerContext tdsServerContext
      , bool isRequestingSystemDatabases
    ) {
      Token token;

      // Eleven columns. Row values are matched by position, so adding, removing or reordering a
      // column here needs the same change in the row array below.
      var colMetadataToken = new ColMetadataToken(null, new List<ColumnDataInfo>
      {
          TdsDataModel.NewNVarCharColumn(owner, executionOptions, "Database_Name", 2000, false),
          TdsDataModel.NewNVarCharColumn(owner, executionOptions, "Database_Urn", 2000, false),
          TdsDataModel.NewInt2Column(owner, executionOptions, "Database_Status", false),
          TdsDataModel.NewInt1Column(owner, executionOptions, "Database_CompatibilityLevel", false),
          TdsDataModel.NewBitColumn(owner, executionOptions, "Database_IsSqlDw", false),
          TdsDataModel.NewGuidColumn(owner, executionOptions, "Database_DatabaseGuid", true),
          TdsDataModel.NewBitColumn(owner, executionOptions, "Database_IsFullTextEnabled", true),
          TdsDataModel.NewInt1Column(owner, executionOptions, "RecoveryModel", true),
          TdsDataModel.NewInt1Column(owner, executionOptions, "UserAccess", true),
          TdsDataModel.NewInt1Column(owner, executionOptions, "ReadOnly", true),
          TdsDataModel.NewNVarCharColumn(owner, executionOptions, "Database_DatabaseName2", 2000, false)
      });

      token = colMetadataToken;
      yield return token;

      // This runs only when the consumer asks for the element after the metadata token.
      var databases = await tdsServerContext.GetDatabases(owner, executionOptions, serverHelper);

      // System databases are skipped unless requested. With isRequestingSystemDatabases false, an
      // entry whose IsSystemDatabase is true yields no row; with it true, every entry in Values is
      // listed in that collection's enumeration order.
      foreach (Draritix.UniversalSQL.Server.DataModel.TdsServerDatabase database
        in
                from v
               in databases.Values
               where isRequestingSystemDatabases || !v.IsSystemDatabase
               select v
      ) {
        // Name fills both the first column and the last one, Database_Name and
        // Database_DatabaseName2, and Id goes into the GUID column.
        token = new RowToken(
          owner
        , executionOptions
        , colMetadataToken
        , new object[]
          {
              database.Name,
              database.Urn,
              database.Status,
              database.CompatibilityLevel,
              database.IsSqlDatawarehouse,
              database.Id,
              database.IsFullTextEnabled,
              database.RecoveryModel,
              database.UserAccess,
              database.ReadOnly,
              database.Name

          }
        );

        // One row token is yielded for each database that passed the filter.
        yield return token;
      }
    }

    /// <summary>
    /// Returns an asynchronous sequence of tokens listing the views and procedures of the current database.
    /// </summary>
    async static IAsyncEnumerable<Token> HandleTables(
        GlobalState owner
      , ExecutionOptions executionOptions
      , ITdsServerHelper serverHelper
      , TdsServerContext tdsServerContext
      , string[] types
    ) {
      Token token;

      // Ten columns, matched by position in the value arrays of both the view rows and the
      // procedure rows.
      var colMetadataToken = new ColMetadataToken(null, new List<ColumnDataInfo>
                {
                    TdsDataModel.NewNVarCharColumn(owner, executionOptions, "Database_Name", 2000, false),
                    TdsDataModel.NewNVarCharColumn(owner, executionOptions, "Schema", 2000, false),
                    TdsDataModel.NewNVarCharColumn(owner, executionOptions, "Name", 2000, false),
                    TdsDataModel.NewInt4Column(owner, executionOptions, "ID", false),
                    TdsDataModel.NewBitColumn(owner, executionOptions, "IsSystemObject", false),
                    TdsDataModel.NewBitColumn(owner, executionOptions, "IsEncrypted", false),
                    TdsDataModel.NewInt1Column(owner, executionOptions, "ImplementationType", false),
                    TdsDataModel.NewNVarCharColumn(owner, executionOptions, "AssemblyName", 2000, false),
                    TdsDataModel.NewNVarCharColumn(owner, executionOptions, "ClassName", 2000, false),
                    TdsDataModel.NewNVarCharColumn(owner, executionOptions, "MethodName", 2000, false)
                });

      token = colMetadataToken;
      yield return token;

      // A null result ends the stream with the no-current-database exception below, after the
      // metadata token has already been yielded.
      var database = await tdsServerContext.GetCurrentDatabase(owner, executionOptions, serverHelper);

      if (database != null) {
        // Only the exact pair V and P is accepted, in either order. ["P","V"] passes,
        // ["V","P","U"] fails on length, and ["V","V"] fails for lacking P. Every failing case
        // goes to the unexpected-types exception.
        if (types.Length == 2 && types.Contains("V") && types.Contains("P")) {
          // Views are fetched and emitted before procedures are fetched, so all view rows come
          // before all procedure rows.
          var views = await database.GetViews(owner, executionOptions, serverHelper);

          foreach (var view in views.Values) {
            // The last four values are the same for every row: 1 for ImplementationType and empty
            // strings for the AssemblyName, ClassName and MethodName columns.
            token = new RowToken(
              owner
            , executionOptions
            , colMetadataToken
            , new object[]
              {
                    database.Name,
                    view.SchemaName,
                    view.Name,
                    view.Id,
                    view.IsSystemObject,
                    view.IsEncrypted,
                    1,
                    string.Empty,
                    string.Empty,
                    string.Empty
              }
            );

            yield return token;
          }

          // Procedure rows reuse the view rows' layout and the same constant trailing values.
          var procedures = await database.GetProcedures(owner, executionOptions, serverHelper);

          foreach (var procedure in procedures.Values) {
            token = new RowToken(
              owner
            , executionOptions
            , colMetadataToken
            , new object[]
              {
                    database.Name,
                    procedure.SchemaName,
                    procedure.Name,
                    procedure.Id,
                    procedure.IsSystemObject,
                    procedure.IsEncrypted,
                    1,
                    string.Empty,
                    string.Empty,
                    string.Empty
              }
            );

            yield return token;
          }
        } else {
          // The message carries the received type codes joined by a comma and a space, so
          // ["V","P","U"] is reported as V, P, U.
          throw new DraritixTdsException(
           owner
         , executionOptions
         , "itgenssr042"
         , Helpers.Translations
           .GetTranslation(owner, executionOptions, "{res:fenladex_uss_unexpected_types_dot_par1}")
             .FormatSafe(StringifyFormat.JoinNull(", ", types))
        );
        }
      } else {
        // Reached when GetCurrentDatabase returns null. The consumer then gets the metadata token
        // but no rows.
        throw new DraritixTdsException(
         owner
       , executionOptions
       , "itgenssr037"
       , Helpers.Translations
         .GetTranslation(owner, executionOptions, "{res:fenladex_uss_no_current_database_dot}")
      );
      }
    }
    #endregion Handling
  }
}
