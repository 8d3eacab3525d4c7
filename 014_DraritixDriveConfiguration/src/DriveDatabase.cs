using Draritix.Basics;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Serialization;

namespace Draritix.Drive.Configuration
{
    /// <summary>
    /// A database to the data of which a user has access; its segment is used to address the database.
    /// </summary>
    public sealed class DriveDatabase
    {
        /// <summary>
        /// The segment of the demonstration database.
        /// </summary>
        public const string DemoSegment = "demo";

        /// <summary>
        /// The unique identifier of the database.
        /// </summary>
        public string Segment
        {
            // Addresses the database, so it must be unique within the settings' database list;
            // "demo" belongs to the demonstration database.
            get;
            set;
        }

        /// <summary>
        /// The name to use in the browser.
        /// </summary>
        public string Name
        {
            get;
            set;
        }

        /// <summary>
        /// The system owning the data, e.g. 'MySQL' or 'Jira'; 'Dummy' for the demonstration database.
        /// See also <see cref="DrivePlatform.ForProvider"/>.
        /// </summary>
        public string Driver
        {
            // If this is empty and SettingsFile is empty too, the database counts as a
            // CredentialsServer database.
            get;
            set;
        }

        /// <summary>
        /// The engine-level connection string identifying the database instance, the CSV directory
        /// etc. For the demonstration database 'dummy-file-store=demo'.
        /// </summary>
        public string ConnectionString
        {
            get;
            set;
        }

        /// <summary>
        /// The discovery settings file of the database.
        /// </summary>
        public string SettingsFile
        {
            // If this is empty and Driver is empty too, the database counts as a CredentialsServer
            // database.
            get;
            set;
        }

        /// <summary>
        /// The Cloud database identifier.
        /// </summary>
        public string DatabaseId
        {
            get;
            set;
        }

        /// <summary>
        /// Is this a CredentialsServer database; i.e. has it neither a driver nor a discovery settings
        /// file?
        /// </summary>
        public bool IsOnCredentialsServer =>
            string.IsNullOrEmpty(Driver) && string.IsNullOrEmpty(SettingsFile);

        /// <summary>
        /// The demonstration database.
        /// </summary>
        public static DriveDatabase Demo() =>
            new DriveDatabase
            {
                Segment = DemoSegment,
                Name = DriveTexts.Current.Get("fenladex_drv_demo_files"),
                Driver = "Dummy",
                ConnectionString = "dummy-file-store=demo",
                ProviderName = "Dummy"
            };

        /// <summary>
        /// The system owning the data, e.g. 'Excel, CSV and XML files', 'MySQL' or 'Jira'. See also
        /// <see cref="DrivePlatform.ForProvider"/>.
        /// </summary>
        public string ProviderName
        {
            get;
            set;
        }

        /// <summary>
        /// The partitions to exclude.
        /// </summary>
        public List<string> ExcludedPartitions { get; set; } =
            new List<string>();

        /// <summary>
        /// The platforms of this database, derived from <see cref="ProviderName"/>.
        /// </summary>
        [JsonIgnore]
        public IReadOnlyList<DrivePlatform> Platforms =>
            (ProviderName ?? string.Empty)
            .Split(',', System.StringSplitOptions.RemoveEmptyEntries | System.StringSplitOptions.TrimEntries)
            .Select(DrivePlatform.ForProvider)
            .OfType<DrivePlatform>()
            .ToList();

        /// <summary>
        /// The icon of the primary platform, if any.
        /// </summary>
        [JsonIgnore]
        public string IconUrl =>
            Platforms.FirstOrDefault()?.IconUrl;

        /// <summary>
        /// The descriptive line of the database.
        /// </summary>
        [JsonIgnore]
        public string Detail
        {
            get
            {
                // Platforms builds a new list on every read, so read it only once here.
                var platforms = Platforms;

                // For example, ProviderName "MySQL, Jira" is split and trimmed into two entries,
                // and the line joins their platform names with ", ". Providers that ForProvider
                // does not recognise are dropped.
                if (platforms.Count > 0)
                {
                    return string.Join(", ", platforms.Select(d => d.Name));
                }

                // A provider is named but none of its entries matched a platform.
                if (!string.IsNullOrEmpty(ProviderName))
                {
                    return DriveTexts.Current.Format("fenladex_drv_provider_no_files", ProviderName);
                }

                // No provider is known at all, for example before discovery has run.
                return DriveTexts.Current.Get("fenladex_drv_platform_not_known_yet");
            }
        }

        /// <summary>
        /// <see cref="string"/> representation.
        /// </summary>
        /// <returns>Name of the database.</returns>
        public override string ToString() =>
            string.IsNullOrEmpty(ProviderName)
            ? (Name ?? Segment ?? "?")
            : (Name ?? Segment) + " (" + ProviderName + ")";
    }
}
