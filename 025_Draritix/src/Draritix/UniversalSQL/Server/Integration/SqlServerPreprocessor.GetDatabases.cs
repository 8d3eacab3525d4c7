/*
 * Builds the tabular results a TDS client receives for catalog-style requests: a database list, a
 * server version record and the sp_configure column layout. Each method defines its columns
 * through TdsDataModel, wraps them in one ColMetadataToken and yields it, then yields RowToken
 * objects that refer back to that same metadata token. Values in each row array are matched to
 * columns by position, so their order must follow the column list. Tokens are pulled lazily, so
 * code after a yield runs only when the consumer asks for the next token.
 */
using System.Collections.Generic;
using Microsoft.Data.Tools.TdsLib;
using Microsoft.Data.Tools.TdsLib.Tokens;
using Microsoft.Data.Tools.TdsLib.Tokens.ColMetadata;
using Microsoft.Data.Tools.TdsLib.Tokens.Row;
using Draritix.Basics;
using Draritix.UniversalSQL.Server.DataModel;

namespace Draritix.UniversalSQL.Server.Integration;

internal static partial class SqlServerPreprocessor
{
    /// <summary>
    /// Streams one row per database known to the server context, and fills in only the name.
    /// </summary>
    public static async IAsyncEnumerable<Token> GetDatabasesAsync(
        TdsServerContext            tdsServerContext      ,
        GlobalState                 owner                 ,
        ExecutionOptions            executionOptions      ,
        ITdsServerHelper            serverHelper
    )
    {
        // Both size columns are declared nullable because every row below sends null for them.
        var columns =
            new List<ColumnDataInfo>()
            {
                TdsDataModel.NewNVarCharColumn (owner, executionOptions, "name", 2000),
                TdsDataModel.NewInt4Column     (owner, executionOptions, "DataFileSizeMB", isNullable:true),
                TdsDataModel.NewInt4Column     (owner, executionOptions, "LogFileSizeMB", isNullable:true)
            };
                
        var colMetadataToken = 
            new ColMetadataToken
            (
                null, 
                columns
            );

        // The metadata is yielded before the database lookup is awaited, so the client gets the
        // column layout even when the lookup returns nothing; in that case no rows follow.
        yield return colMetadataToken;

        var databases =
            await tdsServerContext.GetDatabases (owner, executionOptions, serverHelper);

        // Rows come out in the enumeration order of the returned collection's Values.
        foreach (var database in databases.Values)
        {
            // Every row reuses the single metadata token, and its three values line up with name,
            // DataFileSizeMB and LogFileSizeMB in that order.
            var row = 
                new RowToken
                (
                    owner       ,
                    executionOptions  ,
                    colMetadataToken,
                    new object [] { database.Name, null, null }
                );

            yield return row;
        }
    }

    /// <summary>
    /// Produces exactly one row describing the server, built from constant values except for the
    /// two name fields.
    /// </summary>
    public static async IAsyncEnumerable<Token> GetSpVersionAsync
    (
        TdsServerContext             tdsServerContext      ,
        GlobalState                  owner                 ,
        ExecutionOptions             executionOptions
    )
    {
        var columns =
            new List<ColumnDataInfo>()
            {
                TdsDataModel.NewInt4Column     (owner, executionOptions, "Id", isNullable:false),
                TdsDataModel.NewNVarCharColumn (owner, executionOptions, "Version", 40),
                TdsDataModel.NewNVarCharColumn (owner, executionOptions, "Build", 40),
                TdsDataModel.NewNVarCharColumn (owner, executionOptions, "Edition", 40),
                TdsDataModel.NewNVarCharColumn (owner, executionOptions, "ServerName", 4000),
                TdsDataModel.NewNVarCharColumn (owner, executionOptions, "InstanceName", 4000),
                TdsDataModel.NewInt1Column     (owner, executionOptions, "IsClustered", isNullable:false)
            };
                
        var colMetadataToken = 
            new ColMetadataToken
            (
                null, 
                columns
            );

        yield return colMetadataToken;

        // The seven values map by position onto the seven columns above: Id and IsClustered were
        // declared non-nullable and receive constant integers, while ServerName and InstanceName
        // both take tdsServerContext.ServerName.
        var row = 
            new RowToken
            (
                owner       ,
                executionOptions  ,
                colMetadataToken,
                new object []
                {
                    4,
                    "16.0.1135.2",
                    "RTM",
                    "Developer Edition (64-bit)",
                    tdsServerContext.ServerName,
                    tdsServerContext.ServerName,
                    1
                }
            );

        // After this single row the sequence ends.
        yield return row;
    }
        
    /// <summary>
    /// Provides the column layout of the sp_configure result, without rows.
    /// <param name="owner">Session related to the command.</param>
    /// <returns>Asynchronous Token enumerator.</returns>
    /// </summary>
    static async IAsyncEnumerable<Token> GetSpConfigureRecordsAsync
    (
       TdsServerContext             tdsServerContext      ,
       GlobalState                  owner                 ,
       ExecutionOptions             executionOptions      ,
       ITdsServerHelper             serverHelper
    )
    {
        // Every column here is created without a nullability argument, unlike the columns in the
        // two methods above.
        var columns =
            new List<ColumnDataInfo>()
            {
                TdsDataModel.NewNVarCharColumn (owner, executionOptions, "Name",  2000),
                TdsDataModel.NewInt4Column     (owner, executionOptions, "Number"),
                TdsDataModel.NewInt4Column     (owner, executionOptions, "Minimum"),
                TdsDataModel.NewInt4Column     (owner, executionOptions, "Maximum"),
                TdsDataModel.NewBitColumn      (owner, executionOptions, "Dynamic"),
                TdsDataModel.NewBitColumn      (owner, executionOptions, "Advanced"),
                TdsDataModel.NewInt4Column     (owner, executionOptions, "ConfigValue"),
                TdsDataModel.NewInt4Column     (owner, executionOptions, "RunValue"),
                TdsDataModel.NewNVarCharColumn (owner, executionOptions, "Description",  2000),
            };
                
        var colMetadataToken = 
            new ColMetadataToken
            (
                null, 
                columns
            );

        // Ending after the metadata token leaves the client with an empty result set that still
        // carries all nine column definitions.
        yield return colMetadataToken;
    }
}
