/*
 * Holds the values gathered during installation setup as a JSON record and keeps one shared
 * in-memory instance of it in a static field. LoadAsCurrent reads the file at the path from
 * BaseEnvironmentHelper and replaces the shared instance through FromJson. When there is no file,
 * it falls back to GetCurrent, which builds a new instance filled with the logon user name and the
 * top-level assembly's product details. Calling GetCurrent with fromCacheWhenAvailable false
 * reloads from disk first. Serialization goes through System.Text.Json with one shared options
 * object, while the Newtonsoft attributes give the same property names. DataTool is a separate
 * immutable holder of a code, names and usage tags, all set once in its constructor.
 */
using System;
using System.Collections.Generic;
using System.Net;

using JetBrains.Annotations;

using Newtonsoft.Json;

namespace Draritix.Basics;

/// <summary>
/// Both this class's own code and System.Text.Json deserialization create instances through the
/// parameterless constructor, so the initializers run on every load. A file that omits
/// DateCreatedUtc or FileFormatVersion therefore reads back with the load time and 1, not with null
/// or 0.
/// </summary>
[JsonDocumentation(
    "Values entered during installation setup, persisted locally and reused as defaults across the installer's UI: the user's identity and contact details, the installation's product context, and which fields the installer shows or requires.",
    Title = "Installation User Data",
    AvailableSince = "17.32")]
public class InstallationUserData
{
    /// <summary>
    /// With no setter, System.Text.Json skips this property when reading, so it always reports this
    /// type's full name whatever the file contains.
    /// </summary>
    [UsedImplicitly(ImplicitUseTargetFlags.WithMembers)]
    [JsonDocumentation(
        "Full name of the .NET type of this object, Draritix.Basics.InstallationUserData, which tells a reader what shape the JSON has.",
        Example = "Draritix.Basics.InstallationUserData",
        AvailableSince = "24.0")]
    [JsonProperty("MetadataType")]
    [System.Text.Json.Serialization.JsonPropertyName("MetadataType")]
    public string MetadataType { get; } = typeof(InstallationUserData).FullName;

    /// <summary>
    /// A loaded file's value replaces the default of 1, so after FromJson this reports the version
    /// the file was written with, while LastFileFormatVersion stays the version this code writes.
    /// </summary>
    [JsonDocumentation(
        "Version of the on-disk file format of this data.",
        Default = 1,
        AvailableSince = "17.32")]
    [JsonProperty("FileFormatVersion")]
    [System.Text.Json.Serialization.JsonPropertyName("FileFormatVersion")]
    public int FileFormatVersion { get; set; } = FILE_FORMAT_VERSION;

    /// <summary>
    /// Nullable, so JSON null loads as null, while an absent key keeps the creation-time UtcNow
    /// from the initializer.
    /// </summary>
    [JsonDocumentation(
        "Date and time (UTC) this data was initially created.",
        Example = "2026-01-01T00:00:00Z",
        AvailableSince = "17.32")]
    [JsonProperty("DateCreatedUtc")]
    [System.Text.Json.Serialization.JsonPropertyName("DateCreatedUtc")]
    public DateTime? DateCreatedUtc { get; set; } = DateTime.UtcNow;

    /// <summary>
    /// The format in which the files are stored.
    /// </summary>
    public static readonly int LastFileFormatVersion = FILE_FORMAT_VERSION;

    /// <summary>
    /// Because this is a compile-time constant, LastFileFormatVersion's initializer above can use
    /// it even though it is declared later.
    /// </summary>
    private const int FILE_FORMAT_VERSION = 1;

    /// <summary>
    /// Shared instance returned by GetCurrent. It is read outside the lock in both GetCurrent and
    /// LoadAsCurrent, and volatile makes those unlocked reads see the latest reference written
    /// under currentLocker.
    /// </summary>
    private static volatile InstallationUserData current;
    /// <summary>
    /// Serializes every write to current: the file-based replacement in LoadAsCurrent and the first
    /// creation in GetCurrent.
    /// </summary>
    private static readonly object currentLocker = new();

