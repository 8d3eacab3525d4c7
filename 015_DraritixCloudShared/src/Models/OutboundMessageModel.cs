/*
 * Describes one queued outbound message as a plain record of settable properties: sender and
 * recipient, either inline body text or an external template name with serialized template data,
 * priority and sorting fields, retry count, last-attempt outcome and the dates that drive
 * scheduling. Each persisted property carries both a Newtonsoft and a System.Text.Json name equal
 * to its C# name, so either serializer writes the same keys, plus an ObtaRelbaseColumnName
 * attribute with its snake_case column. MetadataType is get-only and always holds this class's
 * full type name, so it travels with the JSON but is never set per instance. The only logic is
 * Label, a read-only display string that both serializers ignore and that is rebuilt from current
 * property values on every read.
 */
using System;
using System.Text;
using System.Text.Json.Serialization;

using Draritix.Basics;
using Draritix.Data;

using Newtonsoft.Json;

namespace Draritix.Cloud.Shared.Models;

/// <summary>Outbound message queued for out-bound delivery.</summary>
[JsonDocumentation("A message queued for outbound delivery: its recipient, content or external template, delivery scheduling, " +
                   "and the outcome of past delivery attempts.", Title = "Outbound Message", AvailableSince = "22.0")]
public class OutboundMessageModel
{
  /// <summary>Identifier.</summary>
  [JsonProperty(nameof(Id))]
  [JsonPropertyName(nameof(Id))]
  [ObtaRelbaseColumnName("id")]
  [JsonDocumentation("Identifier of this outbound message.", AvailableSince = "22.0")]
  public long Id { get; set; }
  
  /// <summary>MetadataType</summary>
  [JsonProperty(nameof(MetadataType))]
  [JsonPropertyName(nameof(MetadataType))]
  [JsonDocumentation("Full name of the .NET type of this object, Draritix.Cloud.Shared.Models.OutboundMessageModel, " +
                     "which tells a reader what shape the JSON has.",
    Example = "Draritix.Cloud.Shared.Models.OutboundMessageModel", AvailableSince = "24.0")]
  public string MetadataType { get; } = typeof(OutboundMessageModel).FullName;
  
  /// <summary>Uid.</summary>
  [JsonProperty(nameof(Uid))]
  [JsonPropertyName(nameof(Uid))]
  [ObtaRelbaseColumnName("uid")]
  [JsonDocumentation("Unique identifier of this outbound message.",
    Example = "3f2504e0-4f89-11d3-9a0c-0305e82c3301", AvailableSince = "22.0")]
  public Guid? Uid { get; set; }

  /// <summary>Seq.</summary>
  [JsonProperty(nameof(Seq))]
  [JsonPropertyName(nameof(Seq))]
  [ObtaRelbaseColumnName("seq")]
  [JsonDocumentation("Sequence number of this outbound message.", AvailableSince = "22.0")]
  public long? Seq { get; set; }

  /// <summary>Category.</summary>
  [JsonProperty(nameof(Category))]
  [JsonPropertyName(nameof(Category))]
  [ObtaRelbaseColumnName("category")]
  [JsonDocumentation("Category of this outbound message.", AvailableSince = "22.0")]
  public string Category { get; set; }
  
  /// <summary>SenderAddress.</summary>
  [JsonProperty(nameof(SenderAddress))]
  [JsonPropertyName(nameof(SenderAddress))]
  [ObtaRelbaseColumnName("sender_address")]
  [JsonDocumentation("Sender address of this outbound message.", AvailableSince = "22.0")]
  public string SenderAddress { get; set; }
  
  /// <summary>SenderName.</summary>
  [JsonProperty(nameof(SenderName))]
  [JsonPropertyName(nameof(SenderName))]
  [ObtaRelbaseColumnName("sender_name")]
  [JsonDocumentation("Sender name of this outbound message.", AvailableSince = "22.0")]
  public string SenderName { get; set; }
  
  /// <summary>RecipientAddress.</summary>
  [JsonProperty(nameof(RecipientAddress))]
  [JsonPropertyName(nameof(RecipientAddress))]
  [ObtaRelbaseColumnName("recipient_address")]
  [JsonDocumentation("Recipient address of this outbound message.", AvailableSince = "22.0")]
  public string RecipientAddress { get; set; }
 
