/*
 * Models one field definition from a Freshservice fields listing, so that a response body can be
 * bound to typed properties by either Newtonsoft.Json or System.Text.Json. Each public property
 * wraps a private field and carries two attributes naming the same snake_case key, one read by
 * each serializer, so both give the same mapping; renaming a key means changing both attributes.
 * The class holds no logic: values pass straight from JSON into the backing fields and back out on
 * serialization. FreshserviceFieldsMetadata gathers lists of these objects under string keys.
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;
using Newtonsoft.Json;

namespace Draritix.Data.Providers.Freshservice
{
    /// <summary>
    /// Metadata of a Freshservice field, i.e. columns.
    /// </summary>
    public class FreshserviceFieldMetadata
    {
        /// <summary>
        /// The id is a long, so values beyond the Int32 range still bind; when the key is missing
        /// the id stays 0.
        /// </summary>
        private long id;
        private long workspaceId;
        private string name;
        private string label;
        private string description;
        /// <summary>
        /// Nullable, so a missing or null position stays null and can be told apart from a real
        /// position of 0.
        /// </summary>
        private int? position;
        /// <summary>
        /// The flags are plain bools: a missing key leaves false, while an explicit JSON null makes
        /// deserialization fail, because bool cannot hold null.
        /// </summary>
        private bool isDateOnly;
        private bool requiredForAgents;
        private string fieldType;
        private string fieldTypeAlt;
        private bool isDefault;
        private bool portalCc;
        private string portalCcTo;
        private bool customersCanEdit;
        private string labelForCustomers;
        private bool requiredForCustomers;
        private bool belongsToSection;
        private bool requiredForClosure;
        private bool displayedToCustomers;
        /// <summary>
        /// Timestamps stay as raw strings. Nothing parses them, so any format is accepted, and
        /// comparing them compares text, not instants.
        /// </summary>
        private string createdAt;
        private string updatedAt;
        /// <summary>
        /// Typed as object, so the runtime type depends on the serializer. Newtonsoft.Json yields a
        /// JObject or JArray for containers and a plain CLR value for scalars. System.Text.Json
        /// always yields a JsonElement. Code reading these must handle whichever one filled them.
        /// </summary>
        private object choices;
        private object sections;
        private List<FreshserviceFieldMetadataNestedTicketCustomField> nestedFields;

        [JsonProperty("id")]
        [System.Text.Json.Serialization.JsonPropertyName("id")]
        public long Id { get => id; set => id = value; }

        [JsonProperty("workspace_id")]
        [System.Text.Json.Serialization.JsonPropertyName("workspace_id")]
        public long WorkspaceId { get => workspaceId; set => workspaceId = value; }

        [JsonProperty("name")]
        [System.Text.Json.Serialization.JsonPropertyName("name")]
        public string Name { get => name; set => name = value; }

        [JsonProperty("label")]
        [System.Text.Json.Serialization.JsonPropertyName("label")]
        public string Label { get => label; set => label = value; }

        [JsonProperty("description")]
        [System.Text.Json.Serialization.JsonPropertyName("description")]
        public string Description { get => description; set => description = value; }

        [JsonProperty("position")]
        [System.Text.Json.Serialization.JsonPropertyName("position")]
        public int? Position { get => position; set => position = value; }

        [JsonProperty("date_only")]
        [System.Text.Json.Serialization.JsonPropertyName("date_only")]
        public bool IsDateOnly { get => isDateOnly; set => isDateOnly = value; }

        [JsonProperty("required_for_agents")]
        [System.Text.Json.Serialization.JsonPropertyName("required_for_agents")]
        public bool RequiredForAgents { get => requiredForAgents; set => requiredForAgents = value; }

        [JsonProperty("field_type")]
        [System.Text.Json.Serialization.JsonPropertyName("field_type")]
        public string FieldType { get => fieldType; set => fieldType = value; }

        /// <summary>
        /// The "type" key is bound apart from "field_type". Neither is filled from the other, so a
        /// body carrying only one of the keys leaves the other property null.
        /// </summary>
        [JsonProperty("type")]
        [System.Text.Json.Serialization.JsonPropertyName("type")]
        public string FieldTypeAlt { get => fieldTypeAlt; set => fieldTypeAlt = value; }

        [JsonProperty("default_field")]
        [System.Text.Json.Serialization.JsonPropertyName("default_field")]
        public bool IsDefault { get => isDefault; set => isDefault = value; }

        [JsonProperty("portal_cc")]
        [System.Text.Json.Serialization.JsonPropertyName("portal_cc")]
        public bool PortalCc { get => portalCc; set => portalCc = value; }

        [JsonProperty("portal_cc_to")]
        [System.Text.Json.Serialization.JsonPropertyName("portal_cc_to")]
        public string PortalCcTo { get => portalCcTo; set => portalCcTo = value; }

        [JsonProperty("customers_can_edit")]
        [System.Text.Json.Serialization.JsonPropertyName("customers_can_edit")]
        public bool CustomersCanEdit { get => customersCanEdit; set => customersCanEdit = value; }

        [JsonProperty("label_for_customers")]
        [System.Text.Json.Serialization.JsonPropertyName("label_for_customers")]
        public string LabelForCustomers { get => labelForCustomers; set => labelForCustomers = value; }

        [JsonProperty("required_for_customers")]
        [System.Text.Json.Serialization.JsonPropertyName("required_for_customers")]
        public bool RequiredForCustomers { get => requiredForCustomers; set => requiredForCustomers = value; }

        [JsonProperty("belongs_to_section")]
        [System.Text.Json.Serialization.JsonPropertyName("belongs_to_section")]
        public bool BelongsToSection { get => belongsToSection; set => belongsToSection = value; }

        [JsonProperty("required_for_closure")]
        [System.Text.Json.Serialization.JsonPropertyName("required_for_closure")]
        public bool RequiredForClosure { get => requiredForClosure; set => requiredForClosure = value; }

        [JsonProperty("displayed_to_customers")]
        [System.Text.Json.Serialization.JsonPropertyName("displayed_to_customers")]
        public bool DisplayedToCustomers { get => displayedToCustomers; set => displayedToCustomers = value; }

        [JsonProperty("created_at")]
        [System.Text.Json.Serialization.JsonPropertyName("created_at")]
        public string CreatedAt { get => createdAt; set => createdAt = value; }

        [JsonProperty("updated_at")]
        [System.Text.Json.Serialization.JsonPropertyName("updated_at")]
        public string UpdatedAt { get => updatedAt; set => updatedAt = value; }

        [JsonProperty("choices")]
        [System.Text.Json.Serialization.JsonPropertyName("choices")]
        public object Choices { get => choices; set => choices = value; }

        [JsonProperty("sections")]
        [System.Text.Json.Serialization.JsonPropertyName("sections")]
        public object Sections { get => sections; set => sections = value; }

        /// <summary>
        /// The list is never created by the class, so it is null when the key is absent. Callers
        /// must check for null before iterating.
        /// </summary>
        [JsonProperty("nested_fields")]
        [System.Text.Json.Serialization.JsonPropertyName("nested_fields")]
        public List<FreshserviceFieldMetadataNestedTicketCustomField> NestedFields { get => nestedFields; set => nestedFields = value; }
    }
}
