/*
 * Part of the Freshdesk provider that exposes diagnostic and sample data to the hosting framework.
 * It turns each entry of the jru collection into a 32-key statistics row, yields sample SQL
 * statements for Freshdesk tables, and reports no sheet labels. All three methods are lazy
 * iterators, so none of their bodies runs until the caller starts enumerating the result. A small
 * Helpdesk model with language settings mapped through Json.NET attributes is declared alongside.
 */
using System.Collections.Generic;

using Draritix.Basics;
using Draritix.Data.Providers.OData;

using Newtonsoft.Json;

namespace Draritix.Data.Providers.Freshdesk
{
  /// <summary>
  /// Class FreshdeskProvider.
  /// </summary>
  public partial class FreshdeskProvider : ODataProvider
  {
    /// <summary>
    /// Gets the retrieval statistics.
    /// </summary>
    /// <returns>One named array per retrieved page.</returns>
    public override IEnumerable<NamedArray> GetRetrievalStatistics(
      GlobalState gs,
      ExecutionOptions options
    )
    {
      // Because this lock sits inside an iterator, it is taken only when enumeration starts. It
      // then stays held across every yield until the enumeration ends or the enumerator is
      // disposed, so other code locking jru waits while the caller processes rows.
      lock (jru)
      {
        // Each entry contributes exactly one row; no entry is skipped or filtered, whatever values
        // its accessors return.
        foreach (var cacheItem in jru)
        {
          // A fresh NamedArray is built per entry, so rows already handed to the caller are not
          // touched by later iterations; the constructor argument equals the 32 keys added below.
          var dictionary =
            new NamedArray(32);

          // Each AddSafe call copies one accessor result under a fixed snake_case key. These keys
          // are the column names consumers see, so renaming or reordering one changes the output
          // schema.
          dictionary
            .AddSafe(
                gs
              , options
              , "created_at"
              , cacheItem.c()
              , null
            );

          dictionary
            .AddSafe(
                gs
              , options
              , "paging_code"
              , cacheItem.P()
              , null
            );

          dictionary
            .AddSafe(
                gs
              , options
              , "action_code"
              , cacheItem.o()
              , null
            );

          dictionary
            .AddSafe(
                gs
              , options
              , "end_overall_date_last_updated_utc"
              , cacheItem.n()
              , null
            );

          dictionary
            .AddSafe(
                gs
              , options
              , "start_overall_date_last_updated_utc"
              , cacheItem.N()
              , null
            );

          dictionary
            .AddSafe(
                gs
              , options
              , "end_date_utc"
              , cacheItem.m()
              , null
            );

          dictionary
            .AddSafe(
                gs
              , options
              , "start_date_utc"
              , cacheItem.M()
              , null
            );

          dictionary
            .AddSafe(
                gs
              , options
              , "page_rows_count"
              , cacheItem.k()
              , null
            );

          dictionary
            .AddSafe(
                gs
              , options
              , "page_rows_added_count"
              , cacheItem.l()
              , null
            );

          dictionary
            .AddSafe(
                gs
              , options
              , "page_rows_overwritten_count"
              , cacheItem.L()
              , null
            );

          dictionary
            .AddSafe(
                gs
              , options
              , "first_date_last_updated_utc"
              , cacheItem.i()
              , null
            );

          dictionary
            .AddSafe(
                gs
              , options
              , "last_date_last_updated_utc"
              , cacheItem.J()
              , null
            );

          dictionary
            .AddSafe(
                gs
              , options
              , "min_date_last_updated_utc"
              , cacheItem.j()
              , null
            );

          dictionary
            .AddSafe(
                gs
              , options
              , "max_date_last_updated_utc"
              , cacheItem.K()
              , null
            );

          dictionary
            .AddSafe(
                gs
              , options
              , "first_ticket_id"
              , cacheItem.g()
              , null
            );

          dictionary
            .AddSafe(
                gs
              , options
              , "last_ticket_id"
              , cacheItem.H()
              , null
            );

          dictionary
            .AddSafe(
                gs
              , options
              , "min_ticket_id"
              , cacheItem.h()
              , null
            );

          dictionary
            .AddSafe(
                gs
              , options
              , "max_ticket_id"
              , cacheItem.I()
              , null
            );

          dictionary
            .AddSafe(
                gs
              , options
              , "updated_since_utc"
              , cacheItem.G()
              , null
            );

          dictionary
            .AddSafe(
                gs
              , options
              , "bytes_retrieved"
              , cacheItem.F()
              , null
            );

          dictionary
            .AddSafe(
                gs
              , options
              , "page_number"
              , cacheItem.f()
              , null
            );

          dictionary
            .AddSafe(
                gs
              , options
              , "rows_retrieved"
              , cacheItem.e()
              , null
            );

          dictionary
            .AddSafe(
                gs
              , options
              , "pages_retrieved"
              , cacheItem.E()
              , null
            );

          dictionary
            .AddSafe(
                gs
              , options
              , "download_group_name"
              , cacheItem.d()
              , null
            );

          dictionary
            .AddSafe(
                gs
              , options
              , "url"
              , cacheItem.D()
              , null
            );

          dictionary
            .AddSafe(
                gs
              , options
              , "uid"
              , cacheItem.C()
              , null
            );

          dictionary
            .AddSafe(
                gs
              , options
              , "download_uid"
              , cacheItem.b()
              , null
            );

          dictionary
            .AddSafe(
                gs
              , options
              , "success_flag"
              , cacheItem.a()
              , null
            );

          dictionary
            .AddSafe(
                gs
              , options
              , "error_message"
              , cacheItem.B()
              , null
            );

          dictionary
            .AddSafe(
                gs
              , options
              , "from_cache"
              , cacheItem.p()
              , null
            );

          dictionary
            .AddSafe(
                gs
              , options
              , "page_registration_date_utc"
              , cacheItem.Q()
              , null
            );

          dictionary
            .AddSafe(
                gs
              , options
              , "table_name"
              , cacheItem.O()
              , null
            );

          // Yielding inside the loop hands out one row per jru entry in the collection's
          // enumeration order; with an empty collection the method yields nothing and returns an
          // empty sequence.
          yield
            return dictionary;
        }
      }
    }

