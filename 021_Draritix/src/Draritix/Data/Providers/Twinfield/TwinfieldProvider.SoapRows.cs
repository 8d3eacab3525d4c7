/*
 * Runs a Twinfield query-service request for one table and yields its result as pooled sparse
 * rows. GetRows builds a SOAP Query body from the non-null parameters, posts it with a session
 * header, and logs in again and re-posts when the failure is recognised as an expired session. The
 * XML reply is loaded, the table's row path is turned into a namespace-qualified XPath, and each
 * matched node becomes one row. Because GetRows is an iterator, none of this work, including the
 * argument checks, runs until enumeration starts.
 */
using Draritix.Basics;
using Draritix.Data.Providers.Soap;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;

namespace Draritix.Data.Providers.Twinfield
{
    public partial class TwinfieldProvider : SoapWithOAuthProvider
    {
        /// <summary>
        /// Throws a DraritixSystemException when the request, object definition, query name or row
        /// path is missing. Yields nothing when the reply is empty or refuses access.
        /// </summary>
        private IEnumerable<ISparseArray> GetRows(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            SparseArrayPool sparseArrayPool,
            ServiceRequest serviceRequest,
            SoapObjectDefinition objectDefinition,
            XmlDatabaseColumnDefinitionCollection allFields,
            QueryObject queryObject,
            ParameterList parameterList,
            SharedResultSetObjects sharedObjects,
            CacheSettings cacheSettings
            )
        {
            if (serviceRequest == null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgentfr301", "Missing service request.");
            }

            if (objectDefinition == null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgentfr302", "Missing object definition.");
            }

            string fullQualifiedName = objectDefinition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep);

            // These locals are declared outside the try so the row loop after it can use them. C#
            // forbids yield return inside a try block that has a catch clause, so the rows are
            // produced after the try ends.
            string finalBody = null;
            string response = null;
            XmlNodeList xPathNodes = null;
            Dictionary<string, XmlDatabaseColumnDefinition> properties = null;
            XmlNamespaceManager nm = null;
            ExecutionStatistics executionStatistics = null;

