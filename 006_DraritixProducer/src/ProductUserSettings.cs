/*
 * Holds one user's product settings in memory and reads and writes them through a settings file.
 * The settings are an open string-keyed dictionary plus partition selections and audit events.
 * GetCurrent lazily creates one shared instance through Load. If loading throws, it puts an empty
 * instance in place, moves the broken file aside with an error file beside it, records an audit
 * event and saves at once. Typed properties read and write the dictionary through GetValueFor and
 * SetValueOf, so every change raises SettingChanging, may mark SettingsChanged, and, once
 * SetLoaded(true) has been called, registers an audit event for scalar changes. Save merges
 * partition selections into the audit events, purges them, writes the file and clears the flag.
 */
using System;
using System.Threading;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json.Serialization;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Producer.Data;
using DataContext = Draritix.Producer.Data.DataContext;
namespace Draritix.Producer;

[System.Xml.Serialization.XmlRootAttribute(ElementName = @"ProductUserSettings")]
[JsonDocumentation(
    "User settings shared across all Draritix products on this workstation: audit events, partition selections, and an open dictionary of product-specific settings.",
    Title = "Product User Settings",
    AvailableSince = "17.32")]
public class ProductUserSettings : ISerializableQueryable
{
    /// <summary>
    /// The typed properties and surrogate setters use this owner state and the execution options
    /// below, because they take no owner parameters of their own; a constructor sets both once.
    /// </summary>
    readonly GlobalState ownerState;

    readonly ExecutionOptions ownerExecutionOptions;

    /// <summary>
    /// SetValueOf sets this when it detects a change; Load clears it after reading and Save clears
    /// it after writing.
    /// </summary>
    bool settingsChanged;

    /// <summary>
    /// While this is false, SetValueOf still stores values and flags changes but registers no audit
    /// events.
    /// </summary>
    bool loaded;

    /// <summary>
    /// SetValueOf uses this comparer only to decide whether a scalar change deserves an audit
    /// event, not whether SettingsChanged is set.
    /// </summary>
    IComparer comparer = GenericDataComparer.GetComparer(false);

    /// <summary>
    /// Use with caution..
    /// </summary>
    [JsonDocumentation(
        "Not part of the JSON contract; kept for the application's own use to tell whether the settings in memory differ from those on disk.",
        AvailableSince = "17.32")]
    [System.Xml.Serialization.XmlIgnore]
    [JsonIgnore]
    public bool SettingsChanged
    {
        get { return settingsChanged; }
        private set { settingsChanged = value; }
    }

    public bool IsLoaded()
    { return loaded; }

    /// <summary>
    /// Besides setting the flag, this purges the audit events with the same arguments that Save
    /// uses.
    /// </summary>
    public void SetLoaded(bool loaded)
    {
        this.loaded = loaded;
        AuditEvents.Purge(45, 100);
    }

    /// <summary>
    /// This is static, so all instances share it; Load sets it before reading, even to an empty
    /// value, and GetCurrent's recovery uses it to name and move the broken file.
    /// </summary>
    public static string LastUsedUserSettingsFile { get; private set; }

    /// <summary>
    /// SetValueOf raises this before it stores anything; a handler that sets Cancel drops the
    /// change entirely, with no flag and no audit event.
    /// </summary>
    public event SettingChangingEventHandler SettingChanging;

    /// <summary>
    /// This gives XmlSerializer its parameterless constructor; with no owner passed in, it creates
    /// its own owner state and derives execution options from it.
    /// </summary>
    public ProductUserSettings()
    {
        ownerState = GlobalState.ForAuto();
        ownerExecutionOptions = ProducerExecutionOptions.GetExecutionOptions(ownerState, null);

        // A new instance starts with an empty dictionary and empty audit events, never null;
        // partition selections are initialised at their field.
        Settings = new Dictionary<string, object>();
        AuditEvents = new AuditEvents();
    }