    /// <summary>
    /// Constructs the sample sql statements for this provider.
    /// </summary>
    /// <param name="gs"></param>
    /// <param name="options"></param>
    /// <param name="executionStep"></param>
    /// <param name="rowCount"></param>
    /// <returns>Strings with the SQL statements.</returns>
    public override IEnumerable<string> SampleSqlStatementForMarketplaceSpecificTable(GlobalState gs,
      ExecutionOptions options, SqlExecutionStep executionStep, long? rowCount)
    {
      // The first two statements are fixed. Each passes the main catalog, the Freshdesk label, a
      // member value (g here, q next), a resource key for the query text and reference URLs to
      // ConstructSampleSqlStatement, with rowCount forwarded unchanged.
      yield return ConstructSampleSqlStatement(gs, options, executionStep, MainCatalog, "Freshdesk", g, null, rowCount, "{res:fenladex_fdk_sample_query_agents}"
        , "https://docs.example/2017R2/freshdesk-data-model/webhelp/freshdesk-connector-freshdesk-agents.html");

      // This call passes one more trailing URL than the previous one, so
      // ConstructSampleSqlStatement accepts either one or two reference links after the resource
      // key.
      yield return ConstructSampleSqlStatement(gs, options, executionStep, MainCatalog, "Freshdesk", q, null, rowCount, "{res:fenladex_fdk_sample_query_recent_tickets}"
        , "https://docs.example/2017R2/freshdesk-data-model/webhelp/freshdesk-connector-freshdesk-recent_tickets.html"
        , "https://forum.example/t/most-popular-freshdesk-tables-for-2022/2347"
      );

      // The remaining statements come from A with the same arguments. They are forwarded one by
      // one, so the method stays a single lazy sequence and A's statements always follow the two
      // fixed ones.
      foreach (var statement in A(gs, options, executionStep, rowCount))
      {
        yield return statement;
      }
    }

    /// <summary>
    /// Gets the sheet list labels
    /// </summary>
    /// <param name="gs"></param>
    /// <param name="options"></param>
    /// <param name="sheetMetadataList"></param>
    /// <returns>An empty list of sheet labels.</returns>
    public override IEnumerable<ISparseArray> GetSheetListLabels(
      GlobalState gs,
      ExecutionOptions options,
      List<SheetMetadata> sheetMetadataList
    )
    {
      // yield break makes this an iterator that returns an empty, non-null sequence, so callers
      // can enumerate it without a null check. sheetMetadataList is not read.
      yield break;
    }
  }

  /// <summary>
  /// Class Helpdesk.
  /// </summary>
  [JsonObject("Helpdesk")]
  public class Helpdesk
  {
    /// <summary>
    /// Gets or sets the primary language.
    /// </summary>
    /// <value>The primary language.</value>
    [JsonProperty("primary_language")]
    public string PrimaryLanguage { get; set; }

    /// <summary>
    /// Gets or sets the supported languages.
    /// </summary>
    /// <value>The supported languages.</value>
    [JsonProperty("supported_languages")]
    public string[] SupportedLanguages { get; set; }

    /// <summary>
    /// Gets or sets the portal languages.
    /// </summary>
    /// <value>The portal languages.</value>
    [JsonProperty("portal_languages")]
    public string[] PortalLanguages { get; set; }
  }
}
