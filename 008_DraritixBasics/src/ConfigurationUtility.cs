/*
 * Builds the application's layered configuration and traces which sources fed it. GetConfiguration
 * resolves the environment name, cached for the process behind a double-checked lock, and the
 * configuration folder. It then stacks the base and environment JSON files, environment variables,
 * command-line arguments and secret files, optionally adds product defaults, builds, traces each
 * provider and may write a sample settings file. TraceConfiguration can be run on any
 * configuration later and logs its providers, masking chained and environment values through
 * SecurityUtility. A FileNotFoundException while building becomes a ValidationException; any other
 * failure is rethrown with environment, file and folder attached to its Data.
 */
using System;
using System.IO;

using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Configuration.EnvironmentVariables;
using Microsoft.Extensions.Configuration.Json;


namespace Draritix.Basics;


/// <summary>
/// Helper for application configuration.
/// </summary>
public class ConfigurationUtility
{
  /// <summary>
  /// Shows info about the configuration.
  /// In particular, providers, paths and files are important.
  /// </summary>
  /// <remarks>
  /// Based on https://stackoverflow.com/a/44847126
  /// </remarks>
  /// <param name="owner">Owning global state.</param>
  /// <param name="executionOptions">Options of the execution.</param>
  /// <param name="configuration">Configuration to trace.</param>
  public static void TraceConfiguration(
    GlobalState                                             owner,
    ExecutionOptions                                        executionOptions,
    Microsoft.Extensions.Configuration.IConfiguration configuration)
  {
    // A configuration that is not a root, such as a single section, has no provider list, so
    // nothing is traced for it.
    if (configuration is Microsoft.Extensions.Configuration.IConfigurationRoot root)
    {
      foreach (Microsoft.Extensions.Configuration.IConfigurationProvider provider in root.Providers)
      {
        if (provider is JsonConfigurationProvider jsonConfigurationProvider)
        {
          string optionality = jsonConfigurationProvider.Source.Optional ? "optional" : "required";
          string change      = jsonConfigurationProvider.Source.ReloadOnChange ? "reload on change" : "do not reload on change";

          DraritixTrace.WriteLine(
            owner,
            executionOptions,
            $"Loaded {optionality} JSON file ({change}): {jsonConfigurationProvider.Source.Path}",
            enumMessageCode: "itgencuy007");

        }
        else if (provider is
                 Microsoft.Extensions.Configuration.ChainedConfigurationProvider
                   chainedConfigurationProvider)
        {
          // Only the top-level children of the chained configuration are listed; nested keys below
          // them are not walked.
          foreach (Microsoft.Extensions.Configuration.IConfigurationSection section in
                   chainedConfigurationProvider.Configuration.GetChildren())
          {
            // The value goes through the masking helper together with the section path, so the
            // decision whether to hide it can depend on the setting's name.
            DraritixTrace.WriteLine(
              owner,
              executionOptions,
              "Loaded chained configuration: " + section.Key + " = " +
              SecurityUtility.MaskSecretSettingValue(owner, executionOptions, section.Path, section.Value),
              enumMessageCode: "itgencuy008");
          }
        }
        else if (provider is EnvironmentVariablesConfigurationProvider environmentVariablesConfigurationProvider)
        {
          // Empty earlier keys and a null parent path ask for top-level key segments only; a
          // hierarchical key yields just its first segment, which has no value of its own and is
          // skipped by TryGet.
          foreach ( string childKey in environmentVariablesConfigurationProvider.GetChildKeys(Array.Empty<string>(), null))
          {
            if (environmentVariablesConfigurationProvider.TryGet(childKey, out string? value))
            {
              DraritixTrace.WriteLine(
                owner,
                executionOptions,
                "Loaded environment variable configuration: " + childKey + " = " +
                SecurityUtility.MaskSecretSettingValue(owner, executionOptions, childKey, value),
                enumMessageCode: "itgencuy009");
            }
          }
        }
        else
        {
          // Providers without a dedicated branch, such as the command-line one, are described only
          // by their ToString text, without values.
          DraritixTrace.WriteLine(
            owner,
            executionOptions,
            provider.ToString(),
            enumMessageCode: "itgencuy010");
        }
      }
    }
  }

  /// <summary>
  /// Set only after environmentName has been assigned, inside the lock in GetEnvironmentName; once
  /// true, the name is never looked up again in this process.
  /// </summary>
  private static       bool   environmentNameResolved = false;
  private static       string environmentName         = string.Empty;
  /// <summary>
  /// Guards the one-time resolution so concurrent first calls log and assign the environment name
  /// only once.
  /// </summary>
  private static       object environmentNameLock     = new();

