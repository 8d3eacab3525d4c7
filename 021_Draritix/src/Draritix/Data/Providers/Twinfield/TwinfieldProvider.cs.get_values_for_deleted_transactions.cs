/*
 * Builds a SOAP GetDeletedTransactions request for one partition and posts it, renewing an expired
 * session and retrying when needed, then yields each returned DeletedTransaction element as a
 * pooled sparse row. The request phase runs inside one try block that tags failures with the URL
 * used. It leaves behind a node list and a name-to-column map, and these drive the row loop. In
 * the loop, each element's children are matched by local name to non-virtual column definitions,
 * post-process fields are computed from the filled row, and the row is compressed for shared
 * result sets before it is yielded. Because the method is an iterator, nothing is sent until
 * enumeration starts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Xml;

using Draritix.Basics;

namespace Draritix.Data.Providers.Twinfield;

public partial class TwinfieldProvider : Draritix.Data.Providers.Soap.SoapWithOAuthProvider
{
    /// <summary>
    /// Produces one row per deleted transaction, lazily: argument checks, the HTTP post and parsing
    /// all run on the first MoveNext, not at call time. No rows are produced when the response body
    /// is null or empty.
    /// </summary>
    private IEnumerable<ISparseArray> ReadDeletedTransactions(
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
        /* -----------------------------------------------------------------------------------------------------------
         * Deleted transactions.
         * ----------------------------------------------------------------------------------------------------------- */

        if(objectDefinition == null )
        {
            throw new DraritixSystemException(owner, executionOptions, "itgentfr222", "Missing object definition.");
        }
        // Computed once up front because it labels session recovery, the missing-field warnings
        // and the field validator below.
        var fullQualifiedName=objectDefinition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep);
        var xml = default(string);
        string urlUsed = null;
        ExecutionStatistics executionStatistics = null;
        // Both are assigned on every path through the try, so the row loop after it can use them.
        // An empty response leaves the node list null and the map empty.
        XmlNodeList deletedTransactionResult;
        Dictionary<string, XmlDatabaseColumnDefinition> dataColumnsByPathDeleted;
        try
        {
            // The partition code is escaped into CompanyCode, used to build the session header and
            // shown in the request description, so it is checked before anything is built.
            if (string.IsNullOrEmpty(serviceRequest.PartitionCode))
            {
                throw new DraritixSystemException(owner, executionOptions, "itgentfr181", "Missing partition code.");
            }

            urlUsed = serviceRequest.ServiceUrl;

            // A missing parameter, or a null parameter list, widens the range to these fixed
            // bounds. dayBook then stays null, and no Daybook element is written.
            var dateFrom = parameterList?.GetValueOrDefault<DateTime?>(owner, executionOptions, "dateFrom") ?? new DateTime(2000, 1, 1);
            var dateTo = parameterList?.GetValueOrDefault<DateTime?>(owner, executionOptions, "dateTo") ?? new DateTime(9999, 1, 1);
            var dayBook = parameterList?.GetValueOrDefault<string>(owner, executionOptions, "dayBook");

            var sb = new StringBuilder(800);
            sb.AppendLine(xmlPreamble);
            sb.AppendLine(soapEnvelopeOpen);
            sb.AppendLine(HeaderMarker);
            sb.AppendLine($"  <soap:Body xmlns:svc=\"http://schemas.datacontract.org/2004/07/Twinfield.WebServices.DeletedTransactionsService\" xmlns:twin=\"http://www.twinfield.com/\">");
            sb.AppendLine("    <twin:Query xsi:type=\"svc:GetDeletedTransactions\">");

            // SecurityElement.Escape replaces XML special characters such as & and <, so supplied
            // codes cannot break the envelope. Dates go through the RFC 3339 formatter instead.
            sb.AppendLine($"      <svc:CompanyCode>{System.Security.SecurityElement.Escape(serviceRequest.PartitionCode)}</svc:CompanyCode>");
            sb.AppendLine($"      <svc:DateFrom>{DataUtility.ToRfc3339DateString(owner, executionOptions, dateFrom)}</svc:DateFrom>");
            sb.AppendLine($"      <svc:DateTo>{DataUtility.ToRfc3339DateString(owner, executionOptions, dateTo)}</svc:DateTo>");

            if (! string.IsNullOrEmpty(dayBook))
            {
                sb.AppendLine($"      <svc:Daybook>{System.Security.SecurityElement.Escape(dayBook)}</svc:Daybook>");
            }

            sb.AppendLine("    </twin:Query>");

            sb.AppendLine("  </soap:Body>");
            sb.AppendLine(soapEnvelopeClose);

            // Description string passed to Post as requestParametersString.
            var requestObjectDescription =
                $"type=deletedtransactions, office={serviceRequest.PartitionCode}, code={objectDefinition.Topic}";

            var query = sb.ToString();

            var seca = "text/xml";

            var httpHeaders =
                new Dictionary<string, string>(1);
            // SOAPAction comes from the object definition and is the only extra header.
            httpHeaders.AddSafe(owner, executionOptions, "SOAPAction", objectDefinition.SoapAction);

            var output = default(string);
            var retry = false;
            var retries = 0;

            // The body with the session header inserted is what gets sent. It is rebuilt after a
            // re-login, while the checksum below is taken from the header-less query and so stays
            // the same across retries.
            var urlHash = BuildSoapHeader(owner, executionOptions, sqlExecutionStep, query, serviceRequest.PartitionCode, true);

            var queryBytes = EncodingUtility.Utf8NoBom.GetBytes(urlHash);

            var urlHashedSha = AppendWriteVersion(Encryption.DetermineChecksum(owner, executionOptions, query));

            // The flag retry actually marks completion: it becomes true only after Post returns,
            // which ends the loop. Every failure either rethrows or rebuilds the body and loops
            // again.
            while (!retry)
            {
                try
                {
                    // Incremented before the post, so on the first failure the catch compares
                    // retries as 1.
                    retries += 1;

                    output = Post(
                        owner, executionOptions, sqlExecutionStep,
                        "READ",
                        urlUsed,
                        httpHeaders,
                        queryBytes,
                        objectDefinition,
                        cacheSettings,
                        urlHashedSha,
                        out executionStatistics,
                        seca,
                        parameters: parameterList,
                        requestParametersString: requestObjectDescription);

                    xml = output;

                    retry = true;
                }
                catch (Exception x)
                {
                    // A failure is retried only while retries is below MaxEvaluationRetries and
                    // the failure is recognised as an expired session. After a successful
                    // SoapLogin the request is rebuilt with the new session header and posted again.
                    if (retries < PageSize &&
                        TryRecoverExpiredSession(owner, executionOptions, x, serviceRequest.PartitionCode, fullQualifiedName))
                    {
                        // If the login fails, the original request exception is rethrown rather
                        // than a login error.
                        if (!SoapLogin(owner, executionOptions, "GetSoapQuery", false, retries, out _, out _, out _))
                        {
                            throw;
                        }

                        // Only the header-bearing body and its bytes change here; query, headers
                        // and checksum are reused as they are.
                        urlHash = BuildSoapHeader(owner, executionOptions, sqlExecutionStep, query, serviceRequest.PartitionCode, true);
                        queryBytes = EncodingUtility.Utf8NoBom.GetBytes(urlHash);
                    }
                    else
                    {
                        throw;
                    }
                }
            }

            var doc = new XmlDocument();

            if (!string.IsNullOrEmpty(xml))
            {
                // Runs before LoadXml, so a response rejected by ValidateXmlResponse never reaches
                // the parser.
                ValidateXmlResponse(owner, executionOptions, xml, false);
                doc.LoadXml(xml);

                var nsmgr = new XmlNamespaceManager(doc.NameTable);
                nsmgr.AddNamespace("soap", "http://schemas.xmlsoap.org/soap/envelope/");
                nsmgr.AddNamespace("xsd", "http://www.w3.org/2001/XMLSchema");
                nsmgr.AddNamespace("xsi", "http://www.w3.org/2001/XMLSchema-instance");
                nsmgr.AddNamespace("tf", "http://www.twinfield.com/");
                nsmgr.AddNamespace("a", "http://schemas.datacontract.org/2004/07/Twinfield.WebServices");
                nsmgr.AddNamespace("b", "http://schemas.datacontract.org/2004/07/Twinfield.WebServices.DeletedTransactionsService");

                // Keyed by column Name, which is matched against the local names of the response
                // elements. Virtual fields are left out, so they get values only through
                // post-processing, if at all.
                dataColumnsByPathDeleted = allFields.Fields
                    .Where(x1 => !x1.IsVirtualField) // No need to map things that will never be retrieved.
                    .ToDictionarySafe(owner, executionOptions, x1 => x1.Name, x1 => x1);

                // Selects only DeletedTransaction elements under Result/DeletedTransactions. An
                // envelope without that path gives an empty list and therefore no rows.
                deletedTransactionResult = doc.SelectNodes("/soap:Envelope/soap:Body/tf:Result/b:DeletedTransactions/b:DeletedTransaction", nsmgr);
            }
            else
            {
                deletedTransactionResult = null;

                dataColumnsByPathDeleted = new Dictionary<string, XmlDatabaseColumnDefinition>();
            }
        }
        catch (Exception x)
        {
            // Adds the URL to the exception data for diagnostics, then rethrows with the original
            // stack.
            x.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-twinfield-post-deleted-url", urlUsed);
            throw;
        }

        // The row width counts every field, virtual ones included, so the Position values of both
        // data and post-process fields fit.
        var elementCount = allFields.Fields.Count;

        // Disposed when enumeration finishes or is abandoned. It is consulted below for each
        // element name that has no column.
        using var op = new FieldValidator(owner, executionOptions, fullQualifiedName, serviceRequest.PartitionCode, "itgentfr534");

        if (deletedTransactionResult != null)
        {
            foreach (XmlNode row in deletedTransactionResult)
            {
                SparseArray newRow;

                try
                {
                    // Rows come from the pool, and slots with no matching child element are left
                    // unset.
                    newRow = SparseArray.CreateWithPooling(owner, executionOptions, 0, elementCount, sparseArrayPool);

                    foreach (XmlNode field in row.ChildNodes)
                    {
                        var localName = field.LocalName;
                        // Unknown elements are skipped rather than treated as errors. The warning
                        // is written only when ReportIfFirst returns true for that name.
                        if (!dataColumnsByPathDeleted.TryGetValue(localName, out var dataColumn))
                        {
                            if (op.ReportIfFirst(localName))
                            {
                                DraritixTrace.WriteLine(owner, executionOptions, $"Missing definition for field '{localName}' " +
                                                                                  $"in data set of '{fullQualifiedName}'.", "itgentfr174", LoggingLevel.Warning,
                                    parameter9: fullQualifiedName, parameter10: serviceRequest.PartitionCode);
                            }

                            continue;
                        }

                        // InnerText is converted according to the column's type. A later element
                        // with the same local name overwrites the earlier value.
                        newRow[dataColumn.Position] = ConvertToCorrectDataType(owner, executionOptions,
                            dataColumn, field.InnerText, fullQualifiedName);
                    }

                    // Determine fields computed from the full row.
                    foreach (var postProcessField in allFields.PostProcessFields)
                    {
                        // Fields without a GetValue delegate are skipped and get no value.
                        if (postProcessField.GetValue != null)
                        {
                            var postProcessFieldName = default(string);

                            try
                            {
                                System.Xml.XmlNode? otherNode = default(XmlNode);

                                var additionalResultInformation = serviceRequest.AdditionalInfo;
                                // GetValue receives the row as filled so far, so it can derive
                                // values from data fields already set. A null node and a null name
                                // are passed here.
                                newRow[postProcessField.Position] = postProcessField.GetValue(owner, executionOptions, sqlExecutionStep, otherNode,
                                    objectDefinition, postProcessFieldName,
                                    additionalResultInformation,
                                    newRow, allFields, postProcessField);
                            }
                            catch (Exception getValueException)
                            {
                                getValueException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-twinfield-rows-process-getvalue-name", postProcessFieldName);
                                throw;
                            }
                        }
                    }

                    // Support of PARALLEL tables and result set sharing.
                    SharedResultSetObjects.CompressISparseArray(owner, executionOptions, sqlExecutionStep, sharedObjects, newRow);
                }
                catch (Exception x)
                {
                    x.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-twinfield-post-deleted-url", urlUsed);
                    throw;
                }

                // Counted just before yielding, so the statistics reflect rows actually handed to
                // the consumer.
                IncreaseLogicalSessionIORows(owner, executionOptions, sqlExecutionStep, executionStatistics, 1);

                yield return newRow;
            }
        }
    }
}
