/*
 * Keeps one user's settings for one product installation in a string-keyed dictionary, exposes
 * them as XML-serializable properties and stores them in one settings file. GetCurrent creates a
 * single shared instance on first use through ReadFromStorage. ReadFromStorage reads the file,
 * upgrades format version 1 to 2 and rejects newer formats. If loading fails, GetCurrent builds a
 * default instance, renames the old file aside with an error report and saves the defaults. Most
 * property setters go through SetInternal, which lets SettingChanging subscribers cancel, traces
 * the change, raises SettingsChanged and, once SetLoaded(true) has been called, records an audit
 * event. Save writes the whole object back and clears SettingsChanged.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml.Serialization;

using Draritix.Basics;
using Draritix.Data;
using Draritix.Producer.Data;
using DataContext = Draritix.Producer.Data.DataContext;

namespace Draritix.Producer;

/// <summary>
/// User settings which are for use with one specific product and one specific installation for the current user on this workstation.
/// </summary>
// XMLOBJECT_BEGIN
[XmlRoot(ElementName = "ProductInstallationUserSettings")]
public class ProductInstallationUserSettings
: ISerializableQueryable
{
  /// <summary>
  /// Version of the file format.
  /// </summary>
  /// <remarks>
  /// Must be optional attribute.
  /// </remarks>
  public const int CURRENT_VERSION_FILE_FORMAT
    = 2;

    /// <summary>
    /// Version of the file format.
    /// </summary>
    /// <remarks>
    /// Must be optional attribute.
    /// </remarks>
  private const int VALUE_VERSION_70
    = 1;

  #region Setting keys

  /// <summary>
  /// Each KEY_ constant serves as the XML element name in a property's XmlElement attribute and,
  /// for most properties, as the dictionary key used by GetInternal and SetInternal. Changing a
  /// value changes the file format, so files written with the old name no longer fill that
  /// property.
  /// </summary>
  private const string KEY_ALLOW_USER_INTERFACE_BETA_FUNCTIONALITY
    = "AllowUserInterfaceBetaFunctionality";

  /// <summary>
  /// Used only as an element name; audit events are kept in the auditEvents field, not in the
  /// dictionary.
  /// </summary>
  private const string KEY_AUDIT_EVENTS
    = "AuditEvents";

  private const string KEY_AUTO_LOG_ON
    = "AutoConnect";

  private const string KEY_CONNECTION_NAME
    = "ConnectionName";

  private const string KEY_CRYPTO_LICENSING_KEY_ENCRYPTION_APPROACH
    = "LicenseKeyEncryptionApproach";

  /// <summary>
  /// When no port is stored under this key, the first read picks one at random and stores it.
  /// </summary>
  private const string KEY_DATA_ACCESS_POINT_PORT_NUMBER
    = "DataAccessPointPortNumber";

  /// <summary>
  /// DateCreatedUtc fills this key with the current UTC time on its first read if the file lacks
  /// it.
  /// </summary>
  private const string KEY_DATE_CREATED_UTC
    = "DateCreatedUtc";

  private const string KEY_DATE_FIRST_TIME_USE
    = "DateFirstTimeUse";

  private const string KEY_DATE_LAST_TIME_DISCOVERY
    = "DateLastTimeDiscovery";

  private const string KEY_DATE_TIME_LAST_ACCEPTED_UPGRADE
    = "DateTimeLastAcceptedUpgrade";

  private const string KEY_DATE_TIME_LAST_FAILED_DEPLOYMENT
    = "DateTimeLastFailedDeployment";

  private const string KEY_DATE_TIME_LAST_FAILED_OPTIMIZATION
    = "DateTimeLastFailedOptimization";

  private const string KEY_DATE_TIME_LAST_REJECTED_UPGRADE
    = "DateTimeLastRejectedUpgrade";

  private const string KEY_DATE_TIME_LAST_SUCCESSFUL_OPTIMIZATION
    = "DateTimeLastSuccessfulOptimization";

  private const string KEY_DATE_TIME_LAST_UPGRADE_CHECK
    = "DateTimeLastUpgradeCheck";

  private const string KEY_DATE_TIME_LAST_UPGRADE_DETECTED_ON_START
    = "DateTimeLastUpgradeDetectedOnStart";

  private const string KEY_DATE_TIME_ONLINE_ASSISTANCE_FIRST_ATTEMPT
    = "DateTimeOnlineAssistanceFirstAttempt";

  private const string KEY_DATE_TIME_ONLINE_ASSISTANCE_LAST_ATTEMPT
    = "DateTimeOnlineAssistanceLastAttempt";

  private const string KEY_DATE_TIME_STORAGE_CRYPTO_LICENSING_KEY
    = "DateTimeStorageCryptoLicensingKey";

  private const string KEY_DATE_TIME_STORAGE_DRARITIX_LICENSE_SERVICE_KEY
    = "DateTimeStorageDraritixLicenseServiceKey";

  private const string KEY_DATE_TIME_LICENSE_ACCEPTED
    = "DateTimeLicenseAccepted";

  /// <summary>
  /// When this key is absent, the DaysBetweenUpgradeChecks getter returns 3.
  /// </summary>
  private const string KEY_DAYS_BETWEEN_UPGRADE_CHECKS
    = "DaysBetweenUpgradeChecks";

  /// <summary>
  /// This key is not in settingsAllowedToBeContentChecked, and neither are the other encrypted and
  /// key-material names. SetInternal also traces byte arrays without their values, so these values
  /// never reach the trace.
  /// </summary>
  private const string KEY_ENCRYPTED_CRYPTO_LICENSING_LICENSE_KEY
    = "EncryptedLicenseKey";

  private const string KEY_ENCRYPTED_DRARITIX_LICENSE_SERVICE_LICENSE_KEY
    = "EncryptedDraritixLicenseServiceLicenseKey";

  private const string KEY_ENCRYPTED_LICENSE_ACTIVATION_KEY
    = "EncryptedLicenseActivationKey";

  private const string KEY_ENCRYPTED_LICENSE_SERIAL_NUMBER
    = "EncryptedLicenseSerialNumber";

  private const string KEY_ENCRYPTED_PASSWORD
    = "EncryptedPassword";

  private const string KEY_EXPORT_DEFAULT_FILE_NAME_TSV
    = "ExportDefaultFileNameTsv";

  private const string KEY_EXPORT_DEFAULT_FILE_NAME_CSV
    = "ExportDefaultFileNameCsv";

  private const string KEY_EXPORT_DEFAULT_FILE_NAME_DOC
    = "ExportDefaultFileNameDoc";

  private const string KEY_EXPORT_DEFAULT_FILE_NAME_HTML
    = "ExportDefaultFileNameHtml";

  private const string KEY_EXPORT_DEFAULT_FILE_NAME_JSON
    = "ExportDefaultFileNameJson";

  private const string KEY_EXPORT_DEFAULT_FILE_NAME_JSON_DATASET
    = "ExportDefaultFileNameJsonDataSet";

  private const string KEY_EXPORT_DEFAULT_FILE_NAME_NDJSON
    = "ExportDefaultFileNameNdJson";

  private const string KEY_EXPORT_DEFAULT_FILE_NAME_PDF
    = "ExportDefaultFileNamePdf";

  private const string KEY_EXPORT_DEFAULT_FILE_NAME_RTF
    = "ExportDefaultFileNameRtf";

  private const string KEY_EXPORT_DEFAULT_FILE_NAME_SQL
    = "ExportDefaultFileNameSql";

  private const string KEY_EXPORT_DEFAULT_FILE_NAME_SQL_CREATE_TABLE
    = "ExportDefaultFileNameSqlCreateTable";

  private const string KEY_EXPORT_DEFAULT_FILE_NAME_SQL_SELECT
    = "ExportDefaultFileNameSqlSelect";

  private const string KEY_EXPORT_DEFAULT_FILE_NAME_TXT
    = "ExportDefaultFileNameTxt";

  private const string KEY_EXPORT_DEFAULT_FILE_NAME_XLS
    = "ExportDefaultFileNameXls";

  private const string KEY_EXPORT_DEFAULT_FILE_NAME_XLSX
    = "ExportDefaultFileNameXlsx";

  private const string KEY_EXPORT_DEFAULT_FILE_NAME_XML
    = "ExportDefaultFileNameXml";

  private const string KEY_EXPORT_DEFAULT_FILE_NAME_XPS
    = "ExportDefaultFileNameXps";

  private const string KEY_INSTALLATION_CURRENT_VERSION
    = "InstallationCurrentVersion";

  private const string KEY_INSTALLATION_PREVIOUS_VERSION
    = "InstallationPreviousVersion";

  private const string KEY_LAST_ACCEPTED_LICENSE_VARIANT_CODE
    = "LastAcceptedLicenseVariantCode";

  private const string KEY_LAST_ACCEPTED_LICENSE_VIA
    = "LicenseAcceptedVia";

  private const string KEY_LAST_SUCCESSFULLY_DEPLOYED_VERSION
    = "LastSuccessfullyDeployedVersion";

  private const string KEY_LAST_SUCCESSFULLY_OPTIMIZED_VERSION
    = "LastSuccessfullyOptimizedVersion";

  private const string KEY_LAST_USED_APPLICATION_CLICK_ONCE_DISPLAY_NAME
    = "LastUsedApplicationClickOnceDisplayName";

  private const string KEY_LAST_USED_CHOOSE_FIELD_VALUE_SEARCH_MODE
    = "LastUsedChooseFieldValueSearchMode";

  private const string KEY_LAST_USED_CONNECTION_ID
    = "LastUsedConnectionId";

  private const string KEY_LAST_USED_CONNECTION_NAME
    = "LastUsedConnectionName";

  private const string KEY_LAST_USED_ULTIMATE_CONNECTION_PROVIDER_NAME
    = "LastUsedUltimateConnectionProviderName";

  /// <summary>
  /// Values under this key must be keys of KnownLanguages.DisplayLanguages. GetCurrent copies the
  /// loaded value into ErrorConstants.SettingsLastLanguage.
  /// </summary>
  private const string KEY_LAST_LANGUAGE
    = "LastLanguage";

  /// <summary>
  /// This key is not in settingsAllowedToBeContentChecked, so changes are traced by key name only.
  /// </summary>
  private const string KEY_LAST_LANGUAGE_HASH
    = "LastLanguageHash";

  private const string KEY_LAST_LANGUAGE_DOWNLOAD_UTC
    = "LastLanguageDownloadUtc";

  private const string KEY_LAST_USED_USER_LOGON_CODE
    = "LastUsedUserLogonCode";

  private const string KEY_LICENSE_KEY
    = "LicenseKey";

  private const string KEY_LICENSE_KEY_VERSION
    = "LicenseKeyVersion";

  private const string KEY_LICENSE_SERIAL_NUMBER_ENCRYPTION_APPROACH
    = "LicenseSerialNumberEncryptionApproach";

  private const string KEY_NUMBER_OF_DISCOVERIES
    = "NumberOfDiscoveries";

  private const string KEY_NUMBER_OF_ONLINE_ASSISTANCE_ATTEMPTS
    = "NumberOfOnlineAssistanceAttempts";

  private const string KEY_NUMBER_OF_PRODUCT_INSTALLATION_DATABASE_CONNECTIONS_MADE
    = "NumberOfProductInstallationConnectionsMade";

  private const string KEY_NUMBER_OF_PRODUCT_INSTALLATION_STARTS
    = "NumberOfProductInstallationStarts";

  private const string KEY_PASSWORD
    = "Password";

  private const string KEY_PASSWORD_VERSION
    = "PasswordVersion";

  private const string KEY_PUBLIC_DEVICE_KEY
    = "PublicDeviceKey";

  private const string KEY_PUBLIC_DEVICE_KEY_SIGNED
    = "PublicDeviceKeySigned";

  private const string KEY_QUERY_TOOL_EDITOR_DOCUMENT_JSON
    = "QueryToolDocumentJson";

  private const string KEY_QUERY_TOOL_EDITOR_LAST_CONTENTS
    = "QueryToolEditorLastContents";

  private const string KEY_QUERY_TOOL_EDITOR_LAST_OPEN_SQL_FILE_NAME
    = "QueryToolEditorLastOpenedFileLocation";

  private const string KEY_QUERY_TOOL_EDITOR_LAST_OPEN_LOG_FILE_NAME
    = "QueryToolEditorLastOpenedLogFileLocation";

  private const string KEY_SAVE_CONNECTION_IN_KEYCHAIN
    = "SaveConnectionInKeychain";

  private const string KEY_SAVE_PASSWORD
    = "SavePassword";

  private const string KEY_SOFTWARE_VERSION_LAST_DISCOVERY
    = "SoftwareVersionLastDiscovery";

  private const string KEY_USER_LOGON_CODE
    = "UserLogonCode";

  /// <summary>
  /// Holds the file format number that ReadFromStorage compares with CURRENT_VERSION_FILE_FORMAT. A
  /// missing element reads as 0, and GetVersion raises it to 1.
  /// </summary>
  private const string KEY_VERSION
    = "Version";

  /// <summary>
  /// The VersionLastDiscovery getter reads this key as a plain int and raises anything below 1 to
  /// 1.
  /// </summary>
  private const string KEY_VERSION_LAST_DISCOVERY
    = "VersionLastDiscovery";

  private const string KEY_MAIN_WINDOW_SCREEN_DEVICE_NAME
  = "MainWindowScreenDeviceName";

  /// <summary>
  /// The window placement values are nullable ints, so an absent element means no placement has
  /// been stored.
  /// </summary>
  private const string KEY_MAIN_WINDOW_X
    = "MainWindowX";

  private const string KEY_MAIN_WINDOW_Y
    = "MainWindowY";

  private const string KEY_MAIN_WINDOW_WIDTH
    = "MainWindowWidth";

  private const string KEY_MAIN_WINDOW_HEIGHT
  = "MainWindowHeight";

  private const string KEY_MAIN_WINDOW_IS_MAXIMIZED
  = "MainWindowIsMaximized";

  /// <summary>
  /// Nullable, so the getter returns null until a value has been assigned.
  /// </summary>
  private const string KEY_CONNECTION_ACTIVITY_GRAPH_MINUTES
  = "ConnectionActivityGraphMinutes";

  #endregion  

  /// <summary>
  /// Stays false until SetLoaded(true) is called. While false, SetInternal still stores and traces
  /// changes but registers no audit event, so values assigned while the file is being read are not
  /// audited.
  /// </summary>
  private bool isLoaded;
  /// <summary>
  /// SetInternal sets this to true when a value differs. ReadFromStorage sets it according to
  /// whether a migration happened, and Save resets it.
  /// </summary>
  private bool isSettingsChanged;

  ///<summary>
  /// Indicates if the settings have been changed since they were loaded or created.
  /// </summary>
  [XmlIgnore]
  public bool SettingsChanged
  {
    // XmlIgnore keeps this flag out of the file, and the private setter means only this class can
    // raise or clear it.
    get
    {
      return isSettingsChanged;
    }

    private set
    {
      isSettingsChanged = value;
    }
  }
  
  /// <summary>
  /// Indicates if the settings are loaded.
  /// </summary>
  public bool IsLoaded()
  {
    // Returns the flag that only SetLoaded writes; SetInternal checks it before auditing.
    return isLoaded;
  }

  /// <summary>
  /// Indicates the current setting where the add-in settings were last loaded from or saved to.
  /// </summary>
  public static string LastUsedUserSettingsFile
  {
    // Static, so every instance shares it. ReadFromStorage assigns it before reading, so
    // GetCurrent still knows the path when the read throws; on a first load it is still null if
    // resolving the path itself threw.
    get;
    set;
  }

  /// <summary>
  /// Registers an event which is raised when the value of a settings is changed.
  /// </summary>
  public event SettingChangingEventHandler SettingChanging;

  /// <summary>
  /// The shared instance returned by GetCurrent. It stays null until the first successful or
  /// fallback load, which HasRead reports.
  /// </summary>
  private static ProductInstallationUserSettings instance;

  /// <summary>
  /// Returns the current version of the user interface user settings.
  /// </summary>
  /// <returns>Current version of the user interface user settings.</returns>
  public static ProductInstallationUserSettings GetCurrent(
    GlobalState            owner,
    ExecutionOptions executionOptions
  )
  {
    // Double-checked locking. The outer test avoids taking instanceLock once an instance exists;
    // the inner test stops two threads that both saw null from each reading the file.
    if (instance == null)
    {
      try
      {
        lock (instanceLock)
        {
          if (instance == null)
          {
            // ReadFromStorage either returns a read instance or throws. The field is assigned only
            // on success, so a failure leaves it null for the fallback in the catch block.
            instance = ReadFromStorage(owner, executionOptions);
                 
            // Publishes the loaded interface language for error messages; this runs inside the
            // lock, once, together with the read.
            ErrorConstants.SettingsLastLanguage
              = instance.LastLanguage;
          }
        }
      }
      catch (ThreadAbortException)
      {
        // Rethrows ThreadAbortException so the general handler below does not treat a thread abort
        // as a corrupt settings file.
        throw;
      }
      catch(Exception ex)
      {
        // Everything in this handler runs outside instanceLock. The failure is traced first, with
        // the full exception text, at error level.
        DraritixTrace.WriteLine(
          owner, 
          executionOptions,
          $"Loading product installation user settings failed with an exception. {ex}",
          "itgenpis023",
          LoggingLevel.Error
        );
        
        Exception exToCapture;
        // The user-facing exception depends on whether the path is known. With a path, the message
        // names the file (itgenpis001); without one, a generic message is used (itgenpis022). Both
        // wrap ex as the inner exception.
        if(!string.IsNullOrEmpty(LastUsedUserSettingsFile))
        {
          exToCapture
            = new ValidationException(
                owner,
                executionOptions,
                "itgenpis001",
                TranslationsPermanent.fenladex_pis001_user_message_par1.FormatSafe(LastUsedUserSettingsFile),
                TranslationsPermanent.fenladex_pis001_hint,
                null,
                null,
                ex
              );
        }
        else
        {
          exToCapture
            = new ValidationException(
                owner,
                executionOptions,
                "itgenpis022",
                TranslationsPermanent.fenladex_pis022_user_message,
                TranslationsPermanent.fenladex_pis022_hint,
                null,
                null,
                ex
              );
        }

        // A default instance replaces the unreadable one, so callers still receive settings. It is
        // empty apart from the AuditEvents collection created by the constructor.
        instance
          = new ProductInstallationUserSettings();

        // Hands the wrapped exception to the application error handler before the repair steps
        // below.
        ApplicationErrorHelper
          .HandleUnexpectedException(
            owner,
            executionOptions,
            null,
            exToCapture,
            false,
            null,
            true
          );

        // The old file is set aside, and an error report written next to it, only when the path is
        // known.
        if (!string.IsNullOrEmpty(LastUsedUserSettingsFile))
        {
          // A single timestamp is taken so the renamed file and its error report share the same
          // suffix.
          DateTime DTMNow
            = DateTime.UtcNow;

          // The new name is the original path followed by '-corrupt-' and the UTC moment in
          // yyyy-MM-dd-HH-mm-ss form. For example, settings.xml becomes
          // settings.xml-corrupt-<year>-<month>-<day>-<hour>-<minute>-<second>. Two failures
          // within the same second produce the same target name.
          string corruptFileName
            = "{0}-corrupt-{1:yyyy-MM-dd-HH-mm-ss}".FormatSafe(
                LastUsedUserSettingsFile,
                DTMNow
              );

          try
          {
            // File.Move throws an IOException when the source is missing or the target already
            // exists. That exception is swallowed, so the report, the audit event and the save of
            // the defaults still follow.
            File.Move(
              LastUsedUserSettingsFile,
              corruptFileName
            );
          }
          catch (IOException)
          {
            // suppress
          }

          // The error report uses the same stem with '-error' appended.
          string corruptFileErrorName
            = "{0}-corrupt-{1:yyyy-MM-dd-HH-mm-ss}-error".FormatSafe(
                LastUsedUserSettingsFile,
                DTMNow
              );

          // The report holds every message in the exception chain, a blank line, and then every
          // stack trace.
          string errorText
            = ex.GetAllMessages(
                owner,
                executionOptions
              )
              + "\n\n"
              + ex.GetAllStackTraces(
                  owner,
                  executionOptions
                );
                
          FileBasicUtility.WriteAllTextToFile(
            owner,
            executionOptions,
            corruptFileErrorName,
            errorText
          );

          // Records the repair in the new instance's audit log and names the renamed file.
          // RegisterEvent is called directly rather than through SetInternal, so the isLoaded flag
          // does not apply.
          instance.AuditEvents.RegisterEvent(
              owner,
              executionOptions,
              "itgenpig001",
              "File repaired on corruption, broken file '{0}', error: {1}".FormatSafe(
                corruptFileName,
                exToCapture
              ),
              false
            );
        }
        else
        {
          // Without a known path, the audit event carries only the error.
          instance.AuditEvents.RegisterEvent(
              owner,
              executionOptions,
              "itgenpig032",
              "File repaired on corruption, error: {0}".FormatSafe(
                exToCapture
              ),
              false
            );
        }

        // Writes the defaults to the settings path and clears SettingsChanged. If the write
        // succeeds, the next start reads this repaired file instead of meeting the same failure.
        instance
          .Save(
            owner,
            executionOptions
          );
      }
    }

    // On every normal exit the field is non-null: either the existing instance, a freshly read one
    // or the repaired default.
    return instance;
  }

  /// <summary>
  /// Indicates if the settings have been read.
  /// </summary>
  public static bool HasRead
  {
    get
    {
      // True once GetCurrent has stored an instance, including the default one made after a failed
      // read.
      return instance != null;
    }
  }

  /// <summary>
  /// Returns the stored value of a setting, or null when not present.
  /// </summary>
  public object this[string key]
  {
    get
    {
      // Raw access by key. Returns the stored object unchanged, or null both when the key is
      // absent and when null was stored, so callers cannot tell those two cases apart.
      if (
        dictionary.TryGetValue(
          key,
          out object value
        )
      )
      {
        return value;
      }

      return null;
    }
  }

  internal static ProductInstallationUserSettings ReadFromStorage(
    GlobalState            owner,
    ExecutionOptions runOptions
  )
  {
    // The path is stored in the static property before reading, so a throw from Read still leaves
    // GetCurrent able to name and rename the file.
    LastUsedUserSettingsFile
      = FileLocations.GetProductInstallationUserSettingsFile(
          owner,
          runOptions
        );

    // The object returned by Read is cast to this type; a null result is replaced by a default
    // instance just below.
    ProductInstallationUserSettings ps
      = (ProductInstallationUserSettings)SettingsFileStorage
          .Read<ProductInstallationUserSettings>(
             owner,
             runOptions,
             LastUsedUserSettingsFile
           );

    DraritixTrace
      .WriteLine(
         owner,
         runOptions,
         $"Loaded product installation user settings belonging to {LastUsedUserSettingsFile}.",
         "itgenpis027"
       );

    // A null result gives an empty instance, which then goes through the same version handling.
    if (ps == null)
    {
      ps
        = new ProductInstallationUserSettings();
    }

    // GetVersion never returns less than 1, so a file without a Version element counts as version
    // 1 and is migrated like one.
    int versionOfFileBeforeConversion
      = ps.GetVersion(
          owner,
          runOptions
        );

    // Three outcomes: a version below 2 is upgraded, a version above 2 is rejected, and exactly 2
    // is accepted unchanged.
    if (versionOfFileBeforeConversion < CURRENT_VERSION_FILE_FORMAT)
    {
      DraritixTrace
        .WriteLine(
           owner,
           runOptions,
           $"The product installation user settings are of an older version {versionOfFileBeforeConversion} but this product uses version {CURRENT_VERSION_FILE_FORMAT}.",
           "itgenpis035",
           LoggingLevel.Warning
         );

      // Version 1 is the only one with a migration, which rewrites the version number. Because
      // GetVersion clamps to at least 1, every older value ends up in this branch.
      if (versionOfFileBeforeConversion == VALUE_VERSION_70)
      {
        int versionForUpgrade
          = CURRENT_VERSION_FILE_FORMAT;

        ps
          .SetVersion(
             owner,
             runOptions,
             versionForUpgrade
           );

        // Registers the migration under code itgenpis037; the newer-version branch below looks up
        // this code to report when the last upgrade took place.
        ps.AuditEvents
          .RegisterEvent(
             owner,
             runOptions,
             "itgenpis037",
             "Migrated '{0}' from version {1} to version {2}.".FormatSafe(
               LastUsedUserSettingsFile,
               ps.Version,
               versionForUpgrade
             ),
             false
           );
      }

      // Marked as changed because the version number in memory now differs from the one in the
      // file.
      ps.SettingsChanged = true;
    }
    else if (versionOfFileBeforeConversion > CURRENT_VERSION_FILE_FORMAT)
    {
      // A file with a newer format number is traced as an error and then rejected with a
      // ValidationException.
      DraritixTrace
        .WriteLine(
           owner,
           runOptions,
           $"The product installation user settings are of version {versionOfFileBeforeConversion} but this product uses version {CURRENT_VERSION_FILE_FORMAT}.",
           "itgenpis036",
           LoggingLevel.Error
         );

      // Finds the most recent migration event (code itgenpis037) in the file's own audit log,
      // ordered by MomentOccurrenceUtc, to report when and by whom the last upgrade was made.
      AuditEvent chosenAuditEvent
        = ps.AuditEvents
            .Details
            .Where(
               dummy
                 => dummy.MessageCode == "itgenpis037"
             )
            .OrderByDescending(
               dummy
                 => dummy.MomentOccurrenceUtc
             )
            .FirstOrDefault();

      string mc;
      string m;

      // Without such an event, the message carries only a version number (itgenpis038). With one,
      // it also names the moment and the user (itgenpis039).
      if (chosenAuditEvent == null)
      {
        mc
            = "itgenpis038";

        m
            = "The product installation has settings in the format of the previous version {0}.".FormatSafe(
                  ps.Version
                );
      }
      else
      {
        mc
            = "itgenpis039";

        m
            = "The product installation has settings in the format of the previous version {0}. The last upgrade was {1} by {2}.".FormatSafe(
                  versionOfFileBeforeConversion,
                  chosenAuditEvent.MomentOccurrenceUtc,
                  chosenAuditEvent.User
                );
      }

      // This exception reaches the handler in GetCurrent, which replaces the settings with
      // defaults and renames this file to a -corrupt- name. The hint asks the user to remove the
      // file.
      throw new ValidationException(
        owner,
        runOptions,
        mc,
        m,
        "Please remove the settings file '{0}' when certain that the settings may be downgraded.".FormatSafe(
          LastUsedUserSettingsFile
        )
      );
    }
    else
    {
      // Exactly the current version: the flag is cleared because assigning properties while the
      // file is read goes through SetInternal and may already have set it.
      ps.SettingsChanged = false;
    }

    return ps;
  }

  /// <summary>
  /// Saves the settings to the settings file.
  /// </summary>
  public void Save(
    GlobalState            owner,
    ExecutionOptions executionOptions
  )
  {
    // Writes to the path resolved now, not to LastUsedUserSettingsFile, and leaves that static
    // property unchanged.
    string fileName
      = FileLocations.GetProductInstallationUserSettingsFile(
          owner,
          executionOptions
        );

    string description
      = "Settings for use with one specific product and one specific installation for the current user on this workstation.";

    // Builds the header comment embedded in the XML file from the path and the description.
    string fileComment
      = FileUtility.FormatXmlFileComment(
          owner,
          executionOptions,
          fileName,
          description
        );

    // The file is written only when a non-empty header comment came back; SettingsChanged is
    // cleared in both cases.
    if (!string.IsNullOrEmpty(fileComment))
    {
      SettingsFileStorage
        .Write<ProductInstallationUserSettings>(
           owner,
           executionOptions,
           fileName,
           this,
           fileComment
         );
    }

    SettingsChanged = false;
  }

  #region Settings

  /// <summary>
  /// Indicates if beta functionality is allowed in the user interface.
  /// </summary>
  [XmlElement(KEY_ALLOW_USER_INTERFACE_BETA_FUNCTIONALITY)]
  public bool AllowUserInterfaceBetaFunctionality
  {
    get
    {
      // A missing value reads as false, because GetInternal returns default(bool) for an absent
      // key.
      return this.GetInternal<bool>(
          "AllowUserInterfaceBetaFunctionality"
        );
    }

    set
    {
      // Setters have no caller context, so they pass the globalState and runOptions that the
      // constructor created for this instance.
      this.SetInternal(
        globalState,
        runOptions,
        KEY_ALLOW_USER_INTERFACE_BETA_FUNCTIONALITY,
        value
      );
    }
  }

  /// <summary>
  /// The language of the interface.
  /// </summary>
  [XmlElement(KEY_LAST_LANGUAGE)]
  public string LastLanguage
  {
    get
    {
      // Returns null until a language has been stored.
      return this.GetInternal<string>(
          KEY_LAST_LANGUAGE
        );
    }

    set
    {
      // Only codes listed in KnownLanguages.DisplayLanguages are accepted. Any other value throws
      // itgenpis002 with a translated message and leaves the stored language unchanged.
      if (KnownLanguages.DisplayLanguages.ContainsKey(value))
      {
        this.SetInternal(
          globalState,
          runOptions,
          KEY_LAST_LANGUAGE,
          value
        );
      }
      else
      {
        throw new ValidationException(
                    globalState,
                    runOptions,
                    "itgenpis002",
                    DataContext.Current.Translations.fenladex_pis002_user_message_par1.FormatSafe(value)
                  );
      }
    }
  }

  /// <summary>
  /// The hash of the language file matching the language setting.
  /// </summary>
  [XmlElement(KEY_LAST_LANGUAGE_HASH)]
  public string LastLanguageHash
  {
    get
    {
      return this.GetInternal<string>(
          KEY_LAST_LANGUAGE_HASH
        );
    }

    set
    {
      // Stored as given; this class does not check it against any language file.
      this.SetInternal(
        globalState,
          runOptions,
        KEY_LAST_LANGUAGE_HASH,
        value
      );
    }
  }
  
  /// <summary>
  /// Last used user logon code.
  /// </summary>
  [XmlElement(KEY_LAST_USED_USER_LOGON_CODE)]
  public string LastUsedUserLogonCode
  {
    get
    {
      return this.GetInternal<string>(
          KEY_LAST_USED_USER_LOGON_CODE
        );
    }

    set
    {
      this.SetInternal(
        globalState,
          runOptions,
        KEY_LAST_USED_USER_LOGON_CODE,
        value
      );
    }
  }

  /// <summary>
  /// The encrypted license serial number.
  /// </summary>
  [XmlElement(KEY_ENCRYPTED_LICENSE_SERIAL_NUMBER)]
  public byte[] EncryptedLicenseSerialNumber
  {
    get
    {
      return
        null;
    }

    set
    {         
    }
  }
  
  /// <summary>
  /// The approach used to encrypt the license serial number.
  /// </summary>
  [XmlElement(KEY_LICENSE_SERIAL_NUMBER_ENCRYPTION_APPROACH)]
  public string LicenseSerialNumberEncryptionApproach
  {
    get
    {
      return
        null;
    }

    set
    {         
    }
  }

  /// <summary>
  /// The binary encrypted license key.
  /// </summary>
  [XmlElement(KEY_ENCRYPTED_CRYPTO_LICENSING_LICENSE_KEY)]
  public byte[] EncryptedCryptoLicensingLicenseKey
  {
    get
    {
      return GetEncryptedCryptoLicensingLicenseKeyInternal(
        globalState,
        runOptions
        );
    }

    // The public setter passes false, so assigning through the property, as reading the XML does,
    // never changes the storage timestamp.
    set
    {
      SetEncryptedCryptoLicensingLicenseKeyInternal(
        globalState,
        runOptions,
        false,
        value
        );
    }
  }

  /// <summary>
  /// Internal accessor for callers that hold their own context; it ignores both parameters and only
  /// reads the dictionary.
  /// </summary>
  internal byte[] GetEncryptedCryptoLicensingLicenseKeyInternal(
    GlobalState            owner,
    ExecutionOptions runOptions
    )
  {
    return
      this.GetInternal<byte[]>(
          KEY_ENCRYPTED_CRYPTO_LICENSING_LICENSE_KEY
        );
  }

  /// <summary>
  /// Stores the key. When the flag is true, it also stamps DateTimeStorageCryptoLicensingLicenseKey
  /// with the current UTC time through that property's setter, which is a second SetInternal call
  /// and so raises a second SettingChanging event.
  /// </summary>
  internal void SetEncryptedCryptoLicensingLicenseKeyInternal(
    GlobalState            owner,
    ExecutionOptions runOptions,
    bool                   dateTimeStorageCryptoLicensingLicenseKeyMustBeSet,
    byte[]                      value
    )
  {
    this.SetInternal(
      owner,
      runOptions,
      KEY_ENCRYPTED_CRYPTO_LICENSING_LICENSE_KEY,
      value
      );

    if(dateTimeStorageCryptoLicensingLicenseKeyMustBeSet)
    {
      DateTimeStorageCryptoLicensingLicenseKey
        = DateTime.UtcNow;
    }
  }

  /// <summary>
  /// The moment at which to store the configuration.
  /// </summary>
  [XmlElement(KEY_DATE_TIME_STORAGE_CRYPTO_LICENSING_KEY)]
  public DateTime? DateTimeStorageCryptoLicensingLicenseKey
  {
    get
    {
      return this.GetInternal<DateTime?>(
          KEY_DATE_TIME_STORAGE_CRYPTO_LICENSING_KEY
        );    
    }

    // Unlike most date settings in this class, this setter does not reject a future moment.
    set
    {
      this.SetInternal(
        globalState,
        runOptions,
        KEY_DATE_TIME_STORAGE_CRYPTO_LICENSING_KEY,
        value
      );
    }
  }

  /// <summary>
  /// The binary encrypted Draritix License Service license key.
  /// </summary>
  [XmlElement(KEY_ENCRYPTED_DRARITIX_LICENSE_SERVICE_LICENSE_KEY)]
  public byte[] EncryptedDraritixLicenseServiceLicenseKey
  {
    get
    {
      return GetEncryptedDraritixLicenseServiceLicenseKeyInternal(
        globalState,
        runOptions
        );
    }

    set
    {
      SetEncryptedDraritixLicenseServiceLicenseKeyInternal(
        globalState,
        runOptions,
        false,
        value
        );
    }
  }

  internal byte[] GetEncryptedDraritixLicenseServiceLicenseKeyInternal(
    GlobalState            owner,
    ExecutionOptions runOptions
    )
  {
    return
      this.GetInternal<byte[]>(
          KEY_ENCRYPTED_DRARITIX_LICENSE_SERVICE_LICENSE_KEY
        );
  }

  /// <summary>
  /// Works like the crypto-licensing variant: the value is stored, and the storage timestamp is set
  /// only when the flag is true.
  /// </summary>
  internal void SetEncryptedDraritixLicenseServiceLicenseKeyInternal(
    GlobalState            owner,
    ExecutionOptions runOptions,
    bool                   dateTimeStorageDraritixLicenseServiceLicenseKeyMustBeSet,
    byte[]                      value
    )
  {
    this.SetInternal(
      owner,
      runOptions,
      KEY_ENCRYPTED_DRARITIX_LICENSE_SERVICE_LICENSE_KEY,
      value
      );

    if(dateTimeStorageDraritixLicenseServiceLicenseKeyMustBeSet)
    {
      DateTimeStorageDraritixLicenseServiceLicenseKey
        = DateTime.UtcNow;
    }
  }

  /// <summary>
  /// The moment at which to store the configuration.
  /// </summary>
  [XmlElement(KEY_DATE_TIME_STORAGE_DRARITIX_LICENSE_SERVICE_KEY)]
  public DateTime? DateTimeStorageDraritixLicenseServiceLicenseKey
  {
    get
    {
      return this.GetInternal<DateTime?>(
          KEY_DATE_TIME_STORAGE_DRARITIX_LICENSE_SERVICE_KEY
        );    
    }

    set
    {
      // Like the other storage timestamp, it is stored without checking against the current time.
      this.SetInternal(
        globalState,
        runOptions,
        KEY_DATE_TIME_STORAGE_DRARITIX_LICENSE_SERVICE_KEY,
        value
      );
    }
  }
  
  /// <summary>
  /// The approach used to encrypt the license key.
  /// </summary>
  [XmlElement(KEY_CRYPTO_LICENSING_KEY_ENCRYPTION_APPROACH)]
  public string CryptoLicensingLicenseKeyEncryptionApproach
  {
    get
    {
      return this.GetInternal<string>(
          KEY_CRYPTO_LICENSING_KEY_ENCRYPTION_APPROACH
        );
    }

    set
    {
      this.SetInternal(
        globalState,
        runOptions,
        KEY_CRYPTO_LICENSING_KEY_ENCRYPTION_APPROACH,
        value
      );
    }
  }

  /// <summary>
  /// The binary encrypted license activation key belongning to the license key.
  /// </summary>
  [XmlElement(KEY_ENCRYPTED_LICENSE_ACTIVATION_KEY)]
  public byte[] EncryptedLicenseActivationKey
  {
    get
    {
      return this.GetInternal<byte[]>(
          KEY_ENCRYPTED_LICENSE_ACTIVATION_KEY
        );
    }

    set
    {
      this.SetInternal(
        globalState,
        runOptions,
        KEY_ENCRYPTED_LICENSE_ACTIVATION_KEY,
        value
      );
    }
  }

  /// <summary>
  /// The version of the license key.
  /// </summary>
  [XmlElement(KEY_LICENSE_KEY_VERSION)]
  public int? CryptoLicensingLicenseKeyVersion
  {
    get
    {
      // Nullable, so an absent element reads as null rather than 0.
      return this.GetInternal<int?>(
          KEY_LICENSE_KEY_VERSION
        );
    }

    set
    {
      this.SetInternal(
        globalState,
        runOptions,
        KEY_LICENSE_KEY_VERSION,
        value
      );
    }
  }
  
  /// <summary>
  /// Indicates if a the password is saved after a successful logon.
  /// </summary>
  [XmlElement(KEY_SAVE_PASSWORD)]
  public bool SavePasswordInKeychain
  {
    get
    {
      // The element name and dictionary key are SavePassword, not the property name.
      return this.GetInternal<bool>(
          KEY_SAVE_PASSWORD
        );
    }

    set
    {
      this.SetInternal(
        globalState,
        runOptions,
        KEY_SAVE_PASSWORD,
        value
      );
    }
  }
  
  /// <summary>
  /// Indicates if a the connection is saved after a connect.
  /// </summary>
  [XmlElement(KEY_SAVE_CONNECTION_IN_KEYCHAIN)]
  public bool SaveConnectionInKeychain
  {
    get
    {
      // A missing value reads as false.
      return this.GetInternal<bool>(
          KEY_SAVE_CONNECTION_IN_KEYCHAIN
        );
    }

    set
    {
      this.SetInternal(
        globalState,
        runOptions,
        KEY_SAVE_CONNECTION_IN_KEYCHAIN,
        value
      );
    }
  }
  
  /// <summary>
  /// Indicates if a new logon must automatically connect.
  /// </summary>
  [XmlElement(KEY_AUTO_LOG_ON)]
  public bool AutoLogOn
  {
    get
    {
      return this.GetInternal<bool>(
          "AutoLogOn"
        );
    }

    set
    {
      this.SetInternal(
        globalState,
        runOptions,
        "AutoLogOn",
        value
      );
    }
  }
  
  /// <summary>
  /// The binary encrypted logon password. 
  /// </summary>
  [XmlElement(KEY_ENCRYPTED_PASSWORD)]
  public byte[] EncryptedPassword
  {
    get
    {
      return this.GetInternal<byte[]>(
          KEY_ENCRYPTED_PASSWORD
        );
    }

    set
    {
      this.SetInternal(
        globalState,
        runOptions,
        KEY_ENCRYPTED_PASSWORD,
        null
      );
    }
  }

  /// <summary>
  /// The public key of the product installation.
  /// </summary>
  [XmlElement(KEY_PUBLIC_DEVICE_KEY)]
  public byte[] PublicDeviceKey
  {
    get
    {
      return this.GetInternal<byte[]>(
          KEY_PUBLIC_DEVICE_KEY
        );
    }

    set
    {
      this.SetInternal(
        globalState,
        runOptions,
        KEY_PUBLIC_DEVICE_KEY,
        null
      );
    }
  }

  /// <summary>
  /// The public key of the product installation signed by the Manufacturer.
  /// </summary>
  [XmlElement(KEY_PUBLIC_DEVICE_KEY_SIGNED)]
  public byte[] PublicDeviceKeySigned
  {
    get
    {
      return this.GetInternal<byte[]>(
          KEY_PUBLIC_DEVICE_KEY_SIGNED
        );
    }

    set
    {
      this.SetInternal(
        globalState,
        runOptions,
        KEY_PUBLIC_DEVICE_KEY_SIGNED,
        null
      );
    }
  }

  /// <summary>
  /// The version of the proof of identity used to enter the passwor.
  /// </summary>
  [XmlElement(KEY_PASSWORD_VERSION)]
  public int? PasswordVersion
  {
    get
    {
      return this.GetInternal<int?>(
          KEY_PASSWORD_VERSION
        );
    }

    set
    {
      this.SetInternal(
        globalState,
        runOptions,
        KEY_PASSWORD_VERSION,
        null
      );
    }
  }

  /// <summary>
  /// Translation Workbench choices.
  /// </summary>
  [XmlElement("translationWorkbenchChoices")]
  public string TranslationWorkbenchChoices
  {
    get
    {
      // Uses a literal key instead of a KEY_ constant, so the key is not in
      // settingsAllowedToBeContentChecked and only its name is traced.
      return this.GetInternal<string>(
          "translationWorkbenchChoices"
        );
    }

    set
    {
    this.SetInternal(
      globalState,
      runOptions,
      "translationWorkbenchChoices",
      value
      );
    }
  }

  /// <summary>
  /// The last used database full name.
  /// </summary>
  [XmlElement(KEY_LAST_USED_CONNECTION_NAME)]
  public string LastUsedDatabaseFullName
  {
    get
    {
      return this.GetInternal<string>(
          KEY_LAST_USED_CONNECTION_NAME
        );
    }

    set
    {
      this.SetInternal(
        globalState,
        runOptions,
        KEY_LAST_USED_CONNECTION_NAME,
        value
      );
    }
  }

  /// <summary>
  /// The last used database identification.
  /// </summary>
  [XmlElement(KEY_LAST_USED_CONNECTION_ID)]
  public Guid? LastUsedDatabaseId
  {
    get
    {
      // Nullable, so null means no database has been remembered.
      return this.GetInternal<Guid?>(
          KEY_LAST_USED_CONNECTION_ID
        );
    }

    set
    {
      this.SetInternal(
        globalState,
        runOptions,
        KEY_LAST_USED_CONNECTION_ID,
        value
      );
    }
  }

  /// <summary>
  /// The last used application ClickOnce unique name.
  /// </summary>
  [XmlElement(KEY_LAST_USED_APPLICATION_CLICK_ONCE_DISPLAY_NAME)]
  public string LastUsedApplicationClickOnceDisplayName
  {
    get
    {
      return null;
    }

    set
    {
      this.SetInternal(
        globalState,
        runOptions,
        KEY_LAST_USED_APPLICATION_CLICK_ONCE_DISPLAY_NAME,
        value
      );
    }
  }

  /// <summary>
  /// The last used ultimate connection provider name.
  /// </summary>
  [XmlElement(KEY_LAST_USED_ULTIMATE_CONNECTION_PROVIDER_NAME)]
  public string LastUsedUltimateConnectionProviderName
  {
    get
    {
      return this.GetInternal<string>(
          KEY_LAST_USED_ULTIMATE_CONNECTION_PROVIDER_NAME
        );
    }

    set
    {
      this.SetInternal(
        globalState,
        runOptions,
        KEY_LAST_USED_ULTIMATE_CONNECTION_PROVIDER_NAME,
        value
      );
    }
  }

  /// <summary>
  /// The last licence accepted at.
  /// </summary>
  [XmlElement(KEY_DATE_TIME_LICENSE_ACCEPTED)]
  public DateTime? DateTimeLicenseAcceptedUtc
  {
    get
    {
      return this.GetInternal<DateTime?>(
          KEY_DATE_TIME_LICENSE_ACCEPTED);
    }

    set
    {
      // Compared with CustomerServiceClientUtility.GetUtcNowCorrected instead of the local clock;
      // a later moment throws itgenpis003. A null value never compares as greater, so null passes
      // and clears the setting.
      if (value > CustomerServiceClientUtility.GetUtcNowCorrected(
                     globalState,
                     runOptions
                  )
         )
      {
        throw new DraritixSystemException(
                    globalState,
                    runOptions,
                    "itgenpis003",
                    "The moment of the license acceptation must be in the past."
                  );
      }

      this.SetInternal(
        globalState,
        runOptions,
        KEY_DATE_TIME_LICENSE_ACCEPTED,
        value
      );
    }
  }

  /// <summary>
  /// The moment of the last upgrade check.
  /// </summary>
  [XmlElement(KEY_DATE_TIME_LAST_UPGRADE_CHECK)]
  public DateTime? DateTimeLastUpgradeCheckUtc
  {
    get
    {
      return this.GetInternal<DateTime?>(
          KEY_DATE_TIME_LAST_UPGRADE_CHECK
        );
    }

    set
    {
      // Moments later than the local UTC clock are refused with itgenpis004. Null always passes,
      // because a lifted comparison with null is false.
      if (value > DateTime.UtcNow)
      {
        throw new DraritixSystemException(
                    globalState,
                    runOptions,
                    "itgenpis004",
                    "The moment of the last upgrade check must be in the past."
                  );
      }

      this.SetInternal(
        globalState,
        runOptions,
        KEY_DATE_TIME_LAST_UPGRADE_CHECK,
        value
      );
    }
  }

  /// <summary>
  /// The moment of the last accepted upgrade.
  /// </summary>  
  [XmlElement(KEY_DATE_TIME_LAST_ACCEPTED_UPGRADE)]
  public DateTime? DateTimeLastAcceptedUpgradeUtc
  {
    get
    {
      return this.GetInternal<DateTime?>(
          KEY_DATE_TIME_LAST_ACCEPTED_UPGRADE
        );
    }

    set
    {
      // Same rule as the upgrade check: a future moment throws itgenpis005, while null is
      // accepted.
      if (value > DateTime.UtcNow)
      {
        throw new DraritixSystemException(
                    globalState,
                    runOptions,
                    "itgenpis005",
                    "The moment of the last accepted upgrade must be in the past."
                  );
      }

      this.SetInternal(
        globalState,
        runOptions,
        KEY_DATE_TIME_LAST_ACCEPTED_UPGRADE,
        value
      );
    }
  }

  /// <summary>
  /// The moment of the last rejected upgrade.
  /// </summary>  
  [XmlElement(KEY_DATE_TIME_LAST_REJECTED_UPGRADE)]
  public DateTime? DateTimeLastRejectedUpgradeUtc
  {
    get
    {
      return this.GetInternal<DateTime?>(
          KEY_DATE_TIME_LAST_REJECTED_UPGRADE
        );
    }

    set
    {
      // A future moment throws itgenpis006, while null is accepted.
      if (value > DateTime.UtcNow)
      {
        throw new DraritixSystemException(
                    globalState,
                    runOptions,
                    "itgenpis006",
                    "The moment of the last rejected upgrade must be in the past."
                  );
      }

      this.SetInternal(
        globalState,
        runOptions,
        KEY_DATE_TIME_LAST_REJECTED_UPGRADE,
        value
      );
    }
  }

  /// <summary>
  /// Number of days between upgrade checks.
  /// </summary>
  [XmlElement(KEY_DAYS_BETWEEN_UPGRADE_CHECKS)]
  public int DaysBetweenUpgradeChecks
  {
    get
    {
      // Read as int? so an absent value can be told apart from zero: an absent value gives 3, and
      // a stored 0 gives 0.
      return this.GetInternal<int?>(
          KEY_DAYS_BETWEEN_UPGRADE_CHECKS
        )
        ?? 3;
    }

    set
    {
      // Zero is allowed; only negative counts throw itgenpis007.
      if (value < 0)
      {
        throw new DraritixSystemException(
                    globalState,
                    runOptions,
                    "itgenpis007",
                    "The number of days between upgrade checks must be a non-negative number."
                  );
      }

      this.SetInternal(
        globalState,
        runOptions,
        KEY_DAYS_BETWEEN_UPGRADE_CHECKS,
        value
      );
    }
  }

  /// <summary>
  /// Number of online assistance attempts for help.
  /// </summary>
  [XmlElement(KEY_NUMBER_OF_ONLINE_ASSISTANCE_ATTEMPTS)]
  public int NumberOfOnlineAssistanceAttempts
  {
    get
    {
      // GetInternal<int> unboxes the stored object, so it must be an int; a missing value reads as
      // 0.
      return this.GetInternal<int>(
          KEY_NUMBER_OF_ONLINE_ASSISTANCE_ATTEMPTS
        );
    }

    set
    {
      if (value < 0)
      {
        throw new DraritixSystemException(
                    globalState,
                    runOptions,
                    "itgenpis008",
                    "The number of online assistance attempts must be a non-negative number."
                  );
      }

      this.SetInternal(
        globalState,
        runOptions,
        KEY_NUMBER_OF_ONLINE_ASSISTANCE_ATTEMPTS,
        value
      );
    }
  }

  /// <summary>
  /// Moment of the first online assistance attempt for help.
  /// </summary>
  [XmlElement(KEY_DATE_TIME_ONLINE_ASSISTANCE_FIRST_ATTEMPT)]
  public DateTime? DateTimeOnlineAssistanceFirstAttemptUtc
  {
    get
    {
      return this.GetInternal<DateTime?>(
          KEY_DATE_TIME_ONLINE_ASSISTANCE_FIRST_ATTEMPT
        );
    }

    set
    {
      // Checked against the corrected UTC time, as for license acceptance; a future moment throws
      // itgenpis009.
      if (value > CustomerServiceClientUtility.GetUtcNowCorrected(
                     globalState,
                     runOptions
                  )
         )
      {
        throw new DraritixSystemException(
                    globalState,
                    runOptions,
                    "itgenpis009",
                    "The moment of the first online assistance attempt must be in the past."
                  );
      }

      this.SetInternal(
        globalState,
        runOptions,
        KEY_DATE_TIME_ONLINE_ASSISTANCE_FIRST_ATTEMPT,
        value
      );
    }
  }

  /// <summary>
  /// Moment of the last online assistance attempt for help.
  /// </summary>
  [XmlElement(KEY_DATE_TIME_ONLINE_ASSISTANCE_LAST_ATTEMPT)]
  public DateTime? DateTimeOnlineAssistanceLastAttemptUtc
  {
    get
    {
      return this.GetInternal<DateTime?>(
          KEY_DATE_TIME_ONLINE_ASSISTANCE_LAST_ATTEMPT
        );
    }

    set
    {
      // Same corrected-time rule as the first attempt, with code itgenpis010.
      if (value > CustomerServiceClientUtility.GetUtcNowCorrected(
                     globalState,
                     runOptions
                  )
         )
      {
        throw new DraritixSystemException(
                    globalState,
                    runOptions,
                    "itgenpis010",
                    "The moment of the last online assistance attempt must be in the past."
                  );
      }

      this.SetInternal(
        globalState,
        runOptions,
        KEY_DATE_TIME_ONLINE_ASSISTANCE_LAST_ATTEMPT,
        value
      );
    }
  }

  /// <summary>
  /// Moment of the last time a new version was detected.
  /// </summary>
  [XmlElement(KEY_DATE_TIME_LAST_UPGRADE_DETECTED_ON_START)]
  public DateTime? DateTimeLastUpgradeDetectedOnStartUtc
  {
    get
    {
      return this.GetInternal<DateTime?>(
          KEY_DATE_TIME_LAST_UPGRADE_DETECTED_ON_START
        );
    }

    set
    {
      if (value > DateTime.UtcNow)
      {
        DraritixSystemException exceptionTemp
          = new DraritixSystemException(
              globalState,
              runOptions,
              "itgenpis011",
              "The moment at which the last time a new version was detected must be in the past."
            );

        // Unlike the other date checks, this one attaches the rejected value and the current UTC
        // time to the exception's Data under their own keys before throwing, so both moments can
        // be read in the error report.
        exceptionTemp
          .Data
          .AddOrKeepUntyped(
             globalState,
             runOptions,
             "draritix-producer-pis011-value",
             value,
             false
           );
       
        exceptionTemp
          .Data
          .AddOrKeepUntyped(
            globalState,
            runOptions,
            "draritix-producer-pis011-now",
            DateTime.UtcNow,
            false
          );

        throw exceptionTemp;
      }

      this.SetInternal(
        globalState,
        runOptions,
        KEY_DATE_TIME_LAST_UPGRADE_DETECTED_ON_START,
        value
      );
    }
  }

  /// <summary>
  /// The previous version of the installation - typically used after an upgrade.
  /// </summary>  
  [XmlElement(KEY_INSTALLATION_PREVIOUS_VERSION)]
  public string InstallationPreviousVersion
  {
    get
    {
      // Free text with no format check; the same holds for the current, optimized and deployed
      // version strings.
      return this.GetInternal<string>(
          KEY_INSTALLATION_PREVIOUS_VERSION
        );
    }

    set
    {
      this.SetInternal(
        globalState,
        runOptions,
        KEY_INSTALLATION_PREVIOUS_VERSION,
        value
      );
    }
  }

  /// <summary>
  /// The current version of the installation.
  /// </summary>
  [XmlElement(KEY_INSTALLATION_CURRENT_VERSION)]
  public string InstallationCurrentVersion
  {
    get
    {
      return this.GetInternal<string>(
          KEY_INSTALLATION_CURRENT_VERSION
        );
    }

    set
    {
      this.SetInternal(
        globalState,
        runOptions,
        KEY_INSTALLATION_CURRENT_VERSION,
        value
      );
    }
  }

  /// <summary>
  /// The last successfully installation version which has been optimized for local use.
  /// </summary>
  [XmlElement(KEY_LAST_SUCCESSFULLY_OPTIMIZED_VERSION)]
  public string LastSuccessfullyOptimizedVersion
  {
    get
    {
      return this.GetInternal<string>(
          KEY_LAST_SUCCESSFULLY_OPTIMIZED_VERSION
        );
    }

    set
    {
      this.SetInternal(
        globalState,
        runOptions,
        KEY_LAST_SUCCESSFULLY_OPTIMIZED_VERSION,
        value
      );
    }
  }

  /// <summary>
  /// The moment of the last successful optimization of the installation.
  /// </summary>
  [XmlElement(KEY_DATE_TIME_LAST_SUCCESSFUL_OPTIMIZATION)]
  public DateTime? DateTimeLastSuccessfulOptimizationUtc
  {
    get
    {
      return this.GetInternal<DateTime?>(
          KEY_DATE_TIME_LAST_SUCCESSFUL_OPTIMIZATION
        );
    }

    set
    {
      // A future moment throws itgenpis012; null passes.
      if (value > DateTime.UtcNow)
      {
        throw new DraritixSystemException(
                    globalState,
                    runOptions,
                    "itgenpis012",
                    "The moment of the last successful optimization must be in the past."
                  );
      }

      this.SetInternal(
        globalState,
        runOptions,
        KEY_DATE_TIME_LAST_SUCCESSFUL_OPTIMIZATION,
        value
      );
    }
  }

  /// <summary>
  /// The moment of the last failed optimization of the installation.
  /// </summary>
  [XmlElement(KEY_DATE_TIME_LAST_FAILED_OPTIMIZATION)]
  public DateTime? DateTimeLastFailedOptimizationUtc
  {
    get
    {
      return this.GetInternal<DateTime?>(
          KEY_DATE_TIME_LAST_FAILED_OPTIMIZATION
        );
    }

    set
    {
      // A future moment throws itgenpis013; null passes.
      if (value > DateTime.UtcNow)
      {
        throw new DraritixSystemException(
                    globalState,
                    runOptions,
                    "itgenpis013",
                    "The moment of the last failed optimization must be in the past."
                  );
      }

      this.SetInternal(
        globalState,
        runOptions,
        KEY_DATE_TIME_LAST_FAILED_OPTIMIZATION,
        value
      );
    }
  }

  /// <summary>
  /// The last successfully installed version of the installation.
  /// </summary>
  [XmlElement(KEY_LAST_SUCCESSFULLY_DEPLOYED_VERSION)]
  public string LastSuccessfullyDeployedVersion
  {
    get
    {
      return this.GetInternal<string>(
          KEY_LAST_SUCCESSFULLY_DEPLOYED_VERSION
        );
    }

    set
    {
      this.SetInternal(
        globalState,
        runOptions,
        KEY_LAST_SUCCESSFULLY_DEPLOYED_VERSION,
        value
      );
    }
  }

  /// <summary>
  /// The moment of the last successful deployment of the installation.
  /// </summary>
  [XmlElement("DateTimeLastSuccessfulDeployment")]
  public DateTime? DateTimeLastSuccessfulDeploymentUtc
  {
    get
    {
      // Uses a literal key that matches its element name; it has no KEY_ constant and is not in
      // settingsAllowedToBeContentChecked.
      return this.GetInternal<DateTime?>(
          "DateTimeLastSuccessfulDeployment"
        );
    }

    set
    {
      if (value > DateTime.UtcNow)
      {
        throw new DraritixSystemException(
                    globalState,
                    runOptions,
                    "itgenpis014",
                    "The moment of the last successful deployment must be in the past."
                  );
      }

      this.SetInternal(
        globalState,
        runOptions,
        "DateTimeLastSuccessfulDeployment",
        value
      );
    }
  }

  /// <summary>
  /// The moment of the last failed deployment of the installation.
  /// </summary>
  [XmlElement(KEY_DATE_TIME_LAST_FAILED_DEPLOYMENT)]
  public DateTime? DateTimeLastFailedDeploymentUtc
  {
    get
    {
      return this.GetInternal<DateTime?>(
          KEY_DATE_TIME_LAST_FAILED_DEPLOYMENT
        );
    }

    set
    {
      if (value > DateTime.UtcNow)
      {
        // A future moment throws itgenpis015; null passes.
        throw new DraritixSystemException(
                    globalState,
                    runOptions,
                    "itgenpis015",
                    "The moment of the last failed deployment must be in the past."
                  );
      }

      this.SetInternal(
        globalState,
        runOptions,
        KEY_DATE_TIME_LAST_FAILED_DEPLOYMENT,
        value
      );
    }
  }

  /// <summary>
  /// Version code and short description of the text of the last license, often of the format {Code}-{Description}
  /// </summary>
  [XmlElement(KEY_LAST_ACCEPTED_LICENSE_VARIANT_CODE)]
  public string LastAcceptedLicenseVariantCode
  {
    get
    {
      // Stored as given; the {Code}-{Description} shape is not checked.
      return this.GetInternal<string>(
          KEY_LAST_ACCEPTED_LICENSE_VARIANT_CODE
        );
    }

    set
    {
      this.SetInternal(
        globalState,
        runOptions,
        KEY_LAST_ACCEPTED_LICENSE_VARIANT_CODE,
        value
      );
    }
  }

  /// <summary>
  /// Indication on how the license was accepted, including place/moment and if a middleware was used.
  /// </summary>
  [XmlElement(KEY_LAST_ACCEPTED_LICENSE_VIA)]
  public string LicenseAcceptedVia
  {
    get
    {
      return this.GetInternal<string>(
          KEY_LAST_ACCEPTED_LICENSE_VIA
        );
    }

    set
    {
      this.SetInternal(
        globalState,
        runOptions,
        KEY_LAST_ACCEPTED_LICENSE_VIA,
        value
      );
    }
  }

  /// <summary>
  /// Indicates the moment the first time a process was started and log was first generated for the current version of the product.
  /// </summary>    
  [XmlElement(KEY_DATE_FIRST_TIME_USE)]
  public DateTime? DateFirstTimeUseUtc
  {
    get
    {
      return this.GetInternal<DateTime?>(
          KEY_DATE_FIRST_TIME_USE
        );
    }

    set
    {
      // A future moment throws itgenpis016; null passes.
      if (value > DateTime.UtcNow)
      {
        throw new DraritixSystemException(
                    globalState,
                    runOptions,
                    "itgenpis016",
                    "The moment of the first use must be in the past."
                  );
      }

      this.SetInternal(
        globalState,
        runOptions,
        KEY_DATE_FIRST_TIME_USE,
        value
      );
    }
  }

  /// <summary>
  /// Indicates the moment of the last discovery.
  /// </summary>    
  [XmlElement(KEY_DATE_LAST_TIME_DISCOVERY)]
  public DateTime? DateLastTimeDiscoveryUtc
  {
    get
    {
      // Unlike DateFirstTimeUseUtc, this setter does not reject a future moment.
      return this.GetInternal<DateTime?>(
          KEY_DATE_LAST_TIME_DISCOVERY
        );
    }

    set
    {
      this.SetInternal(
        globalState,
        runOptions,
        KEY_DATE_LAST_TIME_DISCOVERY,
        value
      );
    }
  }

  /// <summary>
  /// Indicates the version of the processing at time of the last discovery.
  /// </summary>
  [XmlElement(KEY_VERSION_LAST_DISCOVERY)]
  public int? VersionLastDiscovery
  {
    get
    {
      // The value is read as a plain int, so temp always has a value and a missing setting gives
      // 0. Anything below CURRENT_VERSION_FILE_FORMAT - 1, that is below 1, is raised to 1. For
      // example, missing or 0 gives 1, and a stored 3 gives 3.
      int? temp
        = this.GetInternal<int>(
            KEY_VERSION_LAST_DISCOVERY
          );

      if (temp.HasValue)
      {
        if (temp < CURRENT_VERSION_FILE_FORMAT - 1)
        {
          temp
            = CURRENT_VERSION_FILE_FORMAT - 1;
        }
      }

      return temp;
    }

    set
    {
      this.SetInternal(
        globalState,
        runOptions,
        KEY_VERSION_LAST_DISCOVERY,
        value
      );
    }
  }

  /// <summary>
  /// Indicates when the settings were created.
  /// </summary>
  [XmlElement(KEY_DATE_CREATED_UTC)]
  public DateTime? DateCreatedUtc
  {
    get
    {
      // Reading has a side effect: a missing creation date is filled with the current UTC time
      // through SetInternal. That can raise SettingChanging and set SettingsChanged, and it means
      // the next Save writes that moment to the file.
      DateTime? dateCreatedUtc = this.GetInternal<DateTime?>(
                                   KEY_DATE_CREATED_UTC
                                 );

      //For versions which did not have this setting yet.
      if (dateCreatedUtc == null)
      {
        dateCreatedUtc       = DateTime.UtcNow;

        this.SetInternal(
          globalState,
          runOptions,
          KEY_DATE_CREATED_UTC,
          dateCreatedUtc
        );
      }

      return dateCreatedUtc;
    }

    set
    {
      // A null assignment becomes the current UTC time, so this setter never stores null.
      if (value == null)
      {
        value = DateTime.UtcNow;
      }

      this.SetInternal(
        globalState,
        runOptions,
        KEY_DATE_CREATED_UTC,
        value
      );
    }
  }
  
  /// <summary>
  /// The version of the settings.
  /// </summary>
  [XmlElement(KEY_VERSION)]
  public int Version
  {
    get
    {
      // Goes through GetVersion and SetVersion with this instance's own context, so reading also
      // applies the minimum of 1.
      return GetVersion(
        globalState,
        runOptions
        );
    }

    set
    {
      this.SetVersion(
        globalState,
        runOptions,
        value
        );
    }
  }

  internal int GetVersion(
    GlobalState            owner,
    ExecutionOptions runOptions
    )
  {
    // A missing Version reads as 0 and is raised to 1, and negative values also become 1. For
    // example, 0 gives 1, 2 gives 2 and 5 gives 5.
    int
      temp =
        this.GetInternal<int>(
          KEY_VERSION
          );

    if (temp < 1)
    {
      temp = 1;
    }

    return temp;
  }

  internal void SetVersion(
    GlobalState            owner,
    ExecutionOptions runOptions,
    int                    value
    )
  {
    // There is no range check here; ReadFromStorage compares the result with
    // CURRENT_VERSION_FILE_FORMAT.
    this.SetInternal(
      owner,
      runOptions,
      KEY_VERSION,
      value
      );
  }

  /// <summary>
  /// Indicates the setting of the processing at time of the last discovery.
  /// </summary>
  [XmlElement(KEY_SOFTWARE_VERSION_LAST_DISCOVERY)]
  public string SoftwareVersionLastDiscovery
  {
    get
    {
      // Stored as text; SoftwareVersionParsedLastDiscovery parses it when asked.
      return this.GetInternal<string>(
          KEY_SOFTWARE_VERSION_LAST_DISCOVERY
        );
    }

    set
    {
      this.SetInternal(
        globalState,
        runOptions,
        KEY_SOFTWARE_VERSION_LAST_DISCOVERY,
        value
      );
    }
  }

  /// <summary>
  /// The last version of the current machine as parsed to a Version object. 
  /// </summary>
  [XmlIgnore]
  public Version SoftwareVersionParsedLastDiscovery
  {
    get
    {
      // Not serialized, and the stored text is parsed on each read. For example, '1.2.3' gives
      // Version 1.2.3, while null, empty or 'abc' give null because TryParse fails.
      if (System.Version.TryParse(
            SoftwareVersionLastDiscovery,
            out var ver
          )
         )
      {
        return ver;
      }

      return null;
    }
  }

  /// <summary>
  /// Number of product installation starts.
  /// </summary>
  [XmlElement(KEY_NUMBER_OF_PRODUCT_INSTALLATION_STARTS)]
  public int NumberOfProductInstallationStarts
  {
    get
    {
      return this.GetInternal<int>(
          KEY_NUMBER_OF_PRODUCT_INSTALLATION_STARTS
        );
    }

    set
    {
      // Zero is allowed; only a negative count throws itgenpis017.
      if (value < 0)
      {
        throw new DraritixSystemException(
                    globalState,
                    runOptions,
                    "itgenpis017",
                    "The number of product installation starts must be a non-negative number."
                  );
      }

      this.SetInternal(
        globalState,
        runOptions,
        KEY_NUMBER_OF_PRODUCT_INSTALLATION_STARTS,
        value
      );
    }
  }

  /// <summary>
  /// Number of discoveries made.
  /// </summary>
  [XmlElement(KEY_NUMBER_OF_DISCOVERIES)]
  public int NumberOfDiscoveries
  {
    get
    {
      return this.GetInternal<int>(
          KEY_NUMBER_OF_DISCOVERIES
        );
    }

    set
    {
      // Zero is allowed; only a negative count throws itgenpis018.
      if (value < 0)
      {
        throw new DraritixSystemException(
                    globalState,
                    runOptions,
                    "itgenpis018",
                    "The number of discoveries must be a non-negative number."
                  );
      }

      this.SetInternal(
        globalState,
        runOptions,
        KEY_NUMBER_OF_DISCOVERIES,
        value
      );
    }
  }

  /// <summary>
  /// Port number to listen on for Data Access Point.
  /// </summary>
  [XmlElement(KEY_DATA_ACCESS_POINT_PORT_NUMBER)]
  public int DataAccessPointPortNumber
  {
    get
    {
      // When no port is stored, reading assigns one: a random number is drawn, stored through
      // SetInternal and returned, so later reads and the next Save keep the same port.
      int?
        temp
          = this.GetInternal<int?>(
              KEY_DATA_ACCESS_POINT_PORT_NUMBER
            );

      if (temp == null)
      {
        temp = GetNewDataAccessPointNumber();

        this.SetInternal(
          globalState,
          runOptions,
          KEY_DATA_ACCESS_POINT_PORT_NUMBER,
          temp
        );
      }

      return temp.Value;
    }

    set
    {
      // Accepts 1 to 65535 inclusive: 0 throws itgenpis019 and 65536 throws itgenpis020.
      if (value < 1)
      {
        throw new DraritixSystemException(
                    globalState,
                    runOptions,
                    "itgenpis019",
                    "The number of the port for Data Access Point must be a positive number."
                  );
      }

      if (value > 65535)
      {
        throw new DraritixSystemException(
                    globalState,
                    runOptions,
                    "itgenpis020",
                    "The number of the port for Data Access Point must be less than 65.535."
                  );
      }

      this.SetInternal(
        globalState,
        runOptions,
        KEY_DATA_ACCESS_POINT_PORT_NUMBER,
        value
      );
    }
  }

  private int GetNewDataAccessPointNumber()
  {
    // Random.Next excludes its upper bound, so with 32768 and 49151 the result lies between 32768
    // and 49150 inclusive. A new Random is created on each call.
    return new Random().Next(
      32 * 1024,
      48 * 1024 - 1
    );
  }

  /// <summary>
  /// Number of product installation database connections made.
  /// </summary>
  [XmlElement(KEY_NUMBER_OF_PRODUCT_INSTALLATION_DATABASE_CONNECTIONS_MADE)]
  public int NumberOfProductInstallationDatabaseConnectionsMade
  {
    get
    {
      return this.GetInternal<int>(
          KEY_NUMBER_OF_PRODUCT_INSTALLATION_DATABASE_CONNECTIONS_MADE
        );
    }

    set
    {
      // Zero is allowed; only a negative count throws itgenpis021.
      if (value < 0)
      {
        throw new DraritixSystemException(
                    globalState,
                    runOptions,
                    "itgenpis021",
                    "The number of product installation database connections made must be a non-negative number."
                  );
      }

      this.SetInternal(
        globalState,
        runOptions,
        KEY_NUMBER_OF_PRODUCT_INSTALLATION_DATABASE_CONNECTIONS_MADE,
        value
      );
    }
  }

  /// <summary>
  /// Last used SQL-statement on the Query Tool UI.
  /// </summary>
  [XmlElement(KEY_QUERY_TOOL_EDITOR_LAST_CONTENTS)]
  public string QueryToolEditorLastContents
  {
    get
    {
      return this.GetInternal<string>(
          "QueryToolLastSqlStatement"
        );
    }

    set
    {
      this.SetInternal(
        globalState,
        runOptions,
        "QueryToolLastSqlStatement",
        value
      );
    }
  }

  /// <summary>
  /// Document of the Query Tool UI as JSON.
  /// </summary>
  [XmlElement(KEY_QUERY_TOOL_EDITOR_DOCUMENT_JSON)]
  public string QueryToolDocumentJson
  {
    get
    {
      // Stored as an opaque string; this class never parses the JSON.
      return this.GetInternal<string>(
          KEY_QUERY_TOOL_EDITOR_DOCUMENT_JSON
        );
    }

    set
    {
      this.SetInternal(
        globalState,
        runOptions,
        KEY_QUERY_TOOL_EDITOR_DOCUMENT_JSON,
        value
      );
    }
  }

  /// <summary>
  /// Full name of last used SQL-statement on the Query Tool UI.
  /// </summary>
  [XmlElement(KEY_QUERY_TOOL_EDITOR_LAST_OPEN_SQL_FILE_NAME)]
  public string QueryToolEditorLastOpenedSqlFileLocation
  {
    get
    {
      // The directory part is derived on demand by QueryToolEditorLastOpenedSqlDirectory.
      return this.GetInternal<string>(
          KEY_QUERY_TOOL_EDITOR_LAST_OPEN_SQL_FILE_NAME
        );
    }

    set
    {
      this.SetInternal(
        globalState,
        runOptions,
        KEY_QUERY_TOOL_EDITOR_LAST_OPEN_SQL_FILE_NAME,
        value
      );
    }
  }

  /// <summary>
  /// Directory of name of last used SQL-statement on the Query Tool UI.
  /// </summary>
  [XmlIgnore]
  public string QueryToolEditorLastOpenedSqlDirectory
  {
    get
    {
      // Path.GetDirectoryName returns null for a null location and otherwise drops the file name;
      // for example, dir\a.sql gives dir.
      return Path.GetDirectoryName(QueryToolEditorLastOpenedSqlFileLocation);
    }
  }

  /// <summary>
  /// Full name of last used log viewer on the Query Tool UI.
  /// </summary>
  [XmlElement(KEY_QUERY_TOOL_EDITOR_LAST_OPEN_LOG_FILE_NAME)]
  public string QueryToolEditorLastOpenedLogFileLocation
  {
    get
    {
      return this.GetInternal<string>(
          KEY_QUERY_TOOL_EDITOR_LAST_OPEN_LOG_FILE_NAME
        );
    }

    set
    {
      this.SetInternal(
        globalState,
        runOptions,
        KEY_QUERY_TOOL_EDITOR_LAST_OPEN_LOG_FILE_NAME,
        value
      );
    }
  }

  /// <summary>
  /// Directory of name of last used log file on the log file viewer on the Query Tool UI.
  /// </summary>
  [XmlIgnore]
  public string QueryToolEditorLastOpenedLogDirectory
  {
    get
    {
      // Same derivation as the SQL directory, applied to the log file location.
      return Path.GetDirectoryName(QueryToolEditorLastOpenedLogFileLocation);
    }
  }

  /// <summary>
  /// The last mode in which field values were searched.
  /// </summary>
  [XmlElement(KEY_LAST_USED_CHOOSE_FIELD_VALUE_SEARCH_MODE)]
  public ChooseValueSearchMode LastUsedChooseFieldValueSearchMode
  {
    get
    {
      // A missing value reads as the enum's zero value, because GetInternal returns default(T).
      return this.GetInternal<ChooseValueSearchMode>(
          KEY_LAST_USED_CHOOSE_FIELD_VALUE_SEARCH_MODE
        );
    }

    set
    {
      this.SetInternal(
        globalState,
        runOptions,
        KEY_LAST_USED_CHOOSE_FIELD_VALUE_SEARCH_MODE,
        value
      );
    }
  }

  /// <summary>
  /// Last logon password.
  /// </summary>
  [XmlElement(KEY_PASSWORD)]
  public byte[] Password
  {
    get
    {
      return null;
    }

    set
    {
    }
  }

  /// <summary>
  /// Serialization only allowed for Device, not logon session stuff.
  /// </summary>
  /// <returns>Should this be serialized?</returns>
  [EditorBrowsable(EditorBrowsableState.Never)]
  public bool ShouldSerializePassword()
  {
    // XmlSerializer calls ShouldSerialize{PropertyName} and leaves the element out when it returns
    // false, so Password is never written to the file.
    return
      false;
  }

  /// <summary>
  /// Last logon user name.
  /// </summary>
  [XmlElement(KEY_USER_LOGON_CODE)]
  public string UserLogonCode
  {
    get
    {
      return
        null;
    }

    set
    {

    }
  }

  /// <summary>
  /// Serialization only allowed for Device, not logon session stuff.
  /// </summary>
  /// <returns>Should this be serialized?</returns>
  [EditorBrowsable(EditorBrowsableState.Never)]
  public bool ShouldSerializeUserLogonCode()
  {
    // With this returning false, XmlSerializer never writes UserLogonCode.
    return
      false;
  }

  /// <summary>
  /// Last logon connection.
  /// </summary>
  [XmlElement(KEY_CONNECTION_NAME)]
  public string ConnectionName
  {
    get
    {
      return
        null;
    }

    set
    {

    }
  }

  /// <summary>
  /// Serialization only allowed for Device, not logon session stuff.
  /// </summary>
  /// <returns>Should this be serialized?</returns>
  [EditorBrowsable(EditorBrowsableState.Never)]
  public bool ShouldSerializeConnectionName()
  {
    // With this returning false, XmlSerializer never writes ConnectionName.
    return
      false;
  }

  /// <summary>
  /// Old license.
  /// </summary>
  [XmlElement(KEY_LICENSE_KEY)]
  public byte[] LicenseKey
  {
    get
    {
      return null;
    }

    set
    {

    }
  }

  /// <summary>
  /// Serialization only allowed for Device, not logon session stuff.
  /// </summary>
  /// <returns>Should this be serialized?</returns>
  [EditorBrowsable(EditorBrowsableState.Never)]
  public bool ShouldSerializeLicenseKey()
  {
    // With this returning false, XmlSerializer never writes LicenseKey.
    return
      false;
  }

  /// <summary>
  /// Old license.
  /// </summary>
  [XmlElement("LicenseSerialNumber")]
  public byte[] LicenseSerialNumber
  {
    get
    {
      return null;
    }

    set
    {

    }
  }

  /// <summary>
  /// Serialization only allowed for Device, not logon session stuff.
  /// </summary>
  /// <returns>Should this be serialized?</returns>
  [EditorBrowsable(EditorBrowsableState.Never)]
  public bool ShouldSerializeLicenseSerialNumber()
  {
    // With this returning false, XmlSerializer never writes LicenseSerialNumber.
    return
      false;
  }
  #endregion
  
  #region Defaults per user

  /// <summary>
  /// Last file used.
  /// </summary>
  [XmlElement(KEY_EXPORT_DEFAULT_FILE_NAME_SQL)]
  public string ExportDefaultFileNameSql
  {
    get
    {
      // Each export default is a plain string. All are listed in
      // settingsAllowedToBeContentChecked, so the old and new names appear in the trace when they
      // change.
      return this.GetInternal<string>(
          KEY_EXPORT_DEFAULT_FILE_NAME_SQL
        );
    }

    set
    {
      this.SetInternal(
        globalState,
        runOptions,
        KEY_EXPORT_DEFAULT_FILE_NAME_SQL,
        value
      );
    }
  }

  /// <summary>
  /// Last file used.
  /// </summary>
  [XmlElement(KEY_EXPORT_DEFAULT_FILE_NAME_PDF)]
  public string ExportDefaultFileNamePdf
  {
    get
    {
      return this.GetInternal<string>(
          KEY_EXPORT_DEFAULT_FILE_NAME_PDF
        );
    }

    set
    {
      this.SetInternal(
        globalState,
        runOptions,
        KEY_EXPORT_DEFAULT_FILE_NAME_PDF,
        value
      );
    }
  }

  /// <summary>
  /// Last file used.
  /// </summary>
  [XmlElement(KEY_EXPORT_DEFAULT_FILE_NAME_XLS)]
  public string ExportDefaultFileNameXls
  {
    get
    {
      return this.GetInternal<string>(
          KEY_EXPORT_DEFAULT_FILE_NAME_XLS
        );
    }

    set
    {
      this.SetInternal(
        globalState,
        runOptions,
        KEY_EXPORT_DEFAULT_FILE_NAME_XLS,
        value
      );
    }
  }

  /// <summary>
  /// Last file used.
  /// </summary>
  [XmlElement(KEY_EXPORT_DEFAULT_FILE_NAME_XLSX)]
  public string ExportDefaultFileNameXlsx
  {
    get
    {
      return this.GetInternal<string>(
          KEY_EXPORT_DEFAULT_FILE_NAME_XLSX
        );
    }

    set
    {
      this.SetInternal(
        globalState,
        runOptions,
        KEY_EXPORT_DEFAULT_FILE_NAME_XLSX,
        value
      );
    }
  }

  /// <summary>
  /// Last file used.
  /// </summary>
  [XmlElement(KEY_EXPORT_DEFAULT_FILE_NAME_CSV)]
  public string ExportDefaultFileNameCsv
  {
    get
    {
      return this.GetInternal<string>(
          KEY_EXPORT_DEFAULT_FILE_NAME_CSV
        );
    }

    set
    {
      this.SetInternal(
        globalState,
        runOptions,
        KEY_EXPORT_DEFAULT_FILE_NAME_CSV,
        value
      );
    }
  }

  /// <summary>
  /// Last file used.
  /// </summary>
  [XmlElement(KEY_EXPORT_DEFAULT_FILE_NAME_TSV)]
  public string ExportDefaultFileNameTsv
  {
    get
    {
      return this.GetInternal<string>(
          KEY_EXPORT_DEFAULT_FILE_NAME_TSV
        );
    }

    set
    {
      this.SetInternal(
        globalState,
        runOptions,
        KEY_EXPORT_DEFAULT_FILE_NAME_TSV,
        value
      );
    }
  }

  /// <summary>
  /// Last file used.
  /// </summary>
  [XmlElement(KEY_EXPORT_DEFAULT_FILE_NAME_TXT)]
  public string ExportDefaultFileNameTxt
  {
    get
    {
      return this.GetInternal<string>(
          KEY_EXPORT_DEFAULT_FILE_NAME_TXT
        );
    }

    set
    {
      this.SetInternal(
        globalState,
        runOptions,
        KEY_EXPORT_DEFAULT_FILE_NAME_TXT,
        value
      );
    }
  }

  /// <summary>
  /// Last file used.
  /// </summary>
  [XmlElement(KEY_EXPORT_DEFAULT_FILE_NAME_XPS)]
  public string ExportDefaultFileNameXps
  {
    get
    {
      return this.GetInternal<string>(
          KEY_EXPORT_DEFAULT_FILE_NAME_XPS
        );
    }

    set
    {
      this.SetInternal(
        globalState,
        runOptions,
        KEY_EXPORT_DEFAULT_FILE_NAME_XPS,
        value
      );
    }
  }

  /// <summary>
  /// Last file used.
  /// </summary>
  [XmlElement(KEY_EXPORT_DEFAULT_FILE_NAME_XML)]
  public string ExportDefaultFileNameXml
  {
    get
    {
      return this.GetInternal<string>(
          KEY_EXPORT_DEFAULT_FILE_NAME_XML
        );
    }

    set
    {
      this.SetInternal(
        globalState,
        runOptions,
        KEY_EXPORT_DEFAULT_FILE_NAME_XML,
        value
      );
    }
  }

  /// <summary>
  /// Last file used.
  /// </summary>
  [XmlElement(KEY_EXPORT_DEFAULT_FILE_NAME_SQL_SELECT)]
  public string ExportDefaultFileNameSqlSelect
  {
    get
    {
      return this.GetInternal<string>(
          KEY_EXPORT_DEFAULT_FILE_NAME_SQL_SELECT
        );
    }

    set
    {
      this.SetInternal(
        globalState,
        runOptions,
        KEY_EXPORT_DEFAULT_FILE_NAME_SQL_SELECT,
        value
      );
    }
  }

  /// <summary>
  /// Last file used.
  /// </summary>
  [XmlElement(KEY_EXPORT_DEFAULT_FILE_NAME_SQL_CREATE_TABLE)]
  public string ExportDefaultFileNameSqlCreateTable
  {
    get
    {
      return this.GetInternal<string>(
          KEY_EXPORT_DEFAULT_FILE_NAME_SQL_CREATE_TABLE
        );
    }

    set
    {
      this.SetInternal(
        globalState,
        runOptions,
        KEY_EXPORT_DEFAULT_FILE_NAME_SQL_CREATE_TABLE,
        value
      );
    }
  }

  /// <summary>
  /// Last file used.
  /// </summary>
  [XmlElement(KEY_EXPORT_DEFAULT_FILE_NAME_JSON)]
  public string ExportDefaultFileNameJson
  {
    get
    {
      return this.GetInternal<string>(
          KEY_EXPORT_DEFAULT_FILE_NAME_JSON
        );
    }

    set
    {
      this.SetInternal(
        globalState,
        runOptions,
        KEY_EXPORT_DEFAULT_FILE_NAME_JSON,
        value
      );
    }
  }

  /// <summary>
  /// Last file used.
  /// </summary>
  [XmlElement(KEY_EXPORT_DEFAULT_FILE_NAME_NDJSON)]
  public string ExportDefaultFileNameNdJson
  {
    get
    {
      return this.GetInternal<string>(
          KEY_EXPORT_DEFAULT_FILE_NAME_NDJSON
        );
    }

    set
    {
      this.SetInternal(
        globalState,
        runOptions,
        KEY_EXPORT_DEFAULT_FILE_NAME_NDJSON,
        value
      );
    }
  }

  /// <summary>
  /// Last file used.
  /// </summary>
  [XmlElement(KEY_EXPORT_DEFAULT_FILE_NAME_JSON_DATASET)]
  public string ExportDefaultFileNameJsonDataSet
  {
    get
    {
      return this.GetInternal<string>(
          KEY_EXPORT_DEFAULT_FILE_NAME_JSON_DATASET
        );
    }

    set
    {
      this.SetInternal(
        globalState,
        runOptions,
        KEY_EXPORT_DEFAULT_FILE_NAME_JSON_DATASET,
        value
      );
    }
  }

  /// <summary>
  /// Last file used.
  /// </summary>
  [XmlElement(KEY_EXPORT_DEFAULT_FILE_NAME_HTML)]
  public string ExportDefaultFileNameHtml
  {
    get
    {
      return this.GetInternal<string>(
          KEY_EXPORT_DEFAULT_FILE_NAME_HTML
        );
    }

    set
    {
      this.SetInternal(
        globalState,
        runOptions,
        KEY_EXPORT_DEFAULT_FILE_NAME_HTML,
        value
      );
    }
  }

  /// <summary>
  /// Last file used.
  /// </summary>
  [XmlElement(KEY_EXPORT_DEFAULT_FILE_NAME_RTF)]
  public string ExportDefaultFileNameRtf
  {
    get
    {
      return this.GetInternal<string>(
          KEY_EXPORT_DEFAULT_FILE_NAME_RTF
        );
    }

    set
    {
      this.SetInternal(
        globalState,
        runOptions,
        KEY_EXPORT_DEFAULT_FILE_NAME_RTF,
        value
      );
    }
  }

  /// <summary>
  /// Last file used.
  /// </summary>
  [XmlElement(KEY_EXPORT_DEFAULT_FILE_NAME_DOC)]
  public string ExportDefaultFileNameDoc
  {
    get
    {
      return this.GetInternal<string>(
          KEY_EXPORT_DEFAULT_FILE_NAME_DOC
        );
    }

    set
    {
      this.SetInternal(
        globalState,
        runOptions,
        KEY_EXPORT_DEFAULT_FILE_NAME_DOC,
        value
      );
    }
  }
  
  #endregion

  #region User specific

  /// <summary>
  /// Registered audit events.
  /// </summary>
  [XmlElement(KEY_AUDIT_EVENTS)]
  public AuditEvents AuditEvents
  {
    get
    {
      // Kept in its own field rather than in the dictionary, so assigning it bypasses SetInternal:
      // no SettingChanging event, no trace and no change to SettingsChanged.
      return auditEvents;
    }

    set
    {
      auditEvents = value;
    }
  }

  /// <summary>
  /// The moment the language file was downloaded.
  /// </summary>
  [XmlElement(KEY_LAST_LANGUAGE_DOWNLOAD_UTC)]
  public DateTime? LastLanguageDownloadUtc
  {
    get
    {
      // Stored without any check against the current time.
      return
        this.GetInternal<DateTime?>(
          KEY_LAST_LANGUAGE_DOWNLOAD_UTC
        );
    }

    set
    {
      this.SetInternal(
        globalState,
        runOptions,
        KEY_LAST_LANGUAGE_DOWNLOAD_UTC,
        value
      );
    }
  }
  
  #endregion

  #region Main UI

  /// <summary>
  /// The device name the last time the window was rendered.
  /// </summary>
  [XmlElement(KEY_MAIN_WINDOW_SCREEN_DEVICE_NAME)]
  public string MainWindowScreenDeviceName
  {
    get
    {
      // Plain string; it is in settingsAllowedToBeContentChecked, so the old and new names are
      // traced.
      return
        this.GetInternal<string>(
            KEY_MAIN_WINDOW_SCREEN_DEVICE_NAME
          );
    }

    set
    {
      this.SetInternal(
        globalState,
        runOptions,
        KEY_MAIN_WINDOW_SCREEN_DEVICE_NAME,
        value
      );
    }
  }
  
  /// <summary>
  /// The last X-coordinate relative to the screen from top left where the window was present. 
  /// </summary>
  [XmlElement(KEY_MAIN_WINDOW_X)]
  public int? MainWindowX
  {
    get
    {
      // Nullable, so null means no window position has been stored yet.
      return
        this.GetInternal<int?>(
            KEY_MAIN_WINDOW_X
          );
    }

    set
    {
      this.SetInternal(
        globalState,
        runOptions,
        KEY_MAIN_WINDOW_X,
        value
      );
    }
  }

  /// <summary>
  /// The last Y-coordinate relative to the screen from top left where the window was present. 
  /// </summary>
  [XmlElement(KEY_MAIN_WINDOW_Y)]
  public int? MainWindowY
  {
    get
    {
      return
        this.GetInternal<int?>(
            KEY_MAIN_WINDOW_Y
          );
    }

    set
    {
      this.SetInternal(
        globalState,
        runOptions,
        KEY_MAIN_WINDOW_Y,
        value
      );
    }
  }

  /// <summary>
  /// The last width where the window was present. 
  /// </summary>
  [XmlElement(KEY_MAIN_WINDOW_WIDTH)]
  public int? MainWindowWidth
  {
    get
    {
      return
        this.GetInternal<int?>(
            KEY_MAIN_WINDOW_WIDTH
          );
    }

    set
    {
      this.SetInternal(
        globalState,
        runOptions,
        KEY_MAIN_WINDOW_WIDTH,
        value
      );
    }

  }

  /// <summary>
  /// The last height where the window was present. 
  /// </summary>
  [XmlElement(KEY_MAIN_WINDOW_HEIGHT)]
  public int? MainWindowHeight
  {
    get
    {
      return
        this.GetInternal<int?>(
            KEY_MAIN_WINDOW_HEIGHT
          );
    }

    set
    {
      this.SetInternal(
        globalState,
        runOptions,
        KEY_MAIN_WINDOW_HEIGHT,
        value
      );
    }
  }

  /// <summary>
  /// Indicates if the window was maximized.  
  /// </summary>
  [XmlElement(KEY_MAIN_WINDOW_IS_MAXIMIZED)]
  public bool? MainWindowIsMaximized
  {
    get
    {
      return
        this.GetInternal<bool?>(
            KEY_MAIN_WINDOW_IS_MAXIMIZED
          );
    }

    set
    {
      this.SetInternal(
        globalState,
        runOptions,
        KEY_MAIN_WINDOW_IS_MAXIMIZED,
        value
      );
    }
  }
  
  #endregion
  
  /// <summary>
  /// The number of minutes shown in the connection activity graph.
  /// </summary>
  [XmlElement(KEY_CONNECTION_ACTIVITY_GRAPH_MINUTES)]
  public int? ConnectionActivityGraphMinutes
  {
    get
    {
      // Stored without a range check; null until assigned.
      return
        this.GetInternal<int?>(
          KEY_CONNECTION_ACTIVITY_GRAPH_MINUTES
        );
    }

    set
    {
      this.SetInternal(
        globalState,
        runOptions,
        KEY_CONNECTION_ACTIVITY_GRAPH_MINUTES,
        value
      );
    }
  }
  
  #region Supporting methods

  /// <summary>
  /// Guards the first read in GetCurrent. Because it is a static readonly field, it is initialized
  /// before GetCurrent can run.
  /// </summary>
  private static readonly object instanceLock
    = new object();

  /// <summary>
  /// Keys whose string values SetInternal may write to the trace, both old and new; for any other
  /// key only the name is traced. The encrypted values, the device keys, the password and the
  /// license key entries are left out.
  /// </summary>
  private static readonly HashSet<string>
    settingsAllowedToBeContentChecked
      = new HashSet<string>
          {
            KEY_ALLOW_USER_INTERFACE_BETA_FUNCTIONALITY,
            KEY_AUTO_LOG_ON,
            KEY_CONNECTION_NAME,
            KEY_DATA_ACCESS_POINT_PORT_NUMBER,
            KEY_DATE_CREATED_UTC,
            KEY_DATE_FIRST_TIME_USE,
            KEY_DATE_LAST_TIME_DISCOVERY,
            KEY_DATE_TIME_LAST_ACCEPTED_UPGRADE,
            KEY_DATE_TIME_LAST_FAILED_DEPLOYMENT,
            KEY_DATE_TIME_LAST_FAILED_OPTIMIZATION,
            KEY_DATE_TIME_LAST_REJECTED_UPGRADE,
            KEY_DATE_TIME_LAST_SUCCESSFUL_OPTIMIZATION,
            KEY_DATE_TIME_LAST_UPGRADE_CHECK,
            KEY_DATE_TIME_LAST_UPGRADE_DETECTED_ON_START,
            KEY_DATE_TIME_ONLINE_ASSISTANCE_FIRST_ATTEMPT,
            KEY_DATE_TIME_ONLINE_ASSISTANCE_LAST_ATTEMPT,
            KEY_DATE_TIME_STORAGE_CRYPTO_LICENSING_KEY,
            KEY_DATE_TIME_STORAGE_DRARITIX_LICENSE_SERVICE_KEY,
            KEY_DATE_TIME_LICENSE_ACCEPTED,
            KEY_DAYS_BETWEEN_UPGRADE_CHECKS,
            KEY_EXPORT_DEFAULT_FILE_NAME_TSV,
            KEY_EXPORT_DEFAULT_FILE_NAME_CSV,
            KEY_EXPORT_DEFAULT_FILE_NAME_DOC,
            KEY_EXPORT_DEFAULT_FILE_NAME_HTML,
            KEY_EXPORT_DEFAULT_FILE_NAME_JSON,
            KEY_EXPORT_DEFAULT_FILE_NAME_JSON_DATASET,
            KEY_EXPORT_DEFAULT_FILE_NAME_PDF,
            KEY_EXPORT_DEFAULT_FILE_NAME_RTF,
            KEY_EXPORT_DEFAULT_FILE_NAME_SQL,
            KEY_EXPORT_DEFAULT_FILE_NAME_SQL_CREATE_TABLE,
            KEY_EXPORT_DEFAULT_FILE_NAME_SQL_SELECT,
            KEY_EXPORT_DEFAULT_FILE_NAME_TXT,
            KEY_EXPORT_DEFAULT_FILE_NAME_XLS,
            KEY_EXPORT_DEFAULT_FILE_NAME_XLSX,
            KEY_EXPORT_DEFAULT_FILE_NAME_XML,
            KEY_EXPORT_DEFAULT_FILE_NAME_XPS,
            KEY_INSTALLATION_CURRENT_VERSION,
            KEY_INSTALLATION_PREVIOUS_VERSION,
            KEY_LAST_ACCEPTED_LICENSE_VARIANT_CODE,
            KEY_LAST_ACCEPTED_LICENSE_VIA,
            KEY_LAST_SUCCESSFULLY_DEPLOYED_VERSION,
            KEY_LAST_SUCCESSFULLY_OPTIMIZED_VERSION,
            KEY_LAST_USED_APPLICATION_CLICK_ONCE_DISPLAY_NAME,
            KEY_LAST_USED_CHOOSE_FIELD_VALUE_SEARCH_MODE,
            KEY_LAST_USED_CONNECTION_ID,
            KEY_LAST_USED_CONNECTION_NAME,
            KEY_LAST_USED_ULTIMATE_CONNECTION_PROVIDER_NAME,
            KEY_LAST_LANGUAGE,
            KEY_LAST_LANGUAGE_DOWNLOAD_UTC,
            KEY_LAST_USED_USER_LOGON_CODE,
            KEY_MAIN_WINDOW_SCREEN_DEVICE_NAME,
            KEY_NUMBER_OF_DISCOVERIES,
            KEY_NUMBER_OF_ONLINE_ASSISTANCE_ATTEMPTS,
            KEY_NUMBER_OF_PRODUCT_INSTALLATION_DATABASE_CONNECTIONS_MADE,
            KEY_NUMBER_OF_PRODUCT_INSTALLATION_STARTS,
            KEY_PASSWORD_VERSION,
            KEY_QUERY_TOOL_EDITOR_DOCUMENT_JSON,
            KEY_QUERY_TOOL_EDITOR_LAST_CONTENTS,
            KEY_QUERY_TOOL_EDITOR_LAST_OPEN_SQL_FILE_NAME,
            KEY_QUERY_TOOL_EDITOR_LAST_OPEN_LOG_FILE_NAME,
            KEY_SAVE_CONNECTION_IN_KEYCHAIN,
            KEY_SAVE_PASSWORD,
            KEY_SOFTWARE_VERSION_LAST_DISCOVERY,
            KEY_USER_LOGON_CODE,
            KEY_VERSION,
            KEY_VERSION_LAST_DISCOVERY
          };
  #endregion

  private T GetInternal<T>(
    string property
  )
  {
    // Returns the stored object cast to T, or default(T) when the key is absent. The cast unboxes,
    // so the object must be of T's underlying type: an int stored via an int? setter reads back as
    // int or int?, but reading it as long throws InvalidCastException.
    if (
      dictionary.TryGetValue(
        property,
        out object vertical
      )
    )
    {
      return
        (T)vertical;
    }

    return
      default(T);
  }

  private void SetInternal(
    GlobalState            owner,
    ExecutionOptions runOptions,
    string property,
    object newValue
  )
  {
    // Subscribers see the key and the proposed value first. If Cancel is true after the handlers
    // have run, the method returns before anything is stored, traced or audited.
    if (SettingChanging != null)
    {
      SettingChangingEventArgs
        avoidQuestionMark_CS8600
          = new SettingChangingEventArgs(
              owner,
              runOptions,
              property,
              newValue,
              false // - cancel
            );

      SettingChanging(
        this,
        avoidQuestionMark_CS8600
      );

      // Register cancel request for what it is worth.
      if (avoidQuestionMark_CS8600.Cancel)
      {
        return;
      }
    }

    // The old value is captured before it is overwritten, so the trace and the audit can compare
    // both; a missing key counts as null.
    object oldValue;

    if (dictionary.ContainsKey(property))
    {
      oldValue = dictionary[property];
    }
    else
    {
      oldValue = null;
    }

    // When either side is a string, Equals compares by value. The allow list then decides whether
    // both values are printed or only the key name.
    if ((newValue is string)
        || (oldValue is string))
    {
      if (!Equals(
            newValue,
            oldValue
          )
         )
      {
        if (settingsAllowedToBeContentChecked.Contains(property))
        {
          DraritixTrace
            .WriteLine(
               owner,
               runOptions,
               $"String value of product installation user setting '{property}' changed from '{oldValue}' to '{newValue}'.",
               "itgenpis024"
             );
        }
        else
        {
          DraritixTrace
            .WriteLine(
               owner,
               runOptions,
               "String value of product installation user setting '"
               + property
               + "' changed.",
               "itgenpis025"
             );
        }

        // Any detected difference raises SettingsChanged, which stays true until Save or
        // ReadFromStorage clears it.
        SettingsChanged = true;
      }
    }
    else
    {
      if (newValue != oldValue)
      {
        // For non-string values, only the key name is traced, never the value.
        DraritixTrace
          .WriteLine(
             owner,
             runOptions,
             "Value of product installation user setting '"
             + property
             + "' changed.",
             "itgenpis026"
           );

        SettingsChanged = true;
      }
    }

    // The new value is stored even when no difference was detected.
    dictionary[property]
      = newValue;

    // Auditing requires IsLoaded, so values assigned before SetLoaded(true) are never audited.
    if (IsLoaded())
    {
      // Enumerable values are skipped. string and byte[] both implement IEnumerable, so string
      // settings and binary keys never produce an audit event here, only the trace above. Null on
      // either side still counts as auditable.
      if ((oldValue == null)
          || !(oldValue is IEnumerable))
      {
        if ((newValue == null)
            || !(newValue is IEnumerable))
        {
          // The comparer from GenericDataComparer decides whether the values differ for the audit;
          // a non-zero result registers itgenpig002 with the key, the old value and the new value.
          if (comparer.Compare(oldValue, newValue)
          != 0
             )
          {
            AuditEvents
              .RegisterEvent(
                 owner,
                 runOptions,
                 "itgenpig002",
                 "Changed setting of {0} from '{1}' to '{2}'.".FormatSafe(property, oldValue, newValue),
                 true
               );
          }
        }
      }
    }
  }

  /// <summary>
  /// Marks the settings as loaded or not and purges old audit events.
  /// </summary>
  public void SetLoaded(
    bool loaded
  )
  {
    // Sets the flag that enables auditing in SetInternal, then purges the audit log on every call,
    // whether loaded is true or false.
    isLoaded   = loaded;

    AuditEvents
      .Purge(
        7,
        100
      );
  }

  /// <summary>
  /// Context created in the constructor for the property accessors, which the XML serializer calls
  /// without any context of its own.
  /// </summary>
  private readonly GlobalState globalState;
  private readonly ExecutionOptions runOptions;
  /// <summary>
  /// Backing store for nearly all settings, keyed mostly by the KEY_ constants; an absent key reads
  /// as its type's default value.
  /// </summary>
  private Dictionary<string, object> dictionary;
  /// <summary>
  /// Used only by SetInternal, to decide whether a change is audited.
  /// </summary>
  private IComparer comparer = GenericDataComparer.GetComparer(false);
  /// <summary>
  /// Backing field of AuditEvents; GetCurrent and ReadFromStorage register events on it directly.
  /// </summary>
  private AuditEvents auditEvents;

  /// <summary>
  /// Initializes an instance of this class.
  /// </summary>
  public ProductInstallationUserSettings()
  {
    // XmlSerializer needs a public parameterless constructor, so the instance builds its own
    // context here because no caller can pass one in.
    globalState
      = GlobalState.ForAuto("d:\\smoke\\ws-master\\Draritix.Producer\\src\\Draritix.Producer.Base\\Settings\\ProductInstallationUserSettings.cs", ".ctor");

    runOptions
      = ProducerExecutionOptions
           .GetExecutionOptions(
              globalState,
              null,
              null,
              false,
              ".ctor"
            );

    // Starts empty, so every setting reads as its default until it is assigned.
    dictionary
      = new Dictionary<string, object>();

    // Assigned through the property setter, which only sets the field; GetCurrent relies on this
    // collection existing when it records a repair on a new instance.
    AuditEvents = new AuditEvents();
  }
}
// XMLOBJECT_END
