using Draritix.Basics;
using Draritix.Data;
using Draritix.Data.Core;
using System.Reflection;
using System.Reflection.Emit;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace Draritix.Tests.Data;

/// <summary>
/// Registers the helpers of the data layer as a program registers them at its start, with the configuration folder
/// (where the installation identifier is kept) forced to a folder of the test run.
/// </summary>
[TestClass]
public class DataLayerStart
{
    [AssemblyInitialize]
    public static void RegisterHelpers(TestContext context)
    {
        Environment.SetEnvironmentVariable(EnvironmentVariableNames.ENVIRONMENT_VARIABLE_CONFIGURATION_FOLDER, Directory.CreateTempSubdirectory("draritix-tests").FullName);

        GlobalState owner = GlobalState.ForMethod(nameof(DataLayerStart));
        ExecutionOptions executionOptions = ExecutionOptions.GetDefaultExecutionOptions(owner, null, null, true, nameof(DataLayerStart));

        Draritix.Data.Core.DependencyInjection.Helpers.Register(owner, executionOptions);
        DependencyInjectionContainer.RegisterType<IEnvironmentHelper, EnvironmentHelper>(owner, executionOptions, nameof(DataLayerStart));
        DependencyInjectionContainer.RegisterType<ITranslationsHelper, SharedTranslationsHelper>(owner, executionOptions, nameof(DataLayerStart), () => new SharedTranslationsHelper(owner, executionOptions));
    }

    /// <summary>
    /// A program names itself at its start by its assembly (the licence of its connection pool depends on it); the test
    /// host stands in for the Data Hub, the program that serves the providers here. Called by the test classes that open
    /// connection pools, not at the start of the run: as the Data Hub is not interactive, its calls to the maker's
    /// unreachable customer service retry longer.
    /// </summary>
    public static void NameTestHostAsDataHub(GlobalState owner, ExecutionOptions executionOptions)
    {
        if (!AssemblyInfo.IsInitialized)
        {
            AssemblyInfo.SetApplicationAssembly(owner, executionOptions, AssemblyBuilder.DefineDynamicAssembly(new AssemblyName("Draritix.Producer.Data.Hub"), AssemblyBuilderAccess.Run));
        }
    }
}