  /// <summary>
  /// Gets the current configuration folder.
  /// </summary>
  /// <param name="owner">Owning global state.</param>
  /// <param name="executionOptions">Options of the execution.</param>
  public static string GetConfigurationFolder(GlobalState owner, ExecutionOptions executionOptions)
  {
    // Once the environment helper is resolved it alone decides the folder; the steps below only
    // apply before that.
    if (Helpers.EnvironmentIsResolved)
    {
      return Helpers.Environment.GetConfigurationFolder(owner, executionOptions);
    }

    // A forced folder takes precedence; null or empty means none is forced and the default below
    // is used.
    string configurationFolder = BaseEnvironmentHelper.GetForcedConfigurationFolder(owner, executionOptions);

    if (string.IsNullOrEmpty(configurationFolder))
    {
      // The default is the fixed configuration subfolder under the user's profile directory.
      configurationFolder = Path.Combine(
        FileBasicUtility.GetUserProfileDirectory(owner, executionOptions),
        BaseEnvironmentHelper.GetDraritixConfigurationSubfolder(owner, executionOptions));
    }

    // Variables are expanded in the forced and default folder alike.
    configurationFolder = BaseEnvironmentHelper.ExpandVariables(owner, executionOptions, configurationFolder);

    return configurationFolder;
  }

  /// <summary>
  /// Gets an instance of the current configuration.
  /// </summary>
  /// <param name="owner">Owning global state.</param>
  /// <param name="executionOptions">Options of the execution.</param>
  /// <param name="args">Application arguments.</param>
  /// <param name="sampleRootType">Optional; type of the product's settings root - the one the application splits the unified configuration into.</param>
  /// <param name="sampleSectionName">Optional; name of the product's own section, in all caps.</param>
  /// <param name="sampleProductName">Optional; name of the file appsettings-sample-[productname].json to write next to the configuration.</param>
  public static IConfigurationRoot GetConfiguration(
    GlobalState        owner,
    ExecutionOptions   executionOptions,
    string[]           args,
    Type?              sampleRootType  = null,
    string?            sampleSectionName = null,
    string?            sampleProductName = null)
  {
    // For example, the name Production leads to the file name appsettings.Production.json below.
    string environmentName = GetEnvironmentName(owner, executionOptions);

    string configurationFolder = GetConfigurationFolder(owner, executionOptions);

    // Yields the name as present in the folder when the file exists there, else the given name
    // unchanged.
    string appsettingsFile = FirstFileName(
      owner,
      executionOptions,
      configurationFolder,
      "appsettings.json");

    string appsettingsMyEnvironmentFile = FirstFileName(
      owner,
      executionOptions,
      configurationFolder,
      "appsettings." + environmentName + ".json");

    try
    {
      DraritixTrace.WriteLine(
        owner,
        executionOptions,
        $"Searching for {appsettingsMyEnvironmentFile} and regular appsettings.json in {configurationFolder}.",
        enumMessageCode: "itgencuy001");

      // Only an unset variable falls back to /run/secrets; a variable set to an empty string is
      // kept as it is.
      string secretsFolder = Environment.GetEnvironmentVariable("DRARITIX_SECRETS_FOLDER") ?? "/run/secrets";

      // Order sets precedence, later wins: appsettings.json, then the environment file, then
      // environment variables, then the command line, then secret files. Both JSON files are optional, so their absence
      // is no error.
      IConfigurationBuilder configurationBuilder =
        ConfigurationSources.AddDraritixSecretFiles(
          new ConfigurationBuilder()
            .SetBasePath(configurationFolder)
            .AddJsonFile(appsettingsFile, optional: true, reloadOnChange: true)
            .AddJsonFile(appsettingsMyEnvironmentFile, optional: true, reloadOnChange: true)
            .AddEnvironmentVariables()
            .AddCommandLine(args ?? Array.Empty<string>()),
          secretsFolder);

      // Defaults are added only when both the settings root type and the section name are given.
      if (sampleRootType != null && sampleSectionName != null)
      {
        ConfigurationSources.AddDraritixDefaults(configurationBuilder, sampleRootType, sampleSectionName);
      }

      // Reading the sources happens here, so a FileNotFoundException from a source lands in the
      // first catch below.
      IConfigurationRoot configuration = configurationBuilder.Build();

      // Only when neither file exists is the informational message written; one existing file is
      // enough to skip it.
      if (!File.Exists(Path.Combine(configurationFolder, appsettingsFile)) &&
          !File.Exists(Path.Combine(configurationFolder, appsettingsMyEnvironmentFile)))
      {
        // The settings then still come from the environment variables, the secrets
        // folder and the defaults - a missing app setting file is not an error.

        DraritixTrace.WriteLine(
          owner,
          executionOptions,
          $"No application configuration file in {configurationFolder}; the settings come from the environment, the secrets folder '{secretsFolder}' and the defaults.",
          "itgencsq009",
          LoggingLevel.Info);
      }

      // Unlike TraceConfiguration, this trace shows no setting values at all: JSON providers are
      // reported with their flags and path, every other provider by its ToString text.
      foreach (IConfigurationProvider provider in configuration.Providers)
      {
        if (provider is JsonConfigurationProvider jsonConfigurationProvider)
        {
          string optionality = jsonConfigurationProvider.Source.Optional ? "optional" : "required";
          string change      = jsonConfigurationProvider.Source.ReloadOnChange ? "reload on change" : "do not reload on change";

          DraritixTrace.WriteLine(
            owner,
            executionOptions,
            $"Loaded {optionality} JSON file ({change}): {jsonConfigurationProvider.Source.Path}",
            enumMessageCode: "itgencuy005");
        }
        else
        {
          DraritixTrace.WriteLine(
            owner,
            executionOptions,
            provider.ToString(),
            enumMessageCode: "itgencuy006");
        }
      }

      // Writing a sample needs all three optional arguments; with a missing product name the
      // configuration is returned without one.
      if (sampleRootType != null && sampleSectionName != null && sampleProductName != null)
      {
        ConfigurationSampleWriter.EnsureWritten(owner, executionOptions, configuration, sampleRootType, sampleSectionName, sampleProductName);
      }

      return configuration;
    }
    catch (FileNotFoundException ex2)
    {
      // Here no built configuration exists, so the sample writer gets the folder and the two file
      // paths that were searched instead.
      if (sampleRootType != null && sampleSectionName != null && sampleProductName != null)
      {
        string[] searchedFiles = new[]
                                 {
                                   Path.Combine(configurationFolder, appsettingsFile),
                                   Path.Combine(configurationFolder, appsettingsMyEnvironmentFile)
                                 };

        ConfigurationSampleWriter.EnsureWritten(owner, executionOptions, configurationFolder, searchedFiles, sampleRootType, sampleSectionName, sampleProductName);
      }

      // The original exception stays available as the inner exception; message code and hint tell
      // the user which file is missing.
      ValidationException vex = new ValidationException(owner, executionOptions, "itgencuy002",
        $"The application configuration file in '{configurationFolder}', '{appsettingsMyEnvironmentFile}' or 'appsettings.json', cannot be read.",
        "Follow the instructions on https://forums.vendor.example/t/appsettings-production-json/4754 to create this file.",
        innerException: ex2);
      // The environment, file name and folder are attached so the cause can be traced from the
      // exception alone.
      vex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-config-get-environment", environmentName);
      vex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-config-get-file", appsettingsMyEnvironmentFile);
      vex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-config-get-folder", configurationFolder);
      throw vex;
    }
    catch (Exception ex)
    {
      // No more file not found.

      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-config-get-environment", environmentName);
      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-config-get-file", appsettingsMyEnvironmentFile);
      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-config-get-folder", configurationFolder);

      // A bare throw keeps the original exception type and stack trace; only its Data has been
      // extended.
      throw;
    }
  }

