using System;
using Draritix.Basics;
using Draritix.Data;
using Newtonsoft.Json;
using System.Text.Json.Serialization;


namespace Draritix.Cloud.Shared.Models;

/// <summary>
/// A mail template which Draritix Daemon fills in with Handlebars for outbound messages of protocol TEMPLATE.
/// </summary>
[JsonDocumentation(
   "A mail template which Draritix Daemon fills in with Handlebars for outbound messages of protocol TEMPLATE.",
   Title = "Mail Templates",
   AvailableSince = "27.0"
   )]
public class MailTemplateModel
{
    /// <summary>
    /// Identifier of the row.
    /// </summary>
    [JsonDocumentation("Identifier of the row.", AvailableSince = "27.0")]
    [ObtaRelbaseColumnName("id")]
    [JsonProperty("Id")]
    [JsonPropertyName("Id")]
    public long?
        Id
    {
        // Nullable so that a template not yet stored carries no identifier.
        get;
        set;
    }

    /// <summary>
    /// Unique identifier of the mail template.
    /// </summary>
    [JsonDocumentation("Unique identifier of the mail template.", AvailableSince = "27.0")]
    [ObtaRelbaseColumnName("uid")]
    [JsonProperty("Uid")]
    [JsonPropertyName("Uid")]
    public Guid?
        Uid
    {
        // Both JSON attributes must keep the same name so the two serializers stay
        // interchangeable.
        get;
        set;
    }

    /// <summary>
    /// Name of the template and its language, as named by the template name of an outbound message.
    /// </summary>
    [JsonDocumentation("Name of the template and its language, as named by the template name of an outbound message.", Example = "itgenmt001_nl", AvailableSince = "27.0")]
    [ObtaRelbaseColumnName("name")]
    [JsonProperty("Name")]
    [JsonPropertyName("Name")]
    public string
        Name
    {
        // The documented example "itgenmt001_nl" ends in the language, the same value LanguageCode
        // holds. The two are separate columns, and nothing here keeps them in step.
        get;
        set;
    }

    /// <summary>
    /// Language of the template.
    /// </summary>
    [JsonDocumentation("Language of the template.", Example = "nl", AvailableSince = "27.0")]
    [ObtaRelbaseColumnName("language_code")]
    [JsonProperty("LanguageCode")]
    [JsonPropertyName("LanguageCode")]
    public string
        LanguageCode
    {
        // Stored on its own column. Changing it does not rename the template.
        get;
        set;
    }

    /// <summary>
    /// Handlebars of the subject; the subject of the outbound message wins, else the title of the HTML.
    /// </summary>
    [JsonDocumentation("Handlebars of the subject; the subject of the outbound message wins, else the title of the HTML.", AvailableSince = "27.0")]
    [ObtaRelbaseColumnName("subject_template")]
    [JsonProperty("SubjectTemplate")]
    [JsonPropertyName("SubjectTemplate")]
    public string
        SubjectTemplate
    {
        // Per the documented rule, the subject of the outbound message wins over this template.
        // Only when it is absent does the title of the HTML count.
        get;
        set;
    }

    /// <summary>
    /// Subject used when an outbound message has none: the text after {{else}} of the subject expression.
    /// </summary>
    [JsonDocumentation("Subject used when an outbound message has none: the text after {{else}} of the subject expression.", AvailableSince = "27.0")]
    [ObtaRelbaseColumnName("default_subject")]
    [JsonProperty("DefaultSubject")]
    [JsonPropertyName("DefaultSubject")]
    public string
        DefaultSubject
    {
        // This is the text after {{else}} in the subject expression. Editing SubjectTemplate
        // without this column can leave the two out of step.
        get;
        set;
    }

    /// <summary>
    /// Handlebars of the HTML body, as exported by Stripo or translated by OmegaT.
    /// </summary>
    [JsonDocumentation("Handlebars of the HTML body, as exported by Stripo or translated by OmegaT.", AvailableSince = "27.0")]
    [ObtaRelbaseColumnName("html_template")]
    [JsonProperty("HtmlTemplate")]
    [JsonPropertyName("HtmlTemplate")]
    public string
        HtmlTemplate
    {
        // Handlebars text kept whole as a string. Nothing here checks that it parses.
        get;
        set;
    }

    /// <summary>
    /// Number of outbound messages of protocol TEMPLATE or AWSSES which wait for the template.
    /// </summary>
    [JsonDocumentation("Number of outbound messages of protocol TEMPLATE or AWSSES which wait for the template.", AvailableSince = "27.0")]
    [ObtaRelbaseColumnName("unsent_message_count")]
    [JsonProperty("UnsentMessageCount")]
    [JsonPropertyName("UnsentMessageCount")]
    public long?
        UnsentMessageCount
    {
        // Counts messages of both protocol TEMPLATE and AWSSES. Null means no count was read,
        // which differs from zero.
        get;
        set;
    }

    /// <summary>
    /// Moment in UTC the template was first loaded.
    /// </summary>
    [JsonDocumentation("Moment in UTC the template was first loaded.", AvailableSince = "27.0")]
    [ObtaRelbaseColumnName("date_created")]
    [JsonProperty("DateCreatedUtc")]
    [JsonPropertyName("DateCreatedUtc")]
    public DateTime?
        DateCreatedUtc
    {
        // Documented as UTC; the DateTime kind is not set or checked here.
        get;
        set;
    }

    /// <summary>
    /// Database user that first loaded the template.
    /// </summary>
    [JsonDocumentation("Database user that first loaded the template.", AvailableSince = "27.0")]
    [ObtaRelbaseColumnName("created_by")]
    [JsonProperty("CreatedBy")]
    [JsonPropertyName("CreatedBy")]
    public string
        CreatedBy
    {
        // Holds a database user, not a user of the platform.
        get;
        set;
    }

    /// <summary>
    /// Moment in UTC the template last changed; the key of the cache of Draritix Daemon.
    /// </summary>
    [JsonDocumentation("Moment in UTC the template last changed; the key of the cache of Draritix Daemon.", AvailableSince = "27.0")]
    [ObtaRelbaseColumnName("date_modified")]
    [JsonProperty("DateModifiedUtc")]
    [JsonPropertyName("DateModifiedUtc")]
    public DateTime?
        DateModifiedUtc
    {
        // Documented as the cache key of Draritix Daemon. A change that leaves this value the same
        // may not be picked up from the cache.
        get;
        set;
    }

    /// <summary>
    /// Database user that last changed the template.
    /// </summary>
    [JsonDocumentation("Database user that last changed the template.", AvailableSince = "27.0")]
    [ObtaRelbaseColumnName("modified_by")]
    [JsonProperty("ModifiedBy")]
    [JsonPropertyName("ModifiedBy")]
    public string
        ModifiedBy
    {
        // Holds a database user, like CreatedBy.
        get;
        set;
    }

    /// <summary>
    /// Full name of the .NET type of this object.
    /// </summary>
    [JsonDocumentation("Full name of the .NET type of this object.", Example = "Draritix.Cloud.Shared.Models.MailTemplateModel", AvailableSince = "27.0")]
    [JsonProperty("MetadataType")]
    [JsonPropertyName("MetadataType")]
    public string
        MetadataType { get; } =
        typeof(MailTemplateModel).FullName;

}
