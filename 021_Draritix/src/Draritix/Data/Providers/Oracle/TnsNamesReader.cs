using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Draritix.Basics;
using Draritix.Data.Providers.Discovery;

namespace Draritix.Data.Providers.Oracle;

/// <summary>
/// Reads the aliases of the Oracle Net configuration (tnsnames.ora) of the workstation.
/// </summary>
public sealed class TnsNamesReader : WorkstationDefinitionReaderBase
{
    /// <summary>
    /// Constructor; <paramref name="probePaths"/> replaces the default places of tnsnames.ora.
    /// </summary>
    public TnsNamesReader(IEnumerable<string>? probePaths = null)
        : base(probePaths)
    {
    }

    /// <inheritdoc />
    public override string ToolName => "Oracle Net";

    /// <summary>
    /// tnsnames.ora in the folder TNS_ADMIN names, else in network/admin of ORACLE_HOME.
    /// </summary>
    protected override IEnumerable<string> GetDefaultProbePaths(GlobalState owner, ExecutionOptions executionOptions)
    {
        var tnsAdmin = Environment.GetEnvironmentVariable("TNS_ADMIN");
        var oracleHome = Environment.GetEnvironmentVariable("ORACLE_HOME");

        return new[]
            {
                string.IsNullOrEmpty(tnsAdmin) ? null : Path.Combine(tnsAdmin, "tnsnames.ora"),
                string.IsNullOrEmpty(oracleHome) ? null : Path.Combine(oracleHome, "network", "admin", "tnsnames.ora"),
            }
            .Where(path => path != null)
            .Distinct();
    }

    /// <inheritdoc />
    protected override IEnumerable<WorkstationDefinition> ReadFile(GlobalState owner, ExecutionOptions executionOptions, string fileNamePath)
        => TnsNamesParser.Read(File.ReadAllText(fileNamePath), fileNamePath);
}
