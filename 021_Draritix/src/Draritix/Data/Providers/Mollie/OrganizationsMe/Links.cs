/*
 * Models a _links object in which every entry is a nullable HrefAndType, so any link the JSON
 * omits stays null. Newtonsoft.Json and System.Text.Json attributes map each property to the same
 * lowercase key, so both serializers agree on the names. The properties are plain pass-throughs to
 * their backing fields, with no validation or defaults.
 */
using Draritix.Data.Providers.Mollie.Shared;
using Newtonsoft.Json;
using System.Text.Json.Serialization;

namespace Draritix.Data.Providers.Mollie.OrganizationsMe;

public class Links
{
    private HrefAndType? _self;

    [JsonProperty("self")]
    [JsonPropertyName("self")]
    public HrefAndType? Self
    {
        get => _self;
        set => _self = value;
    }

    /// <summary>
    /// Chargebacks through settlements are read only when the payload includes that key. The Links
    /// class does not resolve or fetch any of these URLs.
    /// </summary>
    private HrefAndType? _chargebacks;

    [JsonProperty("chargebacks")]
    [JsonPropertyName("chargebacks")]
    public HrefAndType? Chargebacks
    {
        get => _chargebacks;
        set => _chargebacks = value;
    }

    private HrefAndType? _customers;

    [JsonProperty("customers")]
    [JsonPropertyName("customers")]
    public HrefAndType? Customers
    {
        get => _customers;
        set => _customers = value;
    }

    private HrefAndType? _invoices;

    [JsonProperty("invoices")]
    [JsonPropertyName("invoices")]
    public HrefAndType? Invoices
    {
        get => _invoices;
        set => _invoices = value;
    }

    private HrefAndType? _payments;

    [JsonProperty("payments")]
    [JsonPropertyName("payments")]
    public HrefAndType? Payments
    {
        get => _payments;
        set => _payments = value;
    }

    private HrefAndType? _profiles;

    [JsonProperty("profiles")]
    [JsonPropertyName("profiles")]
    public HrefAndType? Profiles
    {
        get => _profiles;
        set => _profiles = value;
    }

    private HrefAndType? _refunds;

    [JsonProperty("refunds")]
    [JsonPropertyName("refunds")]
    public HrefAndType? Refunds
    {
        get => _refunds;
        set => _refunds = value;
    }

    private HrefAndType? _settlements;

    [JsonProperty("settlements")]
    [JsonPropertyName("settlements")]
    public HrefAndType? Settlements
    {
        get => _settlements;
        set => _settlements = value;
    }

    /// <summary>
    /// Dashboard and documentation are deserialized exactly like the collection links above.
    /// </summary>
    private HrefAndType? _dashboard;

    [JsonProperty("dashboard")]
    [JsonPropertyName("dashboard")]
    public HrefAndType? Dashboard
    {
        get => _dashboard;
        set => _dashboard = value;
    }

    private HrefAndType? _documentation;

    [JsonProperty("documentation")]
    [JsonPropertyName("documentation")]
    public HrefAndType? Documentation
    {
        get => _documentation;
        set => _documentation = value;
    }
}
