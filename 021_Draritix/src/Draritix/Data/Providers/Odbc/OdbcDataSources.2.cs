/*
 * Finds the ODBC data sources set up in the Windows registry and turns each one into an
 * OdbcDataSource with a connection string, a display name and a description. GetOdbcDataSources
 * runs DiscoverAll once. DiscoverAll scans each registry view with DiscoverRegistryView, which
 * passes the machine and user ODBC.INI keys to DiscoverOdbcIniKey. DiscoverOdbcIniKey builds the
 * items and calls GetDriverInfo to read driver details from ODBCINST.INI. The two result lists are
 * instance state shared by these methods, so DiscoverAll must create them before the view scans
 * append to them. A failure on one DSN is caught, tagged with context and collected, so the other
 * DSNs are still returned.
 */
namespace Draritix.Data.Providers.Odbc;

using System.Diagnostics;
using System.Text;
using Basics;

public class OdbcDataSources
{
  /// <summary>
  /// Read once per process from an environment variable and converted with DataUtility.IsTrue. When
  /// false, DiscoverOdbcIniKey skips the connection string length check entirely.
  /// </summary>
  private static readonly bool isConnectionStringLengthValidated = DataUtility.IsTrue(null, null, BaseEnvironmentHelper.GetMostAccurateValueOfEnvironmentVariable(null, null, "INVIPC_ODBC_VALIDATION_UNICODECONNECTIONSTRING"), flag1binaryValueUndefined: false);
  /// <summary>
  /// The largest connection string length allowed when the length check is on. A string of 1025
  /// characters makes that DSN fail with a collected ValidationException.
  /// </summary>
  private const int    MaxConnectionStringLength = 1024;
  /// <summary>
  /// Null until the first discovery and filled in by DiscoverRegistryView. A null value is what
  /// tells GetOdbcDataSources that discovery has not run yet.
  /// </summary>
  private       List<OdbcDataSource>? odbcDataSources;
  /// <summary>
  /// Per-DSN failures gathered during discovery, filled in alongside odbcDataSources.
  /// </summary>
  private       List<Exception>? discoveryExceptions;
  /// <summary>
  /// Guards the one-time computation of fullyQualifiedHostName, so concurrent callers build it only
  /// once.
  /// </summary>
  private readonly object hostNameLock = new object();
  /// <summary>
  /// The manager is kept and checked before each user-facing error message. When it is present, the
  /// message text comes from the translation table; otherwise an English fallback is used.
  /// </summary>
  public OdbcDataSources([JetBrains.Annotations.NotNull] IProviderManager manager)
  {
    Manager = manager;
  }

  /// <summary>
  /// Only used as a switch between the translated and the English fallback error messages.
  /// </summary>
  [JetBrains.Annotations.NotNull]
  private IProviderManager Manager { get; set; }
  
  /// <summary>
  /// Creates fresh result lists and, on Windows only, scans the 64-bit view (when the OS is 64-bit)
  /// and the 32-bit view. On any other OS both lists stay empty.
  /// </summary>
  private void DiscoverAll(GlobalState owner, ExecutionOptions executionOptions)
  {
    // The lists must exist before DiscoverRegistryView runs, because it appends to them with
    // null-forgiving access. They are also assigned before any scan, so a later call returns
    // whatever was gathered even if an earlier scan threw.
    odbcDataSources = new List<OdbcDataSource>();
    discoveryExceptions = new List<Exception>();

    // The registry APIs used below are Windows-only, so the platform check keeps other systems
    // from touching them.
    if (OperatingSystem.IsWindows())
    {
      Dictionary<string, Microsoft.Win32.RegistryView> registryViews = new();
      // The 64-bit view exists only on a 64-bit OS. On a 32-bit OS only the 32-bit view is added,
      // and every DSN found there ends up marked as 32-bit.
      if (Environment.Is64BitOperatingSystem)
      {
        registryViews.AddSafe(owner, executionOptions, "64-bit", Microsoft.Win32.RegistryView.Registry64);
      }

      // The 32-bit view is always scanned on Windows. On a 64-bit OS this picks up the DSNs
      // registered through WOW64 redirection.
      registryViews.AddSafe(owner, executionOptions, "32-bit", Microsoft.Win32.RegistryView.Registry32);

      foreach (KeyValuePair<string, Microsoft.Win32.RegistryView> kvp in registryViews)
      {
        try
        {
          DraritixTrace.WriteLine(owner, executionOptions, $"Run discovery on {kvp.Key} registry.", "itgenode022");
          DiscoverRegistryView(owner, executionOptions, kvp.Value);
        }
        catch (Exception ex)
        {
          // An exception that escapes a whole view scan is tagged with the view label ("64-bit" or
          // "32-bit") and rethrown. Such a failure aborts discovery instead of being collected.
          ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odbc-registry-name", kvp.Key, false);
          throw;
        }
      }       
    }
  }
  
