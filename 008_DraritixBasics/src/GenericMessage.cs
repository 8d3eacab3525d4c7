using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Serialization;


namespace Draritix.Basics;

/// <summary>
/// Generic message.
/// </summary>
[JsonDocumentation("A single generic broadcast message: its validity window, text, optional call-to-action and display frequency limits, and the tag groups that select its audience.", Title = "Generic Message", AvailableSince = "24.0")]
public sealed class GenericMessage
{
    /// <summary>
    /// Gets or sets the Start date UTC
    /// </summary>
    [JsonDocumentation("Date and time (UTC) from which the message applies.", Example = "2026-01-01T00:00:00Z", AvailableSince = "24.0")]
    [JsonProperty    (nameof (StartDateUtc))]
    [JsonPropertyName(nameof (StartDateUtc))]                
    public DateTime? StartDateUtc
    {
        // Nullable: an absent start means no lower bound on the validity window.
        get;
        set;
    }

    /// <summary>
    /// Gets or sets the end date UTC
    /// </summary>
    [JsonDocumentation("Date and time (UTC) until which the message applies.", Example = "2027-01-01T00:00:00Z", AvailableSince = "24.0")]
    [JsonProperty    (nameof (EndDateUtc))]
    [JsonPropertyName(nameof (EndDateUtc))]                
    public DateTime? EndDateUtc
    {
        // Nullable: an absent end means no upper bound; nothing here checks that the end is after
        // the start.
        get;
        set;
    }

    /// <summary>
    /// Gets or sets the message code
    /// </summary>
    [JsonDocumentation("Code of the message.", AvailableSince = "24.0")]
    [JsonProperty    (nameof (MessageCode))]
    [JsonPropertyName(nameof (MessageCode))]                
    public string MessageCode
    {
        get;
        set;
    }

    /// <summary>
    /// Gets or sets the text
    /// </summary>
    [JsonDocumentation("Text of the message.", AvailableSince = "24.0")]
    [JsonProperty    (nameof (Text))]
    [JsonPropertyName(nameof (Text))]                
    public string Text
    {
        get;
        set;
    }

    /// <summary>
    /// Gets or sets the language code
    /// </summary>
    [JsonDocumentation("User interface language code of the message; English is always available as a fallback.", Example = "en", AvailableSince = "24.0")]
    [JsonProperty    (nameof (LanguageCode))]
    [JsonPropertyName(nameof (LanguageCode))]                
    public string LanguageCode
    {
        // Example "en"; English is documented as the fallback when a language is not available.
        get;
        set;
    }

    /// <summary>
    /// Gets or sets the bundle key.
    /// </summary>
    [JsonDocumentation("Key grouping the translated variants of the same message for different audiences.", AvailableSince = "24.0")]
    [JsonProperty    (nameof (BundleKey))]
    [JsonPropertyName(nameof (BundleKey))]                
    public string BundleKey
    {
        // Messages sharing a bundle key are translated variants of one message.
        get;
        set;
    }


    /// <summary>
    /// Gets or sets the provider name
    /// </summary>
    [JsonDocumentation("Name of the platform driver the message applies to, where applicable.", AvailableSince = "24.0")]
    [JsonProperty    (nameof (ProviderName))]
    [JsonPropertyName(nameof (ProviderName))]                
    public string ProviderName
    {
        get;
        set;
    }

    /// <summary>
    /// Gets or sets the name of the product
    /// </summary>
    [JsonDocumentation("Name of the product the message applies to, where applicable.", AvailableSince = "24.0")]
    [JsonProperty    (nameof (ProductName))]
    [JsonPropertyName(nameof (ProductName))]
    public string ProductName
    {
        get;
        set;
    }

    /// <summary>
    /// Gets or sets the first action text
    /// </summary>
    [JsonDocumentation("Text of the button of the message's first action.", AvailableSince = "24.0")]
    [JsonProperty    (nameof (Action1Text))]
    [JsonPropertyName(nameof (Action1Text))]                
    public string Action1Text
    {
        get;
        set;
    }

    /// <summary>
    /// Gets or sets the first action URL.
    /// </summary>
    [JsonDocumentation("Address opened by the message's first action.", Format = "uri", AvailableSince = "24.0")]
    [JsonProperty    (nameof (Action1Url))]
    [JsonPropertyName(nameof (Action1Url))]                
    public string Action1Url
    {
        get;
        set;
    }

    /// <summary>
    /// Maximum show count.
    /// </summary>
    [JsonDocumentation("Maximum number of times the message may be displayed.", AvailableSince = "24.0")]
    [JsonProperty    (nameof (MaxNumberOfShows))]
    [JsonPropertyName(nameof (MaxNumberOfShows))]                
    public int? MaxNumberOfShows
    {
        // Null means no show limit is given; a value of zero is not treated specially here.
        get;
        set;
    }

    /// <summary>
    /// Message time between showing the next one.
    /// </summary>
    [JsonDocumentation("Minimum time, in seconds, between two displays of the message.", AvailableSince = "24.0")]
    [JsonProperty    (nameof (TimeBetweenShowsSec))]
    [JsonPropertyName(nameof (TimeBetweenShowsSec))]                
    public int? TimeBetweenShowsSec
    {
        // Minimum gap in seconds between two displays; null means no gap is given.
        get;
        set;
    }

    /// <summary>
    /// Message has a first action.
    /// </summary>
    [JsonDocumentation("Whether the message has a first action, that is, both its text and address are set.", AvailableSince = "24.0")]
    [JsonProperty    (nameof (HasAction1))]
    [JsonPropertyName(nameof (HasAction1))]                    
    public bool HasAction1
    {
        // Derived: true only when both the URL and the text are non-empty, so a button is never
        // produced without a label or a target. It is written to the JSON but has no setter.
        get { return !String.IsNullOrEmpty (Action1Url) && ! String.IsNullOrEmpty (Action1Text); }
    }

    /// <summary>
    /// Gets or sets the tag groups.
    /// </summary>
    [JsonDocumentation("Groups of tags that select the message's audience; the message is selected when every tag of any one group matches.", AvailableSince = "24.0")]
    [JsonProperty    (nameof (TagGroups))]
    [JsonPropertyName(nameof (TagGroups))]                
    public List<List<string>> TagGroups
    {
        // Outer list is OR, inner list is AND: [["a","b"],["c"]] selects an audience having both a
        // and b, or having c. It may be null after deserialization.
        get;
        set;
    }

    /// <summary>
    /// Read-only marker naming this type in the JSON; it cannot be set from input.
    /// </summary>
    [JsonDocumentation ("Full name of the .NET type of this object, Draritix.Basics.GenericMessage, which tells a reader what shape the JSON has.", Example = "Draritix.Basics.GenericMessage", AvailableSince = "24.0")]
    [JsonProperty     (nameof (MetadataType))]
    [JsonPropertyName (nameof (MetadataType))]
    public string MetadataType { get; } = typeof (GenericMessage).FullName;

}
