/*
 * Carries one module of an application as a flat record: the module's own code, description,
 * documentation, source and executable flag sit beside copies of its application's uid, code and
 * name, its owning party and its language. Each stored property has two JSON name attributes, one
 * for Newtonsoft.Json and one for System.Text.Json, both set through nameof to the property's own
 * name. Either serializer therefore writes the same PascalCase keys, and each property also has a
 * snake_case name in ObtaRelbaseColumnName. Two members hold no stored data: Label builds a dotted
 * name and is hidden from both serializers, while MetadataType is written out but fixed to the
 * class's full name.
 */
using Draritix.Basics;
using Draritix.Data;
using Newtonsoft.Json;
using System;
using System.Text.Json.Serialization;

namespace Draritix.Cloud.Shared.Models
{
    [JsonDocumentation(
        "A single executable or documentation module belonging to a marketplace application, with its source code, language and MIME type.",
        Title = "Application Module",
        AvailableSince = "20.0")]
    public class ApplicationModuleModel
    {
        /// <summary>
        /// When this is not set it stays Guid.Empty, as do Uid and ModuleLanguageUid below. Because
        /// the key comes from nameof, renaming the property also renames it in the JSON.
        /// </summary>
        [JsonDocumentation("Unique identifier of the application this module belongs to.", AvailableSince = "20.0", Example = "3f2504e0-4f89-11d3-9a0c-0305e82c3301")]
        [ObtaRelbaseColumnName("app_uid")]
        [JsonProperty(nameof(ApplicationUid))]
        [JsonPropertyName(nameof(ApplicationUid))]
        public Guid ApplicationUid { get; set; }

        [JsonDocumentation("Code of the application this module belongs to.", AvailableSince = "22.0", Example = "SALES-DASHBOARD")]
        [ObtaRelbaseColumnName("app_code")]
        [JsonProperty(nameof(ApplicationCode))]
        [JsonPropertyName(nameof(ApplicationCode))]
        public string? ApplicationCode { get; set; }

        [JsonDocumentation("Name of the application this module belongs to.", AvailableSince = "20.0", Example = "Sales Dashboard")]
        [ObtaRelbaseColumnName("app_name")]
        [JsonProperty(nameof(ApplicationName))]
        [JsonPropertyName(nameof(ApplicationName))]
        public string? ApplicationName { get; set; }

        /// <summary>
        /// A long rather than a nullable value, so a missing party reads back as 0 instead of null.
        /// </summary>
        [JsonDocumentation("Identifier of the party that owns the application this module belongs to.", AvailableSince = "20.0", Example = "12345")]
        [ObtaRelbaseColumnName("pty_id")]
        [JsonProperty(nameof(PartyId))]
        [JsonPropertyName(nameof(PartyId))]
        public long PartyId { get; set; }

        [JsonDocumentation("Name of the party that owns the application this module belongs to.", AvailableSince = "20.0", Example = "Draritix B.V.")]
        [ObtaRelbaseColumnName("pty_name")]
        [JsonProperty(nameof(PartyName))]
        [JsonPropertyName(nameof(PartyName))]
        public string? PartyName { get; set; }

        [JsonDocumentation("Unique identifier of this module.", AvailableSince = "20.0", Example = "3f2504e0-4f89-11d3-9a0c-0305e82c3301")]
        [ObtaRelbaseColumnName("uid")]
        [JsonProperty(nameof(Uid))]
        [JsonPropertyName(nameof(Uid))]
        public Guid Uid { get; set; }

        [JsonDocumentation("Code of this module, unique within the application.", AvailableSince = "20.0", Example = "main")]
        [ObtaRelbaseColumnName("code")]
        [JsonProperty(nameof(Code))]
        [JsonPropertyName(nameof(Code))]
        public string? Code { get; set; }

        [JsonDocumentation("Human-readable description of this module.", AvailableSince = "20.0", Example = "Main dashboard query")]
        [ObtaRelbaseColumnName("description")]
        [JsonProperty(nameof(Description))]
        [JsonPropertyName(nameof(Description))]
        public string? Description { get; set; }

        [JsonDocumentation("Documentation text of this module.", AvailableSince = "20.0")]
        [ObtaRelbaseColumnName("documentation")]
        [JsonProperty(nameof(Documentation))]
        [JsonPropertyName(nameof(Documentation))]
        public string? Documentation { get; set; }