  #region GetOdbcDataSources
  /// <summary>
  ///   Retrieves configured ODBC DSNs.
  /// </summary>
  /// <param name="owner">Owner of the handle. Used for tracing.</param>
  /// <param name="executionOptions">Options for execution.</param>
  /// <returns>Result.</returns>
  public KeyValuePair<List<OdbcDataSource>, List<Exception>> GetOdbcDataSources([JetBrains.Annotations.NotNull] GlobalState owner, [JetBrains.Annotations.NotNull] ExecutionOptions executionOptions)
  {
    // Discovery runs lazily on the first call only. Later calls return the same list instances, so
    // changes in the registry are not seen afterwards.
    if (odbcDataSources == null)
    {
      DiscoverAll(owner, executionOptions);
    }

    // The key holds the discovered sources and the value holds the per-DSN exceptions. Both are
    // non-null here, because DiscoverAll assigns them before doing anything else.
    return new KeyValuePair<List<OdbcDataSource>, List<Exception>>(odbcDataSources!, discoveryExceptions!);
  }

  /// <summary>
  /// Scans one registry view. It first needs HKLM\Software\ODBC\ODBCINST.INI to exist in that view;
  /// without it, nothing is scanned. It then looks for Software\ODBC\ODBC.INI under both the local
  /// machine and the current user hives. Missing keys on the user or machine side are only traced.
  /// Results are appended to the shared instance lists.
  /// </summary>
  [System.Reflection.Obfuscation(Feature = "renaming", Exclude = true)]
  private void DiscoverRegistryView([JetBrains.Annotations.NotNull] GlobalState owner, [JetBrains.Annotations.NotNull] ExecutionOptions executionOptions, Microsoft.Win32.RegistryView registryView)
  {
    // Opening the base key with an explicit view gives 32-bit or 64-bit registry contents
    // regardless of the bitness of the running process.
    using (Microsoft.Win32.RegistryKey localMachineKey = Microsoft.Win32.RegistryKey.OpenBaseKey(Microsoft.Win32.RegistryHive.LocalMachine, registryView))
    {
      using (Microsoft.Win32.RegistryKey? softwareKey = localMachineKey.OpenSubKey("Software"))
      {
        if (softwareKey != null)
        {
          using (Microsoft.Win32.RegistryKey? odbcKey = softwareKey.OpenSubKey("ODBC"))
          {
            if (odbcKey != null)
            {
              // Serves as a gate only: when the installed-drivers key is absent in this view, no
              // DSNs from that view are examined.
              using (Microsoft.Win32.RegistryKey? odbcInstalledDriversKey = odbcKey.OpenSubKey("ODBCINST.INI"))
              {
                if (odbcInstalledDriversKey != null)
                {
                  // Machine DSNs are scanned first, then user DSNs, so in each view the machine
                  // entries come before the user entries in the result list.
                  foreach(Microsoft.Win32.RegistryHive hive in
                    new []{Microsoft.Win32.RegistryHive.LocalMachine, Microsoft.Win32.RegistryHive.CurrentUser})
                  {
                    using (Microsoft.Win32.RegistryKey localViewKey = Microsoft.Win32.RegistryKey.OpenBaseKey(hive, registryView))
                    {
                      using (Microsoft.Win32.RegistryKey? softwareViewKey = localViewKey.OpenSubKey("Software"))
                      {
                        if (softwareViewKey != null)
                        {
                          DraritixTrace.WriteLine(owner, executionOptions, StringifyFormat.FormatSafe("ODBC discovery below software registry key {0}", softwareViewKey.Name), "itgenode023");
                          using (Microsoft.Win32.RegistryKey? odbcViewKey = softwareViewKey.OpenSubKey("ODBC"))
                          {
                            if (odbcViewKey != null)
                            {
                              using (Microsoft.Win32.RegistryKey? odbcIniKey = odbcViewKey.OpenSubKey("ODBC.INI"))
                              {
                                if (odbcIniKey != null)
                                {
                                  // Per-DSN errors come back in auxResult.Value rather than as
                                  // thrown exceptions. A throw reaching here comes from key access
                                  // itself and ends the whole view.
                                  KeyValuePair<List<OdbcDataSource>, List<Exception>> auxResult = DiscoverOdbcIniKey(owner, executionOptions, hive, odbcIniKey, registryView);

                                  // Appending needs the lists created by DiscoverAll; calling this
                                  // method on its own before discovery would hit null lists.
                                  odbcDataSources!.AddRange(auxResult.Key);
                                  discoveryExceptions!.AddRange(auxResult.Value);
                                }
                                else
                                {
                                  DraritixTrace.WriteLine(owner, executionOptions, StringifyFormat.FormatSafe("Registry key {0} has no sub key 'ODBC.INI'.", odbcViewKey.Name), "itgenode024");
                                }
                              }
                            }
                            else
                            {
                              DraritixTrace.WriteLine(owner, executionOptions, StringifyFormat.FormatSafe("Registry key {0} has no subkey 'ODBC'.", softwareViewKey.Name), "itgenode025");
                            }
                          }
                        }
                        else
                        {
                          DraritixTrace.WriteLine(owner, executionOptions, StringifyFormat.FormatSafe("Registry key {0} has no subkey 'Software'.", localViewKey.Name), "itgenode026");
                        }
                      }
                    }
                  }
                }
              }
            }
          }
        }
      }
    } 
  }

