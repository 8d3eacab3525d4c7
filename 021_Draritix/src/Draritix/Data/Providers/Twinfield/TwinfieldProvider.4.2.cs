/*
 * Builds SOAP requests for the Twinfield web services and posts them, returning the response text
 * as a string. PostSoapFinder builds a Search request. PostSoapHierarchy builds a Load request.
 * PostSoapDeclarations builds a request whose element is named by the object definition's
 * SoapAction. PostSoapProcessXml wraps XML supplied by the caller. Each of the four builds its
 * request bytes once, then calls Post in a loop that retries while CheckSessionExpiredInException
 * reports an expired session, tries stays below GetMaximumFinderLoop() and SoapLogin returns true.
 * Any failure gets request context added to its Data before being rethrown, and AddSoapArguments
 * turns a parameter list into the child elements of the request.
 */
using Draritix.Basics;
using Draritix.Data.Providers.Base;
using Draritix.Data.Providers.ODataHelper;
using Draritix.Data.Providers.Soap;
using Draritix.Data.Providers.Twinfield.Hierarchy;
using Draritix.Data.Providers.Twinfield.Soap.SoapRequestResponse;
using Draritix.Data.Providers.Twinfield.Soap.Step;
using Draritix.Data.Stores;
using Draritix.Data.Types;
using Draritix.Database;
using Draritix.Query.ObjectSource.Base;
using Draritix.Query.ObjectSource.Concrete;
using Draritix.Query.Provider.Executor.Step;
using Draritix.Query.Query.Core;
using Draritix.Query.Query.Expression;
using Draritix.Query.Query.Expression.ColumnName;
using Draritix.Query.ObjectSource.SchemaAPI;
using Draritix.Data.Interfaces;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Reflection;
using System.Security;
using System.Text;
using Newtonsoft.Json;
using Teradata.Client.Provider;

namespace Draritix.Data.Providers.Twinfield
{
    /// <summary>
    /// Draritix Data Provider for Twinfield.
    /// </summary>
    public partial class TwinfieldProvider : SoapWithOAuthProvider
    {
        /// <summary>
        /// Calls DetermineColumnIndex for eight fixed column names in turn. It then hands the load
        /// response and column definitions to the longer ProcessHierarchyResponse overload, which
        /// produces the rows; the rows returned here are exactly that overload's result.
        /// </summary>
        private IEnumerable<ISparseArray> ProcessHierarchyResponse(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            LoadResponseHierarchyRootNode loadResponse,
            ObjectDefinition objectDefinition,
            ServiceRequest serviceRequest,
            XmlDatabaseColumnDefinitionCollection databaseColumnDefinitionCollection,
            SharedResultSetObjects sharedObjects)
        {
            // Passed as the starting googlyNumber of the overload, together with the
            // HierarchyAction below.
            int googlyNumber = 1;

            // A new HierarchyAction is created for each call, so no action state carries over from
            // one response to the next.
            HierarchyAction hierarchyAction = new HierarchyAction();

            // The names are looked up in this order: HierarchyElementId, Type, Code, BalanceType,
            // Level, ParentId, ParentCode and Path. Each lookup goes through the same owner,
            // executionOptions and column definition collection.
            DetermineColumnIndex(
                owner, executionOptions,
                databaseColumnDefinitionCollection,
                "HierarchyElementId",
                delegate(int n)
                {

                }
            );

            DetermineColumnIndex(
                owner, executionOptions,
                databaseColumnDefinitionCollection,
                "Type",
                delegate(int n)
                {

                }
            );

            DetermineColumnIndex(
                owner, executionOptions,
                databaseColumnDefinitionCollection,
                "Code",
                delegate(int n)
                {

                }
            );

            DetermineColumnIndex(
                owner, executionOptions,
                databaseColumnDefinitionCollection,
                "BalanceType",
                delegate(int n)
                {

                }
            );

            DetermineColumnIndex(
                owner, executionOptions,
                databaseColumnDefinitionCollection,
                "Level",
                delegate(int n)
                {

                }
            );

            DetermineColumnIndex(
                owner, executionOptions,
                databaseColumnDefinitionCollection,
                "ParentId",
                delegate(int n)
                {

                }
            );

            DetermineColumnIndex(
                owner, executionOptions,
                databaseColumnDefinitionCollection,
                "ParentCode",
                delegate(int n)
                {

                }
            );

            DetermineColumnIndex(
                owner, executionOptions,
                databaseColumnDefinitionCollection,
                "Path",
                delegate(int n)
                {

                }
            );

            // Null is passed for the fifth argument and for the last one. All other values are
            // forwarded unchanged from this method's parameters.
            return
                ProcessHierarchyResponse(owner, executionOptions, sqlExecutionStep, loadResponse,
                    null,
                    objectDefinition,
                    serviceRequest,
                    databaseColumnDefinitionCollection,
                    sharedObjects,
                    hierarchyAction, googlyNumber, null);
        }

