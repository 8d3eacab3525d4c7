using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text.Json.Nodes;
using Discretion;
using Draritix.Basics;
using Draritix.Data.Providers.FileManagement;

namespace Draritix.Data.Providers.NmbrsRest;

/// <summary>
/// Data provider for the Nmbrs REST API.
/// </summary>
public partial class NmbrsRestProvider : OData.JsonProviderFromHttpWithOAuthBase, IFileManagementProvider
{
    #region Function implementations

    /// <summary>
    /// Returns the subscription key of the Nmbrs data provider.
    /// </summary>
    /// <param name="owner">Owner.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="sqlExecutionStep">Sql execution step.</param>
    /// <returns>Subscription key, null when not set.</returns>
    private String? GetApiToken(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep? sqlExecutionStep)
    {
        return SubscriptionKey;
    }

    /// <summary>
    /// Sets the subscription key of the Nmbrs data provider.
    /// </summary>
    /// <param name="owner">Owner.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="sqlExecutionStep">Sql execution step.</param>
    /// <param name="value">Subscription key, null when blank.</param>
    private void SetApiToken(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep? sqlExecutionStep,
        String? value)
    {
        // Null or whitespace clears the key; otherwise it is stored trimmed, so " abc " becomes
        // "abc".
        SubscriptionKey = String.IsNullOrWhiteSpace(value) ? null : value.Trim();
    }

    /// <summary>
    /// Returns the maximum number of parallel requests for NmbrsRest.
    /// </summary>
    /// <param name="owner">Owner.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="sqlExecutionStep">Sql execution step.</param>
    /// <returns>Maximum number of parallel requests.</returns>
    private int GetMaxParallelRequests(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep? sqlExecutionStep)
    {
        return documentWaitMaxSeconds;
    }

    /// <summary>
    /// Sets the maximum number of parallel requests for NmbrsRest, at least 1.
    /// </summary>
    /// <param name="owner">Owner.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="sqlExecutionStep">Sql execution step.</param>
    /// <param name="value">Maximum number of parallel requests.</param>
    private void SetMaxParallelRequests(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep? sqlExecutionStep,
        int value)
    {
        // Values below 1 are raised to 1; for example, 0 or -5 both store 1.
        documentWaitMaxSeconds = Math.Max(1, value);
    }

    #endregion Function implementations

    #region Value parsing helpers

    /// <summary>
    /// The string value of the column.
    /// </summary>
    /// <param name="column">Column name.</param>
    /// <param name="context">Parse context.</param>
    /// <returns>String value, <c>null</c> when absent.</returns>
    private static string? GetValueAsString(String column, ref CachedRequest context)
    {
        // An absent column gives null; a present column is converted with the owner's conversion
        // settings.
        if (!context.values.TryGetValue(column, out Object? value))
        {
            return null;
        }

        return DataBasicUtility.ConvertToString(context.owner, context.executionOptions, value);
    }

    /// <summary>
    /// A validation error for a value that can not be sent to Nmbrs in the expected form.
    /// </summary>
    /// <param name="expected">What is expected.</param>
    /// <param name="context">Parse context.</param>
    /// <returns>The validation error.</returns>
    private static ValidationException CreateInvalidValueException(String expected, ref ParameterConversionContext context)
    {
        // The offending text is cut to 128 characters with an ellipsis to keep the message
        // readable.
        return new ValidationException(
            context.owner,
            context.executionOptions,
            "itgennrs038",
            StringifyFormat.FormatSafe(
                GetTranslation(context.owner,
                    context.executionOptions,
                    "fenladex_nrs_write_value_invalid_par3"
                    , "The value '{0}' of {1} can not be sent to Nmbrs as {2}. Correct the value."),
                context.text.CutOutWithEllipsis(128),
                context.parameter.Name,
                expected));
    }

    #endregion Value parsing helpers

    /// <summary>
    /// File tree of the Nmbrs documents per company.
    /// </summary>
    private sealed partial class NmbrsFileTreeSource : FileTreeSource
    {
        #region Constants

