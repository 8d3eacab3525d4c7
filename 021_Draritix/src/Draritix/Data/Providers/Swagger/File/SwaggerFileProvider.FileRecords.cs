using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

using App.Discretion;

using Discretion;

using Draritix.Basics;
using Draritix.Data.Providers.OData;

using Newtonsoft.Json.Linq;

using NSwag;

namespace Draritix.Data.Providers.Swagger.File
{	
	public abstract partial class SwaggerFileProvider
		: Draritix.Data.Text.TextProviderFromFileBase
		, ISwaggerProvider
		, IJsonConsumingProvider
		, IDataProvider
		, DrabeDexProvider
		, IBasicProviderInfo
		, IDmlProvider
	{
		/// <summary>
		/// Fetch data from a file source.
		/// </summary>
		/// <param name="owner">Owner of the invocation, used for sharing data.</param>
		/// <param name="executionOptions">Used to determine the execution and which options ran on.</param>
		/// <param name="sqlExecutionStep">Step of the execution.</param>
		/// <param name="swaggerObjectDefinition">Definition of the object to be queried.</param>
		/// <param name="queryObject">Query.</param>
		/// <param name="parameters">Optional parameters</param>
		/// <param name="partitionCode">Code of the partition.</param>
		/// <param name="filePartitionCode">If the partition codes are in the file, the partition code while fetching the file.</param>
		/// <param name="cacheSettings">Settings used for caching of this object.</param>
		/// <param name="fields">Definition of the fields.</param>
		/// <param name="fieldTypesToBuild">Field definitions to build.</param>
		/// <param name="allFieldTypes">All field definitions ignoring the columns walked up until now. Otherwise columns with the same name could be skipped.</param>
		/// <param name="swaggerRequest">API call.</param>
		/// <param name="selectOperation">Select operation.</param>
		/// <param name="swaggerRequestBaseFilePath">Path of the file of the request.</param>
		/// <param name="absoluteFilePath">Absolute path of the file containing the data.</param>
		/// <param name="produces">Content types of the response.</param>
		/// <param name="preferredMimeType">Preferred MIME type of the response.</param>
		/// <param name="namedArrayPool">Pool of named arrays.</param>
		/// <param name="erroneousFileCounter">Holder of the number of erroneous files of a run, to prevent that it is complete gibberish.</param>
		/// <param name="fileIndexFetchContext">During fetching, how this file relates about to the index of files.</param>
		/// <param name="fileSizeListed">The size of the file in bytes as listed.</param>
		/// <param name="rowsHandedOn">Holder of the number of rows handed on.</param>
		/// <returns>Data of the specified file.</returns>
		private IEnumerable<NamedArray> EnumerateFileRecords(
			GlobalState owner
		,	ExecutionOptions executionOptions
		,	SqlExecutionStep sqlExecutionStep
		,	SwaggerObjectDefinition swaggerObjectDefinition
		,	QueryObject queryObject
			// 
			// Parameter level.
			// 
		,	ParameterList parameters
		,	string partitionCode
		,	string filePartitionCode
			// 
			// File level.
			// 
		,	CacheSettings cacheSettings
		,	JsonDatabaseColumnDefinitionCollection fields
		,	List<JsonWalkInfo> fieldTypesToBuild
		,	List<JsonWalkInfo> allFieldTypes
			// 
			// Swagger API level.
			// 
		,	SwaggerRequest swaggerRequest
		,	OpenApiOperationDescription selectOperation
		,	string swaggerRequestBaseFilePath
		,	string absoluteFilePath
		,	List<string> produces
		,	bool producesJson
		,	bool producesNdJson
		,	bool producesBinaryDocument
		,	bool producesTextDocument
		,	bool producesCsvDocument
		,	bool producesXmlDocument
		,	bool producesImageDocument
		,	string preferredMimeType
		,	NamedArrayPool namedArrayPool
		,	FileErrorCounter erroneousFileCounter
		,	DirectoryIndex fileIndexFetchContext
		,	long fileSizeListed
		,	ExecutionStatisticsHolder rowsHandedOn
		)
		{
			// Detection can override both format flags passed in. The third item decides further
			// down whether NDJSON records come from ReadJsonItems or from ReadFileLines.
			var jsonDetection = ResolveRecordFormat(owner, executionOptions, absoluteFilePath, producesJson, producesNdJson);

			producesJson = jsonDetection.Item1;
			producesNdJson = jsonDetection.Item2;
			var readJsonItems = jsonDetection.Item3;

			// Computed once and reused in exception data, traces, duplicate checks and index calls
			// throughout the method.
			var fullQualifiedTableName = swaggerObjectDefinition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep);

			// The index context is used only when one was passed, it is finalized and this
			// partition code is not excluded. In every other case the file is read without index
			// bookkeeping, and the outer finally skips group description because the local stays
			// null.
			var activeFileIndexContext = fileIndexFetchContext == null
			                             || !fileIndexFetchContext.IsFinalized
			                             || fileIndexFetchContext.IsExcluded(partitionCode)
			                             	? null
			                             	: fileIndexFetchContext;

			var hasFileIndex = activeFileIndexContext != null;

			// indexRecorded is set once the NDJSON branch has described the file or its groups, so
			// the outer finally does not describe the groups a second time. bytesCounted is set on
			// normal completion or on a handled fetch failure; an escaping exception or early
			// disposal leaves it false, so the listed size is not registered as done.
			var indexRecorded = false;
			var bytesCounted = false;

			// With an active index on NDJSON, rows are built from all field types, so every row
			// handed to the index collector carries every column and not only the requested ones.
			var effectiveFieldTypes = hasFileIndex && producesNdJson
			                          	? allFieldTypes
			                          	: fieldTypesToBuild;

			// Reference comparison, not content: if the caller passed the same list object for
			// both arguments, this is false even on the narrower path.
			var hasCustomFieldTypes = !ReferenceEquals(effectiveFieldTypes, allFieldTypes);

			// Opened with operation "READ" and a filter description derived from the query. The
			// outer finally completes the session unless an exception judged skippable discarded
			// it earlier.
			using (var sessionIO = BeginSessionIO(
				owner
			,	executionOptions
			,	sqlExecutionStep
			,	"READ"
			,	absoluteFilePath
			,	filePartitionCode
			,	swaggerObjectDefinition
			,	null
			,	parameters
			,	null
			,	BuildFilterDescription(owner, executionOptions, queryObject)
			))
			{
				// 
				// Values for statistics retention.
				// 
				string errorMessages = null;
				// These locals feed sessionIO.Complete in the outer finally, so they must reflect
				// the latest outcome at any point where enumeration can stop.
				string errorCode = null;
				var succeeded = false;
				long byteCount = 0;
				long processedBytes = 0;
				// Becomes 1 once the content is loaded, or once its size is read for NDJSON; it
				// stays 0 when the fetch fails.
				int fetchStatus = 0;
				var sqlFileReads = sqlExecutionStep?.FileReads;
				var cancelToken = executionOptions.CancellationToken;

				try
				{
					// A span is opened only for a non-default partition. The inner finally ends
					// it, whether the rows ran out, an exception escaped or the caller stopped
					// early.
					SpanInformation activitySpan = partitionCode != "DEFAULT"
						? executionOptions.StartActivityLocked(owner, "Partition " + partitionCode, "request", "file", null, "itgensgr279")
						: null;

					try
					{
						// Maps each JSON path seen in parsed data to its kind, keeping the first
						// kind recorded for a path. The check after the rows uses it.
						var allJsonPathsInUse = new Dictionary<string, JsonRefKind>();

						// A null result means no partition applies, and then no partition keys are
						// added to the additional information.
						var partition = ValidatePartitionUse(
							owner
						,	executionOptions
						,	sqlExecutionStep
						,	filePartitionCode
						,	swaggerObjectDefinition
						,	queryObject
						,	parameters
						,	true
						);

						var serviceUrlForSelect = swaggerObjectDefinition.ServiceUrlForSelect;

						var basePath = swaggerObjectDefinition.BasePath;

						HashSet<string> pseudoColumnKeys = null;

						// rowCount counts rows built by extraction, passed by ref into
						// ReadDataFromJsonToken, and is compared with the row limit at the end.
						// rowsRead counts rows handed on and drives the cancellation checks.
						long rowCount = 0;
						long rowsRead = 0;
						var pageNumber = 0;

						// Clamped to at least 100, so a calculated size of 20 becomes 100. It
						// serves only as the initial capacity of the JSON batch.
						var pageSize = Math.Max(GetCalculatedPageSize(owner, executionOptions), 100);

						// Carries the partition code and name plus each parameter's name and value
						// into pseudo column filling for every row.
						var additionalInfo = new AdditionalResultInformation();

						if (partition != null)
						{
							additionalInfo["partition_code"] = partition.Code;
							additionalInfo["partition_name"] = partition.Name;
						}

						if (parameters != null)
						{
							foreach (var parameterDefinition in parameters)
							{
								additionalInfo[parameterDefinition.Name] = parameterDefinition.Value;
							}
						}

						// When true, JSON paths are gathered from JToken-parsed data, and the
						// unknown-path and column-count checks run after all rows.
						var collectPaths = GetGiveHintsToReduceFieldCount(owner, executionOptions, swaggerObjectDefinition);

						string cacheKeyProvidedByServer = null;
						string previousCacheKey = null;
						var fetchFailed = false;

						string textContent;
						byte[] rawContent;
						ExecutionStatistics fetchStatistics = null;

						try
						{
							// Cloned so that PrepareSwaggerRequest can set page-specific values
							// without changing the shared request passed in.
							var swaggerRequestForPage = swaggerRequest.Clone(owner, executionOptions, cacheKeyProvidedByServer);

							PrepareSwaggerRequest(
								owner
							,	executionOptions
							,	sqlExecutionStep
							,	swaggerObjectDefinition
							,	swaggerRequestForPage
							,	selectOperation
							,	queryObject
							,	parameters
							,	partition?.Code
							,	pageNumber
							,	additionalInfo
							);

							var hasCorrectResponseMimeType = true;

							var publicQueryParameters = swaggerRequestForPage.PublicQueryParameters;

							// Three ways of loading content. Binary documents are read into bytes.
							// NDJSON loads nothing yet, because its records are streamed later.
							// Anything else is loaded as text through the cache, with its byte
							// count taken from the listed size.
							if (producesBinaryDocument)
							{
								textContent = null;

								LoadFileBytes(
									owner,
									executionOptions,
									sqlExecutionStep,
									selectOperation,
									swaggerRequestForPage,
									partitionCode,
									swaggerObjectDefinition,
									queryObject,
									fullQualifiedTableName,
									absoluteFilePath,
									hasCorrectResponseMimeType,
									cacheSettings,
									parameters,
									preferredMimeType,
									publicQueryParameters,
									out rawContent,
									out fetchStatistics);

								// A null byte array counts as zero bytes.
								byteCount = rawContent?.Length ?? 0;
							}
							else if (producesNdJson)
							{
								rawContent = null;
								textContent = null;

								// FileInfo.Length throws FileNotFoundException for a missing file.
								// The catch below then decides whether that is skippable.
								byteCount = new FileInfo(absoluteFilePath).Length;

								// 
								// Constructed directly: the bytes are streamed per record.
								// 
								fetchStatistics = new ExecutionStatistics(
									absoluteFilePath
								,	null
								,	false
								,	false
								,	null
								,	byteCount
								,	null
								,	null
								,	DateTime.UtcNow
								,	null
								,	null
								);
							}
							else
							{
								rawContent = null;

								LoadCachedText(owner, executionOptions, selectOperation, swaggerRequestForPage, partitionCode, swaggerObjectDefinition, queryObject, fullQualifiedTableName, absoluteFilePath, hasCorrectResponseMimeType, cacheSettings, parameters, preferredMimeType, publicQueryParameters, sqlExecutionStep, out textContent, out fetchStatistics);

								byteCount = fileSizeListed;
							}

							// Throws when a fetch returns the same non-empty cache key as the
							// fetch before it. An empty or null key never triggers the check.
							if (!string.IsNullOrEmpty(fetchStatistics?.CacheKey) &&
							    fetchStatistics.CacheKey == previousCacheKey)
							{
								var duplicateCacheKeyException = new DraritixSystemException(
									owner
								,	executionOptions
								,	"itgensgr238"
								,	"Detected identical cache key values between two consecutive API calls."
								,	"Analyze the origin of the duplicate cache key values and make unique across a sequence of retrievals."
								,	null
								,	previousCacheKey
								,	null
								,	false
								,	null
								,	false
								,	null
								,	partitionCode
								);

								// The statistics text travels with the exception, so the origin of
								// the repeated key can be traced.
								duplicateCacheKeyException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-swagger-fetch-exec-statistics", fetchStatistics?.ToString(), false);

								throw duplicateCacheKeyException;
							}

							// Remembered so the next fetch in the sequence can be compared with
							// this one.
							previousCacheKey = fetchStatistics?.CacheKey;

							pageNumber++;
							// Success is recorded only after both the load and the cache-key check
							// passed.
							fetchStatus = 1;
							succeeded = true;
							errorMessages = null;
							errorCode = null;
						}
						catch (Exception ex)
						{
							// Context keys are attached to the exception's Data before it is
							// classified, so a rethrown exception carries them upward.
							ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-swagger-fetch-partition-service-url", serviceUrlForSelect, false);
							ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-swagger-fetch-partition-partition-code", partitionCode, false);
							ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-swagger-fetch-partition-base-path", basePath, false);
							ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-swagger-fetch-partition-table-name", swaggerObjectDefinition.TableName, false);
							ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-swagger-fetch-partition-query", queryObject?.ToString(), false);
							ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-swagger-fetch-partition-call-safe-name", fullQualifiedTableName, false);

							// A skippable failure discards the session, so no statistics are
							// completed and no error is recorded. Any other failure records its
							// messages and code, then rethrows unless the erroneous-file counter
							// lets this file be ignored.
							if (IsSkippableFileException(owner, executionOptions, sqlExecutionStep, ex, absoluteFilePath, partitionCode, fullQualifiedTableName))
							{
								sessionIO.Discard(owner, executionOptions);
							}
							else
							{
								succeeded = false;
								errorMessages = ex.GetAllMessages(owner, executionOptions, false, null, true, true, true, true);
								errorCode = ex.GetMessageCode(owner, executionOptions, "itgensgr293");

								if (!TryIgnoreErroneousFile(owner, executionOptions, sqlExecutionStep, ex, absoluteFilePath, partitionCode, fullQualifiedTableName, erroneousFileCounter))
								{
									throw;
								}
							}

							// The out values are cleared because this path reaches the checks
							// below without a completed load.
							textContent = null;
							rawContent = null;
							fetchStatistics = null;
							fetchFailed = true;
						}

						if (fetchFailed)
						{
							// A handled fetch failure still counts the listed size as done. The
							// yield break then runs the inner and outer finally blocks.
							bytesCounted = true;

							yield break;
						}

						// Statistics are handed to the caller's holder before any row is yielded.
						rowsHandedOn.Statistics = fetchStatistics;

						// Without any declared content types, one row is produced that holds only
						// the file path pseudo columns, numbered as row 1, and no content.
						if (produces == null)
						{
							var namedArray2 = NamedArray.CreateWithPooling(
								owner
							,	executionOptions
							,	namedArrayPool
							,	4 /* The value field and 3 pseudo columns of the files. */
							);

							AddTraversedRelativeFilePath(namedArray2, pseudoColumnKeys, Path.GetDirectoryName(absoluteFilePath) ?? string.Empty, Path.GetFileName(absoluteFilePath), 1L);

							ParameterTreeBuilder.FillInPseudoColumnsDuringProcess(
								owner
							,	executionOptions
							,	sqlExecutionStep
							,	swaggerObjectDefinition
							,	null
							,	namedArray2
							, 	fields
							,	additionalInfo
							,	pseudoColumnKeys
							,	fullQualifiedTableName
							);

							rowsRead++;

							// The row is registered before the yield, so the count holds even if
							// the caller stops right after it.
							sqlFileReads?.RegisterRowsRead(owner, executionOptions, 1L);

							// 
							// It is more important to cooperate with the outside controlling loop for threading than to await the yield.
							// 
							yield return namedArray2;
						}
						else if (producesNdJson)
						{
							// For any mode other than Keep, one key set spans the whole file, so a
							// key repeated on record 5 and record 900 is still caught.
							var duplicateHandling = GetDuplicateRowHandlingModeUlt(owner, executionOptions, sqlExecutionStep, swaggerObjectDefinition);

							var duplicateKeys = duplicateHandling != DuplicateRowHandlingMode.Keep
							                    	? new HashSet<string>()
							                    	: null;

							// One slot, because the row plan builds one row per record.
							// ReadDataFromJsonToken may add more rows for a single record.
							var rowsBatch = new List<NamedArray>(1);

							long recordNumber = 0;
							long skippedRecords = 0;

							var fileDirectory = Path.GetDirectoryName(absoluteFilePath) ?? string.Empty;
							var fileName = Path.GetFileName(absoluteFilePath);

							// The row plan reads each record from its root object, so it is used
							// only when UseJsonDocument is on and no base path has to be walked.
							// Otherwise each record goes through a JToken and
							// ReadDataFromJsonToken, which uses the base path.
							var useRowPlan = UseJsonDocument && string.IsNullOrEmpty(basePath);

							var rowPlan = useRowPlan ? RowExtractor.FieldPlan.Create(effectiveFieldTypes) : null;
							var jsonCheckRules = useRowPlan ? GetJsonCheckRules(owner, executionOptions) : null;
							var unmappedValues = useRowPlan ? new Dictionary<string, List<object>>() : null;

							// Collects every built row for the index, but only when an active
							// index context exists.
							var indexCollector = hasFileIndex ? new FileIndexFileCollector() : null;

							var fileInfo = new FileInfo(absoluteFilePath);

							// Captured before reading, so the index describes the file as it was
							// when opened. The values are -1 and DateTime.MinValue when the file
							// does not exist.
							var indexedSize = fileInfo.Exists ? fileInfo.Length : -1L;
							var indexedLastWrite = fileInfo.Exists ? fileInfo.LastWriteTimeUtc : DateTime.MinValue;

							// reachedEnd turns true only when the reader is exhausted.
							// skippedWholeFile marks a skippable failure before the first record.
							long bytesTotal = 0;
							var reachedEnd = false;
							var skippedWholeFile = false;

							var chunks = readJsonItems
							             	? ReadJsonItems(owner, executionOptions, absoluteFilePath)
							             	: ReadFileLines(owner, executionOptions, sqlExecutionStep, absoluteFilePath, partitionCode, filePartitionCode, swaggerObjectDefinition, fullQualifiedTableName);

							// The enumerator is driven by hand because C# forbids yield return
							// inside a try block that has a catch clause. Each record is processed
							// inside the try into rowsBatch, and its rows are yielded after it.
							using (var chunkEnumerator = chunks.GetEnumerator())
							{
								while (true)
								{
									// The batch is cleared for each record; the previous record's
									// rows have already been yielded.
									rowsBatch.Clear();

									var record = default(ReadOnlyMemory<byte>);

									JToken jsonToken;

									try
									{
										// Cancellation is checked before every record. The
										// resulting exception is not a JSON exception, so it falls
										// through to file-level handling.
										cancelToken.ThrowIfCancellationRequested();

										if (!chunkEnumerator.MoveNext())
										{
											reachedEnd = true;

											break;
										}

										record = chunkEnumerator.Current;

										// Incremented before parsing, so a failing record reports
										// its own 1-based number. If the third record is
										// malformed, record 3 is reported.
										recordNumber++;

										bytesTotal += record.Length;

										if (useRowPlan)
										{
											jsonToken = null;

											// The JsonDocument is disposed when this block ends,
											// so the row and its pseudo columns are built entirely
											// inside it.
											using (var measuredRecord = JsonDocument.Parse(record))
											{
												var jsonRoot = measuredRecord.RootElement;

												// A root that is not an object, such as an array or
												// a number, throws an SQL exception. This is not a
												// JSON exception, so it is never skipped as a single
												// erroneous record.
												if (jsonRoot.ValueKind != JsonValueKind.Object)
												{
													throw new DraritixSqlException(
														owner
													,	executionOptions
													,	"itgensgr295"
													,	StringifyFormat.FormatSafe(
															TranslationsUtility.GetTranslationOfKeyWithDefault(
																owner,
																executionOptions,
																"fenladex_sgr295_msg_par3",
																"Record {0:N0} of '{1}' holds {2} where a JSON object is expected, since every record of an NDJSON file is one row."
															)
														,	new object[] { recordNumber, absoluteFilePath, jsonRoot.ValueKind }
														)
													,	TranslationsUtility.GetTranslationOfKeyWithDefault(
															owner,
															executionOptions,
															"fenladex_sgr295_hint",
															"Correct the file, or point the table at a specification whose response is not NDJSON."
														)
													,	null
													,	null
													,	null
													,	false
													,	null
													,	false
													,	null
													,	partitionCode
													);
												}

												// The three null-coalescing throws only guard the
												// plan path, on which all three values are always
												// set together.
												var namedArray2 = RowExtractor.BuildRow(
													owner
												,	executionOptions
												,	sqlExecutionStep
												,	this
												,	swaggerObjectDefinition
												,	queryObject
												,	parameters
												,	effectiveFieldTypes
												,	jsonRoot
												,	partitionCode
												,	absoluteFilePath
												,	fullQualifiedTableName
												,	jsonCheckRules ?? throw new DraritixSystemException(owner, executionOptions, "itgensgr573", "Missing JSON check rules of the file.")
												,	rowPlan ?? throw new DraritixSystemException(owner, executionOptions, "itgensgr574", "Missing row plan of the file.")
												,	unmappedValues ?? throw new DraritixSystemException(owner, executionOptions, "itgensgr575", "Missing unmapped values of the file.")
												,	namedArrayPool
												,	hasCustomFieldTypes
												);

												JsonFieldConversion.FillInPseudoColumnsDuringProcess(
													owner
												,	executionOptions
												,	sqlExecutionStep
												,	swaggerObjectDefinition
												,	JsonValueRef.Of(owner, executionOptions, jsonRoot)
												,	namedArray2
												, 	fields
												,	additionalInfo
												,	pseudoColumnKeys
												,	fullQualifiedTableName
												);

												rowsBatch.Add(namedArray2);

												rowCount++;
											}
										}
										else
										{
											// Fallback path: the record's UTF-8 bytes become a
											// string, are parsed into a JToken, and are extracted
											// against the base path into the batch.
											jsonToken = DeserializeJson<JToken>(owner, executionOptions, sqlExecutionStep, absoluteFilePath, StringFromUtf8Bytes(record), absoluteFilePath, swaggerObjectDefinition, queryObject, partitionCode, parameters);

											ReadDataFromJsonToken(
												owner
											,	executionOptions
											,	sqlExecutionStep
											,	jsonToken
											,	fetchStatistics
											,	basePath
											,	effectiveFieldTypes
											,	rowsBatch
											,	swaggerObjectDefinition
											,	fields
											,	queryObject
											,	parameters
											,	ref rowCount
											,	additionalInfo
											,	swaggerRequestBaseFilePath
											,	partitionCode
											,	pseudoColumnKeys
											,	fullQualifiedTableName
											,	namedArrayPool
											,	hasCustomFieldTypes
											);
										}

										// jsonToken stays null on the row-plan path, so paths are
										// collected only from JToken-parsed records.
										if (collectPaths && jsonToken != null)
										{
											foreach (var jsonPathAndKind in SwaggerSchemaImporter.Flatten(owner, executionOptions, JsonValueRef.Of(owner, executionOptions, jsonToken), null))
											{
												if (!allJsonPathsInUse.ContainsKey(jsonPathAndKind.Item1))
												{
													allJsonPathsInUse.AddSafe(owner, executionOptions, jsonPathAndKind.Item1, jsonPathAndKind.Item2, null, null);
												}
											}
										}
									}
									catch (Exception ex)
									{
										// 
										// Continue if erroneous records are ignored.
										// 
										if (IgnoreErroneousRecords &&
										    (ex is System.Text.Json.JsonException
										     || ex is Newtonsoft.Json.JsonException))
										{
											skippedRecords++;

											if (skippedRecords <= 10)
											{
												DraritixTrace.WriteLine(
													owner
												,	executionOptions
												,	$"Record {recordNumber:N0} of '{absoluteFilePath}' is not valid JSON and is skipped: {ex.Message}"
												,	"itgensgr322"
												,	LoggingLevel.Warning
												);
											}

											continue;
										}

										// recordNumber is still 0 only when the failure came
										// before the first record was taken, for instance from the
										// first MoveNext or from cancellation. Only then can the
										// whole file be skipped and its session discarded.
										if (recordNumber == 0 &&
										    IsSkippableFileException(owner, executionOptions, sqlExecutionStep, ex, absoluteFilePath, partitionCode, fullQualifiedTableName))
										{
											sessionIO.Discard(owner, executionOptions);

											skippedWholeFile = true;

											break;
										}

										// Context for the failure, including up to 4096 characters
										// of the record text and its record number.
										ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-swagger-file-path", Path.GetDirectoryName(absoluteFilePath), false);
										ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-swagger-file-name", Path.GetFileName(absoluteFilePath), false);
										ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-swagger-fetch-partition-service-url", serviceUrlForSelect, false);
										ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-swagger-fetch-partition-partition-code", partitionCode, false);
										ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-swagger-fetch-partition-base-path", basePath, false);
										ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-swagger-fetch-partition-table-name", swaggerObjectDefinition.TableName, false);
										ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-swagger-fetch-partition-query", queryObject?.ToString(), false);
										ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-swagger-fetch-partition-call-safe-name", fullQualifiedTableName, false);
										ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-swagger-get-json", record.Length != 0 ? StringFromUtf8Bytes(record).CutOutWithEllipsis(4096) : null, false);
										ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-swagger-ndjson-record-number", recordNumber, false);

										// Error details are recorded even if the file is then
										// ignored, so the session completes as failed. An ignored
										// file ends the loop without reaching its end, and the
										// rows already yielded stay delivered.
										succeeded = false;
										errorMessages = ex.GetAllMessages(owner, executionOptions, false, null, true, true, true, true);
										errorCode = ex.GetMessageCode(owner, executionOptions, "itgensgr350");

										if (!TryIgnoreErroneousFile(owner, executionOptions, sqlExecutionStep, ex, absoluteFilePath, partitionCode, fullQualifiedTableName, erroneousFileCounter))
										{
											throw;
										}

										break;
									}

									// Rows are registered before duplicates are removed, so the
									// read count includes rows skipped below.
									sqlFileReads?.RegisterRowsRead(owner, executionOptions, rowsBatch.Count);

									foreach (var namedArray2 in rowsBatch)
									{
										// Duplicates are still added to the index collector,
										// because indexing happens before the duplicate check.
										if (activeFileIndexContext != null)
										{
											indexCollector?.AddRow(owner, executionOptions, namedArray2, activeFileIndexContext.ExtraNames);
										}

										if (duplicateKeys != null &&
										    IsDuplicateRow(owner, executionOptions, namedArray2, recordNumber, fullQualifiedTableName, swaggerObjectDefinition.PrimaryKeyField, duplicateHandling, duplicateKeys))
										{
											continue;
										}

										// The record number serves as the row number in the file,
										// so several rows from one record share the same number.
										AddTraversedRelativeFilePath(namedArray2, pseudoColumnKeys, fileDirectory, fileName, recordNumber);

										rowsRead++;

										// 
										// If rows are read faster than consumed, the period where rows are placed in the queue
										// is lengthened and could cause long-running queries to miss their time-out. Check during fetch in this case.
										// 
										CheckCancellationOnRowsRead(owner, executionOptions, rowsRead);

										// 
										// It is more important to cooperate with the outside controlling loop for threading than to await the yield.
										// 
										yield return namedArray2;
									}
								}

								// The code after the loop runs only when the loop breaks or the
								// reader is exhausted. If the caller disposes the iterator early,
								// unmapped values are not logged and indexRecorded stays false.
								if (unmappedValues != null)
								{
									JsonFieldConversion.LogUnmappedJsonValues(
										owner,
										executionOptions,
										sqlExecutionStep,
										this,
										swaggerObjectDefinition,
										partitionCode,
										absoluteFilePath,
										fullQualifiedTableName,
										unmappedValues
									);
								}

								if (skippedRecords > 0)
								{
									DraritixTrace.WriteLine(
										owner
									,	executionOptions
									,	$"Skipped {skippedRecords:N0} of the {recordNumber:N0} records of '{absoluteFilePath}' which are not valid JSON."
									,	"itgensgr323"
									,	LoggingLevel.Warning
									);
								}

								// A file read to its end is described with the size, write time
								// and byte total captured while reading. Otherwise only its file
								// groups are described, and a trace is written unless the whole
								// file was skipped.
								if (indexCollector != null && activeFileIndexContext != null)
								{
									if (reachedEnd)
									{
										DescribeFile(
											owner,
											executionOptions,
											sqlExecutionStep,
											swaggerObjectDefinition,
											activeFileIndexContext,
											indexCollector,
											partitionCode,
											absoluteFilePath,
											fullQualifiedTableName,
											indexedSize,
											indexedLastWrite,
											bytesTotal
										);
									}
									else
									{
										if (!skippedWholeFile)
										{
											DraritixTrace.WriteLine(
												owner
											,	executionOptions
											,	$"The file '{partitionCode}' was not read to its end, so it is not described in the index."
											,	"itgensgr310"
											,	LoggingLevel.Info
											,	null
											,	null
											,	null
											,	null
											,	null
											,	null
											,	fullQualifiedTableName
											,	partitionCode
											);
										}

										DescribeFileGroups(
											owner,
											executionOptions,
											sqlExecutionStep,
											swaggerObjectDefinition,
											activeFileIndexContext,
											null,
											absoluteFilePath,
											fullQualifiedTableName,
											false
										);
									}

									// Prevents the outer finally from describing the file groups a
									// second time.
									indexRecorded = true;
								}
							}
						}
						else if (producesJson)
						{
							// The whole text content is parsed once into a single JToken.
							JToken jsonToken = null;
							var deserializeFailed = false;

							try
							{
								cancelToken.ThrowIfCancellationRequested();

								jsonToken = DeserializeJson<JToken>(owner, executionOptions, sqlExecutionStep, absoluteFilePath, textContent, absoluteFilePath, swaggerObjectDefinition, queryObject, partitionCode, parameters);
							}
							catch (Exception ex)
							{
								ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-swagger-fetch-partition-service-url", serviceUrlForSelect, false);
								ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-swagger-fetch-partition-partition-code", partitionCode, false);
								ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-swagger-fetch-partition-base-path", basePath, false);
								ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-swagger-fetch-partition-table-name", swaggerObjectDefinition.TableName, false);
								ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-swagger-fetch-partition-query", queryObject?.ToString(), false);
								ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-swagger-fetch-partition-call-safe-name", fullQualifiedTableName, false);
								ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-swagger-get-json", textContent, false);

								succeeded = false;
								errorMessages = ex.GetAllMessages(owner, executionOptions, false, null, true, true, true, true);
								errorCode = ex.GetMessageCode(owner, executionOptions, "itgensgr351");

								// When the file is ignored, no rows are yielded, but the session
								// still completes with the recorded error.
								if (!TryIgnoreErroneousFile(owner, executionOptions, sqlExecutionStep, ex, absoluteFilePath, partitionCode, fullQualifiedTableName, erroneousFileCounter))
								{
									throw;
								}

								deserializeFailed = true;
							}

							if (!deserializeFailed)
							{
								// Sized with the clamped page size as a capacity hint.
								var rowsBatch = new List<NamedArray>(pageSize);

								ReadDataFromJsonToken(
									owner
								,	executionOptions
								,	sqlExecutionStep
								,	jsonToken
								,	fetchStatistics
								,	basePath
								,	effectiveFieldTypes
								,	rowsBatch
								,	swaggerObjectDefinition
								,	fields
								,	queryObject
								,	parameters
								,	ref rowCount
								,	additionalInfo
								,	swaggerRequestBaseFilePath
								,	partitionCode
								,	pseudoColumnKeys
								,	fullQualifiedTableName
								,	namedArrayPool
								,	hasCustomFieldTypes
								);

								if (collectPaths && jsonToken != null)
								{
									foreach (var jsonPathAndKind in SwaggerSchemaImporter.Flatten(owner, executionOptions, JsonValueRef.Of(owner, executionOptions, jsonToken), null))
									{
										if (!allJsonPathsInUse.ContainsKey(jsonPathAndKind.Item1))
										{
											allJsonPathsInUse.AddSafe(owner, executionOptions, jsonPathAndKind.Item1, jsonPathAndKind.Item2, null, null);
										}
									}
								}

								var duplicateRowHandlingMode = GetDuplicateRowHandlingModeUlt(owner, executionOptions, sqlExecutionStep, swaggerObjectDefinition);

								// Overwritten with the actual number of rows extracted from the
								// document.
								pageSize = rowsBatch.Count;

								sqlFileReads?.RegisterRowsRead(owner, executionOptions, rowsBatch.Count);

								// Tracks each surviving row's position in the original batch by
								// reference. If B is removed from A, B, C and A and C come back in
								// that order, the loop numbers them 1 and 3.
								var jsonRowIndexInFile = 0;

								foreach (var namedArray2 in RemoveDuplicateRows(owner, executionOptions, rowsBatch, fullQualifiedTableName, swaggerObjectDefinition.PrimaryKeyField, duplicateRowHandlingMode))
								{
									// The file index needs the array row number of the data, but the row result collects rows from multiple files and might hold them out of order.
									while (jsonRowIndexInFile < rowsBatch.Count && !ReferenceEquals(rowsBatch[jsonRowIndexInFile], namedArray2))
									{
										jsonRowIndexInFile++;
									}

									AddTraversedRelativeFilePath(namedArray2, pseudoColumnKeys, Path.GetDirectoryName(absoluteFilePath) ?? string.Empty, Path.GetFileName(absoluteFilePath), jsonRowIndexInFile + 1);

									rowsRead++;

									CheckCancellationOnRowsRead(owner, executionOptions, rowsRead);

									// 
									// It is more important to cooperate with the outside controlling loop for threading than to await the yield.
									// 
									yield return namedArray2;
								}
							}
						}
						else if (producesBinaryDocument | producesTextDocument | producesCsvDocument | producesXmlDocument | producesImageDocument)
						{
							var documentFields = swaggerObjectDefinition.GetFields(owner, executionOptions, sqlExecutionStep);

							object documentValue;
							string documentColumnName;

							if (producesTextDocument)
							{
								documentValue = textContent;
								// A table with exactly one field stores the content under that
								// field's name. With zero or several fields, a fixed name is used
								// instead, such as "TEXT" here.
								documentColumnName = documentFields.Count == 1 ? documentFields[0].Name : "TEXT";
							}
							else if (producesCsvDocument)
							{
								documentValue = textContent;
								documentColumnName = documentFields.Count == 1 ? documentFields[0].Name : "CSV";
							}
							else if (producesXmlDocument)
							{
								documentValue = textContent;
								documentColumnName = documentFields.Count == 1 ? documentFields[0].Name : "XML";
							}
							else if (producesImageDocument)
							{
								documentValue = textContent;
								documentColumnName = documentFields.Count == 1 ? documentFields[0].Name : "IMAGE";
							}
							else
							{
								// Only the binary fallback stores the raw bytes. The named kinds
								// above all store the text content.
								documentValue = rawContent;
								documentColumnName = documentFields.Count == 1 ? documentFields[0].Name : "DOCUMENT";
							}

							// Capacity 1 covers the document column; pseudo columns are added
							// afterwards.
							var namedArray2 = NamedArray.CreateWithPooling(owner, executionOptions, namedArrayPool, 1);

							namedArray2[documentColumnName] = documentValue;

							AddTraversedRelativeFilePath(namedArray2, pseudoColumnKeys, Path.GetDirectoryName(absoluteFilePath) ?? string.Empty, Path.GetFileName(absoluteFilePath), 1L);

							ParameterTreeBuilder.FillInPseudoColumnsDuringProcess(
								owner
							,	executionOptions
							,	sqlExecutionStep
							,	swaggerObjectDefinition
							,	null
							,	namedArray2
							, 	fields
							,	additionalInfo
							,	pseudoColumnKeys
							,	fullQualifiedTableName
							);

							rowsRead++;

							sqlFileReads?.RegisterRowsRead(owner, executionOptions, 1L);

							yield return namedArray2;
						}
						else
						{
							// Reached when content types are declared but none of the format flags
							// is set. The message lists the declared types.
							var bits = StringifyFormat.JoinNull(", ", produces);

							throw new DraritixSystemException(
								owner
							,	executionOptions
							,	"itgensgr239"
							,	$"Unsupported response content type(s) '{bits}' on table '{fullQualifiedTableName}'."
							);
						}

						// Reaching the row limit is traced only; nothing stops or throws here.
						if (queryObject?.EffectiveMaximumNumberOfRows != null &&
						    rowCount >= queryObject.EffectiveMaximumNumberOfRows.Value)
						{
							DraritixTrace.WriteLine(
								owner
							,	executionOptions
							,	$"Requested number of rows {queryObject.EffectiveMaximumNumberOfRows:N0} has been fetched: {rowCount:N0} rows."
							,	"itgensgr240"
							,	LoggingLevel.Info
							,	null
							,	null
							,	null
							,	rowCount
							,	null
							,	null
							,	null
							,	partitionCode
							,	null
							,	fetchStatistics?.RemoteCorrelationIds
							);
						}

						fetchStatistics = null;

						try
						{
							if (collectPaths)
							{
								// A table is flagged only when its available fields exceed 25
								// times the number of paths actually seen.
								int fieldsPerPathThreshold = 25;

								if (!string.IsNullOrEmpty(basePath))
								{
									// Restricts the paths to those under the base path and strips
									// the prefix. With base path "data", "data.id" becomes "id",
									// while "other.x" and "data" itself are dropped.
									var basePathWithPeriod = basePath + ".";
									var basePathWithPeriodLength = basePathWithPeriod.Length;

									allJsonPathsInUse = allJsonPathsInUse
										.Where(pathAndKind => pathAndKind.Key.StartsWith(basePathWithPeriod))
										.ToDictionarySafe(
											owner
										,	executionOptions
										,	pathAndKind => pathAndKind.Key.Substring(basePathWithPeriodLength)
										,	pathAndKind => pathAndKind.Value
										,	null
										);
								}

								if (allJsonPathsInUse.Any())
								{
									var availableFields = swaggerObjectDefinition.GetFields(owner, executionOptions, sqlExecutionStep);

									// Both limits must be exceeded. With 8 paths in use, the
									// second limit is 200, so 500 available fields throw if
									// MaximumDiscoveredColumnCount is also below 500.
									if (availableFields.Count > MaximumDiscoveredColumnCount &&
									    availableFields.Count > allJsonPathsInUse.Count * fieldsPerPathThreshold)
									{
										DraritixTrace.WriteLine(
											owner
										,	executionOptions
										,	$"WARNING! You might want to reduce this number {availableFields.Count:N0} of available fields. It slows down calculation considerably and most of them are empty probably."
										,	"itgensgr241"
										,	LoggingLevel.Warning
										,	null
										,	null
										,	null
										,	availableFields.Count
										,	null
										,	null
										,	null
										,	partitionCode
										);

										// Pairs each column with whether its source path was seen.
										// From these pairs, GetJsonPathsNotToBeDescended suggests
										// rules along with their column counts.
										var columnsInUse = availableFields
											.Select(column => (column, column.SourcePath != null && allJsonPathsInUse.ContainsKey(column.SourcePath)))
											.ToList();

										var ignoreRules = GetJsonPathsNotToBeDescended(owner, executionOptions, columnsInUse);

										var optimizeMessage = $"Optimize current excessive number {availableFields.Count:N0} of columns of object {swaggerObjectDefinition.TableName} by including these in JsonPathsNotToBeDescended:{Environment.NewLine}"
										                      + StringifyFormat.JoinNull(Environment.NewLine, ignoreRules.Select(rule => $"{rule.Key} ({rule.Value:N0} columns)"));

										DraritixTrace.WriteLine(
											owner
										,	executionOptions
										,	optimizeMessage
										,	"itgensgr242"
										,	LoggingLevel.Info
										,	null
										,	null
										,	null
										,	null
										,	null
										,	null
										,	fullQualifiedTableName
										,	partitionCode
										);

										throw new DraritixSystemException(
											owner
										,	executionOptions
										,	"itgensgr243"
										,	optimizeMessage
										,	null
										,	null
										,	null
										,	null
										,	false
										,	null
										,	false
										,	null
										,	partitionCode
										);
									}

									// Paths with values that no column's source path matches count
									// as unknown. Paths containing the array wildcard "[*]" are
									// never reported.
									var columnPaths = new HashSet<string>(availableFields.Select(column => column.SourcePath).WhereNotNullOrEmpty());

									var unknownPaths = new List<(string, JsonRefKind)>();

									foreach (var pathAndKind in allJsonPathsInUse)
									{
										if (!columnPaths.Contains(pathAndKind.Key) && !pathAndKind.Key.Contains("[*]"))
										{
											unknownPaths.Add((pathAndKind.Key, pathAndKind.Value));
										}
									}

									if (unknownPaths.Count > 0)
									{
										var unknownPathsCode = "itgensgr244";

										var unknownPathsMessage = $"The following {unknownPaths.Count:N0} JSON paths contain values but are not included as columns of table '{swaggerObjectDefinition.TableName}' on '{swaggerObjectDefinition.ServiceUrlForSelect}'.";

										// Tuples sort by path first and then by kind, which makes
										// the listed paths stable.
										unknownPaths.Sort();

										var unknownPathsList = StringifyFormat.JoinNull(Environment.NewLine, unknownPaths.Select(pathAndKind => $"{pathAndKind.Item1} ({pathAndKind.Item2})"));

										var unknownPathsHint = $"Make sure the paths have not been listed as excluded in JsonPathsNotToBeDescended:{Environment.NewLine}{unknownPathsList}{Environment.NewLine}Alternatively you can temporarily disable this check by setting the ignore-values-unknown-path setting to true.";

										var unknownPathsException = new DraritixSystemException(
											owner
										,	executionOptions
										,	unknownPathsCode
										,	unknownPathsMessage
										,	unknownPathsHint
										,	null
										,	swaggerObjectDefinition.TableName
										,	null
										,	false
										,	null
										,	false
										,	null
										,	partitionCode
										);

										// Unknown paths throw unless IgnoreValuesUnknownPath is
										// set. When it is set, they are only reported as a
										// warning.
										if (!IgnoreValuesUnknownPath)
										{
											throw unknownPathsException;
										}

										Manager.HandleUnexpectedException(owner, executionOptions, null, unknownPathsException, false, null, false, null, LoggingLevel.Warning);
									}
								}
							}
						}
						catch (Exception ex)
						{
							// Every failure of the path checks is enriched with table context and
							// rethrown unchanged.
							ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-swagger-fetch-partition-partition-code", partitionCode, false);
							ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-swagger-fetch-partition-table-name", swaggerObjectDefinition.TableName, false);
							ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-swagger-fetch-partition-query", queryObject?.ToString(), false);
							ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-swagger-fetch-partition-call-safe-name", fullQualifiedTableName, false);

							throw;
						}
					}
					finally
					{
						if (activitySpan != null)
						{
							executionOptions.EndActivitySpanLocked(owner, activitySpan);
						}
					}

					// Reached only when all reading and checking above finished without an
					// escaping exception.
					bytesCounted = true;
				}
				finally
				{
					// The elapsed time is split using a fixed multiplier: 1000 ms with a
					// multiplier of 0.2 gives 200 ms of CPU and 800 ms of non-CPU time.
					var elapsedMilliseconds = (DateTime.UtcNow - sessionIO.StartedUtc).TotalMilliseconds;
					var cpuMilliseconds = elapsedMilliseconds * BaseSystemHelper.DurationCpuMultiplierFile;
					var nonCpuMilliseconds = elapsedMilliseconds - cpuMilliseconds;
					var waitMilliseconds = 0d;

					// Discarded sessions are not completed. The run counts as succeeded when the
					// flag is set or no error message was recorded, so a file ignored after a
					// record error is reported with its error.
					if (!sessionIO.IsDiscarded)
					{
						sessionIO.Complete(
							owner
						,	executionOptions
						,	elapsedMilliseconds
						,	cpuMilliseconds
						,	nonCpuMilliseconds
						,	waitMilliseconds
						,	succeeded || errorMessages == null
						,	null
						,	errorMessages
						,	errorCode
						,	null
						,	byteCount
						,	processedBytes
						,	fetchStatus
						,	rowsHandedOn.Count
						,	false
						,	false
						,	false
						,	null
						,	null
						,	null
						,	null
						);
					}

					if (bytesCounted)
					{
						// Registers the listed size, not the bytes actually read, as done.
						sqlExecutionStep?.GaugesOrNull?.RegisterBytesDone(owner, executionOptions, fileSizeListed);
					}

					// Fallback description of the file groups for every exit that did not record
					// the index: JSON and document files, failed fetches, escaping exceptions and
					// early disposal.
					if (activeFileIndexContext != null && !indexRecorded)
					{
						DescribeFileGroups(
							owner
						,	executionOptions
						,	sqlExecutionStep
						,	swaggerObjectDefinition
						,	activeFileIndexContext
						,	null
						,	absoluteFilePath
						,	fullQualifiedTableName
						,	false
						);
					}
				}
			}
		}
	}
}
