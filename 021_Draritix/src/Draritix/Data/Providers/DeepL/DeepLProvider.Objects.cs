/*
 * Declares six queryable objects in the "Documents" group for the DeepL provider: a translated
 * document's status, its downloadable result, and a quality evaluation's summary, segments, issues
 * and glossary terms. Each object is built by one CreateODataObjectDefinition call and then filled
 * with columns through AddField calls that pass the returned definition, so a definition must
 * exist before its fields are added. Each object is given an operation value and a URL template
 * with one id placeholder. A single RequestContext is shared by reference across all six
 * parameter-builder calls.
 */
using BusinessData;
using Draritix.Basics;
using Draritix.Data.Providers.OData;

namespace Draritix.Data.Providers.DeepL {
    /// <summary>
    /// Provider for DeepL translation.
    /// </summary>
    public partial class DeepLProvider : JsonProviderFromHttpBase {
        /// <summary>
        /// Fills in the provider's object metadata from the caller's state, options, SQL step and
        /// container metadata, which are passed unchanged to every create and add call below. It
        /// returns nothing; its effect is whatever CreateODataObjectDefinition and AddField record.
        /// </summary>
        private void DefineObjects(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            DataContainerMetadata dataContainerMetadata
        ) {
            // One context is created here and passed by ref to every BuildDocumentParameters and
            // BuildQualityEvaluationParameters call below. Any change a builder makes to it is
            // therefore seen by the later builders, so reordering the object definitions can
            // change the parameters they get.
            RequestContext parameterContext = new RequestContext { owner = owner, executionOptions = executionOptions };

            // The status object reads the document path, whose {document_id} placeholder is filled
            // from the parameters built here. The operation enum value and the operation name
            // string passed here match each other, as they do for every object in this method.
            ODataObjectDefinition objectDefinition = CreateODataObjectDefinition(
                owner,
                executionOptions,
                sqlExecutionStep,
                dataContainerMetadata,
                "Documents",
                "DocumentStatusesByDocumentId",
                DeepLOperation.fenladex_dpl_document_statuses_by_id,
                "fenladex_dpl_document_statuses_by_id",
                "/v2/document/{document_id}",
                null,
                null,
                BuildDocumentParameters(ref parameterContext),
                false,
                false,
                false,
                "The status of a document being translated."
            );

            // Id column of the status object, named like the {document_id} placeholder in the
            // path. Unlike the optional columns further down, it passes false in the third slot
            // after the object definition, as the other id columns do.
            AddField(
                owner,
                executionOptions,
                sqlExecutionStep,
                objectDefinition,
                "document_id",
                "string",
                false,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                true,
                null,
                "The document id."
            );

            // Status is a required string column, with false in the same slot as document_id. Its
            // values are free text, so a consumer compares them as strings such as "done" and does
            // not get an enum.
            AddField(
                owner,
                executionOptions,
                sqlExecutionStep,
                objectDefinition,
                "status",
                "string",
                false,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                true,
                null,
                "queued, translating, done or error."
            );

            // Optional int32 column. It is expected to be empty once the status is no longer
            // translating, so readers must allow null even for a document that exists.
            AddField(
                owner,
                executionOptions,
                sqlExecutionStep,
                objectDefinition,
                "seconds_remaining",
                "int32",
                true,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                true,
                null,
                "Estimated seconds until done; only while translating."
            );

            // Uses int64 rather than the int32 used for the other counts in this method. Because
            // billing happens only after the download, this column can stay empty on status reads
            // taken before the result object is fetched.
            AddField(
                owner,
                executionOptions,
                sqlExecutionStep,
                objectDefinition,
                "billed_characters",
                "int64",
                true,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                true,
                null,
                "Characters billed; billed only after the download."
            );

            // Optional column that carries text only for failed translations. For every other
            // status it stays empty.
            AddField(
                owner,
                executionOptions,
                sqlExecutionStep,
                objectDefinition,
                "error_message",
                "string",
                true,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                true,
                null,
                "The error, when the translation failed."
            );

            // The result object uses the status path plus "/result" and the same document
            // parameter builder, so one document id works for both objects. Its description
            // records that the content is given out once, so a query that reads this object uses
            // up the download. This is also the read that the billed_characters column above
            // depends on.
            ODataObjectDefinition resultObject = CreateODataObjectDefinition(
                owner,
                executionOptions,
                sqlExecutionStep,
                dataContainerMetadata,
                "Documents",
                "DocumentResultsByDocumentId",
                DeepLOperation.fenladex_dpl_document_results_by_id,
                "fenladex_dpl_document_results_by_id",
                "/v2/document/{document_id}/result",
                null,
                null,
                BuildDocumentParameters(ref parameterContext),
                false,
                false,
                false,
                "The translated document. DeepL hands it out once and then deletes it, so a second read fails."
            );

            // Repeats the document_id column so each result row carries the id it was fetched for,
            // matching the status object's id column.
            AddField(
                owner,
                executionOptions,
                sqlExecutionStep,
                resultObject,
                "document_id",
                "string",
                false,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                true,
                null,
                "The document id."
            );

            // The column name comes from the FileContentsField member rather than a literal, and
            // it is the only byte[] column in this method. It is marked optional like the other
            // non-id columns.
            AddField(
                owner,
                executionOptions,
                sqlExecutionStep,
                resultObject,
                FileContentsField,
                "byte[]",
                true,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                true,
                null,
                "The translated document."
            );

            // The quality evaluation summary is keyed by a job id, not a document id, so it uses
            // BuildQualityEvaluationParameters and a different path under "/v1/". The same path
            // template is reused by the segment, issue and term objects below. Only the operation
            // value and name passed here set it apart from them.
            ODataObjectDefinition qualityObject = CreateODataObjectDefinition(
                owner,
                executionOptions,
                sqlExecutionStep,
                dataContainerMetadata,
                "Documents",
                "QualityEvaluationsByJobId",
                DeepLOperation.fenladex_dpl_quality_evaluations_by_job_id,
                "fenladex_dpl_quality_evaluations_by_job_id",
                "/v1/quality-evaluations/{job_id}",
                null,
                null,
                BuildQualityEvaluationParameters(ref parameterContext),
                false,
                false,
                false,
                "The state of a quality evaluation of a translated document. A beta of DeepL for select customers; reports are kept 24 hours."
            );

            // Id column matching the {job_id} placeholder. It is required in the same way as the
            // document_id columns.
            AddField(
                owner,
                executionOptions,
                sqlExecutionStep,
                qualityObject,
                "job_id",
                "string",
                false,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                true,
                null,
                "The quality evaluation job id."
            );

            // Required status string for the evaluation. Its listed values ("processing", "done",
            // "error") differ from the document status values above, so code that checks status
            // must know which object a row came from.
            AddField(
                owner,
                executionOptions,
                sqlExecutionStep,
                qualityObject,
                "status",
                "string",
                false,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                true,
                null,
                "processing, done or error."
            );

            // Count of segments in the evaluation. It is optional, so it can be empty, for example
            // while the evaluation is still processing or after it failed.
            AddField(
                owner,
                executionOptions,
                sqlExecutionStep,
                qualityObject,
                "segment_count",
                "int32",
                true,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                true,
                null,
                "The number of evaluated segments."
            );

            // Error columns come in a pair here: a code and a message, both optional. The document
            // status object has only the message.
            AddField(
                owner,
                executionOptions,
                sqlExecutionStep,
                qualityObject,
                "error_code",
                "string",
                true,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                true,
                null,
                "Why the evaluation failed."
            );

            // Human-readable counterpart to error_code. Expected to be filled when status is
            // "error".
            AddField(
                owner,
                executionOptions,
                sqlExecutionStep,
                qualityObject,
                "error_message",
                "string",
                true,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                true,
                null,
                "The error message."
            );

            // Same path and parameter builder as the summary object. Only
            // DeepLOperation.fenladex_dpl_quality_evaluation_segments and its name tell the two
            // apart, so the segment rows come from the same job resource but are shaped
            // differently.
            ODataObjectDefinition segmentObject = CreateODataObjectDefinition(
                owner,
                executionOptions,
                sqlExecutionStep,
                dataContainerMetadata,
                "Documents",
                "QualityEvaluationSegmentsByJobId",
                DeepLOperation.fenladex_dpl_quality_evaluation_segments,
                "fenladex_dpl_quality_evaluation_segments",
                "/v1/quality-evaluations/{job_id}",
                null,
                null,
                BuildQualityEvaluationParameters(ref parameterContext),
                false,
                false,
                false,
                "The evaluated segments of a document, with their quality score."
            );

            // Every row of this object repeats the job id, so segment rows from several jobs can
            // be told apart after they are combined.
            AddField(
                owner,
                executionOptions,
                sqlExecutionStep,
                segmentObject,
                "job_id",
                "string",
                false,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                true,
                null,
                "The quality evaluation job id."
            );

            // Required and zero-based, so the first segment in reading order is 0. Together with
            // job_id it identifies a segment, and the issue and term objects carry the same pair
            // of columns to be matched against these rows.
            AddField(
                owner,
                executionOptions,
                sqlExecutionStep,
                segmentObject,
                "segment_index",
                "int32",
                false,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                true,
                null,
                "Zero-based index of the segment in reading order."
            );

            // A decimal score on a 0 to 100 scale. It is optional, so a segment may have no score;
            // for example, 87.5 means a better segment than 40.
            AddField(
                owner,
                executionOptions,
                sqlExecutionStep,
                segmentObject,
                "segment_score",
                "decimal",
                true,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                true,
                null,
                "Quality score from 0 (lowest) to 100 (highest)."
            );

            // Source text of the segment. The issue object's source_spans ranges point into this
            // string.
            AddField(
                owner,
                executionOptions,
                sqlExecutionStep,
                segmentObject,
                "source",
                "string",
                true,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                true,
                null,
                "The source text of the segment."
            );

            // Translated text of the segment. The target_spans ranges on the issue object and the
            // ranges on the term object point into this string.
            AddField(
                owner,
                executionOptions,
                sqlExecutionStep,
                segmentObject,
                "target",
                "string",
                true,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                true,
                null,
                "The translated text of the segment."
            );

            // Required even though the other measures are optional, so a segment with no issues
            // should give 0 here rather than null. It should equal the number of issue rows with
            // the same job_id and segment_index.
            AddField(
                owner,
                executionOptions,
                sqlExecutionStep,
                segmentObject,
                "issue_count",
                "int32",
                false,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                true,
                null,
                "The number of issues found in the segment."
            );

            // Issues are flattened to one row per issue per segment, again using the shared
            // quality evaluation path. Only the operation value picks this shape over the segment
            // shape.
            ODataObjectDefinition issueObject = CreateODataObjectDefinition(
                owner,
                executionOptions,
                sqlExecutionStep,
                dataContainerMetadata,
                "Documents",
                "QualityEvaluationIssuesByJobId",
                DeepLOperation.fenladex_dpl_quality_evaluation_issues,
                "fenladex_dpl_quality_evaluation_issues",
                "/v1/quality-evaluations/{job_id}",
                null,
                null,
                BuildQualityEvaluationParameters(ref parameterContext),
                false,
                false,
                false,
                "The issues a quality evaluation found per segment."
            );

            // Job id column, shared with the summary, segment and term objects so rows can be
            // matched across them.
            AddField(
                owner,
                executionOptions,
                sqlExecutionStep,
                issueObject,
                "job_id",
                "string",
                false,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                true,
                null,
                "The quality evaluation job id."
            );

            // Zero-based segment position, the same numbering as segment_index on the segment
            // object. It links each issue to its segment.
            AddField(
                owner,
                executionOptions,
                sqlExecutionStep,
                issueObject,
                "segment_index",
                "int32",
                false,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                true,
                null,
                "Zero-based index of the segment."
            );

            // Unlike segment_index, this counts from 1. For example, the third issue in the first
            // segment has segment_index 0 and issue_ordinal 3. Together with job_id, these three
            // columns identify one issue row.
            AddField(
                owner,
                executionOptions,
                sqlExecutionStep,
                issueObject,
                "issue_ordinal",
                "int32",
                false,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                true,
                null,
                "Position of the issue within the segment, starting at 1."
            );

            // Top-level issue category as a free string, optional. Filters compare it to text
            // values such as "Fluency".
            AddField(
                owner,
                executionOptions,
                sqlExecutionStep,
                issueObject,
                "type",
                "string",
                true,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                true,
                null,
                "Accuracy, Fluency, Style or Miscellaneous."
            );

            // Finer category within type, also an optional string. For example, a Fluency issue
            // might carry Grammar here.
            AddField(
                owner,
                executionOptions,
                sqlExecutionStep,
                issueObject,
                "sub_type",
                "string",
                true,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                true,
                null,
                "Finer category, such as Omission or Grammar."
            );

            // Severity is kept as text, so ordering Critical above Major above Minor has to be
            // done by the consumer. Sorting these strings alphabetically would not give that
            // order.
            AddField(
                owner,
                executionOptions,
                sqlExecutionStep,
                issueObject,
                "severity",
                "string",
                true,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                true,
                null,
                "Critical, Major or Minor."
            );

            // Optional free-text explanation of the issue.
            AddField(
                owner,
                executionOptions,
                sqlExecutionStep,
                issueObject,
                "explanation",
                "string",
                true,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                true,
                null,
                "Description of the issue."
            );

            // Declared as string, not as a structured type, so the JSON array of ranges arrives as
            // raw text. The ranges count code points, not UTF-16 chars, so a character outside the
            // basic plane is one unit here but two in a .NET string index.
            AddField(
                owner,
                executionOptions,
                sqlExecutionStep,
                issueObject,
                "source_spans",
                "string",
                true,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                true,
                null,
                "JSON array of code point ranges in the source text."
            );

            // Same encoding as source_spans, but the ranges point into the segment's target text.
            AddField(
                owner,
                executionOptions,
                sqlExecutionStep,
                issueObject,
                "target_spans",
                "string",
                true,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                true,
                null,
                "JSON array of code point ranges in the translated text."
            );

            // Glossary terms are the sixth object and the fourth on the shared quality evaluation
            // path. They are told apart from the summary, segment and issue objects only by their
            // operation value.
            ODataObjectDefinition termObject = CreateODataObjectDefinition(
                owner,
                executionOptions,
                sqlExecutionStep,
                dataContainerMetadata,
                "Documents",
                "QualityEvaluationGlossaryTermsByJobId",
                DeepLOperation.fenladex_dpl_quality_evaluation_terms,
                "fenladex_dpl_quality_evaluation_terms",
                "/v1/quality-evaluations/{job_id}",
                null,
                null,
                BuildQualityEvaluationParameters(ref parameterContext),
                false,
                false,
                false,
                "The glossary term pairs applied per segment when the document was translated."
            );

            // Job id column, matching the other quality evaluation objects.
            AddField(
                owner,
                executionOptions,
                sqlExecutionStep,
                termObject,
                "job_id",
                "string",
                false,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                true,
                null,
                "The quality evaluation job id."
            );

            // Zero-based segment position, so term rows can be matched to segment rows on job_id
            // and segment_index, as issues are.
            AddField(
                owner,
                executionOptions,
                sqlExecutionStep,
                termObject,
                "segment_index",
                "int32",
                false,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                true,
                null,
                "Zero-based index of the segment."
            );

            // Optional string holding the term as it appears in the glossary.
            AddField(
                owner,
                executionOptions,
                sqlExecutionStep,
                termObject,
                "source_term",
                "string",
                true,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                true,
                null,
                "The source term as in the glossary."
            );

            // Optional string holding the term as it was used in the translation, which may differ
            // from the glossary's target form.
            AddField(
                owner,
                executionOptions,
                sqlExecutionStep,
                termObject,
                "target_term",
                "string",
                true,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                true,
                null,
                "The target term as applied."
            );

            // Raw JSON text like target_spans, counted in code points of the translated text. This
            // is the last column added in the method.
            AddField(
                owner,
                executionOptions,
                sqlExecutionStep,
                termObject,
                "ranges",
                "string",
                true,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                true,
                null,
                "JSON array of code point ranges in the translated text where the term was applied."
            );
        }
    }
}
