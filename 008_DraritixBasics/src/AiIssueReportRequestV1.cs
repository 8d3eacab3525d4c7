using System;
using System.Collections.Generic;

using Newtonsoft.Json;

namespace Draritix.Basics;

/// <summary>
/// An issue report or wish of an AI agent, sent by Draritix MCP Server to Draritix Customer Service, which stores it in
/// cs_logging.
/// </summary>
[JsonDocumentation("An issue report or wish of an AI agent, sent by Draritix MCP Server to Draritix Customer Service, which stores it in cs_logging.", Title="AI Issue Report Request", AvailableSince="27.0")]
public sealed class AiIssueReportRequestV1: BaseCustomerServiceRequest
{
  /// <summary>
  /// The current version of this type.
  /// </summary>
  public const int CURRENT_VERSION = 1;

  /// <summary>
  /// The message code of a report.
  /// </summary>
  public const string REPORT_MESSAGE_CODE = "itgenmcp729";

  /// <summary>
  /// The maximum length of a text.
  /// </summary>
  public const int MAX_TEXT_LENGTH = 300;

  /// <summary>
  /// The maximum length of a statement.
  /// </summary>
  public const int MAX_STATEMENT_LENGTH = 4000;

  /// <summary>
  /// The maximum length of the last natural key.
  /// </summary>
  public const int MAX_LAST_NK_LENGTH = 1000;

  /// <summary>
  /// The maximum length of a parameter value.
  /// </summary>
  public const int MAX_PARAMETER_VALUE_LENGTH = 8000;

  /// <summary>
  /// The maximum number of parameters.
  /// </summary>
  public const int MAX_PARAMETERS = 60;

  /// <inheritdoc/>
  public override long GetEstimateSizeBytes(GlobalState owner, ExecutionOptions executionOptions)
  {
    // The sum covers only the variable-length members added here plus the base; Category,
    // UserName, the session fields and other members of this type are not counted.
    long total =
      base.GetEstimateSizeBytes(owner, executionOptions) +
      SizeUtility.GetEstimateSizeBytes(owner, executionOptions, MetadataType) +
      SizeUtility.GetEstimateSizeBytes(owner, executionOptions, Text) +
      SizeUtility.GetEstimateSizeBytes(owner, executionOptions, SqlStatement) +
      SizeUtility.GetEstimateSizeBytes(owner, executionOptions, LastNK);

    // Parameters is initialised to an empty dictionary, but a deserialised null would make this
    // loop throw.
    foreach (KeyValuePair<string, string> parameter in Parameters)
    {
      total +=
        SizeUtility.GetEstimateSizeBytes(owner, executionOptions, parameter.Key) +
        SizeUtility.GetEstimateSizeBytes(owner, executionOptions, parameter.Value);
    }

    return total;
  }

  /// <summary>
  /// Full name of the .NET type of this object.
  /// </summary>
  [JsonDocumentation("Full name of the .NET type of this object, Draritix.Basics.AiIssueReportRequestV1.", Example="Draritix.Basics.AiIssueReportRequestV1", AvailableSince="27.0")]
  [Newtonsoft.Json.JsonProperty("MetadataType")]
  [System.Text.Json.Serialization.JsonPropertyName("MetadataType")]
  public string MetadataType { get; } = typeof(AiIssueReportRequestV1).FullName!;

  /// <summary>
  /// The version.
  /// </summary>
  [JsonDocumentation("Version of the request; always 1.", Example="1", AvailableSince="27.0")]
  [Newtonsoft.Json.JsonProperty("Version")]
  [System.Text.Json.Serialization.JsonPropertyName("Version")]
  public int Version { get; set; } = CURRENT_VERSION;

  /// <summary>
  /// The message code.
  /// </summary>
  [JsonDocumentation("Message code of the report; always itgenmcp729.", Example="itgenmcp729", AvailableSince="27.0")]
  [Newtonsoft.Json.JsonProperty("MessageCode")]
  [System.Text.Json.Serialization.JsonPropertyName("MessageCode")]
  public string MessageCode { get; set; } = REPORT_MESSAGE_CODE;

  /// <summary>
  /// Category of the report, such as wrong-result or wish-driver; also stored as the parameter
  /// draritix-ai-report-category.
  /// </summary>
  [JsonDocumentation("Category of the report, such as wrong-result or wish-driver; also stored as the parameter draritix-ai-report-category.", Example="wrong-result", AvailableSince="27.0")]
  [Newtonsoft.Json.JsonProperty("Category")]
  [System.Text.Json.Serialization.JsonPropertyName("Category")]
  public string? Category { get; set; }

  /// <summary>
  /// The issue in one sentence, as the AI agent wrote it; becomes the text of the message.
  /// </summary>
  [JsonDocumentation("The issue in one sentence, as the AI agent wrote it; becomes the text of the message.", AvailableSince="27.0")]
  [Newtonsoft.Json.JsonProperty("Text")]
  [System.Text.Json.Serialization.JsonPropertyName("Text")]
  public string? Text { get; set; }