  /// <summary>
  /// The name of the file in the folder as found there when it exists; otherwise the given name.
  /// </summary>
  private static string FirstFileName(
    GlobalState      owner,
    ExecutionOptions executionOptions,
    string           folder,
    string           firstFileName)
  {
    // Without a folder there is nothing to look in, so the given name is used as is.
    if (string.IsNullOrEmpty(folder))
    {
      return firstFileName;
    }

    // Null when no matching file exists in the folder.
    string? path = FileBasicUtility.GetUniqueFileWhenExists(owner, executionOptions, Path.Combine(folder, firstFileName), true);

    return path != null ? Path.GetFileName(path) : firstFileName;
  }

  /// <summary>
  /// Determines the name of the environment of the current computer.
  /// </summary>
  /// <param name="owner">Owning global state.</param>
  /// <param name="executionOptions">Options of the execution.</param>
  public static string GetEnvironmentName(GlobalState owner, ExecutionOptions executionOptions)
  {
    // The first check skips the lock once the name is known; the second, inside the lock, stops a
    // thread that waited from resolving and logging again.
    if (environmentNameResolved == false)
    {
      lock (environmentNameLock)
      {
        if (environmentNameResolved == false)
        {
          // Only ASPNETCORE_ENVIRONMENT is consulted, and only on the first call; later changes to
          // it are not picked up.
          string? environment = Environment.GetEnvironmentVariable("ASPNETCORE_ENVIRONMENT");

          if (string.IsNullOrEmpty(environment))
          {
            DraritixTrace.WriteLine(owner, executionOptions, "Set environment '" + environment + "' for non-debugging environment.", enumMessageCode: "itgencuy013");
            // Unset and empty are treated alike and give Production.
            environmentName = "Production";
          }
          else
          {
            DraritixTrace.WriteLine(owner, executionOptions, "Set environment '" + environment + "' from environment variable 'ASPNETCORE_ENVIRONMENT'.", enumMessageCode: "itgencuy011");
            environmentName = environment;
          }

          // Set last, after environmentName is assigned, so later calls return the cached name.
          environmentNameResolved = true;
        }
      }
    }

    return environmentName;
  }
}