            try
            {
                string backOfficeMessageNamespace = GetServiceNameFromUrl(owner, executionOptions, serviceRequest.ServiceUrl);

                string soapNamespace = WebServicesNamespacePrefix + backOfficeMessageNamespace;

                string soapAction = objectDefinition.SoapAction;

                if (String.IsNullOrEmpty(soapAction))
                {
                    throw new DraritixSystemException(owner, executionOptions, "itgentfr303", "Missing name of the query of '" + fullQualifiedName + "'.");
                }

                if (String.IsNullOrEmpty(objectDefinition.BaseXPath))
                {
                    throw new DraritixSystemException(owner, executionOptions, "itgentfr304", "Missing path to the rows of '" + fullQualifiedName + "'.");
                }

                List<Parameter> queryParameters = new List<Parameter>();

                if (parameterList != null)
                {
                    foreach (Parameter parameter in parameterList)
                    {
                        // The partition code is not always part of the query.
                        if (String.Equals(parameter.Name, PartitionCodeColumnName, StringComparison.OrdinalIgnoreCase)
                            || parameter.Value == null)
                        {
                            continue;
                        }

                        queryParameters.Add(parameter);
                    }
                }

                // Ordinal sorting by name makes the body the same for the same parameters in any
                // order. The checksum computed from finalBody further down is then stable as well.
                queryParameters.Sort((p1, p2) => String.Compare(p1.Name, p2.Name, StringComparison.Ordinal));

                StringBuilder body = new StringBuilder(800);
                // A short, readable summary of the query and its converted parameter values,
                // handed to Post alongside the full body.
                StringBuilder logbody = new StringBuilder(256);

                logbody.AppendSeparated($"query={soapAction}", ", ");

                body.AppendLine(xmlPreamble);
                body.AppendLine(soapEnvelopeOpen);
                body.AppendLine(HeaderMarker);
                body.AppendLine($"  <soap:Body xmlns:svc=\"{soapNamespace}\" xmlns:twin=\"http://www.twinfield.com/\">");

                // With no parameters the Query element is self-closing, so the body carries only
                // its xsi:type naming the query.
                if (queryParameters.Count == 0)
                {
                    body.AppendLine($"    <twin:Query xsi:type=\"svc:{System.Security.SecurityElement.Escape(soapAction)}\" />");
                }
                else
                {
                    body.AppendLine($"    <twin:Query xsi:type=\"svc:{System.Security.SecurityElement.Escape(soapAction)}\">");

                    foreach (Parameter parameter in queryParameters)
                    {
                        // The parameter name becomes both the opening and closing element tag, in
                        // the svc namespace of the service.
                        string tag = System.Security.SecurityElement.Escape(parameter.Name) ?? parameter.Name;

                        string value;

                        object val = parameter.Value;

                        switch(val)
                        {
                            case DateTime valAsDateTime:
                                // Dates are written as RFC 3339 local date-time text rather than
                                // through the general string conversion.
                                value = HttpHelper.ConvertToRfc3339DateTimeLocal(valAsDateTime);
                                break;

                            case bool valAsBoolean:
                                // Lowercase "true" and "false" match the XML Schema boolean form.
                                // bool.ToString would give "True" and "False".
                                value = valAsBoolean ? "true" : "false";
                                break;

                            default:
                                // Every other value is converted to a string and then escaped, so
                                // characters such as '<' or '&' cannot break the body.
                                value = System.Security.SecurityElement.Escape(DataBasicUtility.ConvertToString(owner, executionOptions, parameter.Value));
                                break;
                        }

                        body.AppendLine($"      <svc:{tag}>{value}</svc:{tag}>");

                        logbody.AppendSeparated($"{parameter.Name}={value}", ", ");
                    }

                    body.AppendLine("    </twin:Query>");
                }

                body.AppendLine("  </soap:Body>");
                body.AppendLine(soapEnvelopeClose);

                finalBody = body.ToString();

                Dictionary<string, string> messageHeaders = new Dictionary<string, string>(1);
                messageHeaders.AddSafe(owner, executionOptions, "SOAPAction", $"http://www.twinfield.com/{backOfficeMessageNamespace}/Query");

                // The header text wraps finalBody and includes the request's partition code. It is
                // rebuilt after any new login below.
                string soapHeader = BuildSoapHeader(owner, executionOptions, sqlExecutionStep, finalBody, serviceRequest.PartitionCode, true);
                byte[] binaryBody = EncodingUtility.Utf8NoBom.GetBytes(soapHeader);

                // The checksum is taken from finalBody only, not from the header text. It
                // therefore stays valid across re-logins and is computed once.
                string checksum = AppendWriteVersion(Encryption.DetermineChecksum(owner, executionOptions, finalBody));

                bool post = false;
                int logicalAttempt = 0;

                // Loops until a post succeeds. Each failure either ends in a rethrow or leads to a
                // new login and another attempt.
                while (!post)
                {
                    try
                    {
                        logicalAttempt++;

                        response = Post(
                            owner,
                            executionOptions,
                            sqlExecutionStep,
                            sessionIOAction: "READ",
                            serviceUrl: serviceRequest.ServiceUrl,
                            messageHeaders,
                            binaryBody,
                            objectDefinition,
                            cacheSettings,
                            checksum,
                            out executionStatistics,
                            acceptMimeType: "text/xml",
                            contentType: null,
                            authenticate: true,
                            preventRetryOnAuthenticationFailure: false,
                            serviceRequest.PartitionCode,
                            method: "POST",
                            callSafeNameOverrule: null,
                            parameters: parameterList,
                            logbody.ToString());

                        post = true;
                    }
                    catch (Exception exception)
                    {
                        // A retry happens only while logicalAttempt is below PageSize and
                        // TryRecoverExpiredSession accepts the exception. Otherwise, and when
                        // SoapLogin fails, the original exception is rethrown unchanged.
                        if (logicalAttempt < PageSize
                            && TryRecoverExpiredSession(owner, executionOptions, exception, serviceRequest.PartitionCode, fullQualifiedName))
                        {
                            if (!SoapLogin(owner, executionOptions, "GetRowsQueryService", false, logicalAttempt, out _, out _, out _))
                            {
                                throw;
                            }

                            // Rebuilding the header after SoapLogin makes the retried post carry
                            // the header produced after the new login rather than the one that
                            // failed.
                            soapHeader = BuildSoapHeader(owner, executionOptions, sqlExecutionStep, finalBody, serviceRequest.PartitionCode, true);
                            binaryBody = EncodingUtility.Utf8NoBom.GetBytes(soapHeader);
                        }
                        else
                        {
                            throw;
                        }
                    }
                }

                // An empty reply and an access-denied reply both end the sequence with zero rows
                // instead of throwing. Only the access-denied case writes a warning.
                if (String.IsNullOrEmpty(response)
                    || IsAccessDeniedResponse(response))
                {
                    if (IsAccessDeniedResponse(response))
                    {
                        DraritixTrace.WriteLine(owner, executionOptions, "Twinfield refuses this connection access to '" + fullQualifiedName + "', so no rows are handed over.", "itgentfr316", LoggingLevel.Warning, tableName: fullQualifiedName, partitionCode: serviceRequest.PartitionCode);
                    }

                    xPathNodes = null;
                    properties = new Dictionary<string, XmlDatabaseColumnDefinition>();
                    yield break;
                }

                // The reply is validated before it is parsed, and LoadXml below still throws on
                // text that is not well-formed.
                ValidateXmlResponse(owner, executionOptions, response, false);

                XmlDocument doc = new XmlDocument();
                doc.LoadXml(response);

                // The prefixes registered here are the only ones that BaseXPath segments and
                // derived-field source paths may use. An unregistered prefix makes the XPath
                // selection fail.
                XmlNamespaceManager xmlNamespaceManager = new XmlNamespaceManager(doc.NameTable);
                xmlNamespaceManager.AddNamespace("soap", $"http://schemas.xmlsoap.org/soap/envelope/");
                xmlNamespaceManager.AddNamespace("xsd", $"http://www.w3.org/2001/XMLSchema");
                xmlNamespaceManager.AddNamespace("xsi", $"http://www.w3.org/2001/XMLSchema-instance");
                xmlNamespaceManager.AddNamespace("tf", $"http://www.twinfield.com/");
                xmlNamespaceManager.AddNamespace("shared", SharedNamespace);
                xmlNamespaceManager.AddNamespace("b", soapNamespace);
                xmlNamespaceManager.AddNamespace("arr", ArraysNamespace);

                nm = xmlNamespaceManager;

                // Empty segments are dropped, so leading, trailing or doubled slashes in BaseXPath
                // do not matter.
                string[] segments = objectDefinition.BaseXPath.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
                StringBuilder xpath = new StringBuilder(128);

                xpath.Append("/soap:Envelope/soap:Body");

                // Rely on namespaces to bind nodes instead of unqualified local-name matching.
                for (int i = 0; i < segments.Length; i++)
                {
                    string segment = segments[i];

                    // A segment that already has a prefix is used as written. Otherwise the first
                    // segment is put in the tf namespace and later ones in the service namespace
                    // b. For example, "A/B/x:C" becomes "/soap:Envelope/soap:Body/tf:A/b:B/x:C".
                    if (segment.Contains(':'))
                    {
                        xpath.Append('/');
                        xpath.Append(segment);
                    }
                    else
                    {
                        xpath.Append(i == 0
                            ? "/tf:"
                            : "/b:");

                        xpath.Append(segment);
                    }
                }

                string xpathRows = xpath.ToString();

                // Fields that are not derived are looked up by SourcePath, which the row loop
                // matches against a child element's local name. The namespace of the child element
                // is not compared.
                properties =
                    allFields.Fields
                        .Where(f => !f.DerivedValue)
                        .ToDictionarySafe(owner, executionOptions, f => f.SourcePath, f => f);

                xPathNodes = doc.SelectNodes(xpathRows, nm);

                DraritixTrace.WriteLine(owner, executionOptions, $"Query '{soapAction}' of '{fullQualifiedName}' answered {xPathNodes?.Count ?? 0:N0} rows at '{xpathRows}'.", "itgentfr305", LoggingLevel.Debug,
                    rows: xPathNodes?.Count, parameter8: soapAction, tableName: fullQualifiedName, partitionCode: serviceRequest.PartitionCode);
            }
            catch (Exception exception)
            {
                // Context about the request is attached to the exception's Data before it is
                // rethrown with its original stack trace. The response, when one arrived, is cut
                // to 512 characters.
                exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-twinfield-query-service-url", serviceRequest?.ServiceUrl);
                exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-twinfield-query-service-table", fullQualifiedName);
                exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-twinfield-query-service-row-path", objectDefinition?.BaseXPath);

                if (!String.IsNullOrEmpty(response))
                {
                    exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-twinfield-query-service-response", response.CutOutWithEllipsis(512));
                }

                throw;
            }

