/*
 * Builds, through seven static methods, the layouts of seven tables: container image tags,
 * download short links, mail templates, download removals, downloads, release test results and
 * party role assignments. Every method follows the same order. It creates a TableSpecification
 * from a table name and code constant, sets its Documentation and adds its own columns with
 * AddColumn. It then calls AddDefaultCentralLoggingMetrics with the same false and true flags,
 * appends IndexSpecification entries and returns the result. The methods share no state. Indexes
 * name columns by literal string or by constants, so renaming a column means changing every index
 * that lists it.
 */
using System;

using Draritix.Basics;

namespace Draritix.Data
{
  /// <summary>
  /// Provides metadata.
  /// </summary>
  public static partial class CustomerServiceUtility
  {
    /// <summary>
    /// Describes one row per pushed image tag, tied to its deliverable through dle_uid. Once a
    /// removal touches the tag, drl_uid ties it to a row of cs_download_removals.
    /// </summary>
    public static TableSpecification GetCsDeliverableContainerImagesTableSpecificationV9(
      GlobalState owner
    , ExecutionOptions executionOptions
    , IProviderManager manager
    )
    {
      // Both constants go only to NewTableSpecification. The index names below carry the literal
      // prefix cs_dci instead of being built from tableCode.
      const string tableName = CsDeliverableContainerImagesTableName;
      const string tableCode = CsDeliverableContainerImagesTableCode;

      // The columns and indexes that follow are appended to this result in order, and it is
      // returned only at the end.
      var result = NewTableSpecification(owner, executionOptions, tableName, tableCode);
      result.Documentation = "Container images which a release pushed for a deliverable, one row per tag in the registry.";
      // The unique-identifier column takes its name from CsUnmappedIuidsTableCode, as in every
      // method here. Index cs_dci_uk_uid names the same constant, so the column and its index stay
      // in step.
      AddColumn(owner, executionOptions, result, CsUnmappedIuidsTableCode, "guid", null, null, null, false, null, null, null, null, "Unique identifier of the image tag.");
      AddColumn(owner, executionOptions, result, "dle_uid", "guid", null, null, null, false, null, null, null, null, "Unique identifier of the deliverable in cs_deliverables to which the image belongs.");
      // Up to 60 characters, so a release code such as 27.0.40 fits. The column leads index
      // cs_dci_n4 and closes cs_dci_n1.
      AddColumn(owner, executionOptions, result, "code", "string", 60, null, null, false, null, null, null, null, "Code of the release in cs_releases that produced the image, such as 27.0.40.");
      AddColumn(owner, executionOptions, result, "registry_host", "string", 250, null, null, false, null, null, null, null, "Host of the container registry, such as rg.fr-par.scw.cloud.");
      AddColumn(owner, executionOptions, result, "repository_name", "string", 250, null, null, false, null, null, null, null, "Repository within the registry, such as draritix/draritix-customer-service.");
      // Together with registry_host and repository_name, the tag forms the unique index cs_dci_nk.
      // A second row pushing 27.0.40-linux-x64 to the same repository on the same host breaks that
      // index.
      AddColumn(owner, executionOptions, result, "tag", "string", 128, null, null, false, null, null, null, null, "Tag of the image, such as 27.0.40-linux-x64.");
      // Passes true where its neighbours pass false, which fits its documentation as empty for a
      // manifest list.
      AddColumn(owner, executionOptions, result, "architecture", "string", 30, null, null, true, null, null, null, null, "Processor architecture of the image; empty for a manifest list.");
      AddColumn(owner, executionOptions, result, "media_type", "string", 250, null, null, false, null, null, null, null, "Media type of the manifest, which tells an image from a manifest list.");
      // 80 characters leave room for a sha256 digest: the prefix sha256: takes 7 and the hex value
      // 64, 71 in all.
      AddColumn(owner, executionOptions, result, "digest", "string", 80, null, null, false, null, null, null, null, "Content digest of the manifest, such as sha256:...");
      // Like every decimal column in the document, it passes null where string columns pass a
      // length, then 15 and 0.
      AddColumn(owner, executionOptions, result, "size_bytes", "decimal", null, 15, 0, true, null, null, null, null, "Total size of the layers in bytes, when the registry reports it.");

      // The default is written with inner single quotes, as 'LATEST_PROD' and 'CONFIRMED' are
      // elsewhere, while boolean defaults are plain true or false. A row given no state starts as
      // PUBLISHED.
      AddColumn(owner, executionOptions, result, "publication_state", "string", 30, null, null, false, "'PUBLISHED'", null, null, null, "State of the tag: PUBLISHED, MISSING, REMOVING or REMOVED.");
      AddColumn(owner, executionOptions, result, "date_published", "datetime", null, null, null, false, null, null, null, null, "Moment in UTC at which the push was confirmed.");
      // date_removed, drl_uid and last_exception_message pass true where date_published passes
      // false. They describe a removal, which a freshly published tag has not had.
      AddColumn(owner, executionOptions, result, "date_removed", "datetime", null, null, null, true, null, null, null, null, "Moment in UTC at which the tag was removed.");
      AddColumn(owner, executionOptions, result, "drl_uid", "guid", null, null, null, true, null, null, null, null, "Removal in cs_download_removals that removed or is removing the tag.");
      AddColumn(owner, executionOptions, result, "last_exception_message", "string", 4000, null, null, true, null, null, null, null, "Text of the last error of a removal; empty when the last one succeeded.");

      // Added after the table's own columns and before the indexes.
      AddDefaultCentralLoggingMetrics(owner, executionOptions, manager, result, false, true);

      // The second argument is true for every pk, nk and uk index in this document and false for
      // every fk and n index.
      result.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_dci_pk", true, new[] { ID_COLUMN }));
      result.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_dci_nk", true, new[] { "registry_host", "repository_name", "tag" }));
      // Makes ORIG_SYSTEM_REFERENCE unique, as each table in the document does.
      result.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_dci_uk_ose", true, new[] { ORIG_SYSTEM_REFERENCE }));
      result.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_dci_uk_uid", true, new[] { CsUnmappedIuidsTableCode }));
      result.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_dci_dle_fk", false, new[] { "dle_uid" }));
      // Ordered dle_uid, publication_state, code. It matches lookups such as the PUBLISHED tags of
      // one deliverable for release 27.0.40.
      result.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_dci_n1", false, new[] { "dle_uid", "publication_state", "code" }));
      // The predicate leaves rows with an empty drl_uid out of cs_dci_n2, so only tags linked to a
      // removal are indexed. It is the only partial index in the document.
      result.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_dci_n2", false, new[] { "drl_uid" }) { Predicate = "drl_uid is not null" });
      // Not unique: the same manifest digest may appear under several tags of one repository, for
      // example when two tags point at one image.
      result.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_dci_n3", false, new[] { "registry_host", "repository_name", "digest" }));
      result.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_dci_n4", false, new[] { "code", DATE_CREATED_COLUMN }));

      return result;
    }

