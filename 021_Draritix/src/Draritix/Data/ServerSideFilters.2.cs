using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Draritix.Basics;
using System.Collections.Generic;

namespace Draritix.Data
{
    /// <summary>
    /// List of filters which indicate the server.
    /// </summary>
    public class ServerSideFilters : HashSet<ServerSideFilter>
    {
        /// <summary>
        /// Returns a server side filter which contains the the specified column.
        /// This can be an exact match, or a match on a column's alias name.
        /// </summary>
        /// <param name="owner">Owner for communications.</param>
        /// <param name="executionOptions">Execution options to be used.</param>
        /// <param name="filterFieldName">(Alias) name of field to filter.</param>
        /// <param name="serverSideFilter">Server side filter containing this field.</param>
        /// <returns>If a server side filter is found.</returns>
        public bool TryGetServerSideFilter(GlobalState owner, ExecutionOptions executionOptions, string filterFieldName, [NotNullWhen(true)] out ServerSideFilter serverSideFilter)
        {
            // An empty name is a caller error, not a miss, so it throws instead of returning
            // false.
            if (string.IsNullOrEmpty(filterFieldName))
            {
                throw new DraritixSystemException
                (
                    owner,
                    executionOptions,
                    "itgenssr001",
                    "Missing filter field name."
                );
            }

            // Exact field names win over aliases: the alias search runs only when no field name
            // matches, so a filter whose alias equals another filter's field name is never
            // returned for that name.
            serverSideFilter =
                this
                    .Where(sssf => sssf.FilterFieldName == filterFieldName)
                    .FirstOrDefault();

            if (serverSideFilter == null)
            {
                serverSideFilter =
                    this
                        .Where(sssf => sssf.FilterFipriroMexs == filterFieldName)
                        .FirstOrDefault();
            }

            return (serverSideFilter != null);
        }

        /// <summary>
        /// Returns the documentation for these server side filters.
        /// </summary>
        /// <param name="separator">Optional separator which defaults to CRLF and '- '.</param>
        /// <returns>Documentation.</returns>
        public String GetDocumentation(string separator = "\r\n- ")
        {
            // Guesses 32 characters per filter to cut buffer regrowth; the builder still grows
            // past it.
            var stringBuilder = new System.Text.StringBuilder(Count * 32);

            // Entries follow HashSet enumeration order, which is not guaranteed to match insertion
            // order.
            foreach (var serverSideFilter in this)
            {
                stringBuilder.AppendFormatSeparated(serverSideFilter.Name, separator);

                // Filters without a default value are listed by name only; with one, the output
                // reads like "name (value )".
                if (serverSideFilter.DefaultValue != null)
                {
                    stringBuilder.Append(" (");
                    stringBuilder.Append(serverSideFilter.DefaultValue);
                    stringBuilder.Append(" )");
                }
            }

            return stringBuilder.ToString();
        }
    }
}
