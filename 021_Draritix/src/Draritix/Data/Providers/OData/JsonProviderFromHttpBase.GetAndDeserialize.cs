/*
 * Fetches an answer over HTTP for a relative URL and turns it into a typed object from JSON or
 * into an XML document. The JSON method loops: each pass calls HttpWorker, using Post when the
 * object definition names a select method other than GET and GetInternal otherwise. It
 * deserializes only when the body is non-empty and the status is absent, 200 or 206. A parse
 * failure, and when configured an empty 200 or 204 answer, evicts the cached answer and retries
 * after a growing, jittered sleep until a configured number of tries is used. Other outcomes end
 * the loop with default, and any exception leaving the method gets the relative URL and partition
 * properties attached before it is rethrown. The XML method makes a single GetInternal call with
 * no retry loop.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using Draritix.Basics;
using Draritix.Data.Providers.Http;
using Draritix.Data.Providers.OData;

namespace Draritix.Data.Providers.OData
{
    /// <summary>
    /// Provider for reading and writing data from a REST API with JSON data format.
    /// </summary>
    public abstract partial class JsonProviderFromHttpBase
        : HttpBasedProvider, IJsonConsumingProvider
    {
        /// <summary>
        /// Retrieves the JSON formatted response from the relative URL and deserializes it to an instance of type T.
        /// </summary>
        /// <typeparam name="T">The type used for deserialization of the answer.</typeparam>
        /// <param name="owner">Owner of the execution for error reporting and cancellation.</param>
        /// <param name="executionOptions">Execution options.</param>
        /// <param name="sqlExecutionStep">SQL execution step for errors and tracing.</param>
        /// <param name="relativeUrl">The relative URL to use for getting the JSON formatted response.</param>
        /// <param name="parameters">Query parameters.</param>
        /// <param name="objectDefinition">The object definition.</param>
        /// <param name="queryObject">The object query.</param>
        /// <param name="partitionCode">Partition code for error reporting.</param>
        /// <param name="cacheSettings">Settings for caching the retrieved answer.</param>
        /// <param name="mimeType">The mime type to use for reading and writing.</param>
        /// <param name="callSafeNameOverrule">When set, this name is used instead of the standard call safe name.</param>
        /// <param name="dataContainerIdOverrule">When set, this data container is used instead of the standard data container id.</param>
        /// <param name="dataContainerAliasOverrule">When set, this data container is used instead of the standard data container alias.</param>
        /// <param name="headers">Collection of headers to send to the REST API.</param>
        /// <returns>Instance of type T deserialized from the retrieved data.</returns>
        protected internal T GetAndDeserializeJson<T>(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            string relativeUrl,
            ParameterList parameters,
            out ExecutionStatistics executionStatistics,
            out ODataErrorProcessingInstructions oDataErrorProcessingInstructions,
            ObjectDefinition objectDefinition,
            QueryObject queryObject,
            string partitionCode,
            CacheSettings cacheSettings,
            bool allowRetryOnConnectionLoss,
            bool preventRetryOnAuthenticationFailure,
            string mimeType = "application/json",
            string callSafeNameOverrule = null,
            string dataContainerIdOverrule = null,
            string dataContainerAliasOverrule = null,
            string publicQueryParameters = null,
            bool authenticate = true,
            Dictionary<string, string> headers = null)
        {
            try
            {
                // The config is read once, so every try in this call uses the same limits, sleep
                // settings and empty-answer rule.
                var httpWorkerConfig = HttpWorkerConfig;

                string jsonString;
                int l;
                // The result stays default on every path that does not deserialize successfully,
                // and that default is what gets returned there.
                T result = default;
                // Both out parameters must be assigned before any exit; each HTTP call below
                // overwrites them with the statistics and error instructions of the latest try.
                executionStatistics = null;
                oDataErrorProcessingInstructions = default;

                // The sleep starts at the initial value and grows per retry; invalid-JSON and
                // empty-answer retries share this variable, so a mix of both failures continues
                // one backoff sequence.
                var invalidJsonOnGetSleepMs = httpWorkerConfig.invalidJsonOnGetSleepInitialMs;
                // The name is used only for logging, exception and sleep labels; the HTTP calls
                // still get callSafeNameOverrule as passed. It is null when there is no override
                // and objectDefinition is null.
                var callSafeName = string.IsNullOrEmpty(callSafeNameOverrule)
                    ? objectDefinition?.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep)
                    : callSafeNameOverrule;
                var tries         = 0;
                var stopRetrying  = false;

                while (!stopRetrying)
                {
                    // Tries count from 1, and a retry happens only while tries is below the
                    // maximum. With a maximum of 3, failures on tries 1 and 2 retry and a failure
                    // on try 3 gives up, so at most three requests are made.
                    tries++;

                    // The body-carrying path needs an ODataObjectDefinition whose select method is
                    // set and is not GET in any letter case; "get" or an empty method takes the
                    // GetInternal path.
                    if (objectDefinition is ODataObjectDefinition odObjDef
                        && !string.IsNullOrEmpty(odObjDef.HttpMethodForSelect)
                        && !string.Equals(odObjDef.HttpMethodForSelect, "GET", StringComparison.OrdinalIgnoreCase)
                       )
                    {
                        // The configured select method, request body and content type come from
                        // the object definition; this call does not pass the data container id or
                        // alias overrules.
                        jsonString = HttpWorker.Post(owner, executionOptions, sqlExecutionStep, this, "READ", relativeUrl, headers, odObjDef.RequestBodyForSelect, null, cacheSettings, objectDefinition, queryObject, allowRetryOnConnectionLoss, parameters, out executionStatistics, out oDataErrorProcessingInstructions, mimeType, odObjDef.RequestContentTypeForSelect, authenticate, preventRetryOnAuthenticationFailure, partitionCode, odObjDef.HttpMethodForSelect, callSafeNameOverrule, true, publicQueryParameters);
                    }
                    else
                    {
                        jsonString = HttpWorker.GetInternal(owner, executionOptions, sqlExecutionStep, this, relativeUrl, headers, mimeType, objectDefinition, queryObject, partitionCode, cacheSettings, callSafeNameOverrule, allowRetryOnConnectionLoss, preventRetryOnAuthenticationFailure, parameters, dataContainerIdOverrule, dataContainerAliasOverrule, true, out executionStatistics, out oDataErrorProcessingInstructions, publicQueryParameters, authenticate);
                    }

                    // The length is in characters and is later logged as the number of record
                    // bytes.
                    l = jsonString?.Length ?? 0;
                    DateTime deserializationStart = DateTime.UtcNow;

                    // A missing status code is treated like success, so a non-empty body without
                    // statistics is still deserialized.
                    if (!string.IsNullOrEmpty(jsonString)
                        && (executionStatistics?.ResponseStatusCode == null
                            || executionStatistics?.ResponseStatusCode == HttpStatusCode.OK
                            || executionStatistics?.ResponseStatusCode == HttpStatusCode.PartialContent)
                       )
                    {
                        try
                        {
                            result = DeserializeJson<T>(owner, executionOptions, sqlExecutionStep, relativeUrl, jsonString, relativeUrl, objectDefinition, queryObject, partitionCode, parameters);

                            stopRetrying = true;
                        }
                        catch (Exception exc) when (IsJsonParseFailure(exc))
                        {
                            HttpWorker.EvictAnswerFromCaches(owner, executionOptions, sqlExecutionStep, this, cacheSettings, relativeUrl, objectDefinition, partitionCode, callSafeNameOverrule, dataContainerIdOverrule, dataContainerAliasOverrule);

                            // Example: with an initial sleep of 1000 ms, a multiplicator of 2 and
                            // a maximum of 5000 ms, the base sleeps before tries 2 to 5 are 1000,
                            // 2000, 4000 and 5000 ms, each scaled by the jitter factor.
                            if (tries < httpWorkerConfig.invalidJsonOnGetMaxTries)
                            {
                                var invalidJsonMessage = $"Try again on receiving invalid JSON: try #{tries:N0}, maximum tries {httpWorkerConfig.invalidJsonOnGetMaxTries:N0}.";
                                Exception loggingException = new DraritixSystemException(owner, executionOptions, "itgenoda336", invalidJsonMessage, innerException: exc, partitionCode: partitionCode, tableName: callSafeName, parameter1: tries.ToString());

                                ((IBasicProviderManager)Manager).HandleUnexpectedException(owner, executionOptions, null, loggingException, false, null, false, null, LoggingLevel.Warning, null, null, null, this);
                                // The wait is the base sleep times (1 + variation factor), which
                                // spreads retries from parallel callers over time.
                                ThreadUtility.Sleep(owner, executionOptions, sqlExecutionStep, (int)(invalidJsonOnGetSleepMs * (1 + HttpWorker.NextTimeVariationOnExceptionFactor())), "itgenoda789", "invalid json rate limit odata api", partitionCode, callSafeName, tries);

                                // The multiplicator is applied after the sleep, so the first retry
                                // always waits the initial amount.
                                invalidJsonOnGetSleepMs = (int)(invalidJsonOnGetSleepMs * httpWorkerConfig.invalidJsonOnGetSleepMultiplicator);

                                if (invalidJsonOnGetSleepMs > httpWorkerConfig.invalidJsonOnGetSleepMaxMs)
                                {
                                    invalidJsonOnGetSleepMs = httpWorkerConfig.invalidJsonOnGetSleepMaxMs;
                                }

                                stopRetrying = false;
                            }
                            else
                            {
                                stopRetrying = true;

                                // Once the tries are used up, the raw JSON text is attached to the
                                // exception data and the original exception is rethrown with its
                                // stack. The outer catch then adds the URL.
                                exc.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-get-json", jsonString, false);

                                throw;
                            }
                        }
                        catch (Exception exc)
                        {
                            // Any other deserialization error is not retried; the JSON is attached
                            // for diagnosis and the exception propagates.
                            exc.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-get-json", jsonString, false);

                            stopRetrying = true;

                            throw;
                        }

                        DraritixTrace.WriteLine(owner, executionOptions, $"Retrieved {l:N0} characters of JSON-formatted data for type '{typeof(T).Name}'.", "itgenoda424", LoggingLevel.Debug, providerAlias: this.Name, dataContainerAlias: DataContainerAlias, partitionCode: partitionCode, statementNodeCallName: callSafeName, remoteCorrelationIds: executionStatistics?.RemoteCorrelationIds, numberOfRecordsBytes: l);

                        // The continue goes back to the loop condition, which is now false, so the
                        // loop ends and the deserialized result is returned.
                        continue;
                    }

                    // Reaching here with a non-empty body means the status was neither 200 nor
                    // 206, so the answer is not parsed. The result is default, and no retry
                    // happens.
                    if (!string.IsNullOrEmpty(jsonString))
                    {
                        result = default;
                        if (!string.IsNullOrEmpty(jsonString))
                        {
                            DraritixTrace.WriteLine(owner, executionOptions, $"Retrieved JSON-formatted data for type '{typeof(T).Name}' in combination with HTTP error {executionStatistics?.ResponseStatusCode}.", "itgenoda826", LoggingLevel.Debug, providerAlias: this.Name, dataContainerAlias: DataContainerAlias, partitionCode: partitionCode, statementNodeCallName: callSafeName, remoteCorrelationIds: executionStatistics?.RemoteCorrelationIds);
                        }
                        else
                        {
                            DraritixTrace.WriteLine(owner, executionOptions, $"Retrieved no JSON-formatted data for type '{typeof(T).Name}' in combination with HTTP error {executionStatistics?.ResponseStatusCode}.", "itgenoda825", LoggingLevel.Debug, providerAlias: this.Name, dataContainerAlias: DataContainerAlias, partitionCode: partitionCode, statementNodeCallName: callSafeName, remoteCorrelationIds: executionStatistics?.RemoteCorrelationIds);
                        }

                        stopRetrying = true;

                        continue;
                    }

                    // From here on jsonString is null or empty, because every non-empty body was
                    // handled above.
                    if (httpWorkerConfig.emptyAnswerIsErrorOnRead)
                    {
                        // Only empty 200 and 204 answers count as errors to retry; an empty body
                        // with any other status falls through to return default.
                        if (executionStatistics?.ResponseStatusCode == HttpStatusCode.OK || executionStatistics?.ResponseStatusCode == HttpStatusCode.NoContent)
                        {
                            HttpWorker.EvictAnswerFromCaches(owner, executionOptions, sqlExecutionStep, this, cacheSettings, relativeUrl, objectDefinition, partitionCode, callSafeNameOverrule, dataContainerIdOverrule, dataContainerAliasOverrule);

                            if (tries < httpWorkerConfig.invalidJsonOnGetMaxTries)
                            {
                                DraritixTrace.WriteLine(owner, executionOptions, $"Try again on receiving an empty answer with HTTP {(int?)executionStatistics?.ResponseStatusCode}: try #{tries:N0}, maximum tries {httpWorkerConfig.invalidJsonOnGetMaxTries:N0}.", "itgenhbr268", LoggingLevel.Warning, providerAlias: this.Name, dataContainerAlias: DataContainerAlias, partitionCode: partitionCode, statementNodeCallName: callSafeName);
                                ThreadUtility.Sleep(owner, executionOptions, sqlExecutionStep, (int)(invalidJsonOnGetSleepMs * (1 + HttpWorker.NextTimeVariationOnExceptionFactor())), "itgenhbr269", "empty answer odata api", partitionCode, callSafeName, tries);

                                // This caps the growth in one expression, with the same effect as
                                // the separate cap in the invalid-JSON branch.
                                invalidJsonOnGetSleepMs = System.Math.Min((int)(invalidJsonOnGetSleepMs * httpWorkerConfig.invalidJsonOnGetSleepMultiplicator), httpWorkerConfig.invalidJsonOnGetSleepMaxMs);

                                stopRetrying = false;
                            }
                            else
                            {
                                // When the tries are used up, a translated user message with the
                                // relative URL is thrown. The outer catch then adds the URL and
                                // partition properties.
                                throw new DraritixSqlException(owner, executionOptions, "itgenoda020", StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_oda020_user_message_par1"), relativeUrl), partitionCode: partitionCode, tableName: callSafeName);
                            }

                            // This continue is reached only after a sleep, because the exhausted
                            // case threw. It starts the next try.
                            continue;
                        }
                    }

                    // This is the final fall-through for an empty answer, either with the
                    // empty-answer rule off or with a status other than 200 or 204. The method
                    // logs and returns default without retrying.
                    result = default;
                    if (!string.IsNullOrEmpty(jsonString))
                    {
                        DraritixTrace.WriteLine(owner, executionOptions, $"Retrieved JSON-formatted data for type '{typeof(T).Name}' in combination with HTTP error {executionStatistics?.ResponseStatusCode}.", "itgenoda705", LoggingLevel.Debug, providerAlias: this.Name, dataContainerAlias: DataContainerAlias, partitionCode: partitionCode, statementNodeCallName: callSafeName, remoteCorrelationIds: executionStatistics?.RemoteCorrelationIds);
                    }
                    else
                    {
                        DraritixTrace.WriteLine(owner, executionOptions, $"Retrieved no JSON-formatted data for type '{typeof(T).Name}' in combination with HTTP error {executionStatistics?.ResponseStatusCode}.", "itgenoda425", LoggingLevel.Debug, providerAlias: this.Name, dataContainerAlias: DataContainerAlias, partitionCode: partitionCode, statementNodeCallName: callSafeName, remoteCorrelationIds: executionStatistics?.RemoteCorrelationIds);
                    }

                    stopRetrying = true;
                }

                return result;
            }
            catch (Exception exc)
            {
                // Every exception leaving the method, including the deliberate rethrows above,
                // gets the relative URL and the partition properties added to its data. The bare
                // throw keeps the original stack.
                exc.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-get-relative-url", relativeUrl, false);

                AddPartitionPropertiesToException(owner, executionOptions, sqlExecutionStep, exc, partitionCode, objectDefinition, queryObject, parameters);

                throw;
            }
        }

        /// <summary>
        /// Gets the XML answer to a relative URL as a document, as <see cref="GetAndDeserializeJson{T}"/> does for
        /// JSON; null when the answer is empty or has another status than 200 OK.
        /// </summary>
        protected internal System.Xml.XmlDocument GetAndDeserializeXml(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            string relativeUrl,
            ParameterList parameters,
            out ExecutionStatistics executionStatistics,
            out ODataErrorProcessingInstructions oDataErrorProcessingInstructions,
            ObjectDefinition objectDefinition,
            QueryObject queryObject,
            string partitionCode,
            CacheSettings cacheSettings,
            bool allowRetryOnConnectionLoss,
            bool preventRetryOnAuthenticationFailure,
            string mimeType = "application/xml",
            string callSafeNameOverrule = null)
        {
            // This makes one request without custom headers, data container overrules or public
            // query parameters, and with authentication on. It has no invalid-answer retry or
            // cache eviction, unlike the JSON method.
            string xml = HttpWorker.GetInternal(owner, executionOptions, sqlExecutionStep, this, relativeUrl, null, mimeType, objectDefinition, queryObject, partitionCode, cacheSettings, callSafeNameOverrule, allowRetryOnConnectionLoss, preventRetryOnAuthenticationFailure, parameters, null, null, true, out executionStatistics, out oDataErrorProcessingInstructions, null, true);

            // A missing status counts as 200 OK, but 206 Partial Content is rejected here even
            // though the JSON method accepts it.
            if (string.IsNullOrEmpty(xml) || (executionStatistics?.ResponseStatusCode ?? HttpStatusCode.OK) != HttpStatusCode.OK)
            {
                return null;
            }

            // With XmlResolver set to null, external DTDs and entities are not fetched while the
            // document loads.
            var document = new System.Xml.XmlDocument { XmlResolver = null };

            // Malformed XML makes LoadXml throw, and the exception propagates without the URL or
            // partition data that the JSON method adds.
            document.LoadXml(xml);

            return document;
        }
    }
}