  /// <summary>RecipientName.</summary>
  [JsonProperty(nameof(RecipientName))]
  [JsonPropertyName(nameof(RecipientName))]
  [ObtaRelbaseColumnName("recipient_name")]
  [JsonDocumentation("Recipient name of this outbound message.", AvailableSince = "22.0")]
  public string RecipientName { get; set; }
  
  /// <summary>MessageSubject.</summary>
  [JsonProperty(nameof(MessageSubject))]
  [JsonPropertyName(nameof(MessageSubject))]
  [ObtaRelbaseColumnName("message_subject")]
  [JsonDocumentation("Subject of this outbound message.", AvailableSince = "22.0")]
  public string MessageSubject { get; set; }

  /// <summary>MessageText.</summary>
  [JsonProperty(nameof(MessageText))]
  [JsonPropertyName(nameof(MessageText))]
  [ObtaRelbaseColumnName("message_text")]
  [JsonDocumentation("Body text of this outbound message. Absent when an external template is used instead.",
    AvailableSince = "22.0")]
  public string MessageText { get; set; }

  /// <summary>ExternalTemplateName.</summary>
  [JsonProperty(nameof(ExternalTemplateName))]
  [JsonPropertyName(nameof(ExternalTemplateName))]
  [ObtaRelbaseColumnName("template_name")]
  [JsonDocumentation("Name of the external template used to render this outbound message. Absent when the " +
                     "message body is used instead.", AvailableSince = "22.0")]
  public string ExternalTemplateName { get; set; }
  
  /// <summary>ExternalTemplateDataSerialized.</summary>
  [JsonProperty(nameof(ExternalTemplateDataSerialized))]
  [JsonPropertyName(nameof(ExternalTemplateDataSerialized))]
  [ObtaRelbaseColumnName("template_data")]
  [JsonDocumentation("Serialized data passed to the external template used to render this outbound message.",
    AvailableSince = "22.0")]
  public string ExternalTemplateDataSerialized { get; set; }

  /// <summary>PriorityOrder.</summary>
  [JsonProperty(nameof(PriorityOrder))]
  [JsonPropertyName(nameof(PriorityOrder))]
  [ObtaRelbaseColumnName("priority_order")]
  [JsonDocumentation("Priority of this outbound message; a lower value is delivered first.", AvailableSince = "22.0")]
  public long? PriorityOrder { get; set; }
  
  /// <summary>SortingGroup.</summary>
  [JsonProperty(nameof(SortingGroup))]
  [JsonPropertyName(nameof(SortingGroup))]
  [ObtaRelbaseColumnName("sorting_group")]
  [JsonDocumentation("Sorting group this outbound message belongs to, for grouped delivery ordering.",
    AvailableSince = "24.0")]
  public string SortingGroup { get; set; }

  /// <summary>SortingOrder.</summary>
  [JsonProperty(nameof(SortingOrder))]
  [JsonPropertyName(nameof(SortingOrder))]
  [ObtaRelbaseColumnName("sorting_order")]
  [JsonDocumentation("Position of this outbound message within its sorting group.", AvailableSince = "24.0")]
   public string SortingOrder { get; set; }
   
  /// <summary>TryCount.</summary>
  [JsonProperty(nameof(TryCount))]
  [JsonPropertyName(nameof(TryCount))]
  [ObtaRelbaseColumnName("try_count")]
  [JsonDocumentation("Number of delivery attempts made for this outbound message.", AvailableSince = "22.0")]
  public long? TryCount { get; set; }
  
  /// <summary>RefTable.</summary>
  [JsonProperty(nameof(RefTable))]
  [JsonPropertyName(nameof(RefTable))]
  [ObtaRelbaseColumnName("ref_table")]
  [JsonDocumentation("Table of the record that caused this outbound message to be queued.", AvailableSince = "22.0")]
  public string RefTable { get; set; }

  /// <summary>RefKey.</summary>
  [JsonProperty(nameof(RefKey))]
  [JsonPropertyName(nameof(RefKey))]
  [ObtaRelbaseColumnName("ref_key")]
  [JsonDocumentation("Key of the record that caused this outbound message to be queued.", AvailableSince = "22.0")]
  public string RefKey { get; set; }
  
  /// <summary>Protocol.</summary>
  [JsonProperty(nameof(Protocol))]
  [JsonPropertyName(nameof(Protocol))]
  [ObtaRelbaseColumnName("protocol")]
  [JsonDocumentation("Delivery protocol of this outbound message, such as SMTP.", AvailableSince = "22.0")]
  public string Protocol { get; set; }