            // This covers the case where SelectNodes returned no list, so the sequence ends
            // without rows.
            if (xPathNodes == null)
            {
                yield break;
            }

            // Each row array is sized to the full field count, and a field's Position is used as
            // its index.
            int maximumOrdinal = allFields.Fields.Count;

            // Derived fields are filled per row by evaluating their source path as an XPath
            // relative to the row node.
            List<XmlDatabaseColumnDefinition> rowValueFields =
                allFields.Fields
                    .Where(f => f.DerivedValue)
                    .ToList();

            foreach (XmlNode row in xPathNodes)
            {
                // Each row takes an array from the pool. Positions that no cell fills are left
                // unset.
                ISparseArray rowData = SparseArray.CreateWithPooling(owner, executionOptions, 0, maximumOrdinal, sparseArrayPool);

                // A row with at least one element child is treated as a record. A row with only
                // text is treated as a single value.
                if (row.ChildNodes.Cast<XmlNode>().Any(
                        n => n.NodeType == XmlNodeType.Element))
                {
                    foreach (XmlNode cell in row.ChildNodes)
                    {
                        // Children whose local name matches no field are skipped. This includes
                        // text and comment nodes between the elements.
                        if (properties.TryGetValue(cell.LocalName, out XmlDatabaseColumnDefinition columnDefinition))
                        {
                            rowData[columnDefinition.Position] = ConvertToCorrectDataType(owner, executionOptions, columnDefinition, cell.InnerText, fullQualifiedName);
                        }
                    }
                }
                else
                {
                    // For value-only rows, the whole inner text goes to the first field typed as
                    // Text. For example, a row of "<b:string>42</b:string>" puts "42" into that
                    // column.
                    XmlDatabaseColumnDefinition tableValue = allFields.Fields.FirstOrDefault(f => f.XmlType == System.Xml.Schema.XmlTypeCode.Text);

                    if (tableValue == null)
                    {
                        throw new DraritixSystemException(owner, executionOptions, "itgentfr306", "The rows of '" + fullQualifiedName + "' are values rather than records, but the table declares no column to put them in.");
                    }

                    rowData[tableValue.Position] = ConvertToCorrectDataType(owner, executionOptions, tableValue, row.InnerText, fullQualifiedName);
                }

                foreach (XmlDatabaseColumnDefinition rowValueField in rowValueFields)
                {
                    // A derived field without a source path cannot be evaluated, so the whole
                    // enumeration stops with an error.
                    string path = rowValueField.SourcePath
                        ?? throw new DraritixSystemException(owner, executionOptions, "itgentfr529", "Missing source path of a field.");

                    XmlNamespaceManager nmax = nm
                        ?? throw new DraritixSystemException(owner, executionOptions, "itgentfr531", "Missing row namespace manager.");

                    // When the path matches nothing, the position stays unset. Only the first
                    // matching node is used.
                    if (row.SelectSingleNode(path, nmax) is { } node)
                    {
                        rowData[rowValueField.Position] = ConvertToCorrectDataType(owner, executionOptions, rowValueField, node.InnerText, fullQualifiedName);
                    }
                }

                // Post-processing runs after all source values are set, so it sees the complete
                // row before compression.
                ApplyPostProcessFields(owner, executionOptions, sqlExecutionStep, serviceRequest, objectDefinition, allFields, rowData);
                SharedResultSetObjects.CompressISparseArray(owner, executionOptions, sqlExecutionStep, sharedObjects, rowData);

                // The row counter is raised once per row just before it is handed out. Rows that
                // are never enumerated are therefore not counted.
                IncreaseLogicalSessionIORows(owner, executionOptions, sqlExecutionStep, executionStatistics, 1);

                yield return rowData;
            }
        }
    }
}