    /// <summary>
    /// Load and GetCurrent use this to create empty settings for the given owner.
    /// </summary>
    public ProductUserSettings(GlobalState owner, ExecutionOptions executionOptions)
    {
        ownerState = owner;
        ownerExecutionOptions = executionOptions;

        Settings = new Dictionary<string, object>();
        AuditEvents = new AuditEvents();
    }

    /// <summary>
    /// This stays null until the first GetCurrent; after a failed load it holds the empty
    /// replacement.
    /// </summary>
    static ProductUserSettings current;
    static readonly object currentLock = new();
    /// <summary>
    /// This is the result when neither the in-memory selection nor the environment variable
    /// switches privacy mode off.
    /// </summary>
    const bool defaultEnablePrivacyMode = true;

    /// <summary>
    /// Environment variable to switch off privacy mode.
    ///
    /// Default on. Off when the environment variable is 1 or true,
    /// unless the selection of the general configuration for this session decides otherwise.
    /// </summary>
    const string disablePrivacyModeEnvironmentVariable = "DRARITIX_DISABLE_PRIVACY_MODE";

    /// <summary>
    /// The configuration selection, taking precedence over the environment variable.
    /// Kept in memory only.
    /// </summary>
    System.Nullable<bool> enablePrivacyModeSelection;

    /// <summary>
    /// Current settings; this may load it from disk.
    /// </summary>
    /// <param name="owner">Owner of action.</param>
    /// <param name="executionOptions">Execution options.</param>
    public static ProductUserSettings GetCurrent(GlobalState owner, ExecutionOptions executionOptions)
    {
        // This is double-checked locking: the outer test skips the lock once an instance exists,
        // and the inner test stops two threads from both loading. The catch lies outside the lock,
        // so recovery runs unlocked.
        if (current == null)
        {
            try
            {
                lock (currentLock)
                {
                    if (current == null)
                    {
                        current = Load(owner, executionOptions);
                    }
                }
            }
            catch (ThreadAbortException)
            { throw; }
            #pragma warning disable CA1031
            catch (Exception e)
            #pragma warning restore CA1031
            {
                // Every exception except a thread abort ends up here; the raw exception goes to
                // the trace, and the user-facing report follows.
                DraritixTrace
                    .WriteLine(
                        owner,
                        executionOptions,
                        $"Loading product user settings failed with an exception. {e}",
                        "itgenpis029",
                        LoggingLevel.Error
                    );

                // This validation exception names the settings file; it goes to the error helper,
                // and its text is also written into the audit event.
                var fileException =
                    new ValidationException(
                        owner,
                        executionOptions,
                        "itgenpus001",
                        DataContext.Current.Translations.fenladex_pus001_user_message_par1.FormatSafe(LastUsedUserSettingsFile),
                        DataContext.Current.Translations.fenladex_pus001_hint,
                        innerException: e
                    );

                // The empty instance is assigned before the error is reported, so current is never
                // null when the method returns, even after a failure.
                current = new ProductUserSettings(owner, executionOptions);

                ApplicationErrorHelper
                    .HandleUnexpectedException(owner,
                        executionOptions,
                        null, fileException
                    );

                // A file can be moved aside only when a path was known; without one, only an audit
                // event with a different code is registered.
                if (!string.IsNullOrEmpty(LastUsedUserSettingsFile))
                {
                    // Keep the corrupt settings for investigation.

                    var now = DateTime.UtcNow;
                    // The UTC timestamp has one-second resolution; if the move fails with an
                    // IOException, for instance because the target already exists, the failure is
                    // ignored and recovery goes on.
                    var targetfile = $"{LastUsedUserSettingsFile}-corrupt-{now:yyyy-MM-dd-HH-mm-ss}";

                    try
                    { File.Move(LastUsedUserSettingsFile, targetfile); }
                    catch (IOException)
                    { }

                    // These three limits are passed as the last arguments of WriteAllTextToFile
                    // below.
                    const int targetColumns = 3;
                    const int maximumStackTraceCount = 250;
                    const int maximumMessageCount = 100;

                    // The error text is all messages, a blank line, then all stack traces; it is
                    // written next to the moved file under the same timestamp with an "-error"
                    // suffix, so the two files pair up.
                    var errorText =
                        $"{e.GetAllMessages(owner, executionOptions, false, null, true, true, true, true)}\n\n{e.GetAllStackTraces(owner, executionOptions, true, true, true)}";

                    var targetfileError =
                        $"{LastUsedUserSettingsFile}-corrupt-{now:yyyy-MM-dd-HH-mm-ss}-error";

                    FileBasicUtility.WriteAllTextToFile(owner,
                        executionOptions,
                        targetfileError,
                        errorText,
                        false,
                        null,
                        false,
                        targetColumns,
                        maximumStackTraceCount,
                        maximumMessageCount
                    );

                    // The audit event records the new name of the broken file together with the
                    // exception text, so the saved settings point to the evidence.
                    current
                        .AuditEvents
                        .RegisterEvent(owner,
                            executionOptions,
                            "itgenpig004",
                            $"File repaired on corruption, broken file '{targetfile}', error: {fileException}",
                            false
                        );
                }
                else
                {
                    // With no file path known, only the error is recorded.
                    current
                        .AuditEvents
                        .RegisterEvent(owner,
                            executionOptions,
                            "itgenpig008",
                            $"File repaired on corruption, error: {fileException}",
                            false
                        );
                }

                // Store it directly for a file recovered from corruption.
                    
                current
                    .Save(owner,
                        executionOptions
                    );
            }
        }

        // Callers get the same shared object, whether it was loaded or recovered.
        return current;
    }