    /// <summary>
    /// Draritix Installation ID.
    /// </summary>
    [UsedImplicitly(ImplicitUseTargetFlags.WithMembers)]
    [JsonDocumentation(
        "Draritix Installation ID, used as a fallback when the registry is not available.",
        AvailableSince = "17.32")]
    [JsonProperty("Draretro")]
    [System.Text.Json.Serialization.JsonPropertyName("Draretro")]
    public string Draretro { get; set; }

    /// <summary>
    /// Draritix User ID.
    /// </summary>
    [UsedImplicitly(ImplicitUseTargetFlags.WithMembers)]
    [JsonDocumentation(
        "Draritix User ID, used as a fallback when the registry is not available or when running as the root user.",
        AvailableSince = "24.0")]
    [JsonProperty("Iuid")]
    [System.Text.Json.Serialization.JsonPropertyName("Iuid")]
    public string Iuid { get; set; }

    /// <summary>
    /// Email address.
    /// </summary>
    [UsedImplicitly(ImplicitUseTargetFlags.WithMembers)]
    [JsonDocumentation(
        "Email address of the user entered during setup.",
        Example = "user@example.com",
        AvailableSince = "17.32")]
    [JsonProperty("UserEmailAddress")]
    [System.Text.Json.Serialization.JsonPropertyName("UserEmailAddress")]
    public string UserEmailAddress { get; set; }

    /// <summary>
    /// First name.
    /// </summary>
    [JsonDocumentation(
        "First name of the user entered during setup.",
        AvailableSince = "17.32")]
    [JsonProperty("UserFirstName")]
    [System.Text.Json.Serialization.JsonPropertyName("UserFirstName")]
    public string UserFirstName { get; set; }

    /// <summary>
    /// Last name.
    /// </summary>
    [UsedImplicitly(ImplicitUseTargetFlags.WithMembers)]
    [JsonDocumentation(
        "Last name of the user entered during setup.",
        AvailableSince = "17.32")]
    [JsonProperty("UserLastName")]
    [System.Text.Json.Serialization.JsonPropertyName("UserLastName")]
    public string UserLastName { get; set; }

    /// <summary>
    /// Prefix of the (country calling code) in the phone number.
    /// </summary>
    [UsedImplicitly(ImplicitUseTargetFlags.WithMembers)]
    [JsonDocumentation(
        "Country calling code prefix of the user's phone number entered during setup.",
        Example = "+31",
        AvailableSince = "24.0")]
    [JsonProperty("UserPhoneNumberPrefix")]
    [System.Text.Json.Serialization.JsonPropertyName("UserPhoneNumberPrefix")]
    public string UserPhoneNumberPrefix { get; set; }

    /// <summary>
    /// Phone number.
    /// </summary>
    [JsonDocumentation(
        "Phone number of the user entered during setup, without the country calling code prefix.",
        AvailableSince = "17.32")]
    [JsonProperty("UserPhoneNumber")]
    [System.Text.Json.Serialization.JsonPropertyName("UserPhoneNumber")]
    public string UserPhoneNumber { get; set; }

    /// <summary>
    /// User interface language in ISO 639-1, format two characters (lower case).
    /// </summary>
    [UsedImplicitly(ImplicitUseTargetFlags.WithMembers)]
    [JsonDocumentation(
        "User interface language of the user, in ISO 639-1 format (two characters, lower case).",
        Example = "en",
        AvailableSince = "22.0")]
    [JsonProperty("UserLanguageCode")]
    [System.Text.Json.Serialization.JsonPropertyName("UserLanguageCode")]
    public string UserLanguageCode { get; set; }

    /// <summary>
    /// ISO code of the country.
    /// </summary>
    [JsonDocumentation(
        "ISO code of the user's country.",
        Example = "NL",
        AvailableSince = "24.0")]
    [JsonProperty("CountryIsoCode")]
    [System.Text.Json.Serialization.JsonPropertyName("CountryIsoCode")]
    public string CountryIsoCode { get; set; }

    /// <summary>
    /// Version of the format of the installer version number.
    /// </summary>
    [UsedImplicitly(ImplicitUseTargetFlags.WithMembers)]
    [JsonDocumentation(
        "Version of the format of the installer's version number.",
        AvailableSince = "24.0")]
    [JsonProperty("VersionFormat")]
    [System.Text.Json.Serialization.JsonPropertyName("VersionFormat")]
    public int? VersionFormat { get; set; }

