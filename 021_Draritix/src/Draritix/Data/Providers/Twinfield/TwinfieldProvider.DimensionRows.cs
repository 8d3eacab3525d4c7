/*
 * Reads Twinfield dimension records of one dimension type and streams them as sparse-array rows.
 * The method builds a ProcessXmlDocument read request for the type in objectDefinition.Topic,
 * narrowed to a single code when the query filters on one. It posts the request through
 * PostSoapProcessXml and validates the reply. It then walks the result element with a forward-only
 * XmlTextReader and turns each dimension element into rows via XmlUtility.ProcessData. Because the
 * method is an iterator, the request is sent only when enumeration starts, and rows are yielded
 * one dimension at a time.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Security;
using System.Text;
using System.Xml;
using Draritix.Basics;

using Draritix.Data.Providers.Soap;
using Draritix.Data.Providers.Twinfield;



namespace Draritix.Data.Providers.Twinfield;

public partial class TwinfieldProvider : SoapWithOAuthProvider
{
                            /// <summary>
                            /// Iterator method: nothing below runs until the caller enumerates, so
                            /// every exception, including the missing-definition check, surfaces
                            /// during enumeration rather than at the call.
                            /// </summary>
                            private IEnumerable<ISparseArray> GetDimensionRows(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, SparseArrayPool sparseArrayPool, ServiceRequest serviceRequest, XmlObjectDefinition objectDefinition, string tableName, XmlDatabaseColumnDefinitionCollection allFields, QueryObject queryObject, ParameterList parameterList, SharedResultSetObjects sharedResultSetObjects, CacheSettings cacheSettings) {
var twinfieldProvider = this;

                if (objectDefinition == null)
                {
                  throw new DraritixSystemException(owner, executionOptions, "itgentfr223", "Missing object definition.");
                }

                
                var fullQualifiedObjectName = objectDefinition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep);
                var dimType     = objectDefinition.Topic;

                // A non-null filter is a single dimension code taken from the query; null means
                // all dimensions of the type are requested.
                var filter = GetCodeFilterValue(owner, executionOptions, queryObject, allFields);
                
                // These values appear in the trace message; the page number is shown one-based, so
                // the first request logs "page 1 (size 1,000)".
                var pageSize = 1000;
                var pageIndex = 0;

                // The loop ends at the unconditional break after the response is parsed, so each
                // call sends exactly one request.
                while (true)
                {
                  DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    $"Reading page {pageIndex+1} (size {pageSize:N0}) of {fullQualifiedObjectName} for partition {serviceRequest.PartitionCode}.",
                    "itgentfr172",
                    loggingLevel: LoggingLevel.Info, tableName: fullQualifiedObjectName, partitionCode: serviceRequest.PartitionCode);

                  int? retrievedRows = 0;
                  string freShortInvokePayload = null;
                  string freShortInvokeBody = null;
                  ExecutionStatistics executionStatistics = null;

                  // Only the request and validation are inside this try, because C# does not allow
                  // yield return in a try block that has a catch; parsing errors further down
                  // therefore carry no diagnostic data from this handler.
                  try
                  {
                    var freShortInvokeCallSoapXml = new StringBuilder();
                    var encodedPartitionCode = SecurityElement.Escape(serviceRequest.PartitionCode);
                    var objectName = SecurityElement.Escape(objectDefinition.Topic);

                    // The filter code is escaped with SecurityElement.Escape, so characters such
                    // as < or & become XML entities inside the code element; without a filter the
                    // code element is left out entirely.
                    freShortInvokePayload = filter != null
                      ? $@"
            <read {twinfieldProvider.readAttributes}>
              <type>dimensions</type>
              <dimtype>{dimType}</dimtype>
              <code>{SecurityElement.Escape(filter)}</code>
            </read>
        "
                      : $@"
            <read {twinfieldProvider.readAttributes}>
              <type>dimensions</type>
              <dimtype>{dimType}</dimtype>
            </read>
        ";

                    // Only the ProcessXmlDocument element in the Twinfield namespace is built
                    // here; the finished string is passed to PostSoapProcessXml as xmlTraceData.
                    freShortInvokeCallSoapXml.AppendLine("<ProcessXmlDocument xmlns=\"http://www.twinfield.com/\">");
                    freShortInvokeCallSoapXml.AppendLine("  <xmlRequest>");
                    freShortInvokeCallSoapXml.AppendLine(freShortInvokePayload);
                    freShortInvokeCallSoapXml.AppendLine("  </xmlRequest>");
                    freShortInvokeCallSoapXml.AppendLine("</ProcessXmlDocument>");

                    // Short text form of the request, passed as the action for tracing and
                    // statistics.
                    var freShortInvokeBodySource = $"type=dimensions, dimtype={dimType}, office={serviceRequest.PartitionCode}, code={objectDefinition.Topic}";
                    
                    var xmlTraceData = freShortInvokeCallSoapXml.ToString();

                    var xmlResponse =
                      twinfieldProvider.PostSoapProcessXml(owner, executionOptions, sqlExecutionStep, "READ",
                                               serviceRequest.ServiceUrl, objectDefinition.Topic, xmlTraceData,
                                               objectDefinition, queryObject, cacheSettings,
                                               out executionStatistics,
                                               mimeType: "application/soap+xml, text/xml;q=0.9",
                                               partitionCode: serviceRequest.PartitionCode,
                                               parameters: parameterList, action: freShortInvokeBodySource, actionDetail: "dimensions");

                    // A null or empty reply is treated as a failure before any parsing is
                    // attempted.
                    if (String.IsNullOrEmpty(xmlResponse))
                    {
                      throw new DraritixSystemException(owner, executionOptions, "itgentfr169", "Could not retrieve XML response.");
                    }

                    twinfieldProvider.ValidateXmlResponse(owner, executionOptions, xmlResponse, true);

                    freShortInvokeBody = xmlResponse;
                  }
                  catch (Exception e)
                  {
                    // Context for diagnosing the failed request is attached to the exception's
                    // Data under fixed keys, and the bare throw rethrows the original exception
                    // with its stack trace intact.
                    e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-twinfield-get-rows-process-object-name",
                                    objectDefinition?.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep));
                    e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-twinfield-get-rows-process-service-url",
                                    serviceRequest?.ServiceUrl);
                    e.Data.AddOrKeepUntyped(owner, executionOptions,
                                    "draritix-twinfield-get-rows-process-second-request-body",
                                    freShortInvokePayload);
                    e.Data.AddOrKeepUntyped(owner, executionOptions,
                                    "draritix-twinfield-get-rows-process-xml-response-data-length",
                                    freShortInvokeBody?.Length);

                    if (!string.IsNullOrEmpty(freShortInvokeBody))
                    {
                      e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-twinfield-get-rows-process-data-response-xml", freShortInvokeBody.CutOutWithEllipsis(512));
                    }

                    throw;
                  }

                  var metadataFields = allFields.Fields.Where(f => f.SourcePath != null).ToDictionarySafe(owner, executionOptions, f => f.SourcePath, f => f);
                  
                  // When either log option is set, the full response body is written to the trace
                  // at Info level.
                  if (LogRequestFileOption || LogResponseFileOption)
                  {
                    DraritixTrace.WriteLine(
                      owner,
                      executionOptions,
                      freShortInvokeBody,
                      "itgentfr298",
                      loggingLevel: LoggingLevel.Info, providerName: Name, tableName: objectDefinition.TableName, partitionCode: serviceRequest.PartitionCode);
                  }


                // Might be read from a cache, so supply bytes always of an in-memory connection.
                
                using (var stringReader = new StringReader(freShortInvokeBody))
                using (var xmlTextReader = new XmlTextReader(stringReader) { XmlResolver = null })
                {
                // ReadOuterXml and Skip already leave the reader on the node after the element
                // they consume; moveFirst is then false so that the next iteration does not call
                // Read again and step over a node, such as an adjacent dimension.
                var moveFirst = true;

                var readFirstElement = false;
                
                // Scans forward to the start of the result element and ignores everything before
                // it, such as the SOAP envelope.
                while (xmlTextReader.Read())
                {
                  if (xmlTextReader.NodeType == XmlNodeType.Element && xmlTextReader.LocalName == TwinfieldProvider.ProcessXmlResultName)
                  {
                    readFirstElement = true;

                    break;
                  }
                }

                // If the reader hits end of input without finding the result element, the response
                // is rejected with the qualified object name in the message.
                if (!readFirstElement)
                {
                    throw new DraritixSystemException(
                      owner, executionOptions, "itgentfr170",
                      $"Missing element '{TwinfieldProvider.ProcessXmlResultName}' in the answer for '{fullQualifiedObjectName}'.");
                }

                while (!xmlTextReader.EOF)
                {
                  if (moveFirst)
                  {
                    xmlTextReader.Read();
                  }
                  else
                  {
                    moveFirst = true;
                  }

                  // Parsing stops at the result element's end tag, so the closing envelope tags
                  // after it are never checked against the node rules below.
                  if (xmlTextReader.NodeType == XmlNodeType.EndElement && xmlTextReader.LocalName == TwinfieldProvider.ProcessXmlResultName)
                  {
                    break;
                  }

                  switch (xmlTextReader.NodeType)
                  {
                    case XmlNodeType.None:
                      break; // Ignore.

                    case XmlNodeType.Element:
                      // Inside the result only a dimensions wrapper and dimension elements are
                      // expected; any other element name aborts with its line, position and depth.
                      switch (xmlTextReader.Name)
                      {
                        case "dimensions":
                          break; // Ignore.

                        case "dimension":

                          // Filter on code (like "cusd") and result on server is 0 if dimension does not exist for this code.
                          if (filter != null)
                          {
                            // With a code filter the server answers with result="0" when no
                            // dimension exists for that code; the element is skipped whole and is
                            // neither counted nor yielded.
                            if (xmlTextReader.GetAttribute("result") == "0")
                            {
                              xmlTextReader.Skip();
                              moveFirst = false;
                              break;
                            }
                          }

                          ++retrievedRows;

                          // The complete dimension element, children included, is copied out and
                          // loaded as its own XmlDocument for XmlUtility.ProcessData.
                          var xmlRecord = xmlTextReader.ReadOuterXml();
                          moveFirst = false;

                          var singleXmlDocument = new XmlDocument();
                          singleXmlDocument.LoadXml(xmlRecord);

                          var sparseArrays = XmlUtility.ProcessData(owner, executionOptions, sqlExecutionStep, twinfieldProvider.Manager, sparseArrayPool,
                                                             singleXmlDocument,
                                                             objectDefinition.Topic, objectDefinition, allFields,
                                                             serviceRequest.AdditionalInfo, objectDefinition.DefaultNamespacePrefix, false, null, true);

                          // ProcessData may return several sparse arrays for one dimension; each
                          // one counts as one logical IO row against the statistics from the
                          // request.
                          foreach (var sparseArray in sparseArrays)
                          {
                            twinfieldProvider.IncreaseLogicalSessionIORows(owner, executionOptions, sqlExecutionStep, 
                                                                  executionStatistics, 1);

                            yield return sparseArray;
                          }

                          break;

                        default:
                          throw new DraritixSystemException(owner, executionOptions, "itgentfr208",
                                                   $"Unexpected dimension XML element with name '{xmlTextReader.Name}' at line {xmlTextReader.LineNumber:N0}, position {xmlTextReader.LinePosition:N0}, depth {xmlTextReader.Depth}.");
                      }

                      break;

                    // Bare text directly inside the result is an error; text within a dimension is
                    // consumed by ReadOuterXml and never reaches this switch.
                    case XmlNodeType.Text:
                      throw new DraritixSystemException(owner, executionOptions, "itgentfr207",
                                               $"Unexpected dimension XML node type '{xmlTextReader.NodeType}' at line {xmlTextReader.LineNumber:N0}, position {xmlTextReader.LinePosition:N0}, depth {xmlTextReader.Depth}.");

                    case XmlNodeType.EndElement:

                      // Only the end tag of the dimensions wrapper can appear here, because the
                      // end tags of dimension elements are consumed together with their elements.
                      switch (xmlTextReader.Name)
                      {
                        case "dimensions":
                          break; // Ignore.
                        
                        default:
                          throw new DraritixSystemException(owner, executionOptions, "itgentfr210",
                                                   $"Unexpected end of dimension XML element with name '{xmlTextReader.Name}' at line {xmlTextReader.LineNumber:N0}, position {xmlTextReader.LinePosition:N0}, depth {xmlTextReader.Depth}.");
                      }

                      break;

                    case XmlNodeType.XmlDeclaration:
                    case XmlNodeType.Whitespace:
                    case XmlNodeType.SignificantWhitespace:
                      break; // Ignore.

                    // Attribute nodes and all node types not listed above, such as comments or
                    // CDATA, abort parsing.
                    case XmlNodeType.Attribute:
                    default:
                      throw new DraritixSystemException(owner, executionOptions, "itgentfr209",
                                               $"Unexpected dimension XML node type '{xmlTextReader.NodeType}' at line {xmlTextReader.LineNumber:N0}, position {xmlTextReader.LinePosition:N0}, depth {xmlTextReader.Depth}.");
                  }
                }
                }

                // Reached only after every row has been yielded; the statistics reference is
                // dropped before the loop exits.
                executionStatistics = null;

                break;
                }
	}
}
