/*
 * Lists the ODBC data source names defined in the Windows registry and turns each one into a
 * record with a connection string, a display name and a description. GetOdbcDataSources runs
 * discovery once, on its first call, and caches the data-source list and the exception list in
 * instance fields. Discovery walks the 64-bit registry view on 64-bit systems, then the 32-bit
 * view. Within each view it reads Software\ODBC\ODBC.INI under the local-machine hive and then
 * under the current-user hive. For each DSN, GetDriverInfo reads the driver's details from
 * ODBCINST.INI in the same view. A failure for one DSN is tagged with context and collected, so
 * discovery carries on with the other DSNs.
 */
using Draritix.Basics;
using Draritix.Data.Providers.Metadata;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Net;
using System.Net.NetworkInformation;
using System.Text;
using Environment = System.Environment;

namespace Draritix.Data.Providers.Odbc;

/// <summary>
/// Discovery of ODBC DSNs.
/// </summary>
public class OdbcDataSources
{
  /// <summary>
  /// Documents as per https://learn.microsoft.com/en-us/sql/odbc/reference/syntax/sqldriverconnect-function?view=sql-server-ver16:
  ///   buffer length. The maximum length of the out_connection_string buffer, in characters.
  /// Hence exceeding 1024 characters might result in a truncated connection string. 
  /// </summary>
  private static readonly bool OdbcConnectionStringLengthShouldBeMax1023Characters;

  /// <summary>
  /// Maximum length of an ODBC connection string.
  /// </summary>
  private const int OdbcConnectionStringMaxLength = 1024;

  /// <summary>
  /// The discovered ODBC data sources.
  /// </summary>
  private List<OdbcDataSource>? odbcDataSourceList = null;

  /// <summary>
  /// Exceptions detected during previous discovery.
  /// </summary>
  private List<Exception>? exceptions = null;
  /// <summary>
  /// Backing store for the dm property; within this class only the constructor assigns it.
  /// </summary>
  private IProviderManager? _providerManager;
  /// <summary>
  /// Cached lower-case host name, filled on the first read of the hostname property and reused for
  /// every later display name built by this instance.
  /// </summary>
  private string? _hostName;

  /// <summary>
  /// Only whether this is null matters here. When it is set, the texts for a missing DBQ file or an
  /// overlong connection string come from the translation table; otherwise inline English templates
  /// are used.
  /// </summary>
  private IProviderManager? dm
  {
    get
    {
      return _providerManager;
    }

    set
    {
      _providerManager = value;
    }
  }

  /// <summary>
  /// Guards the one-time computation of _hostName, so that concurrent first reads resolve the host
  /// and domain names only once.
  /// </summary>
  private readonly object _hostNameLock = new();

  /// <summary>
  /// Initializes an instance of <see cref="OdbcDataSources"/>.
  /// </summary>
  public OdbcDataSources(IProviderManager? manager)
  {
    // May be null; discovery still works and falls back to the inline message templates.
    this.dm = manager;
  }

  /// <summary>
  /// Discovers the ODBC data sources, combined with corresponding exceptions experienced while discovering.
  /// </summary>
  /// <param name="owner">Object instancevariables and resources are attached to.</param>
  /// <param name="executionOptions">Execution primitives.</param>
  [MemberNotNull(nameof(odbcDataSourceList), nameof(exceptions))]
  private void PrepareOdbcDataSources(GlobalState owner, ExecutionOptions executionOptions)
  {
    List<OdbcDataSource> discoveredDataSources = new();
    List<Exception> discoveryExceptions = new();

    // The fields are assigned before discovery runs, so from here on GetOdbcDataSources treats
    // discovery as done. If the loop below throws, later calls return whatever was collected up to
    // that point instead of running discovery again.
    odbcDataSourceList = discoveredDataSources;
    exceptions = discoveryExceptions;

    // On other platforms the method ends here, leaving both cached lists empty.
    if (OsPlatformUtility.IsWindows())
    {
      Dictionary<string, RegistryView> registryViews = new();

      // A 64-bit system gets the 64-bit view first, so its DSNs come before those of the 32-bit
      // view in the result; a 32-bit system scans only the 32-bit view.
      if (System.Environment.Is64BitOperatingSystem)
      {
        registryViews.AddSafe(owner, executionOptions, "64-bit", RegistryView.Registry64);
      }

      registryViews.AddSafe(owner, executionOptions, "32-bit", RegistryView.Registry32);

      foreach (var view in registryViews)
      {
        try
        {
          // The key of each entry is the label used in traces and in the exception tag below.
          DraritixTrace.WriteLine(owner, executionOptions, $"Run discovery on {view.Key} registry.", "itgenode022");

          DiscoverRegistryView(owner, executionOptions, view.Value, discoveredDataSources, discoveryExceptions);
        }
        catch (Exception exception)
        {
          // Errors reaching this point come from outside the per-DSN handling, such as opening
          // keys or resolving the user or host name. They are tagged with the view label ("64-bit"
          // or "32-bit") and rethrown, so no later view is scanned.
          exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odbc-registry-name", view.Key);
          throw;
        }
      }
    }
  }