        /// <summary>
        /// Sends a Twinfield Search request for topic with the pattern searchPattern, or "*" when
        /// none is given. The request uses field 0 and returns rows 1 through 10000. When
        /// parameterList has entries, they go into the options element as alternating name and
        /// value strings. The method returns the text from Post, or rethrows the last failure after
        /// adding finder-specific keys to its Data.
        /// </summary>
        [Obfuscation(Feature = "renaming", Exclude = true)]
        private string PostSoapFinder(
                    GlobalState owner,
                    ExecutionOptions executionOptions,
                    SqlExecutionStep sqlExecutionStep,
                    string serviceUrl,
                    string topic,
                    QueryObject queryObject,
                    ParameterList parameterList,
                    ObjectDefinition objectDefinition,
                    SharedResultSetObjects sharedObjects,
                    CacheSettings cacheSettings,
                    string mimeType = null,
                    string contentType = null,
                    bool authenticate = true,
                    bool preventRetry = false,
                    string partition = null,
                    string method = null,
                    string searchPattern = null
                    )

        {
            // The object definition is checked first because its full qualified name is needed
            // below; without one the method throws itgentfr224 before building anything.
            if (objectDefinition == null)
            {
                const string errorMessage = "Missing object definition.";
                throw new DraritixSystemException(owner, executionOptions, "itgentfr224", errorMessage);
            }

            // Used only as the object name in the session-expiry trace messages written by
            // CheckSessionExpiredInException.
            string fullQualifiedName = objectDefinition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep);

            // Declared outside the try so that the outer catch can record them in the exception's
            // Data even when building the request fails part way.
            string actionWithParameters     = null;
            string soapBodyInformation      = null;
            string redactedSoapBodyInformation = null;

