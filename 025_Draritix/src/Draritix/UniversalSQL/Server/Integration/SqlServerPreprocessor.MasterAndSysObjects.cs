using System;
using System.Collections.Generic;
using System.Linq;
using Draritix.Basics;
using Microsoft.Data.Tools.TdsLib;
using Microsoft.Data.Tools.TdsLib.Tokens;
using Microsoft.Data.Tools.TdsLib.Tokens.ColMetadata;
using Microsoft.Data.Tools.TdsLib.Tokens.Row;

namespace Draritix.UniversalSQL.Server.Integration
{
    /// <summary>
    /// Sql Server preprocessor.
    /// </summary>
    static partial class SqlServerPreprocessor
    {      
        #region Masters

        /// <summary>
        /// Generates results for the master.databases system table.
        /// </summary>
        /// <param name="owner">Owner of this request.</param>
        /// <param name="executionOptions">Session Execution options.</param>
        /// <param name="tdsServerContext">Context for Tds server actions.</param>
        internal static async IAsyncEnumerable<Token> MasterDatabases(
            GlobalState                          owner,
            ExecutionOptions                     executionOptions,
            TdsServerContext                     tdsServerContext,
            ITdsServerHelper                     serverHelper
            )
        {
            // Lists every database as one result set. The column order here defines the layout
            // that each RowToken below must follow.
            var metadata = new ColMetadataToken(
                null,
                new List<ColumnDataInfo>()
                {
                    TdsDataModel.NewNVarCharColumn(owner, executionOptions, "Name", 2000),
                    TdsDataModel.NewBitColumn(owner, executionOptions, "IsFabricDatabase", false),
                    TdsDataModel.NewInt4Column(owner, executionOptions, "ID", false),
                    TdsDataModel.NewBitColumn(owner, executionOptions, "IsSystemObject", false),
                    TdsDataModel.NewNVarCharColumn(owner, executionOptions, "Collation", 2000),
                    TdsDataModel.NewBitColumn(owner, executionOptions, "IsAccessible", false),
                    TdsDataModel.NewNVarCharColumn(owner, executionOptions, "DatabaseName2", 2000)
                });

            // The metadata token goes out first so that the rows which reference it can be
            // described to the client.
            yield return metadata;

            // ID is the 1-based position in name order, not a stored identifier. Adding or
            // renaming a database can shift the IDs of every database sorted after it.
            var rowNumber = 1;

            var resultForDatabases =
                (await tdsServerContext.GetDatabases(owner, executionOptions, serverHelper)).Values.OrderBy(x => x.Name);

            foreach (var database in resultForDatabases)
            {
                // Values must follow the metadata column order: false fills IsFabricDatabase, and
                // the name is repeated for DatabaseName2.
                var row = new RowToken(
                    owner,
                    executionOptions,
                    metadata,
                    database.Name,
                    false,
                    rowNumber++,
                    database.IsSystemDatabase,
                    database.Collation,
                    database.IsAccessible,
                    database.Name
                );

                yield return row;
            }
        }

        #endregion

        /// <summary>
        /// Generates results for the dbo.tables system table.
        /// </summary>
        /// <param name="owner">Owner of this request.</param>
        /// <param name="executionOptions">Session Execution options.</param>
        /// <param name="tdsServerContext">Context for Tds server actions.</param>
        internal static async IAsyncEnumerable<Token> DboTables(
            GlobalState                          owner,
            ExecutionOptions                     executionOptions,
            TdsServerContext                     tdsServerContext,
            ITdsServerHelper                     serverHelper
            )
        {
            // Lists the tables of the current database, one row per table, with the database name
            // repeated on each row.
            var metadata = new ColMetadataToken(
                null,
                new List<ColumnDataInfo>()
                {
                    TdsDataModel.NewNVarCharColumn(owner, executionOptions, "Database_Name", 2000),
                    TdsDataModel.NewNVarCharColumn(owner, executionOptions, "Schema", 2000),
                    TdsDataModel.NewNVarCharColumn(owner, executionOptions, "Name", 2000),
                    TdsDataModel.NewBitColumn(owner, executionOptions, "IsSystemObject", false),
                    TdsDataModel.NewBitColumn(owner, executionOptions, "Replicated", false)
                });

            yield return metadata;

            // Unlike SysObjects, the column metadata has already been yielded when this lookup
            // runs. A missing database therefore raises the error after the metadata was sent.
            var currentDatabase =
                await tdsServerContext.GetCurrentDatabase(owner, executionOptions, serverHelper);

            if (currentDatabase != null)
            {
                // Sorted by schema, then by name, so the listing comes out in the same order on
                // every call.
                var resultforTables = (await currentDatabase.GetTables(owner, executionOptions, serverHelper))
                    .Values.OrderBy(x => x.SchemaName)
                    .ThenBy(x => x.Name);

                foreach (var table in resultforTables)
                {
                    var row = new RowToken(
                        owner,
                        executionOptions,
                        metadata,
                        currentDatabase.Name,
                        table.SchemaName,
                        table.Name,
                        table.IsSystemObject,
                        table.IsReplicated
                    );

                    yield return row;
                }
            }
            else
            {
                // Because this is an async iterator, the exception surfaces during enumeration,
                // not when the method is called. The code itgenssr038 is the same one SysObjects
                // uses.
                throw new DraritixTdsException(owner, executionOptions,
                    "itgenssr038", ((ITranslator)Helpers.Translations).GetTranslation(owner, executionOptions, "{res:fenladex_uss_no_current_database_dot}"));
            }
        }

