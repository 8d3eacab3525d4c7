/*
 * Holds a product's major, minor, patch and build numbers, a release state and creation metadata,
 * and stores them as a JSON file. LoadFromFile and SaveToFile fall back to the path from
 * FolderLocations when none is given, and both use the shared static serializer settings. Every
 * State assignment, including the ones Json.NET makes while reading, is checked by ProductState,
 * so an unknown state in the file fails the load. GetLabel joins the numbers with the state's
 * postfix from ProductState, giving for example "1.2.3<postfix>+45".
 */
using System;
using System.IO;
using System.Text;

using Draritix.Deploy.Runtime;
using System.Reflection;
using Draritix.Deploy.Specification;

using Newtonsoft.Json;

namespace Draritix.Deploy
{
    [Obfuscation(Feature = "renaming", Exclude = true, ApplyToMembers = true)]
    public class ProductVersion
    {
        /// <summary>
        /// Used by Json.NET when reading, so any field missing from the file keeps these values;
        /// "UNSET" also goes through the validating setter, so it must be a state ProductState
        /// accepts or construction throws.
        /// </summary>
        public ProductVersion()
        {
            this.Major = 0;
            this.Minor = 0;
            this.Patch = 0;
            this.Build = 0;
            this.State = "UNSET";
        }

        /// <summary>
        /// The numbers are stored as given without range checks, while state passes the validating
        /// setter and an unknown value makes the constructor throw.
        /// </summary>
        public ProductVersion(SessionState sessionState, int major, int minor, int patch, string state, int build)
        {
            this.Major = major;
            this.Minor = minor;
            this.Patch = patch;
            this.Build = build;
            this.State = state;
        }

        /*
         * NEVER remove the Property Name. Minification will ruin the API.
         */
        [JsonProperty("MetadataType")]
        public string MetadataType { get; } = typeof(ProductVersion).FullName;

        [JsonProperty("major")]
        public int Major { get; set; }

        [JsonProperty("minor")]
        public int Minor { get; set; }

        [JsonProperty("patch")]
        public int Patch { get; set; }

        [JsonProperty("build")]
        public int Build { get; set; }

        private string state;

        [JsonProperty("state")]
        public string State
        {
            get
            { return state; }

            set
            {
                // Throwing before the assignment leaves the previous state in place.
                if (!ProductState.IsValidState(value))
                {
                    throw new DeployException(null, "itgenmsj063", $"Unknown state '{value}'.");
                }
                else
                {
                    state = value;
                }
            }
        }

        /// <summary>
        /// Nullable, so an unknown creation time stays null and NullValueHandling.Ignore omits it
        /// from the file.
        /// </summary>
        [JsonProperty("created")]
        public DateTime? CreationDateUtc { get; set; }

        [JsonProperty("createdByUser")]
        public string CreatedByUser { get; set; }

        [JsonProperty("createdByApplication")]
        public string CreatedByApplication { get; set; }

        [JsonProperty("createdBySession")]
        public string CreatedBySession { get; set; }

        /// <summary>
        /// Both postfix helpers pass the current State to ProductState, which maps it together with
        /// the session.
        /// </summary>
        public string GetStateReleaseFilePostfix(SessionState sessionState)
        {
            return ProductState.GetStateReleaseFilePostfix(sessionState, State);
        }

        public string GetStateReleaseVersionPostfix(SessionState sessionState)
        {
            return ProductState.GetStateReleaseVersionPostfix(sessionState, State);
        }

        /// <summary>
        /// Reads the product version file as JSON.
        /// </summary>
        /// <returns>The product version.</returns>
        public static ProductVersion LoadFromFile(SessionState? sessionState, string filePath = null)
        {
            // A null path selects the default product version file for the session.
            if (filePath == null)
            {
                filePath = FolderLocations.GetProductVersionFilePath(sessionState);
            }

            ProductVersion result;
            // A missing file throws rather than yielding a default version.
            if (File.Exists(filePath))
            {
                LogUtility.LogLine(sessionState, $"Found product version file '{filePath}'.", "itgenmsi591");

                string json = File.ReadAllText(filePath);
                LogUtility.LogLine(sessionState, $"Read product version file '{filePath}'.", "itgenmsi592");

                try
                {
                    result = JsonConvert.DeserializeObject<ProductVersion>(json, defaultJsonSerializerSettings);
                    // Json.NET returns null for a file that holds only the JSON literal null,
                    // which is reported as an invalid version here.
                    if (result == null)
                    {
                        throw new DeployException(sessionState, "itgenmsj142", $"Could not find valid product version in file '{filePath}'.");
                    }

                    LogUtility.LogLine(sessionState, $"Successfully read product version file '{filePath}' as version '{result.GetLabel(sessionState)}'.", "itgenmsi593");
                }
                catch (Exception)
                {
                    throw;
                }
            }
            else
            {
                throw new DeployException(sessionState, "itgenmsj062", $"Could not find product version file '{filePath}'.");
            }

            return result;
        }

        /// <summary>
        /// Writes the product version file as JSON.
        /// </summary>
        public void SaveToFile(SessionState? sessionState, string filePath = null)
        {
            if (filePath == null)
            {
                filePath = FolderLocations.GetProductVersionFilePath(sessionState);
            }

            LogUtility.LogLine(sessionState, $"Write product version file '{filePath}'.", "itgenmsi594");

            // The Indented argument takes precedence over Formatting.None in the shared settings;
            // because DefaultValueHandling.Ignore drops zero numbers, for example Build = 0,
            // LoadFromFile restores them through the parameterless constructor.
            string json = JsonConvert.SerializeObject(this, Formatting.Indented, ProductVersion.defaultJsonSerializerSettings);
            // An existing file at the path is overwritten.
            File.WriteAllText(filePath, json);
        }

        /// <summary>
        /// Returns the label of a product version.
        /// </summary>
        [Obfuscation(Exclude = true, Feature = "Renaming")]
        public string GetLabel(SessionState? sessionState)
        {
            StringBuilder sb = new StringBuilder(64);
            sb.Append(Major);
            sb.Append(".");
            sb.Append(Minor);
            sb.Append(".");
            sb.Append(Patch);
            sb.Append(this.GetStateReleaseFilePostfix(sessionState));
            sb.Append("+");
            sb.Append(Build);
            return sb.ToString();
        }

        /// <summary>
        /// The three shorthand strings are excluded from JSON; with 1, 2 and 3 they give "1", "1.2"
        /// and "1.2.3".
        /// </summary>
        [JsonIgnore]
        public string MajorVersionString => $"{this.Major}";

        [JsonIgnore]
        public string MajorMinorVersionString => $"{this.Major}.{this.Minor}";

        [JsonIgnore]
        public string AllVersionString => $"{this.Major}.{this.Minor}.{this.Patch}";

        /// <summary>
        /// Shared by load and save so that written files read back with the same null and default
        /// handling.
        /// </summary>
        private static JsonSerializerSettings defaultJsonSerializerSettings = new JsonSerializerSettings
        {
            NullValueHandling = NullValueHandling.Ignore,
            DefaultValueHandling = DefaultValueHandling.Ignore,
            DateFormatHandling = DateFormatHandling.IsoDateFormat,
            Formatting = Formatting.None
        };
    }
}