    /// <summary>
    /// The indexer returns the raw stored value without conversion, and null when the dictionary is
    /// null or the key is missing.
    /// </summary>
    public object this[string key]
    {
        get
        {
            if (Settings == null)
            { return null; }

            return Settings.TryGetValue(key, out var value) ? value : null;
        }
    }

    /// <summary>
    /// A stored value already of type T is returned as is; otherwise DataUtility.ConvertTo converts
    /// it. The default of T comes back when the dictionary is null or the key is absent, so
    /// NumberOfStarts on a new file reads 0.
    /// </summary>
    public T GetValueFor<T>(GlobalState owner, ExecutionOptions executionOptions, string property)
    {
        if (Settings == null)
        { return default; }

        if (Settings.TryGetValue(property, out var value))
        {
            // A boxed DateTime also passes this test when T is DateTime?.
            if (value is T forT)
            { return forT; }

            return DataUtility.ConvertTo<T>(owner, executionOptions, value);
        }

        return default;
    }

    /// <summary>
    /// The flow is: raise SettingChanging, stop if cancelled, detect a change for SettingsChanged,
    /// store the value, then, only when loaded, audit scalar changes.
    /// </summary>
    public void SetValueOf<T>(GlobalState owner, ExecutionOptions executionOptions, string property, T newValue)
    {
        var eventArgs =
            new SettingChangingEventArgs(
                owner,
                executionOptions,
                property,
                newValue,
                false
            );

        SettingChanging
            ?.Invoke(this,
                eventArgs
            );

        if (eventArgs.Cancel)
        { return; }

        // The dictionary is recreated here if a surrogate setter set it to null.
        Settings ??= new Dictionary<string, object>();

        // A missing key counts as an existing value of null.
        object existingValue;

        if (Settings.ContainsKey(property))
        { existingValue = Settings[property]; }
        else
        { existingValue = null; }

        // If either side is a string, the values are compared by value. Any other value counts as
        // changed unless the very same object is stored again.
        if (newValue is string || existingValue is string)
        {
            if (!Equals(newValue, existingValue))
            {
                DraritixTrace
                    .WriteLine(owner,
                        executionOptions,
                        $"String value of product user setting '{property}' changed.",
                        "itgenpis030",
                        LoggingLevel.Info
                    );

                SettingsChanged = true;
            }
        }
        else if (!ReferenceEquals(newValue, existingValue))
        {
            DraritixTrace
                .WriteLine(owner,
                    executionOptions,
                    $"Value of product user setting '{property}' changed.",
                    "itgenpis031",
                    LoggingLevel.Info
                );

            SettingsChanged = true;
        }

        // The value is stored whether or not it counted as a change.
        Settings[property] = newValue;

        if (IsLoaded())
        {
            // Only changes of single values in loaded state are registered.

            if ((existingValue is string || existingValue is not IEnumerable)
                && (newValue is string || newValue is not IEnumerable)
            )
            {
                // For example, NumberOfStarts going from 4 to 5 compares as non-zero and registers
                // an event with that property's own code.
                if (comparer.Compare(existingValue, newValue) != 0)
                {
                    // Known property names map to their own message codes; any other key,
                    // including free-style settings, falls back to the generic code.
                    // "NumberOfConnectionsMade" is the key that NumberOfDatabaseConnectionsMade
                    // stores under.
                    var code = property switch
                    {
                        "NumberOfStarts" => "itgenpig012",
                        "NumberOfConnectionsMade" => "itgenpig013",
                        "DateCreatedUtc" => "itgenpig014",
                        "PublishDraritixControlModel" => "itgenpig015",
                        "PublishNames" => "itgenpig016",
                        "PublishFormulas" => "itgenpig017",
                        "PublishDocumentProperties" => "itgenpig018",
                        "PublishValidations" => "itgenpig019",
                        "PublishComments" => "itgenpig020",
                        "PublishFormatting" => "itgenpig021",
                        "PublishValues" => "itgenpig022",
                        "DebugFormulaBlock" => "itgenpig023",
                        "LastRunCompatibilityCheck" => "itgenpig024",
                        "CreateBackup" => "itgenpig025",
                        "MaximumNumberOfThreads" => "itgenpig026",
                        "DateFirstTimeUse" => "itgenpig027",
                        _ => "itgenpig006"
                    };

                    AuditEvents
                        .RegisterEvent(owner,
                            executionOptions,
                            code,
                            $"Changed setting of {property} from '{existingValue}' to '{newValue}'.",
                            true
                        );
                }
            }
        }
    }

