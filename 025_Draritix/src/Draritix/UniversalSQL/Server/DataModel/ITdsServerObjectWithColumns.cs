using Draritix.Basics;
using Draritix.UniversalSQL.Server.Integration;

using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;

namespace Draritix.UniversalSQL.Server.DataModel
{
    /// <summary>
    /// An object with columns.
    /// </summary>
    public interface ITdsServerObjectWithColumns
    {
        /// <returns>Columns dictionary by name.</returns>
        Task<Dictionary<string, TdsServerColumn>> GetColumns(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            ITdsServerHelper serverHelper);

    }
}