        /// <summary>
        /// The kinds of the Nmbrs folders and files interpreted by the file management interface.
        /// </summary>
        private const String CompanyKind = "Company"
            , PayslipsKind = "Payslips"
            , PayslipYearKind = "PayslipYear"
            , PayslipRunKind = "PayslipRun"
            , PayslipKind = "Payslip"
            , JournalsKind = "Journals"
            , JournalYearKind = "JournalYear"
            , JournalRunKind = "JournalRun"
            , JournalKind = "Journal"
            , AnnualStatementsKind = "AnnualStatements"
            , AnnualStatementYearKind = "AnnualStatementYear"
            , AnnualStatementKind = "AnnualStatement"
            , WageTaxReturnsKind = "WageTaxReturns"
            , WageTaxReturnYearKind = "WageTaxReturnYear"
            , WageTaxReturnKind = "WageTaxReturn";

        /// <summary>
        /// The number of years listed per documents folder.
        /// </summary>
        private const int HistoryYears = 7;

        #endregion Constants

        #region Properties

        /// <summary>
        /// The Nmbrs provider this file source belongs to.
        /// </summary>
        private readonly NmbrsRestProvider provider;

        /// <summary>
        /// The employee names per employee identifier, per company.
        /// </summary>
        private readonly Dictionary<String, Dictionary<String, String>> employeeNameCache = new Dictionary<String, Dictionary<String, String>>(StringComparer.Ordinal);

        /// <summary>
        /// Whether the payslips of a run are delivered as zip files, per run.
        /// </summary>
        private readonly Dictionary<String, Boolean> payslipAvailabilityCache = new Dictionary<String, Boolean>(StringComparer.Ordinal);

        #endregion Properties

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="owner">Owner.</param>
        public NmbrsFileTreeSource(
            NmbrsRestProvider owner)
            : base(owner, "Nmbrs")
        {
            // Kept as the concrete provider type for its company list, paging and document
            // download calls.
            provider = owner;
        }

        /// <inheritdoc />
        public override TimeSpan ChangeInterval => TimeSpan.FromHours(1);

        /// <inheritdoc />
        public override Boolean IsPolled(FileTreeNode? folder, IReadOnlyList<FileManagementEntry> entries)
        {
            // Only the year folders can still receive new documents.
            return folder?.Kind is PayslipYearKind or JournalYearKind or WageTaxReturnYearKind;
        }

        /// <inheritdoc />
        public override Int32 MaximumConcurrentReads => 4;

        /// <inheritdoc />
        public override IEnumerable<FileTreeItem> ListChildren(
            GlobalState owner,
            ExecutionOptions executionOptions,
            FileTreeNode? folder)
        {
            switch (folder?.Kind)
            {
                case null:
                    // Companies without a companyId are skipped. The rest are ordered by Id and
                    // then by name, ignoring case under the current culture. Partition carries the
                    // company id to every descendant, which QueryCompanyList and ReadDocumentBytes
                    // use to address the company.
                    return provider.Companies
                        .Select(c => (
                            Id: c.Item2,
                            CompanyId: JsonDateHelpers.GetPropertyText(c.Item3, "companyId"),
                            Name: JsonDateHelpers.GetPropertyText(c.Item3, "name"),
                            Number: JsonDateHelpers.GetPropertyText(c.Item3, "number")))
                        .Where(c => c.CompanyId is not null)
                        .OrderBy(c => c.Id, StringComparer.CurrentCultureIgnoreCase)
                        .ThenBy(c => c.Name, StringComparer.CurrentCultureIgnoreCase)
                        .Select(c => new FileTreeItem(c.Id + " - " + c.Name, true, CompanyKind)
                            {
                                Id = c.CompanyId,
                                Partition = c.CompanyId,

                                Tag = c.Name
                            }.
                            Set("Draritix.Drive.AdministrationName", c.Name).
                            Set("Draritix.Drive.AdministrationCode", c.Number))
                        .ToList();
                case CompanyKind:
                    return
                    [
                        new FileTreeItem("Payslips", true, PayslipsKind),
                        new FileTreeItem("Annual statements", true, AnnualStatementsKind),
                        new FileTreeItem(JournalsKind, true, JournalsKind),
                        new FileTreeItem("Wage tax returns", true, WageTaxReturnsKind)
                    ];
                case PayslipsKind:
                    return ListYearItems(owner, executionOptions, folder, PayslipYearKind, true);
                case JournalsKind:
                    return ListYearItems(owner, executionOptions, folder, JournalYearKind, true);
                case WageTaxReturnsKind:
                    return ListYearItems(owner, executionOptions, folder, WageTaxReturnYearKind, true);
                case AnnualStatementsKind:
                    return ListYearItems(owner, executionOptions, folder, AnnualStatementYearKind, false);
                case PayslipYearKind:
                    return ListPayrollRunItems(owner, executionOptions, folder, PayslipRunKind);
                case JournalYearKind:
                    return ListPayrollRunItems(owner, executionOptions, folder, JournalRunKind);
                case PayslipRunKind:
                    return ListPayslipItems(owner, executionOptions, folder);
                case JournalRunKind:
                    // One journal file per entry of ReportDocuments in every run. Item1 becomes
                    // the id, which is sent as "variant" when the content is read.
                    return ReportDocuments
                        .Select(j => ApplyRunDates(
                            SetDocumentProperties(
                                folder,
                                new FileTreeItem(j.Item2, false, JournalKind)
                                {
                                    Id = j.Item1
                                },
                                JournalKind,
                                null),
                            GetRunObject(folder)))
                        .ToList();
                case AnnualStatementYearKind:
                    return ListAnnualStatementItems(owner, executionOptions, folder);
                case WageTaxReturnYearKind:
                    return ListWageTaxReturnItems(owner, executionOptions, folder);
                default:
                    return [];
            }
        }

