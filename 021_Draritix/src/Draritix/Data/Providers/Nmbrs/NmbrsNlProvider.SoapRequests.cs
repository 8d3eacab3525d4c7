/*
 * Adds to the SOAP connection provider a partition pseudo column, sample queries, file management,
 * background-report polling and a package of write functions. Each file-management call forwards
 * to one lazily built FileManagementTree. GetPsqlPackages builds the write package once under
 * SyncLock, caches it in cachedPackages and tags each function with its ServiceOperation. A call
 * to such a function runs ExecuteWriteOperation, which builds a ParameterList with
 * BuildParameters, posts it through PostSoap and reads the answer with ExtractResultValue.
 * BuildSoapBody and FormatSoapValue render a parameter list as the operation element of a SOAP
 * body. RunBackgroundReport starts a report task, then polls it with growing waits until it
 * finishes, fails or runs out of time.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Schema;
using System.Security;

using Draritix.Basics;
using Draritix.Data.Providers.FileManagement;
using Draritix.Data.Providers.Soap;

namespace Draritix.Data.Providers.Nmbrs
{
    /// <summary>Connection provider for Nmbrs NL.</summary>
    public partial class NmbrsNlProvider : SoapProvider, IFileManagementProvider
    {
        #region Other checks.

        /// <inheritdoc/>
        protected override XmlDatabaseColumnDefinitionCollection GetPseudoColumnDefinitions(
            GlobalState owner,
            ExecutionOptions executionOptions,
            XmlObjectDefinition objectDefinition,
            ref int idCounter)
        {
            // Starts from the base pseudo columns. idCounter is passed by ref, so the base columns
            // and the partition column added below draw consecutive ids.
            XmlDatabaseColumnDefinitionCollection candidates =
                base.GetPseudoColumnDefinitions(owner, executionOptions, objectDefinition, ref idCounter);

            // A null or non-partition-specific definition gets the base columns unchanged.
            if (objectDefinition != null && objectDefinition.IsPartitionSpecific)
            {
                // The new column takes the current counter value and leaves the next one for the
                // caller: a counter of 7 gives this column 7 and leaves 8. Its value comes from
                // the final lambda, which receives ten arguments but reads only the seventh.
                AddToResult(
                    owner,
                    executionOptions,
                    candidates,
                    new XmlDatabaseColumnDefinition(
                        owner,
                        executionOptions,
                        idCounter++,
                        PartitionCodeColumnName,
                        "int64",
                        "int64",
                        null,
                        XmlTypeCode.Integer,
                        null,
                        null,
                        null,
                        "{res:fenladex_nmbrs_company_id}",
                        null,
                        false, false,
                        (_1, _2, _3, _4, _5, _6, _7, _8, _9, fieldDefinition) =>
                                                                          {
                                                                              // Resolution order: an explicit partition id in the
                                                                              // row's additional info wins. The selected partition
                                                                              // is considered only when that id is missing or
                                                                              // converts to null.
                                                                              string explicitResult;

                                                                              // _7 is used as a lookup by key. When it is null or
                                                                              // lacks ADDITIONAL_INFO_PARTITION_ID, the explicit
                                                                              // result stays null.
                                                                              if (_7 != null && _7.TryGetValue(ADDITIONAL_INFO_PARTITION_ID, out var addID))

                                                                                  explicitResult =
                                                                                  DataBasicUtility.ConvertToString(owner, executionOptions, addID);

                                                                              else

                                                                                  explicitResult = null;

                                                                              if (explicitResult == null)
                                                                              {
                                                                                  // A partition is implied only when exactly one
                                                                                  // partition code is selected. With a null selection,
                                                                                  // or with none, two or more codes selected, the
                                                                                  // query code is null.
                                                                                  string partitionCodeToQuery =
                                                                                  SelectedPartitionCodes?.Length == 1
                                                                                  ? SelectedPartitionCodes[0]
                                                                                  : null;

                                                                                  // The single selected code is accepted only when
                                                                                  // companyHourCodes is loaded and holds an entry with
                                                                                  // that CompanyId. A selection of "123" yields "123"
                                                                                  // when such an entry exists and null otherwise.
                                                                                  if (companyHourCodes != null &&
                                                                                  !string.IsNullOrEmpty(partitionCodeToQuery)
                                                                                  )
                                                                                  {
                                                                                      var selectedCompany =
                                                                                      companyHourCodes.Where (it => it.CompanyId == partitionCodeToQuery)
                                                                                      .FirstOrDefault();

                                                                                      if (selectedCompany != null)

                                                                                          explicitResult = selectedCompany.CompanyId;
                                                                                  }
                                                                              }

                                                                              // Null leaves the partition column empty for this
                                                                              // row.
                                                                              return explicitResult;
                                                                          }));
            }
            return candidates;
        }

        #endregion

        /// <inheritdoc />
        public override IEnumerable<string> GetSampleSqlStatements(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, long? productBasedLimit)
        {
            // The statements are yielded lazily, so each is built only when the caller enumerates
            // that far. This first sample passes productBasedLimit through unchanged.
            yield return ConstructSampleSqlStatement(
            owner,
            executionOptions,
            sqlExecutionStep,
            MainCatalog,
            EmployeesSchema,
            "EmployeeContracts",
            null,
            productBasedLimit,
            "{res:fenladex_nmbrs_sample_query_employee_contract_periods}",
            "https://documentation.vendor.example/2017R2/nmbrs-data-model/webhelp/nmbrs-connector-employees-employeecontracts.html"
            );

            // Unlike the first sample, this one is fixed at a limit of 100 rows whatever
            // productBasedLimit is.
            yield return ConstructSampleSqlStatement(
            owner,
            executionOptions,
            sqlExecutionStep,
            MainCatalog,
            ViewsSchema,
            "EmployeeContractPeriodsCurrent",
            null,
            100,
            "{res:fenladex_nmbrs_sample_query_employee_contracts_view}",
            "https://documentation.vendor.example/2017R2/nmbrs-data-model/webhelp/nmbrs-connector-views-employeecontractperiodscurrent.html",
            "https://forums.vendor.example/t/what-are-table-functions-and-table-function-parameters/1868"
            );

            // The web service samples follow the two fixed ones, in the order
            // GetWebserviceSampleSqlStatements yields them.
            foreach (var result in GetWebserviceSampleSqlStatements(owner, executionOptions, sqlExecutionStep, productBasedLimit))

                yield return result;
        }

        #region File management

        /// <summary>File management tree of this connection.</summary>
        private FileManagementTree FileTree
        {
            get
            {
                // The tree is created on first access and reused for every later call, so all file
                // operations of this connection share one tree over a ProviderFileSystem bound to
                // this provider. This lazy assignment takes no lock.
                return
                fileTree ?? (fileTree = new FileManagementTree(new ProviderFileSystem(this)));
            }
        }

        /// <inheritdoc />
        public IReadOnlyList<FileManagementEntry> ListFolder(GlobalState owner, ExecutionOptions executionOptions, string folderPath)
        {
            // Every file-management member forwards its arguments to the shared tree unchanged;
            // results and exceptions come straight from it.
            return FileTree.ListFolder(owner, executionOptions, folderPath);
        }

        /// <inheritdoc />
        public byte[] ReadFile(GlobalState owner, ExecutionOptions executionOptions, string filePath, string version, long offset, int length)
        {
            return FileTree.ReadFile(owner, executionOptions, filePath, version, offset, length);
        }

        /// <inheritdoc />
        public FileManagementEntry WriteFile(GlobalState owner, ExecutionOptions executionOptions, string filePath, long offset, long size, byte[] data, bool newVersion)
        {
            return FileTree.WriteFile(owner, executionOptions, filePath, offset, size, data, newVersion);
        }

        /// <inheritdoc />
        public FileManagementEntry CreateFolder(GlobalState owner, ExecutionOptions executionOptions, string folderPath)
        {
            return FileTree.CreateFolder(owner, executionOptions, folderPath);
        }

        /// <inheritdoc />
        public void Delete(GlobalState owner, ExecutionOptions executionOptions, string path)
        {
            FileTree.Delete(owner, executionOptions, path);
        }

        /// <inheritdoc />
        public FileManagementEntry Move(GlobalState owner, ExecutionOptions executionOptions, string sourcePath, string targetPath)
        {
            return FileTree.Move(owner, executionOptions, sourcePath, targetPath);
        }

        /// <inheritdoc />
        public FileManagementChanges GetChanges(GlobalState owner, ExecutionOptions executionOptions, string cursor)
        {
            return FileTree.GetChanges(owner, executionOptions, cursor);
        }

        /// <inheritdoc />
        public bool IsReadOnly(GlobalState owner, ExecutionOptions executionOptions)
        {
            // Owner and options are not used; the answer is the tree's own flag.
            return FileTree.IsReadOnly;
        }

        #endregion

        /// <summary>
        /// Builds the body of a Nmbrs SOAP-message: the operation-element with the given child-elements.
        /// A parameter name can be a path of local names separated by '/'.
        /// When the parameter name is in '<paramref name="rawXmlParameterNames"/>', the value is already an XML-literal and is written as-is.
        /// </summary>
        internal static string BuildSoapBody(string operation, ParameterList actionParameters, ISet<string> rawXmlParameterNames, string apiNamespace)
        {
            // The operation name is escaped once and reused for the opening and the closing tag.
            var operationEsc = SecurityElement.Escape(operation);

            // Without parameters the operation becomes a self-closing element, for example
            // "<svc:GetList />".
            if (actionParameters == null || actionParameters.Count == 0)

            return "<svc:" + operationEsc + " />";

            // Forty-eight characters per parameter is only an initial capacity; the buffer grows
            // as needed.
            var buffer = new StringBuilder(actionParameters.Count * 48);
            buffer.Append("<svc:").Append(operationEsc).Append('>');

            // openPath is the stack of wrapper elements currently open, outermost first. It lets
            // consecutive parameters that share a parent path stay inside one wrapper.
            var openPath = new List<string>(2);

            foreach (var actionParameter in actionParameters)
            {
                // A name such as "Employee/Id" splits into the wrapper path ["Employee"] and the
                // local name "Id". A name without '/' has no wrappers.
                var elementPath = actionParameter.Name.Split('/');

                // A nested parameter with a null value is dropped entirely, so it neither opens
                // nor closes wrappers. A top-level null value is still written, as an element
                // without content.
                if (elementPath.Length > 1 && actionParameter.Value == null)

                continue;

                // commonPrefix counts how many leading wrappers of this parameter are already
                // open. It stops before the last segment, so the local name itself is never
                // matched.
                var commonPrefix = 0;

                while (commonPrefix < openPath.Count &&
                       commonPrefix < elementPath.Length - 1 &&
                       openPath[commonPrefix] == elementPath[commonPrefix])

                commonPrefix++;

                // Wrappers beyond the shared prefix are closed innermost first, which keeps the
                // XML well-formed. Take "Employee/Id", then "Employee/Name", then "Period": Period
                // has prefix 0, so Employee is closed before Period is written.
                for (var i = openPath.Count - 1; i >= commonPrefix; i--)
                {
                    buffer.Append("</svc:").Append(openPath[i]).Append('>');
                    openPath.RemoveAt(i);
                }

                // Missing wrappers are opened and pushed. Grouping works only for adjacent
                // parameters: "A/x", "B/y", "A/z" produce two separate A elements.
                for (var i = commonPrefix; i < elementPath.Length - 1; i++)
                {
                    buffer.Append("<svc:").Append(elementPath[i]).Append('>');
                    openPath.Add(elementPath[i]);
                }

                var localName = elementPath[elementPath.Length - 1];

                // The lookup uses the full parameter name, which is the path that BuildParameters
                // collects.
                if (rawXmlParameterNames != null && rawXmlParameterNames.Contains(actionParameter.Name))
                {
                    // The default namespace declared on this element applies to unprefixed
                    // elements inside the raw value, so a literal such as "<Name>..</Name>" lands
                    // in apiNamespace. The value is appended without escaping, so it must be
                    // well-formed XML itself.
                    buffer.Append("<svc:").Append(localName).Append(" xmlns=\"").Append(SecurityElement.Escape(apiNamespace)).Append("\">");
                    buffer.Append(actionParameter.Value as string);
                    buffer.Append("</svc:").Append(localName).Append('>');
                }
                else
                {
                    buffer.Append("<svc:").Append(localName).Append('>');
                    // Ordinary values are formatted invariantly and then escaped, so characters
                    // such as '<' and '&' become entity references.
                    buffer.Append(SecurityElement.Escape(FormatSoapValue(actionParameter.Value)));
                    buffer.Append("</svc:").Append(localName).Append('>');
                }
            }

            // Wrappers still open after the last parameter are closed in reverse order before the
            // operation element ends.
            for (var i = openPath.Count - 1; i >= 0; i--)

            buffer.Append("</svc:").Append(openPath[i]).Append('>');

            buffer.Append("</svc:").Append(operationEsc).Append('>');

            return buffer.ToString();
        }

        /// <summary>Converts a SOAP-value to its SOAP-literal (XSD 'boolean' has 'true'/'false', 'DateTime' without a time is a 'date'-value).</summary>
        internal static string FormatSoapValue(object value)
        {
            // Null passes through, and BuildSoapBody then writes an element without content.
            if (value == null)

            return null;

            // Booleans are handled explicitly because their own ToString gives "True"/"False", a
            // capitalisation the XSD boolean form does not use.
            if (value is bool booleanValue)

            return booleanValue ? "true" : "false";

            // This check must come before the IFormattable one: DateTime is formattable and would
            // otherwise get the invariant general pattern instead of an XSD literal. A value at
            // exactly midnight becomes a date only; any other time keeps whole seconds and drops
            // fractions.
            if (value is DateTime dateTimeValue)

            return dateTimeValue.TimeOfDay == TimeSpan.Zero

            ? dateTimeValue.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture)
            : dateTimeValue.ToString("yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture);

            // Byte arrays become base64 text, the XSD base64Binary form.
            if (value is byte[] byteValue)

            return Convert.ToBase64String(byteValue);

            // Format "D" writes 32 hex digits with hyphens and no braces.
            if (value is Guid guidValue)

            return guidValue.ToString("D", CultureInfo.InvariantCulture);

            // Numbers and other formattable values use the invariant culture, so 1.5 is written
            // "1.5" and never "1,5" under a comma-decimal culture.
            if (value is IFormattable culturalValue)

            return culturalValue.ToString(null, CultureInfo.InvariantCulture);

            // Any other value, such as a string, uses its own ToString.
            return value.ToString();
        }

        #region Background reports

        /// <summary>
        /// Starts the report at '<paramref name="url"/>', polls its result with the task identifier returned
        /// until its 'Content' is filled or its status is final, and answers the last polled SOAP-message.
        /// </summary>
        private string RunBackgroundReport(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep,
                                           string url, string partitionCode, string shortMetadataPath, ParameterList actionParameters, ObjectDefinition objectDefinition, QueryObject queryObject)
        {
            // Caching is disabled and temporary, so the start call and every poll go to the
            // service instead of reusing an earlier answer. The same settings serve both kinds of
            // call.
            var cacheSettings = PredefinedCacheSettings
                                .AllUserDisabledSettings
                                .ClonePredefinedAndMerge(
                                                         owner,
                                                         executionOptions,
                                                         cacheType: CacheType.Temporary,
                                                         isPublicData: IsPublicDataSource)
            ;

            // The start call is posted with shortMetadataPath as operation. Its answer carries the
            // task identifier in the element named after that operation plus "Result", so
            // "GetReport" is read from "GetReportResult".
            var taskID = GetXmlElementValue(
                PostSoap(
                    owner, executionOptions, sqlExecutionStep, "READ",
                    url,
                    partitionCode,
                    shortMetadataPath,
                    actionParameters,
                    objectDefinition,
                    queryObject,
                    cacheSettings,
                    "application/soap+xml"),

                shortMetadataPath + "Result");

            // A missing or non-GUID identifier stops here, before any polling, because there is no
            // task to poll.
            if (string.IsNullOrEmpty(taskID) || !Guid.TryParse(taskID, out var taskGuid))

            throw new ValidationException(
            owner, executionOptions,
            "itgennnl104",
            Draritix.Basics.StringifyFormat.FormatSafe(
            TranslationsUtility.GetTranslationOfKeyWithDefault(
            owner, executionOptions,
            "fenladex_nnl104_msg_par1",
            "Nmbrs did not answer a task identifier on starting the background report '{0}'."),
            shortMetadataPath),

            TranslationsUtility.GetTranslationOfKeyWithDefault(
            owner, executionOptions,
            "fenladex_nnl104_hint",
            "Retry later and, when the problem persists, check whether the API user may run reports."));

            // Traced at debug level only, so the task identifier can be matched with later poll
            // traces.
            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                $"Started background report '{shortMetadataPath}' as task '{taskGuid}'.",
                messageId: "itgennnl105",
                loggingLevel: LoggingLevel.Debug);

            // The single TaskId parameter, in "D" form, is reused unchanged for every poll.
            var pollParameters = new ParameterList(1);

            pollParameters.Add(owner, executionOptions, "TaskId", "string", taskGuid.ToString("D", CultureInfo.InvariantCulture));

            // PollInterval bounds the whole polling loop, not the gap between polls. The deadline
            // is fixed once, here.
            var deadLine = DateTime.UtcNow + PollInterval;

            // wait is in milliseconds and grows after each unfinished poll: 1000, 1500, 2250,
            // 3375, about 5063, about 7594, then 10000 for every later poll. poll counts the
            // completed status calls for the trace and the error messages.
            var wait = 1000d;
            var poll = 0;

            while (true)
            {
                // The sleep also comes before the first poll, so the service gets at least one
                // second after the task starts.
                ThreadUtility.Sleep(
                    owner, executionOptions, sqlExecutionStep,
                    wait,
                    "itgennnl106", "wait for nmbrs background report",
                    partitionCode,
                    objectDefinition.TableName,
                    poll);

                poll++;

                var statusXml = PostSoap(
                    owner, executionOptions, sqlExecutionStep, "READ",
                    url,
                    partitionCode,
                    BackgroundReportResultOperation,
                    pollParameters,
                    objectDefinition,
                    queryObject,
                    cacheSettings,
                    "application/soap+xml");

                // Both values come from the same answer, matched by local name in any namespace;
                // either may be null.
                var status = GetXmlElementValue(statusXml, "Status");
                var result = GetXmlElementValue(statusXml, "Content");

                // The failure status is checked first, so it raises an error even when Content is
                // already filled.
                if (!string.IsNullOrEmpty(status) && FailureStatuses.Contains(status))

                throw new ValidationException(
                owner, executionOptions,
                "itgennnl107",
                Draritix.Basics.StringifyFormat.FormatSafe(
                TranslationsUtility.GetTranslationOfKeyWithDefault(
                owner, executionOptions,
                "fenladex_nnl107_msg_par3",
                "The background report '{0}' of Nmbrs ended with status '{1}' (task '{2}')."),
                shortMetadataPath, status, taskGuid),

                TranslationsUtility.GetTranslationOfKeyWithDefault(
                owner, executionOptions,
                "fenladex_nnl107_hint",
                "Check the parameters of the report, for instance whether the run belongs to the company and year given."));

                // Either a filled Content or a success status ends the loop. The whole poll answer
                // is returned, not just its content, so the caller extracts what it needs.
                if (!string.IsNullOrEmpty(result) ||
                    !string.IsNullOrEmpty(status) && SuccessStatuses.Contains(status)
                   )
                {
                    DraritixTrace.WriteLine(
                        owner,
                        executionOptions,
                        $"Background report '{shortMetadataPath}' (task '{taskGuid}') ended with status '{status}' after {poll:N0} polls.",
                        messageId: "itgennnl108",
                        loggingLevel: LoggingLevel.Debug,
                        quantity: poll);

                    return statusXml;
                }

                // The deadline is checked only after a poll. One more poll can therefore run after
                // the deadline passed during the last sleep, and a report that finishes in that
                // poll still succeeds.
                if (DateTime.UtcNow > deadLine)

                throw new ValidationException(
                owner, executionOptions,
                "itgennnl109",
                Draritix.Basics.StringifyFormat.FormatSafe(
                TranslationsUtility.GetTranslationOfKeyWithDefault(
                owner, executionOptions,
                "fenladex_nnl109_msg_par4",
                "The background report '{0}' of Nmbrs was not ready within {1:N0} minutes; last status '{2}' (task '{3}')."),
                shortMetadataPath, PollInterval.TotalMinutes, status, taskGuid),

                TranslationsUtility.GetTranslationOfKeyWithDefault(
                owner, executionOptions,
                "fenladex_nnl109_hint",
                "Retry later, or ask the report for a shorter range."));

                // Each wait is half again as long as the one before, capped at ten seconds.
                wait = Math.Min(wait * 1.5, 10000);
            }
        }

        /// <summary>
        /// Value of the first node with the given local name in the SOAP-message.
        /// </summary>
        private static string GetXmlElementValue(string xmlBody, string localName)
        {
            // Empty input answers null without parsing; malformed XML makes LoadXml throw an
            // XmlException.
            if (string.IsNullOrEmpty(xmlBody))

            return null;

            var document = new XmlDocument();

            document.LoadXml(xmlBody);

            // The "*" namespace matches the local name in any namespace, so prefixes in the answer
            // do not matter. The first match in document order wins.
            var nodes = document.GetElementsByTagName(localName, "*");

            // InnerText joins the text of all descendants, so a matched element with children
            // yields their concatenated text.
            return nodes != null && nodes.Count > 0

            ? nodes[0]?.InnerText
            : null;
        }

        #endregion

        #region Generic write operations of the Nmbrs SOAP services (package 'nmbrs')

        /// <summary>
        /// Exposes the write operations of the Nmbrs web services travelling as SOAP (POST).
        /// </summary>
        public override PredefinedPackages GetPsqlPackages(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
        {
            // Double-checked locking: the unlocked read serves the common case, and the check
            // again inside the lock keeps two concurrent first callers from building the package
            // twice. The result then stays cached for the provider's lifetime.
            if (cachedPackages != null)

            return cachedPackages;

            lock (SyncLock)
            {
                if (cachedPackages != null)

                return cachedPackages;

                // The base packages are extended in place with the write package, and that
                // combined set is what gets cached.
                var packages = base.GetPsqlPackages(owner, executionOptions, sqlExecutionStep);

                var write = new PredefinedPackageFunctions();

                // One function is made per ServiceOperation, with one parameter per argument in
                // declared order.
                foreach (var operation in ServiceOperations)
                {
                    var parameters = new TableFunctionParameterList(operation.Arguments.Length);

                    foreach (var argument in operation.Arguments)
                    {
                        // MapParameterType must agree with the conversions in BuildParameters,
                        // which switch on the same XSD type names.
                        var (draritixType, dbmsType) = MapParameterType(argument);

                        var description = argument.IsXml

                        ? $"XML of the elements inside '{argument.Path}' ({argument.XsdType}), without namespace prefix."
                        : $"Element '{argument.Path}' ({argument.XsdType}).";

                        // Each parameter is registered under Name5, the same key that
                        // ExecuteWriteOperation passes on to BuildParameters for the value lookup.
                        parameters.Add(new TableFunctionParameter(
                                           owner, executionOptions,
                                           argument.Name5,
                                           draritixType, dbmsType,
                                           false, null,
                                           description));
                    }

                    // The operation itself is passed as tag, so the shared static callback
                    // ExecuteWriteOperation knows which service and operation to call. Every
                    // function answers varchar2, matching the text that ExtractResultValue
                    // returns.
                    write.AddFunction(
                        owner, executionOptions, operation.FunctionName,
                        $"Calls {operation.Service}.{operation.Operation} and answers its result.",
                        operation.Documentation,
                        ExecuteWriteOperation,
                        parameters,
                        databaseDataType: "varchar2",
                        tag: operation);
                }

                packages.AddSafe(
                    owner, executionOptions,
                    PackageName,
                    value: new PredefinedPackage(
                        owner, executionOptions,
                        PackageName,
                        "Write operations of the Nmbrs SOAP services: inserts, updates, deletes, stops and batches.",
                        null,
                        write));

                // The cache field is assigned only after the write package has been added to the
                // set.
                cachedPackages = packages;
            }

            return cachedPackages;
        }

        /// <summary>
        /// Types of a package function argument for its Draritix and DBMS projections.
        /// XML arguments are always strings.
        /// </summary>
        private static (string Draritix, string Dbms) MapParameterType(OperationParameter argument)
        {
            // XML arguments are strings whatever their XSD type, because the caller passes literal
            // XML.
            if (argument.IsXml)

            return ("string", "varchar2");

            // Unknown XSD types, for example "string" or "time", fall back to a string.
            switch (argument.XsdType)
            {
                case "int":
                case "short":

                    return ("int32", "number");

                case "long":

                    return ("int64", "int64");

                case "float":
                case "decimal":
                case "double":

                    return ("decimal", "number");

                case "boolean":

                    return ("boolean", "boolean");

                case "date":
                case "dateTime":

                    return ("datetime", "datetime");

                case "base64Binary":

                    return ("byte[]", "blob");

                default:

                    return ("string", "varchar2");
            }
        }

        /// <summary>
        /// Builds the parameters of a Nmbrs web service method from the named function invocation arguments.
        /// <paramref name="mappedArgumentNames"/> collects the paths of the arguments whose value is XML (these are written as-is in the SOAP-body).
        /// </summary>
        internal static ParameterList BuildParameters(
            GlobalState owner,
            ExecutionOptions executionOptions,
            IEnumerable<(string Name, string Path, string XsdType, bool IsXml)> arguments,
            Dictionary<string, object> values,
            out HashSet<string> mappedArgumentNames)
        {
            // Eight is only the initial capacity.
            var result = new ParameterList(8);

            // Ordinal comparison is used because BuildSoapBody looks these paths up by exact name.
            mappedArgumentNames = new HashSet<string>(StringComparer.Ordinal);

            // Arguments keep their declared order. BuildSoapBody needs that order so that
            // arguments under one parent path stay adjacent.
            foreach (var (name, path, xsdType, isXml) in arguments)
            {
                object value = null;

                // An exact name match wins; otherwise the first key equal ignoring case is used,
                // so "employeeid" supplies "EmployeeId". When values is null nothing is looked up,
                // and every argument is skipped.
                if (values != null && !values.TryGetValue(name, out value))

                /* Fall back to a case-insensitive match on the name.
                   */
                value = values.FirstOrDefault(it => string.Equals(it.Key, name, StringComparison.OrdinalIgnoreCase)).Value;

                // A missing or null argument is left out, so its element is absent from the SOAP
                // body rather than sent empty.
                if (value == null)

                continue;

                object textValue;
                string soapType;

                // An XML argument is passed as invariant text and its path is recorded, so
                // BuildSoapBody writes it verbatim under the API namespace.
                if (isXml)
                {
                    textValue = DataBasicUtility.ConvertToString(owner, executionOptions, value, CultureInfo.InvariantCulture);
                    soapType = "string";

                    mappedArgumentNames.Add(path);
                }
                else
                {
                    // Each conversion produces the type MapParameterType declared, so
                    // FormatSoapValue later receives a typed value. A bool becomes "true" or
                    // "false", a DateTime a date or date-time literal, bytes base64. Handling of
                    // values that cannot be converted is left to the DataUtility methods.
                    switch (xsdType)
                    {
                        case "int":
                        case "short":

                            textValue = DataUtility.ConvertToInt32(owner, executionOptions, value);
                            soapType = "int32";
                            break;

                        case "long":

                            textValue = DataUtility.ConvertToLong(owner, executionOptions, value);
                            soapType = "int64";
                            break;

                        case "float":
                        case "decimal":
                        case "double":

                            textValue = DataUtility.ConvertToDecimal(owner, executionOptions, value);
                            soapType = "decimal";
                            break;

                        case "boolean":

                            textValue = DataUtility.ConvertToBoolean(owner, executionOptions, value);
                            soapType = "boolean";
                            break;

                        case "date":
                        case "dateTime":

                            textValue = DataUtility.ConvertToDateTime(owner, executionOptions, value);
                            soapType = "datetime";
                            break;

                        case "base64Binary":

                            textValue = DataUtility.ConvertToByteArr(owner, executionOptions, value);
                            soapType = "byte[]";
                            break;

                        default:

                            textValue = DataBasicUtility.ConvertToString(owner, executionOptions, value, CultureInfo.InvariantCulture);
                            soapType = "string";
                            break;
                    }
                }

                // The parameter is stored under its path, not its argument name, so a path such as
                // "Employee/Id" later becomes a nested element.
                result.Add(owner, executionOptions, path, soapType, textValue);
            }

            return result;
        }

        /// <summary>
        /// Calls a Nmbrs write operation as SOAP-POST and answers the result-node of its answer.
        /// </summary>
        private static object ExecuteWriteOperation(
            GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep,
            SparseArrayPool sparseArrayPool, IQueryStatePerExecution queryStatePerExecution,
            Dictionary<string, object> arguments, IDataProvider provider, object tag)
        {
            // The tag set when the function was registered carries the operation; without it the
            // call cannot be routed.
            if (!(tag is ServiceOperation operation))

            throw new DraritixSystemException(owner, executionOptions, "itgennnl110", "Missing write operation of package function.");

            // The callback is static, so the connection instance comes from the provider argument,
            // and it must be this provider type.
            if (!(provider is NmbrsNlProvider nmbrsNlProvider))

            throw new DraritixSystemException(
            owner, executionOptions,
            "itgennnl111",
            $"The package function '{PackageName}.{operation.FunctionName}' can only be called on a Nmbrs connection.");

            // Arguments are looked up by Name5, the name each package parameter was registered
            // under, and stored under their paths.
            var actionParameters = BuildParameters(
                owner, executionOptions,
                operation.Arguments.Select(it => (it.Name5, it.Path, it.XsdType, it.IsXml)),
                arguments,
                out var mappedArgumentNames);

            // Each service has its own endpoint under the API base URL: a Service of
            // "EmployeeService" gives ApiBaseUrl + "/EmployeeService.asmx".
            var serviceUrl = nmbrsNlProvider.ApiBaseUrl + "/" + operation.Service + ".asmx";

            // A write must not reuse a cached answer, hence the disabled temporary cache.
            var cacheSettings = PredefinedCacheSettings
                                .AllUserDisabledSettings
                                .ClonePredefinedAndMerge(
                                                         owner,
                                                         executionOptions,
                                                         cacheType: CacheType.Temporary,
                                                         isPublicData: nmbrsNlProvider.IsPublicDataSource)
            ;

            // The trace counts the parameters actually built, which excludes arguments skipped for
            // being missing or null.
            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                $"Call write operation '{operation.Service}.{operation.Operation}' with {actionParameters.Count:N0} elements.",
                messageId: "itgennnl112",
                loggingLevel: LoggingLevel.Debug,
                quantity: actionParameters.Count);

            // No partition, object definition or query object applies to a write. The collected
            // XML argument paths are handed over as rawXmlParameterNames, and the call is named
            // after the package function.
            var result = nmbrsNlProvider.PostSoap(
                owner, executionOptions, sqlExecutionStep,
                "WRITE",
                serviceUrl,
                null,
                operation.Operation,
                actionParameters,
                null,
                null,
                cacheSettings,
                "application/soap+xml",
                rawXmlParameterNames: mappedArgumentNames,
                callSafeNameOverrule: "nmbrs." + operation.FunctionName);

            /* The answer carries the resulting element of the operation:
                   <UpdateEmployeePhoneAddressesResult>value or nested elements</UpdateEmployeePhoneAddressesResult>
               An operation without resulting element answers null.
            */
            return ExtractResultValue(result, operation.Operation);
        }

        /// <summary>
        /// Answers the content of the first element named after the operation plus "Result", in any
        /// namespace: its inner XML when it has child elements, otherwise its text. An empty
        /// message, or one without that element, answers null. For "UpdateEmployee" the element
        /// searched is "UpdateEmployeeResult".
        /// </summary>
        internal static string ExtractResultValue(string soapMessage, string operation)
        {
            if (string.IsNullOrEmpty(soapMessage))

            return null;

            var document = new System.Xml.XmlDocument();

            document.LoadXml(soapMessage);

            var nodes = document.GetElementsByTagName(operation + "Result", "*");

            // A match that is not an element also answers null.
            if (nodes == null || nodes.Count == 0 || !(nodes[0] is System.Xml.XmlElement resultElement))

            return null;

            // Only element children count. A result holding just text answers that text, while
            // nested elements are kept as markup for the caller.
            return resultElement.ChildNodes.OfType<System.Xml.XmlElement>().Any()

            ? resultElement.InnerXml
            : resultElement.InnerText;
        }

        #endregion

        #region Nmbrs throughput table implementation.

        /// <summary>
        /// Static Nmbrs Nl Throughput Table.
        /// </summary>
        public static StaticThroughputTable StaticThroughputOfNmbrsNlProvider
        {
            get
            {
                // Both throughput properties answer the same shared table, so the static and the
                // instance view cannot differ.
                return ThroughputTables.ThroughputData;
            }
        }

        /// <summary>
        /// Nmbrs Nl Static Throughput.
        /// </summary>
        public override StaticThroughputTable StaticThroughput
        {
            get
            {
                // The instance property defers to the static one.
                return StaticThroughputOfNmbrsNlProvider;
            }
        }

        #endregion
    }
}