    /// <summary>
    /// There are three outcomes: no path gives empty settings and a warning; a successful read
    /// clears the change flag and returns the result; a null read gives empty settings. Exceptions
    /// from Read are not caught here and reach GetCurrent's recovery.
    /// </summary>
    internal static ProductUserSettings Load(GlobalState owner, ExecutionOptions executionOptions)
    {
        LastUsedUserSettingsFile
            = FileLocations.GetProductUserSettingsFile(owner, executionOptions);

        if (string.IsNullOrEmpty(LastUsedUserSettingsFile))
        {
            DraritixTrace
                .WriteLine(
                    owner,
                    executionOptions,
                    "No file to load product user settings from.".FormatSafe(LastUsedUserSettingsFile),
                    "itgenpis032",
                    LoggingLevel.Warning
                );

            return new ProductUserSettings(
                owner,
                executionOptions
                );
        }

        var productUserSettingsContainer =
            SettingsFileStorage
                .Read<ProductUserSettings>(
                    owner,
                    executionOptions,
                    LastUsedUserSettingsFile
                );

        if (productUserSettingsContainer != null)
        {
            DraritixTrace
                .WriteLine(owner,
                    executionOptions,
                    "Loaded product user settings belonging to {0}.".FormatSafe(LastUsedUserSettingsFile),
                    "itgenpis033",
                    LoggingLevel.Info
                );

            // Property setters that run while the file is read go through SetValueOf and can set
            // the flag, so it is cleared here to show the instance matches the file.
            productUserSettingsContainer.SettingsChanged = false;

            return productUserSettingsContainer;
        }

        DraritixTrace
            .WriteLine(owner,
                executionOptions,
                "There is no file '{0}' to load product user settings from.".FormatSafe(LastUsedUserSettingsFile),
                "itgenpis034",
                LoggingLevel.Info
            );

        return new ProductUserSettings(
            owner,
            executionOptions
            );
    }