  /// <summary>
  /// Retrieves discovered ODBC data sources.
  /// </summary>
  /// <param name="owner">Object instance variables and resources are attached to.</param>
  /// <param name="executionOptions">Execution primitives.</param>
  /// <returns>Discovered ODBC data sources and discovery exceptions.</returns>
  public KeyValuePair<List<OdbcDataSource>, List<Exception>> GetOdbcDataSources(GlobalState owner, ExecutionOptions executionOptions)
  {
    // Discovery is lazy and runs only once, because PrepareOdbcDataSources sets both fields
    // together. After the first call, the cached list instances themselves are handed out, not
    // copies.
    if (odbcDataSourceList == null || exceptions == null)
    {
      PrepareOdbcDataSources(owner, executionOptions);
    }

    // Key holds the discovered data sources and Value holds the exceptions collected per DSN.
    return new KeyValuePair<List<OdbcDataSource>, List<Exception>>(this.odbcDataSourceList, this.exceptions);
  }

  /// <summary>
  /// Discover ODBC data sources for a registry view.
  /// </summary>
  /// <param name="owner">Object instance variables and resources are attached to.</param>
  /// <param name="executionOptions">Execution primitives.</param>
  /// <param name="registryView"><see cref="RegistryView.Registry32"/> or <see cref="RegistryView.Registry64"/>.</param>
  /// <param name="discoveredDataSources">Data sources already discovered.</param>
  /// <param name="discoveryExceptions">Exceptions experienced while discovering ODBC data sources.</param>
  private void DiscoverRegistryView(GlobalState owner, ExecutionOptions executionOptions, RegistryView registryView, List<OdbcDataSource> discoveredDataSources, List<Exception> discoveryExceptions)
  {
    using RegistryKey hklm = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, registryView);

    using RegistryKey? regHklmSofware = hklm.OpenSubKey("Software");

