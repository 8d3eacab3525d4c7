/*
 * Turns a colon-separated variable name such as "system:os", "application:name" or
 * "system:clrversion:major" into a value taken from the runtime environment, the application's
 * file locations and settings, or the current database connection. A lookup first checks a shared
 * cache under a lock; on a miss the name is split and each part is matched case-insensitively in
 * nested switch statements. Three-part names are accepted only under "system" with the
 * "environmentvariable" or "clrversion" domain, and two-part names only under "application",
 * "system" or "database". A matched value marked cacheable is stored in the shared dictionary, and
 * any name that matches nothing raises a ValidationException.
 */
using System;
using System.IO;
using System.Linq;
using System.Resources;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Producer.Data;
using System.Security.Principal;
using System.Security.Cryptography;
using Newtonsoft.Json;
using System.Text.Json;
using System.Runtime.InteropServices;
using DataContext = Draritix.Producer.Data.DataContext;

namespace Draritix.Producer;

/// <summary>
/// Multi-purpose helper methods which are product-specific..
/// </summary>
public abstract partial class UtilityBaseCore
{
    #region Evaluation

    /// <summary>
    /// Returns the value together with two flags: CanBeCached says whether the value was or will be
    /// kept in the shared cache, and Found is true on every normal return because unmatched names
    /// throw instead of returning false. Value types differ by variable (string, bool, int, long,
    /// char or null), so callers must not assume a string.
    /// </summary>
    public virtual (object? Value, bool CanBeCached, bool Found) EvaluateSystemVariable(GlobalState owner, ExecutionOptions executionOptions, string variableName, object? document = null)
    {
      // An empty name is rejected here as well as a null one, even though the message only
      // mentions null.
      if (string.IsNullOrEmpty(variableName))
      {
        throw new DraritixSystemException(owner, executionOptions, "itgenube035", "Variable name cannot be null.");
      }

      // The lock covers only the lookup. Evaluation below runs outside it, so two callers may
      // compute the same variable at the same time.
      lock (systemVariableCacheDictionary)
      {
        // The cache key is the full name exactly as passed, before any lowercasing. "System:OS"
        // and "system:os" therefore occupy separate entries unless the dictionary's own comparer
        // ignores case.
        if (systemVariableCacheDictionary.TryGetValue(variableName, out object? cachedValue))
        {
          // A cache hit always reports CanBeCached as true, because only cacheable values are ever
          // stored.
          return (cachedValue, true, true);
        }
      }

      // A name with no separator yields one part and matches neither branch below, so it ends in
      // the unknown-variable exception. Four or more parts end the same way.
      string[] variableNameParts = variableName.Split(colonCharArray);

      // Both flags stay false unless a case below matches; found decides between returning and
      // throwing at the end.
      bool found = false;
      bool canBeCached = false;

      object? value = null;

      // All three parts must be non-empty. For example, "system::x" splits into three parts with
      // an empty middle and is reported as unknown.
      if (variableNameParts.Length == 3 
          && !string.IsNullOrEmpty(variableNameParts[0])
          && !string.IsNullOrEmpty(variableNameParts[1])
          && !string.IsNullOrEmpty(variableNameParts[2])
         )
      {
        // Only the first part is lowercased for the category test. The third part of an
        // environment variable name keeps its original case when passed to the operating system.
        string category = variableNameParts[0].ToLower();

        // Any other category with three parts leaves found false and leads to the exception.
        if (category == "system")
        {
          string domain = variableNameParts[1].ToLower();

          switch (domain)
          {
            // A variable that is not set yields null, which still counts as found and is cached.
            // Setting the variable later in the process does not change what this method returns
            // for the same name.
            case "environmentvariable":
              value = Environment.GetEnvironmentVariable(variableNameParts[2]);

              found = true;
              canBeCached = true;
              break;

            case "clrversion":
              // An unrecognised fourth-level name such as "system:clrversion:patch" leaves found
              // false, and the outer break then leads to the exception.
              switch (variableNameParts[2].ToLower())
              {
                case "build":
                  value = Environment.Version.Build.ToString();

                  found = true;
                  canBeCached = true;
                  break;
                case "major":
                  value = Environment.Version.Major.ToString();

                  found = true;
                  canBeCached = true;
                  break;
                // MajorRevision and MinorRevision are the high and low 16 bits of the Revision
                // component, so a Revision of 65537 gives "1" for both.
                case "majorrevision":
                  value = Environment.Version.MajorRevision.ToString();

                  found = true;
                  canBeCached = true;
                  break;
                case "minor":
                  value = Environment.Version.Minor.ToString();

                  found = true;
                  canBeCached = true;
                  break;
                case "minorrevision":
                  value = Environment.Version.MinorRevision.ToString();

                  found = true;
                  canBeCached = true;
                  break;
              }

              break;
          }
        }
      }
      else if (variableNameParts.Length == 2 
               && !string.IsNullOrEmpty(variableNameParts[0])
               && !string.IsNullOrEmpty(variableNameParts[1])
              )
      {
         // Two-part names are grouped by their first part into application, system and database
         // variables; any other first part leaves found false.
         switch (variableNameParts[0].ToLower())
         {
           case "application":
             switch (variableNameParts[1].ToLower())
             {
               case "name":
                 value = ApplicationHelper.GetApplicationName(owner, executionOptions);

                 found = true;
                 canBeCached = true;
                 break;
               case "copyright":
                 value = ApplicationHelper.GetApplicationCopyrightText(owner, executionOptions);

                 found = true;
                 canBeCached = true;
                 break;
               case "nameversion":
                 value = ApplicationHelper.GetApplicationNameVersion(owner, executionOptions);

                 found = true;
                 canBeCached = true;
                 break;
               case "optimizationdirectory":
                 value = FileLocations.GetApplicationOptimizationDirectory(owner, executionOptions);

                 found = true;
                 canBeCached = true;
                 break;
               case "productinstallationusersettingsfile":
                 value = FileLocations.GetProductInstallationUserSettingsFile(owner, executionOptions);

                 found = true;
                 canBeCached = true;
                 break;
               case "productinstallationfirstuse":
                 // Settings values such as this one are cached on first use. Later calls in the
                 // same process return the stored value even if the setting changes.
                 value = UserSettings.ProductInstallationDateFirstTimeUseUtc;

                 found = true;
                 canBeCached = true;
                 break;
               case "applicationfolder":
                 value = FileLocations.GetApplicationFolder(owner, executionOptions);

                 found = true;
                 canBeCached = true;
                 break;
               case "centralsettingsdirectory":
                 value = Draritix.Basics.Helpers.Environment.GetConfigurationFolder(owner, executionOptions);

                 found = true;
                 canBeCached = true;
                 break;
               case "querytoolcentraldirectory":
                 value = FileLocations.GetDraritixProductQueryToolCentralDirectory(owner, executionOptions);

                 found = true;
                 canBeCached = true;
                 break;
               case "starterdirectory":
                 value = FileLocations.GetDraritixStarterDirectory(owner, executionOptions);

                 found = true;
                 canBeCached = true;
                 break;
               case "expirationdate":
                 value = ApplicationHelper.ApplicationBuildExpirationDateUtc(owner, executionOptions);

                 found = true;
                 canBeCached = true;
                 break;
               case "cachedirectory":
                 value = FileLocations.GetApplicationCacheDirectory(owner, executionOptions);

                 found = true;
                 canBeCached = true;
                 break;
               case "datadirectory":
                 value = FileLocations.GetApplicationDataDirectory(owner, executionOptions);

                 found = true;
                 canBeCached = true;
                 break;
               case "tempdirectory":
                 value = FileLocations.GetApplicationTempDirectory(owner, executionOptions);

                 found = true;
                 canBeCached = true;
                 break;
               case "globalusersettingsfile":
                 value = FileBasicUtility.GetGlobalUserSettingsFile(owner, executionOptions);

                 found = true;
                 canBeCached = true;
                 break;
               case "productusersettingsfile":
                 value = FileLocations.GetProductUserSettingsFile(owner, executionOptions);

                 found = true;
                 canBeCached = true;
                 break;
               case "connectionname":
                 // This resolves the same database full name as "database:connection" further
                 // down, but each name gets its own cache entry.
                 value = DataContext.Current.GetConnectionManager(owner, executionOptions).GetDatabaseFullName(owner, executionOptions);

                 found = true;
                 canBeCached = true;
                 break;
               case "currentversion":
                 value = Draritix.Basics.Application.GetApplicationVersion(owner, executionOptions, false);

                 found = true;
                 canBeCached = true;
                 break;
               case "currentversionshort":
                 value = Draritix.Basics.Application.GetApplicationVersionShort(owner, executionOptions);

                 found = true;
                 canBeCached = true;
                 break;
               case "globalfirstuse":
                 value = UserSettings.GlobalDateFirstTimeUseUtc;

                 found = true;
                 canBeCached = true;
                 break;
               case "containertitle":
                 // The container title can change while the application runs, so it is read fresh
                 // each time and not cached.
                 value = GenericUIHelper.UserInteraction.GetContainerFormTitle(owner, executionOptions);

                 found = true;
                 canBeCached = false;
                 break;
               case "draritixtempdirectory":
                 value = FileLocations.GetDraritixTempDirectory(owner, executionOptions);

                 found = true;
                 canBeCached = true;
                 break;
               case "userlayoutdirectory":
                 value = FileBasicUtility.GetUserLayoutDirectory(owner, executionOptions);

                 found = true;
                 canBeCached = true;
                 break;
               case "iscurrentusersystemuser":
                 value = IsCurrentUserSystemUser(owner, executionOptions);

                 found = true;
                 canBeCached = true;
                 break;
               case "lastavailablebandwidth":
                 // Bandwidth and latency (below) are measurements that change over time, so they
                 // are not cached. The start and connection counters, by contrast, are cached.
                 value = UserSettings.LastAvailableBandwidth;

                 found = true;
                 canBeCached = false;
                 break;
               case "lastlanguage":
                 value = UserSettings.LastLanguage;

                 found = true;
                 canBeCached = true;
                 break;
               case "loggingfile":
                 value = FileLocations.GetLoggingFile(owner, executionOptions);

                 found = true;
                 canBeCached = true;
                 break;
               case "multicorejitprofilefile":
                 value = FileLocations.GetMultiCoreJITProfileFile(owner, executionOptions);

                 found = true;
                 canBeCached = true;
                 break;
               case "numberofconnectionsmade":
                 value = UserSettings.NumberOfDatabaseConnectionsMade;

                 found = true;
                 canBeCached = true;
                 break;
               case "serverlicenseexists":
                 value = GetServerLicenseExists(owner, executionOptions);

                 found = true;
                 canBeCached = true;
                 break;
               case "supportwebsite":
                 value = ApplicationHelper.GetSupportWebsite(owner, executionOptions);

                 found = true;
                 canBeCached = true;
                 break;
               case "supportemail":
                 value = ApplicationHelper.GetSupportEmail(owner, executionOptions);

                 found = true;
                 canBeCached = true;
                 break;
               case "lastavailablelatency":
                 value = UserSettings.LastAvailableLatency;

                 found = true;
                 canBeCached = false;
                 break;
               case "globalnumberofapplicationstarts":
                 value = UserSettings.GlobalNumberOfApplicationStarts;

                 found = true;
                 canBeCached = true;
                 break;
               case "productinstallationnumberofapplicationstarts":
                 value = UserSettings.NumberOfProductInstallationStarts;

                 found = true;
                 canBeCached = true;
                 break;
               case "productnumberofapplicationstarts":
                 value = UserSettings.NumberOfProductStarts;

                 found = true;
                 canBeCached = true;
                 break;
               case "isloggedon":
                 value = DataContext.Current.GetConnectionManager(owner, executionOptions).IsLoggedOn;

                 found = true;
                 canBeCached = true;
                 break;
             }

             break;
           // These are runtime and operating system facts. Clock readings, the stack trace, the
           // working set and the current directory are the only ones here that are recomputed on
           // every call.
           case "system":
             switch (variableNameParts[1].ToLower())
             {
               case "os":
                 value = Environment.OSVersion.VersionString;

                 found = true;
                 canBeCached = true;
                 break;
               case "ipaddress":
                 {
                   // The external address needs the connection manager and the two identifiers
                   // obtained first. The identifier from GetDraretro is passed into GetIuid, so the
                   // order of these calls matters.
                   ConnectionManager providerManager = DataContext.Current.GetConnectionManager(owner, executionOptions);

                   // Only the connection manager is used for the device-internal address. The
                   // identifier calls appear in the external case below.
                   value = Draritix.Basics.BaseSystemHelper.GetIpV6AddressDeviceInternal(owner, executionOptions, providerManager);

                   found = true;
                   canBeCached = true;
                   break;
                 }
               case "ipaddressexternal":
                 {
                   ConnectionManager providerManager = DataContext.Current.GetConnectionManager(owner, executionOptions);

                   // GetDraretro runs first because its result feeds GetIuid, and both results are
                   // then passed to the external address lookup.
                   string draretro = Basics.DraretroUtility.GetDraretro(owner, executionOptions);
                   string iuid = IuidUtility.GetIuid(owner, executionOptions, null, providerManager, draretro);

                   value = Draritix.Basics.BaseSystemHelper.GetIpV6AddressDeviceExternal(owner, executionOptions, providerManager, draretro, iuid, false);

                   found = true;
                   canBeCached = true;
                   break;
                 }
               case "pathseparator":
                 // Path.PathSeparator is the separator between entries of a path list, not between
                 // folders. It is returned as a char.
                 value = Path.PathSeparator;

                 found = true;
                 canBeCached = true;
                 break;
               case "directoryseparator":
                 value = Path.DirectorySeparatorChar;

                 found = true;
                 canBeCached = true;
                 break;
               case "datetime":
                 // The date and time are short, culture-dependent strings joined by one space. The
                 // exact text follows the current culture's short date and time patterns.
                 value = StringifyFormat.FormatSafe("{0} {1}", DateTime.Now.ToShortDateString(), DateTime.Now.ToShortTimeString());

                 found = true;
                 canBeCached = false;
                 break;
               case "is64bitprocess":
                 value = Environment.Is64BitProcess;

                 found = true;
                 canBeCached = true;
                 break;
               case "isvirtualmachine":
                 value = Draritix.Basics.BaseSystemHelper.IsVirtualMachine(owner, executionOptions);

                 found = true;
                 canBeCached = true;
                 break;
               case "logicalcorecount":
                 value = ApplicationHelper.LogicalCoreCount;

                 found = true;
                 canBeCached = true;
                 break;
               case "osname":
                 value = GetOsName(owner, executionOptions);

                 found = true;
                 canBeCached = true;
                 break;
               case "sid":
                 // Outside Windows the SID is null, and that null is still reported as found and
                 // cached.
                 value = RuntimeInformation.IsOSPlatform(OSPlatform.Windows) ? Draritix.Basics.Helpers.Environment.GetSID(owner, executionOptions)?.ToString() : null;

                 found = true;
                 canBeCached = true;
                 break;
               case "userhomedirectory":
                 value = FileBasicUtility.GetUserHomeDirectory(owner, executionOptions);

                 found = true;
                 canBeCached = true;
                 break;
               case "userpicturesdirectory":
                 value = FileBasicUtility.UserPicturesDirectory;

                 found = true;
                 canBeCached = true;
                 break;
               case "userfavoritesdirectory":
                 value = FileBasicUtility.UserFavoritesDirectory;

                 found = true;
                 canBeCached = true;
                 break;
               case "userdesktopdirectory":
                 value = FileBasicUtility.UserDesktopDirectory;

                 found = true;
                 canBeCached = true;
                 break;
               case "userdocumentsdirectory":
                 value = FileBasicUtility.UserDocumentsDirectory;

                 found = true;
                 canBeCached = true;
                 break;
               case "userprofiledirectory":
                 value = FileBasicUtility.GetUserProfileDirectory(owner, executionOptions);

                 found = true;
                 canBeCached = true;
                 break;
               case "directoryseparatoralt":
                 value = Path.AltDirectorySeparatorChar;

                 found = true;
                 canBeCached = true;
                 break;
               case "volumeseparator":
                 value = Path.VolumeSeparatorChar;

                 found = true;
                 canBeCached = true;
                 break;
               case "date":
                 value = DateTime.Now.ToShortDateString();

                 found = true;
                 canBeCached = false;
                 break;
               case "time":
                 value = DateTime.Now.ToShortTimeString();

                 found = true;
                 canBeCached = false;
                 break;
               case "now":
                 // The format gives a 14-digit local timestamp: four digits of year, then two each
                 // of month, day, 24-hour hour, minute and second. Values like this sort in time
                 // order as plain strings.
                 value = StringifyFormat.FormatSafe("{0:yyyyMMddHHmmss}", DateTime.Now);

                 found = true;
                 canBeCached = false;
                 break;
               case "dateutc":
                 value = DateTime.UtcNow.ToShortDateString();

                 found = true;
                 canBeCached = false;
                 break;
               case "timeutc":
                 value = DateTime.UtcNow.ToShortTimeString();

                 found = true;
                 canBeCached = false;
                 break;
               case "datetimeutc":
                 value = StringifyFormat.FormatSafe("{0} {1}", DateTime.UtcNow.ToShortDateString(), DateTime.UtcNow.ToShortTimeString());

                 found = true;
                 canBeCached = false;
                 break;
               case "nowutc":
                 value = StringifyFormat.FormatSafe("{0:yyyyMMddHHmmss}", DateTime.UtcNow);

                 found = true;
                 canBeCached = false;
                 break;
               case "user":
                 value = Environment.UserName;

                 found = true;
                 canBeCached = true;
                 break;
               case "commandline":
                 value = Environment.CommandLine;

                 found = true;
                 canBeCached = true;
                 break;
               case "stacktrace":
                 // The stack trace describes the call chain at the moment of evaluation, so
                 // caching it would return a stale trace.
                 value = ErrorConstants.GetEnvironmentStackTrace(false);

                 found = true;
                 canBeCached = false;
                 break;
               case "systemdirectory":
                 value = Environment.SystemDirectory;

                 found = true;
                 canBeCached = true;
                 break;
               case "systempagesize":
                 value = Environment.SystemPageSize;

                 found = true;
                 canBeCached = true;
                 break;
               case "workingset":
                 // The working set is a live memory figure, so it is evaluated on every call and
                 // never cached.
                 value = Environment.WorkingSet;

                 found = true;
                 canBeCached = false;
                 break;
               case "currentdirectory":
                 // The current directory can be changed by the process at any time, so it is read
                 // on each call.
                 value = Environment.CurrentDirectory;

                 found = true;
                 canBeCached = false;
                 break;
               case "machinename":
                 value = Environment.MachineName;

                 found = true;
                 canBeCached = true;
                 break;
               case "is64bitoperatingsystem":
                 value = Environment.Is64BitOperatingSystem;

                 found = true;
                 canBeCached = true;
                 break;
               case "userdomain":
                 value = Environment.UserDomainName;

                 found = true;
                 canBeCached = true;
                 break;
               case "userinteractive":
                 value = Environment.UserInteractive;

                 found = true;
                 canBeCached = true;
                 break;
               case "processorcount":
                 value = Environment.ProcessorCount;

                 found = true;
                 canBeCached = true;
                 break;
               case "clrversion":
                 value = Environment.Version.ToString();

                 found = true;
                 canBeCached = true;
                 break;
             }

             break;

            // Database variables mostly read from the connection manager of the current data
            // context, and each such case asks DataContext.Current for it again.
            case "database":
             switch (variableNameParts[1].ToLower())
             {
               case "version":
                 value = DataContext.Current.GetConnectionManager(owner, executionOptions).DatabaseVersion;

                 found = true;
                 canBeCached = true;
                 break;
               case "useremailaddress":
                 value = UserEmailAddress;

                 found = true;
                 canBeCached = true;
                 break;
               case "userldapusername":
                 value = UserLdapUserName;

                 found = true;
                 canBeCached = true;
                 break;
               case "userfullname":
                 value = UserFullName;

                 found = true;
                 canBeCached = true;
                 break;
               case "userlogincode":
                 value = ApplicationHelper.GetCurrentlyUsedUserLogonCode(owner, executionOptions);

                 found = true;
                 canBeCached = true;
                 break;
               case "connection":
                 value = DataContext.Current.GetConnectionManager(owner, executionOptions).GetDatabaseFullName(owner, executionOptions);

                 found = true;
                 canBeCached = true;
                 break;
               case "ultimateprovider":
                 value = DataContext.Current.GetConnectionManager(owner, executionOptions).GetUltimateConnectionProviderName(owner, executionOptions);

                 found = true;
                 canBeCached = true;
                 break;
               // Both names resolve to a constant null that counts as found and is cached, so they
               // never raise the unknown-variable error.
               case "datacontainerid":
               case "siteid":
                 value = null;

                 found = true;
                 canBeCached = true;
                 break;
               case "partitions":
                 {
                   string separator = ", ";

                   // Partition codes from all partitions are flattened into one list and joined
                   // with ", ". For example, partitions with codes A, B and C give "A, B, C". If
                   // GetPartitions returns null, the null-conditional passes null to JoinNull.
                   value = StringifyFormat.JoinNull(separator, DataContext.Current.GetConnectionManager(owner, executionOptions).GetPartitions(owner, executionOptions, "itgenube360")?.SelectMany(f => f.PartitionCodes));

                   found = true;
                   canBeCached = true;
                   break;
                 }
             }

             break;
         }
      }

      // When found is set, the value may still be null, as for an unset environment variable or
      // "database:siteid".
      if (found)
      {
        if (canBeCached)
        {
          lock (systemVariableCacheDictionary)
          {
            // Because evaluation ran outside the lock, another caller may have stored this name in
            // the meantime. The check keeps the first stored value, while this caller still
            // returns its own result.
            if (!systemVariableCacheDictionary.ContainsKey(variableName))
            {
              systemVariableCacheDictionary.AddSafe(owner, executionOptions, variableName, value);
            }
          }
        }

        // On a fresh evaluation CanBeCached reflects the case that matched, so for uncached
        // variables such as "system:now" it is false.
        return (value, canBeCached, found);
      }
      else
      {
        // The translated message receives the variable name exactly as passed, including its
        // original casing.
        string errorMessage = StringifyFormat.FormatSafe(DataContext.Current.Translations.fenladex_unknown_local_variable_par1, variableName);

        throw new ValidationException(owner, executionOptions, "itgenube051", errorMessage);
      }
    }
    #endregion
}