    /// <summary>
    /// Stores it to the preferred path.
    /// </summary>
    public void Save(GlobalState owner, ExecutionOptions executionOptions)
    {
        // Merge partition selections.

        foreach (var partitionSelectionEvent in PartitionSelections.Merge(owner, executionOptions))
        {
            // Each merge event becomes an audit event that keeps its own user, machine and moment
            // instead of the current ones.
            AuditEvents
                .RegisterEvent(
                    owner,
                    executionOptions,
                    partitionSelectionEvent.MessageCode,
                    partitionSelectionEvent.Text,
                    false,
                    partitionSelectionEvent.User,
                    partitionSelectionEvent.Machine,
                    partitionSelectionEvent.MomentOccurrenceUtc
                );
        }

        // Purging happens after the merge, so merged events count toward the same limits.
        AuditEvents.Purge(45, 100);

        // The path is resolved again here rather than taken from LastUsedUserSettingsFile.
        var productUserSettingsFile =
            FileLocations
                .GetProductUserSettingsFile(
                    owner,
                    executionOptions
                );

        var applicationName =
            Application
                .GetApplicationName(owner,
                    executionOptions
                );

        // Without an application name, the file comment falls back to generic wording.
        if (string.IsNullOrEmpty(applicationName))
        { applicationName = "one specific product"; }

        var comment =
            $"Settings for use with {applicationName} for the current user on this workstation.";

        // The formatted comment is handed to Write together with the settings.
        var xmlFileComment =
            FileUtility
                .FormatXmlFileComment(owner,
                    executionOptions,
                    productUserSettingsFile,
                    comment
                );

        SettingsFileStorage
            .Write(owner,
                executionOptions,
                productUserSettingsFile,
                this,
                xmlFileComment
            );

        // The flag is cleared only after Write returns, so it stays set if writing throws.
        SettingsChanged = false;
    }

    /// <summary>
    /// When this user settings file was created for the first time; defaults to the current moment.
    /// </summary>
    [System.Xml.Serialization.XmlElementAttribute(@"DateCreatedUtc")]
    public DateTime? DateCreatedUtc
    {
        // Reading this property can write: the first read of a file without the value stores the
        // current moment through SetValueOf, which raises SettingChanging, marks the settings
        // changed and, when loaded, may register an audit event.
        get
        {
            var dateCreatedUtc = GetValueFor<DateTime?>(ownerState, ownerExecutionOptions, nameof(DateCreatedUtc));

            if (!dateCreatedUtc.HasValue)
            {
                dateCreatedUtc = DateTime.UtcNow;

                SetValueOf(ownerState,
                    ownerExecutionOptions,
                    nameof(DateCreatedUtc),
                    dateCreatedUtc
                );
            }

            return dateCreatedUtc;
        }
        set
        {
            // A null assignment stores the current moment, so this setter never stores null.
            value ??= DateTime.UtcNow;

            SetValueOf(ownerState,
                ownerExecutionOptions,
                nameof(DateCreatedUtc),
                value
            );
        }
    }

    /// <summary>
    /// When the application was used for the first time.
    /// </summary>
    [System.Xml.Serialization.XmlElementAttribute(@"DateFirstTimeUse")]
    public DateTime? DateFirstTimeUse
    {
        // This has no default and reads null until a value is set.
        get { return GetValueFor<DateTime?>(ownerState, ownerExecutionOptions, nameof(DateFirstTimeUse)); }
        set
        {
            SetValueOf(ownerState,
                ownerExecutionOptions,
                nameof(DateFirstTimeUse),
                value
            );
        }
    }

    /// <summary>
    /// Number of times this application was started by this user on this machine.
    /// </summary>
    [System.Xml.Serialization.XmlElementAttribute(@"NumberOfStarts")]
    public int NumberOfStarts
    {
        get { return GetValueFor<int>(ownerState, ownerExecutionOptions, nameof(NumberOfStarts)); }
        set
        {
            SetValueOf(ownerState,
                ownerExecutionOptions,
                nameof(NumberOfStarts),
                value
            );
        }
    }

