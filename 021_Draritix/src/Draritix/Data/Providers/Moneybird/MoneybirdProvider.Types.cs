/*
 * Holds the private helper types of the Moneybird provider and the writable file tree over its
 * administrations. FunctionArguments reads named procedure arguments from a dictionary and turns
 * them into trimmed text, dates, amounts, years or JSON. It raises translated validation errors
 * that name the parameter and the operation. DocumentKind, AttachmentVariant, AttachmentRef and
 * ExportRef describe record kinds and tag tree items. DocumentFileTreeSource walks a fixed
 * hierarchy of administration, kind, year and record folders, reading, uploading and deleting
 * attachments through the provider's HTTP calls. A successful upload or delete ends by forgetting
 * cached responses, so later listings are fetched again.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.Json.Nodes;
using Discretion;
using Draritix.Basics;
using Draritix.Data.Providers.FileManagement;
using Draritix.Data.Providers.Http;
using Draritix.Data.Providers.OData;

namespace Draritix.Data.Providers.Moneybird
{
    /// <summary>
    /// <para lang="nl">
    /// Provider voor Moneybird.
    /// </para>
    /// <para lang="en">
    /// Provider for Moneybird.
    /// </para>
    /// </summary>
    public partial class MoneybirdProvider : JsonProviderFromHttpWithOAuthBase, IFileManagementProvider
    {
        /// <summary>
        /// Getter with the execution-step signature that exposes UseApiToken; the state, options
        /// and step arguments are ignored.
        /// </summary>
        private Boolean ReadFlag(GlobalState _gs_, ExecutionOptions _eo_, SqlExecutionStep _sqlExecutionStep)
        {
            return UseApiToken;
        }

        /// <summary>
        /// Setter matching ReadFlag: it stores the value in UseApiToken and ignores the other
        /// arguments.
        /// </summary>
        private void WriteFlag(GlobalState _gs_, ExecutionOptions _eo_, SqlExecutionStep _sqlExecutionStep, Boolean value)
        {
            UseApiToken = value;
        }

        /// <summary>
        /// Leaves exactly one entry for the key, placed at the end of the list. For example, terms
        /// [a=1, b=2, a=3] with ReplaceTerm("a", "9") become [b=2, a=9].
        /// </summary>
        private static void ReplaceTerm(String key, String value, ref FilterTerms filterTerms)
        {
            // Every earlier entry with this key goes, not just the first, so duplicates cannot
            // survive.
            filterTerms.terms.RemoveAll(x => x.Key == key);
            filterTerms.terms.Add(new KeyValuePair<String, String>(key, value));
        }

        /// <summary>
        /// Pairs a label and a hint with two selectors. From the parsed FunctionArguments of a
        /// call, one yields a text value and the other a JSON request body.
        /// </summary>
        private sealed class ProcedureDefinition
        {
            internal ProcedureDefinition(String label, String hint, Func<FunctionArguments, String> valueSelector, Func<FunctionArguments, JsonNode> bodySelector)
            {
                this.Label = label;
                this.Hint = hint;
                this.ValueSelector = valueSelector;
                this.BodySelector = bodySelector;
            }

            internal String Label { get; }

            internal String Hint { get; }

            internal Func<FunctionArguments, String> ValueSelector { get; }

            internal Func<FunctionArguments, JsonNode> BodySelector { get; }
        }

        /// <summary>
        /// Wraps the argument dictionary of one call together with the state and options it needs.
        /// The getters below share one rule: text that is null or whitespace counts as absent, and
        /// required getters throw itgenmbd044, naming the parameter and "moneybird." plus
        /// ResourceName.
        /// </summary>
        private sealed class FunctionArguments
        {
            public FunctionArguments(GlobalState _gs_, ExecutionOptions _eo_, Dictionary<String, Object?>? arguments, String operation)
            {
                State = _gs_;
                Options = _eo_;
                Arguments = arguments;
                ResourceName = operation;
            }

            internal GlobalState State { get; }
            internal ExecutionOptions Options { get; }

            /// <summary>
            /// May be null; GetRawArgument then reports every argument as missing.
            /// </summary>
            private Dictionary<String, Object?>? Arguments { get; }

            internal String ResourceName
            {
                get;
            }

            /// <summary>
            /// Returns null both when there is no dictionary and when the name is not a key, so
            /// callers cannot tell a missing key from a key holding null.
            /// </summary>
            private Object? GetRawArgument(String name)
            {
                Object? value;

                if (Arguments is null || !Arguments.TryGetValue(name, out value))
                {
                    return null;
                }

                return value;
            }

            /// <summary>
            /// Builds a validation exception with the translated message and the arguments spliced in.
            /// </summary>
            private ValidationException CreateValidationError(String errorNumber, String tokenTitle, String englishMessage, params Object[] arguments)
            {
                // The template is translated first and the arguments are substituted after, so any
                // translation must keep the same numbered placeholders as the English text.
                String message = StringifyFormat.FormatSafe(MoneybirdProvider.Translate(this.State, this.Options, tokenTitle, englishMessage), arguments);

                return new ValidationException(this.State, this.Options, errorNumber, message);
            }

            /// <summary>
            /// Converts any argument to invariant-culture text. For example, "  abc " gives "abc",
            /// while "   " gives null.
            /// </summary>
            internal String? GetOptionalString(String name)
            {
                String valueText = DataBasicUtility.ConvertToString(
                    this.State,
                    this.Options,
                    this.GetRawArgument(name),
                    CultureInfo.InvariantCulture);

                // Whitespace-only text is treated as absent, so a blank argument behaves like an
                // omitted one.
                return String.IsNullOrWhiteSpace(valueText)
                    ? null
                    : valueText.Trim();
            }

            /// <summary>
            /// Required variant of GetOptionalString: an absent or blank argument throws the
            /// required-parameter error instead of returning null.
            /// </summary>
            internal String GetRequiredString(String name)
            {
                return this.GetOptionalString(name)
                    ?? throw this.CreateValidationError("itgenmbd044", "fenladex_mbd_pkg_parameter_required_par2", "The parameter {0} of {1} is required.", name, "moneybird." + this.ResourceName);
            }

            /// <summary>
            /// Percent-encodes the required value with Uri.EscapeDataString for use inside a URL
            /// path or query. For example, "a/b c" becomes "a%2Fb%20c".
            /// </summary>
            internal String GetEscapedString(String name)
            {
                return Uri.EscapeDataString(this.GetRequiredString(name));
            }

            /// <summary>
            /// Only a missing or null argument yields null; any other value, including blank text,
            /// goes to DataUtility.ConvertToBoolean.
            /// </summary>
            internal Boolean? GetOptionalBool(String name)
            {
                Object? value = this.GetRawArgument(name);

                return value is null
                    ? null
                    : DataUtility.ConvertToBoolean(
                        this.State,
                        this.Options,
                        value);
            }

            /// <summary>
            /// The match ignores case but returns the spelling from the allowed list. For example,
            /// with allowed "Open" and "Paid", input "paid" yields "Paid", and "late" throws
            /// itgenmbd046 listing "Open, Paid".
            /// </summary>
            internal String? GetOptionalChoice(String name, params String[] allowed)
            {
                String? value = this.GetOptionalString(name);

                if (value is null)
                {
                    return null;
                }

                return allowed.FirstOrDefault(a => String.Equals(a, value, StringComparison.OrdinalIgnoreCase))
                    ?? throw this.CreateValidationError("itgenmbd046", "fenladex_mbd_pkg_choice_invalid_par3", "The parameter {0} accepts {1}, not '{2}'.", name, String.Join(", ", allowed), value);
            }

            /// <summary>
            /// First checks presence, so an absent value throws the required error and an unknown
            /// one throws the choice error raised by GetOptionalChoice.
            /// </summary>
            internal String GetRequiredChoice(String name, params String[] allowed)
            {
                this.GetRequiredString(name);

                return this.GetOptionalChoice(name, allowed)
                    ?? throw this.CreateValidationError("itgenmbd044", "fenladex_mbd_pkg_parameter_required_par2", "The parameter {0} of {1} is required.", name, "moneybird." + this.ResourceName);
            }

            /// <summary>
            /// Produces a date as yyyy-MM-dd text, or null when the argument is absent.
            /// </summary>
            internal String? GetOptionalDate(String name)
            {
                Object? value = this.GetRawArgument(name);

                // A DateTime argument skips parsing; its time of day is dropped. For example,
                // 2025-03-01 14:30 yields "2025-03-01".
                if (value is DateTime date)
                {
                    return date.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
                }

                String? valueText = this.GetOptionalString(name);

                if (valueText is null)
                {
                    return null;
                }

                // Text must match yyyy-MM-dd exactly, so "2025-3-1" or "01-03-2025" throws
                // itgenmbd047, and "2025-02-30" fails because the date does not exist.
                return DateTime.TryParseExact(valueText, "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime parsed)
                    ? parsed.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture)
                    : throw this.CreateValidationError("itgenmbd047", "fenladex_mbd_pkg_date_invalid_par2", "The parameter {0} accepts a date such as 2026-11-30, not '{1}'.", name, valueText);
            }

            /// <summary>
            /// Same pattern as GetRequiredChoice: presence is checked first, then the date is
            /// parsed and validated.
            /// </summary>
            internal String GetRequiredDate(String name)
            {
                this.GetRequiredString(name);

                return this.GetOptionalDate(name)
                    ?? throw this.CreateValidationError("itgenmbd044", "fenladex_mbd_pkg_parameter_required_par2", "The parameter {0} of {1} is required.", name, "moneybird." + this.ResourceName);
            }

            /// <summary>
            /// Produces an amount as invariant decimal text, so the decimal point is always "."
            /// whatever the current culture.
            /// </summary>
            internal String? GetOptionalAmount(String name)
            {
                Object? value = this.GetRawArgument(name);

                // Numeric arguments are widened to Decimal directly; every other type, strings
                // included, falls to null and goes through text parsing below.
                Decimal? number = value switch
                {
                    Decimal decimalValue => decimalValue,
                    Int32 intValue => (Decimal)intValue,
                    Int64 longValue => (Decimal)longValue,
                    Int16 shortValue => (Decimal)shortValue,
                    Double doubleValue => (Decimal)doubleValue,
                    Single singleValue => (Decimal)singleValue,
                    _ => null
                };

                // Only non-numeric arguments reach this branch; an absent or blank one leaves
                // number null and the method returns null.
                if (!number.HasValue)
                {
                    String? valueText = this.GetOptionalString(name);

                    if (valueText is not null)
                    {
                        // NumberStyles.Number allows a sign, a decimal point and thousands
                        // separators. For example, "1,234.50" parses to 1234.50, and "12,5" parses
                        // to 125 because the comma is read as a thousands separator.
                        if (!Decimal.TryParse(valueText, NumberStyles.Number, CultureInfo.InvariantCulture, out Decimal parsed))
                        {
                            throw this.CreateValidationError("itgenmbd048", "fenladex_mbd_pkg_amount_invalid_par2", "The parameter {0} accepts an amount such as 121.50, not '{1}'.", name, valueText);
                        }

                        number = parsed;
                    }
                }

                // Decimal keeps its scale in ToString, so input "121.50" gives "121.50" rather
                // than "121.5".
                return number?.ToString(CultureInfo.InvariantCulture);
            }

            /// <summary>
            /// Presence is checked first; invalid text then throws itgenmbd048 from
            /// GetOptionalAmount.
            /// </summary>
            internal String GetRequiredAmount(String name)
            {
                this.GetRequiredString(name);

                return this.GetOptionalAmount(name)
                    ?? throw this.CreateValidationError("itgenmbd044", "fenladex_mbd_pkg_parameter_required_par2", "The parameter {0} of {1} is required.", name, "moneybird." + this.ResourceName);
            }

            /// <summary>
            /// Splits comma-separated text into a JSON array of trimmed strings. For example, "a,
            /// b,,c" yields ["a","b","c"].
            /// </summary>
            internal JsonArray? GetOptionalJsonArray(String name)
            {
                String? text = this.GetOptionalString(name);

                if (text is null)
                {
                    return null;
                }

                JsonArray collected = new JsonArray();

                // Empty pieces left by doubled or trailing commas are dropped rather than sent as
                // empty strings.
                foreach (String piece in text.Split(',').Select(p => p.Trim()).Where(p => p.Length > 0))
                {
                    collected.Add(JsonValue.Create(piece));
                }

                // Text made only of commas, such as ",,", ends with no items and counts as absent,
                // so the required variant rejects it.
                return collected.Count == 0
                    ? null
                    : collected;
            }

            /// <summary>
            /// Unlike the other required getters it has no separate presence check; an empty result
            /// from GetOptionalJsonArray throws the required error directly.
            /// </summary>
            internal JsonArray GetRequiredJsonArray(String name)
            {
                return this.GetOptionalJsonArray(name)
                    ?? throw this.CreateValidationError("itgenmbd044", "fenladex_mbd_pkg_parameter_required_par2", "The parameter {0} of {1} is required.", name, "moneybird." + this.ResourceName);
            }

            /// <summary>
            /// Accepts invoice lines as JSON text and returns the parsed node unchanged.
            /// </summary>
            internal JsonNode GetJsonItems(String name)
            {
                JsonNode? node = JsonNodeHelpers.TryParseJson(this.GetRequiredString(name));

                // An array must be non-empty with only object items; an object must be non-empty
                // with only object values. For example, [{"description":"x"}] and
                // {"1":{"price":"5"}} pass, while [], [1] and {"a":1} fail.
                Boolean valid = node is JsonArray array
                    ? array.Count > 0
                        && array.All(item => item is JsonObject)
                    : node is JsonObject obj && obj.Count > 0 && obj.All(item => item.Value is JsonObject);

                // A null parse result, and any other shape such as a bare string or number, ends
                // in the same itgenmbd049 error.
                if (node is null || !valid)
                {
                    throw this.CreateValidationError("itgenmbd049", "fenladex_mbd_pkg_details_invalid_par1", "The parameter {0} accepts the invoice lines as a JSON array of objects with, for example, description, price and amount.", name);
                }

                return node;
            }

            /// <summary>
            /// <para lang="nl">
            /// Geeft het jaar van een financieel jaar als reeks cijfers, of stopt met een verklarende fout.
            /// </para>
            /// <para lang="en">
            /// Returns the year of a financial year as digits, or stops with an explanatory error.
            /// </para>
            /// </summary>
            /// <param name="name">
            /// <para lang="nl">De naam van de parameter.</para>
            /// <para lang="en">The name of the parameter.</para>
            /// </param>
            /// <returns>
            /// <para lang="nl">Jaar, bijvoorbeeld 2025.</para>
            /// <para lang="en">Year, for example 2025.</para>
            /// </returns>
            internal String GetYear(String name)
            {
                // Value is already trimmed, so surrounding spaces do not affect the length check.
                String value = this.GetRequiredString(name);

                // NumberStyles.None rejects signs and inner whitespace, and the length test needs
                // exactly four characters. "2025" passes, "+202" and "20255" fail, and "1899"
                // fails the lower bound.
                if (value.Length != 4
                    || !Int32.TryParse(value, NumberStyles.None, CultureInfo.InvariantCulture, out Int32 parsed)
                    || parsed < 1900)
                {
                    throw this.CreateValidationError("itgenmbd050", "fenladex_mbd_pkg_year_invalid_par2", "The parameter {0} accepts a year such as 2025, not '{1}'.", name, value);
                }

                return value;
            }

            /// <summary>
            /// Returned rather than thrown, so the caller decides where to throw it; taken names
            /// the case the parameter does not fit.
            /// </summary>
            internal ValidationException CreateNotApplicableError(String name, String taken)
            {
                return this.CreateValidationError("itgenmbd051", "fenladex_mbd_pkg_parameter_not_applicable_par3", "The parameter {0} of {1} does not apply to {2}; leave it empty.", name, "moneybird." + this.ResourceName, taken);
            }
        }

        /// <summary>
        /// Describes one file Moneybird generates for a record: Key, Label, whether it is Required,
        /// and a predicate deciding per record object whether it exists.
        /// </summary>
        private sealed class AttachmentVariant
        {
            public AttachmentVariant(
                String key,
                String label,
                Boolean required,
                Func<JsonObject, Boolean>? applies = null)
            {
                this.Key = key;
                this.Label = label;
                this.Required = required;
                // Without a predicate the variant applies to every record.
                this.AppliesTo = applies ?? (item => true);
            }

            public Func<JsonObject, Boolean> AppliesTo { get; }

            public String Key { get; }

            public String Label { get; }

            public Boolean Required { get; }
        }

        /// <summary>
        /// Describes one kind of record folder: its table, path, endpoints, whether it is nested
        /// under a parent endpoint, whether it is a singleton, and which generated files its
        /// records carry.
        /// </summary>
        private sealed class DocumentKind
        {
            public DocumentKind(
                String kind,
                String name,
                String path,
                String label,
                Boolean isNested,
                String endpoint,
                String parentEndpoint,
                Boolean isSingleton,
                String title,
                params AttachmentVariant[] generated)
            {
                this.Kind = kind;
                this.TableName = name;
                this.Path = path;
                this.Label = label;
                this.IsNested = isNested;
                this.Endpoint = endpoint;
                this.ParentEndpoint = parentEndpoint;
                this.IsSingleton = isSingleton;
                this.Title = title;
                this.GeneratedFields = generated; }
            public String Kind { get; }

            public String TableName { get; }

            public String Path { get; }

            public String Label { get; }

            public Boolean IsNested { get; }

            public String Endpoint { get; }

            public String ParentEndpoint { get; }

            public Boolean IsSingleton { get; }

            public String Title { get; }

            public AttachmentVariant[] GeneratedFields { get; } }

        /// <summary>
        /// Tag of an attachment or generated file: the record it belongs to and, for a generated
        /// file, the path suffix appended to the record path; a null Suffix marks a real
        /// attachment.
        /// </summary>
        private sealed class AttachmentRef
        {
            public AttachmentRef(String recordId, String? suffix)
            {
                RecordId = recordId;
                Suffix = suffix;
            }

            public String RecordId { get; }

            public String? Suffix { get; }
        }

        /// <summary>
        /// Tag of a downloaded report file, carrying the export id that DownloadExport uses.
        /// </summary>
        private sealed class ExportRef
        {
            public ExportRef(String exportId)
            {
                this.ExportId = exportId; }
            public String ExportId { get; } }

        /// <summary>
        /// Mutable wrapper around a set of export ids, so the set can be replaced through the
        /// holder.
        /// </summary>
        private sealed class ExportFolderState
        {
            private HashSet<String> ids;
            public ExportFolderState(HashSet<String> cached) { this.Ids = cached; } public HashSet<String> Ids {
                get { return ids; }
                set { ids = value; }
            }
        }

        /// <summary>
        /// Mutable wrapper around a map of names to optional longs, so the map can be replaced
        /// through the holder.
        /// </summary>
        private sealed class LongValueMap
        {
            private Dictionary<String, Int64?> values;
            public LongValueMap(Dictionary<String, Int64?> cached) { this.Values = cached; } public Dictionary<String, Int64?> Values {
                get { return values; }
                set { values = value; }
            }
        }

        /// <summary>
        /// Files in the administrations: the attachments of a record (invoice and other administration items) and
        /// the downloaded reports, both in their own folders.
        /// </summary>
        private sealed partial class DocumentFileTreeSource : FileTreeSource
        {
            /// <summary>
            /// Item kinds form the folder hierarchy: root, Administration, Kind, Year, Record, then
            /// Attachment or Generated files, with Exports and Export beside the kinds.
            /// </summary>
            private const String AdministrationKind = "Administration";

            private const String KindGroupKind = "Kind";

            private const String YearKind = "Year";

            private const String RecordKind = "Record";

            private const String AttachmentKind = "Attachment";

            private const String GeneratedKind = "Generated";

            private const String ExportsFolder = "Exports";

            private const String ExportKind = "Export";

            private const String ExportsRootFolder = "Exports";

            private const String DownloadsSettingName = "Settings.Downloads";

            private const String BaseAddress = "https://moneybird.com";

            private const Int32 PageSize2 = 80;

            private const Int32 CacheDays = 7;

            /// <summary>
            /// Owning provider, used for HTTP requests, cache settings and translation.
            /// </summary>
            private readonly MoneybirdProvider provider;

            public DocumentFileTreeSource(MoneybirdProvider provider) : base(provider, "Moneybird")
            {
                this.provider = provider;
            }

            /// <summary>
            /// False because the tree accepts new files and deletions in record folders and new
            /// files in Typeless Documents years.
            /// </summary>
            public override Boolean IsReadOnly
            {
                get
                {
                    return false;
                }
            }

            public override String ChangeableDescription
            {
                get
                {
                    return "files can be added to and deleted from the folder of a record, and a new file in a year of Typeless Documents creates a typeless document; the folders and the files Moneybird generates are fixed.";
                }
            }

            /// <summary>
            /// Returns the children of a folder by dispatching on its Kind; a null folder means the
            /// root.
            /// </summary>
            public override IEnumerable<FileTreeItem> ListChildren(
                GlobalState gs,
                ExecutionOptions eo,
                FileTreeNode folder)
            {
                switch (folder?.Kind)
                {
                    case null:
                        
                        // The root lists one folder per partition, named by its description or,
                        // when missing, its code, sorted case-insensitively in the current
                        // culture; Id and Partition both hold the code.
                        return this.GetPartitions(gs, eo)
                            .OrderBy(item => item.Description ?? item.Code, StringComparer.CurrentCultureIgnoreCase)
                            .Select(
                                item => new FileTreeItem(item.Description ?? item.Code, true, AdministrationKind)
                                    {
                                        Id = item.Code,
                                        Partition = item.Code
                                    }
                                    .Set("Draritix.Drive.AdministrationName", item.Description))
                            .ToList();

                    // The fixed administrations folders: the kinds of record of Moneybird and the downloaded reports.

                    case AdministrationKind:

                        // Inside an administration the folders are fixed: one per DocumentKinds
                        // entry, then the exports folder last.
                        return DocumentKinds.Select(
                                item => new FileTreeItem(item.Kind, true, KindGroupKind)
                                    {
                                        Id = item.Kind
                                    })
                            .Append(
                                new FileTreeItem(ExportsRootFolder, true, ExportsFolder)
                                {
                                    Id = ExportsFolder
                                })
                            .ToList();

                    case ExportsFolder:

                        // The folder is non-null here because the null case was handled above.
                        return this.ListExports(gs, eo, folder!);

                    case KindGroupKind:

                        // Kind folders are split into years; years do not need the state or
                        // options.
                        return this.EnumerateYears(folder!);

                    case YearKind:

                        return this.ListRecords(gs, eo, folder!);

                    case RecordKind:

                        return this.ListAttachments(gs, eo, folder!);

                    default:
                        // Attachments, generated files, exports and unknown kinds have no
                        // children.
                        return Array.Empty<FileTreeItem>();
                }
            }

            /// <summary>
            /// Returns the content of a downloaded export, or of an attachment or a generated file of a record.
            /// </summary>
            /// <param name="gs"><see cref="GlobalState"/>.</param>
            /// <param name="eo"><see cref="ExecutionOptions"/>.</param>
            /// <param name="file">The file.</param>
            public override Byte[]? ReadContent(
                GlobalState gs,
                ExecutionOptions eo,
                FileTreeNode file)
            {
                // A report already downloaded.

                if (file.Item.Tag is ExportRef export && file.Partition is not null)
                {
                    // Exports are checked first because their tag is an ExportRef, not an
                    // AttachmentRef.
                    return this.DownloadExport(gs, eo, file.Partition, export);
                }

                // Any other file without an AttachmentRef tag or a partition has no content to
                // read and yields null.
                if (file.Item.Tag is not AttachmentRef attachment || file.Partition is null)
                {
                    return null;
                }

                // Resolves the record kind from the node's position in the tree, then its table
                // descriptor and object definition for the request.
                DocumentKind record = this.FindDocumentKind(gs, eo, file);

                (TableDescriptor descriptor, ObjectDefinition objectDefinition) = this.ResolveDocumentKindObject(gs, eo, record);

                // Without a suffix the attachment itself is downloaded; with one, the generated file of the record.

                String recordPath = BuildRecordPath(file.Partition, descriptor, attachment.RecordId);

                Boolean isAttachment = attachment.Suffix is null;

                // For example, with record path P and attachment id "7", an attachment is read
                // from P/attachments/7/download, and a generated file with suffix S is read from
                // P/S.
                String path = isAttachment
                    ? recordPath + "/attachments/" + Uri.EscapeDataString(file.Id ?? String.Empty) + "/download"
                    : recordPath + "/" + attachment.Suffix;

                // Attachments use the provider's normal cache settings, while generated files are
                // always fetched with caching disabled.
                CacheSettings cacheSettings = isAttachment ? this.provider.GetCacheSettings(gs, eo) : this.provider.GetDisabledCacheSettings(gs, eo);

                // The label passed to the request is the table name plus "-attachment" or "-" and
                // the suffix, so each file type is logged and cached under its own name.
                return HttpWorker.GetBytesInternal(
                    gs,
                    eo,
                    null,
                    this.provider,
                    path,
                    "*/*",
                    objectDefinition,
                    null,
                    file.Partition,
                    cacheSettings,
                    descriptor.TableName + (isAttachment ? "-attachment" : "-" + attachment.Suffix),
                    true,
                    true,
                    false,
                    null,
                    true,
                    null,
                    out ExecutionStatistics _);
            }

            /// <summary>
            /// Adds a file to the administrations: a new file in the folder of a record becomes an attachment of that
            /// record; an overwrite by a file with another name removes the previous attachment.
            /// </summary>
            /// <param name="gs"><see cref="GlobalState"/>.</param>
            /// <param name="eo"><see cref="ExecutionOptions"/>.</param>
            /// <param name="parent">The folder the file is added to.</param>
            /// <param name="name">The name the file takes.</param>
            /// <param name="existing">The file already there, if any.</param>
            /// <param name="content">The content of the file.</param>
            /// <param name="path">The path of the file.</param>
            public override FileTreeItem WriteFile(
                GlobalState gs,
                ExecutionOptions eo,
                FileTreeNode? parent,
                String name,
                FileTreeNode? existing,
                Byte[] content,
                String path)
            {
                // Generated files and exports cannot be replaced; this is checked before anything
                // is sent.
                if (existing is not null && (existing.Kind == GeneratedKind || existing.Kind == ExportKind))
                {
                    throw CreateGeneratedFileError(gs, eo, path);
                }

                // Empty content is refused for every target, including typeless documents.
                if (content.Length == 0)
                {
                    throw new ValidationException(gs, eo, "itgenmbd035", StringifyFormat.FormatSafe(Translate(gs, eo, "fenladex_mbd_drive_empty_file_par1", "'{0}' cannot be stored: Moneybird does not accept an empty file."), path));
                }

                // A year folder of a singleton kind turns the file into a new typeless document
                // instead of an attachment.
                if (parent is not null && parent.Kind == YearKind && this.FindDocumentKind(gs, eo, parent).IsSingleton)
                {
                    return this.CreateTypelessDocument(gs, eo, parent, name, content, path);
                }

                // Everywhere else a new file needs a record folder that has both a record id and a
                // partition.
                if (parent is null || parent.Kind != RecordKind || parent.Id is null || parent.Partition is null)
                {
                    throw new ValidationException(gs, eo, "itgenmbd031", StringifyFormat.FormatSafe(Translate(gs, eo, "fenladex_mbd_drive_new_file_refused_par1", "'{0}' cannot be stored: a new file is taken in the folder of a record, where it becomes an attachment, and in a year of Typeless Documents, where it becomes a typeless document. Move the file into the folder of the record it belongs to."), path));
                }

                DocumentKind kind = this.FindDocumentKind(gs, eo, parent);

                (TableDescriptor descriptor, ObjectDefinition objectDefinition) = this.ResolveDocumentKindObject(gs, eo, kind);

                // Uploads the content as an attachment of the record and returns both the new tree
                // item and the updated record JSON.
                FileTreeItem stored = this.UploadAttachment(
                    gs,
                    eo,
                    parent.Partition,
                    kind,
                    descriptor,
                    objectDefinition,
                    parent.Id,
                    parent.Item.Tag as JsonObject,
                    name,
                    content,
                    path,
                    out JsonObject storedRecord);

                // The updated record replaces the folder's tag, so later listing and Delete see
                // the new attachments array without another fetch.
                parent.Item.Tag = storedRecord;

                // An overwrite by a file with another name adds that file and removes the previous one.

                if (existing is not null && existing.Kind == AttachmentKind && !String.Equals(existing.Id, stored.Id, StringComparison.Ordinal))
                {
                    this.Delete(gs, eo, existing);
                }

                // Drops cached responses so the next listing shows the new attachment.
                this.ForgetCachedResponses(gs, eo);

                return stored;
            }

            /// <summary>
            /// Removes an attachment from the record it belongs to; the other files and the folders are fixed.
            /// </summary>
            /// <param name="gs"><see cref="GlobalState"/>.</param>
            /// <param name="eo"><see cref="ExecutionOptions"/>.</param>
            /// <param name="node">The attachment.</param>
            public override void Delete(
                GlobalState gs,
                ExecutionOptions eo,
                FileTreeNode node)
            {
                // Only real attachments can be removed; generated files and exports get the
                // generated-file error, and any folder gets the fixed-folder error.
                if (node.Kind != AttachmentKind)
                {
                    if (node.Kind == GeneratedKind || node.Kind == ExportKind)
                    {
                        throw CreateGeneratedFileError(gs, eo, node.Path);
                    }

                    throw CreateFolderFixedError(gs, eo, node.Path);
                }

                // An attachment node must carry its record reference, partition and id to build
                // the delete path.
                if (node.Item.Tag is not AttachmentRef attachment || node.Partition is null || node.Id is null)
                {
                    throw new DraritixSystemException(gs, eo, "itgenmbd036", "The file '" + node.Path + "' names no record of Moneybird.");
                }

                DocumentKind kind = this.FindDocumentKind(gs, eo, node);

                (TableDescriptor descriptor, ObjectDefinition objectDefinition) = this.ResolveDocumentKindObject(gs, eo, kind);

                // For example, with record path P and id "7", the request goes to DELETE
                // P/attachments/7.json.
                String path = BuildRecordPath(node.Partition, descriptor, attachment.RecordId) + "/attachments/" + Uri.EscapeDataString(node.Id) + ".json";

                // Sent with caching disabled so the delete always reaches the server.
                this.provider.SendJsonRequest(
                    gs,
                    eo,
                    null,
                    "DELETE",
                    path,
                    null,
                    true,
                    false,
                    this.provider.GetDisabledCacheSettings(gs, eo),
                    objectDefinition,
                    null,
                    null,
                    node.Partition,
                    descriptor.TableName + "-attachment-delete");

                DraritixTrace.WriteLine(gs, eo, $"Deleted attachment '{node.Id}' of {descriptor.TableName} '{attachment.RecordId}' in administration '{node.Partition}'.", "itgenmbd037");

                // Prunes the deleted attachment from the parent record's cached JSON, keeping the
                // record tag in step with the server.
                if (node.Parent is not null && node.Parent.Kind == RecordKind && node.Parent.Item.Tag is JsonObject storedRecord && storedRecord["attachments"] is JsonArray remaining)
                {
                    // Iterates over a copy because removing items from the live JsonArray while
                    // enumerating it would throw; every entry with a matching id is removed.
                    foreach (JsonNode? x in remaining.ToList())
                    {
                        if (String.Equals(JsonNodeHelpers.GetPropertyText(x, "id"), node.Id, StringComparison.Ordinal))
                        {
                            remaining.Remove(x);
                        }
                    }
                }

                // Forgets cached responses so the next listing no longer shows the removed file;
                // when WriteFile calls Delete for an overwrite, this runs again after the upload.
                this.ForgetCachedResponses(gs, eo);
            }
        }
    }
}