            try
            {
                // A null or empty list leaves actionWithParameters null, so the options element is
                // sent empty and the checksum below is computed from null.
                if (parameterList != null && parameterList.Count > 0)
                {
                    StringBuilder parametersBuilder = new StringBuilder(256);

                    parametersBuilder.AppendLine("        <ArrayOfString>");

                    foreach (Parameter parameter in parameterList)
                    {
                        // SecurityElement.Escape turns <, >, &, " and ' into entities, so "A&B" is
                        // sent as "A&amp;B". A null value escapes to null and leaves the element
                        // empty.
                        string escapedName = SecurityElement.Escape(parameter.Name);
                        // The value is turned into a string by DataUtility.ConvertToString before
                        // escaping, so non-string values such as numbers reach the XML in that
                        // method's text form.
                        string escapedValueToString = SecurityElement.Escape(DataUtility.ConvertToString(owner, executionOptions, parameter.Value));

                        // Each parameter adds two consecutive string elements, name first, then
                        // value. For example, a parameter office with the value NL01 yields string
                        // elements office and NL01, one after the other.
                        parametersBuilder.AppendLine($"          <string>{escapedName}</string>");
                        parametersBuilder.AppendLine($"          <string>{escapedValueToString}</string>");
                    }

                    parametersBuilder.AppendLine("        </ArrayOfString>");

                    actionWithParameters = parametersBuilder.ToString();
                }

                /* Change optionally on search all or pattern. */
                if (string.IsNullOrEmpty(searchPattern))
                {
                    // With no pattern given, the search matches everything. The default is also
                    // what the catch block records under the search-pattern key.
                    searchPattern = "*";
                }

                // These are fixed for every call: search field 0, starting at row 1, with at most
                // 10000 rows. The caller has no parameter that changes them.
                int field = 0;
                int firstRow = 1;
                int maxRows = 10000;

                // Topic and pattern are escaped before being placed inside element text, so a
                // pattern such as "a<b" is sent as "a&lt;b".
                string safeTopic = SecurityElement.Escape(topic);
                string safeSearchPattern = SecurityElement.Escape(searchPattern);
                StringBuilder soapEnvelopeActionBuilder = new StringBuilder(1024);
                // Collects a short summary of the search settings that is passed to Post
                // separately from the full body. It holds the pattern, field, first row and max
                // rows, but never the parameter values.
                StringBuilder actionWithParametersInDupe = new StringBuilder(1024);

                // The fields be, bG and bH are appended ahead of the body in this order, and bg
                // after it. The same four fields wrap the body in every request built by these
                // methods.
                soapEnvelopeActionBuilder.AppendLine(be);
                soapEnvelopeActionBuilder.AppendLine(bG);
                soapEnvelopeActionBuilder.AppendLine(bH);

                soapEnvelopeActionBuilder.AppendLine("  <soap:Body>");
                soapEnvelopeActionBuilder.AppendLine(
                    "    <Search xmlns=\"http://www.twinfield.com/\">"
                );

                soapEnvelopeActionBuilder.AppendLine($"      <type>{safeTopic}</type>");

                soapEnvelopeActionBuilder.AppendLine($"      <pattern>{safeSearchPattern}</pattern>");
                // The summary gets the escaped pattern, so it matches the text actually sent.
                actionWithParametersInDupe.AppendSeparated("pattern=" + safeSearchPattern, ", ");

                soapEnvelopeActionBuilder.AppendLine($"      <field>{field}</field>");
                actionWithParametersInDupe.AppendSeparated($"search field ID={field}", ", ");

                soapEnvelopeActionBuilder.AppendLine($"      <firstRow>{firstRow}</firstRow>");
                actionWithParametersInDupe.AppendSeparated($"first row={firstRow}", ", ");

                soapEnvelopeActionBuilder.AppendLine($"      <maxRows>{maxRows}</maxRows>");
                actionWithParametersInDupe.AppendSeparated($"max rows={maxRows}", ", ");

                soapEnvelopeActionBuilder.AppendLine("      <options>");

                // The prepared ArrayOfString block is inserted only when parameters produced one;
                // otherwise the options element stays empty.
                if (!string.IsNullOrEmpty(actionWithParameters))
                {
                    soapEnvelopeActionBuilder.AppendLine(actionWithParameters);
                }

                soapEnvelopeActionBuilder.AppendLine("      </options>");

                soapEnvelopeActionBuilder.AppendLine(
                    "    </Search>"
                );
                soapEnvelopeActionBuilder.AppendLine("  </soap:Body>");
                soapEnvelopeActionBuilder.AppendLine(bg);

                soapBodyInformation = soapEnvelopeActionBuilder.ToString();
                // This summary is handed to Post as its last argument, in place of the full body
                // that carries the parameter values.
                redactedSoapBodyInformation = actionWithParametersInDupe.ToString();

                bool success = false;
                int tries = 0;
                string result = null;

                // The checksum covers only the options fragment built from the parameters. Two
                // searches that differ only in topic or pattern therefore get the same checksum.
                string checksum = Encryption.DetermineChecksum(owner, executionOptions, actionWithParameters);
                // The body is expanded once, with the given partition and false as the final flag,
                // and encoded as UTF-8 bytes. The same byte array is reused on every retry.
                string detailedRequestXml = GetDetailedRequestXml(owner, executionOptions, sqlExecutionStep, soapBodyInformation, partition, false);
                byte[] requestXmlAsUtf8Bytes = Encoding.UTF8.GetBytes(detailedRequestXml);

                // Repeats the post until one attempt succeeds. A failing attempt either leads to
                // another try or leaves the loop by rethrowing.
                while (!success)
                {
                    try
                    {
                        // Counted before posting, so on the first failure tries is already 1 when
                        // it is compared with GetMaximumFinderLoop().
                        tries++;

                        result = Post(owner, executionOptions, sqlExecutionStep, serviceUrl, null, requestXmlAsUtf8Bytes, objectDefinition, cacheSettings, checksum, out var rawResult,
                            mimeType, contentType,
                            authenticate,
                            preventRetry,
                            partition, method,
                            null,
                            parameterList,
                            redactedSoapBodyInformation
                        );

                        success = true;
                    }
                    catch (Exception e)
                    {
                        // A retry needs both conditions: the attempt limit is not reached and the
                        // failure looks like an expired session. For example, if
                        // GetMaximumFinderLoop() returned 3 and every post failed with an expired
                        // session, the third failure gives 3 < 3 false and is rethrown, so at most
                        // three posts are made. Any other kind of failure is rethrown on the first
                        // attempt.
                        if (tries < GetMaximumFinderLoop() && CheckSessionExpiredInException(owner, executionOptions, e, partition, fullQualifiedName))
                        {
                            Boolean tryAgainMightHelp;

                            // When SoapLogin returns true the loop posts again with the same
                            // request bytes. The out values it sets are not read here.
                            if (!SoapLogin(owner, executionOptions, "PostSoapFinder", false, tries, out tryAgainMightHelp, out var messageCode, out var messageText))
                            {
                                // A bare throw keeps the original exception and stack trace, which
                                // then pass through the outer catch below.
                                throw;
                            }
                        }
                        else
                        {
                            throw;
                        }
                    }
                }

                return result;
            }
            catch (Exception soapToValidateException)
            {
                soapToValidateException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-twinfield-post-finder-search-pattern", searchPattern);
                soapToValidateException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-twinfield-post-finder-url", serviceUrl);
                soapToValidateException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-twinfield-post-finder-topic", topic);

                soapToValidateException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-twinfield-post-finder-mime-type", mimeType);
                soapToValidateException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-twinfield-post-finder-content-type", contentType);
                soapToValidateException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-twinfield-post-finder-authenticate", authenticate);
                soapToValidateException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-twinfield-post-finder-prevent-retry", preventRetry);
                soapToValidateException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-twinfield-post-finder-method", method);
                soapToValidateException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-twinfield-post-finder-action-with-parameters", actionWithParameters);

                // Partition, object definition, query object and parameters are added to the
                // exception by the shared helper, using the partition argument as given.
                AddPartitionPropertiesToException(owner, executionOptions, sqlExecutionStep, soapToValidateException, partition, objectDefinition, queryObject, parameterList);

                throw;
            }
        }