    /// <summary>
    /// Time zone of the user.
    /// </summary>
    [JsonDocumentation(
        "Time zone of the user.",
        Example = "Europe/Amsterdam",
        AvailableSince = "24.0")]
    [JsonProperty("TimeZone")]
    [System.Text.Json.Serialization.JsonPropertyName("TimeZone")]
    public string TimeZone { get; set; }

    /// <summary>
    /// Banner URL for the exit step.
    /// </summary>
    [UsedImplicitly(ImplicitUseTargetFlags.WithMembers)]
    [JsonDocumentation(
        "Address of the banner image shown on the installer's exit step.",
        Format = "uri",
        AvailableSince = "24.0")]
    [JsonProperty("BannerUrlExitStep")]
    [System.Text.Json.Serialization.JsonPropertyName("BannerUrlExitStep")]
    public string BannerUrlExitStep { get; set; }

    /// <summary>
    /// Name of the product, excluding trademark marks.
    /// </summary>
    [JsonDocumentation(
        "Name of the installed product, without trademark marks.",
        AvailableSince = "24.0")]
    [JsonProperty("ProductNameWithoutMarks")]
    [System.Text.Json.Serialization.JsonPropertyName("ProductNameWithoutMarks")]
    public string ProductNameWithoutMarks { get; set; }

    /// <summary>
    /// Installation folder.
    /// </summary>
    [UsedImplicitly(ImplicitUseTargetFlags.WithMembers)]
    [JsonDocumentation(
        "Folder the product was installed into.",
        AvailableSince = "24.0")]
    [JsonProperty("InstallFolder")]
    [System.Text.Json.Serialization.JsonPropertyName("InstallFolder")]
    public string InstallFolder { get; set; }

    /// <summary>
    /// Version of the product.
    /// </summary>
    [JsonDocumentation(
        "Version of the installed product.",
        Example = "24.0.123.0",
        AvailableSince = "24.0")]
    [JsonProperty("ProductVersion")]
    [System.Text.Json.Serialization.JsonPropertyName("ProductVersion")]
    public string ProductVersion { get; set; }

    /// <summary>
    /// Date and time last save in UTC.
    /// </summary>
    [UsedImplicitly(ImplicitUseTargetFlags.WithMembers)]
    [JsonDocumentation(
        "Date and time (UTC) this data was last saved.",
        Example = "2026-01-01T00:00:00Z",
        AvailableSince = "17.32")]
    [JsonProperty("DateLastSaveUtc")]
    [System.Text.Json.Serialization.JsonPropertyName("DateLastSaveUtc")]
    public DateTime? DateLastSaveUtc { get; set; }

    /// <summary>
    /// Number of times this data is saved already.
    /// </summary>
    [JsonDocumentation(
        "Number of times this data has been saved.",
        AvailableSince = "17.32")]
    [JsonProperty("SaveCounter")]
    [System.Text.Json.Serialization.JsonPropertyName("SaveCounter")]
    public int SaveCounter { get; set; }

    /// <summary>
    /// Number of changes made to this data across all time.
    /// </summary>
    [JsonDocumentation(
        "Number of changes made to this data across all time.",
        AvailableSince = "24.0")]
    [JsonProperty("ChangeCounter")]
    [System.Text.Json.Serialization.JsonPropertyName("ChangeCounter")]
    public int ChangeCounterOverall { get; set; }

    /// <summary>
    /// Source file path.
    /// </summary>
    [JsonDocumentation(
        "File path this data was loaded from.",
        AvailableSince = "17.32")]
    [JsonProperty("SourceFilePath")]
    [System.Text.Json.Serialization.JsonPropertyName("SourceFilePath")]
    public string SourceFilePath { get; set; }

    /// <summary>
    /// When GetCurrent creates the instance, this is filled from the top-level assembly's Company
    /// value, or left null when no assembly information is found.
    /// </summary>
    [JsonDocumentation(
        "Name of the manufacturer of the installed product.",
        AvailableSince = "24.0")]
    [JsonProperty("ManufacturerName")]
    [System.Text.Json.Serialization.JsonPropertyName("ManufacturerName")]
    public string ManufacturerName { get; set; }