    /// <summary>
    /// Each row maps one slug either to a deliverable file or to target_url with release_selection
    /// EXTERNAL. A file is chosen by dle_uid, os, architecture and release_selection. dle_uid, os,
    /// architecture, fixed_release_code and target_url all pass true where slug passes false, so
    /// both forms fit one layout.
    /// </summary>
    public static TableSpecification GetCsDeliverableDownloadAliasesTableSpecificationV9(
      GlobalState owner
    , ExecutionOptions executionOptions
    , IProviderManager manager
    )
    {
      const string tableName = CsDeliverableDownloadAliasesTableName;
      const string tableCode = CsDeliverableDownloadAliasesTableCode;

      var result = NewTableSpecification(owner, executionOptions, tableName, tableCode);
      result.Documentation = "Short links of the form /download/<slug> and the file of a deliverable or the external address each resolves to.";
      AddColumn(owner, executionOptions, result, CsUnmappedIuidsTableCode, "guid", null, null, null, false, null, null, null, null, "Unique identifier of the short link.");
      AddColumn(owner, executionOptions, result, "slug", "string", 250, null, null, false, null, null, null, null, "Short name in the URL, such as draritix-query-tool.");
      AddColumn(owner, executionOptions, result, "dle_uid", "guid", null, null, null, true, null, null, null, null, "Unique identifier of the deliverable in cs_deliverables the short link resolves to; empty when it leads to target_url.");
      AddColumn(owner, executionOptions, result, "os", "string", 30, null, null, true, null, null, null, null, "Operating system of the file, such as win; empty when the short link leads to target_url.");
      AddColumn(owner, executionOptions, result, "architecture", "string", 30, null, null, true, null, null, null, null, "Processor architecture of the file, such as x64 or any; empty when the short link leads to target_url.");
      // Defaults to LATEST_PROD. fixed_release_code is documented as used with FIXED, so a FIXED
      // row names a release such as 27.0.40 there.
      AddColumn(owner, executionOptions, result, "release_selection", "string", 30, null, null, false, "'LATEST_PROD'", null, null, null, "Which release the short link resolves to: LATEST_PROD, LATEST_BETA or FIXED; EXTERNAL when it leads to target_url.");
      AddColumn(owner, executionOptions, result, "fixed_release_code", "string", 60, null, null, true, null, null, null, null, "Release used when release_selection is FIXED.");
      // Defaults to true, so a new short link resolves until it is turned off.
      AddColumn(owner, executionOptions, result, "active_flag", "boolean", null, null, null, false, "true", null, null, null, "Whether the short link resolves; an inactive one answers with the downloads page of the product.");
      // At 1000 characters this is the longest bounded string in this method.
      AddColumn(owner, executionOptions, result, "target_url", "string", 1000, null, null, true, null, null, null, null, "Address outside Draritix Cloud, http or https only, to which the short link redirects with status 302, such as the remote support tool of a third party; empty when it resolves to a file of a deliverable.");

      AddDefaultCentralLoggingMetrics(owner, executionOptions, manager, result, false, true);

      result.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_dda_pk", true, new[] { ID_COLUMN }));
      // Unique on slug alone, so draritix-query-tool names one row whatever its os or
      // architecture. Files that differ need slugs that differ.
      result.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_dda_nk", true, new[] { "slug" }));
      result.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_dda_uk_ose", true, new[] { ORIG_SYSTEM_REFERENCE }));
      result.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_dda_uk_uid", true, new[] { CsUnmappedIuidsTableCode }));
      // Rows that lead to target_url leave dle_uid empty, so they sit apart in this index.
      result.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_dda_dle_fk", false, new[] { "dle_uid" }));

      return result;
    }