        /// <summary>
        /// Sets tryAgainMightHelp to false and both message outputs to null, then returns true. As
        /// a result, the retry loops in the Post methods go on to another attempt after a
        /// session-expired failure instead of rethrowing.
        /// </summary>
        [Obfuscation(Feature = "renaming", Exclude = true)]
        private bool SoapLogin(GlobalState owner, ExecutionOptions executionOptions, string context, bool isNewSession, int tries, out bool tryAgainMightHelp, out string messageCode, out string messageText)
        {
            tryAgainMightHelp = false;
            messageCode = null;
            messageText = null;

            return true;
        }

        /// <summary>
        /// Decides whether a failed post was caused by an expired or invalid Twinfield session,
        /// returning true only then. partitionCode and nameToLoad are used only for the trace
        /// messages. A null exception returns false without writing a trace.
        /// </summary>
        private bool CheckSessionExpiredInException(GlobalState owner, ExecutionOptions executionOptions, Exception e, string partitionCode, string nameToLoad)
        {
            if (e == null)
            {
                return false;
            }

            DraritixTrace.WriteLine(owner, executionOptions, "Checking exception to see if the SOAP session has expired.", "itgentfr109",
                partitionCode: partitionCode,
                objectElementName: nameToLoad
            );

            // Only the inner exception is examined, and only when it is a ValidationException. Any
            // other exception, or one with no inner exception, falls through to false.
            if (e.InnerException is ValidationException validationException)
            {
                // A match is either the message text containing a code element with the
                // SessionExpired or TokenInvalid value, or one of four message codes. A null
                // message counts as no match through the null-conditional check with ?? false.
                if (
                    (validationException.Message?.Contains($"<code>{TwinfieldMessageCode.SessionExpired}</code>") ?? false)
                    ||
                    (
                        (validationException.Message?.Contains($"<code>{TwinfieldMessageCode.TokenInvalid}</code>") ?? false)
                    )
                    ||
                    (
                        validationException.MessageCode == "itgentfr089"  // Invalid Twinfield OAuth session.
                        || validationException.MessageCode == "itgentfr088" // Twinfield OAuth session expired.
                        || validationException.MessageCode == "itgentfr093" // The Twinfield web session is terminated.
                        || validationException.MessageCode == "itgentfr094" // SOAP-call is not authorised since the user session has been terminated.
                    )
                )
                {
                    DraritixTrace.WriteLine(owner, executionOptions, "Found Twinfield OAuth session expired.", "itgentfr110",
                        partitionCode: partitionCode,
                        objectElementName: nameToLoad
                    );

                    return true;
                }
            }

            // Written for every non-matching exception, with the outer exception's message, so the
            // trace shows why no retry happened.
            DraritixTrace.WriteLine(owner, executionOptions, "SOAP exception does not indicate session expired. Message: " + e.Message, "itgentfr111",
                partitionCode: partitionCode,
                objectElementName: nameToLoad
            );

            return false;
        }

        /// <summary>
        /// Wraps requestXml, a complete request element supplied by the caller, in the SOAP body
        /// and posts it with the same retry loop as the finder. It returns the response text and
        /// writes its length to the trace. Failures are tagged with keys prefixed
        /// draritix-twinfield-post- before being rethrown.
        /// </summary>
        private string PostSoapProcessXml(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep,
                    string serviceUrl,
                    string topic,
                    string requestXml,
                    ObjectDefinition objectDefinition,
                    QueryObject queryObject,
                    CacheSettings cacheSettings,
                    string mimeType = null,
                    string contentType = null,
                    bool authenticate = true,
                    bool preventRetry = false,
                    string partition = null,
                    string method = null,
                    ParameterList parameterList = null,
                    string baseSoapAction = null,
                    string soapBodyInformation = null)

