using Draritix.Basics;
using Draritix.Data;
using Draritix.Data.Core;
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
}