    /// <summary>
    /// One row per template and language. The language sits in the name suffix, as in
    /// itgenmt001_nl, and is repeated in language_code.
    /// </summary>
    public static TableSpecification GetCsMailTemplatesTableSpecificationV9(
      GlobalState owner
    , ExecutionOptions executionOptions
    , IProviderManager manager
    )
    {
      const string tableName = CsMailTemplatesTableName;
      const string tableCode = CsMailTemplatesTableCode;

      var result = NewTableSpecification(owner, executionOptions, tableName, tableCode);
      result.Documentation = "Mail templates made in Stripo, one per template and language, which Draritix Daemon fills in with Handlebars for outbound messages of protocol TEMPLATE.";
      AddColumn(owner, executionOptions, result, CsUnmappedIuidsTableCode, "guid", null, null, null, false, null, null, null, null, "Unique identifier of the mail template.");
      AddColumn(owner, executionOptions, result, "name", "string", 100, null, null, false, null, null, null, null, "Name of the template and its language, such as itgenmt001_nl, as named by the external template name of an outbound message.");
      // Two characters, enough for a code such as nl. It is in no index, so uniqueness per
      // language rests on the name.
      AddColumn(owner, executionOptions, result, "language_code", "string", 2, null, null, false, null, null, null, null, "Language of the template, such as nl.");
      AddColumn(owner, executionOptions, result, "subject_template", "string", 1000, null, null, false, null, null, null, null, "Handlebars of the subject, such as {{#if mail.subject}}{{mail.subject}}{{else}}Welcome{{/if}}.");
      // The only string column in the document with no length given, unlike subject_template with
      // its 1000 characters.
      AddColumn(owner, executionOptions, result, "html_template", "string", null, null, null, false, null, null, null, null, "Handlebars of the HTML body, as exported by Stripo or translated by OmegaT.");

      AddDefaultCentralLoggingMetrics(owner, executionOptions, manager, result, false, true);

      result.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_mte_pk", true, new[] { ID_COLUMN }));
      // Makes name unique. The name is the value the column documentation says an outbound message
      // refers to.
      result.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_mte_nk", true, new[] { "name" }));
      result.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_mte_uk_ose", true, new[] { ORIG_SYSTEM_REFERENCE }));
      result.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_mte_uk_uid", true, new[] { CsUnmappedIuidsTableCode }));

      return result;
    }