        /// <inheritdoc />
        public override byte[]? ReadContent(GlobalState owner, ExecutionOptions executionOptions, FileTreeNode file)
        {
            switch (file.Kind)
            {
                case PayslipKind:
                    byte[]? content = ReadDocumentBytes(
                        owner,
                        executionOptions,
                        file,
                        "PayslipByEmployeeRun",
                        (EmployeeIdParameterName, file.Id),
                        ("payroll_run_id", file.Parent?.Id),
                        ("year", GetYearId(file)));

                    // A payslip listed as zip file is delivered as zip file, also when Nmbrs returns a single document.
                    if (content == null || !file.Name.EndsWith(".zip", StringComparison.OrdinalIgnoreCase) || NmbrsRestProvider.IsZipContent(content))
                    {
                        // Returned unchanged when the download is null, the listed name is not a
                        // .zip, or the content already is a zip archive.
                        return content;
                    }

                    // Reached only for a file listed with a .zip name whose content is not already
                    // a zip archive. The single document becomes the one entry, named like the
                    // file with a .pdf extension. For example, "12 A B.zip" gives the entry "12 A
                    // B.pdf", so the download still matches the name shown in the listing.
                    return WrapInZipArchive(content, Path.ChangeExtension(file.Name, ".pdf"));
                case AnnualStatementKind:
                    return ReadDocumentBytes(
                        owner,
                        executionOptions,
                        file,
                        "AnnualStatementByEmployeeYear",
                        (EmployeeIdParameterName, file.Id),
                        ("year", GetYearId(file)));
                case JournalKind:
                    return ReadDocumentBytes(
                        owner,
                        executionOptions,
                        file,
                        "PayrollRunJournalsByRun",
                        ("payroll_run_id", file.Parent?.Id),
                        ("year", GetYearId(file)),
                        ("variant", file.Id));
                case WageTaxReturnKind:
                    return ReadDocumentBytes(
                        owner,
                        executionOptions,
                        file,
                        "WageTaxXmlByWageTax",
                        ("wage_tax_id", file.Id));
                default:
                    return null;
            }
        }

        /// <summary>
        /// The year directories, starting at the current year of the company's period.
        /// </summary>
        /// <param name="owner">Owner.</param>
        /// <param name="executionOptions">Execution options.</param>
        /// <param name="folder">Parent directory.</param>
        /// <param name="kind">Kind of the year directories.</param>
        /// <param name="includesCurrent">Whether the current year is included.</param>
        /// <returns>The year directories.</returns>
        private IEnumerable<FileTreeItem> ListYearItems(
            GlobalState owner,
            ExecutionOptions executionOptions,
            FileTreeNode folder,
            String kind,
            Boolean includesCurrent)
        {
            // Only the first object of the period list is used; an empty list or a missing
            // "period" property leaves the period null.
            JsonNode? period = QueryCompanyList(owner, executionOptions, folder, "period", null)
                .FirstOrDefault()?["period"];

            // Falls back to the current UTC year when the company has no period year.
            Int64 currentYear = JsonDateHelpers.GetPropertyLong(period, "year") ?? DateTime.UtcNow.Year;
            // HistoryYears folders counting down. With a current year Y, includesCurrent gives Y
            // down to Y-6; without it, Y-1 down to Y-7.
            return Enumerable.Range(0, HistoryYears)
                .Select(s => (int)currentYear - s - (includesCurrent ? 0 : 1))
                .Select(year => year.ToString(CultureInfo.InvariantCulture))
                .Select(value => new FileTreeItem(value, true, kind) { Id = value })
                .ToList();
        }

