/*
 * Reads and writes translation rows for a Windows Forms translation workbench. Every read runs SQL
 * through the stored ConnectionManager and maps each returned record into a workbench row, count
 * set, version, glossary term or code/name pair. Column positions are resolved once per result
 * set, and the static field helpers treat a negative position as an absent value. SaveRow is the
 * only write: it checks placeholders and length before changing the stored translation entity, and
 * then updates the in-memory row to match. A missing result set gives an empty list, zero counts
 * or no change, rather than an exception.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Producer.Data;

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// <see cref="ITranslationWorkbenchRowSource" /> backed by the Draritix SQL pipe and the repository.
    /// </summary>
    public sealed class TranslationWorkbenchRepositorySource
        : ITranslationWorkbenchRowSource
    {
        /// <summary>
        /// Every query in this class runs through this manager. The constructor stores it without a
        /// check, so it must not be null.
        /// </summary>
        private readonly ConnectionManager _manager;

        /// <summary>
        /// Used only by FetchGlossary, as the fixed source language of glossary terms, whatever the
        /// filter's source language is.
        /// </summary>
        private const string EnglishLanguageCode = "en";
        /// <summary>
        /// Passed with the entity's time-travel name to find the history table that FetchVersions
        /// reads.
        /// </summary>
        private const string FenlaDexAlignerId = "fenladex";

        /// <summary>
        /// Creates the repository-backed row source.
        /// </summary>
        /// <param name="manager">Connection manager; receives the statements under control of the monitor.</param>
        public TranslationWorkbenchRepositorySource(ConnectionManager manager)
        {
            // The manager is shared by reference and not copied, so one connection setup serves
            // all calls on this source.
            _manager = manager;
        }

        /// <inheritdoc />
        public IReadOnlyList<TranslationWorkbenchRow> FetchRows(
            GlobalState owner,
            ExecutionOptions executionOptions,
            TranslationWorkbenchFilter filter,
            TranslationWorkbenchSortColumn sortColumn,
            bool sortAscending,
            int offset,
            int count)
        {
            // The paging clause is appended directly after the built statement, so
            // BuildRowStatement must end in a way that lets it follow, such as an order by with a
            // trailing space. Offset 50 and count 25 give "offset 50 rows fetch next 25 rows
            // only". Invariant culture keeps the numbers free of group separators.
            string query =
                TranslationWorkbenchQuery.BuildRowStatement(filter, sortColumn, sortAscending)
                + "offset " + offset.ToString(CultureInfo.InvariantCulture)
                + " rows fetch next " + count.ToString(CultureInfo.InvariantCulture) + " rows only";

            // The two true flags ask for the filter parameters and the paging-related ones to
            // match the row statement. FetchCounts passes its own combination, so the two must
            // stay in step with how each statement is built.
            ParameterList parameters = TranslationWorkbenchQuery.BuildParameters(owner, executionOptions, filter, true, true);

            // The capacity is a hint sized for a full page. A negative count would throw here,
            // before any query runs.
            List<TranslationWorkbenchRow> rows = new List<TranslationWorkbenchRow>(count);

            YieldedResultSet? yielded =
                _manager.PassthroughSqlActionTableYield(owner, executionOptions, query, parameters, null, "itgentlw001");

            // A null result set means no rows, so the caller gets an empty page rather than an
            // exception.
            if (yielded == null)
            {
                return rows;
            }

            // Positions are resolved once by column name before the loop, so each record is read
            // by index. A position below zero makes the field helpers return null.
            int resourceCodePosition = PositionOf(yielded, owner, executionOptions, "tln_resource_code");

            int sourceTranslationIdPosition = PositionOf(yielded, owner, executionOptions, "src_tln_id");

            int sourceText = PositionOf(yielded, owner, executionOptions, "tln_text");
            int sourceText2 = PositionOf(yielded, owner, executionOptions, "tln_text_2");
            int sourceText3 = PositionOf(yielded, owner, executionOptions, "tln_text_3");
            int sourceText4 = PositionOf(yielded, owner, executionOptions, "tln_text_4");

            int languageIndependentPosition = PositionOf(yielded, owner, executionOptions, "tln_language_independent_flag");
            int resourcePosition = PositionOf(yielded, owner, executionOptions, "tln_resource_flag");
            int glossaryPosition = PositionOf(yielded, owner, executionOptions, "tln_glossary_flag");

            int sourceDateCreatedPosition = PositionOf(yielded, owner, executionOptions, "src_date_created");
            int sourceDateLastUpdatedPosition = PositionOf(yielded, owner, executionOptions, "src_date_last_updated");
            int sourceUpdatedByPosition = PositionOf(yielded, owner, executionOptions, "src_updated_by");

            int targetTranslationIdPosition = PositionOf(yielded, owner, executionOptions, "tgt_tln_id");

            int targetText = PositionOf(yielded, owner, executionOptions, "tgt_text");
            int targetText2 = PositionOf(yielded, owner, executionOptions, "tgt_text_2");
            int targetText3 = PositionOf(yielded, owner, executionOptions, "tgt_text_3");
            int targetText4 = PositionOf(yielded, owner, executionOptions, "tgt_text_4");

            int targetTransactionUpdatedPosition = PositionOf(yielded, owner, executionOptions, "tgt_transaction_updated");
            int targetDateLastUpdatedPosition = PositionOf(yielded, owner, executionOptions, "tgt_date_last_updated");
            int targetUpdatedByPosition = PositionOf(yielded, owner, executionOptions, "tgt_updated_by");

            // The machine columns are only looked up when the filter has a machine store.
            // Otherwise -1 makes every machine part null for every row.
            int machineText = filter.HasMachineStore ? PositionOf(yielded, owner, executionOptions, "mtl_text") : -1;
            int machineText2 = filter.HasMachineStore ? PositionOf(yielded, owner, executionOptions, "mtl_text_2") : -1;
            int machineText3 = filter.HasMachineStore ? PositionOf(yielded, owner, executionOptions, "mtl_text_3") : -1;
            int machineText4 = filter.HasMachineStore ? PositionOf(yielded, owner, executionOptions, "mtl_text_4") : -1;

            // Reference columns follow the same rule: -1 when the filter does not configure that
            // reference, so the row's reference text stays null.
            int reference1Text = filter.HasReference1 ? PositionOf(yielded, owner, executionOptions, "ref1_text") : -1;
            int reference2Text = filter.HasReference2 ? PositionOf(yielded, owner, executionOptions, "ref2_text") : -1;

            int originIndicatorPosition = PositionOf(yielded, owner, executionOptions, "origin_indicator");

            // Rows are built one record at a time from the yielded set. Records without a resource
            // code are dropped, so the page may hold fewer than count rows.
            foreach (ISparseArray record in yielded.SelectManyParallel(owner, executionOptions, null, YieldedResultSet.Shuffle, nameof(FetchRows)))
            {
                // The resource code is the row's identity and is passed to the constructor, so a
                // record without one cannot become a row.
                string? resourceCode = StringField(record, resourceCodePosition);

                if (resourceCode == null)
                {
                    continue;
                }

                TranslationWorkbenchRow row = new TranslationWorkbenchRow(resourceCode);

                row.SourceTranslationId = NumberField(record, sourceTranslationIdPosition);
                // The source text is stored across four columns, and TranslationTextParts.Join
                // rebuilds the whole text from them.
                row.SourceText = TranslationTextParts.Join(
                    StringField(record, sourceText), StringField(record, sourceText2), StringField(record, sourceText3), StringField(record, sourceText4));
                // Flags count as true only for "Y" in any case. Null, "N" or any other value gives
                // false.
                row.IsLanguageIndependent = string.Equals(StringField(record, languageIndependentPosition), "Y", StringComparison.OrdinalIgnoreCase);
                row.IsResource = string.Equals(StringField(record, resourcePosition), "Y", StringComparison.OrdinalIgnoreCase);
                row.IsGlossary = string.Equals(StringField(record, glossaryPosition), "Y", StringComparison.OrdinalIgnoreCase);
                row.SourceDateCreated = DateTimeField(record, sourceDateCreatedPosition);
                row.SourceDateLastUpdated = DateTimeField(record, sourceDateLastUpdatedPosition);
                row.SourceUpdatedBy = StringField(record, sourceUpdatedByPosition);

                // A null target id means no target translation is stored. The row's State then
                // falls through to Reviewed only when this id is present.
                row.TargetTranslationId = NumberField(record, targetTranslationIdPosition);
                row.TargetText = TranslationTextParts.Join(
                    StringField(record, targetText), StringField(record, targetText2), StringField(record, targetText3), StringField(record, targetText4));
                row.TargetTransactionUpdated = NumberField(record, targetTransactionUpdatedPosition);
                row.TargetDateLastUpdated = DateTimeField(record, targetDateLastUpdatedPosition);
                row.TargetUpdatedBy = StringField(record, targetUpdatedByPosition);

                // When the machine store is absent, all four parts are null because their
                // positions are -1.
                row.MachineText = TranslationTextParts.Join(
                    StringField(record, machineText), StringField(record, machineText2), StringField(record, machineText3), StringField(record, machineText4));
                row.Reference1Text = StringField(record, reference1Text);
                row.Reference2Text = StringField(record, reference2Text);

                // A null origin indicator defaults to 3. The decimal is truncated to int, and a
                // value outside the int range throws OverflowException.
                row.OriginIndicator = (int)(NumberField(record, originIndicatorPosition) ?? 3m);

                rows.Add(row);
            }

            return rows;
        }

        /// <inheritdoc />
        public TranslationWorkbenchCounts FetchCounts(GlobalState owner, ExecutionOptions executionOptions, TranslationWorkbenchFilter filter, bool applyFilters)
        {
            // With applyFilters false the count statement and its parameters cover the unfiltered
            // set. The same flag must reach both calls so that placeholders and parameters match.
            string query = TranslationWorkbenchQuery.BuildCountStatement(filter, applyFilters);

            ParameterList parameters = TranslationWorkbenchQuery.BuildParameters(owner, executionOptions, filter, applyFilters, false);

            YieldedResultSet? yielded =
                _manager.PassthroughSqlActionTableYield(owner, executionOptions, query, parameters, null, "itgentlw002");

            // No result set is reported as all-zero counts rather than as a failure.
            if (yielded == null)
            {
                return new TranslationWorkbenchCounts(0, 0, 0, 0);
            }

            int totalCountPosition = yielded.Fields.GetPositionByColumnNameSafe(owner, executionOptions, "total_count");
            int reviewedCountPosition = yielded.Fields.GetPositionByColumnNameSafe(owner, executionOptions, "reviewed_count");
            int machineCountPosition = yielded.Fields.GetPositionByColumnNameSafe(owner, executionOptions, "machine_count");
            int englishCountPosition = yielded.Fields.GetPositionByColumnNameSafe(owner, executionOptions, "english_count");

            // Only the first record is read, and the method returns from inside the loop. Any
            // further records are ignored.
            foreach (ISparseArray record in yielded.SelectManyParallel(owner, executionOptions, null, YieldedResultSet.Shuffle, nameof(FetchCounts)))
            {
                // Null counts become 0. A fractional value is truncated and one above int range
                // throws OverflowException.
                return new TranslationWorkbenchCounts(
                    (int)(NumberField(record, totalCountPosition) ?? 0),
                    (int)(NumberField(record, reviewedCountPosition) ?? 0),
                    (int)(NumberField(record, machineCountPosition) ?? 0),
                    (int)(NumberField(record, englishCountPosition) ?? 0));
            }

            // This is reached only when the result set holds no record at all.
            return new TranslationWorkbenchCounts(0, 0, 0, 0);
        }

        /// <inheritdoc />
        public string? SaveRow(GlobalState owner, ExecutionOptions executionOptions, TranslationWorkbenchFilter filter, TranslationWorkbenchRow row)
        {
            // Callers must set PendingText before calling. The null-forgiving operator only
            // silences the compiler, and an empty string is a valid pending text that clears the
            // target.
            string pendingText = row.PendingText!;

            // Both texts are parsed into placeholder skeletons so that the translation keeps
            // exactly the placeholders of the source.
            PlaceholderSkeleton sourceSkeleton = PlaceholderSkeleton.Parse(row.SourceText);
            PlaceholderSkeleton pendingSkeleton = PlaceholderSkeleton.Parse(pendingText);

            // An empty pending text skips the placeholder check, so clearing a translation is
            // always allowed past this point.
            if (!string.IsNullOrEmpty(pendingText) && !sourceSkeleton.HasSameTokensAs(pendingSkeleton))
            {
                // Source tokens missing from the pending text are reported first. If the source
                // has tokens X and Y and the pending text has only X, the result is "Y missing".
                // Only when nothing is missing are the extra pending tokens reported as "not in
                // the source".
                IReadOnlyList<string> addedTokens = sourceSkeleton.GetTokensMissingFrom(pendingSkeleton);

                return addedTokens.Count > 0
                    ? string.Join(" ", addedTokens) + " missing"
                    : string.Join(" ", pendingSkeleton.GetTokensMissingFrom(sourceSkeleton)) + " not in the source";
            }

            // The text is split into the four stored columns. Fits is false when it needs more
            // room than those columns hold.
            TranslationTextParts parts = TranslationTextParts.Split(pendingText);

            // Returning a message instead of throwing leaves the row unchanged, so the caller can
            // show the reason and the user can keep editing.
            if (!parts.Fits)
            {
                return "the text is longer than the four columns of the repository hold";
            }

            // The stored translation is fetched by application, target language and resource code,
            // so the save always writes the target language version.
            FenladexTranslationsVEntity translation =
                TranslationOpener.Fetch(owner, executionOptions, filter.ApplicationCode, filter.TargetLanguageCode, row.ResourceCode);

            translation.tln_text = parts.Part1;
            translation.tln_text_2 = parts.Part2;
            translation.tln_text_3 = parts.Part3;
            translation.tln_text_4 = parts.Part4;

            // The row's flags are written along with the text, so flag changes made in the grid
            // are saved only together with a text change.
            translation.tln_resource_flag = row.IsResource;
            translation.tln_glossary_flag = row.IsGlossary;
            translation.tln_language_independent_flag = row.IsLanguageIndependent;

            // The save runs before AcceptSave, so if it throws, the row keeps its pending text and
            // its earlier target values.
            translation.Save(owner, executionOptions);

            // The update time is the local UTC clock at this moment and not a value read back from
            // the repository. The id, transaction and user come from the entity after the save.
            row.AcceptSave(
                translation.tln_id,
                pendingText,
                translation.tln_transaction_updated,
                DateTime.UtcNow,
                translation.tln_updated_by);

            // Null means success. Any non-null string returned above is the reason the text was
            // not saved.
            return null;
        }

        /// <inheritdoc />
        public void FetchAllTexts(
            GlobalState owner,
            ExecutionOptions executionOptions,
            TranslationWorkbenchFilter filter,
            IDictionary<string, string?> sourceTexts,
            IDictionary<string, string?> targetTexts)
        {
            // The four text columns are concatenated in SQL into tln_whole, so the dictionaries
            // receive whole texts for both languages in one query.
            string query =
                "select tln.lge_code," +
                "      tln.tln_resource_code," +
                "      tln.tln_text || tln.tln_text_2 || tln.tln_text_3 || tln.tln_text_4 tln_whole " +
                "from   fenladex_translations_v tln " +
                "where  tln.apn_code = :apn_code " +
                "and    tln.lge_code in (:source_lge_code, :target_lge_code)";

            // The application and both language codes are bound as parameters rather than put into
            // the statement text.
            ParameterList parameters = new ParameterList();

            parameters.Add(owner, executionOptions, "apn_code", "string", filter.ApplicationCode);
            parameters.Add(owner, executionOptions, "source_lge_code", "string", filter.SourceLanguageCode);
            parameters.Add(owner, executionOptions, "target_lge_code", "string", filter.TargetLanguageCode);

            YieldedResultSet? yielded =
                _manager.PassthroughSqlActionTableYield(owner, executionOptions, query, parameters, null, "itgentlw008");

            // When there is no result, the caller's dictionaries are left exactly as passed in.
            if (yielded == null)
            {
                return;
            }

            int languageCodePosition = yielded.Fields.GetPositionByColumnNameSafe(owner, executionOptions, "lge_code");
            int resourceCodePosition = yielded.Fields.GetPositionByColumnNameSafe(owner, executionOptions, "tln_resource_code");
            int textPosition = yielded.Fields.GetPositionByColumnNameSafe(owner, executionOptions, "tln_whole");

            // The dictionaries are filled in place and are never cleared. A repeated resource code
            // overwrites the earlier entry.
            foreach (ISparseArray record in yielded.SelectManyParallel(owner, executionOptions, null, YieldedResultSet.Shuffle, nameof(FetchAllTexts)))
            {
                string? resourceCode = StringField(record, resourceCodePosition);

                if (resourceCode == null)
                {
                    continue;
                }

                string? languageCode = StringField(record, languageCodePosition);

                // A case-insensitive match on the source language sends the text to sourceTexts,
                // null included. If the source and target codes are equal, every record lands
                // there and targetTexts gets nothing.
                if (string.Equals(languageCode, filter.SourceLanguageCode, StringComparison.OrdinalIgnoreCase))
                {
                    sourceTexts[resourceCode] = StringField(record, textPosition);
                }
                else
                {
                    // Any other language is the target. A null target text is skipped, so
                    // targetTexts holds only resources that have a text.
                    string? text = StringField(record, textPosition);

                    if (text != null)
                    {
                        targetTexts[resourceCode] = text;
                    }
                }
            }
        }

        /// <inheritdoc />
        public IReadOnlyList<TranslationVersion> FetchVersions(GlobalState owner, ExecutionOptions executionOptions, string applicationCode, string languageCode, string resourceCode)
        {
            List<TranslationVersion> result = new List<TranslationVersion>();

            // The history table name is looked up by name and not bound as a parameter. When none
            // exists, versions cannot be read and the list is empty.
            string? historyTableName = TranslationHistoryTable.GetHistoryTableName(DataContext.Current.FenladexTranslationsVFactory.EntityFields.FullQualifiedTimeTravelName, FenlaDexAlignerId);

            if (historyTableName == null)
            {
                return result;
            }

            // The subquery picks the translation id for the given application, language and
            // resource. When no translation matches, the comparison finds no history rows.
            string query =
                "select hst.h_date_starts," +
                "      hst.h_date_ends," +
                "      hst.h_event," +
                "      hst.h_active_when_filled," +
                "      hst.text || hst.text_2 || hst.text_3 || hst.text_4 whole_text," +
                "      hst.updated_by " +
                "from   " + historyTableName + " hst " +
                "where  hst.id = ( select tln.tln_id " +
                "                  from   fenladex_translations_v tln " +
                "                  where  tln.apn_code = :apn_code " +
                "                  and    tln.lge_code = :lge_code " +
                "                  and    tln.tln_resource_code = :resource_code " +
                "                ) " +
                "order  by hst.h_date_starts desc";

            ParameterList parameters = new ParameterList();

            parameters.Add(owner, executionOptions, "apn_code", "string", applicationCode);
            parameters.Add(owner, executionOptions, "lge_code", "string", languageCode);
            parameters.Add(owner, executionOptions, "resource_code", "string", resourceCode);

            YieldedResultSet? yielded =
                _manager.PassthroughSqlActionTableYield(owner, executionOptions, query, parameters, null, "itgentlw007");

            // No result set yields an empty version list.
            if (yielded == null)
            {
                return result;
            }

            int versionFromPosition = yielded.Fields.GetPositionByColumnNameSafe(owner, executionOptions, "h_date_starts");
            int versionUntilPosition = yielded.Fields.GetPositionByColumnNameSafe(owner, executionOptions, "h_date_ends");
            int eventPosition = yielded.Fields.GetPositionByColumnNameSafe(owner, executionOptions, "h_event");
            int activeWhenFilledPosition = yielded.Fields.GetPositionByColumnNameSafe(owner, executionOptions, "h_active_when_filled");
            int textPosition = yielded.Fields.GetPositionByColumnNameSafe(owner, executionOptions, "whole_text");
            int updatedByPosition = yielded.Fields.GetPositionByColumnNameSafe(owner, executionOptions, "updated_by");

            // Each history record becomes one version. The event code is mapped by ToVersionEvent,
            // and the active flag is true only for "J" in any case.
            foreach (ISparseArray record in yielded.SelectManyParallel(owner, executionOptions, null, YieldedResultSet.Shuffle, nameof(FetchVersions)))
            {
                result.Add(new TranslationVersion(
                    DateTimeField(record, versionFromPosition),
                    DateTimeField(record, versionUntilPosition),
                    ToVersionEvent(StringField(record, eventPosition)),
                    string.Equals(StringField(record, activeWhenFilledPosition), "J", StringComparison.OrdinalIgnoreCase),
                    StringField(record, textPosition),
                    StringField(record, updatedByPosition)));
            }

            return result;
        }

        /// <summary>
        /// The match is case-sensitive, unlike the flag comparisons elsewhere. "I" maps to Insert
        /// and "D" to Delete, while any other value, including null or lower case, maps to Update.
        /// </summary>
        private static TranslationVersionEvent ToVersionEvent(string? code)
        {
            switch (code)
            {
                case "I":
                    return TranslationVersionEvent.Insert;
                case "D":
                    return TranslationVersionEvent.Delete;
                default:
                    return TranslationVersionEvent.Update;
            }
        }

        /// <inheritdoc />
        public IReadOnlyList<GlossaryTerm> FetchGlossary(
            GlobalState owner,
            ExecutionOptions executionOptions,
            string applicationCode,
            string targetLanguageCode)
        {
            // The statement comes from GlossaryTermTranslationQuery. The three parameters below
            // must match the names it uses.
            string query = GlossaryTermTranslationQuery.TermsOfApplication();

            ParameterList parameters = new ParameterList();
            parameters.Add(owner, executionOptions, "apn_code", "string", applicationCode);
            parameters.Add(owner, executionOptions, "target_lge_code", "string", targetLanguageCode);
            // The source language is always English, whatever language the workbench uses as its
            // source.
            parameters.Add(owner, executionOptions, "source_lge_code", "string", EnglishLanguageCode);

            List<GlossaryTerm> result = new List<GlossaryTerm>();

            YieldedResultSet? yielded = _manager.PassthroughSqlActionTableYield(
                owner,
                executionOptions,
                query,
                parameters,
                null,
                "itgentlw005");

            if (yielded == null)
            {
                return result;
            }

            int schemaPosition = yielded.Fields.GetPositionByColumnNameSafe(owner, executionOptions, "gsy_code");
            int termPosition = yielded.Fields.GetPositionByColumnNameSafe(owner, executionOptions, "gtm_term");
            int definitionPosition = yielded.Fields.GetPositionByColumnNameSafe(owner, executionOptions, "gtm_definition");
            int languageIndependentPosition = yielded.Fields.GetPositionByColumnNameSafe(owner, executionOptions, "gtm_language_independent_flag");
            int translationPosition = yielded.Fields.GetPositionByColumnNameSafe(owner, executionOptions, "gtm_translation");

            foreach (ISparseArray record in yielded.SelectManyParallel(owner, executionOptions, null, YieldedResultSet.Shuffle, nameof(FetchGlossary)))
            {
                // Terms that are null, empty or only whitespace are skipped, so each GlossaryTerm
                // has usable term text.
                string? term = StringField(record, termPosition);

                if (string.IsNullOrWhiteSpace(term))
                {
                    continue;
                }

                // The null-forgiving operator on term relies on the whitespace check above. The
                // other fields may still be null.
                result.Add(new GlossaryTerm(
                    term!,
                    StringField(record, schemaPosition),
                    StringField(record, definitionPosition),
                    string.Equals(StringField(record, languageIndependentPosition), "Y", StringComparison.OrdinalIgnoreCase),
                    StringField(record, translationPosition)));
            }

            return result;
        }

        /// <inheritdoc />
        public IReadOnlyList<KeyValuePair<string, string>> FetchApplications(GlobalState owner, ExecutionOptions executionOptions)
        {
            List<KeyValuePair<string, string>> result = new List<KeyValuePair<string, string>>();

            // No parameters are needed, so an empty ParameterList is passed with the statement.
            string query =
                "select apn.apn_code, " +
                "apn.apn_name " +
                "from   fenladex_applications_v apn " +
                "order  by apn.apn_code";

            YieldedResultSet? yielded =
                _manager.PassthroughSqlActionTableYield(owner, executionOptions, query, new ParameterList(), null, "itgentlw003");

            if (yielded == null)
            {
                return result;
            }

            int codePosition = yielded.Fields.GetPositionByColumnNameSafe(owner, executionOptions, "apn_code");
            int namePosition = yielded.Fields.GetPositionByColumnNameSafe(owner, executionOptions, "apn_name");

            foreach (ISparseArray record in yielded.SelectManyParallel(owner, executionOptions, null, YieldedResultSet.Shuffle, nameof(FetchApplications)))
            {
                // Null codes or names become empty strings, so the pairs never carry nulls.
                result.Add(new KeyValuePair<string, string>(StringField(record, codePosition) ?? string.Empty, StringField(record, namePosition) ?? string.Empty));
            }

            // The list is sorted again in memory with an ordinal case-insensitive comparison of
            // codes. List.Sort is not stable, so codes that differ only in case may come out in
            // either order.
            result.Sort((KeyValuePair<string, string> left, KeyValuePair<string, string> right) => string.Compare(left.Key, right.Key, StringComparison.OrdinalIgnoreCase));

            return result;
        }

        /// <inheritdoc />
        public IReadOnlyList<KeyValuePair<string, string>> FetchLanguages(GlobalState owner, ExecutionOptions executionOptions, string applicationCode)
        {
            List<KeyValuePair<string, string>> result = new List<KeyValuePair<string, string>>();

            // Only languages flagged 'Y' as usable in the UI for the given application are listed.
            string query =
                "select lge.lge_code, " +
                "lge.lge_description " +
                "from fenladex_apn_languages_v lge " +
                "where lge.apn_code = :apn_code " +
                "and lge.ale_usable_in_ui_flag = 'Y' " +
                "order by lge.lge_code";

            ParameterList parameters = new ParameterList();
            parameters.Add(owner, executionOptions, "apn_code", "string", applicationCode);

            YieldedResultSet? yielded =
                _manager.PassthroughSqlActionTableYield(owner, executionOptions, query, parameters, null, "itgentlw003");

            if (yielded == null)
            {
                return result;
            }

            int codePosition = yielded.Fields.GetPositionByColumnNameSafe(owner, executionOptions, "lge_code");
            int namePosition = yielded.Fields.GetPositionByColumnNameSafe(owner, executionOptions, "lge_description");

            foreach (ISparseArray record in yielded.SelectManyParallel(owner, executionOptions, null, YieldedResultSet.Shuffle, nameof(FetchLanguages)))
            {
                // Null codes and descriptions become empty strings. Unlike FetchApplications, this
                // list is not sorted again after reading.
                result.Add(new KeyValuePair<string, string>(StringField(record, codePosition) ?? string.Empty, StringField(record, namePosition) ?? string.Empty));
            }

            return result;
        }

        /// <summary>
        /// The string content of the field at the position, null where the position is not known.
        /// </summary>
        /// <param name="record">The record.</param>
        /// <param name="position">The position of the field, -1 where absent.</param>
        /// <returns>The content, null where absent.</returns>
        private static string? StringField(ISparseArray record, int position)
        {
            // A negative position gives null without touching the record. Because of the as cast,
            // a value that is not a string, such as a number, also gives null.
            return position < 0 ? null : record[position] as string;
        }

        /// <summary>
        /// The id or transaction state of the field at the position, null where absent.
        /// </summary>
        /// <param name="record">The record.</param>
        /// <param name="position">The position of the field, -1 where absent.</param>
        /// <returns>The number, null where absent.</returns>
        private static decimal? NumberField(ISparseArray record, int position)
        {
            // A negative position means the column was not found or not requested, so the value is
            // absent.
            if (position < 0)
            {
                return null;
            }

            object value = record[position];

            // Any non-null value is converted with invariant culture, so a string "1.5" parses
            // with a dot on every locale. A value that cannot be converted throws.
            return value == null ? null : Convert.ToDecimal(value, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The date of the field at the position, null where absent.
        /// </summary>
        /// <param name="record">The record.</param>
        /// <param name="position">The position of the field, -1 where absent.</param>
        /// <returns>The date, null where absent.</returns>
        private static DateTime? DateTimeField(ISparseArray record, int position)
        {
            // Same absent-position rule as NumberField.
            if (position < 0)
            {
                return null;
            }

            object value = record[position];

            // A non-null value that is not already a date is converted with invariant culture and
            // throws if it cannot be parsed.
            return value == null ? null : Convert.ToDateTime(value, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Wraps the Safe lookup so FetchRows can resolve its many columns with a shorter call. The
        /// field helpers treat a negative result as an absent column.
        /// </summary>
        private static int PositionOf(YieldedResultSet yielded, GlobalState owner, ExecutionOptions executionOptions, string columnName)
        {
            return yielded.Fields.GetPositionByColumnNameSafe(owner, executionOptions, columnName);
        }
    }
}