        [JsonDocumentation("Source code of this module.", AvailableSince = "20.0")]
        [ObtaRelbaseColumnName("source_code")]
        [JsonProperty(nameof(SourceCode))]
        [JsonPropertyName(nameof(SourceCode))]
        public string? SourceCode { get; set; }

        /// <summary>
        /// Defaults to false, so a module read from JSON without this key counts as not executable.
        /// </summary>
        [JsonDocumentation("Whether this module can be executed on its own.", AvailableSince = "20.0")]
        [ObtaRelbaseColumnName("executable_flag")]
        [JsonProperty(nameof(Executable))]
        [JsonPropertyName(nameof(Executable))]
        public bool Executable { get; set; }

        [JsonDocumentation("Unique identifier of the language this module's source code is written in.", AvailableSince = "22.0", Example = "3f2504e0-4f89-11d3-9a0c-0305e82c3301")]
        [ObtaRelbaseColumnName("mle_uid")]
        [JsonProperty(nameof(ModuleLanguageUid))]
        [JsonPropertyName(nameof(ModuleLanguageUid))]
        public Guid ModuleLanguageUid { get; set; }

        [JsonDocumentation("Code of the language this module's source code is written in.", AvailableSince = "22.0", Example = "SQL")]
        [ObtaRelbaseColumnName("mle_code")]
        [JsonProperty(nameof(ModuleLanguageCode))]
        [JsonPropertyName(nameof(ModuleLanguageCode))]
        public string? ModuleLanguageCode { get; set; }

        [JsonDocumentation("MIME content type of this module's source code.", AvailableSince = "22.0", Example = "text/x-sql")]
        [ObtaRelbaseColumnName("mle_mime_content_type")]
        [JsonProperty(nameof(ModuleLanguageMimeContentType))]
        [JsonPropertyName(nameof(ModuleLanguageMimeContentType))]
        public string? ModuleLanguageMimeContentType { get; set; }

        /// <summary>
        /// Both timestamps are nullable, so an unset time stays null rather than DateTime.MinValue.
        /// Only the name and the documentation say UTC; the type does not force the Kind.
        /// </summary>
        [JsonDocumentation("Date and time in UTC at which this record was created.", AvailableSince = "22.0", Example = "2026-01-01T10:00:00Z")]
        [ObtaRelbaseColumnName("date_created")]
        [JsonProperty(nameof(DateCreatedUtc))]
        [JsonPropertyName(nameof(DateCreatedUtc))]
        public DateTime? DateCreatedUtc { get; set; }

        [JsonDocumentation("Date and time in UTC at which this record was last modified.", AvailableSince = "22.0", Example = "2026-06-01T08:00:00Z")]
        [ObtaRelbaseColumnName("date_modified")]
        [JsonProperty(nameof(DateModifiedUtc))]
        [JsonPropertyName(nameof(DateModifiedUtc))]
        public DateTime? DateModifiedUtc { get; set; }

        /// <summary>
        /// Both serializers ignore this property, so it never appears in the JSON. It has no setter
        /// either, so nothing can be read into it.
        /// </summary>
        [JsonDocumentation("Not part of the JSON contract; kept for the application's own use.", AvailableSince = "22.0")]
        [Newtonsoft.Json.JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public string? Label
        {
            // Concatenation turns null into an empty string, so the result is never null despite
            // the string? type. For example, SALES-DASHBOARD and main give SALES-DASHBOARD.main, a
            // null ApplicationCode gives .main, and two nulls give a lone dot.
            get { return ApplicationCode + "." + Code; }
        }

        /// <summary>
        /// This property is get-only with an initializer, so every instance reports the same value
        /// and deserializing cannot change it on the object. Unlike Label it is written to the
        /// JSON, which lets a reader tell the payload's shape from the payload itself.
        /// </summary>
        [JsonDocumentation(
            "Full name of the .NET type of this object, Draritix.Cloud.Shared.Models.ApplicationModuleModel, which tells a reader what shape the JSON has.",
            AvailableSince = "24.0",
            Example = "Draritix.Cloud.Shared.Models.ApplicationModuleModel")]
        [JsonProperty(nameof(MetadataType))]
        [JsonPropertyName(nameof(MetadataType))]
        public string MetadataType { get; } = typeof(ApplicationModuleModel).FullName;
    }
}