        /// <summary>
        /// The payroll runs of a year.
        /// </summary>
        /// <param name="owner">Owner.</param>
        /// <param name="executionOptions">Execution options.</param>
        /// <param name="folder">The year folder.</param>
        /// <returns>The runs.</returns>
        private List<JsonObject> GetPayrollRuns(
            GlobalState owner,
            ExecutionOptions executionOptions,
            FileTreeNode folder)
        {
            return QueryCompanyList(owner, executionOptions, folder, "runs", "year=" + folder.Id);
        }

        /// <summary>
        /// The run directories of a year, ordered by run number.
        /// </summary>
        /// <param name="owner">Owner.</param>
        /// <param name="executionOptions">Execution options.</param>
        /// <param name="folder">The year folder.</param>
        /// <param name="kind">Kind of the run directories.</param>
        /// <returns>The run directories.</returns>
        private IEnumerable<FileTreeItem> ListPayrollRunItems(
            GlobalState owner,
            ExecutionOptions executionOptions,
            FileTreeNode folder,
            String kind)
        {
            // Runs without a number sort first, since null is the lowest value for a nullable
            // long. The run object is kept as Tag so the run and payslip levels can read its dates
            // and periods.
            return GetPayrollRuns(owner, executionOptions, folder)
                .OrderBy(x => JsonDateHelpers.GetPropertyLong(x, "number"))
                .Select(x => ApplyRunDates(new FileTreeItem(JsonDateHelpers.GetPropertyText(x, "number") + " " + JsonDateHelpers.GetPropertyText(x, "description"), true, kind)
                {
                    Id = JsonDateHelpers.GetPropertyText(x, "payrollRunId"),
                    Tag = x
                }, x))
                .ToList();
        }

        /// <summary>
        /// The payslip files of the employees of a run, as zip files when the run delivers those,
        /// otherwise as pdf files.
        /// </summary>
        private IEnumerable<FileTreeItem> ListPayslipItems(
            GlobalState owner,
            ExecutionOptions executionOptions,
            FileTreeNode folder)
        {
            // The run object was stored in the folder's Tag when the run folders were listed; it
            // is null when absent.
            JsonObject? run = GetRunObject(folder);
            List<String> employeeIds = GetEmployeeIds(owner, executionOptions, folder, folder.Id, GetYearId(folder));

            // Whether the run delivers zip files is determined from the payslip of the first employee.
            String extension = employeeIds.Count > 0 && HasPayslipDocument(owner, executionOptions, folder, run, employeeIds[0])
                ? ".zip"
                : ".pdf";

            return CreateDocumentItems(owner, executionOptions, folder, employeeIds, extension, PayslipKind, PayslipKind)
                .Select(x => ApplyRunDates(x, run))
                .ToList();
        }

        /// <summary>
        /// Whether the payslips of the run of 'folder' are delivered as zip files, determined from
        /// the payslip of a single employee and remembered per run.
        /// </summary>
        private bool HasPayslipDocument(
            GlobalState owner,
            ExecutionOptions executionOptions,
            FileTreeNode folder,
            JsonObject? run,
            String employeeId)
        {
            Int64? periodStart = JsonDateHelpers.GetPropertyLong(run, "periodStart");
            Int64? periodEnd = JsonDateHelpers.GetPropertyLong(run, "periodEnd");

            // When the run's start and end periods are equal, including when both are absent, or
            // the run folder has no id, pdf is assumed. Nothing is downloaded and nothing is
            // cached.
            if (periodStart == periodEnd || folder.Id is null)
            {
                return false;
            }

            // One download per run: the first answer for a run id is kept and reused for every
            // later listing of that run.
            if (!payslipAvailabilityCache.TryGetValue(folder.Id, out Boolean zipped))
            {
                byte[]? content = ReadDocumentBytes(
                    owner,
                    executionOptions,
                    folder,
                    "PayslipByEmployeeRun",
                    (EmployeeIdParameterName, employeeId),
                    ("payroll_run_id", folder.Id),
                    ("year", GetYearId(folder)));

                // A failed or empty download counts as not zipped, and that false is cached like
                // any other answer.
                zipped = content is not null && NmbrsRestProvider.IsZipContent(content);
                payslipAvailabilityCache[folder.Id] = zipped;
            }

            return zipped;
        }