    /// <summary>
    /// IP address.
    ///
    /// In IpV6 format, also in case of an IPv4 address.
    /// </summary>
    [JsonDocumentation(
        "IP address of the client running the installer.",
        Format = "ipv6",
        AvailableSince = "24.0")]
    [JsonProperty(PropertyName = "IpAddress")]
    [System.Text.Json.Serialization.JsonPropertyName("IpAddress")]
    [System.Text.Json.Serialization.JsonConverter(typeof(STJIPAddressConverter))]
    public IPAddress IpAddressV6 { get; set; }

    /// <summary>
    /// When GetCurrent creates the instance, this is set from
    /// DeviceInfoUtility.UserLogonCodeWithDomain; a loaded file supplies its own value instead.
    /// </summary>
    [JsonDocumentation(
        "Name of the non-elevated operating system user account running the installer.",
        AvailableSince = "24.0")]
    [JsonProperty("NonElevatedUserName")]
    [System.Text.Json.Serialization.JsonPropertyName("NonElevatedUserName")]
    public string NonElevatedUserName { get; set; }

    /// <summary>
    /// This and the following visibility and required flags are nullable, so a file that omits one
    /// loads as null rather than false. Nothing in this class assigns them, which leaves the
    /// meaning of null to the code that reads them.
    /// </summary>
    [JsonDocumentation(
        "Whether the email address field must be shown for entry.",
        AvailableSince = "24.0")]
    [JsonProperty("IsEmailAddressVisible")]
    [System.Text.Json.Serialization.JsonPropertyName("IsEmailAddressVisible")]
    public bool? IsEmailAddressVisible { get; set; }

    [JsonDocumentation(
        "Whether entry of the email address is required.",
        AvailableSince = "24.0")]
    [JsonProperty("IsEmailAddressRequired")]
    [System.Text.Json.Serialization.JsonPropertyName("IsEmailAddressRequired")]
    public bool? IsEmailAddressRequired { get; set; }

    [JsonDocumentation(
        "Whether entry of the first name is required.",
        AvailableSince = "24.0")]
    [JsonProperty("IsFirstNameRequired")]
    [System.Text.Json.Serialization.JsonPropertyName("IsFirstNameRequired")]
    public bool? IsFirstNameRequired { get; set; }

    [JsonDocumentation(
        "Whether entry of the last name is required.",
        AvailableSince = "24.0")]
    [JsonProperty("IsLastNameRequired")]
    [System.Text.Json.Serialization.JsonPropertyName("IsLastNameRequired")]
    public bool? IsLastNameRequired { get; set; }

    [JsonDocumentation(
        "Whether entry of the phone number is required.",
        AvailableSince = "24.0")]
    [JsonProperty("IsPhoneNumberRequired")]
    [System.Text.Json.Serialization.JsonPropertyName("IsPhoneNumberRequired")]
    public bool? IsPhoneNumberRequired { get; set; }

    [JsonDocumentation(
        "Whether the first name field must be shown for entry.",
        AvailableSince = "24.0")]
    [JsonProperty("IsFirstNameVisible")]
    [System.Text.Json.Serialization.JsonPropertyName("IsFirstNameVisible")]
    public bool? IsFirstNameVisible { get; set; }

    [JsonDocumentation(
        "Whether the last name field must be shown for entry.",
        AvailableSince = "24.0")]
    [JsonProperty("IsLastNameVisible")]
    [System.Text.Json.Serialization.JsonPropertyName("IsLastNameVisible")]
    public bool? IsLastNameVisible { get; set; }

    [JsonDocumentation(
        "Whether the phone number field must be shown for entry.",
        AvailableSince = "24.0")]
    [JsonProperty("IsPhoneNumberVisible")]
    [System.Text.Json.Serialization.JsonPropertyName("IsPhoneNumberVisible")]
    public bool? IsPhoneNumberVisible { get; set; }

    /// <summary>
    /// Nullable like the flags above: a missing key stays null, which can be told apart from an
    /// explicit false.
    /// </summary>
    [JsonDocumentation(
        "Whether to start the installed executable automatically after installation completes.",
        AvailableSince = "24.0")]
    [JsonProperty("AutoStart")]
    [System.Text.Json.Serialization.JsonPropertyName("AutoStart")]
    public bool? AutoStart { get; set; }