        /// <summary>
        /// Generates results for the dbo.views system table.
        /// </summary>
        /// <param name="owner">Owner of this request.</param>
        /// <param name="executionOptions">Session Execution options.</param>
        /// <param name="tdsServerContext">Context for Tds server actions.</param>
        /// <param name="types">System object types to report</param>
        internal static async IAsyncEnumerable<Token> SysObjects(
            GlobalState                          owner,
            ExecutionOptions                     executionOptions,
            TdsServerContext                     tdsServerContext,
            ITdsServerHelper                     serverHelper,
            params                               string[] types)
        {
            // The database is checked before anything is yielded, so with no current database the
            // caller gets only the error and no column metadata.
            var currentDatabase =
                await tdsServerContext.GetCurrentDatabase(owner, executionOptions, serverHelper);

            if (currentDatabase != null)
            {
                /*
Name	Type	Description
name	sysname	The name of the view
object_id	int	The object identifier of the view. Is unique within a database
schema_id	int	The ID of the schema to which the view belongs
parent_object_id	int	Object identifier of the table or view on which this synonym is defined. If this synonym is not defined on a table or view, this column contains 0
type	char(2)	Object type:SN = Synonym
type_desc	nvarchar(60)	Description of the object type:SYNONYM
create_date	datetime	Date the object was created
modify_date	datetime	Date the object was last modified by using an ALTER statement. If the object was never modified by using ALTER, the date contains the same value as create_date
is_ms_shipped	bit	If 1, object was created by an internal SQL Server component
is_published	bit	If 1, the view included in replication as an article
is_schema_published	bit	If 1, only the view schema is published
*/

                var metadata = new ColMetadataToken(
                    null,
                    new List<ColumnDataInfo>()
                    {
                        TdsDataModel.NewNVarCharColumn(owner, executionOptions, "name", 2000),
                        TdsDataModel.NewBigIntColumn(owner, executionOptions, "object_id", 22, 0),
                        TdsDataModel.NewInt4Column(owner, executionOptions, "schema_id"),
                        TdsDataModel.NewInt4Column(owner, executionOptions, "parent_object_id"),
                        TdsDataModel.NewC2Column(owner, executionOptions, "type", 2),
                        TdsDataModel.NewNVarCharColumn(owner, executionOptions, "type_desc", 60),
                        TdsDataModel.NewDateTimeColumn(owner, executionOptions, "create_date"),
                        TdsDataModel.NewDateTimeColumn(owner, executionOptions, "modify_date"),
                        TdsDataModel.NewBitColumn(owner, executionOptions, "is_ms_shipped"),
                        TdsDataModel.NewBitColumn(owner, executionOptions, "is_published"),
                        TdsDataModel.NewBitColumn(owner, executionOptions, "is_schema_published"),
                    });
            
                yield return metadata;

                // Shared by views and procedures so that object_id stays unique across the whole
                // result. With three views, the views get 1 to 3 and the first procedure gets 4.
                // Resetting it before the procedure block would repeat ids.
                int rowNumber1 = 1;

                // A null or empty types list reports both views and procedures. Matching is exact
                // string equality, so "V" selects views but "v" does not.
                if (types == null || types.Length == 0 || types.Contains("V"))
                {
                    // Views are not sorted here, so they appear in the order of the returned
                    // collection.
                    var resultForViews = (await currentDatabase
                            .GetViews(owner, executionOptions, serverHelper))
                        .Values;

                    foreach (var view in resultForViews)
                    {
                        // The type is sent as "V ", padded to the two-character width of the type
                        // column. Dates are fixed values and schema_id is always 1.
                        var row1 = new RowToken(
                            owner,
                            executionOptions,
                            metadata,
                            // name
                            view.Name,
                            // object_id
                            rowNumber1,
                            // schema_id
                            1,
                            // parent_object_id
                            0,
                            // type
                            "V ",
                            // type_desc
                            "VIEW",
                            // create_date
                            new DateTime(2018, 1, 1),
                            // modify_date
                            new DateTime(2018, 1, 1),
                            // is_ms_shipped
                            false,
                            // is_published
                            false,
                            // is_schema_published
                            false
                        );

                        rowNumber1++;

                        yield return row1;
                    }
                }

                if (types == null || types.Length == 0 || types.Contains("P"))
                {
                    var resultForProcedures = (await currentDatabase
                            .GetProcedures(owner, executionOptions, serverHelper))
                        .Values;

                    foreach (var procedure in resultForProcedures)
                    {
                        // Same layout as the view row, with type P and a type_desc of
                        // SQL_STORED_PROCEDURE. object_id continues the count from the views.
                        var row1 = new RowToken(
                            owner,
                            executionOptions,
                            metadata,
                            // name
                            procedure.Name,
                            // object_id
                            rowNumber1,
                            // schema_id
                            1,
                            // parent_object_id
                            0,
                            // type
                            "P",
                            // type_desc
                            "SQL_STORED_PROCEDURE",
                            // create_date
                            new DateTime(2018, 1, 1),
                            // modify_date
                            new DateTime(2018, 1, 1),
                            // is_ms_shipped
                            false,
                            // is_published
                            false,
                            // is_schema_published
                            false
                        );

                        rowNumber1++;

                        yield return row1;
                    }
                }
            }
            else
            {
                // Raised on the first enumeration step, before any token has been produced.
                throw new DraritixTdsException(owner, executionOptions,
                    "itgenssr038", ((ITranslator)Helpers.Translations).GetTranslation(owner, executionOptions, "{res:fenladex_uss_no_current_database_dot}"));
            }
        }
    }
}
