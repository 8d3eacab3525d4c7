/*
 * Keeps one user's settings for all products in a dictionary keyed by setting name, exposed as
 * XML-mapped properties, with one shared instance for the process. GetCurrent builds that instance
 * lazily under a lock through Load, which reads the settings file or falls back to a new instance
 * seeded from installation user data. If loading fails for a reason that is not transient,
 * GetCurrent puts a fresh instance in place, moves the broken file aside, writes an error file
 * next to it and saves. Every property setter goes through SetValue, which raises the cancelable
 * SettingChanging event, traces the change, sets SettingsChanged and stores the value. Once
 * SetLoaded(true) has been called, SetValue also records audit events. Save writes the file and
 * clears SettingsChanged.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Xml.Serialization;

using Draritix.Basics;
using Draritix.Data;
using Draritix.Producer.Data;

namespace Draritix.Producer
{
  /// <summary>
  /// Settings with Draritix-wide scope.
  /// </summary>
  /// <exception cref="System.Xml.XmlException">
  /// The element is not found or does not contain a valid value.
  /// </exception>
  [XmlRoot("UserSettings")]
  public class
    GlobalUserSettings :
    ISerializableQueryable
  {
    
                    private const int VersionBatch = 2;


    /// <summary> The version of the user settings.
    /// Version 1: combination of installation logon code and person logon code;
    /// Version 2: use of person logon code (courtesy of C# conditional compiler); from 2012-02-23
    /// Version 3: three less annoyances for first time users***.
    /// </summary>
    private const int VersionDataModel = 3;

    internal const int VersionObject = 1;

    /// <summary>
    /// Taken in the constructor and passed to every SetValue call from the property accessors,
    /// because property setters cannot take these as parameters.
    /// </summary>
    readonly GlobalState _owner;
    readonly ExecutionOptions _executionOptions;

    /// <summary>
    /// Set to true by SetValue when a stored value differs from the previous one. Load clears it
    /// after reading a file, and Save clears it after writing.
    /// </summary>
    private bool _settingsChanged = false;
    
    /// <summary>
    /// Changed only by SetLoaded. While it is false, SetValue records no audit events and
    /// SetPersonInformationValue leaves PersonInformationVia alone, so values seeded by the
    /// constructor are never audited.
    /// </summary>
    private bool _isLoaded = false;

    /// <summary>
    /// Backing store for every setting. A missing key reads as the type's default through GetValue.
    /// Some keys differ from their property names, for example "PersonPhoneWork" backs
    /// PersonPhoneWorkNumber.
    /// </summary>
    private Dictionary< string, object > dict;

    /// <summary>
    /// Shared instance handed out by GetCurrent. It is checked once without the lock and again
    /// inside it, so only one thread runs Load while it is still null.
    /// </summary>
    private static GlobalUserSettings _currentGlobalUserSettings;

    /// <summary>
    /// Has anything changed with respect to the information originally loaded?
    /// </summary>
    [XmlIgnore]
    public bool SettingsChanged { get => _settingsChanged; private set => _settingsChanged = value; }


    /// <summary>
    /// Was loading of the settings from the settings file succesful?
    /// </summary>
    /// <returns>{true} if loaded, otherwise {false}.</returns>
    public bool IsLoaded()
    {
      return _isLoaded;
    }

    /// <summary>
    /// Purges AuditEvents on every call, whether loaded is true or false, so AuditEvents must
    /// already be assigned.
    /// </summary>
    public void SetLoaded(bool loaded)
    {
      _isLoaded = loaded;

      AuditEvents.Purge(7, 100);                          // Somewhat random number out of a hat.
    }

    /// <summary>
    /// Path resolved by the most recent Load. It is stored before the file is read, so GetCurrent's
    /// failure path can still name the file when reading throws. When it is null or empty, no
    /// corrupt copy or error file is written.
    /// </summary>
    private static string _lastUsedUserSettingsFile;

    public static string LastUsedUserSettingsFile
    {
      get
      {
        return _lastUsedUserSettingsFile;
      }

      private set
      {
        _lastUsedUserSettingsFile = value;
      }
    }
    
    /// <summary>
    /// Used only in SetValue to decide whether a scalar change is worth an audit event.
    /// </summary>
    private IComparer comparer = GenericDataComparer.GetComparer(false);

    #region Constructor

    /// <summary>
    /// Seeds phone, email, first name and last name from installation user data, taking each one
    /// only when it is non-empty and passes its check. Because _isLoaded is still false, these
    /// assignments trace and set SettingsChanged but record no audit event and leave
    /// PersonInformationVia unset. If a serializer creates the object through this constructor,
    /// values read from the file later overwrite the seeded ones.
    /// </summary>
    public GlobalUserSettings()
    {
      _owner = GlobalState.ForAuto();
      _executionOptions = ProducerExecutionOptions.GetExecutionOptions(_owner, null);

      dict = new Dictionary<string, object>();

      // Created here so that SetLoaded and the recovery path in GetCurrent always have an audit
      // list to work on, even on an instance that was never read from a file.
      AuditEvents = new AuditEvents();

      bool setAsCurrentWhenMissing = true;
      // Makes the installation user data current, creating it when missing, before GetCurrent
      // reads it on the next line.
      InstallationUserData.LoadAsCurrent(_owner, _executionOptions, setAsCurrentWhenMissing);
      InstallationUserData iud = InstallationUserData.GetCurrent(_owner, _executionOptions, setAsCurrentWhenMissing);

      string phoneNumber = iud.UserPhoneNumber;
      if (!string.IsNullOrEmpty(phoneNumber) && Validation.CheckAcceptablePhoneNumber(_owner, _executionOptions, phoneNumber, false))
      {
        PersonPhoneWorkNumber = phoneNumber;
      }

      string emailAddress = iud.UserEmailAddress;
      if (!string.IsNullOrEmpty(emailAddress))
      {
        bool isValidFormat =
          EmailUtility
            .IsValidEmailAddressFormat(
              _owner,
              _executionOptions,
              emailAddress,
              false);

        // An email address that is present but malformed is only traced; PersonEmailAddress keeps
        // its default of null.
        if (isValidFormat)
        {
          PersonEmailAddress = emailAddress;
        }
        else
        {
          DraritixTrace.WriteLine(_owner, _executionOptions, "Registered email address was not taken over; its format is not valid.", TelemetryConstants.ProducerBaseConfigurationRegisteredEmailIsNotValid);
        }
      }

      string firstName = iud.UserFirstName;
      if (!string.IsNullOrEmpty(firstName) && Validation.CheckAcceptableFirstName(_owner, _executionOptions, firstName, false))
      {
        PersonFirstName = firstName;
      }

      string lastName = iud.UserLastName;
      if (!string.IsNullOrEmpty(lastName) && Validation.CheckAcceptableLastName(_owner, _executionOptions, lastName, false))
      {
        PersonLastName = lastName;
      }
    }

    #endregion

    #region SettingChanging-Event

    /// <summary>
    /// SetValue raises this before storing anything, and a handler can set Cancel to stop the
    /// change. The field target keeps the handler list out of field-based serialization.
    /// </summary>
    [field: NonSerialized]        // Must be seperated by space, newline, ..., otherwise C#-editor get greedy; autoindent gets lost.
    public event SettingChangingEventHandler SettingChanging;

    #endregion
    
    /// <summary>
    /// Retrieves a user settings file from this user's environment, or creates a new one when not present.
    /// </summary>
    /// <returns>The current user settings file.</returns>
    public static GlobalUserSettings GetCurrent(
      GlobalState owner,
      ExecutionOptions executionOptions)
    {
      // Fast path: once an instance exists it is returned without taking the lock. A later Load
      // never runs again in this process.
      if (_currentGlobalUserSettings == null)
      {
        try
        {
          lock (_currentGlobalUserSettingsLock)
          {
            if (_currentGlobalUserSettings == null)
            {
              // Load never returns null; when there is no file it returns a new seeded instance.
              GlobalUserSettings result = GlobalUserSettings.Load(owner, executionOptions);

              _currentGlobalUserSettings = result;

              // Copies the person details into ErrorConstants once, on first successful load.
              // Later changes to these properties are not copied over by this code.
              ErrorConstants.SettingsPersonFirstName = result.PersonFirstName;
              ErrorConstants.SettingsPersonLastName = result.PersonLastName;
              ErrorConstants.SettingsPersonEmployer = result.PersonEmployer;
              ErrorConstants.SettingsPersonPhoneWorkNumber = result.PersonPhoneWorkNumber;
              ErrorConstants.SettingsPersonPhoneMobileNumber = result.PersonPhoneMobileNumber;
              ErrorConstants.SettingsPersonPhoneSkype = result.PersonPhoneSkype;
              ErrorConstants.SettingsPersonEmailAddress = result.PersonEmailAddress;
              ErrorConstants.SettingsPersonEmailAddressSupportMessages = result.PersonEmailAddressSupportMessages;
              ErrorConstants.SettingsPersonEmailAddressNews = result.PersonEmailAddressNews;
              ErrorConstants.SettingsPersonGender = result.PersonGender;
            }
          }
        }
        catch (System.Threading.ThreadAbortException)
        {
          throw;
        }
        catch (Exception ex)
        {
          DraritixTrace.WriteLine(owner, executionOptions, $"Loading global user settings failed with an exception. {ex}", TelemetryConstants.ProducerBaseConfigurationLoadGlobalUserSettingsFailed);

          // Wraps the original exception with a translated message that names the file. Only the
          // non-transient path below reports it.
          Exception ex1 =
            new ValidationException(
                  owner,
                  executionOptions,
                  ErrorConstants.ErrorUserSettingsNotLoaded,
                  Producer.Data.DataContext.Current.Translations.fenladex_global_user_config_not_loaded_disabled_investigate_par1.FormatSafe(LastUsedUserSettingsFile),
                  innerException: ex
                  );

          // True only when neither the exception nor its direct inner exception is classified as
          // transient.
          bool mustRecord;

          // When the exception, or the exception it wraps, counts as transient, nothing is
          // replaced: _currentGlobalUserSettings stays null and the check after this block throws
          // DraritixSystemException. The next call to GetCurrent then tries to load the file
          // again.
          if (FailureClassifier.IsTransient(owner, executionOptions, ex))
          {
            mustRecord = false;        // We assume that since not all timeouts are automatically transient when wrapping another exception during handling.
          }
          else if (FailureClassifier.IsTransient(owner, executionOptions, ex?.InnerException))
          {
            mustRecord = false;        // See previous comment
          }
          else
          {
            mustRecord = true;
          }

          if (mustRecord)
          {
            // The fresh instance becomes current before the error is reported, so later calls
            // receive it and the final null check passes. It carries the constructor's seeded
            // person details.
            _currentGlobalUserSettings = new GlobalUserSettings();

            ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex1, false, null, true);

            // No attempts to save settings when these have not been saved yet.

            if (!string.IsNullOrEmpty(LastUsedUserSettingsFile))
            {
              // One timestamp serves both names, so the moved file and its error file pair up:
              // "a.xml" becomes "a.xml-corrupt-" plus the UTC time, and the error file adds
              // "-error".
              DateTime now = DateTime.UtcNow;

              string corruptSettingsCopy = $"{LastUsedUserSettingsFile}-corrupt-{now:yyyy-MM-dd-HH-mm-ss}";

              try
              {
                // Only IOException is absorbed here, for example when the source is gone or the
                // target exists. Any other exception from the move leaves this catch block after
                // _currentGlobalUserSettings has already been replaced.
                File.Move(LastUsedUserSettingsFile, corruptSettingsCopy);
              }
              catch (System.IO.IOException)
              {
                // Oh my. Noise.
              }

              string corruptSettingsErrorReason = $"{LastUsedUserSettingsFile}-corrupt-{now:yyyy-MM-dd-HH-mm-ss}-error";

              // All messages first, then all stack traces, separated by a blank line.
              string stackTrace = ex.GetAllMessages(owner, executionOptions) + "\n\n" + ex.GetAllStackTraces(owner, executionOptions);

              FileBasicUtility.WriteAllTextToFile(owner, executionOptions, corruptSettingsErrorReason, stackTrace);            // The error containing file is user readable, the broken settings file not.

              // Recorded on the new instance, so the event is written out by the Save below.
              _currentGlobalUserSettings.AuditEvents.RegisterEvent(owner, executionOptions, TelemetryConstants.ProducerBaseDataHubLogSettingsCopiedAfterCorruption, $"File repaired on corruption, broken file '{corruptSettingsCopy}', error: {ex}", false);
            }
            else
            {
              _currentGlobalUserSettings.AuditEvents.RegisterEvent(owner, executionOptions, TelemetryConstants.ProducerBaseDataHubLogSettingsCorruptedWhenLoading, $"File repaired on corruption, error: {ex}", false);
            }

            // Persists the fresh settings under the usual path, so the next process reads these
            // settings instead of trying the broken file again.
            _currentGlobalUserSettings.Save(owner, executionOptions);
          }
        }
      }

      // Null here only after a transient failure, because every other path either assigns an
      // instance or keeps the one that existed.
      if (_currentGlobalUserSettings == null)
      {
        throw
          new DraritixSystemException(
            owner,
            executionOptions,
            ErrorConstants.ErrorUserSettingsMissing,
            "Missing user settings.");
      }

      return _currentGlobalUserSettings;
    }

    /// <summary>
    /// Reads the raw dictionary value by storage key, or null when the key is absent. It skips the
    /// defaulting done by getters such as DateCreatedUtc and PersonGender. A null key throws from
    /// Dictionary.
    /// </summary>
    public object this[string key]
    {
      get
      {
        object value;
        if (dict.TryGetValue(key, out value))
          return value;

        return null;
      }
    }


    /// <summary>
    /// Returns the stored value cast to A, or default(A) when the key is absent; for example
    /// NumberOfApplicationStarts reads 0 on a new instance. The cast throws if the stored object is
    /// not of type A, so each key must always be written with its property's type.
    /// </summary>
    private A GetValue<A>(string property)
    {
      object value;
      if (dict.TryGetValue(property, out value))
      {
        return (A)value;
      }

      return default(A);
    }

    /// <summary>
    /// Order matters: a handler may cancel first, then the old value is fetched, the change is
    /// traced and flagged, the value is stored, and finally the change is audited if the settings
    /// are loaded.
    /// </summary>
    private void SetValue(GlobalState owner, ExecutionOptions executionOptions, string property, object newValue)
    {
      object oldValue;

      if (this.SettingChanging != null)
      {
        SettingChangingEventArgs ev = new SettingChangingEventArgs(owner, executionOptions, property, newValue, false);
        this.SettingChanging(this, ev);
        // A cancelled change returns before anything happens: no trace, no flag, no store and no
        // audit.
        if (ev.Cancel)
        {
          return;
        }
      }

      // An absent key counts as null, so setting null on a new key is not seen as a change.
      if (dict.ContainsKey(property))
      {
        oldValue = dict[property];
      }
      else
      {
        oldValue = null;
      }

      // String settings whose key starts with "Person" are traced with their new value. Other
      // string settings are traced by name only; for example, setting PersonEmployer traces its
      // text, while LastUsedExecutableDataHubPath traces only its name.
      if ((newValue is string) || (oldValue is string))
      {
        if (!object.Equals(newValue, oldValue))
        {
          if (property.StartsWith("Person"))
          {
            DraritixTrace.WriteLine(owner, executionOptions, $"String value of global user setting '{property}' changed to '{newValue}'.", TelemetryConstants.ProducerBaseDataHubSettingsChangedByUser);
          }
          else
          {
            DraritixTrace.WriteLine(owner, executionOptions, "String value of global user setting '" + property + "' changed.", TelemetryConstants.ProducerBaseDataHubStringSettingChanged);
          }

          this.SettingsChanged = true;
        }
      }
      else
      {
        // Boxed scalars compare by value, so storing 3 over 3 neither traces nor sets the flag.
        if (!object.Equals(newValue, oldValue))
        {
          DraritixTrace.WriteLine(owner, executionOptions, "Value of global user setting '" + property + "' changed.", TelemetryConstants.ProducerBaseDataHubSettingsChanged);
          this.SettingsChanged = true;
        }
      }

      // Stored even when the value is unchanged, so the dictionary always holds the last value
      // assigned.
      dict[property] = newValue;

      if (this.IsLoaded())
      {
        // Strings implement IEnumerable, so string and list settings skip this audit. Only scalars
        // such as int, double, bool? and DateTime? reach the comparer. For example,
        // NumberOfApplicationStarts going from 4 to 5 after SetLoaded(true) logs "from '4' to '5'"
        // when the comparer reports a difference.
        if (oldValue == null || !(oldValue is System.Collections.IEnumerable))
        {
          if (newValue == null || !(newValue is System.Collections.IEnumerable))
          {
            if (this.comparer.Compare(oldValue, newValue) != 0)
            {
              AuditEvents.RegisterEvent(owner, executionOptions, TelemetryConstants.ProducerBaseDataHubLogSettingMadeByUser, $"Changed setting of {property} from '{oldValue}' to '{newValue}'.", true);
            }
          }
        }
      }
    }

    /// <summary>
    /// Resolves the settings path afresh on each call and records it before reading. It returns the
    /// file's settings, or a new seeded instance when Read yields null. It never writes a file.
    /// </summary>
    internal static GlobalUserSettings Load(GlobalState owner, ExecutionOptions executionOptions)
    {
      LastUsedUserSettingsFile = FileBasicUtility.GetGlobalUserSettingsFile(owner, executionOptions);

      GlobalUserSettings result;

      result =
        SettingsFileStorage.Read<GlobalUserSettings>(
          owner,
          executionOptions,
          LastUsedUserSettingsFile);

      if (result != null)
      {
        DraritixTrace.WriteLine(owner, executionOptions, "Loaded global user settings belonging to {0}.".FormatSafe(LastUsedUserSettingsFile), TelemetryConstants.ProducerBaseConfigurationLoadGlobalUserSettingsLoadedFile);

        // Clears the flag that the constructor's seeding or the property assignments made while
        // reading may have raised, so a freshly read file does not count as changed.
        result.SettingsChanged = false;

        return result;
      }

      DraritixTrace.WriteLine(owner, executionOptions, "There is no file '{0}' to load global user settings from.".FormatSafe(LastUsedUserSettingsFile), TelemetryConstants.ProducerBaseConfigurationLoadGlobalUserSettingsNoSuchFile);

      // This instance is not marked loaded and may already report SettingsChanged from seeding;
      // nothing is written until Save is called.
      return new GlobalUserSettings();
    }

    /// <summary>
    /// Resolves the path again rather than using LastUsedUserSettingsFile. SettingsChanged is
    /// cleared only after Write returns, so a failed write leaves it set.
    /// </summary>
    public void Save(GlobalState owner, ExecutionOptions executionOptions)
    {
      string globalUserSettingsPath = FileBasicUtility.GetGlobalUserSettingsFile(owner, executionOptions);
      string comment = "Global settings for use across all Draritix products and installations for a specific user on this workstation.";

      string messageComment = FileUtility.FormatXmlFileComment(owner, executionOptions, globalUserSettingsPath, comment);

      SettingsFileStorage.Write(owner, executionOptions, globalUserSettingsPath, this, messageComment);

      this.SettingsChanged = false;
    }

    #region General

    [XmlElement("DateCreatedUtc")]
    public DateTime? DateCreatedUtc
    {
      get
      {
        // Reading this property can write: on first read it stores the current UTC time. That
        // raises SettingChanging and sets SettingsChanged on an otherwise untouched instance.
        DateTime? result = GetValue<DateTime?>("DateCreatedUtc");

        if (!result.HasValue)
        {
          result = DateTime.UtcNow;
          SetValue(_owner, _executionOptions, "DateCreatedUtc", result);
        }

        return result;
      }

      set
      {
        // A null assignment is replaced by the current UTC time, so this setting never reads as
        // null.
        if (!value.HasValue)
        {
          value = DateTime.UtcNow;
        }

        SetValue(_owner, _executionOptions, "DateCreatedUtc", value);
      }
    }

    [XmlElement("LastUsedExecutableDataHubPath")]
    public string LastUsedExecutableDataHubPath
    {
      get
      {
        return GetValue<string>("LastUsedExecutableDataHubPath");
      }

      set
      {
        SetValue(_owner, _executionOptions, "LastUsedExecutableDataHubPath", value);
      }
    }



    [XmlElement("LastUsedExecutableQueryToolPath")]
    public string LastUsedExecutableQueryToolPath
    {
      get
      {
        return GetValue<string>("LastUsedExecutableQueryToolPath");
      }

      set
      {
        SetValue(_owner, _executionOptions, "LastUsedExecutableQueryToolPath", value);
      }
    }
    #endregion

    #region Personal information

    /// <summary>
    /// Unsafe for threads, since created and closed in the same execution context.
    /// </summary>
    [ThreadStatic]
    private static string _personInformationChannel;
    
    /// <summary>
    /// Guards the creation of the shared instance in GetCurrent.
    /// </summary>
    private static readonly object _currentGlobalUserSettingsLock = new object();
    /// <summary>
    /// Sets the thread's channel label and returns an object that restores the previous label when
    /// disposed, so nested using blocks unwind in order. For example, if A is opened and then B,
    /// disposing B brings back A.
    /// </summary>
    public static IDisposable BeginPersonInformationChannel(string channel)
    {
      string oldPersonInformationChannel = _personInformationChannel;
      _personInformationChannel = channel;

      return new PersonInformationChannelRestorer(oldPersonInformationChannel);
    }

    /// <summary>
    /// Captures the label in effect before BeginPersonInformationChannel. Because the field is
    /// thread-static, it must be disposed on the thread that opened it.
    /// </summary>
    private sealed class PersonInformationChannelRestorer : IDisposable
    {
      private readonly string _oldPersonInformationChannel;

      public PersonInformationChannelRestorer(string oldPersonInformationChannel)
      {
        _oldPersonInformationChannel = oldPersonInformationChannel;
      }

      public void Dispose()
      {
        _personInformationChannel = _oldPersonInformationChannel;
      }
    }

    /// <summary>
    /// Used by the first name, last name and work phone setters. After a loaded instance takes a
    /// different value, PersonInformationVia becomes the current channel, or "interactive" when no
    /// channel is open. The comparison is against the requested value, so it runs even when a
    /// handler cancelled the store.
    /// </summary>
    private void SetPersonInformationValue(string property, string value)
    {
      string oldValue = GetValue<string>(property);

      SetValue(this._owner, this._executionOptions, property, value);

      if (IsLoaded() && !String.Equals(oldValue, value))
      {
        PersonInformationVia = _personInformationChannel ?? "interactive";
      }
    }

    [XmlElement("PersonInformationVia")]
    public string PersonInformationVia
    {
      get
      {
        return GetValue<string>("PersonInformationVia");
      }

      set
      {
        SetValue(_owner, _executionOptions, "PersonInformationVia", value);
      }
    }

    [XmlElement("PersonFirstName")]
    public string PersonFirstName
    {
      get
      {
        return GetValue<string>("PersonFirstName");
      }

      set
      {
        // Traces the full name before storing, whether or not a handler later cancels the change.
        DraritixTrace.WriteLine(_owner, _executionOptions, "Global user first name is '" + value + "'.", TelemetryConstants.ProducerBasePersonFirstNameIs);
        SetPersonInformationValue("PersonFirstName", value);
      }
    }

    [XmlElement("PersonLastName")]
    public string PersonLastName
    {
      get
      {
        return GetValue<string>("PersonLastName");
      }

      set
      {
        DraritixTrace.WriteLine(_owner, _executionOptions, "Global user last name is '" + value + "'.", TelemetryConstants.ProducerBasePersonLastNameIs);
        SetPersonInformationValue("PersonLastName", value);
      }
    }

    [XmlElement("PersonEmployer")]
    public string PersonEmployer
    {
      get
      {
        return GetValue<string>("PersonEmployer");
      }

      set
      {
        SetValue(_owner, _executionOptions, "PersonEmployer", value);
      }
    }

    [XmlElement("PersonEmployerAddressPostalCode")]
    public string PersonEmployerAddressPostalCode
    {
      get
      {
        return GetValue<string>("PersonEmployerAddressPostalCode");
      }

      set
      {
        SetValue(_owner, _executionOptions, "PersonEmployerAddressPostalCode", value);
      }
    }

    [XmlElement("PersonEmployerAddressCity")]
    public string PersonEmployerAddressCity
    {
      get
      {
        return GetValue<string>("PersonEmployerAddressCity");
      }

      set
      {
        SetValue(_owner, _executionOptions, "PersonEmployerAddressCity", value);
      }
    }

    [XmlElement("PersonEmployerAddressStreet")]
    public string PersonEmployerAddressStreet
    {
      get
      {
        return GetValue<string>("PersonEmployerAddressStreet");
      }

      set
      {
        SetValue(_owner, _executionOptions, "PersonEmployerAddressStreet", value);
      }
    }

    [XmlElement("PersonEmployerAddressStreet2")]
    public string PersonEmployerAddressStreet2
    {
      get
      {
        return GetValue<string>("PersonEmployerAddressStreet2");
      }

      set
      {
        SetValue(_owner, _executionOptions, "PersonEmployerAddressStreet2", value);
      }
    }

    [XmlElement("PersonEmployerPhoneWorkGeneral")]
    public string PersonEmployerPhoneWorkGeneral
    {
      get
      {
        return GetValue<string>("PersonEmployerPhoneWorkGeneral");
      }

      set
      {
        SetValue(_owner, _executionOptions, "PersonEmployerPhoneWorkGeneral", value);
      }
    }

    [XmlElement("PersonEmployerAddressCountry")]
    public string PersonEmployerAddressCountry
    {
      get
      {
        return GetValue<string>("PersonEmployerAddressCountry");
      }

      set
      {
        SetValue(_owner, _executionOptions, "PersonEmployerAddressCountry", value);
      }
    }    
    
    [XmlElement("PersonEmailAddress")]
    public string PersonEmailAddress
    {
      get
      {
        return GetValue<string>("PersonEmailAddress");
      }

      set
      {
        SetValue(_owner, _executionOptions, "PersonEmailAddress", value);
      }
    }

    [XmlElement("PersonEmailAddressSupportMessages")]
    public string PersonEmailAddressSupportMessages
    {
      get
      {
        return GetValue<string>("PersonEmailAddressSupportMessages");
      }

      set
      {
        SetValue(_owner, _executionOptions, "PersonEmailAddressSupportMessages", value);
      }
    }

    [XmlElement("PersonEmailAddressNews")]
    public string PersonEmailAddressNews
    {
      get
      {
        return GetValue<string>("PersonEmailAddressNews");
      }

      set
      {
        SetValue(_owner, _executionOptions, "PersonEmailAddressNews", value);
      }
    }

    /// <summary>
    /// The storage key and XML element are "PersonPhoneWork", not the property name, which matters
    /// when reading through the indexer.
    /// </summary>
    [XmlElement("PersonPhoneWork")]
    public string PersonPhoneWorkNumber
    {
      get
      {
        return GetValue<string>("PersonPhoneWork");
      }

      set
      {
        DraritixTrace.WriteLine(_owner, _executionOptions, "Global user phone number is '" + value + "'.", TelemetryConstants.ProducerBasePersonWorkPhoneNumberIs);
        SetPersonInformationValue("PersonPhoneWork", value);
      }
    }

    [XmlElement("PersonPhoneMobile")]
    public string PersonPhoneMobileNumber
    {
      get
      {
        return GetValue<string>("PersonPhoneMobile");
      }

      set
      {
        SetValue(_owner, _executionOptions, "PersonPhoneMobile", value);
      }
    }

    [XmlElement("PersonJobTitle")]
    public string PersonJobTitle
    {
      get
      {
        return GetValue<string>("PersonJobTitle");
      }

      set
      {
        SetValue(_owner, _executionOptions, "PersonJobTitle", value);
      }
    }

    [XmlElement("PersonPhoneSkype")]
    public string PersonPhoneSkype
    {
      get
      {
        return GetValue<string>("PersonPhoneSkype");
      }

      set
      {
        SetValue(_owner, _executionOptions, "PersonPhoneSkype", value);
      }
    }

    [XmlElement("PersonUrlLinkedIn")]
    public string PersonUrlLinkedIn
    {
      get
      {
        return GetValue<string>("PersonUrlLinkedIn");
      }

      set
      {
        SetValue(_owner, _executionOptions, "PersonUrlLinkedIn", value);
      }
    }

    [XmlElement("PersonUrlFacebook")]
    public string PersonUrlFacebook
    {
      get
      {
        return GetValue<string>("PersonUrlFacebook");
      }

      set
      {
        SetValue(_owner, _executionOptions, "PersonUrlFacebook", value);
      }
    }

    [XmlElement("PersonUrlXing")]
    public string PersonUrlXing
    {
      get
      {
        return GetValue<string>("PersonUrlXing");
      }

      set
      {
        SetValue(_owner, _executionOptions, "PersonUrlXing", value);
      }
    }

    [XmlElement("PersonUrlTwitter")]
    public string PersonUrlTwitter
    {
      get
      {
        return GetValue<string>("PersonUrlTwitter");
      }

      set
      {
        SetValue(_owner, _executionOptions, "PersonUrlTwitter", value);
      }
    }

    [XmlElement("PersonUrlWebsite")]
    public string PersonUrlWebsite
    {
      get
      {
        return GetValue<string>("PersonUrlWebsite");
      }

      set
      {
        SetValue(_owner, _executionOptions, "PersonUrlWebsite", value);
      }
    }

    [XmlElement("PreferredSupportEngineer")]
    public string PreferredSupportEngineer
    {
      get
      {
        return GetValue<string>("PreferredSupportEngineer");
      }

      set
      {
        SetValue(_owner, _executionOptions, "PreferredSupportEngineer", value);
      }
    }

    [XmlElement("PersonUrlBlog")]
    public string PersonUrlBlog
    {
      get
      {
        return GetValue<string>("PersonUrlBlog");
      }

      set
      {
        SetValue(_owner, _executionOptions, "PersonUrlBlog", value);
      }
    }

    [XmlElement("PersonUrlRss")]
    public string PersonUrlRss
    {
      get
      {
        return GetValue<string>("PersonUrlRss");
      }

      set
      {
        SetValue(_owner, _executionOptions, "PersonUrlRss", value);
      }
    }

    [XmlElement("PersonEmployerUrlWebsite")]
    public string PersonEmployerUrlWebsite
    {
      get
      {
        return GetValue<string>("PersonEmployerUrlWebsite");
      }

      set
      {
        SetValue(_owner, _executionOptions, "PersonEmployerUrlWebsite", value);
      }
    }

    [XmlElement("PersonLogOnCodeDraritixSupport")]
    public string PersonLogOnCodeDraritixSupport
    {
      get
      {
        return GetValue<string>("PersonLogOnCodeDraritixSupport");
      }

      set
      {
        SetValue(_owner, _executionOptions, "PersonLogOnCodeDraritixSupport", value);
      }
    }

    [XmlElement("PersonGender")]
    public string PersonGender
    {
      get
      {
        string result = GetValue<string>("PersonGender");

        // The comparison is case-sensitive, so "m" is treated as unknown.
        if (result != Producer.PersonGender.M.ToString() &&
            result != Producer.PersonGender.F.ToString() &&
            result != Producer.PersonGender.X.ToString()
          )
        {
          // Any value other than the M, F or X enum names, including null on a new instance, is
          // replaced by X and stored. The read then also sets SettingsChanged.
          result = Producer.PersonGender.X.ToString();
          SetValue(_owner, _executionOptions, "PersonGender", result);
        }

        return result;
      }

      set
      {
        SetValue(_owner, _executionOptions, "PersonGender", value);
      }
    }

    [XmlElement("PersonSendNews")]
    public bool? PersonSendNews
    {
      get
      {
        return GetValue<bool?>("PersonSendNews");
      }

      set
      {
        SetValue(_owner, _executionOptions, "PersonSendNews", value);
      }
    }

    [XmlElement("DateTimePersonSendNewsLastAsked")]
    public DateTime? DateTimePersonSendNewsLastAsked
    {
      get
      {
        return GetValue<DateTime?>("DateTimePersonSendNewsLastAsked");
      }

      set
      {
        SetValue(_owner, _executionOptions, "DateTimePersonSendNewsLastAsked", value);
      }
    }

    [XmlElement("DateTimeLastPublicationDateShownRssFeed")]
    public DateTime? DateTimeLastPublicationDateShownRssFeed
    {
      get
      {
        return GetValue<DateTime?>("DateTimeLastPublicationDateShownRssFeed");
      }

      set
      {
        SetValue(_owner, _executionOptions, "DateTimeLastPublicationDateShownRssFeed", value);
      }
    }

    [XmlElement("PersonSendSupportMessages")]
    public bool? PersonSendSupportMessages
    {
      get
      {
        return GetValue<bool?>("PersonSendSupportMessages");
      }

      set
      {
        SetValue(_owner, _executionOptions, "PersonSendSupportMessages", value);
      }
    }

    [XmlElement("DateTimePersonSendSupportMessagesLastAsked")]
    public DateTime? DateTimePersonSendSupportMessagesLastAskedUtc
    {
      get
      {
        return GetValue<DateTime?>("DateTimePersonSendSupportMessagesLastAsked");
      }

      set
      {
        SetValue(_owner, _executionOptions, "DateTimePersonSendSupportMessagesLastAsked", value);
      }
    }

    /// <summary>
    /// Absent in older files, in which case it reads as 0.
    /// </summary>
    [XmlElement("NumberOfOnlineAssistanceAttempts")]
    public int NumberOfOnlineAssistanceAttempts
    {
      get
      {
        return GetValue<int>("NumberOfOnlineAssistanceAttempts");
      }

      set
      {
        SetValue(_owner, _executionOptions, "NumberOfOnlineAssistanceAttempts", value);
      }
    }

    [XmlElement("DateTimeOnlineAssistanceFirstAttempt")]
    public DateTime? DateTimeOnlineAssistanceFirstAttemptUtc
    {
      get
      {
        return GetValue<DateTime?>("DateTimeOnlineAssistanceFirstAttempt");
      }

      set
      {
        SetValue(_owner, _executionOptions, "DateTimeOnlineAssistanceFirstAttempt", value);
      }
    }

    [XmlElement("DateTimeOnlineAssistanceLastAttempt")]
    public DateTime? DateTimeOnlineAssistanceLastAttemptUtc
    {
      get
      {
        return GetValue<DateTime?>("DateTimeOnlineAssistanceLastAttempt");
      }

      set
      {
        SetValue(_owner, _executionOptions, "DateTimeOnlineAssistanceLastAttempt", value);
      }
    }

    /// <summary>
    /// Reads 0 when never set; the same holds for LastAvailableLatency.
    /// </summary>
    [XmlElement("LastAvailableBandwidth")]
    public double LastAvailableBandwidth
    {
      get
      {
        return GetValue<double>("LastAvailableBandwidth");
      }

      set
      {
        SetValue(_owner, _executionOptions, "LastAvailableBandwidth", value);
      }
    }

    [XmlElement("LastAvailableLatency")]
    public double LastAvailableLatency
    {
      get
      {
        return GetValue<double>("LastAvailableLatency");
      }

      set
      {
        SetValue(_owner, _executionOptions, "LastAvailableLatency", value);
      }
    }

    #endregion Personal information

    #region Personal cache

    [XmlElement("DateFirstTimeUse")]
    public DateTime? DateFirstTimeUseUtc
    {
      get
      {
        return GetValue<DateTime?>("DateFirstTimeUse");
      }

      set
      {
        SetValue(_owner, _executionOptions, "DateFirstTimeUse", value);
      }
    }

    /// <summary>
    /// Date of last machine signature discovery.
    /// </summary>
    [XmlElement("DateLastTimeDiscovery")]
    public DateTime? DateLastTimeDiscoveryUtcOBSOLETE
    {
      get
      {
        // Always reads null and discards assignments, so a value present in an older file is
        // dropped on load.
        return null;
      }

      set
      {
      }
    }

    [XmlElement("DateLastConnectionSuccesful")]
    public DateTime? DateLastConnectionSuccesful
    {
      get
      {
        return GetValue<DateTime?>("DateLastConnectionSuccesful");
      }

      set
      {
        SetValue(_owner, _executionOptions, "DateLastConnectionSuccesful", value);
      }
    }

    /// <summary>
    /// Returns the stored list itself. Adding to or removing from it does not pass through
    /// SetValue, so SettingsChanged stays unchanged; the property must be assigned for a change to
    /// be flagged. It reads null when never set.
    /// </summary>
    [XmlArray("RecentFileCache")]
    [XmlArrayItem("RecentFile")]
    public RecentFileCacheList RecentFileCache
    {
      get
      {
        return GetValue<RecentFileCacheList>("RecentFileCache");
      }

      set
      {
        SetValue(_owner, _executionOptions, "RecentFileCache", value);
      }
    }

    [XmlArray("FavoriteDatabaseCache")]
    [XmlArrayItem("FavoriteDatabase")]
    public FavoriteDatabaseList FavoriteDatabaseCache
    {
      get
      {
        return GetValue<FavoriteDatabaseList>("FavoriteDatabaseCache");
      }

      set
      {
        SetValue(_owner, _executionOptions, "FavoriteDatabaseCache", value);
      }
    }
    
    [XmlArray("PasswordFiles")]
    [XmlArrayItem("PasswordFile")]
    public PasswordFileList PasswordFiles
    {
      get
      {
        return GetValue<PasswordFileList>("PasswordFiles");
      }

      set
      {
        SetValue(_owner, _executionOptions, "PasswordFiles", value);
      }
    }

    [XmlElement("VersionLastDiscovery")]
    public int? VersionLastDiscoveryOBSOLETE
    {
      get
      {
        // Like the other obsolete members, it reads null and ignores assignment, so the element is
        // dropped from older files.
        return null;
      }

      set
      {
      }
    }

    [XmlElement("Version")]
    public int Version
    {
      get
      {
        // The stored value is floored at VersionDataModel: a stored 1 or an absent 0 reads as 3,
        // while 5 stays 5. The floor is not written back.
        int result = GetValue<int>("Version");

        if (result < VersionDataModel)
        {
          result = VersionDataModel;
        }

        return result;
      }

      set
      {
        SetValue(_owner, _executionOptions, "Version", value);
      }
    }

    [XmlElement("NumberOfApplicationStarts")]
    public int NumberOfApplicationStarts
    {
      get
      {
        return GetValue<int>("NumberOfApplicationStarts");
      }

      set
      {
        SetValue(_owner, _executionOptions, "NumberOfApplicationStarts", value);
      }
    }

    [XmlElement("NumberOfConnectionsMade")]
    public int NumberOfDatabaseConnectionsMade
    {
      get
      {
        return GetValue<int>("NumberOfConnectionsMade");
      }

      set
      {
        SetValue(_owner, _executionOptions, "NumberOfConnectionsMade", value);
      }
    }

    #endregion Personal cache

    #region Obsolete Personal cache, caller no longer relevant after version 1

    /// <summary>
    /// User name used for the last login.
    /// </summary>
    [XmlElement("UserName")]
    public string UserName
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
    /// With the ShouldSerialize naming pattern of XmlSerializer, returning false keeps this element
    /// out of written files. The empty setter drops whatever an older file contains; the other
    /// obsolete members here follow the same scheme.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public bool ShouldSerializeUserName()
    {
      return false;
    }

    [XmlElement("LastLanguage")]
    public string LastLanguage
    {
      get
      {
        return null;
      }

      set
      {
      }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public bool ShouldSerializeLastLanguage()
    {
      return false;
    }

    [XmlElement("UserLogonCode")]
    public string UserLogonCode
    {
      get
      {
        return null;
      }

      set
      {
      }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public bool ShouldSerializeUserLogonCode()
    {
      return false;
    }

    /// <summary>
    /// Name of the last used connection.
    /// </summary>
    [XmlElement("ConnectionName")]
    public string ConnectionName
    {
      get
      {
        return null;
      }

      set
      {
      }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public bool ShouldSerializeConnectionName()
    {
      return false;
    }

    /// <summary>
    /// Password used for the last login.
    /// </summary>
    [XmlElement("Password")]
    public string Password
    {
      get
      {
        return null;
      }

      set
      {
      }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public bool ShouldSerializePassword()
    {
      return false;
    }

    [XmlElement("SavePassword")]
    public bool SavePassword
    {
      get
      {
        // Always false, so any value read from an older file has no effect.
        return false;
      }

      set
      {
      }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public bool ShouldSerializeSavePassword()
    {
      return false;
    }

    [XmlElement("AutoConnect")]
    public bool AutoConnect
    {
      get
      {
        return false;
      }

      set
      {
      }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public bool ShouldSerializeAutoConnect()
    {
      return false;
    }

    [XmlElement(ElementName = "Connections")]
    public SerializableDefinedDatabases DefinedDatabases
    {
      get
      {
        // Returns a new empty object on every read and never stores one;
        // ShouldSerializeDefinedDatabases keeps it out of written files.
        return new SerializableDefinedDatabases();
      }

      set
      {
      }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public bool ShouldSerializeDefinedDatabases()
    {
      return false;
    }

    #endregion Obsolete Personal cache, caller no longer relevant after version 1

    #region Audit handling

    /// <summary>
    /// Assigned by the constructor and replaced when a read file supplies the element. GetCurrent
    /// registers recovery events on it, SetValue adds change events, and SetLoaded purges it.
    /// </summary>
    private AuditEvents _auditEvents;

    [XmlElement("AuditEvents")]
    public AuditEvents AuditEvents
    {
      get
      {
        return _auditEvents;
      }

      set
      {
        _auditEvents = value;
      }
    }

    #endregion Audit handling
  }
}
