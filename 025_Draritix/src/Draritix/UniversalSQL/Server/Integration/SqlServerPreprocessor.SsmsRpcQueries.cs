/*
 * Recognises metadata queries that arrive as RPC batches and answers each one through a small set
 * of shared result builders. RunAsRpcBatchDraritixProducer matches a statement by its prefix, and
 * RunAsRpcBatchSumatra matches whole statement texts. Both read named values from the table-valued
 * parameters and return null for text they do not recognise, while the Sumatra handler throws when
 * a recognised statement lacks a required value. Each numbered RunSsmsRpcQuery method takes the
 * arguments of one query and forwards, directly or through RunSsmsRpcQuery3, to
 * RunSumatraInitialQuery1, RunSumatraInitialQuery2, RunSsmsInitialQuery1, EnumerateColumns or
 * GetColumnsTable. The RunSsmsInitialQuery methods and RunSelectStarFromX build results with
 * RunSyntheticQueryAsync and re-yield its tokens one at a time through a blocking ToEnumerable
 * loop, and the three version methods share the same static column definitions and data generator.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

using Draritix.Basics;

using Microsoft.Data.Tools.TdsLib.Payloads.RpcRequest;
using Microsoft.Data.Tools.TdsLib.Tokens;

using Token = Microsoft.Data.Tools.TdsLib.Tokens.Token;

namespace Draritix.UniversalSQL.Server.Integration
{
    /// <summary>
    /// Preprocessing of toolchain queries for SQL Server support.
    /// </summary>
    internal static partial class SqlServerPreprocessor
    {
        /// <summary>
        /// Handles the metadata query of the producer tool sent as an RPC batch.
        /// </summary>
        private static IAsyncEnumerable<Token> RunAsRpcBatchDraritixProducer(
            GlobalState owner,
            ExecutionOptions executionOptions,

            SqlExecutionStep sqlExecutionStep,

            ITdsServerHelper serverHelper,
            TdsServerContext tdsServerContext,

            string sqlStatement,
            TableValuedParameters tableValuedParameters)
        {
            // Only statements that begin with exactly this text, spacing and case included, are
            // handled here. Any other statement returns null.
            if (sqlStatement.StartsWith("select /* itgenspr063 */ tbe.table_catalog catalog_name"))
            {
                // The metadata selects are very expensive on many table sources, 
                //   so avoid tricks with metadata subqueries.

                Regex regex = new(@".*from   (.*?)\..*");
                // Without RegexOptions.Singleline the dot does not cross a newline, so the whole
                // match lies on one line of the statement. On that line, the greedy leading .*
                // picks the last "from" that is followed by exactly three spaces and still has a
                // dot after it. The lazy group then stops at the first dot after those spaces. For
                // example, "from   [sales].information_schema.tables tbe" captures "[sales]". One
                // or two spaces after "from", or no dot later on the line, gives no match.
                Match match = regex.Match(sqlStatement);

                // Success is checked before Groups[1] is read because a failed match leaves that
                // group with no captures, and Captures[0] would then throw
                // ArgumentOutOfRangeException.
                if (match.Success)
                {
                    // Group 1 is captured once per successful match, so Captures[0] holds the same
                    // text as Groups[1].Value. The lazy group can also be empty. For example,
                    // "from   .tables" captures "", and this method does not reject an empty table
                    // name.
                    string table = match.Groups[1].Captures[0].Value;
                    // Trim strips every leading and trailing bracket but leaves inner ones.
                    // "[sales]" becomes "sales", "[[x]" becomes "x", and "a]b" is unchanged.
                    table = table.Trim('[', ']');
                    // FirstOrDefault takes the first parameter with a matching name, so a
                    // duplicate name is ignored. An absent parameter or a null value ends up as a
                    // null or empty string, and the IsNullOrEmpty test below covers both. The
                    // @objectname value is held in schema and the @schemaname value in cataloog,
                    // and they are passed on under those names.
                    string schema = Convert.ToString(tableValuedParameters.FirstOrDefault(p => p.ParameterMetadata == "@objectname")?.Value);
                    // For a null Value, Convert.ToString(object) returns an empty string rather
                    // than null. A non-string value, such as a number, is turned into its text
                    // form with the current culture.
                    string cataloog = Convert.ToString(tableValuedParameters.FirstOrDefault(p => p.ParameterMetadata == "@schemaname")?.Value);

                    // Only the @objectname value must be present. An empty @schemaname value is
                    // passed on unchanged.
                    if (!string.IsNullOrEmpty(schema))
                    {
                        // The table value comes from the statement text, while schema and cataloog
                        // come from the RPC parameters.
                        return GetDatabaseTables(owner, executionOptions, table, tdsServerContext, serverHelper);
                    }
                }

                // A statement with the right prefix but no match or no @objectname value returns
                // null rather than throwing. This differs from the Sumatra handlers below, which
                // throw on missing parameters.
                return null;
            }

            // The method returns null, not an empty token sequence, for a statement it does not
            // recognise. RunAsRpcBatchSumatra follows the same convention in its default case, so
            // a caller can tell "not handled here" apart from "handled with no rows".
            return null;
        }

        /// <summary>
        /// Handles the metadata queries of Sumatra sent as an RPC batch.
        /// </summary>
        private static IAsyncEnumerable<Token> RunAsRpcBatchSumatra(
            GlobalState owner,
            ExecutionOptions executionOptions,

            SqlExecutionStep sqlExecutionStep,

            ITdsServerHelper serverHelper,
            TdsServerContext tdsServerContext,

            string sqlStatement,
            TableValuedParameters tableValuedParameters)
        {
            // The case labels are compared as whole strings, so a difference of one space or one
            // letter's case in the client text falls through to default.
            switch (sqlStatement)
            {
                // This literal must stay identical to the text the client sends, character for
                // character. Its @schema and @table names are the keys looked up in the block
                // below, so renaming either here needs the same change there.
                case "select COLUMN_NAME,DATA_TYPE,cast(isnull(CHARACTER_MAXIMUM_LENGTH,0) as integer),cast(isnull(NUMERIC_SCALE,0) as integer) from INFORMATION_SCHEMA.COLUMNS where TABLE_SCHEMA=@schema and TABLE_NAME = @table order by ORDINAL_POSITION":
                    {
                        // The lookup keys include the @ sign, in the same spelling the statement
                        // text uses in "TABLE_NAME = @table". If several parameters share a name,
                        // only the first one in the collection is read.
                        string table = Convert.ToString(tableValuedParameters.FirstOrDefault(p => p.ParameterMetadata == "@table")?.Value);
                        // The table and schema are read as separate parameters and are never
                        // combined. For example, @schema "dbo" with @table "Orders" yields table
                        // "Orders" and schema "dbo", not "dbo.Orders".
                        string schema = Convert.ToString(tableValuedParameters.FirstOrDefault(p => p.ParameterMetadata == "@schema")?.Value);

                        // Both values are required. A recognised statement with either one missing
                        // is treated as an error, not passed through.
                        if (!string.IsNullOrEmpty(table) && !string.IsNullOrEmpty(schema))
                        {
                            // The helper takes tdsServerContext before serverHelper, which is the
                            // reverse of this method's own parameter order. It also takes table
                            // before schema. Both names are strings, so swapping them would
                            // compile without error and silently query the wrong object.
                            // sqlExecutionStep is passed last.
                            return PreProcessSpecificGetTypesOfTableColumns(owner, executionOptions, tdsServerContext, serverHelper, table, schema, sqlExecutionStep);
                        }

                        // Reached only when the statement matched exactly but @table or @schema
                        // was missing or empty.
                        throw new DraritixSystemException(owner, executionOptions, "itgenssr073", "Missing type, name or schema.");
                    }

                // This literal must stay identical to the client text, including its spacing and
                // line joins. The @table key looked up below is the parameter this statement uses
                // in object_id(@table).
                case @"SELECT i.name AS INDEX_NAME,c.name AS COLUMN_NAME,1-is_descending_key AS IS_ASCENDING, 0-i.is_unique AS IS_UNIQUE FROM sys.indexes i INNER JOIN sys.index_columns ic ON  i.object_id = ic.object_id and i.index_id = ic.index_id INNER JOIN sys.columns c ON ic.object_id = c.object_id and ic.column_id = c.column_id WHERE i.object_id = object_id(@table) and indexproperty(i.object_id,i.name,'IsHypothetical') = 0 and indexproperty(i.object_id,i.name,'IsStatistics') = 0 and indexproperty(i.object_id,i.name,'IsAutoStatistics') = 0ORDER BY i.name, ic.key_ordinal":
                    {
                        // Only @table is read for this statement. Any other parameters the client
                        // sends with it are not examined, and a duplicate @table resolves to the
                        // first one found.
                        string table = Convert.ToString(tableValuedParameters.FirstOrDefault(p => p.ParameterMetadata == "@table")?.Value);
                        // The @table value is passed on as sent, without splitting it into schema
                        // and name parts.
                        if (!string.IsNullOrEmpty(table))
                        {
                            // Unlike the column-type call above, this call passes serverHelper
                            // before tdsServerContext, which matches this method's own order. The
                            // arguments are positional, so reordering either list needs a matching
                            // change in RunSumatraInitialRpcQuery2.
                            return RunSumatraInitialRpcQuery2(owner, executionOptions,

                                sqlExecutionStep,

                                serverHelper,
                                tdsServerContext,
                                table);
                        }

                        // Reached only when the statement matched exactly but @table was missing
                        // or empty.
                        throw new DraritixSystemException(owner, executionOptions, "itgenssr074", "Missing table name.");
                    }

                // Any statement not matched exactly by a case above returns null.
                default:
                    // Returning null here, rather than throwing, separates an unrecognised
                    // statement from a recognised one with bad parameters, which throws
                    // DraritixSystemException in the cases above.
                    return null;
            }
        }

        /// <summary>
        /// Builds a synthetic result from a single column definition and the data produced by
        /// GenerateData("AA"). The tuple gives the column's CLR type, two name strings and a
        /// formatter. With Convert.ToString as the formatter, an Int32 value of 42 becomes the text
        /// "42". The method is an async iterator, so RunSyntheticQueryAsync is not even called
        /// until the caller begins to enumerate.
        /// </summary>
        private static async IAsyncEnumerable<Token> RunSelectStarFromX(
            GlobalState owner,
            ExecutionOptions executionOptions,

            SqlExecutionStep sqlExecutionStep,

            ITdsServerHelper serverHelper,
            TdsServerContext tdsServerContext)
        {
            // This builds a one-column Int32 result whose values are formatted with
            // Convert.ToString. Null goes in the slot where the other synthetic queries pass their
            // SQL text.
            IAsyncEnumerable<Token> i = RunSyntheticQueryAsync(owner, executionOptions,
                new List<Tuple<Type, string, string, Func<object, string>>>
                {
                    new(typeof(System.Int32), "Param1", "param2", x => Convert.ToString(x))
                },
                GenerateData("AA"), null);

#pragma warning disable VSTHRD103 // Via the MVC serialization logic; should not deadlock and be async to accommodate an async data reader.
            // ToEnumerable blocks the calling thread while it waits for each element. Tokens are
            // passed on one at a time, in the order produced, with no buffering.
            foreach (Token token in i.ToEnumerable())
#pragma warning restore VSTHRD103
            {
                // If the caller stops enumerating early, leaving this foreach disposes the
                // enumerator that ToEnumerable created, and that in turn disposes the synthetic
                // query's async stream.
                yield return token;
            }
        }

        /// <summary>
        /// Answers this query with RunSumatraInitialQuery1's token stream, after writing the server
        /// name to standard output.
        /// </summary>
        private static IAsyncEnumerable<Token> RunSsmsRpcQuery1(
            GlobalState owner,
            ExecutionOptions executionOptions,

            SqlExecutionStep sqlExecutionStep,

            ITdsServerHelper serverHelper,
            TdsServerContext tdsServerContext,
            string serverName)
        {
            // The line goes to the process console, not to a logger, and it is written as soon as
            // the method is called, before any token is produced. A null serverName prints
            // "serverName=" with nothing after it, because interpolation renders null as empty
            // text.
            Console.WriteLine($"serverName={serverName}");
            // The stream from RunSumatraInitialQuery1 is returned as it is, so this query returns
            // the same tokens as the database-level queries that call the same builder.
            return RunSumatraInitialQuery1(owner, executionOptions, sqlExecutionStep, serverHelper, tdsServerContext);
        }

        /// <summary>
        /// Ends at RunSumatraInitialQuery1 by way of RunSsmsRpcQuery3, so any change made to
        /// RunSsmsRpcQuery3 also changes this query's answer.
        /// </summary>
        private static IAsyncEnumerable<Token> RunSsmsRpcQuery2(
            GlobalState owner,
            ExecutionOptions executionOptions,

            SqlExecutionStep sqlExecutionStep,

            ITdsServerHelper serverHelper,
            TdsServerContext tdsServerContext,
            bool isDistributorDatabase,
            bool isSourceDatabaseNull)
        {
            // Delegates to RunSsmsRpcQuery3, so this query gets the same answer as the
            // database-level queries.
            return RunSsmsRpcQuery3(owner, executionOptions, sqlExecutionStep, serverHelper, tdsServerContext, "databaseName");
        }

        /// <summary>
        /// RunSsmsRpcQuery1, 3, 4, 12, 13, 17, 19 and 23 all return RunSumatraInitialQuery1's
        /// stream, and RunSsmsRpcQuery2 reaches it through this method. A change to that builder
        /// therefore changes every one of these answers at once.
        /// </summary>
        private static IAsyncEnumerable<Token> RunSsmsRpcQuery3(
            GlobalState owner,
            ExecutionOptions executionOptions,

            SqlExecutionStep sqlExecutionStep,

            ITdsServerHelper serverHelper,
            TdsServerContext tdsServerContext,
            string databaseName)
        {
            // The stream is handed back without wrapping, so this method adds, removes and
            // reorders no tokens.
            return RunSumatraInitialQuery1(owner, executionOptions, sqlExecutionStep, serverHelper, tdsServerContext);
        }

        /// <summary>
        /// Gives the same answer as RunSsmsRpcQuery3, but reaches RunSumatraInitialQuery1 with a
        /// direct call instead of through another handler.
        /// </summary>
        private static IAsyncEnumerable<Token> RunSsmsRpcQuery4(
            GlobalState owner,
            ExecutionOptions executionOptions,

            SqlExecutionStep sqlExecutionStep,

            ITdsServerHelper serverHelper,
            TdsServerContext tdsServerContext,
            string databaseName)
        {
            // The five context arguments are passed in this method's own order: owner, options,
            // step, helper and then context.
            return RunSumatraInitialQuery1(owner, executionOptions, sqlExecutionStep, serverHelper, tdsServerContext);
        }

        /// <summary>
        /// RunSsmsRpcQuery5, 6, 7, 8, 9, 10, 14, 15, 16, 20, 21 and 22 all return
        /// RunSumatraInitialQuery2's stream. The object-level queries therefore share one answer,
        /// and a change to that builder affects all twelve of them.
        /// </summary>
        private static IAsyncEnumerable<Token> RunSsmsRpcQuery5(
            GlobalState owner,
            ExecutionOptions executionOptions,

            SqlExecutionStep sqlExecutionStep,

            ITdsServerHelper serverHelper,
            TdsServerContext tdsServerContext,
            string var0)
        {
            // The stream is returned as it is, with no tokens added before or after it.
            return RunSumatraInitialQuery2(owner, executionOptions, sqlExecutionStep, serverHelper, tdsServerContext);
        }

        /// <summary>
        /// Replace is called on schemaName and tableName before anything else happens. This is not
        /// an iterator method, so a null for either argument throws NullReferenceException at the
        /// call itself, before any stream is returned.
        /// </summary>
        private static IAsyncEnumerable<Token> RunSsmsRpcQuery6(
            GlobalState owner,
            ExecutionOptions executionOptions,

            SqlExecutionStep sqlExecutionStep,

            ITdsServerHelper serverHelper,
            TdsServerContext tdsServerContext,
            string schemaName,
            string tableName)
        {
            // object_id('databasename.schemaname.tablename')
            string sanitizedSchemaName = schemaName.Replace("'", "''");
            string sanitizedTableName = tableName.Replace("'", "''");

            string extendedTableName;
            if (!string.IsNullOrEmpty(sanitizedSchemaName))
            {
                extendedTableName = $"{sanitizedSchemaName}.{sanitizedTableName}";
            }
            else
            {
                extendedTableName = $"dbo.{sanitizedTableName}";
            }

            // The result comes from RunSumatraInitialQuery2, the same as the other object-level
            // queries in this file.
            return RunSumatraInitialQuery2(owner, executionOptions, sqlExecutionStep, serverHelper, tdsServerContext);
        }

        /// <summary>
        /// Takes the same schema and table pair as RunSsmsRpcQuery6 and returns the same
        /// object-level stream.
        /// </summary>
        private static IAsyncEnumerable<Token> RunSsmsRpcQuery7(
            GlobalState owner,
            ExecutionOptions executionOptions,

            SqlExecutionStep sqlExecutionStep,

            ITdsServerHelper serverHelper,
            TdsServerContext tdsServerContext,
            string schemaName,
            string tableName)
        {
            // The result comes directly from RunSumatraInitialQuery2.
            return RunSumatraInitialQuery2(owner, executionOptions, sqlExecutionStep, serverHelper, tdsServerContext);
        }

        /// <summary>
        /// Takes a schema, a table and a types array. Nothing in this method indexes into types, so
        /// a null or empty array does not throw here.
        /// </summary>
        private static IAsyncEnumerable<Token> RunSsmsRpcQuery8(
            GlobalState owner,
            ExecutionOptions executionOptions,

            SqlExecutionStep sqlExecutionStep,

            ITdsServerHelper serverHelper,
            TdsServerContext tdsServerContext,
            string schemaName,
            string tableName,
            string[] types)
        {
            // The result is the shared object-level stream from RunSumatraInitialQuery2.
            return RunSumatraInitialQuery2(owner, executionOptions, sqlExecutionStep, serverHelper, tdsServerContext);
        }

        /// <summary>
        /// Takes a single type string and returns the same object-level stream as the other
        /// RunSumatraInitialQuery2 callers.
        /// </summary>
        private static IAsyncEnumerable<Token> RunSsmsRpcQuery9(
            GlobalState owner,
            ExecutionOptions executionOptions,

            SqlExecutionStep sqlExecutionStep,

            ITdsServerHelper serverHelper,
            TdsServerContext tdsServerContext,
            string type)
        {
            // The result comes directly from RunSumatraInitialQuery2.
            return RunSumatraInitialQuery2(owner, executionOptions, sqlExecutionStep, serverHelper, tdsServerContext);
        }

        /// <summary>
        /// Takes only a types array. Nothing in this method reads its elements, so a null array
        /// does not fail at this level.
        /// </summary>
        private static IAsyncEnumerable<Token> RunSsmsRpcQuery10(
            GlobalState owner,
            ExecutionOptions executionOptions,

            SqlExecutionStep sqlExecutionStep,

            ITdsServerHelper serverHelper,
            TdsServerContext tdsServerContext,
            string[] types)
        {
            // The result is the shared object-level stream from RunSumatraInitialQuery2.
            return RunSumatraInitialQuery2(owner, executionOptions, sqlExecutionStep, serverHelper, tdsServerContext);
        }

        /// <summary>
        /// This is the only numbered RPC handler in this file that answers with a connection-time
        /// version result. Its tokens carry the DBVersion and Edition columns that
        /// RunSsmsInitialQuery1 defines.
        /// </summary>
        private static IAsyncEnumerable<Token> RunSsmsRpcQuery11(
            GlobalState owner,
            ExecutionOptions executionOptions,

            SqlExecutionStep sqlExecutionStep,

            ITdsServerHelper serverHelper,
            TdsServerContext tdsServerContext,
            bool isRequestingSystemDatabases)
        {
            // Answers with the synthetic version and edition result of RunSsmsInitialQuery1.
            return RunSsmsInitialQuery1(owner, executionOptions, sqlExecutionStep, serverHelper, tdsServerContext);
        }

        /// <summary>
        /// Takes a database name and gives the same answer as the other database-level handlers.
        /// </summary>
        private static IAsyncEnumerable<Token> RunSsmsRpcQuery12(
            GlobalState owner,
            ExecutionOptions executionOptions,

            SqlExecutionStep sqlExecutionStep,

            ITdsServerHelper serverHelper,
            TdsServerContext tdsServerContext,
            string databaseName)
        {
            // The result comes directly from RunSumatraInitialQuery1.
            return RunSumatraInitialQuery1(owner, executionOptions, sqlExecutionStep, serverHelper, tdsServerContext);
        }

        /// <summary>
        /// Has the same parameter list and the same answer as RunSsmsRpcQuery12.
        /// </summary>
        private static IAsyncEnumerable<Token> RunSsmsRpcQuery13(
            GlobalState owner,
            ExecutionOptions executionOptions,

            SqlExecutionStep sqlExecutionStep,

            ITdsServerHelper serverHelper,
            TdsServerContext tdsServerContext,
            string databaseName)
        {
            // The result is the shared database-level stream from RunSumatraInitialQuery1.
            return RunSumatraInitialQuery1(owner, executionOptions, sqlExecutionStep, serverHelper, tdsServerContext);
        }

        /// <summary>
        /// Has the longest flag list of the object-level handlers. It is the flag list of
        /// RunSsmsRpcQuery15, 16 and 22 with isNode and isEdge added at the end. temporalType is a
        /// byte, so it holds values from 0 to 255.
        /// </summary>
        private static IAsyncEnumerable<Token> RunSsmsRpcQuery14(
            GlobalState owner,
            ExecutionOptions executionOptions,

            SqlExecutionStep sqlExecutionStep,

            ITdsServerHelper serverHelper,
            TdsServerContext tdsServerContext,
            int maxIndexId,

            bool isMicrosoftShipped,

            bool isFiletable,

            bool isMemoryOptimized,

            byte temporalType,
            bool isExternal,

            bool isNode,
            bool isEdge)
        {
            // The result is the shared object-level stream from RunSumatraInitialQuery2.
            return RunSumatraInitialQuery2(owner, executionOptions, sqlExecutionStep, serverHelper, tdsServerContext);
        }

        /// <summary>
        /// RunSsmsRpcQuery15, 16 and 22 have identical parameter lists, from maxIndexId through
        /// isExternal, and all three return the same stream.
        /// </summary>
        private static IAsyncEnumerable<Token> RunSsmsRpcQuery15(
            GlobalState owner,
            ExecutionOptions executionOptions,

            SqlExecutionStep sqlExecutionStep,

            ITdsServerHelper serverHelper,
            TdsServerContext tdsServerContext,

            int maxIndexId,

            bool isMicrosoftShipped,

            bool isFiletable,

            bool isMemoryOptimized,

            byte temporalType,

            bool isExternal)
        {
            // The result comes directly from RunSumatraInitialQuery2.
            return RunSumatraInitialQuery2(owner, executionOptions, sqlExecutionStep, serverHelper, tdsServerContext);
        }

        /// <summary>
        /// Has the same inputs as RunSsmsRpcQuery15 and returns the same object-level answer.
        /// </summary>
        private static IAsyncEnumerable<Token> RunSsmsRpcQuery16(
            GlobalState owner,
            ExecutionOptions executionOptions,

            SqlExecutionStep sqlExecutionStep,

            ITdsServerHelper serverHelper,
            TdsServerContext tdsServerContext,

            int maxIndexId,

            bool isMicrosoftShipped,

            bool isFiletable,

            bool isMemoryOptimized,

            byte temporalType,

            bool isExternal)
        {
            // The result is the shared object-level stream from RunSumatraInitialQuery2.
            return RunSumatraInitialQuery2(owner, executionOptions, sqlExecutionStep, serverHelper, tdsServerContext);
        }

        /// <summary>
        /// Takes a database name and gives the same answer as RunSsmsRpcQuery12 and
        /// RunSsmsRpcQuery13.
        /// </summary>
        private static IAsyncEnumerable<Token> RunSsmsRpcQuery17(
            GlobalState owner,
            ExecutionOptions executionOptions,

            SqlExecutionStep sqlExecutionStep,

            ITdsServerHelper serverHelper,
            TdsServerContext tdsServerContext,
            string databaseName)
        {
            // The result comes directly from RunSumatraInitialQuery1.
            return RunSumatraInitialQuery1(owner, executionOptions, sqlExecutionStep, serverHelper, tdsServerContext);
        }

        /// <summary>
        /// Database-level handler with the same single string parameter as RunSsmsRpcQuery17.
        /// </summary>
        private static IAsyncEnumerable<Token> RunSsmsRpcQuery19(
            GlobalState owner,
            ExecutionOptions executionOptions,

            SqlExecutionStep sqlExecutionStep,

            ITdsServerHelper serverHelper,
            TdsServerContext tdsServerContext,
            string databaseName)
        {
            // The result is the shared database-level stream from RunSumatraInitialQuery1.
            return RunSumatraInitialQuery1(owner, executionOptions, sqlExecutionStep, serverHelper, tdsServerContext);
        }

        /// <summary>
        /// Takes the two leading inputs of RunSsmsRpcQuery15, maxIndexId and isMicrosoftShipped,
        /// and gives the same object-level answer.
        /// </summary>
        private static IAsyncEnumerable<Token> RunSsmsRpcQuery20(
            GlobalState owner,
            ExecutionOptions executionOptions,

            SqlExecutionStep sqlExecutionStep,

            ITdsServerHelper serverHelper,
            TdsServerContext tdsServerContext,
            int maxIndexId,

            bool isMicrosoftShipped)
        {
            // The result comes directly from RunSumatraInitialQuery2.
            return RunSumatraInitialQuery2(owner, executionOptions, sqlExecutionStep, serverHelper, tdsServerContext);
        }

        /// <summary>
        /// Has the same inputs as RunSsmsRpcQuery20 but with a type string between maxIndexId and
        /// isMicrosoftShipped. Callers bind these by position, so their order matters.
        /// </summary>
        private static IAsyncEnumerable<Token> RunSsmsRpcQuery21(
            GlobalState owner,
            ExecutionOptions executionOptions,

            SqlExecutionStep sqlExecutionStep,

            ITdsServerHelper serverHelper,
            TdsServerContext tdsServerContext,
            int maxIndexId,

            string type,
            bool isMicrosoftShipped)
        {
            // The result is the shared object-level stream from RunSumatraInitialQuery2.
            return RunSumatraInitialQuery2(owner, executionOptions, sqlExecutionStep, serverHelper, tdsServerContext);
        }

        /// <summary>
        /// Has the same parameter list as RunSsmsRpcQuery15 and RunSsmsRpcQuery16 and returns the
        /// same stream.
        /// </summary>
        private static IAsyncEnumerable<Token> RunSsmsRpcQuery22(
            GlobalState owner,
            ExecutionOptions executionOptions,

            SqlExecutionStep sqlExecutionStep,

            ITdsServerHelper serverHelper,
            TdsServerContext tdsServerContext,
            int maxIndexId,

            bool isMicrosoftShipped,

            bool isFiletable,

            bool isMemoryOptimized,

            byte temporalType,

            bool isExternal)
        {
            // The result comes directly from RunSumatraInitialQuery2.
            return RunSumatraInitialQuery2(owner, executionOptions, sqlExecutionStep, serverHelper, tdsServerContext);
        }

        /// <summary>
        /// Takes a database name and gives the same database-level answer as RunSsmsRpcQuery3.
        /// </summary>
        private static IAsyncEnumerable<Token> RunSsmsRpcQuery23(
            GlobalState owner,
            ExecutionOptions executionOptions,

            SqlExecutionStep sqlExecutionStep,

            ITdsServerHelper serverHelper,
            TdsServerContext tdsServerContext,
            string databaseName)
        {
            // The result is the shared database-level stream from RunSumatraInitialQuery1.
            return RunSumatraInitialQuery1(owner, executionOptions, sqlExecutionStep, serverHelper, tdsServerContext);
        }

        /// <summary>
        /// Hands type, name and schemaName on to EnumerateColumns in the order they arrive. All
        /// three are strings, so passing them in the wrong order would compile without error and
        /// describe the wrong object.
        /// </summary>
        private static IAsyncEnumerable<Token> RunSsmsRpcQuery24(
            GlobalState owner,
            ExecutionOptions executionOptions,

            SqlExecutionStep sqlExecutionStep,

            ITdsServerHelper serverHelper,
            TdsServerContext tdsServerContext,
            string type,
            string name,
            string schemaName)
        {
            // This is a verbatim string, so each doubled quote inside it stands for a single quote
            // in the SQL text. For example, ""TypeConditions"" arrives as "TypeConditions". Every
            // UNION ALL branch must keep the same five columns in the same order: TYPE_SCHEMA,
            // TYPE, NAME, NAME2, ParamOrColOrdinal. The final ORDER BY sorts the whole union, not
            // just the last branch.
            const string generatedSqlTextV110 = @"/*
        Parameters generated automatically to help you generate the Object Explorer Details queries. Please forward any questions or issues to sqlmetaexp@microsoft.com
        <Property Name=""TypeConditions"" Type=""System.String"">(1 = 1)</Property>
        <Property Name=""SchemaFilter"" Type=""System.String"">(s.name = N'georgiadb' OR s.name = N'dbo1')</Property>
        <Property Name=""ObjectFilter"" Type=""System.String"">(o.name LIKE N'%' OR o.name = SCHEMA_NAME())</Property>
        <Property Name=""OrderBy"" Type=""System.String"">ORDER BY [TYPE_SCHEMA], [TYPE], [NAME], [NAME2], [ParamOrColOrdinal]</Property>
        <Property Name=""TopN"" Type=""System.String"">-1</Property>
        <Property Name=""BaselineDate"" Type=""System.DateTime"">Jan 1, 1900 12:00:00 AM</Property>
        <Property Name=""MaxCharLength"" Type=""System.Int32"">60</Property>
        <Property Name=""ParamListCount"" Type=""System.Int32"">3</Property>
        <Property Name=""ColumnPropertiesList"" Type=""System.String"">and selected_sensitivity_types = ''</Property>
 */

select
	SCHEMA_NAME(o.schema_id) as [TYPE_SCHEMA],
	case   o.type
		 when 'U' then 'TABLE'
		 when 'V' then 'VIEW'
		 when 'IF' then 'TABLE FUNCTION'
		 when 'TF' then 'TABLE FUNCTION'
		 when 'FN' then 'SCALAR FUNCTION'
		 when 'FS' then 'SCALAR FUNCTION'
		 when 'P' then 'PROCEDURE'
		 when 'UQ' then 'UNIQUE KEY'
		 when 'C' then 'CHECK'
		 when 'TR' then 'TRIGGER'
		 when 'F' then 'FOREIGN KEY'
		 when 'D' then 'DEFAULT'
		 when 'SQ' then 'SERVICE_QUEUE'
		 when 'S' then 'SYSTEM_TABLE'
		 when 'IT' then 'INTERNAL_TABLE'
		 else '_PARENT'
	end as [TYPE],
	o.name as [NAME],
	'' collate database_default as [NAME2],
	0      as [ParamOrColOrdinal]
from
	sys.all_objects o with(nolock)
where
	o.type in ('U','V','TF','IF','P','FN','IT','S','SO')
	and SCHEMA_NAME(o.schema_id) = coalesce(NULL,SCHEMA_NAME())
	and o.name not in ('database_firewall_rules','firewall_rules','sysdiagrams')
	and (o.name LIKE N'%' OR o.name = SCHEMA_NAME())
	and schema_name(o.schema_id) = N'dbo'
UNION ALL
select
	SCHEMA_NAME(o.schema_id) as [TYPE_SCHEMA],
	'UNIQUE KEY' as [TYPE],
	k.name as [NAME],
	o.name collate database_default as [NAME2],
	0      as [ParamOrColOrdinal]
from
	sys.objects o with(nolock) left outer join
	sys.objects k with(nolock) on o.object_id = k.parent_object_id and k.type_desc like '%UNIQUE%'
where
	o.type in ('U')
	and SCHEMA_NAME(o.schema_id) = coalesce(NULL,SCHEMA_NAME())
	and o.name not in ('database_firewall_rules','firewall_rules','sysdiagrams')
	and k.name IS NOT NULL
	and schema_name(o.schema_id) = N'dbo'
UNION ALL
select
	SCHEMA_NAME(o.schema_id) as [TYPE_SCHEMA],
	'DEFAULT' as [TYPE],
	k.name as [NAME],
	k.name collate database_default as [NAME2],
	0      as [ParamOrColOrdinal]
from
	sys.objects o with(nolock) left outer join
	sys.objects k with(nolock) on o.object_id = k.parent_object_id and k.type_desc like '%DEFAULT%'
where
	o.type in ('U')
	and SCHEMA_NAME(o.schema_id) = N'dbo'
	and o.name not in ('database_firewall_rules','firewall_rules','sysdiagrams')
	and k.name IS NOT NULL
UNION ALL
select
	SCHEMA_NAME(o.schema_id) as [TYPE_SCHEMA],
	'FOREIGN KEY' as [TYPE],
	f.name as [NAME],
	k.name collate database_default as [NAME2],
	0      as [ParamOrColOrdinal]
from
	sys.objects o with(nolock) left outer join
	sys.objects k with(nolock) on o.object_id = k.parent_object_id and k.type_desc like '%FOREIGN%' left outer join
	sys.foreign_keys f on f.object_id = k.object_id
where
	o.type in ('U')
	and SCHEMA_NAME(o.schema_id) = N'dbo'
	and o.name not in ('database_firewall_rules','firewall_rules','sysdiagrams')
	and k.name IS NOT NULL
	and (o.name = N'db_udf' and f.type NOT LIKE N'F%' OR  o.name = N'CUSTOMETABLE' and f.type NOT LIKE N'F%' OR  o.name = N'sp_testxact' and f.type NOT LIKE N'F%' OR  o.name = N'PART2000' and f.type NOT LIKE N'F%' OR  o.name = N't4' and f.type NOT LIKE N'F%' OR  o.name = N'CUSTOM8000' and f.type NOT LIKE N'F%' OR  o.name = N'testtable' and f.type NOT LIKE N'F%' OR  o.name = N'CUSTOM2000' and f.type NOT LIKE N'F%' OR  o.name = N'Task' and f.type NOT LIKE N'F%' OR  o.name = N'udt2' and f.type NOT LIKE N'F%' OR  o.name = N'SysMemberPrivileges' and f.type NOT LIKE N'F%' OR  o.name = N'PART4000' and f.type NOT LIKE N'F%' OR  o.name = N'audit_operations_detail' and f.type NOT LIKE N'F%' OR  o.name = N'PART' and f.type NOT LIKE N'F%' OR  o.name = N'sysdiagrams' and f.type NOT LIKE N'F%' OR  o.name = N'PART8000' and f.type NOT LIKE N'F%' OR  o.name = N'ErrorLog' and f.type NOT LIKE N'F%' OR  o.name = N'CUSTOMETABLE1' and f.type NOT LIKE N'F%' OR  o.name = N'NodeTable30' and f.type NOT LIKE N'F%' OR  o.name = N'udt1' and f.type NOT LIKE N'F%' OR  o.name = N'hero_capes' and f.type NOT LIKE N'F%' OR  o.name = N'test_table' and f.type NOT LIKE N'F%' OR  o.name = N'Gold' and f.type NOT LIKE N'F%' OR  o.name = N'audit_plan_item_actions' and f.type NOT LIKE N'F%' OR  o.name = N'CUSTOM4000' and f.type NOT LIKE N'F%' OR  o.name = N't1' and f.type NOT LIKE N'F%' OR  o.name = N'ErrorLog_Save' and f.type NOT LIKE N'F%' OR  o.name = N'sp_test' and f.type NOT LIKE N'F%')
UNION ALL
select
	SCHEMA_NAME(o.schema_id) as [TYPE_SCHEMA],
	'TRIGGER' as [TYPE],
	k.name as [NAME],
	k.name collate database_default as [NAME2],
	0      as [ParamOrColOrdinal]
from
	sys.objects o with(nolock) left outer join
	sys.objects k with(nolock) on o.object_id = k.parent_object_id and k.type = 'TR'
where
	o.type in ('U','V')
	and SCHEMA_NAME(o.schema_id) = N'dbo'
	and o.name not in ('database_firewall_rules','firewall_rules','sysdiagrams')
	and k.name IS NOT NULL
UNION ALL
select
	SCHEMA_NAME(o.schema_id) as [TYPE_SCHEMA],
	'CHECK' as [TYPE],
	k.name as [NAME],
	k.name collate database_default as [NAME2],
	0      as [ParamOrColOrdinal]
from
	sys.objects o with(nolock) left outer join
	sys.objects k with(nolock) on o.object_id = k.parent_object_id and k.type = 'C'
where
	o.type in ('U')
	and SCHEMA_NAME(o.schema_id) = N'dbo'
	and o.name not in ('database_firewall_rules','firewall_rules','sysdiagrams')
	and k.name IS NOT NULL
UNION ALL
select
	SCHEMA_NAME(o.schema_id) as [TYPE_SCHEMA],
	'PARAMETER' as [TYPE],
	s.name as [NAME],
	o.name collate database_default as [NAME2],
	s.parameter_id as [ParamOrColOrdinal]
from
	sys.objects o with(nolock) left outer join
	sys.all_parameters s with(nolock) on o.object_id = s.object_id
where
	o.type in ('P','FN','IF','TF')
	and SCHEMA_NAME(o.schema_id) = coalesce(NULL,SCHEMA_NAME())
	and s.name not in ('','@parameter1','@parameter2')
	and (o.name LIKE N'%' OR o.name = SCHEMA_NAME())
	and schema_name(o.schema_id) = N'dbo'
UNION ALL
select
	SCHEMA_NAME(o.schema_id) as [TYPE_SCHEMA],
	'COLUMN' as [TYPE],
	s.name as [NAME],
	o.name collate database_default as [NAME2],
	s.column_id as [ParamOrColOrdinal]
from
	sys.objects o with(nolock) left outer join
	sys.all_columns s with(nolock) on o.object_id = s.object_id
where
	o.type in ('U','V')
	and SCHEMA_NAME(o.schema_id) = coalesce(NULL,SCHEMA_NAME())
	and o.name not in ('database_firewall_rules','firewall_rules','sysdiagrams')
	/*Note: We filter these ""Selected Sensitivity Types"" properties on the client-side because we intentionally don't request columns stats from the server unless they're actually classified.  This saves the expense of collecting stats on all data types for all columns, whereas collecting sensitive column stat is expected to be a very cheap data call compared to all the other stats.*/
	and (o.name LIKE N'%' OR o.name = SCHEMA_NAME())
	and schema_name(o.schema_id) = N'dbo'
UNION ALL
select
	SCHEMA_NAME(o.schema_id) as [TYPE_SCHEMA],
	'DATABASE_STATS' as [TYPE],
	s.name as [NAME],
	o.name collate database_default as [NAME2],
	s.stats_id as [ParamOrColOrdinal]
from
	sys.objects o with(nolock) left outer join
	sys.stats s with(nolock) on o.object_id = s.object_id
where
	o.type in ('U','V')
	and SCHEMA_NAME(o.schema_id) = coalesce(NULL,SCHEMA_NAME())
	and (o.name LIKE N'%' OR o.name = SCHEMA_NAME())
	and schema_name(o.schema_id) = N'dbo'
	and s.stats_id <= 512
	and s.stats_id > 1
	and s.filter_definition is null
ORDER BY [TYPE_SCHEMA], [TYPE], [NAME], [NAME2], [ParamOrColOrdinal]
";
            // The query is answered from the catalog of the current database for the given
            // type, name and schema.
            return EnumerateColumns(owner, executionOptions, sqlExecutionStep, serverHelper, tdsServerContext, type, name, schemaName);
        }

        /// <summary>
        /// Adds isSparse, isDroppedLedgerColumn and graphTypes to RunSsmsRpcQuery24's inputs and
        /// passes all six on to GetColumnsTable in the same order. This keeps the context arguments
        /// first, as in the other handlers.
        /// </summary>
        private static IAsyncEnumerable<Token> RunSsmsRpcQuery25(
            GlobalState owner,
            ExecutionOptions executionOptions,

            SqlExecutionStep sqlExecutionStep,

            ITdsServerHelper serverHelper,
            TdsServerContext tdsServerContext,
            string type,
            string name,
            string schemaName,

            bool isSparse,
            bool isDroppedLedgerColumn,

            string[] graphTypes)
        {
            // The doubled-quote rule and the five-column rule of the union apply here as in
            // RunSsmsRpcQuery24. The COLUMN branch is where this text differs most, because it
            // builds NAME2 from a type description instead of the object name.
            const string generatedSqlTextV110 = @"/*
        Parameters generated automatically to help you generate the Object Explorer Details queries. Please forward any questions or issues to sqlmetaexp@microsoft.com
        <Property Name=""TypeConditions"" Type=""System.String"">(1 = 1)</Property>
        <Property Name=""SchemaFilter"" Type=""System.String"">(s.name = N'mydb' OR s.name = N'dbo')</Property>
        <Property Name=""ObjectFilter"" Type=""System.String"">(o.name LIKE N'%' OR o.name = SCHEMA_NAME())</Property>
        <Property Name=""OrderBy"" Type=""System.String"">ORDER BY [TYPE_SCHEMA], [TYPE], [NAME], [NAME2], [ParamOrColOrdinal]</Property>
        <Property Name=""TopN"" Type=""System.String"">-1</Property>
        <Property Name=""BaselineDate"" Type=""System.DateTime"">Jan 1, 1900 12:00:00 AM</Property>
        <Property Name=""MaxCharLength"" Type=""System.Int32"">60</Property>
        <Property Name=""ParamListCount"" Type=""System.Int32"">3</Property>
        <Property Name=""ColumnPropertiesList"" Type=""System.String"">and selected_sensitivity_types = ''</Property>
 */

select
	SCHEMA_NAME(o.schema_id) as [TYPE_SCHEMA],
	case   o.type
		 when 'U' then 'TABLE'
		 when 'V' then 'VIEW'
		 when 'IF' then 'TABLE FUNCTION'
		 when 'TF' then 'TABLE FUNCTION'
		 when 'FN' then 'SCALAR FUNCTION'
		 when 'FS' then 'SCALAR FUNCTION'
		 when 'P' then 'PROCEDURE'
		 when 'UQ' then 'UNIQUE KEY'
		 when 'C' then 'CHECK'
		 when 'TR' then 'TRIGGER'
		 when 'F' then 'FOREIGN KEY'
		 when 'D' then 'DEFAULT'
		 when 'SQ' then 'SERVICE_QUEUE'
		 when 'S' then 'SYSTEM_TABLE'
		 when 'IT' then 'INTERNAL_TABLE'
		 else '_PARENT'
	end as [TYPE],
	o.name as [NAME],
	'' collate database_default as [NAME2],
	0      as [ParamOrColOrdinal]
from
	sys.all_objects o with(nolock)
where
	o.type in ('U','V','TF','IF','P','FN','IT','S','SO')
	and SCHEMA_NAME(o.schema_id) = coalesce(NULL,SCHEMA_NAME())
	and o.name not in ('database_firewall_rules','firewall_rules','sysdiagrams')
	and (o.name LIKE N'%' OR o.name = SCHEMA_NAME())
	and schema_name(o.schema_id) = N'dbo'
UNION ALL
select
	SCHEMA_NAME(o.schema_id) as [TYPE_SCHEMA], /*require schema*/
	'UNIQUE KEY' as [TYPE],
	k.name as [NAME],
	o.name collate database_default as [NAME2],
	0      as [ParamOrColOrdinal]
from
	sys.objects o with(nolock) left outer join
	sys.objects k with(nolock) on o.object_id = k.parent_object_id and k.type_desc like '%UNIQUE%'
where
	o.type in ('U')
	and SCHEMA_NAME(o.schema_id) = coalesce(NULL,SCHEMA_NAME())
	and o.name not in ('database_firewall_rules','firewall_rules','sysdiagrams')
	and k.name IS NOT NULL
	and schema_name(o.schema_id) = N'dbo'
UNION ALL
select
	SCHEMA_NAME(o.schema_id) as [TYPE_SCHEMA], /*require schema*/
	'DEFAULT' as [TYPE],
	k.name as [NAME],
	k.name collate database_default as [NAME2],
	0      as [ParamOrColOrdinal]
from
	sys.objects o with(nolock) left outer join
	sys.objects k with(nolock) on o.object_id = k.parent_object_id and k.type_desc like '%DEFAULT%'
where
	o.type in ('U')
	and SCHEMA_NAME(o.schema_id) = N'dbo'
	and o.name not in ('database_firewall_rules','firewall_rules','sysdiagrams')
	and k.name IS NOT NULL
UNION ALL
select
	SCHEMA_NAME(o.schema_id) as [TYPE_SCHEMA], /*require schema*/
	'FOREIGN KEY' as [TYPE],
	k.name as [NAME],
	'' collate database_default as [NAME2],
	0      as [ParamOrColOrdinal]
from
	sys.objects o with(nolock) left outer join
	sys.objects k with(nolock) on o.object_id = k.parent_object_id and k.type_desc like '%FOREIGN%'
where
	o.type in ('U')
	and SCHEMA_NAME(o.schema_id) = N'dbo'
	and o.name not in ('database_firewall_rules','firewall_rules','sysdiagrams')
	and k.name IS NOT NULL
UNION ALL
select
	SCHEMA_NAME(o.schema_id) as [TYPE_SCHEMA], /*require schema*/
	'TRIGGER' as [TYPE],
	k.name as [NAME],
	k.name collate database_default as [NAME2],
	0      as [ParamOrColOrdinal]
from
	sys.objects o with(nolock) left outer join
	sys.objects k with(nolock) on o.object_id = k.parent_object_id and k.type = 'TR'
where
	o.type in ('U','V')
	and SCHEMA_NAME(o.schema_id) = N'dbo'
	and o.name not in ('database_firewall_rules','firewall_rules','sysdiagrams')
	and k.name IS NOT NULL
UNION ALL
select
	SCHEMA_NAME(o.schema_id) as [TYPE_SCHEMA], /*require schema*/
	'CHECK' as [TYPE],
	k.name as [NAME],
	k.name collate database_default as [NAME2],
	0      as [ParamOrColOrdinal]
from
	sys.objects o with(nolock) left outer join
	sys.objects k with(nolock) on o.object_id = k.parent_object_id and k.type = 'C'
where
	o.type in ('U')
	and SCHEMA_NAME(o.schema_id) = N'dbo'
	and o.name not in ('database_firewall_rules','firewall_rules','sysdiagrams')
	and k.name IS NOT NULL
UNION ALL
select
	SCHEMA_NAME(o.schema_id) as [TYPE_SCHEMA],
	'PARAMETER' as [TYPE],
	s.name as [NAME],
	o.name collate database_default as [NAME2],
	s.parameter_id as [ParamOrColOrdinal]
from
	sys.objects o with(nolock) left outer join
	sys.all_parameters s with(nolock) on o.object_id = s.object_id
where
	o.type in ('P','FN','IF','TF')
	and SCHEMA_NAME(o.schema_id) = coalesce(mydb,SCHEMA_NAME())
	and s.name not in ('','@parameter1','@parameter2')
	and (o.name LIKE N'%' OR o.name = SCHEMA_NAME())
	and schema_name(o.schema_id) = N'dbo'
UNION ALL
select
	SCHEMA_NAME(o.schema_id) as [TYPE_SCHEMA],
	'COLUMN' as [TYPE],
	name as [NAME], /*column name*/
	type_name as [NAME2], /*type*/
	column_id as [ParamOrColOrdinal]
from
	sys.objects o with(nolock) cross apply
	(select isnull(sc.name,'?') name, c.column_id, c.graph_type, c.is_sparse, c.ledger_view_column_type, c.column_name, 
	case when c.system_type_id in (40,42,43,58,61) then c.system_type_id
	else c.user_type_id end as type_id,
	max_length, precision, scale
	from  sys.columns c left join sys.security_predicates p
	on p.object_id = c.object_id and p.target_column_id = c.column_id
	left join sys.security_policies sp
	on sp.object_id = p.security_policy_id
	left join sys.schemas sc
	on  sc.schema_id = sc.schema_id and sc.schema_id = p.predicate_definition_schema_id
	where c.object_id = o.object_id 
	and ((p.predicate_type in (1,2) and p.target_column_id is null or p.predicate_type = 3) and sp.is_ms_shipped = 0 or p.object_id is null)
	) cc left outer join
	sys.all_columns s with(nolock) on o.object_id = s.object_id and s.column_id = cc.column_id  left join
	sys.types st with(nolock) on st.user_type_id = cc.type_id
where
	o.type in ('U','V')
	and SCHEMA_NAME(schema_id) = coalesce(NULL,SCHEMA_NAME())
	and (o.name LIKE N'%' or name = schema_name()) cross apply
	(select case cc.graph_type
	when 1 then N'' when 2 then N'' when 3 then
	N' edge'+isnull(N' id:'+ graph_link_object_id,'') else N' node'+isnull(N' id:'+ graph_link_object_id,'') end as type_desc from sys.table_types where type_table_object_id = o.object_id) etd cross apply
	(select case
	when cc.type_id=35 and cc.max_length=16 and cc.precision=0 and cc.scale=0 then N'text' 
	when cc.type_id=99 and cc.max_length=16 and cc.precision=0 and cc.scale=0 then N'ntext' 	
	when cc.type_id=34 and cc.max_length=16 and cc.precision=0 and cc.scale=0 then N'image' 	
	when cc.type_id=127 and cc.max_length=8 and cc.precision=19 and cc.scale=0 then N'bigint' 	
	when cc.type_id=241 and cc.max_length=-1 and cc.precision=0 and cc.scale=0 then N'xml' 	
	when cc.type_id=239 and cc.max_length=8000 and cc.precision=0 and cc.scale=0 then N'nchar' 	
	when cc.type_id=103 and cc.max_length=-1 and cc.precision=0 and cc.scale=0 then N'varchar(max)' 	
	when cc.type_id=231 and cc.max_length=2 and cc.precision=0 and cc.scale=0 then N'nvarchar(1)' 	
	when cc.type_id=231 and cc.max_length=200 and cc.precision=0 and cc.scale=0 then N'nvarchar(100)' 	
	when cc.type_id=37 and cc.max_length=8 and cc.precision=0 and cc.scale=0 then N'varchar(8)' 	
	when cc.type_id=36 and cc.max_length=16 and cc.precision=0 and cc.scale=0 then N'uniqueidentifier' 	
    when cc.type_id=62 and cc.max_length=8 and cc.precision=0 and cc.scale=7 then N'float' 	
    when cc.type_id=52 and cc.max_length=2 and cc.precision=5 and cc.scale=0 then N'smallint' 	
    when cc.type_id=104 and cc.max_length=1 and cc.precision=3 and cc.scale=0 then N'bit' 	
    when cc.type_id=111 and cc.max_length=4 and cc.precision=10 and cc.scale=4 then N'smallmoney' 	
    when cc.type_id=109 and cc.max_length=8 and cc.precision=19 and cc.scale=4 then N'money' 	
    when cc.type_id=48 and cc.max_length=1 and cc.precision=3 and cc.scale=0 then N'tinyint' 	
    when cc.type_id=106 and cc.max_length=13 and cc.precision=28 and cc.scale=4 then N'numeric' 	
    when cc.type_id=108 and cc.max_length=13 and cc.precision=28 and cc.scale=4 then N'numeric' 	
    when cc.type_id=55 and cc.max_length=8 and cc.precision=23 and cc.scale=3 then N'datetime' 	
    when cc.type_id=59 and cc.max_length=4 and cc.precision=14 and cc.scale=3 then N'real' 	
    when cc.type_id=61 and cc.max_length=2 and cc.precision=16 and cc.scale=0 then N'datetime' 	
    when cc.type_id=58 and cc.max_length=2 and cc.precision=16 and cc.scale=0 then N'smalldatetime' 	
    when cc.type_id=56 and cc.max_length=4 and cc.precision=10 and cc.scale=0 then N'int'
	else coalesce(
	case when cc.type_id = 36 then N'uniqueidentifier'
	when cc.type_id in (35,99,34,241) then quotename(st.name)
	when cc.type_id in (48,52,56,127) then quotename(st.name)
	when cc.type_id in (106,108,122) then quotename(schema_name(st.schema_id)) + N'.' +  quotename(st.name) + N'(' + cast(cc.precision as varchar(33)) + N', ' + cast(cc.scale as varchar(33)) + N')'
	when cc.type_id in (40,41,42,43,61) then quotename(st.name) + N'(' 
	when st.name LIKE '%char' or st.name LIKE '%binary' then quotename(st.name) + N'(' + case when cc.max_length = -1 then 'max' else cast(case when st.name like 'n%'then cc.max_length/2 else cc.max_length
	 end as varchar(33)) end  + N')'
	when st.name like '%decimal' or st.name like '%numeric' then quotename(st.name) + N'(' + cast(cc.precision as varchar(33)) + N', ' + cast(cc.scale as varchar(33)) + N')'
	when st.name IN ('time', 'datetime2', 'datetimeoffset') then quotename(st.name) + N'(' + CAST(scale AS varchar(35))+ N')' else null end	
	,
	quotename(schema_name(st.schema_id)) + N'.' +  quotename(st.name))
	end +  
    case
		when cc.type_id in (240, 241) and cc.max_length = -1 THEN N'(max)'
		when cc.type_id =40 then N'(' + cast(case when cc.max_length = -1 then 8 else cc.max_length end as varchar(33))+ N')' else N'' end
		+ (case when (cc.is_sparse = 1) then N' Sparse' Else N'' END) 
		+ (case when cc.column_name is not null then N' IsDroppedLedgerColumn'else '' end)	
			+ etd.type_desc type_name
	from  sys.types st where st.user_type_id = cc.type_id) dd
where
[type_name] not in (N'geometry',N'geography')
/*Note: We filter these ""Selected Sensitivity Types"" properties on the client-side because we intentionally don't request columns stats from the server unless they're actually classified.  This saves the expense of collecting stats on all data types for all columns, whereas collecting sensitive column stat is expected to be a very cheap data call compared to all the other stats.*/
and (name LIKE N'%' or name = schema_name())
and schema_name(o.schema_id) = N'dbo'
UNION ALL
select
	SCHEMA_NAME(o.schema_id) as [TYPE_SCHEMA], /*require schema*/
	'DATABASE_STATS' as [TYPE],
	s.name as [NAME],
	o.name collate database_default as [NAME2],
	s.stats_id as [ParamOrColOrdinal]
from
	sys.objects o with(nolock) left outer join
	sys.stats s with(nolock) on o.object_id = s.object_id
where
	o.type in ('U','V')
	and SCHEMA_NAME(o.schema_id) = coalesce(NULL,SCHEMA_NAME())
	and (o.name LIKE N'%' OR o.name = SCHEMA_NAME())
	and schema_name(o.schema_id) = N'dbo'
	and s.stats_id <= 512
	and s.stats_id > 1
	and s.filter_definition is null
ORDER BY [TYPE_SCHEMA], [TYPE], [NAME], [NAME2], [ParamOrColOrdinal]
";

            // The query is answered from the catalog of the current database for the given
            // type, name and schema.
            return GetColumnsTable(owner, executionOptions, sqlExecutionStep, serverHelper, tdsServerContext, type, name, schemaName, isSparse, isDroppedLedgerColumn, graphTypes);
        }

        /// <summary>
        /// Streams the synthetic result for a version and edition probe. RunSsmsRpcQuery11 also
        /// returns this result, so changing it affects both the direct query and that RPC handler.
        /// </summary>
        private static async IAsyncEnumerable<Token> RunSsmsInitialQuery1(
            GlobalState owner,
            ExecutionOptions executionOptions,

            SqlExecutionStep sqlExecutionStep,

            ITdsServerHelper serverHelper,
            TdsServerContext tdsServerContext)
        {
            // Integer division by 0x1000000 (16,777,216) drops the low 24 bits and keeps the top
            // byte. For example, 0x0D001234 gives 13.
            const string connVersionSql = @"SELECT @@microsoftversion / 0x1000000 AS DBVersion, SERVERPROPERTY('Edition') AS ""Edition""
";

            // The column definitions and the data generator are shared with RunSsmsInitialQuery2
            // and RunSsmsInitialQuery4. Among these three methods, only the names array and the
            // SQL text differ.
            IAsyncEnumerable<Token> i = RunSyntheticQueryAsync(
                owner,
                executionOptions,

                s_versionColumnDefinitions,
                new[] { "DBVersion", "Edition" },
                s_generateInitialVersionData,
                connVersionSql);

#pragma warning disable VSTHRD103 // Via the MVC serialization logic; should not deadlock and be async to accommodate an async data reader.
            foreach (Token token in i.ToEnumerable())
#pragma warning restore VSTHRD103
            {
                // Each token is yielded as soon as ToEnumerable hands it over, so the caller
                // receives tokens in the order RunSyntheticQueryAsync produced them.
                yield return token;
            }
        }

        /// <summary>
        /// A variant of the version probe that also asks whether the server is a LocalDB instance,
        /// and is otherwise built the same way as RunSsmsInitialQuery1.
        /// </summary>
        private static async IAsyncEnumerable<Token> RunSsmsInitialQuery2(
            GlobalState owner,
            ExecutionOptions executionOptions,

            SqlExecutionStep sqlExecutionStep,

            ITdsServerHelper serverHelper,
            TdsServerContext tdsServerContext)
        {
            // The aliases DBVersion, Edition and IsLocalDB appear in the SQL text in the same
            // order as in the names array passed below. The cast to int gives IsLocalDB an integer
            // type instead of the property's variant type.
            const string connVersionSql = @"SELECT @@microsoftversion / 0x1000000 AS DBVersion, SERVERPROPERTY('Edition') AS ""Edition"", cast(SERVERPROPERTY('IsLocalDB') as int) AS IsLocalDB
";

            // The same column definitions and generator as RunSsmsInitialQuery1 are used. Here the
            // names array adds IsLocalDB as a third name.
            IAsyncEnumerable<Token> i = RunSyntheticQueryAsync(
                owner, executionOptions,

                s_versionColumnDefinitions,
                new[] { "DBVersion", "Edition", "IsLocalDB" },
                s_generateInitialVersionData,
                connVersionSql);

#pragma warning disable VSTHRD103 // Via the MVC serialization logic; should not deadlock and be async to accommodate an async data reader.
            // Calling this method only creates the iterator. The synthetic query starts when the
            // caller asks for the first token.
            foreach (Token token in i.ToEnumerable())
#pragma warning restore VSTHRD103
            {
                // Tokens are passed on one at a time. A caller that stops early ends this loop and
                // disposes the ToEnumerable enumerator.
                yield return token;
            }
        }

        /// <summary>
        /// Streams a synthetic answer to a batch that asks for product version, product level and
        /// edition as strings, together with an extended-property lookup.
        /// </summary>
        private static async IAsyncEnumerable<Token> RunSsmsInitialQuery3(
            GlobalState owner,
            ExecutionOptions executionOptions,

            SqlExecutionStep sqlExecutionStep,

            ITdsServerHelper serverHelper,
            TdsServerContext tdsServerContext)
        {
            // The text holds several SELECT statements. The comment line inside is part of the SQL
            // text and is passed on with it.
            const string connVersionSql = @"SELECT cast(serverproperty('ProductVersion') as nvarchar(128));
SELECT cast(serverproperty('ProductLevel') as nvarchar(128));
SELECT cast(serverproperty('Edition') as nvarchar(128));
/* fn_listextendedproperty default does not return EXTENDED_PROPERTIES for user tables */
SELECT name, cast(value as nvarchar(4000)) FROM fn_listextendedproperty('microsoft_database_tools_support', 'user', 'dbo', 'table', default, null, null) 
";

            // The string column definition and the string data generator are used here, unlike the
            // version variants, which share s_versionColumnDefinitions. The SELECTs carry no
            // column aliases, and the labels are given in the names array beside them.
            IAsyncEnumerable<Token> i = RunSyntheticQueryAsync(
                owner, executionOptions,

                s_stringVarCharColumnDefinition,
                new[] { "PRODUCT VERSION", "PRODUCT LEVEL", "EDITION" },
                s_generateInitialStringData,
                connVersionSql);

#pragma warning disable VSTHRD103 // Via the MVC serialization logic; should not deadlock and be async to accommodate an async data reader.
            // The loop blocks once for each token while waiting for it. The calling thread stays
            // occupied for as long as the synthetic stream takes to produce its last element.
            foreach (Token token in i.ToEnumerable())
#pragma warning restore VSTHRD103
            {
                // The caller receives the tokens in the order they were produced, with nothing
                // buffered between them.
                yield return token;
            }
        }

        /// <summary>
        /// The widest version probe, with four column names. It adds EngineEdition to the three
        /// columns of RunSsmsInitialQuery2.
        /// </summary>
        private static async IAsyncEnumerable<Token> RunSsmsInitialQuery4(
            GlobalState owner,
            ExecutionOptions executionOptions,

            SqlExecutionStep sqlExecutionStep,

            ITdsServerHelper serverHelper,
            TdsServerContext tdsServerContext)
        {
            // The four aliases DBVersion, Edition, IsLocalDB and EngineEdition appear in the same
            // order as in the names array below. Adding a column means extending both the text and
            // the array.
            const string connVersionSql = @"SELECT @@microsoftversion / 0x1000000 AS DBVersion, SERVERPROPERTY('Edition') AS ""Edition"", cast(SERVERPROPERTY('IsLocalDB') as int) AS IsLocalDB, SERVERPROPERTY('EngineEdition') AS ""EngineEdition""
";

            // The same shared version definitions and generator as RunSsmsInitialQuery2 are used,
            // with EngineEdition added as a fourth name.
            IAsyncEnumerable<Token> i = RunSyntheticQueryAsync(
                owner, executionOptions,

                s_versionColumnDefinitions,
                new[] { "DBVersion", "Edition", "IsLocalDB", "EngineEdition" },
                s_generateInitialVersionData,
                connVersionSql);

#pragma warning disable VSTHRD103 // Via the MVC serialization logic; should not deadlock and be async to accommodate an async data reader.
            foreach (Token token in i.ToEnumerable())
#pragma warning restore VSTHRD103
            {
                // Each token is re-yielded unchanged, so this method's output is exactly the
                // synthetic stream.
                yield return token;
            }
        }
    }
}
