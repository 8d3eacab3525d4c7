/*
 * Keeps the local record of which user messages have been shown, so that each message's display
 * limits can be enforced across runs. FromJson parses the stored JSON with System.Text.Json and
 * then maintains it, dropping entries older than 30 days at most once per day. AllowDisplayMessage
 * decides from the entries whose key matches a message whether it may be shown now.
 * RegisterDisplay appends an entry per shown message, and GetContentAsJson writes the state back
 * out. Each change sets HasChanged and UpdatedUtc, which a caller can use to decide whether to
 * save.
 */
using System.Globalization;
using System.Text.Json;
using System.Text.Json.Serialization;
using Newtonsoft.Json;
using static System.ComponentModel.DefaultValueAttribute;

namespace Draritix.Basics;

[JsonDocumentation(
    Title = "User Messages Display History",
    Description = "The locally persisted history of displayed user messages: the messages shown, when the history was created and "
    + "last maintained, and whether it has changed since it was loaded.",
    AvailableSince = "17.32")]
public class UserMessagesDisplayHistory
{
    /// <summary>
    /// Not serialized, so a freshly read history starts false. This class only ever sets it to
    /// true, through maintenance or RegisterDisplay.
    /// </summary>
    [JsonDocumentation(
        Description = "Not part of the JSON contract; kept for the application's own use.",
        AvailableSince = "17.32")]
    [Newtonsoft.Json.JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public bool HasChanged { get; set; }

    /// <summary>
    /// The private setter, opened to System.Text.Json through JsonInclude, lets the list be filled
    /// on reading and replaced as a whole by maintenance.
    /// </summary>
    [JsonDocumentation(
        Description = "History entries of the user messages that were displayed.",
        AvailableSince = "17.32")]
    [JsonProperty(nameof(Messages))]
    [System.Text.Json.Serialization.JsonPropertyName(nameof(Messages))]
    [System.Text.Json.Serialization.JsonInclude]
    public List<UserMessageDisplayHistory> Messages { get; private set; }

    [JsonDocumentation(
        Description = "Full name of the .NET type of this object, Draritix.Basics.UserMessagesDisplayHistory, "
        + "which tells a reader what shape the JSON has.",
        Example = "Draritix.Basics.UserMessagesDisplayHistory",
        AvailableSince = "24.0")]
    [JsonProperty(nameof(MetadataType))]
    [System.Text.Json.Serialization.JsonPropertyName(nameof(MetadataType))]
    public string MetadataType { get; } = typeof(UserMessagesDisplayHistory).FullName;

    /// <summary>
    /// The UtcNow initializer only lasts for new histories. When the stored JSON holds a value,
    /// deserialization overwrites it.
    /// </summary>
    [JsonDocumentation(
        Description = "Date and time (UTC) the history was created.",
        Example = "2026-01-01T00:00:00Z",
        AvailableSince = "17.32")]
    [JsonProperty(
        nameof(CreatedUtc))]
    [System.Text.Json.Serialization.JsonPropertyName(nameof(CreatedUtc))]
    [System.Text.Json.Serialization.JsonInclude]
    public DateTime CreatedUtc { get; private set; } = DateTime.UtcNow;

    /// <summary>
    /// Null until the first maintenance; while it is null, the daily throttle in Maintain does not
    /// apply.
    /// </summary>
    [JsonDocumentation(
        Description = "Date and time (UTC) the history was last maintained, that is, had its entries older than 30 days dropped.",
        Example = "2026-01-01T00:00:00Z",
        AvailableSince = "17.32")]
    [JsonProperty(nameof(LastMaintenanceUtc))]
    [System.Text.Json.Serialization.JsonPropertyName(nameof(LastMaintenanceUtc))]
    [System.Text.Json.Serialization.JsonInclude]
    public DateTime? LastMaintenanceUtc { get; private set; }

    [JsonDocumentation(
        Description = "Date and time (UTC) the history was last updated.",
        Example = "2026-01-01T00:00:00Z",
        AvailableSince = "17.32")]
    [JsonProperty(nameof(UpdatedUtc))]
    [System.Text.Json.Serialization.JsonPropertyName(nameof(UpdatedUtc))]
    [System.Text.Json.Serialization.JsonInclude]
    public DateTime? UpdatedUtc { get; private set; }

    /// <summary>
    /// Fixes the JSON form of DateTime values to whole seconds with no zone designator. For
    /// example, a time of 08:15:30.750 is written with 08:15:30 as its time part, dropping the
    /// fraction.
    /// </summary>
    private sealed class SecondsDateTimeConverter : System.Text.Json.Serialization.JsonConverter<DateTime>
    {
        private const string FORMAT = "yyyy'-'MM'-'dd'T'HH':'mm':'ss";

        public override DateTime Read(
            ref Utf8JsonReader reader,
            Type typeToConvert,
            JsonSerializerOptions options)
        {
            // An empty or null string reads as default(DateTime). Otherwise RoundtripKind keeps
            // whatever zone designator the text has, so text written by Write, which has none,
            // comes back with an unspecified Kind.
            string value = reader.GetString();

            return string.IsNullOrEmpty(value)
                ? default
                : DateTime.Parse(
                    value,
                    CultureInfo.InvariantCulture,
                    DateTimeStyles.RoundtripKind);
        }

        public override void Write(
            Utf8JsonWriter writer,
            DateTime value,
            JsonSerializerOptions options)
        {
            writer.WriteStringValue(value.ToString(FORMAT, CultureInfo.InvariantCulture));
        }
    }

    public UserMessagesDisplayHistory()
    {
        Messages = [];
        HasChanged = false;
    }

    /// <summary>
    /// Shared by reading and writing. WhenWritingDefault leaves out nulls, false and zero values,
    /// so an entry with Fatal false or no MaxNumberOfShows omits those fields, and they read back
    /// as the same defaults.
    /// </summary>
    private static readonly JsonSerializerOptions jsonSerializerOptions = new()
    {
        DefaultIgnoreCondition = JsonIgnoreCondition.WhenWritingDefault,
        Encoder = BasicJsonUtility.DefaultJsonEncoder,
        Converters = { new SecondsDateTimeConverter() }
    };

    /// <summary>
    /// Rejects null or empty text up front. A literal JSON null deserializes to null and is
    /// rejected separately after parsing. A successful read is followed by Maintain, so entries
    /// past the 30-day window are dropped on load, unless maintenance already ran within the last
    /// day.
    /// </summary>
    public static UserMessagesDisplayHistory FromJson(
        GlobalState owner,
        ExecutionOptions executionOptions,
        string json)
    {
        if (string.IsNullOrEmpty(json)) {
            throw new DraritixSystemException(
                owner,
                executionOptions,
                "itgenumy003",
                "JSON provided can not be null");
        }
        
        UserMessagesDisplayHistory? result;

        try
        {
            result = System.Text.Json.JsonSerializer.Deserialize<UserMessagesDisplayHistory>(
                json,
                jsonSerializerOptions);
        }
        catch (Exception xc)
        {
            // Attaches a copy of the JSON, passed through CutOutWithEllipsis(4096), to the
            // exception's Data before it propagates, so a parse failure shows what was being read.
            xc.Data.AddOrKeepUntyped(
                owner,
                executionOptions,
                "draritix-history-json",
                json?.CutOutWithEllipsis(4096),
                encodeAsBase64: false);

            // A bare throw keeps the original exception and stack trace while carrying the added
            // data.
            throw;
        }

        if (result == null)
        {
                throw new DraritixSystemException(
                owner,
                executionOptions,
                "itgenumy004",
                "History can not be null");
        }

        result.Maintain(
            owner,
            executionOptions);

        return result;
    }
    /// <summary>
    /// Drops the history entries older than 30 days, at most once a day unless forced.
    /// </summary>
    private void Maintain(
        GlobalState owner,
        ExecutionOptions executionOptions,
        bool force = false)
    {
        // Example: if the last maintenance was 23 hours ago, 82800 seconds is within 86400, so
        // nothing happens; at 25 hours the entries are filtered. Passing force skips this check.
        if (
            !force
            && LastMaintenanceUtc is not null
            && (DateTime.UtcNow - LastMaintenanceUtc.Value).TotalSeconds <= 86400)
        {
            return;
        }

        DateTime nowUtc = DateTime.UtcNow;
        // Entries whose DisplayStartUtc equals the cutoff are kept. The list is rebuilt as a new
        // list rather than edited in place.
        DateTime dateTimeUtcToDropBefore = nowUtc.AddDays(-30  );
        Messages = [..Messages.Where(x => x.DisplayStartUtc >= dateTimeUtcToDropBefore)];

        // Maintenance counts as a change even when no entry was dropped, so a history that is
        // maintained on load is marked changed.
        LastMaintenanceUtc = nowUtc;
        HasChanged = true;
        UpdatedUtc = DateTime.UtcNow;
    }
        
    public string GetContentAsJson(
        GlobalState owner,
        ExecutionOptions executionOptions)
    {
        return System.Text.Json.JsonSerializer.Serialize(this, jsonSerializerOptions);
    }

    /// <summary>
    /// Decides in this order: no limit allows; a limit of zero or less refuses; reaching the count
    /// refuses; no earlier display allows; otherwise the time since the newest matching display
    /// must exceed TimeBetweenShowsSec. Example: limit 3, two displays 300 seconds apart, interval
    /// 600. A reference time 1200 seconds after the first display is 900 seconds after the last, so
    /// true; 600 seconds after the first is only 300 after the last, so false. A null
    /// TimeBetweenShowsSec makes the lifted comparison false, so any earlier display refuses.
    /// </summary>
    public bool AllowDisplayMessage(
        GlobalState owner,
        ExecutionOptions executionOptions,
        UserMessage userMessage,
        DateTime referenceDisplayTimeUtc)
    {
        if (userMessage.MaxNumberOfShows is null)
        {
            return true;
        }

        if (userMessage.MaxNumberOfShows is <= 0)
        {
            return false;
        }

        // Earlier displays are matched by the same key RegisterDisplay stores: the label, or the
        // ID key when there is no label. Any entries dropped by maintenance no longer count
        // towards the limit.
        string label = userMessage.Label;
        if (string.IsNullOrEmpty(label) && userMessage.Id.HasValue)
        {
            label = $"ID:{userMessage.Id}";
        }

        DateTime[] timeOfDisplaysUtc = [.. Messages
            .Where(x => x.Label == label)
            .Select(x => x.DisplayStartUtc)];

        // The count includes every matching entry still in the list, whichever application
        // recorded it.
        if (timeOfDisplaysUtc.Length >= userMessage.MaxNumberOfShows)
        {
            return false;
        }

        if (!timeOfDisplaysUtc.Any())
        {
            return true;
        }

        // Takes the newest display, not the last one added, so entries in any order give the same
        // result. The comparison is strict, so exactly TimeBetweenShowsSec seconds is refused.
        DateTime lastDisplayUtc = timeOfDisplaysUtc.Max(x => x);

        double totalSecondsSinceLastDisplay = (referenceDisplayTimeUtc - lastDisplayUtc).TotalSeconds;

        if (totalSecondsSinceLastDisplay > userMessage.TimeBetweenShowsSec)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Records every message in the sequence with the same start time and application. A null
    /// element throws from the single-message overload after the earlier elements were already
    /// added.
    /// </summary>
    public void RegisterDisplay(
        GlobalState owner,
        ExecutionOptions executionOptions,
        IEnumerable<UserMessage> userMessages,
        DateTime displayStartUtc,
        string applicationNameAndVersion)
    {
        if (userMessages == null)
        {
            throw new DraritixSystemException(
                owner,
                executionOptions,
                "itgenumy001",
                "Missing user messages.");
        }

        foreach (UserMessage userMessage in userMessages)
        {
            RegisterDisplay(
                owner,
                executionOptions,
                userMessage,
                displayStartUtc,
                applicationNameAndVersion);
        }
    }

    public void RegisterDisplay(
        GlobalState owner,
        ExecutionOptions executionOptions,
        UserMessage userMessage,
        DateTime displayStartUtc,
        string applicationNameAndVersion)
    {
        if (userMessage == null)
        {
            throw new DraritixSystemException(
                owner,
                executionOptions,
                "itgenumy002",
                "Missing user message.");
        }

        // Derives the key the same way AllowDisplayMessage does: no label and Id 42 gives "ID:42".
        // With neither a label nor an Id, the entry keeps the label exactly as given.
        decimal? id = userMessage.Id;
        string label = userMessage.Label;
        if (string.IsNullOrEmpty(label) && id.HasValue)
        {
            label = $"ID:{id}";
        }

        // Copies the message's content and limits at display time, so later changes to the message
        // do not alter the recorded entry.
        UserMessageDisplayHistory historyItem = new(label)
        {
            DisplayStartUtc = displayStartUtc,
            ApplicationNameAndVersion = applicationNameAndVersion,
            MessageCode = userMessage.MessageCode,
            Text = userMessage.Text,
            KindRequest = userMessage.KindRequest,
            NaturalKey = userMessage.NaturalKey,
            Action1Text = userMessage.Action1Text,
            Action1Url = userMessage.Action1Url,
            Fatal = userMessage.Fatal,
            TimeBetweenShowsSec = userMessage.TimeBetweenShowsSec,
            MaxNumberOfShows = userMessage.MaxNumberOfShows
        };

        Messages.Add(historyItem);

        // UpdatedUtc takes the current time, not displayStartUtc.
        UpdatedUtc = DateTime.UtcNow;
        HasChanged = true;
    }
}