        /// <summary>
        /// The annual statement files of the employees of all runs of a year.
        /// </summary>
        /// <param name="owner">Owner.</param>
        /// <param name="executionOptions">Execution options.</param>
        /// <param name="folder">The year folder.</param>
        /// <returns>The annual statement files.</returns>
        private IEnumerable<FileTreeItem> ListAnnualStatementItems(
            GlobalState owner,
            ExecutionOptions executionOptions,
            FileTreeNode folder)
        {
            // Employees of all runs of the year, duplicates removed by ordinal comparison, in
            // first-seen order. The year folder's id is the year sent with each run.
            List<String> employeeIds = GetPayrollRuns(owner, executionOptions, folder)
                .SelectMany(run => GetEmployeeIds(owner, executionOptions, folder, JsonDateHelpers.GetPropertyText(run, "payrollRunId"), folder.Id))
                .Distinct(StringComparer.Ordinal)
                .ToList();

            // Annual statements are always listed as pdf files, without probing.
            return CreateDocumentItems(owner, executionOptions, folder, employeeIds, ".pdf", AnnualStatementKind, "Annual statement");
        }

        /// <summary>
        /// The wage tax return files of a year, ordered by serial number.
        /// </summary>
        /// <param name="owner">Owner.</param>
        /// <param name="executionOptions">Execution options.</param>
        /// <param name="folder">The year folder.</param>
        /// <returns>The wage tax return files.</returns>
        private IEnumerable<FileTreeItem> ListWageTaxReturnItems(
            GlobalState owner,
            ExecutionOptions executionOptions,
            FileTreeNode folder)
        {
            // Ordered by serial number, with entries lacking one first. The status serves both as
            // version and as content status.
            return QueryCompanyList(owner, executionOptions, folder, "wagetaxes", "year=" + folder.Id)
                .OrderBy(x => JsonDateHelpers.GetPropertyLong(x, "serialNumber"))
                .Select(x => SetDocumentProperties(
                        folder,
                        new FileTreeItem(JsonDateHelpers.GetPropertyText(x, "serialNumber") + " period " + JsonDateHelpers.GetPropertyText(x, "period") + ".xml", false, WageTaxReturnKind)
                        {
                            Id = JsonDateHelpers.GetPropertyText(x, "wageTaxId"),
                            Version = JsonDateHelpers.GetPropertyText(x, "status")
                        },
                        "Wage tax return",
                        null).
                    Set("System.ContentStatus", JsonDateHelpers.GetPropertyText(x, "status")).
                    Set("Draritix.Drive.Code", JsonDateHelpers.GetPropertyText(x, "paymentReference")))
                .ToList();
        }

        /// <summary>
        /// The identifiers of the employees of a run.
        /// </summary>
        /// <param name="owner">Owner.</param>
        /// <param name="executionOptions">Execution options.</param>
        /// <param name="folder">Folder of the company.</param>
        /// <param name="runId">Identifier of the run.</param>
        /// <param name="year">Year of the run.</param>
        /// <returns>The employee identifiers.</returns>
        private List<String> GetEmployeeIds(
            GlobalState owner,
            ExecutionOptions executionOptions,
            FileTreeNode folder,
            String? runId,
            String? year)
        {
            // The run id is a path segment, so it is escaped. Objects without an employeeId are
            // dropped by OfType.
            return QueryCompanyList(owner, executionOptions, folder, "runs/" + Uri.EscapeDataString(runId ?? string.Empty) + "/employees", "year=" + year)
                .Select(x => JsonDateHelpers.GetPropertyText(x, "employeeId"))
                .OfType<String>()
                .ToList();
        }

