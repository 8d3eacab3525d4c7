/*
 * Queries the Twinfield deleted-transactions service for one company (the request's partition
 * code) over a date range, optionally narrowed to one day book, and yields one sparse row per
 * returned DeletedTransaction element. The method is an iterator, so the validation, the POST and
 * the XML parsing all run on the first MoveNext rather than when the method is called. Each row is
 * filled in three steps: XML child elements are matched by local name to column definitions, then
 * post-process columns are computed from the partly built row, and finally the row is passed to
 * the shared result-set compression. A failed post is retried after a fresh SOAP login while
 * retries remain and the exception is judged retryable. Any failure gets the service URL attached
 * to the exception's Data before it is rethrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security;
using System.Text;
using System.Xml;
using Draritix.Basics;
using Draritix.Data.Providers.Soap;

namespace Draritix.Data.Providers.Twinfield;

public partial class TwinfieldProvider : SoapWithOAuthProvider
{
    #region Private methods

    /// <summary>
    /// Enumerator which post a deleted transactions request and then get its results.
    /// </summary>
    private IEnumerable<ISparseArray> GetSoapQueryOfTypeDeletedTransactions(
            GlobalState                     glblState,
            ExecutionOptions                execOptions,
            SqlExecutionStep                stpTree,
            SoapObjectDefinition            objDfn,
            ServiceRequest                  request,
            ParameterList                   parameters,
            XmlDatabaseColumnDefinitionCollection
                                            datColDfns,
            SharedResultSetObjects          shrResSet,
            CacheSettings                   cacheSettings
        )
    {
        // Because of deferred execution, this exception surfaces during enumeration, not at the
        // call site.
        if (objDfn is null)
        {
            throw new DraritixSystemException(glblState, execOptions, "itgentfr222", "Missing object definition.");
        }

        // The qualified set name feeds the retry decision and the trace message for unmapped
        // fields.
        var setName = objDfn.GetFullQualifiedName(glblState, execOptions, stpTree);

        string msgContent  = null;
        string docServiceUrl = null;

        XmlNodeList nodeList;
        Dictionary<string, XmlDatabaseColumnDefinition> resultSetDatabaseColumnMapping;

        try
        {
            // The partition code becomes the CompanyCode element, so an empty one is rejected
            // before any request is built.
            if (string.IsNullOrEmpty(request.PartitionCode))
            {
                throw new DraritixSystemException(glblState, execOptions, "itgentfr181", "Missing partition code.");
            }

            docServiceUrl = request.ServiceUrl;

            // When parameters is null or a date is absent, the range defaults to 2000-01-01
            // through 9999-01-01, which leaves the query effectively unbounded.
            var dateTimeFrom = parameters?.GetValueOrDefault<DateTime?>(glblState, execOptions, "dateFrom") ?? new DateTime (2000, 1, 1);
            var dateTimeTo = parameters?.GetValueOrDefault<DateTime?>(glblState, execOptions, "dateTo")     ?? new DateTime (9999, 1, 1);
            // A null or empty day book leaves the Daybook element out, so transactions from every
            // day book are returned.
            var dayBook = parameters?.GetValueOrDefault<string>(glblState, execOptions, "dayBook");

            var builder =
                new StringBuilder(800);

            builder.AppendLine(SOAP_ENVELOPE_START);
            builder.AppendLine(SOAP_HEADER_START);
            builder.AppendLine(SOAP_AUTHENTICATION_START);
            builder.AppendLine("  <soap:Body xmlns:svc=\"http://schemas.datacontract.org/2004/07/Twinfield.WebServices.DeletedTransactionsService\" xmlns:twin=\"http://www.twinfield.com/\">");
            builder.AppendLine($"    <twin:Query xsi:type=\"svc:GetDeletedTransactions\">");
            // SecurityElement.Escape replaces XML special characters such as < and & so parameter
            // values cannot break the envelope markup.
            builder.AppendLine($"      <svc:CompanyCode>{SecurityElement.Escape(request.PartitionCode)}</svc:CompanyCode>");
            builder.AppendLine($"      <svc:DateFrom>{DataUtility.ToRfc3339DateString(glblState, execOptions, dateTimeFrom)}</svc:DateFrom>");
            builder.AppendLine($"      <svc:DateTo>{  DataUtility.ToRfc3339DateString(glblState, execOptions, dateTimeTo)}</svc:DateTo>");

            if (!string.IsNullOrEmpty(dayBook))
            {
                builder.AppendLine($"      <svc:Daybook>{SecurityElement.Escape(dayBook)}</svc:Daybook>");
            }

            builder.AppendLine("    </twin:Query>");
            builder.AppendLine("  </soap:Body>");
            builder.AppendLine(SOAP_ENVELOPE_END);

            // This text goes to Post as the context description for the call.
            var contextDescription = $"type=deletedtransactions, office={request.PartitionCode}, code={objDfn.Topic}";

            msgContent = builder.ToString();

            var contentType =
                "text/xml";

            Dictionary<string, string> headers = new Dictionary<string, string> (1);

            // The SOAPAction header comes from the object definition rather than from this method.
            headers.AddSafe(glblState, execOptions, "SOAPAction", objDfn.SoapAction);

            string respContent = null;

            var repeatMax = false;
            var tryCount = 0;

            // Authentication elements are added to the message here, and the UTF-8 bytes are built
            // once and sent unchanged on every attempt.
            string soapMessageContent = this.AddSoapElementsIfRequired(glblState, execOptions, stpTree, msgContent, request.PartitionCode, true);
            byte[] bytesToWrite = Encoding.UTF8.GetBytes(soapMessageContent);

            // The checksum is taken over msgContent, the message before AddSoapElementsIfRequired,
            // and is passed to Post together with the cache settings.
            var checksum = Encryption.DetermineChecksum(glblState, execOptions, msgContent);

            // Example with GetRetries() returning 3: failures on attempts 1 and 2 may lead to a
            // login and another pass, while a failure on attempt 3 is rethrown. A retryable error
            // whose SoapLogin returns false is also rethrown at once.
            while (!repeatMax)
            {
                try
                {
                    tryCount++;

                    respContent = Post(glblState, execOptions, stpTree, docServiceUrl, headers, bytesToWrite, objDfn, cacheSettings, checksum, out var cacheStatistics, contentType, null, true, false, null, "POST", null, parameters, contextDescription, null, null);

                    repeatMax = true;
                }
                catch (Exception e)
                {
                    if (tryCount < this.GetRetries() && this.ShouldWeRetryForSoapException(glblState, execOptions, e, request.PartitionCode, setName))
                    {
                        if (SoapLogin(glblState, execOptions, "GetSoapQuery", false, tryCount, out _, out _, out _))
                        {
                            continue;
                        }
                    }

                    throw;
                }
            }

            var xmlDocument = new XmlDocument();

            // An empty response is not an error: it leaves nodeList null and the mapping empty, so
            // the method yields no rows.
            if (!string.IsNullOrEmpty(respContent))
            {
                Dump(glblState, execOptions, respContent, false);

                xmlDocument.LoadXml(respContent);

                XmlNamespaceManager namespaceManager = new XmlNamespaceManager(xmlDocument.NameTable);

                namespaceManager.AddNamespace("soap",   "http://schemas.xmlsoap.org/soap/envelope/");
                namespaceManager.AddNamespace("xsd",    "http://www.w3.org/2001/XMLSchema");
                namespaceManager.AddNamespace("xsi",    "http://www.w3.org/2001/XMLSchema-instance");
                namespaceManager.AddNamespace("tf",     "http://www.twinfield.com/");
                namespaceManager.AddNamespace("a",      "http://schemas.datacontract.org/2004/07/Twinfield.WebServices");
                namespaceManager.AddNamespace("b",      "http://schemas.datacontract.org/2004/07/Twinfield.WebServices.DeletedTransactionsService");

                // The mapping from element name to column excludes the "[expand_values]"
                // pseudo-column, since that name can never match an XML element.
                resultSetDatabaseColumnMapping =
                    datColDfns.Fields
                              .Where(dcd => dcd.Name != "[expand_values]")
                              .ToDictionarySafe(glblState, execOptions, dcd => dcd.Name, dcd => dcd);

                // The XPath prefixes must match the namespaces registered above; if any segment
                // differs, the result is an empty node list and no rows.
                nodeList = xmlDocument.SelectNodes ("/soap:Envelope/soap:Body/tf:Result/b:DeletedTransactions/b:DeletedTransaction", namespaceManager);
            }
            else
            {
                nodeList = null;
                resultSetDatabaseColumnMapping = new Dictionary<string, XmlDatabaseColumnDefinition> ();
            }
        }
        catch (Exception e)
        {
            // The URL is attached to the exception while its stack is kept by the bare rethrow; it
            // is null if the failure happened before the URL was read.
            e.Data.AddOrKeepUntyped(glblState, execOptions, "draritix-twinfield-post-deleted-url", docServiceUrl, false);

            throw;
        }

        // fieldCount sets the size of every sparse row, and column positions index into it.
        var fieldCount = datColDfns.Fields.Count;

        if (nodeList is not null)
        {
            foreach (XmlNode node in nodeList)
            {
                ISparseArray constructingRow;

                try
                {
                    constructingRow = new SparseArray(glblState, execOptions, 0, fieldCount);

                    foreach (XmlNode innerNode in node.ChildNodes)
                    {
                        // LocalName ignores the namespace prefix. Elements without a column
                        // definition are traced and skipped, so new service fields do not break
                        // the query.
                        var localName = innerNode.LocalName;

                        if (!resultSetDatabaseColumnMapping.TryGetValue(localName, out var columnDefinition))
                        {
                            DraritixTrace.WriteLine(glblState, execOptions, $"Missing definition for field '{localName}' in data set of '{setName}'.", "itgentfr174", null, null, null, null, null, null, null, setName, request.PartitionCode);
                            continue;
                        }

                        // The element's inner text is converted to the column's data type and
                        // stored at that column's position.
                        constructingRow[columnDefinition.Position] = ConvertToCorrectDataType(glblState, execOptions, columnDefinition, innerNode.InnerText);
                    }

                    // Post-process columns run only after all XML fields are stored, so GetValue
                    // can read those values from constructingRow. The XML node and the column name
                    // are passed as null here.
                    foreach (var dataColumnDefinition in datColDfns.PostProcessFields)
                    {
                        if (dataColumnDefinition.GetValue is not null)
                        {
                            string? dataColumnDefinitionName = null;

                            try
                            {
                                XmlNode xmlNode = null;

                                var additionalResultInfo =
                                     request.AdditionalInfo;

                                constructingRow[dataColumnDefinition.Position] = dataColumnDefinition.GetValue(
                                    glblState,
                                    execOptions,
                                    stpTree,
                                    xmlNode,
                                    objDfn,
                                    dataColumnDefinitionName,
                                    additionalResultInfo,
                                    constructingRow,
                                    datColDfns,
                                    dataColumnDefinition
                                );
                            }
                            catch (Exception e)
                            {
                                // The exception is tagged here and then passes through the outer
                                // catch, which adds the service URL.
                                e.Data.AddOrKeepUntyped(glblState, execOptions, "draritix-twinfield-rows-process-getvalue-name", dataColumnDefinitionName, false);
                                throw;
                            }
                        }
                    }

                    // Compress when requested.
                    SharedResultSetObjects.CompressISparseArray(glblState, execOptions, shrResSet, constructingRow);
                }
                catch (Exception e)
                {
                    e.Data.AddOrKeepUntyped(glblState, execOptions, "draritix-twinfield-post-deleted-url", docServiceUrl, false);
                    throw;
                }

                // The yield sits outside the try because C# does not allow yield return inside a
                // try block that has a catch clause. The consumer receives each row before the
                // next node is parsed.
                yield return constructingRow;
            }
        }
    }

    #endregion
}
