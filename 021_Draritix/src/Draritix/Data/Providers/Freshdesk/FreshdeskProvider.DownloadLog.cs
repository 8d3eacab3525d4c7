/*
 * Exposes the provider's in-memory download request history as a table. EnumerateDownloadLog walks
 * requestHistory under its lock and, for each DownloadLogEntry, fills one pooled NamedArray with a
 * fixed set of column keys. The rows are yielded lazily, one per entry, in the order the history
 * is iterated.
 */
using Draritix.Basics;
using Draritix.Data;
using Draritix.Data.Providers.OData;
using Newtonsoft.Json.Linq;

namespace Draritix.Data.Providers.Freshdesk;

public partial class FreshdeskProvider: JsonProviderFromHttpBase,
  IFileManagementProvider
{
  /// <summary>
  /// Returns the registered download requests as named arrays.
  /// </summary>
  private IEnumerable<NamedArray> EnumerateDownloadLog(
    GlobalState owner,
    ExecutionOptions executionOptions,
    ObjectDefinition objectDefinition,
    JsonDatabaseColumnDefinitionCollection columnDefinitions,
    Partition partition,
    ParameterList parameters,
    AdditionalResultInformation additionalInformation,
    NamedArrayPool namedArrayPool)
  {
    // Because the lock wraps an iterator, it is taken on the first MoveNext and held across every
    // yield. It is released only when the caller finishes enumerating or disposes the enumerator,
    // so any other code locking requestHistory waits meanwhile and the list cannot change
    // mid-walk.
    lock (requestHistory)
    foreach (DownloadLogEntry jsonObjectCacheEntry in requestHistory)
    {
      // The capacity of 32 matches the 32 keys added below, one per entry property, so adding a
      // column means raising it too.
      NamedArray jsonObject = NamedArray.CreateWithPooling(owner, executionOptions, namedArrayPool, 32);

      // Each key is a fixed output column name, and the value is the entry property on the same
      // line. The pairing is written by hand, so renaming a column changes only the string, not
      // the property that is read.
      jsonObject.AddSafe(owner, executionOptions, "created_at", jsonObjectCacheEntry.LoadedUtc);
      jsonObject.AddSafe(owner, executionOptions, "paging_code", jsonObjectCacheEntry.Tags);
      jsonObject.AddSafe(owner, executionOptions, "action_code", jsonObjectCacheEntry.Source);
      jsonObject.AddSafe(owner, executionOptions, "end_overall_date_last_updated_utc", jsonObjectCacheEntry.EscalatedAt);
      jsonObject.AddSafe(owner, executionOptions, "start_overall_date_last_updated_utc", jsonObjectCacheEntry.NextResponseAt);
      jsonObject.AddSafe(owner, executionOptions, "end_date_utc", jsonObjectCacheEntry.FirstRespondedAt);
      jsonObject.AddSafe(owner, executionOptions, "start_date_utc", jsonObjectCacheEntry.DueByAt);
      jsonObject.AddSafe(owner, executionOptions, "page_rows_count", jsonObjectCacheEntry.ConversationCount);
      jsonObject.AddSafe(owner, executionOptions, "page_rows_added_count", jsonObjectCacheEntry.AttachmentCount);
      jsonObject.AddSafe(owner, executionOptions, "page_rows_overwritten_count", jsonObjectCacheEntry.TotalSize);
      jsonObject.AddSafe(owner, executionOptions, "first_date_last_updated_utc", jsonObjectCacheEntry.CreatedAt);
      jsonObject.AddSafe(owner, executionOptions, "last_date_last_updated_utc", jsonObjectCacheEntry.UpdatedAt);
      jsonObject.AddSafe(owner, executionOptions, "min_date_last_updated_utc", jsonObjectCacheEntry.ResolvedAt);
      jsonObject.AddSafe(owner, executionOptions, "max_date_last_updated_utc", jsonObjectCacheEntry.ClosedAt);
      jsonObject.AddSafe(owner, executionOptions, "first_ticket_id", jsonObjectCacheEntry.ForumId);
      jsonObject.AddSafe(owner, executionOptions, "last_ticket_id", jsonObjectCacheEntry.ParentId);
      jsonObject.AddSafe(owner, executionOptions, "min_ticket_id", jsonObjectCacheEntry.AgentId);
      jsonObject.AddSafe(owner, executionOptions, "max_ticket_id", jsonObjectCacheEntry.ProductId);
      jsonObject.AddSafe(owner, executionOptions, "updated_since_utc", jsonObjectCacheEntry.DueDate);
      jsonObject.AddSafe(owner, executionOptions, "bytes_retrieved", jsonObjectCacheEntry.CompanyId);
      jsonObject.AddSafe(owner, executionOptions, "page_number", jsonObjectCacheEntry.Status);
      jsonObject.AddSafe(owner, executionOptions, "rows_retrieved", jsonObjectCacheEntry.ContactId);
      jsonObject.AddSafe(owner, executionOptions, "pages_retrieved", jsonObjectCacheEntry.Priority);
      jsonObject.AddSafe(owner, executionOptions, "download_group_name", jsonObjectCacheEntry.Description2);
      jsonObject.AddSafe(owner, executionOptions, "url", jsonObjectCacheEntry.Requester);
      jsonObject.AddSafe(owner, executionOptions, "uid", jsonObjectCacheEntry.InstanceId);
      jsonObject.AddSafe(owner, executionOptions, "download_uid", jsonObjectCacheEntry.TrackingId);
      jsonObject.AddSafe(owner, executionOptions, "success_flag", jsonObjectCacheEntry.IsFlagged);
      jsonObject.AddSafe(owner, executionOptions, "error_message", jsonObjectCacheEntry.Subject);
      jsonObject.AddSafe(owner, executionOptions, "from_cache", jsonObjectCacheEntry.IsDeleted);
      jsonObject.AddSafe(owner, executionOptions, "page_registration_date_utc", jsonObjectCacheEntry.SyncedAt);
      jsonObject.AddSafe(owner, executionOptions, "table_name", jsonObjectCacheEntry.TicketType);

      // Each entry yields its own newly created row. The next entry is read only when the caller
      // asks for another row, and that still happens inside the lock.
      yield return jsonObject;
    }
  }
}