    /// <summary>
    /// Prepares JSON.
    /// </summary>
    /// <returns>JSON text.</returns>
    public string ToJson(
        GlobalState owner,
        ExecutionOptions executionOptions)
    {
        // Only the System.Text.Json attributes affect this call: the JsonPropertyName names and
        // the converter on IpAddressV6. The Newtonsoft JsonProperty attributes are not consulted,
        // and the options are the shared static instance.
        var result =
            System.Text.Json.JsonSerializer.Serialize(
                this,
                jsonSerializerOptions);

        return
            result;
    }

    /// <summary>
    /// Converts JSON to template.
    /// </summary>
    public static InstallationUserData FromJson(
        GlobalState owner,
        ExecutionOptions executionOptions,
        string json)
    {
        // Malformed text makes the serializer throw, and the literal text null yields a null
        // result. Keys are matched case-sensitively because the shared options do not enable
        // case-insensitive names.
        var result =
            System.Text.Json.JsonSerializer.Deserialize<InstallationUserData>(
                json,
                jsonSerializerOptions);

        return
            result;
    }

    /// <summary>
    /// Loads from disk.
    /// </summary>
    /// <param name="fromCacheWhenAvailable">Whether data already in memory is kept instead of being read again.</param>
    public static void LoadAsCurrent(
        GlobalState owner,
        ExecutionOptions executionOptions,
        bool defaultDraretro = false,
        bool fromCacheWhenAvailable = false)
    {
        // Returns early only when the caller asked for the cache and an instance already exists.
        // With the default false, the file is read again and the current instance is replaced.
        if (fromCacheWhenAvailable && current != null)
        {
            return;
        }

        // If this path is null or empty, the else branch below runs just as it does when the file
        // is missing.
        var filePath = BaseEnvironmentHelper.GetInstallerUserDataFileNamePath(owner, executionOptions);

        if (!string.IsNullOrEmpty(filePath) &&
            FileBasicUtility.CheckFileExists(owner, executionOptions, filePath))
        {
            // The file is read before the lock is taken, so file access never holds up threads
            // that are waiting on currentLocker.
            var json =
                FileBasicUtility.ReadAllTextFromFile(
                    owner,
                    executionOptions,
                    filePath);

            // Taking the lock here keeps this replacement from interleaving with GetCurrent's
            // check-and-create of the shared instance.
            lock (currentLocker)
            {
                // An existing but empty file is not parsed, because an empty string is not valid
                // JSON and would make FromJson throw.
                if (string.IsNullOrEmpty(json))
                {
                    // When current is null, GetCurrent rebuilds it with product details and, if
                    // requested, a default Draretro.
                    current = null;
                    return;
                }

                try
                {
                    // If the file holds the text null, FromJson returns null, and current becomes
                    // null. The next GetCurrent call then builds a fresh instance.
                    current =
                        FromJson(
                            owner,
                            executionOptions,
                            json);
                }
                catch (Exception e)
                {
                    // The JSON text, passed through CutOutWithEllipsis(4096), is attached to the
                    // exception's Data under a fixed key so whoever catches it can see the content
                    // that failed. Since the assignment above did not complete, current keeps its
                    // earlier value.
                    ExtensionMethods.AddOrKeepUntyped(
                        e.Data,
                        owner,
                        executionOptions,
                        "draritix-installation-data-json",
                        json?.CutOutWithEllipsis(4096),
                        false);

                    // A bare throw rethrows the same exception with its original stack trace and
                    // the attached data.
                    throw;
                }
            }
        }
        else
        {
            // GetCurrent runs here with its default fromCacheWhenAvailable true, so it does not
            // call back into LoadAsCurrent. An instance already in memory is kept as is, and only
            // a null current gets rebuilt.
            GetCurrent(owner,
                       executionOptions,
                       defaultDraretro);
        }
    }

