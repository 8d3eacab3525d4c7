/*
 * Makes a fresh temporary configuration folder and points the configuration environment variable
 * at it, then builds one owner and one set of default execution options that every later call
 * shares. The data core and the environment helper are registered, a connection manager's SQL
 * engine parses a two-statement batch, and after the providers are registered two of them are
 * looked up by name. A failing check throws, so the first one that fails jumps to the catch, which
 * returns 1. The finally removes the folder on both paths.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

using Antlr4.Runtime.Tree;

using Draritix.Basics;
using Draritix.Data;
using Draritix.Data.Core;
using Draritix.Data.Providers.Dummy;
using Draritix.Data.Providers.PostgreSql;
using Draritix.Sql;

namespace Draritix.Net48Check;

/// <summary>
/// Runs the shared code's net48 build through two jobs, as a Windows Forms program would in process: a batch parses
/// through the SQL engine of a connection manager, and the data core's registration finds providers by name. Prints
/// each step; exit code 0 when all hold, 1 when one fails.
/// </summary>
public static class Program
{
    public static int Main()
    {
        string configurationFolder = Path.Combine(Path.GetTempPath(), "draritix-net48-check-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(configurationFolder);
        // Set before any registration or connection manager exists, so anything reading this
        // variable during them sees the new folder.
        Environment.SetEnvironmentVariable(EnvironmentVariableNames.ENVIRONMENT_VARIABLE_CONFIGURATION_FOLDER, configurationFolder);

        GlobalState owner = GlobalState.ForMethod(nameof(Program));
        ExecutionOptions executionOptions = ExecutionOptions.GetDefaultExecutionOptions(owner, null, null, true, nameof(Program));

        try
        {
            Draritix.Data.Core.DependencyInjection.Helpers.Register(owner, executionOptions);
            DependencyInjectionContainer.RegisterType<IEnvironmentHelper, EnvironmentHelper>(owner, executionOptions, nameof(Program));

            var connectionManager = new ConnectionManager(owner, executionOptions);

            IParseTree[] trees = connectionManager.SqlEngine.GetParseTrees(owner, executionOptions, "select dummy_string from dual where dummy_int32 = 25; select count(*) from weekdays@datadictionary");
            // Single throws unless the parse yields exactly one batch tree; its statement entries
            // count the parts split by ";", here 2.
            int statements = ((DraritixSQL.SqlBatchContext)trees.Single()).sqlOrPSqlStatement().Length;
            Check(statements == 2, $"the batch parses into {statements} statements");

            // Providers are registered only here, after the parse and before the two lookups by
            // name.
            Draritix.Data.Core.Providers.Providers.Register(owner, executionOptions, null, connectionManager, false, null);
            Check(connectionManager.InstantiateProvider(owner, executionOptions, "PostgreSql") is PostgreSqlProvider, "the provider PostgreSql is found by name");
            Check(connectionManager.InstantiateProvider(owner, executionOptions, "Dummy") is DummyProvider, "the provider Dummy is found by name");

            Console.WriteLine("net48 check passed on " + Environment.Version);
            return 0;
        }
        catch (Exception exception)
        {
            Console.Error.WriteLine("net48 check failed: " + exception);
            return 1;
        }
        finally
        {
            // Runs on success and failure alike; true deletes the folder with its contents.
            Directory.Delete(configurationFolder, true);
        }
    }

    /// <summary>
    /// Prints the result first, then throws, so Main stops at the first check that fails.
    /// </summary>
    private static void Check(bool holds, string what)
    {
        Console.WriteLine((holds ? "ok: " : "FAILED: ") + what);

        if (!holds)
        {
            throw new InvalidOperationException("not so: " + what);
        }
    }
}