  /// <summary>MimeType.</summary>
  [JsonProperty(nameof(MimeType))]
  [JsonPropertyName(nameof(MimeType))]
  [ObtaRelbaseColumnName("mime_type")]
  [JsonDocumentation("MIME type of the body of this outbound message.", Example = "text/html", AvailableSince = "22.0")]
  public string MimeType { get; set; }

  /// <summary>LanguageCode.</summary>
  [JsonProperty(nameof(LanguageCode))]
  [JsonPropertyName(nameof(LanguageCode))]
  [ObtaRelbaseColumnName("language_code")]
  [JsonDocumentation("Language code of this outbound message.", Example = "nl-NL", AvailableSince = "22.0")]
  public string LanguageCode { get; set; }
  
  /// <summary>LastResult.</summary>
  [JsonProperty(nameof(LastResult))]
  [JsonPropertyName(nameof(LastResult))]
  [ObtaRelbaseColumnName("last_result")]
  [JsonDocumentation("Outcome of the last delivery attempt for this outbound message.", AvailableSince = "22.0")]
  public string LastResult { get; set; }
  
  /// <summary>LastResultData.</summary>
  [JsonProperty(nameof(LastResultData))]
  [JsonPropertyName(nameof(LastResultData))]
  [ObtaRelbaseColumnName("last_result_data")]
  [JsonDocumentation("Additional data returned by the last delivery attempt for this outbound message.",
    AvailableSince = "24.0")]
  public string LastResultData { get; set; }

  /// <summary>LastResultStackTrace.</summary>
  [JsonProperty(nameof(LastResultStacktrace))]
  [JsonPropertyName(nameof(LastResultStacktrace))]
  [ObtaRelbaseColumnName("last_result_stacktrace")]
  [JsonDocumentation("Stack trace of the error from the last delivery attempt for this outbound message. " +
                     "Absent when the last attempt succeeded.", AvailableSince = "24.0")]
  public string LastResultStacktrace { get; set; }
   
  /// <summary>Processed.</summary>
  [JsonProperty(nameof(Processed))]
  [JsonPropertyName(nameof(Processed))]
  [ObtaRelbaseColumnName("processed_flag")]
  [JsonDocumentation("Whether this outbound message has been processed.", AvailableSince = "22.0")]
  public bool Processed { get; set; }
  
  /// <summary>DateFirstTry.</summary>
  [JsonProperty(nameof(DateFirstTry))]
  [JsonPropertyName(nameof(DateFirstTry))]
  [ObtaRelbaseColumnName("date_first_try")]
  [JsonDocumentation("Moment (UTC) of the first delivery attempt for this outbound message.", AvailableSince = "22.0")]
  public DateTime? DateFirstTry { get; set; }
  
  /// <summary>DateLastTry.</summary>
  [JsonProperty(nameof(DateLastTry))]
  [JsonPropertyName(nameof(DateLastTry))]
  [ObtaRelbaseColumnName("date_last_try")]
  [JsonDocumentation("Moment (UTC) of the last delivery attempt for this outbound message.", AvailableSince = "22.0")]
  public DateTime? DateLastTry { get; set; }
   
  /// <summary>DateCompleted.</summary>
  [JsonProperty(nameof(DateCompleted))]
  [JsonPropertyName(nameof(DateCompleted))]
  [ObtaRelbaseColumnName("date_completed")]
  [JsonDocumentation("Moment (UTC) this outbound message was delivered successfully.", AvailableSince = "24.0")]
  public DateTime? DateCompleted { get; set; }

  /// <summary>DateEligible.</summary>
  [JsonProperty(nameof(DateEligible))]
  [JsonPropertyName(nameof(DateEligible))]
  [ObtaRelbaseColumnName("date_eligible")]
  [JsonDocumentation("Moment (UTC) from which this outbound message is eligible for delivery.", AvailableSince = "24.0")]
  public DateTime? DateEligible { get; set; }

  /// <summary>DateNextTry.</summary>
  [JsonProperty(nameof(DateNextTry))]
  [JsonPropertyName(nameof(DateNextTry))]
  [ObtaRelbaseColumnName("date_next_try")]
  [JsonDocumentation("Moment (UTC) of the next scheduled delivery attempt for this outbound message.", AvailableSince = "22.0")]
  public DateTime? DateNextTry { get; set; }
   
