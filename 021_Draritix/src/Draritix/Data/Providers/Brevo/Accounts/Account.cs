using Draritix.Data.Providers.Sendinblue.Accounts;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace Draritix.Data.Providers.Brevo.Accounts;

/// <summary>
/// Each property carries both a Newtonsoft.Json and a System.Text.Json attribute with the same key,
/// so either serializer reads and writes identical JSON; renaming a key means changing both
/// attributes. The keys are spelled out literally and mix camelCase with snake_case
/// ("organization_id", "user_id"), so no naming policy may be relied on to produce them. UserId and
/// Enterprise are nullable so a missing key stays null instead of becoming 0 or false. Plan is a
/// list despite its singular name, because the "plan" key holds an array. Properties without
/// initializers stay null when their key is absent.
/// </summary>
public class Account
{
    /// <summary>
    /// Gets or sets the plans.
    /// </summary>
    /// <value>
    /// The plan.
    /// </value>
    [JsonProperty("plan")]
    [JsonPropertyName("plan")]
    public List<Plan> Plan { get; set; }

    /// <summary>
    /// Gets or sets the smtp relay.
    /// </summary>
    /// <value>
    /// The smtp relay.
    /// </value>
    [JsonProperty("relay")]
    [JsonPropertyName("relay")]
    public SmtpRelay Relay { get; set; }

    /// <summary>
    /// Gets or sets the marketing automation.
    /// </summary>
    /// <value>
    /// The marketing automation.
    /// </value>
    [JsonProperty("marketingAutomation")]
    [JsonPropertyName("marketingAutomation")]
    public MarketingAutomation MarketingAutomation { get; set; }

    /// <summary>
    /// Gets or sets the email address.
    /// </summary>
    /// <value>
    /// The email.
    /// </value>
    [JsonProperty("email")]
    [JsonPropertyName("email")]
    public string Email { get; set; }

    /// <summary>
    /// Gets or sets the first name.
    /// </summary>
    /// <value>
    /// The first name.
    /// </value>
    [JsonProperty("firstName")]
    [JsonPropertyName("firstName")]
    public string FirstName { get; set; }

    /// <summary>
    /// Gets or sets the last name.
    /// </summary>
    /// <value>
    /// The last name.
    /// </value>
    [JsonProperty("lastName")]
    [JsonPropertyName("lastName")]
    public string LastName { get; set; }

    /// <summary>
    /// Gets or sets the company name.
    /// </summary>
    /// <value>
    /// The company name.
    /// </value>
    [JsonProperty("companyName")]
    [JsonPropertyName("companyName")]
    public string CompanyName { get; set; }

    /// <summary>
    /// Gets or sets the address.
    /// </summary>
    /// <value>
    /// The address.
    /// </value>
    [JsonProperty("address")]
    [JsonPropertyName("address")]
    public Address Address { get; set; }

    /// <summary>
    /// Gets or sets the plan verticals.
    /// </summary>
    /// <value>
    /// The plan verticals.
    /// </value>
    [JsonProperty("planVerticals")]
    [JsonPropertyName("planVerticals")]
    public List<PlanVertical> PlanVerticals { get; set; }

    /// <summary>
    /// Gets or sets the organization id.
    /// </summary>
    /// <value>
    /// The organization id.
    /// </value>
    [JsonProperty("organization_id")]
    [JsonPropertyName("organization_id")]
    public string OrganizationId { get; set; }

    /// <summary>
    /// Gets or sets the user id.
    /// </summary>
    /// <value>
    /// The user id.
    /// </value>
    [JsonProperty("user_id")]
    [JsonPropertyName("user_id")]
    public long? UserId { get; set; }

    /// <summary>
    /// Gets or sets the enterprise indicator.
    /// </summary>
    /// <value>
    /// The enterprise indicator.
    /// </value>
    [JsonProperty("enterprise")]
    [JsonPropertyName("enterprise")]
    public bool? Enterprise { get; set; }

    /// <summary>
    /// Gets or sets the date and time preferences.
    /// </summary>
    /// <value>
    /// The date and time preferences.
    /// </value>
    [JsonProperty("dateTimePreferences")]
    [JsonPropertyName("dateTimePreferences")]
    public DateTimePreferences DateTimePreferences { get; set; }

    /// <summary>
    /// Gets or sets the interface language.
    /// </summary>
    /// <value>
    /// The interface language.
    /// </value>
    [JsonProperty("language")]
    [JsonPropertyName("language")]
    public string Language { get; set; }
}