  /// <summary>
  /// Builds one OdbcDataSource per value name under "ODBC Data Sources". Each such value holds the
  /// driver name, and a subkey of the same name holds the DSN settings. Any exception for a DSN is
  /// tagged with the values read so far and collected instead of thrown. A DSN is added only when
  /// its settings key and its driver info are found.
  /// </summary>
  private KeyValuePair<List<OdbcDataSource>, List<Exception>> DiscoverOdbcIniKey([JetBrains.Annotations.NotNull] GlobalState owner, [JetBrains.Annotations.NotNull] ExecutionOptions executionOptions, Microsoft.Win32.RegistryHive hive, [JetBrains.Annotations.NotNull] Microsoft.Win32.RegistryKey odbcIniKey, Microsoft.Win32.RegistryView registryView)
  {
    List<OdbcDataSource> dataSources = new List<OdbcDataSource>();
    List<Exception>      exceptions  = new List<Exception>();

    string? hostUser;
    
    // The owner suffix shown in connection names depends on the hive. A machine DSN gets " @
    // host", while a user DSN gets the logon code plus " @ host".
    if (hive == Microsoft.Win32.RegistryHive.LocalMachine)
    {
      hostUser = $" @ {this.FullyQualifiedHostName}";
    }
    else
    {
      hostUser = DeviceInfoUtility.GetUserLogonCodeWithDomainWhenAccessible(owner, executionOptions);
      // The host is appended only when the logon text does not already contain it, which avoids
      // naming the host twice.
      if (!hostUser.Contains(this.FullyQualifiedHostName))
      {
        hostUser = $"{hostUser} @ {this.FullyQualifiedHostName}";
      }
    }

    using (Microsoft.Win32.RegistryKey? odbcDsnRegistryKey = odbcIniKey.OpenSubKey("ODBC Data Sources"))
    {
      if (odbcDsnRegistryKey != null)
      {
        // Value names are DSN names, and the value data is the driver name. The unnamed default
        // value comes back as an empty name and is skipped by the check below.
        foreach (string dsnName in odbcDsnRegistryKey.GetValueNames())
        {
          string? driverName = null;
          string? lastUser = null;
          string? currentSettingName = null;
          string? settingValue = null;
          string? description = null;

          // The try wraps the whole DSN, so a broken setting, a missing file or an overlong string
          // drops only this DSN.
          try
          {
            if (!string.IsNullOrEmpty(dsnName))
            {
              OdbcDataSource item = new OdbcDataSource();

              // Reads the driver name that the DSN list maps this DSN to. It is used later both as
              // the ODBCINST.INI subkey and as the Driver keyword.
              driverName = GetRegistryValueAsString(owner, executionOptions, odbcDsnRegistryKey, dsnName, "driver-name");
              item.RegistryView = registryView;
              item.DriverName   = driverName;
              item.DsnName      = dsnName;

              // Without a driver name the DSN is only traced and skipped, with no exception
              // recorded.
              if (!string.IsNullOrEmpty(item.DriverName))
              {
                // The settings subkey has the DSN's name. When it is missing, the DSN is silently
                // skipped.
                using (Microsoft.Win32.RegistryKey? dsnNameKey = odbcIniKey.OpenSubKey(dsnName))
                {
                  if (dsnNameKey != null)
                  {
                    DraritixTrace.WriteLine(owner, executionOptions, StringifyFormat.FormatSafe("Retrieve ODBC DSN definitions from '{0}'.", dsnNameKey.Name), "itgenode027");

                    // item.ConnectionName is still unset at this point; it is assigned later in
                    // this method. The driver is looked up in the same registry view the DSN came
                    // from.
                    item.Driver = GetDriverInfo(owner, executionOptions, item.DriverName, registryView, item.ConnectionName, dsnName);

                    // A null driver means its ODBCINST.INI entry was not found, and the DSN is
                    // left out without an error. Lookup failures that throw are caught below and
                    // collected instead.
                    if (item.Driver != null)
                    {
                      // On a 64-bit OS the bitness follows the view: a driver found through the
                      // 32-bit view needs WOW64 mapping and is marked 32-bit.
                      if (Environment.Is64BitOperatingSystem)
                      {
                        if (item.Driver.IsWow64MappingRequired)
                        {
                          item.Is32Bit = true;
                        }
                        else
                        {
                          item.Is32Bit = false;
                        }
                      }
                      else
                      {
                        // On a 32-bit OS every DSN is 32-bit.
                        item.Is32Bit = true;
                      }
                      
                      // ODBC rules are turned on for the builder, which affects how keys and
                      // values are quoted in the resulting string.
                      var odbcConnectionStringBuilder = new System.Data.Common.DbConnectionStringBuilder(true);
                      // Driver goes in first, taken from the DSN list rather than from the
                      // settings subkey. The subkey's own Driver value is skipped below.
                      odbcConnectionStringBuilder.Add("Driver", item.DriverName);

                      foreach (string settingName in dsnNameKey.GetValueNames())
                      {
                        if (!string.IsNullOrEmpty(settingName))
                        {
                          // LastUser is recorded on the item but is not written into the
                          // connection string.
                          if (settingName.Equals("LastUser"))
                          {
                            lastUser       = GetRegistryValueAsString(owner, executionOptions, dsnNameKey, settingName, "last-user");
                            item.LastUser = lastUser;
                          }
                          // These options are non-existing or not removed when modified using the Microsoft ODBC 
                          // Administrator.
                          else if (settingName.Equals("Description") ||
                                   settingName.Equals("Driver") ||
                                   settingName.Equals("TranslationDLL") ||
                                   settingName.Equals("TranslationName") ||
                                   settingName.Equals("TranslationOption")
                            )
                          {
                            // skip this setting name.
                          }
                          else
                          {
                            // The name and value are kept in outer variables so the outer catch
                            // can report the setting that was being processed.
                            currentSettingName = settingName;
                            settingValue = GetRegistryValueAsString(owner, executionOptions, dsnNameKey, settingName, "setting-value-" + settingName);
                            try
                            {
                              // A setting the builder rejects is tagged with its name and value
                              // and rethrown. The outer catch then adds the DSN details and
                              // collects it.
                              odbcConnectionStringBuilder.Add(settingName, settingValue);
                            }
                            catch(Exception ex)
                            {
                              ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exception-over-web-provider-name", "Odbc", false);
                              ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odbc-connection-option-name", settingName, false);
                              ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odbc-connection-option-value", settingValue, false);
                              throw;
                            }
                            
                            // DBQ is checked only after it has already been added to the builder.
                            if (settingName.Equals("DBQ"))
                            {
                              // A missing DBQ file counts as an error only for drivers whose
                              // FileUsage is non-zero. With FileUsage 0 the path is not checked.
                              if (item.Driver.FileUsage != 0 &&
                                  !FileBasicUtility.CheckFileExists(owner, executionOptions, settingValue))
                              {
                                var message = Manager != null
                                  ? Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_odbc_file_missing_par2")
                                  : "Can not discover ODBC DSN '{0}'. It uses a file '{1}' that does not exist.";

                                throw new ValidationException(
                                  owner,
                                  executionOptions,
                                  "itgenode001",
                                  StringifyFormat.FormatSafe(message, dsnName, settingValue));
                              }
                            }
                          }
                        }
                      }

                      // The string contains Driver followed by the remaining settings in registry
                      // enumeration order.
                      item.OdbcConnectionString        = odbcConnectionStringBuilder.ConnectionString;

                      // Example: with the check enabled, a 1,200-character string exceeds 1,024.
                      // The exception carries the full string in its data and is collected for
                      // this DSN.
                      if (isConnectionStringLengthValidated && item.OdbcConnectionString.Length > MaxConnectionStringLength)
                      {
                        var message = Manager != null
                          ? Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_odbc_string_too_long_par1")
                          : "ODBC connection string exceeds {0:N0} characters in size, which is beyond the limits in the ODBC specification.";
                        
                        var ex = new ValidationException(
                          owner,
                          executionOptions,
                          "itgenods001",
                          StringifyFormat.FormatSafe(message, MaxConnectionStringLength));
                        
                        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odbc-connection-string", item.OdbcConnectionString, false);
                        throw ex;
                      }

                      // Description is read straight from the settings key, even though it was
                      // left out of the connection string above.
                      description = GetRegistryValueAsString(owner, executionOptions, dsnNameKey, "Description", "description");
                      item.DsnDescription = description;
                      
                      // Only 32-bit DSNs get a bitness marker in their display name; 64-bit ones
                      // get none.
                      string? auxDsnUsageSuffixDescription = item.Is32Bit
                        ? " (32-bit)"
                        : null;
                      
                      item.ConnectionName = StringifyFormat.FormatSafe("{0}{1} {2}", dsnName, auxDsnUsageSuffixDescription, hostUser);

                      // The description is made of optional parts in a fixed order: warning, DSN
                      // description, version, SQL level, company, extensions, API level and driver
                      // DLL. Each part is added with AppendSeparated and a ", " separator.
                      var connectionDescription = new StringBuilder(160);

                      if (item.Is32Bit)
                      {
                        connectionDescription
                          .Append("*** Warning, can raise issues when started from a 64-bit process");
                      }

                      if (!string.IsNullOrEmpty(item.DsnDescription))
                      {
                        connectionDescription
                          .AppendSeparated(item.DsnDescription, ", ");
                      }

                      if (!string.IsNullOrEmpty(item.Driver.DsnDllDriverVersion))
                      {
                        // "Version" is capitalized only when it opens the description, so the text
                        // reads naturally in either position.
                        if (connectionDescription.Length == 0)
                        {
                          connectionDescription
                            .AppendSeparated("Version ", ", ");
                        }
                        else
                        {
                          connectionDescription
                            .AppendSeparated("version ", ", ");
                        }
                        
                        // The version number follows its label directly, with no separator, for
                        // example "Sales data, version 4.0.1".
                        connectionDescription
                          .AppendFormat("{0}", item.Driver.DsnDllDriverVersion);
                      }

                      if (!string.IsNullOrEmpty(item.Driver.SqlLevelDescription))
                      {
                        connectionDescription
                          .AppendSeparated(item.Driver.SqlLevelDescription, ", ");
                      }

                      if (!string.IsNullOrEmpty(item.Driver.DsnDllDriverCompany))
                      {
                        connectionDescription
                          .AppendSeparated(item.Driver.DsnDllDriverCompany, ", ");
                      }

                      // The extensions are joined with plain commas inside one part. For example,
                      // ["*.mdb", "*.accdb"] becomes "*.mdb,*.accdb".
                      if (item.Driver.FileExtensions != null && item.Driver.FileExtensions.Length > 0)
                      {
                        connectionDescription
                          .AppendSeparated(
                            StringifyFormat.JoinNull(",", item.Driver.FileExtensions),
                            ", ");
                      }

                      if (!string.IsNullOrEmpty(item.Driver.ApiLevelDescription))
                      {
                        connectionDescription
                          .AppendSeparated(item.Driver.ApiLevelDescription, ", ");
                      }

                      if (!string.IsNullOrEmpty(item.Driver.DsnDllDriver))
                      {
                        connectionDescription
                          .AppendSeparated(item.Driver.DsnDllDriver, ", ");
                      }

                      item.ConnectionDescription = connectionDescription.ToString();

                      // Only DSNs that reached this point, with the driver found and all checks
                      // passed, appear in the results.
                      dataSources.Add(item);
                    }

                    continue;
                  }
                }
              }
              else
              {
                DraritixTrace.WriteLine(owner, executionOptions, "Could not find driver name for ODBC DSN '" + dsnName + "'.", "itgenode028");
              }
            }
          }
          catch(Exception e1)
          {
            // Tags the exception with everything read so far for this DSN; values that were never
            // reached stay null. This lets a collected failure be traced back to its DSN and
            // setting.
            e1.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odbc-discover-driver-name", driverName, false);
            e1.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odbc-discover-last-user", lastUser, false);
            e1.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odbc-discover-setting-name", currentSettingName, false);
            e1.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odbc-discover-setting-value", settingValue, false);
            e1.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odbc-discover-description", description, false);
            e1.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odbc-discover-dsn-name", dsnName, false);
            
            // Collected rather than rethrown, so the loop goes on with the next DSN.
            exceptions.Add(e1);
          }
        }
      }
      else
      {
        // A hive without the "ODBC Data Sources" subkey yields two empty lists and only a trace
        // line.
        DraritixTrace.WriteLine(owner, executionOptions, StringifyFormat.FormatSafe("Registry key {0} has no sub key 'ODBC Data Sources'.", odbcIniKey.Name), "itgenode029");
      }
      
      // Returned lists are fresh per call, and the caller appends them to the shared results.
      return new KeyValuePair<List<OdbcDataSource>, List<Exception>>(dataSources, exceptions);
    }
  }