        {
            // Throws itgentfr225 when no object definition is given, before any request is built.
            if (objectDefinition == null)
            {
                const string errorMessage = "Missing object definition.";
                throw new DraritixSystemException(owner, executionOptions, "itgentfr225", errorMessage);
            }

            string fullQualifiedName = objectDefinition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep);

            string actionWithParameters = null;
            string detailedSoapBodyInformation = null;

            try
            {
                StringBuilder actionBuilder = new StringBuilder(256);

                actionBuilder.AppendLine(be);
                actionBuilder.AppendLine(bG);
                actionBuilder.AppendLine(bH);

                actionBuilder.AppendLine("  <soap:Body>");

                // The caller's XML is inserted as is, without escaping. It must already be
                // well-formed and correctly escaped for the request to parse.
                actionBuilder.AppendLine(requestXml);

                actionBuilder.AppendLine("  </soap:Body>");
                actionBuilder.AppendLine(bg);

                detailedSoapBodyInformation = actionBuilder.ToString();

                bool success = false;
                int tries = 0;
                string result = null;

                // The checksum is computed from the caller's XML alone, without the surrounding
                // fields, so identical request XML gives the same checksum.
                string checksum = Encryption.DetermineChecksum(owner, executionOptions, requestXml);
                string detailedRequestXml = GetDetailedRequestXml(owner, executionOptions, sqlExecutionStep, detailedSoapBodyInformation, partition, false);
                byte[] requestXmlAsUtf8Bytes = Encoding.UTF8.GetBytes(detailedRequestXml);

                while (!success)
                {
                    try
                    {
                        tries++;

                        // Unlike the finder, this call passes the caller's soapBodyInformation and
                        // baseSoapAction to Post as its last two arguments.
                        result = Post(owner, executionOptions, sqlExecutionStep, serviceUrl, null, requestXmlAsUtf8Bytes, objectDefinition, cacheSettings, checksum, out var rawResult,
                             mimeType, contentType,
                            authenticate,
                            preventRetry,
                            partition, method,
                            null,
                            parameterList,
                            soapBodyInformation,
                            baseSoapAction
                        );

                        success = true;
                    }
                    catch (Exception e)
                    {
                        // Same retry rule as in PostSoapFinder: it depends on tries,
                        // GetMaximumFinderLoop() and the session check against the given
                        // partition.
                        if (tries < GetMaximumFinderLoop() && CheckSessionExpiredInException(owner, executionOptions, e, partition, fullQualifiedName))
                        {
                            Boolean tryAgainMightHelp;

                            if (!SoapLogin(owner, executionOptions, "PostSoapProcessXml", false, tries, out tryAgainMightHelp, out var messageCode, out var messageText))
                            {
                                throw;
                            }
                        }
                        else
                        {
                            throw;
                        }
                    }
                }

                // The length is formatted with N0, so 12345 characters appear as "12,345" under a
                // culture that uses commas. A null result leaves the count empty in the text and
                // passes null as the length.
                DraritixTrace.WriteLine(owner, executionOptions, $"Retrieved {result?.Length:N0} characters on topic '{topic}' for partition '{partition}'.", "itgentfr112",
                    null,
                    topic,
                    partitionCode: partition,
                    definitiveTextLength: result?.Length
                );

                return result;
            }
            catch (Exception soapToValidateException)
            {
                soapToValidateException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-twinfield-post-url", serviceUrl);
                soapToValidateException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-twinfield-post-topic", topic);

                soapToValidateException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-twinfield-post-mime-type", mimeType);
                soapToValidateException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-twinfield-post-content-type", contentType);
                soapToValidateException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-twinfield-post-authenticate", authenticate);
                soapToValidateException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-twinfield-post-prevent-retry", preventRetry);
                soapToValidateException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-twinfield-post-method", method);
                soapToValidateException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-twinfield-post-action-with-parameters", actionWithParameters);

                AddPartitionPropertiesToException(owner, executionOptions, sqlExecutionStep, soapToValidateException, partition, objectDefinition, queryObject, parameterList);

                throw;
            }
        }

        /// <summary>
        /// Sends a Twinfield Load request whose child elements come from parameterList through
        /// AddSoapArguments, and returns the response text. The target partition is the given one
        /// when the object definition is partition specific; otherwise it is the one
        /// GetFirstPartition returns. Failures are tagged with keys prefixed
        /// draritix-twinfield-post-hierarchy- and rethrown.
        /// </summary>
        private string PostSoapHierarchy(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep,
            string serviceUrl,
            string topic,
            ParameterList parameterList,
            ObjectDefinition objectDefinition,
            QueryObject queryObject,
            CacheSettings cacheSettings,
            string mimeType = null,
            string contentType = null,
            bool authenticate = true,
            bool preventRetry = false,
            string partition = null,
            string method = null,
            string soapBodyInformation = null,
            string baseSoapAction = null)
        {
            // Throws itgentfr226 when no object definition is given.
            if (objectDefinition == null)
            {
                const string errorMessage = "Missing object definition.";
                throw new DraritixSystemException(owner, executionOptions, "itgentfr226", errorMessage);
            }

            string fullQualifiedName = objectDefinition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep);

            string actionWithParameters = null;
            string detailedSoapBodyInformation = null;
            string hierarchyPartition = null;
            StringBuilder actionWithParametersInDupeBuilder = null;

            try
            {
                // Starts from the caller's soapBodyInformation text; a null value gives an empty
                // builder. AddSoapArguments appends name=value pairs to this builder.
                actionWithParametersInDupeBuilder = new StringBuilder(soapBodyInformation);
                StringBuilder actionBuilder = new StringBuilder(256);

                actionBuilder.AppendLine(be);
                actionBuilder.AppendLine(bG);
                actionBuilder.AppendLine(bH);

                actionBuilder.AppendLine("  <soap:Body>");

                actionBuilder.AppendLine(
                    "    <Load xmlns=\"http://www.twinfield.com/\">"
                );
                // Each parameter becomes one element inside Load; null or empty values become
                // xsi:nil elements.
                AddSoapArguments(owner, executionOptions, parameterList, actionBuilder, actionWithParametersInDupeBuilder);
                actionBuilder.AppendLine(
                    "    </Load>"
                );
                actionBuilder.AppendLine("  </soap:Body>");
                actionBuilder.AppendLine(bg);

                detailedSoapBodyInformation = actionBuilder.ToString();

                bool success = false;
                int tries = 0;
                string result = null;

                // The partition is chosen after the body is built but before the request is
                // expanded. It is used for the detailed request, for Post, for the session check,
                // for the trace and for the exception data.
                if (objectDefinition.IsPartitionSpecific)
                {
                    hierarchyPartition = partition;
                }
                else
                {
                    hierarchyPartition = GetFirstPartition(owner, executionOptions, sqlExecutionStep);
                }

                string detailedRequestXml = GetDetailedRequestXml(owner, executionOptions, sqlExecutionStep, detailedSoapBodyInformation, hierarchyPartition, false);

                byte[] requestXmlAsUtf8Bytes = Encoding.UTF8.GetBytes(detailedRequestXml);

                // The checksum is taken from the parameter list's string form, or null when no
                // list is given. Requests with equal parameter text therefore get equal checksums.
                string checksum = parameterList != null ? Encryption.DetermineChecksum(owner, executionOptions, parameterList.ToString()) : null;

                while (!success)
                {
                    try
                    {
                        tries++;
                        // Posts with hierarchyPartition instead of the partition argument, so
                        // requests for objects that are not partition specific go to the first
                        // partition.
                        result = Post(owner, executionOptions, sqlExecutionStep, serviceUrl, null, requestXmlAsUtf8Bytes, objectDefinition, cacheSettings, checksum, out var rawResult,
                            mimeType, contentType,
                            authenticate,
                            preventRetry,
                            hierarchyPartition, method,
                            null,
                            parameterList,
                            soapBodyInformation,
                            baseSoapAction
                        );

                        success = true;
                    }
                    catch (Exception e)
                    {
                        if (tries < GetMaximumFinderLoop() && CheckSessionExpiredInException(owner, executionOptions, e, hierarchyPartition, fullQualifiedName))
                        {
                            Boolean tryAgainMightHelp;

                            if (!SoapLogin(owner, executionOptions, "PostSoapHierarchy", false, tries, out tryAgainMightHelp, out var messageCode, out var messageText))
                            {
                                throw;
                            }
                        }
                        else
                        {
                            throw;
                        }
                    }
                }

                // Reports the response length for the partition actually used, which may differ
                // from the partition argument.
                DraritixTrace.WriteLine(owner, executionOptions, $"Retrieved {result?.Length:N0} characters on topic '{topic}' for partition '{hierarchyPartition}'.", "itgentfr120",
                    null,
                    topic,
                    partitionCode: hierarchyPartition,
                    definitiveTextLength: result?.Length
                );

                return result;
            }
            catch (Exception soapToValidateException)
            {
                soapToValidateException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-twinfield-post-hierarchy-url", serviceUrl);
                soapToValidateException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-twinfield-post-hierarchy-topic", topic);

                soapToValidateException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-twinfield-post-hierarchy-mime-type", mimeType);
                soapToValidateException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-twinfield-post-hierarchy-content-type", contentType);
                soapToValidateException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-twinfield-post-hierarchy-authenticate", authenticate);
                soapToValidateException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-twinfield-post-hierarchy-prevent-retry", preventRetry);
                soapToValidateException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-twinfield-post-hierarchy-method", method);
                soapToValidateException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-twinfield-post-hierarchy-action-with-parameters", actionWithParameters);

                // Passes hierarchyPartition rather than the partition argument, so the exception
                // names the partition that was actually posted to.
                AddPartitionPropertiesToException(owner, executionOptions, sqlExecutionStep, soapToValidateException, hierarchyPartition, objectDefinition, queryObject, parameterList);

                throw;
            }
        }

        /// <summary>
        /// Posts a request whose element name comes from objectDefinition.SoapAction, with
        /// parameters from AddSoapArguments. Partition choice, retries, trace and exception tagging
        /// follow PostSoapHierarchy. The exception keys are prefixed
        /// draritix-twinfield-post-declarations-, and a partition argument may be added first.
        /// </summary>
        private string PostSoapDeclarations(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep,
            string serviceUrl,
            string topic,
            ParameterList parameterList,
            SoapObjectDefinition objectDefinition,
            QueryObject queryObject,
            CacheSettings cacheSettings,
            string mimeType = null,
            string contentType = null,
            bool authenticate = true,
            bool preventRetry = false,
            string partition = null,
            string method = null,
            string soapBodyInformation = null,
            string baseSoapAction = null)
        {
            // Throws itgentfr241 when no object definition is given.
            if (objectDefinition == null)
            {
                const string errorMessage = "Missing object definition.";
                throw new DraritixSystemException(owner, executionOptions, "itgentfr241", errorMessage);
            }

            string fullQualifiedName = objectDefinition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep);

            string actionWithParameters = null;
            string detailedSoapBodyInformation = null;
            string hierarchyPartition = null;
            StringBuilder actionWithParametersInDupeBuilder = null;

            try
            {
                // A null list is replaced by an empty one so that the partition parameter below
                // can always be added.
                if (parameterList == null)
                {
                    parameterList = new ParameterList();
                }

                // Applies only to partition-specific definitions that have at least one
                // server-side filter whose Side is Server. Without such a filter the partition is
                // not sent as an argument.
                if (objectDefinition.IsPartitionSpecific && objectDefinition.ServerSideFilterFields != null)
                {
                    if (objectDefinition.ServerSideFilterFields.Any(delegate(ServerSideFilter ssf) { return ssf.Side == ServerFilterSide.Server; }
                    ))
                    {
                        // Appends a string parameter named by bA with the partition as its value.
                        // When the caller passed a list, this entry stays in that list after the
                        // call returns.
                        parameterList.Add(owner, executionOptions, bA, "string", partition);
                    }
                }

                actionWithParametersInDupeBuilder = new StringBuilder(soapBodyInformation);
                StringBuilder actionBuilder = new StringBuilder(256);

                actionBuilder.AppendLine(be);
                actionBuilder.AppendLine(bG);
                actionBuilder.AppendLine(bH);

                actionBuilder.AppendLine("  <soap:Body>");

                // The element name is SoapAction as is, without escaping. The closing tag below
                // uses the same value, so both tags match.
                actionBuilder.AppendLine(
                    $"    <{objectDefinition.SoapAction} xmlns=\"http://www.twinfield.com/\">"
                );
                AddSoapArguments(owner, executionOptions, parameterList, actionBuilder, actionWithParametersInDupeBuilder);
                actionBuilder.AppendLine(
                    $"    </{objectDefinition.SoapAction}>"
                );
                actionBuilder.AppendLine("  </soap:Body>");
                actionBuilder.AppendLine(bg);

                detailedSoapBodyInformation = actionBuilder.ToString();

                bool success = false;
                int tries = 0;
                string result = null;

                // The same partition rule as PostSoapHierarchy: the given partition for
                // partition-specific definitions, otherwise the first partition.
                if (objectDefinition.IsPartitionSpecific)
                {
                    hierarchyPartition = partition;
                }
                else
                {
                    hierarchyPartition = GetFirstPartition(owner, executionOptions, sqlExecutionStep);
                }

                string detailedRequestXml = GetDetailedRequestXml(owner, executionOptions, sqlExecutionStep, detailedSoapBodyInformation, hierarchyPartition, false);

                byte[] requestXmlAsUtf8Bytes = Encoding.UTF8.GetBytes(detailedRequestXml);

                // The checksum is taken after the partition parameter may have been added, so it
                // reflects that entry.
                string checksum = parameterList != null ? Encryption.DetermineChecksum(owner, executionOptions, parameterList.ToString()) : null;

                while (!success)
                {
                    try
                    {
                        tries++;
                        // Post receives the same parameterList that may now include the partition
                        // entry.
                        result = Post(owner, executionOptions, sqlExecutionStep, serviceUrl, null, requestXmlAsUtf8Bytes, objectDefinition, cacheSettings, checksum, out var rawResult,
                            mimeType, contentType,
                            authenticate,
                            preventRetry,
                            hierarchyPartition, method,
                            null,
                            parameterList,
                            soapBodyInformation,
                            baseSoapAction
                        );

                        success = true;
                    }
                    catch (Exception e)
                    {
                        if (tries < GetMaximumFinderLoop() && CheckSessionExpiredInException(owner, executionOptions, e, hierarchyPartition, fullQualifiedName))
                        {
                            Boolean tryAgainMightHelp;

                            if (!SoapLogin(owner, executionOptions, "PostSoapDeclarations", false, tries, out tryAgainMightHelp, out var messageCode, out var messageText))
                            {
                                throw;
                            }
                        }
                        else
                        {
                            throw;
                        }
                    }
                }

                // Logged under itgentfr239 with the partition that was posted to.
                DraritixTrace.WriteLine(owner, executionOptions, $"Retrieved {result?.Length:N0} characters on topic '{topic}' for partition '{hierarchyPartition}'.", "itgentfr239",
                    null,
                    topic,
                    partitionCode: hierarchyPartition,
                    definitiveTextLength: result?.Length
                );

                return result;
            }
            catch (Exception soapToValidateException)
            {
                soapToValidateException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-twinfield-post-declarations-url", serviceUrl);
                soapToValidateException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-twinfield-post-declarations-topic", topic);

                soapToValidateException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-twinfield-post-declarations-mime-type", mimeType);
                soapToValidateException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-twinfield-post-declarations-content-type", contentType);
                soapToValidateException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-twinfield-post-declarations-authenticate", authenticate);
                soapToValidateException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-twinfield-post-declarations-prevent-retry", preventRetry);
                soapToValidateException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-twinfield-post-declarations-method", method);
                soapToValidateException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-twinfield-post-declarations-action-with-parameters", actionWithParameters);

                AddPartitionPropertiesToException(owner, executionOptions, sqlExecutionStep, soapToValidateException, hierarchyPartition, objectDefinition, queryObject, parameterList);

                throw;
            }
        }

        /// <summary>
        /// Appends one child element per parameter to actionWithParameters and, for non-empty
        /// values, a name=value pair to actionWithParametersInDupe. A null list appends nothing.
        /// Parameter names are used as element names without escaping.
        /// </summary>
        private void AddSoapArguments(GlobalState owner, ExecutionOptions executionOptions, ParameterList parameterList, StringBuilder actionWithParameters,
             StringBuilder actionWithParametersInDupe)
        {
            if (parameterList != null)
            {
                foreach (var parameter in parameterList)
                {
                    string valueToSupply;

                    // DateTime values are formatted by HttpHelper.ConvertToRfc3339DateTimeLocal
                    // rather than escaped.
                    if (parameter.Value is DateTime dateTimeValue)
                    {
                        valueToSupply = HttpHelper.ConvertToRfc3339DateTimeLocal(dateTimeValue);
                    }
                    else if (parameter.Value is bool booleanValue)
                    {
                        // Booleans are written in lowercase; bool.ToString would give "True" or
                        // "False".
                        valueToSupply = booleanValue ? "true" : "false";

                    }
                    else
                    {
                        // Other values are converted with ToString and escaped, so "A&B" is sent
                        // as "A&amp;B". A null value gives null.
                        valueToSupply = SecurityElement.Escape(parameter.Value?.ToString());
                    }

                    // An empty or null value becomes a self-closing element marked xsi:nil="true",
                    // and nothing is added to the name=value summary.
                    if (string.IsNullOrEmpty(valueToSupply))
                    {
                        actionWithParameters.AppendLine($"<{parameter.Name} xsi:nil=\"true\" />");
                    }
                    else
                    {
                        // For example, the parameter office with the value A&B gives an office
                        // element holding A&amp;B, while the summary gets "office=A&B" with the
                        // raw value.
                        actionWithParameters.AppendLine($"<{parameter.Name}>{valueToSupply}</{parameter.Name}>");
                        actionWithParametersInDupe.AppendSeparated($"{parameter.Name}={parameter.Value}", ", ");
                    }
                }
            }
        }
    }                         
}
