using Antlr4.Runtime.Misc;

using Draritix.Data;
using Draritix.Basics;
using Draritix.Cloud.Shared.Models;
using Draritix.Sql;
using Draritix.UniversalSQL.Server.DataModel;
using Draritix.UniversalSQL.Server.Models.Configuration;
using Draritix.UniversalSQL.Server.Statistics;
using System.Collections.Concurrent;
using System.Data.Common;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Draritix.Web.Core;

namespace Draritix.UniversalSQL.Server.Integration;

/// <summary>
///   Helper class to serve queries from the Tabular Data Stream Protocol (TDS).
/// </summary>
#nullable enable
public abstract partial class TdsServerHelper : ITdsServerHelper
{
    /// <summary>
    /// True only for these three function table types with a parameter marked IsPresenceRequired;
    /// anything else may be listed as a plain table.
    /// </summary>
    private bool HasRequiredTableFunctionParameters2(
        GlobalState owner,
        ExecutionOptions executionOptions,
        ObjectDefinition objectDefinition
    )
    {
        // String equality is ordinal and case-sensitive, so any other casing of a type yields
        // false.
        if ("tablefunction" == objectDefinition.TableType || "function" == objectDefinition.TableType || "piplinedtablefunction" == objectDefinition.TableType) // Standard and packaged constants are currently excluded due to possible conflicting function names.
        {
            // A null parameter list counts as no required parameters.
            if (null != objectDefinition.TableFunctionParameters && objectDefinition.TableFunctionParameters.Any(f => f.IsPresenceRequired || (f.IsPresenceRequired && null == f.DefaultValue)))
            {
                return true;
            }
        }

        return false;
    }
}