  /// <summary>
  /// Reads one registry value and converts it with DataUtility.ConvertToString. The context string
  /// is attached to any failure so the caller's purpose for the read can be seen.
  /// </summary>
  private static string GetRegistryValueAsString(GlobalState owner, ExecutionOptions executionOptions, Microsoft.Win32.RegistryKey registryKey, string valueName, string context)
  {
    object? value = null;

    try
    {
      // GetValue returns null for a value that does not exist. What that null converts to is up to
      // DataUtility.ConvertToString.
      value = registryKey.GetValue(valueName);
      return DataUtility.ConvertToString(owner, executionOptions, value);
    }
    catch(Exception ex)
    {
      // The value's runtime type name is recorded only when the read itself succeeded and the
      // conversion then failed.
      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odbc-registry-context", context, false);
      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odbc-registry-key-value-type", value?.GetType().Name, false);
      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odbc-registry-key", registryKey?.Name, false);

      // The value name is also recorded as the exception's natural key, but only when it is
      // non-empty.
      if (!string.IsNullOrEmpty(valueName))
      {
        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odbc-registry-object-name", valueName, false);
        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exception-natural-key", valueName, false);
      }

      throw;
    }
  }
  #endregion GetOdbcDataSources

  #region GetDriverInfo
  /// <summary>
  ///   Retrieves the driver information based on a driver name.
  /// </summary>
  /// <param name="owner">Owner of the handle. Used for tracing.</param>
  /// <param name="executionOptions">Options for execution.</param>
  /// <param name="driverName">Name of the driver.</param>
  /// <param name="registryView">Registry view to search.</param>
  /// <param name="itemConnectionName">Name of the connection.</param>
  /// <param name="dsnName">Name of the ODBC DSN.</param>
  /// <returns>Driver information.</returns>
  public DriverInfo GetDriverInfo(
    [JetBrains.Annotations.NotNull] GlobalState owner,
    [JetBrains.Annotations.NotNull] ExecutionOptions executionOptions,
    string driverName,
    Microsoft.Win32.RegistryView registryView, string itemConnectionName, string dsnName)
  {
    // Looks up HKLM\Software\ODBC\ODBCINST.INI\<driverName> in the given view and returns null
    // when any key on that path is missing. When the driver key exists, it reads the DLL path and
    // the levels, and derives the API and SQL level descriptions and the WOW64 flag. It then
    // checks that the DLL file exists and reads its version info. A failure is tagged with the
    // driver, connection and DSN names and rethrown.
    try
    {
      // Returned only after all fields are set and the DLL file has been found. No partly filled
      // result escapes.
      var result = new DriverInfo();

      using (Microsoft.Win32.RegistryKey localMachineKey = Microsoft.Win32.RegistryKey.OpenBaseKey(Microsoft.Win32.RegistryHive.LocalMachine, registryView))
      {
        if (localMachineKey != null)
        {
          using (Microsoft.Win32.RegistryKey softwareKey = localMachineKey.OpenSubKey("Software"))
          {
            if (softwareKey != null)
            {
              using (Microsoft.Win32.RegistryKey odbcKey = softwareKey.OpenSubKey("ODBC"))
              {
                if (odbcKey != null)
                {
                  using (Microsoft.Win32.RegistryKey driversRegistry = odbcKey.OpenSubKey("ODBCINST.INI"))
                  {
                    if (driversRegistry != null)
                    {
                      DraritixTrace.WriteLine(owner, executionOptions, StringifyFormat.FormatSafe("Found ODBC DSN '{0}' with driver '{1}' listed in registry key '{2}'.", dsnName, driverName, "odbcDataSourcesKey.Name"), "itgenode030");

                      // The subkey named after the driver holds that driver's installation
                      // settings.
                      using (Microsoft.Win32.RegistryKey odbcIniKey = driversRegistry.OpenSubKey(driverName))
                      {
                        if (odbcIniKey != null)
                        {
                          string dllDriver      = null;
                          string versionSupport = null;
                          string fileExt        = null;
                          try
                          {
                            // The three string reads are kept in outer variables so the inner
                            // catch can report which of them had been read.
                            dllDriver      = GetRegistryValueAsString(owner, executionOptions, odbcIniKey, "Driver", "dll-driver");
                            versionSupport = GetRegistryValueAsString(owner, executionOptions, odbcIniKey, "DriverODBCVer", "version-supported");
                            fileExt        = GetRegistryValueAsString(owner, executionOptions, odbcIniKey, "FileExtns", "file-extensions");
                            result.DsnDllDriver    = dllDriver;
                            // A missing or non-convertible level value is treated as 0. For
                            // FileUsage, 0 also turns off the DBQ file check in
                            // DiscoverOdbcIniKey.
                            result.ApiLevel        = DataUtility.ConvertToShort(owner, executionOptions, odbcIniKey.GetValue("APILevel")) ?? 0;
                            result.SqlLevel        = DataUtility.ConvertToShort(owner, executionOptions, odbcIniKey.GetValue("SQLLevel")) ?? 0;
                            result.FileUsage       = DataUtility.ConvertToShort(owner, executionOptions, odbcIniKey.GetValue("FileUsage")) ?? 0;
                            result.VersionSupported = versionSupport;
                            var auxFileExtensions = fileExt;
                            // A null or empty FileExtns value gives null rather than an empty
                            // array, which the description code checks for.
                            result.FileExtensions = !string.IsNullOrEmpty(auxFileExtensions) ? auxFileExtensions.Split(',') : null;

                            string auxApiLevelDescription;
                            // Levels 0 to 3 get fixed texts. Any other value, for example 5, gives
                            // "Unknown ODBC level conformance 5."
                            switch (result.ApiLevel)
                            {
                              case 0:
                                auxApiLevelDescription = "No ODBC level conformance";
                                break;
                              case 1:
                                auxApiLevelDescription = "ODBC level 1 supported";
                                break;
                              case 2:
                                auxApiLevelDescription = "ODBC level 2 supported";
                                break;
                              case 3:
                                auxApiLevelDescription = "ODBC level 3 supported";
                                break;
                              default:
                                auxApiLevelDescription = StringifyFormat.FormatSafe("Unknown ODBC level conformance {0}.", result.ApiLevel);
                                break;
                            }

                            result.ApiLevelDescription = auxApiLevelDescription;

                            string auxSqlLevelDescription;
                            // This maps the SQL level the same way: 0 to 3 get fixed texts and
                            // other values get an "Unknown" text with the number.
                            switch (result.SqlLevel)
                            {
                              case 0:
                                auxSqlLevelDescription = "SQL-92 Entry";
                                break;
                              case 1:
                                auxSqlLevelDescription = "FIPS127-2 Transitional";
                                break;
                              case 2:
                                auxSqlLevelDescription = "SQL-92 Intermediate";
                                break;
                              case 3:
                                auxSqlLevelDescription = "SQL-92 Full";
                                break;
                              default:
                                auxSqlLevelDescription = StringifyFormat.FormatSafe("Unknown SQL level conformance {0}.", result.SqlLevel);
                                break;
                            }

                            result.SqlLevelDescription = auxSqlLevelDescription;
                            
                            // On a 32-bit OS IsWow64MappingRequired is left at its default, so the
                            // DLL path is not rewritten.
                            if (Environment.Is64BitOperatingSystem)
                            {
                              // Drivers found through the 32-bit view of a 64-bit OS need WOW64
                              // mapping; this flag later marks their DSNs as 32-bit.
                              if(registryView.Equals(Microsoft.Win32.RegistryView.Registry32))
                              {
                                DraritixTrace.WriteLine(owner, executionOptions, "Driver requires 64-bit WoW mapping.", "itgenode031");
                                result.IsWow64MappingRequired = true;
                              }
                              else if(registryView.Equals(Microsoft.Win32.RegistryView.Registry64))
                              {
                                DraritixTrace.WriteLine(owner, executionOptions, "Driver requires no 64-bit WoW mapping.", "itgenode032");
                                result.IsWow64MappingRequired = false;
                              }
                              else           
                              {
                                // Reached only for a view other than 32-bit or 64-bit, such as
                                // RegistryView.Default.
                                var message = Manager != null
                                  ? Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_odbc_unknown_type_registry")
                                  : "Unknown type of ODBC registry view.";

                                throw new ValidationException(
                                  owner,
                                  executionOptions,
                                  "itgenode002",
                                  message
                                  );
                              }
                            }
                            else
                            {
                              DraritixTrace.WriteLine(owner, executionOptions, "Driver requires no differentiation 32/64 bit.", "itgenode033");
                            }

                            // The registry stores system-directory paths for 32-bit drivers too.
                            // The path is rewritten before the file check so the check looks at
                            // the WOW64 location.
                            if (result.IsWow64MappingRequired)
                            {
                              result.DsnDllDriver =
                                AlternateConnectionFile(result.DsnDllDriver);
                            }

                            // A missing DLL is an error, and DiscoverOdbcIniKey collects it
                            // against the DSN. The message includes the connection name passed in,
                            // which may still be unset at this point.
                            if (!FileBasicUtility.CheckFileExists(owner, executionOptions, result.DsnDllDriver))
                            {
                              DraritixTrace.WriteLine(owner, executionOptions, "The DLL '" + result.DsnDllDriver + "' is missing.", "itgenode034");

                              var message = Manager != null
                                ? Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_odbc_dll_missing_par3")
                                : "Can not discover connection '{0}'. Your ODBC configuration is corrupt. The DLL file '{1}' for the ODBC DSN '{2}' does not exist. To use this specific connection, you need to fix your ODBC configuration first and test it using the Microsoft ODBC Administrator. Then re-run discovery.";

                              throw new ValidationException(
                                owner,
                                executionOptions,
                                "itgenode003",
                                StringifyFormat.FormatSafe(
                                  message, 
                                  itemConnectionName, result.DsnDllDriver, dsnName));
                            }

                            // The version info is read only after the existence check, from the
                            // path that may have been remapped.
                            result.DsnDllDriverVersionInfo = FileVersionInfo.GetVersionInfo(result.DsnDllDriver);

                            DraritixTrace.WriteLine(owner, executionOptions, "The DSN DLL driver version is " + result.DsnDllDriverVersionInfo + ".", "itgenode035");
                            
                            return result;
                          }
                          catch(Exception ex)
                          {
                            // The inner catch adds the raw registry strings read so far. The outer
                            // catch then adds the names and rethrows again.
                            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odbc-get-driver-info-dll-driver", dllDriver, false);
                            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odbc-get-driver-info-version-supported", versionSupport, false);
                            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odbc-get-driver-info-file-extensions", fileExt, false);

                            throw;
                          }
                        }
                        else
                        {
                          DraritixTrace.WriteLine(owner, executionOptions, StringifyFormat.FormatSafe("Found no definitions for the ODBC DSN in {0}\\{1}.", "odbcIniKey.Name", dsnName), "itgenode036");
                          // Returns null when the driver named by the DSN is not installed in this
                          // view. The caller then skips the DSN without recording an error.
                          return null;
                        }
                      }
                    }
                    else
                    {
                      DraritixTrace.WriteLine(owner, executionOptions, StringifyFormat.FormatSafe("Driver key not found for ODBC DSN in '{0}\\{1}'.", "odbcIniKey.Name", dsnName), "itgenode037");
                      return null;
                    }
                  }
                }
                else
                {
                  return null;
                }
              }
            }
            else
            {
              return null;
            }
          }
        }
        else
        {
          return null;
        }
      }
    }
    catch(Exception exception1)
    {
      // Every exception leaving this method carries the driver, connection and DSN names; errors
      // from the inner block carry the driver details as well.
      exception1.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odbc-get-driver-info-driver-name", driverName, false);
      exception1.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odbc-get-driver-info-connection-name", itemConnectionName, false);
      exception1.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odbc-get-driver-info-dsn-name", dsnName, false);

      throw;
    }
  }