    /// <summary>
    /// Number of times this application made connections to a database.
    /// </summary>
    [System.Xml.Serialization.XmlElementAttribute(@"NumberOfConnectionsMade")]
    public int NumberOfDatabaseConnectionsMade
    {
        // The property name differs from the stored key; the key matches the XML element name and
        // the audit code map.
        get { return GetValueFor<int>(ownerState, ownerExecutionOptions, "NumberOfConnectionsMade"); }
        set
        {
            SetValueOf(ownerState,
                ownerExecutionOptions,
                "NumberOfConnectionsMade",
                value
            );
        }
    }

    /// <summary>
    /// Privacy mode is on by default. Returns the in-memory selection of the
    /// general configuration; when unset, the environment variable
    /// DRARITIX_DISABLE_PRIVACY_MODE decides: 1 or true turns it off; any other value,
    /// or the absence of the variable, leave it on.
    /// </summary>
    [JsonDocumentation(
        "Not part of the JSON contract; privacy mode is a run time choice (default on, off with the environment variable DRARITIX_DISABLE_PRIVACY_MODE or the checkbox of the general configuration for this session).",
        AvailableSince = "24.0")]
    [System.Xml.Serialization.XmlIgnore]
    [JsonIgnore]
    public bool EnablePrivacyMode
    {
        // Comparisons are exact: "TRUE" and "True" switch privacy mode off because the test
        // ignores case, while " 1", "yes" or "0" leave it on.
        get
        {
            if (enablePrivacyModeSelection.HasValue)
            { return enablePrivacyModeSelection.Value; }

            var environmentVariableValue = Environment.GetEnvironmentVariable(disablePrivacyModeEnvironmentVariable);

            // Both "1" and "true" turn it off; anything else, or no variable at all, keep it on.

            if (string.Equals(environmentVariableValue, "1", StringComparison.Ordinal)
                || string.Equals(environmentVariableValue, "true", StringComparison.OrdinalIgnoreCase)
            )
            { return false; }

            return defaultEnablePrivacyMode;
        }
        // Setting this stores a selection in memory only; it is never written to the settings
        // file, and this property cannot clear it back to unset.
        set { enablePrivacyModeSelection = value; }
    }

    /// <summary>
    /// The field is initialised so that a new instance always has partition selections for Save to
    /// merge.
    /// </summary>
    PartitionSelections partitionSelections = new PartitionSelections();

    [System.Xml.Serialization.XmlElementAttribute(@"PartitionSelections", IsNullable = true)]
    public PartitionSelections PartitionSelections
    {
        get { return partitionSelections; }
        set { partitionSelections = value; }
    }

    Dictionary<string, object> settings;

    /// <summary>
    /// Added for storing all free-style settings.
    /// </summary>
    [JsonDocumentation(
        "Not part of the JSON contract; kept for the application's own use as the in-memory settings dictionary, written through `__SettingsJson` for JSON and `__Settings` for XML instead.",
        AvailableSince = "17.32")]
    [System.Xml.Serialization.XmlIgnore]
    [JsonIgnore]
    public Dictionary<string, object> Settings
    {
        // Only the constructors, SetValueOf and the two surrogates replace the dictionary.
        get { return settings; }
        private set { settings = value; }
    }