    /// <summary>
    /// Describes one removal job. cs_deliverable_container_images points at it through drl_uid
    /// while a removal runs or after it has finished.
    /// </summary>
    public static TableSpecification GetCsDownloadRemovalsTableSpecificationV9(
      GlobalState owner
    , ExecutionOptions executionOptions
    , IProviderManager manager
    )
    {
      const string tableName = CsDownloadRemovalsTableName;
      const string tableCode = CsDownloadRemovalsTableCode;

      var result = NewTableSpecification(owner, executionOptions, tableName, tableCode);
      result.Documentation = "Removals of groups of files and image tags from Scaleway, confirmed by an administrator and run by Draritix Daemon.";
      AddColumn(owner, executionOptions, result, CsUnmappedIuidsTableCode, "guid", null, null, null, false, null, null, null, null, "Unique identifier of the removal.");
      AddColumn(owner, executionOptions, result, "description", "string", 250, null, null, false, null, null, null, null, "What the administrator called the removal, such as Beta releases of 26.1.");
      // The stored JSON filter is bounded at 4000 characters, so a longer selection does not fit.
      AddColumn(owner, executionOptions, result, "selection_json", "string", 4000, null, null, false, null, null, null, null, "The filter that selected the group, as JSON, so the selection can be repeated and audited.");
      // Starts at CONFIRMED when no state is given. Index cs_drl_n1 leads with this column.
      AddColumn(owner, executionOptions, result, "state", "string", 30, null, null, false, "'CONFIRMED'", null, null, null, "State of the removal: CONFIRMED, RUNNING, COMPLETED, FAILED or CANCELLED.");
      // file_count and image_count pass false, and the running counters below pass true. The
      // totals describe the selection, and the counters are documented as counts so far.
      AddColumn(owner, executionOptions, result, "file_count", "decimal", null, 10, 0, false, null, null, null, null, "Number of files selected.");
      AddColumn(owner, executionOptions, result, "image_count", "decimal", null, 10, 0, false, null, null, null, null, "Number of image tags selected.");
      AddColumn(owner, executionOptions, result, "byte_count", "decimal", null, 15, 0, true, null, null, null, null, "Total size of the selection in bytes.");
      // Read against file_count: 7 here with 10 there means 7 of the 10 selected files are removed
      // so far.
      AddColumn(owner, executionOptions, result, "files_removed_count", "decimal", null, 10, 0, true, null, null, null, null, "Number of files removed so far.");
      AddColumn(owner, executionOptions, result, "images_removed_count", "decimal", null, 10, 0, true, null, null, null, null, "Number of image tags removed so far.");
      AddColumn(owner, executionOptions, result, "failed_count", "decimal", null, 10, 0, true, null, null, null, null, "Number of objects whose removal failed so far.");
      AddColumn(owner, executionOptions, result, "date_started", "datetime", null, null, null, true, null, null, null, null, "Moment in UTC at which Draritix Daemon started the removal.");
      AddColumn(owner, executionOptions, result, "date_completed", "datetime", null, null, null, true, null, null, null, null, "Moment in UTC at which Draritix Daemon finished the removal.");

      AddDefaultCentralLoggingMetrics(owner, executionOptions, manager, result, false, true);

      // There is no nk index, so several removals may share a description and are told apart only
      // by their identifiers.
      result.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_drl_pk", true, new[] { ID_COLUMN }));
      result.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_drl_uk_ose", true, new[] { ORIG_SYSTEM_REFERENCE }));
      result.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_drl_uk_uid", true, new[] { CsUnmappedIuidsTableCode }));
      // State comes first, so the index matches finding removals in one state, such as CONFIRMED,
      // ordered by the creation date column.
      result.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_drl_n1", false, new[] { "state", DATE_CREATED_COLUMN }));

      return result;
    }