  #endregion GetDriverInfo

  /// <summary>
  ///   Validates the requested driver.
  /// </summary>
  /// <param name="driver">Driver to validate.</param>
  public void ValidateOdbcDriver(string driver)
  {
  }

  #region Host Properties

  /// <summary>
  /// Cached lowercase host name, built on first use by FullyQualifiedHostName.
  /// </summary>
  private string? fullyQualifiedHostName;

  /// <summary>
  /// Built once and then reused. For example, host "PC1" with domain "corp.local" gives
  /// "pc1.corp.local".
  /// </summary>
  [JetBrains.Annotations.NotNull]
  private string? FullyQualifiedHostName
  {
    get
    {
      // The check outside the lock avoids locking once the name is known; the second check inside
      // stops two threads from both building it.
      if (string.IsNullOrEmpty(fullyQualifiedHostName))
      {
        lock (hostNameLock)
        {
          if (string.IsNullOrEmpty(fullyQualifiedHostName))
          {
            // The domain comes from the machine's IP global properties and may be empty.
            string domainName = System.Net.NetworkInformation.IPGlobalProperties.GetIPGlobalProperties().DomainName;
            string hostName   = System.Net.Dns.GetHostName()!;

            // A host name that already contains the domain is used as it is. An empty domain also
            // counts as contained, so the result is just the lowercased host name with no trailing
            // dot.
            if (!hostName.Contains(domainName))
              fullyQualifiedHostName = $"{hostName}.{domainName}".ToLower();
            else
              fullyQualifiedHostName = $"{hostName}".ToLower();
          }
        }
      }

      return fullyQualifiedHostName;
    }
  }