  /// <summary>DateExpires.</summary>
  [JsonProperty(nameof(DateExpires))]
  [JsonPropertyName(nameof(DateExpires))]
  [ObtaRelbaseColumnName("date_expires")]
  [JsonDocumentation("Moment (UTC) after which this outbound message is no longer eligible for delivery.",
    AvailableSince = "22.0")]
  public DateTime? DateExpires { get; set; }

  /// <summary>DateCreated.</summary>
  [JsonProperty(nameof(DateCreated))]
  [JsonPropertyName(nameof(DateCreated))]
  [ObtaRelbaseColumnName("date_created")]
  [JsonDocumentation("Moment (UTC) this outbound message was created.", AvailableSince = "22.0")]
  public DateTime DateCreated { get; set; }
  
  /// <summary>RequestId.</summary>
  [JsonProperty(nameof(RequestId))]
  [JsonPropertyName(nameof(RequestId))]
  [ObtaRelbaseColumnName("request_id")]
  [JsonDocumentation("Identifier of the request that created this outbound message, for correlation with the " +
                     "trace and the logging.", AvailableSince = "24.0")]
  public string RequestId { get; set; }
  
  /// <summary>TraceId.</summary>
  [JsonProperty(nameof(TraceId))]
  [JsonPropertyName(nameof(TraceId))]
  [ObtaRelbaseColumnName("trace_id")]
  [JsonDocumentation("W3C trace id of the request that created this outbound message: the 32 hexadecimal characters shared " +
                     "by every product the request passed through.",
    Example = "0af7651916cd43dd8448eb211c80319c", AvailableSince = "28.0")]
  public string TraceId { get; set; }
  
  /// <summary>Close application.</summary>
  [JsonProperty(nameof(CloseApplication))]
  [JsonPropertyName(nameof(CloseApplication))]
  [ObtaRelbaseColumnName("close_application_flag")]
  [JsonDocumentation("Whether the application must close because of this outbound message.", AvailableSince = "22.0")]
  public bool CloseApplication { get; set; }
   
  /// <summary>Label</summary>
  [Newtonsoft.Json.JsonIgnore]
  [System.Text.Json.Serialization.JsonIgnore]
  [JsonDocumentation("Display label combining the identifier, close-application flag, subject and external template name " +
                     "of this outbound message. Not part of the JSON contract; kept for the application's own use.",
    AvailableSince = "22.0")]
  public string Label { 
    // Label is computed on each get rather than stored, so it always reflects the current Id,
    // CloseApplication, MessageSubject and ExternalTemplateName; changing any of those changes the
    // next Label read without any extra step.
    get
    {
      // The 128 is only an initial capacity, not a limit: a longer subject or template name makes
      // the builder grow, and the label is never truncated.
      var sb = new StringBuilder(128);

      // Id comes first as plain decimal digits with no padding, so labels for different messages
      // line up by identifier when listed.
      sb.Append(Id);
      // A single space keeps the identifier apart from the flag that follows; without it 42 and
      // False would run together as 42False.
      sb.Append(' ');
      // Appending a bool writes True or False, so the close-application state is readable in the
      // label without a separate lookup.
      sb.Append(CloseApplication);
      // The colon and space mark where the identifier and flag end and the subject begins, which
      // keeps the label parseable by eye even when the subject itself contains spaces.
      sb.Append(": ");
      // A null subject appends nothing, so a message with no subject still yields a valid label
      // ending in the colon and space, for example 42 False: with nothing after it.
      sb.Append(MessageSubject);

      // The template part is added only when a template name is present, so messages that carry
      // inline body text get no empty brackets; both null and the empty string count as absent
      // here.
      if (!string.IsNullOrEmpty(ExternalTemplateName))
      {
        // The opening bracket is preceded by a space so the template name sits apart from the
        // subject, as in Invoice (welcome) rather than Invoice(welcome).
        sb.Append(" (");
        // The template name is shown as stored, without escaping, so a name that itself contains
        // brackets will appear nested inside these ones.
        sb.Append(ExternalTemplateName);
        // Closing the bracket finishes the optional part; nothing else is appended after it, so
        // the template name is always the last thing in the label when present.
        sb.Append(")");
      }

      // Worked example: Id 42, CloseApplication false, MessageSubject Invoice and
      // ExternalTemplateName welcome give 42 False: Invoice (welcome); with no template name the
      // result is 42 False: Invoice, and with CloseApplication true it becomes 42 True: Invoice.
      return sb.ToString();
    }
  }
}