        /// <summary>
        /// The document files of the employees, named after the employees.
        /// </summary>
        /// <param name="owner">Owner.</param>
        /// <param name="executionOptions">Execution options.</param>
        /// <param name="folder">Parent directory.</param>
        /// <param name="documentIds">Identifiers of the employees.</param>
        /// <param name="extension">Extension of the document files.</param>
        /// <param name="kind">Kind of the document files.</param>
        /// <param name="documentType">Type of the documents.</param>
        /// <returns>The document files.</returns>
        private List<FileTreeItem> CreateDocumentItems(
            GlobalState owner,
            ExecutionOptions executionOptions,
            FileTreeNode folder,
            List<String> documentIds,
            String extension,
            String kind,
            String documentType)
        {
            Dictionary<String, String> names = GetEmployeeNames(owner, executionOptions, folder, documentIds);

            // Employees without a read name keep their identifier as file name.
            return documentIds
                .Select(id => (Id: id, Name: names.TryGetValue(id, out String? name) ? name : id))
                .Select(e => SetDocumentProperties(
                    folder,
                    new FileTreeItem(e.Name + extension, false, kind)
                    {
                        Id = e.Id
                    },
                    documentType,
                    e.Name))
                .ToList();
        }

        /// <summary>
        /// The names of the employees of a company as read from the employee details.
        /// </summary>
        /// <param name="owner">Owner.</param>
        /// <param name="executionOptions">Execution options.</param>
        /// <param name="folder">Folder of the company.</param>
        /// <param name="employees">Employees whose names are needed; the names are read again when one is missing.</param>
        /// <returns>The name per employee identifier.</returns>
        private Dictionary<String, String> GetEmployeeNames(
            GlobalState owner,
            ExecutionOptions executionOptions,
            FileTreeNode folder,
            List<String> employees)
        {
            String administrationId = folder.Partition ?? string.Empty;

            // The cache is per administration (the folder's partition). It is reused only when
            // every requested employee id is in it. Otherwise the full employee list is read again
            // and replaces the entry.
            if (employeeNameCache.TryGetValue(administrationId, out Dictionary<String, String>? cached))
            {
                if (employees.TrueForAll(cached.ContainsKey))
                {
                    return cached;
                }
            }

            Dictionary<String, String> names = new Dictionary<String, String>(StringComparer.Ordinal);

            foreach (JsonObject employee in QueryCompanyList(owner, executionOptions, folder, "employees", null))
            {
                String? employeeId = JsonDateHelpers.GetPropertyText(employee, "employeeId");

                if (employeeId is null)
                {
                    continue;
                }

                JsonNode? info = employee["employeeBasicInfo"];

                // Blank parts are skipped. For example, number "12", first name "A", an empty
                // prefix and last name "B" give "12 A B".
                names[employeeId] = string.Join(
                    " ",
                    new[] { "employeeNumber", "firstName", "prefix", "lastName" }
                        .Select(propertyName => JsonDateHelpers.GetPropertyText(info, propertyName))
                        .Where(part => !string.IsNullOrWhiteSpace(part)));
            }

            employeeNameCache[administrationId] = names;
            return names;
        }

        /// <summary>
        /// The objects of a list of the company of 'folder'; an empty list when Nmbrs refuses the list.
        /// </summary>
        /// <param name="owner">Owner.</param>
        /// <param name="executionOptions">Execution options.</param>
        /// <param name="folder">Folder of the company.</param>
        /// <param name="path">Path of the list below the company.</param>
        /// <param name="query">Query string, <c>null</c> when none.</param>
        /// <returns>The objects of the list.</returns>
        private List<JsonObject> QueryCompanyList(
            GlobalState owner,
            ExecutionOptions executionOptions,
            FileTreeNode folder,
            String path,
            String? query)
        {
            String companyId = folder.Partition ?? string.Empty;
            // Only the company id is escaped here. 'path' keeps its slashes, so callers escape
            // their own segments, as GetEmployeeIds does for the run id.
            String url = "/api/companies/" + Uri.EscapeDataString(companyId) + "/" + path;

            try
            {
                // All pages are read eagerly with ToList, so errors surface inside the try and not
                // later during enumeration.
                return provider.EnumeratePages(
                        owner,
                        executionOptions,
                        null,
                        url,
                        null,
                        null,
                        companyId,
                        "companies/" + path.Split('/')[0],
                        query,
                        provider.GetCacheSettingsForUrl(owner, executionOptions, url))
                    .ToList();
            }
            catch (Exception ex) when (NmbrsRestProvider.IsUnknownEmployeeError(ex))
            {
                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    $"Nmbrs refused the list '{url}' of '{folder.Path}'; the folder is empty: {ex.Message}",
                    "itgennrs015",
                    LoggingLevel.Warning);

                return new List<JsonObject>();
            }
        }