  #endregion Host Properties

  #region AlternateConnectionFile

  /// <summary>
  /// Rewrites a driver DLL path under the system directory to the same relative path under the
  /// WOW64 directory. Every other path is returned unchanged.
  /// </summary>
  private string AlternateConnectionFile(string actualConnectionFile)
  {
    // Null or empty input is returned as it is, so the file check in GetDriverInfo is the one that
    // reports it.
    if (string.IsNullOrEmpty(actualConnectionFile))
    {
      return actualConnectionFile;
    }
    
    // Example: with system directory "C:\Windows\system32", the path "C:\WINDOWS\System32\drv.dll"
    // matches, because the prefix comparison ignores case.
    if (actualConnectionFile.StartsWith(
          Environment.SystemDirectory,
          StringComparison.OrdinalIgnoreCase)
       )
    {
      // When no WOW64 directory is available, the original path is kept.
      string? auxWow64Directory = BaseSystemHelper.Wow64Path;

      if (!string.IsNullOrEmpty(auxWow64Directory))
      {
        // Only the prefix is swapped. The remainder, for example "\drv.dll", is appended to the
        // WOW64 directory.
        actualConnectionFile =
          auxWow64Directory +
          actualConnectionFile.Substring(Environment.SystemDirectory.Length);
      }
    }

    return actualConnectionFile;
  }
  #endregion AlternateConnectionFile

}
