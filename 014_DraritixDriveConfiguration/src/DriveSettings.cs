using Draritix.Basics;
using Draritix.Drive.Repository;

using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Draritix.Drive.Configuration
{
    /// <summary>
    /// Application settings; stored as JSON.
    /// </summary>
    public sealed class DriveSettings
    {
        /// <summary>
        /// How to sign in by default.
        /// </summary>
        public const DriveSignIn DefaultSignIn = DriveSignIn.Password;

        /// <summary>
        /// Where to get the instantly usable databases.
        /// </summary>
        public DriveSource Source { get; set; } = DriveSource.CredentialsServer;

        /// <summary>
        /// The base address of the connect web application.
        /// </summary>
        public string ConnectIssuer { get; set; } = "https://connect.draritix.eu";

        /// <summary>
        /// Optional; the client identifier at the connect web application.
        /// </summary>
        public string ConnectClientId { get; set; }

        /// <summary>
        /// Optional; the issuer of the connect client.
        /// </summary>
        public string ConnectClientIssuer { get; set; }

        /// <summary>
        /// How to sign in when signing in we have to.
        /// </summary>
        [JsonConverter(typeof(JsonStringEnumConverter<DriveSignIn>))]
        public DriveSignIn? SignIn { get; set; }

        /// <summary>
        /// The username of the signed in user.
        /// </summary>
        public string SignedInUser { get; set; }

        /// <summary>
        /// The e-mail address of the signed in user.
        /// </summary>
        public string SignedInEmail { get; set; }

        /// <summary>
        /// The base address of the credentials server.
        /// </summary>
        public string CredentialsServer { get; set; } =
            "https://credentials.draritix.eu";

        /// <summary>
        /// The Cloud page (= base address + /app/setup/databases) offering the databases which are
        /// instantly usable; reset to the production page on load.
        /// </summary>
        public string CloudDatabasesUrl { get; set; } =
            ProductionCloudDatabasesUrl;

        /// <summary>
        /// The databases to which the user has access at the Cloud.
        /// </summary>
        public List<DriveDatabase> Databases { get; set; } =
            new List<DriveDatabase>();

        /// <summary>
        /// Are changes allowed.
        /// </summary>
        public bool AllowChanges { get; set; }

        /// <summary>
        /// The segment of the selected database.
        /// </summary>
        /// <remarks>obsolete; loaded only.</remarks>
        public string DatabaseSegment { get; set; }

        /// <summary>
        /// The name of the selected database.
        /// </summary>
        /// <remarks>obsolete; loaded only.</remarks>
        public string DatabaseName { get; set; }

        /// <summary>
        /// The provider of the selected database.
        /// </summary>
        /// <remarks>obsolete; loaded only.</remarks>
        public string ProviderName { get; set; }

        /// <summary>
        /// Start the application when Windows starts.
        /// </summary>
        public bool StartWithWindows { get; set; }

        /// <summary>
        /// Open the window when the application starts; otherwise only the tray icon appears.
        /// </summary>
        public bool OpenWindowOnStart { get; set; }

        /// <summary>
        /// Show the status in the Windows File Explorer.
        /// </summary>
        public bool ShowStatusInExplorer { get; set; } = true;

        /// <summary>
        /// How many days of logging to keep.
        /// </summary>
        public int HistoryDays { get; set; } = 30;

        /// <summary>
        /// The language of the user interface, e.g. 'en' or 'nl-NL'.
        /// </summary>
        public string Language { get; set; }

        /// <summary>
        /// The state of the automatic discovery of the instantly usable databases of the Cloud.
        /// </summary>
        public DriveDiscoveryState Discovery { get; set; } =
            new DriveDiscoveryState();

        /// <summary>
        /// The default settings file in the product folder; see <see cref="DraritixFolders.Product"/>.
        /// </summary>
        public static string DefaultPath =>
            Path.Combine(DraritixFolders.Product, "settings.json");

        /// <summary>
        /// The settings of a user; default settings in case none are persisted.
        /// </summary>
        public static DriveSettings Load(string path)
        {
            DriveSettings result;

            try
            {
                // A missing file and a file containing the JSON literal null both give the default
                // settings.
                result =
                    File.Exists(path)
                    ? JsonSerializer.Deserialize<DriveSettings>(File.ReadAllText(path)) ?? new DriveSettings()
                    : new DriveSettings();
            }
            catch (JsonException ex)
            {
                // Only invalid JSON falls back to defaults; I/O errors such as access being denied
                // still propagate to the caller.
                DriveTrace.Handled(
                    "itgendrv056",
                    ex,
                    "The settings file is not valid; continue with default settings.");

                result = new DriveSettings();
            }

            // Migrate a databases file of older versions, which describes one database only,
            // or last saved settings which listed none at all.

            if (result.DatabaseSegment != null && result.Databases.Count == 0)
            {
                // This migrates only when the list is empty, so an existing list always wins over
                // the obsolete single-database fields.
                result.Databases.Add(
                    new DriveDatabase
                    {
                        Segment = result.DatabaseSegment,
                        Name = result.DatabaseName,
                        ProviderName = result.ProviderName
                    });
            }

            // Clearing the fields means they are saved as null, so a later load does not migrate
            // them again.
            result.DatabaseSegment = result.DatabaseName = result.ProviderName = null;

            // This checks the persisted Source before it is overwritten below; an empty list gets
            // the demonstration database.
            if (result.Source == DriveSource.CredentialsServer && result.Databases.Count == 0)
            {
                result.Databases.Add(DriveDatabase.Demo());
            }

            // The persisted Source is always replaced with CredentialsServer on load.
            result.Source = DriveSource.CredentialsServer;

            // Any persisted page is replaced with the production page, as the property summary
            // states.
            result.CloudDatabasesUrl = DriveSettings.ProductionCloudDatabasesUrl;

            return result;
        }

        /// <summary>
        /// A single options instance is shared because System.Text.Json caches type metadata per
        /// options instance.
        /// </summary>
        private static readonly JsonSerializerOptions _jsonOptions = new JsonSerializerOptions
        {
            WriteIndented = true
        };

        /// <summary>
        /// Persists the settings, creating the folder when needed.
        /// </summary>
        public void Save(string path)
        {
            // Creates any missing folders along the path; folders that already exist are left as
            // they are.
            Directory.CreateDirectory(Path.GetDirectoryName(path) ?? ".");

            File.WriteAllText(path, JsonSerializer.Serialize(this, _jsonOptions));
        }

        /// <summary>
        /// The production Cloud databases page (= base address + /app/setup/databases).
        /// </summary>
        public const string ProductionCloudDatabasesUrl =
            "https://cloud.draritix.com/app/setup/databases";
    }
}
