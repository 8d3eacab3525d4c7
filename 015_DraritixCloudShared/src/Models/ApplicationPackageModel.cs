/*
 * Defines the top-level object of an application package, along with the constants that its
 * documentation and other models share: the format name, the version, the ZIP entry name and three
 * validation patterns. ApplicationPackageAsset reuses PathPattern for its file path. The object
 * holds a format tag and version for recognising the file, the application's own fields, and lists
 * of modules, requirements, media and category codes. The lists start empty, so a newly built
 * package serializes empty arrays instead of nulls.
 */
using Draritix.Basics;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace Draritix.Cloud.Shared.Models
{
    [JsonDocumentation(
        "An application of Draritix Cloud as a package, for export and import between environments: its fields, its modules, its requirements and what the app store shows of it. One JSON file, or a ZIP file with that JSON file and the files it refers to. Never holds credentials; releases, reviews and installations stay in the environment.",
        Title = "Draritix Cloud Application Package",
        AvailableSince = "27.1")]
    public class ApplicationPackageModel
    {
        /// <summary>
        /// Serves as both the Const and the Example of Format, so the allowed value and the
        /// documented example come from one place.
        /// </summary>
        public const string FormatName = "draritix-cloud-application";

        /// <summary>
        /// Feeds the Const of Version, so raising this number also changes the single value the
        /// documentation allows.
        /// </summary>
        public const int CurrentVersion = 1;

        /// <summary>
        /// Name of the file holding the package inside a ZIP package.
        /// </summary>
        public const string ZipEntryName = "application.json";

        /// <summary>
        /// Used only as the documented Example of the Schema property below.
        /// </summary>
        public const string SchemaUrl = "https://cloud.example/schemas/draritix-cloud-application-1.schema.json";

        /// <summary>
        /// Relative path of a file, without leading slash, backslash or drive letter, without '..' on its own, so it stays in and below the folder it is in.
        /// </summary>
        public const string PathPattern = "^(?![/])(?!.*[\\\\:])(?!.*(^|/)\\.{1,2}(/|$))(?!.*//)[^\\u0000-\\u001F]+$";

        public const string HttpsPattern = "^https://";

        /// <summary>
        /// Exactly two lowercase letters: en matches, while EN and eng do not.
        /// </summary>
        public const string LanguageCodePattern = "^[a-z]{2}$";

        [JsonDocumentation(
            "Address of the JSON schema of the package, for editors; an import ignores it.",
            Format = "uri",
            Example = SchemaUrl,
            AvailableSince = "27.1")]
        [JsonPropertyName("$schema")]
        public string? Schema { get; set; }

        [JsonDocumentation(
            "Identifies the file as an application package; always " + FormatName + ".",
            Required = true,
            Const = FormatName,
            Example = FormatName,
            AvailableSince = "27.1")]
        [JsonPropertyName("format")]
        public string Format { get; set; }

        [JsonDocumentation(
            "Version of the package format; 1 in this release. An import refuses a version it does not know.",
            Required = true,
            Const = CurrentVersion,
            Example = "1",
            AvailableSince = "27.1")]
        [JsonPropertyName("version")]
        public int Version { get; set; }

        [JsonDocumentation("The fields of the application itself.", Required = true, AvailableSince = "27.1")]
        [JsonPropertyName("application")]
        public ApplicationPackageApplication Application { get; set; }

        /// <summary>
        /// Modules are matched by code on import, so two entries with the same code in this list
        /// would collide on that match.
        /// </summary>
        [JsonDocumentation("The modules, matched by code on import; a module of the application missing from the package stays.", AvailableSince = "27.1")]
        [JsonPropertyName("modules")]
        public List<ApplicationPackageModule> Modules { get; set; } = new List<ApplicationPackageModule>();

        [JsonDocumentation("The connections of the installing organisation the application needs, matched by alias; the list replaces those of the application.", AvailableSince = "27.1")]
        [JsonPropertyName("requirements")]
        public List<ApplicationPackageRequirement> Requirements { get; set; } = new List<ApplicationPackageRequirement>();

        [JsonDocumentation("The screenshots and videos on the store page; the list replaces those of the application.", AvailableSince = "27.1")]
        [JsonPropertyName("media")]
        public List<ApplicationPackageMedium> Media { get; set; } = new List<ApplicationPackageMedium>();

        /// <summary>
        /// The pattern requires a lowercase letter first, followed by lowercase letters, digits,
        /// underscores or hyphens. For example, sales and hr_2 pass, while 2fa and Finance fail.
        /// </summary>
        [JsonDocumentation(
            "Codes of the categories of the store the application is listed under, such as finance, reporting, integration, sales, purchasing, hr, productivity and compliance; each code once.",
            Pattern = "^[a-z][a-z0-9_-]*$",
            Example = "finance",
            UniqueItems = true,
            AvailableSince = "27.1")]
        [JsonPropertyName("categories")]
        public List<string> Categories { get; set; } = new List<string>();
    }
}
