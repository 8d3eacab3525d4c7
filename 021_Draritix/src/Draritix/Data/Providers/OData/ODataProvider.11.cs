/*
 * Fetches OData responses over HTTP as text and turns them into typed objects through JSON, or
 * into an XmlDocument, retrying with growing randomized delays when the body fails to parse. Both
 * deserializing methods call GetInternal, check the status code in the ExecutionStatistics it
 * outputs, and then parse the text. On a parse exception they report a warning to the provider
 * manager, sleep and loop again. Other failures get the received text, relative URL and partition
 * details attached to the exception before it is rethrown. Get and GetBytes are thin forwarders to
 * GetInternal and GetBytesInternal, and StringToXmlDocument picks strict or relaxed XML loading
 * from two provider settings.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Mime;
using System.Xml;

using Draritix.Basics;
using Draritix.Data.Providers.Http;
using Draritix.Data.Providers.OData;

using Microsoft.Win32;

using Newtonsoft.Json;

namespace Draritix.Data.Providers.OData;

/// <summary>
/// Draritix Data Provider based on the OData protocol for ADO.Net consumers.
/// </summary>
public abstract partial class ODataProvider : HttpBasedProvider
{
    /// <inheritdoc cref="GetAndDeserializeJson{T}(Draritix.Basics.GlobalState, Draritix.Basics.ExecutionOptions, SqlExecutionStep, string, ParameterList, out Draritix.Basics.ExecutionStatistics, out ODataErrorProcessingInstructions, ObjectDefinition, QueryObject, string, CacheSettings, bool, bool, string, string, string, string, bool, Dictionary{string, string})" />
    protected internal T GetAndDeserializeJson<T>(
        GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string relativeUrl,
        ParameterList parameters,
        out ExecutionStatistics executionStatistics, out ODataErrorProcessingInstructions oDataErrorProcessingInstructions, ObjectDefinition objectDefinition, QueryObject queryObject,
        string partitionCode, CacheSettings cacheSettings, bool allowRetryOnConnectionLoss, bool preventRetryOnAuthenticationFailure,
        string mimeType = "application/json", string callSafeNameOverrule = null,
        string dataContainerIdOverrule = null,
        string publicQueryParameters = null,
        bool authenticate = true,
        Dictionary<string,string> headers = null)
    {
        try
        {
            T result = default;

            // Counts every attempt including the first; it is incremented before the request, so
            // it equals the number of the current attempt when compared against the maximum.
            int invalidJsonOnGetTries = 0;
            // Despite its name, true here ends the loop: the success, empty-body, error-status and
            // final-failure paths set it to true, and only a retried invalid-JSON attempt leaves
            // it false.
            bool retry = false;

            // Per-call delay before the next retry; it starts at the shared initial value and
            // grows after each failed parse.
            long invalidJsonOnGetSleepMs = Providers.OData.ODataProvider.invalidJsonOnGetSleepInitialMs;

            // The out parameters must be assigned on every path; GetInternal overwrites them on
            // each attempt, so after retries they describe the last request.
            executionStatistics = null;
            oDataErrorProcessingInstructions = null;

            // A non-empty override wins; otherwise the object's qualified name is used, or null
            // when objectDefinition is null. It is used only for tracing and exception context,
            // while GetInternal receives the raw override.
            string callSafeName = string.IsNullOrEmpty(callSafeNameOverrule) ? objectDefinition?.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep) : callSafeNameOverrule;

            while (!retry)
            {
                invalidJsonOnGetTries ++;

                string json;
                int totalCharactersReceived;

                try
                {
                    // The literal true sits in the slot that Get fills with
                    // throwExceptionOnNonSuccessfulStatusCode. A retry issues this whole request
                    // again rather than reparsing the earlier text.
                    json = GetInternal (
                        owner, 
                        executionOptions, sqlExecutionStep, relativeUrl, headers,
                        mimeType, 
                        objectDefinition, queryObject, partitionCode, cacheSettings,
                        callSafeNameOverrule, allowRetryOnConnectionLoss, preventRetryOnAuthenticationFailure, parameters,
                        dataContainerIdOverrule: dataContainerIdOverrule, 
                        true,
                        out executionStatistics, out oDataErrorProcessingInstructions,
                        publicQueryParameters: publicQueryParameters,
                        authenticate);
                    // A null body counts as zero characters, so the trace below never dereferences
                    // null.
                    totalCharactersReceived = json == null? 0: json.Length;
                }
                catch (Exception) 
                {
                    // Rethrows unchanged, preserving the stack, so the outer catch can add the URL
                    // and partition details.
                    throw;
                }

                DateTime finish = DateTime.UtcNow;

                // The body is parsed only when it is non-empty and the status is OK or
                // PartialContent, or is null because no statistics or status were reported.
                if (!string.IsNullOrEmpty(json) && executionStatistics?.ResponseStatusCode is null or HttpStatusCode.OK or HttpStatusCode.PartialContent)
                {
                    try
                    {
                        result = DeserializeJson<T>(owner, executionOptions, sqlExecutionStep, relativeUrl, json, relativeUrl, 
                                                    objectDefinition, queryObject, partitionCode, parameters);
                        retry = true;
                    }
                    catch (JsonReaderException jre)
                    {
                        // Retries only while the attempt number is below the maximum. With a
                        // maximum of 3, attempts 1 and 2 retry and attempt 3 rethrows, so at most
                        // three requests are made; a maximum of 1 or less rethrows on the first
                        // failure.
                        if (invalidJsonOnGetTries < Providers.OData.ODataProvider.invalidJsonOnGetMaxTries)
                        {
                            string messageText = $"Try again on receiving invalid JSON: try #{invalidJsonOnGetTries:N0}, maximum tries {Providers.OData.ODataProvider.invalidJsonOnGetMaxTries:N0}.";

                            // The parse error becomes the inner exception with the attempt number
                            // attached. It is handed to the manager at warning level, not thrown,
                            // so the loop can continue.
                            Exception toReport = new DraritixSystemException(owner, executionOptions, "itgenoda336", messageText, null, null, invalidJsonOnGetTries.ToString(), jre, false, null, false, null, partitionCode, callSafeName);

                            ((IBasicProviderManager)Manager).HandleUnexpectedException(owner, executionOptions, null, toReport, false, null, false, null, LoggingLevel.Warning, null, null, null, this);

                            // The sleep is the current delay times a random factor in [1, 2),
                            // which spreads concurrent retries apart; with a 100 ms delay the
                            // pause falls between 100 ms and just under 200 ms.
                            ThreadUtility.Sleep(owner, executionOptions, sqlExecutionStep, (int) (invalidJsonOnGetSleepMs * (1d + Providers.OData.ODataProvider.rndTimeVariationsOnException.NextDouble())), "itgenoda789", partitionCode, callSafeName, 0);

                            // Grows the delay geometrically, truncating to an int; with a
                            // multiplier of 2, 100 ms becomes 200 ms for the next failure.
                            invalidJsonOnGetSleepMs = (int)(invalidJsonOnGetSleepMs * Providers.OData.ODataProvider.invalidJsonOnGetSleepMultiplicator);

                            // Caps growth so repeated failures never wait longer than the
                            // configured maximum base delay, before the random factor is applied.
                            if (invalidJsonOnGetSleepMs > Providers.OData.ODataProvider.invalidJsonOnGetSleepMaxMs)
                            {
                                invalidJsonOnGetSleepMs = Providers.OData.ODataProvider.invalidJsonOnGetSleepMaxMs;
                            }

                            retry = false;
                        }
                        else
                        {
                            // On the last allowed attempt, the invalid text is stored on the
                            // exception so the malformed payload is visible to whoever catches it.
                            retry = true;
                            jre.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-get-json", json);
                            throw;
                        }
                    }
                    catch (Exception e)
                    {
                        // Any other deserialization failure is not retried; it gets the received
                        // text attached and propagates at once.
                        e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-get-json", json);
                        retry = true;
                        throw;
                    }
                
                    // Also runs after a retried invalid-JSON attempt, because that catch path
                    // completes without throwing, so one trace line is written per parsed attempt.
                    DraritixTrace.WriteLine(
                        owner, executionOptions,
                                      $"Retrieved {totalCharactersReceived:N0} characters of JSON-formatted data for type '{typeof(T).Name}'.",
                                 "itgenoda424",
                                 category:         Name,
                                 objectName:       callSafeName,
                                 partitionCode:    partitionCode,
                                 dataContainer:    DataContainerAlias,
                                 recordsAffected:  totalCharactersReceived);
                }
                else
                {
                    // An empty body or an unaccepted status ends the loop and returns default
                    // (null for reference types) without this method throwing.
                    result = default;

                    if (!string.IsNullOrEmpty(json))
                    {
                        DraritixTrace.WriteLine(
                            owner, executionOptions,
                                    $"Retrieved JSON-formatted data for type '{typeof(T).Name}' in combination with HTTP error {executionStatistics?.ResponseStatusCode}.",
                                     "itgenoda826",
                                     category:         Name,
                                     objectName:       callSafeName,
                                     partitionCode:    partitionCode,
                                     dataContainer:    DataContainerAlias);
                    }
                    else
                    {
                        DraritixTrace.WriteLine(
                            owner, executionOptions,
                                    $"Retrieved no JSON-formatted data for type '{typeof(T).Name}' in combination with HTTP error {executionStatistics?.ResponseStatusCode}.",
                                     "itgenoda425",
                                     category:         Name,
                                     objectName:       callSafeName,
                                     partitionCode:    partitionCode);

                    }
                    retry = true;
                }
            }

            // Holds the parsed object, or default when the response was empty or carried an
            // unaccepted status.
            return result;
        }
        catch (Exception e)
        {
            // Every exception leaving the method, including ones already annotated inside the
            // loop, gets the relative URL added before rethrowing.
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-get-relative-url", relativeUrl);
            
            // Partition, object and query context is added too, so one failing call can be
            // identified among partitioned requests.
            AddPartitionPropertiesToException(owner, executionOptions, sqlExecutionStep, e, partitionCode, objectDefinition, queryObject, parameters);

            throw;
        }
    }

    /// <inheritdoc cref="GetAndDeserializeXml(Draritix.Basics.GlobalState, Draritix.Basics.ExecutionOptions, SqlExecutionStep, string, ParameterList, out Draritix.Basics.ExecutionStatistics, out ODataErrorProcessingInstructions, ObjectDefinition, QueryObject, string, CacheSettings, bool, bool, string, string, string, string, bool, Dictionary{string, string})" />
    protected internal XmlDocument GetAndDeserializeXml(GlobalState owner, ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep, string relativeUrl,
        ParameterList parameters,
        out ExecutionStatistics executionStatistics, out ODataErrorProcessingInstructions oDataErrorProcessingInstructions,
        ObjectDefinition objectDefinition, QueryObject queryObject, string partitionCode, CacheSettings cacheSettings,
        bool allowRetry, bool preventRetryOnAuthenticationFailure,
        string mimeType = "application/xml", string callSafeNameOverrule = null,
        string dataContainerIdOverrule = null,
        string publicQueryParameters = null,
        bool authenticate = true,
        Dictionary<string, string> headers = null)
    {
        try
        {
            XmlDocument result = null;

            // The same retry counters and shared constants as the JSON path are reused for XML
            // parse failures.
            int invalidJsonOnGetTries = 0;
            bool retry = false;

            long invalidJsonOnGetSleepMs = invalidJsonOnGetSleepInitialMs;

            executionStatistics = null;
            oDataErrorProcessingInstructions = null;

            while (!retry)
            {
                invalidJsonOnGetTries ++;

                string xml;
                int totalCharactersReceived;

                try
                {
                    xml = GetInternal (
                        owner, 
                        executionOptions, sqlExecutionStep, relativeUrl, headers,
                        mimeType, 
                        objectDefinition, queryObject, partitionCode, cacheSettings,
                        callSafeNameOverrule, allowRetry, preventRetryOnAuthenticationFailure, parameters,
                        dataContainerIdOverrule, true, 
                        out executionStatistics, out oDataErrorProcessingInstructions,
                        publicQueryParameters: publicQueryParameters,
                        authenticate: authenticate);

                    totalCharactersReceived = xml == null? 0: xml.Length;
                }
                catch (Exception) 
                {
                    throw;
                }

                DateTime finish = DateTime.UtcNow;

                // Stricter than the JSON path: only OK, or a missing status treated as OK, is
                // parsed; PartialContent falls through to the empty-result branch.
                if (!string.IsNullOrEmpty(xml) && (executionStatistics?.ResponseStatusCode ?? HttpStatusCode.OK) == HttpStatusCode.OK)
                {
                    try
                    {
                        // Parsing honours the provider's character-checking settings; only an
                        // XmlException is retried.
                        result = StringToXmlDocument(owner, executionOptions, xml);
                        retry = true;
                    }
                    catch (XmlException xe)
                    {
                        // Same attempt limit as for JSON: with a maximum of 3, the third
                        // XmlException is rethrown.
                        if (invalidJsonOnGetTries < invalidJsonOnGetMaxTries)
                        {
                            string messageText = $"Try again on receiving invalid XML: try #{invalidJsonOnGetTries:N0}, maximum tries {invalidJsonOnGetMaxTries:N0}.";

                            Exception toReport = new DraritixSystemException(owner, executionOptions, "itgenoda783", messageText, null, null, invalidJsonOnGetTries.ToString(), xe);

                            ((IBasicProviderManager)Manager).HandleUnexpectedException(owner, executionOptions, null, toReport, false, null, false, null, LoggingLevel.Warning, null, null, null, this);

                            // The sleep uses the same random factor in [1, 2); the object name is
                            // computed here rather than through an override.
                            ThreadUtility.Sleep(owner, executionOptions, sqlExecutionStep, (int) (invalidJsonOnGetSleepMs * (1d + rndTimeVariationsOnException.NextDouble())), "itgenoda790", partitionCode, objectDefinition?.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep), 0);

                            invalidJsonOnGetSleepMs = (int)(invalidJsonOnGetSleepMs * invalidJsonOnGetSleepMultiplicator);

                            if (invalidJsonOnGetSleepMs > invalidJsonOnGetSleepMaxMs)
                            {
                                invalidJsonOnGetSleepMs = invalidJsonOnGetSleepMaxMs;
                            }

                            retry = false;
                        }
                        else
                        {
                            retry = true;
                            // The malformed XML text is attached to the final exception under its
                            // own key before it is rethrown.
                            xe.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-get-xml", xml);
                            throw;
                        }
                    }
                    catch (Exception e)
                    {
                        // Non-XmlException failures from loading are not retried and propagate
                        // with the received text attached.
                        e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-get-xml", xml);
                        retry = true;
                        throw;
                    }

                    // As in the JSON path, this also runs after a retried parse failure, because
                    // that catch path does not throw.
                    DraritixTrace.WriteLine(
                        owner, executionOptions,
                                      $"Retrieved {totalCharactersReceived:N0} characters of XML-formatted data.",
                                 "itgenoda784",
                                 category: Name,
                                 recordsAffected: totalCharactersReceived);
                }
                else
                {
                    // Returns null rather than throwing when the body is empty or the status is
                    // not OK.
                    result = null;

                    if (!string.IsNullOrEmpty(xml))
                    {
                        DraritixTrace.WriteLine(
                            owner, executionOptions,
                                    $"Retrieved XML-formatted data in combination with HTTP error {executionStatistics?.ResponseStatusCode}.",
                                     "itgenoda785",
                                     category: Name);

                    }
                    else
                    {
                        DraritixTrace.WriteLine(
                            owner, executionOptions,
                                    $"Retrieved no XML-formatted data in combination with HTTP error {executionStatistics?.ResponseStatusCode}.",
                                     "itgenoda786",
                                     category: Name);

                    }
                    retry = true;
                }
            }

            return result;
        }
        catch (Exception e)
        {
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-get-relative-url", relativeUrl);
            
            AddPartitionPropertiesToException(owner, executionOptions, sqlExecutionStep, e, partitionCode, objectDefinition, queryObject, parameters);

            throw;
        }
    }

    /// <summary>
    /// Parses the text strictly or leniently depending on two provider settings, and can rewrite
    /// vertical tabs before parsing.
    /// </summary>
    private XmlDocument StringToXmlDocument(GlobalState owner, ExecutionOptions executionOptions, string xml)
    {
        XmlDocument xmlDocument = new XmlDocument();

        // Only when both checks are enabled is the default strict parser used, which rejects
        // invalid characters and invalid character references.
        if(CheckXmlOnInvalidCharacterReferences && CheckXmlOnInvalidCharacters)
        {
            xmlDocument.LoadXml(xml);
        }
        else
        {
            // If either check is disabled, this reader skips character validation entirely, so
            // both raw invalid characters and out-of-range character references are accepted.
            XmlReaderSettings settings = new XmlReaderSettings
            {
                CheckCharacters = false
            };

            if (!CheckXmlOnInvalidCharacters)
            {
                // When invalid characters are allowed, each vertical tab (0x0B), which XML 1.0
                // forbids, is replaced by a line feed (0x0A). As a result "a\vb" parses as "a\nb".
                xml = xml.Replace((char) 0x0B,(char) 0x0A);
            }

            using (StringReader sr = new StringReader(xml))
            {
                using (XmlReader reader = XmlReader.Create(sr, settings))
                {
                    // Advances past leading non-content nodes such as comments and whitespace, so
                    // loading starts at the first content node.
                    reader.MoveToContent();
                    xmlDocument.Load(reader);
                }

            }
        }

        return xmlDocument;
    }

    /// <inheritdoc cref="GetInternal" />.
    protected string Get (
        GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep,
        string relativeUrl, string mimeType, 
        ObjectDefinition objectDefinition, QueryObject queryObject, string partitionCode, CacheSettings cacheSettings, 
        bool allowRetry, bool preventRetryOnAuthenticationFailure,
        ParameterList parameters,
        out ExecutionStatistics executionStatistics,
        string callSafeNameOverrule = null,
        string dataContainerIdOverrule = null,
        bool throwExceptionOnNonSuccessfulStatusCode = true,
        string publicQueryParameters = null,
        bool authenticate = true,
        Dictionary<string,string> headers = null)
    {
        // Forwards unchanged, except that the error-processing instructions are discarded. Unlike
        // the deserializing methods, callers may pass false to get the body of a non-success
        // status back.
        return GetInternal (
            owner, 
            executionOptions, sqlExecutionStep, relativeUrl, headers,
            mimeType, 
            objectDefinition, queryObject, partitionCode, cacheSettings,
            callSafeNameOverrule, allowRetry, preventRetryOnAuthenticationFailure, parameters,
            dataContainerIdOverrule, throwExceptionOnNonSuccessfulStatusCode, 
            out executionStatistics, out ODataErrorProcessingInstructions _, publicQueryParameters: publicQueryParameters, authenticate: authenticate);

    }

    /// <inheritdoc cref="GetBytesInternal" />
    protected byte[] GetBytes(GlobalState owner, ExecutionOptions executionOptions, 
        SqlExecutionStep sqlExecutionStep, string relativeUrl,
        ObjectDefinition objectDefinition, QueryObject queryObject, string mimeType, string partitionCode,
        CacheSettings cacheSettings, bool authenticate, bool allowRetry, bool preventRetryOnAuthenticationFailure, 
        string callSafeNameOverrule, ParameterList parameters,
        bool throwExceptionOnNonSuccessfulStatusCode, int? timeoutMs, out ExecutionStatistics executionStatistics,
        string publicQueryParameters = null)
    {
        // Passes the timeout through unchanged (the conditional yields the same value, null
        // included) and always sends no extra headers.
        return GetBytesInternal(
            owner, 
            executionOptions, sqlExecutionStep, relativeUrl, mimeType, 
            objectDefinition, queryObject, partitionCode, cacheSettings, callSafeNameOverrule, 
            authenticate: authenticate, 
            allowRetry: allowRetry,
            preventRetryOnAuthenticationFailure: preventRetryOnAuthenticationFailure,
            parameters: parameters,
            throwExceptionOnNonSuccessfulStatusCode: throwExceptionOnNonSuccessfulStatusCode, 
            timeoutMs: timeoutMs == null? null: timeoutMs, 
            out executionStatistics,
            headers: null);
    }
}