    /// <summary>
    /// The open dictionary of product-specific settings, each value keyed by its setting name.
    /// </summary>
    [JsonDocumentation(
        "The open dictionary of product-specific settings, each value keyed by its setting name.",
        AvailableSince = "27.0")]
    [System.Xml.Serialization.XmlIgnore]
    [JsonPropertyName("Settings")]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public Dictionary<string, object> __SettingsJson
    {
        // The JSON view returns the same dictionary object, not a copy.
        get { return Settings; }
        set
        {
            // Null clears the dictionary; the indexer and GetValueFor then return null or default
            // until SetValueOf recreates it.
            if (value == null)
            {
                Settings = null;
                return;
            }

            // System.Text.Json gives object-typed values as JsonElement; scalar elements are
            // replaced by what RawValue returns, and other values are kept as they are.
            var coerced = new Dictionary<string, object>(value.Count);

            foreach (var pair in value)
            {
                if (pair.Value is System.Text.Json.JsonElement element)
                {
                    // An object or an array can not be read back as the value of a single setting.

                    if (element.ValueKind == System.Text.Json.JsonValueKind.Object
                        || element.ValueKind == System.Text.Json.JsonValueKind.Array
                    )
                    {
                        // Throwing here ends the deserialization; because the dictionary is
                        // assigned only after every pair passes, the earlier dictionary stays in
                        // place.
                        throw new DraritixSystemException(
                            ownerState,
                            ownerExecutionOptions,
                            "itgenpus004",
                            $"The setting '{pair.Key}' holds a JSON {element.ValueKind.ToString().ToLowerInvariant()}, which can not be read back as the value of a setting.",
                            "Please hold a setting which is not a single value in a member of its own, as the partition selections and the audit events are.",
                            null,
                            pair.Key
                        );
                    }

                    coerced[pair.Key] = element.RawValue();
                    continue;
                }

                coerced[pair.Key] = pair.Value;
            }

            Settings = coerced;
        }
    }

    /// <summary>
    /// ToDictionarySafe in the XML surrogate setter uses this as its key selector; a null key
    /// throws.
    /// </summary>
    string GetSettingsEntryKey(ProductUserSettings.SettingsEntry settingsEntry)
    {
        if (settingsEntry.Key == null)
        {
            throw new DraritixSystemException(
                ownerState,
                ownerExecutionOptions,
                "itgenpig033",
                "Missing settings key."
            );
        }

        return settingsEntry.Key;
    }

    /// <summary>
    /// For XML serialization only: a surrogate with the settings entries behind the dictionary.
    /// </summary>
    [JsonDocumentation(
        "Not part of the JSON contract; kept for the application's own use as the XML surrogate of the settings dictionary, which `XmlSerializer` cannot write directly.",
        AvailableSince = "17.32")]
    [System.Xml.Serialization.XmlArray("Settings", IsNullable = true)]
    [System.Xml.Serialization.XmlArrayItem(@"SettingsEntry")]
    [JsonIgnore]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public SettingsEntry[] __Settings
    {
        get
        {
            // Each read builds a new array, so changes to the returned array do not reach the
            // dictionary.
            if (Settings != null)
            {
                return
                    Settings
                        .Select(b => new SettingsEntry(b.Key, b.Value))
                        .ToArray();
            }

            return null;
        }
        set
        {
            if (value != null)
            {
                // Entries with a null or empty key are dropped before the dictionary is built.
                Settings =
                    value
                        .Where(b => !string.IsNullOrEmpty(b.Key))
                        .ToDictionarySafe(ownerState,
                            ownerExecutionOptions,
                            this.GetSettingsEntryKey,
                            c => c.Value
                        );
            }
            else
            { Settings = null; }
        }
    }

    /// <summary>
    /// This is the key-value pair that XmlSerializer writes in place of the dictionary; the
    /// parameterless constructor is there for the serializer.
    /// </summary>
    [System.Serializable()]
    [System.Xml.Serialization.XmlRootAttribute(ElementName = @"SettingsEntry")]
    public class SettingsEntry
    {
        public SettingsEntry()
        {
        }

        public SettingsEntry(string key, object value)
        {
            Key = key;
            Value = value;
        }

        string key;

        [System.Xml.Serialization.XmlElementAttribute(@"Key")]
        public string Key
        {
            get { return key; }
            set { key = value; }
        }

        object value;

        [System.Xml.Serialization.XmlElementAttribute(@"Value")]
        public object Value
        {
            get { return this.value; }
            set { this.value = value; }
        }
    }

    /// <summary>
    /// The setter accepts null; SetLoaded and Save call Purge on whatever instance is held here.
    /// </summary>
    AuditEvents auditEvents;

    /// <summary>
    /// The audit events on changes to user data, such as partition selections.
    /// </summary>
    [System.Xml.Serialization.XmlElementAttribute(@"AuditEvents", IsNullable = true)]
    public AuditEvents AuditEvents
    {
        get { return auditEvents; }
        set { auditEvents = value; }
    }
}
