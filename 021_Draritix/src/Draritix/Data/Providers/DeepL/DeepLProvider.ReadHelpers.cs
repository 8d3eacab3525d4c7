/*
 * Read helpers for the DeepL provider: splitting text elements into request-sized batches, paging
 * through custom-tag usage reports, listing developer keys, and reading a document translation's
 * status or its translated bytes. Each reader takes a ParameterReader, calls the API through the
 * provider's HTTP helpers, and yields DeepLRow values as iterators, so no request is sent until
 * the caller starts enumerating. Three small nested classes each hold one string and expose an
 * ordinal, case-sensitive match predicate over it.
 */
using System;
using System.Collections.Generic;
using System.Text.Json.Nodes;
using BusinessData;
using Draritix.Data.Providers.Http;
using Draritix.Data.Providers.OData;

namespace Draritix.Data.Providers.DeepL;

public partial class DeepLProvider
  : JsonProviderFromHttpBase
{
  private sealed partial class FirstItemMatcher
  {
    /// <summary>
    /// Matches when the tuple's first element equals sourceText exactly, using ordinal comparison.
    /// </summary>
    internal bool MatchesFirstItem((string, string) e)
    {
      return string.Equals(e.Item1, sourceText, StringComparison.Ordinal);
    }
  }

  /// <summary>
  /// Holds the source text for an entry match; only the first tuple element is compared and the
  /// second is ignored.
  /// </summary>
  private sealed class DeleteEntryState
  {
    public string sourceText;

    internal bool MatchesFirstItem((string, string) e)
    {
      return string.Equals(e.Item1, sourceText, StringComparison.Ordinal);
    }
  }

  /// <summary>
  /// Holds the term that MatchesTerm compares candidates against with an ordinal equality check.
  /// </summary>
  private sealed class DeleteTermState
  {
    public string term;

    internal bool MatchesTerm(string n)
    {
      return string.Equals(n, term, StringComparison.Ordinal);
    }
  }

  /// <summary>
  /// Split the texts into batches respecting the maximum request size and the maximum number of texts per request.
  /// </summary>
  private IEnumerable<List<DeepLTextElement>> BatchTexts(
    IEnumerable<DeepLTextElement> elements,
    int fixedBytes,
    int? maxTextsPerRequest
  )
  {
    var batch = new List<DeepLTextElement>();
    // The fixed request overhead is counted once at the start of every batch, not once per text.
    var batchBytes = fixedBytes;

    foreach (var item in elements)
    {
      var itemBytes = JsonHelpers.GetUtf8ByteCount(item.Text);

      // A batch is only closed when it already holds an item, so a single text larger than
      // MaxRequestSizeBytes still goes out alone. For example, with fixedBytes 100, a limit of
      // 1000 and texts of 500, 450 and 300 bytes, the result is [500] (100+500+450 would be 1050),
      // then [450, 300] (850).
      if (batch.Count > 0 &&
          (batchBytes + itemBytes > MaxRequestSizeBytes ||
           (maxTextsPerRequest.HasValue && batch.Count >= maxTextsPerRequest.Value)))
      {
        yield return batch;
        batch = new List<DeepLTextElement>();
        batchBytes = fixedBytes;
      }

      batch.Add(item);
      batchBytes += itemBytes;
    }

    // Emits the last partial batch; empty input yields no batches at all.
    if (batch.Count > 0)
    {
      yield return batch;
    }
  }

  /// <summary>
  /// Retrieve the usage per custom tag, following all pages.
  /// </summary>
  private IEnumerable<DeepLRow> ReadCustomTagUsage(
    ParameterReader context
  )
  {
    // Each date takes the value from GetParameterDate when there is one, otherwise the required
    // raw parameter text.
    var basePath =
      "/v2/admin/analytics/custom-tags?start_date=" +
      EscapeId(context.GetParameterDate("start_date") ?? context.RequireParameter("start_date")) +
      "&end_date=" +
      EscapeId(context.GetParameterDate("end_date") ?? context.RequireParameter("end_date"));

    var aggregateBy = context.GetParameterText("aggregate_by");

    if (aggregateBy != null)
    {
      basePath = basePath + "&aggregate_by=" + EscapeId(aggregateBy);
    }

    // Null means the first request is sent without a page argument.
    long? nextPage = null;

    do
    {
      var pathWithPage = nextPage.HasValue
        ? $"{basePath}&page={nextPage}"
        : basePath;

      var response = GetJson(context, pathWithPage, true);

      var report = response?["custom_tag_usage_report"];

      foreach (var usage in JsonHelpers.GetPropertyArray(report, "usage"))
      {
        var breakdown = usage?["breakdown"];

        yield return new DeepLRow(
          new JsonObject
          {
            ["custom_tag"] = JsonHelpers.GetPropertyText(usage, "custom_tag"),
            ["usage_date"] = JsonHelpers.GetPropertyClone(usage, "usage_date"),
            ["total_characters"] = JsonHelpers.GetPropertyLong(breakdown, "total_characters"),
            ["text_translation_characters"] = JsonHelpers.GetPropertyLong(breakdown, "text_translation_characters"),
            ["text_improvement_characters"] = JsonHelpers.GetPropertyLong(breakdown, "text_improvement_characters"),
            ["speech_to_text_minutes"] = JsonHelpers.GetPropertyDecimal(breakdown, "speech_to_text_minutes"),
            ["speech_to_speech_minutes"] = JsonHelpers.GetPropertyDecimal(breakdown, "speech_to_speech_minutes")
          },
          null);
      }

      // Paging continues while the report carries next_page and stops once that property is
      // absent.
      nextPage = JsonHelpers.GetPropertyLong(report, "next_page");
    }
    while (nextPage.HasValue);
  }

  /// <summary>
  /// Retrieve the developer keys.
  /// </summary>
  private IEnumerable<DeepLRow> ReadDeveloperKeys(
    ParameterReader context
  )
  {
    // A response that is not a JSON array is treated as an empty key list.
    var keys = GetJson(context, "/v2/admin/developer-keys", true) as JsonArray ?? new JsonArray();

    foreach (var key in keys)
    {
      yield return new DeepLRow(BuildKeyJson(key), null);
    }
  }

  /// <summary>
  /// Retrieve the status of a document translation or download the translated document.
  /// </summary>
  private IEnumerable<DeepLRow> ReadDocumentResults(
    ParameterReader context
  )
  {
    var documentId = context.RequireParameter("document_id");

    var body = new JsonObject
    {
      ["document_key"] = context.RequireParameter("document_key")
    };

    // Operation Value15 only checks status; any other operation downloads the translated document.
    if (context.Context == DeepLOperation.Value15)
    {
      var status = PostJson2(context, "/v2/document/" + EscapeId(documentId), body, null);

      // The requested id is used when the status response has no document_id.
      yield return new DeepLRow(
        new JsonObject
        {
          ["document_id"] = JsonHelpers.GetPropertyText(status, "document_id") ?? documentId,
          ["status"] = JsonHelpers.GetPropertyText(status, "status"),
          ["seconds_remaining"] = JsonHelpers.GetPropertyLong(status, "seconds_remaining"),
          ["billed_characters"] = JsonHelpers.GetPropertyLong(status, "billed_characters"),
          ["error_message"] = JsonHelpers.GetPropertyText(status, "error_message")
        },
        null);

      yield break;
    }

    // Posts the same document_key body to the result endpoint, accepting an octet-stream reply and
    // returning the raw bytes.
    var contents = HttpWorker.PostReturningBytes(
      context.GlobalState,
      context.ExecutionOptions,
      context.SqlStep,
      this,
      "READ",
      "/v2/document/" + EscapeId(documentId) + "/result",
      null,
      JsonHelpers.ToUtf8Bytes(body),
      null,
      GetCacheSettingsForRequest(context.GlobalState, context.ExecutionOptions, context.Context),
      context.Definition,
      context.Query,
      false,
      context.Parameters,
      out _,
      "application/octet-stream",
      "application/json; charset=utf-8",
      true,
      false,
      null,
      null,
      null,
      true,
      null);

    // The downloaded bytes travel as the row's second argument, beside a JSON object that holds
    // only the document id.
    yield return new DeepLRow(
      new JsonObject
      {
        ["document_id"] = documentId
      },
      contents);
  }
}