    /// <summary>
    /// Gets the current in-memory data, creating if not available already.
    /// </summary>
    /// <param name="fromCacheWhenAvailable">Whether data already in memory is returned; false to read it from disk again first.</param>
    /// <returns>Data.</returns>
    public static InstallationUserData GetCurrent(
        GlobalState owner,
        ExecutionOptions executionOptions,
        bool defaultDraretro = false,
        bool fromCacheWhenAvailable = true)
    {
        // LoadAsCurrent receives its default fromCacheWhenAvailable false, so it always reads the
        // file. If there is no file, it calls back here with the cache allowed, which limits the
        // recursion to one level.
        if (!fromCacheWhenAvailable)
        {
            LoadAsCurrent(owner, executionOptions, defaultDraretro);
        }

        // Double-checked creation: the unlocked test skips the lock when an instance exists, and
        // the second test inside the lock stops two racing threads from both building one.
        if (current == null)
        {
            lock (currentLocker)
            {
                if (current == null)
                {
                    // Every value below is filled only on first creation. Later calls return this
                    // same object, even with a different defaultDraretro.
                    var created = new InstallationUserData();

                    // This and the product fields below are the defaults a new instance gets; a
                    // file loaded later through LoadAsCurrent replaces the whole object, these
                    // values included.
                    created.NonElevatedUserName = DeviceInfoUtility.UserLogonCodeWithDomain;

                    // The returned information may be null, and the null-conditional calls below
                    // then leave ProductVersion, ProductNameWithoutMarks and ManufacturerName
                    // null.
                    var topLevelAssemblyInfo = AssemblyInfo.GetTopLevelAssemblyInformation(owner, executionOptions, true);

                    created.ProductVersion      = topLevelAssemblyInfo?.GetVersionFourDigits(owner, executionOptions);
                    created.ProductNameWithoutMarks = topLevelAssemblyInfo?.Product;
                    created.ManufacturerName      = topLevelAssemblyInfo?.Company;

                    // On a freshly created instance Draretro is always empty, so in practice only
                    // defaultDraretro decides whether an Draretro is generated here.
                    if (defaultDraretro &&
                        string.IsNullOrEmpty(created.Draretro))
                    {
                        // The value comes from DraretroUtility.GetDraretro. Because this code runs
                        // only during creation, a later call with defaultDraretro true does not
                        // add one to an existing instance.
                        created.Draretro = DraretroUtility.GetDraretro(owner, executionOptions);
                    }

                    // The reference is published only after every field is filled, so a thread
                    // that reads current without the lock never sees a half-built object.
                    current = created;
                }
            }
        }


        // Callers share this one object, so a change made through it is seen by every later
        // GetCurrent until LoadAsCurrent replaces or clears it.
        return
            current;
    }

    /// <summary>
    /// Built once per process and used for both directions of serialization. It sets the encoder
    /// from BasicJsonUtility and registers STJIPAddressConverter for IPAddress values.
    /// </summary>
    private static readonly System.Text.Json.JsonSerializerOptions jsonSerializerOptions =
        new()
        {
            Encoder = BasicJsonUtility.DefaultJsonEncoder,
            Converters =
            {
                new STJIPAddressConverter()
            }
        };
}

/// <summary>
/// Data distributed with this installation.
/// </summary>
public sealed class DataTool
{
    /// <summary>
    /// Initializes a new instance of the <see cref="DataTool"/> class.
    /// </summary>
    /// <param name="code">Code of the data.</param>
    /// <param name="commercialName">Commercial name.</param>
    /// <param name="forumTag">Forum tag for the data.</param>
    /// <param name="usageTags">Purposes for the product.</param>
    public DataTool(
        string code,
        string commercialName,
        string forumTag,
        IReadOnlyList<string> usageTags)
    {
        // No argument is checked, so nulls are stored as given. The usageTags list is kept by
        // reference rather than copied, so changes the caller makes to the underlying list later
        // show through UsageTags.
        this.Code           = code;
        this.CommercialName = commercialName;
        this.ForumTag       = forumTag;
        this.UsageTags      = usageTags;
    }

    /// <summary>
    /// Gets the short unique identifier of the data, typically a single word.
    /// </summary>
    public string Code { get; }

    /// <summary>
    /// Gets the commercial name of the data.
    /// </summary>
    public string CommercialName { get; }

    /// <summary>
    /// Gets the forum tag for the data.
    /// </summary>
    public string ForumTag { get; }

    /// <summary>
    /// Gets the purposes for the product.
    /// </summary>
    public IReadOnlyList<string> UsageTags { get; }
}
