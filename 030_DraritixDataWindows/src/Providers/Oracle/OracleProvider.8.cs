/*
 * Streams the text buffered by Oracle's DBMS_OUTPUT package as a lazy sequence of strings,
 * fetching up to eight lines per round trip through dbms_output.get_lines. The parameters are
 * built on the Oracle client's own parameter objects through dynamic binding, with enum values
 * looked up by name via ResolveOracleEnumValue. Batches are requested repeatedly until one returns
 * a count other than eight.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;

using Draritix.Data.Providers;
using Draritix.Data.Providers.Providers.AnsiSql;

using Microsoft.CSharp.RuntimeBinder;

using ParameterDirection = System.Data.ParameterDirection;

namespace Draritix.Data.Windows.Providers.Oracle
{
    public partial class OracleProvider : AnsiSqlProviderBaseAutoResolve
    {
        /// <summary>
        /// This is an iterator, so no command runs until the sequence is enumerated; each batch
        /// creates, executes and disposes its own command.
        /// </summary>
        public IEnumerable<string> GetServerOutputLines(DbConnection connection)
        {
            while (true)
            {
                using (var getLinesCommand = connection.CreateCommand())
                {
                    getLinesCommand.CommandText = "begin dbms_output.get_lines(:1, :2); end;";
                    getLinesCommand.CommandType = CommandType.Text;

                    dynamic linesParameter = getLinesCommand.CreateParameter();
                    linesParameter.OracleDbType = ResolveOracleEnumValue(
                            linesParameter,
                            "Oracle.DataAccess.Client.OracleDbType",
                            "Varchar2");

                    linesParameter.Direction = ParameterDirection.Output;

                    // Eight is the array capacity; it matches the eight ArrayBindSize entries and
                    // the requested line count below.
                    linesParameter.Size = 8;
                    linesParameter.CollectionType = ResolveOracleEnumValue(
                        linesParameter,
                        "Oracle.DataAccess.Client.OracleCollectionType",
                        "PLSQLAssociativeArray");

                    linesParameter.ArrayBindSize = Enumerable.Repeat(32000, 8).ToArray();

                    // https://forums.oracle.com/thread/2381011
                    dynamic numLinesParameter = getLinesCommand.CreateParameter();
                    numLinesParameter.OracleDbType = ResolveOracleEnumValue(
                            numLinesParameter,
                            "Oracle.DataAccess.Client.OracleDbType",
                            "Decimal");
                    // InputOutput because get_lines reads the requested count and writes back how
                    // many lines it actually returned.
                    numLinesParameter.Direction = ParameterDirection.InputOutput;
                    numLinesParameter.Value = 8;

                    getLinesCommand.Parameters.Add((IDbDataParameter)linesParameter);
                    getLinesCommand.Parameters.Add((IDbDataParameter)numLinesParameter);

                    bool shouldRetry = true;

                    int retryCount = 0;

                    // Only ArgumentOutOfRangeException is retried: the ninth consecutive failure
                    // makes retryCount 9 and rethrows, so at most nine executions happen; other
                    // exceptions propagate at once.
                    while (shouldRetry)
                    {
                        try
                        {
                            getLinesCommand.ExecuteNonQuery();

                            shouldRetry = false;
                        }
                        catch (ArgumentOutOfRangeException)
                        {
                            retryCount++;

                            if (retryCount > 8)
                            {
                                throw;
                            }
                        }
                    }

                    var numLines = (long)numLinesParameter.Value.ToInt64();
                    var lines = linesParameter.Value as Array;

                    if (null != lines)
                    {
                        // The reported count caps the loop at the array length, e.g. numLines 3
                        // with an eight-element array yields three lines.
                        long loopTo = Math.Min(numLines, lines.Length);

                        for (long i = 0; i < loopTo; i++)
                        {
                            object line = lines.GetValue(i);

                            // A null element, or one whose IsNull is true, yields null; otherwise
                            // its ToString text is yielded.
                            yield return line == null
                                ? null
                                : (string)(((dynamic)line).IsNull ? null : ((dynamic)line).ToString());
                        }
                    }

                    // A full batch of eight may leave lines in the buffer, so another round trip
                    // follows; any other count, including zero, ends the sequence.
                    if (numLines != 8)
                    {
                        break;
                    }
                }
            }
        }
    }
}