    /// <summary>
    /// One row per download request, including partial ones. dle_uid and code repeat facts of the
    /// file in dre_uid, so counts per product need no join.
    /// </summary>
    public static TableSpecification GetCsDeliverableDownloadsTableSpecificationV9(
      GlobalState owner
    , ExecutionOptions executionOptions
    , IProviderManager manager
    )
    {
      const string tableName = CsDeliverableDownloadsTableName;
      const string tableCode = CsDeliverableDownloadsTableCode;

      var result = NewTableSpecification(owner, executionOptions, tableName, tableCode);
      result.Documentation = "Downloads of files of releases served by Draritix Cloud, one row per download, kept for at least seven years.";
      AddColumn(owner, executionOptions, result, CsUnmappedIuidsTableCode, "guid", null, null, null, false, null, null, null, null, "Unique identifier of the download.");
      AddColumn(owner, executionOptions, result, "dre_uid", "guid", null, null, null, false, null, null, null, null, "File in cs_dle_releases that was downloaded.");
      AddColumn(owner, executionOptions, result, "dle_uid", "guid", null, null, null, false, null, null, null, null, "Deliverable of the file, kept for counting per product without a join.");
      AddColumn(owner, executionOptions, result, "code", "string", 60, null, null, false, null, null, null, null, "Release of the file, such as 27.0.101.");
      // Not unique and indexed in both non-unique indexes below, so date ranges of downloads can
      // be read without scanning every row.
      AddColumn(owner, executionOptions, result, "date_requested", "datetime", null, null, null, false, null, null, null, null, "Moment in UTC at which the download was asked for.");
      AddColumn(owner, executionOptions, result, "slug", "string", 250, null, null, true, null, null, null, null, "Short link through which the download was asked for, when one was used.");
      // 45 characters is the longest text form of an IPv6 address, an IPv4-mapped one such as
      // ffff:ffff:ffff:ffff:ffff:ffff:255.255.255.255.
      AddColumn(owner, executionOptions, result, "ip_address", "string", 45, null, null, true, null, null, null, null, "Address of the client in IPv6 notation; kept for at least seven years.");
      AddColumn(owner, executionOptions, result, "iwid", "string", 60, null, null, true, null, null, null, null, "Draritix web identity of the visitor from the identity cookie; kept for at least seven years.");
      AddColumn(owner, executionOptions, result, "party_uid", "guid", null, null, null, true, null, null, null, null, "Organisation of the logged-on user, when logged on.");
      // Compared with the file size, this shows a partial download: a cancelled download of a
      // 100,000,000-byte file might record 40,000,000 here.
      AddColumn(owner, executionOptions, result, "bytes_sent", "decimal", null, 15, 0, false, null, null, null, null, "Number of bytes sent; less than the size of the file for a cancelled or partial download.");
      // Defaults to false. cache_hit_flag below gives no default, unlike this flag.
      AddColumn(owner, executionOptions, result, "range_flag", "boolean", null, null, null, false, "false", null, null, null, "Whether a byte range was asked for, as a download manager does to resume.");
      AddColumn(owner, executionOptions, result, "cache_hit_flag", "boolean", null, null, null, false, null, null, null, null, "Whether the file came from the file cache of the node.");
      // The 3 and 0 match three-digit whole numbers such as 200, 206 and 410.
      AddColumn(owner, executionOptions, result, "http_status", "decimal", null, 3, 0, false, null, null, null, null, "HTTP status of the answer, such as 200, 206 or 410.");
      AddColumn(owner, executionOptions, result, "node_name", "string", 60, null, null, false, null, null, null, null, "Node of Draritix Cloud that served the download.");

      AddDefaultCentralLoggingMetrics(owner, executionOptions, manager, result, false, true);

      // There is no nk index, because identical requests each get their own row.
      result.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_dld_pk", true, new[] { ID_COLUMN }));
      result.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_dld_uk_ose", true, new[] { ORIG_SYSTEM_REFERENCE }));
      result.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_dld_uk_uid", true, new[] { CsUnmappedIuidsTableCode }));
      // cs_dld_n1 orders by date_requested alone, and cs_dld_n2 by deliverable and then date. They
      // match date ranges over all downloads or over one deliverable.
      result.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_dld_n1", false, new[] { "date_requested" }));
      result.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_dld_n2", false, new[] { "dle_uid", "date_requested" }));

      return result;
    }