  /// <summary>
  /// The details of the report by parameter code, such as draritix-ai-report-expected; each becomes a row
  /// of cs_lgg_parameter_values.
  /// </summary>
  [JsonDocumentation("The details of the report by parameter code, such as draritix-ai-report-expected; each becomes a row of cs_lgg_parameter_values.", AvailableSince="27.0")]
  [Newtonsoft.Json.JsonProperty("Parameters")]
  [System.Text.Json.Serialization.JsonPropertyName("Parameters")]
  public Dictionary<string, string> Parameters { get; set; } = new(StringComparer.Ordinal);

  /// <summary>
  /// The tool and the object reported on as tool:object, such as read_records:ExactOnlineREST.Incremental.AccountsIncremental;
  /// becomes the last natural key.
  /// </summary>
  [JsonDocumentation("The tool and the object reported on as tool:object, such as read_records:ExactOnlineREST.Incremental.AccountsIncremental; becomes the last natural key.", AvailableSince="27.0")]
  [Newtonsoft.Json.JsonProperty("LastNK")]
  [System.Text.Json.Serialization.JsonPropertyName("LastNK")]
  public string? LastNK { get; set; }

  /// <summary>
  /// An Draritix UniversalSQL statement involved, with placeholders for its text and date literals.
  /// </summary>
  [JsonDocumentation("An Draritix UniversalSQL statement involved, with placeholders for its text and date literals.", AvailableSince="27.0")]
  [Newtonsoft.Json.JsonProperty("SqlStatement")]
  [System.Text.Json.Serialization.JsonPropertyName("SqlStatement")]
  public string? SqlStatement { get; set; }

  /// <summary>
  /// Full name of the user of the MCP session.
  /// </summary>
  [JsonDocumentation("Full name of the user of the MCP session.", AvailableSince="27.0")]
  [Newtonsoft.Json.JsonProperty("UserName")]
  [System.Text.Json.Serialization.JsonPropertyName("UserName")]
  public string? UserName { get; set; }

  /// <summary>
  /// UID of the organisation of the user.
  /// </summary>
  [JsonDocumentation("UID of the organisation of the user.", AvailableSince="27.0")]
  [Newtonsoft.Json.JsonProperty("PartyUid")]
  [System.Text.Json.Serialization.JsonPropertyName("PartyUid")]
  public Guid? PartyUid { get; set; }

  /// <summary>
  /// Billing ID of the database of the session.
  /// </summary>
  [JsonDocumentation("Billing ID of the database of the session.", AvailableSince="27.0")]
  [Newtonsoft.Json.JsonProperty("BillingId")]
  [System.Text.Json.Serialization.JsonPropertyName("BillingId")]
  public string? BillingId { get; set; }

  /// <summary>
  /// Name of the driver of the database of the session.
  /// </summary>
  [JsonDocumentation("Name of the driver of the database of the session.", AvailableSince="27.0")]
  [Newtonsoft.Json.JsonProperty("ProviderName")]
  [System.Text.Json.Serialization.JsonPropertyName("ProviderName")]
  public string? ProviderName { get; set; }

  /// <summary>
  /// Name of the MCP client, from clientInfo of the MCP session.
  /// </summary>
  [JsonDocumentation("Name of the MCP client, from clientInfo of the MCP session.", AvailableSince="27.0")]
  [Newtonsoft.Json.JsonProperty("ClientId")]
  [System.Text.Json.Serialization.JsonPropertyName("ClientId")]
  public string? ClientId { get; set; }

  /// <summary>
  /// The MCP session.
  /// </summary>
  [JsonDocumentation("The MCP session.", AvailableSince="27.0")]
  [Newtonsoft.Json.JsonProperty("SessionId")]
  [System.Text.Json.Serialization.JsonPropertyName("SessionId")]
  public string? SessionId { get; set; }

  /// <summary>
  /// The request of Draritix MCP Server of the call of report_issue; not the HTTP request to Draritix
  /// Customer Service.
  /// </summary>
  [JsonDocumentation("The request of Draritix MCP Server of the call of report_issue; not the HTTP request to Draritix Customer Service.", AvailableSince="27.0")]
  [Newtonsoft.Json.JsonProperty("McpRequestId")]
  [System.Text.Json.Serialization.JsonPropertyName("McpRequestId")]
  public string? McpRequestId { get; set; }

  /// <summary>
  /// The W3C trace id of the call of report_issue.
  /// </summary>
  [JsonDocumentation("The W3C trace id of the call of report_issue.", AvailableSince="27.0")]
  [Newtonsoft.Json.JsonProperty("TraceId")]
  [System.Text.Json.Serialization.JsonPropertyName("TraceId")]
  public string? TraceId { get; set; }

  /// <summary>
  /// The action: report_issue.
  /// </summary>
  [JsonDocumentation("The action: report_issue.", AvailableSince="27.0")]
  [Newtonsoft.Json.JsonProperty("GuiAction")]
  [System.Text.Json.Serialization.JsonPropertyName("GuiAction")]
  public string? GuiAction { get; set; }
}