    // The machine-wide ODBCINST.INI key of this view is opened only as a presence check. If
    // Software, ODBC or ODBCINST.INI is missing, the view yields no data sources and writes no
    // trace.
    if (regHklmSofware != null)
    {
      using RegistryKey? regHklmOdbc = regHklmSofware.OpenSubKey("ODBC");

      if (regHklmOdbc != null)
      {
        using RegistryKey? regHklmOdbcinstIni = regHklmOdbc.OpenSubKey("ODBCINST.INI");

        if (regHklmOdbcinstIni != null)
        {
          // Discover for all users, across local machine as well as current user.
          foreach (RegistryHive hive in new[] { RegistryHive.LocalMachine, RegistryHive.CurrentUser })
          {
            using RegistryKey localMachineBase = RegistryKey.OpenBaseKey(hive, registryView);

            using RegistryKey? regLocalMachineSofware = localMachineBase.OpenSubKey("Software");

            // Each hive is opened with the same registry view as the outer key, so local machine
            // and current user are both read through the view being scanned.
            if (regLocalMachineSofware != null)
            {
#pragma warning disable CA1416 // Validate platform compatibility
              DraritixTrace.WriteLine(owner, executionOptions, $"ODBC discovery below software registry key {regLocalMachineSofware.Name}", "itgenode023");

              using RegistryKey? regLocalMachineOdbc = regLocalMachineSofware.OpenSubKey("ODBC");

              if (regLocalMachineOdbc != null)
              {
                using RegistryKey? regLocalMachineSofwareOdbcOdbc = regLocalMachineOdbc.OpenSubKey("ODBC.INI");

                if (regLocalMachineSofwareOdbcOdbc != null)
                { 
                  // Results are appended after anything gathered earlier. The final order is by
                  // view, then local machine before current user, then the order in which the
                  // registry returns the DSN names.
                  var discoveryResults = DiscoverOdbcDataSourcesForMachine(owner, executionOptions, hive, regLocalMachineSofwareOdbcOdbc, registryView);
                  discoveredDataSources.AddRange(discoveryResults.Key);
                  discoveryExceptions.AddRange(discoveryResults.Value);
                }
                else
                {
                  // A missing key only writes a trace; discovery moves on to the next hive.
                  DraritixTrace.WriteLine(owner, executionOptions, $"Registry key {regLocalMachineOdbc.Name} has no sub key 'ODBC.INI'.", "itgenode024");
                }
              }
              else
              {
                DraritixTrace.WriteLine(owner, executionOptions, $"Registry key {regLocalMachineSofware.Name} has no subkey 'ODBC'.", "itgenode025");
              }
#pragma warning restore CA1416 // Validate platform compatibility
            }
            else
            {
              // Reached when the hive has no Software key; the other hive is still scanned.
              DraritixTrace.WriteLine(owner, executionOptions, $"Registry key {localMachineBase.Name} has no subkey 'Software'.", "itgenode026");
            }
          }

        }
        // ODBCINST.INI
      }
    }
    // SOFTWARE
  }

  /// <summary>
  /// Discover locally defined ODBC data sources in a single machine.
  /// </summary>
  /// <param name="owner">Object instance variables and resources are attached to.</param>
  /// <param name="executionOptions">Execution primitives.</param>
  /// <param name="registryHive">Registry hive the data sources are defined in.</param>
  /// <param name="odbcSubKey">Registry key 'ODBC.INI' holding the data source definitions.</param>
  /// <param name="registryView">View on registry like 32 or 64 bit.</param>
  /// <returns>Discovered data sources and exceptions experienced while discovering data sources.</returns>
  private KeyValuePair<List<OdbcDataSource>, List<Exception>> DiscoverOdbcDataSourcesForMachine(GlobalState owner, ExecutionOptions executionOptions, RegistryHive registryHive, RegistryKey odbcSubKey, RegistryView registryView)
  {
    // Lists local to this call, returned to and merged by the caller; this local exceptions list
    // hides the instance field of the same name.
    List<OdbcDataSource> dataSources = new List<OdbcDataSource>();
    List<Exception> exceptions = new List<Exception>();

    string connectionNameSuffix;

    if (registryHive == RegistryHive.LocalMachine)
    {
      connectionNameSuffix = " @ " + this.hostname;
    }
    else
    {
      connectionNameSuffix = DeviceInfoUtility.GetUserLogonCodeWithDomainWhenAccessible(owner, executionOptions);

      if (!connectionNameSuffix.Contains(this.hostname))
      {
        connectionNameSuffix = connectionNameSuffix + " @ " + this.hostname;
      }
    }

    // https://learn.microsoft.com/en-us/sql/odbc/reference/odbc-registry-keys?view=sql-server-2016:
    //   Under HKEY_LOCAL_MACHINE or HKEY_CURRENT_USER\Software\ODBC\ODBC.INI.
    //     Named source-name, specifies the data source for a user data source.
    //     Use the Setup keyword to specify the setup DLL for the data source.
    using (RegistryKey? regOdbcDataSources = odbcSubKey.OpenSubKey("ODBC Data Sources"))
    {
      // Each value name under "ODBC Data Sources" is a DSN name, and the value's data is read as
      // the driver name. The DSN's own settings live in a sibling subkey named after the DSN.
      if (regOdbcDataSources != null)
      {
        foreach (string odbcDsnName in regOdbcDataSources.GetValueNames())
        {
          // Safe access.
          string? odbcDriverValueName = null;

          // These hold the values read for the current DSN only. They are declared inside the
          // loop, so the catch below never reports values left over from an earlier DSN.
          string? odbcLastUserValueName = null;
          string? odbcSettingName = null;
          string? odbcSettingValue = null;
          string? odbcDescriptionValueName = null;

          // Any exception for this DSN, including the validation failures thrown below, is caught
          // at the end of this try, tagged and collected, so one broken DSN does not stop the
          // others.
          try
          {  // https://www.ibm.com/aix/docs/support-infocenter/topic/sysmgt_ebi_ut/odbc_registry_setup.htm:
            //   The names of the databases are specified for the Data Source keyword.
            //   Only those databases in the ODBC Data Source keyword are listed on the Select ODBC Data Source dialog.

            if (!string.IsNullOrEmpty(odbcDsnName))
            {
              // Reached only for a non-empty value name; the key's unnamed default value is
              // skipped.
              OdbcDataSource item = new OdbcDataSource();

              // The last argument is only a context label that RetrieveString attaches to the
              // exception if reading fails.
              odbcDriverValueName = RetrieveString(owner, executionOptions, regOdbcDataSources, odbcDsnName, "driver-name");

              item.RegistryView = registryView;
              item.DriverName = odbcDriverValueName;
              item.DsnName = odbcDsnName;

              // A DSN with no driver name is reported only as a warning trace in the else branch
              // and is not collected as an exception.
              if (!string.IsNullOrEmpty(item.DriverName))
              {
                // If the DSN has no definition subkey, or GetDriverInfo returns null because the
                // driver is not registered in this view's ODBCINST.INI, the DSN is dropped here
                // without a trace or an exception.
                using (RegistryKey? regOdbcDataSourceDefinitions = odbcSubKey.OpenSubKey(odbcDsnName))
                {
                  if (regOdbcDataSourceDefinitions != null)
                  {
                    DraritixTrace.WriteLine(owner, executionOptions, $"Retrieve ODBC DSN definitions from '{regOdbcDataSourceDefinitions.Name}'.", "itgenode027");

                    // Driver lookup uses the same registry view as the DSN. GetDriverInfo can also
                    // throw, for example when the driver DLL is missing, and the per-DSN catch
                    // collects that exception.
                    item.Driver = this.GetDriverInfo(owner, executionOptions, item.DriverName, registryView, item.ConnectionName, odbcDsnName);

                    if (item.Driver != null)
                    {
                      // Is32Bit follows the view the driver came from. On a 64-bit system, a
                      // driver from the 32-bit view, for which GetDriverInfo sets
                      // IsWow64MappingRequired, marks the DSN as 32-bit; on a 32-bit system every
                      // DSN counts as 32-bit.
                      if (System.Environment.Is64BitOperatingSystem)
                      {
                        if (item.Driver.IsWow64MappingRequired)
                        {
                          // Mapped in 64-bit registry.
                          item.Is32Bit = true;
                        }
                        else
                        {
                          item.Is32Bit = false;
                        }
                      }
                      else
                      {
                        item.Is32Bit = true;
                      }

                      // Passing true selects ODBC quoting rules, so values that contain separators
                      // are wrapped in braces instead of quotes.
                      DbConnectionStringBuilder odbcStringBuilder = new DbConnectionStringBuilder(true);

                      // Driver goes in first, taken from the driver name. The DSN's own "Driver"
                      // value is excluded below, because adding the same key again would replace
                      // this entry.
                      odbcStringBuilder.Add("Driver", item.DriverName);

                      // *** BEGIN -- Retrieve ODBC driver connect string
                      foreach (string regDataSourceValueName in regOdbcDataSourceDefinitions.GetValueNames())
                      {   // Skip non-settings, like LastUser.
                        // Value names are compared with ordinal, case-sensitive Equals, so a name
                        // such as "description" in lower case is treated as an ordinary setting
                        // and added to the connection string.
                        if (!string.IsNullOrEmpty(regDataSourceValueName))
                        {
                          if (regDataSourceValueName.Equals("LastUser"))
                          {
                            // LastUser is stored on the item but kept out of the connection
                            // string.
                            odbcLastUserValueName = RetrieveString(owner, executionOptions, regOdbcDataSourceDefinitions, regDataSourceValueName, "last-user");
                            item.LastUser = odbcLastUserValueName;
                          }
                          else
                          {
                            // Exclude known settings not required in ODBC connection string.
                            if (
                                   regDataSourceValueName.Equals("Description") ||
                                   regDataSourceValueName.Equals("Driver") ||

                                // https://learn.microsoft.com/en-us/sql/odbc/reference/odbc-registry-keys?view=sql-server-2016#translationdll:
                                //   If this value name doesn’t exist, no translation DLL is loaded. 
                                //   For more information, see Using a Translator DLL.
                                   regDataSourceValueName.Equals("TranslationDLL") ||

                                // https://www.ibm.com/aix/docs/support-infocenter/topic/sysmgt_ebi_ut/odbc_registry_setup.htm:
                                // If the ODBC Translator keyword is not specified, NONE is used as its value by default.
                                // The translator does not have to be specified for any of the data source names.
                                   regDataSourceValueName.Equals("TranslationName") ||

                                // Translator is the name of the export character set.
                                   regDataSourceValueName.Equals("TranslationOption")
                               )
                            {
                              // Skip
                            }

                            else
                            {
                              odbcSettingName = regDataSourceValueName;
                              // A setting whose data reads as null is not added to the builder,
                              // but its name is still checked against DBQ below.
                              odbcSettingValue = RetrieveString(owner, executionOptions, regOdbcDataSourceDefinitions, regDataSourceValueName, "setting-value-" + regDataSourceValueName);

                              try
                              {
                                // 01S02: [Microsoft][ODBC Driver Manager] Option value changed

                                // https://learn.microsoft.com/en-us/sql/odbc/reference/odbc-registry-keys?view=sql-server-2016#attributes:
                                //   You can specify many attribute values by setting them in the Microsoft Access driver strings in the registry.
                                //   Placing an attribute in the registry sets the default value for the attribute. 
                                //   Not all ODBC drivers use these registry settings.
                                if (odbcSettingValue != null)
                                {
                                  // If the builder rejects the keyword or the value, the exception
                                  // is tagged with the provider and the setting and rethrown to
                                  // the per-DSN catch, which skips this DSN.
                                  odbcStringBuilder.Add(regDataSourceValueName, odbcSettingValue);
                                }
                              }
                              catch (Exception ex)
                              {
                                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exception-over-web-provider-name", "Odbc");
                                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odbc-connection-option-name", regDataSourceValueName);
                                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odbc-connection-option-value", odbcSettingValue);
                                throw;
                              }

                              // DBQ names a database file. For drivers whose FileUsage is
                              // non-zero, a DBQ that points at a missing file fails the DSN with a
                              // ValidationException.
                              if (odbcSettingName.Equals("DBQ"))
                              {
                                if (item.Driver.FileUsage != 0 &&
                                    odbcSettingValue != null &&
                                    !FileBasicUtility.CheckFileExists(owner, executionOptions, odbcSettingValue, false))
                                {
                                  string fileMissingMessage;

                                  // Both the translated template and the inline one take {0} as
                                  // the DSN name and {1} as the file path.
                                  if (this.dm != null)
                                  {
                                    fileMissingMessage = ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_odbc_file_missing_par2");
                                  }
                                  else
                                  {
                                    fileMissingMessage = "Can not discover ODBC DSN '{0}'. It uses a file '{1}' that does not exist.";
                                  }

                                  throw new ValidationException(owner, executionOptions, "itgenode001", fileMissingMessage.FormatSafe(odbcDsnName, odbcSettingValue));
                                }
                              }
                            }
                          }
                        }
                      }

#pragma warning disable CA1416 // Publication requires at least Windows 6.1, but property doesn't matter in discovery from EXE.
                      // Serialized once all settings are added, in the order Driver first and then
                      // the order of the registry values.
                      item.OdbcConnectionString = odbcStringBuilder.ConnectionString;
#pragma warning restore CA1416

                      // The check runs only when the static flag is set. When it applies, the full
                      // string is attached to the exception data, and the DSN is skipped through
                      // the per-DSN catch.
                      if (OdbcConnectionStringLengthShouldBeMax1023Characters &&
                          item.OdbcConnectionString.Length > OdbcConnectionStringMaxLength)
                      {
                        string message;

                        if (this.dm != null)
                        {
                          message = ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_odbc_string_too_long_par1");
                        }
                        else
                        {
                          // {0:N0} formats the limit with group separators, for example "1,024"
                          // under an English culture.
                          message = "ODBC connection string exceeds {0:N0} characters in size, which is beyond the limits in the ODBC specification.";
                        }

                        var ex = new ValidationException(owner, executionOptions, "itgenods001", message.FormatSafe(OdbcConnectionStringMaxLength));
                        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odbc-connection-string", item.OdbcConnectionString);

                        throw ex;
                      }
                      // *** E N D -- Retrieve ODBC driver connect string


                      odbcDescriptionValueName = RetrieveString(owner, executionOptions, regOdbcDataSourceDefinitions, "Description", "description");
                      // Description is read on its own here because it is excluded from the
                      // connection string.
                      item.DsnDescription = odbcDescriptionValueName;
                      string? connectionNamePrefix = item.Is32Bit ? " (32-bit)" : null;

                      item.ConnectionName = $"{odbcDsnName}{connectionNamePrefix} {connectionNameSuffix}";

                      // Parts are joined with ", " in a fixed order: the 32-bit warning, the DSN
                      // description, the driver version, the SQL level, the company, the file
                      // extensions, the API level and the DLL path. Example: a 64-bit DSN
                      // described as "Sales" with version 10.0 and SQL level 0 starts "Sales,
                      // version 10.0, SQL-92 Entry".
                      StringBuilder connectionDescription = new StringBuilder(160);

                      if (item.Is32Bit)
                      {
                        connectionDescription.Append("*** Warning, can raise issues when started from a 64-bit process");
                      }

                      if (!string.IsNullOrEmpty(item.DsnDescription))
                      {
                        connectionDescription.AppendSeparated(item.DsnDescription, ", ");
                      }

                      if (!string.IsNullOrEmpty(item.Driver.DsnDllDriverVersion))
                      {
                        // "Version" is capitalized only when it opens the text.
                        if (connectionDescription.Length == 0)
                        {
                          connectionDescription.AppendSeparated("Version ", ", ");
                        }
                        else
                        {
                          connectionDescription.AppendSeparated("version ", ", ");
                        }

                        // The version number follows "Version " directly, with no separator.
                        connectionDescription.AppendFormat("{0}", item.Driver.DsnDllDriverVersion);
                      }

                      if (!string.IsNullOrEmpty(item.Driver.SqlLevelDescription))
                      {
                        connectionDescription.AppendSeparated(item.Driver.SqlLevelDescription, ", ");
                      }

                      if (!string.IsNullOrEmpty(item.Driver.DsnDllDriverCompany))
                      {
                        connectionDescription.AppendSeparated(item.Driver.DsnDllDriverCompany, ", ");
                      }

                      if (item.Driver.FileExtensions != null && item.Driver.FileExtensions.Length > 0)
                      {
                        // Extensions are joined with a bare comma, so in the description they read
                        // as a single part.
                        connectionDescription.AppendSeparated(StringifyFormat.JoinNull(",", item.Driver.FileExtensions), ", ");
                      }

                      if (!string.IsNullOrEmpty(item.Driver.ApiLevelDescription))
                      {
                        connectionDescription.AppendSeparated(item.Driver.ApiLevelDescription, ", ");
                      }

                      if (!string.IsNullOrEmpty(item.Driver.DsnDllDriver))
                      {
                        connectionDescription.AppendSeparated(item.Driver.DsnDllDriver, ", ");
                      }

                      item.ConnectionDescription = connectionDescription.ToString();

                      // Only DSNs processed without an exception reach the list; any throw above
                      // skips this line.
                      dataSources.Add(item);
                    }
                  }
                }

              }
              else
              {
                DraritixTrace.WriteLine(owner, executionOptions, $"Could not find driver name for ODBC DSN '{odbcDsnName}'.", "itgenode028", LoggingLevel.Warning);
              }
            }
          }
          catch (Exception ex)
          {
            // Values not yet reached when the failure happened stay null in the exception data.
            // The setting name and value hold the last setting that was processed.
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odbc-discover-driver-name", odbcDriverValueName);
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odbc-discover-last-user", odbcLastUserValueName);
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odbc-discover-setting-name", odbcSettingName);
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odbc-discover-setting-value", odbcSettingValue);
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odbc-discover-description", odbcDescriptionValueName);
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odbc-discover-dsn-name", odbcDsnName);
            // The exception is collected and the loop continues with the next DSN name.
            exceptions.Add(ex);
          }
        }
      }
      else
      {
        // Without this key the method returns empty lists and only writes a trace.
        DraritixTrace.WriteLine(owner, executionOptions, $"Registry key {odbcSubKey.Name} has no sub key 'ODBC Data Sources'.", "itgenode029");
      }

      return new KeyValuePair<List<OdbcDataSource>, List<Exception>>(dataSources, exceptions);
    }
  }

  /// <summary>
  /// Safely retrieve a string from a registry key.
  /// </summary>
  /// <param name="owner">Owning object.</param>
  /// <param name="executionOptions">Execution primitives.</param>
  /// <param name="registryKey">Where to retrieve value.</param>
  /// <param name="valueName">Key to use.</param>
  /// <param name="context">Context in case of exceptions.</param>
  /// <returns>Retrieved string value.</returns>
  private static string? RetrieveString(GlobalState owner, ExecutionOptions executionOptions, RegistryKey registryKey, string valueName, string context)
  {
    // Declared outside the try so that the catch can report the type of the value read when
    // conversion fails; it stays null if GetValue itself threw.
    object? o = null;

    try
    {
      // A value name that does not exist yields null from GetValue rather than an exception.
      o = registryKey.GetValue(valueName);

      return DataBasicUtility.ConvertToString(owner, executionOptions, o);
    }
    catch (Exception ex)
    {
      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odbc-registry-context", context);
      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odbc-registry-key-value-type", o?.GetType().Name);
      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odbc-registry-key", registryKey?.Name);

      // Only a non-empty value name is recorded as object name and natural key.
      if (!string.IsNullOrEmpty(valueName))
      {
        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odbc-registry-object-name", valueName);
        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exception-natural-key", valueName);
      }

      // Rethrown unchanged, so callers add their own context on top of these tags.
      throw;
    }
  }

  /// <summary>
  /// Retrieve driver information from registry.
  /// </summary>
  /// <param name="owner">Object instance variables and resources are attached to.</param>
  /// <param name="executionOptions">Execution primitives.</param>
  /// <param name="driverName">Implementation defined driver name.</param>
  /// <param name="registryView">View on registry like 32 or 64 bit.</param>
  /// <param name="itemConnectionName">Description of the connection to display.</param>
  /// <param name="dsnName">DSN name to search for.</param>
  /// <returns>Discovered driver if existing or <c>null</c> otherwise.</returns>
  public DriverInfo? GetDriverInfo(
    GlobalState owner, ExecutionOptions executionOptions,
    string driverName,
    RegistryView registryView,
    string itemConnectionName,
    string dsnName
  )
  {
    // https://learn.microsoft.com/en-us/sql/odbc/reference/appendixes/ofilename-map-entries?view=sql-server-ver16

    try
    {
      // Created up front and filled from the driver's ODBCINST.INI key; it is returned only after
      // the DLL has been located and its version read.
      DriverInfo dsn = new DriverInfo();
      using RegistryKey hklm = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, registryView);

      // A missing Software, ODBC or ODBCINST.INI key gives null, and
      // DiscoverOdbcDataSourcesForMachine then drops the DSN.
      using (RegistryKey? regHklmSofware = hklm.OpenSubKey("Software"))
      {
        if (regHklmSofware != null)
        {
          using RegistryKey? regHklmSoftwareOdbc = regHklmSofware.OpenSubKey("ODBC");

          if (regHklmSoftwareOdbc != null)
          {
            using (RegistryKey? regHklmSoftwareOdbcOdbcinstIni = regHklmSoftwareOdbc.OpenSubKey("ODBCINST.INI"))
            {
              if (regHklmSoftwareOdbcOdbcinstIni != null)
              {
                DraritixTrace.WriteLine(owner, executionOptions, $"Search ODBC DSN '{dsnName}' with driver '{driverName}' listed in registry key '{regHklmSoftwareOdbcOdbcinstIni.Name}'.", "itgenode030");

                // The subkey is named after the driver name taken from the DSN list.
                using (RegistryKey? key = regHklmSoftwareOdbcOdbcinstIni.OpenSubKey(driverName))
                {
                  if (key != null)
                  {
                    string? driverDsnDllDriver = null;
                    string? driverVersionSupported = null;
                    string? driverFileExtensions = null;
#pragma warning disable CA1416 // Validate platform compatibility
                    try
                    {
                      driverDsnDllDriver = RetrieveString(owner, executionOptions, key, "Driver", "dll-driver");
                      driverVersionSupported = RetrieveString(owner, executionOptions, key, "DriverODBCVer", "version-supported");
                      driverFileExtensions = RetrieveString(owner, executionOptions, key, "FileExtns", "file-extensions");

                      dsn.DsnDllDriver = driverDsnDllDriver;

                      // Values that convert to null become 0, which maps to the first conformance
                      // text in the switches below.
                      dsn.ApiLevel = DataUtility.ConvertToShort(owner, executionOptions, key.GetValue("APILevel")).GetValueOrDefault(0);
                      dsn.SqlLevel = DataUtility.ConvertToShort(owner, executionOptions, key.GetValue("SQLLevel")).GetValueOrDefault(0);
                      dsn.FileUsage = DataUtility.ConvertToShort(owner, executionOptions, key.GetValue("FileUsage")).GetValueOrDefault(0);

                      dsn.VersionSupported = driverVersionSupported;

                      // Holds the FileExtns text, which is split on commas without trimming. For
                      // example "*.a,*.b" gives two entries, while an empty or missing value gives
                      // null.
                      string? driverVersionSupportedValue = driverFileExtensions;
                      dsn.FileExtensions = (!string.IsNullOrEmpty(driverVersionSupportedValue) ? driverVersionSupportedValue.Split(',') : null);
                      // API levels 0 to 3 map to fixed texts; any other value is reported as
                      // unknown together with its number.
                      switch (dsn.ApiLevel)
                      {
                        case 0: dsn.ApiLevelDescription = "No ODBC level conformance"; break;
                        case 1: dsn.ApiLevelDescription = "ODBC level 1 supported"; break;
                        case 2: dsn.ApiLevelDescription = "ODBC level 2 supported"; break;
                        case 3: dsn.ApiLevelDescription = "ODBC level 3 supported"; break;
                        default: dsn.ApiLevelDescription = $"Unknown ODBC level '{dsn.ApiLevel}' conformance."; break;
                      }
                      // SQL levels 0 to 3 map to fixed texts; any other value is reported as
                      // unknown together with its number.
                      switch (dsn.SqlLevel)
                      {
                        case 0: dsn.SqlLevelDescription = "SQL-92 Entry"; break;
                        case 1: dsn.SqlLevelDescription = "FIPS127-2 Transitional"; break;
                        case 2: dsn.SqlLevelDescription = "SQL-92 Intermediate"; break;
                        case 3: dsn.SqlLevelDescription = "SQL-92 Full"; break;
                        default: dsn.SqlLevelDescription = $"Unknown SQL level {dsn.SqlLevel} conformance."; break;
                      }

                      // On a 64-bit system the view decides WoW mapping: the 32-bit view means the
                      // driver needs it and the 64-bit view means it does not. Any other view
                      // fails with a ValidationException. On a 32-bit system the flag is not set
                      // here.
                      if (System.Environment.Is64BitOperatingSystem)
                      {
                        if (registryView.Equals(RegistryView.Registry32))
                        {
                          DraritixTrace.WriteLine(owner, executionOptions, "Driver requires 64-bit WoW mapping.", "itgenode031");
                          dsn.IsWow64MappingRequired = true;
                        }
                        else if (registryView.Equals(RegistryView.Registry64))
                        {
                          DraritixTrace.WriteLine(owner, executionOptions, "Driver requires no 64-bit WoW mapping.", "itgenode032");
                          dsn.IsWow64MappingRequired = false;
                        }
                        else
                        {
                          string message = ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_odbc_unknown_type_registry");
                          var ex = new ValidationException(owner, executionOptions, "itgenode002", message);

                          throw ex;
                        }
                      }
                      else
                      {
                        DraritixTrace.WriteLine(owner, executionOptions, "Driver requires no differentiation 32/64 bit.", "itgenode033");
                      }

                      // Only drivers that need mapping get their DLL path rewritten, so the
                      // existence check below looks at the path returned by
                      // MapAlternateDllDriverPath.
                      if (!string.IsNullOrEmpty(dsn.DsnDllDriver) && dsn.IsWow64MappingRequired)
                      {
                        string previousDriverDll = dsn.DsnDllDriver;

                        dsn.DsnDllDriver = MapAlternateDllDriverPath(owner, executionOptions, previousDriverDll);

                        DraritixTrace.WriteLine(owner, executionOptions, $"Mapped '{previousDriverDll}' using WoW64 to '{dsn.DsnDllDriver}'.", "itgenode046");
                      }

                      // An empty Driver value fails the lookup with a translated message that
                      // names the DSN.
                      if (string.IsNullOrEmpty(dsn.DsnDllDriver))
                      {
                        DraritixTrace.WriteLine(owner, executionOptions, "There is no DLL specified.", "itgenode045", LoggingLevel.Error);
                        string message = ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_odbc_dll_missing_par1").FormatSafe(dsnName);
                        var ex = new ValidationException(owner, executionOptions, "itgenode044", message);
                        throw ex;
                      }

                      // The check runs on the possibly remapped path; its message receives the
                      // connection name, the DLL path and the DSN name.
                      if (!FileBasicUtility.CheckFileExists(owner, executionOptions, dsn.DsnDllDriver, false))
                      {
                        DraritixTrace.WriteLine(owner, executionOptions, $"The DLL '{dsn.DsnDllDriver}' is missing.", "itgenode034", LoggingLevel.Error);
                        string message = ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_odbc_dll_missing_par3")
                          .FormatSafe(itemConnectionName, dsn.DsnDllDriver, dsnName);
                        var ex = new ValidationException(owner, executionOptions, "itgenode003", message);
                        throw ex;
                      }

                      // The version information is read from the DLL file itself, which the check
                      // above has found to exist.
                      dsn.DsnDllDriverVersionInfo = FileVersionInfo.GetVersionInfo(dsn.DsnDllDriver);
                      DraritixTrace.WriteLine(owner, executionOptions, $"The DSN DLL driver version is {dsn.DsnDllDriverVersionInfo}.", "itgenode035");

                      return dsn;
                    }
                    catch (Exception ex)
                    {
                      // Tags the raw registry texts and rethrows; the outer catch then adds the
                      // driver, connection and DSN names as well.
                      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odbc-get-driver-info-dll-driver", driverDsnDllDriver);
                      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odbc-get-driver-info-version-supported", driverVersionSupported);
                      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odbc-get-driver-info-file-extensions", driverFileExtensions);

                      throw;
                    }
#pragma warning restore CA1416
                  }
                  else
                  {
                    DraritixTrace.WriteLine(owner, executionOptions, $"Found no definitions for the ODBC DSN in {regHklmSoftwareOdbcOdbcinstIni.Name}\\{dsnName}.", "itgenode036", LoggingLevel.Warning);
                    // A driver that is not registered in this view yields null rather than an
                    // exception.
                    return null;
                  }
                }
              }
              else
              {
                DraritixTrace.WriteLine(owner, executionOptions, $"Driver key not found for ODBC DSN in '{regHklmSoftwareOdbc.Name}\\{dsnName}'.", "itgenode037", LoggingLevel.Warning);
                return null;
              }
            }
          }
          else
          {
            return null;
          }

        }
        else
        {
          return null;
        }
      }
    }
    catch (Exception ex)
    {
      // This catch also receives exceptions rethrown by the inner catch, so those end up carrying
      // both the registry texts and these names.
      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odbc-get-driver-info-driver-name", driverName);
      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odbc-get-driver-info-connection-name", itemConnectionName);
      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odbc-get-driver-info-dsn-name", dsnName);

      throw;
    }
  }

  public void ValidateOdbcDriver(string driver)
  {
  }

  /// <summary>
  /// Retrieves the domains-appended local computer names.
  /// https://stackoverflow.com/a/15682736/274677
  /// </summary>
  private string hostname
  {
    get
    {
      // Double-checked locking: the unlocked test avoids taking the lock once the name is cached,
      // and the second test inside the lock stops a waiting thread from computing it again.
      if (string.IsNullOrEmpty(_hostName))
      {
        lock (this._hostNameLock)
        {
          if (string.IsNullOrEmpty(_hostName))
          {
            string fqdnHostname;

            string su = IPGlobalProperties.GetIPGlobalProperties().DomainName;

            string hostname = Dns.GetHostName();

            // The domain is appended unless the host name already contains it, using an ordinal,
            // case-sensitive test. Example: "PC1" with domain "corp.lan" becomes "pc1.corp.lan",
            // and "PC1.corp.lan" stays "pc1.corp.lan". An empty domain is contained in any string,
            // so "PC1" simply becomes "pc1".
            if (!hostname.Contains(su))
            {
              fqdnHostname = hostname + "." + su;
              _hostName = fqdnHostname.ToLower();
            }
            else
            {
              _hostName = hostname.ToLower();
            }
          }
        }
      }

      // Later reads return this cached value without locking.
      return _hostName;
    }
  }

  /// <summary>
  /// Rewrites a DLL path that lies under the system directory to the same relative path under the
  /// folder returned by BaseSystemHelper.GetWow64Path. Other paths, null and empty strings are
  /// returned unchanged.
  /// </summary>
  [return: NotNullIfNotNull(nameof(path))]
  private string? MapAlternateDllDriverPath(GlobalState owner, ExecutionOptions executionOptions, string? path)
  {
    if (string.IsNullOrEmpty(path))
    {
      return path;
    }

    // The prefix test ignores case. Example: with system directory "C:\Windows\system32" and a
    // WoW64 folder "W", the path "C:\WINDOWS\System32\driver.dll" becomes "W\driver.dll", because
    // the cut at the system directory's length keeps the leading backslash.
    if (path.StartsWith(Environment.SystemDirectory, StringComparison.OrdinalIgnoreCase))
    {
      string wow64Path = BaseSystemHelper.GetWow64Path(owner, executionOptions);

      // If GetWow64Path returns an empty string, the path is left as it was.
      if (!string.IsNullOrEmpty(wow64Path))
      {
        path = wow64Path + path.Substring(System.Environment.SystemDirectory.Length);
      }
    }

    return path;
  }
}
