/*
 * Holds a deserialized account record as a tree of plain objects. Account is the root, with lists
 * of Plan and PlanVertical entries, an Address, a MarketingAutomation block and a SmtpRelay that
 * wraps SmtpRelayData. Each property pairs a private backing field with a Newtonsoft.Json and a
 * System.Text.Json name attribute that give the same key, so both serializers map one JSON shape.
 * No member validates or converts values, and the nullable value types let an absent or null JSON
 * field stay null instead of becoming zero, false or a default date.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Draritix.Data.Providers.Sendinblue.Accounts;

public class Address
{
    private string city;

    private string street;

    private string zipCode;

    private string country;

    [JsonProperty("city")]
    [System.Text.Json.Serialization.JsonPropertyName("city")]
    public string City
    {
        get { return city; }
        set { city = value; }
    }

    [JsonProperty("street")]
    [System.Text.Json.Serialization.JsonPropertyName("street")]
    public string Street
    {
        get { return street; }
        set { street = value; }
    }

    /// <summary>
    /// Typed as a string, so a code with leading zeros or letters keeps its exact text.
    /// </summary>
    [JsonProperty("zipCode")]
    [System.Text.Json.Serialization.JsonPropertyName("zipCode")]
    public string ZipCode
    {
        get { return zipCode; }
        set { zipCode = value; }
    }

    [JsonProperty("country")]
    [System.Text.Json.Serialization.JsonPropertyName("country")]
    public string Country
    {
        get { return country; }
        set { country = value; }
    }
}

public class SmtpRelayData
{
    private string smtpUserName;

    private string smtpRelayServer;

    private int? smtpPort;

    /// <summary>
    /// The C# names differ from the JSON keys: "userName" fills SmtpUserName and "relay" fills
    /// SmtpRelayServer, so match payloads by key, not by property name.
    /// </summary>
    [JsonProperty("userName")]
    [System.Text.Json.Serialization.JsonPropertyName("userName")]
    public string SmtpUserName
    {
        get { return smtpUserName; }
        set { smtpUserName = value; }
    }

    [JsonProperty("relay")]
    [System.Text.Json.Serialization.JsonPropertyName("relay")]
    public string SmtpRelayServer
    {
        get { return smtpRelayServer; }
        set { smtpRelayServer = value; }
    }

    /// <summary>
    /// Nullable, so a missing port reads as null rather than 0.
    /// </summary>
    [JsonProperty("port")]
    [System.Text.Json.Serialization.JsonPropertyName("port")]
    public int? SmtpPort
    {
        get { return smtpPort; }
        set { smtpPort = value; }
    }
}

public class MarketingAutomation
{
    private string key;

    private bool? enabled;

    [JsonProperty("key")]
    [System.Text.Json.Serialization.JsonPropertyName("key")]
    public string Key
    {
        get { return key; }
        set { key = value; }
    }

    /// <summary>
    /// This has three states: true, false, or null when the key is absent or null, so a caller
    /// testing it must handle null, for example with Enabled == true.
    /// </summary>
    [JsonProperty("enabled")]
    [System.Text.Json.Serialization.JsonPropertyName("enabled")]
    public bool? Enabled
    {
        get { return enabled; }
        set { enabled = value; }
    }
}

public class Plan
{
    private string type;

    /// <summary>
    /// A JSON "credits" number is stored in a decimal here, while PlanVertical maps a key of the
    /// same name to a string, so the two values cannot be compared without parsing.
    /// </summary>
    private decimal? credits;

    private string creditsType;

    private DateTime? startDate;

    private DateTime? endDate;

    [JsonProperty("type")]
    [System.Text.Json.Serialization.JsonPropertyName("type")]
    public string Type
    {
        get { return type; }
        set { type = value; }
    }

    [JsonProperty("credits")]
    [System.Text.Json.Serialization.JsonPropertyName("credits")]
    public decimal? Credits
    {
        get { return credits; }
        set { credits = value; }
    }

    [JsonProperty("creditsType")]
    [System.Text.Json.Serialization.JsonPropertyName("creditsType")]
    public string CreditsType
    {
        get { return creditsType; }
        set { creditsType = value; }
    }

    /// <summary>
    /// The serializer parses this into a DateTime, while PlanVertical keeps its "startDate" and
    /// "endDate" as long integers with no conversion, so code that reads both classes must handle
    /// the two date forms separately.
    /// </summary>
    [JsonProperty("startDate")]
    [System.Text.Json.Serialization.JsonPropertyName("startDate")]
    public DateTime? StartDate
    {
        get { return startDate; }
        set { startDate = value; }
    }

    [JsonProperty("endDate")]
    [System.Text.Json.Serialization.JsonPropertyName("endDate")]
    public DateTime? EndDate
    {
        get { return endDate; }
        set { endDate = value; }
    }
}

public class PlanVertical
{
    private string credits;

    private string planCategory;

    private string planType;

    private string name;

    /// <summary>
    /// Raw integers kept exactly as received; nothing in this class turns them into dates.
    /// </summary>
    private long? startDate;

    private long? endDate;

    private string status;

    [JsonProperty("credits")]
    [System.Text.Json.Serialization.JsonPropertyName("credits")]
    public string Credits
    {
        get { return credits; }
        set { credits = value; }
    }

    [JsonProperty("planCategory")]
    [System.Text.Json.Serialization.JsonPropertyName("planCategory")]
    public string PlanCategory
    {
        get { return planCategory; }
        set { planCategory = value; }
    }

    [JsonProperty("planType")]
    [System.Text.Json.Serialization.JsonPropertyName("planType")]
    public string PlanType
    {
        get { return planType; }
        set { planType = value; }
    }

    [JsonProperty("name")]
    [System.Text.Json.Serialization.JsonPropertyName("name")]
    public string Name
    {
        get { return name; }
        set { name = value; }
    }

    [JsonProperty("startDate")]
    [System.Text.Json.Serialization.JsonPropertyName("startDate")]
    public long? StartDate
    {
        get { return startDate; }
        set { startDate = value; }
    }

    [JsonProperty("endDate")]
    [System.Text.Json.Serialization.JsonPropertyName("endDate")]
    public long? EndDate
    {
        get { return endDate; }
        set { endDate = value; }
    }

    [JsonProperty("status")]
    [System.Text.Json.Serialization.JsonPropertyName("status")]
    public string Status
    {
        get { return status; }
        set { status = value; }
    }
}

public class SmtpRelay
{
    /// <summary>
    /// The relay block is split into a flag and a nested SmtpRelayData; Data can be present or null
    /// regardless of Enabled, because neither setter checks the other.
    /// </summary>
    private bool? enabled;

    private SmtpRelayData data;

    [JsonProperty("enabled")]
    [System.Text.Json.Serialization.JsonPropertyName("enabled")]
    public bool? Enabled
    {
        get { return enabled; }
        set { enabled = value; }
    }

    [JsonProperty("data")]
    [System.Text.Json.Serialization.JsonPropertyName("data")]
    public SmtpRelayData Data
    {
        get { return data; }
        set { data = value; }
    }
}

public class Account
{
    private List<Plan> plan;

    private SmtpRelay relay;

    private MarketingAutomation marketingAutomation;

    private string email;

    private string firstName;

    private string lastName;

    private string companyName;

    private Address address;

    private List<PlanVertical> planVerticals;

    /// <summary>
    /// The JSON key "plan" holds an array, so despite the singular name this is a list, and an
    /// account can carry zero, one or several Plan entries.
    /// </summary>
    [JsonProperty("plan")]
    [System.Text.Json.Serialization.JsonPropertyName("plan")]
    public List<Plan> Plan
    {
        get { return plan; }
        set { plan = value; }
    }

    /// <summary>
    /// There are two "relay" keys: at this level "relay" is an object read into SmtpRelay, while
    /// inside its "data" object "relay" is a string read into SmtpRelayServer.
    /// </summary>
    [JsonProperty("relay")]
    [System.Text.Json.Serialization.JsonPropertyName("relay")]
    public SmtpRelay Relay
    {
        get { return relay; }
        set { relay = value; }
    }

    [JsonProperty("marketingAutomation")]
    [System.Text.Json.Serialization.JsonPropertyName("marketingAutomation")]
    public MarketingAutomation MarketingAutomation
    {
        get { return marketingAutomation; }
        set { marketingAutomation = value; }
    }

    [JsonProperty("email")]
    [System.Text.Json.Serialization.JsonPropertyName("email")]
    public string Email
    {
        get { return email; }
        set { email = value; }
    }

    [JsonProperty("firstName")]
    [System.Text.Json.Serialization.JsonPropertyName("firstName")]
    public string FirstName
    {
        get { return firstName; }
        set { firstName = value; }
    }

    [JsonProperty("lastName")]
    [System.Text.Json.Serialization.JsonPropertyName("lastName")]
    public string LastName
    {
        get { return lastName; }
        set { lastName = value; }
    }

    [JsonProperty("companyName")]
    [System.Text.Json.Serialization.JsonPropertyName("companyName")]
    public string CompanyName
    {
        get { return companyName; }
        set { companyName = value; }
    }

    [JsonProperty("address")]
    [System.Text.Json.Serialization.JsonPropertyName("address")]
    public Address Address
    {
        get { return address; }
        set { address = value; }
    }

    /// <summary>
    /// Null when the key is absent; no empty list is created, so code that iterates it must check
    /// for null first.
    /// </summary>
    [JsonProperty("planVerticals")]
    [System.Text.Json.Serialization.JsonPropertyName("planVerticals")]
    public List<PlanVertical> PlanVerticals
    {
        get { return planVerticals; }
        set { planVerticals = value; }
    }
}