    /// <summary>
    /// Results are keyed by test name within a release code. The release column repeats the major
    /// and minor part, such as 26.0 for 26.0.123.
    /// </summary>
    public static TableSpecification GetCsReleaseTestsTableSpecificationV9(
      GlobalState owner
    , ExecutionOptions executionOptions
    , IProviderManager manager
    )
    {
      const string tableName = CsReleaseTestsTableName;
      const string tableCode = CsReleaseTestsTableCode;

      var result = NewTableSpecification(owner, executionOptions, tableName, tableCode);
      result.Documentation = "Results of the test cases which ran on a release.";
      AddColumn(owner, executionOptions, result, "release", "string", 30, null, null, false, null, null, null, null, "Major and minor version of the release on which the test case ran, such as 26.0.");
      // With name, this column forms the unique index cs_rtt_nk. A given test case can appear once
      // per code such as 26.0.123, so a second result for it on the same code breaks that index.
      AddColumn(owner, executionOptions, result, "version3so", "string", 30, null, null, false, null, null, null, null, "Code of the release in cs_releases on which the test case ran, such as 26.0.123.");
      AddColumn(owner, executionOptions, result, "name", "string", 250, null, null, false, null, null, null, null, "Name of test case.");
      AddColumn(owner, executionOptions, result, "class_name", "string", 250, null, null, true, null, null, null, null, "Technical name of the group of tests that holds the test case; empty when unknown.");
      AddColumn(owner, executionOptions, result, "outcome", "string", 250, null, null, false, null, null, null, null, "Outcome of the test case, such as Passed or Failed.");
      // Both message and stack_trace are bounded at 4000 characters, the cut named in their
      // documentation.
      AddColumn(owner, executionOptions, result, "message", "string", 4000, null, null, true, null, null, null, null, "Error message of the test case, cut to 4000 characters; empty when there is none.");
      AddColumn(owner, executionOptions, result, "stack_trace", "string", 4000, null, null, true, null, null, null, null, "Technical trace of where the test case failed, cut to 4000 characters; empty when there is none.");
      AddColumn(owner, executionOptions, result, "start_time_utc", "datetime", null, null, null, false, null, null, null, null, "Moment the test case started, in UTC.");
      AddColumn(owner, executionOptions, result, "end_time_utc", "datetime", null, null, null, false, null, null, null, null, "Moment the test case ended, in UTC.");
      // Unlike the other methods, this one adds the unique-identifier column last. The indexes
      // name it by constant, so its place in the list does not affect them.
      AddColumn(owner, executionOptions, result, CsUnmappedIuidsTableCode, "guid", null, null, null, false, null, null, null, null, "Unique identifier of the test result.");

      AddDefaultCentralLoggingMetrics(owner, executionOptions, manager, result, false, true);

      result.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_rtt_pk", true, new[] { ID_COLUMN }));
      result.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_rtt_nk", true, new[] { "name", "version3so" }));
      result.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_rtt_uk_ose", true, new[] { ORIG_SYSTEM_REFERENCE }));
      result.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_rtt_uk_uid", true, new[] { CsUnmappedIuidsTableCode }));
      // Matches listing all results of one release code ordered by the creation date column.
      result.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_rtt_n1", false, new[] { "version3so", DATE_CREATED_COLUMN }));

      return result;
    }

    /// <summary>
    /// Builds the layout of the table that assigns party roles to users of Draritix Cloud.
    /// </summary>
    public static TableSpecification GetCsPartyRoleAssignmentsTableSpecificationV9(
      GlobalState owner
    , ExecutionOptions executionOptions
    , IProviderManager manager
    )
    {
      // The table has only two business columns, the numeric ids pre_id and piy_id. cs_prt_nk
      // makes each pair unique, so a user holds a given role once.
      const string tableName = CsPartyRoleAssignmentsTableName;
      const string tableCode = CsPartyRoleAssignmentsTableCode;

      var result = NewTableSpecification(owner, executionOptions, tableName, tableCode);
      result.Documentation = "Assignments of party roles to the users of Draritix Cloud.";
      AddColumn(owner, executionOptions, result, "pre_id", "decimal", null, 15, 0, false, null, null, null, null, "Identifier of the party role that is assigned.");
      AddColumn(owner, executionOptions, result, "piy_id", "decimal", null, 15, 0, false, null, null, null, null, "Identifier of the pool identity, the Draritix Cloud user, that receives the role.");
      AddColumn(owner, executionOptions, result, CsUnmappedIuidsTableCode, "guid", null, null, null, false, null, null, null, null, "Unique identifier of the role assignment.");

      AddDefaultCentralLoggingMetrics(owner, executionOptions, manager, result, false, true);

      result.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_prt_pk", true, new[] { ID_COLUMN }));
      result.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_prt_nk", true, new[] { "pre_id", "piy_id" }));
      result.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_prt_uk_ose", true, new[] { ORIG_SYSTEM_REFERENCE }));
      result.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_prt_uk_uid", true, new[] { CsUnmappedIuidsTableCode }));
      // cs_prt_nk leads with pre_id, so lookups by piy_id alone rely on cs_prt_piy_fk.
      result.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_prt_piy_fk", false, new[] { "piy_id" }));
      result.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_prt_pre_fk", false, new[] { "pre_id" }));

      return result;
    }
  }
}