        /// <summary>
        /// The content of a document, read through a table function of the documents.
        /// </summary>
        /// <param name="owner">Owner.</param>
        /// <param name="executionOptions">Execution options.</param>
        /// <param name="node">Node the document is read for.</param>
        /// <param name="tableFunctionName">Name of the table function.</param>
        /// <param name="arguments">Parameter values of the table function.</param>
        /// <returns>The content, <c>null</c> when no document is available.</returns>
        private byte[]? ReadDocumentBytes(
            GlobalState owner,
            ExecutionOptions executionOptions,
            FileTreeNode node,
            String tableFunctionName,
            params (String Name, String? Value)[] arguments)
        {
            ObjectDefinition? objectDefinition = provider.GetDataContainerMetadata(owner, executionOptions, null).GetObjectDefinitionByName(owner, executionOptions, null, "NmbrsRest", "Documents", tableFunctionName);

            if (objectDefinition == null)
            {
                // A missing table function is raised as a system error instead of being treated as
                // an absent document.
                throw new DraritixSystemException(
                    owner,
                    executionOptions,
                    "itgennrs044",
                    $"Missing table function '{tableFunctionName}' to read '{node.Path}' with.");
            }

            ParameterList parameters = new ParameterList();

            foreach ((String name, String? value) in arguments)
            {
                // Every argument is passed as a string parameter, including null values.
                parameters.Add(owner, executionOptions, name, "string", value, null, false, false);
            }

            (String, String, String, byte[])? document = provider.DownloadDocument(
                owner,
                executionOptions,
                null,
                (EntityRequestSpec)objectDefinition.Tag,
                objectDefinition,
                parameters,
                node.Partition ?? string.Empty);

            // Null when no document is downloaded; only the content bytes are used.
            return document?.Item4;
        }

        /// <summary>
        /// A zip archive holding the content as a single entry.
        /// </summary>
        /// <param name="content">Content.</param>
        /// <param name="entryName">Name of the entry.</param>
        /// <returns>The zip archive.</returns>
        private static byte[] WrapInZipArchive(byte[] content, String entryName)
        {
            using MemoryStream stream = new MemoryStream();

            // leaveOpen is true, so disposing the archive does not close the memory stream. The
            // entry stream is closed first, then the archive. Disposing the archive writes the
            // central directory, and it must happen before the bytes are read.
            using (ZipArchive archive = new ZipArchive(stream, ZipArchiveMode.Create, true))
            using (Stream entry = archive.CreateEntry(entryName).Open())
            {
                entry.Write(content, 0, content.Length);
            }

            // Read after the archive block has ended, so the bytes include the central directory
            // written on disposal; reading earlier would give an incomplete archive.
            return stream.ToArray();
        }

        /// <summary>
        /// The run of a run folder.
        /// </summary>
        /// <param name="folder">The run folder.</param>
        /// <returns>The run, <c>null</c> when absent.</returns>
        private static JsonObject? GetRunObject(FileTreeNode folder)
        {
            return folder.Item.Tag as JsonObject;
        }

        /// <summary>
        /// The year of the year folder above a node.
        /// </summary>
        /// <param name="node">Node.</param>
        /// <returns>The year, <c>null</c> when not below a year folder.</returns>
        private static String? GetYearId(FileTreeNode node)
        {
            // Payslip and journal files sit below a run below a year folder, and annual statement
            // files sit directly in their year folder. Wage tax return years are not searched,
            // because reading a wage tax return needs only its id.
            return (node.Ancestor(PayslipYearKind) ?? node.Ancestor(JournalYearKind) ?? node.Ancestor(AnnualStatementYearKind))?.Id;
        }

        /// <summary>
        /// Sets the version and dates of an item from the creation moment of the run.
        /// </summary>
        /// <param name="item">Item.</param>
        /// <param name="run">Run.</param>
        /// <returns>The item.</returns>
        private static FileTreeItem ApplyRunDates(FileTreeItem item, JsonObject? run)
        {
            // The run's creation moment is used as version, created and modified time, and
            // document date. Every document of a run therefore carries the same dates.
            String? createdAt = JsonDateHelpers.ToUtcIsoString(JsonDateHelpers.GetPropertyText(run, "createdAt"));
            DateTime createdUtc = ToUtc(createdAt);

            item.Version = createdAt;
            item.CreatedUtc = createdUtc;
            item.ModifiedUtc = createdUtc;

            return item.SetDate("Draritix.Drive.DocumentDate", createdUtc);
        }
    }
}
